/*
 * Builds and reorganises the panel finder's sections: it splits plates into plane-based groups,
 * finds inclined sections, merges sections that meet along shared outline nodes, and numbers and
 * titles the panels placed into a section. The search methods read the shared Sections collection
 * and PanelFinderSettings, then change Sections only inside FEM.Context InvokeUi callbacks.
 * FindAllSectionsByPlatesFirstly runs a full pass: it builds a temporary section to get plates,
 * groups them, adds the new sections, and then calls AnalyzeSelectedSections. The predefined
 * stiffener and girder getters give the id lists used by reanalysis and by panel titling.
 */
using Common;
using ModelInterface;
using ModelInterface.Elements;
using ModelInterface.Node;
using DALTEDOR.Collections.Collections.Entity;
using DALTEDOR.Model.Recognition;
using DALTEDOR.Model.Selection;
using SharedResources;
using SharedResources.Properties;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DALTEDOR.Model.PanelFindersNew
{
    public partial class StiffenedPanelFinder : EntityIdTitle, IStiffenedPanelFinder
    {
        #region Algorithm

        void AddUpdatedPanelsToSection(IModel model, IPanelFinderSection section, List<IPanelFinderPanel> panels, HashSet<int> predefinedStiffeners)
        {
            // New panel ids start one past the section's highest existing id, so they never
            // collide with panels already in it. For example, if MaximumId is 4, three panels get
            // ids 5, 6 and 7.
            var countPanels = section.Panels.MaximumId + 1;

            for (var i = 0; i < panels.Count; i++)
            {
                var panelId = countPanels + i;

                // Обновление информации о тектовых полях панели.
                panels[i].SetOwnerSection(section);
                panels[i].Id = panelId;
                // Titles use the owner section id and the new panel id, so the id must be assigned
                // before this line.
                panels[i].Title = $"Panel {section.Id}.{panelId}";

                // Обновление информации о тектовых полях пластин.
                for (var j = 0; j < panels[i].Plates.Count; j++)
                {
                    // Plate indices in the title are 1-based, so the first plate of panel 3.5 is
                    // numbered 3.5.1.
                    panels[i].Plates[j].Title = $"{Resources.PF_Plate} {section.Id}.{panelId}.{j + 1}";
                    panels[i].Plates[j].AddCenterCoordinateToTitle(model);
                }

                // Обновление информации о тектовых полях стержней.
                for (var j = 0; j < panels[i].Stiffeners.Count; j++)
                {
                    var stiffener = panels[i].Stiffeners[j];
                    // A stiffener is labelled predefined only when every one of its element ids is
                    // in predefinedStiffeners. One element outside the set gives the ordinary
                    // label. A stiffener with no element ids also counts as predefined, because
                    // All returns true on an empty sequence.
                    var stiffenerDescription = stiffener.ElementsIds.All(id => predefinedStiffeners.Contains(id)) ? "Predefined Stiffener" : Resources.PF_Stiffener;

                    panels[i].Stiffeners[j].Title = $"{stiffenerDescription} {section.Id}.{panelId}.{j + 1} {panels[i].Stiffeners[j].GetCenterCoordindateDescription(model)}";
                }


                // Добавление панели к шпангоуту.
                section.Panels.Add(panels[i]);
            }
        }

        void ConnectSectionsWithCustom(IModel model)
        {
            // Solid elements are left out of the recognition set, and the solids are collected
            // separately and passed to every SectionInfo built below.
            var recognitionElements = new HashSet<int>(GetElementsIDsWithoutSolids(model));
            var solidElements = model.GetElementsByResultType(ResultElementType.Solid, null).ToHashSet();

            // The variable named flatSections holds sections whose type is Custom, and
            // customSections holds all other types. The rest of the method uses these names as
            // they stand.
            var flatSections = Sections
                .Where(s => s.Type == SectionType.Custom)
                .Select(section => new SectionInfo(model, RecognitionTools, recognitionElements, section, PanelFinderSettings.CoordinateTolerance,
                    PanelFinderSettings.MaximumAngleBetweenFlatSections, solidElements))
                .ToArray();

            var customSections = Sections
                .Where(s => !(s.Type == SectionType.Custom))
                .Select(section => new SectionInfo(model, RecognitionTools, recognitionElements, section, PanelFinderSettings.CoordinateTolerance,
                    PanelFinderSettings.MaximumAngleBetweenFlatSections, solidElements))
                .ToArray();

            // Maps a flatSections id to the customSections it touches. A pair counts only if the
            // two share at least two outline nodes and their averaged normals are not near
            // perpendicular.
            var sectionPairs = new Dictionary<int, List<SectionInfo>>();

            foreach (var customSection in customSections)
            {
                foreach (var flatSection in flatSections)
                {
                    // Считаем кол-во совпадающих узлов на контуре.
                    var nodesShared = flatSection.OutlineNodes.Intersect(customSection.OutlineNodes).Count();

                    // Если общих узлов меньше двух, то пропускаем этот вариант.
                    if (nodesShared < 2) continue;

                    // Вычисляем угол между плоскостями.
                    var angle = Vector.AngleBetweenVectorsInDegrees(customSection.NormalAveraged, flatSection.NormalAveraged);

                    // Если угол между плоскостями равен 90 градусам (с учетом погрешности), то пропускаем эту пару.
                    if (angle >= 75 && angle <= 105) continue;

                    // The angle test skips only the 75 to 105 degree band. A pair at 30 degrees is
                    // kept, and so is one at 180 degrees, meaning parallel normals pointing
                    // opposite ways.
                    if (sectionPairs.ContainsKey(flatSection.Section.Id))
                    {
                        sectionPairs[flatSection.Section.Id].Add(customSection);
                    }
                    else
                        sectionPairs.Add(flatSection.Section.Id, new List<SectionInfo> { customSection });
                }
            }

            // Объединение пар плоских и нормальных шпангоутов, элементы которых имеют общие узлы.
            var pairSectionsList = new List<List<SectionInfo>>();
            var relatedSectionsList = new List<List<SectionInfo>>();
            var sectionsToRemove = new List<int>();
            foreach (var pair in sectionPairs)
            {
                // Looks up the SectionInfo again by id, because the dictionary stores only the
                // key.
                var flatSection = flatSections.FirstOrDefault(section => section.Section.Id == pair.Key);

                if (flatSection == null) continue;
                // Если пара имеет только одно совпадение, то пропускаем её.
                if (pair.Value.Count == 1)
                    continue;

                // The flat section qualifies only if every one of its outline nodes lies on the
                // outline of at least one partner. For example, if its outline is {1,2,3,4},
                // partners with outlines {1,2,5} and {3,4,6} cover it, but {1,2} and {3,5} do not.
                var outlineNodesSet = new HashSet<int>(flatSection.OutlineNodes);
                var valuesNodes = new List<int>();
                foreach (var sectionInfo in pair.Value)
                {
                    valuesNodes.AddRange(sectionInfo.OutlineNodes);
                }
                var valuesNodesSet = new HashSet<int>(valuesNodes);

                // Все плоские шпангоуты должны быть полностью перекрыты элементами нормальных шпангоутов.
                if (!outlineNodesSet.All(valuesNodesSet.Contains)) continue;


                // Partner ids are used to find an earlier group whose partner list contains all of
                // these ids.
                var pairSections = new HashSet<int>(pair.Value.Select(section => section.Section.Id));

                // Поиск индекса совпадающих пар.
                var sectionContains = -1;
                for (var i = 0; i < pairSectionsList.Count; i++)
                {
                    var sections = pairSectionsList[i];
                    // This counts the group's sections that appear in pairSections. A match means
                    // the current partners are a subset of that group's partners, not that the two
                    // sets are equal.
                    if (sections.Count(section => pairSections.Contains(section.Section.Id)) == pairSections.Count)
                    {
                        sectionContains = i;
                        break;
                    }
                }

                // Если не нашлось, добавляем в конец списка.
                if (sectionContains == -1)
                {
                    // Each new group starts with exactly one related flat section, so
                    // relatedSectionsList stays aligned index by index with pairSectionsList.
                    pairSectionsList.Add(pair.Value);
                    relatedSectionsList.Add(new List<SectionInfo> { flatSection });
                }
                // Если нашлось, то добавляем только к списку связанных таких же пар.
                else
                {
                    relatedSectionsList[sectionContains].Add(flatSection);
                }
            }


            // Group i in pairSectionsList pairs with entry i in relatedSectionsList. Every entry
            // gets at least one section when it is created.
            for (var i = 0; i < pairSectionsList.Count; i++)
            {
                var sections = pairSectionsList[i];
                var relatedSections = relatedSectionsList[i];

                // Если нет связных секций, то возможно конструкция имеет специфическую форму. В этом случае
                // пропускаем эти секции, оставляем секции нетронутыми.
                if (relatedSections.Count == 0) continue;

                // Определим тип сечения с номером пары.
                if (relatedSections.Count == 1)
                {
                    // With a single related flat section, that section absorbs the elements of all
                    // its partners and keeps its own identity. Only the partner sections are
                    // marked for removal.
                    var elements = new List<int>();

                    foreach (var section in sections)
                    {
                        elements.AddRange(section.Elements);
                        sectionsToRemove.Add(section.Section.Id);
                    }

                    var relatedSection = relatedSections[0];
                    // Distinct removes elements that occur in more than one partner section before
                    // they are added to the selection.
                    relatedSection.Section.Selection.AddElements(elements.Distinct().ToArray(), false);
                }
                else
                {
                    // With several related flat sections, the partners and all related sections
                    // are merged into one new Custom section, and every original section is marked
                    // for removal.
                    var elements = new List<int>();

                    foreach (var section in sections)
                    {
                        elements.AddRange(section.Elements);
                        sectionsToRemove.Add(section.Section.Id);
                    }

                    foreach (var relatedSection in relatedSections)
                    {
                        elements.AddRange(relatedSection.Elements);
                        sectionsToRemove.Add(relatedSection.Section.Id);
                    }

                    var rule = new SelectionRule(model, RecognitionTools, MeshType.Element);
                    rule.AddElements(elements.Distinct().ToArray(), false);
                    // The new section takes Sections.FollowingId and an empty title. Ids are
                    // renumbered and titles rebuilt in the UI callback at the end of this method.
                    var newSection = new PanelFinderSection(Sections.FollowingId, "", 0, rule, true, SectionType.Custom, "");

                    // Sections is changed only through InvokeUi, both here and below.
                    FEM.Context.Get().InvokeUi(() =>
                    {
                        Sections.Add(newSection);
                    });
                }
            }

            FEM.Context.Get().InvokeUi(() =>
            {
                // Removal runs once, after all merges, using distinct ids, because one section can
                // be marked by several groups.
                Sections.RemoveRange(sectionsToRemove.Distinct().ToArray());
                Sections.RenumberIds();

                // Обновление Title.
                foreach (var section in Sections)
                {
                    // When ids are hidden, the title keeps a single space between its parts.
                    var visibleId = PanelFinderSettings.IsIdVisible ? $" {section.Id} " : " ";

                    // Custom sections take their title from the selection title. Other types show
                    // an axis and the coordinate rounded to two decimals, for example "... (X =
                    // 12.35)".
                    section.Title = section.Type == SectionType.Custom
                        ? GetSectionDefaultTitle(SectionType.Custom) + visibleId + "(" + section.Selection.Title + ")"
                        : GetSectionDefaultTitle(section.Type) + visibleId + "(" + GetAxisDescription(section.Type) + " = " + section.Coordinate.Round(2) + ")";
                }
            });
        }

        /// <summary>
        /// Разделяет все элементы на группы по признаку - принадлежность к одной плоскости.
        /// Если поиск был прерван, то возвращает false.
        /// </summary>
        public bool FindAllSectionsByPlatesFirstly(IModel model, IProgressCallback progress, bool findCustomSections)
        {
            // Определяем, какие элементы анализировать.
            ISelectionRule selectionRule = new SelectionRule(model, RecognitionTools, MeshType.Element);

            // Работаем только с выбранными элементами.
            if (PanelFinderSettings.UseSelection)
            {
                // With UseSelection on, a clone of the user's selection is used, so the exclude
                // condition added below does not change the stored selection.
                selectionRule = PanelFinderSettings.Selection.Clone();
            }
            // Работаем со всеми пластинами.
            else
            {
                selectionRule.AddAll();
            }

            // Также пропускаем уже исключенные ранее пластины.
            var condition = new ConditionPropertyType(model, ModelInterface.Selection.ConditionOperation.Exclude, ModelInterface.Selection.PropertyFamilyType.Family3D);

            // Family3D property types are excluded, so 3D elements do not reach plate recognition.
            selectionRule.AddCondition(condition, false);

            // This section and panel are temporary and are never added to Sections. They exist
            // only so ReanalyzeSelectedPanels can split the selected elements into plates.
            var section = new PanelFinderSection(0, "", 0, selectionRule, true, SectionType.Custom, "");
            var panel = new PanelFinderPanel(selectionRule.Items().ToList(), section) { Id = section.Panels.FollowingId };
            panel.Title = "Panel " + panel.Id;

            // Анализируем выбранные панели согласно заданным параметрам.
            section.ReanalyzeSelectedPanels(model, PanelFinderSettings, new List<IPanelFinderPanel> { panel }, GetPredefinedGirderItems(), GetPredefinedStiffenerItems());

            // Copies the plates found by the reanalysis above. These are the input to the plane
            // grouping.
            var plates = panel.Plates.ToList();

            // Plates whose averaged normals are within 30 degrees of a group's key normal, or
            // within 30 degrees of its opposite, share a group.
            var plates2 = GetPlatesByPlanes(model, plates, 30);

            // Each plane group becomes a flat list of the model elements of all its plates.
            // GetSeparateGroups and JoinGroups2 then rework these lists into the final groups.
            var sections = plates2.Select(plate1 => plate1.SelectMany(plate => model.Elements.GetEntities(plate.ElementsIds)).ToList<IElement>()).ToList();
            var separateSections = GetSeparateGroups(model, sections);
            var groups = JoinGroups2(model, separateSections, 0, 15, progress);

            // Larger groups come first, so the largest group gets the lowest new section id.
            if (groups.Count > 1)
                groups = (groups.OrderByDescending(gr => gr.Count)).ToList();

            // New section ids are handed out one after another from FollowingId, before anything
            // is added to Sections.
            int sectionId = Sections.FollowingId;

            var newCreatedSections = new List<IPanelFinderSection>();
            foreach (var group in groups)
            {
                var rule = new SelectionRule(model, RecognitionTools, MeshType.Element);

                rule.AddElements(group.Select(e => e.Id).ToArray(), false);

                var visibleId = PanelFinderSettings.IsIdVisible ? $" {sectionId} " : " ";
                var title = GetSectionDefaultTitle(SectionType.Custom) + visibleId + "(" + rule.Title + ")";

                newCreatedSections.Add(new PanelFinderSection(sectionId, title, 0, rule, true, SectionType.Custom, ""));
                sectionId++;
            }

            // All new sections are added in one UI call before the analysis that follows reads
            // Sections.
            FEM.Context.Get().InvokeUi(() =>
            {
                Sections.AddRange(newCreatedSections);
            });

            // Every section in Sections is analysed, not only the ones just created. This method
            // returns whatever that analysis returns.
            var result = AnalyzeSelectedSections(model, null, Sections, AllSectionsCount);
            return result;
        }

        /// <summary>
        /// Groups plates by orientation. Each plate's normal is the sum of its face element
        /// normals, normalised and rounded to one decimal, and the dictionary key is the normal of
        /// the first plate placed in each group.
        /// </summary>
        private List<List<IPanelFinderPlate>> GetPlatesByPlanes(IModel model, List<IPanelFinderPlate> inputPlates, double minInclinationAngle)
        {

            var dict = new Dictionary<ILocation, List<IPanelFinderPlate>>();
            foreach (var inputPlate in inputPlates)
            {
                // Only face elements contribute to the normal. Other element types in a plate are
                // ignored here.
                var obj = model.Elements.GetEntitiesEnumerable(inputPlate.ElementsIds).OfType<IFaceElement>().ToArray();

                var normals = new double[3];

                foreach (var obj1 in obj)
                {
                    var normal = obj1.GetNormal();

                    normals[0] += normal[0];
                    normals[1] += normal[1];
                    normals[2] += normal[2];
                }

                Common.Vector.NormalizeVector(ref normals);

                // Rounding to one decimal lets nearly parallel plates produce equal keys and join
                // a group without the angle test.
                var location = new ModelInterface.Node.Location(normals.Round(1));

                // Whether two rounded normals hit the same key depends on how Location compares
                // its coordinates.
                if (dict.ContainsKey(location))
                {
                    dict[location].Add(inputPlate);
                }
                else
                {
                    var isContains = false;
                    // Without an equal key, the plate joins the first group found during
                    // enumeration whose key is within minInclinationAngle, measured either way.
                    // For example, with a key of (0,0,1) and a threshold of 30, a normal of
                    // (0,0.3,0.95) is about 17.5 degrees away and joins. A plate near the border
                    // of two groups therefore goes wherever enumeration meets first.
                    foreach (var tuple in dict)
                    {
                        var angle = Common.Vector.AngleBetweenVectorsInDegrees(tuple.Key.Xyz, normals);

                        if (angle <= minInclinationAngle || angle >= 180 - minInclinationAngle)
                        {
                            tuple.Value.Add(inputPlate);
                            isContains = true;
                            break;
                        }
                    }

                    // A plate that matches no existing group starts a new one, and its own rounded
                    // normal becomes the key.
                    if (!isContains)
                        dict.Add(location, new List<IPanelFinderPlate> { inputPlate });
                }
            }

            var result = dict.Select(pair => pair.Value).ToList();
            return result;
        }

        /// <summary>
        /// Поиск всех наклонных секций конструкции, которые не были найдены другими способами.
        /// </summary>
        public void FindInclineSections(IModel model, IProgressCallback progress)
        {
            // Considers only non-solid elements that are not already held by sections returned
            // from GetElementIdsFromNotAnalyzedSections, and then only those with plane topology.
            var elements = GetElementsIDsWithoutSolids(model);

            var sectionsElementsSet = new HashSet<int>(GetElementIdsFromNotAnalyzedSections(model, GetAllSections()));

            elements = model.GetElementsByTopology(DaltedorElementTopology.Plane, elements.Where(id => !sectionsElementsSet.Contains(id))).ToArray();

            // Elements are grouped into planes using the inclined-section angle setting, not the
            // 30 degree threshold used in the plate grouping.
            var groups = RecognitionMethods.GetElementsByPlanes(model.Elements.GetEntities(elements), PanelFinderSettings.MaximumAngleBetweenInclinedSections);

            AnalyzeInclineGroups(model, groups, progress);
        }

        /// <summary>
        /// Поиск панелей, находящихся на элементах типа "пластина".
        /// </summary>
        public void FindInclineSectionsOnModelPart(IModel model, HashSet<int> plateElements, IProgressCallback progress)
        {
            // Only face elements from plateElements are grouped. Other entity types are dropped
            // before grouping.
            var groups = RecognitionMethods.GetElementsByPlanes(model.Elements.GetEntities(plateElements).Where(p => p is IFaceElement).ToList(), PanelFinderSettings.MaximumAngleBetweenInclinedSections);

            // Stops when the user aborts during the grouping, before any inclined groups are
            // analysed.
            if (progress?.IsAborting == true) return;

            AnalyzeInclineGroups(model, groups, progress);
        }

        /// <summary>
        /// Возвращает массив идентификаторов выбранных элементов, которые будут рассматриваться, как присутстиующие на конструкции
        /// и используемые по умолчанию, при определении панелей.
        /// </summary>
        /// <returns></returns>
        public int[] GetPredefinedStiffenerItems()
        {
            // If the predefined stiffener option is off, the result is an empty array, and the
            // filter below does not run.
            var result = PanelFinderSettings.UsePredefinedStiffenersSelection ? PanelFinderSettings.PredefinedStiffeners.Items() : Array.Empty<int>();

            // Predefined items are limited to the working selection only when UseSelection is on.
            // The filtered result keeps the order of the predefined list.
            if (result.Length == 0 || !PanelFinderSettings.UseSelection) return result;

            var items = new HashSet<int>(PanelFinderSettings.Selection.Items());

            return result.Where(items.Contains).ToArray();
        }

        /// <summary>
        /// Возвращает массив идентификаторов выбранных элементов, которые будут рассматриваться, как присутстиующие на конструкции
        /// и используемые по умолчанию, при определении панелей.
        /// </summary>
        /// <returns></returns>
        public int[] GetPredefinedGirderItems()
        {
            // Works the same way as GetPredefinedStiffenerItems, but reads the predefined girder
            // selection and its option flag.
            var result = PanelFinderSettings.UsePredefinedGirdersSelection ? PanelFinderSettings.PredefinedGirders.Items() : Array.Empty<int>();

            if (result.Length == 0 || !PanelFinderSettings.UseSelection) return result;

            var items = new HashSet<int>(PanelFinderSettings.Selection.Items());

            // Any predefined girder outside the current selection is dropped. For example,
            // predefined {3,7,9} with selection {1,3,9} gives [3,9].
            return result.Where(items.Contains).ToArray();
        }

        #endregion
    }
}
