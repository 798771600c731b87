/*
 * Builds colour-coded element plots and drawn overlays for welds and weld parts in the FEM
 * application, and works out which element or node IDs are shared between welds. Most plot methods
 * follow one path: flatten weld parts into parallel lists of element IDs and per-element category
 * values, pass them with legend strings to LabelPlotter.Plot, optionally place text labels at
 * averaged element coordinates, then call SetPlotVisibilityOptions. Before plotting, they clear
 * existing text so labels from an earlier plot do not pile up. The intersection methods report IDs
 * that occur more than once across welds. IsHotSpotCalculated and GetElementAngleToWeld fill their
 * caches through CalculateAll on first use.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using DALTEDOR.Model.Entity;
using DALTEDOR.Entities.Items;
using DALTEDOR.FEMInterface.Enums;
using ModelInterface;
using ModelInterface.Elements;
using ModelInterface.Node;
using ModelInterface.Weld_Finder;
using DALTEDOR.Collections.Collections.Entity;

namespace DALTEDOR.Model.WeldFinder
{
    public partial class WeldFinder : EntityIdTitle, IWeldFinder
    {
        /// <summary>
        /// Concatenates the weld parts of every weld in Welds order into a fresh list. Changing the
        /// returned list does not change the welds, but the parts in it are the same objects.
        /// </summary>
        public List<IWeldPart> GetAllWeldParts()
        {
            var result = new List<IWeldPart>();
            foreach (var weld in Welds)
            {
                result.AddRange(weld.WeldParts);
            }
            return result;
        }

        /// <summary>
        /// Colours elements by the position of their part within its weld. weldIndex restarts at 1
        /// for each weld, so the first part of every weld gets the same value and colour. For
        /// example, welds with 2 and 3 parts give values 1,2 and 1,2,3, and the legend becomes
        /// "No.1","No.2","No.3".
        /// </summary>
        private ResultWithErrorMsg<bool> PlotWeldParts(IModel model, List<IWeld> welds, bool isFromReport)
        {
            var elementIds = new List<int>();
            var weldPartDoubles = new List<double>();
            var stringList = new List<string>();

            foreach (IWeld weld in welds)
            {
                var weldIndex = 1;
                foreach (IWeldPart wp in weld.WeldParts)
                {
                    // elementIds and weldPartDoubles grow in step, one value per element ID, so
                    // that index k of one matches index k of the other when passed to the plotter.
                    elementIds.AddRange(wp.ElementIds);

                    for (int i = 0; i < wp.ElementIds.Count; i++)
                    {
                        weldPartDoubles.Add(weldIndex);
                    }

                    weldIndex++;
                    // Adds a legend entry only when this part position is higher than any seen so
                    // far. The legend length is therefore the largest part count of any weld, not
                    // the total. For the first part, weldIndex is now 2 and the list is empty, so
                    // "No.1" is added.
                    if (stringList.Count < weldIndex - 1)
                    {
                        stringList.Add("No." + (weldIndex - 1));
                    }
                }
            }

            var labels = new LabelPlotter(model);
            DALTEDOR.FEM.Context.Get().FemApplication().DeleteText();
            var plotRes = labels.Plot(weldPartDoubles.ToArray(), elementIds.ToArray(), stringList.ToArray(), !isFromReport);
            SetPlotVisibilityOptions(elementIds);
            return plotRes;
        }

        /// <summary>
        /// Colours each element by its part's WeldType. The enum value is shifted by one so that,
        /// as elsewhere in this file, value k matches the k-th legend string.
        /// </summary>
        private ResultWithErrorMsg<bool> PlotWeldPartTypes(IModel model, List<IWeld> welds, bool isFromReport)
        {
            var elementIds = new List<int>();
            var elementTypesDoubles = new List<double>();
            var stringList = new List<string>();

            foreach (IWeld weld in welds)
            {
                foreach (IWeldPart wp in weld.WeldParts)
                {
                    elementIds.AddRange(wp.ElementIds);

                    for (int i = 0; i < wp.ElementIds.Count; i++)
                    {
                        elementTypesDoubles.Add((int)wp.WeldType + 1);
                    }
                }
            }


            // These five labels are in enum order, with ordinal 0 mapping to "None". Reordering
            // them without reordering WeldType would put the wrong name against each colour.
            stringList.Add("None");
            stringList.Add("FP");
            stringList.Add("PP");
            stringList.Add("DF");
            stringList.Add("SF");

            var labels = new LabelPlotter(model);
            DALTEDOR.FEM.Context.Get().FemApplication().DeleteText();
            var plotRes = labels.Plot(elementTypesDoubles.ToArray(), elementIds.ToArray(), stringList.ToArray(), !isFromReport);
            SetPlotVisibilityOptions(elementIds);
            return plotRes;
        }

        /// <summary>
        /// Plots two categories: value 1 for welded elements and value 2 for non-welded ones,
        /// matching the order of stringList2. With isTextLabels set, each weld's Id is written at
        /// that weld's centre coordinate.
        /// </summary>
        private ResultWithErrorMsg<bool> PlotWeldedNotWelded(IModel model, List<IWeld> welds, bool isTextLabels, bool isFromReport)
        {
            var elementIds = new List<int>();
            var elementTypesDoubles = new List<double>();
            var centralPointCoords = new List<double>();
            var stringList = new List<string>();

            foreach (IWeld weld in welds)
            {
                // Labels and centre coordinates are appended in the same weld order, so
                // PutMultipleText pairs each label with its own weld's position.
                stringList.Add(weld.Id.ToString());
                centralPointCoords.AddRange(weld.GetCenterCoord(model));
            }

            var weldedElements = GetWeldedElements(welds);
            // Except removes any element that is welded in any of the given welds, so welded wins
            // when an element appears in both lists. Except also drops repeated IDs.
            var notWeldedElements = GetNotWeldedElements(welds).Except(weldedElements).ToList();

            foreach (var elementId in notWeldedElements) //not Welded
            {
                elementIds.Add(elementId);
                elementTypesDoubles.Add(2);
            }
            foreach (var elementId in weldedElements) //Welded
            {
                elementIds.Add(elementId);
                elementTypesDoubles.Add(1);
            }

            string[] stringList2 = { "Welded", "Non-Welded" };

            var labels = new LabelPlotter(model);
            DALTEDOR.FEM.Context.Get().FemApplication().DeleteText();
            var plotRes = labels.Plot(elementTypesDoubles.ToArray(), elementIds.ToArray(), stringList2, !isFromReport);
            if (isTextLabels) DALTEDOR.FEM.Context.Get().FemApplication().PutMultipleText(stringList.ToArray(), centralPointCoords.ToArray(), true);
            SetPlotVisibilityOptions(elementIds);
            return plotRes;
        }



        /// <summary>
        /// Gives each element one of three states: 1 when its part has no HotSpotParameters, 2 when
        /// the parameters are related to thickness, and 3 otherwise. Text labels are
        /// "weldId.partId", one per part, placed at the part's averaged element coordinate.
        /// </summary>
        public ResultWithErrorMsg<bool> PlotHotSpotIsRefPointRelatedToThickness(IModel model, List<IWeldPart> weldParts,
            bool isTextLabels, bool isFromReport)
        {
            var elementIds = new List<int>();
            var stateValues = new List<double>();
            var centralPointCoords = new List<double>();
            var stringList = new List<string>();
            
            foreach (var weldPart in weldParts)
            {
                stringList.Add($"{weldPart.ParentWeld.Id}.{weldPart.Id}");
                // Coordinates are computed per part, not per element, so their order matches
                // stringList for PutMultipleText.
                centralPointCoords.AddRange(model.GetNodesAverageCoordinate(weldPart.ElementIds, MeshType.Element));
                foreach (var elementId in weldPart.ElementIds)
                {
                    elementIds.Add(elementId);
                    if (weldPart.HotSpotParameters != null)
                    {
                        stateValues.Add(weldPart.HotSpotParameters.RelatedToThickness ? 2 : 3);
                    }
                    else
                    {
                        stateValues.Add(1);
                    }
                }
            }

            string[] stringList2 = { "No Hot Spot", "Related To Thickness", "Not Related To Thickness" };

            var labels = new LabelPlotter(model);
            DALTEDOR.FEM.Context.Get().FemApplication().DeleteText();
            // The three colours line up with states 1, 2 and 3 and with the three legend strings,
            // in that order.
            FemColor[] colors = { FemColor.Black, FemColor.LightBlue, FemColor.LightPink };
            labels.SetDefaultColors(colors);
            var plotRes = labels.Plot(stateValues.ToArray(), elementIds.ToArray(), stringList2, !isFromReport);
            if (isTextLabels)
            {
                DALTEDOR.FEM.Context.Get().FemApplication().PutMultipleText(stringList.ToArray(), centralPointCoords.ToArray(), true);
            }
            SetPlotVisibilityOptions(elementIds);
            return plotRes;
        }

        /// <summary>
        /// Applies the display settings shared by every plot here. The thickness display and adding
        /// the elements to the working group run only when the application is a FemapApplication;
        /// with any other implementation the `as` cast gives null and those calls are skipped.
        /// Filled edges are switched on and the legend is hidden in every case.
        /// </summary>
        private void SetPlotVisibilityOptions(List<int> elemIDs)
        {
            (DALTEDOR.FEM.Context.Get().FemApplication() as DALTEDOR.FemapAPI.FemapApplication)?.ShowThickness(false
);
            DALTEDOR.FEM.Context.Get().FemApplication().ShowFilledEdges(true);
            (DALTEDOR.FEM.Context.Get().FemApplication() as DALTEDOR.FemapAPI.FemapApplication)?.GroupAddRelatedEntities((DALTEDOR.FEM.Context.Get().FemApplication() as DALTEDOR.FemapAPI.FemapApplication)?.GetWorkingGroupId() ?? 0, elemIDs.ToArray());
            DALTEDOR.FEM.Context.Get().FemApplication().DisplayLegend(false);
        }

        /// <summary>
        /// Same layout as the thickness plot, but the state comes from the computed reference
        /// points. 1 means none could be computed, 2 means the mesh check passed, and 3 means it
        /// failed.
        /// </summary>
        public ResultWithErrorMsg<bool> PlotHotSpotMeshState(IModel model, List<IWeldPart> weldParts, bool isTextLabels, bool isFromReport)
        {
            var elementIds = new List<int>();
            var stateValues = new List<double>();
            var centralPointCoords = new List<double>();
            var stringList = new List<string>();

            foreach (var weldPart in weldParts)
            {
                stringList.Add($"{weldPart.ParentWeld.Id}.{weldPart.Id}");
                centralPointCoords.AddRange(model.GetNodesAverageCoordinate(weldPart.ElementIds,MeshType.Element));
                foreach (var elementId in weldPart.ElementIds)
                {
                    elementIds.Add(elementId);
                    // The result depends only on the weld part, so every element of one part gets
                    // the same state. The call is nevertheless repeated for each element of the
                    // part.
                    var hotSpotLocations = weldPart.GetHotSpotReferencePoints(model, false);
                    if (hotSpotLocations != null)
                    {
                        stateValues.Add(hotSpotLocations.IsMeshOk ? 2 : 3);
                    }
                    else
                    {
                        stateValues.Add(1);
                    }
                }
            }

            var labels = new LabelPlotter(model);
            string[] stringList2 = { "No Hot Spot", "Valid Mesh", "Invalid Mesh" };

            FemColor[] colors = { FemColor.White, FemColor.LightBlue, FemColor.LightPink };
            labels.SetDefaultColors(colors);
            DALTEDOR.FEM.Context.Get().FemApplication().DeleteText();
            var plotRes = labels.Plot(stateValues.ToArray(), elementIds.ToArray(), stringList2, !isFromReport);
            if (isTextLabels)
            {
                DALTEDOR.FEM.Context.Get().FemApplication().PutMultipleText(stringList.ToArray(), centralPointCoords.ToArray(), true);
            }
            SetPlotVisibilityOptions(elementIds);
            return plotRes;
        }

        /// <summary>
        /// Marks whether a part's hot spot reference points fall in the same elements (2) or in
        /// different ones (3), with 1 when none were computed. Its colour array gives LightBlue to
        /// the "No Hot Spot" state, unlike the other hot spot plots.
        /// </summary>
        public ResultWithErrorMsg<bool> PlotHotSpotLocationsInSameElement(IModel model, List<IWeldPart> weldParts, bool isTextLabels,bool isFromReport)
        {
            var elementIds = new List<int>();
            var stateValues = new List<double>();
            var centralPointCoords = new List<double>();
            var stringList = new List<string>();

            foreach (var weldPart in weldParts)
            {
                stringList.Add($"{weldPart.ParentWeld.Id}.{weldPart.Id}");
                centralPointCoords.AddRange(model.GetNodesAverageCoordinate(weldPart.ElementIds, MeshType.Element));
                foreach (var elementId in weldPart.ElementIds)
                {
                    elementIds.Add(elementId);
                    var hotSpotLocations = weldPart.GetHotSpotReferencePoints(model, false);
                    if (hotSpotLocations != null)
                    {
                        stateValues.Add(hotSpotLocations.IsSameElements ? 2 : 3);
                    }
                    else
                    {
                        stateValues.Add(1);
                    }
                }
            }

            var labels = new LabelPlotter(model);
            string[] stringList2 = { "No Hot Spot", "Same Element", "Different Elements" };

            FemColor[] colors = { FemColor.LightBlue, FemColor.White, FemColor.LightPink };
            labels.SetDefaultColors(colors);
            DALTEDOR.FEM.Context.Get().FemApplication().DeleteText();
            var plotRes = labels.Plot(stateValues.ToArray(), elementIds.ToArray(), stringList2, !isFromReport);
            if (isTextLabels)
            {
                DALTEDOR.FEM.Context.Get().FemApplication().PutMultipleText(stringList.ToArray(), centralPointCoords.ToArray(), true);
            }
            SetPlotVisibilityOptions(elementIds);
            return plotRes;
        }

        /// <summary>
        /// Draws small cubes at every hot spot reference point of the given parts, collecting all
        /// shapes into one list for a single Draw call. It can also write a text block per part
        /// with the distance and coefficient of each reference point, add each parent weld's throat
        /// drawing in purple, and overlay the part colouring through Plot.
        /// </summary>
        public void PlotHotSpotLocations(IModel model, List<IWeldPart> weldParts, bool showWeldPart, bool showWeldPartThroat,bool isFromReport, bool isText)
        {
            var centralPointCoords = new List<double>();
            var entitiesText = new List<string>();
            if (isText)
            {
                // Existing text is cleared only when new text will be written, so a call with
                // isText false keeps earlier labels on screen.
                DALTEDOR.FEM.Context.Get().FemApplication().DeleteText();
            }

            var drawInfos = new List<FEMInterface.DrawEntityInfo>();
            var radius = 0.0001;
            foreach (var weldPart in weldParts)
            {

                if (isText)
                {
                    var entityText = new System.Text.StringBuilder();
                    entityText.AppendLine($"{weldPart.ParentWeld.Id}.{weldPart.Id}");
                    if (weldPart.HotSpotParameters != null)
                    {
                        // When the parameters are related to thickness, the first two distances
                        // are shown with a "*t" suffix; the third point's line never gets that
                        // suffix.
                        if (weldPart.HotSpotParameters.RelatedToThickness)
                        {
                            entityText.AppendLine(
                                $"Drp1 = {weldPart.HotSpotParameters.PointData1.Distance}*t; Crp1 = {weldPart.HotSpotParameters.PointData1.Coefficient}");
                            entityText.AppendLine(
                                $"Drp2 = {weldPart.HotSpotParameters.PointData2.Distance}*t; Crp2 = {weldPart.HotSpotParameters.PointData2.Coefficient}");
                            if (weldPart.HotSpotParameters.PointData3 != null)
                            {
                                entityText.AppendLine(
                                $"Drp3 = {weldPart.HotSpotParameters.PointData3.Distance}; Crp3 = {weldPart.HotSpotParameters.PointData3.Coefficient}");
                            }
                        }
                        else
                        {
                            entityText.AppendLine(
                                $"Drp1 = {weldPart.HotSpotParameters.PointData1.Distance}; Crp1 = {weldPart.HotSpotParameters.PointData1.Coefficient}");
                            entityText.AppendLine(
                                $"Drp2 = {weldPart.HotSpotParameters.PointData2.Distance}; Crp2 = {weldPart.HotSpotParameters.PointData2.Coefficient}");
                            if (weldPart.HotSpotParameters.PointData3 != null)
                            {
                                entityText.AppendLine(
                                $"Drp3 = {weldPart.HotSpotParameters.PointData3.Distance}; Crp3 = {weldPart.HotSpotParameters.PointData3.Coefficient}");
                            }
                        }
                    }

                    // The label sits at the average coordinate of the part's elements, added once
                    // per part in step with entitiesText.
                    var avg = model.GetNodesAverageCoordinate(weldPart.ElementIds, MeshType.Element);

                    entitiesText.Add(entityText.ToString());
                    centralPointCoords.AddRange(avg);
                }

                var hotSpotLocationsAndMeshCheck = weldPart.GetHotSpotReferencePoints(model, false);
                // The cube half-size is a tenth of the part's thickness, so the markers scale with
                // the plate. For example, thickness 12 gives radius 1.2 and a cube 2.4 wide. The
                // starting value of radius is always overwritten before use.
                radius = weldPart.GetWeldPartThickness() / 10f;
                if (hotSpotLocationsAndMeshCheck != null)
                {
                    foreach (var location in hotSpotLocationsAndMeshCheck.Locations1)
                    {
                        drawInfos.AddRange(GetDot(location, radius));
                    }

                    foreach (var location in hotSpotLocationsAndMeshCheck.Locations2)
                    {
                        drawInfos.AddRange(GetDot(location, radius));
                    }

                    // The third set of locations is optional and is skipped when null, while the
                    // first two sets are iterated without a null check.
                    if (hotSpotLocationsAndMeshCheck.Locations3 != null)
                    {
                        foreach (var location in hotSpotLocationsAndMeshCheck.Locations3)
                        {
                            drawInfos.AddRange(GetDot(location, radius));
                        }
                    }
                }
            }

            if (isText)
            {
                DALTEDOR.FEM.Context.Get().FemApplication().PutMultipleText(entitiesText.ToArray(), centralPointCoords.ToArray(), true);
            }

            if (showWeldPartThroat)
            {
                // Several parts can share a parent weld, so Distinct keeps each weld's throat from
                // being added more than once. Welds that are not the concrete Weld type, or that
                // return null, add nothing.
                var currentWelds = weldParts.Select(wp => wp.ParentWeld).Distinct().ToList();
                foreach (var weld in currentWelds)
                {
                    var entities = (weld as Weld)?.GetDrawPlotData(model, FemColor.Purple);
                    if (entities!=null)
                    {
                        drawInfos.AddRange(entities);
                    }
                }
            }

            if (showWeldPart)
            {
                // The part colouring is drawn with text switched off, whatever isText was for this
                // call.
                Plot(model, weldParts, false, false);
            }

            // All cubes and throat shapes go to the application in one Draw call, after any text
            // and part plot.
            DALTEDOR.FEM.Context.Get().FemApplication().Draw(drawInfos);
            DALTEDOR.FEM.Context.Get().FemApplication().BringToTop(!isFromReport);
        }

        /// <summary>
        /// Returns an axis-aligned cube of side 2*radius centred on the location, built as six
        /// Quad4 faces. Points 1 to 4 are the corners at Y+radius and points 5 to 8 those at
        /// Y−radius, with matching X/Z positions, so each side face joins one upper edge to the
        /// lower edge under it.
        /// </summary>
        private FEMInterface.DrawEntityInfo[] GetDot(ILocation location, double radius, FemColor color = FemColor.Black)
        {
            double[] pnt1 = new double[3] { location.X + radius, location.Y + radius, location.Z + radius };
            double[] pnt2 = new double[3] { location.X - radius, location.Y + radius, location.Z + radius };
            double[] pnt3 = new double[3] { location.X - radius, location.Y + radius, location.Z - radius };
            double[] pnt4 = new double[3] { location.X + radius, location.Y + radius, location.Z - radius };
            double[] pnt5 = new double[3] { location.X + radius, location.Y - radius, location.Z + radius };
            double[] pnt6 = new double[3] { location.X - radius, location.Y - radius, location.Z + radius };
            double[] pnt7 = new double[3] { location.X - radius, location.Y - radius, location.Z - radius };
            double[] pnt8 = new double[3] { location.X + radius, location.Y - radius, location.Z - radius };
            return new FEMInterface.DrawEntityInfo[6]
            {
                new FEMInterface.DrawEntityInfo()
                {
                    Color = color,
                    Type = FEMInterface.DrawEntityType.Quad4,
                    Points = new List<double[]>(){pnt1,pnt2,pnt3,pnt4} },
                new FEMInterface.DrawEntityInfo()
                {
                    Color = color,Type = FEMInterface.DrawEntityType.Quad4,
                    Points = new List<double[]>(){pnt1,pnt5,pnt6,pnt2} },
                new FEMInterface.DrawEntityInfo()
                {
                    Color = color,Type = FEMInterface.DrawEntityType.Quad4,
                    Points = new List<double[]>(){pnt2,pnt6,pnt7,pnt3} },
                new FEMInterface.DrawEntityInfo()
                {
                    Color = color,
                    Type = FEMInterface.DrawEntityType.Quad4,
                    Points = new List<double[]>(){pnt3,pnt7,pnt8,pnt4} },
                new FEMInterface.DrawEntityInfo()
                {
                    Color = color,
                    Type = FEMInterface.DrawEntityType.Quad4,
                    Points = new List<double[]>(){pnt4,pnt8,pnt5,pnt1} },
                new FEMInterface.DrawEntityInfo()
                {
                    Color = color,
                    Type = FEMInterface.DrawEntityType.Quad4,
                    Points = new List<double[]>(){pnt5,pnt6,pnt7,pnt8} },
            };
        }

        /// <summary>
        /// Gives each part a cycling colour value from 1 to 12 and labels it with its IdTitle at
        /// the averaged element coordinate. The 13th part (i = 12) gets (12 % 12) + 1 = 1 again.
        /// </summary>
        private void Plot(IModel model, List<IWeldPart> weldParts, bool isFromReport, bool isText)
        {
            var elementIds = new List<int>();
            var entitieIds = new List<double>();
            var centralPointCoords = new List<double>();
            var entitiesText = new List<string>();

            for (var i = 0; i < weldParts.Count; i++)
            {
                entitiesText.Add(weldParts[i].IdTitle);
                centralPointCoords.AddRange(model.GetNodesAverageCoordinate(weldParts[i].ElementIds, MeshType.Element));
                var currentElementIds = weldParts[i].ElementIds;
                elementIds.AddRange(currentElementIds);
                for (var j = 0; j < currentElementIds.Count; j++)
                {
                    entitieIds.Add((i % 12) + 1);
                }
            }

            PlotText(isFromReport, isText, elementIds, entitieIds, entitiesText, centralPointCoords);
        }

        /// <summary>
        /// Collects the element or node IDs of every weld in Welds, depending on type, and returns
        /// each ID that occurs more than once, listed once. An ID repeated inside a single weld's
        /// list also counts. Any other MeshType value leaves the list empty and returns an empty
        /// result.
        /// </summary>
        public List<int> GetWeldsIntersections(MeshType type)
        {
            var allFoundNodesIds = new List<int>();
            if (type == MeshType.Element)
                for (var count = 0; count <= Welds.Count - 1; count++)
                {
                    allFoundNodesIds.AddRange(Welds[count].ElementsIds);
                }
            if (type == MeshType.Node)
                for (var count = 0; count <= Welds.Count - 1; count++)
                {
                    allFoundNodesIds.AddRange(Welds[count].NodeIDs);
                }
            // GroupBy keeps groups in order of first appearance, so the result follows the order
            // in which duplicated IDs were first met. For example, [5,7,5,9,7,7] gives [5,7].
            var duplicateNodeIds = allFoundNodesIds
                .GroupBy(x => x)
                .Where(g => g.Count() > 1)
                .Select(y => y.Key).ToList();
            return duplicateNodeIds;
        }

        /// <summary>
        /// Same duplicate search as GetWeldsIntersections, but over the welds passed in rather than
        /// over Welds.
        /// </summary>
        public List<int> GetAllWeldsIntersections(List<IWeld> newFoundWelds, MeshType type)
        {
            var allFoundNodesIds = new List<int>();
            if (type == MeshType.Element)
            {
                foreach (var weld in newFoundWelds)
                {
                    allFoundNodesIds.AddRange(weld.ElementsIds);
                }
            }

            if (type == MeshType.Node)
            {
                foreach (var weld in newFoundWelds)
                {
                    allFoundNodesIds.AddRange(weld.NodeIDs);
                }
            }

            var duplicateNodeIds = allFoundNodesIds
                .GroupBy(x => x)
                .Where(g => g.Count() > 1)
                .Select(y => y.Key).ToList();
            var result = duplicateNodeIds;
            return result;
        }

        /// <summary>
        /// Returns the weld IDs of the given mesh type that are not shared, using
        /// GetWeldsIntersections for the shared ones. Except also removes repeats. When either list
        /// is empty, the full list is returned unchanged, with any repeats kept. For example, all
        /// [1,2,2,3] with shared [2] gives [1,3], while shared [] gives [1,2,2,3].
        /// </summary>
        public List<int> GetWeldsWithoutIntersections(ModelInterface.IModel model, MeshType type)
        {
            var allWeldsIds = type == MeshType.Node 
                ? GetAllWeldsNodes(model) 
                : GetAllWeldsElements(model);
            var allFoundNodesIds = GetWeldsIntersections(type);
            if (allWeldsIds.Count > 0 && allFoundNodesIds.Count > 0)
                return allWeldsIds.Except(allFoundNodesIds).ToList();
            return allWeldsIds;
        }

        /// <summary>
        /// Any type other than Node falls through to the element version.
        /// </summary>
        public List<int> GetWeldsTips(ModelInterface.IModel model, MeshType type)
        {
            if (type == MeshType.Node)
                return GetWeldsTipsNodes(model);
            return GetWeldsTipsElements(model);
        }

        /// <summary>
        /// Merges the weld elements with WeldExceptionElementIds and removes repeats, so an ID in
        /// both appears once.
        /// </summary>
        public List<int> GetAllWeldsExceptionsFreeEdge(ModelInterface.IModel model)
        {
            var allWeldsIds = GetAllWeldsElements(model);
            allWeldsIds.AddRange(WeldExceptionElementIds);
            return allWeldsIds.Distinct().ToList();
        }


        #region Getting Weld Tips

        public List<int> GetWeldsTipsElements(ModelInterface.IModel model)
        {
            // The set is created from the model's FollowingId for elements and filled with each
            // weld's tip elements. The IDs it reports selected are returned.
            EntitySet result = new EntitySet(model.Elements.FollowingId);
            for (int i = 0; i <= Welds.Count - 1; i++)
            {
                result.Add(Welds[i].WeldTipsElements);
            }
            return result.GetSelectedIDs();
        }

        public List<int> GetWeldsTipsNodes(ModelInterface.IModel model)
        {
            // Node counterpart of GetWeldsTipsElements, created from the node FollowingId and
            // filled with each weld's tip nodes.
            EntitySet result = new EntitySet(model.Nodes.FollowingId);
            for (int i = 0; i <= Welds.Count - 1; i++)
            {
                result.Add(Welds[i].WeldTipsNodes);
            }
            return result.GetSelectedIDs();
        }

        #endregion

        /// <summary>
        /// Union of every weld's welded elements. Distinct keeps one copy of an element that
        /// several welds report.
        /// </summary>
        public List<int> GetWeldedElements(List<IWeld> welds)
        {
            var result = new List<int>();
            for (var i = 0; i <= welds.Count - 1; i++)
            {
                result.AddRange(welds[i].GetWeldedElements());
            }
            result = result.Distinct().ToList();
            return result;
        }

        /// <summary>
        /// Union of every weld's non-welded elements with repeats removed. Elements welded in
        /// another weld are still included; PlotWeldedNotWelded removes them itself.
        /// </summary>
        public List<int> GetNotWeldedElements(List<IWeld> welds)
        {
            var result = new List<int>();
            for (var i = 0; i <= welds.Count - 1; i++)
            {
                result.AddRange(welds[i].GetNotWeldedElements());
            }
            result = result.Distinct().ToList();
            return result;
        }

        /// <summary>
        /// Non-positive element IDs return false without touching the cache. Otherwise the full
        /// calculation runs once, the first time the cache is null, and later calls look up the
        /// element and point-of-interest pair directly.
        /// </summary>
        public bool IsHotSpotCalculated(IModel model, IElement element, int pointOfInterest)
        {
            if (element.Id <= 0)
                return false;
            if (_elementsHotSpotExist == null)
            {
                CalculateAll(model);
            }

            var token = new HotSpotElementPointData(element.Id, pointOfInterest);
            return _elementsHotSpotExist.Contains(token);
        }

        /// <summary>
        /// Returns double.MaxValue for non-positive IDs. The angle array is indexed directly by
        /// element ID, so it is recalculated when missing or when the ID lies beyond its length,
        /// for example for an element added after the last calculation.
        /// </summary>
        public double GetElementAngleToWeld(IModel model, int elementId)
        {
            if (elementId <= 0)
                return double.MaxValue;
            if (_anglesByElements == null || elementId >= _anglesByElements.Length)
            {
                CalculateAll(model);
            }
            return _anglesByElements[elementId];
        }

        /// <summary>
        /// A change in material yield can alter weld parameters, so every weld in Welds is asked to
        /// recompute its parameters against the model.
        /// </summary>
        public void OnMaterialYieldChanged(IModel model)
        {
            foreach (var weld in this.Welds)
            {
                weld.UpdateParameters(model);   
            }
        }
    }
}
