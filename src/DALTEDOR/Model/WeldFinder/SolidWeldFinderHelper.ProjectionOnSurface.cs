/*
 * Finds the solid element that a point projected onto a surface belongs to. The first pass picks,
 * among elements having a polygon that suits the point and normal, the one whose normal is closest
 * in angle to the given normal. If none matches and the project has a dominant deviation axis, a
 * fallback nudges the point along that axis and looks for a nearby polygon. That polygon must
 * contain the nearest element's centre, raised to its top along the axis. The method returns null
 * when neither pass succeeds.
 */
using System.Collections.Generic;
using System.Linq;
using ModelInterface.Elements;
using DALTEDOR.Model;
using Common;
using ModelInterface.Polygon;

namespace DALTEDOR.Model.WeldFinder
{
    public static partial class SolidWeldFinderHelper
    {
        public static ISolidElement FindElementByProjectionOnSurface(double[] projectedOnSurface, double[] normalVector, List<SolidWeldElementWrapper> SolidWrappersList)
        {
            // Ordering by angle means that among several matching elements, the one whose normal
            // is most nearly parallel to normalVector wins.
            var findedElement = SolidWrappersList.Where(w => ((ModelInterface.UnionInterfaces.EntityStructure.IEntity3D2)w.SolidElement).Polygon3DList.Any(p => IsSuitablePolygonAccordingToProjectedSurface(projectedOnSurface, p, normalVector))).OrderBy(w => Vector.AngleBetweenVectors(((ModelInterface.Elements.IElement)w.SolidElement).EntityStructure.NormalVector, normalVector)).FirstOrDefault();
            if (findedElement == null && ProjectRepresenter.Current.DominantDeviationAxis != SpatialAxis.none)
            {
                // The bounding-box coordinate must equal the point's coordinate exactly, with no
                // tolerance.
                var surface2WrappersList = SolidWrappersList.
                    Where(w => w.SolidElement.EntityStructure.Group.BoundingBox.MinCoordinate[(int)ProjectRepresenter.Current.DominantDeviationAxis].Equals(
                        projectedOnSurface[(int)ProjectRepresenter.Current.DominantDeviationAxis]));
                // This guard also keeps the Aggregate calls below from running on an empty
                // sequence, which would throw.
                if (surface2WrappersList.Count() != 0)
                {
                    // Cloning keeps the caller's array unchanged.
                    var projectedOnSurface2 = (double[])projectedOnSurface.Clone();
                    // For example, with Do = 5 and Suda = 0.1, a coordinate of 5 becomes 4.9, and
                    // any other coordinate such as 3 becomes 3.1.
                    if (projectedOnSurface2[(int)ProjectRepresenter.Current.DominantDeviationAxis] == ProjectRepresenter.Current.CoInsistanceProjectionDepth.Do)
                    { projectedOnSurface2[(int)ProjectRepresenter.Current.DominantDeviationAxis] -= ProjectRepresenter.Current.CoInsistanceProjectionDepth.Suda; }
                    else
                    { projectedOnSurface2[(int)ProjectRepresenter.Current.DominantDeviationAxis] += ProjectRepresenter.Current.CoInsistanceProjectionDepth.Suda; }
                    var minDistanceToPolygon = surface2WrappersList.
                        Select(w => ((IEntity3D3)w.SolidElement).Polygon3DList).
                        Aggregate((c, n) => c.Concat(n).ToList()).
                        Min(p => Vector.Length(projectedOnSurface2, p.CenterAverageCoordinate.Xyz));
                    // Every polygon tied at the minimum distance is kept.
                    var suitablePolygons = surface2WrappersList.
                        Select(w => ((IEntity3D3)w.SolidElement).Polygon3DList).
                        Aggregate((c, n) => c.Concat(n).ToList()).
                        Where(p => Vector.Length(projectedOnSurface2, p.CenterAverageCoordinate.Xyz).Equals(minDistanceToPolygon)).ToList();
                    // This search runs over the full wrapper list, not only surface2WrappersList.
                    var closestWrapperDistance = SolidWrappersList.Min(ww => Vector.Length(projectedOnSurface2, ((ModelInterface.Elements.IElement)ww.SolidElement).GetCenterArray));
                    findedElement = SolidWrappersList.
                        Where(w => Vector.Length(projectedOnSurface2, ((ModelInterface.Elements.IElement)w.SolidElement).GetCenterArray).Equals(
                            closestWrapperDistance)).First();
                    double[] projectedOnMinMaxSurface = (double[])findedElement.SolidElement.GetCenterArray.Clone();
                    // Only the axis coordinate is replaced, by the largest centre-node value along
                    // that axis.
                    projectedOnMinMaxSurface[(int)ProjectRepresenter.Current.DominantDeviationAxis] = findedElement.SolidElement.GetCenterNodes.Select(n => n.X[(int)ProjectRepresenter.Current.DominantDeviationAxis]).Max();
                    var findedPolygon = suitablePolygons.Where(p => p.IsPointInsidePolygon(projectedOnMinMaxSurface)).FirstOrDefault();
                    if (findedPolygon == null)
                    {
                        findedElement = null;
                    }
                    else
                    {
                        // The owning wrapper is found by list membership of the chosen polygon.
                        findedElement = SolidWrappersList.Where(w => w.SolidElement.EntityStructure.Polygon3DList.Contains(findedPolygon)).First();
                    }

                }
            }
            return findedElement?.SolidElement;
        }


    }
}
