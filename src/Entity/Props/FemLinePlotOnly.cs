/*
 * Describes a one-dimensional property that carries only its id, title and description and adds no
 * field values of its own.
 */
using System;
using DALTEDOR.Collections.Collections.Entity;
using ModelInterface.Property;
using DALTEDOR.Collections.Enums;
using SharedResources.Properties;

namespace Entity.Props
{
    public class FemLinePlotOnly : FemProperty
    {
        public override string EntityTypeDescription => Resources.Prop_LinePlotOnly;
        public override FemPropertyType Type => FemPropertyType.LinePlotOnly;
        public override EntityType EntityType => EntityType.LinePlotOnly;

        public override PropertyDimension Dimension => PropertyDimension.OneD;

        public FemLinePlotOnly(int id, string title, string description = "") : base(id, title, description)
        {
        }

        public override IEntityId Clone()
        {
            // The copy starts from the same id, title and description, and Edit is then called
            // with this instance as the source.
            var newFLinePlotOnly = new FemLinePlotOnly(Id, Title, Description);
            newFLinePlotOnly.Edit(this);
            return newFLinePlotOnly;
        }
    }
}
