using Entity;
using DALTEDOR.Model.Recognition;
using ModelInterface;
using ModelInterface.Elements;
using ModelInterface.Stiffened_Panel_Finder;
using DALTEDOR.Collections.Collections.Entity;
using DALTEDOR.FEM;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using ModelInterface.Entity_Comparer;
using DALTEDOR.Collections.Collections;
using DALTEDOR.ApplicationLevel;
using Font = System.Drawing.Font;
using SharedResources;
using SharedResources.Message;
using SharedResources.Properties;

namespace DALTEDOR.Model.PanelFindersNew
{
	public partial class StiffenedPanelFinder : EntityIdTitle, IStiffenedPanelFinder, IEntitiesByElementId
	{

		/// <summary>
		/// Combine the selected plates that belong to one panel and are connected (together they belong to one panel)
		/// </summary>
		public bool CombineSelectedPlates(IModel model, List<IPanelFinderPlate> selectedPlates)
		{
			var combinedPlatesElements = new List<int>();
			IPanelFinderPanel panel = selectedPlates.FirstOrDefault()?.OwnerPanel;
			if (panel == null)
			{
				Msg.Errors(Resources.Items_NotFound);
				return false;
			}
			// Iterate until all connected plates have been found
			int runs = 0;
			while (true)
			{
				var disconnectedPlates = new List<IPanelFinderPlate>();
				// Every pass re-adds the elements of plates already accepted, so
				// combinedPlatesElements holds duplicates. Only its distinct count is meaningful.
				foreach (var plate in selectedPlates)
				{
					if (plate == null) continue;
					//if plate is not connected to already marked elements
					var connectedNodesCount =
						(
							model.GetCornerNodesByElements(plate.ElementsIds)
								.Intersect(model.GetCornerNodesByElements(combinedPlatesElements))
						).Count();
					// Adjacent plates must share at least two corner nodes, meaning a common edge.
					// A single shared corner does not count. The first plate checked is always
					// accepted because nothing is marked yet.
					if ((connectedNodesCount < 2) & (combinedPlatesElements.Count > 0))
					{
						disconnectedPlates.Add(plate);
						continue; //skip the plate
					}

					//if plate belongs to another panel
					if (plate.OwnerPanel.Id != panel.Id)
					{
						Msg.Errors(Resources.PF_Plates_Different_Panels);
						return false;
					}

					//mark elements as selected
					combinedPlatesElements.AddRange(plate.ElementsIds);
				}
				// Passes repeat until the number of skipped plates stops changing. A plate skipped
				// early can join once a neighbour is marked. For example, with chain A–B–C
				// selected in order A, C, B: the first pass takes A and B and skips C. The next
				// pass takes all three, and a third pass confirms nothing changed.
				if (disconnectedPlates.Count == runs) break;
				runs = disconnectedPlates.Count;
			}

			// The two counts match only when every selected element was reached through a chain of
			// connected plates.
			int[] selectedPlatesElements =
				selectedPlates.SelectMany(plate => plate.ElementsIds).Distinct().ToArray();
			//select and check if all elements are connected (belong to one plate)
			if (selectedPlatesElements.Length !=
			    combinedPlatesElements.Distinct().Count()) //combining of disjoint plates is forbidden
			{
				Msg.Errors(Resources.PF_Plates_Not_Connected);
				return false;
			}

			// The selected plates are replaced by one user-defined plate built from the union of
			// their elements, and stay when those elements cannot make a plate.
			if (panel.GetPlateFromElements(model, PanelFinderSettings, combinedPlatesElements) == null) return false;
			panel.Plates.RemoveRange(selectedPlates);

			//make a new plate
			IPanelFinderPlate newPlate = panel.GetPlateFromElements(model, PanelFinderSettings, combinedPlatesElements);
			newPlate.IsUserDefined = true;
			panel.Plates.Add(newPlate);

			//add new covering data
			panel.FindRelatedStiffenersPlates(model, PanelFinderSettings.MaximumStiffenerStraightnessAngle);
			return true;
		}

		/// <summary>
		/// Combine the selected stiffeners that belong to the one panel and are connected, belong to one stiffeners
		/// </summary>
		public bool CombineSelectedStiffeners(IModel model, List<IPanelFinderStiffener> selectedStiffeners)
		{
			var combinedStiffenerElements = new List<int>();
			IPanelFinderPanel panel = selectedStiffeners.FirstOrDefault()?.OwnerPanel;
			if (panel == null)
			{
				Msg.Errors(Resources.Items_NotFound);
				return false;
			}
			// Iterate until all connected stiffeners have been found
			int runs = 0;
			while (true)
			{
				var disconnectedStiffeners = new List<IPanelFinderStiffener>();
				foreach (IPanelFinderStiffener stiffener in selectedStiffeners)
				{
					if (stiffener == null) continue;
					//if stiffener is not connected to already marked elements
					var connectedNodesCount =
						(
							model.GetCornerNodesByElements(stiffener.ElementsIds)
								.Intersect(model.GetCornerNodesByElements(combinedStiffenerElements))
						).Count();
					// Stiffeners are line elements, so one shared node is enough to count them as
					// connected. Plates need two.
					if ((connectedNodesCount == 0) & (combinedStiffenerElements.Count > 0))
					{
						disconnectedStiffeners.Add(stiffener);
						continue; //skip the stiffener
					}

					//if stiffener belongs to another panel
					if (stiffener.OwnerPanel.Id != panel.Id)
					{
						Msg.Errors(Resources.PF_Stiffeners_Different_Panels);
						return false;
					}

					//mark elements as selected
					combinedStiffenerElements.AddRange(stiffener.ElementsIds);
				}
				// The same fixed-point loop as for plates. A stiffener skipped in one pass may
				// connect in a later one.
				if (disconnectedStiffeners.Count == runs) break;
				runs = disconnectedStiffeners.Count;
			}

			int[] selectedStiffenerElements =
				selectedStiffeners.SelectMany(plate => plate.ElementsIds).Distinct().ToArray();
			//select and check if all elements are connected (belong to one stiffener)
			if (selectedStiffenerElements.Length !=
			    combinedStiffenerElements.Distinct().Count()) //combining of disjoint stiffeners is forbidden
			{
				Msg.Errors(Resources.PF_Stiffeners_Not_Connected);
				return false;
			}

			// The selected stiffeners stay when their combined elements cannot make a stiffener.
			if (panel.GetStiffenerFromElements(model, combinedStiffenerElements, PanelFinderSettings.MaximumStiffenerStraightnessAngle) == null) return false;
			panel.Stiffeners.RemoveRange(selectedStiffeners);

			//make a new stiffener
			IPanelFinderStiffener newStiffener =
				panel.GetStiffenerFromElements(model, combinedStiffenerElements,
					PanelFinderSettings.MaximumStiffenerStraightnessAngle);
			if (newStiffener != null)
			{
				newStiffener.IsUserDefined = true;
				panel.Stiffeners.Add(newStiffener);
				return true;
			}
			else
				return false;
		}

		/// <summary>
		/// Allows to split a 3D plate shape into parts selected by user
		/// </summary>
		public void SplitSelectedPlatesByElements(IModel model, List<IPanelFinderPlate> selectedPlates)
		{
			// split by shape arches (elements)
			for (int i = 0; i < selectedPlates.Count; i++)
			{
				var remainingPlateElements = new List<int>();

				var selectedPlate = selectedPlates[i];
				var panel = selectedPlate?.OwnerPanel;
				if (panel == null)
				{
					Msg.Errors(string.Format(Resources.ObjectNotFound, selectedPlate?.EntityTypeIdTitle ?? ""));
					continue;
				}

				var opt = new PreviewOptions
				{
					AddRelatedEntities = true,
					PopupFemApp = false
				};
				Context.Get().FemApplication().PreviewEntities(MeshType.Element, selectedPlate.ElementsIds, opt);
				Context.Get().FemApplication().AutoscaleToGroup(selectedPlate.ElementsIds.ToArray());
				// The user picks, in the FEM viewer, the elements that form the new part of the
				// previewed plate.
				int[] pickedElementIds = Context.Get().FemApplication().SelectElements(Resources.PF_PickElements);
				// With an empty pick, the user may cancel the remaining plates. On the last plate
				// there is nothing left to ask about.
				if (pickedElementIds.Length == 0)
				{
					if (i != selectedPlates.Count - 1)
					{
						DialogResult feedback = DaltedorMessenger.DisplayQuestionMessage(
							Resources.PF_SplittingError,
							MessageBoxButtons.OKCancel);

						if (feedback == DialogResult.Cancel) { break; }
					}
				}
				else
				{
					// Picks that touch none of this plate's elements leave the plate untouched.
					if (!selectedPlate.ElementsIds.Intersect(pickedElementIds).Any())
					{
						continue; //nothing can be done, skip the plate
					}

					SplitPlateByElements(model, selectedPlate, pickedElementIds.Intersect(selectedPlate.ElementsIds).ToList());

					remainingPlateElements.Add(selectedPlate.Id);
				}

				panel.Plates.RemoveRange(remainingPlateElements);
				// Relations are recomputed after every plate, so the next preview sees the current
				// state.
				panel.FindRelatedStiffenersPlates(model, PanelFinderSettings.MaximumStiffenerStraightnessAngle);
			}
		}

		/// <summary>
		/// Allows to split a 3D plate shape into parts chosen by user with arch borders
		/// </summary>
		public bool SplitPlateByBorders(IModel model, IPanelFinderPlate plate, List<int> extraBorders)
		{
			//split by borders: split new arch into several halves
			var plateBorders = model.GetCornerNodesByElements(plate.ElementsIds).ToList();

			// Lookup tables are indexed directly by node id and sized to the largest corner node
			// id plus one. Only the plate's corner nodes get lists.
			int maxXId = plateBorders.Max() + 1;
			var neighbors = new List<int>[maxXId];
			var neighborsbordertypes = new List<PanelFinderBorderType>[maxXId];
			for (int i = 0; i < plateBorders.Count; i++)
			{
				neighbors[plateBorders[i]] = new List<int>();
				neighborsbordertypes[plateBorders[i]] = new List<PanelFinderBorderType>();
			}

			var plateElementsSet = new HashSet<int>(plate.ElementsIds);
			bool changed = false;

			//filter incorrect borders
			//we should exclude extraBorders that do not belong to the plate
			for (int i = 0; i <= extraBorders.Count - 2; i++)
			{
				var nodeOneElementIds = model.GetElementsByNodes(extraBorders[i].GetArray()).ToArray();
				var nodeTwoElementIds = model.GetElementsByNodes(extraBorders[i + 1].GetArray()).ToArray();
				if (nodeOneElementIds.Length == 0 || nodeTwoElementIds.Length == 0)
				{
					continue;
				}

				// These are the elements that contain both nodes of the pair. Only those inside
				// this plate matter.
				var commonElementIds = ModelMethods
					.GetCommonIDsFor2Arrays(nodeOneElementIds, Convert.ToInt32(nodeOneElementIds.Max()), nodeTwoElementIds)
					.ToArray();
				if (commonElementIds.Length == 0)
				{
					continue;
				}

				var intersectedArray = commonElementIds.Where(plateElementsSet.Contains).ToArray();
				if (intersectedArray.Length == 0)
				{
					continue;
				}
				else if (intersectedArray.Length == 1)
				{
					var element = model.Elements.GetById(intersectedArray[0]);
					if (element != null)
					{
						if (element.AreNodesNeighbours(extraBorders[i], extraBorders[i + 1]))
						{
							//neighbors to plateBorders found
							neighbors[extraBorders[i]].Add(extraBorders[i + 1]);
							neighbors[extraBorders[i + 1]].Add(extraBorders[i]);
							neighborsbordertypes[extraBorders[i]].Add(PanelFinderBorderType.PlateBorder);
							neighborsbordertypes[extraBorders[i + 1]].Add(PanelFinderBorderType.PlateBorder);
							changed = true;
						}
					}
				}
				else
				{
					//neighbors to plateBorders found
					neighbors[extraBorders[i]].Add(extraBorders[i + 1]);
					neighbors[extraBorders[i + 1]].Add(extraBorders[i]);
					neighborsbordertypes[extraBorders[i]].Add(PanelFinderBorderType.PlateBorder);
					neighborsbordertypes[extraBorders[i + 1]].Add(PanelFinderBorderType.PlateBorder);
					changed = true;
				}
			}

			// If no segment was accepted, the plate stays as it was.
			if (!changed)
			{
				return false;
			}

			AddExtraBorders(neighbors, neighborsbordertypes);
			var separatePlatesElements = new List<List<int>>();
			// FindPlates fills separatePlatesElements with the element groups bounded by the old
			// and new borders.
			plate.OwnerPanel.FindPlates(
				model,
				separatePlatesElements,
				plate.ElementsIds.ToList(),
				neighbors,
				neighborsbordertypes,
				plateElementsSet
			);

			foreach (var currentSeparatePlateElements in separatePlatesElements)
			{
				// Under a demo licence, creation stops once the panel holds three plates. Pieces
				// already added before that point stay in the panel.
				if (ApplicationSession.GetInstance().IsDemoLicence)
				{
					if (plate.OwnerPanel.Plates.Count >= 3)
					{
						Msg.Errors(
							string.Format(Convert.ToString(Resources.DALTEDOR_NotLicensedCountLimited), Resources.Report_Plates),
							false);
						return false;
					}
				}

				// FollowingId is read before the plate is added, so the id and the title number of
				// the new plate agree.
				var newPlate = new PanelFinderPlate(plate.OwnerPanel.Plates.FollowingId)
				{
					OwnerPanel = plate.OwnerPanel
				};

				newPlate.ElementsIds = currentSeparatePlateElements;
				newPlate.Title =
					$"{Resources.PF_Plate}  {plate.OwnerSection.Id}.{plate.OwnerPanel.Id}.{plate.OwnerPanel.Plates.FollowingId}";
				newPlate.AnalyzeParameters(model, PanelFinderSettings.MaximumPlateEdgeCurvationAngle,
					PanelFinderSettings.IsCrshMethod);
				newPlate.IsUserDefined = true;
				newPlate.OwnerPanel.Plates.Add(newPlate);
			}

			return true;
		}

		/// <summary>
		/// This method allows to split stiffener into parts using nodes entered by user
		/// </summary>
		public bool SplitStiffenerByNodes(IModel model, IPanelFinderStiffener stiffener, List<int> extraBorders)
		{
			try
			{
				if (extraBorders.Count == 0)
				{
					return false;
				}

				HashSet<int> stiffenerElementsSet = new HashSet<int>(stiffener.ElementsIds);
				// The stiffener's corner nodes are taken in their order along its length. The
				// grouping below depends on that order.
				var stiffenerOrderedNodesIdsSet = new HashSet<int>(
					model.GetOrderedNodes(
						model
							.GetCornerNodesByElements(stiffener.ElementsIds), stiffenerElementsSet));

				// Picked nodes that are not on this stiffener are ignored.
				var extraBordersFiltered = new HashSet<int>(extraBorders.Where(stiffenerOrderedNodesIdsSet.Contains).ToArray());
				if (extraBordersFiltered.Count == 0)
				{
					return false;
				}

				var newElementsGroups = new List<List<int>>();
				var groupNodesIds = new List<int>();

				int lastStiffenerSortedNodeId = stiffenerOrderedNodesIdsSet.LastOrDefault();
				for (int i = 0; i < stiffenerOrderedNodesIdsSet.Count; i++)
				{
					int stiffenerSortedNodeId = stiffenerOrderedNodesIdsSet.ElementAt(i);

					// A picked node closes the current group and also starts the next one, so
					// adjacent pieces share that node. For example, nodes 1–5 split at 3 give
					// groups 1,2,3 and 3,4,5. A picked first node only starts a group.
					if (extraBordersFiltered.Contains(stiffenerSortedNodeId) && groupNodesIds.Count > 0)
					{
						groupNodesIds.Add(stiffenerSortedNodeId);
						newElementsGroups.Add(groupNodesIds.CloneList());

						groupNodesIds.Clear();
						groupNodesIds.Add(stiffenerSortedNodeId);
					}
					else
					{
						groupNodesIds.Add(stiffenerSortedNodeId);
						// Reaching the last node closes the final group.
						if (stiffenerSortedNodeId == lastStiffenerSortedNodeId)
						{
							newElementsGroups.Add(groupNodesIds.CloneList());
						}
					}
				}

				foreach (var groupNodesIdsOld in newElementsGroups)
				{
					// A group with one node contains no line element.
					if (groupNodesIdsOld.Count < 2)
					{
						continue;
					}

					var groupSet = new HashSet<int>(groupNodesIdsOld);

					// наідемо всі елементи групи
					var filteredElements = ((IMesh)model).Elements.GetEntities(
							model.GetElementsByNodes(groupSet))
						// NOTE: фільтруємо тільки ті, які мають по дві точки в групі
						.Where(elem => elem.GetCornerNodesIds().Count(groupSet.Contains) == 2);
					List<int> borderElementIds = filteredElements
						.Where((elem => stiffenerElementsSet.Contains(elem.Id)))
						.Select(element => element.Id)
						.ToList();

					string stiffenerTitle =
						$"{Resources.PF_Stiffener} {stiffener.OwnerSection.Id}.{stiffener.OwnerPanel.Id}.{stiffener.OwnerPanel.Stiffeners.FollowingId}";

					// Pieces made by node splitting are always created as girders.
					PanelFinderBeamStiffener panelFinderGirderStiffener = new PanelFinderBeamStiffener(
						stiffener.OwnerPanel.Stiffeners.FollowingId,
						stiffenerTitle,
						borderElementIds,
						(float)RecognitionMethods.CalculateLineElementsLength(model, borderElementIds),
						model.GetPropertiesByElements(borderElementIds),
						PanelFinderStiffenerOrGirder.Girder,
						stiffener.OwnerPanel
					);

					PanelFinderRecognitionMethods.FindRelatedStiffenersPlates(model, panelFinderGirderStiffener);
					panelFinderGirderStiffener.CalculateStiffenerParameters(model, false,
						PanelFinderSettings.MaximumStiffenerStraightnessAngle);
					panelFinderGirderStiffener.CorrectTitle(model, true);
					stiffener.OwnerPanel.Stiffeners.Add(panelFinderGirderStiffener);
				}

				// The original stiffener is removed only after its pieces have been added.
				if (newElementsGroups.Any())
				{
					stiffener.OwnerPanel.Stiffeners.Remove(stiffener);
					return true;
				}

				return false;
			}
			catch (Exception ex)
			{
				Logger.Log(ex);
				return false;
			}
		}

		/// <summary>
		/// Split stiffener into parts using new elements that are added by user
		/// </summary>
		public void SplitSelectedStiffenersByElements(IModel model, List<IPanelFinderStiffener> selectedStiffeners)
		{
			// split by shape arches (elements)
			for (int i = 0; i < selectedStiffeners.Count; i++)
			{
				var selectedStiffener = selectedStiffeners[i];
				// Stiffeners made of plates are not split here.
				if (selectedStiffener is PanelFinderPlatesStiffener) //if stiffener is a plate
				{
					continue; //skip stiffener
				}

				var panel = selectedStiffener?.OwnerPanel;
				if (panel == null)
				{
					Msg.Errors(string.Format(Resources.ObjectNotFound, selectedStiffener?.EntityTypeIdTitle ?? ""));
					continue;
				}

				var opt = new PreviewOptions
				{
					AddRelatedEntities = true,
					PopupFemApp = false
				};
				Context.Get().FemApplication().PreviewEntities(MeshType.Element, selectedStiffener.ElementsIds, opt);
				Context.Get().FemApplication().AutoscaleToGroup(selectedStiffener.ElementsIds.ToArray());
				int[] pickedElementIds = Context.Get().FemApplication()
					.SelectElements(Resources.PF_PickElements_ForNewStiffener);
				// An empty pick skips this stiffener. The user may cancel the rest unless this
				// stiffener was the last one.
				if (pickedElementIds.Length == 0)
				{
					if (i != selectedStiffeners.Count - 1)
					{
						DialogResult feedback = DaltedorMessenger.DisplayQuestionMessage(
							Resources.PF_Stiffener_SplittingError,
							MessageBoxButtons.OKCancel);

						if (feedback == DialogResult.Cancel) { break; }
					}

					continue;
				}

				if (!selectedStiffener.ElementsIds.Intersect(pickedElementIds).Any())
				{
					continue; //nothing can be done, skip the stiffener
				}

				SplitStiffenerByElements(model, selectedStiffener, pickedElementIds.ToList());
			}
		}

		/// <summary>
		/// This method allows to split stiffener into parts using elements that are picked by user
		/// </summary>
		public bool SplitStiffenerByElements(IModel model, IPanelFinderStiffener stiffener, List<int> elements)
		{
			try
			{
				HashSet<int> stiffenerElementsSet = new HashSet<int>(stiffener.ElementsIds);
				// The split proceeds only if at least one picked element belongs to the stiffener.
				var elementsFiltered = new HashSet<int>(elements.Where(stiffenerElementsSet.Contains).ToArray());
				if (elementsFiltered.Count == 0) return false;

				// The picked elements of the stiffener and the remaining ones are each divided into
				// connected groups. Every group becomes a separate stiffener.
				var newElementsGroup = RecognitionMethods.GetConnectedElementGroups(
					model,
					elementsFiltered,
					new HashSet<int>(elementsFiltered)
				);
				var leftElementGroups = RecognitionMethods.GetConnectedElementGroups(
					model,
					stiffenerElementsSet.Except(elements),
					new HashSet<int>(stiffenerElementsSet.Except(elements))
				);
				var newElementGroups = newElementsGroup.Union(leftElementGroups).ToList();

				foreach (var filteredElements in newElementGroups)
				{
					if (filteredElements.Length == 0)
					{
						continue;
					}

					// Only elements of the original stiffener go into the new piece.
					List<int> borderElementIds = filteredElements
						.Where((elemId => stiffenerElementsSet.Contains(elemId)))
						.ToList();

					string stiffenerTitle =
						$"{Resources.PF_Stiffener} {stiffener.OwnerSection.Id}.{stiffener.OwnerPanel.Id}.{stiffener.OwnerPanel.Stiffeners.FollowingId}";

					PanelFinderBeamStiffener panelFinderGirderStiffener = new PanelFinderBeamStiffener(
						stiffener.OwnerPanel.Stiffeners.FollowingId,
						stiffenerTitle,
						borderElementIds,
						(float)RecognitionMethods.CalculateLineElementsLength(model,
							borderElementIds),
						model.GetPropertiesByElements(borderElementIds),
						stiffener.StiffenerOrGirderDummy,
						stiffener.OwnerPanel
					);

					PanelFinderRecognitionMethods.FindRelatedStiffenersPlates(model, panelFinderGirderStiffener);
					panelFinderGirderStiffener.CalculateStiffenerParameters(model, false,
						PanelFinderSettings.MaximumStiffenerStraightnessAngle);
					panelFinderGirderStiffener.CorrectTitle(model, true);
					stiffener.OwnerPanel.Stiffeners.Add(panelFinderGirderStiffener);
				}

				if (newElementGroups.Any())
				{
					stiffener.OwnerPanel.Stiffeners.Remove(stiffener);
					return true;
				}

				return false;
			}
			catch (Exception ex)
			{
				Logger.Log(ex);
				return false;
			}
		}
	}
}
