/*
 * Adds an RBE type and a list of rigid nodes to a finite element. Clone builds a bare instance and
 * copies the state over through Edit.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using ModelInterface;
using ModelInterface.Common_enums;
using ModelInterface.Elements;
using ModelInterface.Node;
using ModelInterface.Property;

#endregion

namespace Entity.Elements
{
    [Serializable]
    public partial class FemRigidElement : FemElement, IRigidElement
    {
        #region Public Properties

        public RBEType Rbe { get; set; }

        public IList<IFemRigidElementNode> RigidNodes { get; set; }

        #endregion

        #region IEntityId Members

        public override DALTEDOR.Collections.Collections.Entity.IEntityId Clone()
        {
            var fem = new FemRigidElement(Id, null);
            fem.Edit(this);
            return fem;
        }

        #endregion

        #region IEditable Members

        void CommonInterfaces.IEditable.Edit(CommonInterfaces.IEditable source)
        {
            // A source that is not a FemRigidElement becomes null through "as", so the call below
            // changes nothing.
            Edit(source as FemRigidElement);
        }
        #endregion

        public void Edit(FemRigidElement source)
        {
            if (source != null)
            {
                base.Edit(source);
                // The list reference is assigned, not its items, so a clone and its source share
                // the same RigidNodes list.
                RigidNodes = source.RigidNodes;
                Rbe = source.Rbe;
            }
        }
    }
}
