using System.Collections.Generic;
using ModelInterface;
using ModelInterface.Elements;
using ModelInterface.Node;

namespace Entity.Elements
{
    public partial class FemRigidElement
    {
        /// <summary>
        /// A rigid element carries its nodes as rigid node records (id, weight, DOF, dependent);
        /// it has no property and no plain node list.
        /// </summary>
        public FemRigidElement(int id, IList<IFemRigidElementNode> rigidNodes)
            : base(id, 0, ElementTopology.Rigid, null, new INode[0])
        {
            RigidNodes = rigidNodes;
        }
    }
}
