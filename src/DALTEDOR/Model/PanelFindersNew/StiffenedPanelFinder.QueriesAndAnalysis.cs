/*
 * Answers queries over the finder's sections and runs the panel analysis. The lookup methods
 * flatten sections into their panels, plates, stiffeners and welds, and filter them against a set
 * of element ids: the "All" variants keep an entity only if every one of its element ids is in the
 * set, and the "Any" variants keep it if at least one is. For analysis, AnalyzeAllSections and
 * AnalyzeCustomSections call FindPanelsByType once per section, step the optional progress
 * callback and stop when it reports an abort. FindPanelsByType groups the section's elements, can
 * split each group again with dummy-panel recognition, and appends the panels that have plates
 * after the section's highest existing panel id.
 */
using SharedResources.Message;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using SharedResources.Properties;
using DALTEDOR.ApplicationLevel;
using DALTEDOR.Collections.Collections;
using DALTEDOR.Collections.Collections.Entity;
using DALTEDOR.FEM;
using DALTEDOR.Model.Selection;
using ModelInterface;
using ModelInterface.Entity_Comparer;
using ModelInterface.Stiffened_Panel_Finder;
using ModelInterface.Weld_Finder;

namespace DALTEDOR.Model.PanelFindersNew
{
  public partial class StiffenedPanelFinder : EntityIdTitle, IStiffenedPanelFinder
  {
    /// <summary>
    /// The selection ids go into a HashSet so that each membership test is constant time. A
    /// stiffener is kept when any one of its elements is selected.
    /// </summary>
    public List<IPanelFinderStiffener> GetStiffenersOnSelection(ISelectionRule selection)
    {
      var selectionSet = new HashSet<int>(selection.Items());
      var allStiffeners = new List<IPanelFinderStiffener>();
      var sections = GetAllSections();
      foreach (var section in sections)
      {
        allStiffeners.AddRange(section.GetAllStiffeners().Where(plate => plate.ElementsIds.Any(selectionSet.Contains)));
      }
      return allStiffeners;
    }
    /// <summary>
    /// Collects welds in section order, then panel order, with no removal of duplicates.
    /// </summary>
    public List<IWeld> GetAllWelds()
    {
      var allWelds = new List<IWeld>();
      var allSections = GetAllSections();
      for (int j = 0; j <= allSections.Count - 1; j++)
      {
        for (int i = 0; i <= allSections[j].Panels.Count - 1; i++)
        {
          allWelds.AddRange(allSections[j].Panels[i].Welds);
        }
      }
      return allWelds;
    }

    public List<IPanelFinderPlate> GetAllPlatesFromSections(List<IPanelFinderSection> sections)
    {
      var allPlates = new List<IPanelFinderPlate>();
      for (int j = 0; j <= sections.Count - 1; j++)
      {
        for (int i = 0; i <= sections[j].Panels.Count - 1; i++)
        {
          allPlates.AddRange(sections[j].Panels[i].Plates);
        }
      }
      return allPlates;
    }
    /// <summary>
    /// Appends one owner description to ownerTitles for each plate, in the same order, so plate i
    /// matches entry initialCount + i. For example, if the list already held 2 titles, plate 0
    /// pairs with entry 2.
    /// </summary>
    public List<IPanelFinderPlate> GetAllPlatesFromSections(List<IPanelFinderSection> sections, List<string> ownerTitles)
    {
      var allPlates = new List<IPanelFinderPlate>();
      for (int j = 0; j <= sections.Count - 1; j++)
      {
        for (int i = 0; i <= sections[j].Panels.Count - 1; i++)
        {
          for (int k = 0; k <= sections[j].Panels[i].Plates.Count - 1; k++)
          {
            allPlates.Add(sections[j].Panels[i].Plates[k]);
            ownerTitles.Add(GetOwnerShortDescription(sections[j], sections[j].Panels[i]));
          }
        }
      }
      return allPlates;
    }
    /// <summary>
    /// Concatenates the item element ids of the given sections. An id held by two sections appears
    /// twice.
    /// </summary>
    public int[] GetAllEntityIdsFromAnalyzedSections(IModel model, List<IPanelFinderSection> sections)
    {
      var allAnalyzedSectionsItems = sections.SelectMany(section => section.GetSectionItemsElementIds());
      return allAnalyzedSectionsItems.ToArray();
    }
    private int[] GetElementIdsFromNotAnalyzedSections(IModel model, List<IPanelFinderSection> sections)
    {
      var notAnalyzedElementIds = new List<int>();
      // The set of plate elements is built once and passed to every section as the candidate pool.
      var allModelElementIds = model.GetElementsByResultType(ResultElementType.Plate, null).ToHashSet();
      for (int i = 0; i < sections.Count; i++)
      {
        var section = sections[i];
        // Null entries in the list are skipped instead of throwing.
        if (section == null) continue;
        notAnalyzedElementIds.AddRange(section.GetSectionElementIds(this.Model, RecognitionTools, this.PanelFinderSettings.CoordinateTolerance, this.PanelFinderSettings.MaximumAngleBetweenFlatSections, allModelElementIds));
      }
      // The selection rule is used as a set so that the predefined stiffener and girder elements
      // can be subtracted from the collected ids.
      var allModelItems = new SelectionRule(model, RecognitionTools, MeshType.Element);
      allModelItems.AddElements(notAnalyzedElementIds, true);
      // remove automatically found stiffeners and girders from not analyzed sections
      allModelItems.RemoveElements(GetPredefinedStiffenerItems(), false);
      allModelItems.RemoveElements(GetPredefinedGirderItems(), false);

      return allModelItems.Items();
    }

    /// <summary>
    /// Filtering is deferred until the caller enumerates the result. With elementIds {1,2,3}, a
    /// stiffener on {2,3} matches, but one on {3,4} does not, because All requires every element.
    /// An entity with no elements matches vacuously.
    /// </summary>
    public IEnumerable<IPanelFinderStiffener> GetStiffenersByElementsIdsAllInPlate(int[] elementIds)
    {
      var elementsHash = new HashSet<int>(elementIds);
      var allPlates = GetAllSections().SelectMany(section => section.GetAllStiffeners());
      return allPlates.Where(plate => plate.ElementsIds.All(e => elementsHash.Contains(e)));
    }
    /// <summary>
    /// The same data as the All variant, but one shared element is enough, so the stiffener on
    /// {3,4} from the example above matches here.
    /// </summary>
    public IEnumerable<IPanelFinderStiffener> GetStiffenersByElementsIdsAnyInPlate(int[] elementIds)
    {
      var elementsHash = new HashSet<int>(elementIds);
      var allPlates = GetAllSections().SelectMany(section => section.GetAllStiffeners());
      return allPlates.Where(stiffener => stiffener.ElementsIds.Any(e => elementsHash.Contains(e)));
    }
    public IEnumerable<IPanelFinderPlate> GetPlatesByElementsIdsAllInPlate(int[] elementIds)
    {
      var elementsHash = new HashSet<int>(elementIds);
      var allPlates = GetAllSections().SelectMany(section => section.GetAllPlates());
      return allPlates.Where(plate => plate.ElementsIds.All(e => elementsHash.Contains(e)));
    }
    public IEnumerable<IPanelFinderPlate> GetPlatesByElementsIdsAnyInPlate(int[] elementIds)
    {
      var elementsHash = new HashSet<int>(elementIds);
      var allPlates = GetAllSections().SelectMany(section => section.GetAllPlates());
      return allPlates.Where(plate => plate.ElementsIds.Any(e => elementsHash.Contains(e)));
    }
    public IEnumerable<IPanelFinderPanel> GetPanelsByElementsIdsAllInPanel(int[] elementIds)
    {
      var elementsHash = new HashSet<int>(elementIds);
      var allPanels = GetAllSections().SelectMany(section => section.Panels);
      return allPanels.Where(panel => panel.ElementsIds.All(e => elementsHash.Contains(e)));
    }
    public IEnumerable<IPanelFinderPanel> GetPanelsByElementsIdsAnyInPanel(int[] elementIds)
    {
      var elementsHash = new HashSet<int>(elementIds);
      var allPanels = GetAllSections().SelectMany(section => section.Panels);
      // Distinct uses default equality and drops a panel reference that appears more than once
      // across sections.
      return allPanels.Where(panel => panel.ElementsIds.Any(e => elementsHash.Contains(e))).Distinct();
    }
    /// <summary>
    /// Reads Sections directly. Each section's item ids are computed once in the projection, and
    /// only when the result is enumerated.
    /// </summary>
    public IEnumerable<IPanelFinderSection> GetSectionsByElementsIdsAllInSection(IEnumerable<int> elementIds)
    {
      var elementSet = new HashSet<int>(elementIds);
      return Sections.Select(section => new { section, sectionElemIds = section.GetSectionItemsElementIds() }).Where(a => a.sectionElemIds.All(elementSet.Contains)).Select(a => a.section);
    }
    public IEnumerable<IPanelFinderSection> GetSectionsByElementsIdsAnyInSection(IEnumerable<int> elementIds)
    {
      var elementSet = new HashSet<int>(elementIds);
      return Sections.Select(section => new { section, sectionElemIds = section.GetSectionItemsElementIds() }).Where(a => a.sectionElemIds.Any(elementSet.Contains)).Select(a => a.section);
    }

    /// <summary>
    /// Section ids are renumbered first. Then each section's title is reset from its type's default
    /// title, and its own contents are renumbered against the model.
    /// </summary>
    public void RenumberAll(IModel model)
    {
      Sections.RenumberIds();
      foreach (IPanelFinderSection section in Sections)
      {
        section.CorrectTitle(GetSectionDefaultTitle(section.Type), this.PanelFinderSettings.IsIdVisible);
        section.RenumberAll(model);
      }
    }

    public void AnalyzeAllSections(IModel model, IProgressPercentCallback callBack)
    {
      model.GetSelectionMinMax(model.Nodes.GetIds(), out var min, out var max);
      var framesCoords = new List<double>();
      var longsCoords = new List<double>();
      var decksCoords = new List<double>();
      InitializeCoordinates(framesCoords, longsCoords, decksCoords);
      // Existing panels are cleared before every section is analyzed again. FindPanelsByType
      // appends, so without this step old and new panels would both remain.
      ClearPanelsFromSections(Sections);
      callBack?.SetGeneralNumberOfTask(AllSectionsCount);
      // The result is discarded because an abort has already been reported inside the call.
      _ = AnalyzeSelectedSections(model, callBack, Sections, AllSectionsCount);
    }

    /// <summary>
    /// Existing panels are not cleared here, so new panels are numbered after each custom section's
    /// current maximum id.
    /// </summary>
    public void AnalyzeCustomSections(IModel model, IProgressPercentCallback callBack)
    {
      List<IPanelFinderSection> customSections = Sections.Where(x => x.Type == SectionType.Custom).ToList();
      var counter = 0;

      foreach (var section in customSections)
      {
        callBack?.SetSubTaskName( String.Format(Convert.ToString(Resources.PF_Analyzing), section.EntityTypeIdTitle));
        FindPanelsByType(model, section);
        if (callBack != null && callBack.IsAborting)
        {
          Msg.Errors(Resources.PF_SearchSectionsStopped, false);
          return;
        }
        counter++;
        // Progress is a percentage of the custom sections processed. For example, with 4 sections
        // it goes 25, 50, 75, 100. An abort is reported and stops the loop.
        callBack?.StepTo((int)(100d / customSections.Count * counter));
      }
    }
    /// <summary>
    /// Returns false right after reporting an abort, and true once every section is processed.
    /// Progress is based on the count the caller passes in. With 8 sections the steps are 12, 25,
    /// 37, 50 and so on, because the cast truncates.
    /// </summary>
    private Boolean AnalyzeSelectedSections(IModel model, IProgressPercentCallback callBack, ICollectionIdTitle<IPanelFinderSection> sections, int allSectionsCount)
    {
      var counter = 0;
      foreach (var section in sections)
      {
        callBack?.SetSubTaskName(String.Format(Convert.ToString(Resources.PF_Analyzing), section.EntityTypeIdTitle));
        FindPanelsByType(model, section);
        if (callBack != null && callBack.IsAborting)
        {
          Msg.Errors(Resources.PF_SearchSectionsStopped, false);
          return false;
        }
        counter++;
        callBack?.StepTo((int)(100d / allSectionsCount * counter));
      }
      return true;
    }

    /// <summary>
    /// Sections of types other than Frame, Longitudinal or Deck contribute no coordinate. Each list
    /// ends up sorted in ascending order.
    /// </summary>
    private void InitializeCoordinates(List<double> framesCoords, List<double> longsCoords, List<double> decksCoords)
    {
      framesCoords.Clear();
      longsCoords.Clear();
      decksCoords.Clear();

      foreach (var section in Sections)
      {
        if (section.Type == SectionType.Frame)
          framesCoords.Add(section.Coordinate);
        if (section.Type == SectionType.Longitudinal)
          longsCoords.Add(section.Coordinate);
        if (section.Type == SectionType.Deck)
          decksCoords.Add(section.Coordinate);
      }

      framesCoords.Sort();
      longsCoords.Sort();
      decksCoords.Sort();
    }

    public void FindPanelsByType(IModel model, IPanelFinderSection section)
    {
      List<List<int>> analyzedElementIdsList = null;
      // If the properties cannot be prepared, the method returns without adding panels or touching
      // the section.
      if (!InitializePanelProperties(model, section, out analyzedElementIdsList, out var sectionCoords, out var bdlTypes, out var allModelItems, out var allCurrentHash)) return;

      // Each element group is highlighted in the FEM application before analysis.
      foreach (var items in analyzedElementIdsList)
      {
        Context.Get().FemApplication().HighlightEntities(MeshType.Element, items, null);
      }

      // The predefined girder and stiffener items are fetched once and shared by every panel
      // analyzed below.
      var predefinedGirderItems = GetPredefinedGirderItems();
      var predefinedStiffenerItems = GetPredefinedStiffenerItems();

      try
      {
        // This six-argument overload receives analyzedElementIdsList, which the loop below then
        // reads group by group.
        AnalyzeAllSections(model, analyzedElementIdsList, allModelItems, sectionCoords, bdlTypes, allCurrentHash);
        // New ids continue from the section's highest existing id. With a maximum of 5 in section
        // 3, the first kept panel becomes id 6 titled "Panel 3.6". Only kept panels raise
        // panels.Count, so a panel dropped for having no plates frees its id for the next one.
        int maximalId = (section.Panels).MaximumId;
        List<IPanelFinderPanel> panels = new List<IPanelFinderPanel>();
        for (int i = 0; i <= analyzedElementIdsList.Count - 1; i++)
        {
          // Empty groups produce no panel.
          if (!analyzedElementIdsList[i].Any()) continue;
          List<List<int>> secondStepAnalyzed = new List<List<int>>();

          if (PanelFinderSettings.UsePanelDummyRecognition)
          {
            FindDummyPanels(model, sectionCoords, bdlTypes, PanelFinderSettings.MaximumPanelLengthPercentageForDummyPanel, analyzedElementIdsList[i].ToArray());
            // The second pass works on this group alone and fills secondStepAnalyzed with its
            // subgroups.
            AnalyzeAllSections(model, secondStepAnalyzed, analyzedElementIdsList[i].ToArray(), sectionCoords, bdlTypes, analyzedElementIdsList[i].ToHashSet());
          }

          // Subgroups are used only when the split produced more than one. Otherwise the whole
          // group becomes one panel, which includes the case where dummy recognition is off and
          // the list stays empty.
          if (secondStepAnalyzed.Count > 1)
          {
            for (var j = 0; j < secondStepAnalyzed.Count; j++)
            {
              var newPanel = new PanelFinderPanel(secondStepAnalyzed[j], section)
              {
                Id = maximalId + panels.Count + 1,
                Title = string.Format("Panel {0}.{1}", section.Id, maximalId + panels.Count + 1)
              };
              newPanel.AnalyzePanel(model, PanelFinderSettings, sectionCoords, bdlTypes, predefinedGirderItems, predefinedStiffenerItems);
              // A panel whose analysis found no plates is dropped.
              if (newPanel.Plates.Count > 0) panels.Add(newPanel);
            }
          }
          else
          {
            var newPanel = new PanelFinderPanel(analyzedElementIdsList[i], section)
            {
              Id = maximalId + panels.Count + 1,
              Title = string.Format("Panel {0}.{1}", section.Id, maximalId + panels.Count + 1)
            };
            newPanel.AnalyzePanel(model, PanelFinderSettings, sectionCoords, bdlTypes, predefinedGirderItems, predefinedStiffenerItems);
            if (newPanel.Plates.Count > 0) panels.Add(newPanel);
          }
        }
        // Panels are added in one step after the loop, so an exception partway through leaves
        // section.Panels unchanged.
        section.Panels.AddRange(panels);
      }
      catch (Exception ex)
      {
        // Exceptions are logged and shown as an error message, not rethrown.
        Logger.Log(ex);
        SharedResources.Message.Msg.Errors(Resources.PF_Fialed_To_Analyze_Panels + Environment.NewLine + ex.Message, false);
      }
      finally
      {
        // The working group list is cleared whether the analysis succeeded or failed.
        analyzedElementIdsList?.Clear();
      }
    }
  }
}
