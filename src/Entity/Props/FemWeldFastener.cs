/*
 * Property with no data of its own beyond its base. It reports its property type and resource
 * description, and Clone applies Edit, with this property as source, to a new instance that shares
 * its id, title and description.
 */
using Common;
using ModelInterface.Property;
using DALTEDOR.Collections.Enums;
using SharedResources.Properties;

namespace Entity.Props;

public class FemWeldFastener : FemProperty
{
    public override FemPropertyType Type => FemPropertyType.WeldFastener;
    public override string EntityTypeDescription => Resources.Prop_WeldFastener;

    public FemWeldFastener(int id, string title, string description = "") : base(id, title, description)
    {
    }

    public override DALTEDOR.Collections.Collections.Entity.IEntityId Clone()
    {
        var newProp = new FemWeldFastener(Id, Title, Description);
        newProp.Edit(this);
        return newProp;
    }
}
