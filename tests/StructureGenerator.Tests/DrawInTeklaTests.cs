/*
 * Drives DrawInTekla.Draw with the two-floor result that Result builds. Each test reads the model
 * back through Beams, filtered by beam Name and kept in model order, and turns each beam into a
 * comparable string with Line. The model and the view keep their contents for the whole process,
 * so each test first draws or inserts whatever it then checks. The offline test restores
 * TEKLA_OFFLINE in finally so that the other tests run connected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

using Tekla.Structures.Model;
using Tekla.Structures.Model.UI;
using Tekla.Structures.Geometry3d;

public unsafe class DrawInTeklaTests {
    // Two floors on a 12000 x 6000 plan, with 4 X grid lines, 3 Y lines and middleY 3000.
    static _GaResult Result( int layout ) {
        _GaResult ga = new _GaResult();
        ga.layout = layout;
        // Two inner lines plus the two edges give X lines at 0, 4000, 8000 and 12000.
        ga.countXLessTwo = 2;
        ga.countY = 3;
        ga.floorCount = 2;
        ga.floorHeight = 3000;
        ga.widthX = 12000;
        ga.depthY = 6000;
        ga.middleY = 3000;
        // No terminator is written; the zero-filled struct supplies it.
        Put( ga.primaryProfile, "P" );
        Put( ga.secondaryProfile, "S" );
        Put( ga.columnProfile, "C-TOP" );
        // Offset 16 is the second slot, which with floorCount 2 is the bottom floor.
        Put( ga.columnProfile + 16, "C-BOTTOM" );
        Put( ga.innerColumnProfile, "I-TOP" );
        Put( ga.innerColumnProfile + 16, "I-BOTTOM" );
        return ga;
    }

    static void Put( sbyte* field, String value ) {
        for ( int i = 0; i < value.Length; i++ ) {
            field[i] = (sbyte)value[i];
        }
    }

    /// <summary>
    /// A null name returns every beam, and the index-based assertions depend on the model's
    /// insertion order.
    /// </summary>
    static List<Beam> Beams( String name ) {
        List<Beam> beams = new List<Beam>();
        ModelObjectEnumerator moe = new Model().GetModelObjectSelector().GetAllObjectsWithType( ModelObject.ModelObjectEnum.BEAM );
        while ( moe.MoveNext() ) {
            Beam beam = (Beam)moe.Current;
            if ( name == null || beam.Name == name ) {
                beams.Add( beam );
            }
        }
        return beams;
    }

    static String Line( Beam b ) {
        return String.Format( "{0},{1},{2}-{3},{4},{5} {6} {7} {8}", b.StartPoint.X, b.StartPoint.Y, b.StartPoint.Z,
                              b.EndPoint.X, b.EndPoint.Y, b.EndPoint.Z, b.Profile.ProfileString, b.Position.Plane, b.Position.Depth );
    }

    /// <summary>
    /// The object gets the name "old" so that a test can see whether Draw removed what the model
    /// already held.
    /// </summary>
    static ParamGrid Old() {
        return new ParamGrid( 0, 0, 0, 1, 1, 1, 1, "old", "X", "M",
                              Position.DepthEnum.MIDDLE, Position.PlaneEnum.MIDDLE, Position.RotationEnum.TOP );
    }

    [Fact]
    public void Layout0BuildsPrimariesAlongYColumnsAndSecondariesFloorByFloor() {
        Old().Insert();
        _GaResult ga = Result( 0 );

        Assert.True( DrawInTekla.Draw( &ga ) );

        Assert.Empty( Beams( "old" ) );
        // Per floor there are 4 primaries, 12 columns (4 X lines times 3 Y lines) and 9
        // secondaries (3 spans times 3 Y lines), so two floors give 8 + 24 + 18 = 50.
        Assert.Equal( 8 + 24 + 18, Beams( null ).Count );
        // Plane is RIGHT at X=0, LEFT at X=12000 and MIDDLE between.
        Assert.Equal( new[] {
            "0,0,3000-0,6000,3000 P RIGHT BEHIND", "4000,0,3000-4000,6000,3000 P MIDDLE BEHIND",
            "8000,0,3000-8000,6000,3000 P MIDDLE BEHIND", "12000,0,3000-12000,6000,3000 P LEFT BEHIND",
        }, Beams( "primary" ).Take( 4 ).Select( Line ) );
        // The fifth primary sits at Z=6000, which shows primaries are inserted floor by floor.
        Assert.Equal( 6000, Beams( "primary" )[4].StartPoint.Z );
        Assert.All( Beams( "primary" ), b => Assert.Equal( "3", b.Class ) );

        List<Beam> columns = Beams( "column" );
        // Index 0 to 3 are the middle line at Y=3000 with the inner profile, and Depth runs
        // BEHIND, MIDDLE, MIDDLE, FRONT along X. Index 4 and 8 start the Y=0 and Y=6000 lines with
        // the outer profile. Index 12 and 16 repeat this on the upper floor, whose profiles come
        // from slot 0.
        Assert.Equal( new[] {
            "0,3000,0-0,3000,3000 I-BOTTOM MIDDLE BEHIND", "4000,3000,0-4000,3000,3000 I-BOTTOM MIDDLE MIDDLE",
            "8000,3000,0-8000,3000,3000 I-BOTTOM MIDDLE MIDDLE", "12000,3000,0-12000,3000,3000 I-BOTTOM MIDDLE FRONT",
            "0,0,0-0,0,3000 C-BOTTOM LEFT BEHIND", "0,6000,0-0,6000,3000 C-BOTTOM RIGHT BEHIND",
            "0,3000,3000-0,3000,6000 I-TOP MIDDLE BEHIND", "0,0,3000-0,0,6000 C-TOP LEFT BEHIND",
        }, new[] { 0, 1, 2, 3, 4, 8, 12, 16 }.Select( i => Line( columns[i] ) ) );
        Assert.All( columns, b => Assert.Equal( "4", b.Class ) );

        Assert.Equal( new[] {
            "0,0,3000-4000,0,3000 S LEFT BEHIND", "4000,0,3000-8000,0,3000 S LEFT BEHIND",
            "8000,0,3000-12000,0,3000 S LEFT BEHIND", "0,3000,3000-4000,3000,3000 S MIDDLE BEHIND",
            "4000,3000,3000-8000,3000,3000 S MIDDLE BEHIND", "8000,3000,3000-12000,3000,3000 S MIDDLE BEHIND",
            "0,6000,3000-4000,6000,3000 S RIGHT BEHIND", "4000,6000,3000-8000,6000,3000 S RIGHT BEHIND",
            "8000,6000,3000-12000,6000,3000 S RIGHT BEHIND",
        }, Beams( "secondary" ).Take( 9 ).Select( Line ) );
        Assert.All( Beams( "secondary" ), b => Assert.Equal( "2", b.Class ) );

        ModelViewEnumerator views = ViewHandler.GetAllViews();
        views.MoveNext();
        AABB workArea = views.Current.WorkArea;
        // A margin of 8000 surrounds the structure: 0-8000 for each minimum, 12000+8000 for X,
        // 6000+8000 for Y, and 2 floors times 3000 plus 8000 for Z.
        Assert.Equal( new[] { -8000.0, -8000, -8000, 20000, 14000, 14000 },
                      new[] { workArea.MinPoint.X, workArea.MinPoint.Y, workArea.MinPoint.Z,
                              workArea.MaxPoint.X, workArea.MaxPoint.Y, workArea.MaxPoint.Z } );
    }

    [Fact]
    public void OtherLayoutBuildsThreePrimariesAlongXAndSecondariesAcrossThem() {
        _GaResult ga = Result( 1 );

        Assert.True( DrawInTekla.Draw( &ga ) );

        // Layout 1 runs one primary along X on each Y line, 3 per floor, so 6 over two floors.
        Assert.Equal( new[] {
            "0,0,3000-12000,0,3000 P LEFT BEHIND", "0,3000,3000-12000,3000,3000 P MIDDLE BEHIND",
            "0,6000,3000-12000,6000,3000 P RIGHT BEHIND",
        }, Beams( "primary" ).Take( 3 ).Select( Line ) );
        Assert.Equal( 6, Beams( "primary" ).Count );
        Assert.Equal( 24, Beams( "column" ).Count );
        // Index 20 is 12 + 8, the first column of the Y=6000 line on the upper floor.
        Assert.Equal( "0,6000,3000-0,6000,6000 C-TOP RIGHT BEHIND", Line( Beams( "column" )[20] ) );
        // Secondaries stand at X=0, 6000 and 12000 and are split at middleY 3000. That gives 3
        // times 2 = 6 per floor, and 12 in all.
        Assert.Equal( new[] {
            "0,0,3000-0,3000,3000 S RIGHT BEHIND", "0,3000,3000-0,6000,3000 S RIGHT BEHIND",
            "6000,0,3000-6000,3000,3000 S MIDDLE BEHIND", "6000,3000,3000-6000,6000,3000 S MIDDLE BEHIND",
            "12000,0,3000-12000,3000,3000 S LEFT BEHIND", "12000,3000,3000-12000,6000,3000 S LEFT BEHIND",
        }, Beams( "secondary" ).Take( 6 ).Select( Line ) );
        Assert.Equal( 12, Beams( "secondary" ).Count );
    }

    [Fact]
    public void WithoutAConnectionDrawReturnsFalseAndLeavesTheModel() {
        _GaResult ga = Result( 0 );
        // This connected draw leaves a known 50 beams, whatever an earlier test left behind.
        DrawInTekla.Draw( &ga );
        Old().Insert();
        Environment.SetEnvironmentVariable( "TEKLA_OFFLINE", "1" );
        try {
            Assert.False( DrawInTekla.Draw( &ga ) );
        }
        finally {
            Environment.SetEnvironmentVariable( "TEKLA_OFFLINE", null );
        }
        // The old beam survives and the count is 50 + 1, so the offline Draw changed nothing.
        Assert.Single( Beams( "old" ) );
        Assert.Equal( 51, Beams( null ).Count );
    }
}
