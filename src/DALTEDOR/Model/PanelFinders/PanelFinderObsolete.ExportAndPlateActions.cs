/*
 * Turns the panels and plates held by the panel finder into element ID sets, exports them to the
 * FEM application as groups or to the model as components, and rebuilds plates from element sets.
 * Most lookups gather each plate's ElementIDs, add them to an element-type Selection and return
 * that selection's Entities. The export methods build on those helpers. GetPlateFromElements and
 * the two split methods build node-border maps, find corner nodes and dimensions, and reject
 * plates by the SkipNotFourCornered and SkipTriangles flags. Plate changes are announced through
 * the PlatesModified event, and the X, Y, Z and Custom section collections are emptied by
 * ClearAllSections and by disposal.
 */
using DALTEDOR.ApplicationLevel;
using DALTEDOR.Collections.Collections;
using DALTEDOR.Collections.Collections.Entity;
using DALTEDOR.Entities.Items;
using DALTEDOR.FEM;
using DALTEDOR.Model.Entity;
using DALTEDOR.Model.Selection;
using SharedResources;
using SharedResources.Message;
using SharedResources.Properties;
using System;
using System.Collections.Generic;
using System.Linq;
using DALTEDOR.Model.PanelFinders;
using ModelInterface;
using ModelInterface.Component;
using ModelInterface.Elements;
using ModelInterface.Material;
using ModelInterface.Node;
using ModelInterface.Selection;
using ModelInterface.View;

namespace DALTEDOR.Model.PanelFinders
{
	public partial class PanelFinderObsolete : EntityIdTitle, IPanelFinderObsolete
	{
		#region Overrides

        /// <summary>
        /// Keeps only plates whose corner-node count equals cornersCount, across every given
        /// section. For example, cornersCount 4 keeps quadrilateral plates and drops three-cornered
        /// ones. The returned IDs are what the Selection reports as Entities after the matching
        /// plates' element IDs are added.
        /// </summary>
        public int[] GetAllPlatesByCornersNumberEqual(IModel model, int cornersCount, List<IPanelBuckling> selectedSections)
		{
			DALTEDOR.Model.Selection.Selection selection = new DALTEDOR.Model.Selection.Selection(model, MeshType.Element);
			List<int> ids = new List<int>();

			for (int i = 0; i <= selectedSections.Count - 1; i++)
			{
				for (int k = 0; k <= selectedSections[i].Plates.Count - 1; k++)
				{
					if (selectedSections[i].Plates[k].CornerNodes.Count == cornersCount)
					{
						ids.AddRange(selectedSections[i].Plates[k].ElementIDs);
					}
				}
			}
			selection.Add(ids);
			return selection.Entities;
		}

		
        /// <summary>
        /// Applies the same corner-count filter as GetAllPlatesByCornersNumberEqual, but to a
        /// single plate collection instead of to sections.
        /// </summary>
        public int[] GetPlatesByCornersNumberEqual(IModel model, CollectionIdTitleNoEvents<IPanelMember> plates, int cornersCount)
		{
			DALTEDOR.Model.Selection.Selection selection = new DALTEDOR.Model.Selection.Selection(model, MeshType.Element);
			List<int> ids = new List<int>();

			for (int k = 0; k <= plates.Count - 1; k++)
			{
				if (plates[k].CornerNodes.Count == cornersCount)
				{
					ids.AddRange(plates[k].ElementIDs);
				}
			}
			selection.Add(ids);

            return selection.Entities;
		}

		
        /// <summary>
        /// Resolves each id to a section of the given type through Sections(type) and merges the
        /// element IDs those sections report.
        /// </summary>
        public int[] GetSectionsElements(IModel model, int[] ids, SectionType type)
		{
			List<int> panelsElements = new List<int>();
			// The set of elements with 2D properties is built once and handed to every
			// GetSectionIDs call, so all sections are resolved against the same candidate
			// elements.
			ConditionPropertyType conditioner = new ConditionPropertyType(model, ConditionOperation.Add, PropertyFamilyType.Family2D);
			EntitySet materialHighlightEntities = new EntitySet(conditioner.Entities(MeshType.Element, new ElementIndexSelector(model), Selection.RecognitionTools).ToList());

			for (int k = 0; k <= ids.Length - 1; k++)
			{
				IPanelBuckling s = Sections(type).GetById(ids[k]);
				// An id with no matching section of this type is skipped without any message.
				if (s is null)
				{
					continue;
				}
				else
				{
					panelsElements.AddRange(s.GetSectionIDs(model, Selection.RecognitionTools, materialHighlightEntities));
				}

			}

			// Distinct removes elements shared by several sections and keeps first-seen order;
			// sections yielding [5,6] and [6,7] give [5,6,7].
			return panelsElements.Distinct().ToArray();
		}

		
        /// <summary>
        /// Works like GetSectionsElements but takes the section objects directly; null entries are
        /// skipped.
        /// </summary>
        public int[] GetElementsFromSections(IModel model, List<IPanelBuckling> sections)
		{
			List<int> panelsElements = new List<int>();
			ConditionPropertyType conditioner =
				new ConditionPropertyType(model, ConditionOperation.Add, PropertyFamilyType.Family2D);
			EntitySet materialHighlightEntities =
				new EntitySet(conditioner.Entities(MeshType.Element, new ElementIndexSelector(model),
					Selection.RecognitionTools).ToList());

			for (int k = 0; k < sections.Count; k++)
			{
				IPanelBuckling s = sections[k];
				if (s is null)
				{
					continue;
				}
				else
				{
					panelsElements.AddRange(s.GetSectionIDs(model, Selection.RecognitionTools, materialHighlightEntities));
				}

			}

			return panelsElements.Distinct().ToArray();
		}

		
        /// <summary>
        /// Takes every plate's elements with no filtering; ExportPlatesAsOneComponent is its caller
        /// here.
        /// </summary>
        private int[] GetPlatesElementsFromDefinedPlates(IModel model, CollectionIdTitleNoEvents<IPanelMember> plates)
		{
			DALTEDOR.Model.Selection.Selection selection = new DALTEDOR.Model.Selection.Selection(model, MeshType.Element);
			List<int> ids = new List<int>();

			foreach (IPanelMember plate in plates)
			{
				ids.AddRange(plate.ElementIDs);
			}
			selection.Add(ids);
			return selection.Entities;
		}

		
        /// <summary>
        /// Unfiltered union of all plate elements of the given panels; ExportPanelsAsOneGroup uses
        /// it.
        /// </summary>
        public int[] GetPlatesElementsFromDefinedPanels(IModel model, List<IPanelBuckling> panels)
		{
			DALTEDOR.Model.Selection.Selection selection = new DALTEDOR.Model.Selection.Selection(model, MeshType.Element);
			List<int> ids = new List<int>();

			for (int i = 0; i <= panels.Count - 1; i++)
			{
				for (int k = 0; k <= panels[i].Plates.Count - 1; k++)
				{
					ids.AddRange(panels[i].Plates[k].ElementIDs);
				}
			}
			selection.Add(ids);
			return selection.Entities;
		}

		
        /// <summary>
        /// Same gathering as GetPlatesElementsFromDefinedPanels; ExportAllPanelsAsOneComponent
        /// calls it with every section from GetAllSections.
        /// </summary>
        public int[] GetAllPlatesElements(IModel model, List<IPanelBuckling> selectedSections)
		{
			DALTEDOR.Model.Selection.Selection selection = new DALTEDOR.Model.Selection.Selection(model, MeshType.Element);
			List<int> ids = new List<int>();

			for (int i = 0; i <= selectedSections.Count - 1; i++)
			{
				for (int k = 0; k <= selectedSections[i].Plates.Count - 1; k++)
				{
					ids.AddRange(selectedSections[i].Plates[k].ElementIDs);
				}

			}
			selection.Add(ids);
			return selection.Entities;
		}

		
        /// <summary>
        /// Creates one FEM group named by PF_GroupCustomPlates and shows a confirmation message.
        /// When no elements are found, nothing is created and no message appears.
        /// </summary>
        public void ExportPanelsAsOneGroup(IModel model, List<IPanelBuckling> panels)
		{
			var plateElements = GetPlatesElementsFromDefinedPanels(model, panels);
			if (plateElements is object && plateElements.Length > 0)
			{
				Context.Get().FemApplication().PutGroup(Resources.PF_GroupCustomPlates, MeshType.Element, plateElements);
				Msg.DefaultMessage(Context.Get().GetSingleGroupTitle() + " " + Resources.Created, true);
			}

		}

		
        /// <summary>
        /// Wraps the plate elements in a SelectionRule and adds a model component under the model's
        /// next free component id. An empty result adds nothing.
        /// </summary>
        public void ExportPlatesAsOneComponent(IModel model, CollectionIdTitleNoEvents<IPanelMember> plates)
		{
			var plateElements = GetPlatesElementsFromDefinedPlates(model, plates);
			if (plateElements is object && plateElements.Length > 0)
			{
				var rule = new SelectionRule(model, Selection.RecognitionTools, MeshType.Element);
				rule.AddElements(plateElements.ToArray(), false);
				model.Components.Add(new DALTEDOR.Model.Entity.Component(model, Resources.PF_GroupCustomPlates, model.Components.FollowingId, rule));
			}
		}

		
        /// <summary>
        /// isGroup picks the target: true sends the rule's items to the FEM application as a group,
        /// false adds a model component. Both paths use the PF_GroupAllPlates title.
        /// </summary>
        public void ExportAllPanelsAsOneComponent(IModel model, bool isGroup)
		{
			var plateElements = GetAllPlatesElements(model, GetAllSections());
			if (plateElements is object && plateElements.Length > 0)
			{
				var rule = new SelectionRule(model, Selection.RecognitionTools, MeshType.Element);
				rule.AddElements(plateElements.ToArray(), false);
				if (isGroup)
					Context.Get().FemApplication().PutGroup(Resources.PF_GroupAllPlates, MeshType.Element, rule.Items());
				else
					model.Components.Add(new DALTEDOR.Model.Entity.Component(model, Resources.PF_GroupAllPlates, model.Components.FollowingId, rule));
			}
		}

		
        /// <summary>
        /// Exports one labelled set per panel. FillParameters fills per-plate names and colors for
        /// the chosen labelType, and the panel's elements go to Export under the folder
        /// "&lt;EntityTypeIdTitle&gt;. &lt;PF_AllPlates&gt;".
        /// </summary>
        public void ExportPanelsToGroupsWithLabels(IModel model, PlatesLabelType labelType, List<IPanelBuckling> panels)
		{
			int createdGroupingGroups = 0;
			for (int panelsIndex = 0; panelsIndex <= panels.Count - 1; panelsIndex++)
			{
				var panelElements = new DALTEDOR.Model.Selection.Selection(model, MeshType.Element);
				int noPropertyCount = 0;
				List<int> order = new List<int>();
				List<double> colors = new List<double>();
				List<double> result = new List<double>();
				List<string> names = new List<string>();
				List<int> ids = new List<int>();
				for (int i = 0; i <= panels[panelsIndex].Plates.Count - 1; i++)
					ids.AddRange(panels[panelsIndex].Plates[i].ElementIDs);
				panelElements.Add(ids);
				FillParameters(model, panels[panelsIndex].Plates.ToList(), labelType, names, colors, ref noPropertyCount, order, result, false);
				// Only panels whose selection yields elements are exported and counted. The final
				// message is shown even when the count is zero.
				int[] entities = panelElements.Entities;
				if (entities.Length > 0)
				{
					createdGroupingGroups += 1;
					string panelFolder = panels[panelsIndex].EntityTypeIdTitle + ". " + Resources.PF_AllPlates;
					Context.Get().FemApplication().Export(panelFolder, entities, names, colors);
				}
			}
			Msg.DefaultMessage($"{createdGroupingGroups} {Context.Get().GetGroupsTitle()} {Resources.Created}", true);
		}

		#endregion //Overrides

		#region Public actions
		
        /// <summary>
        /// Explicit accessors store subscribers in the _platesModifiedEvent field, which
        /// OnPlatesModified and OnMaterialYieldChanged invoke directly.
        /// </summary>
        public event PlatesModifiedEventHandler PlatesModified
		{
			add
			{
				_platesModifiedEvent += value;
			}
			remove
			{
				_platesModifiedEvent -= value;
			}
		}

        
        /// <summary>
        /// Raises the notification only when at least one handler is attached.
        /// </summary>
        public void OnPlatesModified()
		{
			if (_platesModifiedEvent is object)
			{
				_platesModifiedEvent();
			}
		}

		
        /// <summary>
        /// Recomputes the parameters of every plate in every section against the model, then sends
        /// the same notification as OnPlatesModified.
        /// </summary>
        public void OnMaterialYieldChanged(IModel model)
		{
			List<IPanelBuckling> panels = GetAllSections();
			for (int i = 0; i <= panels.Count - 1; i++)
			{
				for (int k = 0; k <= panels[i].Plates.Count - 1; k++)
				{
					panels[i].Plates[k].UpdateParameters(model);
				}
			}

			if (_platesModifiedEvent is object)
			{
				_platesModifiedEvent();
			}
		}

		
        /// <summary>
        /// Builds a plate from a given element list. It derives node adjacency from those elements,
        /// then corner nodes and angles, then dimensions. The plate takes the panel's next free
        /// plate id and matching title, but it is not added to panel.Plates here. Null is returned
        /// when the skip flags reject the corner count.
        /// </summary>
        public IPanelMember GetPlateFromElements(IModel model, IPanelBuckling panel, List<int> plateElements)
		{
			//Создание массива связей соседних узлов
			var nodesBorders = new List<int>[model.Nodes.FollowingId + 1];

			//Создание массива элементов в пластине
			var plateDictonary = new bool[model.Elements.FollowingId + 1];

			//Заполнение массива элементов пластины
			for (int j = 0; j <= plateElements.Count - 1; j++)
				plateDictonary[plateElements[j]] = true;

			//Определение массива связей соседних узлов
			FindBordersNew(model, ref nodesBorders, plateElements.ToArray());

			//Определение узлов угловых точек
			var cornerNodes = new List<int>();
			var cornerAngles = new List<float>();
			// Panels of Custom type use the New corner search, passed an empty array of extra
			// borders. Every other panel type uses the older search.
			if (panel.Type != SectionType.Custom)
				SearchPanelCornerNodesAndAngles(model, plateElements.ToArray(), nodesBorders, cornerNodes, cornerAngles);
			else
				SearchPanelCornerNodesAndAnglesNew(model, plateElements.ToArray(), nodesBorders, new List<int>[0], cornerNodes, cornerAngles);

			//Пропуск не 4х угольных пластин
			if (SkipNotFourCornered)
			{
				// SkipNotFourCornered takes precedence: SkipTriangles is consulted only when that
				// flag is off.
				if (cornerNodes.Count != 4)
				{
					cornerNodes.Clear();
					cornerAngles.Clear();
					return null;
				}
			}
			else if (SkipTriangles)
			{
				if (cornerNodes.Count == 3)
				{
					cornerNodes.Clear();
					cornerAngles.Clear();
					return null;
				}
			}

			//Определение габаритов пластин
			float[] distortedGeometryCoor = null;
			double plateLength = 0;
			double plateWidth = 0;
			// FindDimensions returns length, width and the distorted-geometry coordinates through
			// its ref arguments.
			FindDimensions(model, nodesBorders, cornerNodes, ref distortedGeometryCoor, ref plateLength, ref plateWidth, model.GetCornerNodesByElements(plateElements));

			//Координаты угловых точек
			var cornerCoordinates = model.Nodes.GetEntities(cornerNodes).SelectMany(node => node.Xyz).ToList();

			//Добавление пластины
			var newPlate = new PanelMember(panel.Plates.FollowingId, Resources.PF_Plate + " " + panel.Plates.FollowingId.ToString()
											, plateElements.ToArray(), cornerNodes, cornerCoordinates, cornerAngles, (float)plateWidth, (float)plateLength, distortedGeometryCoor, panel);
			// The title is corrected and parameters are computed before the plate is returned, so
			// callers receive a fully initialised plate.
			newPlate.CorrectTitle(model);
			newPlate.UpdateParameters(model);

			return newPlate;
		}

		
        /// <summary>
        /// Splits a plate along a polyline of node IDs. Consecutive node pairs that lie on the
        /// plate become extra links in the node adjacency map, and FindPlates then separates the
        /// plate's elements into pieces bounded by all links. Each accepted piece is added to the
        /// panel as a user-defined plate; the original plate stays in the panel here. Returns false
        /// when no pair could be linked or the demo limit is reached.
        /// </summary>
        public bool SplitExtraPlate(IModel model, IPanelBuckling panel, IPanelMember plate, List<int> extraBorders)
		{
			//Формирование перечня угловых точек
			var cornerNodes = model
				.GetCornerNodesByElements(plate.ElementIDs).ToList();

			//Создание матрицы связи соседних узлов
			var nodeMatrix = new List<int>[cornerNodes.Max() + 1];

			// Adjacency lists are created only for corner nodes; the array is sized by the largest
			// corner node ID so node IDs index it directly.
			for (var i = 0; i <= cornerNodes.Count - 1; i++)
				nodeMatrix[cornerNodes[i]] = new List<int>();

			//Создание словаря принадлежности элемента пластине
			var plateDictonary = new bool[model.Elements.FollowingId + 1];
			for (var i = 0; i <= plate.ElementIDs.Length - 1; i++)
				plateDictonary[plate.ElementIDs[i]] = true;

			//Определение массива связей соседних узлов
			FindBordersNew(model, ref nodeMatrix, plate.ElementIDs.ToArray());

			//Определение границ дополнительных линий
			var anyChange = false;
			// Walks consecutive pairs: extraBorders [10,11,12] checks (10,11) and then (11,12). A
			// list with fewer than two nodes yields no pairs and the method returns false.
			for (var i = 0; i <= extraBorders.Count - 2; i++)
			{
				var nearestElements1 = model
					.GetElementsByNodes(new[] { extraBorders[i] }).ToArray();

				var nearestElements2 = model
					.GetElementsByNodes(new[] { extraBorders[i + 1] }).ToArray();

				// A pair is ignored when either node has no attached elements.
				if (!(nearestElements1.Length != 0 & nearestElements2.Length != 0))
					continue;

				// Elements attached to both nodes are the only candidates for holding the segment
				// between them.
				var middleElements = ModelMethods.GetCommonIDsFor2Arrays(nearestElements1,
					Convert.ToInt32(nearestElements1.Max()), nearestElements2).ToArray();

				if (middleElements.Length == 0)
					continue;

				// Keeps only those common elements that belong to the plate being split.
				var crossElement = IntersecIntBoolArrays(middleElements, plateDictonary);
				if (crossElement.Length == 0)
					continue;

				// When exactly one plate element contains both nodes, the link is accepted only if
				// that element reports them as neighbours. With two or more such elements, no
				// neighbour check is made.
				if (crossElement.Length == 1)
				{
					var element = model.Elements.GetById(crossElement[0]);

					if (element == null)
						continue;

					if (!element.AreNodesNeighbours(extraBorders[i], extraBorders[i + 1]))
						continue;
				}

				//Определения связей для соседних узлов
				nodeMatrix[extraBorders[i]].Add(extraBorders[i + 1]);
				nodeMatrix[extraBorders[i + 1]].Add(extraBorders[i]);

				anyChange = true;
			}

			if (!anyChange)
				return false; //Доп. границ нет

			//поиск элементов принадлежащих плате
			var plateElements = new List<List<int>>();
			FindPlates(model, plateElements, plate.ElementIDs, nodeMatrix, plateDictonary);

			//перебор пластин
			for (var panelsCount = 0; panelsCount <= plateElements.Count - 1; panelsCount++)
			{
				// Under a demo licence, once the panel holds three plates an error is shown and
				// false is returned. Pieces already added in this loop stay in the panel.
				if (ApplicationSession.GetInstance().IsDemoLicence)
					if (panel.Plates.Count >= 3)
					{
						Msg.Errors(string.Format(Convert.ToString(Resources.DALTEDOR_NotLicensedCountLimited), Resources.Report_Plates), true);
						return false;
					}

				//Определение узлов угловых точек
				var cornerNode = new List<int>();
				var cornerAngles = new List<float>();

				// Uses the same corner-search choice as GetPlateFromElements, except that the
				// Custom path receives null for the extra borders.
				if (panel.Type != SectionType.Custom)
					SearchPanelCornerNodesAndAngles(model, plateElements[panelsCount].ToArray(), nodeMatrix, cornerNode, cornerAngles);
				else
					SearchPanelCornerNodesAndAnglesNew(model, plateElements[panelsCount].ToArray(), nodeMatrix, null, cornerNode, cornerAngles);

				//Пропуск не 4х угольных пластин
				if (SkipNotFourCornered)
				{
					// Pieces rejected by the skip flags are dropped and the loop moves on, unlike
					// GetPlateFromElements, which returns null.
					if (cornerNode.Count != 4)
					{
						cornerNode.Clear();
						cornerAngles.Clear();
						continue;
					}
				}
				else if (SkipTriangles)
				{
					if (cornerNode.Count == 3)
					{
						cornerNode.Clear();
						cornerAngles.Clear();
						continue;
					}
				}

				//Определение габаритов пластин
				//span direction - long dimension
				float[] distorCoor = null;
				double plateLength = 0;
				double plateWidth = 0;
				FindDimensions(model, nodeMatrix, cornerNode, ref distorCoor, ref plateLength, ref plateWidth,
					model.GetCornerNodesByElements(plateElements[panelsCount]));

				//Координаты угловых точек
				var cornerCoordinates = model.Nodes.GetEntities(cornerNode)
					.SelectMany(node => node.Xyz).ToList();

				//Добавление пластины
				var newPlate = new PanelMember(Convert.ToInt32(panel.Plates.FollowingId), Resources.PF_Plate + " " + panel.Plates.FollowingId.ToString(), plateElements[panelsCount].ToArray(), cornerNode, cornerCoordinates, cornerAngles, (float)plateWidth, (float)plateLength, distorCoor, panel);
				newPlate.CorrectTitle(model);
				newPlate.UpdateParameters(model);
				newPlate.IsUserDefined = true;

				// Each piece is added before the next one is built, so the next piece gets a new
				// FollowingId and the demo-limit check counts it.
				panel.Plates.Add(newPlate);

				cornerNode.Clear();
				cornerAngles.Clear();
			}

			return true;
		}


		
        /// <summary>
        /// Splits a plate into the given elements and the remaining ones. Element IDs that are not
        /// in the plate are simply not removed; an empty list returns false at once. Each part is
        /// recognised again through FindPlatesByTypeCallBack on a temporary panel, and the
        /// resulting plates are cloned into the real panel; the original plate is left in place
        /// here.
        /// </summary>
        public bool SplitExtraPlateByElements(IModel model, IPanelBuckling panel, IPanelMember plate, List<int> elements)
		{
			//Элементы удаляемые из текущей пластины
			if (elements.Count == 0)
				return false;

			//Элементы оставляемые из текущей пластины
			var firstPartElementIDs = plate.ElementIDs.ToList();

			//Удаление элементов списка из ID, заданных в текущей пластине
			for (int i = 0; i <= elements.Count - 1; i++)
				firstPartElementIDs.Remove(elements[i]);

			//Определение перечня всех элементов конструкции
			ConditionPropertyType conditioner =
				new ConditionPropertyType(model, ConditionOperation.Add, PropertyFamilyType.Family2D);
			// Candidate elements with 2D properties are built once and shared by both recognition
			// passes.
			EntitySet materialHighlightEntities =
				new EntitySet(conditioner.Entities(MeshType.Element, new ElementIndexSelector(model),
					Selection.RecognitionTools).ToList());

			//Выбор свойств объекта для правил распознования пластин
			int[] RecognitionProperties = Selection.Items();

			//Формирование новогообъекта вида состоящего из пластин, которые выполнеяются по элементам удаляемым из текущей пластины
			var selectionRule = new SelectionRule(model, Selection.RecognitionTools, MeshType.Element);
			selectionRule.AddElements(elements.ToArray(), false);
			// The temporary panel exists only to receive recognised plates and is discarded
			// afterwards.
			var newPanel = new PanelBuckling(0, "", 0d, selectionRule, true, panel.Type);
			// errString is passed by ref to both passes without being reset. A first-pass error
			// only skips adding that pass's plates, and it is reported after the second pass
			// unless the callback clears it.
			string errString = "";
			FindPlatesByTypeCallBack(panel.Type, model, newPanel, null, materialHighlightEntities,
				RecognitionProperties, ref errString, false);

			if (errString.Length == 0)
			{
				for (int i = 0; i <= newPanel.Plates.Count - 1; i++) //добавление панелей в объект типа Секция_Пластины
				{				//если превышен лимит, заданный для демо версии
					if (ApplicationSession.GetInstance().IsDemoLicence)
						if (panel.Plates.Count >= 3)
						{
							Msg.Errors(string.Format(Convert.ToString(Resources.DALTEDOR_NotLicensedCountLimited), Resources.Report_Plates), true);
							return false;
						}

					// Each recognised plate is renumbered to the target panel's next free id and
					// retitled "<PF_Plate> <id>" before its clone is added.
					newPanel.Plates[i].Id = panel.Plates.FollowingId;
					newPanel.Plates[i].Title = Resources.PF_Plate + " " + newPanel.Plates[i].Id;
					newPanel.Plates[i].CorrectTitle(model);
					panel.Plates.Add(newPanel.Plates[i].Clone() as IPanelMember);
					// Last is the clone just added, so the user-defined flag is set on the copy
					// held by the panel.
					panel.Plates.Last.IsUserDefined = true;
				}
			}

			//Формирование новогообъекта вида состоящего из пластин, которые выполнеяются по элементам оставляемым в текущей пластине
			var selectionRule1 = new SelectionRule(model, Selection.RecognitionTools, MeshType.Element);
			selectionRule1.AddElements(firstPartElementIDs.ToArray(), false);
			var newPanel1 = new PanelBuckling(0, "", 0d, selectionRule1, true, panel.Type);
			FindPlatesByTypeCallBack(panel.Type, model, newPanel1, null, materialHighlightEntities,
				RecognitionProperties, ref errString, false);

			if (errString.Length == 0)
			{
				for (int i = 0; i <= newPanel1.Plates.Count - 1; i++) //добавление панелей в объект типа Секция_Пластины
				{				//если превышен лимит, заданный для демо версии
					// Demo limit as in the first pass: plates added before the limit are kept.
					if (ApplicationSession.GetInstance().IsDemoLicence)
						if (panel.Plates.Count >= 3)
						{
							Msg.Errors(string.Format(Convert.ToString(Resources.DALTEDOR_NotLicensedCountLimited), Resources.Report_Plates), true);
							return false;
						}
					newPanel1.Plates[i].Id = panel.Plates.FollowingId;
					newPanel1.Plates[i].Title = Resources.PF_Plate + " " + newPanel1.Plates[i].Id;
					newPanel1.Plates[i].CorrectTitle(model);
					panel.Plates.Add((IPanelMember)newPanel1.Plates[i].Clone());
					panel.Plates.Last.IsUserDefined = true;
				}
			}
			else
			{
				// Only a failing second check shows the error text and returns false.
				Msg.Errors(errString, true);
				return false;
			}

			return true;
		}

		
        /// <summary>
        /// Calls UpdateElements on every section; counter is passed by ref through all of them so
        /// the message shows their combined count. Any exception is logged and shown instead of
        /// propagating.
        /// </summary>
        public void UpdateElementsIds(IModel model)
		{
			try
			{
				IPanelBuckling s;
				var counter = 0;
				var panelSections = GetAllSections();
				int k = 0;
				for (k = 0; k <= panelSections.Count - 1; k++)
				{
					s = panelSections[k];
					s.UpdateElements(model, ref counter);
				}

				DaltedorMessenger.DisplayInformationMessage(counter.ToString() + " section(s) were updated");
			}
			catch (Exception ex)
			{
				Logger.Log(ex);
				Msg.Errors(ex.Message);
			}
		}

		
        /// <summary>
        /// Warns when plates reference element IDs missing from the model. For example, plate
        /// elements {1,2,9} against model elements 1..5 give two common IDs instead of three, so
        /// the error is shown. Returns silently when no plate has elements.
        /// </summary>
        public void CheckOnNotExistingElements(IModel model)
		{
			var s = GetAllSections();
			List<int> collId = new List<int>();
			foreach (var sec in s)
				collId.AddRange(sec.GetAllPlatesElementsIds());
			if (collId.Count == 0)
				return;
			collId = collId.Distinct().ToList();
			var modElemId = model.Elements.GetIds().ToList();
			var intersection = collId.IntersectWith(modElemId).ToList();
			if (intersection.Count != collId.Count)
			{
				Msg.Errors("Sections contain not existing elements. Please, check Panel Finder tool.", false);
			}
		}

		
        /// <summary>
        /// Empties the four section collections but keeps the collection objects, unlike Dispose,
        /// which also sets them to null.
        /// </summary>
        public void ClearAllSections()
		{
			SectionsX.Clear();
			SectionsY.Clear();
			SectionsZ.Clear();
			SectionsCustom.Clear();
		}

		#endregion public actions

		#region Destructor

		/// <summary>
		/// On the first call with disposing true, each non-null section collection is cleared and
		/// released. disposedValue is set even when disposing is false, so later calls do nothing.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (!disposedValue)
			{
				if (disposing)
				{
					if (SectionsX is object)
					{
						SectionsX.Clear();
						SectionsX = null;
					}
					if (SectionsY is object)
					{
						SectionsY.Clear();
						SectionsY = null;
					}
					if (SectionsZ is object)
					{
						SectionsZ.Clear();
						SectionsZ = null;
					}
					if (SectionsCustom is object)
					{
						SectionsCustom.Clear();
						SectionsCustom = null;
					}
				}
			}
			disposedValue = true;
		}

		public override void Dispose()
		{
			// Не изменяйте этот код. Разместите код очистки выше в методе Dispose(disposing As Boolean).
			base.Dispose(true);
		}
		#endregion //Destructor

		/// <summary>
		/// Reports a single attribute, SectionsCount, computed from GetAllSections at call time.
		/// </summary>
		public override Dictionary<string, string> GetAttributes()
		{
			Dictionary<string, string> attributes = new Dictionary<string, string>() { { "SectionsCount", GetAllSections().Count.ToString() } };
			return attributes;
		}
    }
}
