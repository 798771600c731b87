/*
 * Reads model data from the Femap API through `_femap`: materials, nodes, properties, group
 * contents and counts, connectors and connection properties. Each reader fetches an entity proxy
 * from `_femap`, calls `Get` for one id or a list call for all ids, reads the proxy's fields right
 * away, and casts the returned `object` values to typed arrays or model entities. Failures are
 * mapped to empty arrays with `false`, an empty list, `null` or a thrown message, depending on the
 * method. Connector building needs the connection property and region collections already filled,
 * because `GetConnector` resolves the ids it reads through them.
 */
using femap;
using ModelInterface.Material;
using DALTEDOR.ApplicationLevel;
using DALTEDOR.Collections.Collections.Entity;
using DALTEDOR.FEMInterface;
using DALTEDOR.FEMInterface.Enums;
using DALTEDOR.FemapAPI.Enums;
using SharedResources;
using System;
using System.Collections.Generic;
using System.Linq;

using Collection = DALTEDOR.Collections.Collections.ICollectionId<ModelInterface.Model.IFemConnectionProperties>;


namespace DALTEDOR.FemapAPI
{
    public partial class FemapEntityReader : FemapBase
    {
        public List<IMaterial> GetMaterialsList()
        {
            int[] ids;
            string[] titles;
            // The id and title lists come from `GetMaterials`. If they cannot be read, the method
            // throws at once with the resource message and does not return an empty list.
            if (!GetMaterials(out ids, out titles)) throw new Exception(SharedResources.Properties.Resources.MaterialsFailedToRead);

            try
            {
                var materials = new List<IMaterial>();
                var femap = _femap.feMatl;

                for (var i = 0; i < ids.Length; i++)
                {
                    var id = ids[i];
                    // Only five values per material are kept. `Constants.MaterialPropIndexes`
                    // picks which slots of the `mmat` array are copied, and in what order they go
                    // into `properties`.
                    var properties = new double[5];
                    // `Get` loads material `id` into the proxy, so the `mmat` read on the next
                    // line belongs to this material.
                    femap.Get(id);

                    var mmat = (double[])femap.mmat;
                    for (var j = 0; j < 5; j++)
                    {
                        properties[j] = mmat[Constants.MaterialPropIndexes[j]];
                    }

                    materials.Add(new Entity.Material(id, titles[i], properties));
                }
                return materials;
            }
            catch (Exception)
            {
                // Any failure inside the loop, such as a cast or an index outside `mmat`, is
                // reported with the same message as a failed listing.
                throw new Exception(SharedResources.Properties.Resources.MaterialsFailedToRead);
            }
        }

        public bool GetNodes(out int[] ids, out double[] xyz)
        {
            try
            {
                int _return;

                var node = _femap.feNode;
                object o1, o2;
                // When `o1` comes back null, both outputs are set to empty arrays and the method
                // still returns `true`. `false` is returned only when an exception is thrown.
                node.GetCoordArray(0, out _return, out o1, out o2);
                if (o1 == null)
                {
                    ids = new int[0];
                    xyz = new double[0];
                }
                else
                {
                    ids = (int[])o1;
                    xyz = (double[])o2;
                }
            }
            catch (Exception)
            {
                ids = new int[0];
                xyz = new double[0];
                return false;
            }
            return true;
        }

        public bool GetProperties(out int[] ids, out string[] titles)
        {
            try
            {
                int rCount;

                var prop = _femap.feProp;
                object i, t;
                prop.GetTitleList(0, 0, out rCount, out i, out t);

                ids = (int[])i;
                titles = (string[])t;

                // Casting a null `object` to an array gives null without throwing. This check
                // swaps those nulls for empty arrays, so callers never get null when there are no
                // properties.
                if (rCount == 0)
                {
                    ids = new int[0];
                    titles = new string[0];
                }
            }
            catch (Exception)
            {
                ids = new int[0];
                titles = new string[0];
                return false;
            }
            return true;
        }

        public bool GetPropertyFields(int propId, out double[] pVal, out int[] flag, out int matlId, out int type, out double[] outline, out int color, out double[] values)
        {
            // All outputs get defaults before the `try`. An early `false` from a failed `Get`, or
            // an exception, then still leaves every out parameter assigned.
            pVal = new double[0];
            values = new double[0];
            flag = new int[0];
            matlId = -1;
            type = -1;
            outline = new double[0];
            color = 124;

            try
            {
                var prop = _femap.feProp;
                // A return code other than `FE_OK` returns `false` with the defaults and no error
                // message. Only an exception raises `OnErrorMessage`.
                if (prop.Get(propId) != zReturnCode.FE_OK) return false;

                pVal = (double[])prop.vpval;
                flag = (int[])prop.vflagI;
                matlId = prop.matlID;
                type = (int)prop.type;
                outline = (double[])prop.outline;
                color = (int)prop.color;
                // The decoded `values` depend on the property type. The Femap type integer is cast
                // to `ElementType`, and `ParsePropertyFields` interprets `pVal` with it.
                values = ParsePropertyFields((ModelInterface.ElementType)type, pVal);
            }
            catch (Exception)
            {
                OnErrorMessage(string.Format(SharedResources.Properties.Resources.ObjectFailedToRead, SharedResources.Properties.Resources.Prop + " ID = " + propId));
                return false;
            }
            return true;
        }

        public int[] GetEntitiesFromGroup(int groupId, FemEntityType femEntityType)
        {
            try
            {
                var group = _femap.feGroup;
                group.Get(groupId);

                // The entity type is first mapped to the group's own entity enumeration. That
                // value is then cast to the Femap group data type that `List` expects.
                var groupSet = group.List((zGroupDataType)ConvertFromEntityToGroupEntityType(femEntityType));

                groupSet.GetArray(out int count, out object objectOut);
                // An empty group returns before the model-wide set is built, which skips the
                // `AddAll` call.
                if (count == 0) return new int[0];
                var entityIds = (int[])objectOut;

                var set = _femap.feSet;
                // `feSet` is filled with every entity of this type in the model. The group's ids
                // are then passed through `IntersectWith` against that set.
                set.AddAll((zDataType)femEntityType);
                objectOut = null;
                set.GetArray(out int _, out objectOut);
                var ids = (int[])objectOut;

                entityIds = entityIds.IntersectWith(ids).ToArray();

                return entityIds.Length == 0 ? new int[0] : entityIds;
            }
            catch (Exception ex)
            {
                // On failure the exception is logged and an empty array is returned, so callers
                // cannot tell a failure from an empty group.
                Logger.Log(ex);
                return new int[0];
            }
        }

        private int GetEntitiesCountFromGroup(int groupId, FemEntityType femEntityType)
        {
            try
            {
                var group = _femap.feGroup;
                group.Get(groupId);

                var groupSet = group.List((zGroupDataType)ConvertFromEntityToGroupEntityType(femEntityType));

                // This count comes straight from the group list and is not checked against the
                // model. It can therefore differ from the length returned by
                // `GetEntitiesFromGroup` for the same group.
                return groupSet != null ? groupSet.Count() : 0;
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// The layout of the result depends on `entityType`. Nodal and Elemental give one count per
        /// group. Any other value gives two counts per group: node count, then element count. For
        /// example, groups `[5, 7]` become `[nodes5, elems5, nodes7, elems7]`.
        /// </summary>
        public int[] GetMultipleGroupsNodeElementsCount(IList<int> groupIDs, ImportGroupType entityType)
        {
            try
            {
                var counts = new int[groupIDs.Count];
                if (entityType == ImportGroupType.Nodal)
                {
                    for (int i = 0; i < groupIDs.Count; i++)
                    {
                        counts[i] = GetEntitiesCountFromGroup(groupIDs[i], FemEntityType.Node);
                    }
                }
                else if (entityType == ImportGroupType.Elemental)
                {
                    for (int i = 0; i < groupIDs.Count; i++)
                    {
                        counts[i] = GetEntitiesCountFromGroup(groupIDs[i], FemEntityType.Element);
                    }
                }
                else
                {
                    // The array sized at the top is replaced here, because this branch needs two
                    // slots per group.
                    counts = new int[2 * groupIDs.Count];

                    for (int i = 0; i < groupIDs.Count; i++)
                    {
                        counts[2 * i] = GetEntitiesCountFromGroup(groupIDs[i], FemEntityType.Node);
                        counts[2 * i + 1] = GetEntitiesCountFromGroup(groupIDs[i], FemEntityType.Element);
                    }
                }
                return counts;
            }
            catch (Exception)
            {
                return new int[0];
            }
        }

        private static GroupEntityType ConvertFromEntityToGroupEntityType(FemEntityType femEntityType)
        {
            switch (femEntityType)
            {
                case FemEntityType.Node:
                    return GroupEntityType.Node;
                case FemEntityType.Element:
                    return GroupEntityType.Elem;
                case FemEntityType.Surface:
                    return GroupEntityType.Surface;
                case FemEntityType.Curve:
                    return GroupEntityType.Curve;
                case FemEntityType.Solid:
                    return GroupEntityType.Solid;
                case FemEntityType.Point:
                    return GroupEntityType.Point;
                case FemEntityType.Prop:
                    return GroupEntityType.Prop;
                case FemEntityType.Material:
                    return GroupEntityType.Material;
                case FemEntityType.Text:
                    return GroupEntityType.Text;
                case FemEntityType.CoordinateSystem:
                    return GroupEntityType.CoordinateSystem;
                // Any entity type not listed above maps to `CoordinateSystem`, the same as the
                // explicit case.
                default:
                    return GroupEntityType.CoordinateSystem;
            }
        }

        public IList<ModelInterface.Model.IFemConnector> GetConnectors(
            DALTEDOR.Collections.Collections.ICollectionIdTitle<ModelInterface.Model.IFemConnectionProperties> connectionPropertiesCollection,
            DALTEDOR.Collections.Collections.ICollectionIdTitle<ModelInterface.Model.IFemConnectionRegion> connectionRegionsCollection)
        {
            try
            {
                var connProxy = _femap.feConnection;
                // The same title/id list call is used in the `out`-array `GetConnectors` overload
                // below. Here only the ids are used; the titles are read again per connector.
                connProxy.GetTitleIDList(false, 0, 0, out int count, out object ids, out object titles);

                var result = new List<ModelInterface.Model.IFemConnector>();
                if (count > 0)
                    result.AddRange(((int[])ids).Select(i => GetConnector(i, connectionPropertiesCollection, connectionRegionsCollection)));

                return result;
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
                return null;
            }
        }

        public ModelInterface.Model.IFemConnector GetConnector(int id,
            DALTEDOR.Collections.Collections.ICollectionIdTitle<ModelInterface.Model.IFemConnectionProperties> props,
            DALTEDOR.Collections.Collections.ICollectionIdTitle<ModelInterface.Model.IFemConnectionRegion> regions)
        {
            var connProxy = _femap.feConnection;
            // `Get` loads connector `id` into the shared proxy. The title, id, property id,
            // regions and bounding box read below all come from this load.
            connProxy.Get(id);

            var connector = new global::Entity.Connectors.FemConnector
            {
                Title = connProxy.title,
            };
            ((EntityId)connector).Id = connProxy.ID;
            // The property is found by `propID` through the `ICollectionId` view of the title
            // collection, which is aliased here as `Collection`.
            connector.ConnectionProperties = ((Collection)props).GetById(connProxy.propID);
            // Indexer slots 0 and 1 of the proxy hold the region ids. They are resolved to the
            // master and slave regions in the same way.
            connector.MasterRegion = ((DALTEDOR.Collections.Collections.ICollectionId<ModelInterface.Model.IFemConnectionRegion>)regions).GetById(connProxy[0]);
            connector.SlaveRegion = ((DALTEDOR.Collections.Collections.ICollectionId<ModelInterface.Model.IFemConnectionRegion>)regions).GetById(connProxy[1]);

            object boundingBox;
            connProxy.BoundingBox(out boundingBox);
            connector.BoundingBox = (double[])boundingBox;

            return connector;
        }

        public bool EnableConnectors(Dictionary<int, bool> map)
        {
            try
            {
                var connProxy = _femap.feConnection;
                // For each entry the connector is loaded, its enabled state is set, and it is
                // written back with `Put`. An exception partway through returns `false`, but
                // entries written before it stay changed.
                foreach (var kvp in map)
                {
                    connProxy.Get(kvp.Key);
                    connProxy.Enable(kvp.Value);
                    connProxy.Put(kvp.Key);
                }

                return true;
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
                return false;
            }
        }

        public bool GetConnectors(out int[] ids, out string[] titles)
        {
            try
            {
                var connProxy = _femap.feConnection;
                connProxy.GetTitleIDList(false, 0, 0, out int count, out object idsObject, out object titlesObject);

                // A zero count gives empty arrays instead of casting the list outputs, which may
                // be null.
                if (count == 0)
                {
                    ids = new int[0];
                    titles = new string[0];
                }
                else
                {
                    ids = (int[])idsObject;
                    titles = (string[])titlesObject;
                }
            }
            catch (Exception)
            {
                ids = new int[0];
                titles = new string[0];
                return false;
            }
            return true;
        }

        public bool GetConnectorProperties(out int[] ids, out string[] titles)
        {
            try
            {
                var connPropProxy = _femap.feConnectionProp;
                connPropProxy.GetTitleIDList(false, 0, 0, out int count, out object idsObject, out object titlesObject);

                if (count == 0)
                {
                    ids = new int[0];
                    titles = new string[0];
                }
                else
                {
                    ids = (int[])idsObject;
                    titles = (string[])titlesObject;
                }
            }
            catch (Exception)
            {
                ids = new int[0];
                titles = new string[0];
                return false;
            }
            return true;
        }

        /// <summary>
        /// On failure this returns an empty list, unlike the connector version above, which returns
        /// `null`.
        /// </summary>
        public List<ModelInterface.Model.IFemConnectionProperties> GetConnectorProperties()
        {
            try
            {
                var connPropProxy = _femap.feConnectionProp;
                connPropProxy.GetTitleIDList(false, 0, 0, out int count, out object idsObject, out object titlesObject);

                var result = new List<ModelInterface.Model.IFemConnectionProperties>();
                if (count > 0)
                {
                    // `Select` is lazy. Each `GetConnectionProperties` call, and any exception
                    // from it, runs inside `AddRange` within this `try`.
                    var ids = ((int[])idsObject).Select(GetConnectionProperties);
                    result.AddRange(ids);
                }

                return result;
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
                return new List<ModelInterface.Model.IFemConnectionProperties>();
            }
        }

        public global::Entity.ConnectionProperties.FemConnectionProperties GetConnectionProperties(int id)
        {
            var connPropProxy = _femap.feConnectionProp;
            connPropProxy.Get(id);

            // The entity is built with the proxy's `ID` and `title`, and an empty string as its
            // third argument.
            var prop = new global::Entity.ConnectionProperties.FemConnectionProperties(connPropProxy.ID, connPropProxy.title, "")
            {
                Type = (ModelInterface.Model.ContactType)connPropProxy.type,
            };
            var data = (double[])connPropProxy.vpval;
            // Each index in `vpval` is passed with its value to
            // `GetTitleValueConnectionProperties`. A null result drops that slot. Otherwise the
            // returned field takes the value, and fields are added in index order.
            for (int i = 0; i < data.Length; i++)
            {
                var d = data[i];
                var fieldName = GetTitleValueConnectionProperties(i, d);
                if (fieldName != null)
                {
                    fieldName.ValueDouble = d;
                    prop.Fields.Add(fieldName);
                }
            }
            return prop;
        }
    }
}
