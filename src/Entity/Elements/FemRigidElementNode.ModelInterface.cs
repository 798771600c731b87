/*
 * Carries one node's id, degree of freedom, weight and dependent flag as settable properties for a
 * rigid element.
 */
using ModelInterface;
using ModelInterface.Node;

namespace Entity.Elements
{
    internal class FemRigidElementNode : IFemRigidElementNode
    {
        public bool Dependent { get; set; }
        public DOF Dof { get; set; }
        public int NodeId { get; set; }
        public double Weight { get; set; }
    }
}
