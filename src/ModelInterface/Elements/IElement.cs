/*
 * Declares the contracts for finite-element elements. The base element reports its nodes,
 * material, property, topology, centre and stress-result indexing. Derived interfaces add face
 * queries for plates and solids, axis and length data for line elements, linked nodes for rigid
 * elements, and section orientation, end releases and offsets for shaped beams. Free-face queries
 * take a List<int>[] (elemsInNode) built by the caller, so that array has to be filled before
 * those calls are made.
 */
using System;
using System.Collections.Generic;
using CommonInterfaces;
using DALTEDOR.Collections.Collections.Entity;
using ModelInterface.Common_enums;
using ModelInterface.Entity_Comparer;
using ModelInterface.Material;
using ModelInterface.Node;
using ModelInterface.Property;

namespace ModelInterface.Elements
{
    /// <summary>
    /// Combines identity, disposal, comparison, editing and cloning, so every element
    /// implementation has to supply all of these contracts along with the geometric queries below.
    /// </summary>
    public interface IElement : IEntityId, IDisposable, IEntityComparer<IElement>, IEditable, ICloneable
    {
        int Index { get; }
        ElementTopology Topology { get; }
        List<INode> Nodes { get; }
        int[] NodesIDs { get; }
        IMaterial Material { get; }
        IProperty Property { get; set; }
        FemPropertyType Type { get; }
        Common.Vector Center { get; }
        bool PointExist(int index);
        bool AreNodesNeighbours(int node1Id, int node2Id);
        double CalculateArea();
        int ConvertStressIndexToDirection(int index);
        ResultElementType ResultType();
        int PointOfInterestCount { get; }
        int StressResultCount { get; }
        bool IsLineElement { get; }
        bool IsShellElement { get; }
        int Layer { get; set; }
        bool HasOrietantionAxis { get; }
        int GetNodeIndexInElement(int nodeId);
        int GetCornerNodeIndexInElement(int nodeId);
        int GetTopPointOfInterestIndexByNode(int nodeId);
        double[] GetCenterArray { get; }
        int ConvertStressDirectionToIndex(StressDirection direction);
        bool IsStressAvaible(StressDirection direction);
        DaltedorElementTopology DaltedorTopology { get; }
        int CornerNodesCount { get; }
        IEnumerable<int> GetCornerNodesIds();
        INode[] GetCornerNodes();
        bool IsCoordinateConstant(Axis axis, double tolerance);
        List<double[]> GetPlateNodesCoordinates();
        IElementCoordinateSystem CoordinateSystem { get; }
        IElementCoordinateSystem StressCoordinateSystem { get; }
    }

    public interface IElementCoordinateSystem
    {
        Common.Vector X { get; }
        Common.Vector Y { get; }
        Common.Vector Z { get; }
    }

    public interface IFaceElement : IElement
    {
        IPlateProperty GetPlateProperty();
        double[] GetVolumeUpwardVector();
        int FaceCount { get; }
        /// <summary>
        /// The free-face results come from the elemsInNode lists passed in, so they reflect
        /// whatever adjacency the caller supplies; FreeFaceByFilter also takes a set of element
        /// ids.
        /// </summary>
        IEnumerable<int> GetAllFreeFaceNodeIds(List<int>[] elemsInNode);
        IEnumerable<int> GetAllExceptFreeFaceNodeIds(List<int>[] elemsInNode);
        bool FreeFace(int faceId, List<int>[] elemsInNode);
        bool FreeFaceByFilter(int faceId, List<int>[] elemsInNode, HashSet<int> elementsFilter);
        List<INode> FaceNodes(int faceId);
        IEnumerable<int> FaceNodeIds(int faceId);
        double[] NormalToFace(int faceId);
        double[] GetNormal();
        List<double[]> GetNormalCombinations();
        double[] GetStressXDirection();
        bool IsPointInsideElement(double[] point);
    }

    public interface ILineElement : IElement
    {
        double[] GetXAxis();
        double Length { get; }
        BeamStiffnessBehaviorType StiffnessBehavior { get; }
    }

    public interface IRigidElement : IElement
    {
        RBEType Rbe { get; set; }
        IList<IFemRigidElementNode> RigidNodes { get; set; }
    }

    public interface IShapeElement : ILineElement
    {
        /// <summary>
        /// The new modifier hides IElement.Property, so a call made through an IElement reference
        /// reaches the base member while a call through IShapeElement reaches this typed one;
        /// implementers must provide both.
        /// </summary>
        new IShapedProperty Property { get; set; }
        double[] Orientation { get; set; }
        double[] YAxis { get; }
        double[] ZAxis { get; }
        double[] GetXAxisWithOffset();
        bool[] EndARelease { get; }
        bool[] EndBRelease { get; }
        double[] EndAOffset { get; }
        double[] EndBOffset { get; }
        Common.Vector[] GetCsys();
    }

    /// <summary>
    /// The values run from 0 to 4 without gaps: the three principal stresses, then maximum shear,
    /// then the angle.
    /// </summary>
    public enum PrincipalDirection
    {
        Smax = 0,
        Smin = 1,
        Sint = 2,
        MaxShear = 3,
        Angle = 4,
    }
}
