/*
 * Rebuilds a steel frame in the connected Tekla Structures model from a native result structure
 * read through raw byte offsets. Draw first deletes every beam in the model, then walks the floors
 * bottom-up, collecting primary beams, secondary beams and columns as ParamGrid descriptions in
 * three lists. An integer flag in the structure picks one of two layouts for each floor. Only
 * after the floor loop are the lists inserted into the model. The first model view is then
 * re-aimed and resized to the frame plus a margin, and the changes are committed; any exception
 * makes it return false.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Tekla.Structures.Model;
using Tekla.Structures.Model.UI;
using Tekla.Structures.Geometry3d;

public unsafe class DrawInTekla {
    /// <summary>
    /// Returns false when there is no model connection or anything throws, otherwise the result of
    /// CommitChanges. gaResult must point at a block at least as large as the highest offset read
    /// below, since values are read straight from fixed byte positions.
    /// </summary>
    public static unsafe bool Draw( _GaResult* gaResult ) {
        // 描画範囲
        double r = 8000.0; // XYZ方向
        Model model = new Model();

        try {
            // Without a running model connection, nothing is deleted or drawn.
            if ( false == model.GetConnectionStatus() ) {
                return false;
            }

            // Every existing beam is removed first, so each call replaces the previous frame
            // instead of adding to it. Columns are also inserted as Beam objects, so this same
            // pass clears them.
            ModelObjectEnumerator moe = model.GetModelObjectSelector().GetAllObjectsWithType( ModelObject.ModelObjectEnum.BEAM );
            while ( moe.MoveNext() ) {
                Beam beam = (Beam)moe.Current;
                beam.Delete();
            }

            // Integers and floats at fixed offsets are widened to double, e.g. an int 4000 at
            // offset 468 becomes floorHeight 4000.0.
            byte* basePtr = (byte*)gaResult;
            int floorCount = *(int*)(basePtr + 64);
            int countY = 0;
            double floorHeight = *(int*)(basePtr + 468);
            double widthX = *(int*)(basePtr + 472);
            double depthY = *(int*)(basePtr + 476);
            double middleY = *(float*)(basePtr + 480);
            double originX = 0.0;
            double originY = 0.0;
            double baseZ = 0.0;
            // new String(sbyte*) reads a null-terminated ANSI string starting at the given
            // address; the materials are fixed text rather than read from the structure.
            String secondaryProfile = new String((sbyte*)(basePtr + 12));
            String secondaryMaterial = "Steel_Undefined";
            String primaryProfile = new String((sbyte*)(basePtr + 32));
            String primaryMaterial = "Steel_Undefined";
            // The float at offset 0 plus 2, truncated, gives the number of X grid lines: 3.0 gives
            // 5 and 2.7 gives 4.
            int countX = (int)(*(float*)basePtr + 2.0);
            // These lists gather the members of all floors, so that no object is inserted until
            // the whole geometry has been built.
            List<ParamGrid> primaries = new List<ParamGrid>();
            List<ParamGrid> columns = new List<ParamGrid>();
            List<ParamGrid> secondaries = new List<ParamGrid>();

            for ( int floor = 0; floor < floorCount; floor++ ) {
                // Per-floor profile strings are read at a 16-byte stride counted from the top.
                // With floorCount 3, floor 0 adds 48, so its column profile comes from base+300,
                // while floor 2 adds 16 and reads base+268.
                byte* floorPtr = basePtr + (floorCount - floor) * 16;
                String columnProfile = new String((sbyte*)(floorPtr + 252));
                String columnMaterial = "Steel_Undefined";
                String innerColumnProfile = new String((sbyte*)(floorPtr + 52));
                String innerColumnMaterial = "Steel_Undefined";
                // A floor's beams sit at its top level, while its columns run from baseZ up to
                // topZ.
                double topZ = baseZ + floorHeight;

                // The int at offset 52 selects the layout. Zero puts a primary along Y on every X
                // grid line; any other value puts three primaries along X.
                if ( *(int*)(basePtr + 52) == 0 ) {
                    countY = *(int*)(basePtr + 60);
                    // X grid lines are evenly spaced: widthX 12000 with countX 5 gives spanX 3000
                    // and lines at 0, 3000, 6000, 9000 and 12000.
                    double spanX = widthX / (countX - 1);

                    // 大梁
                    for ( int ix = 0; ix < countX; ix++ ) {
                        double px = ix * spanX + originX;
                        ParamGrid grid = new ParamGrid(px, originY, topZ,
                                                       px, originY + depthY, topZ,
                                                       3, "primary", primaryProfile, primaryMaterial,
                                                       Position.DepthEnum.BEHIND, Position.PlaneEnum.MIDDLE, Position.RotationEnum.TOP);
                        // The outermost primaries get opposite plane settings (first RIGHT, last
                        // LEFT), while the inner ones keep MIDDLE from the constructor.
                        if ( 0 == ix ) {
                            grid.Plane(Position.PlaneEnum.RIGHT);
                        } else if ( countX - 1 == ix ) {
                            grid.Plane(Position.PlaneEnum.LEFT);
                        }
                        primaries.Add(grid);
                    }

                    // 柱
                    for ( int ix = 0; ix < countX; ix++ ) {
                        double px = ix * spanX + originX;
                        double py = originY + middleY;
                        ParamGrid grid = new ParamGrid(px, py, baseZ,
                                                       px, py, baseZ + floorHeight,
                                                       4, "column", innerColumnProfile, innerColumnMaterial,
                                                       Position.DepthEnum.BEHIND, Position.PlaneEnum.MIDDLE, Position.RotationEnum.FRONT);
                        // Depth follows the position along X: the first column gets BEHIND, the
                        // last FRONT and the rest MIDDLE, replacing the BEHIND given to the
                        // constructor.
                        if ( 0 == ix ) {
                            grid.Depth(Position.DepthEnum.BEHIND);
                        } else if ( countX - 1 == ix ) {
                            grid.Depth(Position.DepthEnum.FRONT);
                        } else {
                            grid.Depth(Position.DepthEnum.MIDDLE);
                        }
                        columns.Add(grid);
                    }

                    for ( int ix = 0; ix < countX; ix++ ) {
                        double px = ix * spanX + originX;
                        double py = originY;
                        ParamGrid grid = new ParamGrid(px, py, baseZ,
                                                       px, py, baseZ + floorHeight,
                                                       4, "column", columnProfile, columnMaterial,
                                                       Position.DepthEnum.BEHIND, Position.PlaneEnum.LEFT, Position.RotationEnum.FRONT);
                        if ( 0 == ix ) {
                            grid.Depth(Position.DepthEnum.BEHIND);
                        } else if ( countX - 1 == ix ) {
                            grid.Depth(Position.DepthEnum.FRONT);
                        } else {
                            grid.Depth(Position.DepthEnum.MIDDLE);
                        }
                        columns.Add(grid);
                    }

                    for ( int ix = 0; ix < countX; ix++ ) {
                        double px = ix * spanX + originX;
                        double py = originY + depthY;
                        ParamGrid grid = new ParamGrid(px, py, baseZ,
                                                       px, py, baseZ + floorHeight,
                                                       4, "column", columnProfile, columnMaterial,
                                                       Position.DepthEnum.BEHIND, Position.PlaneEnum.RIGHT, Position.RotationEnum.FRONT);
                        if ( 0 == ix ) {
                            grid.Depth(Position.DepthEnum.BEHIND);
                        } else if ( countX - 1 == ix ) {
                            grid.Depth(Position.DepthEnum.FRONT);
                        } else {
                            grid.Depth(Position.DepthEnum.MIDDLE);
                        }
                        columns.Add(grid);
                    }

                    // 小梁
                    double spanY = depthY / (countY - 1);
                    // Secondaries run along X between adjacent grid lines, on countY evenly spaced
                    // Y rows, giving countY*(countX-1) pieces per floor. For example, depthY 6000,
                    // countY 4 and countX 5 give rows at 0, 2000, 4000 and 6000, with 16 beams.
                    for ( int iy = 0; iy < countY; iy++ ) {
                        double py = iy * spanY + originY;
                        for ( int ix = 0; ix < countX - 1; ix++ ) {
                            double startX = ix * spanX + originX;
                            double endX = (ix + 1) * spanX + originX;
                            ParamGrid grid = new ParamGrid(startX, py, topZ,
                                                           endX, py, topZ,
                                                           2, "secondary", secondaryProfile, secondaryMaterial,
                                                           Position.DepthEnum.BEHIND, Position.PlaneEnum.MIDDLE, Position.RotationEnum.TOP);
                            // The row at originY gets plane LEFT and the row at originY+depthY
                            // gets RIGHT; the rows between get MIDDLE.
                            if ( 0 == iy ) {
                                grid.Plane(Position.PlaneEnum.LEFT);
                            } else if ( countY - 1 == iy ) {
                                grid.Plane(Position.PlaneEnum.RIGHT);
                            } else {
                                grid.Plane(Position.PlaneEnum.MIDDLE);
                            }
                            secondaries.Add(grid);
                        }
                    }
                } else {
                    // In this layout the three primaries span the full width along X at y 0,
                    // middleY and depthY, with planes LEFT, MIDDLE and RIGHT.
                    countY = *(int*)(basePtr + 60);

                    // 大梁
                    primaries.Add(new ParamGrid(0.0, 0.0, topZ, widthX, 0.0, topZ,
                                                3, "primary", primaryProfile, primaryMaterial,
                                                Position.DepthEnum.BEHIND, Position.PlaneEnum.LEFT, Position.RotationEnum.TOP));
                    primaries.Add(new ParamGrid(0.0, middleY, topZ, widthX, middleY, topZ,
                                                3, "primary", primaryProfile, primaryMaterial,
                                                Position.DepthEnum.BEHIND, Position.PlaneEnum.MIDDLE, Position.RotationEnum.TOP));
                    primaries.Add(new ParamGrid(0.0, depthY, topZ, widthX, depthY, topZ,
                                                3, "primary", primaryProfile, primaryMaterial,
                                                Position.DepthEnum.BEHIND, Position.PlaneEnum.RIGHT, Position.RotationEnum.TOP));

                    // 柱
                    double spanX = widthX / (countX - 1);
                    // All three column rows here use the outer column profile, with the same
                    // depth-by-X-position rule as the other layout.
                    for ( int ix = 0; ix < countX; ix++ ) {
                        double px = ix * spanX + originX;
                        double py = originY + middleY;
                        ParamGrid grid = new ParamGrid(px, py, baseZ,
                                                       px, py, topZ,
                                                       4, "column", columnProfile, columnMaterial,
                                                       Position.DepthEnum.BEHIND, Position.PlaneEnum.MIDDLE, Position.RotationEnum.FRONT);
                        if ( 0 == ix ) {
                            grid.Depth(Position.DepthEnum.BEHIND);
                        } else if ( countX - 1 == ix ) {
                            grid.Depth(Position.DepthEnum.FRONT);
                        } else {
                            grid.Depth(Position.DepthEnum.MIDDLE);
                        }
                        columns.Add(grid);
                    }

                    for ( int ix = 0; ix < countX; ix++ ) {
                        double px = ix * spanX + originX;
                        double py = originY;
                        ParamGrid grid = new ParamGrid(px, py, baseZ,
                                                       px, py, topZ,
                                                       4, "column", columnProfile, columnMaterial,
                                                       Position.DepthEnum.BEHIND, Position.PlaneEnum.LEFT, Position.RotationEnum.FRONT);
                        if ( 0 == ix ) {
                            grid.Depth(Position.DepthEnum.BEHIND);
                        } else if ( countX - 1 == ix ) {
                            grid.Depth(Position.DepthEnum.FRONT);
                        } else {
                            grid.Depth(Position.DepthEnum.MIDDLE);
                        }
                        columns.Add(grid);
                    }

                    for ( int ix = 0; ix < countX; ix++ ) {
                        double px = ix * spanX + originX;
                        double py = originY + depthY;
                        ParamGrid grid = new ParamGrid(px, py, baseZ,
                                                       px, py, topZ,
                                                       4, "column", columnProfile, columnMaterial,
                                                       Position.DepthEnum.BEHIND, Position.PlaneEnum.RIGHT, Position.RotationEnum.FRONT);
                        if ( 0 == ix ) {
                            grid.Depth(Position.DepthEnum.BEHIND);
                        } else if ( countX - 1 == ix ) {
                            grid.Depth(Position.DepthEnum.FRONT);
                        } else {
                            grid.Depth(Position.DepthEnum.MIDDLE);
                        }
                        columns.Add(grid);
                    }

                    // 小梁
                    double spanSecondary = widthX / (countY - 1);
                    // Secondaries run along Y at countY evenly spaced X positions across widthX,
                    // each split at middleY into a front and a back piece. For example, widthX
                    // 12000 with countY 5 gives x at 0, 3000, 6000, 9000 and 12000, with 10 beams
                    // per floor.
                    for ( int iy = 0; iy < countY; iy++ ) {
                        double px = iy * spanSecondary + originX;
                        ParamGrid front = new ParamGrid(px, 0.0, topZ, px, middleY, topZ,
                                                        2, "secondary", secondaryProfile, secondaryMaterial,
                                                        Position.DepthEnum.BEHIND, Position.PlaneEnum.MIDDLE, Position.RotationEnum.TOP);
                        ParamGrid back = new ParamGrid(px, middleY, topZ, px, depthY, topZ,
                                                       2, "secondary", secondaryProfile, secondaryMaterial,
                                                       Position.DepthEnum.BEHIND, Position.PlaneEnum.MIDDLE, Position.RotationEnum.TOP);
                        // The first X position gets plane RIGHT, the last LEFT and the rest
                        // MIDDLE, applied to both halves alike.
                        if ( 0 == iy ) {
                            front.Plane(Position.PlaneEnum.RIGHT);
                            back.Plane(Position.PlaneEnum.RIGHT);
                        } else if ( countY - 1 == iy ) {
                            front.Plane(Position.PlaneEnum.LEFT);
                            back.Plane(Position.PlaneEnum.LEFT);
                        } else {
                            front.Plane(Position.PlaneEnum.MIDDLE);
                            back.Plane(Position.PlaneEnum.MIDDLE);
                        }
                        secondaries.Add(front);
                        secondaries.Add(back);
                    }
                }
                // Floors stack on each other: with floorHeight 4000, floor 0 spans 0 to 4000 and
                // floor 1 spans 4000 to 8000.
                baseZ = baseZ + floorHeight;
            }

            // Insertion starts only after every floor is built: primaries first, then secondaries,
            // then columns.
            foreach(ParamGrid grid in primaries) {
                grid.Insert();
            }

            foreach(ParamGrid grid in secondaries) {
                grid.Insert();
            }

            foreach(ParamGrid grid in columns) {
                grid.Insert();
            }

            Tekla.Structures.Model.UI.View view;
            {
                // The first view in the enumeration is taken, and its axes are set to global X and
                // Y.
                ModelViewEnumerator modelViewEnum = ViewHandler.GetAllViews();
                modelViewEnum.MoveNext();
                view = modelViewEnum.Current;
            }

            view.ViewCoordinateSystem.AxisX = new Vector( 1.0, 0.0, 0.0 );
            view.ViewCoordinateSystem.AxisY = new Vector( 0.0, 1.0, 0.0 ); 
            // The work area covers the frame plus margin r on every side. For example, widthX
            // 12000, depthY 6000 and three floors of 4000 give a box from (-8000,-8000,-8000) to
            // (20000,14000,20000).
            view.WorkArea.MinPoint = new Point(-r,-r,-r);
            view.WorkArea.MaxPoint = new Point(widthX + r, depthY + r, floorCount * floorHeight + r);
            // Modify applies the view changes; CommitChanges then pushes the deletions and
            // insertions to the model, and its result is returned.
            view.Modify();
            return model.CommitChanges();
        }
        catch ( Exception ) {
            // Any exception from reading, inserting or changing the view ends the call with false,
            // and CommitChanges is not reached.
            return false;
        }
    }
}
