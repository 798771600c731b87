using DALTEDOR.Collections.Collections.Entity;
using System.Collections.Generic;
using System.Linq;
using ModelInterface;
using DALTEDOR.Collections.Collections;
using DALTEDOR.FEM;
using DALTEDOR.Model.Selection;
using System;
using SharedResources.Properties;

namespace DALTEDOR.Model.PanelFinders
{
    /// <summary>
    /// Class that allow to identify main Attributes from Ansys Finit Element model. Main Attributes for this class: Stinner Section, plates dimensions.
    /// </summary>
    public partial class PanelFinderObsolete : EntityIdTitle, IPanelFinderObsolete
    {
    #region PlotEntities

        #region Panel Finder plate plot methods

        #region Undefined

        /// <summary>
        /// Colors FEM UNDEFINED plates for every major structural axis.
        /// </summary>
        /// <returns>True - if UNDEFINED plates exists.</returns>
        /// <revisions>
        /// <revision version="1.1">
        /// <description>Function extracted from ShowUndefined() and adapted to new Collections structure.</description>
        /// </revision>
        /// <revision version="1.2">
        /// <description>ShowUndefined function renamed to PlotAllUndefined in order to support better name space, consistent with similar functions.</description>
        /// <date>10-07-2012</date>
        /// </revision>
        /// </summary>
        public bool PlotAllUndefined(IModel model)
        {
            int count;
            List<Int32> list = new List<Int32>();
            List<double> listValue = new List<double>();
            List<double> coodinates = new List<double>();
            List<string> texts = new List<string>();

            for (int x = 0; x <= SectionsX.Count - 1; x++)
            {
                // The counter is reset for each section because it only decides whether this
                // section gets a label.
                count = 0;
                for (int i = 0; i <= SectionsX[x].Plates.Count - 1; i++)
                {
                    if (SectionsX[x].Plates[i].AreDimensionsSet) continue;

                    texts.Add(SectionsX[x].Plates[i].Id.ToString());
                    // Each plate adds one text and one centre coordinate triple. The text list and
                    // the coordinate list stay aligned only while each text has exactly one
                    // triple.
                    coodinates.AddRange(SectionsX[x].Plates[i].GetCenterCoord(model));

                    int[] elements = SectionsX[x].Plates[i].ElementIDs;
                    list.AddRange(elements);

                    for (int k = 0; k <= elements.Length - 1; k++)
                    {
                        // Colour index cycles 1 to 11 by the plate's index in the section, so
                        // neighbouring plates get different colours; for example the plate at
                        // index 12 gets 2. The index also counts skipped plates that have
                        // dimensions set, so the colours of shown plates can jump.
                        listValue.Add(i % 11 + 1);
                    }

                    count += 1;
                }
                if (count > 0)
                {
                    // The section label is added only when at least one plate of the section lacks
                    // dimensions, so sections that are fully defined stay unlabelled.
                    if (!SectionsX[x].IsUserSelection)
                    {
                        texts.Add(Resources.Report_Section + " " + SectionsX[x].Id);
                        // The section label is placed at the section's own coordinate in the first
                        // slot, with the second and third slots taken from the node average of the
                        // section's first plate, whether or not that plate was listed.
                        double[] coord = model.GetNodesAverageCoordinate(SectionsX[x].Plates[0].ElementIDs, MeshType.Element);
                        coodinates.Add(SectionsX[x].Coordinate);
                        coodinates.Add(coord[1]);
                        coodinates.Add(coord[2]);
                    }
                }
            }

            for (int y = 0; y <= SectionsY.Count - 1; y++)
            {
                // Same pass as for the X sections, applied to the Y sections. Values and labels go
                // into the shared lists, so all three axes end up in one plot.
                count = 0;
                for (int i = 0; i <= SectionsY[y].Plates.Count - 1; i++)
                {
                    if (SectionsY[y].Plates[i].AreDimensionsSet) continue;

                    texts.Add(SectionsY[y].Plates[i].Id.ToString());
                    coodinates.AddRange(SectionsY[y].Plates[i].GetCenterCoord(model));

                    int[] elements = SectionsY[y].Plates[i].ElementIDs;
                    list.AddRange(elements);

                    for (int k = 0; k <= elements.Length - 1; k++)
                    {
                        listValue.Add(i % 11 + 1);
                    }

                    count += 1;
                }
                if (count > 0)
                {
                    if (!SectionsY[y].IsUserSelection)
                    {
                        texts.Add(Resources.Report_Section + " " + SectionsY[y].Id);
                        double[] coord = model.GetNodesAverageCoordinate(SectionsY[y].Plates[0].ElementIDs, MeshType.Element);
                        coodinates.Add(coord[0]);
                        coodinates.Add(SectionsY[y].Coordinate);
                        coodinates.Add(coord[2]);
                    }
                }
            }

            // Same pass for the Z sections. The order X, Y, Z fixes the order of texts and
            // coordinates, which must stay in step.
            for (int z = 0; z <= SectionsZ.Count - 1; z++)
            {
                count = 0;

                for (int i = 0; i <= SectionsZ[z].Plates.Count - 1; i++)
                {
                    if (SectionsZ[z].Plates[i].AreDimensionsSet) continue;

                    texts.Add(SectionsZ[z].Plates[i].Id.ToString());
                    coodinates.AddRange(SectionsZ[z].Plates[i].GetCenterCoord(model));

                    int[] elements = SectionsZ[z].Plates[i].ElementIDs;
                    list.AddRange(elements);

                    for (int k = 0; k <= elements.Length - 1; k++)
                    {
                        listValue.Add(i % 11 + 1);
                    }

                    count += 1;
                }
                if (count > 0)
                {
                    if (!SectionsZ[z].IsUserSelection)
                    {
                        texts.Add(Resources.Report_Section + " " + SectionsZ[z].Id);
                        double[] coord = model.GetNodesAverageCoordinate(SectionsZ[z].Plates[0].ElementIDs, MeshType.Element);
                        coodinates.Add(coord[0]);
                        coodinates.Add(coord[1]);
                        coodinates.Add(SectionsZ[z].Coordinate);
                    }
                }
            }

            // Order matters. The view is applied and old labels are deleted before the new group
            // and labels are drawn, so labels from an earlier plot do not remain.
            ApplyView();
            Context.Get().FemApplication().DeleteText();
            // Element IDs and colour values are parallel arrays: one value for each element ID, in
            // the same order.
            Context.Get().FemApplication().PlotElementGroups(104, Convert.ToString(Resources.PF_GroupUndefinedDimensions), Convert.ToString(Resources.PF_GroupUndefinedDimensions), list.ToArray(), listValue.ToArray(), true);
            Context.Get().FemApplication().PutMultipleText(texts.ToArray(), coodinates.ToArray(), true, 1);
            return true;
        }
        #endregion Undefined

        #region Custom
        /// <summary>
        /// Colors FEM UNDEFINED plates for given set of plates.
        /// </summary>
        /// <returns>True - if UNDEFINED plates exists.</returns>
        /// <revisions>
        /// <revision version="1.1">
        /// <description>Function newly implemented according to new Collections structure.</description>
        /// <date>09-07-2012</date>
        /// </revision>
        /// </summary>
        public bool PlotUndefined(IModel model, List<IPanelMember> plates, bool showMessage)
        {
            // Only the check's reporting is used. Its result does not stop or change the plotting
            // below.
            AreElementsUnique(plates, showMessage);

            int count = 0;
            List<Int32> list = new List<Int32>();
            List<double> listValue = new List<double>();
            List<double> coodinates = new List<double>();
            List<string> texts = new List<string>();

            for (int i = 0; i <= plates.Count - 1; i++)
            {
                if (plates[i].AreDimensionsSet) continue;

                texts.Add(plates[i].Id.ToString());
                coodinates.AddRange(plates[i].GetCenterCoord(model));

                list.AddRange(plates[i].ElementIDs);
                int count_Elsub = Convert.ToInt32(plates[i].ElementIDs.Length);
                for (int j = 0; j <= count_Elsub - 1; j++)
                {
                    // Same 1 to 11 colour cycle as in PlotAllUndefined. The index runs over the
                    // given list, including plates that were skipped.
                    listValue.Add(i % 11 + 1);
                }

                count += 1;
            }

            // The view is applied even when nothing is plotted. When no plate lacks dimensions,
            // the old labels are kept and false is returned.
            ApplyView();
            if (list.Count > 0)
            {
                Context.Get().FemApplication().DeleteText();
                Context.Get().FemApplication().PlotElementGroups(105, Resources.PF_GroupUndefinedCustom, Resources.PF_GroupUndefinedCustom, list.ToArray(), listValue.ToArray(), true);
                Context.Get().FemApplication().PutMultipleText(texts.ToArray(), coodinates.ToArray(), true, 1);
                // The legend is hidden because the colours here only tell plates apart and carry
                // no value.
                Context.Get().FemApplication().DisplayLegend(false);
                Context.Get().FemApplication().BringToTop(true);
                return true;
            }

            return false;
        }

        #endregion Custom

        #region Dimension colors
        /// <summary>
        /// Colors FEM UNDEFINED plates for given dimension width or length for the list of given plates

        /// </summary>
        /// <returns>True - if UNDEFINED plates exists.</returns>
        /// <revisions>
        /// <revision version="1.1">
        /// <description>Function newly implemented according to new Collections structure.</description>
        /// <date>09-07-2012</date>
        /// </revision>
        /// </summary>
        public bool PlotDimensionWithColors(IModel model, List<IPanelMember> plates, bool isWidth, bool showMessage)
        {
            // Only the check's reporting is used. Plates are plotted whatever it finds.
            AreElementsUnique(plates, showMessage);

            int count = 0;
            List<Int32> elementIDs = new List<Int32>();
            List<double> listValue = new List<double>();

            // Every plate is plotted here, including those whose dimensions are not set; their
            // width or length value is taken as it stands.
            for (int i = 0; i <= plates.Count - 1; i++)
            {
                elementIDs.AddRange(plates[i].ElementIDs);
                int count_Elsub = Convert.ToInt32(plates[i].ElementIDs.Length);

                for (int j = 0; j <= count_Elsub - 1; j++)
                {
                    // Every element of a plate gets the same value, so the criteria plot shows one
                    // flat colour per plate.
                    if (isWidth)
                    {
                        listValue.Add(plates[i].Width);
                    }
                    else
                    {
                        listValue.Add(plates[i].Length);
                    }
                }

                count += 1;
            }

            ApplyView();
            // An empty plate list gives no plot and returns false. The view has already been
            // applied by then.
            if (elementIDs.Count > 0)
            {
                if (isWidth)
                {
                    // The element ID array is passed for both the element and the criteria ID
                    // arguments, one value for each ID.
                    Context.Get().FemApplication().PlotElementCriteria(Resources.PF_PlatesWidth, Resources.PF_PlatesWidth, elementIDs.ToArray(), listValue.ToArray(), elementIDs.ToArray(), true);
                }
                else
                {
                    Context.Get().FemApplication().PlotElementCriteria(Resources.PF_PlatesLength, Resources.PF_PlatesLength, elementIDs.ToArray(), listValue.ToArray(), elementIDs.ToArray(), true);
                }
                
                return true;
            }

            return false;
        }
        #endregion Dimension colors

        #endregion Panel Finder plate plot methods

        /// <summary>
        /// Fills text lables by values ID, Length and Width for CSI areas.
        /// </summary>
        /// <returns>Void.</returns>
        /// <revisions>
        /// <revision version="1.0">
        /// <description>Function was newly created.</description>
        /// </revision>
        /// <revision version="1.1">
        /// <description>New Collections structure adopted.</description>
        /// <date>17-02-2012</date>
        /// </revision>
        /// <revision version="1.2">
        /// <description>Main entities parameters extraced to external structure with help of IPanelFinderSelection interface.</description>
        /// <date>07-07-2012</date>
        /// </revision>
        /// </summary>
        private void FillParameters(IModel model, List<IPanelMember> plates, PlatesLabelType labelType, List<string> texts, List<double> coords, ref int count, List<Int32> elemIDs, List<double>elemValues, bool showSectionIds)
        {
            // Each branch appends to the caller's lists and counter, without clearing them, so
            // several calls can build one plot. The coordinate list gets three values for each
            // added text.
            int[] elements;

            if (labelType == PlatesLabelType.CornerNumbers)
            {
                for (int i = 0; i < plates.Count; i++)
                {
                    // The label is the plate's corner node count, for example "4" for a
                    // quadrangular plate.
                    texts.Add(plates[i].CornerNodes.Count.ToString());
                    coords.AddRange(plates[i].GetCenterCoord(model));

                    elements = plates[i].ElementIDs;
                    elemIDs.AddRange(elements);

                    for (int j = 0; j < elements.Length; j++)
                    {
                        // Colour index cycles 0 to 11 by the plate's position in the list; for
                        // example the plate at index 13 gets 1.
                        elemValues.Add(i % 12);
                    }

                    count += 1;
                }
            }
            else if (labelType == PlatesLabelType.Dimensions)
            {
                for (int i = 0; i < plates.Count; i++)
                {
                    // Label format is "[length;width]", each rounded to two decimals; for example
                    // length 2.456 and width 0.8 give "[2.46;0.8]". Math.Round uses banker's
                    // rounding by default, and the decimal separator follows the current culture.
                    texts.Add("[" + Math.Round(Convert.ToDouble(plates[i].Length),2) +
                              ";" + Math.Round(Convert.ToDouble(plates[i].Width),2) + "]");
                    coords.AddRange(plates[i].GetCenterCoord(model));

                    elements = plates[i].ElementIDs;
                    elemIDs.AddRange(elements);

                    for (int j = 0; j < elements.Length; j++)
                    {
                        elemValues.Add(i % 12);
                    }

                    count += 1;
                }
            }
            else if (labelType == PlatesLabelType.Ids)
            {
                // Distinct parent section IDs, used only to decide whether plate IDs need a
                // section prefix.
                int[] sectionIds = plates.Select(p => p.ParentSection.Id).Distinct().ToArray();
                for (int i = 0; i < plates.Count; i++)
                {
                    // The prefix is added only when asked for and when the plates come from more
                    // than one section, where plate IDs alone could repeat. For example, plate 7
                    // of section 3 is labelled "3.7".
                    if (showSectionIds & sectionIds.Length > 1)
                    {
                        texts.Add($"{plates[i].ParentSection.Id}.{plates[i].Id}");
                    }
                    else
                    {
                        texts.Add(plates[i].Id.ToString());
                    }
                    coords.AddRange(plates[i].GetCenterCoord(model));

                    elements = plates[i].ElementIDs;
                    elemIDs.AddRange(elements);

                    for (int j = 0; j < elements.Length; j++)
                    {
                        elemValues.Add(i % 12);
                    }

                    count += 1;
                }
            }
            else if (labelType == PlatesLabelType.None)
            {
                // No labels: only element colours are added, so the text and coordinate lists are
                // left unchanged.
                for (int i = 0; i < plates.Count; i++)
                {
                    elements = plates[i].ElementIDs;
                    elemIDs.AddRange(elements);

                    for (int j = 0; j < elements.Length; j++)
                    {
                        elemValues.Add(i % 12);
                    }

                    count += 1;
                }
            }
        }

        /// <summary>
        /// Applies Ansys Legend from current FEM view.
        /// </summary>
        /// <revisions>
        /// <revision version="1.0">
        /// <description>Function was newly created.</description>
        /// </revision>
        /// <revision version="1.1">
        /// <description>Apply view moved to this group in order to simplify overall class structure.</description>
        /// <date>17-02-2012</date>
        /// </revision>
        /// </revisions>
        private void ApplyView()
        {
            Context.Get().FemApplication().ApplyView(12, LegendModeNew.UserDefined);
        }
    #endregion

    #region ClearEntities

        /// <summary>
        /// Clears given sections.
        /// </summary>
        /// <param name="sections">Sections. Null is not acceptable.</param>
        /// <param name="keepUserDefined">Keep user defined plates.</param>
        /// <returns>Void.</returns>
        /// <revisions>
        /// <revision version="1.0">
        /// <date>30-03-2015</date>
        /// </revision>
        /// </revisions>
        private static void ClearPanelsPlates(ICollectionIdTitle<IPanelBuckling> sections, bool keepUserDefined)
        {
            // A section is emptied completely unless user-defined plates are to be kept and the
            // section reports having one.
            foreach (IPanelBuckling item in sections)
            {
                if (keepUserDefined && item.CheckIfIsUserDefinedPlate())
                {
                    // Walks backwards so that RemoveAt does not shift the plates still to be
                    // visited.
                    for (int i = item.Plates.Count - 1; i >=0; i--)
                    {
                        if (item.Plates[i].IsUserDefined) { continue; }
                        item.Plates.RemoveAt(i);

                    }
                    // Sections that keep user-defined plates must not reach the full clear below.
                    continue;
                }

                item.Plates.Clear();
            }
        }

        /// <summary>
        /// Clears all sections.
        /// </summary>
        /// <param name="keppUserDefined">Determines if user defined plates should be cleared also.</param> 
        /// <revisions>
        /// <revision version="1.0">
        /// <date>30-03-2015</date>
        /// </revision>
        /// </revisions>
        public void ClearAllPanels(bool keppUserDefined)
        {
            foreach (ICollectionIdTitle<IPanelBuckling> sections in SectionsByType)
            {
                // IDs are gathered first and removed afterwards, because removing from a
                // collection while it is enumerated with foreach is not allowed.
                List<int> toBeDeleted = new List<int>();

                foreach (IPanelBuckling s in sections)
                {
                    // When keeping user-defined plates, the whole section is kept, including any
                    // of its plates that are not user-defined.
                    if (keppUserDefined && s.CheckIfIsUserDefinedPlate()) { continue; }

                    toBeDeleted.Add(s.Id);
                }

                sections.RemoveRange(toBeDeleted);
            }
        }
        /// <summary>
        /// Clears all Sections Panels By Section.
        /// </summary>
        /// <param name="type">Type of the Section for which panels will be cleared.</param>
        /// <revisions>
        /// <revision version="1.0">
        /// <date>30-03-2015</date>
        /// </revision>
        /// </revisions>
        public void ClearAllPanelsBySections(SectionType type)
        {
            ICollectionIdTitle<IPanelBuckling> section = Sections(type);
            // Walks backwards so that the indices still to be visited stay valid if a removal
            // takes the section out of the collection.
            for (int i = section.Count - 1; i >= 0; i--)
            {
                section[i].OnEntityRemoved();
            }
        }
#endregion

    #region Get Entities

        #region method for getting all specific sections
        /// <summary>
        /// Gets the Ids of all elements of the selected Section that are not four cornered.
        /// </summary>
        /// <param name="model">Model instance.</param>
        /// <param name="selectedSections">Id of the Section for which elements will be processed.</param> 
        /// <returns>int[] arrray.</returns>
        /// <revisions>
        /// <revision version="1.0">
        /// <date>30-03-2017</date>
        /// </revision>
        /// </revisions>
        public int[] GetAllNotFourCorneredPlates(IModel model, List<IPanelBuckling> selectedSections)
        {
            // All Get methods collect the element IDs of matching plates, add them to a
            // structural-mesh selection, and return its entities. An empty input gives an empty
            // selection.
            Selection.Selection selection = new Selection.Selection(model, MeshType.Element);
            List<int> sel = new List<int>();
            for (int i = 0; i <= selectedSections.Count - 1; i++)
            {
                for (int j = 0; j <= selectedSections[i].Plates.Count - 1; j++)
                {
                    // Any count other than four is selected, both fewer and more corners.
                    if (selectedSections[i].Plates[j].CornerNodes.Count != 4)
                    {
                        sel.AddRange(selectedSections[i].Plates[j].ElementIDs);
                    }
                }
            }
            selection.Add(sel);
            return selection.Entities;
        }

        /// <summary>
        /// Gets the Ids of all elements of the selected Section that are four cornered.
        /// </summary>
        /// <param name="model">Model instance.</param>
        /// <param name="selectedSections">Id of the Section for which elements will be processed.</param>
        /// <returns>int[] arrray.</returns>
        /// <revisions>
        /// <revision version="1.0">
        /// <date>30-03-2017</date>
        /// </revision>
        /// </revisions>
        public int[] GetAllFourCorneredPlates(IModel model, List<IPanelBuckling> selectedSections)
        {
            Selection.Selection selection = new Selection.Selection(model, MeshType.Element);
            List<int> sel = new List<int>();
            for (int i = 0; i <= selectedSections.Count - 1; i++)
            {
                for (int j = 0; j <= selectedSections[i].Plates.Count - 1; j++)
                {
                    // Selects plates that have four corners but are not rectangular. Rectangular
                    // four-cornered plates are left out.
                    if (selectedSections[i].Plates[j].CornerNodes.Count == 4 && !selectedSections[i].Plates[j].IsRectangular )
                    {
                        sel.AddRange(selectedSections[i].Plates[j].ElementIDs);
                    }
                }
            }
            selection.Add(sel);
            return selection.Entities;
        }

        /// <summary>
        /// Gets the Ids of all elements of the selected Section that have not definded dimensions.
        /// </summary>
        /// <param name="model">Model instance.</param>
        /// <param name="selectedSections">Id of the Section for which elements will be processed.</param>
        /// <returns>int[] arrray.</returns>
        /// <revisions>
        /// <revision version="1.0">
        /// <date>30-03-2017</date>
        /// </revision>
        /// </revisions>
        public int[] GetAllPlatesUndefined(IModel model, List<IPanelBuckling> selectedSections)
        {
            Selection.Selection selection = new Selection.Selection(model, MeshType.Element);
            List<int> sel = new List<int>();
            
            for (int i = 0; i <= selectedSections.Count - 1; i++)
            {
                for (int j = 0; j <= selectedSections[i].Plates.Count - 1; j++)
                {
                    // Plates whose dimensions are not set are selected, whatever their shape or
                    // corner count.
                    if ( !selectedSections[i].Plates[j].AreDimensionsSet)
                    {
                        sel.AddRange(selectedSections[i].Plates[j].ElementIDs);
                    }
                }
            }
            selection.Add(sel);
            return selection.Entities;
        }
        #endregion


        #region method for getting all not specific plates

        /// <summary>
        /// Gets the Ids of all elements of the provided plates set that have not definded dimensions.
        /// </summary>
        /// <param name="model">Model instance.</param>
        /// <param name="plates">Id of the Section for which elements will be processed.</param>
        /// <returns>int[] arrray.</returns>
        /// <revisions>
        /// <revision version="1.0">
        /// <date>30-03-2017</date>
        /// </revision>
        /// </revisions>
        public int[] GetPlatesUndefined(IModel model, CollectionIdTitleNoEvents<IPanelMember> plates) 
        {
            Selection.Selection selection = new Selection.Selection(model, MeshType.Element);
            List<int> sel = new List<int>();
            for (int i = 0; i <= plates.Count - 1; i++)
            {
                if (!plates[i].AreDimensionsSet)
                {
                    sel.AddRange(plates[i].ElementIDs);
                }
            }
            selection.Add(sel);
            return selection.Entities;
        }
        /// <summary>
        /// Gets the Ids of all elements of the provided plates set that are not four cornered .
        /// </summary>
        /// <param name="model">Model instance.</param>
        /// <param name="plates">Id of the Section for which elements will be processed.</param>
        /// <returns>int[] arrray.</returns>
        /// <revisions>
        /// <revision version="1.0">
        /// <date>30-03-2017</date>
        /// </revision>
        /// </revisions>
        public int[] GetNotQuadrangularPlatesOnly(IModel model, CollectionIdTitleNoEvents<IPanelMember> plates)
        {
            Selection.Selection selection = new Selection.Selection(model, MeshType.Element);
            List<int> sel = new List<int>();
            for (int i = 0; i <= plates.Count - 1; i++)
            {
                // The check uses only the corner count, so non-rectangular four-cornered plates
                // are not selected here.
                if (plates[i].CornerNodes.Count != 4)
                {
                    sel.AddRange(plates[i].ElementIDs);
                }
            }
            selection.Add(sel);
            return selection.Entities;
        }
        /// <summary>
        /// Gets the Ids of all elements of the provided plates set that are four cornered.
        /// </summary>
        /// <param name="model">Model instance.</param>
        /// <param name="plates">Id of the Section for which elements will be processed.</param>
        /// <returns>int[] arrray.</returns>
        /// <revisions>
        /// <revision version="1.0">
        /// <date>30-03-2017</date>
        /// </revision>
        /// </revisions>
        public int[] GetQuadrangularPlatesOnly(IModel model, CollectionIdTitleNoEvents<IPanelMember> plates)
        {
            Selection.Selection selection = new Selection.Selection(model, MeshType.Element);
            List<int> sel = new List<int>();
            for (int i = 0; i <= plates.Count - 1; i++)
            {
                // Unlike GetAllFourCorneredPlates, rectangular plates are included here, because
                // only the corner count is tested.
                if (plates[i].CornerNodes.Count == 4)
                {
                    sel.AddRange(plates[i].ElementIDs);
                }
            }
            selection.Add(sel);
            return selection.Entities;
        }
        #endregion

        #region method for getting all plates for Stiffness calculation
        /// <summary>
        /// Gets the Ids of all elements of the selected Section that are not rectangular.
        /// </summary>
        /// <param name="model">Model instance.</param>
        /// <param name="selectedSections">Id of the Section for which elements will be processed.</param>
        /// <returns>int[] arrray.</returns>
        /// <revisions>
        /// <revision version="1.0">
        /// <date>30-03-2017</date>
        /// </revision>
        /// </revisions>
        public int[] GetAllNotRectangularPlates(IModel model, List<IPanelBuckling> selectedSections)
        {
            Selection.Selection selection = new Selection.Selection(model, MeshType.Element);
            List<int> sel = new List<int>();
            for (int i = 0; i <= selectedSections.Count - 1; i++)
            {
                for (int j = 0; j <= selectedSections[i].Plates.Count - 1; j++)
                {
                    // Shape is taken only from IsRectangular, whatever the corner count.
                    if (!selectedSections[i].Plates[j].IsRectangular)
                    {
                        sel.AddRange(selectedSections[i].Plates[j].ElementIDs);
                    }
                }
            }
            selection.Add(sel);
            return selection.Entities;
        }
        /// <summary>
        /// Gets the Ids of all elements of the provided plates set that are not rectangular.
        /// </summary>
        /// <param name="model">Model instance.</param>
        /// <param name="plates">Id of the Section for which elements will be processed.</param>
        /// <returns>int[] arrray.</returns>
        /// <revisions>
        /// <revision version="1.0">
        /// <date>30-03-2017</date>
        /// </revision>
        /// </revisions>
        public int[] GetNotRectangularPlatesOnly(IModel model, CollectionIdTitleNoEvents<IPanelMember> plates)
        {
            Selection.Selection selection = new Selection.Selection(model, MeshType.Element);
            List<int> sel = new List<int>();
            for (int i = 0; i <= plates.Count - 1; i++)
            {
                if (!plates[i].IsRectangular)
                {
                    sel.AddRange(plates[i].ElementIDs);
                }
            }
            selection.Add(sel);
            return selection.Entities;
        }

        /// <summary>
        /// Gets the Ids of all elements of the selected Section that are rectangular.
        /// </summary>
        /// <param name="model">Model instance.</param>
        /// <param name="selectedSections">Id of the Section for which elements will be processed.</param>
        /// <returns>int[] arrray.</returns>
        /// <revisions>
        /// <revision version="1.0">
        /// <date>30-03-2017</date>
        /// </revision>
        /// </revisions>
        public int[] GetAllRectangularPlates(IModel model, List<IPanelBuckling> selectedSections)
        {
            Selection.Selection selection = new Selection.Selection(model, MeshType.Element);
            List<int> sel = new List<int>();
            for (int i = 0; i <= selectedSections.Count - 1; i++)
            {
                for (int j = 0; j <= selectedSections[i].Plates.Count - 1; j++)
                {
                    if (selectedSections[i].Plates[j].IsRectangular)
                    {
                        sel.AddRange(selectedSections[i].Plates[j].ElementIDs);
                    }
                }
            }
            selection.Add(sel);
            return selection.Entities;
        }
        /// <summary>
        /// Gets the Ids of all elements of the provided plates set that are rectangular.
        /// </summary>
        /// <param name="model">Model instance.</param>
        /// <param name="plates">Id of the Section for which elements will be processed.</param>
        /// <returns>int[] arrray.</returns>
        /// <revisions>
        /// <revision version="1.0">
        /// <date>30-03-2017</date>
        /// </revision>
        /// </revisions>
        public int[] GetRectangularPlatesOnly(IModel model, CollectionIdTitleNoEvents<IPanelMember> plates)
        {
            Selection.Selection selection = new Selection.Selection(model, MeshType.Element);
            List<int> sel = new List<int>();
            for (int i = 0; i <= plates.Count - 1; i++)
            {
                if (plates[i].IsRectangular)
                {
                    sel.AddRange(plates[i].ElementIDs);
                }
            }
            selection.Add(sel);
            return selection.Entities;
        }
        #endregion

        #region methods for plates corners number
        /// <summary>
        /// Gets the Ids of all elements of the selected Section depending on the number of nodes.
        /// </summary>
        /// <param name="model">Model instance.</param>
        /// <param name="cornersCount">Corner nodes count.</param>
        /// <param name="selectedSections">Id of the Section for which elements will be processed.</param> 
        /// <returns>int[] arrray.</returns>
        /// <revisions>
        /// <revision version="1.0">
        /// <date>30-03-2017</date>
        /// </revision>
        /// </revisions>
        public int[] GetAllPlatesByCornersNumber(IModel model, int cornersCount, List<IPanelBuckling> selectedSections)
        {
            Selection.Selection selection = new Selection.Selection(model, MeshType.Element);
            List<int> sel = new List<int>();
            for (int i = 0; i <= selectedSections.Count - 1; i++)
            {
                for (int j = 0; j <= selectedSections[i].Plates.Count - 1; j++)
                {
                    // The comparison is strict: with cornersCount 4 only plates with five or more
                    // corners are selected. Plates with exactly cornersCount corners are left out.
                    if (selectedSections[i].Plates[j].CornerNodes.Count > cornersCount)
                    {
                        sel.AddRange(selectedSections[i].Plates[j].ElementIDs);
                    }
                }
            }
            selection.Add(sel);
            return selection.Entities;

        }

        /// <summary>
        /// Gets the Ids of all elements of the selected plates set depending on the number of nodes.
        /// </summary>
        /// <param name="model">Model instance.</param>
        /// <param name="plates">Id of the Section for which elements will be processed.</param>
        /// <param name="cornersCount">Corner nodes count.</param> 
        /// <returns>int[] arrray.</returns>
        /// <revisions>
        /// <revision version="1.0">
        /// <date>30-03-2017</date>
        /// </revision>
        /// </revisions>
        public int[] GetPlatesByCornersNumber(IModel model, CollectionIdTitleNoEvents<IPanelMember> plates, int cornersCount)
        {
            Selection.Selection selection = new Selection.Selection(model, MeshType.Element);
            List<int> sel = new List<int>();
            for (int i = 0; i <= plates.Count - 1; i++)
            {
                // The comparison is strict, as in GetAllPlatesByCornersNumber: cornersCount 3
                // selects plates with four or more corners.
                if (plates[i].CornerNodes.Count > cornersCount)
                {
                    sel.AddRange(plates[i].ElementIDs);
                }
            }
            selection.Add(sel);
            return selection.Entities;
        }
        #endregion    

        #endregion
    }
}
