/*
 * Colors selected entities by a value parsed from each selection's text and writes that text at
 * the selection's average position. Texts and selections are paired by index. Element-type
 * selections hold property ids, which are first turned into the ids of the elements carrying those
 * properties. After a criteria plot named Label Plot, the texts and a legend scaled to the value
 * range are sent to the FEM application; any exception is logged and shown as a plotting error.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ModelInterface;

using DALTEDOR.FEM;

using SharedResources.Message;

namespace DALTEDOR.Model.Plotter

{
    public class SelectionLabelPlotter
    {

        public static void PlotResultsOverSelections(IModel model, List<string> texts, List<ISelectionRule> newSelections)
        {
            try
            {
                List<double> list = new List<double>();
                List<int> ids = new List<int>();
                List<double> vals = new List<double>();

                for (int index = 0; index < newSelections.Count; index++)
                {
                    ISelectionRule chosenSelection = newSelections[index];
                    // Declare and initialize entitites to a variable:

                    int[] entities = chosenSelection.Items();

                    // Check if selection choosed is membmers, if yes, then fetch elements from these members. 
                    if (chosenSelection.Type == MeshType.Element)
                    {
                        // Elements without a property are compared as id 0.
                        List<int> elementsTemp = model.Elements.Where(e => entities.Contains(e.Property?.Id ?? 0))
                                                              .Select(x => x.Id).ToList();
                        entities = elementsTemp.ToArray();
                    }

                    list.AddRange(model.GetNodesAverageCoordinate(entities, chosenSelection.Type == MeshType.Element ? MeshType.Element : MeshType.Node));
                    // A text that does not parse gives 0; the value is repeated once per entity so
                    // ids and vals stay parallel.
                    double.TryParse(texts[index], out double value);
                    ids.AddRange(entities);
                    for (int i = 0; i < entities.Length; ++i)
                        vals.Add(value);
                }

                Context.Get().FemApplication().PlotElementCriteria("Label Plot", "Label Plot", ids.ToArray(), vals.ToArray(), ids.ToArray(), false);
                Context.Get().FemApplication().PutMultipleText(texts.ToArray(), list.ToArray(), false, 1);
                // The legend range comes from the gathered values; with no entities at all, Min
                // throws and the catch reports the error.
                Context.Get().FemApplication().SetLegendLimits(12, vals.Min(), vals.Max());
                Context.Get().FemApplication().DisplayLegend(true);
                Context.Get().FemApplication().BringToTop(true);
            }
            catch (Exception ex)
            {
                ApplicationLevel.Logger.Log(ex);
                Msg.Errors(SharedResources.Properties.Resources.Plot_PlottingFailed, false);
            }
        }
    }
}
