/*
 * Defines the rigid property kind: line topology, no values of its own, and one shared empty
 * material in place of a settable one.
 */
namespace Entity.Props;

using ModelInterface;
using ModelInterface.Material;
using ModelInterface.Property;
using DALTEDOR.Collections.Collections.Entity;
using SharedResources.Properties;

public class FemRigid : FemProperty
{
	private static IMaterial _emptyMaterial = new Material(0, Resources.Empty, []);

	public override string EntityTypeDescription => Resources.Prop_Rigid;

	public override FemPropertyType Type => FemPropertyType.Rigid;

	public override DaltedorElementTopology DaltedorTopology => DaltedorElementTopology.Line;

	/// <summary>
	/// Only the getter is overridden, so every instance reports the same empty material whatever
	/// Material is set to, including by Edit.
	/// </summary>
	public override IMaterial Material => _emptyMaterial;

	public FemRigid(int id, string title, string description = "")
		: base(id, title, description)
	{
	}

	public override IEntityId Clone()
	{
		FemRigid cln = new FemRigid(Id, Title, Description);
		cln.Edit(this);
		return cln;
	}
}
