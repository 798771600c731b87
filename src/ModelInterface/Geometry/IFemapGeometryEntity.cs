using DALTEDOR.Collections.Collections.Entity;

namespace ModelInterface.Geometry
{
    /// <summary>
    /// Geometry entity (solid) of the Femap model, known by its id and title.
    /// </summary>
    public interface IFemapGeometryEntity : IEntityIdTitle
    {
    }
}
