using Common;
using Entity.Groups;
using ModelInterface.Component;
using ModelInterface.Constraint;
using ModelInterface.Elements;
using ModelInterface.Fem_Load;
using ModelInterface.Geometry;
using ModelInterface.Material;
using ModelInterface.Model;
using ModelInterface.Property;
using ModelInterface.View;
using DALTEDOR.Collections.Collections;
using DALTEDOR.Entities.Items;
using System.Collections.Generic;

namespace ModelInterface
{
    /// <summary>
    /// Contract for the loaded finite-element model. It joins boundary conditions and mesh access
    /// with the model's materials, properties, loads, groups and lookup helpers that the checking
    /// tools use.
    /// </summary>
    public interface IModel : IBoundaryCondition, IMesh
    {
        /// <summary>
        /// The model's own mesh (the model itself).
        /// </summary>
        IMesh Mesh { get; }
        ISettings ProjectSettings { get; }
        ICollectionIdTitle<Group> Groups { get; }
        ICollectionIdTitle<IFemapGeometryEntity> Geometry { get; }
        ICollectionIdTitle<IMaterial> Materials { get; }
        ICollectionIdTitle<IProperty> Properties { get; }
        List<double> Thicknesses { get; }
        ICollectionIdTitle<IView> Views { get; }
        ICollectionIdTitle<IComponent> Components { get; }
        /// <summary>
        /// Unlike the other collections, this one is typed to allow an entry with id zero.
        /// </summary>
        CollectionIdTitleListWithZeroId<ICoordinateSystem> CoordinateSystems { get; }
        /// <summary>
        /// Connection regions, properties, connectors and contact regions have setters, so callers
        /// may replace the whole collection and not only edit its entries.
        /// </summary>
        ICollectionIdTitle<IFemConnectionRegion> ConnectionRegions { get; set; }
        ICollectionIdTitle<IFemConnectionProperties> ConnectionProperties { get; set; }
        ICollectionIdTitle<IFemConnector> Connectors { get; set; }
        ICollectionIdTitle<IAnsysContactRegion> ContactRegions { get; set; }
        List<Coefficient.ElementCoefficient> ElementsCoefficients { get; set; }
        ICollectionIdTitle<ITankLoadAcceleration> HydroloadAccelerations { get; }
        ICollectionIdTitle<IBuoyancyProfile> HydroloadProfiles { get; }
        /// <summary>
        /// Indexed by node, each list holds the ids of the elements attached to that node. A node's
        /// slot is reached by index, so ids outside the array bounds cannot be looked up.
        /// </summary>
        List<int>[] ElementsInNode { get; }
        string ModelFileName { get; set; }
        // get model elements for a given layer id
        int[] GetElementsByLayer(int layerId);
        /// <summary>
        /// Builds a component from an explicit item list of the given mesh type. The overload below
        /// builds one from a selection rule instead.
        /// </summary>
        IComponent AddComponent(string title, MeshType type, int[] items, IRecognitionTools recognitionTools, string description = "");
        IComponent AddComponent(string title, ISelectionRule selection, bool selectInTree = true, string description = "");
        // returns if any element or component is using this material
        bool IsMaterialDeletable(int id);
        bool ContainsOnlyLineElements();
        bool ContainsBeamReleases();
        /// <summary>
        /// Returns false on failure and reports the reason through errMessage, so callers must pass
        /// a variable and read it afterwards.
        /// </summary>
        bool Update(ref string errMessage);
        void UpdateCoordinateSystems();
        /// <summary>
        /// With selectedIDs left null the search is not restricted to a subset.
        /// </summary>
        System.Collections.Generic.List<int> GetElementsByResultType(
           ResultElementType resultType, int[] selectedIDs = null);
        /// <summary>
        /// The selectedIDs argument is optional here as in the other element queries.
        /// </summary>
        IEnumerable<int> GetElementsByTopology(DaltedorElementTopology topology, IEnumerable<int> selectedIDs = null);
        System.Collections.Generic.List<int> GetElementsByResultType(CategoryResultType category,
            ResultElementType resultType, StressDirection direction, int[] selectedIDs = null);
        int[] GetMassAndRigidElementIds();
        /// <summary>
        /// The min and max arrays are out parameters and are always replaced by the call. The
        /// second overload measures the extent along the given direction vector.
        /// </summary>
        void GetSelectionMinMax(int[] nodeIDs, out double[] min, out double[] max);
        void GetSelectionMinMax(int[] nodeIDs, double[] direction, out double[] min, out double[] max);
        /// <summary>
        /// Three overloads take node ids, raw points, or node ids measured along a direction.
        /// </summary>
        BoundaryBoxCoordinates GetSelectionBoundaryBoxCoordinates(IEnumerable<int> nodeIDs);
        BoundaryBoxCoordinates GetSelectionBoundaryBoxCoordinates(IEnumerable<double[]> points);
        BoundaryBoxCoordinates GetSelectionBoundaryBoxCoordinates(IEnumerable<int> nodeIDs, double[] direction);
        /// <summary>
        /// Finds elements that share the edge or pair defined by two nodes. An empty result means
        /// no element contains both.
        /// </summary>
        int[] GetElementsContainingTwoNodes(int node1Id, int node2Id);
        /// <summary>
        /// Checks differences between the current properties associated to the materials and the current materials or updates accordingly in the case that the updating flag = YES
        /// It propagates to Ansys properties also
        /// </summary>
        /// <param name="materials"></param>
        void UpdatePropertiesInModel(ICollectionIdTitle<IMaterial> materials);
        /// <summary>
        /// Checks differences between the current materials associated to the elements and the current materials or update flag = YES
        /// </summary>
        void UpdateMaterialsInModel();
        List<IShapedProperty> GetBeamBarProperties();
        /// <summary>
        /// Counts materials whose value of the given type is zero, so they can be flagged before an
        /// assessment that needs that value.
        /// </summary>
        int GetMaterialCountWithZero(MaterialPropertyType type);
        int GetMaterialCountWithYieldOrTensileZero();
        List<IPlateProperty> GetPlateProperties();
        /// <summary>
        /// Finds unused ids in properties, materials, coordinate systems and renumbers them starting from 1.
        /// Should be called before import and after analysis of the model with materials, coordinate systems and properties.
        /// </summary>
        void RenumberIds();
        /// <summary>
        /// The single-id overloads return List&lt;int&gt;, while the overloads for several ids
        /// return IList&lt;int&gt;.
        /// </summary>
        List<int> GetElementsByMaterial(int materialId);
        /// <summary>
        /// properties are checked in parallel
        /// </summary>
        /// <param name="propertyId"></param>
        /// <returns></returns>
        List<int> GetElementsByProperty(int propertyId);
        /// <summary>
        /// materials are checked in parallel
        /// </summary>
        /// <param name="materialIds"></param>
        /// <returns></returns>
        IList<int> GetElementsByMaterial(IEnumerable<int> materialIds);
        /// <summary>
        /// properties are checked in parallel
        /// </summary>
        /// <param name="propertiesIds"></param>
        /// <returns></returns>
        IList<int> GetElementsByProperty(IEnumerable<int> propertiesIds);
        /// <summary>
        /// material id will be zero if there is no such property
        /// </summary>
        /// <param name="elementsIds"></param>
        /// <returns></returns>
        List<IProperty> GetPropertiesByElements(IEnumerable<int> elementsIds);
        IEnumerable<int> GetElementsByNodesByTopology(IEnumerable<int> nodeIds, DaltedorElementTopology elementTopology);
        List<IShapeElement> GetShapedElements(List<int> elementsIDs);
        bool ReadAll();
        bool ReadFemLoadsAndConstraints();
        bool ContainsLineElements();
        bool ContainsPlaneElements();
        bool ContainsSolidElements();
        /// <summary>
        /// The two centre helpers differ: one averages node coordinates, the other takes the middle
        /// of the min/max bounding box. They give different points for unevenly spread nodes.
        /// </summary>
        double[] GetNodesAverageCoordinate(IEnumerable<int> entityIds, MeshType meshType = MeshType.Node);
        double[] GetCenterCoordinateByMinMaxBox(IEnumerable<int> entityIds, MeshType meshType);
        /// <summary>
        /// Corner-node variants leave out mid-side nodes of higher-order elements. The HashSet
        /// versions also remove duplicates shared between elements.
        /// </summary>
        IEnumerable<int> GetCornerNodesByElements(IEnumerable<int> elementIds);
        HashSet<int> GetNodesByElementsHashSet(IEnumerable<int> elementIds);
        HashSet<int> GetCornerNodesByElementsHashSet(IEnumerable<int> elementIds);
        IEnumerable<int> GetElementsByNodes(IEnumerable<int> nodeIds);
        int[] GetNodesByElements(IEnumerable<int> elementIds);
        /// <summary>
        /// The nodes are ordered only within the part of the model given by modelPartToCheck.
        /// </summary>
        List<int> GetOrderedNodes(IEnumerable<int> nodesIds, HashSet<int> modelPartToCheck);
        List<int> GetElementsCutByCoordinates(IRecognitionTools recognitionTools,
            List<int> elementsOriginal, double[] xyzMin, double[] xyzMax);
        bool GetIsAllEntitiesConnected(IEnumerable<int> entityIds, MeshType meshType);
        /// <summary>
        /// Takes an explicit flag with a default of true, rather than following the parameterless
        /// IDisposable pattern.
        /// </summary>
        void Dispose(bool disposing = true);
        void ReadData();
        Dictionary<int, DegreeOfFreedom> GetConstraintsNodesDofs();
        // required for panel finder to optimize plotting a lot of elements
        bool IsElementForPlot(int elementId);
        void UpdateConstraintDefinitions(IConstraint constraint);
        /// <summary>
        /// Returns the body definition computed for the load, unlike the other update calls.
        /// </summary>
        FemLoadBodyDefinition UpdateLoadBodyDefinition(IFemLoad load);
        void UpdateLoadDefinitions(IFemLoad load);
        void UpdateGroups();
        /// <summary>
        /// Single-item updaters refresh one entity by id. Use them instead of a full collection
        /// update after an edit.
        /// </summary>
        void UpdateSingleGroup(int id);
        void UpdateEditedProperty(int id);
        void UpdateEditedCsys(int id);
        void UpdateConnectionProperties();
        void UpdateEditedConnectionProperty(int id);
        void UpdateConnectionRegions();
        void UpdateEditedConnectionRegion(int id);
        void UpdateConnectors();
        void UpdateEditedConnector(int id);
        void UpdateGeometry();
        /// <summary>
        /// Synchronize coupled net line and area loads.
        /// Apparently coupled nodes for net loads are saved as a new constraints, but since we do not use constraints update for other ansys operations,
        /// we need to syncrhronize them.
        /// Other types of loads will be corrected as well, but they do not contain additional nodes.
        /// </summary>
        ICollectionIdTitle<IFemLoad> SynchronizeLoadsFromNxBeforeAnalysis(ICollectionIdTitle<IFemLoad> loadsFromSimcenter);
    }
}
