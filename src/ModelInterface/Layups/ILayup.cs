/*
 * Describes laminate layups. A layup holds an ordered list of plies, each with a thickness, an
 * angle and a material. A ply may point to a shared global ply that also carries a thickness and a
 * material.
 */
using System.Collections.Generic;
using DALTEDOR.Collections.Collections.Entity;
using ModelInterface.Material;

namespace ModelInterface.Layups
{
    public interface IGlobalPly : IEntityIdTitle
    {
        double Thickness { get; set; }
        IMaterial Material { get; set; }
    }

    public interface ILayup : IEntityIdTitle
    {
        List<IPly> Plies { get; set; }
        int PliesCount { get; }
        double TotalThickness { get; }
    }

    public interface IPly
    {
        int Id { get; set; }
        double Thickness { get; set; }
        double Angle { get; set; }
        IMaterial Material { get; set; }
        IGlobalPly GlobalPly { get; set; }
    }
}
