/*
 * Holds a selection condition whose members are typed as text of IDs and ranges, and turns that
 * text into ID lists for one object kind chosen by ObjectType. Nearly every public member first
 * gets the kind's current ID collection through GetCollectionIds and then parses StringIds against
 * it with GetIds, so results follow the live model and recognition tools rather than a stored
 * list. The parsed IDs feed display descriptions, the all-selected test, the element or node IDs
 * the condition selects, and checked-item arrays for pick lists. For components, the resolved
 * component objects are kept and their removed or updated events are re-raised as
 * ComponentsChanged; the ID constructor, Edit and LoadData rebuild that list. Save and LoadData
 * write and read the object kind and the text after the base data, in that order.
 */
using ModelInterface;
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
using ModelInterface.BeamSectionsFinder;
using DALTEDOR.ApplicationLevel;
using DALTEDOR.Collections.Collections;
using DALTEDOR.FEM;
using DALTEDOR.Collections.Collections.Entity;
using SharedResources;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SharedResources.Properties;

namespace DALTEDOR.Model.Selection
{
    /// <summary>
    /// The text is stored as typed and is not parsed when assigned. A StringIds change takes effect
    /// the next time a member parses it, except for the held component list, which only the ID
    /// constructor, Edit and LoadData rebuild.
    /// </summary>
    public class ConditionByText : ConditionBase
    {
        // Constants
        private static readonly string[] ElementTypesTitles = new string[] {
            "Rod", "Bar", "Tube", "Link", "Linear Beam", "Spring/Damper",
            "DOF Spring", "Curved Beam", "Gap", "Plot Only", "Linear Shear Panel",
            "Parabolic Shear Panel", "Linear Membrane", "Parabolic Membrane",
            "Linear Bending Only", "Parabolic Bending Only", "Linear Plate",
            "Parabolic Plate", "Linear Plane Strain", "Parabolic Plane Strain",
            "Linear Laminate Plate", "Parabolic Laminate Plate", "Linear Axisymmetric",
            "Parabolic Axisymmetric", "Linear Solid", "Parabolic Solid", "Mass",
            "Mass Matrix", "Rigid", "Stiffness Matrix", "Curved Tube", "Plot Planar",
            "Slide Line", "Contact", "Linear Axisymmetric Shell",
            "Parabolic Axisymmetric Shell", "Parabolic Beam", "Weld"
        };

        /// <summary>
        /// Display titles for the 13 element topologies, used like the element type table:
        /// pick-list titles, IDs 1 to 13 from GetElementTopologyIds, and direct positions in
        /// GetSingleItemShortDescription and GetCheckShapeItems.
        /// </summary>
        private static readonly string[] ElementTopologyTitles = new string[] {
            "Line, 2-noded", "Line, 3-noded", "Tri, 3-noded", "Tri, 6-noded",
            "Quad, 4-noded", "Quad, 8-noded", "Tetra, 4-noded", "Wedge, 6-noded",
            "Brick, 8-noded", "Point, 1-noded", "Tetra, 10-noded", "Wedge, 15-noded",
            "Brick, 20-noded"
        };

        // Properties
        public string StringIds { get; set; }

        public override bool Editable => true;

        /// <summary>
        /// Chooses which collection the text is read against and how every parsed ID is
        /// interpreted. Changing it without changing the text reinterprets the same numbers as IDs
        /// of another kind.
        /// </summary>
        public ConditionObjectType ObjectType { get; set; }

        /// <summary>
        /// Fixed kind reported to the base condition; GetCheckedItems switches on this value.
        /// </summary>
        public override ConditionType Type => ConditionType.ConditionByText;

        // Fields
        private readonly List<IComponent> _componentsObjects = new List<IComponent>();

        // Constructors
        public ConditionByText(IModel model, ConditionObjectType objectType) : base(model)
        {
            // Leaves StringIds null and resolves no components. Clone follows this constructor
            // with Edit, which copies the text and rebuilds the component list. A null text parses
            // to no IDs, because the Split failure inside GetIds is caught.
            ObjectType = objectType;
        }

        public ConditionByText(IModel model, ConditionOperation operation, string ids, ConditionObjectType objectType)
            : base(model)
        {
            // The operation is applied before the text and kind so the base state is complete
            // before any parsing.
            SetOperation(operation);
            StringIds = ids;
            ObjectType = objectType;
            // Only components are resolved to objects here, so that their events can be watched;
            // every other kind is resolved on demand from the text.
            if (objectType == ConditionObjectType.Component)
            {
                var collectionIds = Model.Components.GetIds();
                // Parsing against the current component IDs drops IDs of components that do not
                // exist, so only existing components are hooked.
                var rangeFromString = GetIds(StringIds, collectionIds);
                _componentsObjects.Clear();
                _componentsObjects.AddRange(Model.Components.GetEntities(rangeFromString));
                // The list was just filled from empty, so no earlier handlers need removing before
                // registering.
                RegisterComponentEvents();
            }
        }

        // Methods (Private)
        private List<int> GetIds(string idsText, int[] collectionIds)
        {
            // Parses the text into the subset of collectionIds it names. Tokens are split on
            // spaces, commas and newlines; 'a-b' adds a through b, 'a:b' adds every collection ID
            // outside a through b, and a plain number adds itself. For collection {1,2,3,4,5,6},
            // the text '1, 3-4 5:6' gives {1}, {3,4} and {1,2,3,4}, which together are 1, 2, 3, 4.
            // The sorted set merges duplicates between tokens.
            SortedSet<int> resultRange = new SortedSet<int>();

            try
            {
                // RemoveEmptyEntries lets separators repeat, as in '1,, 2', without producing
                // empty tokens.
                var splittedByRangeIds = idsText.Split(new[] { '\x20', ',', '\n' }, StringSplitOptions.RemoveEmptyEntries).ToList();
                // Ranges are clamped to the largest collection ID. With an empty collection the
                // maximum is 0, and the final intersection is empty in any case.
                var maxCollectionId = collectionIds.Any() ? collectionIds.Max() : 0;
                foreach (var rangeString in splittedByRangeIds)
                {
                    // The colon test comes first, so a token holding both signs, such as '2-3:5',
                    // goes to the outside branch, where int.Parse('2-3') throws and the catch
                    // below ends parsing.
                    if (rangeString.Contains(":"))
                    {
                        GetOutsideRange(rangeString.Split(':'), collectionIds, maxCollectionId).ForEach(i => resultRange.Add(i));
                    }
                    else if (rangeString.Contains("-"))
                    {
                        // Two or more dashes in one token, as in '1-2-3' or a negative bound like
                        // '-2-5', abandon the whole text: the result is an empty list, returned
                        // without intersecting.
                        if (rangeString.Count(c => c == '-') > 1)
                        {
                            resultRange.Clear();
                            return resultRange.ToList();
                        }
                        // A single dash splits into two parts. For '-5' the first part is empty,
                        // int.Parse throws, and the catch below ends parsing with the IDs gathered
                        // so far.
                        GetInsideRange(rangeString.Split('-'), maxCollectionId).ForEach(i => resultRange.Add(i));
                    }
                    else
                    {
                        // A token that is not an integer, or that overflows Int32, throws here.
                        resultRange.Add(int.Parse(rangeString));
                    }
                }
            }
            catch (Exception) { }
            // A parse failure is swallowed, so IDs from tokens before the bad one are still
            // returned: for '1 x 3' only 1 survives. Intersect keeps the order of collectionIds
            // and drops IDs the collection lacks, so text naming a deleted entity simply selects
            // less.
            return collectionIds.Intersect(resultRange).ToList();
        }

        /// <summary>
        /// Expands a range into consecutive integers, reading only the first and last parts of the
        /// split. The upper bound is clamped to maxCollectionId: with IDs up to 4, '2-9' yields 2,
        /// 3, 4, and '6-9' or '7-3' yield nothing because the start exceeds the clamped end. The
        /// lower bound is not clamped, so '0-3' starts at 0, and the caller's intersection removes
        /// IDs the collection lacks. Parse errors propagate to GetIds.
        /// </summary>
        private List<int> GetInsideRange(IEnumerable<string> range, int maxCollectionId)
        {
            var result = new List<int>();
            int from = int.Parse(range.First());
            int to = int.Parse(range.Last());
            if (to > maxCollectionId)
                to = maxCollectionId;
            if (from > to)
            {
                result.Clear();
                return result;
            }

            try
            {
                int j;
                for (j = from; j <= to; j++)
                    result.Add(j);
                if (j != to + 1)
                    result.Add(to);
            }
            catch (OutOfMemoryException out_ex)
            {
                // If the list cannot grow, the failure is logged and this range contributes no
                // IDs.
                Logger.Log(out_ex);
                result.Clear();
            }
            return result;
        }

        /// <summary>
        /// Returns the collection IDs that lie outside the range: for IDs {1,2,3,4,5} and '2:4' it
        /// returns 1 and 5. A reversed range such as '4:2' gives an empty inside set, so every
        /// collection ID is returned. Extra colons are ignored, because only the first and last
        /// parts are read.
        /// </summary>
        private List<int> GetOutsideRange(IEnumerable<string> range, int[] collectionIds, int maxCollectionId)
        {
            // A hash set gives a constant-time membership test for each collection ID.
            var insideRange = new HashSet<int>(GetInsideRange(range, maxCollectionId));
            var outsideRange = collectionIds.Where(id => !insideRange.Contains(id));
            return outsideRange.ToList();
        }

        /// <summary>
        /// Returns the set of IDs the text is parsed against, taken from the model or from the
        /// recognition tools' finders. Kinds without a collection here, namely element types,
        /// topologies, groups, the weld sets and the obsolete section kinds, get an empty array, so
        /// GetIds returns no IDs for them. recognitionTools is only dereferenced for the
        /// finder-backed kinds.
        /// </summary>
        private int[] GetCollectionIds(IRecognitionTools recognitionTools)
        {
            switch (ObjectType)
            {
                case ConditionObjectType.Elements:
                    return Model.Elements.GetIds();
                case ConditionObjectType.Material:
                    return Model.Materials.GetIds();
                case ConditionObjectType.Prop:
                    return Model.Properties.GetIds();
                case ConditionObjectType.Component:
                    return Model.Components.GetIds();
                case ConditionObjectType.Nodes:
                    return Model.Nodes.GetIds();
                case ConditionObjectType.Constraint:
                    return Model.Constraints.GetIds();
                case ConditionObjectType.FemLoad:
                    return Model.FemapLoads.GetIds();
                case ConditionObjectType.BeamMembers:
                    return recognitionTools.BeamMemberFinder.BeamMembers.GetIds();
                case ConditionObjectType.SelectedWelds:
                    return recognitionTools.WeldFinder.Welds.GetIds();
                case ConditionObjectType.Joints:
                    return recognitionTools.JointFinder.Joints.Keys.ToArray();
                case ConditionObjectType.Sections:
                    return recognitionTools.StiffenedPanelFinder.Sections.GetIds();
                case ConditionObjectType.BeamSections:
                    return recognitionTools.BeamSectionsFinder.BeamSections.GetIds();
                case ConditionObjectType.SelectedConnections:
                    return recognitionTools.ConnectionFinder.Connections.GetIds();

                case ConditionObjectType.ElementType:
                case ConditionObjectType.ElementTopology:
                case ConditionObjectType.Group:
                case ConditionObjectType.AllWeldsintersection:
                case ConditionObjectType.AllWeldsWithoutIntersection:
                case ConditionObjectType.AllWeldsTips:
                case ConditionObjectType.AllWeldsExceptions:
                case ConditionObjectType.AllWeldsExceptionsAndFreeEdges:
                case ConditionObjectType.SectionCustomObsolete:
                case ConditionObjectType.SectionXObsolete:
                case ConditionObjectType.SectionZObsolete:
                case ConditionObjectType.SectionYObsolete:
                    return new int[0];
            }
            // Kinds with no case above, such as PropertyShape, also get an empty array.
            return new int[0];
        }

        private void SetOperation(ConditionOperation operation)
        {
            Operation = operation;
        }

        // Methods (Public)
        public override string GetDescription(bool skipFirstSign, IRecognitionTools recognitionTools)
        {
            // Builds the summary line: the operation sign unless skipFirstSign is set, then either
            // the item's own title for a single ID or a count with the plural kind text.
            var collectionIds = GetCollectionIds(recognitionTools);
            var ids = GetIds(StringIds, collectionIds).ToArray();
            var resultString = "";
            // Elements and nodes have bare numbers as titles, so they also show the kind text. For
            // the single element 5 the result is sign, a space, the singular element text, then '
            // ID=5'. Only this single-ID path puts a space after the sign.
            bool ignoreDesc = ObjectType == ConditionObjectType.Elements || ObjectType == ConditionObjectType.Nodes;
            if (ignoreDesc)
            {
                if (ids.Length == 1)
                {
                    return (skipFirstSign ? "" : OperationToString) + " " + GetObjectTypeDescription(ids, true) +
                            " ID=" + GetSingleItemShortDescription(ids[0], recognitionTools);
                }
                else
                {
                    resultString = GetObjectTypeDescription(ids, true);
                    // With zero, two or three IDs the result is the count and plural text, and the
                    // numbers are appended in parentheses when there are any, as in '(4, 7, 9)'.
                    // With four or more IDs only the count and text are shown.
                    if (ids.Length < 4)
                    {
                        // GetFirstItemsShortDescription parses the text again and describes every
                        // parsed ID; the length check here limits that to at most three.
                        var desc = GetFirstItemsShortDescription(recognitionTools);
                        if (!string.IsNullOrEmpty(desc))
                        {
                            resultString += "(" + desc + ")";
                        }
                    }
                }
            }
            else
            {
                // Other kinds show the single item's title, or for any other count the count and
                // plural text, with no item list.
                if (ids.Length == 1)
                    resultString += GetSingleItemShortDescription(ids[0], recognitionTools);
                else
                    resultString = GetObjectTypeDescription(ids, true);
            }

            return (skipFirstSign ? "" : OperationToString) + resultString;
        }

        /// <summary>
        /// Maps the kind to display text. Exactly one ID switches to the singular text; otherwise
        /// the plural text is used, prefixed with the count when withNumber is set, so zero IDs
        /// give '0 ' plus the plural. The weld-set kinds return a fixed text with no count, and
        /// kinds with no case give '-'.
        /// </summary>
        private string GetObjectTypeDescription(int[] ids, bool withNumber = false)
        {
            if (ids.Length == 1)
                return GetSingleObjectTypeDescription();

            var numberText = withNumber ? ids.Length + " " : "";

            switch (ObjectType)
            {
                case ConditionObjectType.Component:
                    return numberText + Resources.Menu_Components;
                case ConditionObjectType.Constraint:
                    return numberText + Resources.Menu_Constraints;
                case ConditionObjectType.Elements:
                    return numberText + Resources.Selection_TypeElements;
                case ConditionObjectType.ElementTopology:
                    return numberText + Resources.Selector_Shapes;
                case ConditionObjectType.ElementType:
                    return numberText + Resources.Selector_Types;
                case ConditionObjectType.FemLoad:
                    return numberText + Resources.Menu_FemLoads;
                case ConditionObjectType.Group:
                    return numberText + Context.Get().GetGroupsTitle();
                case ConditionObjectType.Material:
                    return numberText + Resources.Menu_Materials;
                case ConditionObjectType.Nodes:
                    return numberText + Resources.Selection_TypeNodes;
                case ConditionObjectType.Prop:
                    return numberText + Resources.Report_Properties;
                case ConditionObjectType.PropertyShape:
                    return numberText + Resources.Selector_Shapes;
                case ConditionObjectType.SectionXObsolete:
                    return numberText + Resources.Selector_SectionsX;
                case ConditionObjectType.SectionYObsolete:
                    return numberText + Resources.Selector_SectionsY;
                case ConditionObjectType.SectionZObsolete:
                    return numberText + Resources.Selector_SectionsZ;
                case ConditionObjectType.SectionCustomObsolete:
                    return numberText + Resources.Selector_SectionsCustom;
                case ConditionObjectType.AllWeldsintersection:
                    return Resources.AllWelds;
                case ConditionObjectType.AllWeldsWithoutIntersection:
                    return Resources.Selector_All_Welds_Intersection;
                case ConditionObjectType.AllWeldsTips:
                    return Resources.Selector_All_Welds_Without_Intersection;
                case ConditionObjectType.AllWeldsExceptions:
                    return Resources.Selector_All_Welds_Tips;
                case ConditionObjectType.AllWeldsExceptionsAndFreeEdges:
                    return Resources.Selector_All_Welds_Exceptions;
                case ConditionObjectType.AllWeldsFreeEdges:
                    return Resources.Selector_All_Welds_Exceptions_Free_Edge;
                case ConditionObjectType.BeamMembers:
                    return numberText + Resources.BeamMembers;
                case ConditionObjectType.BeamSections:
                    return numberText + Resources.BeamSections;
                case ConditionObjectType.SelectedWelds:
                    return numberText + Resources.Welds;
                case ConditionObjectType.SelectedConnections:
                    return numberText + Resources.Connections;
                case ConditionObjectType.Joints:
                    return numberText + Resources.Joints;
                case ConditionObjectType.Sections:
                    return numberText + Resources.Report_Sections;
            }
            return "-";
        }

        /// <summary>
        /// Singular counterpart used when exactly one ID is parsed. The group title comes from the
        /// application context, as in the plural switch, and unknown kinds give '-'.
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
                case ConditionObjectType.AllWeldsintersection:
                    return Resources.AllWelds;
                case ConditionObjectType.AllWeldsWithoutIntersection:
                    return Resources.Selector_All_Welds_Intersection;
                case ConditionObjectType.AllWeldsTips:
                    return Resources.Selector_All_Welds_Without_Intersection;
                case ConditionObjectType.AllWeldsExceptions:
                    return Resources.Selector_All_Welds_Tips;
                case ConditionObjectType.AllWeldsExceptionsAndFreeEdges:
                    return Resources.Selector_All_Welds_Exceptions;
                case ConditionObjectType.AllWeldsFreeEdges:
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
                default:
                    return "-";
            }
        }

        /// <summary>
        /// Per-item description. It always starts with the kind text and a space: for one ID the
        /// singular text without a count, otherwise the count and plural text. For one to three IDs
        /// the comma-separated short descriptions follow; with zero or four or more IDs the text
        /// ends after the space.
        /// </summary>
        public override string GetItemDescription(bool skipFirstSign, IRecognitionTools recognitionTools)
        {
            var collectionIds = GetCollectionIds(recognitionTools);
            var ids = GetIds(StringIds, collectionIds).ToArray();
            var resultString = GetObjectTypeDescription(ids, true) + " ";
            if (ids.Length >= 1 & ids.Length < 4)
            {
                resultString += GetFirstItemsShortDescription(recognitionTools);
            }
            return (skipFirstSign ? "" : OperationToString) + resultString;
        }

        /// <summary>
        /// Turns one ID into a display title by looking it up in the collection for the current
        /// kind. A missing entity, an ID past the end of a title table, or any exception yields an
        /// empty string. ElementType and ElementTopology use the ID as given as an array position,
        /// so ID 0 maps to the first title.
        /// </summary>
        private string GetSingleItemShortDescription(int id, IRecognitionTools recognitionTools)
        {
            var collectionIds = GetCollectionIds(recognitionTools);
            var ids = GetIds(StringIds, collectionIds).ToArray();
            try
            {
                switch (ObjectType)
                {
                    case ConditionObjectType.ElementType:
                        // A negative ID passes this check and throws when indexing; the catch
                        // below turns that into an empty string.
                        if (id < ElementTypesTitles.Length)
                            return ElementTypesTitles[id];
                        break;
                    case ConditionObjectType.ElementTopology:
                        // Topology titles are shown as the topology label followed by the title in
                        // single quotes.
                        if (id < ElementTopologyTitles.Length)
                            return Resources.Topology + " '" + ElementTopologyTitles[id] + "'";
                        break;
                    case ConditionObjectType.Material:
                        var material = Model.Materials.GetById(id);
                        if (material != null)
                            return material.EntityTypeIdTitle;
                        break;
                    case ConditionObjectType.Prop:
                        var property = Model.Properties.GetById(id);
                        if (property != null)
                            return property.EntityTypeIdTitle;
                        break;
                    case ConditionObjectType.Component:
                        var c = Model.Components.GetById(id);
                        if (c != null)
                            return c.EntityTypeIdTitle;
                        break;
                    case ConditionObjectType.Elements:
                        // Element and node IDs have no titles, so the number itself is shown.
                        return id.ToString();
                    case ConditionObjectType.Nodes:
                        return id.ToString();
                    case ConditionObjectType.Constraint:
                        var constr = Model.Constraints.GetById(id);
                        if (constr != null)
                            return constr.EntityTypeIdTitle;
                        break;
                    case ConditionObjectType.FemLoad:
                        var load = Model.FemapLoads.GetById(id);
                        if (load != null)
                            return load.EntityTypeIdTitle;
                        break;
                    case ConditionObjectType.Sections:
                        var f = recognitionTools.StiffenedPanelFinder.Sections.GetById(id);
                        if (f != null)
                            return f.IdTitle;
                        break;
                    case ConditionObjectType.SectionCustomObsolete:
                    case ConditionObjectType.SectionXObsolete:
                    case ConditionObjectType.SectionZObsolete:
                    case ConditionObjectType.SectionYObsolete:
                        // The obsolete section kinds all show the same generic section label,
                        // whatever the ID.
                        return Resources.Report_Section;
                    case ConditionObjectType.Group:
                        {
                            var groups = Context.Get().FemApplication().GetGroups();
                            var group = groups.Single(g => g.Id == ids[0]);
                            return (group == null) ? string.Format(Resources.ObjectNotFound, Context.Get().GetSingleGroupTitle()) : group.EntityTypeIdTitle;
                        }
                    case ConditionObjectType.AllWeldsintersection:
                        return Resources.AllWelds;
                    case ConditionObjectType.AllWeldsWithoutIntersection:
                        return Resources.Selector_All_Welds_Intersection;
                    case ConditionObjectType.AllWeldsTips:
                        return Resources.Selector_All_Welds_Without_Intersection;
                    case ConditionObjectType.AllWeldsExceptions:
                        return Resources.Selector_All_Welds_Tips;
                    case ConditionObjectType.AllWeldsExceptionsAndFreeEdges:
                        return Resources.Selector_All_Welds_Exceptions;
                    case ConditionObjectType.AllWeldsFreeEdges:
                        return Resources.Selector_All_Welds_Exceptions_Free_Edge;
                    case ConditionObjectType.BeamMembers:
                        var beamMember = recognitionTools.BeamMemberFinder.BeamMembers.GetById(id);
                        if (beamMember != null)
                            return beamMember.Title;
                        break;
                    case ConditionObjectType.BeamSections:
                        // Beam sections are found by scanning for the first entry with this ID.
                        var beamSection = recognitionTools.BeamSectionsFinder.BeamSections.FirstOrDefault(x => x.Id == id);
                        if (beamSection != null)
                            return beamSection.IdTitle;
                        break;
                    case ConditionObjectType.SelectedWelds:
                        var weld = recognitionTools.WeldFinder.Welds.GetById(id);
                        if (weld != null)
                            return weld.IdTitle;
                        break;
                    case ConditionObjectType.SelectedConnections:
                        var connection = recognitionTools.ConnectionFinder.Connections.GetById(id);
                        if (connection != null)
                            return connection.IdTitle;
                        break;
                    case ConditionObjectType.Joints:
                        // Joints are keyed by ID in a dictionary; the title joins the joint's
                        // nodal text with its type in square brackets.
                        if (recognitionTools.JointFinder.Joints.TryGetValue(id, out var joint))
                            return joint.NodalDescription + " [" + joint.GetSingleTypeDescription() + "]";
                        break;
                }
            }
            catch (Exception) { return ""; }
            // Kinds without a case, and lookups that find nothing, end here.
            return "";
        }

        /// <summary>
        /// Joins the short descriptions of every parsed ID with ', ', with no trailing separator,
        /// and does not limit the count itself; callers check the count first. An ID whose lookup
        /// fails still adds an empty entry, so two commas can appear with nothing between them.
        /// </summary>
        private string GetFirstItemsShortDescription(IRecognitionTools recognitionTools)
        {
            var collectionIds = GetCollectionIds(recognitionTools);
            var ids = GetIds(StringIds, collectionIds).ToArray();
            var desc = "";
            for (int i = 0; i < ids.Length; i++)
            {
                desc += GetSingleItemShortDescription(ids[i], recognitionTools) + (i == ids.Length - 1 ? "" : ", ");
            }
            return desc;
        }

        /// <summary>
        /// Reports whether the text selects every item of its kind by comparing the number of
        /// parsed IDs with the size of the collection. Parsed IDs are distinct and limited to
        /// existing IDs, so a count match is taken as all selected. Kinds in the second group
        /// always report false, and any kind in neither group, such as PropertyShape, throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public override bool AllSelected(MeshType meshType, IRecognitionTools recognitionTools)
        {
            var collectionIds = GetCollectionIds(recognitionTools);
            var ids = GetIds(StringIds, collectionIds).ToArray();
            switch (ObjectType)
            {
                case ConditionObjectType.ElementType:
                    // These compare against the shared title tables in DaltedorConstants rather
                    // than the local arrays.
                    return ids.Length == DaltedorConstants.ElemTypesTitles.Length;
                case ConditionObjectType.ElementTopology:
                    return ids.Length == DaltedorConstants.ElemTopologyTitles.Length;
                case ConditionObjectType.Material:
                    return ids.Length == Model.Materials.Count;
                case ConditionObjectType.Prop:
                    return ids.Length == Model.Properties.Count;
                case ConditionObjectType.Elements:
                    return ids.Length == Model.Elements.Count;
                case ConditionObjectType.Nodes:
                    return ids.Length == Model.Nodes.Count;

                case ConditionObjectType.SectionXObsolete:
                case ConditionObjectType.SectionYObsolete:
                case ConditionObjectType.SectionZObsolete:
                case ConditionObjectType.SectionCustomObsolete:
                case ConditionObjectType.Component:
                case ConditionObjectType.Group:
                case ConditionObjectType.Constraint:
                case ConditionObjectType.FemLoad:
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

                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Resolves the condition to mesh IDs: element IDs when meshType is Element, node IDs when
        /// it is Node. Each kind gathers its own entities and converts between elements and nodes
        /// through the model where needed. Kinds with no case, including element types, topologies,
        /// groups, the weld sets and the obsolete section kinds, select nothing.
        /// </summary>
        public override int[] Entities(MeshType meshType, EntityIndexSelector entitySelector, IRecognitionTools recognitionTools)
        {
            var collectionIds = GetCollectionIds(recognitionTools);
            var ids = GetIds(StringIds, collectionIds).ToArray();

            switch (ObjectType)
            {
                case ConditionObjectType.Material:
                    return GetEntitiesByMaterial(meshType, ids);
                case ConditionObjectType.Prop:
                    return GetEntitiesByProps(meshType, ids);
                case ConditionObjectType.Component:
                    return GetEntitiesByComponents(meshType, ids);
                case ConditionObjectType.Elements:
                    return GetElementIDs(meshType, ids);
                case ConditionObjectType.Nodes:
                    return GetNodeIDs(meshType, ids);
                case ConditionObjectType.Constraint:
                    return GetConstraintNodes(meshType, ids);
                case ConditionObjectType.FemLoad:
                    return GetFemLoadNodes(meshType, ids);
                case ConditionObjectType.Sections:
                    {
                        var result = recognitionTools.StiffenedPanelFinder.GetSectionsElements(Model, ids);
                        // The sections finder yields elements; for a node mesh they are converted
                        // to the nodes of those elements.
                        return (meshType == MeshType.Node) ? Model.GetNodesByElements(result) : result;
                    }
                case ConditionObjectType.BeamMembers:
                    {
                        // Each finder-backed kind from here on returns an empty array when its
                        // finder or the finder's collection is null, before any IDs are looked up.
                        var ok = recognitionTools.BeamMemberFinder?.BeamMembers != null;
                        if (!ok) return new int[0];
                        // Each member contributes its elements or all of its nodes. Distinct
                        // removes IDs shared between members, so a node at the junction of two
                        // members appears once.
                        return recognitionTools.BeamMemberFinder.BeamMembers.GetEntities(ids).SelectMany(m =>
                                                  meshType == MeshType.Element ?
                                                            m.ElementsIds.ToArray() :
                                                            m.GetAllNodesIds(Model)).Distinct().ToArray();
                    }
                case ConditionObjectType.BeamSections:
                    {
                        var ok = recognitionTools.BeamSectionsFinder?.BeamSections != null;
                        if (!ok) return new int[0];
                        // Sections are matched with Contains on the parsed array, one linear scan
                        // per section.
                        var target = recognitionTools.BeamSectionsFinder.BeamSections.Where(x => ids.Contains(x.Id));
                        return target.SelectMany(m =>
                                                  meshType == MeshType.Element ?
                                                             m.ElementIds.ToArray() :
                                                             Model.GetNodesByElements(m.ElementIds)).Distinct().ToArray();
                    }
                case ConditionObjectType.SelectedWelds:
                    {
                        var ok = recognitionTools.WeldFinder?.Welds != null;
                        if (!ok) return new int[0];
                        // For a node mesh the weld's own node list is used, rather than nodes
                        // derived from its elements.
                        return recognitionTools.WeldFinder.Welds.GetEntities(ids).SelectMany(w =>
                                                  meshType == MeshType.Element ?
                                                            w.ElementsIds.ToArray() :
                                                            w.NodeIDs.ToArray()).Distinct().ToArray();
                    }
                case ConditionObjectType.SelectedConnections:
                    {
                        var ok = recognitionTools.ConnectionFinder?.Connections != null;
                        if (!ok) return new int[0];
                        // For a node mesh a connection contributes only its joint nodes, not every
                        // node of its elements.
                        return recognitionTools.ConnectionFinder.Connections.GetEntities(ids).SelectMany(w =>
                                                  meshType == MeshType.Element ?
                                                            w.ElementIDs.ToArray() :
                                                            w.JointNodes.ToArray()).Distinct().ToArray();
                    }
                case ConditionObjectType.Joints:
                    {
                        var ok = recognitionTools.JointFinder?.Joints != null;
                        if (!ok) return new int[0];
                        // A joint contributes its elements, or, for a node mesh, just its own
                        // node.
                        return recognitionTools.JointFinder.Joints.Where(kvp => ids.Contains(kvp.Key)).SelectMany(j =>
                            (meshType == MeshType.Element) ? j.Value.GetElementIds() : new[] { j.Value.NodeId }
                        ).Distinct().ToArray();
                    }
            }
            return new int[0];
        }

        /// <summary>
        /// Asks the FEM application for the nodes of each constraint; for an element mesh the whole
        /// node list is mapped to the elements that use those nodes. On the node path, nodes shared
        /// by several constraints are not merged.
        /// </summary>
        private int[] GetConstraintNodes(MeshType meshType, int[] ids)
        {
            var result = new List<int>();
            foreach (var id in ids)
            {
                var constraint = Context.Get().FemApplication().GetConstraintNodes(Model.Constraints.GetById(id));
                result.AddRange(constraint);
            }

            return (meshType == MeshType.Node) ?
                result.ToArray() : Model.GetElementsByNodes(result).ToArray();
        }

        /// <summary>
        /// For each load the FEM application fills two lists through ref parameters; the first is
        /// treated as nodes and the second as elements. Both lists are cleared before every call,
        /// so each load's output is added to the running totals once. A node mesh gets the load
        /// nodes plus the nodes of the load elements; an element mesh gets the load elements plus
        /// the elements attached to the load nodes. Duplicates are kept.
        /// </summary>
        private int[] GetFemLoadNodes(MeshType meshType, int[] ids)
        {
            var nodesList = new List<int>();
            var nodesList2 = new List<int>();
            var nodesList3 = new List<int>();
            var elemsList3 = new List<int>();
            foreach (var id in ids)
            {
                nodesList.Clear();
                nodesList2.Clear();
                Context.Get().FemApplication().GetFemLoadEntities(Model.FemapLoads.GetById(id), ref nodesList, ref nodesList2);

                nodesList3.AddRange(nodesList.ToArray());
                elemsList3.AddRange(nodesList2.ToArray());
            }

            if (meshType == MeshType.Node)
            {
                nodesList3.AddRange(Model.GetNodesByElements(elemsList3));
                return nodesList3.ToArray();
            }
            else
            {
                elemsList3.AddRange(Model.GetElementsByNodes(nodesList3.ToArray()));
                return elemsList3.ToArray();
            }
        }

        /// <summary>
        /// Materials select the elements that use them; a node mesh takes those elements' nodes.
        /// </summary>
        private int[] GetEntitiesByMaterial(MeshType meshType, int[] ids)
        {
            var temp = Model.GetElementsByMaterial(ids).ToArray();
            return (meshType == MeshType.Element) ? temp : Model.GetNodesByElements(temp);
        }

        /// <summary>
        /// Element IDs pass through unchanged for an element mesh; GetIds has already limited them
        /// to existing elements.
        /// </summary>
        private int[] GetElementIDs(MeshType meshType, int[] ids)
        {
            return (meshType == MeshType.Element) ? ids : Model.GetNodesByElements(ids);
        }

        /// <summary>
        /// Node IDs pass through for a node mesh; otherwise they become the elements attached to
        /// those nodes.
        /// </summary>
        private int[] GetNodeIDs(MeshType meshType, int[] ids)
        {
            return (meshType == MeshType.Node) ? ids : Model.GetElementsByNodes(ids).ToArray();
        }

        /// <summary>
        /// Properties select their elements, then, for a node mesh, those elements' nodes.
        /// </summary>
        private int[] GetEntitiesByProps(MeshType meshType, int[] ids)
        {
            var temp = Model.GetElementsByProperty(ids);
            return (meshType == MeshType.Node) ?
                Model.GetNodesByElements(temp).ToArray() : temp.ToArray();
        }

        private int[] GetEntitiesByComponents(MeshType meshType, int[] ids)
        {
            // Components hold items of both kinds, so the requested mesh type is passed to each
            // component instead of converting afterwards.
            return GetEntitiesIDsFromComponents(ids, meshType);
        }

        /// <summary>
        /// Gathers the items of the requested mesh type from each component. IDs with no component
        /// and components with no such items are skipped, and IDs held by several components are
        /// kept once.
        /// </summary>
        private int[] GetEntitiesIDsFromComponents(IList<int> componentIDs, MeshType destinationType)
        {
            var tempResult = new List<int>();
            foreach (var id in componentIDs)
            {
                var component = Model.Components.GetById(id);
                if (component == null)
                    continue;
                var entityIDs = component.GetItemsByType(destinationType);
                if (entityIDs.Length == 0)
                    continue;

                tempResult.AddRange(entityIDs);
            }
            return tempResult.Distinct().ToArray();
        }

        /// <summary>
        /// Does the same gathering for FEM groups. Each ID is wrapped in an EntityIdTitle with
        /// empty title texts, and the FEM application returns that group's entities of the
        /// requested type.
        /// </summary>
        private int[] GetEntitiesIDsFromGroups(IList<int> groupIDs, MeshType destinationType)
        {
            var tempResult = new List<int>();
            foreach (var id in groupIDs)
            {
                var entityIDs = Context.Get().FemApplication().GetEntitiesFromGroup(new EntityIdTitle(id, "", ""), destinationType);
                if (entityIDs.Length == 0)
                    continue;

                tempResult.AddRange(entityIDs);
            }
            return tempResult.Distinct().ToArray();
        }

        /// <summary>
        /// Copies through Edit, so the clone gets the base data, text and kind and, for components,
        /// its own event registrations.
        /// </summary>
        public override object Clone()
        {
            var newCondition = new ConditionByText(Model, ObjectType);
            newCondition.Edit(this);
            return newCondition;
        }

        /// <summary>
        /// Copies another ConditionByText into this one; any other condition type makes the cast
        /// throw InvalidCastException. Base data is copied first, then the text and kind, and for
        /// components the held list is rebuilt from the copied text.
        /// </summary>
        public override void Edit(ICondition condition)
        {
            var original = (ConditionByText)condition;
            base.Edit(condition);
            StringIds = original.StringIds;
            ObjectType = original.ObjectType;
            if (original.ObjectType == ConditionObjectType.Component)
            {
                var collectionIds = Model.Components.GetIds();
                var rangeFromString = GetIds(StringIds, collectionIds);
                // Handlers are removed from the components held until now before the list is
                // replaced; otherwise those components would keep raising ComponentsChanged on
                // this condition.
                UnRegisterComponentEvents();
                _componentsObjects.Clear();
                _componentsObjects.AddRange(Model.Components.GetEntities(rangeFromString));
                RegisterComponentEvents();
            }
        }

        // Methods (Static)
        private static int[] GetGroupIds()
        {
            // Group IDs and titles both come from the FEM application's group list in its order,
            // so the two arrays line up position by position.
            var femGroups = Context.Get().FemApplication().GetGroups();
            return femGroups.Select(g => g.Id).ToArray();
        }

        private static string[] GetGroupTitles()
        {
            var femGroups = Context.Get().FemApplication().GetGroups();
            return femGroups.Select(g => g.Title).ToArray();
        }

        // Methods (Private)
        private bool[] GetCheckedGroupItems(int[] ids)
        {
            // Marks each FEM group whose ID appears in ids, at the same positions GetGroupIds
            // produces. IDs not found among the groups are ignored.
            var fullGroupIds = Context.Get().FemApplication().GetGroups();
            var groupIDs = fullGroupIds.Select(g => g.Id).ToArray();

            var checkedGroup = new bool[groupIDs.Length];
            foreach (var groupID in ids)
            {
                var groupIndex = Array.IndexOf(groupIDs, groupID);
                if (groupIndex > -1)
                    checkedGroup[groupIndex] = true;
            }
            return checkedGroup;
        }

        private bool[] GetCheckedElementTypesItems(int[] ids)
        {
            // Element type IDs are used directly as positions in the 38-entry array; an ID of 38
            // or more, or below zero, throws IndexOutOfRangeException.
            var checkedElementType = new bool[ElementTypesTitles.Length];
            foreach (var elementTypeIndex in ids)
            {
                checkedElementType[elementTypeIndex] = true;
            }
            return checkedElementType;
        }

        private static int[] GetElementTopologyIds()
        {
            // Pairs topology title i with ID i + 1, giving IDs 1 to 13.
            var ids = new int[ElementTopologyTitles.Length];
            for (var i = 0; i < ElementTopologyTitles.Length; i++)
            {
                ids[i] = i + 1;
            }
            return ids;
        }

        private static int[] GetElementTypesIds()
        {
            // Pairs element type title i with ID i + 1, giving IDs 1 to 38.
            var ids = new int[ElementTypesTitles.Length];
            for (var i = 0; i < ElementTypesTitles.Length; i++)
            {
                ids[i] = i + 1;
            }
            return ids;
        }

        private bool[] GetCheckShapeItems(int[] ids)
        {
            // As with element types, topology IDs are used directly as positions in the 13-entry
            // array, and out-of-range IDs throw.
            var checkedShape = new bool[ElementTopologyTitles.Length];
            foreach (var shapeIndex in ids)
            {
                checkedShape[shapeIndex] = true;
            }
            return checkedShape;
        }

        /// <summary>
        /// Full list of selectable IDs for the current kind's pick list. Unlike GetCollectionIds it
        /// generates IDs for topologies, element types and groups, and returns nothing for nodes.
        /// </summary>
        private int[] GetItemsIds(IModel model, IRecognitionTools recognitionTools)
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
                default:
                    return new int[0];
            }
        }

        /// <summary>
        /// Titles for the pick list, taken from the same collections as GetItemsIds. Joints use
        /// each joint's type text, in dictionary enumeration order, as the keys are.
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
        /// Builds one check flag per position of the matching pick-list collection, set where the
        /// parsed IDs contain that position's ID. Types with no case get an empty array.
        /// </summary>
        public bool[] GetCheckedItems(IRecognitionTools recognitionTools)
        {
            var collectionIds = GetCollectionIds(recognitionTools);
            var ids = GetIds(StringIds, collectionIds).ToArray();
            switch (Type)
            {
                case ConditionType.Materials:
                    return GetCheckedItems(Model.Materials, ids);
                case ConditionType.Props:
                    return GetCheckedItems(Model.Properties, ids);
                case ConditionType.Components:
                    return GetCheckedItems(Model.Components, ids);
                case ConditionType.FemLoad:
                    return GetCheckedItems(Model.FemapLoads, ids);
                case ConditionType.Constraint:
                    return GetCheckedItems(Model.Constraints, ids);
                case ConditionType.Sections:
                    return GetCheckedItems(recognitionTools.StiffenedPanelFinder.Sections, ids);
                case ConditionType.ElementShapes:
                    return GetCheckShapeItems(ids);
                case ConditionType.ElementTypes:
                    return GetCheckedElementTypesItems(ids);
                case ConditionType.Groups:
                    return GetCheckedGroupItems(ids);

                case ConditionType.BeamMembers:
                    // The cast selects the ICollectionId overload of GetCheckedItems for beam
                    // members.
                    return GetCheckedItems((ICollectionId<IBeamMember>)recognitionTools.BeamMemberFinder.BeamMembers,
                        ids);
                case ConditionType.BeamSections:
                    return GetCheckedItems(recognitionTools.BeamSectionsFinder.BeamSections,
                         ids);
                case ConditionType.SelectedWelds:
                    return GetCheckedItems(recognitionTools.WeldFinder.Welds,
                         ids);
                case ConditionType.SelectedConnections:
                    return GetCheckedItems(recognitionTools.ConnectionFinder.Connections,
                        ids);
                case ConditionType.Joints:
                    // Joints live in a dictionary rather than an indexed collection, so they need
                    // their own flag builder.
                    return GetCheckedJoints(recognitionTools.JointFinder, ids);
            }
            return new bool[0];
        }

        /// <summary>
        /// Flags follow the dictionary's key enumeration order, the same order GetItemsTitles uses
        /// for joint titles while the dictionary is unchanged. ElementAt enumerates the keys again
        /// on every step.
        /// </summary>
        private bool[] GetCheckedJoints(IJointFinder jointFinder, int[] ids)
        {
            var checkedJoints = new bool[jointFinder.Joints.Count];
            for (int i = 0; i < jointFinder.Joints.Count; i++)
            {
                if (ids.Contains(jointFinder.Joints.Keys.ElementAt(i)))
                    checkedJoints[i] = true;
            }
            return checkedJoints;
        }

        /// <summary>
        /// Sets position i when the i-th item's ID is among the parsed IDs. ids.Contains is a
        /// linear scan, so the work grows with the number of items times the number of IDs. The two
        /// overloads differ only in the collection interface they accept.
        /// </summary>
        private bool[] GetCheckedItems<T>(ICollectionId<T> items, int[] ids) where T : IEntityIdTitle
        {
            var checkedItems = new bool[items.Count];
            for (int i = 0; i < items.Count; i++)
            {
                if (ids.Contains(items[i].Id))
                    checkedItems[i] = true;
            }
            return checkedItems;
        }

        private bool[] GetCheckedItems<T>(ICollectionIdTitle<T> items, int[] ids) where T : IEntityIdTitle
        {
            var checkedItems = new bool[items.Count];
            for (int i = 0; i < items.Count; i++)
            {
                if (ids.Contains(items[i].Id))
                    checkedItems[i] = true;
            }
            return checkedItems;
        }

        /// <summary>
        /// Subscribes ComponentChanged to removal and update of every held component. Calling this
        /// twice without UnRegisterComponentEvents in between subscribes twice, and each change
        /// then raises ComponentsChanged twice.
        /// </summary>
        private void RegisterComponentEvents()
        {
            if (_componentsObjects == null) return;
            foreach (var component in _componentsObjects)
            {
                component.EntityRemoved += ComponentChanged;
                component.EntityUpdated += ComponentChanged;
            }
        }

        /// <summary>
        /// Raised with no arguments whenever a held component is removed or updated; the changed
        /// entity is not passed on.
        /// </summary>
        public event CountChangedEventHandler ComponentsChanged;

        private void ComponentChanged(IEntityId entity)
        {
            ComponentsChanged?.Invoke();
        }

        /// <summary>
        /// Must run before _componentsObjects is cleared, because it can only detach from the
        /// components still in the list.
        /// </summary>
        private void UnRegisterComponentEvents()
        {
            if (_componentsObjects == null) return;
            foreach (var component in _componentsObjects)
            {
                component.EntityRemoved -= ComponentChanged;
                component.EntityUpdated -= ComponentChanged;
            }
        }

        /// <summary>
        /// Maps old axis or custom section IDs to panel section IDs through the finder's (old ID,
        /// section type) table and writes them back as the text. IDs without an entry are dropped.
        /// The object type becomes PanelSection only when the table exists.
        /// </summary>
        public void ConvertSections(IRecognitionTools recognitionTools)
        {
            // For the obsolete kinds GetCollectionIds yields an empty array, so these first parsed
            // IDs are empty; the branch below replaces them.
            var collectionIds = GetCollectionIds(recognitionTools);
            var ids = GetIds(StringIds, collectionIds).ToArray();
            if (ObjectType == ConditionObjectType.SectionXObsolete ||
                ObjectType == ConditionObjectType.SectionYObsolete ||
                ObjectType == ConditionObjectType.SectionZObsolete ||
                ObjectType == ConditionObjectType.SectionCustomObsolete)
            {
                // Without the table the text is left untouched as well.
                if (recognitionTools.StiffenedPanelFinder.OldToNewSectionIds != null)
                {
                    var sectionType = GetSectionTypeByObjectType();
                    // The obsolete types have no collection of their own, so the typed old IDs
                    // are read against the table's old IDs of this section type.
                    ids = GetIds(StringIds, recognitionTools.StiffenedPanelFinder.OldToNewSectionIds.Keys
                        .Where(key => key.Item2 == sectionType).Select(key => key.Item1).ToArray()).ToArray();
                    var newIds = new List<int>();
                    foreach (var id in ids)
                    {
                        // Keys pair an old ID with its section type, so old ID 3 of a frame
                        // section and old ID 3 of a deck section map separately.
                        var oldFound = new Tuple<int, SectionType>(id, sectionType);
                        if (recognitionTools.StiffenedPanelFinder.OldToNewSectionIds.ContainsKey(oldFound))
                        {
                            newIds.Add(recognitionTools.StiffenedPanelFinder.OldToNewSectionIds[oldFound]);
                        }
                    }

                    ids = newIds.ToArray();
                    // The new IDs are written as a comma list; old IDs 3 and 5 mapped to, say, 12
                    // and 14 give '12,14'. Later parsing reads that text against the panel section
                    // collection.
                    StringIds = string.Join(",", ids);
                    ObjectType = ConditionObjectType.Sections;
                }
            }
        }

        /// <summary>
        /// Maps each obsolete kind to its section type: X to Frame, Y to Longitudinal, Z to Deck,
        /// custom to Custom. Other kinds get -1 cast to SectionType, but ConvertSections only calls
        /// this for the four obsolete kinds.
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
        /// Writes the base data, then the object kind as an Int32, then the text as a
        /// length-prefixed string; LoadData reads them in exactly this order.
        /// BinaryWriter.Write(string) throws ArgumentNullException on a null text, so StringIds
        /// must be set before saving.
        /// </summary>
        public override bool Save(BinaryWriter binaryWriter)
        {
            base.Save(binaryWriter);
            binaryWriter.Write((int)ObjectType);
            binaryWriter.Write(StringIds);
            return true;
        }

        /// <summary>
        /// Reads what Save wrote, in the same order, then rebuilds the component list from the
        /// loaded text against the current model. An unknown stored integer still casts to
        /// ConditionObjectType without error.
        /// </summary>
        public override bool LoadData(BinaryReader binaryReader)
        {
            base.LoadData(binaryReader);
            ObjectType = (ConditionObjectType)binaryReader.ReadInt32();
            StringIds = binaryReader.ReadString();
            if (ObjectType == ConditionObjectType.Component)
            {
                var collectionIds = Model.Components.GetIds();
                var rangeFromString = GetIds(StringIds, collectionIds);
                // Unregistering first detaches any handlers left on components from earlier data
                // on this instance.
                UnRegisterComponentEvents();
                _componentsObjects.Clear();
                _componentsObjects.AddRange(Model.Components.GetEntities(rangeFromString));
                RegisterComponentEvents();
            }
            return true;
        }

        /// <summary>
        /// Equal only when the base data, kind and text all match. The text is compared as a
        /// string, so '1,2' and '1 2' differ even though they parse to the same IDs.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (!base.Equals(obj))
                return false;
            var condition = (ConditionByText)obj;
            if (ObjectType != condition?.ObjectType)
                return false;
            if (StringIds != condition.StringIds)
                return false;
            return condition.StringIds == StringIds;
        }
    }
}
