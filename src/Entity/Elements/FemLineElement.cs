/*
 * Specialises the element base for two-node line elements. It adds a stiffness behaviour setting
 * and a node-to-node axis, and it clones through Edit.
 */
using System;
using Entity.Shapes;
using ModelInterface.Elements;
using ModelInterface.Material;
using ModelInterface.Model;
using ModelInterface.Property;
using DALTEDOR.ApplicationLevel;
using ModelInterface;

namespace Entity.Elements
{
    [Serializable]
    public class FemLineElement : FemElement, ILineElement, CommonInterfaces.IEditable
    {
        public BeamStiffnessBehaviorType StiffnessBehavior { get; set; }

        public FemLineElement(int id, int index, ElementTopology topology, IProperty femProperty, ModelInterface.Node.INode[] nodes) : base(id, index, topology, femProperty, nodes)
        {
        }

        public override int CornerNodesCount => 2;

        /// <summary>
        /// Returns Nodes[1] minus Nodes[0], not normalised; for example, (0,0,0) to (3,4,0) gives
        /// (3,4,0). Any exception, such as fewer than two nodes, is logged and null is returned, so
        /// callers must handle null.
        /// </summary>
        public double[] GetXAxis()
        {
            var xAxis = new double[3];
            try
            {
                xAxis[0] = Nodes[1].X - Nodes[0].X;
                xAxis[1] = Nodes[1].Y - Nodes[0].Y;
                xAxis[2] = Nodes[1].Z - Nodes[0].Z;
                return xAxis;
            }
            catch (Exception e)
            {
                Logger.Log(e);
                return null;
            }
        }

        public override DALTEDOR.Collections.Collections.Entity.IEntityId Clone()
        {
            // Built with placeholder topology, no property and no nodes; Edit then copies the
            // source's state over it.
            var cloned = new FemLineElement(Id, Index, ElementTopology.Point, null, new ModelInterface.Node.INode[0]);
            cloned.Edit(this);
            return cloned;
        }

        void CommonInterfaces.IEditable.Edit(CommonInterfaces.IEditable source)
        {
            // A source that is not a FemLineElement becomes null, and the edit is skipped.
            Edit(source as FemLineElement);
        }

        public void Edit(FemLineElement source)
        {
            if (source == null) return;
            base.Edit(source);
            StiffnessBehavior = source.StiffnessBehavior;
        }
    }
}
