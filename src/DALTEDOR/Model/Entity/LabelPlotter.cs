/*
 * Turns lists of entities into per-element colour ids, has the FEM application paint them, then
 * places coloured title texts as a legend. Each item that still has elements receives the next
 * colour id, cycling from 1 to LocalColorsCount - 1, and all its element ids get that id as their
 * value; 0 marks background elements that carry no title. The Get methods build the ids, values
 * and titles, and the Plot and PlotLabelPlotterData methods send them to the application and
 * position the legend texts. The palette is picked on every access from the session's
 * ordered-colours flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using ModelInterface;
using SharedResources.Message;
using DALTEDOR.ApplicationLevel;
using DALTEDOR.Collections.Collections.Entity;
using DALTEDOR.FEM;
using DALTEDOR.FEMInterface.Enums;
using DALTEDOR.Model.Enums;

namespace DALTEDOR.Model.Entity
{
    public class LabelPlotter
    {
        private static FemColor[] LocalColors
        {
            get
            {
                return ApplicationSession.GetInstance().UseOrderedColors ? OrderedColors : _defaultColors;
            }
        }

        /// <summary>
        /// Under Genie the count is fixed at 14 whichever palette is active, so colour ids there
        /// cycle from 1 to 13; elsewhere it is the palette length, 16 for either built-in palette.
        /// </summary>
        public static int LocalColorsCount =>
            Context.Get().AppType == AppName.Genie ? 14 : LocalColors.Length;

        /// <summary>
        /// Static and not readonly: SetDefaultColors on any instance replaces this array for every
        /// LabelPlotter.
        /// </summary>
        private static FemColor[] _defaultColors = new FemColor[]
        {
            FemColor.Red,
            FemColor.Aqua,
            FemColor.LightBlue,
            FemColor.Blue,
            FemColor.DarkBlue,
            FemColor.Purple,
            FemColor.DarkPurple,
            FemColor.Yellow,
            FemColor.LightPink,
            FemColor.Brown,
            FemColor.Orange,
            FemColor.LightOrange,
            FemColor.DarkGreen,
            FemColor.Green,
            FemColor.LightYellow,
            FemColor.LightGreen,
        };

        private static readonly FemColor[] OrderedColors =
        {
            FemColor.Red,
            FemColor.Yellow,
            FemColor.DarkGreen,
            FemColor.Orange,
            FemColor.LightYellow,
            FemColor.LightBlue,
            FemColor.DarkPurple,
            FemColor.Purple,
            FemColor.Blue,
            FemColor.Green,
            FemColor.DarkBlue,
            FemColor.LightGreen,
            FemColor.LightOrange,
            FemColor.Brown,
            FemColor.LightPink,
            FemColor.Aqua,
        };


        public LabelPlotter(IModel model)
        {
            _model = model;
        }

        public void SetDefaultColors(FemColor[] colors)
        {
            // Stores the given array itself. Outside Genie, with ordered colours off, its length
            // becomes LocalColorsCount, which changes how colour ids cycle.
            _defaultColors = colors;
        }

        /// <summary>
        /// Keeps only the elements of each item that also lie in the parent selection. Items left
        /// with none are skipped without a title or colour id, so the n-th title stays paired with
        /// colour id n until the ids wrap round.
        /// </summary>
        public LabelAndValuePlotData GetLabelPlotterLabeledData<T>(List<T> items, DisplayLabelsSettings settings,
            ISelectionRule selection) where T : IEntityIdTitle, IGetElementsFromModel
        {
            var parentSelectionIds = new HashSet<int>(selection.GetEntitiesIDs(MeshType.Element));
            var result = new LabelAndValuePlotData();
            var titles = new List<string>();
            var ids = new List<int>();
            var values = new List<double>();
            var colorId = 0;
            foreach (var item in items)
            {
                var localIds = item.GetElementsIdsFromModel(_model).Where(parentSelectionIds.Contains).ToList();
                if (!localIds.Any())
                {
                    //Elements not found. That can be because component was moved via Move action in commands. 
                    continue;
                }

                switch (settings.LabelType)
                {
                    case ShowOnLabel.Title:
                        titles.Add(item.Title);
                        break;
                    case ShowOnLabel.IdAndTitle:
                        titles.Add(item.IdTitle);
                        break;
                    case ShowOnLabel.Id:
                    default:
                        titles.Add(item.Id.ToString());
                        break;
                }

                ids.AddRange(localIds);
                // Needs LocalColorsCount of at least 2, since the divisor is LocalColorsCount - 1.
                // With 16 colours, the first item gets 1, the fifteenth gets 15 and the sixteenth
                // wraps back to 1.
                var localColorId = colorId % (LocalColorsCount - 1) + 1;
                values.AddRange(localIds.Select(e => (double)localColorId));
                colorId++;
            }

            // Background elements are only added when at least one item matched; each parent
            // element not already plotted is appended with value 0.
            if (ids.Any())
            {
                if (settings.DisplayFullSelection)
                {
                    var uselessIds = parentSelectionIds.Except(ids).ToList();
                    foreach (var id in uselessIds)
                    {
                        ids.Add(id);
                        values.Add(0);
                    }
                }
            }

            result.Ids = ids.ToArray();
            result.Values = values.ToArray();
            result.Titles = titles.ToArray();
            return result;
        }

        public ElementValues GetLabelPlotterData<T>(List<T> items) where T : IGetElementsFromModel
        {
            var result = new ElementValues();
            var colorId = 0;
            foreach (var item in items)
            {
                var localIds = item.GetElementsIdsFromModel(_model).ToList();
                if (!localIds.Any())
                {
                    //Elements not found. That can be because component was moved via Move action in commands. 
                    continue;
                }

                result.Ids.AddRange(localIds);
                //color id is always in range from 1 to (LocalColorsCount - 1);
                var localColorId = colorId % (LocalColorsCount - 1) + 1;
                result.Values.AddRange(localIds.Select(e => (double)localColorId));
                colorId++;
            }

            return result;
        }

        public ResultWithErrorMsg<bool> Plot(LabelAndValuePlotData labelData, bool bringToFront)
        {
            return Plot(labelData.Values, labelData.Ids, labelData.Titles, bringToFront);
        }

        public ResultWithErrorMsg<bool> Plot(double[] values, int[] selectionItems, string[] generalTitles,
            bool bringToFront)
        {
            return Plot(values, selectionItems, generalTitles, bringToFront, false);
        }

        private ResultWithErrorMsg<bool> Plot(double[] values, int[] selectionItems, string[] generalTitles,
            bool bringToFront, bool showFullModel)
        {
            Context.Get().FemApplication().DeleteText();
            var colors = LocalColors.ToArray();
            var generalSelectionItems = showFullModel ? _model.Elements.GetIds() : selectionItems;
            var operationResult = Context.Get().FemApplication().PlotLabelPlotter(values,
                selectionItems, colors.Length, bringToFront, generalSelectionItems, colors);
            if (operationResult.HasError)
            {
                return operationResult;
            }

            // Legend entries are the distinct non-zero values in first-seen order, and each value
            // v takes title v - 1. Values {1, 1, 2, 0} give entries 1 and 2 with the first two
            // titles; a value past the end of the title array leaves its entry null.
            var plottedValues = values.Distinct().Except(new[] { 0d }).ToArray();
            var titles = new string[plottedValues.Length];
            for (var i = 0; i < titles.Length; i++)
            {
                var ind = (int)plottedValues[i] - 1;
                if (ind < generalTitles.Length)
                {
                    titles[i] = generalTitles[(int)plottedValues[i] - 1];
                }
            }

            var legendColors = new FemColor[titles.Length];
            // Integer division: with 3 titles the step is 95 / 4 = 23, so texts start at x = 10,
            // 33 and 56.
            var fromLeft = 95 / (titles.Length + 1);
            List<double> legendCoordStart = new List<double>();
            var toBottom = 10.0;
            // Each host application gets its own vertical position; any other application type
            // throws here, after the colours are already plotted.
            switch (Context.Get().AppType)
            {
                case AppName.Nx:
                    toBottom = 95.0;
                    break;
                case AppName.Femap:
                case AppName.Ansa:
                    toBottom = 10.0;
                    break;
                case AppName.Genie:
                    toBottom = 90.0;
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            for (var i = 0; i < titles.Length; i++)
            {
                // Colours are counted from the end of the palette: with 16 colours, value 1 takes
                // index 15 and value 3 takes index 13, clamped at 0 for values beyond the palette
                // length.
                legendColors[i] = colors[Math.Max(colors.Length - (int)plottedValues[i], 0)];
                var coords = new[]
                {
                    10 + fromLeft * i, toBottom, 0.0
                };
                legendCoordStart.AddRange(coords);
            }

            Context.Get().FemApplication().PutTextsOnScreen(titles, legendCoordStart.ToArray(), legendColors);
            return ResultWithErrorMsg.Create(true);
        }

        public ResultWithErrorMsg<bool> PlotLabelPlotterData(LabelAndValuePlotData plotData, bool bringToFront,
            DisplayLabelsSettings labelSettings, bool showTitle = true)
        {
            var colors = LocalColors;
            // Distinct non-zero colour ids in first-seen order; they later pick each title's
            // colour.
            var values = plotData.Values.Select(x => (int)x).Distinct()
                .Except(new[] { 0 })
                .ToArray();
            {
                // Only the first (max value + 1) colours are used, reversed, so the count passed
                // matches the highest colour id. If every value is 0 or the list is empty, only
                // the first colour is used.
                int firstParam = Math.Max(values.DefaultIfEmpty(0).Max() + 1, 0);
                colors = LocalColors.Take(firstParam).Reverse().ToArray();
            }

            // Every value is raised by one, so the background 0 becomes 1 and colour id v becomes
            // v + 1, while the colour count sent equals the number of colours taken. With a
            // highest id of 3, four colours are taken, reversed and sent with count 4.
            var operationResult = Context.Get().FemApplication().PlotLabelPlotter(
                plotData.Values.Select(x => x + 1).ToArray(), plotData.Ids, colors.Length, bringToFront,
                plotData.Ids, colors);
            if (operationResult.HasError)
            {
                return operationResult;
            }

            // Back in palette order, so colors[v] is palette entry v for colour id v.
            colors = colors.Reverse().ToArray();
            if (!showTitle || plotData.Titles.All(string.IsNullOrEmpty))
            {
                return ResultWithErrorMsg.Create(true);
            }

            // A non-positive value is written back into the caller's settings object, so the
            // fallback persists after this call.
            if (labelSettings.ItemsPerRow <= 0)
            {
                labelSettings.ItemsPerRow = LocalColorsCount;
            }

            // Vertical layout puts one title per row; horizontal layout fits at most ItemsPerRow
            // titles, capped by the title count. With ItemsPerRow 5 and 3 titles, all three share
            // a row and the step is 80 / 3 = 26.
            var itemsInRow = labelSettings.Orientation == LabelOrientation.Vertical
                ? 1
                : Math.Min(labelSettings.ItemsPerRow, plotData.Titles.Length);

            var fromLeft = 80 / itemsInRow;
            var toBottom = labelSettings.FromTop;
            // A 12-point font gives a row height of 12 / 4 + 3 = 6. For ANSA the start is mirrored
            // to 100 - FromTop and the row step is negated, so rows advance in the opposite
            // direction.
            var lineHeightWithIndent = labelSettings.GetFontSizeInPoints() / 4d + 3d;
            if (Context.Get().AppType == AppName.Ansa)
            {
                lineHeightWithIndent *= -1;
                toBottom = 100 - labelSettings.FromTop;
            }

            var legendCoordStart = new List<double>();
            var legendColors = new List<FemColor>();
            // Title i goes to column i % itemsInRow and row i / itemsInRow; with three per row,
            // title 4 sits in column 1 of row 1 at x = 15 + 26 = 41.
            for (int i = 0; i < plotData.Titles.Length; i++)
            {
                var offsetFromTop = lineHeightWithIndent * (i / itemsInRow);
                var colorFromLeft = i % itemsInRow;
                var coordHeight = toBottom + offsetFromTop;
                var coords = new[]
                {
                    15 + fromLeft * colorFromLeft, coordHeight, 0.0
                };
                legendCoordStart.AddRange(coords);
                // Titles cycle through the distinct colour ids by position, so at least one
                // non-zero value is needed whenever titles are shown.
                var index = values[i % values.Length];
                legendColors.Add(colors[index]);
            }

            var horizontalJustification = labelSettings.Orientation == LabelOrientation.Vertical
                ? HorizontalJustification.Left
                : HorizontalJustification.Right;
            Context.Get().FemApplication().PutTextsOnScreenWithFontSizeSet(plotData.Titles, legendCoordStart.ToArray(),
                legendColors.ToArray(), labelSettings.FontSize, horizontalJustification);

            // After the texts are placed, the application's own legend and post title are hidden
            // and shading is turned on.
            Context.Get().FemApplication().DisplayLegend(false);
            Context.Get().FemApplication().DisplayPostTitle(false);
            Context.Get().FemApplication().DisplayShading(true);
            return ResultWithErrorMsg.Create(true);
        }

        /// <summary>
        /// Plots data that does not need legend, like element ID 45 has colored, we just show on model 45 colored 
        /// </summary>
        public ResultWithErrorMsg<bool> PlotLabelPlotterData(ElementValues plotData, bool bringToFront)
        {
            var colors = LocalColors;
            var values = plotData.Values.Select(x => (int)x).Distinct()
                .Except(new[] { 0 })
                .ToArray();
            {
                int firstParam = Math.Max(values.DefaultIfEmpty(0).Max() + 1, 0);
                colors = LocalColors.Take(firstParam).Reverse().ToArray();
            }

            // Uses the same shifted values and reversed palette as the labelled overload, but
            // places no texts and returns the application's result as is.
            var operationResult = Context.Get().FemApplication().PlotLabelPlotter(
                plotData.Values.Select(x => x + 1).ToArray(), plotData.Ids.ToArray(), colors.Length, bringToFront,
                plotData.Ids.ToArray(), colors);
            return operationResult;
        }

        private readonly IModel _model;
    }
}
