/*
 * Places value labels in the FEM view over result data keyed by element id, and places coordinate
 * labels for recognised panel sections. PutLabelByRecognitionTools picks a label mode. Member,
 * plate, stiffener and weld modes label each found item through PutLabelsForItems, while the peak
 * modes label only the elements holding the overall signed maximum and minimum. In the per-item
 * path, the items with the highest and lowest label values are taken out of the batch and drawn
 * alone on a red or blue background through DisplayLabel, and the rest go out in one
 * PutMultipleText call. PutPanelFinderSections groups found sections by type and places thinned
 * coordinate labels offset from the selection's bounding box.
 */
using Common;
using Common.Enums;
using Entity.Settings;
using ModelInterface;
using DALTEDOR.Model.Recognition;
using System;
using System.Collections.Generic;
using System.Linq;
using DALTEDOR.Collections.Collections.Entity;
using DALTEDOR.FEM;
using DALTEDOR.FEMInterface.Enums;

namespace DALTEDOR.Model.Plotter
{
    public class RecognitionToolsLabelPlotter
    {
        /// <summary>
        /// Returns false after logging when tools is null or when any step throws; otherwise it
        /// returns true, including for None. Both overall peaks are computed before the switch for
        /// every mode, so a result entry with an empty value list makes Max or Min throw, and the
        /// call returns false even for item modes.
        /// </summary>
        public static bool PutLabelByRecognitionTools(IRecognitionTools tools, PlotLabelsOptions labelOptions, Dictionary<int, List<double>> resultMap, NumberStringConverter nf = null)
        {
            try
            {
                if (tools == null)
                    return false;

                IdValue maxPeak = FindMaxPeak(resultMap);
                IdValue minPeak = FindMinPeak(resultMap);

                switch (labelOptions.LabelType)
                {
                    case PlotLabelType.None:
                        return true;
                    case PlotLabelType.Members:

                        // Item modes pass all result element ids to the matching finder and label
                        // each item it returns; which items come back is decided by the finder.
                        IEnumerable<ModelInterface.Beam_Member_Finders.ISubMember> modelBeams =
                            tools.BeamMemberFinder.LengthTorsional.GetMembersByElementsIdsAllInMember(resultMap.Keys.ToArray());
                        PutLabelsForItems(tools.Model, modelBeams, labelOptions, resultMap, nf);
                        break;
                    case PlotLabelType.Plates:
                        IEnumerable<IPanelFinderPlate> modelPlates = tools.StiffenedPanelFinder.GetPlatesByElementsIdsAllInPlate(resultMap.Keys.ToArray());
                        PutLabelsForItems(tools.Model, modelPlates, labelOptions, resultMap, nf);
                        break;
                    case PlotLabelType.Stiffeners:
                        IEnumerable<IPanelFinderStiffener> modelStiffeners = tools.StiffenedPanelFinder.GetStiffenersByElementsIdsAllInPlate(resultMap.Keys.ToArray());
                        PutLabelsForItems(tools.Model, modelStiffeners, labelOptions, resultMap, nf);
                        break;
                    case PlotLabelType.Welds:
                        IEnumerable<ModelInterface.Weld_Finder.IWeld> modelWelds = tools.WeldFinder.GetWeldsByElementsIdsAllInWeld(resultMap.Keys.ToArray());
                        PutLabelsForItems(tools.Model, modelWelds, labelOptions, resultMap, nf);
                        break;
                    case PlotLabelType.MinMax:
                        DisplayLabel(tools.Model, maxPeak, FemColor.Red, labelOptions.FontSize, nf);
                        DisplayLabel(tools.Model, minPeak, FemColor.Blue, labelOptions.FontSize, nf);
                        break;
                    case PlotLabelType.Max:
                        DisplayLabel(tools.Model, maxPeak, FemColor.Red, labelOptions.FontSize, nf);
                        break;
                    case PlotLabelType.Min:
                        DisplayLabel(tools.Model, minPeak, FemColor.Blue, labelOptions.FontSize, nf);
                        break;
                    default:
                        // An unlisted label type throws here, and the catch below logs it and
                        // returns false.
                        throw new ArgumentOutOfRangeException("LabelType", labelOptions.LabelType, null);
                }
                return true;
            }
            catch (Exception ex)
            {
                ApplicationLevel.Logger.Log(ex);
                return false;
            }
        }

        /// <summary>
        /// Puts the labels.
        /// </summary>
        /// <typeparam name="T">IEntityIdTitle type</typeparam>
        /// <param name="items">The items.</param>
        private static void PutLabelsForItems<T>(IModel model, IEnumerable<T> items, PlotLabelsOptions labelOptions, Dictionary<int, List<double>> resultMap, NumberStringConverter nf = null) where T : IEntityIdTitleSelection
        {
            // texts and list are parallel: label k has its text at texts[k] and its position at
            // list[3k..3k+2], which the removals after the loop rely on.
            List<string> texts = new List<string>();
            List<double> list = new List<double>();

            // Sentinels at the extremes make the first item that passes the filter set both peaks;
            // Index stays -1 when no item passes.
            LabelPeakData minPeak = new LabelPeakData { Value = double.MaxValue };
            LabelPeakData maxPeak = new LabelPeakData { Value = double.MinValue };

            foreach (T entityIdTitle in items)
            {
                // Max absolute value
                double maxAbsoluteValue = 0;

                List<int> modelElementIds = new List<int>();
                foreach (int id in entityIdTitle.ElementsIds)
                {
                    if (resultMap.ContainsKey(id))
                    {
                        // Picks the value with the largest magnitude but keeps its sign: for [3,
                        // -7, 5] the result is -7, and since |-7| > |0| the item value becomes -7.
                        // Elements missing from resultMap are skipped and left out of the center;
                        // an item with none of its elements in the map keeps the value 0.
                        double max = resultMap[id].OrderBy(Math.Abs).LastOrDefault();
                        if (Math.Abs(max) > Math.Abs(maxAbsoluteValue))
                            maxAbsoluteValue = max;
                        modelElementIds.Add(id);
                    }
                }

                // If fails with filter, not show
                if (!labelOptions.LabelFilter.IsValuePassCondition(maxAbsoluteValue))
                    continue;

                double[] center = model.GetNodesAverageCoordinate(modelElementIds, MeshType.Node);

                // Peaks are compared by signed value, not magnitude, and texts.Count before the
                // Add below equals this item's label index.
                if (maxAbsoluteValue > maxPeak.Value)
                {
                    maxPeak.Set(texts.Count, maxAbsoluteValue, center);
                }
                if (maxAbsoluteValue < minPeak.Value)
                {
                    minPeak.Set(texts.Count, maxAbsoluteValue, center);
                }

                texts.Add(nf?.Convert(maxAbsoluteValue)  ?? maxAbsoluteValue.ToString());
                list.AddRange(center);
            }

            // Not show actual peaks in list, but show it in red or blue color
            if ((maxPeak.Index > -1) & (maxPeak.Index < texts.Count))
            {
                // The max label is removed from the batch and redrawn alone on red; its three
                // coordinates start at Index * 3.
                texts.RemoveAt(maxPeak.Index);
                list.RemoveRange(maxPeak.Index * 3, 3);
                DisplayLabel(maxPeak.Value, maxPeak.Location, FemColor.Red, labelOptions.FontSize, nf);
            }

            // Removing the max shifts later labels down by one, so the min index is corrected: max
            // at 2 and min at 4 gives minIndex 3. When only one item passed, both peaks share an
            // index and the min is not drawn again.
            int minIndex = (maxPeak.Index > -1) && (minPeak.Index > maxPeak.Index) ? minPeak.Index - 1 : minPeak.Index;
            if ((minPeak.Index != maxPeak.Index) & (minIndex > -1) & (minIndex < texts.Count))
            {
                texts.RemoveAt(minIndex);
                list.RemoveRange(minIndex * 3, 3);
                DisplayLabel(minPeak.Value, minPeak.Location, FemColor.Blue, labelOptions.FontSize, nf);
            }

            var femApp = Context.Get().FemApplication();
            // Remaining labels are drawn in one call with flat coordinate triples.
            femApp.PutMultipleText(texts.ToArray(), list.ToArray(), false, (int)labelOptions.FontSize);
        }

        private static void DisplayLabel(IMesh mesh, IdValue peak, FemColor backgroundColor, FemFontSize fontSize, NumberStringConverter nf = null)
        {
            // Id -1 is the sentinel left by FindMaxPeak or FindMinPeak when the map is empty.
            if (peak.Id == -1)
                return;

            // The label sits at the center of the peak element; an id not found in the mesh draws
            // nothing.
            ModelInterface.Elements.IElement e = mesh.Elements.GetById(peak.Id);
            if (e != null)
            {
                DisplayLabel(peak.Value, e.Center.Xyz, backgroundColor, fontSize, nf);
            }
        }

        private static void DisplayLabel(double value, double[] coordinate, FemColor backgroundColor, FemFontSize fontSize, NumberStringConverter nf = null)
        {
            // PutTexts takes per-label arrays, so the single label is wrapped in one-element
            // arrays for location, color and the other per-label settings.
            double[][] locations = { coordinate };
            List<string> labels = new List<string> { nf?.Convert(value) ?? value.ToString() };
            Context.Get()
                .FemApplication()
                .PutTexts(labels.ToArray(), locations, new[] { (int)backgroundColor }, new[] { 99 }, new int[1], (int)fontSize, true);
        }

        private static IdValue FindMaxPeak(Dictionary<int, List<double>> resultMap)
        {
            // Signed maximum over every value of every element; strict > keeps the first element
            // reached in dictionary order on ties.
            IdValue maxPeak = new IdValue(-1, double.MinValue);
            foreach (KeyValuePair<int, List<double>> result in resultMap)
            {
                double maxValue = result.Value.Max();
                if (maxValue > maxPeak.Value)
                {
                    maxPeak.Value = maxValue;
                    maxPeak.Id = result.Key;
                }
            }

            return maxPeak;
        }

        private static IdValue FindMinPeak(Dictionary<int, List<double>> resultMap)
        {
            // Mirror of FindMaxPeak for the signed minimum, starting from double.MaxValue and
            // leaving Id -1 when the map is empty.
            IdValue minPeak = new IdValue(-1, double.MaxValue);
            foreach (KeyValuePair<int, List<double>> result in resultMap)
            {
                double minValue = result.Value.Min();
                if (minValue < minPeak.Value)
                {
                    minPeak.Value = minValue;
                    minPeak.Id = result.Key;
                }
            }

            return minPeak;
        }

        public static void PutPanelFinderSections(IModel model, IRecognitionTools tools, PlotLabelsOptions labelOptions, int[] selectionElementsIds)
        {
            // ------ Find all bounducted elements from model ------
            IEnumerable<int> modelConnectedIds = RecognitionMethods.GetOnlyConnectedEntitiesFromModel(model, selectionElementsIds, MeshType.Node);

            // Union with initial and find sections
            List<IPanelFinderSection> sections = tools.StiffenedPanelFinder.GetSectionsByElementsIdsAnyInSection(selectionElementsIds.Union(modelConnectedIds).ToArray()).ToList();

            // Without sections no labels are placed.
            if (!sections.Any())
                return;

            // Find the right coordinates for labels
            double[] startPositions = GetLabelsPositionsForSelection(model, selectionElementsIds);

            // Will additional the labels to model
            List<string> texts = new List<string>();
            List<double[]> positions = new List<double[]>();
            // Per-type counters of coordinates seen, indexed by the section type's integer value.
            int[] labelChangePosition = new int[4];

            // Operate all findings to labels and add to model
            foreach (IGrouping<SectionType, IPanelFinderSection> section in sections.GroupBy(x => x.Type))
            {
                SectionType type = section.Key;
                // Frame, Longitudinal and Deck sections are shown only when the X, Y or Z option
                // is set respectively; other types are skipped.
                if (!ShouldInsertSection(labelOptions, type))
                    continue;

                List<double> coordinates = section.Select(x => x.Coordinate).ToList();
                foreach (double coordinate in coordinates)
                {
                    // Thinning: with an amount N other than 1, only the 1st, (N+1)th, (2N+1)th…
                    // coordinate of each type is kept, because the counter is 1-based; with N = 3,
                    // counts 1, 4 and 7 get labels.
                    labelChangePosition[(int)type]++;

                    // Double check
                    if ((labelOptions.GetSectionsCoordinateAmount(type) != 1) && ((labelChangePosition[(int)type] % labelOptions.GetSectionsCoordinateAmount(type)) != 1))
                        continue;

                    // Change only by specific coordinate
                    double[] position = (double[])startPositions.Clone();
                    // Each label starts from the common anchor, and only the component at index
                    // (int)type is replaced by the section coordinate, so labels of one type line
                    // up along that axis.
                    position[(int)type] = coordinate;
                    positions.Add(position);
                    texts.Add(coordinate.ToString());
                }
            }

            var femApp = Context.Get().FemApplication();
            // Zero-filled arrays give every label the same default for the three per-label
            // settings.
            femApp.PutTexts(texts.ToArray(), positions.ToArray(), new int[texts.Count], new int[texts.Count], new int[texts.Count], (int)labelOptions.FontSize, false);
        }

        private static double[] GetLabelsPositionsForSelection(IModel model, int[] elementIds)
        {
            // Model selection min and max
            int[] nodeIds = model.GetNodesByElements(elementIds);
            // The anchor comes from the bounding box of the selection's nodes: max X, min Y and
            // min Z, each pushed outward by the offset so labels sit beside the selection.
            model.GetSelectionMinMax(nodeIds, out double[] selectionMin, out double[] selectionMax);

            // Move a little bit the start label position
            double offset = model.ProjectSettings.UnitSystem.GetLengthConvertionCoefficientFrom(UnitLengthType.Meter);
            return new[]
            {
                selectionMax[0] + offset,
                selectionMin[1] - offset,
                selectionMin[2] - offset
            };
        }

        private static bool ShouldInsertSection(PlotLabelsOptions labelOptions, SectionType sectionType)
        {
            switch (sectionType)
            {
                case SectionType.Frame:
                    return labelOptions.IncludeSectionsX;
                case SectionType.Longitudinal:
                    return labelOptions.IncludeSectionsY;
                case SectionType.Deck:
                    return labelOptions.IncludeSectionsZ;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Tracks one peak of PutLabelsForItems: its signed value, its index in the label batch (-1
        /// until set) and its center; Set stores the given center array itself, not a copy.
        /// </summary>
        private class LabelPeakData
        {
            public double Value { get; set; }
            public int Index { get; private set; } = -1;
            public double[] Location { get; private set; } = new double[3];

            public void Set(int index, double value, double[] center)
            {
                Value = value;
                Index = index;
                Location = center;
            }
        }
    }
}
