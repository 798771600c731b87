/*
 * Tests whether a point lies within a finite element, choosing the test by the element's topology.
 * A line element is checked against the segment between its two nodes. A plate is first thickened
 * into a set of solid triangles, and the point must lie under every one. A volume element answers
 * through its own inside test. Any other topology, or a failed test, yields false.
 */
using Common.Geometry;
using Entity;
using ModelInterface;
using ModelInterface.Elements;
using ModelInterface.Node;
using ModelInterface.Weld_Finder;
using DALTEDOR.Collections.Collections.Entity;
using System.Linq;

namespace DALTEDOR.Model.WeldFinder
{
    public static class HotSpotHelper
    {
        public static bool IsElementsContainingPoint(IElement element, double [] point)
        {
            switch (element.DaltedorTopology)
            {
                case DaltedorElementTopology.Line:
                    // Line elements with any node count other than two are never matched.
                    if (element.Nodes.Count == 2)
                    {
                        Line line = new Line
                        {
                            Start = new Location(element.Nodes [0].Xyz),
                            End = new Location(element.Nodes [1].Xyz)
                        };
                        if (line.IsPointOnLine(point))
                        {
                            return true;
                        }
                    }
                    break;
                case DaltedorElementTopology.Plane:
                    var nodePointDataList = PlateHelper.SpreadPlateNodesByThickness(element as IFaceElement);
                    var solidPoints = PlateHelper.TransformPlateToSolid(element, nodePointDataList.Select(x => x.Xyz).ToList());
                    // When no solid can be built from the plate, nothing can contain the point.
                    if (solidPoints == null)
                    {
                        return false;
                    }
                    bool isTruely = true;
                    foreach (var oneSolidTriangle in solidPoints)
                    {
                        // Triangle vertices are passed in reverse order, so that order decides
                        // which side counts as under. An empty triangle list leaves the flag true
                        // and matches the point.
                        if (!SurfaceMethods.IsPointUnderSurface(oneSolidTriangle[2], oneSolidTriangle[1], oneSolidTriangle[0], point))
                        {
                            isTruely = false;
                            break;
                        }
                    }
                    if (isTruely)
                    {
                        return true;
                    }
                    break;
                case DaltedorElementTopology.Volume:
                    var face = element as IFaceElement;
                    if (face == null)
                    {
                        return false;
                    }
                    if (face.IsPointInsideElement(point))
                    {
                        return true;
                    }
                    break;
            }
            return false;
        }
    }
}
