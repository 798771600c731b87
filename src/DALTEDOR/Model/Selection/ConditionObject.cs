/*
 * Holds one selection condition built from a list of object IDs of a single kind, such as
 * materials, properties, components, groups, element types or shapes, loads, constraints, nodes,
 * elements, or welds, beams, sections, connections and joints found by recognition. Entities turns
 * that list into element or node IDs for the requested mesh type, mostly by asking the model, the
 * FEM application or the recognition tools. Other methods build display text, supply ID, title and
 * check-state arrays for a picker, and write or read the condition in binary form. ObjectType and
 * ObjectIDs drive nearly every method. For component conditions the referenced component objects
 * are also kept and subscribed to, and every path that replaces the IDs (constructor, Edit,
 * LoadData, Update) unsubscribes, rebuilds the list and subscribes again so ComponentsChanged
 * fires once per change.
 */
using DALTEDOR.Collections.Collections;
using DALTEDOR.Collections.Collections.Entity;
using DALTEDOR.FEM;
using DALTEDOR.FEMInterface.Enums;
using DALTEDOR.Model.Recognition;
using SharedResources;
using SharedResources.Properties;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ModelInterface;
using ModelInterface.BeamSectionsFinder;
using ModelInterface.Component;
using ModelInterface.ConnectionFinders.Connections;
using ModelInterface.Constraint;
using ModelInterface.Elements;
using ModelInterface.Fem_Load;
using ModelInterface.Joint_Finder;
using ModelInterface.Material;
using ModelInterface.Node;
using ModelInterface.Property;
using ModelInterface.Selection;
using ModelInterface.Weld_Finder;


namespace DALTEDOR.Model.Selection
{
    public class ConditionObject : ConditionBase
    {
        #region Variables
        #region Constants
        /// <summary>
        /// Display titles for element types. GetSingleItemShortDescription indexes this array
        /// directly by stored ID, guarded by id &lt; 38, which is its length. GetItemsTitles
        /// returns it as the picker title list, and GetCheckedElementTypesItems sizes its result
        /// from it.
        /// </summary>
        private static readonly string[] ElementTypesTitles =
        {
            "Rod", "Bar", "Tube", "Link", "Linear Beam", "Spring/Damper", "DOF Spring", "Curved Beam", "Gap",
            "Plot Only", "Linear Shear Panel", "Parabolic Shear Panel", "Linear Membrane", "Parabolic Membrane",
            "Linear Bending Only", "Parabolic Bending Only", "Linear Plate", "Parabolic Plate", "Linear Plane Strain",
            "Parabolic Plane Strain", "Linear Laminate Plate", "Parabolic Laminate Plate", "Linear Axisymmetric",
            "Parabolic Axisymmetric", "Linear Solid", "Parabolic Solid", "Mass", "Mass Matrix", "Rigid", "Stiffness Matrix",
            "Curved Tube", "Plot Planar", "Slide Line", "Contact", "Linear Axisymmetric Shell", "Parabolic Axisymmetric Shell",
            "Parabolic Beam", "Weld"
        };

        /// <summary>
        /// Display titles for element shapes, 13 entries, indexed by stored ID in
        /// GetSingleItemShortDescription behind an id &lt; 13 guard and returned as the picker
        /// titles for ElementTopology conditions.
        /// </summary>
        private static readonly string[] ElementTopologyTitles =
        {
            "Line, 2-noded", "Line, 3-noded", "Tri, 3-noded", "Tri, 6-noded", "Quad, 4-noded", "Quad, 8-noded",
            "Tetra, 4-noded", "Wedge, 6-noded", "Brick, 8-noded", "Point, 1-noded", "Tetra, 10-noded", "Wedge, 15-noded",
            "Brick, 20-noded"
        };

        #endregion

        /// <summary>
        /// IDs of the selected objects, read according to ObjectType. The first constructor leaves
        /// this null, so LoadData, Clone's initializer or another assignment must set it before
        /// description, Entities, Save or Equals use its Length.
        /// </summary>
        public int[] ObjectIDs { get; private set; }
        /// <summary>
        /// True for every condition type except element shapes and element types, whose stored
        /// values index the title tables above rather than naming model entities by ID.
        /// </summary>
        public override bool IdBased => Type != ConditionType.ElementShapes && Type != ConditionType.ElementTypes;
        /// <summary>
        /// Set through SetComponentId, copied by Clone and written and read by Save and LoadData;
        /// no other shown code here reads it.
        /// </summary>
        private int ComponentId { get; set; }
        public override bool Editable => true;
        /// <summary>
        /// Maps the object kind to the broader ConditionType. All four obsolete section kinds map
        /// to Sections, the same value as the current Sections kind. Any unlisted kind yields
        /// (ConditionType)(-1), which matches no named case in GetCheckedItems, so that method
        /// returns an empty array for it.
        /// </summary>
        public override ConditionType Type
        {
            get
            {
                switch (ObjectType)
                {
                    case ConditionObjectType.Component:
                        return ConditionType.Components;
                    case ConditionObjectType.FemLoad:
                        return ConditionType.FemLoad;
                    case ConditionObjectType.Constraint:
                        return ConditionType.Constraint;
                    case ConditionObjectType.Elements:
                        return ConditionType.Elements;
                    case ConditionObjectType.PropertyShape:
                        return ConditionType.PropertyShapes;
                    case ConditionObjectType.ElementType:
                        return ConditionType.ElementTypes;
                    case ConditionObjectType.Group:
                        return ConditionType.Groups;
                    case ConditionObjectType.Material:
                        return ConditionType.Materials;
                    case ConditionObjectType.Nodes:
                        return ConditionType.Nodes;
                    case ConditionObjectType.Prop:
                        return ConditionType.Props;
                    case ConditionObjectType.ElementTopology:
                        return ConditionType.ElementShapes;
                    case ConditionObjectType.SectionXObsolete:
                    case ConditionObjectType.SectionYObsolete:
                    case ConditionObjectType.SectionZObsolete:
                    case ConditionObjectType.SectionCustomObsolete:
                        return ConditionType.Sections;
                    case ConditionObjectType.AllWelds:
                        return ConditionType.AllWelds;
                    case ConditionObjectType.AllWeldsintersection:
                        return ConditionType.AllWeldsIntersection;
                    case ConditionObjectType.AllWeldsWithoutIntersection:
                        return ConditionType.AllWeldsWithoutIntersection;
                    case ConditionObjectType.AllWeldsTips:
                        return ConditionType.AllWeldsTips;
                    case ConditionObjectType.AllWeldsExceptions:
                        return ConditionType.AllWeldsExceptions;
                    case ConditionObjectType.AllWeldsExceptionsAndFreeEdges:
                        return ConditionType.AllWeldsExceptionsAndFreeEdges;
                    case ConditionObjectType.AllWeldsFreeEdges:
                        return ConditionType.AllWeldsFreeEdges;
                    case ConditionObjectType.BeamMembers:
                        return ConditionType.BeamMembers;
                    case ConditionObjectType.BeamSections:
                        return ConditionType.BeamSections;
                    case ConditionObjectType.SelectedWelds:
                        return ConditionType.SelectedWelds;
                    case ConditionObjectType.SelectedConnections:
                        return ConditionType.SelectedConnections;
                    case ConditionObjectType.Joints:
                        return ConditionType.Joints;
                    case ConditionObjectType.Sections:
                        return ConditionType.Sections;
                    default:
                        return (ConditionType)(-1);
                }
            }
        }
        /// <summary>
        /// Chooses how ObjectIDs are read. It changes after construction only in LoadData, which
        /// reads it from the stream, and in ConvertSections, which turns obsolete section kinds
        /// into Sections.
        /// </summary>
        public ConditionObjectType ObjectType { get; private set; }

        /// <summary>
        /// Component objects behind ObjectIDs for Component conditions. They are kept so the
        /// handlers added in RegisterComponentEvents can be removed from the same instances later.
        /// It is filled only when the kind is Component.
        /// </summary>
        private readonly List<IComponent> _componentsObjects = new List<IComponent>();
        #endregion
        #region Methods
        /// <summary>
        /// Sets only the kind. The operation stays at the base class value and ObjectIDs stays
        /// null, so this form suits Clone and LoadData, which fill the rest at once.
        /// </summary>
        public ConditionObject(IModel model, ConditionObjectType objectType)
            : base(model)
        {
            ObjectType = objectType;
        }
        /// <summary>
        /// Fully initialised form. The ID array passes through CloneArray before it is stored. For
        /// a Component condition the matching component objects are fetched from the model with the
        /// original IDs and subscribed to, so ComponentsChanged fires when one of them is removed
        /// or updated.
        /// </summary>
        public ConditionObject(IModel model, ConditionOperation operation, int[] objectIDs,
            ConditionObjectType objectType)
            : base(model)
        {
            SetOperation(operation);
            ObjectIDs = objectIDs.CloneArray();
            ObjectType = objectType;
            if (objectType == ConditionObjectType.Component)
            {
                // The list starts empty in a new object; clearing it keeps the rebuild the same as
                // in Edit and LoadData.
                _componentsObjects.Clear();
                _componentsObjects.AddRange(Model.Components.GetEntities(objectIDs));
                RegisterComponentEvents();
            }
        }
        private void SetOperation(ConditionOperation operation)
        {
            Operation = operation;
        }
        /// <summary>
        /// Stores a value that only Clone, Save and LoadData use further in the shown code.
        /// </summary>
        public void SetComponentId(int id)
        {
            ComponentId = id;
        }
        /// <summary>
        /// Builds the one-line summary. Element and node conditions name the object kind. With one
        /// ID, [5], the result is operation text, a space, the single-kind title, " ID=" and "5".
        /// With three IDs, [5, 7, 9], it is operation text, "3 " plus the plural title, and "(5, 7,
        /// 9)". With four or more, only the count and plural title appear. When skipFirstSign is
        /// true the operation text is dropped.
        /// </summary>
        public override string GetDescription(bool skipFirstSign, IRecognitionTools recognitionTools)
        {
            string objTypeDescription = "";
            // Element and node IDs are bare numbers, so the kind title is added to give them
            // meaning. Other kinds resolve to entity titles that are readable alone.
            if (ObjectType == ConditionObjectType.Elements || ObjectType == ConditionObjectType.Nodes)
            {
                if (ObjectIDs.Length == 1)
                    return (skipFirstSign ? "" : OperationToString) + " " + GetObjectTypeDescription() + " ID="
                           + GetSingleItemShortDescription(ObjectIDs[0], recognitionTools);
                objTypeDescription = GetObjectTypeDescription(true);
                // Up to three IDs are listed in full. A longer list would make the summary too
                // long, so it shows only the count.
                if (ObjectIDs.Length < 4)
                    objTypeDescription += "(" + GetFirstItemsShortDescription(recognitionTools) + ")";
            }
            else
            {
                // For other kinds a single ID becomes just the entity title, with no kind name.
                // Several IDs become the count and plural kind title, so the entities are not
                // listed at all.
                if (ObjectIDs.Length == 1)
                    objTypeDescription += GetSingleItemShortDescription(ObjectIDs[0], recognitionTools);
                else objTypeDescription = GetObjectTypeDescription(true);
            }
            return (skipFirstSign ? "" : OperationToString) + objTypeDescription;
        }
        /// <summary>
        /// Returns the kind title, or with withNumber the count and plural title, for example "4 "
        /// plus the materials title. With exactly one ID it defers to the singular wording and
        /// ignores withNumber. Kinds missing from the switch, such as AllWeldsFreeEdges, get "-".
        /// </summary>
        private string GetObjectTypeDescription(bool withNumber=false)
        {
            if (ObjectIDs.Length == 1) return GetSingleObjectTypeDescription();
            // The count prefix is built once and then added to each countable kind.
            string prefix = withNumber ? ObjectIDs.Length.ToString() + " " : "";
            switch (ObjectType)
            {
                case ConditionObjectType.Component:
                    return prefix + Resources.Menu_Components;
                case ConditionObjectType.Constraint:
                    return prefix + Resources.Menu_Constraints;
                case ConditionObjectType.Elements:
                    return prefix + Resources.Selection_TypeElements;
                case ConditionObjectType.ElementTopology:
                    return prefix + Resources.Selector_Shapes;
                case ConditionObjectType.ElementType:
                    return prefix + Resources.Selector_Types;
                case ConditionObjectType.FemLoad:
                    return prefix + Resources.Menu_FemLoads;
                case ConditionObjectType.Group:
                    return prefix + Context.Get().GetGroupsTitle();
                case ConditionObjectType.Material:
                    return prefix + Resources.Menu_Materials;
                case ConditionObjectType.Nodes:
                    return prefix + Resources.Selection_TypeNodes;
                case ConditionObjectType.Prop:
                    return prefix + Resources.Report_Properties;
                case ConditionObjectType.PropertyShape:
                    return prefix + Resources.Selector_Shapes;
                case ConditionObjectType.SectionXObsolete:
                    return prefix + Resources.Selector_SectionsX;
                case ConditionObjectType.SectionYObsolete:
                    return prefix + Resources.Selector_SectionsY;
                case ConditionObjectType.SectionZObsolete:
                    return prefix + Resources.Selector_SectionsZ;
                case ConditionObjectType.SectionCustomObsolete:
                    return prefix + Resources.Selector_SectionsCustom;
                // The all-welds kinds select a derived set rather than listed objects, so their
                // title carries no count even with withNumber.
                case ConditionObjectType.AllWelds:
                    return Resources.AllWelds;
                case ConditionObjectType.AllWeldsintersection:
                    return Resources.Selector_All_Welds_Intersection;
                case ConditionObjectType.AllWeldsWithoutIntersection:
                    return Resources.Selector_All_Welds_Without_Intersection;
                case ConditionObjectType.AllWeldsTips:
                    return Resources.Selector_All_Welds_Tips;
                case ConditionObjectType.AllWeldsExceptions:
                    return Resources.Selector_All_Welds_Exceptions;
                case ConditionObjectType.AllWeldsExceptionsAndFreeEdges:
                    return Resources.Selector_All_Welds_Exceptions_Free_Edge;
                case ConditionObjectType.BeamMembers:
                    return prefix + Resources.BeamMembers;
                case ConditionObjectType.BeamSections:
                    return prefix + Resources.BeamSections;
                case ConditionObjectType.SelectedWelds:
                    return prefix + Resources.Welds;
                case ConditionObjectType.SelectedConnections:
                    return prefix + Resources.Connections;
                case ConditionObjectType.Joints:
                    return prefix + Resources.Joints;
                case ConditionObjectType.Sections:
                    return prefix + Resources.Report_Sections;
            }
            return "-";
        }
        /// <summary>
        /// Singular counterpart of GetObjectTypeDescription, used when exactly one ID is stored.
        /// Group wording comes from the application context rather than the resources, and kinds
        /// that are not listed give "-".
        /// </summary>
        private string GetSingleObjectTypeDescription()
        {
            switch (ObjectType)
            {
                case ConditionObjectType.Component:
                    return Resources.Component;
                case ConditionObjectType.Constraint:
                    return Resources.Menu_Constraints;
                case ConditionObjectType.Elements:
                    return Resources.Element;
                case ConditionObjectType.ElementTopology:
                    return Resources.Report_Shape;
                case ConditionObjectType.ElementType:
                    return Resources.Report_Type;
                case ConditionObjectType.FemLoad:
                    return Resources.FemLoad;
                case ConditionObjectType.Group:
                    return Context.Get().GetSingleGroupTitle();
                case ConditionObjectType.Material:
                    return Resources.Material;
                case ConditionObjectType.Nodes:
                    return Resources.Menu_Node;
                case ConditionObjectType.Prop:
                    return Resources.Prop;
                case ConditionObjectType.PropertyShape:
                    return Resources.Report_Shape;
                case ConditionObjectType.SectionXObsolete:
                    return Resources.PF_SectionX;
                case ConditionObjectType.SectionYObsolete:
                    return Resources.PF_SectionY;
                case ConditionObjectType.SectionZObsolete:
                    return Resources.PF_SectionZ;
                case ConditionObjectType.SectionCustomObsolete:
                    return Resources.PF_SectionCustom;
                case ConditionObjectType.AllWelds:
                    return Resources.AllWelds;
                case ConditionObjectType.AllWeldsintersection:
                    return Resources.Selector_All_Welds_Intersection;
                case ConditionObjectType.AllWeldsWithoutIntersection:
                    return Resources.Selector_All_Welds_Without_Intersection;
                case ConditionObjectType.AllWeldsTips:
                    return Resources.Selector_All_Welds_Tips;
                case ConditionObjectType.AllWeldsExceptions:
                    return Resources.Selector_All_Welds_Exceptions;
                case ConditionObjectType.AllWeldsExceptionsAndFreeEdges:
                    return Resources.Selector_All_Welds_Exceptions_Free_Edge;
                case ConditionObjectType.BeamMembers:
                    return Resources.Beam_Member;
                case ConditionObjectType.BeamSections:
                    return Resources.BeamSection;
                case ConditionObjectType.SelectedWelds:
                    return Resources.Weld;
                case ConditionObjectType.SelectedConnections:
                    return Resources.Connections;
                case ConditionObjectType.Joints:
                    return Resources.Joint;
                case ConditionObjectType.Sections:
                    return Resources.Report_Section;
            }
            return "-";
        }
        /// <summary>
        /// Variant summary that always shows the count and plural title followed by a space. For
        /// one to three IDs it also lists each item's short description. For [2, 8] on a material
        /// condition it gives operation text, the count prefix "2 ", the materials title, a space
        /// and "title2, title8". An empty array gives the title with a count of 0 and nothing after
        /// it.
        /// </summary>
        public override string GetItemDescription(bool skipFirstSign, IRecognitionTools recognitionTools)
        {
            var objTypeDescription = GetObjectTypeDescription(true) + " ";
            if (ObjectIDs.Length >= 1 & ObjectIDs.Length < 4)
                objTypeDescription += GetFirstItemsShortDescription(recognitionTools);
            return (skipFirstSign ? "" : OperationToString) + objTypeDescription;
        }
        /// <summary>
        /// Turns one stored ID into readable text by kind. Type and shape IDs index the local title
        /// tables. Model entities and recognized objects are looked up and give their titles.
        /// Elements and nodes give the number itself. Any ID that is not found, any kind not
        /// listed, and any exception, such as a negative ID indexing a table or a recognition
        /// finder that is null, all give an empty string, so a description never throws.
        /// </summary>
        private string GetSingleItemShortDescription(int id, IRecognitionTools recognitionTools)
        {
            try
            {
                switch (ObjectType)
                {
                    case ConditionObjectType.ElementType:
                        // 38 is the length of ElementTypesTitles, so larger IDs fall through to
                        // the empty result instead of indexing past the end.
                        if (id < 38) return ElementTypesTitles[id];
                        break;
                    case ConditionObjectType.ElementTopology:
                        // 13 is the length of ElementTopologyTitles. Shape names are quoted after
                        // the topology label, for example Topology 'Quad, 4-noded'.
                        if (id < 13) return Resources.Topology + " '" + ElementTopologyTitles[id] + "'";
                        break;
                    case ConditionObjectType.Material:
                        var material = Model.Materials.GetById(id);
                        if (material != null) return material.EntityTypeIdTitle;
                        break;
                    case ConditionObjectType.Prop:
                        var property = Model.Properties.GetById(id);
                        if (property != null) return property.EntityTypeIdTitle;
                        break;
                    case ConditionObjectType.Component:
                        var component = Model.Components.GetById(id);
                        if (component != null) return component.EntityTypeIdTitle;
                        break;
                    case ConditionObjectType.Elements:
                        return id.ToString();
                    case ConditionObjectType.Nodes:
                        return id.ToString();
                    case ConditionObjectType.Constraint:
                        var constraint = Model.Constraints.GetById(id);
                        if (constraint != null) return constraint.EntityTypeIdTitle;
                        break;
                    case ConditionObjectType.FemLoad:
                        var femLoad = Model.FemapLoads.GetById(id);
                        if (femLoad != null) return femLoad.EntityTypeIdTitle;
                        break;
                    case ConditionObjectType.Sections:
                        var section = recognitionTools.StiffenedPanelFinder.Sections.GetById(id);
                        if (section != null) return section.IdTitle;
                        break;
                    case ConditionObjectType.SectionXObsolete:
                    case ConditionObjectType.SectionYObsolete:
                    case ConditionObjectType.SectionZObsolete:
                    case ConditionObjectType.SectionCustomObsolete:
                        return Resources.Report_Section;
                    case ConditionObjectType.Group:
                        // Groups are fetched from the FEM application on every call rather than
                        // from the model. SingleOrDefault throws if two groups share the ID, and
                        // that exception is swallowed by the catch below.
                        var groups = Context.Get().FemApplication().GetGroups();
                        var group = groups.SingleOrDefault(g => g.Id == id);
                        return group == null ? string.Format(Resources.ObjectNotFound, Context.Get().GetSingleGroupTitle()) : group.EntityTypeIdTitle;
                    case ConditionObjectType.AllWelds:
                        return Resources.AllWelds;
                    case ConditionObjectType.AllWeldsintersection:
                        return Resources.Selector_All_Welds_Intersection;
                    case ConditionObjectType.AllWeldsWithoutIntersection:
                        return Resources.Selector_All_Welds_Without_Intersection;
                    case ConditionObjectType.AllWeldsTips:
                        return Resources.Selector_All_Welds_Tips;
                    case ConditionObjectType.AllWeldsExceptions:
                        return Resources.Selector_All_Welds_Exceptions;
                    case ConditionObjectType.AllWeldsExceptionsAndFreeEdges:
                        return Resources.Selector_All_Welds_Exceptions_Free_Edge;
                    case ConditionObjectType.BeamMembers:
                        var beamMember = recognitionTools.BeamMemberFinder.BeamMembers.GetById(id);
                        if (beamMember != null) return beamMember.Title;
                        break;
                    case ConditionObjectType.BeamSections:
                        var beamSection = recognitionTools.BeamSectionsFinder.BeamSections.FirstOrDefault(x => x.Id == id);
                        if (beamSection != null) return beamSection.IdTitle;
                        break;
                    case ConditionObjectType.SelectedWelds:
                        var weld = recognitionTools.WeldFinder.Welds.GetById(id);
                        if (weld != null) return weld.IdTitle;
                        break;
                    case ConditionObjectType.SelectedConnections:
                        var connection = recognitionTools.ConnectionFinder.Connections.GetById(id);
                        if (connection != null) return connection.IdTitle;
                        break;
                    case ConditionObjectType.Joints:
                        // Joints are kept in a dictionary keyed by ID. The text shows the joint's
                        // nodal description followed by its type description in brackets.
                        if (recognitionTools.JointFinder.Joints.TryGetValue(id, out IComplexJoint joint))
                            return $"{joint.NodalDescription} [{joint.GetSingleTypeDescription()}]";
                        break;

                }
            }
            catch (Exception)
            {
                // Lookup failures must not break building a description, so any exception becomes
                // an empty part.
                return "";
            }
            return "";
        }
        /// <summary>
        /// Joins the short description of every stored ID with ", " and no trailing separator, for
        /// example [3, 4, 5] gives "d3, d4, d5". Callers pass it fewer than four IDs, but the
        /// method itself walks the whole array.
        /// </summary>
        private string GetFirstItemsShortDescription(IRecognitionTools recognitionTools)
        {
            string desc = "";
            for (int cnt = 0; cnt < ObjectIDs.Length; cnt++)
            {
                desc += GetSingleItemShortDescription(ObjectIDs[cnt], recognitionTools) + (cnt == ObjectIDs.Length - 1 ? "" : ", ");
            }
            return desc;
        }
        /// <summary>
        /// Reports whether the stored list covers every object of its kind by comparing counts
        /// only, not IDs. Six IDs against six materials counts as all selected even if some stored
        /// IDs no longer exist. Type and shape conditions compare against DaltedorConstants tables,
        /// not the local title arrays.
        /// </summary>
        public override bool AllSelected(MeshType meshType, IRecognitionTools recognitionTools)
        {
            switch (ObjectType)
            {
                case ConditionObjectType.ElementType:
                    return ObjectIDs.Length == DaltedorConstants.ElemTypesTitles.Length;
                case ConditionObjectType.ElementTopology:
                    return ObjectIDs.Length == DaltedorConstants.ElemTopologyTitles.Length;
                case ConditionObjectType.Material:
                    return ObjectIDs.Length == Model.Materials.Count;
                case ConditionObjectType.Prop:
                    return ObjectIDs.Length == Model.Properties.Count;
                case ConditionObjectType.Elements:
                    return ObjectIDs.Length == Model.Elements.Count;
                case ConditionObjectType.Nodes:
                    return ObjectIDs.Length == Model.Nodes.Count;
                // These kinds never count as all selected, so callers always evaluate them through
                // Entities.
                case ConditionObjectType.Component:
                case ConditionObjectType.Group:
                case ConditionObjectType.Constraint:
                case ConditionObjectType.FemLoad:
                case ConditionObjectType.SectionXObsolete:
                case ConditionObjectType.SectionYObsolete:
                case ConditionObjectType.SectionZObsolete:
                case ConditionObjectType.SectionCustomObsolete:
                case ConditionObjectType.BeamMembers:
                case ConditionObjectType.SelectedWelds:
                case ConditionObjectType.Joints:
                case ConditionObjectType.Sections:
                case ConditionObjectType.BeamSections:
                case ConditionObjectType.SelectedConnections:
                case ConditionObjectType.AllWelds:
                case ConditionObjectType.AllWeldsintersection:
                case ConditionObjectType.AllWeldsWithoutIntersection:
                case ConditionObjectType.AllWeldsTips:
                case ConditionObjectType.AllWeldsExceptionsAndFreeEdges:
                case ConditionObjectType.AllWeldsExceptions:
                case ConditionObjectType.AllWeldsFreeEdges:
                    return false;
                // Any kind added to the enum but not listed above throws here, so new kinds must
                // be added to this switch.
                default: throw new ArgumentOutOfRangeException();
            }
        }
        /// <summary>
        /// Resolves the condition to element IDs or node IDs, depending on meshType. Most kinds
        /// gather elements first and map them to their nodes when nodes are asked for. Constraints,
        /// loads and explicit node lists start from nodes instead. Recognition-based kinds return
        /// an empty array when their finder or collection is null, and kinds that are not handled
        /// also return an empty array.
        /// </summary>
        public override int[] Entities(MeshType meshType, EntityIndexSelector entitySelector, IRecognitionTools recognitionTools)
        {
            switch (ObjectType)
            {
                case ConditionObjectType.Material:
                    return GetEntitiesByMaterial(meshType);
                case ConditionObjectType.Prop:
                    return GetEntitiesByProps(meshType);
                case ConditionObjectType.Component:
                    return GetEntitiesByComponents(meshType);
                // Shape IDs are matched against the model's own elements, then turned into nodes
                // if needed.
                case ConditionObjectType.ElementTopology:
                    {
                        var idsEls = GetEntitiesByShapes();
                        return (meshType == MeshType.Node ? Model.GetNodesByElements(idsEls) : idsEls);
                    }
                case ConditionObjectType.ElementType:
                    {
                        var idsEls = GetEntitiesByTypes();
                        return (meshType == MeshType.Node ? Model.GetNodesByElements(idsEls) : idsEls);
                    }
                case ConditionObjectType.Group:
                    return GetEntitiesByGroups(meshType);
                case ConditionObjectType.Elements:
                    return GetElementIDs(meshType);
                case ConditionObjectType.Nodes:
                    return GetNodeIDs(meshType);
                case ConditionObjectType.Constraint:
                    return GetConstraintNodes(meshType);
                case ConditionObjectType.FemLoad:
                    return GetFemLoadNodes(meshType);
                case ConditionObjectType.Sections:
                    {
                        var idsEls = recognitionTools.StiffenedPanelFinder.GetSectionsElements(Model, ObjectIDs);
                        return (meshType == MeshType.Node ? Model.GetNodesByElements(idsEls) : idsEls);
                    }
                case ConditionObjectType.AllWelds:
                    // Welds are available only after recognition. Without a weld finder the
                    // condition selects nothing instead of failing.
                    if (recognitionTools.WeldFinder == null) return new int[0];
                    return meshType == MeshType.Element
                        ? recognitionTools.WeldFinder.GetAllWeldsElements(Model).ToArray()
                        : recognitionTools.WeldFinder.GetAllWeldsNodes(Model).ToArray();
                case ConditionObjectType.AllWeldsintersection:
                    if (recognitionTools.WeldFinder == null) return new int[0];
                    return recognitionTools.WeldFinder.GetWeldsIntersections(meshType).ToArray();
                case ConditionObjectType.AllWeldsWithoutIntersection:
                    if (recognitionTools.WeldFinder == null) return new int[0];
                    return recognitionTools.WeldFinder.GetWeldsWithoutIntersections(Model, meshType).ToArray();
                case ConditionObjectType.AllWeldsTips:
                    if (recognitionTools.WeldFinder == null) return new int[0];
                    return recognitionTools.WeldFinder.GetWeldsTips(Model, meshType).ToArray();
                // Joins the weld finder's exception free-edge elements with every free-edge
                // element of the model. Distinct drops elements present in both, so with [1, 2]
                // and [2, 3] the result is [1, 2, 3] before any node mapping.
                case ConditionObjectType.AllWeldsExceptionsAndFreeEdges:
                    if (recognitionTools.WeldFinder == null) return new int[0];
                    var elIdsFree = recognitionTools.WeldFinder.GetAllWeldsExceptionsFreeEdge(Model);
                    elIdsFree.AddRange(RecognitionMethods.GetElementsFreeEdge(Model));
                    elIdsFree = elIdsFree.Distinct().ToList();
                    return meshType == MeshType.Node ? Model.GetNodesByElements(elIdsFree) : elIdsFree.ToArray();
                case ConditionObjectType.AllWeldsExceptions:
                    if (recognitionTools.WeldFinder == null) return new int[0];
                    var elIds = recognitionTools.WeldFinder.WeldExceptionElementIds.ToArray();
                    return meshType == MeshType.Node ? Model.GetNodesByElements(elIds) : elIds;
                // Each member gives its own elements or nodes. Distinct then merges IDs shared by
                // adjacent members, for example a node at a member joint.
                case ConditionObjectType.BeamMembers:
                    if (recognitionTools.BeamMemberFinder?.BeamMembers == null) return new int[0];
                    return recognitionTools.BeamMemberFinder.BeamMembers.GetEntities(ObjectIDs)
                        .SelectMany(m => meshType == MeshType.Element ? m.ElementsIds.ToArray() : m.GetAllNodesIds(Model)).Distinct().ToArray();
                case ConditionObjectType.BeamSections:
                    if (recognitionTools.BeamSectionsFinder?.BeamSections == null) return new int[0];
                    var vsections = recognitionTools.BeamSectionsFinder.BeamSections.Where(x => ObjectIDs.Contains(x.Id));
                    return vsections.SelectMany(m => meshType == MeshType.Element ? m.ElementIds.ToArray() : Model.GetNodesByElements(m.ElementIds)).Distinct().ToArray();
                case ConditionObjectType.SelectedWelds:
                    if (recognitionTools.WeldFinder?.Welds == null) return new int[0];
                    return recognitionTools.WeldFinder.Welds.GetEntities(ObjectIDs)
                        .SelectMany(w => meshType == MeshType.Element ? w.ElementsIds.ToArray() : w.NodeIDs.ToArray()).Distinct().ToArray();
                case ConditionObjectType.SelectedConnections:
                    if (recognitionTools.ConnectionFinder?.Connections == null) return new int[0];
                    return recognitionTools.ConnectionFinder.Connections.GetEntities(ObjectIDs)
                        .SelectMany(w => meshType == MeshType.Element ? w.ElementIDs.ToArray() : w.JointNodes.ToArray()).Distinct().ToArray();
                // In element mode a joint gives its element IDs. In node mode it gives only its
                // single NodeId, so a joint never adds more than one node.
                case ConditionObjectType.Joints:
                    if (recognitionTools.JointFinder?.Joints == null) return new int[0];
                    return recognitionTools.JointFinder.Joints.Where(kvp => ObjectIDs.Contains(kvp.Key)).
                        SelectMany(j => meshType == MeshType.Element ? j.Value.GetElementIds() : new int[] { j.Value.NodeId }).Distinct().ToArray();
                default:
                    return new int[0];
            }
        }
        /// <summary>
        /// Element type IDs are stored zero-based, matching the index into ElementTypesTitles,
        /// while NastranElementType starts one higher. Stored 0 is passed as 1, stored 4 as 5. The
        /// FEM application then returns the element IDs of those types.
        /// </summary>
        private int[] GetEntitiesByTypes()
        {
            var types = new NastranElementType[ObjectIDs.Length];
            for (int cnt = 0; cnt < ObjectIDs.Length; cnt++)
            {
                types[cnt] = (NastranElementType)(ObjectIDs[cnt] + 1);
            }
            return Context.Get().FemApplication().GetElementsByTypes(types);
        }
        /// <summary>
        /// A HashSet makes each element's shape check constant-time while all model elements are
        /// scanned. The result follows the model's element order.
        /// </summary>
        private int[] GetEntitiesByShapes()
        {
            var topologies = new HashSet<ElementTopology>();
            foreach (int id in ObjectIDs)
            {
                // Each ID is cast through byte before becoming ElementTopology, so only its low
                // eight bits are kept.
                topologies.Add((ElementTopology)(byte)id);
            }
            return Model.Elements.Where(e => topologies.Contains(e.Topology)).Select(e => e.Id).ToArray();
        }
        /// <summary>
        /// Collects the nodes of each stored constraint from the FEM application, looking the
        /// constraint up by ID in the model. In node mode the list is returned as gathered, with no
        /// removal of nodes shared by two constraints. In element mode the elements attached to
        /// those nodes are returned.
        /// </summary>
        private int[] GetConstraintNodes(MeshType meshType)
        {
            var nodeIds = new List<int>();
            foreach (int id in ObjectIDs)
            {
                var nodesIdsPerConstraint = Context.Get().FemApplication().GetConstraintNodes(Model.Constraints.GetById(id));
                nodeIds.AddRange(nodesIdsPerConstraint);
            }
            return meshType == MeshType.Node ? nodeIds.ToArray() : Model.GetElementsByNodes(nodeIds).ToArray();
        }
        /// <summary>
        /// A load can act on nodes and on elements, so both lists are gathered for every stored
        /// load. The requested mesh type then adds the other side: node mode adds the nodes of
        /// loaded elements, and element mode adds the elements on loaded nodes. No duplicate
        /// removal is done in either mode.
        /// </summary>
        private int[] GetFemLoadNodes(MeshType meshType)
        {
            var nodeIds = new List<int>();
            var nodeIdsPerConstraint = new List<int>();
            var elementIdsPerConstraint = new List<int>();
            var elementIds = new List<int>();
            foreach (int id in ObjectIDs)
            {
                // The two per-load lists are reused across iterations and passed by ref, so they
                // are cleared first. Without this each load would add again the entities of every
                // earlier load.
                nodeIdsPerConstraint.Clear();
                elementIdsPerConstraint.Clear();
                Context.Get().FemApplication().GetFemLoadEntities(Model.FemapLoads.GetById(id), ref nodeIdsPerConstraint,
                    ref elementIdsPerConstraint);
                nodeIds.AddRange(nodeIdsPerConstraint.ToArray());
                elementIds.AddRange(elementIdsPerConstraint.ToArray());
            }
            // For one load on nodes [1, 2] and one on element [7], node mode returns [1, 2] plus
            // the nodes of element 7, and element mode returns [7] plus the elements touching
            // nodes 1 and 2.
            if (meshType == MeshType.Node)
            {
                nodeIds.AddRange(Model.GetNodesByElements(elementIds));
                return nodeIds.ToArray();
            }
            elementIds.AddRange(Model.GetElementsByNodes(nodeIds.ToArray()));
            return elementIds.ToArray();
        }
        /// <summary>
        /// Finds elements by material first. Nodes come from those elements, so a node is selected
        /// when any element using one of the materials touches it.
        /// </summary>
        private int[] GetEntitiesByMaterial(MeshType meshType)
        {
            var idsEls = Model.GetElementsByMaterial(ObjectIDs).ToArray();
            return meshType == MeshType.Element ? idsEls : Model.GetNodesByElements(idsEls);
        }
        /// <summary>
        /// Explicit element lists are returned unchanged in element mode, as the stored array
        /// itself, and turned into their nodes otherwise.
        /// </summary>
        private int[] GetElementIDs(MeshType meshType)
        {
            return meshType == MeshType.Element ? ObjectIDs : Model.GetNodesByElements(ObjectIDs);
        }
        /// <summary>
        /// Explicit node lists are returned unchanged in node mode, as the stored array itself, and
        /// turned into the elements that use those nodes otherwise.
        /// </summary>
        private int[] GetNodeIDs(MeshType meshType)
        {
            return meshType == MeshType.Node ? ObjectIDs : Model.GetElementsByNodes(ObjectIDs).ToArray();
        }
        /// <summary>
        /// Same flow as the material case: the elements that carry the stored properties, or the
        /// nodes of those elements.
        /// </summary>
        private int[] GetEntitiesByProps(MeshType meshType)
        {
            var elementIDs = Model.GetElementsByProperty(ObjectIDs);
            return meshType == MeshType.Node ? Model.GetNodesByElements(elementIDs).ToArray() : elementIDs.ToArray();
        }
        private int[] GetEntitiesByComponents(MeshType meshType)
        {
            return GetEntitiesIDsFromComponents(ObjectIDs, meshType);
        }
        private int[] GetEntitiesByGroups(MeshType meshType)
        {
            return GetEntitiesIDsFromGroups(ObjectIDs, meshType);
        }
        /// <summary>
        /// Asks each component for its items of the requested type and merges them. Components
        /// missing from the model are skipped instead of failing. Distinct removes IDs held by more
        /// than one component.
        /// </summary>
        private int[] GetEntitiesIDsFromComponents(IList<int> componentIDs, MeshType destinationType)
        {
            var resultIDs = new List<int>();
            foreach (var componentId in componentIDs)
            {
                var component = Model.Components.GetById(componentId);
                if (component == null)
                {
                    continue;
                }
                var entityIDs = component.GetItemsByType(destinationType);
                if (entityIDs.Length == 0)
                {
                    continue;
                }
                resultIDs.AddRange(entityIDs);
            }
            return resultIDs.Distinct().ToArray();
        }
        /// <summary>
        /// Groups are read through the FEM application. An EntityIdTitle with empty title fields is
        /// built just to pass the group ID. Results from all groups are merged and deduplicated.
        /// </summary>
        private int[] GetEntitiesIDsFromGroups(IList<int> groupIDs, MeshType destinationType)
        {
            var resultIDs = new List<int>();
            foreach (var groupId in groupIDs)
            {
                var entityIDs = Context.Get().FemApplication().GetEntitiesFromGroup(new EntityIdTitle(groupId, "", ""), destinationType);
                if (entityIDs.Length != 0)
                    resultIDs.AddRange(entityIDs);
            }
            return resultIDs.Distinct().ToArray();
        }
        /// <summary>
        /// Builds an independent condition of the same kind with the same operation, component
        /// value and IDs. The ID array is copied element by element, so editing it in the clone
        /// leaves the original alone. The component objects themselves are shared, and the clone
        /// subscribes to them separately. Handlers attached to the original's ComponentsChanged are
        /// not carried over.
        /// </summary>
        public override object Clone()
        {
            var cloneItem = new ConditionObject(Model, ObjectType)
            {
                Operation = Operation,
                ComponentId = ComponentId,
                ObjectIDs = new int[ObjectIDs.Length],
            };
            for (int cnt = 0; cnt < ObjectIDs.Length; cnt++)
            {
                cloneItem.ObjectIDs[cnt] = ObjectIDs[cnt];
            }
            cloneItem._componentsObjects.AddRange(_componentsObjects);
            // Without this the clone would hold components but never raise ComponentsChanged when
            // they change.
            cloneItem.RegisterComponentEvents();
            return cloneItem;
        }
        /// <summary>
        /// Takes the operation and IDs from another condition, which must be a ConditionObject or
        /// the cast throws. The kind of this condition is not changed.
        /// </summary>
        public override void Edit(ICondition condition)
        {
            var conditionObject = (ConditionObject)condition;
            Operation = conditionObject.Operation;
            // The array reference is taken over, not copied, so both conditions hold the same ID
            // array afterwards.
            ObjectIDs = conditionObject.ObjectIDs;
            // Component objects are rebuilt only when the source is a component condition. Old
            // handlers are removed first so the previous components stop raising ComponentsChanged
            // for this condition.
            if (conditionObject.ObjectType == ConditionObjectType.Component)
            {
                UnRegisterComponentEvents();
                _componentsObjects.Clear();
                _componentsObjects.AddRange(Model.Components.GetEntities(ObjectIDs));
                RegisterComponentEvents();
            }
        }
        #region UI
        /// <summary>
        /// Group IDs in the FEM application's order. That order must match GetGroupTitles and
        /// GetCheckedGroupItems, since the three arrays are read side by side.
        /// </summary>
        private static int[] GetGroupIds()
        {
            var groups = Context.Get().FemApplication().GetGroups();
            return groups.Select(g => g.Id).ToArray();
        }
        private static string[] GetGroupTitles()
        {
            var groups = Context.Get().FemApplication().GetGroups();
            return groups.Select(g => g.Title).ToArray();
        }
        /// <summary>
        /// One flag per application group in the same order as GetGroupIds. A stored ID with no
        /// matching group is ignored instead of failing. With groups [10, 20, 30] and stored [30,
        /// 99], the result is [false, false, true].
        /// </summary>
        private bool[] GetCheckedGroupItems()
        {
            var groups = Context.Get().FemApplication().GetGroups();
            var groupsIds = groups.Select(g => g.Id).ToArray();
            var result = new bool[groupsIds.Length];
            foreach (var objId in ObjectIDs)
            {
                // Array.IndexOf returns -1 for IDs missing from the group list, and the check
                // below skips them.
                int itemIdx = Array.IndexOf(groupsIds, objId);
                if (itemIdx > -1) result[itemIdx] = true;
            }
            return result;
        }
        /// <summary>
        /// Uses each stored ID directly as the index of its flag. The array has one slot per title
        /// in ElementTypesTitles.
        /// </summary>
        private bool[] GetCheckedElementTypesItems()
        {
            var result = new bool[ElementTypesTitles.Length];
            foreach (var id in ObjectIDs)
            {
                result[id] = true;
            }
            return result;
        }
        /// <summary>
        /// IDs for the shape picker, one per title, counting from 1: 1 to 13 for the 13 shapes.
        /// </summary>
        private static int[] GetElementTopologyIds()
        {
            var ids = new int[ElementTopologyTitles.Length];
            for (int i = 0; i < ElementTopologyTitles.Length; i++)
            {
                ids[i] = i + 1;
            }
            return ids;
        }
        /// <summary>
        /// IDs for the element type picker, one per title, counting from 1: 1 to 38.
        /// </summary>
        private static int[] GetElementTypesIds()
        {
            var ids = new int[ElementTypesTitles.Length];
            for (int i = 0; i < ElementTypesTitles.Length; i++)
            {
                ids[i] = i + 1;
            }
            return ids;
        }
        /// <summary>
        /// Uses each stored ID directly as an index into an array with one flag per shape title.
        /// </summary>
        private bool[] GetCheckShapeItems()
        {
            var result = new bool[ElementTopologyTitles.Length];
            foreach (var objId in ObjectIDs)
            {
                result[objId] = true;
            }
            return result;
        }
        /// <summary>
        /// Candidate IDs for the picker of this kind. It reads the model passed in and the
        /// recognition tools rather than the stored condition IDs, and its order should match
        /// GetItemsTitles and GetCheckedItems. Recognition-based kinds assume their finder is
        /// present.
        /// </summary>
        public int[] GetItemsIds(IModel model, IRecognitionTools recognitionTools)
        {
            switch (ObjectType)
            {
                case ConditionObjectType.Material:
                    return model.Materials.GetIds();
                case ConditionObjectType.Prop:
                    return model.Properties.GetIds();
                case ConditionObjectType.Component:
                    return model.Components.GetIds();
                case ConditionObjectType.ElementTopology:
                    return GetElementTopologyIds();
                case ConditionObjectType.ElementType:
                    return GetElementTypesIds();
                case ConditionObjectType.Group:
                    return GetGroupIds();
                case ConditionObjectType.Constraint:
                    return model.Constraints.GetIds();
                case ConditionObjectType.FemLoad:
                    return model.FemapLoads.GetIds();
                case ConditionObjectType.Elements:
                    return model.Elements.GetIds();
                case ConditionObjectType.Sections:
                    return recognitionTools.StiffenedPanelFinder.Sections.GetIds();
                case ConditionObjectType.BeamMembers:
                    return recognitionTools.BeamMemberFinder.BeamMembers.GetIds();
                case ConditionObjectType.BeamSections:
                    return recognitionTools.BeamSectionsFinder.BeamSections.GetIds();
                case ConditionObjectType.SelectedWelds:
                    return recognitionTools.WeldFinder.Welds.GetIds();
                case ConditionObjectType.SelectedConnections:
                    return recognitionTools.ConnectionFinder.Connections.GetIds();
                case ConditionObjectType.Joints:
                    return recognitionTools.JointFinder.Joints.Keys.ToArray();
                // Kinds without a list of candidates here, including nodes and the all-welds
                // kinds, get an empty array.
                default:
                    return new int[0];
            }
        }
        /// <summary>
        /// Titles for the same picker, expected in the same order as GetItemsIds. Joint titles are
        /// the type description of each dictionary value, enumerated in the same order as the joint
        /// keys.
        /// </summary>
        public string[] GetItemsTitles(IModel model, IRecognitionTools recognitionTools)
        {
            switch (ObjectType)
            {
                case ConditionObjectType.Material:
                    return model.Materials.GetTitles();
                case ConditionObjectType.Prop:
                    return model.Properties.GetTitles();
                case ConditionObjectType.Component:
                    return model.Components.GetTitles();
                case ConditionObjectType.ElementTopology:
                    return ElementTopologyTitles;
                case ConditionObjectType.ElementType:
                    return ElementTypesTitles;
                case ConditionObjectType.Group:
                    return GetGroupTitles();
                case ConditionObjectType.Constraint:
                    return model.Constraints.GetTitles();
                case ConditionObjectType.FemLoad:
                    return model.FemapLoads.GetTitles();
                case ConditionObjectType.Sections:
                    return recognitionTools.StiffenedPanelFinder.Sections.GetTitles();
                case ConditionObjectType.BeamMembers:
                    return recognitionTools.BeamMemberFinder.BeamMembers.GetTitles();
                case ConditionObjectType.SelectedWelds:
                    return recognitionTools.WeldFinder.Welds.GetTitles();
                case ConditionObjectType.SelectedConnections:
                    return recognitionTools.ConnectionFinder.Connections.GetTitles();
                case ConditionObjectType.Joints:
                    return recognitionTools.JointFinder.Joints.Select(kvp => kvp.Value.GetSingleTypeDescription()).ToArray();
                case ConditionObjectType.BeamSections:
                    return recognitionTools.BeamSectionsFinder.BeamSections.GetTitles();
                default:
                    return new string[0];
            }
        }
        /// <summary>
        /// One checked flag per candidate in picker order, true when the candidate's ID is stored.
        /// This switch uses the derived Type, so all four obsolete section kinds and Sections read
        /// the stiffened panel sections collection.
        /// </summary>
        public bool[] GetCheckedItems(IRecognitionTools recognitionTools)
        {
            switch (Type)
            {
                case ConditionType.Materials:
                    return GetCheckedItems(Model.Materials);
                case ConditionType.Props:
                    return GetCheckedItems(Model.Properties);
                case ConditionType.Components:
                    return GetCheckedItems(Model.Components);
                case ConditionType.FemLoad:
                    return GetCheckedItems(Model.FemapLoads);
                case ConditionType.Constraint:
                    return GetCheckedItems(Model.Constraints);
                case ConditionType.Sections:
                    return GetCheckedItems(recognitionTools.StiffenedPanelFinder.Sections);
                case ConditionType.ElementShapes:
                    return GetCheckShapeItems();
                case ConditionType.ElementTypes:
                    return GetCheckedElementTypesItems();
                case ConditionType.Groups:
                    return GetCheckedGroupItems();
                case ConditionType.BeamMembers:
                    // The cast picks the ICollectionId overload of GetCheckedItems for the beam
                    // member collection.
                    return GetCheckedItems((ICollectionId<IBeamMember>)recognitionTools.BeamMemberFinder.BeamMembers);
                case ConditionType.BeamSections:
                    return GetCheckedItems(recognitionTools.BeamSectionsFinder.BeamSections);
                case ConditionType.SelectedWelds:
                    return GetCheckedItems(recognitionTools.WeldFinder.Welds);
                case ConditionType.SelectedConnections:
                    return GetCheckedItems(recognitionTools.ConnectionFinder.Connections);
                case ConditionType.Joints:
                    return GetCheckedJoints(recognitionTools.JointFinder);
                // Explicit element and node lists and the all-welds kinds have no check list, so
                // they fall through to an empty array.
                case ConditionType.Elements:
                case ConditionType.Nodes:
                case ConditionType.AllWelds:
                case ConditionType.SectionsXObsolete:
                case ConditionType.AllWeldsIntersection:
                case ConditionType.AllWeldsWithoutIntersection:
                case ConditionType.AllWeldsTips:
                case ConditionType.AllWeldsExceptions:
                case ConditionType.AllWeldsExceptionsAndFreeEdges:
                    break;
            }
            return new bool[0];
        }
        /// <summary>
        /// The flag order follows the dictionary's key order, the same order GetItemsIds uses
        /// through Joints.Keys. With keys [4, 9, 12] and stored [9], the result is [false, true,
        /// false].
        /// </summary>
        private bool[] GetCheckedJoints(IJointFinder jointFinder)
        {
            var result = new bool[jointFinder.Joints.Count];
            for (int i = 0; i < jointFinder.Joints.Count; i++)
            {
                if (ObjectIDs.Contains(jointFinder.Joints.Keys.ElementAt(i))) result[i] = true;
            }
            return result;
        }
        /// <summary>
        /// Index-aligned flags for a collection that only exposes IDs. Contains scans the stored
        /// IDs for each item.
        /// </summary>
        private bool[] GetCheckedItems<T>(ICollectionId<T> items)
            where T : IEntityIdTitle
        {
            var result = new bool[items.Count];
            for (int i = 0; i < items.Count; i++)
            {
                if (ObjectIDs.Contains(items[i].Id)) result[i] = true;
            }
            return result;
        }
        /// <summary>
        /// Same check for collections that also carry titles. Kept as a separate overload so both
        /// collection interfaces are accepted.
        /// </summary>
        private bool[] GetCheckedItems<T>(ICollectionIdTitle<T> items)
            where T : IEntityIdTitle
        {
            var result = new bool[items.Count];
            for (int cnt = 0; cnt < items.Count; cnt++)
            {
                if (ObjectIDs.Contains(items[cnt].Id)) result[cnt] = true;
            }
            return result;
        }
        #endregion
        #region Save,Load
        /// <summary>
        /// Reads fields in exactly the order Save writes them: base data, kind as Int32, component
        /// value, ID count, then each ID. Reading in any other order would shift every later value.
        /// </summary>
        public override bool LoadData(BinaryReader binaryReader)
        {
            base.LoadData(binaryReader);
            // The kind is read before the IDs because it decides whether component objects must be
            // looked up afterwards.
            ObjectType = (ConditionObjectType)binaryReader.ReadInt32();
            ComponentId = binaryReader.ReadInt32();
            int length = binaryReader.ReadInt32();
            ObjectIDs = new int[length];
            for (int cnt = 0; cnt < length; cnt++)
            {
                ObjectIDs[cnt] = binaryReader.ReadInt32();
            }

            // A loaded component condition needs live component objects so it can watch them for
            // removal or change.
            if (ObjectType == ConditionObjectType.Component)
            {
                // Removes handlers from any components held before loading, so a condition that is
                // loaded again does not keep old subscriptions.
                UnRegisterComponentEvents();
                _componentsObjects.Clear();
                _componentsObjects.AddRange(Model.Components.GetEntities(ObjectIDs));
                RegisterComponentEvents();
            }
            return true;
        }
        /// <summary>
        /// Raised whenever a watched component is removed or updated, so listeners can refresh
        /// anything derived from this condition.
        /// </summary>
        public event CountChangedEventHandler ComponentsChanged;
        /// <summary>
        /// Hooks each held component's removal and update events to ComponentChanged. Calling it
        /// twice without UnRegisterComponentEvents in between would raise ComponentsChanged twice
        /// per change.
        /// </summary>
        void RegisterComponentEvents()
        {
            if (_componentsObjects == null) return;
            foreach (var component in _componentsObjects)
            {
                component.EntityRemoved += ComponentChanged;
                component.EntityUpdated += ComponentChanged;
            }
        }
        /// <summary>
        /// Forwards both component events without passing on the entity, so listeners learn only
        /// that some watched component changed.
        /// </summary>
        void ComponentChanged(IEntityId entity)
        {
            ComponentsChanged?.Invoke();
        }
        /// <summary>
        /// Must run while the list still holds the previously subscribed components, that is before
        /// it is cleared.
        /// </summary>
        void UnRegisterComponentEvents()
        {
            if (_componentsObjects == null) return;
            foreach (var component in _componentsObjects)
            {
                component.EntityRemoved -= ComponentChanged;
                component.EntityUpdated -= ComponentChanged;
            }
        }
        /// <summary>
        /// Upgrades the four obsolete section kinds to the current Sections kind. Each old ID is
        /// paired with the section type its kind implies and looked up in the finder's old-to-new
        /// map. IDs without a mapping are dropped. For an X condition with [3, 4] and only (3,
        /// Frame) mapped to 10, the result is Sections with [10]. Other kinds are left unchanged.
        /// </summary>
        public void ConvertSections(IRecognitionTools recognitionTools)
        {
            if (ObjectType != ConditionObjectType.SectionXObsolete && ObjectType != ConditionObjectType.SectionYObsolete &&
                ObjectType != ConditionObjectType.SectionZObsolete &&
                ObjectType != ConditionObjectType.SectionCustomObsolete) return;
            // Without a map the condition keeps its obsolete kind, so a later call can still
            // convert it once a map exists.
            if (recognitionTools.StiffenedPanelFinder.OldToNewSectionIds == null) return;
            var sectionType = GetSectionTypeByObjectType();
            var vtIdsNew = new List<int>();
            foreach (var vtId in ObjectIDs)
            {
                // Tuples compare by value, so a freshly built key finds an entry stored under an
                // equal pair.
                var tup = new Tuple<int, SectionType>(vtId, sectionType);
                if (recognitionTools.StiffenedPanelFinder.OldToNewSectionIds.ContainsKey(tup))
                    vtIdsNew.Add(recognitionTools.StiffenedPanelFinder.OldToNewSectionIds[tup]);
            }
            // The kind is switched only after all IDs are translated, because
            // GetSectionTypeByObjectType depends on the old kind.
            ObjectIDs = vtIdsNew.ToArray();
            ObjectType = ConditionObjectType.Sections;
        }
        /// <summary>
        /// The X, Y, Z and custom obsolete kinds map to the Frame, Longitudinal, Deck and Custom
        /// section types. Any other kind returns (SectionType)(-1), which ConvertSections never
        /// asks for because it returns early.
        /// </summary>
        private SectionType GetSectionTypeByObjectType()
        {
            switch (ObjectType)
            {
                case ConditionObjectType.SectionXObsolete:
                    return SectionType.Frame;
                case ConditionObjectType.SectionYObsolete:
                    return SectionType.Longitudinal;
                case ConditionObjectType.SectionZObsolete:
                    return SectionType.Deck;
                case ConditionObjectType.SectionCustomObsolete:
                    return SectionType.Custom;
            }
            return (SectionType)(-1);
        }
        /// <summary>
        /// Writes base data, the kind as Int32, the component value, the ID count and then each ID.
        /// LoadData reads them back in that order.
        /// </summary>
        public override bool Save(BinaryWriter binaryWriter)
        {
            base.Save(binaryWriter);
            binaryWriter.Write((int)ObjectType);
            binaryWriter.Write(ComponentId);
            binaryWriter.Write(ObjectIDs.Length);
            foreach (var id in ObjectIDs)
            {
                binaryWriter.Write(id);
            }
            return true;
        }
        #endregion
        /// <summary>
        /// Two conditions are equal when the base comparison passes, the kinds match, the ID arrays
        /// have the same length and every ID of the other is found among this one's. Order is
        /// ignored, and duplicates are only partly checked: [1, 2, 2] and [1, 1, 2] compare equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            // The base comparison runs first, and the cast below relies on it having passed for
            // this object.
            if (!base.Equals(obj)) return false;
            var other = (ConditionObject)obj;
            if (ObjectType != other?.ObjectType) return false;
            // The length check is cheap and rules out most mismatches before the hash set is
            // built.
            if (ObjectIDs.Length != other.ObjectIDs.Length) return false;
            var idsHashSet = new HashSet<int>(ObjectIDs);
            var idsDiff = other.ObjectIDs.Where(objectId => !idsHashSet.Contains(objectId));
            return idsDiff.ToArray().Length == 0;
        }
        /// <summary>
        /// Brings the stored IDs in line with the current model. Node and element lists are cut
        /// down to what GetCommonIds returns for the model's collection. Component conditions drop
        /// components that are null or have an ID of zero or less. Other kinds are left as they
        /// are.
        /// </summary>
        public override void Update()
        {
            switch (ObjectType)
            {
                case ConditionObjectType.Nodes:
                    ObjectIDs = Model.Nodes.GetCommonIds(ObjectIDs).ToArray();
                    break;
                case ConditionObjectType.Elements:
                    ObjectIDs = Model.Elements.GetCommonIds(ObjectIDs).ToArray();
                    break;
                case ConditionObjectType.Component:
                    if (_componentsObjects != null)
                    {
                        // The surviving components are gathered before the list is cleared,
                        // because UnRegisterComponentEvents must still see the old list.
                        var existing = _componentsObjects.Where(comp => comp != null && comp.Id > 0).ToList();

                        UnRegisterComponentEvents();
                        _componentsObjects.Clear();
                        _componentsObjects.AddRange(existing);
                        RegisterComponentEvents();

                        // IDs are rebuilt from the surviving components, so ObjectIDs and the
                        // watched components stay in step.
                        ObjectIDs = _componentsObjects.Select(comp => comp.Id).ToArray();
                    }

                    break;
            }
        }
        #endregion
    }
}
