/*
 * Holds the geometry and settings of one structural member and turns them into a Tekla Beam on
 * demand. The constructor stores two end points, a class number, the name, profile and material
 * strings, and the three position enums. Depth, Plane and Rotation overwrite the enums afterwards,
 * and Insert builds the beam from whatever values are current at that time.
 */
using System;
using System.Windows.Forms;

using Tekla.Structures.Model;
using Tekla.Structures.Model.UI;
using Tekla.Structures.Geometry3d;

public class ParamGrid {
    private double x1_;
    private double y1_;
    private double z1_;
    private double x2_;
    private double y2_;
    private double z2_;
    private int color_;
    private String name_;
    private String profile_;
    private String material_;
    private Position.DepthEnum depth_;
    private Position.PlaneEnum plane_;
    private Position.RotationEnum rotation_;
    
    public ParamGrid(double x1, double y1, double z1, 
                     double x2, double y2, double z2,
                     int c, String n, String p, String m,
                     Position.DepthEnum dep, Position.PlaneEnum pla, Position.RotationEnum rot) {
        x1_ = x1; y1_ = y1; z1_ = z1; x2_ = x2; y2_ = y2; z2_ = z2;
        color_ = c; name_ = n; profile_ = p; material_ = m;
        depth_ = dep;
        plane_ = pla;
        rotation_ = rot;
    }

    public void Depth(Position.DepthEnum val) {
        depth_ = val;
    }
    
    public void Plane(Position.PlaneEnum val) {
        plane_ = val;
    }
    
    public void Rotation(Position.RotationEnum val) {
        rotation_ = val;
    }
    
    /// <summary>
    /// Each call creates and inserts a new Beam, so calling it twice adds two beams. The finish is
    /// always PAINT, both end offsets are default Offset objects, and the class is the decimal text
    /// of the stored number, e.g. 3 becomes "3".
    /// </summary>
    public bool Insert() {
        Beam beam = new Beam();
        
        beam.StartPoint = new Point(x1_, y1_, z1_);
        beam.EndPoint = new Point(x2_, y2_, z2_);
        beam.Name = name_;
        beam.Material.MaterialString = material_;
        beam.Profile.ProfileString = profile_;
        beam.Finish = "PAINT";
        beam.StartPointOffset = new Offset();
        beam.EndPointOffset = new Offset();
        beam.Position.Depth = depth_;
        beam.Position.Plane = plane_;
        beam.Position.Rotation = rotation_;
        beam.Class = Convert.ToString(color_);
        return beam.Insert();
    }
}
