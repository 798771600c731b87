/*
 * Holds one node of a rigid element: its degrees of freedom, node id, weight and dependent flag,
 * with no behaviour of its own.
 */
using ModelInterface;
using ModelInterface.Node;

namespace Entity.Elements
{
    public class FemRigidElementNode : IFemRigidElementNode        
    {
        #region Implementation of IFemRigidElementNode

        #region Implementation of IDependentNode

        public DOF Dof { get; set; }
        public int NodeId { get; set; }
        public double Weight { get; set; }
        public bool Dependent {get; set; }

        #endregion

        #endregion
    }
}
