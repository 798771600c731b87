/*
 * Describes a property that adds only its type and description to FemProperty. Clone copies it
 * through the inherited Edit.
 */
using ModelInterface;
using DALTEDOR.Collections.Collections.Entity;
using ModelInterface.Property;
using SharedResources;

namespace Entity.Props
{
	public class FemSlideLine : FemProperty
	{
		public override FemPropertyType Type => FemPropertyType.SlideLine;
		public override string EntityTypeDescription => SharedResources.Properties.Resources.Prop_SlideLine;

		public FemSlideLine(int id, string title, string description = "")
			: base(id, title, description)
		{ }


		public override IEntityId Clone()
		{
			var fem = new FemSlideLine(Id, Title, Description);
			fem.Edit(this);
			return fem;
		}
	}
}
