/*
 * Assigns model elements to numbered colour groups and plots them in the FEM application with a
 * fixed palette, optionally followed by on-screen titles. GetLabelPlotterData turns a list of
 * items into parallel id and value lists, where each non-empty item gets one group number. The
 * Plot overloads and PlotLabelPlotterData take such ids and values, cut the palette down to the
 * largest group number, send everything to the application, and only then place titles. Group
 * value 0 is left out of colour counting everywhere, and every plotting path needs at least one
 * nonzero value, since Max on an empty sequence throws.
 */
using System.Collections.Generic;
using Common;
using ModelInterface;
using DALTEDOR.FEM;
using System.Linq;
using DALTEDOR.Collections.Collections.Entity;
using DALTEDOR.FEMInterface.Enums;
using DALTEDOR.FEMInterface;

namespace Entities.LabelPlotter
{
    public class LabelPlotter
    {
        private readonly IModel _model;
        /// <summary>
        /// Palette of 16 entries looked up by group value; entry 0 is the default colour, which
        /// GetLabelPlotterData never assigns to a group.
        /// </summary>
        private static readonly FemColor[] OrderedColors = new[]
        {
            default(FemColor),
            FemColor.Purple, 
            FemColor.Green, 
            FemColor.Aqua, 
            FemColor.DarkGray, 
            FemColor.DarkBlue, 
            FemColor.DarkPurple, 
            FemColor.Red, 
            FemColor.DarkGreen, 
            FemColor.Yellow, 
            FemColor.White, 
            FemColor.Blue, 
            FemColor.Brown, 
            FemColor.DarkGreen, 
            FemColor.LightPink, 
            FemColor.LightGreen, 
        };

        private static FemColor[] LocalColors 
        {
            get { return OrderedColors; }
        }
        
        public static int LocalColorsCount
        {
            get { return LocalColors.Length; }
        }


        public LabelPlotter(IModel model)
        {
            _model = model;
        }

        /// <summary>
        /// Each item with at least one element gets the next group number; items whose element list
        /// is empty are skipped and do not use up a number. Ids and values stay the same length and
        /// in step.
        /// </summary>
        public ElementValues GetLabelPlotterData<T>(List<T> items) where T : IGetElementsFromModel 
        {
            var res = new ElementValues();
            var group = 0;
            foreach (var item in items)
            {
                var elementIds = item.GetElementsIdsFromModel(_model).ToList();
                if (!elementIds.Any())
                {
                    continue;
                }

                res.Ids.AddRange(elementIds);
                // Group numbers wrap over 1..15 and skip palette slot 0: with 16 colours, group 0
                // gives 1, group 14 gives 15, and group 15 wraps back to 1.
                int groupitem = group % (LocalColorsCount - 1) + 1;
                res.Values.AddRange(elementIds.Select(e => (double)groupitem));
                group++;
            }

            return res;
        }
        
        public ResultWithErrorMsg<bool> Plot(LabelAndValuePlotData labelData, bool bringToFront)
        {
            return Plot(labelData.Values, labelData.Ids, labelData.Titles, bringToFront);
        }

        public ResultWithErrorMsg<bool> Plot(double[] values, int[] selectionItems, string[] generalTitles, bool bringToFront)
        {
            return Plot(values, selectionItems, generalTitles, bringToFront, false);
        }

        private ResultWithErrorMsg<bool> Plot(double[] values, int[] selectionItems, string[] generalTitles, bool bringToFront, bool showFullModel)
        {
            // Existing screen text is removed first, so titles from an earlier plot do not stay
            // behind.
            Context.Get().FemApplication().DeleteText();
            
            var valueDistinct = values.Select(x => (int)x).Distinct().Except(new[] { 0 }).ToArray();
            // Takes palette entries 0..max and reverses them: values {1,2,3} give max 3, so the
            // entries are default, Purple, Green, Aqua, which become Aqua, Green, Purple, default.
            var colors = LocalColors.Take(valueDistinct.Max() + 1).Reverse().ToArray();
            // The public overload always passes false, so on that path the selection ids are also
            // the ids plotted.
            var elementIds = showFullModel ? _model.Elements.GetIds() : selectionItems;
            var plotResult = Context.Get().FemApplication().PlotLabelPlotter(values, selectionItems, colors.Length, bringToFront, elementIds, colors);
            
            // On a failed plot the error result is returned as it is and no titles are written.
            if (plotResult.HasError)
            {
                return plotResult;
            }

            double[] valuesDistinct = values.Distinct().Except(new double[] { 0 }).ToArray(); 
            var textItems = new string[valuesDistinct.Length];

            for (int i = 0; i < textItems.Length; i++)
            {
                // Value v picks title v-1; when v is larger than the title count, the text entry
                // stays null.
                int index = (int)valuesDistinct[i] - 1;
                if (index < generalTitles.Length)
                {
                    textItems[i] = generalTitles[(int)valuesDistinct[i] - 1];
                }
            }

            var plotColors = new FemColor[textItems.Length];
            // Integer division spaces the titles across the screen: 3 titles give 95/4 = 23, so x
            // is 10, 33 and 56, all at y 95.
            var interval = 95 / (textItems.Length + 1);
            var coordinatesList = new List<double>(); 
            var yCoordinate = 95.0;
            for (int j = 0; j < textItems.Length; j++)
            {
                // Counts back from the end of the reversed colour array by the group value and is
                // clamped at 0 for values larger than the array length.
                plotColors[j] = colors[System.Math.Max(colors.Length - (int)valuesDistinct[j], 0)];

                var coordinates = new[] { 10 + interval * j, yCoordinate, 0.0 };
                coordinatesList.AddRange(coordinates);
            }

            Context.Get().FemApplication().PutTextsOnScreen(textItems, coordinatesList.ToArray(), plotColors);
            
            return ResultWithErrorMsg.Create(true);
        } 

        /// <summary>
        /// Plots the groups and then, when titles are wanted, lays them out in a grid using the
        /// label settings and colours them to match the groups.
        /// </summary>
        public ResultWithErrorMsg<bool> PlotLabelPlotterData(LabelAndValuePlotData plotData, bool bringToFront, DALTEDOR.Model.Entity.DisplayLabelsSettings labelSettings, bool showTitle = true)
        {
            var valueDistinct = plotData.Values.Select(x => (int)x).Distinct().Except(new[] { 0 }).ToArray();
            var colors = LocalColors.Take(valueDistinct.Max() + 1).Reverse().ToArray();
            // Every value is shifted up by one before plotting, while the colour count still comes
            // from the unshifted values.
            var bla = plotData.Values.Select(x => x + 1).ToArray();
            var plotResult = Context.Get().FemApplication().PlotLabelPlotter(bla, 
                plotData.Ids,
                colors.Length,
                bringToFront,
                plotData.Ids,
                colors);

            if (plotResult.HasError)
            {
                return plotResult;
            }

            // Reversing again restores palette order, so colors[v] is palette entry v: values
            // {1,2} give default, Purple, Green.
            colors = colors.Reverse().ToArray();

            // Returns early when there are no titles. This also guarantees that Titles is not
            // empty below, so valuesPerRow is at least 1.
            if (!showTitle || plotData.Titles.All(string.IsNullOrEmpty))
            {
                return ResultWithErrorMsg.Create(true);
            }

            if (labelSettings.ItemsPerRow <= 0)
            {
                // A non-positive ItemsPerRow falls back to the palette size of 16.
                labelSettings.ItemsPerRow = LocalColorsCount;
            }
            // Vertical layout puts one title per row. Otherwise a row holds ItemsPerRow titles but
            // no more than there are titles.
            var valuesPerRow = labelSettings.Orientation == DALTEDOR.Model.Entity.LabelOrientation.Vertical ? 1 : System.Math.Min(labelSettings.ItemsPerRow, plotData.Titles.Length);
            // Integer width of each column: 3 per row gives 80/3 = 26, so the columns start at x
            // 15, 41 and 67.
            int spaceForXOneItem = 80 / valuesPerRow;

            var top = labelSettings.FromTop;
            var lineSpace = labelSettings.GetFontSizeInPoints() / 4.0 + 3.0;
            var coordinatesList = new List<double>();
            var colorsList = new List<FemColor>();
            for (int j = 0; j < plotData.Titles.Length; j++)
            {
                // Integer division gives the row number. lineSpace is font points/4 + 3, so a 12
                // pt font gives 6, and title 4 with 3 per row lands one row (6 units) below the
                // top.
                var row = lineSpace * (j / valuesPerRow);
                var column = j % (valuesPerRow);
                var y = top + row;
                coordinatesList.AddRange(new[] { 15 + spaceForXOneItem * column, y, 0.0 });

                // Titles are coloured by cycling through the distinct group values in ascending
                // order, so title order must match group order.
                int cIndex = valueDistinct.OrderBy(v => v).ElementAt(j % valueDistinct.Length);
                colorsList.Add(colors[cIndex]);
            }

            // Vertical titles are centred on their x and horizontal ones are left-aligned. The
            // legend and post title are then hidden and shading is switched on.
            var horJustif = labelSettings.Orientation == DALTEDOR.Model.Entity.LabelOrientation.Vertical ? HorizontalJustification.Center : HorizontalJustification.Left;
            Context.Get().FemApplication().PutTextsOnScreenWithFontSizeSet(plotData.Titles, coordinatesList.ToArray(), colorsList.ToArray(), labelSettings.FontSize, horJustif);
            Context.Get().FemApplication().DisplayLegend(false);
            Context.Get().FemApplication().DisplayPostTitle(false);
            Context.Get().FemApplication().DisplayShading(true);

            return ResultWithErrorMsg.Create(true);
        }
        
        /// <summary>
        /// Does the same value shift and palette cut as the overload above but writes no text, and
        /// returns the plot result directly.
        /// </summary>
        public ResultWithErrorMsg<bool> PlotLabelPlotterData(ElementValues plotData, bool bringToFront)
        {
            var valueDistinct = plotData.Values.Select(x => (int)x).Distinct().Except(new[] { 0 }).ToArray();
            var colors = LocalColors.Take(valueDistinct.Max() + 1).Reverse().ToArray();
            var bla = plotData.Values.Select(x => x + 1).ToArray();
            var plotResult = Context.Get().FemApplication().PlotLabelPlotter(bla,
                plotData.Ids.ToArray(),
                colors.Length,
                bringToFront,
                plotData.Ids.ToArray(),
                colors);

            return plotResult;
        }
    }
}
