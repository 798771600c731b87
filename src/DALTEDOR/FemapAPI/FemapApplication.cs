using femap;
using FemapAPI;
using FemapAPI2020;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Common;
using Common.Enums;
using Entity;
using Entity.Elements;
using Entity.Groups;
using Entity.Plots;
using Entity.View;
using Jobs.Enums;
using DALTEDOR.ApplicationLevel;
using DALTEDOR.Collections.Collections;
using DALTEDOR.Collections.Collections.Entity;
using DALTEDOR.FEMInterface;
using DALTEDOR.FEMInterface.Enums;
using DALTEDOR.FemapAPI.Enums;
using SharedResources.Properties;
using Utils = DALTEDOR.FEMInterface.Utils;
using FemAnalysisType = DALTEDOR.FEMInterface.Enums.DaltedorAnalysisType;
using FemColor = DALTEDOR.FEMInterface.Enums.FemColor;
using MeshType = ModelInterface.MeshType;
using Process = System.Diagnostics.Process;
using ShapeType = ModelInterface.Shape.ShapeType;
using ZColor = femap.zColor;
using Logger = DALTEDOR.ApplicationLevel.Logger;

namespace DALTEDOR.FemapAPI
{
    using System.Diagnostics.CodeAnalysis;

    using Entity.Props;
    using Entity.Shapes;

    using ModelInterface;
    using ModelInterface.View;

    using Material = ModelInterface.Material;
    using Node = ModelInterface.Node;
    using Property = ModelInterface.Property;
    using Constraint = ModelInterface.Constraint;
    using Fem_Load = ModelInterface.Fem_Load;
    using Model = ModelInterface.Model;
    using Elements = ModelInterface.Elements;
    using Layups = ModelInterface.Layups;
    using Shape = ModelInterface.Shape;

    /// <summary>
    /// Class for manipulating Femap applications
    /// </summary>
    public partial class FemapApplication : IFemApplication, IFemContact, INastranApplication, ISnapShot
    {
        #region Fields

        private FemapManager _femapManager;
        private FemapEntityWriter _entityWriter;
        private IFemapResultProcessor _resultProcessor;
        private FemapEntityReader _entityReader;
        private FemapSelector _selector;
        private FemapModelInfo _modelInfo;
        private FemapTools _femTools;
        private FemapPlotter _plotter;
        private FemapAnalysis _analysis;
        private FemapViewManager _viewManager;
        private readonly string[] _modesNamesv11;
        private readonly string[] _modesNamesv114;
        private readonly string[] _modesNamesv12;
        private readonly string[] _modesNamesv2019;
        private readonly LegendModeNew[] _modesNamesv11Enum;
        private readonly LegendModeNew[] _modesNamesv114Enum;
        private readonly LegendModeNew[] _modesNamesv12Enum;
        private readonly LegendModeNew[] _modesNamesv2019Enum;
        private OutputsManager _outputsManager;
        private HashSet<int> _outputsBuffer;
        private Timer _releaseBufferTimer;
        private bool _isBufferFreezed;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets a value indicating whether to embed application.
        /// </summary>
        /// 
        /// <value>
        /// <c>true</c> if embed; otherwise, <c>false</c>.
        /// </value>
        private bool Embed { get; set; }
        /// <summary>
        /// Gets or sets the femap manager.
        /// </summary>
        /// 
        /// <value>The femap manager.</value>
        private FemapManager FemapManager
        {
            // Every getter activates the model before returning its helper, so a call always runs
            // against the model this adapter is bound to, even if the user switched models inside
            // the application.
            get
            {
                ActivateModel();
                return _femapManager;
            }
            set
            {
                _femapManager = value;
                // The setter subscribes to the helper's events; assigning the same instance twice
                // would subscribe twice and raise each message twice.
                _femapManager.ErrorMessage += OnErrorMessage;
                _femapManager.DefaultMessage += OnDefaultMessage;
            }
        }
        /// <summary>
        /// Gets or sets the entity writer.
        /// </summary>
        /// 
        /// <value>The entity writer.</value>
        private FemapEntityWriter EntityWriter
        {
            get
            {
                ActivateModel();
                return _entityWriter;
            }
            set
            {
                _entityWriter = value;
                _entityWriter.ErrorMessage += OnErrorMessage;
                _entityWriter.DefaultMessage += OnDefaultMessage;
            }
        }
        /// <summary>
        /// Gets or sets the femap result processor.
        /// </summary>
        /// 
        /// <value>The femap result processor.</value>
        private IFemapResultProcessor ResultProcessor
        {
            get
            {
                ActivateModel();
                return _resultProcessor;
            }
            set => _resultProcessor = value;
        }
        /// <summary>
        /// Gets or sets the entity reader.
        /// </summary>
        /// 
        /// <value>The entity reader.</value>
        private FemapEntityReader EntityReader
        {
            get
            {
                ActivateModel();
                return _entityReader;
            }
            set
            {
                _entityReader = value;
                _entityReader.ErrorMessage += OnErrorMessage;
                _entityReader.DefaultMessage += OnDefaultMessage;
            }
        }
        /// <summary>
        /// Gets or sets the selector.
        /// </summary>
        /// 
        /// <value>The selector.</value>
        private FemapSelector Selector
        {
            get
            {
                ActivateModel();
                return _selector;
            }
            set
            {
                _selector = value;
                _selector.ErrorMessage += OnErrorMessage;
                _selector.DefaultMessage += OnDefaultMessage;
            }
        }
        /// <summary>
        /// Gets or sets the model information.
        /// </summary>
        /// 
        /// <value>The model information.</value>
        private FemapModelInfo ModelInfo
        {
            get
            {
                ActivateModel();
                return _modelInfo;
            }
            set
            {
                _modelInfo = value;
                _modelInfo.ErrorMessage += OnErrorMessage;
                _modelInfo.DefaultMessage += OnDefaultMessage;
            }
        }
        /// <summary>
        /// Gets or sets the femap tools.
        /// </summary>
        /// 
        /// <value>The femap tools.</value>
        private FemapTools FemTools
        {
            get
            {
                ActivateModel();
                return _femTools;
            }
            set
            {
                _femTools = value;
                _femTools.ErrorMessage += OnErrorMessage;
                _femTools.DefaultMessage += OnDefaultMessage;
            }
        }
        /// <summary>
        /// Gets or sets the plotter.
        /// </summary>
        /// 
        /// <value>The plotter.</value>
        private FemapPlotter Plotter
        {
            get
            {
                ActivateModel();
                return _plotter;
            }
            set
            {
                _plotter = value;
                _plotter.ErrorMessage += OnErrorMessage;
                _plotter.DefaultMessage += OnDefaultMessage;
            }
        }
        /// <summary>
        /// Gets or sets the analysis.
        /// </summary>
        /// 
        /// <value>The analysis.</value>
        private FemapAnalysis Analysis
        {
            get
            {
                ActivateModel();
                return _analysis;
            }
            set
            {
                _analysis = value;
                _analysis.ErrorMessage += OnErrorMessage;
                _analysis.DefaultMessage += OnDefaultMessage;
            }
        }
        /// <summary>
        /// Gets or sets the view manager.
        /// </summary>
        /// 
        /// <value>The view manager.</value>
        private FemapViewManager ViewManager
        {
            get
            {
                ActivateModel();
                return _viewManager;
            }
            set
            {
                // The legend shrink flag is carried over from the old view manager to the new one,
                // so reconnecting keeps the special mode.
                var shrink = false;
                if (_viewManager != null)
                    shrink = _viewManager.ShrinkLegendTo90Percent;

                _viewManager = value;
                _viewManager.ShrinkLegendTo90Percent = shrink;
            }
        }

        /// <summary>
        /// Gets or sets the version.
        /// </summary>
        private int Version { get; set; }

        public event GroupAddedEventHandler GroupAdded;

        public delegate void GroupAddedEventHandler(List<int> ids = null);
        #endregion
        #region Public methods
        /// <summary>
        /// Gets the property fields.
        /// </summary>
        /// <param name="propId">The property id.</param>
        /// <param name="pVal">The p val.</param>
        /// <param name="flag">The flag.</param>
        /// <param name="matlId">The matl id.</param>
        /// <param name="type">The type.</param>
        /// <param name="outline">The outline.</param>
        /// <param name="propColor">Color of the prop.</param>
        /// <param name="values">The values.</param>
        public void GetPropertyFields(int propId, out double[] pVal, out int[] flag, out int matlId, out int type, out double[] outline, out int propColor, out double[] values)
        {
            EntityReader.GetPropertyFields(propId, out pVal, out flag, out matlId, out type, out outline, out propColor, out values);
        }
        /// <summary>
        /// Gets all summed forces.
        /// </summary>
        /// <param name="elementsIds">The elements ids.</param>
        /// <param name="centerForce">The center force.</param>
        /// <param name="summedForces">The summed forces.</param>
        public void GetAllSummedForces(int[] elementsIds, double[] centerForce, out double[] summedForces)
        {
            EntityReader.GetAllSummedForces(elementsIds, centerForce, out summedForces);
        }
        /// <summary>
        /// Gets the sum of forces.
        /// </summary>
        /// <param name="loadSetId">The load set id.</param>
        /// <param name="forceX">The force X.</param>
        /// <param name="forceY">The force Y.</param>
        /// <param name="forceZ">The force Z.</param>
        public void GetSumOfForces(int loadSetId, ref double forceX, ref double forceY, ref double forceZ)
        {
            EntityReader.GetSumOfForces(loadSetId, ref forceX, ref forceY, ref forceZ);
        }

        /// <summary>
        /// Gets the sum of forces.
        /// </summary>
        /// <param name="loadSetId">The load set id.</param>
        /// <param name="coordSysId">The cooridinate system ID.</param>
        /// <param name="elementIds">The element ID.</param>
        /// <param name="nodeids">The node ID.</param>
        public ForceMomentInfo GetSumOfForcesAndMoments(int loadSetId, int coordSysId, int[] elementIds, int[] nodeids)
        {
            return EntityReader.GetSumOfForcesAndMoments(loadSetId, coordSysId, elementIds, nodeids);
        }

        public double GetOutputSetValue(int outputSetId)
        {
            return ResultProcessor.GetOutputSetValue(outputSetId);
        }

        public bool IsNodalForceFemLoad(int femLoadId)
        {
            return EntityReader.IsNodalForceFemLoad(femLoadId);
        }
        public void GetNodalForceInfo(int femLoadId, out string title, out List<int> nodesIds, out List<List<double[]>> forces)
        {
            EntityReader.GetNodalForceInfo(femLoadId, out title, out nodesIds,out forces);
        }
        /// <summary>
        /// Checks the element quality.
        /// </summary>
        /// <param name="elementIds">The element ids.</param>
        /// <param name="data">The data.</param>
        /// <returns>elements which do not fit the criterion</returns>
        public int[] CheckElementQuality(int[] elementIds, ElementQualityData data)
        {
            return FemTools.CheckElementQuality(elementIds, data);
        }
        /// <summary>
        /// Draws the tube.
        /// </summary>
        /// <param name="center">The center.</param>
        /// <param name="pt1">The PT1.</param>
        /// <param name="pt2">The PT2.</param>
        /// <param name="direction">The direction.</param>
        /// <param name="length">The length.</param>
        /// <param name="propertyId">The property id.</param>
        /// <returns></returns>
        public int[] DrawTube(double[] center, double[] pt1, double[] pt2, double[] direction, double length, int propertyId)
        {
            return EntityWriter.DrawTube(center, pt1, pt2, direction, length, propertyId);
        }
        /// <summary>
        /// Sets the properties materials.
        /// </summary>
        /// <param name="propertiesIds">The properties ids.</param>
        /// <param name="materialId">The material id.</param>
        public void SetPropertiesMaterials(IEnumerable<int> propertiesIds, int materialId)
        {
            EntityWriter.SetPropertiesMaterial(propertiesIds, materialId);
        }
        /// <summary>
        /// Gets the fem load definitions.
        /// </summary>
        /// <param name="femLoadId">The fem load id.</param>
        /// <returns></returns>
        public List<Fem_Load.IFemLoadDefinition> GetFemLoadDefinitions(Fem_Load.IFemLoad femLoadId)
        {
            return EntityReader.GetFemLoadDefinitions(femLoadId.Id);
        }

        /// <summary>
        /// Gets the fem load definitions, each with the coordinate system its loads name.
        /// </summary>
        public List<Fem_Load.IFemLoadDefinition> GetFemLoadDefinitions(Fem_Load.IFemLoad femLoad, ICollectionId<ICoordinateSystem> coordinateSystems)
        {
            return EntityReader.GetFemLoadDefinitions(femLoad.Id, coordinateSystems);
        }

        /// <summary>
        /// Gets the plane element's forces.
        /// 
        /// For 2020: All but QUAD8 and TRIA6 are supported
        /// </summary>
        /// <param name="outputSet">The output set.</param>
        /// <param name="ids">The ids.</param>
        /// <param name="values">The values.</param>
        /// <returns></returns>
        public bool GetPlaneElemenentForces(int outputSet, ref int[] ids, ref double[,][] values)
        {
            return ResultProcessor.GetPlaneElemenentForces(outputSet, ids, ref values);
        }
        /// <summary>
        /// Gets the bar element force for specific output set and element.
        /// </summary>
        /// <param name="outputSetId">The output set id.</param>
        /// <param name="ids">Output:The element ids.</param>
        /// <param name="values">Output:The values.</param>
        /// <returns>
        /// True if succeed otherwise false
        /// </returns>
        public bool GetBarElemForces(int outputSetId, ref int[] ids, ref double[,][] values)
        {
            return ResultProcessor.GetBarElemForces(outputSetId, ref ids, ref values);
        }
        /// <summary>
        /// Gets the beam element forces from specific output set and element.
        /// </summary>
        /// <param name="outputSetId">The output set id.</param>
        /// <param name="ids">Output:The element ids.</param>
        /// <param name="values">Output:The values.</param>
        /// <returns>True if succeed otherwise false</returns>
        public bool GetBeamElemForces(int outputSetId, ref int[] ids, ref double[,][] values)
        {
            return ResultProcessor.GetBeamElemForces(outputSetId, ref ids, ref values);
        }

        /// <summary>
        /// Gets the rod element force for specific output set and element.
        /// </summary>
        /// <param name="outputSetId">The output set id.</param>
        /// <param name="ids">Output:The element ids.</param>
        /// <param name="values">Output:The values.</param>
        /// <returns>True if succeed otherwise false</returns>
        public bool GetRodElemForces(int outputSetId, ref int[] ids, ref double[][] values)
        {
            return ResultProcessor.GetRodElemForces(outputSetId, ref ids, ref values);
        }
        /// <summary>
        /// Gets the bar results.
        /// 
        /// For 2020: Works
        /// </summary>
        /// <param name="category">The category.</param>
        /// <param name="outputSetId">The output set id.</param>
        /// <param name="ids">The ids.</param>
        /// <param name="values">The values.</param>
        /// <returns></returns>
        public bool GetBarStress(CategoryResultType category, int outputSetId, ref int[] ids, ref double[][] values)
        {
            return ResultProcessor.GetBarElementalResults(outputSetId, category, ref ids, ref values);
        }
        /// <summary>
        /// Gets the beam results.
        /// 
        /// For 2020: Works
        /// </summary>
        /// <param name="category">The category.</param>
        /// <param name="outputSetId">The output set id.</param>
        /// <param name="ids">The ids.</param>
        /// <param name="values">The values.</param>
        /// <returns></returns>
        public bool GetBeamStress(CategoryResultType category, int outputSetId, ref int[] ids, ref double[][] values)
        {
            return ResultProcessor.GetBeamElementalResults(outputSetId, category, ref ids, ref values);
        }

        /// <summary>
        /// Gets the nodal result vector.
        /// 
        /// For 2020: Works
        /// </summary>
        /// <param name="outputSetId"></param>
        /// <param name="category"></param>
        /// <param name="direction"></param>
        /// <param name="values"></param>
        /// <param name="ids"></param>
        /// <returns></returns>
        public bool GetNodalResultVector(int outputSetId, CategoryResultType category, int direction, out double[] values, out int[] ids)
        {
            return ResultProcessor.GetNodalResults(outputSetId, category, direction, out values, out ids);
        }

        /// <summary>
        /// Gets the nodal result vector.
        /// </summary>
        /// <param name="outputSetId"></param>
        /// <param name="outputVectorId"></param>
        /// <param name="ids"></param>
        /// <param name="values"></param>
        /// <param name="title"></param>
        /// <returns></returns>
        public bool GetOutputVector(int outputSetId, int outputVectorId, ref int[] ids, ref double[] values, ref string title)
        {
            return ResultProcessor.GetOutputVector(outputSetId, outputVectorId, ref ids, ref values, ref title);
        }

        /// <summary>
        /// Gets the plate results.
        /// 
        /// For 2020: Works
        /// </summary>
        /// <param name="category">The category.</param>
        /// <param name="outputSetId">The output set id.</param>
        /// <param name="ids">The ids.</param>
        /// <param name="values">The values.</param>
        /// <param name="topologies">The topologies.</param>
        /// <param name="plateStressMethod">The plate stress method.</param>
        /// <returns></returns>
        public bool GetPlateStress(CategoryResultType category, int outputSetId, ref int[] ids, ref double[,][] values, int[] topologies, StressReadingMethod plateStressMethod)
        {
            return ResultProcessor.GetPlateStress(outputSetId, category, ref ids, ref values, topologies, plateStressMethod);
        }
        /// <summary>
        /// Gets the rod tube results.
        /// 
        /// For 2020: Works
        /// </summary>
        /// <param name="category">The category.</param>
        /// <param name="outputSetId">The output set id.</param>
        /// <param name="ids">The ids.</param>
        /// <param name="values">The values.</param>
        /// <returns></returns>
        public bool GetRodTubeStress(CategoryResultType category, int outputSetId, ref int[] ids, ref double[][] values)
        {
            return ResultProcessor.GetRodTubeElementalResults(outputSetId, category, ref ids, ref values);
        }
        /// <summary>
        /// Gets the solid results.
        /// 
        /// For 2020: Works
        /// </summary>
        /// <param name="category">The category.</param>
        /// <param name="outputSetId">The output set id.</param>
        /// <param name="topologies">The topologies.</param>
        /// <param name="ids">The ids.</param>
        /// <param name="values">The values.</param>
        /// <param name="solidStressMethod">The solid stress method.</param>
        /// <returns></returns>
        public bool GetSolidStress(CategoryResultType category, int outputSetId, ref List<int[]> ids, ref double[,][] values, StressReadingMethod solidStressMethod)
        {
            return ResultProcessor.GetSolidStress(outputSetId, category, ref ids, ref values, solidStressMethod);
        }

        /// <summary>
        /// Gets the strain energy.
        /// 
        /// For 2020: Works
        /// </summary>
        /// <param name="outputSetId">The output set id.</param>
        /// <param name="ids">The ids.</param>
        /// <param name="values">The values.</param>
        /// <returns></returns>
        public bool GetStrainEnergy(int outputSetId, ref int[] ids, out double[][] values)
        {
            values = null;
            return ResultProcessor.GetStrainEnergy(outputSetId, ref ids, out values);
        }
        /// <summary>
        /// Gets the element thicknesses.
        /// </summary>
        /// <param name="elementIDs">The element i ds.</param>
        /// <returns></returns>
        public double[] GetElementThicknesses(int[] elementIDs)
        {
            return EntityReader.GetElementThicknesses(elementIDs);
        }

        /// <summary>
        /// Gets the multiple groups node element count.
        /// </summary>
        /// <param name="groupIDs">The group i ds.</param>
        /// <param name="entityType">Type of the entity.</param>
        /// <returns>the count of node element in group</returns>
        public int[] GetMultipleGroupsNodeElementsCount(IList<int> groupIDs, ImportGroupType entityType)
        {
            return EntityReader.GetMultipleGroupsNodeElementsCount(groupIDs, entityType);
        }

        /// <summary>
        /// Gets the analysis sets.
        /// </summary>
        /// <returns></returns>
        public ICollectionIdTitle<IEntityIdTitle> GetAnalysisSets()
        {
            return EntityReader.GetAnalysisSets();
        }

        /// <summary>
        /// Gets the titled entity title.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <param name="id">The id.</param>
        /// <returns></returns>
        public string GetEntityTitle(TitledEntityType type, int id)
        {
            return EntityReader.GetEntityTitle(type, id);
        }

        /// <summary>
        /// Gets the output sets.
        /// </summary>
        /// <param name="ids">The ids.</param>
        /// <param name="titles">The titles.</param>
        public void GetOutputSets(out int[] ids, out string[] titles)
        {
            ResultProcessor.GetOutputSets(out ids, out titles);
        }

        /// <summary>
        /// Gets the output sets.
        /// </summary>
        /// <returns>List of output sets</returns>
        public List<IEntityIdTitle> GetOutputSets()
        {
            if (!ResultProcessor.GetOutputSets(out var ids, out var titles) || ids.Length == 0)
                return new List<IEntityIdTitle>();

            return ids.Select((id, i) => new EntityIdTitle(id, titles[i])).Cast<IEntityIdTitle>().ToList();
        }

        /// <summary>
        /// Gets the analysis studies output sets dictionary.
        /// </summary>
        /// <param name="allOutputSets">all output sets.</param>
        /// <returns>dictionary where the key is a study and the values are output sets of the study.</returns>
        public Dictionary<IEntityIdTitle, List<IEntityIdTitle>> GetAnalysisStudiesOutputSetsDictionary(IEnumerable<IEntityIdTitle> allOutputSets)
        {
            return ResultProcessor.GetStudiesOutputSetsDictionary(allOutputSets);
        }

        /// <summary>
        /// Puts the load mesh.
        /// </summary>
        /// <param name="loadSetId">The load set id.</param>
        /// <param name="entitiesIds">The entities ids.</param>
        /// <param name="type">The type.</param>
        /// <param name="dof">The dof.</param>
        /// <param name="values">The values.</param>
        /// <param name="functions">The functions.</param>
        public void PutLoadMesh(int loadSetId, int[] entitiesIds, int type, int[] dof, double[] values, int[] functions)
        {
            EntityWriter.PutLoadMesh(loadSetId, entitiesIds, type, dof, values, functions);
        }
        /// <summary>
        /// Sets the output vector.
        /// </summary>
        /// <param name="outputSetId">The output set id.</param>
        /// <param name="outputSetTitle">The output set title.</param>
        /// <param name="vectorId">The vector id.</param>
        /// <param name="vectorName">Name of the vector.</param>
        /// <param name="elementIDs">The element i ds.</param>
        /// <param name="values">The values.</param>
        /// <param name="isElementType">if set to <c>true</c> [is element type].</param>
        public void SetOutputVector(ref int outputSetId, string outputSetTitle, int vectorId, string vectorName, int[] elementIDs, double[] values, bool isElementType)
        {
            EntityWriter.SetOutputVector(ref outputSetId, outputSetTitle, vectorId, vectorName, elementIDs, values, isElementType);
        }
        /// <summary>
        /// Puts the property.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="title">The title.</param>
        /// <param name="materialId">The material id.</param>
        /// <param name="shape">The shape.</param>
        /// <param name="dimensions">The dimensions.</param>
        /// <param name="color">The color.</param>
        public void PutProperty(int id, string title, int materialId, ShapeType shape, double[] dimensions, int color)
        {
            EntityWriter.PutProp(id, title, materialId, shape, dimensions, color);
        }

        /// <summary>
        /// Sets the nodal output vector.
        /// </summary>
        /// <param name="setId">The set id.</param>
        /// <param name="outputSetTitle">The output set title.</param>
        /// <param name="vectorId">The vector id.</param>
        /// <param name="vectorName">Name of the vector.</param>
        /// <param name="nodesIds">The nodes ids.</param>
        /// <param name="values">The values.</param>
        /// <param name="forceDirection">The force direction.</param>
        /// <param name="valueX">The value x.</param>
        /// <param name="valueY">The value y.</param>
        /// <param name="valueZ">The value z.</param>
        public void SetNodalOutputVector(ref int setId, string outputSetTitle, int vectorId, string vectorName, int[] nodesIds, double[] values, ForceDirection forceDirection, double[] valueX, double[] valueY, double[] valueZ)
        {
            EntityWriter.SetNodalOutputVector(ref setId, outputSetTitle, vectorId, vectorName, nodesIds, values, forceDirection, valueX, valueY, valueZ);
        }
        /// <summary>
        /// Sets the nodal output vector to working output set.
        /// </summary>
        /// <param name="vectorId">The vector id.</param>
        /// <param name="vectorName">Name of the vector.</param>
        /// <param name="nodeIds">The node ids.</param>
        /// <param name="values">The values.</param>
        /// <param name="forceDirection">The force direction.</param>
        /// <param name="valueX">The value x.</param>
        /// <param name="valueY">The value y.</param>
        /// <param name="valueZ">The value z.</param>
        public void SetNodalOutputVectorToWorkingOutputSet(int vectorId, string vectorName, int[] nodeIds, double[] values, ForceDirection forceDirection, double[] valueX, double[] valueY, double[] valueZ)
        {
            EntityWriter.SetNodalOutputVectorToWorkingOutputSet(vectorId, vectorName, nodeIds, values, forceDirection, valueX, valueY, valueZ);
        }
        /// <summary>
        /// Creates the plate property.
        /// </summary>
        /// <param name="title">The title.</param>
        /// <param name="materialId">The material id.</param>
        /// <param name="thickness">The thickness.</param>
        /// <returns>The property id</returns>
        public int CreatePlateProperty(string title, int materialId, double thickness)
        {
            return EntityWriter.CreatePlateProperty(title, materialId, thickness);
        }

        /// <summary>
        /// Deletes the entities.
        /// </summary>
        /// <param name="type">The type of entity.</param>
        /// <param name="ids">The ids.</param>
        /// <param name="isRemoved">Array of results. true if succeed to remove an entity otherwise false.</param>
        public void DeleteEntities(FemEntityType type, int[] ids, ref bool[] isRemoved)
        {
            EntityWriter.DeleteEntities(type, ids, ref isRemoved);
        }
        /// <summary>
        /// Puts the distribute load set.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="title">The title.</param>
        /// <param name="elementIDs">The element i ds.</param>
        /// <param name="forces">The forces.</param>
        public void PutDistributeLoadSet(int id, string title, int[] elementIDs, double[] forces)
        {
            EntityWriter.PutDistributeLoadSet(id, title, elementIDs, forces, _modelInfo);
        }
        /// <summary>
        /// Puts the distribute load set nodal.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="title">The title.</param>
        /// <param name="elementIDs">The element i ds.</param>
        /// <param name="forces">The forces.</param>
        public void PutDistributeLoadSetNodal(int id, string title, int[] elementIDs, double[] forces)
        {
            EntityWriter.PutDistributeLoadSetNodal(id, title, elementIDs, forces,_modelInfo);
        }
        /// <summary>
        /// Puts the fem load.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="title">The title.</param>
        /// <returns></returns>
        public IEntityIdTitle PutFemLoad(Fem_Load.IFemLoad id, string title)
        {
            return EntityWriter.PutLoadSet(id.Id, title);
        }
        /// <summary>
        /// Gets the femap load entities.
        /// </summary>
        /// <param name="femLoadId">The fem load id.</param>
        /// <param name="loadNodes">The load nodes.</param>
        /// <param name="loadElements">The load elements.</param>
        public void GetFemLoadEntities(Fem_Load.IFemLoad femLoadId, ref List<int> loadNodes, ref List<int> loadElements)
        {
            EntityReader.GetFemLoadEntities(femLoadId.Id, ref loadNodes, ref loadElements);
        }
        /// <summary>
        /// Puts the load set combination.
        /// </summary>
        /// <param name="loadSetTitle">The load set title.</param>
        /// <param name="itemIDs">The item i ds.</param>
        /// <param name="factors">The factors.</param>
        /// <param name="loadSetId">Output:The load set id.</param>
        /// <returns>True if succeed to put load set combinations. otherwise false</returns>
        public bool PutLoadSetCombination(string loadSetTitle, int[] itemIDs, double[] factors, ref int loadSetId)
        {
            return EntityWriter.PutLoadSetCombination(loadSetTitle, itemIDs, factors, ref loadSetId, _viewManager);
        }

        /// <summary>
        /// Puts the load set rereference combination.
        /// </summary>
        /// <param name="loadSetTitle">The load set title.</param>
        /// <param name="itemIDs">The item i ds.</param>
        /// <param name="factors">The factors.</param>
        /// <param name="loadSetId">The load set id.</param>
        /// <returns></returns>
        public bool PutLoadSetReferenceCombination(string loadSetTitle, int[] itemIDs, double[] factors, ref int loadSetId)
        {
            return EntityWriter.PutLoadSetReferenceCombination(loadSetTitle, itemIDs, factors,ref loadSetId, _viewManager);
        }
        /// <summary>
        /// Sets the no contour.
        /// </summary>
        /// <param name="elementColor">Color of the element.</param>
        public void SetNoContour(int elementColor)
        {
            ViewManager.SetNoContour(elementColor);
        }

        /// <summary>
        /// Creates the surface.
        /// </summary>
        /// <param name="points">The points The size of array of point has to be divided by 3 and newer then 3.</param>
        /// <param name="propertyId">The property id.</param>
        /// <returns> surface id</returns>
        public int CreateSurface(List<double[]> points,int propertyId)
        {
            return EntityWriter.CreateSurface(points, propertyId);
        }
        /// <summary>
        /// Creates the curves by points.
        /// </summary>
        /// <param name="points">The points.</param>
        /// <param name="center">The center.</param>
        /// <returns></returns>
        public int CreateCurvesByPoints(List<double[]> points, double[] center)
        {
            return EntityWriter.CreateCurvesByPoints(points, center);
        }

        /// <summary>
        /// Sets the work plane xy.
        /// </summary>
        public void SetWorkPlaneXy()
        {
            ViewManager.SetWorkPlaneXy();
        }

        /// <summary>
        /// Gets all ids by type.
        /// </summary>
        /// <param name="femEntityType">Type of the fem entity.</param>
        /// <returns></returns>
        public List<int> GetAllIdsByType(FemEntityType femEntityType)
        {
            return EntityReader.GetAllIdsByType(femEntityType);
        }

        /// <summary>
        /// Creates the new shape for property.
        /// </summary>
        /// <param name="propertyId">The property id.</param>
        /// <param name="createdSurfacesIds">The created surfaces ids.</param>
        /// <param name="description">The description.</param>
        /// <param name="positiveOrientation">if set to <c>true</c> [positive orientation].</param>
        public void CreateNewShapeForProperty(int propertyId, List<int> createdSurfacesIds, string description, bool positiveOrientation)
        {
            EntityWriter.CreateNewShapeForProperty(propertyId, createdSurfacesIds,description, positiveOrientation);
        }

        /// <summary>
        /// Puts the texts on screen.
        /// </summary>
        /// <param name="texts">The texts.</param>
        /// <param name="coordinates">The coordinates.</param>
        /// <param name="backColors">The back colors.</param>
        public void PutTextsOnScreen(string[] texts, double[] coordinates, FemColor[] backColors = null)
        {
            EntityWriter.PutMultipleScreenTexts(texts, coordinates, backColors, 11, HorizontalJustification.Center);
        }
        /// <summary>
        /// Puts the texts on screen with font size set.
        /// </summary>
        /// <param name="texts">The texts.</param>
        /// <param name="coords">The coords.</param>
        /// <param name="colors">The colors.</param>
        /// <param name="font">The font.</param>
        /// <param name="horizontalJustification">The horizontal justification.</param>
        public void PutTextsOnScreenWithFontSizeSet(string[] texts, double[] coords, FemColor[] colors, FemFontSize font, HorizontalJustification horizontalJustification = HorizontalJustification.Center)
        {
            EntityWriter.PutMultipleScreenTexts(texts, coords, colors, (int)font, horizontalJustification);
        }

        /// <summary>
        /// Insert units to the post processing (bottom right corner).
        /// </summary>
        /// <param name="unit">unit, such as "lbf" or "Kg"</param>
        public void InsertUnits(string unit)
        {
            // Null or empty units add no text; otherwise the unit is placed at screen position 95,
            // 95.
            if(!string.IsNullOrEmpty(unit))
                PutTextsOnScreen(new[] { unit }, new[] { 95d, 95, 0 }, null);
        }

        /// <summary>
        /// Plots the elemental contour joint plotter.
        /// </summary>
        /// <param name="contourData">The contour data.</param>
        /// <param name="title">The title.</param>
        /// <param name="elementsIds">The elements ids.</param>
        /// <param name="values">The values, assume to be only one value per element</param>
        /// <param name="displayElementsIds">The display elements ids.</param>
        /// <param name="legendColor">Color of the legend.</param>
        /// <param name="mesh">The mesh.</param>
        /// <returns>True if succeed.</returns>
        public ResultWithErrorMsg<bool> PlotElementalContourJointPlotter(ContourPlotData contourData, string title, int[] elementsIds, double[][] values, int[] displayElementsIds, FemColor[] legendColor, IMesh mesh)
        {
            ApplyView(legendColor.Length, LegendModeNew.UserDefined);
            DisplayLegend(false);

            var outputSetId1 = FemapManager.GetWorkingOutputSetId();
            PlotElementalContour(ref outputSetId1, contourData, title, "Plot", elementsIds.ToArray(), values);

            const int vectorId = 1;
            const bool doubleSided = true;

            DisplayPlot(vectorId, outputSetId1, 0, 1, null, displayElementsIds, doubleSided, 0, contourData.BeamEndA, false);

            SetLegendColor(legendColor);

            SetLegendLimits(legendColor.Length, 0, legendColor.Length);

            return ResultWithErrorMsg.Create(true);
        }

        /// <summary>
        /// Plots the label plotter.
        /// </summary>
        /// <param name="values">The values.</param>
        /// <param name="selectionItems">The selection items.</param>
        /// <param name="numberOfLevels">The number of levels.</param>
        /// <param name="bringToFront">if set to <c>true</c> [bring to front].</param>
        /// <param name="displayedElements">The displayed elements.</param>
        /// <param name="colors">The colors.</param>
        /// <returns>list of elements without plot</returns>
        public ResultWithErrorMsg<bool> PlotLabelPlotter(double[] values, int[] selectionItems, int numberOfLevels, bool bringToFront, int[] displayedElements, FemColor[] colors)
        {
            ApplyView(numberOfLevels, LegendModeNew.UserDefined);

            // The label values are shifted down by one so that they line up with the legend range
            // set below.
            values = values.Select(v => v - 1).ToArray();

            PlotElementCriteria("Plot", "Plot", selectionItems, values, displayedElements, bringToFront);

            var min = 0;
            var max = numberOfLevels;

            // One fewer level than numberOfLevels is passed here while min and max still span 0 to
            // numberOfLevels.
            SetLegendLimits(numberOfLevels - 1, min, max);
            SetLegendColor(colors);

            DisplayLegend(false);

            return ResultWithErrorMsg.Create(true);
        }
        /// <summary>
        /// Puts the multiple textby color.
        /// </summary>
        /// <param name="textValues">The text values.</param>
        /// <param name="coordinates">The coordinates.</param>
        /// <param name="backgroundColor">Color of the background.</param>
        /// <returns></returns>
        public bool PutMultipleTextByColor(string[] textValues, double[] coordinates, FemColor backgroundColor)
        {
            return PutMultipleTextByColor(textValues, coordinates, 0, backgroundColor);
        }
        /// <summary>
        /// Gets the ids of the specified element types.
        /// </summary>
        /// <param name="types">The types.</param>
        /// <returns></returns>
        public int[] GetElementsByTypes(NastranElementType[] types)
        {
            return EntityReader.GetElementsByTypes(types);
        }

        /// <summary>
        /// Puts the constraint title.
        /// </summary>
        /// <param name="constraint">The constraint id.</param>
        /// <param name="newTitle">The new title.</param>
        /// <returns></returns>
        public string PutConstraintTitle(Constraint.IConstraint constraint, string newTitle)
        {
            return PutTitle(TitledEntityType.ConstraintSet,constraint.Id, newTitle) ? newTitle : "Untitled";
        }

        /// <summary>
        /// Puts the fem load title.
        /// </summary>
        /// <param name="femLoad">The fem load.</param>
        /// <param name="newTitle">The new title.</param>
        /// <returns></returns>
        public string PutFemLoadTitle(Fem_Load.IFemLoad femLoad, string newTitle)
        {
             return PutTitle(TitledEntityType.LoadSet,femLoad.Id,newTitle)?newTitle:"Untitled";
        }

        /// <summary>
        /// Deletes the prop.
        /// </summary>
        /// <param name="prop">The prop.</param>
        /// <returns></returns>
        public bool DeleteProperty(Property.IProperty prop)
        {
            return DeleteEntity(FemEntityType.Prop, prop.Id);
        }

        /// <summary>
        /// Deletes the constraint.
        /// </summary>
        /// <param name="constraint">The constraint.</param>
        /// <returns></returns>
        public bool DeleteConstraint(Constraint.IConstraint constraint)
        {
            return DeleteEntity(FemEntityType.ConstraintSet, constraint.Id);
        }
        /// <summary>
        /// Deletes the fem load.
        /// </summary>
        /// <param name="femLoad">The fem load.</param>
        /// <returns></returns>
        public bool DeleteFemLoad(Fem_Load.IFemLoad femLoad)
        {
            return DeleteEntity(FemEntityType.LoadSet, femLoad.Id);
        }
        /// <summary>
        /// Deletes the fem load.
        /// </summary>
        /// <param name="femLoadId">The fem load id.</param>
        public void DeleteFemLoad(int femLoadId)
        {
            DeleteEntity(FemEntityType.LoadSet, femLoadId);
        }
        /// <summary>
        /// Deletes the material.
        /// </summary>
        /// <param name="material">The material.</param>
        public void DeleteMaterial(Material.IMaterial material)
        {
            DeleteEntity(FemEntityType.Material, material.Id);
        }
        /// <summary>
        /// Deletes the multiple fem loads.
        /// </summary>
        /// <param name="selectedFemLoads">The selected fem loads.</param>
        public void DeleteMultipleFemLoads(List<Fem_Load.IFemLoad> selectedFemLoads)
        {
            var result = new bool[selectedFemLoads.Count];
            DeleteEntities(FemEntityType.LoadSet, selectedFemLoads.Select(f=>f.Id).ToArray(), ref result);
        }

        /// <summary>
        /// Deletes the output set.
        /// </summary>
        /// <param name="outputSetId">The output set id.</param>
        public void DeleteOutputSet(int outputSetId)
        {
            DeleteEntity(FemEntityType.OutputSet, outputSetId);
        }

        /// <summary>
        /// Deletes the entity from Femap by type and id.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <param name="id">The id.</param>
        /// <returns></returns>
        private bool DeleteEntity(FemEntityType type, int id)
        {
            // Deletion is skipped unless the model reports the entity as deletable, and the view
            // is refreshed only after a successful delete.
            if (!GetEntityDeletable(type, id))
                return false;

            if (!EntityWriter.DeleteEntity(type, id))
                return false;

            Refresh();

            return true;
        }
        /// <summary>
        /// Puts the nodal load set.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="title">The title.</param>
        /// <param name="nodeIDs">The node i ds.</param>
        /// <param name="forces">The forces.</param>
        /// <param name="forceType">Type of the force.</param>
        /// <returns></returns>
        public int PutNodalLoadSet(int id, string title, int[] nodeIDs, double[] forces, ForceType forceType)
        {
            return EntityWriter.PutNodalLoadSet(id, title, nodeIDs, forces, forceType);
        }
        /// <summary>
        /// Puts the nodal load set.
        /// </summary>
        /// <param name="id">The set id.</param>
        /// <param name="title">The title.</param>
        /// <param name="nodeIDs">The node i ds.</param>
        /// <param name="forces">The forces.</param>
        /// <param name="cSystems">The c systems.</param>
        /// <returns></returns>
        public int PutNodalLoadSet(int id, string title, int[] nodeIDs, List<List<double[]>> forces, List<int> cSystems)
        {
            return EntityWriter.PutNodalLoadSet(id, title, nodeIDs, forces, cSystems);
        }

        /// <summary>
        /// Puts the displacement load.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="title">The title.</param>
        /// <param name="nodeIDs">The node i ds.</param>
        /// <param name="forces">The forces.</param>
        /// <param name="cSystems">The c systems.</param>
        /// <returns></returns>
        public int PutDisplacementLoad(int id, string title, int[] nodeIDs, List<List<double[]>> forces, List<int> cSystems)
        {
            return EntityWriter.PutDisplacementLoad(id, title, nodeIDs, forces, cSystems);
        }

        /// <summary>
        /// Puts the pressure load set.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="title">The title.</param>
        /// <param name="elementIDs">The element i ds.</param>
        /// <param name="pressures">The pressures.</param>
        /// <param name="faces">The faces.</param>
        /// <param name="direction">The direction.</param>
        public void PutPressureLoadSet(int id, string title, int[] elementIDs, double[] pressures, int[] faces, double[] direction)
        {
                EntityWriter.PutPressureLoadSet(id, title, elementIDs, pressures, faces, direction);
        }
        /// <summary>
        /// Deletes the text.
        /// </summary>
        /// <returns></returns>
        public bool DeleteText()
        {
            return EntityWriter.DeleteText();
        }
        /// <summary>
        /// Puts the multiple text.
        /// </summary>
        /// <param name="textValues">The text values.</param>
        /// <param name="coordinates">The coordinates.</param>
        /// <param name="rememberLabels">Id to use as label. When true we will remember the label and use it next time we call this function</param>
        /// <param name="fontSize">Id to font size (small, normal, large... check femap Btu_TextProp <see cref="zTextPropConstants"/> for values)</param>
        /// <returns></returns>
        public bool PutMultipleText(string[] textValues, double[] coordinates, bool rememberLabels,int fontSize = 1)
        {
            return EntityWriter.PutMultipleText(textValues, coordinates, rememberLabels, femap.zColor.FCL_BLACK,
                femap.zColor.FCL_YELLOW, fontSize);
        }
        /// <summary>
        /// Puts the multiple text by color.
        /// </summary>
        /// <param name="textValues">The text values.</param>
        /// <param name="coordinates">The coordinates.</param>
        /// <param name="color">The color.</param>
        /// <param name="backgroundColor">Color of the background.</param>
        private bool PutMultipleTextByColor(string[] textValues, double[] coordinates, int color, FemColor backgroundColor)
        {
            return EntityWriter.PutMultipleTextByColor(textValues, coordinates, color,(int)backgroundColor);
        }

        /// <summary>
        /// Puts the texts.
        /// </summary>
        /// <param name="textValues">The text values.</param>
        /// <param name="coordinates">The coordinates.</param>
        /// <param name="bgColors">The bg colors.</param>
        /// <param name="textColors">The text colors.</param>
        /// <param name="borderColors">The border colors.</param>
        /// <param name="fontId">The font id.</param>
        /// <param name="showBorder">Shoe borders around the text.</param>
        public bool PutTexts(string[] textValues, double[][] coordinates, int[] bgColors, int[] textColors, int[] borderColors, int fontId, bool showBorder = true)
        {
            return EntityWriter.PutTexts(textValues, coordinates, bgColors, textColors, borderColors, fontId, showBorder);
        }

        /// <summary>
        /// Puts the title.
        /// </summary>
        /// <param name="titledType">The type.</param>
        /// <param name="id">The id.</param>
        /// <param name="title">The title.</param>
        /// <returns></returns>
        private bool PutTitle(TitledEntityType titledType, int id, string title)
        {
            return EntityWriter.PutTitle(titledType, id, title);
        }
        /// <summary>
        /// Updates the element property.
        /// </summary>
        /// <param name="elemId">The elem id.</param>
        /// <param name="propId">The prop id.</param>
        public void UpdateElementProp(int[] elemId, int propId)
        {
            EntityWriter.UpdateElementProp(elemId, propId);
        }

        /// <summary>
        /// Sets the legend limits.
        /// </summary>
        /// <param name="numberOfLevels">The number of levels.</param>
        /// <param name="min">The minimum.</param>
        /// <param name="max">The maximum.</param>
        public void SetLegendLimits(int numberOfLevels, double min, double max)
        {
            // The legend call takes 12 slots where slot 0 holds the top value and slot 11 the
            // bottom, with level indices 1 and numberOfLevels + 1 at those ends; with 5 levels,
            // max sits at level 1 and min at level 6.
            var values = new double[12];
            values[0] = max;
            values[11] = min;

            var indexLevel = new int[12];
            indexLevel[0] = 1;
            indexLevel[11] = numberOfLevels + 1;

            var mode = 3;

            const int precision = 0;
            const bool showRed= false;

            Plotter.SetLegendLimits(mode, indexLevel, values, numberOfLevels, precision, showRed, _viewManager);
        }

        /// <summary>
        /// Queries whether we have any kind of output set (nastran/abaqus/ansys etc.)
        /// </summary>
        /// <param name="outputId">over output set</param>
        /// <param name="vectorId">output vector ID</param>
        /// <param name="entities">entity ids</param>
        /// <param name="filter">filter data</param>
        /// <returns></returns>
        public bool IsEmptyPlot(int outputId, int vectorId, int[] entities, LimitFilter filter)
        {
            return ResultProcessor.IsEmptyPlot(outputId, vectorId, entities, filter.Type, filter.Minimum, filter.Maximum, filter.Absolute);
        }
        /// <summary>
        /// Displays the plot.
        /// </summary>
        /// <param name="plotType">Type of the plot.</param>
        /// <param name="outputSetId">The output set id.</param>
        /// <param name="outputVectorId">The output vector id.</param>
        /// <param name="deformVectorId">The defrom vector id</param>
        /// <param name="nodeIDs">The node i ds.</param>
        /// <param name="elementIDs">The element i ds.</param>
        /// <param name="doubleSided">if set to <c>true</c> then double sided.</param>
        /// <param name="additionalVectorId">The output vector 02.</param>
        /// <param name="beamVectorId">Beam's output vector id.</param>
        /// <param name="bringToFront">if set to <c>true</c> then bring to front.</param>
        public void DisplayPlot(int plotType, int outputSetId, int outputVectorId, int deformVectorId, int[] nodeIDs, int[] elementIDs, bool doubleSided, int additionalVectorId, int beamVectorId, bool bringToFront)
        {
            Plotter.DisplayPlot(plotType, outputSetId, outputVectorId, deformVectorId, nodeIDs, elementIDs, EntityWriter,doubleSided, additionalVectorId, beamVectorId, bringToFront);
        }

        /// <summary>
        /// Displays the plot for Nodal/Element Criteria plot
        /// using the current working output set
        /// Calls "DisplayPlot" after obtaining the current working output set Id.
        /// </summary>
        /// <param name="plotType">Type of the plot.</param>
        /// <param name="outputVectorId">The output vector id.</param>
        /// <param name="deformVectorId">The defrom vector id</param>
        /// <param name="nodeIDs">The node i ds.</param>
        /// <param name="elementIDs">The element i ds.</param>
        /// <param name="doubleSided">if set to <c>true</c> then double sided.</param>
        /// <param name="additionalVectorId">The output vector 02.</param>
        /// <param name="beamVectorId">Beam's output vector id.</param>
        /// <param name="bringToFront">if set to <c>true</c> then bring to front.</param>
        public void DisplayPlotWorkingOutputSet(int plotType, int outputVectorId, int deformVectorId, int[] nodeIDs, int[] elementIDs, bool doubleSided, int additionalVectorId, int beamVectorId, bool bringToFront)
        {
            var outputSetId = FemapManager.GetWorkingOutputSetId();
            Plotter.DisplayPlot(plotType, outputSetId, outputVectorId, deformVectorId, nodeIDs, elementIDs, EntityWriter, doubleSided, additionalVectorId, beamVectorId, bringToFront);
        }

        /// <summary>
        /// adds the output set if it doesnt exists
        /// </summary>
        /// <param name="outputSetId">output set id</param>
        /// <param name="outputVectorId">output vector Id</param>
        public bool IsVectorExist(int outputSetId, int outputVectorId)
        {
            // On a cache miss the output set info is loaded once and cached; a null info means the
            // set is absent.
            if (!OutputManager.ContainsOutputVector(outputSetId, outputVectorId))
            {
                var info = ResultProcessor.GetOutputSetInfo(outputSetId);
                if (info == null)
                    return false;
                OutputManager.AddOutputInfo(outputSetId, info);
            }

            return OutputManager.ContainsOutputVector(outputSetId, outputVectorId);
        }

        /// <summary>
        /// Captures the graphic window.
        /// </summary>
        /// <returns></returns>
        public Bitmap CaptureGraphicWindow(bool whiteBackground = true, bool isGoverninpeakFinderPlot = false)
        {
            var bmp = Plotter.CaptureGraphicWindow(whiteBackground);
            return Utils.AddNonCommercialMessage(bmp, isGoverninpeakFinderPlot);
        }
        /// <summary>
        /// Plots the nodal result.
        /// </summary>
        /// <param name="title">The title.</param>
        /// <param name="outputSetTitle">The output set title.</param>
        /// <param name="outputVectorId">The output vector id.</param>
        /// <param name="deformVectorId">The defrom vector id</param>
        /// <param name="forceDirection">The force direction.</param>
        /// <param name="nodeIDs">The node i ds.</param>
        /// <param name="elemIDs">The elem i ds.</param>
        /// <param name="values">The values.</param>
        /// <param name="valueX">The value x.</param>
        /// <param name="valueY">The value y.</param>
        /// <param name="valueZ">The value z.</param>
        /// <param name="plotType">Type of the plot.</param>
        /// <param name="bringToFront">if set to <c>true</c> [bring to front].</param>
        /// <returns></returns>
        public bool PlotNodalResultWorkOutput(string title, string outputSetTitle, int outputVectorId, int deformVectorId, ForceDirection forceDirection, int[] nodeIDs, int[] elemIDs, double[] values, double[] valueX, double[] valueY, double[] valueZ, PlotType plotType, bool bringToFront)
        {
            var wrkOutputId = FemapManager.GetWorkingOutputSetId();
            return Plotter.PlotNodalResult(title, outputSetTitle, ref wrkOutputId, outputVectorId,deformVectorId, forceDirection,
                nodeIDs, elemIDs, values, valueX, valueY, valueZ, plotType, _viewManager, _entityWriter, bringToFront);
        }
        /// <summary>
        /// Plots the element criteria.
        /// Calls "PlotElementCriteria" after obtaining the current working output set Id.
        /// </summary>
        /// <param name="outputVectorId">The output vector id.</param>
        /// <param name="deformationId">The deformation id.</param>
        /// <param name="outputSetTitle">The output set title.</param>
        /// <param name="vectorTitle">The vector title.</param>
        /// <param name="ids">The ids.</param>
        /// <param name="values">The values.</param>
        /// <param name="displayElemIDs">The display elem i ds.</param>
        /// <param name="bringToFront">if set to <c>true</c> [bring to front].</param>
        /// <param name="isBeamDiagramType">if set to true the result will be a beam diagram type and not a contour.</param>
        /// <returns></returns>
        public bool PlotElementCriteriaWorkOutput(int outputVectorId, int deformationId, string outputSetTitle, string vectorTitle, int[] ids, double[] values, int[] displayElemIDs, bool bringToFront, bool isBeamDiagramType)
        {
            var outPutSetId = FemapManager.GetWorkingOutputSetId();
            return Plotter.PlotElementalCriteria(outputSetTitle, ref outPutSetId, outputVectorId, deformationId , vectorTitle, ids, values, displayElemIDs, bringToFront, isBeamDiagramType);
        }
        /// <summary>
        /// Plots the element criteria.
        /// </summary>
        /// <param name="outputSetTitle">The output set title.</param>
        /// <param name="vectorTitle">The vector title.</param>
        /// <param name="ids">The ids.</param>
        /// <param name="values">The values.</param>
        /// <param name="displayElemIDs">The display elem i ds.</param>
        /// <param name="bringToFront">if set to <c>true</c> [bring to front].</param>
        /// <returns></returns>
        public ResultWithErrorMsg<bool> PlotElementCriteria(string outputSetTitle, string vectorTitle, int[] ids, double[] values, int[] displayElemIDs, bool bringToFront)
        {
            var outPutSetId = FemapManager.GetWorkingOutputSetId();
            return ResultWithErrorMsg.Create(Plotter.PlotElementalCriteria(outputSetTitle, ref outPutSetId, 1, 0,vectorTitle, ids, values, displayElemIDs, bringToFront, false));
        }
        /// <summary>
        /// Adds the entities to group.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <param name="entityIDs">The entity i ds.</param>
        /// <param name="clearGroup">if set to <c>true</c> [clear group].</param>
        public void AddEntitiesToGroup(MeshType type, int[] entityIDs, bool clearGroup = false)
        {
            var entityType = FemTools.ConvertEnToEntityEnum(type);
            EntityWriter.AddEntitiesToGroup(entityType, entityIDs, clearGroup);
        }

        /// <summary>
        /// Plots the element groups.
        /// </summary>
        /// <param name="outputVectorId">The output vector id.</param>
        /// <param name="outputSetTitle">The output set title.</param>
        /// <param name="vectorTitle">The vector title.</param>
        /// <param name="ids">The ids.</param>
        /// <param name="values">The values.</param>
        /// <param name="bringToFront">if set to <c>true</c> [bring to front].</param>
        /// <returns></returns>
        public bool PlotElementGroups(int outputVectorId,string outputSetTitle, string vectorTitle, int[] ids, double[] values, bool bringToFront)
        {
            var wrkOutputId = FemapManager.GetWorkingOutputSetId();
            ApplyView(12, LegendModeNew.UserDefined);
            return Plotter.PlotElementGroups(outputSetTitle, ref wrkOutputId, outputVectorId ,vectorTitle, ids, values, bringToFront);
        }
        /// <summary>
        /// Shows the beam bar release.
        /// </summary>
        /// <param name="show">if set to <c>true</c> [show].</param>
        public void ShowBeamBarRelease(bool show)
        {
            Plotter.PlotBeamBarRelease(_viewManager,false,show);
        }
        /// <summary>
        /// Plots the elemental contour using the working output set Id.
        /// Calls <see cref="PlotElementalContour"/> after obtaining the current working output set id.
        /// </summary>
        /// <param name="contourData">The contour data.</param>
        /// <param name="outputSetTitle">The output set title.</param>
        /// <param name="outputVectorTitle">The output vector title.</param>
        /// <param name="beamIds">The beam ids.</param>
        /// <param name="beamValues">The beam values.</param>
        /// <param name="planeIDs">The plane i ds.</param>
        /// <param name="planeValues">The plane values.</param>
        /// <param name="planePointIDs">The plane point i ds.</param>
        /// <param name="planePointValues">The plane point values.</param>
        /// <param name="solidIDs">The solid i ds.</param>
        /// <param name="solidValues">The solid values.</param>
        /// <param name="solidPointIDs">The solid point i ds.</param>
        /// <param name="solidPointValues">The solid point values.</param>
        /// <returns></returns>
        public bool PlotElementalContourWorkOutput(ContourPlotData contourData, string outputSetTitle, string outputVectorTitle, int[] beamIds, double[][] beamValues, int[] planeIDs, double[][] planeValues, int[][] planePointIDs, double[][] planePointValues, int[] solidIDs, double[] solidValues, int[][] solidPointIDs, double[][] solidPointValues)
        {
            var outputSetId = FemapManager.GetWorkingOutputSetId();
            return Plotter.PlotElementalContour(ref outputSetId, contourData, outputVectorTitle, beamIds, beamValues, planeIDs, planeValues, planePointIDs, planePointValues, solidIDs, solidValues, solidPointIDs, solidPointValues, _entityWriter);
        }
        /// <summary>
        /// Plots the elemental contour.
        /// </summary>
        /// <param name="outputSetId">The output set id.</param>
        /// <param name="contourData">The contour data.</param>
        /// <param name="outputSetTitle">The output set title.</param>
        /// <param name="outputVectorTitle">The output vector title.</param>
        /// <param name="beamIds">The beam ids.</param>
        /// <param name="beamValues">The beam values.</param>
        /// <returns></returns>
        public bool PlotElementalContour(ref int outputSetId, ContourPlotData contourData, string outputSetTitle, string outputVectorTitle, int[] beamIds, double[][] beamValues)
        {
            return Plotter.PlotElementalContour(ref outputSetId, contourData, outputVectorTitle, beamIds, beamValues,_entityWriter);
        }
        /// <summary>
        /// Sets the plot limits.
        /// </summary>
        /// <param name="filter"></param>
        public void SetPlotLimits(LimitFilter filter)
        {
            ViewManager.SetPlotLimits((byte)filter.Type, filter.Minimum, filter.Maximum, filter.Absolute);
        }
        /// <summary>
        /// Data Conversion: No Averaging, Average All, Average Group (fem file), Average Group By Attribute
        /// </summary>
        /// <param name="noAveraging"></param>
        /// <param name="conversion"></param>
        /// <param name="useElementCorner"></param>
        public void SetDataConversion(bool noAveraging, byte conversion, bool useElementCorner)
        {
            ViewManager.SetDataConversion(noAveraging, conversion, useElementCorner);
        }

        /// <summary>
        /// Activates the fem group.
        /// </summary>
        /// <param name="id">The id.</param>
        public void DisplayGroup(int id)
        {
            ViewManager.ActivateGroup(id);
        }
        /// <summary>
        /// Displays the legend.
        /// </summary>
        /// <param name="showLegend">if set to <c>true</c> [show legend].</param>
        /// <returns></returns>
        public bool DisplayLegend(bool showLegend)
        {
            return ViewManager.DisplayLegend(showLegend);
        }

        /// <summary>
        /// Displays the post title.
        /// </summary>
        /// <param name="showPostTitle">if set to <c>true</c> [show post title].</param>
        public void DisplayPostTitle(bool showPostTitle)
        {
            ViewManager.DisplayPostTitle(showPostTitle);
        }

        /// <summary>
        /// Displays the shading.
        /// </summary>
        /// <param name="show">if set to <c>true</c> [show shading].</param>
        public void DisplayShading(bool show)
        {
            ViewManager.DisplayShading(show);
        }
        /// <summary>
        /// Autoscales the group.
        /// </summary>
        /// <param name="elementIds">The element ids.</param>
        public void AutoscaleToGroup(int[] elementIds)
        {
            ViewManager.AutoScaleGroup(elementIds);
        }
        /// <summary>
        /// Shows the filled edges.
        /// </summary>
        /// <param name="show">if set to <c>true</c> [show].</param>
        public void ShowFilledEdges(bool show)
        {
            ViewManager.ShowFilledEdges(show);
        }
        /// <summary>
        /// Shows the thickness.
        /// </summary>
        /// <param name="show">if set to <c>true</c> [show].</param>
        public void ShowThickness(bool show)
        {
            ViewManager.ShowThickness(show);
        }
        /// <summary>
        /// Selects the node.
        /// </summary>
        /// <param name="title">The title.</param>
        /// <returns></returns>
        public int SelectNode(string title)
        {
            return Selector.SelectEntity(zDataType.FT_NODE, title);
        }
        /// <summary>
        /// Selects the element.
        /// </summary>
        /// <param name="title">The title.</param>
        /// <returns></returns>
        public int SelectElement(string title)
        {
            return Selector.SelectEntity(zDataType.FT_ELEM, title);
        }
        /// <summary>
        /// Selects the elements.
        /// </summary>
        /// <param name="title">The title.</param>
        /// <returns></returns>
        public int[] SelectElements(string title)
        {
            return Selector.SelectEntities(zDataType.FT_ELEM, title);
        }
        /// <summary>
        /// Selects the nodes.
        /// </summary>
        /// <param name="title">The title.</param>
        /// <returns></returns>
        public int[] SelectNodes(string title)
        {
            // Nodes are turned on before the pick so that they can be selected.
            _viewManager.ShowNodes(true);
            return Selector.SelectEntities(zDataType.FT_NODE, title);
        }
        /// <summary>
        /// Selects the mesh.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <param name="title">The title.</param>
        /// <returns></returns>
        public int[] SelectMesh(MeshType type, string title)
        {
            return type == MeshType.Node ? SelectNodes(title) : SelectElements(title);
        }

        /// <summary>
        /// Bring to top.
        /// </summary>
        /// <param name="toTop">if set to <c>true</c> [to top].</param>
        public bool BringToTop(bool toTop)
        {
            return ViewManager.BringToTop(toTop);
        }
        /// <summary>
        /// Refreshes this instance.
        /// </summary>
        private void Refresh() => ViewManager.Refresh();
        /// <summary>
        /// Sets the size of the window.
        /// </summary>
        /// <param name="width">The width.</param>
        /// <param name="height">The height.</param>
        public void SetWindowSize(int width, int height)
        {
            ViewManager.SetWindowSize(width, height);
        }
        /// <summary>
        /// Maximize femap window.
        /// </summary>
        public void MaximizeFemapWindow()
        {
            ViewManager.MaximizeFemapWindow();
        }
        /// <summary>
        /// Selects the sorted nodes.
        /// </summary>
        /// <param name="caption">The caption.</param>
        /// <param name="currentIds">The current ids.</param>
        /// <returns></returns>
        public int[] SelectSortedNodes(string caption, int[] currentIds = null)
        {
            return Selector.SelectSortEntities(caption, currentIds);
        }
        /// <summary>
        /// Selects the vector.
        /// </summary>
        /// <param name="caption">The caption.</param>
        /// <returns></returns>
        public double[] SelectVector(string caption)
        {
            return Selector.SelectVector(caption);
        }

        /// <summary>
        /// Gets the entity count.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <returns></returns>
        private int GetEntityCount(FemEntityType type)
        {
            return ModelInfo.GetEntityCount(type);
        }

        /// <summary>
        /// Gets the entity deletable.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <param name="id">The id.</param>
        /// <returns></returns>
        private bool GetEntityDeletable(FemEntityType type, int id)
        {
            return ModelInfo.GetEntityDeletable(type, id);
        }

        /// <summary>
        /// Gets the max entity identifier.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <returns></returns>
        public int MaxEntityId(FemEntityType type)
        {
            return ModelInfo.GetMaxEntityId(type);
        }

        /// <summary>
        /// Analyzes the specified analysis.
        /// </summary>
        /// <param name="analysis">The analysis.</param>
        /// <param name="title">The title.</param>
        /// <param name="caseTitles">The case titles.</param>
        /// <param name="femLoadIDs">The fem load i ds.</param>
        /// <param name="constraintIDs">The constraint i ds.</param>
        /// <param name="outputSets">The output sets.</param>
        /// <param name="outputSetValues">The output set values.</param>
        /// <param name="elements">The elements.</param>
        /// <param name="abortAnalysis">if set to <c>true</c> [abort analysis].</param>
        /// <param name="isInertiaRelief">If True will run Inertia Relief. Ralevant to Nastran only.</param>
        /// <param name="sourceAnalysisId">When not 0 will run Nastran DISP. Ralevant to Nastran only.</param>
        /// <returns></returns>
        public bool Analyze(IAnalysisFem analysis, string title, string[] caseTitles, Fem_Load.IFemLoad[] femLoadIDs,
            Constraint.IConstraint[] constraintIDs, ref int[][] outputSets, ref double[][] outputSetValues,
            int[] elements, ref bool abortAnalysis, bool isInertiaRelief, int sourceAnalysisId)
        {
            var sets = Analysis.Analyze(analysis, title, caseTitles,
                femLoadIDs.Select(l => l?.Id ?? 0).ToArray(), constraintIDs.Select(l => l?.Id ?? 0).ToArray(), ref outputSets, ref outputSetValues, elements,
                _modelInfo, _entityWriter, _entityReader, _femTools, ref abortAnalysis,
                isInertiaRelief, sourceAnalysisId);
            return sets;
        }

        public void DisplayMessage(string text, DALTEDOR.FEMInterface.MessageType messageType)
        {
            FemapManager.DisplayMessage(text, messageType);
        }


        /// <summary>
        /// Embeds the application.
        /// </summary>
        /// <param name="handle">The handle.</param>
        /// <param name="embed">if set to <c>true</c> then embed.</param>
        /// <param name="location">The location.</param>
        /// <param name="neighbourId">The neighbour id.</param>
        public bool EmbedApplication(int handle, bool embed, int location, int neighbourId)
        {
            Embed = embed;
            if (!Connected)
                Connect(embed);
            return FemapManager.EmbedApplication(handle, embed, location, neighbourId);
        }
        /// <summary>
        /// Registers the add in.
        /// </summary>
        /// <param name="register">if set to <c>true</c> [register].</param>
        /// <param name="windowId">The window id.</param>
        /// <param name="messageId">The message id.</param>
        public void RegisterAddIn(bool register, IntPtr windowId, IntPtr messageId)
        {
            FemTools.CreateCallBackEvent(register, (int)windowId, (int)messageId);
        }

        /// <summary>
        /// Embeds the femap into application.
        /// </summary>
        /// <param name="handle">The handle.</param>
        /// <param name="positionX">The position X.</param>
        /// <param name="positionY">The position Y.</param>
        /// <param name="width">The width.</param>
        /// <param name="height">The height.</param>
        /// <param name="location">The location.</param>
        /// <param name="neighbourIdHanlde">The neighbour id hanlde.</param>
        public void EmbedFemapIntoApplication(int handle, int positionX, int positionY, int width, int height, int location, int neighbourIdHanlde)
        {
            FemapManager.EmbedFemapIntoApplication(handle, positionX, positionY, width, height, location, neighbourIdHanlde);
        }
        /// <summary>
        /// Uns the embed femap from application.
        /// </summary>
        /// <param name="handle">The handle.</param>
        /// <param name="positionX">The position X.</param>
        /// <param name="positionY">The position Y.</param>
        /// <param name="width">The width.</param>
        /// <param name="height">The height.</param>
        public void UnEmbedFemapFromApplication(int handle, int positionX, int positionY, int width, int height)
        {
            FemapManager.UnEmbedFemapFromApplication(handle, positionX, positionY, width, height);
        }

        /// <summary>
        /// Activates the model.
        /// </summary>
        private void ActivateModel()
        {
            _femapManager?.ActivateModel();
        }

        /// <summary>
        /// Connects the specified embed.
        /// </summary>
        /// <param name="embed">if set to <c>true</c> then embed.</param>
        /// <returns></returns>
        public bool Connect(bool embed)
        {
            Embed = embed;
            FemapManager = new FemapManager();

            if (!FemapManager.Connect())
                return false;

            // The version decides which result processor is built; 2020 and later use the V20
            // processor. Every helper created below shares this processor and manager, so the
            // version has to be set first.
            Version = GetVersion();

            if (Version >= 2020)
            {
                ResultProcessor = new FemapResultProcessorV20();
            }
            else
            {
                ResultProcessor = new FemapResultProcessor();
            }

            // The entity reader is built twice here; the second instance replaces the first, and
            // each assignment subscribes handlers again.
            EntityReader = new FemapEntityReader(FemapManager.FemapApp);
            Selector = new FemapSelector(_femapManager.FemapApp, Embed);
            ModelInfo = new FemapModelInfo(_femapManager.FemapApp);
            FemTools = new FemapTools(_femapManager.FemapApp, Version);
            EntityReader = new FemapEntityReader(_femapManager.FemapApp);
            EntityWriter = new FemapEntityWriter(_femapManager, ResultProcessor);
            ViewManager = new FemapViewManager(_femapManager.FemapApp, _femapManager, ResultProcessor, embed, Version);
            Plotter = new FemapPlotter(_entityWriter, _viewManager, Version,embed, _femapManager, ResultProcessor);
            Analysis = new FemapAnalysis(_femapManager, ResultProcessor, Version);

            // The preference writes may throw, and any such failure is swallowed so that it never
            // fails the connection.
            try
            {
                FemapManager.FemapApp.Pref_FastOutputDelete = 1;

                FemapManager.FemapApp.Pref_AnalysisMonAutoLoad = true;
            }
            catch (Exception)
            {
            }

            return true;
        }

        /// <summary>
        /// Gets the activate model identifier.
        /// </summary>
        /// <returns></returns>
        public long GetActivateModelId()
        {
            if (FemapManager == null)
                return 0;
            
            return FemapManager.GetActivateModelId();
        }

        /// <summary>
        /// Opens the file.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <returns></returns>
        public bool OpenFile(string fileName)
        {
            return FemapManager.OpenFile(fileName);
        }

        public bool Save()
        {
            return FemapManager.Save();
        }

        public bool SaveAs(string fileName)
        {
            return FemapManager.SaveAs(fileName);
        }

        /// <summary>
        /// Gets the name of the output vector.
        /// </summary>
        /// <param name="outputSetId">The output set id.</param>
        /// <param name="outputVectorId">The output vector id.</param>
        /// <returns></returns>
        public string GetOutputVectorName(int outputSetId, int outputVectorId)
        {
            return ResultProcessor.GetOutputVectorName(outputSetId, outputVectorId);
        }

        /// <summary>
        /// Gets the name of the output vector.
        /// </summary>
        /// <param name="outputVectorId">The output vector id.</param>
        /// <returns></returns>
        public string GetOutputVectorName(int outputVectorId)
        {
            return ResultProcessor.GetOutputVectorName(outputVectorId);
        }

        /// <summary>
        /// Gets the palette color.
        /// </summary>
        /// <param name="initialColor">Color of the initial.</param>
        /// <returns>The color</returns>
        public int GetPalleteColor(int initialColor)
        {
            return FemTools.GetPalleteColor(initialColor);
        }
        /// <summary>
        /// Removes the all output sets.
        /// </summary>
        /// <returns></returns>
        public bool RemoveAllOutputSets()
        {
            return FemTools.RemoveAllOutputs();
        }

        /// <summary>
        /// Calculates the mass and cog.
        /// </summary>
        /// <param name="elementIDs">The element i ds.</param>
        /// <returns>MassCog</returns>
        public MassCog CalculateMassAndCog(int[] elementIDs)
        {
            return FemTools.CalculateMassAndCog(elementIDs);
        }
        /// <summary>
        /// Sets the color of the legend.
        /// </summary>
        /// <param name="colors">The colors.</param>
        public  void SetLegendColor(FemColor[] colors)
        {
            ViewManager.SetLegendColor(colors);
        }
        /// <summary>
        /// Creates the toolbar.
        /// </summary>
        /// <param name="toolbarName">Name of the toolbar.</param>
        /// <param name="overrideExisting">if set to <c>true</c> [override existing].</param>
        public  void CreateToolbar(string toolbarName, bool overrideExisting = true)
        {
            FemTools.CreateToolbar(toolbarName, overrideExisting);
        }
        /// <summary>
        /// Removes the previous toolbars.
        /// </summary>
        public  void RemovePreviousToolbars()
        {
            FemTools.RemovePreviousToolbars();
        }
        /// <summary>
        /// Adds the command to toolbar.
        /// </summary>
        /// <param name="toolbarName">Name of the toolbar.</param>
        /// <param name="commandName">Name of the command.</param>
        /// <param name="commandDescription">The command description.</param>
        /// <param name="argument">The command argument.</param>
        /// <param name="bitmapPath">The bitmap path.</param>
        public  void AddCommandToToolbar(string toolbarName, string commandName, string commandDescription, string argument, string bitmapPath)
        {
            FemTools.AddCommandToToolbar(toolbarName, commandName, commandDescription, argument, bitmapPath);
        }
        /// <summary>
        /// Adds the custom command to toolbar.
        /// </summary>
        /// <param name="toolbarName">Name of the toolbar.</param>
        /// <param name="commandName">Name of the command.</param>
        /// <param name="commandDescription">The command description.</param>
        /// <param name="toolFileName">Name of the tool file.</param>
        /// <param name="argument">The argument.</param>
        /// <param name="bitmapPath">The bitmap path.</param>
        public void AddCustomCommandToToolbar(string toolbarName, string commandName, string commandDescription, string toolFileName, string argument, string bitmapPath)
        {
            FemTools.AddCustomCommandToToolbar(toolbarName, commandName, commandDescription, toolFileName, argument, bitmapPath);
        }
        /// <summary>
        /// Snaps the shot.
        /// </summary>
        public void SnapShot()
        {
             FemTools.SnapShot();
        }

        /// <summary>
        /// Determines whether [is coinsident nodes exist].
        /// </summary>
        /// <returns></returns>
        public bool IsCoinsidentNodesExist()
        {
            return FemTools.IsCoinsidentNodesExist();
        }

        /// <summary>
        /// Gets the coinsident nodes.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="tolerance">The tolerance.</param>
        /// <returns></returns>
        public int[] GetCoinsidentNodes(int[] id, double tolerance)
        {
            return FemTools.GetCoinsidentNodes(id, tolerance);
        }
        /// <summary>
        /// Gets the list of modes.
        /// </summary>
        /// <returns></returns>
        public string[] GetListOfModes()
        {
            var version = GetVersion();

            // Version thresholds pick the legend mode list; 1110 and below use the first list, up
            // to 1140 the second, up to 1201 the third, and anything newer the last.
            if (version <= 1110)
                return _modesNamesv11;
            if (version <= 1140)
                return _modesNamesv114;
            if (version <= 1201)
                return _modesNamesv12;

            return _modesNamesv2019;
        }

        /// <summary>
        /// Gets the list of modes enum.
        /// </summary>
        /// <returns></returns>
        public LegendModeNew[] GetListOfModesEnum()
        {
            var version = GetVersion();

            if (version <= 1110)
                return _modesNamesv11Enum;
            if (version <= 1140)
                return _modesNamesv114Enum;
            if (version <= 1201)
                return _modesNamesv12Enum;

            return _modesNamesv2019Enum;
        }

        public event Action<string> Error;

        private void OnErrorMessage(string message)
        {
            Error?.Invoke(message);
        }

        public event Action<string> Message;

        public IEntityIdTitle GetGroup(IEntityIdTitle group)
        {
            return EntityReader.GetGroup(group);
        }

        public void StopAnalysis()
        {
            var processList = Process.GetProcesses();
            // Only processes named exactly as the solver or the VisQ programs are killed; one that
            // has exited meanwhile is passed over.
            var procForFind = processList.Where(proc => proc.ProcessName == "analysis" || proc.ProcessName == "VisQc" || proc.ProcessName == "DALTEDOR.VisQ").ToList();
            foreach (var proc in procForFind)
            {
                try
                {
                    proc.Kill();
                }
                catch (InvalidOperationException)
                {
                }
            }
        }

        public List<CategoryResultType> GetResultCategories()
        {
            return new List<CategoryResultType>() {
                    CategoryResultType.Stress,
                    CategoryResultType.Displacement,
                    CategoryResultType.LineElementForce,
                    CategoryResultType.Strain,
                    CategoryResultType.Temperature,
                    CategoryResultType.PrincipalStress,
                    CategoryResultType.VonNStresses,
                    CategoryResultType.Reactions,
                    CategoryResultType.MultiPointForce,
                    CategoryResultType.Applied,
                    CategoryResultType.StrainEnergy,
                    CategoryResultType.GPForce,
                    CategoryResultType.SummedGPForce
            };
        }

        public List<CategoryResultType> GetContourPlotCategories()
        {
            return new List<CategoryResultType>() {
                    CategoryResultType.Stress,
                    CategoryResultType.Displacement,
                    CategoryResultType.Strain,
                    CategoryResultType.PrincipalStress,
                    CategoryResultType.VonNStresses,
                    CategoryResultType.Reactions,
                    CategoryResultType.MultiPointForce,
                    CategoryResultType.Applied,
                    CategoryResultType.GPForce,
                    CategoryResultType.SummedGPForce,
            };
        }

        public List<CategoryResultType> GetSummationResultCategories()
        {
            return new List<CategoryResultType>() {
                CategoryResultType.Reactions,
                CategoryResultType.MultiPointForce,
                CategoryResultType.Applied,
                CategoryResultType.GPForce,
                CategoryResultType.SummedGPForce,
                CategoryResultType.LineElementForce
            };
        }

        public string GetResultCategoryName(CategoryResultType category)
        {
            return ResultCategoryManager.GetName(category);
        }

        public IView CreateEmptyView()
        {
            return new FemapView(1);
        }

        private void OnDefaultMessage(string message)
        {
            Message?.Invoke(message);
        }

        /// <summary>
        /// Gets the grid point forces.
        /// </summary>
        /// <param name="outputSetId">The output set id.</param>
        /// <param name="ids">The ids.</param>
        /// <param name="values">The values.</param>
        /// <returns></returns>
        public bool GetGridPointForces(int outputSetId, ref int[] ids, ref double[][,] values)
        {
            return ResultProcessor.GetGridPointForces(outputSetId, ref ids, ref values);
        }

        /// <summary>
        /// Selects the coordinates.
        /// </summary>
        /// <param name="caption">The caption.</param>
        /// <returns></returns>
        public double[] SelectCoordinates(string caption)
        {
            // When not embedded, the window is raised only for the duration of the coordinate pick
            // and then lowered again.
            if (!Embed)// femap is not a droplet then it is not attached to Femap  
                ViewManager.BringToTop(true);
            var result = Selector.SelectCoords(caption);
            if (!Embed)
                ViewManager.BringToTop(false);
            return result;
        }

        private bool Connected => _femapManager.Connected;

        public void EvaluateProperty(int propertyId, bool evaluateOnlyWarping, ref double warping, ref double yOffset, ref double zOffset)
        {
            EntityWriter.EvaluateProperty(propertyId, evaluateOnlyWarping, ref warping, ref yOffset, ref zOffset);
        }

        public List<double> CalculateBeamStresses(int outputSetId, List<int> elementIds)
        {
            return EntityReader.CalculateBeamStresses(outputSetId,elementIds);
        }

        public List<double> CalculateLoadSetBeamStresses(List<int> outputSetIds, List<double> factors, List<int> elementIds)
        {
            return EntityReader.CalculateLoadSetBeamStresses(outputSetIds, factors, elementIds);
        }
        public int[] GetAllVisibleElements()
        {
            return EntityReader.GetAllVisibleElements(Version, _viewManager);
        }
        public int[] GetAllVisibleNodes()
        {
            return EntityReader.GetAllVisibleNodes(Version, _viewManager);
        }

        public bool ShowWireFrameElements()
        {
            return ViewManager.ShowWireFrameElements();
        }

        public bool ShowElementsWithNoResult(bool show,int viewId = -1)
        {
            return ViewManager.ShowElementsWithNoResult(show,viewId);
        }

        public void DrawArrows(double[] xyz, double[] dxyz, double[] lengths,ArrowColor[] colors)
        {
            EntityWriter.DrawArrows(xyz, dxyz, lengths,colors);
        }


        public void DrawQuads(IList<double> corners1Coordinates, IList<double> corners2Coordinates, IList<double> corners3Coordinates, IList<double> corners4Coordinates)
        {
            EntityWriter.DrawQuads(corners1Coordinates, corners2Coordinates, corners3Coordinates, corners4Coordinates);
        }

        /// <summary>
        /// Draws the specified data.
        /// </summary>
        /// <param name="data">The data.</param>
        public void Draw(IEnumerable<DrawEntityInfo> data)
        {
            EntityWriter.Draw(data);
        }

        /// <summary>
        /// Draws one line per colour, from xyz[3i..3i+2] to dxyz[3i..3i+2].
        /// </summary>
        public void DrawLines(double[] xyz, double[] dxyz, FemColor[] colors)
        {
            var lines = new List<DrawEntityInfo>();
            for (var i = 0; i < colors.Length; i++)
            {
                var line = new DrawEntityInfo { Color = colors[i] };
                line.Points.Add(new[] { xyz[i * 3], xyz[i * 3 + 1], xyz[i * 3 + 2] });
                line.Points.Add(new[] { dxyz[i * 3], dxyz[i * 3 + 1], dxyz[i * 3 + 2] });
                lines.Add(line);
            }
            EntityWriter.Draw(lines);
        }
        /// <summary>
        /// Deletes the graphic objects.
        /// </summary>
        public void DeleteGraphicObjects()
        {
            EntityWriter.DeleteGraphicObjects();
            ViewManager.Refresh();
        }

        public bool MeshSurfacesByAttributes(int[] surfacesIds, double meshSize)
        {
            return EntityWriter.MeshSurfacesByAttributes(surfacesIds, meshSize);
        }


        /// <summary>
        /// Creates the surface from lines.
        /// </summary>
        /// <param name="startPoints">The start points.</param>
        /// <param name="endPoints">The end points.</param>
        /// <returns></returns>
        public bool CreateSurfaceFromLines(List<double> startPoints, List<double> endPoints)
        {
            return EntityWriter.CreateSurfaceFromLines(startPoints, endPoints);
        }

        /// <summary>
        /// Creates the surface from mench lines and cleans small surfaces.
        /// </summary>
        /// <param name="lines">The lines.</param>
        /// <param name="isBoundary">Defines the direction of the surface normal.
        /// True = the new section surface will be drawn with the normal from its left in the same direction as the line.
        /// false = the new section surface will be drawn with the normal from its right.</param>
        /// <returns>The new surface id or zero if failed.</returns>
        public int CreateSurfaceFromLines(IEnumerable<Node.ILine> lines, bool isBoundary = true)
        {
            return EntityWriter.CreateSurfaceFromLines(lines, isBoundary);
        }

        /// <summary>
        /// Creates the surface.
        /// </summary>
        /// <param name="points">The points.</param>
        public int CreateSurface(List<double[]> points)
        {
            return EntityWriter.CreateSurface(points);
        }

        /// <summary>
        /// Creates the non mainfold.
        /// </summary>
        /// <param name="surfaceIds">The surface ids.</param>
        /// <param name="tolerance">The tolerance.</param>
        /// <param name="intermediatCheck">if set to <c>true</c> [intermediat check].</param>
        /// <param name="title">The title.</param>
        /// <returns></returns>
        public int CreateNonMainfold(IEnumerable<int> surfaceIds, double tolerance = 0.00001, bool intermediatCheck = true, string title = null)
        {
            return EntityWriter.CreateNonMainfold(surfaceIds, tolerance, intermediatCheck, title);
        }

        /// <summary>
        /// Creates the surface and stitch.
        /// </summary>
        /// <param name="points">The points.</param>
        /// <returns></returns>
        public bool CreateSurfaceAndStitch(List<List<double[]>> points)
        {
            return EntityWriter.CreateSurfaceAndStitch(points);
        }
        /// <summary>
        /// Gets the materials.
        /// </summary>
        /// <returns></returns>
        public ICollectionIdTitle<Material.IMaterial> GetMaterials()
        {
            var materials = EntityReader.GetMaterialsList();
            return new CollectionIdTitle<Material.IMaterial>(materials);
        }
        /// <summary>
        /// Gets the properties.
        /// </summary>
        /// <param name="materials">The materials.</param>
        /// <returns></returns>
        public ICollectionIdTitle<Property.IProperty> GetProperties(ICollectionId<Material.IMaterial> materials)
        {
            var propertiesList = EntityReader.GetProperties(materials);
            return new CollectionIdTitle<Property.IProperty>(propertiesList);
        }
        /// <summary>
        /// Gets the nodes.
        /// </summary>
        /// <returns></returns>
        /// <exception cref="System.Exception"></exception>
        public ICollectionId<Node.INode> GetNodes()
        {
            if (!EntityReader.GetNodes(out int[] id, out double[] coords))
                throw new Exception(Resources.Femap_ReadNodesFailed);

            var nodesList = new List<Node.INode>();

            for (var i = 0; i < id.Length; i++)
            {
                nodesList.Add(new Entity.Node(id[i], coords[i * 3], coords[i * 3 + 1], coords[i * 3 + 2], i));
            }

            return new FixedCollectionId<Node.INode>(nodesList);
        }

        /// <summary>
        /// Gets the elements.
        /// </summary>
        /// <param name="properties">The properties.</param>
        /// <param name="nodes">The nodes.</param>
        public ICollectionId<Elements.IElement> GetElements(ICollectionIdTitle<Property.IProperty> properties,
            ICollectionId<Node.INode> nodes)
        {
            var cSystems = GetCoordinateSystems();
            var numOfEntities = 0;
            var id = 0;
            var propertiesDictionaries = properties.ToDictionary(p => p.Id);
            var elementsList = new FixedCollectionId<Elements.IElement>();
            var elementsArray = new List<Elements.IElement>();

            for (var n = ModelInterface.FemElementType.Beam; n <= ModelInterface.FemElementType.Other; n++)
            {
                // NOLIN4 is the last type read; when the elements already gathered match the
                // model's element count there is nothing left for it, so the read is skipped.
                if (n == FemElementType.Other && elementsArray.Count == ModelInfo.GetEntityCount(FemEntityType.Element))
                    continue;

                int[] elementIds = null;
                int[] propIDs = null;
                FemElementType[] types = null;
                int[] topologies = null;
                double[] pv2 = null;
                int[] orientationNodes = null;
                int[] nodesList = null;
                int[] offsetsInt = null;
                double[] offsets = null;
                int[] layers = null;
                int[] materialSys = null;
                int[] materialCSys = null;
                EntityReader.GetElementList(n, ref numOfEntities, ref elementIds, ref propIDs, ref types, ref topologies,
                    ref pv2, ref orientationNodes, ref nodesList, ref offsetsInt,
                    ref offsets, ref layers, ref materialSys, ref materialCSys);

                for (var i = 0; i < numOfEntities; i++)
                {
                    // Each element owns exactly 20 topology slots in nodesList, so element i's
                    // nodes start at i * 20; for i = 2 that is slots 40 to 59.
                    var topology = new int[20];
                    for (var t = 0; t <= 19; t++)
                    {
                        topology[t] = nodesList[i * 20 + t];
                    }

                    // The 20 topology ids are resolved through the node collection, so the node
                    // count of the result decides whether a VELEM falls back to a line or a plane
                    // plot property.
                    var elementNodesAll = nodes.GetEntities(topology);
                    var elementNodes = elementNodesAll.ToArray();
                    var tempProperty = GetPropertyForElement(propertiesDictionaries, propIDs, i, n, elementNodes.Length == 2);

                    // Offsets come in fixed strides of 12 ints and 6 doubles per element; element
                    // 3 reads ints 36 to 47 and doubles 18 to 23.
                    var offsetsArray = new int[12];
                    Array.Copy(offsetsInt, i*12, offsetsArray, 0, 12);

                    var offsetsDouble = new double[6];
                    Array.Copy(offsets, i * 6, offsetsDouble, 0, 6);

                    Elements.IElement element;
                    switch (n)
                    {
                        case FemElementType.Beam:
                        case FemElementType.Bar:
                        case FemElementType.CurvedBeam:
                            element = new FemShapeElement(
                                elementIds[i],
                                id,
                                (ElementTopology)(byte)topologies[i],
                                tempProperty,
                                pv2[i * 3],
                                pv2[i * 3 + 1],
                                pv2[i * 3 + 2],
                                nodes.GetById(orientationNodes[i]),
                                elementNodes, offsetsArray, offsetsDouble);
                            break;

                        case FemElementType.Rod:
                        case FemElementType.Tube:
                        case FemElementType.SpringDumper:
                            element = new FemLineElement(
                                elementIds[i],
                                id,
                                (ElementTopology)(byte)topologies[i],
                                tempProperty,
                                elementNodes);
                            break;

                        case FemElementType.Membrane:
                        case FemElementType.PlaneStrain:
                        case FemElementType.Plate:
                        case FemElementType.Laminate:
                        case FemElementType.Bending:
                        case FemElementType.Solid:
                        {
                            FemFaceElement faceElement = new FemFaceElementFemap(
                                elementIds[i],
                                id,
                                (ElementTopology)(byte)topologies[i],
                                tempProperty,
                                elementNodes);

                            // Plate-like elements reuse the first pv2 slot as the material angle
                            // and take the X axis of their material coordinate system, which stays
                            // null when no system with that id is found.
                            MaterialOrientationData materialOrientationData = new MaterialOrientationData()
                            {
                                Angle = pv2[i * 3],
                                CoordinateSystemId = materialCSys[i],
                                CoordinateSystemXVector = cSystems.FirstOrDefault(c => c.Id == materialCSys[i])?.GetCoordinateSystemVectors()[0]?.Xyz,
                                Type = (MaterialOrientationType)materialSys[i],
                            };
                            faceElement.MaterialOrientation = materialOrientationData;
                            faceElement.PlateOffset = offsetsDouble[0];

                            element = faceElement;
                            break;
                        }
                        default:
                        {
                            element =
                                new FemElement(
                                    elementIds[i],
                                    id,
                                    (ElementTopology)(byte)topologies[i],
                                    tempProperty,
                                    elementNodes);
                            break;
                        }
                    }

                    element.Layer = layers[i];
                    elementsArray.Add(element);

                    id++;
                }
            }

            if (elementsArray.Count > 0)
                elementsList.AddRange(elementsArray);

            return elementsList;
        }

        /// <summary>
        /// A property id found in the dictionary always wins; otherwise only MASS, RIGID and VELEM
        /// get a shared placeholder property, and any other type gets null.
        /// </summary>
        private Property.IProperty GetPropertyForElement(IReadOnlyDictionary<int, Property.IProperty> propertiesDictionaries, int[] propIDs, int i, FemElementType n, bool isLinePlot)
        {
            if (propertiesDictionaries.TryGetValue(propIDs[i], out var tempProperty))
            {
                return tempProperty;
            }
            if (n == FemElementType.Mass)
                tempProperty = GetFakeMassProperty();
            if (n == FemElementType.Rigid)
                tempProperty = GetFakeRigidProp();
            if (n == FemElementType.Plot)
                tempProperty = GetFakePlotProperty(isLinePlot);
            return tempProperty;
        }

        /// <summary>
        /// The placeholder properties are built once with id 0 and then shared by every element
        /// that needs them.
        /// </summary>
        FemMass _fakeMassProperty;
        private FemMass GetFakeMassProperty()
        {
            if (_fakeMassProperty != null)
            {
                return _fakeMassProperty;
            }
            _fakeMassProperty = new FemMass(0, "", "");
            return _fakeMassProperty;
        }
        FemRigid _fakeRigidProp;
        private FemRigid GetFakeRigidProp()
        {
            if (_fakeRigidProp != null)
                return _fakeRigidProp;
            _fakeRigidProp = new FemRigid(0, "", "");
            return _fakeRigidProp;
        }

        FemLinePlotOnly _fakeLinePlotProperty;
        FemPlanePlotOnly _fakePlanePlotProperty;
        private FemProperty GetFakePlotProperty(bool isLinePlot)
        {
            FemProperty tempProperty;
            if (!isLinePlot)
                tempProperty = GetLineFakePlanePlotProperty();
            else
                tempProperty = GetLineFakeLinePlotProperty();

            return tempProperty;
        }
        private FemLinePlotOnly GetLineFakeLinePlotProperty()
        {
            if (_fakeLinePlotProperty != null)
            {
                return _fakeLinePlotProperty;
            }
            _fakeLinePlotProperty = new FemLinePlotOnly(0, "", "");
            return _fakeLinePlotProperty;
        }
        private FemPlanePlotOnly GetLineFakePlanePlotProperty()
        {
            if (_fakePlanePlotProperty != null)
            {
                return _fakePlanePlotProperty;
            }
            _fakePlanePlotProperty = new FemPlanePlotOnly(0, "", "");
            return _fakePlanePlotProperty;
        }



        /// <summary>
        /// Gets the loads.
        /// </summary>
        /// <exception cref="System.Exception">actually we need to create new Exception</exception>
        public ICollectionIdTitle<Fem_Load.IFemLoad> GetLoads()
        {
            if (!EntityReader.GetLoads(out int[] id, out string[] title))
                throw new Exception(string.Format(Resources.ObjectFailedToRead, Resources.FemLoad));

            var femLoadsList = new List<Fem_Load.IFemLoad>();

            for (var i = 0; i < id.Length; i++)
            {
                femLoadsList.Add(new FemLoad(id[i], title[i], ""));
            }

            return new CollectionIdTitle<Fem_Load.IFemLoad>(femLoadsList);
        }

        /// <summary>
        /// Gets the constraints.
        /// </summary>
        /// <exception cref="System.Exception">actually we need to create new Exception</exception>
        public ICollectionIdTitle<Constraint.IConstraint> GetConstraints()
        {
            if (!EntityReader.GetConstraints(out int[] id, out string[] title))
                throw new Exception();

            var constraintsList = new List<Constraint.IConstraint>();

            for (var i = 0; i < id.Length; i++)
            {
                constraintsList.Add(new Entity.Constraint.Constraint(id[i], title[i], ""));
            }

            return new CollectionIdTitle<Constraint.IConstraint>(constraintsList);
        }
        /// <summary>
        /// Gets the coordinate systems.
        /// </summary>
        /// <returns></returns>
        public List<ICoordinateSystem> GetCoordinateSystems()
        {
            return EntityReader.GetCoordinateSystems();
        }

        public ICoordinateSystem GetCoordinateSystem(int id)
        {
            return GetCoordinateSystems().FirstOrDefault(c => c.Id == id);
        }

        #region Preview entities
        /// <summary>
        /// Calls PreviewEntities with the PreviewMode enum
        /// and for a femap view it calls the AdditionalApply
        /// and for an image view calls the image apply.
        /// </summary>
        /// <param name="meshType">Type of the mesh.</param>
        /// <param name="ids">The ids.</param>
        /// <param name="options">The view.</param>
        /// <returns></returns>
        public bool PreviewEntities(MeshType meshType, ICollection<int> ids, Entity.PreviewOptions options = null)
        {
            if(options == null)
                options = new Entity.PreviewOptions();

            if (options.View != null)
                ApplyView(options.View, ResultGroup.None, ids.ToArray());

            // Popping up the application window is suppressed whenever it is embedded.
            options.PopupFemApp = options.PopupFemApp && !Embed;

            return Plotter.PreviewEntities(meshType, ids, DisplayMethod.DisplayOnlySelected, options.ShowEntityId, null, options.AddRelatedEntities, options.PopupFemApp);
        }

        /// <summary>
        /// 
        /// Calls PreviewEntities with the Highlight enum
        /// and for a femap view it calls the AdditionalApply
        /// and for an image view calls the image apply.
        /// </summary>
        /// <param name="meshType">Type of the mesh.</param>
        /// <param name="ids">The ids.</param> 
        /// <param name="options">Options (each parameter has default if you don't supply one.</param>
        /// <returns></returns>
        public bool HighlightEntities(MeshType meshType, ICollection<int> ids, Entity.HighlightOptions options = null)
        {
            if (options == null)
                options = new Entity.HighlightOptions();

            if (options.View != null)
                ApplyView(options.View, ResultGroup.None, ids.ToArray());

            options.PopupFemApp = options.PopupFemApp && !Embed;

            return Plotter.PreviewEntities(meshType, ids, DisplayMethod.Highlight, options.ShowEntityId, options.DisplayIds, false, options.PopupFemApp);
        }

        public bool PreviewHighlightEntities(MeshType type, ICollection<int> ids, DisplayMethod previewMode, Entity.HighlightOptions options = null)
        {
            if (previewMode == DisplayMethod.DisplayOnlySelected)
            {
                var prevOptions = new Entity.PreviewOptions();
                if (options != null)
                {
                    prevOptions.View = options.View;
                    prevOptions.ShowEntityId = options.ShowEntityId;
                    prevOptions.PopupFemApp = options.PopupFemApp;
                    prevOptions.FromReport = options.FromReport;
                }

                return PreviewEntities(type, ids, prevOptions);
            }

            return HighlightEntities(type, ids, options);
        }

        #endregion
        /// <summary>
        /// Should call each time and only after <see cref="FemapManager.GetActivateModelId"/>. is changed is true.
        /// this fuction is relevant if user change the active model in femap while this
        /// object is already allocated in instance.
        /// this functions creates the in stanace of the new femap model.
        /// </summary>
        public bool Connect()
        {
            return Connect(false);
        }
        /// <summary>
        /// Gets the shape drawer.
        /// </summary>
        /// <returns></returns>
        public IShapeDrawer GetShapeDrawer()
        {
            return new FemapShapeDrawer(this);
        }

        /// <summary>
        /// Determines whether in compare the specified model is changed.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <returns>
        /// true if the specified model is changed; otherwise, false.
        /// </returns>
        public bool IsModelChanged(IModel model)
        {
            // The model counts as changed when any node, element, property or material count
            // differs; edits that keep every count the same go undetected.
            if (model.Nodes.Count != GetEntityCount(FemEntityType.Node))
                return true;
            if (model.Elements.Count != GetEntityCount(FemEntityType.Element))
                return true;
            if (model.Properties.Count != GetEntityCount(FemEntityType.Prop))
                return true;
            return model.Materials.Count != GetEntityCount(FemEntityType.Material);
        }

        public Property.IProperty GetProperty(int id, ICollectionId<Material.IMaterial> materials)
        {
            return EntityReader.GetProperty(id, materials);
        }

        public ICollectionIdTitle<Model.IFemConnector> GetConnectors(ICollectionIdTitle<Model.IFemConnectionProperties> connectionPropertiesCollection,ICollectionIdTitle<Model.IFemConnectionRegion> connectionRegionsCollection )
        {
            var connectorCollection = new CollectionIdTitleList<Model.IFemConnector>();
            IList<Model.IFemConnector> cons = EntityReader.GetConnectors(connectionPropertiesCollection,connectionRegionsCollection);
            
            if(cons == null)
                throw new Exception(Resources.ConnectorsFailedToRead);

            connectorCollection.AddRange(cons);
            return connectorCollection;
        }
        public bool EnableConnectors(Dictionary<int, bool> map)
        {
            return EntityReader.EnableConnectors(map);
        }
        /// <summary>
        /// Gets the connections simple list (only ids and titles).
        /// </summary>
        /// <returns></returns>
        public List<IEntityIdTitle> GetConnectors()
        {
            EntityReader.GetConnectors(out int[] id, out string[] title);

            var connections = new List<IEntityIdTitle>();

            for (var i = 0; i < id.Length; i++)
            {
                connections.Add(new EntityIdTitle(id[i], title[i]));
            }

            return connections;
        }
        /// <summary>
        /// Gets the connection regions.
        /// </summary>
        /// <returns></returns>
        public ICollectionIdTitle<Model.IFemConnectionRegion> GetConnectionRegions()
        {
            var regions = EntityReader.GetConnectionRegions(FemTools);
            var connectorCollection = new CollectionIdTitleList<Model.IFemConnectionRegion>();
            connectorCollection.AddRange(regions);
            return connectorCollection;
        }

        public ICollectionIdTitle<Model.IFemConnectionProperties> GetConnectionProperties()
        {
            var props = EntityReader.GetConnectorProperties();
            var propsCollection = new CollectionIdTitleList<Model.IFemConnectionProperties>();
            propsCollection.AddRange(props);
            return propsCollection;
        }

        public Model.IFemConnectionProperties GetConnectionProperty(int id)
        {
            return EntityReader.GetConnectionProperties(id);
        }

        public Model.IFemConnectionRegion GetConnectionRegion(int id)
        {
            return EntityReader.GetConnectionRegion(id, FemTools);
        }

        public Model.IFemConnector GetConnector(int id, ICollectionIdTitle<Model.IFemConnectionProperties> connectionPropertiesCollection, ICollectionIdTitle<Model.IFemConnectionRegion> connectionRegionsCollection)
        {
            return EntityReader.GetConnector(id, connectionPropertiesCollection, connectionRegionsCollection);
        }

        public void GetConnectionRegionData(Model.IFemConnectionRegion region)
        {
            EntityReader.GetConnectionRegionData(region,_femTools);
        }

        /// <summary>
        /// Applies the view.
        /// </summary>
        /// <param name="view">The view.</param>
        /// <param name="resultGroup">The selected group to display.</param>
        /// <param name="elementsIds">The parameter is only used for the BeamDiagrom ViewType (all other ViewTypes can supply null for this parameter) </param>
        /// <exception cref="System.ArgumentException">view</exception>
        public void ApplyView(IView view, ResultGroup resultGroup, int[] elementsIds = null)
        {
            if (!(view is IFemapView femapView))
                throw new ArgumentException("view");

            // Graphic objects are cleared before every view is applied so that overlays from an
            // earlier plot do not carry over.
            DeleteGraphicObjects();

            ViewManager.Apply(femapView, resultGroup, elementsIds);
        }

        public void ApplyView(int numberOfLevels, LegendModeNew mode)
        {
            var showThickness = _viewManager.GetShowThickness();

            // The template starts from the current view's location, so the plot keeps the user's
            // camera; the local range runs from -1 to numberOfLevels.
            var viewTemplate = new FemapView(0)
            {
                FilledEdges = false,
                LocalNumberOfLevels = numberOfLevels + 1, // Seems to be one more than we want
                ShowThickness = showThickness,
                ElementColor = ModelInterface.ElementColorMode.Properties, // aka show by propery
                ShowDeformation = false,
                LocalLegendMode = mode,
                GlobalLocalType = ModelInterface.ViewSettingsType.Local,
                LocalMinimum = -1,
                LocalMaximum = numberOfLevels,
                Plotstyle = PlotCriteriaStyle.CriteriaLevel
            };

            ViewManager.GetLocation(out double[] center, out double[] rotation, out double magnification, 0);

            // Center, rotation and magnification are rounded to 3 decimals before being applied to
            // the template.
            viewTemplate.CenterX = Math.Round(center[0], 3);
            viewTemplate.CenterY = Math.Round(center[1], 3);
            viewTemplate.CenterZ = Math.Round(center[2], 3);

            viewTemplate.Rotation[0] = Math.Round(rotation[0], 3);
            viewTemplate.Rotation[1] = Math.Round(rotation[1], 3);
            viewTemplate.Rotation[2] = Math.Round(rotation[2], 3);

            viewTemplate.Magnification = Math.Round(magnification, 3);

            ApplyView(viewTemplate, ResultGroup.None);
        }

        /// <summary>
        /// Applyes the view location.
        /// </summary>
        /// <param name="view">The view.</param>
        public void ApplyViewLocation(IView view)
        {
            if (!(view is IFemapView femapView))
                return;

            ViewManager.SetLocation(femapView.Center, femapView.Rotation, femapView.Magnification);
        }
        /// <summary>
        /// Creates the view.
        /// </summary>
        /// <param name="view">The view.</param>
        /// <param name="id">The ID.</param>
        /// <returns></returns>
        public IView CreateView(IView view, int id)
        {
            var femapView = view as FemapView;
            return new FemapView(femapView, id);
        }
        /// <summary>
        /// Creates the view.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <returns></returns>
        public IView CreateView(int id)
        {
            return new FemapView(id);
        }
        /// <summary>
        /// Applyes the view legend.
        /// </summary>
        /// <param name="view">The view.</param>
        public void ApplyViewLegend(IView view)
        {
        }
        /// <summary>
        /// Imports the view.
        /// </summary>
        /// <returns></returns>
        public IView ImportView()
        {
            return ViewManager.ImportView();
        }

        public IView ImportViewIsometric()
        {
            var view = (FemapView)ViewManager.ImportView();
            // These rotation angles give the isometric orientation; the center and magnification
            // imported from the current view are left as they are.
            view.Rotation = new[] { 35.26439, -45, 0.0 };
            return view;
        }

        /// <summary>
        /// Imports the view location.
        /// </summary>
        /// <returns></returns>
        public IView ImportViewLocation()
        {
            return ViewManager.ImportViewLocation();
        }
        /// <summary>
        /// Plots the i load.
        /// </summary>
        /// <param name="femLoadId">The fem load id.</param>
        /// <param name="constraintId">The constraint id.</param>
        /// <param name="elementIds">The element ids.</param>
        /// <param name="view">The view.</param>
        /// <returns></returns>
        public bool PlotIndividualLoad(Fem_Load.IFemLoad femLoadId, Constraint.IConstraint constraintId, int[] elementIds, IView view)
        {
            GetOriginalViewArrays(view, out var originalColor, out var originalColorMode, out var originalLabel, out var originalDraw);

            if (view != null)
                ApplyView(view, (ResultGroup)ModelInterface.ResultGroup.None, elementIds);

            return Plotter.PlotILoad(femLoadId.Id, constraintId.Id, elementIds, originalColorMode, originalColor, originalLabel, originalDraw);
        }
        /// <summary>
        /// Imports the view settings.
        /// </summary>
        /// <param name="view">The view.</param>
        public void ImportViewSettings(IView view)
        {
            ViewManager.ImportViewSettings(view as FemapView);
        }
        /// <summary>
        /// Exports the specified texts.
        /// </summary>
        /// <param name="title">The title.</param>
        /// <param name="elementIds">The element ids.</param>
        /// <param name="texts">The texts.</param>
        /// <param name="coords">The coords.</param>
        public void Export(string title, int[] elementIds, List<string> texts, List<double> coords)
        {
            var groupId = EntityWriter.PutGroup(0, title, MeshType.Element, elementIds);

            EntityWriter.PutMultipleText(texts, coords, false, groupId, ZColor.FCL_BLACK, ZColor.FCL_YELLOW, 7);
        }

        /// <summary>
        /// Plots the fem load.
        /// </summary>
        /// <param name="femLoadId">The fem load id.</param>
        /// <param name="elementIds">The element ids.</param>
        /// <param name="showLoadValues">if set to <c>true</c> [show load values].</param>
        /// <param name="view">The view.</param>
        /// <returns></returns>
        public bool PlotFemLoad(Fem_Load.IFemLoad femLoadId, int[] elementIds, bool showLoadValues, IView view = null)
        {
            GetOriginalViewArrays(view, out var originalColor, out var originalColorMode, out var originalLabel, out var originalDraw);

            if (view != null)
                ApplyView(view, (ResultGroup)ModelInterface.ResultGroup.None, elementIds);

            return Plotter.PreviewFemapLoad(femLoadId.Id, elementIds, originalColorMode, originalColor, showLoadValues);
        }

        /// <summary>
        /// Plots the constraint.
        /// </summary>
        /// <param name="constraintId">The constraint id.</param>
        /// <param name="ids">The ids.</param>
        /// <param name="showDof">if set to <c>true</c> [show dof].</param>
        /// <param name="view">The view.</param>
        /// <returns></returns>
        public bool PlotConstraint(Constraint.IConstraint constraintId, int[] ids, bool showDof, IView view)
        {
            GetOriginalViewArrays(view, out var originalColor, out var originalColorMode, out var originalLabel, out var originalDraw);

            if (view != null)
                ApplyView(view, (ResultGroup)ModelInterface.ResultGroup.None, ids);

            return Plotter.PreviewConstraint(constraintId.Id, ids, false, originalColorMode, originalColor, showDof);
        }

        /// <summary>
        /// Gets the original view arrays.
        /// </summary>
        /// <param name="view">The view.</param>
        /// <param name="originalColor">Color of the original.</param>
        /// <param name="originalColorMode">The original color mode.</param>
        /// <param name="originalLabel">The original label.</param>
        /// <param name="originalDraw">The original draw.</param>
        private void GetOriginalViewArrays(IView view, out int[] originalColor, out int[] originalColorMode, out int[] originalLabel, out int[] originalDraw)
        {
            // Without a FemapView each array defaults to 125 entries of -1, so the plotter
            // receives the same array shape either way.
            originalLabel = Enumerable.Repeat(-1, 125).ToArray();
            originalColor = Enumerable.Repeat(-1, 125).ToArray();
            originalColorMode = Enumerable.Repeat(-1, 125).ToArray();
            originalDraw = Enumerable.Repeat(-1, 125).ToArray();

            if (view is FemapView femapView)
            {
                originalColor = new int[femapView.Colors.Length];
                Array.Copy(femapView.Colors, originalColor, femapView.Colors.Length);

                originalColorMode = new int[femapView.ColorModes.Length];
                Array.Copy(femapView.ColorModes, originalColorMode, femapView.ColorModes.Length);

                originalLabel = new int[femapView.Labels.Length];
                Array.Copy(femapView.Labels, originalLabel, femapView.Labels.Length);

                originalDraw = new int[femapView.Draw.Length];
                Array.Copy(femapView.Draw, originalDraw, femapView.Draw.Length);
            }
        }

        public void SetSpecialMode(bool specialMode)
        {
            if (ViewManager == null)
                return;

            ViewManager.ShrinkLegendTo90Percent = specialMode;
        }
        public bool IsInSpecialMode()
        {
            if (ViewManager == null)
                return false;

            return ViewManager.ShrinkLegendTo90Percent;
        }

        public ResultWithErrorMsg<bool> PlotElementCriteria(IPlotCriteriaData data, bool bringToFront)
        {
            return ResultWithErrorMsg.Create(Plotter.PlotElementalCriteria(data, bringToFront));
        }

        public bool IsActivateModelChanged()
        {
            var id = FemapManager.GetActivateModelId();
            return id != _femapManager.ModelId;
        }

        public int GetVersion()
        {
            return FemapManager.GetVersion();
        }

        private string _versionString;
        public string GetVersionString()
        {
            // The version string is read once and cached; a failure caches an empty string, so the
            // next call retries.
            if (string.IsNullOrEmpty(_versionString))
            {
                try
                {
                    _versionString = FemapManager?.GetVersionString() ?? "";
                }
                catch (Exception)
                {
                    _versionString = "";
                }
            }
            return _versionString;
        }
        public bool Close()
        {
            try
            {
                // Cleanup only runs while connected; any exception is logged and reported as
                // false.
                if (!Connected)
                {
                    OnErrorMessage(Resources.Femap_ConnectionInterupted);
                    return false;
                }

                _entityWriter?.DeleteText();

                _entityWriter?.DeleteGraphicObjects();

                _viewManager?.Refresh();

                _femapManager?.ResetActiveModelId();
            }
            catch (Exception e)
            {
                Logger.Log(e);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Closes the file.
        /// </summary>
        /// <param name="showDialog">The show dialog.</param>
        /// <returns></returns>
        public bool CloseFile(bool showDialog)
        {
            return FemapManager.CloseFile(showDialog);
        }
        /// <summary>
        /// Puts the material.
        /// </summary>
        /// <param name="material">The material.</param>
        /// <returns></returns>
        public bool PutMaterial(Material.IMaterial material)
        {
            if (!(material is Entity.Material mat))
                return false;

            return EntityWriter.PutMaterial(mat.Id, mat.Title, mat.Properties);
        }
        /// <summary>
        /// Puts the property.
        /// </summary>
        /// <param name="property">The property.</param>
        /// <returns></returns>
        public bool PutProperty(Property.IProperty property)
        {
            if (!(property is FemProperty prop))
                return false;

            return EntityWriter.PutProp(prop);
        }

        /// <summary>
        /// Updates the shape.
        /// </summary>
        /// <param name="id">The property id.</param>
        /// <param name="shapeType">Type of the shape.</param>
        /// <param name="dimensions">The dimensions.</param>
        /// <returns></returns>
        public bool UpdateShape(int id, ShapeType shapeType, double[] dimensions)
        {
            return EntityWriter.UpdateShape(id, shapeType, dimensions);
        }

        /// <summary>
        /// Creates the shape property.
        /// </summary>
        /// <param name="title">The title.</param>
        /// <param name="shape">The shape.</param>
        /// <param name="materialId">The material id.</param>
        public int CreateShapeProperty(string title, Shape.IShape shape, Material.IMaterial materialId)
        {
            return EntityWriter.CreateShapeProperty(title,shape,materialId);
        }

        /// <summary>
        /// Creates the beam property using the femap british units.
        /// </summary>
        /// <param name="shape">The shape.</param>
        /// <param name="material">The material.</param>
        /// <param name="title">The title.</param>
        /// <param name="description">The description.</param>
        /// <param name="materials">The materials.</param>
        public Property.IProperty CreateBeamPropertyWithGeneralShape(FemShapeGeneral shape, Material.IMaterial material, 
            string title, string description, ICollectionId<Material.IMaterial> materials)
        {
            var id = 0;
            // The property is created first to get its id, which the shape then uses to compute
            // itself.
            if(!EntityWriter.CreateProperty(ref id, 
                material?.Id ?? 0, title, (int)femap.zElementType.FET_L_BEAM))
            {
                return null;
            }

            shape.CalculateShape(id, description);

            return GetProperty(id, materials);        
        }

        public double[] GetModelMinCoordinate()
        {
            var min = new double[0];
            var max = new double[0];
            ModelInfo.GetModelMinMaxCoordinates(ref min, ref max);
            return min;
        }

        public double[] GetModelMaxCoordinate()
        {
            var min = new double[0];
            var max = new double[0];
            ModelInfo.GetModelMinMaxCoordinates(ref min, ref max);
            return max;
        }

        public bool PutConstraint(Constraint.IConstraint constraint)
        {
            if (!(constraint is Entity.Constraint.Constraint cons))
                return false;

            var nodeIDs = cons.GetNodesIds();
            var dofs = cons.GetNodesDof();
            // A constraint with no nodes still passes its empty node list, together with a flag
            // that marks it as empty.
            return EntityWriter.PutConstraint(cons.Id, cons.Title, nodeIDs, dofs, nodeIDs.Length == 0);
        }

        public int PutGroup(string title, MeshType type, int[] meshIds) => EntityWriter.PutGroup(0, title, type, meshIds);
        public int GetWorkingGroupId() => FemapManager.GetWorkingGroupId();
        public bool GroupAddRelatedEntities(int groupId, int[] elements) => EntityWriter.GroupAddRelatedEntities(groupId, elements);
        /// <summary>
        /// Gets the active model path.
        /// </summary>
        /// <returns></returns>
        public string GetActiveModelPath()
        {
            if (!Connected)
                Connect(false);

            return _femTools.GetActiveModelPath();
        }

        /// <summary>
        /// Gets the constraint defitions.
        /// </summary>
        /// <param name="constraintSetId">The constraint set id.</param>
        /// <returns></returns>
        public List<ModelInterface.Constraint.ConstraintDefinition> GetConstraintDefitions(Constraint.IConstraint constraintSetId)
        {
            return EntityReader.GetConstraintDefinitions(constraintSetId.Id);
        }

        public List<int> GetConstraintNodes(Constraint.IConstraint constraintSetId)
        {
            return EntityReader.GetConstraintNodes(constraintSetId.Id);
        }

        public Dictionary<int, ModelInterface.Constraint.DegreeOfFreedom> GetConstraintNodesAndDofs(ModelInterface.Constraint.IConstraint constraintSetId)
        {
            return EntityReader.GetConstraintNodesAndDofs(constraintSetId.Id);
        }

        public List<int> GetConstraintDefinitionNodes(int constraintId, IEnumerable<int> definitionIds)
        {
            return EntityReader.GetConstraintDefinitionsNodes(constraintId, definitionIds);
        }

        public List<int> GetFemLoadDefinitionEntities(MeshType meshType,int femLoadId, IEnumerable<int> definitionIds)
        {
            return EntityReader.GetFemLoadDefinitionEntities(meshType, femLoadId, definitionIds);
        }

        /// <summary>
        /// Gets the output manager.
        /// If not exists - Updates the result info.
        /// </summary>
        private OutputsManager OutputManager
        {
            get
            {
                if(_outputsManager == null)
                    UpdateResultInfoBuffer();

                return _outputsManager;
            }
        }

        /// <summary>
        /// Updates the result info and creates a new Result Info
        /// object to be used in order to store what has already been
        /// queried in terms of Anaylsis/Output Sets etc... while
        /// the buffer is reseted when the model changes.
        /// </summary>
        public void UpdateResultInfoBuffer()
        {
            _outputsManager = new OutputsManager(new Dictionary<int, List<int>>(), new List<int>());
        }

        /// <summary>
        /// Adds the output id to the temporary output buffer.
        /// if the output is already there --> it returns.
        /// as soon as the buffer reach 50 it erases the content.
        /// </summary>
        public void BufferOutput(int outputId)
        {
            // The first buffered id starts a 10 second timer, and its tick deletes all buffered
            // output sets; more than 50 ids also trigger the delete right away.
            if (_outputsBuffer == null)
            {
                _outputsBuffer =  new HashSet<int>();
                _releaseBufferTimer =  new Timer { Interval = 10000 };
                _releaseBufferTimer.Tick += ReleaseOutputBufferTimer;
                _releaseBufferTimer.Start();
            }

            // Id 0 and ids already in the buffer are ignored.
            if (outputId == 0 || _outputsBuffer.Contains(outputId))
                return;

            _outputsBuffer.Add(outputId);
            if (_outputsBuffer.Count > 50)
                ReleaseOutputBuffer();
        }

        private void ReleaseOutputBuffer()
        {
            if (_outputsBuffer != null)
            {
                bool[] result = new bool[_outputsBuffer.Count];
                EntityWriter.DeleteEntities(FemEntityType.OutputSet, _outputsBuffer.ToArray(), ref result);
                _outputsBuffer.Clear();
                // The set is dropped and the timer removed, so the next BufferOutput call starts a
                // fresh buffer and a fresh timer.
                _outputsBuffer = null;
            }

            if (_releaseBufferTimer != null)
            {
                _releaseBufferTimer.Tick -= ReleaseOutputBufferTimer;
                _releaseBufferTimer.Stop();
                _releaseBufferTimer = null;
            }
        }

        private void ReleaseOutputBufferTimer(object sender, EventArgs eventArgs)
        {
            ReleaseOutputBuffer();
        }

        /// <summary>
        /// Resets the temporary result buffer info -
        /// In this implementation it resets the output sets and vectors.
        /// </summary>
        public void ResetResultInfoBuffer()
        {
            // While frozen, a reset keeps the cached output information.
            if (_isBufferFreezed)
                return;

            _outputsManager = new OutputsManager(new Dictionary<int, List<int>>(), new List<int>());
        }

        /// <summary>
        /// Freezes the reset info buffer.
        /// </summary>
        /// <param name="freeze">if set to <c>true</c> [freeze].</param>
        public void FreezeResetInfoBuffer(bool freeze)
        {
            _isBufferFreezed = freeze;
        }

        public ICollectionIdTitle<IEntityIdTitle> GetGroups()
        {
            var groups = EntityReader.GetGroups();
            return groups;
        }

        public void CacheGroups()
        {
            EntityReader.CacheGroups();
        }

        public void ClearGroupsCache()
        {
            EntityReader.ClearGroupsCache();
        }

        public ICollectionIdTitle<IEntityIdTitle> GetLayers()
        {
            var layers = EntityReader.GetLayers();
            return layers;
        }

        public ICollectionIdTitle<IEntityIdTitle> GetGlobalPliesIdTitle()
        {
            return EntityReader.GetGlobalPliesIdTitle();
        }
        public ICollectionIdTitle<IEntityIdTitle> GetLayupsIdTitle()
        {
            return EntityReader.GetLayupsIdTitle();
        }

        public ICollectionIdTitle<Layups.ILayup> GetLayups(ICollectionIdTitle<Material.IMaterial> materials,ICollectionIdTitle<Layups.IGlobalPly> globalPlies)
        {
            var layups = EntityReader.GetLayups(materials,globalPlies);
            return layups;
        }

        public ICollectionIdTitle<Layups.IGlobalPly> GetGlobalPlies(ICollectionIdTitle<Material.IMaterial> materials)
        {
            var globalPlies = EntityReader.GetGlobalPlies(materials);
            return globalPlies;
        }
        public int[] GetEntitiesFromGroup(IEntityIdTitle entity, MeshType meshType)
        {
            if (meshType == MeshType.Node)
                return EntityReader.GetEntitiesFromGroup(entity.Id, FemEntityType.Node);
            return EntityReader.GetEntitiesFromGroup(entity.Id, FemEntityType.Element);
        }
        /// <summary>
        /// Containses the output set.
        /// </summary>
        /// <param name="outputSetId">The output set id.</param>
        /// <returns></returns>
        public bool ContainsOutputSet(int outputSetId)
        {
            if (!OutputManager.ContainsOutputSet(outputSetId))
            {
                var info = ResultProcessor.GetOutputSetInfo(outputSetId);
                if (info == null)
                    return false;
                OutputManager.AddOutputInfo(outputSetId, info);
            }

            return OutputManager.ContainsOutputSet(outputSetId);
        }

        /// <summary>
        /// Checks if the output vector list contains any of the relevant 
        /// vectors depending on type and modeinfo
        /// </summary>
        /// <param name="outputSetId"></param>
        /// <param name="category">category such as stress/displacement etc...</param>
        /// <param name="onlyLineElementsInModel">true if the element model contains only elments of line type</param>
        /// <returns></returns>
        public bool OutputsHasResults(int outputSetId, CategoryResultType category, bool onlyLineElementsInModel)
        {
            // A failed lookup is not cached; the analysis program lookup below then runs on
            // whatever the manager holds.
            if (!OutputManager.ContainsOutputSet(outputSetId))
            {
                var info = ResultProcessor.GetOutputSetInfo(outputSetId);
                if (info != null)
                {
                    OutputManager.AddOutputInfo(outputSetId, info);
                }
            }

            var program = (AnalysisProgram)OutputManager.GetAnalysisProgram(outputSetId);

            switch (category)
            {
                case CategoryResultType.Stress:
                case CategoryResultType.PrincipalStress:
                case CategoryResultType.VonNStresses:
                    // NX Nastran results are checked through per-element-type vector ids, while
                    // other programs are checked against per-family vector id lists.
                    if (program == AnalysisProgram.NXNastran)
                    {
                        return _resultProcessor.StressVectorIdsByElementType.Any(t => OutputManager.ContainsOutputVector(outputSetId, t));
                    }

                    if (onlyLineElementsInModel)
                    {
                        return OutputManager.AnyOutputVectorExists(outputSetId, _resultProcessor.BeamStressVectorsIds) ||
                               OutputManager.AnyOutputVectorExists(outputSetId, _resultProcessor.RodTubeStressVectorsIds) ||
                               OutputManager.AnyOutputVectorExists(outputSetId, _resultProcessor.BarStressVectorsIds);
                    }

                    return OutputManager.AnyOutputVectorExists(outputSetId, _resultProcessor.BeamStressVectorsIds) ||
                           OutputManager.AnyOutputVectorExists(outputSetId, _resultProcessor.PlateCornerStressVectorsIds) ||
                           OutputManager.AnyOutputVectorExists(outputSetId, _resultProcessor.PlateCentroidStressVectorsIds) ||
                           OutputManager.AnyOutputVectorExists(outputSetId, _resultProcessor.SolidCornerStressVectorsIds) ||
                           OutputManager.AnyOutputVectorExists(outputSetId, _resultProcessor.RodTubeStressVectorsIds) ||
                           OutputManager.AnyOutputVectorExists(outputSetId, _resultProcessor.BarStressVectorsIds) ||
                           OutputManager.AnyOutputVectorExists(outputSetId, _resultProcessor.PlateCornerNonlinearStressVectorsIds) ||
                           OutputManager.AnyOutputVectorExists(outputSetId, _resultProcessor.PlateCentroidNonlinearStressVectorsIds) ||
                           OutputManager.AnyOutputVectorExists(outputSetId, _resultProcessor.SolidCornerNonlinearStressVectorsIds);

                case CategoryResultType.Strain:
                    if (program == AnalysisProgram.NXNastran)
                    {
                        return _resultProcessor.StrainVectorIdsByElementType.Any(t => OutputManager.ContainsOutputVector(outputSetId, t));
                    }

                    if (onlyLineElementsInModel)
                    {
                        return OutputManager.AnyOutputVectorExists(outputSetId, _resultProcessor.BeamStrainVectorsIds) ||
                               OutputManager.AnyOutputVectorExists(outputSetId, _resultProcessor.RodTubeStrainVectorsIds) ||
                               OutputManager.AnyOutputVectorExists(outputSetId, _resultProcessor.BarStrainVectorsIds);
                    }

                    return OutputManager.AnyOutputVectorExists(outputSetId, _resultProcessor.BeamStrainVectorsIds) ||
                           OutputManager.AnyOutputVectorExists(outputSetId, _resultProcessor.PlateCornerStrainVectorsIds) ||
                           OutputManager.AnyOutputVectorExists(outputSetId, _resultProcessor.PlateCentroidStrainVectorsIds) ||
                           OutputManager.AnyOutputVectorExists(outputSetId, _resultProcessor.SolidCornerStrainVectorsIds) ||
                           OutputManager.AnyOutputVectorExists(outputSetId, _resultProcessor.RodTubeStrainVectorsIds) ||
                           OutputManager.AnyOutputVectorExists(outputSetId, _resultProcessor.BarStrainVectorsIds) ||
                           OutputManager.AnyOutputVectorExists(outputSetId, _resultProcessor.PlateCornerNonlinearStrainVectorsIds) ||
                           OutputManager.AnyOutputVectorExists(outputSetId, _resultProcessor.PlateCentroidNonlinearStrainVectorsIds) ||
                           OutputManager.AnyOutputVectorExists(outputSetId, _resultProcessor.SolidCornerNonlinearStrainVectorsIds);

                case CategoryResultType.LineElementForce:
                    if (program == AnalysisProgram.NXNastran)
                    {
                        // The first vector of a category is its start id plus one; 3000 and 3036
                        // are also accepted here.
                        return OutputManager.ContainsOutputVector(outputSetId, _resultProcessor.StartVectorIdsByCategory[(int) category] + 1) ||
                               OutputManager.ContainsOutputVector(outputSetId, 3000) ||
                               OutputManager.ContainsOutputVector(outputSetId, 3036);
                    }
                    return OutputManager.AnyOutputVectorExists(outputSetId, _resultProcessor.BeamElementForceVectorsIds) ||
                           OutputManager.AnyOutputVectorExists(outputSetId, _resultProcessor.RodElementForceVectorsIds) ||
                           OutputManager.AnyOutputVectorExists(outputSetId, _resultProcessor.BarElementForceVectorsIds);
                default:
                    return OutputManager.ContainsOutputVector(outputSetId, _resultProcessor.StartVectorIdsByCategory[(int)category] + 1);
            }
        }

        public Elements.IRigidElement GetRigidElementByElementId(int id)
        {
            return EntityReader.GetRigid(id);
        }

        public bool UpdateElementOrientation(int[] elementIds, double[] yVector)
        {
            return FemTools.UpdateElementOrientation(elementIds, yVector);
        }

        public bool UpdateProperty(Property.IProperty prop)
        {
            return EntityWriter.UpdateProp(prop);
        }

        public void SwapOffsets(int id)
        {
            FemTools.SwapOffsets(id);
        }

        public void EntityShow(List<int> elemIDs, bool autoscale)
        {
            FemTools.EntityShow(elemIDs, autoscale);
        }

        public int PutPoint(double x, double y, double z) => EntityWriter.PutPoint(x, y, z);

        public int PutCurve(int point1Id, int point2Id, int propertyId, double meshSize, double[] orientation)
        {
            return EntityWriter.PutCurve(point1Id,point2Id,propertyId, meshSize,orientation);
        }

        public void ReflectCurves(List<int> curvesIds, double[] origin, double[] direction)
        {
            FemTools.ReflectCurves(curvesIds, origin, direction);
        }

        public void DeleteAll()
        {
            FemTools.DeleteAll();
        }

        public void MeshCurves(int[] curvesIds)
        {
            FemTools.MeshCurves(curvesIds);
        }

        public void MergeNodes(int[] nodesIds)
        {
            FemTools.MergeNodes(nodesIds);
        }

        public void RegenerateView()
        {
            ViewManager.Refresh();
        }

        public void ModifyElementRelease(int id, bool[] release1, bool[] release2)
        {
            FemTools.ModifyElementRelease(id,release1, release2);
        }

        public void NewModel()
        {
            _femTools.NewModel();
            _femapManager.UpdateActiveModelId();
        }

        public List<ElementsWithNoResultsMode> GetElementsWithNoResultsModes() 
        {
            // Versions before 1910 report no modes, so the caller sees an empty list.
            if (Version < 1910)//Prior to 19.1.0, the three options were not supported (the menu item was enabled/disabled)
                return new List<ElementsWithNoResultsMode>();

            var modes = new List<ElementsWithNoResultsMode>()
            {
                ElementsWithNoResultsMode.Hide,
                ElementsWithNoResultsMode.Show,
                ElementsWithNoResultsMode.ContourWithZero
            };

            return modes;
        }

        public bool LockApp()
        {
            return FemapManager.LockModel();
        }

        public bool UnLockApp()
        {
            return FemapManager.UnLockModel();
        }
        public bool LockDraw()
        {
            return FemapManager.LockDraw();
        }

        public bool UnLockDraw()
        {
            return FemapManager.UnLockDraw();
        }

        public IEnumerable<int> CreateMultipleSurfaces(IEnumerable<ModelInterface.Surface.IDrawSurface> surfaces)
        {
            return EntityWriter.CreateMultipleSurfaces(surfaces);
        }

        public bool IsLineElementForceVector(int outputVectorId)
        {
            return _resultProcessor.IsLineElementForceVector(outputVectorId);
        }
        public Dictionary<int, OutputVector> GetAllOutputVectors()
        {
            return ResultProcessor.AllOutputVectors;
        }

        public IList<KeyValuePair<int, OutputVector>> GetNodalOutputVectors()
        {
            return ResultProcessor.GetNodalOutputVectors();
        }

        public IList<KeyValuePair<int, OutputVector>> GetElementalOutputVectors()
        {
            return ResultProcessor.GetElementalOutputVectors();
        }

        public IList<KeyValuePair<int, OutputVector>> GetVectorsByCategory(OutputVectorGroup category)
        {
            return ResultProcessor.GetOutputVectorsByCategory(category);
        }

        public IEnumerable<string> GetVectorCategoryNames(MeshType type)
        {
            if (type == MeshType.Node)
                return new[]
                {"Applied Force", "Reaction Force", "Displacement", "Constraint Equation Force", "Nodal Force Balance"};
            return
                new[]
                {
                    "Element Force", "Element Stress", "Element Strain", "Element Strain Energy"
                };
        }

        public IEnumerable<string> GetOutputVectorsCategoryNames()
        {
            return new[]
            {
                "Applied Force", "Reaction Force", "Displacement", "Constraint Equation Force",
                "Nodal Force Balance", "Element Force", "Element Stress",
                "Element Strain", "Element Strain Energy", "Nonlinear Stress", "Nonlinear Strain"
            };
        }

        /// <summary>
        /// Sets the element color property.
        /// </summary>
        public bool SetElementColorProperty()
        {
            return ViewManager.SetElementColorProperty();
        }

        /// <summary>
        /// Gets the mass of mass elements.
        /// </summary>
        public double GetMassOfMassElements()
        {
            return FemTools.GetMassOfMassElements();
        }

        public bool GetModelMinMaxCoordinates(ref double[] min, ref double[] max)
        {
            return ModelInfo.GetModelMinMaxCoordinates(ref min, ref max);
        }

        public double CalculateMass(int materialId)
        {
            return FemTools.CalculateMass(materialId);
        }

        public bool GetBeamYzVector(int elemId, ref double[] yVector, ref double[] zVector)
        {
            return FemTools.GetBeamYzVector(elemId, ref yVector, ref zVector);
        }

        public bool ActivateModelById(long id)
        {
            return ActivateModel(id);
        }
        public bool ActivateModel(long id)
        {
            if (FemapManager == null)
            {
                return false;
            }

            return FemapManager.ActivateModel(id);
        }

        public bool CalculateElemYzAxis(int elemId, ref double[] yVector, ref double[] zVector)
        {
            return FemTools.GetBeamYzVector(elemId, ref yVector, ref zVector);
        }

        #region NonInterfacedButNecessaryForReportsAssembly

        public List<Entity.Groups.Group> GetGroupsWithEntities()
        {
            return new List<Entity.Groups.Group>();
        }
        #endregion //NonInterfacedButNecessaryForReportsAssembly
        #endregion
    }
}
