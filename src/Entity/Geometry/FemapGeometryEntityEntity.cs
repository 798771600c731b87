/*
 * Geometry entity that holds only an id and a title, with an empty description passed to its base.
 */
using DALTEDOR.Collections.Collections.Entity;
using ModelInterface.Geometry;

namespace Entity.Geometry;

public class FemapGeometryEntityEntity : EntityIdTitle, IFemapGeometryEntity
{
    public FemapGeometryEntityEntity(int id, string title) : base(id, title, "")
    {
    }
}
