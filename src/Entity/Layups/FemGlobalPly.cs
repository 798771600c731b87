/*
 * Global ply definition holding a thickness and a material, identified by its base id and title.
 */
using DALTEDOR.Collections.Collections.Entity;

namespace Entity.Layups;

public class FemGlobalPly : EntityIdTitle, ModelInterface.Layups.IGlobalPly
{
    public double Thickness { get; set; }

    public ModelInterface.Material.IMaterial Material { get; set; }
}
