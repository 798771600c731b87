/*
 * A single ply, with its thickness, angle and material, and a reference to a global ply.
 */
using ModelInterface.Material;
using ModelInterface.Layups;

namespace Entity.Layups;

public class FemPly : IPly
{
    public int Id { get; set; }
    public double Thickness { get; set; }
    public double Angle { get; set; }
    public IMaterial Material { get; set; }

    public IGlobalPly GlobalPly { get; set; }
}
