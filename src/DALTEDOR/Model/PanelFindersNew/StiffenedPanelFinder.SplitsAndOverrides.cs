/*
 * Lets a user split panel-finder plates and stiffeners in the FEM viewer by picking nodes, splits
 * a plate into connected element groups, and keeps the finder in step with another finder and with
 * the model. Each SplitSelected* method previews one item at a time, asks for sorted node picks
 * and hands them to a splitter; a plate whose split succeeds is removed from its owner panel, and
 * that panel's stiffener-plate relations are recomputed. Clone builds a fresh finder and then
 * calls Edit, which brings its sections, settings and default titles into line with the source.
 * SectionInfo caches the elements, outline nodes and unit average normal of a section.
 */
using SharedResources;
using Common;
using DALTEDOR.ApplicationLevel;
using DALTEDOR.Collections.Collections;
using DALTEDOR.Collections.Collections.Entity;
using DALTEDOR.FEM;
using DALTEDOR.Model.Recognition;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace DALTEDOR.Model.PanelFindersNew
{
	public partial class StiffenedPanelFinder : EntityIdTitle, ModelInterface.IStiffenedPanelFinder
	{
		/// <summary>
		/// Returns false only for an empty list; otherwise it returns true whether plates were
		/// split, skipped or cancelled.
		/// </summary>
		public bool SplitSelectedPlatesByOrderedNodes(ModelInterface.IModel model, List<ModelInterface.IPanelFinderPlate> selectedPlates)
		{
			if (selectedPlates.Count == 0)
			{
				return false;
			}

			for (int iPlates = 0; iPlates < selectedPlates.Count; iPlates++)
			{
				var plate = selectedPlates[iPlates];

				// Related entities are shown without popping up the FEM application, and the view
				// is scaled to this plate's elements so the user picks its border nodes.
				var previewOptions = new global::Entity.PreviewOptions { AddRelatedEntities = true, PopupFemApp = false };
				Context.Get().FemApplication()
					.PreviewEntities(ModelInterface.MeshType.Element, plate.ElementsIds, previewOptions);
				Context.Get().FemApplication().AutoscaleToGroup(plate.ElementsIds.ToArray());
				var selectedNodes =
					Context.Get().FemApplication().SelectSortedNodes(SharedResources.Properties.Resources.PF_PickBorderNodes);
				if (selectedNodes.Length != 0)
				{
					// The original plate is removed only when the split reports success, so a
					// failed split leaves the panel unchanged.
					if (SplitPlateByBorders(model, plate, selectedNodes.ToList()))
					{
						plate.OwnerPanel.Plates.Remove(plate.Id);
						plate.OwnerPanel.FindRelatedStiffenersPlates(model, PanelFinderSettings.MaximumStiffenerStraightnessAngle);
					}
				}
				else
				{
					// An empty pick on any plate but the last asks whether to go on; Cancel stops
					// processing the remaining plates. Nothing follows the last plate, so no
					// question is asked there.
					if (iPlates != selectedPlates.Count - 1) //If breaked in the last iteration - no error
					{
						if (DaltedorMessenger.DisplayQuestionMessage(SharedResources.Properties.Resources.PF_SplittingError, MessageBoxButtons.OKCancel) == DialogResult.Cancel)
						{
							break;
						}
					}
				}
			}

			return true;
		}

		/// <summary>
		/// Same flow as the ordered-node split, but the picks go to SplitExtraPlateByTwoNodes,
		/// which succeeds only with exactly two nodes.
		/// </summary>
		public bool SplitSelectedPlatesByTwoNodes(ModelInterface.IModel model, List<ModelInterface.IPanelFinderPlate> selectedPlates)
		{
			if (selectedPlates.Count == 0)
			{
				return false;
			}

			for (int iPlates = 0; iPlates < selectedPlates.Count; iPlates++)
			{
				var plate = selectedPlates[iPlates];

				var previewOptions = new global::Entity.PreviewOptions { AddRelatedEntities = true, PopupFemApp = false };
				Context.Get().FemApplication()
					.PreviewEntities(ModelInterface.MeshType.Element, plate.ElementsIds, previewOptions);
				Context.Get().FemApplication().AutoscaleToGroup(plate.ElementsIds.ToArray());
				var selectedNodes =
					Context.Get().FemApplication().SelectSortedNodes(SharedResources.Properties.Resources.PF_PickBorderNodes);
				if (selectedNodes.Length != 0)
				{
					if (SplitExtraPlateByTwoNodes(model, plate, selectedNodes.ToList()))
					{
						plate.OwnerPanel.Plates.Remove(plate.Id);
						plate.OwnerPanel.FindRelatedStiffenersPlates(model, PanelFinderSettings.MaximumStiffenerStraightnessAngle);
					}
				}
				else
				{
					if (iPlates != selectedPlates.Count - 1) //If breaked in the last iteration - no error
					{
						if (DaltedorMessenger.DisplayQuestionMessage(SharedResources.Properties.Resources.PF_SplittingError, MessageBoxButtons.OKCancel) == DialogResult.Cancel)
						{
							break;
						}
					}
				}
			}

			return true;
		}

		/// <summary>
		/// Unlike the plate splits, the splitter's result is not checked and nothing is removed
		/// from a panel here; the method returns true whenever the list is non-empty.
		/// </summary>
		public bool SplitSelectedStiffenersByNodes(ModelInterface.IModel model, List<ModelInterface.IPanelFinderStiffener> selectedStiffeners)
		{
			if (selectedStiffeners.Count == 0)
			{
				return false;
			}

			for (int iStiffener = 0; iStiffener < selectedStiffeners.Count; iStiffener++)
			{
				var stiffener = selectedStiffeners[iStiffener];
				// Stiffeners of type PanelFinderPlatesStiffener are skipped without a preview or a
				// question.
				if (stiffener is PanelFinderPlatesStiffener)
				{
					continue;
				}
				var previewOptions = new global::Entity.PreviewOptions { AddRelatedEntities = true, PopupFemApp = false };
				Context.Get().FemApplication()
					.PreviewEntities(ModelInterface.MeshType.Element, stiffener.ElementsIds, previewOptions);
				Context.Get().FemApplication().AutoscaleToGroup(stiffener.ElementsIds.ToArray());
				var selectedNodes =
					Context.Get().FemApplication().SelectSortedNodes(SharedResources.Properties.Resources.PF_PickBorderNodes);
				if (selectedNodes.Length != 0)
				{
					SplitStiffenerByNodes(model, stiffener, selectedNodes.ToList());
				}
				else
				{
					if (iStiffener != selectedStiffeners.Count - 1) //If breaked in the last iteration - no error
					{
						if (DaltedorMessenger.DisplayQuestionMessage(SharedResources.Properties.Resources.PF_SplittingError, MessageBoxButtons.OKCancel) == DialogResult.Cancel)
						{
							break;
						}
					}
				}
			}

			return true;
		}

		/// <summary>
		///     Split by two nodes (when the two nodes aren't in the same line forming the border, it creates an extra temp
		///     path
		///     of nodes from the first node to the last node passing through the corners of the section)
		/// </summary>
		public bool SplitExtraPlateByTwoNodes(ModelInterface.IModel model, ModelInterface.IPanelFinderPlate plate, List<int> extraBorders)
		{
			var success = false;
			// More than two picks fails, and so do zero or one, through the final else.
			if (extraBorders.Count > 2)
			{
				success = false;
			}
			else if (extraBorders.Count == 2)
			{
				// The path starts at the first picked node and grows one node per pass toward the
				// second, taking candidates from GetOnlyConnectedEntities with the plate's corner
				// node ids.
				var cornerNodeIds = model.GetCornerNodesByElementsHashSet(plate.ElementsIds);
				var node0 = model.Nodes.GetById(extraBorders[0]);
				var node1 = model.Nodes.GetById(extraBorders[1]);
				var path = new List<int>();
				path.Add(node0.Id);
				// The loop ends when there are no candidates, when the second node is reached, or
				// when a pass adds no node; in the last two cases the path is still passed to
				// SplitPlateByBorders.
				while (true)
				{
					var count = path.Count;
					var connected = new HashSet<int>(RecognitionMethods.GetOnlyConnectedEntities(model, path, ModelInterface.MeshType.Node, cornerNodeIds));
					if (connected.Count == 0)
					{
						break;
					}
					var tempConnected = new List<int>();
					var lastGroupNode = path.LastOrDefault();
					foreach (var attachedNode in connected)
					{
						// A candidate is kept only if it shares an element with the last path node
						// and that element reports the two as neighbours, so each step follows an
						// element edge.
						var elementsAttachedGroupNodes = model.Elements.GetEntities(model.ElementsInNode[attachedNode].Intersect(model.ElementsInNode[lastGroupNode]));
						if (!elementsAttachedGroupNodes.Any(elem => elem.AreNodesNeighbours(lastGroupNode, attachedNode)))
							continue;
						tempConnected.Add(attachedNode);
					}
					connected = new HashSet<int>(tempConnected);

					if (connected.Contains(node1.Id))
					{
						path.Add(node1.Id);
						break;
					}

					// Among the remaining candidates, the one with the smallest folded angle wins.
					// Folding maps angles above 90 degrees to their supplement, e.g. 120 becomes
					// 60, so the result always lies in 0 to 90 and is below the 361 start. Id 0
					// therefore means only that no candidate was left after the edge filter.
					var closestNode = 0;
					var closestAngle = 361.0;
					foreach (var id in connected)
					{
						var node = model.Nodes.GetById(id);
						var angle = Vector.AngleByThreePoints(node0.Xyz, node1.Xyz, node.Xyz);
						var angleDeg = angle * 180d / Math.PI;
						if (angleDeg > 90)
							angleDeg = 180 - angleDeg;
						if (closestAngle > angleDeg)
						{
							closestAngle = Math.Min(angleDeg, closestAngle);
							closestNode = id;
						}
					}

					if (closestNode > 0)
					{
						path.Add(closestNode);
					}

					// Without this check an empty filtered set would repeat the same pass forever.
					if (path.Count == count)
						break;
				}

				success = SplitPlateByBorders(model, plate, path);
			}
			else
				success = false;
			return success;
		}

		/// <summary>
		///     Split by array of the element ids
		/// </summary>
		public void SplitPlateByElements(ModelInterface.IModel model, ModelInterface.IPanelFinderPlate plate, List<int> elements)
		{
			if (elements.Count == 0)
				return;
			var elementsOld = plate.ElementsIds.Except(elements).ToList();

			// Check Predefined Girders & Stiffeners
			var allSectionItemsIds = GetPredefinedGirderItems().Union(GetPredefinedStiffenerItems()).ToList();
			var elementsToNewSection = elements.Except(allSectionItemsIds).ToList();


			// Connectivity is searched only within the group's own elements, so two pieces joined
			// only through other elements become separate plates.
			var elementsGroup = RecognitionMethods.GetConnectedElementGroups(model, elementsToNewSection, new HashSet<int>(elementsToNewSection));
			foreach (var group in elementsGroup)
			{
				// FollowingId is read before each Add, so every group gets the next free id; the
				// title takes the form "Plate 3.2.7" for section 3, panel 2 and plate 7.
				var plateTemp = new PanelFinderPlate(0)
				{
					ElementsIds = group.ToList(),
					Id = plate.OwnerPanel.Plates.FollowingId,
					OwnerPanel = plate.OwnerPanel
				};
				plateTemp.Title = $"Plate {plateTemp.OwnerSection.Id}.{plateTemp.OwnerPanel.Id}.{plateTemp.Id}";
				plateTemp.AnalyzeParameters(model, PanelFinderSettings.MaximumPlateEdgeCurvationAngle, PanelFinderSettings.IsCrshMethod);

				// A clone is stored, so IsUserDefined is set on the stored plate through Last
				// rather than on plateTemp.
				plate.OwnerPanel.Plates.Add(plateTemp.CloneDirectType<PanelFinderPlate>());
				plate.OwnerPanel.Plates.Last.IsUserDefined = true;
			}

			var elementsToOldSection = elementsOld.Except(allSectionItemsIds).ToList();
			var elementsGroupOld = RecognitionMethods.GetConnectedElementGroups(model, elementsToOldSection, new HashSet<int>(elementsToOldSection));

			foreach (var group in elementsGroupOld)
			{
				var plateTemp = new PanelFinderPlate(0)
				{
					ElementsIds = group.ToList(),
					Id = plate.OwnerPanel.Plates.FollowingId,
					OwnerPanel = plate.OwnerPanel
				};
				plateTemp.Title = $"Plate {plateTemp.OwnerSection.Id}.{plateTemp.OwnerPanel.Id}.{plateTemp.Id}";
				plateTemp.AnalyzeParameters(model, PanelFinderSettings.MaximumPlateEdgeCurvationAngle, PanelFinderSettings.IsCrshMethod);

				plate.OwnerPanel.Plates.Add(plateTemp.CloneDirectType<PanelFinderPlate>());
				plate.OwnerPanel.Plates.Last.IsUserDefined = true;
			}
		}

		/// <summary>
		/// Sections whose ids appear in both finders are edited in place, sections found only here
		/// are removed, and sections found only in the source are added as clones. For ids {1,2,3}
		/// here and {2,3,4} in the source, 2 and 3 are edited, 1 is removed and a clone of 4 is
		/// added.
		/// </summary>
		public override void Edit(IEntityId sourceEntity)
		{
			base.Edit(sourceEntity);
			// The direct cast throws if the source is not a StiffenedPanelFinder.
			var source = (StiffenedPanelFinder)sourceEntity;
			var intersect = source.Sections.GetIds().Intersect(Sections.GetIds()).ToArray();
			var exceptThisInSource = Sections.GetIds().Except(source.Sections.GetIds()).ToArray();
			var exceptSourceInThis = source.Sections.GetIds().Except(Sections.GetIds()).ToArray();
			foreach (var intId in intersect)
			{
				var sect = source.Sections.GetById(intId);
				var sectInSectic = Sections.GetById(sect.Id);
				if (sectInSectic == null)
				{
					continue;
				}
				sectInSectic.Edit(sect);
			}

			// Remove sections that doesn't exist in source
			Sections.RemoveRange(exceptThisInSource);
			Sections.AddRange(source.Sections.GetEntities(exceptSourceInThis)
				.Select(section => section.CloneDirectType<ModelInterface.IPanelFinderSection>()).ToArray());

			PanelFinderSettings = source.PanelFinderSettings.Clone();
			_sectionDefaultTitles = source._sectionDefaultTitles.CloneArray();
		}

		/// <summary>
		/// Counts the sections whose UpdateElements reports deleted elements; msg is written, and
		/// an error logged, only when that count is above zero, otherwise msg is left as passed in.
		/// </summary>
		public void UpdateElementsIds(ModelInterface.IModel model, ref string msg)
		{
			var countOfChanged = 0;
			var sections = GetAllSections();

			foreach (var section in sections)
			{
				var isElementsDeleted = false;
				section.UpdateElements(model, ref isElementsDeleted, PanelFinderSettings);
				if (isElementsDeleted)
				{
					countOfChanged++;
				}
			}

			if (countOfChanged > 0)
			{
				msg =
					$"{countOfChanged} section(s) contain not existing elements or nodes and were updated. Please, check Panel Finder tool.";
				SharedResources.Message.Msg.Errors(
					$"{countOfChanged} section(s) contain not existing elements or nodes and were updated. Please, check Panel Finder tool.");
			}
		}

		/// <summary>
		/// Only reports an error; no section is changed. Duplicates are removed first, so the
		/// intersection has the same count exactly when every referenced element exists in the
		/// model.
		/// </summary>
		public void CheckOnNotExistingElements(ModelInterface.IModel model)
		{
			var sections = GetAllSections();
			var panelEntitiesIds = new List<int>();
			foreach (var section in sections)
			{
				panelEntitiesIds.AddRange(section.GetSectionItemsElementIds());
			}

			if (panelEntitiesIds.Count == 0)
				return;
			panelEntitiesIds = panelEntitiesIds.Distinct().ToList();
			var modelElemId = model.Elements.GetIds().ToList();
			var intersection = panelEntitiesIds.Intersect(modelElemId).ToList();
			if (intersection.Count != panelEntitiesIds.Count)
			{
				SharedResources.Message.Msg.Errors("Sections contain not existing elements. Please, check Stiffened Panel Finder tool.");
			}
		}

		/// <summary>
		/// The new finder is created with this finder's selection, and Edit then copies sections,
		/// settings and default titles into it.
		/// </summary>
		public override IEntityId Clone()
		{
			var clone = new StiffenedPanelFinder(PanelFinderSettings.Selection);
			clone.Edit(this);

			return clone;
		}

		/// <summary>
		/// The only attribute is the number of sections.
		/// </summary>
		public override Dictionary<string, string> GetAttributes()
		{
			var attr = new Dictionary<string, string>
			{
				{"SectionsCount", Sections.Count.ToString()}
			};

			return attr;
		}

		/// <summary>
		/// Managed state is cleared only when disposing is true, while _disposedValue is set in
		/// both cases, so a second call does nothing.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (!_disposedValue)
			{
				if (disposing)
				{

					if (Sections != null)
					{
						Sections.Clear();
						Sections = null;
					}
					PanelFinderSettings = null;
					OldToNewSectionIds = null;
				}
			}

			_disposedValue = true;
		}

		public override void Dispose()
		{
			// Do not change this code. Put cleanup code in 'Dispose(bool disposing)' method
			Dispose(disposing: true);
		}

		public void ConvertPlatesToSurfaces(ModelInterface.IModel model)
		{
		}

		/// <summary>
		/// Returns the ids of sections that contain any of the given elements.
		/// </summary>
		public IEnumerable<int> GetEntitiesByElementId(IEnumerable<int> elementIds)
		{
			return GetSectionsByElementsIdsAnyInSection(elementIds.ToArray()).Select(m => m.Id);
		}

		/// <summary>
		/// The comparison depends on order: ids must match in sequence, and sections are then
		/// compared pairwise by position.
		/// </summary>
		public bool IsContentEqual(ModelInterface.IStiffenedPanelFinder panelFinder)
		{
			if (Sections.Count != panelFinder.Sections.Count)
				return false;
			if (!Sections.GetIds().SequenceEqual(panelFinder.Sections.GetIds()))
				return false;
			for (var i = 0; i < Sections.Count; i++)
			{
				if (!Sections[i].IsContentEqual(panelFinder.Sections[i]))
					return false;
			}
			return true;
		}

		/// <summary>
		/// Class is used to avoid computing the same things again and again
		/// </summary>
		private class SectionInfo
		{
			public readonly ModelInterface.IPanelFinderSection Section;
			public readonly List<int> Elements;
			public readonly List<int> OutlineNodes;
			public readonly double[] NormalAveraged;

			public SectionInfo(ModelInterface.IModel model, ModelInterface.IRecognitionTools recognitionTools,
							HashSet<int> recognitionElements, ModelInterface.IPanelFinderSection section,
							double coordinateTolerance, int maxFlatSectionAngleTolerance,
							HashSet<int> solidElementIds)
			{
				Section = section;
				if (Section.Panels.Any())
				{
					Elements = Section.Panels.SelectMany(p => p.ElementsIds).Distinct().ToList();
				}
				else
				{
					Elements = Section.GetSectionElementIds(model, recognitionTools, coordinateTolerance, maxFlatSectionAngleTolerance, solidElementIds).Where(recognitionElements.Contains).ToList();
				}

				OutlineNodes = RecognitionMethods.GetFreeEdgeNodesBySelection(model, Elements).ToList();
				NormalAveraged = RecognitionMethods.GetAverageNormal(model, Elements);
				// The average normal is scaled in place to unit length; passing a readonly field
				// by ref is allowed inside the constructor.
				Vector.NormalizeVector(ref NormalAveraged);
			}
		}
	}
}
