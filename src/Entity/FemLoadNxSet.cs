/*
 * A FemLoad whose Type reports NxSet, which makes Editable false; everything else comes from the
 * base class.
 */
using System;
using ModelInterface;
using DALTEDOR.Collections.Collections.Entity;

namespace Entity
{
    public class FemLoadNxSet:FemLoad
    {
        public override DaltedorFemLoadType Type { get { return DaltedorFemLoadType.NxSet; } }
        public FemLoadNxSet(int id, string title, string description = "")
            : base(id, title, description)
        {
        }
        public override IEntityId Clone()
        {
            // Building an FemLoadNxSet keeps the NxSet type on the copy; CsysId is not copied and
            // stays at its default of 0.
            FemLoadNxSet element = new FemLoadNxSet(Id, Title, Description);
            element.Direction.SetXyz(Direction.Xyz);
            element.FemapLoadSetId = this.FemapLoadSetId;
            return element;
        }
    }
}
