/*
 * Keeps an in-memory copy of a finite element model read from the FEM application that Context
 * returns. It holds nodes, elements, materials, properties, coordinate systems, constraints,
 * loads, groups, geometry and connection or contact data. ReadData connects, opens the file when
 * needed and calls ReadAll, which fills the collections in a fixed order because later reads take
 * earlier results as input: properties take materials, elements take properties and nodes, and
 * connectors take connection properties and regions. GetElementsInNode then builds the
 * node-to-element index that the topology queries, GetOrderedNodes and the connectivity checks
 * use. Update and the Update... methods merge fresh data by id, editing kept entries in place,
 * adding new ones and removing missing ones, and Dispose tears everything down and unhooks the
 * group event handler.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Windows.Forms;
using AnsysAPI;
using Common;
using Common.Exceptions;
using Entity.Groups;
using Entity.Shapes;
using ModelInterface;
using SharedResources;
using Context = DALTEDOR.FEM.Context;
using File = System.IO.File;
using Msg = SharedResources.Message.Msg;
using Resources = SharedResources.Properties.Resources;
using DALTEDOR.Collections.Collections;
using ModelInterface.Component;
using ModelInterface.Constraint;
using ModelInterface.Elements;
using ModelInterface.Fem_Load;
using ModelInterface.Material;
using ModelInterface.Shape;
using ModelInterface.Property;
using ModelInterface.Selection;
using ModelInterface.Node;
using ModelInterface.Model;
using ModelInterface.Geometry;
using ModelInterface.View;
using DALTEDOR.Model.Selection;
using DALTEDOR.Collections.Collections.Entity;
using DALTEDOR.ApplicationLevel;
using DALTEDOR.FemapAPI;
using DALTEDOR.FEMInterface;
using Entity;
using DALTEDOR.FEM;
using DALTEDOR.Model.Entity;
using DALTEDOR.Model.Recognition;

namespace DALTEDOR.Model {
    /// <summary>
    /// The model, boundary-condition and mesh interfaces are all implemented by this one object.
    /// Mesh returns this same instance, so mesh queries and model reads share the same collections.
    /// </summary>
    public class FemModel : IModel, IBoundaryCondition, IMesh {
        /// <summary>
        /// Set at the end of Dispose; a later call sees it and returns at once.
        /// </summary>
        private bool _disposedValue;

        /// <summary>
        /// Leaves ModelFileName null and subscribes to no group event; removing the handler in
        /// Dispose is then a no-op, as for any C# event.
        /// </summary>
        protected FemModel() { }

        /// <summary>
        /// The file name is stored here and only opened later by ReadData.
        /// </summary>
        public FemModel(string modelFile) {
            ModelFileName = modelFile;
            // The subscription is made only in standalone mode with a FemapApplication back end.
            // GroupAdded then merges the reported group ids through UpdateMultipleGroups, and
            // Dispose removes the same handler under the same test.
            if (ApplicationSession.GetInstance().IsStandalone) {
                if (Context.Get().FemApplication() is FemapApplication femapApplication) {
                    femapApplication.GroupAdded += UpdateMultipleGroups;
                }
            }
        }

        public string ModelFileName { get; set; }

        /// <summary>
        /// Maps a node id to the ids of the elements that use the node. The array has MaximumId + 1
        /// slots so it is indexed directly by id. It stays null until GetElementsInNode runs, and
        /// slots for ids with no node stay null.
        /// </summary>
        public List<int>[] ElementsInNode { get; protected set; }

        public ISettings ProjectSettings { get; set; }

        /// <summary>
        /// Resolved on every access, so it follows whatever application Context holds at that
        /// moment.
        /// </summary>
        private static IFemApplication FemApp => Context.Get().FemApplication();

        public ICollectionIdTitle<IFemConnectionProperties> ConnectionProperties { get; set; } =
            new CollectionIdTitleList<IFemConnectionProperties>();

        public ICollectionIdTitle<IFemConnectionRegion> ConnectionRegions { get; set; } =
            new CollectionIdTitleList<IFemConnectionRegion>();

        public ICollectionIdTitle<IFemConnector> Connectors { get; set; } =
            new CollectionIdTitleList<IFemConnector>();

        public ICollectionIdTitle<IAnsysContactRegion> ContactRegions { get; set; } =
            new CollectionIdTitleList<IAnsysContactRegion>();

        /// <summary>
        /// ReadCoordinateSystems adds into this instance instead of replacing it. UpdateCsys merges
        /// into it by id.
        /// </summary>
        public CollectionIdTitleListWithZeroId<ICoordinateSystem> CoordinateSystems { get; private set; } =
            new CollectionIdTitleListWithZeroId<ICoordinateSystem>();

        private ICollectionIdTitle<AssemblyDaltedor> Assemblies { get; set; } = new CollectionIdTitle<AssemblyDaltedor>();

        public ICollectionIdTitle<IBuoyancyProfile> HydroloadProfiles { get; private set; } =
            new CollectionIdTitleList<IBuoyancyProfile>();

        public ICollectionIdTitle<ITankLoadAcceleration> HydroloadAccelerations { get; private set; } =
            new CollectionIdTitleList<ITankLoadAcceleration>();

        /// <summary>
        /// Returns this object itself, since the class implements IMesh directly.
        /// </summary>
        public IMesh Mesh => this;

        public ICollectionId<INode> Nodes { get; private set; } = new FixedCollectionId<INode>();
        public ICollectionIdTitle<Group> Groups { get; private set; } = new CollectionIdTitle<Group>();

        public ICollectionIdTitle<IFemapGeometryEntity> Geometry { get; } = new CollectionIdTitle<IFemapGeometryEntity>();

        public ICollectionIdTitle<IMaterial> Materials { get; private set; } = new CollectionIdTitle<IMaterial>();

        public ICollectionIdTitle<IProperty> Properties { get; private set; } = new CollectionIdTitle<IProperty>();

        public ICollectionId<IElement> Elements { get; private set; } = new FixedCollectionId<IElement>();

        public ICollectionIdTitle<IConstraint> Constraints { get; private set; } = new CollectionIdTitle<IConstraint>();

        public ICollectionIdTitle<IFemLoad> FemapLoads { get; private set; } = new CollectionIdTitle<IFemLoad>();

        public ICollectionIdTitle<IComponent> Components { get; private set; } = new CollectionIdTitle<IComponent>();

        public ICollectionIdTitle<IView> Views { get; private set; } =
            new CollectionIdTitle<IView>();

        public List<ModelInterface.Coefficient.ElementCoefficient> ElementsCoefficients { get; set; } =
            new List<ModelInterface.Coefficient.ElementCoefficient>();

        /// <summary>
        /// Gives the distinct plate thicknesses, taken from T1 of each plate property, in ascending
        /// order. For plate T1 values 10, 8 and 10 the result is [8, 10]. The list is recomputed on
        /// every read of the property.
        /// </summary>
        public List<double> Thicknesses {
            get {
                var prop = GetPlateProperties();
                return prop.Select(p => p.T1).Distinct().OrderBy(t => t).ToList();
            }
        }

        /// <summary>
        /// Any failure here ends in an exception rather than a false result: failing to connect, to
        /// open the file, or a false from ReadAll.
        /// </summary>
        public void ReadData() {
            if (Context.Get().FemApplication().Connect(ApplicationSession.GetInstance().EmbedInFemap)) {
                // The file is opened when the session is embedded, or when it is standalone with a
                // non-blank name. Standalone with no name reads whatever model the application
                // already has open.
                if (!ApplicationSession.GetInstance().IsStandalone || !string.IsNullOrWhiteSpace(ModelFileName)) {
                    if (!FemApp.OpenFile(ModelFileName))
                        throw new Exception(string.Format(Resources.OpenFileFailed, Context.Get().ApplicationName));
                }

                // ReadAll returns false on ordinary read failures; that is turned into a
                // ModelLoadFailed exception here.
                if (ReadAll()) return;
                throw new Exception(Resources.ModelLoadFailed);
            }

            // Reached only when Connect fails. The message joins the failure text with three
            // connection steps, each on its own line, with the application name filled into three
            // of the parts.
            throw new Exception(string.Format(Resources.CanNotConnectToFemap, Context.Get().ApplicationName)
                                + Environment.NewLine + string.Format(Resources.ConnectStep1, Context.Get().ApplicationName)
                                + Environment.NewLine + Resources.ConnectStep2 + Environment.NewLine
                                + string.Format(Resources.ConnectStep3, Context.Get().ApplicationName));
        }

        /// <summary>
        /// Merges the node and DOF pairs of all constraints into one dictionary keyed by node id.
        /// When a later constraint fixes a node already present, the stored DegreeOfFreedom is
        /// combined with the new one through Mix, so the first object is modified in place rather
        /// than replaced.
        /// </summary>
        public Dictionary<int, DegreeOfFreedom> GetConstraintsNodesDofs() {
            var nodesDct = new Dictionary<int, DegreeOfFreedom>();
            foreach (var constraint in this.Constraints) {
                // The application is queried again for each constraint, so the cost grows with the
                // number of constraints.
                var nodesAndDofsWithoutDups = Context.Get().FemApplication().GetConstraintNodesAndDofs(constraint);
                foreach (var nodeDof in nodesAndDofsWithoutDups) {
                    if (!nodesDct.ContainsKey(nodeDof.Key))
                        nodesDct.Add(nodeDof.Key, nodeDof.Value);
                    else
                        nodesDct[nodeDof.Key].Mix(nodeDof.Value);
                }
            }

            return nodesDct;
        }

        /// <summary>
        /// Rigid, mass, CYBAR and CREEP elements are left out of plots, and every other type is
        /// plotted. GetById is dereferenced without a check, so the id must be a stored element.
        /// </summary>
        public bool IsElementForPlot(int elementId) {
            var element = this.Elements.GetById(elementId);
            return element.Type != FemPropertyType.Rigid && element.Type != FemPropertyType.Mass
                                                            && element.Type != FemPropertyType.CYBAR && element.Type!= FemPropertyType.CREEP;
        }

        /// <summary>
        /// Reads the model in dependency order and stops at the first step that reports false.
        /// ExceptionLoadProject is logged and rethrown to the caller, while any other exception is
        /// logged and turned into false.
        /// </summary>
        public bool ReadAll() {
            try {
                if (!ApplicationSession.GetInstance().IsStandalone)
                    Msg.Important("Read Model");
                else
                    Logger.Log("Read Model");

                // Nodes come first because ReadElements resolves element nodes against them.
                var readNodesRes = ReadNodes();
                if (!readNodesRes) return false;
                if (NodesExceedLimit()) return false;

                // Materials come before properties, which are built against the material
                // collection. Properties come before elements, which are built against properties
                // and nodes.
                var readMaterialsRes = ReadMaterials();
                if (!readMaterialsRes) return false;
                var readProsRes = ReadProperties();
                if (!readProsRes) return false;
                var readElemsRes = ReadElements();
                if (!readElemsRes) return false;
                var readCoordinateSystemsRes = ReadCoordinateSystems();
                if (!readCoordinateSystemsRes) return false;
                // Built only once both elements and nodes exist. It also fills each node's own
                // Elements list, which GetElementsByNodes reads.
                GetElementsInNode();

                var readConstraintsRes = ReadConstraints();
                if (!readConstraintsRes) return false;
                var readFemLoadsRes = ReadFemLoads();
                if (!readFemLoadsRes) return false;

                // Groups and geometry are read only in standalone mode with a FemapApplication;
                // otherwise Groups and Geometry keep their current contents.
                if (ApplicationSession.GetInstance().IsStandalone &&
                    Context.Get().FemApplication() is FemapApplication app) {

                    // Clearing first makes a repeated ReadAll replace the groups instead of
                    // appending a second copy.
                    Groups.Clear();
                    Groups.AddRange(app.GetGroupsWithEntities());
                    // ReadGeometry reports its own errors and returns nothing, so a geometry
                    // failure does not stop ReadAll.
                    ReadGeometry();

                }

                // Applications other than Ansys supply connection properties, regions and
                // connectors, and Ansys supplies contact regions instead. Connectors are read last
                // because they are built from the two connection collections read just before.
                if(Context.Get().AppType != AppName.Ansys) {
                    var readConnectionPropsRes = ReadConnectionProperties();
                    if (!readConnectionPropsRes) return false;
                    var readConnectionRegionsRes = ReadConnectionRegions();
                    if (!readConnectionRegionsRes) return false;
                    var readConnectorsRes = ReadConnectors();
                    if (!readConnectorsRes) return false;

                }else {

                    var readAnsysContactRegionsRes = ReadAnsysContactRegions();
                    if (!readAnsysContactRegionsRes) return false;
                }
                

                // An embedded run with neither nodes nor elements shows an error, but ReadAll
                // still returns true; the Ansys wording adds a hint to update the model or mesh
                // it.
                if (!ApplicationSession.GetInstance().IsStandalone) {

                    if (Nodes.Count == 0 & Elements.Count == 0) {
                        Msg.Errors(Context.Get().AppType == AppName.Ansys
                            ? "Model does not contain nodes and elements. Update model or generate mesh."
                            : "Model does not contain nodes and elements.");
                    }
                }
                
            }
            catch (Common.Exceptions.ExceptionLoadProject e) {
                // Project-load exceptions are logged and rethrown so the caller can tell them
                // apart from the plain false result.
                Logger.Log(e);
                throw;
            }
            catch (Exception e) {
                Logger.Log(e);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Rereads only constraints and then loads, with the same error handling as ReadAll.
        /// ExceptionLoadProject is rethrown and other exceptions give false.
        /// </summary>
        public bool ReadFemLoadsAndConstraints() {
            try {
                if (!ApplicationSession.GetInstance().IsStandalone)
                    Msg.Important("Read FemLoads And Constraints");

                var readConstraintsRes = ReadConstraints();
                if (!readConstraintsRes) return false;
                var readFemLoadsRes = ReadFemLoads();
                if (!readFemLoadsRes) return false;
            }
            catch (Common.Exceptions.ExceptionLoadProject e) {
                Logger.Log(e);
                throw;
            }
            catch (Exception e) {
                Logger.Log(e);
                return false;
            }

            return true;
        }

        /// <summary>
        /// On success FemapLoads is replaced by a new collection. On failure the assignment never
        /// happens, so the old collection stays, an error is shown and false is returned.
        /// </summary>
        private bool ReadFemLoads() {
            try {
                FemapLoads = Context.Get().FemApplication().GetLoads();
            }
            catch (Exception e) {
                Logger.Log(e);
                Msg.Errors(string.Format(Resources.ObjectFailedToRead, Resources.FEMLoads));
                return false;
            }

            // An embedded run shows the count to the user, while a standalone run only logs it;
            // the other Read methods follow the same split.
            if (!ApplicationSession.GetInstance().IsStandalone)
                Msg.DefaultMessage(Msg.Format(Resources.FemLoadsWereRead, FemapLoads.Count.ToString()));
            else
                Logger.Log(Msg.Format(Resources.FemLoadsWereRead, FemapLoads.Count.ToString()));

            return true;
        }

        /// <summary>
        /// The material collection is replaced by a fresh read; on failure the previous one stays
        /// and false is returned.
        /// </summary>
        private bool ReadMaterials() {
            try {
                Materials = Context.Get().FemApplication().GetMaterials();

                // For every application except Ansys, tensile strength and yield stress are reset
                // to 0.0 after reading, so those values start empty until entered in this model.
                // UpdateMaterials carries entered values forward on later updates.
                if (Context.Get().AppType != AppName.Ansys) {
                    foreach (var material in Materials) {
                        material.TensileStrength = 0.0;
                        material.YieldStress = 0.0;
                    }
                }
            }
            catch (Exception e) {
                Logger.Log(e);
                Msg.Errors(Resources.MaterialsFailedToRead);

                return false;
            }



            if (!ApplicationSession.GetInstance().IsStandalone)
                Msg.DefaultMessage(Msg.Format(Resources.MaterialsWereRead, Materials.Count.ToString()));
            else
                Logger.Log(Msg.Format(Resources.MaterialsWereRead, Materials.Count.ToString()));

            return true;
        }

        /// <summary>
        /// With showMessage false no count is printed; UpdateProperties uses that and prints its
        /// own count once its carry-over is done.
        /// </summary>
        private bool ReadProperties(bool showMessage = true) {
            try {
                // Properties are built against the current Materials, so ReadMaterials or
                // UpdateMaterials must run first.
                Properties = Context.Get().FemApplication().GetProperties(Materials);
            }
            catch (Exception e) {
                Logger.Log(e);
                Msg.Errors(Resources.Section_FailedToReadProps);
                return false;
            }

            if (showMessage && !ApplicationSession.GetInstance().IsStandalone)
                Msg.DefaultMessage(Msg.Format(Resources.PropertiesWereRead, Properties.Count.ToString()));
            else if (showMessage && ApplicationSession.GetInstance().IsStandalone)
                Logger.Log(Msg.Format(Resources.PropertiesWereRead, Properties.Count.ToString()));

            return true;
        }

        /// <summary>
        /// Replaces Constraints with a fresh read; on failure the old constraints stay and false is
        /// returned.
        /// </summary>
        private bool ReadConstraints() {
            try {
                Constraints = Context.Get().FemApplication().GetConstraints();
            }
            catch (Exception e) {
                Logger.Log(e);
                Msg.Errors(Resources.ConstraintsFailedToRead);
                return false;
            }

            if (!ApplicationSession.GetInstance().IsStandalone)
                Msg.DefaultMessage(Msg.Format(Resources.ConstraintsWereRead, Constraints.Count.ToString()));
            else
                Logger.Log(Msg.Format(Resources.ConstraintsWereRead, Constraints.Count.ToString()));

            return true;
        }

        private bool ReadNodes() {
            try {
                // Replaces the whole node collection, so node objects held from an earlier read
                // are no longer part of the model.
                Nodes = Context.Get().FemApplication().GetNodes();
            }
            catch (Exception e) {
                Logger.Log(e);
                Msg.Errors(Resources.Femap_ReadNodesFailed);
                return false;
            }

            if (!ApplicationSession.GetInstance().IsStandalone)
                Msg.Important(Msg.Format(Resources.NodesWereRead, Nodes.Count.ToString()));
            else
                Logger.Log(Msg.Format(Resources.NodesWereRead, Nodes.Count.ToString()));

            return true;
        }

        private bool NodesExceedLimit() {
            return false;
        }

        private bool ReadElements() {
            try {
                // Built from the current Properties and Nodes, so both reads must come before this
                // one.
                Elements = FemApp.GetElements(Properties,Nodes);
                IsElementsExceedLimits();
                // The count is shown or logged inside the try block, so a failure while reporting
                // also returns false.
                if (!ApplicationSession.GetInstance().IsStandalone) Msg.Important(Msg.Format(Resources.ElementsWereRead, Elements.Count.ToString()));
                else Logger.Log(Msg.Format(Resources.ElementsWereRead, Elements.Count.ToString()));
            }
            catch (ExceptionLoadProject) { throw; }
            catch (Exception e) {
                Logger.Log(e);
                Msg.Errors(Resources.ElementsFailedToRead);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Clears Geometry and refills it from a FemapApplication; with another application type it
        /// stays empty. Failures are logged and shown, but the method returns nothing, so its
        /// caller carries on.
        /// </summary>
        private void ReadGeometry() {
            try {
                Geometry.Clear();
                if (Context.Get().FemApplication() is FemapApplication app) {
                    Geometry.AddRange(app.GetGeometryList());
                }
            }
            catch (Exception e) {
                Logger.Log(e);
                Msg.Errors("Failed to read Geometry");

            }
        }

        private void IsElementsExceedLimits() {
        }

        /// <summary>
        /// Builds ElementsInNode only once, and a non-null index makes the call do nothing, which
        /// is why Update sets it to null first. For nodes 1, 2 and 5 the array has length 6, with
        /// lists at 1, 2 and 5 and null at 0, 3 and 4. A quad on nodes 1, 2 and 5 then adds its id
        /// to those three lists.
        /// </summary>
        public void GetElementsInNode() {
            if (this.ElementsInNode != null) return;

            // MaximumId + 1 slots let node ids serve directly as indexes, with slot 0 unused
            // unless a node has id 0.
            this.ElementsInNode = new List<int>[this.Nodes.MaximumId + 1];
            foreach (var node in this.Nodes) {
                this.ElementsInNode[node.Id] = new List<int>();
            }

            foreach (var element in this.Elements) {
                foreach (var node in element.Nodes) {
                    // The node's id must have a list here, meaning the element's node must also be
                    // a node in Nodes.
                    this.ElementsInNode[node.Id].Add(element.Id);
                    // Also appends the element to the node's own Elements list, which
                    // GetElementsByNodes reads instead of the index.
                    node.Elements.Add(element);
                }
            }
        }

        /// <summary>
        /// Adds the systems to the existing CoordinateSystems instead of replacing them, and prints
        /// no count message, unlike the other reads.
        /// </summary>
        private bool ReadCoordinateSystems() {
            try {
                var coordinateSystems = Context.Get().FemApplication().GetCoordinateSystems();
                this.CoordinateSystems.AddRange(coordinateSystems);
            }
            catch (Exception e) {
                Logger.Log(e);
                Msg.Errors(string.Format(Resources.ObjectFailedToRead, Resources.Csys));
                return false;
            }

            return true;
        }

        /// <summary>
        /// When the application does not implement IFemContact, ConnectionRegions keeps its
        /// previous value. The method still returns true and reports that count.
        /// </summary>
        private bool ReadConnectionRegions() {
            try {
                if (Context.Get().FemApplication() is IFemContact femContact) {
                    this.ConnectionRegions = femContact.GetConnectionRegions();
                }
            }
            catch (Exception e) {
                Logger.Log(e);
                Msg.Errors(Resources.ConnectionRegionsFailedToRead);
                return false;
            }
            if (!ApplicationSession.GetInstance().IsStandalone)
                Msg.DefaultMessage(Msg.Format(Resources.ConnectionRegionsWereRead, this.ConnectionRegions.Count.ToString()));
            else
                Logger.Log(Msg.Format(Resources.ConnectionRegionsWereRead, this.ConnectionRegions.Count.ToString()));

            return true;
        }

        /// <summary>
        /// Contact regions are read only when an AnsysApplication is available, copied into a new
        /// list collection. The count message is shown here without the standalone check the other
        /// reads use.
        /// </summary>
        private bool ReadAnsysContactRegions() {
            try {
                if(Context.Get().FemApp<AnsysApplication>() is AnsysApplication ansysApp)
                {
                    ContactRegions = new CollectionIdTitleList<IAnsysContactRegion>(
                        ansysApp.GetContactRegions().Cast<IAnsysContactRegion>().ToArray());
                }
                
            }
            catch (Exception e) {
                Logger.Log(e);
                Msg.Errors("Failed to read "+Resources.ContactRegions);
                return false;
            }

            Msg.DefaultMessage(Msg.Format(Resources.ContactRegions + " were read", ContactRegions.Count.ToString()));

            return true;
        }

        /// <summary>
        /// Without IFemContact, ConnectionProperties keeps its previous value and the method still
        /// returns true.
        /// </summary>
        private bool ReadConnectionProperties() {
            try {
                if (Context.Get().FemApplication() is IFemContact femContact) {
                    this.ConnectionProperties = femContact.GetConnectionProperties();
                }
            }
            catch (Exception e) {
                Logger.Log(e);
                Msg.Errors(Resources.ConnectionPropertiesFailedToRead);
                return false;
            }
            if (!ApplicationSession.GetInstance().IsStandalone)
                Msg.DefaultMessage(Msg.Format(Resources.ConnectionPropertiesWereRead, this.ConnectionProperties.Count.ToString()));
            else
                Logger.Log(Msg.Format(Resources.ConnectionPropertiesWereRead, this.ConnectionProperties.Count.ToString()));

            return true;
        }

        /// <summary>
        /// Connectors are built against the current ConnectionProperties and ConnectionRegions, so
        /// those two reads must run first.
        /// </summary>
        private bool ReadConnectors() {
            try {
                if (Context.Get().FemApplication() is IFemContact femContact) {
                    this.Connectors = femContact.GetConnectors(this.ConnectionProperties, this.ConnectionRegions);
                }
            }
            catch (Exception e) {
                Logger.Log(e);
                Msg.Errors(Resources.ConnectorsFailedToRead);
                return false;
            }

            if (!ApplicationSession.GetInstance().IsStandalone)
                Msg.DefaultMessage(Msg.Format(Resources.ConnectorsWereRead, this.Connectors.Count.ToString()));
            else
                Logger.Log(Msg.Format(Resources.ConnectorsWereRead, this.Connectors.Count.ToString()));

            return true;
        }

        /// <summary>
        /// True when no element is plane or volume, so any other topology counts as line-type here.
        /// An empty element collection also gives true, because All holds on an empty sequence.
        /// </summary>
        public bool ContainsOnlyLineElements() {
            return this.Elements.All(e =>
                e.DaltedorTopology != DaltedorElementTopology.Plane && e.DaltedorTopology != DaltedorElementTopology.Volume);
        }

        /// <summary>
        /// Each of the Contains... checks below returns false when there are no elements.
        /// </summary>
        public bool ContainsLineElements() {
            return this.Elements.Any(e => e.DaltedorTopology == DaltedorElementTopology.Line);
        }

        public bool ContainsPlaneElements() { return this.Elements.Any(e => e.DaltedorTopology == DaltedorElementTopology.Plane); }

        public bool ContainsSolidElements() {
            return this.Elements.Any(e => e.DaltedorTopology == DaltedorElementTopology.Volume);
        }

        /// <summary>
        /// True when any shaped element has at least one released degree at end A or at end B.
        /// </summary>
        public bool ContainsBeamReleases() {
            return this.Elements.OfType<IShapeElement>().Any(t => t.EndARelease.Any(r => r) || t.EndBRelease.Any(r => r));
        }

        /// <summary>
        /// Elements with no material are skipped, because the null-conditional gives null and null
        /// never equals an int.
        /// </summary>
        public List<int> GetElementsByMaterial(int materialId) {
            return this.Elements.Where(t => t.Material?.Id == materialId).Select(t => t.Id).ToList();
        }

        /// <summary>
        /// Elements with no property never match, by the same null rule as the material query.
        /// </summary>
        public List<int> GetElementsByProperty(int propertyId) {
            return this.Elements.Where(t => t.Property?.Id == propertyId).Select(t => t.Id).ToList();
        }

        /// <summary>
        /// Elements without a property are tested as id 0, so passing 0 among the ids selects them
        /// too. For example, ids {0, 4} return the elements of property 4 plus every element that
        /// has no property.
        /// </summary>
        public IList<int> GetElementsByProperty(IEnumerable<int> propertiesIds) {
            var propertySet = new HashSet<int>(propertiesIds);

            return this.Elements
                .Where(e => propertySet.Contains(e.Property?.Id ?? 0))
                .Select(e => e.Id)
                .ToArray();
        }

        /// <summary>
        /// Elements without a material are tested as id 0, so including 0 selects them as well.
        /// </summary>
        public IList<int> GetElementsByMaterial(IEnumerable<int> materialIds) {
            var materialSet = new HashSet<int>(materialIds);

            return this.Elements
                .Where(e => materialSet.Contains(e.Material?.Id ?? 0))
                .Select(e => e.Id)
                .ToArray();
        }

        /// <summary>
        /// Gives the node ids of the given elements without duplicates, in first-seen order. Two
        /// elements sharing an edge contribute the shared nodes once.
        /// </summary>
        public int[] GetNodesByElements(IEnumerable<int> elementIds) {
            var elements = Elements.GetEntitiesEnumerable(elementIds);
            return elements.SelectMany(element => element.NodesIDs).Distinct().ToArray();
        }

        /// <summary>
        /// Corner nodes only, so mid-side nodes of higher-order elements are left out. The result
        /// is lazy and is recomputed each time it is enumerated.
        /// </summary>
        public IEnumerable<int> GetCornerNodesByElements(IEnumerable<int> elementIds) {
            var elements = Elements.GetEntitiesEnumerable(elementIds);
            return elements.SelectMany(element => element.GetCornerNodesIds()).Distinct();
        }

        /// <summary>
        /// Same node set as GetNodesByElements, returned as a hash set for fast membership tests.
        /// </summary>
        public HashSet<int> GetNodesByElementsHashSet(IEnumerable<int> elementIds) {
            var elements = Elements.GetEntitiesEnumerable(elementIds);
            return new HashSet<int>(elements.SelectMany(element => element.NodesIDs));
        }

        /// <summary>
        /// Corner-node version returned as a hash set.
        /// </summary>
        public HashSet<int> GetCornerNodesByElementsHashSet(IEnumerable<int> elementIds) {
            var elements = Elements.GetEntitiesEnumerable(elementIds);
            return new HashSet<int>(elements.SelectMany(element => element.GetCornerNodesIds()));
        }

        /// <summary>
        /// Reads each node's Elements list, which GetElementsInNode fills, so before that index is
        /// built it finds no elements.
        /// </summary>
        public IEnumerable<int> GetElementsByNodes(IEnumerable<int> nodeIds) {
            var nodes = Nodes.GetEntitiesEnumerable(nodeIds);
            return nodes.SelectMany(node => node.Elements.Select(element => element.Id)).Distinct();
        }

        /// <summary>
        /// Takes the elements touching the given nodes and keeps only those of the requested
        /// topology.
        /// </summary>
        public IEnumerable<int> GetElementsByNodesByTopology(IEnumerable<int> nodeIds, DaltedorElementTopology elementTopology) {
            var elements = Elements.GetEntitiesEnumerable(GetElementsByNodes(nodeIds));
            return elements.Where(e => e.DaltedorTopology == elementTopology).Select(e => e.Id);
        }

        /// <summary>
        /// Unknown ids give null from GetById and are dropped, and elements that are not
        /// IShapeElement are dropped as well.
        /// </summary>
        public List<IShapeElement> GetShapedElements(List<int> elementsIDs) {
            return elementsIDs.Select(t => this.Elements.GetById(t)).Where(e => e != null).OfType<IShapeElement>()
                .ToList();
        }

        /// <summary>
        /// Collects the distinct property ids of the elements in ascending order and returns those
        /// properties. Property is dereferenced without a check, so every given element must have
        /// one.
        /// </summary>
        public List<IProperty> GetPropertiesByElements(IEnumerable<int> elementsIds) {
            var elements = Elements.GetEntitiesEnumerable(elementsIds);
            var propIds = elements.Select(element => element.Property.Id).ToList();
            if (propIds.Count > 0) {
                propIds = propIds.Distinct().ToList();
                propIds.Sort();
            }

            return Properties.GetEntities(propIds);
        }

        public int[] GetElementsByLayer(int layerId) {
            return Elements.Where(elem => elem.Layer == layerId).Select(elem => elem.Id).ToArray();
        }

        /// <summary>
        /// Picks beam and bar properties and casts them to IShapedProperty. Cast throws if one of
        /// them does not implement that interface.
        /// </summary>
        public List<IShapedProperty> GetBeamBarProperties() {
            return Properties
                .Where(property =>
                    property.Type == FemPropertyType.Beam ||
                    property.Type == FemPropertyType.Bar
                ).ToList().Cast<IShapedProperty>().ToList();
        }

        /// <summary>
        /// Counts the materials where either yield stress or tensile strength is zero according to
        /// IsZero.
        /// </summary>
        public int GetMaterialCountWithYieldOrTensileZero() {
            return Materials.Count(m => m.YieldStress.IsZero() || m.TensileStrength.IsZero());
        }
        /// <summary>
        /// Picks plate properties and casts them to IPlateProperty; Thicknesses is built from this
        /// list.
        /// </summary>
        public List<IPlateProperty> GetPlateProperties() {
            return Properties
                .Where(property => property.Type == FemPropertyType.Plate
                ).ToList().Cast<IPlateProperty>().ToList();
        }

        /// <summary>
        /// Finds elements sharing both nodes by intersecting the two index lists; lists [3, 7, 9]
        /// and [7, 9, 12] give [7, 9]. ElementsInNode must be built and both ids must have lists.
        /// </summary>
        public int[] GetElementsContainingTwoNodes(int node1Id, int node2Id) {
            var elements1 = ElementsInNode[node1Id];
            var elements2 = ElementsInNode[node2Id];
            return elements1.Intersect(elements2).ToArray();
        }

        /// <summary>
        /// Entity ids are used as node ids for MeshType.Node; otherwise they are element ids turned
        /// into their distinct nodes first. Nodes at x = 0 and x = 4 give an average x of 2.
        /// </summary>
        public double[] GetNodesAverageCoordinate(IEnumerable<int> entityIds, MeshType meshType) {
            int[] nodeIds = meshType == MeshType.Node
                ? entityIds.ToArray()
                : GetNodesByElements(entityIds).ToArray();

            var nodes = Nodes.GetEntities(nodeIds);
            // When no node is found the result is the origin rather than a division by zero.
            if (nodes.Count == 0)
                return new double[3];

            double[] xyzAverage = new double[3];
            foreach (var node in nodes) {
                xyzAverage[0] += node.X;
                xyzAverage[1] += node.Y;
                xyzAverage[2] += node.Z;
            }

            // The sums cover the nodes found but are divided by the number of ids requested.
            return new double[] { xyzAverage[0] / nodeIds.Length, xyzAverage[1] / nodeIds.Length, xyzAverage[2] / nodeIds.Length };
        }

        /// <summary>
        /// Returns the centre of the axis-aligned box around the nodes, the midpoint of min and max
        /// on each axis. Nodes at (0,0,0) and (4,2,6) give (2,1,3).
        /// </summary>
        public double[] GetCenterCoordinateByMinMaxBox(IEnumerable<int> entityIds, MeshType meshType) {
            int[] nodeIds = meshType == MeshType.Node
                ? entityIds.ToArray()
                : GetNodesByElements(entityIds).ToArray();

            this.GetSelectionMinMax(nodeIds, out var xyzMin, out var xyzMax);
            double[] xyzAverage = new double[3];
            xyzAverage[0] = (xyzMin[0] + xyzMax[0]) / 2.0;
            xyzAverage[1] = (xyzMin[1] + xyzMax[1]) / 2.0;
            xyzAverage[2] = (xyzMin[2] + xyzMax[2]) / 2.0;

            return new double[] { xyzAverage[0], xyzAverage[1], xyzAverage[2] };
        }

        /// <summary>
        /// A material can be deleted only when no property refers to it. Properties without a
        /// material never block deletion.
        /// </summary>
        public bool IsMaterialDeletable(int id) {
            return Properties.All(t => t.Material?.Id != id);
        }

        /// <summary>
        /// Counts materials whose value of the given property type is zero according to IsZero.
        /// </summary>
        public int GetMaterialCountWithZero(MaterialPropertyType type) {
            return Materials.Count(t => t.GetPropertyValueByType(type).IsZero());
        }

        /// <summary>
        /// Computes the axis-aligned bounds of the given nodes. The bounds start from the first
        /// node's coordinates so they are not pinned to the origin, then widen node by node.
        /// Unknown ids are skipped, and an empty array leaves both min and max at (0,0,0).
        /// </summary>
        public void GetSelectionMinMax(int[] nodeIDs, out double[] min, out double[] max) {
            min = new double[3];
            max = new double[3];

            if (nodeIDs.Length != 0) {
                var node = this.Nodes.GetById(nodeIDs[0]);
                if (node != null) {
                    min = new[] { node.X, node.Y, node.Z };
                    max = new[] { node.X, node.Y, node.Z };
                }
            }

            foreach (var nodeId in nodeIDs) {
                var node = this.Nodes.GetById(nodeId);
                if (node == null) {
                    continue;
                }

                if (min[0] > node.X)
                    min[0] = node.X;
                if (min[1] > node.Y)
                    min[1] = node.Y;
                if (min[2] > node.Z)
                    min[2] = node.Z;
                if (max[0] < node.X)
                    max[0] = node.X;
                if (max[1] < node.Y)
                    max[1] = node.Y;
                if (max[2] < node.Z)
                    max[2] = node.Z;
            }
        }

        /// <summary>
        /// The first point seeds both bounds, so the array must hold at least one point with three
        /// coordinates. Each point then widens the bounds on each axis.
        /// </summary>
        public void GetSelectionMinMax(double[][] points, out double[] min, out double[] max) {
            min = new double[] { points[0][0], points[0][1], points[0][2] };
            max = new double[] { points[0][0], points[0][1], points[0][2] };

            foreach (var point in points) {
                if (min[0] > point[0])
                    min[0] = point[0];
                if (min[1] > point[1])
                    min[1] = point[1];
                if (min[2] > point[2])
                    min[2] = point[2];
                if (max[0] < point[0])
                    max[0] = point[0];
                if (max[1] < point[1])
                    max[1] = point[1];
                if (max[2] < point[2])
                    max[2] = point[2];
            }
        }

        /// <summary>
        /// Null input gives null. Each id is looked up with a linear First scan of Nodes, which
        /// throws when an id is not stored.
        /// </summary>
        public BoundaryBoxCoordinates GetSelectionBoundaryBoxCoordinates(IEnumerable<int> nodeIDs) {
            if (nodeIDs == null) return null;

            var nodeIdsList = nodeIDs.ToList();
            var points = nodeIdsList.Select(x => this.Nodes.First(n => n.Id == x).Xyz).ToArray();
            this.GetSelectionMinMax(points, out var min, out var max);

            return new BoundaryBoxCoordinates(min, max);
        }

        /// <summary>
        /// Null input gives null; otherwise the points go straight to the array overload.
        /// </summary>
        public BoundaryBoxCoordinates GetSelectionBoundaryBoxCoordinates(IEnumerable<double[]> points) {
            if (points == null) return null;

            this.GetSelectionMinMax(points.ToArray(), out var min, out var max);

            return new BoundaryBoxCoordinates(min, max);
        }

        /// <summary>
        /// Projects each node onto the normalized direction with a dot product, keeps the smallest
        /// and largest projections, and scales the direction by them. Direction (0,0,2) becomes
        /// (0,0,1), so nodes with z = 1 and z = 5 give min (0,0,1) and max (0,0,5). An empty id
        /// array gives both at the origin.
        /// </summary>
        public void GetSelectionMinMax(int[] nodeIDs, double[] direction, out double[] min, out double[] max) {
            double dMin = double.MaxValue;
            double dMax = double.MinValue;
            if (nodeIDs.Length == 0) {
                dMin = 0.0;
                dMax = 0.0;
            }

            Vector v = new Vector(direction, false);
            v.NormalizeVector();

            // Seeding from the first node keeps the double extremes from surviving when that node
            // exists.
            if (nodeIDs.Length != 0) {
                var node = this.Nodes.GetById(nodeIDs[0]);
                if (node != null) {
                    double dVal = node.X * v.X + node.Y * v.Y + node.Z * v.Z;
                    dMin = dVal;
                    dMax = dVal;
                }
            }

            foreach (var nodeId in nodeIDs) {
                var node = this.Nodes.GetById(nodeId);
                if (node == null) {
                    continue;
                }

                double dVal = node.X * v.X + node.Y * v.Y + node.Z * v.Z;
                if (dMin > dVal)
                    dMin = dVal;
                if (dMax < dVal)
                    dMax = dVal;
            }

            // The outputs are points on the line through the origin along the direction, not
            // corners of a box.
            min = new double[3];
            max = new double[3];

            for (int i = 0; i < 3; ++i) {
                min[i] = v[i] * dMin;
                max[i] = v[i] * dMax;
            }
        }

        /// <summary>
        /// Null ids give null; otherwise this returns the directional extremes as a box.
        /// </summary>
        public BoundaryBoxCoordinates GetSelectionBoundaryBoxCoordinates(IEnumerable<int> nodeIDs, double[] direction) {
            if (nodeIDs == null) return null;

            this.GetSelectionMinMax(nodeIDs.ToArray(), direction, out var min, out var max);
            return new BoundaryBoxCoordinates(min, max);
        }

        /// <summary>
        /// Builds a coordinate condition with six slots: inclusive lower and upper limits for x, y
        /// and z in that order. The condition is evaluated over all elements, and only elements
        /// also in elementsOriginal are kept.
        /// </summary>
        public List<int> GetElementsCutByCoordinates(IRecognitionTools recognitionTools, List<int> elementsOriginal, double[] xyzMin,
            double[] xyzMax) {
            var secondFilter = new ConditionCoordinates(this);
            secondFilter.Operations[0] = ComparisonOperation.MoreEqual;
            secondFilter.Operations[1] = ComparisonOperation.LessEqual;
            secondFilter.OperationValues[0] = xyzMin[0];
            secondFilter.OperationValues[1] = xyzMax[0];

            secondFilter.Operations[2] = ComparisonOperation.MoreEqual;
            secondFilter.Operations[3] = ComparisonOperation.LessEqual;
            secondFilter.OperationValues[2] = xyzMin[1];
            secondFilter.OperationValues[3] = xyzMax[1];

            secondFilter.Operations[4] = ComparisonOperation.MoreEqual;
            secondFilter.Operations[5] = ComparisonOperation.LessEqual;
            secondFilter.OperationValues[4] = xyzMin[2];
            secondFilter.OperationValues[5] = xyzMax[2];

            // The condition selects from the whole model through ElementIndexSelector, so the
            // intersection below restricts it to the caller's elements.
            var elementsOptimal = secondFilter.Entities(MeshType.Element, new ElementIndexSelector(this), recognitionTools);

            return elementsOptimal.Intersect(elementsOriginal).ToList();
        }

        /// <summary>
        /// Element ids go to the element check and any other mesh type is treated as node ids.
        /// </summary>
        public bool GetIsAllEntitiesConnected(IEnumerable<int> entityIds, MeshType meshType) {
            return meshType == MeshType.Element ? this.GetIsAllElementsConnected(entityIds) : this.GetIsAllNodesConnected(entityIds);
        }

        /// <summary>
        /// True when every element shares at least one node with another element of the set. This
        /// rules out isolated elements, but two separate touching pairs still give true. A single
        /// element gives false and an empty set gives true.
        /// </summary>
        private bool GetIsAllElementsConnected(IEnumerable<int> entityIds) {
            var elements = this.Elements.GetEntities(entityIds);
            foreach (var element in elements) {
                var nodesSet = new HashSet<int>(element.NodesIDs);
                var isConnected = elements
                    .Where(t => element.Id != t.Id)
                    .Any(t => t.NodesIDs.Any(nodeId => nodesSet.Contains(nodeId)));
                if (!isConnected)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Grows a connected set from the first node. Each pass takes the elements at the nodes
        /// reached so far and adds their corner nodes that are in the input and not yet reached. A
        /// pass that adds nothing while nodes remain gives false. For nodes 1, 2 and 3 where 1 and
        /// 2 share an element and 2 and 3 share another, pass one adds 2, pass two adds 3, and the
        /// result is true.
        /// </summary>
        private bool GetIsAllNodesConnected(IEnumerable<int> entityIds) {
            List<int> nodeIds = entityIds.ToList();
            // An empty selection counts as connected.
            if (nodeIds.Count == 0) return true;
            
			var nodeIdsSet = new HashSet<int>(nodeIds);
			var allNodesChecked = new HashSet<int> { nodeIds[0] };
			
			while (allNodesChecked.Count != nodeIds.Count) {
				var currentCount = allNodesChecked.Count;
				var cornerNodesByElements = this.GetCornerNodesByElements(this.GetElementsByNodes(allNodesChecked));
				var nodeIdsAvailableForCheck = cornerNodesByElements.Where(nodeId => nodeIdsSet.Contains(nodeId)).Where(nodeId => !allNodesChecked.Contains(nodeId)).ToArray();
				foreach (var nodeId in nodeIdsAvailableForCheck) {
					allNodesChecked.Add(nodeId);
				}

				if (currentCount == allNodesChecked.Count && allNodesChecked.Count != nodeIds.Count)
					return false;
			}
			return true;
		}

        /// <summary>
        /// Renumbers only the views; no other collection is touched.
        /// </summary>
        public void RenumberIds() {
            Views.RenumberIds();
        }

        /// <summary>
        /// Creates the component with the next free id from Components and returns the last entry,
        /// which is the one just added.
        /// </summary>
        public IComponent AddComponent(string title, MeshType type, int[] items, IRecognitionTools recognitionTools, string description = "") {
            Components.Add(Entity.Component.Create( this, recognitionTools, title, Components.FollowingId, type, items, description));
            return Components.Last;
        }

        /// <summary>
        /// selectInTree is passed to Add, and the component just added is returned as Last.
        /// </summary>
        public IComponent AddComponent(string title, ISelectionRule selection, bool selectInTree = true, string description = "") {
            Components.Add(new Entity.Component( this, title, Components.FollowingId, selection, description), selectInTree);
            return Components.Last;
        }

        /// <summary>
        /// Without selectedIDs every element is checked. Each id must be a stored element, since
        /// the GetById result is used without a null check.
        /// </summary>
        public List<int> GetElementsByResultType(ResultElementType resultType, int[] selectedIDs = null) {
            if (selectedIDs == null) selectedIDs = this.Elements.GetIds();

            var elementIds = selectedIDs.Select(id => this.Elements.GetById(id)).Where(elem => elem.ResultType() == resultType).Select(elem => elem.Id).ToList();
            return elementIds;
        }

        /// <summary>
        /// Without selectedIDs every element id is used. The result is lazy, so the lookups run
        /// each time it is enumerated.
        /// </summary>
        public IEnumerable<int> GetElementsByTopology(DaltedorElementTopology topology, IEnumerable<int> selectedIDs = null) {
            if (selectedIDs == null) selectedIDs = this.Elements.GetIds();

            var elementIds = selectedIDs.Select(id => this.Elements.GetById(id))
                .Where(elem => elem.DaltedorTopology == topology).Select(elem => elem.Id);
            return elementIds;
        }

        /// <summary>
        /// For the principal stress category every element of the result type is taken. Other
        /// categories also require IsStressAvaible for the given direction.
        /// </summary>
        public List<int> GetElementsByResultType(CategoryResultType category, ResultElementType resultType, StressDirection direction,
            int[] selectedIDs = null) {
            var elementsListToFix = new List<int>();
            if (selectedIDs == null) selectedIDs = this.Elements.GetIds();

            foreach (int id in selectedIDs) {
                IElement elem = this.Elements.GetById(id);
                if (elem.ResultType() == resultType) {
                    if (category == CategoryResultType.PrincipalStress ||
                        category == CategoryResultType.PrincipalStress || category == CategoryResultType.PrincipalStress)
                        elementsListToFix.Add(elem.Id);
                    else {
                        if (elem.IsStressAvaible(direction)) elementsListToFix.Add(elem.Id);
                    }
                }
            }

            return elementsListToFix;
        }

        /// <summary>
        /// Gives the ids of mass and rigid elements, the same types IsElementForPlot leaves out
        /// among others.
        /// </summary>
        public int[] GetMassAndRigidElementIds() {
            return Elements.Where(elem => elem.Type == FemPropertyType.Mass || elem.Type == FemPropertyType.Rigid)
                .Select(elem => elem.Id).ToArray();
        }

        public void UpdateCoordinateSystems() { UpdateCsys(); }

        /// <summary>
        /// Merges the application's coordinate systems by id. Existing ones are edited in place so
        /// references held elsewhere stay valid, new ones are added, and ids no longer reported are
        /// removed after the loop. The ids to delete are computed before adding, so new entries are
        /// never among them.
        /// </summary>
        private void UpdateCsys() {
            var csys = Context.Get().FemApplication().GetCoordinateSystems();

            var idsToDelete = CoordinateSystems.GetIds()
                .Except(csys.Select(x => x.Id)).ToList();

            foreach (var coordinateSystem in csys) {
                var stored = CoordinateSystems.GetById(coordinateSystem.Id);
                if (stored != null) {
                    stored.Edit(coordinateSystem);
                    continue;
                }

                CoordinateSystems.Add(coordinateSystem);
            }

            CoordinateSystems.RemoveRange(idsToDelete);
        }

        /// <summary>
        /// A null result leaves the stored system unchanged. The id must already be stored, because
        /// the stored entry is edited without a null check.
        /// </summary>
        public void UpdateEditedCsys(int id) {
            var csys = Context.Get().FemApplication().GetCoordinateSystem(id);

            if (csys != null) {
                var oldCsys = CoordinateSystems.GetById(id);
                oldCsys.Edit(csys);
            }
        }

        /// <summary>
        /// The property is read against the current Materials and edited into the stored object.
        /// The id must be stored, as the result of GetById is not checked.
        /// </summary>
        public void UpdateEditedProperty(int id) {
            var prop = Context.Get().FemApplication().GetProperty(id, Materials);

            if (prop != null) {
                var oldProp = Properties.GetById(id);
                oldProp.Edit((IEntityId)prop);
            }
        }

        /// <summary>
        /// Refreshes the model after edits in the application. Coordinate systems, groups,
        /// materials and properties are merged so data held only here is kept, while nodes and
        /// elements are read anew. Connection or contact data is reread with the results ignored.
        /// Any exception sets errMessage and returns false.
        /// </summary>
        public bool Update(ref string errMessage) {
            try {
                this.UpdateCsys();
                if (!ApplicationSession.GetInstance().IsStandalone)
                    Msg.Important(Msg.Format("Coordinate Systems were read", this.CoordinateSystems.Count.ToString()));
                else
                    Logger.Log(Msg.Format("Coordinate Systems were read", this.CoordinateSystems.Count.ToString()));
                
                if (ApplicationSession.GetInstance().IsStandalone) {
                    // Geometry is merged only in standalone mode, matching where ReadAll reads it.
                    UpdateGeometry();
                }
                UpdateGroups();
                // Materials and properties are refreshed before the element read because elements
                // are resolved against Properties.
                UpdateMaterials();
                UpdateProperties();

                if (!ReadNodes())
                    return false;
                if (!ReadElements())
                    return false;
                
                if(Context.Get().AppType != AppName.Ansys) {
                    ReadConnectionRegions();
                    ReadConnectionProperties();
                    ReadConnectors();
                    
                }else {
                    ReadAnsysContactRegions();
                }

                // Clearing the index forces GetElementsInNode to rebuild it from the new nodes and
                // elements.
                this.ElementsInNode = null;
                this.GetElementsInNode();
            }
            catch (Exception e) {
                Logger.Log(e);
                errMessage = Resources.ModelEntitiesUpdateFailed;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Merges materials by id: kept ones are edited in place, new ones added and missing ones
        /// removed. The deletion list is taken before adding.
        /// </summary>
        public void UpdateMaterialsInModel() {
            var materials = Context.Get().FemApplication().GetMaterials();

            var idsToDelete = Materials.GetIds().Except(materials.Select(x => x.Id)).ToList();
            foreach (var material in materials) {
                var oldMat = Materials.GetById(material.Id);
                if (oldMat != null)
                    oldMat.Edit((CommonInterfaces.IEditable)material);
                else
                    Materials.Add(material);
            }

            Materials.RemoveRange(idsToDelete);
        }

        /// <summary>
        /// Keeps the loads of FemapLoads whose title appears in the given collection with a
        /// matching kind. Temperature loads match only temperature loads, and any other load
        /// matches any non-temperature load of that title. A pressure load titled Deck is kept if
        /// the collection has a force load titled Deck, but not if it has only a temperature load
        /// of that title.
        /// </summary>
        public ICollectionIdTitle<IFemLoad> SynchronizeLoadsFromNxBeforeAnalysis(ICollectionIdTitle<IFemLoad> loadsFromSimcenter) {
            var loads = new List<IFemLoad>();
            foreach (var load in FemapLoads) {
                if (load.Type == DaltedorFemLoadType.Temperature) {
                    var isExist = loadsFromSimcenter.Any(x => x.Title == load.Title && x.Type == DaltedorFemLoadType.Temperature);
                    if (isExist)
                        loads.Add(load);
                } else {
                    var isExist = loadsFromSimcenter.Any(x => x.Title == load.Title && x.Type != DaltedorFemLoadType.Temperature);
                    if (isExist)
                        loads.Add(load);
                }
            }
            // The kept loads are the same objects as in FemapLoads, gathered into a new
            // collection.
            var retCollection = new CollectionIdTitle<IFemLoad>(loads);
            return retCollection;
        }

        /// <summary>
        /// Reads materials anew and copies over the yield stress, the tensile strength (through
        /// UpdateFatigueProps) and the description of each material that still exists. The
        /// collection is then replaced, so materials missing from the new read are dropped. An
        /// exception shows an error without logging it.
        /// </summary>
        private void UpdateMaterials() {
            try {

                var materials = FemApp.GetMaterials();

                foreach (var item in Materials) {
                    var material = materials.GetById(item.Id);
                    if (material == null) {
                        continue;
                    }

                    material.UpdateFatigueProps(item.YieldStress, item.TensileStrength);
                    material.Description = item.Description;
                }

                Materials = materials;

                if (!ApplicationSession.GetInstance().IsStandalone)
                    Msg.Important(Msg.Format(Resources.MaterialsWereRead, Materials.Count.ToString()));
                else
                    Logger.Log(Msg.Format(Resources.MaterialsWereRead, Materials.Count.ToString()));
            }
            catch (Exception) {
                Msg.Errors(Resources.MaterialsFailedToRead);
            }
        }

        /// <summary>
        /// Merges properties by id. The mapped shapes of a shaped property are cloned before Edit
        /// and put back after it, so the application data does not overwrite them. Shape B is
        /// restored only when the updated property still has a ShapeB.
        /// </summary>
        public void UpdatePropertiesInModel(ICollectionIdTitle<IMaterial> materials) {
            var properties = Context.Get().FemApplication().GetProperties(materials);

            var idsToDelete = Properties.GetIds().Except(properties.Select(x => x.Id)).ToList();
            foreach (var property in properties) {
                var oldProp = Properties.GetById(property.Id);
                if (oldProp != null) {
                    IShape oldShapeA = null;
                    IShape oldShapeB = null;
                    if (oldProp is IShapedProperty shapedProp) {
                        oldShapeA = shapedProp.ShapeAMapped?.Clone();
                        oldShapeB = shapedProp.ShapeBMapped?.Clone();
                    }

                    oldProp.Edit((IEntityId)property);
                    if (oldProp is IShapedProperty shapedPropertyUpdated) {

                        if (oldShapeA != null) {
                            shapedPropertyUpdated.ShapeAMapped = oldShapeA;
                        }
                        if (shapedPropertyUpdated.ShapeB != null && oldShapeB != null) {
                            shapedPropertyUpdated.ShapeBMapped = oldShapeB;
                        }
                    }
                    continue;
                } 

                Properties.Add(property);
            }

            Properties.RemoveRange(idsToDelete);
        }

        /// <summary>
        /// Rebuilds Properties from the application while carrying over the data held only in this
        /// model. That data is the description, the Y and Z drag coefficients of the original shape
        /// A, and the mapped shape A. The old values sit in parallel lists and are matched to the
        /// new properties by id through propIds.
        /// </summary>
        private void UpdateProperties() {
            try {
                var newComment = new List<string>();
                var propIds = new List<int>();
                var dragCoefs = new List<List<double>>();
                var oldShapes = new List<IShape>();

                // Keeps the old property objects so one can be reinstated when its general shape
                // would otherwise be lost.
                var oldProps = new CollectionIdTitleList<IProperty>();
                oldProps.AddRange(Properties.ToList());

                // Walks backwards, so list slot k holds the property that was at Count - 1 - k.
                // propIds follows the same order, so IndexOf still finds the matching slot.
                for (int i = Properties.Count - 1; i >= 0; i--) {
                    propIds.Add(Properties[i].Id);
                    newComment.Add(Properties[i].Description);
                    dragCoefs.Add(new List<double>());
                    // Properties that are not shaped still get an empty drag list and a null
                    // shape, so all four lists stay aligned.
                    oldShapes.Add(null);

                    if (!(Properties[i] is IShapedProperty property)) continue;

                    dragCoefs[dragCoefs.Count - 1].Add(property.ShapeAOriginal.DragCoefficientY);
                    dragCoefs[dragCoefs.Count - 1].Add(property.ShapeAOriginal.DragCoefficientZ);
                    oldShapes[oldShapes.Count - 1] = property.ShapeAMapped;
                }

                // Because the collection is emptied first, a failed ReadProperties leaves
                // Properties empty.
                Properties = new CollectionIdTitleList<IProperty>();
                // The count message is suppressed here and printed once the carry-over below is
                // done.
                ReadProperties(false);

                for (int i = 0; i < Properties.Count; ++i) {
                    var newProperty = Properties[i];
                    if (newProperty == null) continue;
                    // Errors for a single property are logged by this inner catch, so one bad
                    // entry does not stop the others.
                    try {
                        var index = propIds.IndexOf(newProperty.Id);
                        if (index != -1) {
                            newProperty.Description = newComment[index];
                            if (newProperty is IShapedProperty shapedProperty) {
                                shapedProperty.ShapeAOriginal.DragCoefficientY = dragCoefs[index][0];
                                shapedProperty.ShapeAOriginal.DragCoefficientZ = dragCoefs[index][1];
                                shapedProperty.ShapeAMapped = oldShapes[index];
                            }
                        }

                        // When the old property had a general shape and the new read reports an
                        // unknown section, the old property object takes the new one's place with
                        // only its title updated.
                        var oldProp = oldProps.GetById(newProperty.Id);
                        if (IsGeneralShapeShouldBeReplaced(newProperty as IShapedProperty, oldProp as IShapedProperty)) {
                            oldProp.Title = newProperty.Title;
                            Properties.ReplaceEntityAt(i, oldProp);
                        }
                    }
                    catch (Exception e) {
                        Logger.Log(e);
                    }
                }

                dragCoefs.Clear();

                if (!ApplicationSession.GetInstance().IsStandalone)
                    Msg.Important(Msg.Format(Resources.PropertiesWereRead, Properties.Count.ToString()));
                else
                    Logger.Log(Msg.Format(Resources.PropertiesWereRead, Properties.Count.ToString()));
            }
            catch (Exception e) {
                Logger.Log(e);
                Msg.Errors(Resources.PropertiesFailedToRead);
            }
        }

        /// <summary>
        /// True only when both are shaped, the old shape A is a FemShapeGeneral, and the new shape
        /// A has type SectionUnknown.
        /// </summary>
        private static bool IsGeneralShapeShouldBeReplaced(IProperty prop, IProperty oldProp) {
            if (!(prop is IShapedProperty property) || !(oldProp is IShapedProperty oldShapedProperty)) return false;
            return oldShapedProperty.ShapeA is FemShapeGeneral && property.ShapeA.Type == ShapeType.SectionUnknown;
        }

        /// <summary>
        /// Orders a set of nodes into a chain along the elements in modelPartToCheck. It looks for
        /// the two chain ends, nodes with exactly one neighbouring input node, and otherwise starts
        /// from the farthest pair and takes the end from a free-edge search. From the start it
        /// steps to the single unvisited neighbour, or chooses among several. The end node is
        /// appended last.
        /// </summary>
        public List<int> GetOrderedNodes(IEnumerable<int> nodesIdsInput, HashSet<int> modelPartToCheck) {
            var inputNodeIds = nodesIdsInput.ToList();
            // Fewer than three nodes need no ordering and are returned as given.
            if (inputNodeIds.Count < 3) return inputNodeIds;
            // Zero means not found, so a node with id 0 cannot be taken as an end.
            int startNodeId = 0;
            int endNodeId = 0;
            var nodeIdsSet = new HashSet<int>(inputNodeIds);

            foreach (var currentNodeId in inputNodeIds) {
                // Only elements in modelPartToCheck count as links between nodes.
                var existingElementIds = ElementsInNode[currentNodeId].Where(modelPartToCheck.Contains);
                var connectedNodeIds = this.GetCornerNodesByElements(existingElementIds)
                    .Where(nodeId => nodeId != currentNodeId).Where(nodeId => nodeIdsSet.Contains(nodeId)).ToArray();
                // An end touches exactly one other input node through the corner nodes of its
                // elements. In the chain 4-7-9, nodes 4 and 9 qualify and 7 does not.
                if (connectedNodeIds.Length != 1) continue;
                if (startNodeId == 0) {
                    startNodeId = currentNodeId;
                }

                else {
                    endNodeId = currentNodeId;
                }

                if (startNodeId != 0 && endNodeId != 0)
                    break;
            }

            // No end was found, as with a closed loop, so the start is the first node of the pair
            // farthest apart.
            if (startNodeId == 0) {
                var maxDist = double.MinValue;
                for (int i = 0; i < inputNodeIds.Count; i++) {
                    var node1 = this.Nodes.GetById(inputNodeIds[i]);
                    for (int j = i + 1; j < inputNodeIds.Count; j++) {
                        var node2 = this.Nodes.GetById(inputNodeIds[j]);
                        if (node1.Id == node2.Id)
                            continue;

                        var dist = Vector.Length(node1.Xyz, node2.Xyz);
                        if (!(dist > maxDist)) continue;
                        startNodeId = node1.Id;
                        maxDist = dist;
                    }
                }

                // The end becomes the first free-edge neighbour from RecognitionMethods that is in
                // the input. Zero means none was found, and then no end is appended.
                if (startNodeId > 0) {
                    var elementsIds = RecognitionMethods.GetOnlyConnectedNodesOnFreeEdge(this, startNodeId.GetArray(), modelPartToCheck);
                    var secondFreeEdgeNode = elementsIds.Where(nodeId => nodeId != startNodeId && nodeIdsSet.Contains(nodeId));
                    var elementId = secondFreeEdgeNode.FirstOrDefault();
                    if (elementId != 0) endNodeId = elementId;
                }
            }

            // orderedNodes both records visited nodes and holds the result. It is seeded with
            // startNodeId even when that is 0.
            var orderedNodes = new HashSet<int> { startNodeId };
            if (startNodeId > 0) {
                int currentNodeId = startNodeId;
                for (; orderedNodes.Count != inputNodeIds.Count; ) {
                    int countBeforeAdding = orderedNodes.Count;
                    var existingElementIds = ElementsInNode[currentNodeId].Where(modelPartToCheck.Contains);
                    // The end node is kept out of the walk so it is appended only after the loop.
                    var connectedNodeIds = this.GetCornerNodesByElements(existingElementIds)
                        .Where(nodeId => nodeId != endNodeId).Where(nodeId => nodeIdsSet.Contains(nodeId))
                        .Where(nodeId => !orderedNodes.Contains(nodeId)).ToArray();

                    if (connectedNodeIds.Length == 1) {
                        orderedNodes.Add(connectedNodeIds[0]);
                        currentNodeId = connectedNodeIds[0];
                    }
                    else if (connectedNodeIds.Length > 1) {
                        // With several candidates, the walk prefers one sharing exactly one plane
                        // element with the current node where the two are neighbours on that
                        // element. Otherwise it takes the nearest candidate by distance.
                        INode node = Nodes.GetById(currentNodeId);
                        if (node != null) {
                            int nextNodeId = 0;
                            var minLen = double.MaxValue;
                            int[] elementsIds2 = ElementsInNode[node.Id].Where(modelPartToCheck.Contains).ToArray();
                            foreach (int connectedNodeId in connectedNodeIds) {
                                var existingElementIds0 = ElementsInNode[connectedNodeId]
                                    .Where(modelPartToCheck.Contains);
                                var twoNodesElementIds =
                                    GetElementsByTopology(DaltedorElementTopology.Plane,
                                            elementsIds2.Intersect(existingElementIds0).ToArray())
                                        .ToArray();
                                if (twoNodesElementIds.Length == 1) {
                                    var element = Elements.GetById(twoNodesElementIds[0]);
                                    if (element != null) {
                                        if (element.AreNodesNeighbours(currentNodeId, connectedNodeId)) {
                                            nextNodeId = connectedNodeId;
                                            break;
                                        }
                                    }
                                }

                                var otherNode = Nodes.GetById(connectedNodeId);
                                if (otherNode == null) {
                                    continue;
                                }

                                var dist = Vector.Length(node.Xyz, otherNode.Xyz);
                                if (dist < minLen) {
                                    nextNodeId = connectedNodeId;
                                    minLen = dist;
                                }
                            }

                            if (nextNodeId > 0) {
                                orderedNodes.Add(nextNodeId);
                                currentNodeId = nextNodeId;
                            }
                        }
                    }

                    // A step that adds nothing ends the walk, so a gap in the chain stops it
                    // instead of looping.
                    if (countBeforeAdding == orderedNodes.Count)
                        break;
                }
            }

            if (endNodeId > 0)
                orderedNodes.Add(endNodeId);

            return orderedNodes.ToList();
        }

        public void UpdateConstraintDefinitions(IConstraint constraint) {
            UpdateConstraints(constraint);
        }

        /// <summary>
        /// Replaces the constraint's definitions with those the application now reports; clearing
        /// first keeps the old ones from being doubled.
        /// </summary>
        private void UpdateConstraints(IConstraint constraint) {
            var constraintDefs = Context.Get().FemApplication().GetConstraintDefitions(constraint);
            constraint.Definitions.Clear();
            foreach (var constraintDef in constraintDefs) {
                constraint.Definitions.Add(constraintDef);
            }
        }

        /// <summary>
        /// Only a FemapApplication provides body-load definitions, and other applications give
        /// null. The coordinate system is resolved by id against CoordinateSystems and is null when
        /// that id is not stored.
        /// </summary>
        public FemLoadBodyDefinition UpdateLoadBodyDefinition(IFemLoad load) {
            if (Context.Get().FemApp<FemapApplication>() is FemapApplication femApp) {
                var loadBodyDef = femApp.GetFemLoadBodyDefinition(load.Id);
                loadBodyDef.Csys = this.CoordinateSystems.GetById(femApp.GetFemLoadBodyDefinitionCsys(load.Id));
                return loadBodyDef;

            }
            return null;
        }

        /// <summary>
        /// Definitions are rebuilt from the application, resolved against the current coordinate
        /// systems. The as cast stores null for an entry that is not a FemLoadDefinition.
        /// </summary>
        public void UpdateLoadDefinitions(IFemLoad load) {
            var femLoadDefs = Context.Get().FemApplication().GetFemLoadDefinitions(load, this.CoordinateSystems);
            load.Definitions.Clear();
            foreach (var loadDef in femLoadDefs) {
                load.Definitions.Add(loadDef as FemLoadDefinition);
            }
        }

        /// <summary>
        /// Does nothing without a FemapApplication. Stored groups not in the fresh list are found
        /// with Except, so the outcome follows Group's equality. The rest are edited by id or
        /// added.
        /// </summary>
        public void UpdateGroups() {
            var app = Context.Get().FemApp<FemapApplication>();
            if (app == null) return;
            var groups = app.GetGroupsWithEntities();

            var idsToDelete =this.Groups
                .Except(groups)
                .Select(x => x.Id);
            this.Groups.RemoveRange(idsToDelete.ToList());

            foreach (var group in groups) {
                var oldGroup = this.Groups.GetById(group.Id);
                if (oldGroup != null)
                    oldGroup.Edit(group);
                else
                    this.Groups.Add(group);
            }
        }

        /// <summary>
        /// Edits the stored group in place only when both the stored and the fresh group exist; an
        /// unknown id is not added.
        /// </summary>
        public void UpdateSingleGroup(int id) {
            var app = Context.Get().FemApp<FemapApplication>();
            if (app == null) return;
            var group = this.Groups.GetById(id);
            var updatedGroup = app.GetSingleGroup(id);
            if (group != null && updatedGroup != null) {
                group.Edit(updatedGroup);
            }
        }

        /// <summary>
        /// Handles GroupAdded. Each reported id edits the stored group or collects the new one, and
        /// the new ones are added together after the loop. Null ids do nothing.
        /// </summary>
        private void UpdateMultipleGroups(List<int> ids = null) {
            var app = Context.Get().FemApp<FemapApplication>();
            if (app == null) return;
            if (ids!=null) {
                var newGroups = new List<Group>();
                foreach (var id in ids) {
                    var updatedGroup = app.GetSingleGroup(id);
                    if (updatedGroup != null) {
                        var group = this.Groups.GetById(id);
                        if (group != null)
                        {
                            group.Edit(updatedGroup);
                        }
                        else {
                            newGroups.Add(updatedGroup);
                        }
                    }
                }
                this.Groups.AddRange(newGroups);
            }
        }

        /// <summary>
        /// Removes entities no longer reported, edits the kept ones and adds the new ones in id
        /// order. Ids above the current maximum are gathered and appended at the end, while lower
        /// ids are inserted where GetIndexToInsert points.
        /// </summary>
        public void UpdateGeometry() {
            var app = Context.Get().FemApp<FemapApplication>();
            if (app == null) return;
            var geos = app.GetGeometryList();

            var idsToDelete =Geometry.Select(x => x.Id).Except(geos.Select(g => g.Id))
                .ToList();
            
            this.Geometry.RemoveRange(idsToDelete);

            var newGeos = new List<IFemapGeometryEntity>();

            foreach (var newGeo in geos) {
                var oldGeo = this.Geometry.GetById(newGeo.Id);
                if (oldGeo != null) {
                    oldGeo.Edit(newGeo);
                    continue;
                }

                // With stored ids 1, 2 and 5, a new id 3 is inserted in place, while new ids 6 and
                // 7 wait and are appended after the loop, so MaximumId stays 5 meanwhile.
                if (newGeo.Id > this.Geometry.MaximumId)
                {
                    newGeos.Add(newGeo);
                }
                else
                {
                    var index = this.Geometry.GetIndexToInsert(newGeo);
                    this.Geometry.InsertAt(index, newGeo);
                }


            }

            this.Geometry.AddRange(newGeos);


        }

        /// <summary>
        /// Merges connection properties by id when the application implements IFemContact: it edits
        /// kept ones, adds new ones and removes missing ones.
        /// </summary>
        public void UpdateConnectionProperties() {
            if (Context.Get().FemApplication() is IFemContact femContact) {
                var con = femContact.GetConnectionProperties();
                var idsToDelete = this.ConnectionProperties.GetIds().Except(con.Select(x => x.Id))
                    .ToList();
                foreach (var c in con) {
                    var oldCon = this.ConnectionProperties.GetById(c.Id);
                    if (oldCon != null)
                        oldCon.Edit(c);
                    else
                        this.ConnectionProperties.Add(c);
                }

                this.ConnectionProperties.RemoveRange(idsToDelete);
            }
        }

        /// <summary>
        /// The id must already be stored, since the stored entry is edited without a null check.
        /// </summary>
        public void UpdateEditedConnectionProperty(int id) {
            if (Context.Get().FemApplication() is IFemContact femContact) {
                var conn = femContact.GetConnectionProperty(id);

                var oldConn = this.ConnectionProperties.GetById(id);
                oldConn.Edit(conn);
            }
        }

        /// <summary>
        /// Merges connection regions by id, the same way as the connection properties.
        /// </summary>
        public void UpdateConnectionRegions() {
            if (Context.Get().FemApplication() is IFemContact femContact) {
                var connectionRegions = femContact.GetConnectionRegions();
                var idsToDelete = this.ConnectionRegions.GetIds().Except(connectionRegions.Select(x => x.Id))
                    .ToList();
                foreach (var c in connectionRegions) {
                    var connectionRegion = this.ConnectionRegions.GetById(c.Id);
                    if (connectionRegion != null)
                        connectionRegion.Edit(c);
                    else
                        this.ConnectionRegions.Add(c);
                }

                this.ConnectionRegions.RemoveRange(idsToDelete);
            }
        }

        /// <summary>
        /// The id must already be stored, as the entry from GetById is used without a check.
        /// </summary>
        public void UpdateEditedConnectionRegion(int id) {
            if (Context.Get().FemApplication() is IFemContact femContact) {
                var conn = femContact.GetConnectionRegion(id);

                var oldConn = this.ConnectionRegions.GetById(id);
                oldConn.Edit(conn);
            }
        }

        /// <summary>
        /// Connectors are built against the current connection collections, so those should be
        /// updated first. The merge then edits, adds and removes by id.
        /// </summary>
        public void UpdateConnectors() {
            if (Context.Get().FemApplication() is IFemContact femContact) {
                var connectors = femContact.GetConnectors(this.ConnectionProperties, this.ConnectionRegions);
                var idsToDelete = this.Connectors.GetIds().Except(connectors.Select(x => x.Id)).ToList();
                foreach (var mesh in connectors) {
                    var connector = this.Connectors.GetById(mesh.Id);
                    if (connector != null)
                        connector.Edit(mesh);
                    else
                        this.Connectors.Add(mesh);
                }

                this.Connectors.RemoveRange(idsToDelete);
            }
        }

        /// <summary>
        /// Built against the current connection properties and regions; the id must already be
        /// stored.
        /// </summary>
        public void UpdateEditedConnector(int id) {
            if (Context.Get().FemApplication() is IFemContact femContact) {
                var conn = femContact.GetConnector(id, this.ConnectionProperties, this.ConnectionRegions);

                var oldConn = this.Connectors.GetById(id);
                oldConn.Edit(conn);
            }
        }

        #region Dispose

        /// <summary>
        /// Disposes or clears every collection and sets it to null, and empties the node-to-element
        /// index. In standalone mode it also removes the GroupAdded handler added by the public
        /// constructor. With disposing false only the flag is set.
        /// </summary>
        public void Dispose(bool disposing = true) {
            if (_disposedValue) return;
            if (disposing) {
                //dispose managed state (managed objects).
                this.FemapLoads?.Dispose();
                FemapLoads = null;

                // Elements and nodes are cleared instead of disposed, and Views below is only
                // dropped.
                this.Elements?.Clear();
                this.Elements = null;

                this.Nodes?.Clear();
                this.Nodes = null;

                this.Properties?.Dispose();
                this.Properties = null;

                this.Materials?.Dispose();
                this.Materials = null;

                this.Constraints?.Dispose();
                this.Constraints = null;

                this.Components?.Dispose();
                this.Components = null;

                this.Assemblies?.Dispose();
                this.Assemblies = null;

                this.Views = null;

                this.Connectors?.Dispose();
                this.Connectors = null;

                this.ConnectionRegions?.Dispose();
                this.ConnectionRegions = null;

                this.ConnectionProperties?.Dispose();
                this.ConnectionProperties = null;

                this.ContactRegions?.Dispose();
                this.ContactRegions = null;

                this.HydroloadProfiles?.Dispose();
                this.HydroloadProfiles = null;

                this.HydroloadAccelerations?.Dispose();
                this.HydroloadAccelerations = null;

                this.CoordinateSystems?.Dispose();
                this.CoordinateSystems = null;

                // Each node's list is cleared before the array is dropped.
                if (this.ElementsInNode != null) {
                    for (int i = 1; i < this.ElementsInNode.Length; i++) {
                        if (this.ElementsInNode[i] == null) continue;
                        this.ElementsInNode[i].Clear();
                        this.ElementsInNode[i] = null;
                    }

                    this.ElementsInNode = null;
                }

                // Mirrors the constructor's test so the handler is removed from the same
                // application it was added to.
                if (ApplicationSession.GetInstance().IsStandalone) {
                    if (Context.Get().FemApplication() is FemapApplication femapApplication) {
                        femapApplication.GroupAdded -= UpdateMultipleGroups;
                    }
                }
            }

            _disposedValue = true;
        }

        #endregion
    }
}
