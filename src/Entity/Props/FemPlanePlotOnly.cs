/*
 * Defines the PlanePlotOnly property kind. It stores no values of its own, so its Fields array
 * stays empty, and it only supplies its type, entity type, label and a fixed 2D dimension.
 */
namespace Entity.Props;

using ModelInterface;
using ModelInterface.Property;
using DALTEDOR.Collections.Collections.Entity;
using DALTEDOR.Collections.Enums;
using SharedResources.Properties;

public class FemPlanePlotOnly : FemProperty
{
	public override string EntityTypeDescription => Resources.Prop_PlanarPlotOnly;

	public override FemPropertyType Type => FemPropertyType.PlanePlotOnly;

	public override EntityType EntityType => EntityType.PlanePlotOnly;

	public override PropertyDimension Dimension => PropertyDimension.TwoD;

	public FemPlanePlotOnly(
		int id,
		string title,
		string description = "")
		: base(id, title, description)
	{
	}

	public override IEntityId Clone()
	{
		// Rebuilds from Id, Title and Description, and Edit then copies Fields, Color and Material
		// from this instance.
		FemPlanePlotOnly cln = new FemPlanePlotOnly(Id, Title, Description);
		cln.Edit(this);
		return cln;
	}
}
