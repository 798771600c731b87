/*
 * Models one section through the model, either a plane at a coordinate along one axis or a user
 * selection, along with the panel members (Plates) gathered for it. GetSectionIDs turns the
 * section into 2D element ids: a user selection is intersected with the given element family, and
 * otherwise a coordinate window query is run and its results are filtered by face normal. Plates
 * and PlatesRemoved are the state shared by ClearAllPlates, UpdateElements, Edit, Clone and
 * Dispose. Title resolves to a user-set title first and otherwise to the generated TitleOriginal,
 * which CorrectTitle rebuilds from the type and coordinate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using ModelInterface;
using ModelInterface.Elements;
using ModelInterface.Selection;
using DALTEDOR.Entities.Items;
using DALTEDOR.Collections.Collections;
using DALTEDOR.Collections.Collections.Entity;
using DALTEDOR.Collections.Enums;
using DALTEDOR.Model.Selection;
using SharedResources.Properties;
namespace DALTEDOR.Model.PanelFinders
{
    public class PanelBuckling : EntityIdTitle, IPanelBuckling
    {
        /// <summary>
        /// Assigned only in the constructor and in Edit, and exposed read-only through Type.
        /// </summary>
        private ModelInterface.SectionType _type;
        public string UserTitle
        {
            get
            {
                return _userTitle;
            }
            set
            {
                // Setting the user title to the same text as the generated title clears it, so
                // Title follows TitleOriginal again and the title is not pinned by it.
                if (string.Equals(value, this.TitleOriginal))
                    value = "";
                _userTitle = value;
            }
        }
        public string TitleOriginal { get; set; }

        public override string Title
        {
            get {
                // A non-empty user title always wins, so assigning Title while a user title exists
                // changes what is stored but not what is read.
                if (!string.IsNullOrEmpty(this.UserTitle))
                    return this.UserTitle;
                else
                {
                    // The getter has a side effect: a null, empty or whitespace generated title is
                    // overwritten with "Untitled" on first read, and later reads return that
                    // stored value.
                    if (string.IsNullOrEmpty(this.TitleOriginal) || string.IsNullOrWhiteSpace(this.TitleOriginal))
                        this.TitleOriginal = "Untitled";
                    return this.TitleOriginal;
                }
            }
            set {
                // Keeps the base title and TitleOriginal in step, while _userTitle is left
                // untouched.
                base.Title = value;
                this.TitleOriginal = value;
            }
        }
        public double Coordinate { get; set; }
        public ISelectionRule Selection { get; set; }
        public bool IsUserSelection { get; set; }
        /// <summary>
        /// Changed only through SetComponentId, ClearComponent, Edit and Clone's initializer, which
        /// keeps it paired with IsComponentCreated.
        /// </summary>
        public int ComponentId { get; private set; }
        public bool IsComponentCreated { get; private set; }
        private CollectionIdTitleNoEvents<ModelInterface.IPanelMember> _plates =
            new CollectionIdTitleNoEvents<ModelInterface.IPanelMember>();

        public CollectionIdTitleNoEvents<ModelInterface.IPanelMember> Plates
        {
            get { return this._plates; }
        }

        /// <summary>
        /// Within this class the list is only cleared, copied or released, never filled.
        /// </summary>
        private List<ModelInterface.IPanelMember> _platesRemoved =
            new List<ModelInterface.IPanelMember>();

        public List<ModelInterface.IPanelMember> PlatesRemoved
        {
            get { return this._platesRemoved; }
        }

        public override EntityType EntityType
        {
            get { return EntityType.PanelFinder; }
        }

        public override string EntityTypeDescription
        {
            get { return Resources.Report_Section; }
        }

        private string _userTitle = "";

        public ModelInterface.SectionType Type {
            get => this._type;
        }

        public PanelBuckling(int id, string title, double coordinate, ISelectionRule selection, bool isUserDefined,
            ModelInterface.SectionType type, string description = "")
            : base( id, title, description)
        {
            this.ComponentId = 0;
            this.Coordinate = coordinate;
            this.IsUserSelection = isUserDefined;
            this._type = type;
            // A non-null rule is stored as the result of its Clone() rather than as the instance
            // passed in, and a null rule leaves Selection null.
            if (selection != null)
            {
                this.Selection = selection.Clone();
            }
        }

        public void SetComponentId(int componentId)
        {
            this.ComponentId = componentId;
            this.IsComponentCreated = true;
        }

        public void ClearComponent()
        {
            this.ComponentId = 0;
            this.IsComponentCreated = false;
        }

        public int[] GetSectionIDs(IModel model,
            IRecognitionTools recognitionTools, EntitySet elementsFamily2D)
        {
            // User selections skip the coordinate and normal tests entirely, and the ids are only
            // intersected with the 2D family, so a null rule yields an empty array.
            if (this.IsUserSelection)
            {
                if (this.Selection == null)
                {
                    return new int[0];
                }
                else
                {
                    var selectionIds = this.Selection.Items();
                    return elementsFamily2D.GetCommonIDs(selectionIds).ToArray();
                }

            }
            else
            {
                var coordinatesCondition = new ConditionCoordinates(model);
                // Slots come in pairs per axis: index 2*Type gets the lower limit and 2*Type+1 the
                // upper, so Type's integer value picks the axis (e.g. value 1 uses slots 2 and 3).
                // The window runs from Coordinate minus to Coordinate plus the tolerance.
                coordinatesCondition.Operations[2 * (int)this.Type] = ComparisonOperation.MoreEqual;
                coordinatesCondition.OperationValues[2 * (int)this.Type] =
                    this.Coordinate - recognitionTools.PanelFinderObsoleteObsolete.CoordinateTolerance;
                coordinatesCondition.Operations[2 * (int)this.Type + 1] = ComparisonOperation.LessEqual;
                coordinatesCondition.OperationValues[2 * (int)this.Type + 1] =
                    this.Coordinate + recognitionTools.PanelFinderObsoleteObsolete.CoordinateTolerance;
                // The window query returns element ids, and the next line keeps only those also
                // present in elementsFamily2D.
                var elements = coordinatesCondition.Entities(MeshType.Element, new ElementIndexSelector(model), recognitionTools);
                var elementsSecondSelectionNominated = elementsFamily2D.GetCommonIDs(elements).ToArray();
                // Custom sections return the window result without the orientation filter.
                if (this.Type == SectionType.Custom)
                    return elementsSecondSelectionNominated;
                // Only the direction of this vector matters for the angle test, so the unit axis
                // vector serves whatever the coordinate, zero included.
                double[] findingNormalToThisVector = { 1, 0, 0 };
                if (this.Type == SectionType.Longitudinal)
                    findingNormalToThisVector = new double[] { 0, 1, 0 };
                if (this.Type == SectionType.Deck)
                    findingNormalToThisVector = new double[] { 0, 0, 1 };
                List<int> validIds = new List<int>();
                foreach (int elementId in elementsSecondSelectionNominated)
                {
                    // Elements that are not face elements have no normal to test and are dropped.
                    var element = model.Elements.GetById(elementId) as IFaceElement;
                    if (element == null)
                    {
                        continue;
                    }
                    double[] normal = element.GetNormal();
                    double angleToNormalVector = Vector.AngleBetweenVectorsInDegrees(normal, findingNormalToThisVector);
                    // An element is kept when its normal lies within 1 degree of the axis in
                    // either direction. For example, angles of 0.5 or 179.5 pass, 90 is dropped,
                    // and exactly 1 or 179 pass because both comparisons are strict.
                    if (angleToNormalVector > 1 && angleToNormalVector < (180 - 1))
                    {
                        continue;
                    }
                    validIds.Add(elementId);
                }
                return validIds.ToArray();
            }
        }

        /// <summary>
        /// Returns false for an empty list.
        /// </summary>
        public bool CheckIfIsUserDefinedPlate(List<IPanelMember> selectedPlates)
        {
            return selectedPlates.Any(t => t.IsUserDefined);
        }

        public bool CheckIfIsUserDefinedPlate()
        {
            return this.Plates.Any(t => t.IsUserDefined);
        }

        /// <summary>
        /// Concatenates every plate's ElementIDs in plate order and does not remove ids shared by
        /// several plates.
        /// </summary>
        public List<int> GetAllPlatesElementsIds()
        {
            List<int> panelsCornersIds = new List<int>();
            foreach (var panelMember in this.Plates)
            {
                panelsCornersIds.AddRange(panelMember.ElementIDs);
            }
            return panelsCornersIds;
        }

        public List<int> GetuserDefinedPlatesIds()
        {
            List<int> panelsCornersIds = new List<int>();
            var userPlates = this.Plates.Where(plate => plate.IsUserDefined).ToList();
            foreach (var panelMember in userPlates)
            {
                panelsCornersIds.AddRange(panelMember.ElementIDs);
            }
            return panelsCornersIds;
        }

        /// <summary>
        /// User-defined plates survive only when the flag is set and at least one exists; otherwise
        /// every plate is cleared. PlatesRemoved is emptied in both branches, and the method always
        /// returns true.
        /// </summary>
        public bool ClearAllPlates(bool keepuserDefinedPlates)
        {
            bool anyUserDefined = this.Plates.Any(t => t.IsUserDefined);
            if (anyUserDefined && keepuserDefinedPlates)
            {
                // The ids are copied into a list first, so Remove does not change the collection
                // while it is still being enumerated.
                var platesIdsToRemove = this.Plates.Where(plate => !plate.IsUserDefined).Select(t => t.Id).ToList();
                foreach (var auxid in platesIdsToRemove)
                {
                    this.Plates.Remove(auxid);
                }
            }
            else
            {
                this.Plates.Clear();
            }
            this.PlatesRemoved.Clear();
            return true;
        }

        /// <summary>
        /// Each plate adds its own problems to a local counter, and the caller's count then grows
        /// by at most one. For example, three problematic plates add 1, so the caller counts
        /// sections, not plates.
        /// </summary>
        public void UpdateElements(IModel model, ref int problematicPanelsCount)
        {
            int auxProblematicPanelsCount = 0;
            foreach (var plate in this.Plates)
            {
                plate.UpdateElements(model, ref auxProblematicPanelsCount);
            }
            if (auxProblematicPanelsCount > 0)
                problematicPanelsCount++;
        }

        public override void Edit(IEntityId source)
        {
            base.Edit(source);
            // When the source is not a PanelBuckling, only the base fields are copied.
            var sectionSource = source as PanelBuckling;
            if (sectionSource == null)
                return;
            this.Coordinate = sectionSource.Coordinate;
            // A null source selection leaves this section's current Selection in place instead of
            // clearing it.
            if (sectionSource.Selection!=null)
            {
                this.Selection = sectionSource.Selection.Clone();
            }
            this.IsUserSelection = sectionSource.IsUserSelection;
            this._type = sectionSource.Type;
            this.ComponentId = sectionSource.ComponentId;
            // Copies the field directly, bypassing the UserTitle setter's comparison with
            // TitleOriginal.
            this._userTitle = sectionSource._userTitle;
            this.IsComponentCreated = sectionSource.IsComponentCreated;
            // Plates and removed plates are replaced with clones of the source's members rather
            // than shared with it.
            this.Plates.Clear();
            List<IPanelMember> cloneList = sectionSource.Plates.Select(t => (IPanelMember)t.Clone()).ToList();
            this.Plates.AddRange(cloneList);
            this.PlatesRemoved.Clear();
            List<IPanelMember> cloneListRemoved = sectionSource.PlatesRemoved.Select(t => (IPanelMember)t.Clone()).ToList();
            this.PlatesRemoved.AddRange(cloneListRemoved);
        }

        public override IEntityId Clone()
        {
            // this.Title is passed in, which resolves to the user title when one is set. The
            // initializer can write the private setters and _userTitle because it runs inside the
            // class.
            DALTEDOR.Model.PanelFinders.PanelBuckling panelbuckling = new PanelBuckling(this.Id, this.Title, this.Coordinate,
                this.Selection, this.IsUserSelection, this.Type, this.Description)
            {
                ComponentId = this.ComponentId,
                IsComponentCreated = this.IsComponentCreated,
                _userTitle = this._userTitle
            };

            List<IPanelMember> cloneList = new List<IPanelMember>();
            // Each member is cloned, so the copy and the original do not hold the same plate
            // objects.
            for (int i = 0; i <= this._plates.Count - 1; i++)
            {
                cloneList.Add((IPanelMember)this._plates[i].Clone());
            }
            panelbuckling.Plates.AddRange(cloneList);

            List<IPanelMember> cloneListRemoved = new List<IPanelMember>();
            for (int i = 0; i <= this._platesRemoved.Count - 1; i++)
            {
                cloneListRemoved.Add((IPanelMember)this._platesRemoved[i].Clone());
            }
            panelbuckling.PlatesRemoved.AddRange(cloneListRemoved);

            return panelbuckling;
        }

        protected override void Dispose(bool disposing)
        {
            // Only the disposing path releases anything, and the finalizer path returns at once.
            if (!disposing)
                return;
            base.Dispose(true);
            // Once _plates has been set to null, a second Dispose call returns here.
            if (this.Plates == null) return;
            this._plates.Clear();
            this._plates = null;
            if (this.PlatesRemoved == null) return;
            this._platesRemoved.Clear();
            this._platesRemoved = null;
        }

        public void CorrectTitle(IModel model, string sectionDefaultTitle)
        {
            // A user-chosen title is never overwritten by the generated one.
            if(!string.IsNullOrEmpty(this._userTitle))
                return;
            // For example, a default of "Section", Id 4, Type Frame and Coordinate 12.3456 give
            // "Section 4 (X = 12.35)". The number is formatted by string concatenation, so it
            // follows the current culture.
            string title = sectionDefaultTitle + " " + this.Id;
            switch (Type)
            {
                case SectionType.Frame:
                    this.Title = title + " (X = " + Math.Round(this.Coordinate, 2) + ")";
                    break;
                case SectionType.Longitudinal:
                    this.Title = title + " (Y = " + Math.Round(this.Coordinate, 2) + ")";
                    break;
                case SectionType.Deck:
                    this.Title = title + " (Z = " + Math.Round(this.Coordinate, 2) + ")";
                    break;
                case SectionType.Custom:
                    // The Custom case reads Selection.Title, so it depends on Selection being set,
                    // and any type not listed leaves the title unchanged.
                    this.Title = title + " (" + this.Selection.Title + ")";
                    break;
            }
        }
    }
}
