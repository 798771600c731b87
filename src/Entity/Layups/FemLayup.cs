/*
 * Layup holding an ordered ply list. Its count and total thickness are recomputed from the list on
 * each read, so an empty list gives 0.
 */
using System.Collections.Generic;
using System.Linq;
using DALTEDOR.Collections.Collections.Entity;
using ModelInterface.Layups;

namespace Entity.Layups;

public class FemLayup : EntityIdTitle, ILayup
{
    public List<IPly> Plies { get; set; } = new();
    public int PliesCount => Plies.Count;
    public double TotalThickness => Plies.Sum(p => p.Thickness);
}
