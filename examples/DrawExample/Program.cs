/*
 * Fills a _GaResult from twelve command-line arguments, passes its address to DrawInTekla.Draw and
 * prints the returned value. It then prints every beam left in the model and the work area of the
 * first view. Strings reach the struct's fixed sbyte buffers through Put, and through PutFloors
 * for the per-floor lists. Both rely on the struct being zero-filled so that the bytes left
 * unwritten act as NUL terminators.
 */
using System;

using Tekla.Structures.Model;
using Tekla.Structures.Model.UI;
using Tekla.Structures.Geometry3d;

/// <summary>
/// Plays the genetic algorithm's part: fills a _GaResult from the command line, hands it to
/// DrawInTekla.Draw and prints what the model and its view hold afterwards.
/// </summary>
static class Program {
    /// <summary>
    /// unsafe is needed for &amp;ga; ga is a stack local, so its fixed buffers need no pinning.
    /// </summary>
    static unsafe int Main( string[] args ) {
        // With fewer than twelve arguments it prints usage and exits with 1; any extra arguments
        // are ignored.
        if ( args.Length < 12 ) {
            Console.WriteLine( "usage: DrawExample layout xGridLinesLessTwo countY floorCount floorHeight widthX depthY middleY"
                               + " primaryProfile secondaryProfile columnProfiles innerColumnProfiles" );
            Console.WriteLine( "  column profiles are comma-separated, one a floor, top floor first" );
            return 1;
        }
        _GaResult ga = new _GaResult();
        // int.Parse and float.Parse throw FormatException on malformed text, and float.Parse reads
        // the decimal separator of the current culture.
        ga.layout = int.Parse( args[0] );
        ga.countXLessTwo = float.Parse( args[1] );
        ga.countY = int.Parse( args[2] );
        ga.floorCount = int.Parse( args[3] );
        ga.floorHeight = int.Parse( args[4] );
        ga.widthX = int.Parse( args[5] );
        ga.depthY = int.Parse( args[6] );
        ga.middleY = float.Parse( args[7] );
        // At most 19 characters are copied, so the last byte keeps its zero and the string stays
        // terminated.
        Put( ga.primaryProfile, args[8], 20 );
        Put( ga.secondaryProfile, args[9], 20 );
        // For example "A,B" writes A into the top-floor slot at offset 0 and B at offset 16.
        PutFloors( ga.columnProfile, args[10] );
        PutFloors( ga.innerColumnProfile, args[11] );

        Console.WriteLine( DrawInTekla.Draw( &ga ) );

        // Read after Draw, so this lists what Draw left in the model.
        ModelObjectEnumerator beams = new Model().GetModelObjectSelector().GetAllObjectsWithType( ModelObject.ModelObjectEnum.BEAM );
        while ( beams.MoveNext() ) {
            Beam beam = (Beam)beams.Current;
            Console.WriteLine( "{0} {1} {2} {3} {4} {5} {6} {7}", beam.Name, beam.Class, beam.Profile.ProfileString,
                               Text( beam.StartPoint ), Text( beam.EndPoint ),
                               beam.Position.Depth, beam.Position.Plane, beam.Position.Rotation );
        }
        ModelViewEnumerator views = ViewHandler.GetAllViews();
        views.MoveNext();
        Console.WriteLine( "work area {0} {1}", Text( views.Current.WorkArea.MinPoint ), Text( views.Current.WorkArea.MaxPoint ) );
        return 0;
    }

    // Writes a NUL-terminated ANSI string into a field of size bytes.
    static unsafe void Put( sbyte* field, String value, int size ) {
        // Each char keeps only its low 8 bits, and copying stops at size-1 so at least one zero
        // byte remains.
        for ( int i = 0; i < value.Length && i < size - 1; i++ ) {
            field[i] = (sbyte)value[i];
        }
    }

    // Writes comma-separated profiles into 16-char slots, one a floor.
    static unsafe void PutFloors( sbyte* field, String profiles ) {
        // The split keeps empty entries, so "A,,B" still moves B into the third slot.
        String[] slots = profiles.Split( ',' );
        for ( int slot = 0; slot < slots.Length; slot++ ) {
            Put( field + slot * 16, slots[slot], 16 );
        }
    }

    static String Text( Point p ) {
        return String.Format( "({0},{1},{2})", p.X, p.Y, p.Z );
    }
}
