/*
 * Pairs a solid element with the id of one of its faces, so that face's normal and nodes can be
 * fetched from the element. Two wrappers are equal when both the element id and the face id match,
 * which lets them act as set or dictionary keys.
 */
using ModelInterface.Elements;
using ModelInterface.Node;
using ModelInterface.Weld_Finder;
using DALTEDOR.Collections.Collections.Entity;
using System.Linq;

namespace DALTEDOR.Model.WeldFinder
{
    public class SolidWeldElementWrapper
    {
        public readonly IFaceElement SolidElement;
        public readonly int FreeFaceId;
        public SolidWeldElementWrapper(IFaceElement solidElement, int freeFaceId)
        {
            SolidElement = solidElement;
            FreeFaceId = freeFaceId;
        }

        public double[] GetNormal()
        {
            return SolidElement.NormalToFace(FreeFaceId);
        }

        public INode[] GetFaceNodes()
        {
            return SolidElement.FaceNodes(FreeFaceId).ToArray();
        }

        public int[] GetFaceNodesIds() 
        {
            return GetFaceNodes().Select(n => n.Id).ToArray();
        }

        public override bool Equals(object obj)
        {
            var other = obj as SolidWeldElementWrapper;
            if (other == null)
                return false;
            return SolidElement.Id == other.SolidElement.Id && FreeFaceId == other.FreeFaceId;
        }

        public override int GetHashCode()
        {
            // The hash joins both ids as text, so element 12 with face 3 and element 1 with face
            // 23 share the hash of "123"; Equals still tells them apart.
            return $"{SolidElement.Id}{FreeFaceId}".GetHashCode();
        }
    }
}
