/*
 * Represents a girder found inside a panel as a chain of model element ids, together with its end
 * nodes, straight length, properties and related plates. After construction,
 * CalculateFirstLastNodeId finds the end nodes, CalculateGirderParameters then measures the length
 * between them, and CorrectTitle builds a default title from the owner section, panel and own id.
 * UpdateElements refreshes the ids against a changed model and raises a shared change flag.
 * IsContentEqual, Edit, Clone and Dispose compare, copy and release the state.
 */
using System;
using System.Collections.Generic;
using DALTEDOR.Collections.Collections.Entity;
using ModelInterface;
using System.Linq;
using ModelInterface.Elements;
using ModelInterface.Node;
using ModelInterface.Property;
using ModelInterface.Stiffened_Panel_Finder;
using SharedResources;
using SharedResources.Properties;
using DALTEDOR.Collections.Collections;

namespace DALTEDOR.Model.PanelFindersNew
{
    public class PanelFinderPlatesGirder : EntityIdTitle, IPanelFinderGirder
    {
        public double Length { get; set; }

        private string _userTitle = "";

        public string UserTitle
        {
            get => _userTitle;

            set
            {
                // Setting UserTitle to the title already shown is ignored, so a title that only
                // repeats the generated one does not count as a user title and CorrectTitle can
                // still regenerate it.
                if (string.Equals(value, Title)) return;
                _userTitle = value;
            }
        }

        public override string Title
        {
            get => !string.IsNullOrEmpty(UserTitle)
                ? UserTitle
                : base.Title;

            set => base.Title = value;
        }

        public int StartNodeId { get; set; }
        public int EndNodeId { get; set; }

        public IPanelFinderPanel OwnerPanel { get; set; }
        /// <summary>
        /// Casts OwnerPanel to IPanelFinderSectionEntity; a null panel gives a null section.
        /// </summary>
        public IPanelFinderSection OwnerSection => ((IPanelFinderSectionEntity)OwnerPanel)?.OwnerSection;

        public string GetOwnerShortDescription()
        {
            // Returns an empty string while there is no owner section, otherwise the panel label
            // followed by the section id and panel id, e.g. section 2 and panel 5 give "2.5".
            return OwnerSection == null
                ? ""
                : $"{Resources.PF_Panel} {OwnerSection.Id}.{OwnerPanel.Id}";
        }


        public bool IsUserDefined { get; set; }

        public bool IsSingleProperty => Properties.Count == 1;

        public IProperty GetFirstProperty => Properties.Count == 0
            ? null
            : Properties[0];

        private readonly List<IProperty> _properties = new List<IProperty>();
        public List<IProperty> Properties => _properties;

        private List<IPanelFinderPlate> _relatedPlates = new List<IPanelFinderPlate>();

        public List<IPanelFinderPlate> RelatedPlates
        {
            get => _relatedPlates;
            set => _relatedPlates = value;
        }


        public List<int> Elements => ElementsIds;
        public List<int> ElementsIds { get; set; } = new List<int>();


        public PanelFinderPlatesGirder(int id,
            string title,
            List<int> elements,
            double length,
            List<IProperty> properties,
            IPanelFinderPanel ownerPanel
        ) : base(id, title, "")
        {
            // The element ids and properties are copied into this girder's own lists, so later
            // changes to the caller's lists do not reach it.
            for (int i = 0; i <= elements.Count - 1; i++)
            {
                ElementsIds.Add(elements[i]);
            }

            Length = length;
            OwnerPanel = ownerPanel;
            for (int i = 0; i <= properties.Count - 1; i++)
            {
                Properties.Add(properties[i]);
            }
        }

        public void CalculateFirstLastNodeId(IModel model)
        {
            HashSet<int> elementsIdsSet = new HashSet<int>(Elements);
            IEnumerable<int> cornerNodesId = model.GetCornerNodesByElements(Elements);
            foreach (int cornerNodeId in cornerNodesId)
            {
                // Counts how many of this girder's elements meet at the corner node. In a chain of
                // elements 10-11-12 over nodes A-B-C-D, nodes B and C touch two girder elements
                // and A and D touch one, so only A and D are taken as ends.
                int destPanelElemsCount = model.ElementsInNode[cornerNodeId].Count(elementsIdsSet.Contains);
                if (destPanelElemsCount == 1)
                {
                    // Zero means the start is unset: the first end found goes to StartNodeId and
                    // later ones to EndNodeId. If StartNodeId is already set, each end found is
                    // written to EndNodeId and the last one is kept.
                    if (StartNodeId == 0)
                    {
                        StartNodeId = cornerNodeId;
                    }
                    else
                    {
                        EndNodeId = cornerNodeId;
                    }
                }
            }
        }

        /// <summary>
        /// Length is the straight distance between the end nodes, which must be set first.
        /// </summary>
        public void CalculateGirderParameters(IModel model)
        {
            INode startNode = model.Nodes.GetById(StartNodeId);
            INode endNode = model.Nodes.GetById(EndNodeId);
            // If either end node is not in the model, Length keeps its previous value. Example:
            // ends at (0,0,0) and (3,4,0) give a Length of 5.
            if (startNode == null || endNode == null) return;
            Length = Math.Sqrt(Math.Pow(endNode.X - startNode.X, 2) + Math.Pow(endNode.Y - startNode.Y, 2) + Math.Pow(endNode.Z - startNode.Z, 2));
        }

        public void CorrectTitle(IModel model)
        {
            // A non-empty user title is kept, and the generated title is built only when it is
            // empty.
            if (!string.IsNullOrEmpty(_userTitle)
            ) return;

            // OwnerPanel and its section must be set here, because both ids are read without a
            // null check.
            Title = $"Girder {OwnerSection.Id}.{OwnerPanel.Id}.{Id}";
        }

        public void UpdateElements(IModel model, ref bool isChanged, IPanelFinderSettings settings)
        {
            var newElements = model.Elements.GetEntities(ElementsIds).Select(elem => elem.Id).ToList();

            var startNode = model.Nodes.GetById(StartNodeId);
            var endNode = model.Nodes.GetById(EndNodeId);

            if (!isChanged)
            {
                // The flag is only ever set to true here, never cleared, so a caller can pass one
                // flag through several girders. It is raised when an end node has disappeared or
                // when the model returned a different number of elements than were stored.
                isChanged = startNode == null || endNode == null ||
                            newElements.Count != ElementsIds.Count;
            }

            ElementsIds = newElements;

            if (startNode == null ||
                endNode == null)
            {
                // Only a missing start is reset to zero so that it can be found again.
                if (startNode == null) StartNodeId = 0;
                CalculateFirstLastNodeId(model);
            }
        }


        public bool IsContentEqual(IPanelFinderGirder inputGirder)
        {
            if (Id != inputGirder.Id) return false;
            if (ElementsIds.Count != inputGirder.ElementsIds.Count) return false;
            if (OwnerPanel?.Id != inputGirder.OwnerPanel?.Id) return false;
            if (OwnerSection?.Id != inputGirder.OwnerSection?.Id) return false;
            if (RelatedPlates.Count != inputGirder.RelatedPlates.Count) return false;
            if (Properties.Count != inputGirder.Properties.Count) return false;
            if (IsUserDefined != inputGirder.IsUserDefined) return false;
            if (StartNodeId != inputGirder.StartNodeId) return false;
            if (EndNodeId != inputGirder.EndNodeId) return false;
            if (Length.IsNotEqual(inputGirder.Length, 1e-10)) return false;

            // With equal counts, every own id must also occur in the other girder, so element
            // order does not matter.
            if (ElementsIds.IntersectWith(inputGirder.ElementsIds).Count() != ElementsIds.Count) return false;

            // Plates and properties, unlike elements, are compared by position, so the same items
            // in another order count as different.
            for (int i = 0; i < RelatedPlates.Count; i++)
            {
                var relPlate = RelatedPlates[i];
                var inputRelPlate = inputGirder.RelatedPlates[i];
                if (relPlate.Id != inputRelPlate.Id ||
                    relPlate.OwnerPanel.Id != inputRelPlate.OwnerPanel.Id
                    || relPlate.OwnerSection.Id != inputRelPlate.OwnerSection.Id) return false;
            }

            for (int i = 0; i < Properties.Count; i++)
            {
                var property = Properties[i];
                var inputProp = inputGirder.Properties[i];
                if (property.Id != inputProp.Id) return false;
            }

            return true;
        }

        public override void Edit(IEntityId sourceEntity)
        {
            base.Edit(sourceEntity);
            var target = (PanelFinderPlatesGirder)sourceEntity;

            this.StartNodeId = target.StartNodeId;
            this.EndNodeId = target.EndNodeId;
            // The field is copied directly, past the setter's check against the title.
            this._userTitle = target._userTitle;
            this.IsUserDefined = target.IsUserDefined;

            // Plates are replaced by a copy of the source list.
            _relatedPlates = new List<IPanelFinderPlate>(target.RelatedPlates);
        }

        public override IEntityId Clone()
        {
            // The constructor copies the elements and properties and Edit copies the plate list,
            // so the clone owns separate lists and disposing either girder does not clear the
            // other's lists.
            var copyEntity = new PanelFinderPlatesGirder(Id, Title, Elements, Length, Properties, OwnerPanel);
            copyEntity.Edit(this);

            return copyEntity;
        }

        public override void Dispose()
        {
            // Dispose clears the list objects themselves, so any list assigned through the
            // RelatedPlates setter and still held elsewhere is emptied as well.
            ElementsIds.Clear();
            _properties.Clear();
            RelatedPlates.Clear();
            OwnerPanel = null;
        }
    }
}
