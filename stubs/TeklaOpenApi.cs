// A stand-in for the Tekla Structures Open API, not the real one: Tekla Structures is a CAD system
// that these machines lack, and no registry serves its Open API. It holds only the members that
// src/ calls, and stands for Tekla Structures running with one model and one view open, kept in
// memory for the process. With the environment variable TEKLA_OFFLINE set to 1 it answers as when
// Tekla Structures is not running.
using System;
using System.Collections.Generic;

using Tekla.Structures.Geometry3d;

namespace Tekla.Structures.Geometry3d {
    public class Point {
        public double X { get; set; }
        public double Y { get; set; }
        public double Z { get; set; }

        public Point( double x, double y, double z ) {
            X = x; Y = y; Z = z;
        }
    }

    public class Vector : Point {
        public Vector( double x, double y, double z ) : base( x, y, z ) {
        }
    }

    public class CoordinateSystem {
        public Vector AxisX { get; set; } = new Vector( 1.0, 0.0, 0.0 );
        public Vector AxisY { get; set; } = new Vector( 0.0, 1.0, 0.0 );
    }

    public class AABB {
        public Point MinPoint { get; set; } = new Point( 0.0, 0.0, 0.0 );
        public Point MaxPoint { get; set; } = new Point( 0.0, 0.0, 0.0 );
    }
}

namespace Tekla.Structures.Model {
    public class Model {
        // The objects of the one open model.
        internal static readonly List<ModelObject> objects_ = new List<ModelObject>();

        public bool GetConnectionStatus() {
            return Environment.GetEnvironmentVariable( "TEKLA_OFFLINE" ) != "1";
        }

        public ModelObjectSelector GetModelObjectSelector() {
            return new ModelObjectSelector();
        }

        public bool CommitChanges() {
            return true;
        }
    }

    public class ModelObjectSelector {
        /// <summary>
        /// Enumerates the objects present now, so they may be deleted while enumerating. Beams
        /// are the only kind of object that this stand-in holds.
        /// </summary>
        public ModelObjectEnumerator GetAllObjectsWithType( ModelObject.ModelObjectEnum type ) {
            return new ModelObjectEnumerator( new List<ModelObject>( Model.objects_ ) );
        }
    }

    public class ModelObjectEnumerator {
        private readonly List<ModelObject> objects_;
        private int index_ = -1;

        internal ModelObjectEnumerator( List<ModelObject> objects ) {
            objects_ = objects;
        }

        public ModelObject Current {
            get { return objects_[index_]; }
        }

        public bool MoveNext() {
            return ++index_ < objects_.Count;
        }
    }

    public abstract class ModelObject {
        public enum ModelObjectEnum { BEAM }

        public bool Insert() {
            Model.objects_.Add( this );
            return true;
        }

        public bool Delete() {
            return Model.objects_.Remove( this );
        }
    }

    public class Beam : ModelObject {
        public Point StartPoint { get; set; }
        public Point EndPoint { get; set; }
        public String Name { get; set; }
        public String Finish { get; set; }
        public String Class { get; set; }
        public Offset StartPointOffset { get; set; }
        public Offset EndPointOffset { get; set; }
        public Material Material { get; } = new Material();
        public Profile Profile { get; } = new Profile();
        public Position Position { get; } = new Position();
    }

    public class Material {
        public String MaterialString { get; set; }
    }

    public class Profile {
        public String ProfileString { get; set; }
    }

    public class Offset {
    }

    public class Position {
        public enum DepthEnum { MIDDLE, FRONT, BEHIND }
        public enum PlaneEnum { MIDDLE, LEFT, RIGHT }
        public enum RotationEnum { FRONT, TOP }

        public DepthEnum Depth { get; set; }
        public PlaneEnum Plane { get; set; }
        public RotationEnum Rotation { get; set; }
    }
}

namespace Tekla.Structures.Model.UI {
    public class View {
        public CoordinateSystem ViewCoordinateSystem { get; } = new CoordinateSystem();
        public AABB WorkArea { get; } = new AABB();

        public bool Modify() {
            return true;
        }
    }

    public static class ViewHandler {
        // The one open view, which keeps what is set on it.
        private static readonly View view_ = new View();

        public static ModelViewEnumerator GetAllViews() {
            return new ModelViewEnumerator( view_ );
        }
    }

    public class ModelViewEnumerator {
        private readonly View view_;
        private bool moved_ = false;

        internal ModelViewEnumerator( View view ) {
            view_ = view;
        }

        public View Current {
            get { return moved_ ? view_ : null; }
        }

        public bool MoveNext() {
            bool first = !moved_;
            moved_ = true;
            return first;
        }
    }
}
