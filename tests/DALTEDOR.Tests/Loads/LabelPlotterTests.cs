/*
 * Exercises LabelPlotter on the pontoon.txt model, opened through CallerModel with SI settings.
 * Components are built over element ids, turned into labelled data for a selection, and then
 * plotted. CallerModel.Texts() returns the labels that the plot wrote. Each fact opens the model
 * afresh, so the labels from one fact do not carry into the next.
 */
using System.Collections.Generic;
using System.Linq;
using DALTEDOR.Model.Entity;
using DALTEDOR.Model.Enums;
using ModelInterface;
using Xunit;

namespace DALTEDOR.Tests.Loads
{
    public class LabelPlotterTests
    {
        [Fact]
        public void ComponentsAreColouredAndLabelledInTheSelection()
        {
            var tools = CallerModel.Open("Loads", "pontoon.txt", new SiProjectSettings());
            var model = tools.Fem;
            // Bottom holds elements 17 to 20, Top holds 21 to 24, and Outside holds element 1
            // only.
            var components = new List<Component>
            {
                Component.Create(model, null, "Bottom", 1, MeshType.Element, Enumerable.Range(17, 4).ToArray()),
                Component.Create(model, null, "Top", 2, MeshType.Element, Enumerable.Range(21, 4).ToArray()),
                Component.Create(model, null, "Outside", 3, MeshType.Element, new[] { 1 }),
            };
            var settings = new DisplayLabelsSettings { LabelType = ShowOnLabel.Title, DisplayFullSelection = true };
            var plotter = new LabelPlotter(model);
            // The selection holds bottom, top and one side quad (9): "Outside" has no element in it.
            var data = plotter.GetLabelPlotterLabeledData(components, settings, tools.Elements(Enumerable.Range(17, 8).Append(9).ToArray()));
            // Only components with an element in the selection get a title.
            Assert.Equal(new[] { "Bottom", "Top" }, data.Titles);
            // With DisplayFullSelection set, all nine selected ids are kept, including element 9,
            // which no component owns.
            Assert.Equal(9, data.Ids.Length);
            // The nine ids carry three distinct values: 0, 1 and 2.
            Assert.Equal(new[] { 0.0, 1, 2 }, data.Values.Distinct().OrderBy(v => v));
            Assert.True(plotter.PlotLabelPlotterData(data, false, settings).Result);
            // Outside wrote no label.
            Assert.Equal(new[] { "Bottom", "Top" }, CallerModel.Texts());
        }

        [Fact]
        public void SelectionWithoutComponentsPlotsPlain()
        {
            var tools = CallerModel.Open("Loads", "pontoon.txt", new SiProjectSettings());
            var model = tools.Fem;
            var components = new List<Component> { Component.Create(model, null, "Outside", 3, MeshType.Element, new[] { 1 }) };
            var settings = new DisplayLabelsSettings { LabelType = ShowOnLabel.Title, DisplayFullSelection = true };
            var plotter = new LabelPlotter(model);
            // No component has an element in the selection, so there is nothing to colour or label.
            var data = plotter.GetLabelPlotterLabeledData(components, settings, tools.Elements(new[] { 17, 18 }));
            Assert.Empty(data.Values);
            Assert.True(plotter.PlotLabelPlotterData(data, false, settings).Result);
            // An empty component list also has to plot successfully.
            Assert.True(plotter.PlotLabelPlotterData(plotter.GetLabelPlotterData(new List<Component>()), false).Result);
        }

        [Fact]
        public void PlotOfValuesLabelsEachValueInFemap()
        {
            var tools = CallerModel.Open("Loads", "pontoon.txt", new SiProjectSettings());
            var model = tools.Fem;
            // Values 1, 1 and 2 for elements 17, 18 and 21, with one title for each distinct
            // value; both titles must be written as labels.
            var result = new LabelPlotter(model).Plot(new[] { 1.0, 1, 2 }, new[] { 17, 18, 21 }, new[] { "Stiffener", "Girder" }, false);
            Assert.True(result.Result);
            Assert.Equal(new[] { "Stiffener", "Girder" }, CallerModel.Texts());
        }
    }
}
