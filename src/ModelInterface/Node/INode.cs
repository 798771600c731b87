/*
 * Declares the geometry and node contracts. Locations have X, Y and Z values plus an Xyz array,
 * and lines run between two locations. Rigid-element node links carry a DOF, a weight and a
 * dependent flag. Mesh nodes expose their coordinates, joint type, topology and the elements
 * attached to them.
 */
using System;
using System.Collections.Generic;
using CommonInterfaces;
using DALTEDOR.Collections.Collections.Entity;
using ModelInterface.Elements;
using ModelInterface.Entity_Comparer;

namespace ModelInterface.Node
{
    public interface IFemRigidElementNode
    {
        DOF Dof { get; set; }
        int NodeId { get; set; }
        double Weight { get; set; }
        bool Dependent { get; set; }
    }

    public interface ILine
    {
        ILocation Start { get; set; }
        ILocation End { get; set; }
        ILine Clone();
    }

    public interface ILocation
    {
        double X { get; set; }
        double Y { get; set; }
        double Z { get; set; }
        double[] Xyz { get; set; }
        ILocation Clone();
    }

    public interface INode : IEntityId, IDisposable, IEntityComparer<INode>, IEditable, ICloneable
    {
        int Index { get; }
        Location Location { get; }
        double[] Xyz { get; }
        double[] GetXyzOffset(double[] offset);
        double X { get; set; }
        double Y { get; set; }
        double Z { get; set; }
        JointType JointType { get; set; }
        DaltedorNodeTopology DaltedorTopology { get; }
        /// <summary>
        /// Nodes and elements refer to each other: INode.Elements lists elements, and
        /// IElement.Nodes lists nodes.
        /// </summary>
        List<IElement> Elements { get; }
        string GetCoordinateDescription();
    }
}
