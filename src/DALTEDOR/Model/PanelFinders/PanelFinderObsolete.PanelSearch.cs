/*
 * Finds plates for every panel section. FindPanels gathers all 2D shell elements once and clears
 * the existing plates of each section list. It then walks the X, Y, Z and custom section lists in
 * that order and calls FindPlatesByTypeCallBack for each section, reporting progress and stopping
 * when the callback aborts. FindPlatesByTypeCallBack narrows the shells to one section, groups
 * them by their borders and builds one PanelMember per group from its corner nodes, angles and
 * dimensions. InitializeCoordinates gathers section coordinates into sorted lists; FindPanels uses
 * their counts only for the progress percentage.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using ModelInterface;
using DALTEDOR.Collections.Collections.Entity;
using DALTEDOR.Entities.Items;
using DALTEDOR.Model.Selection;
using SharedResources.Message;
using sdm = ModelInterface.Selection;

namespace DALTEDOR.Model.PanelFinders
{
	public partial class PanelFinderObsolete : EntityIdTitle, IPanelFinderObsolete
	{
		#region Methods

		public void FindPanels(IModel model, IProgressPercentCallback callBack, ref string errMessage,
			bool keepUserDefined)
		{
			// Bounding box of every node in the model; with SectionType.None below,
			// InitializeCoordinates does not read these bounds.
			model.GetSelectionMinMax(model.Nodes.GetIds(), out var xyzMin, out var xyzMax);

			var framesCoordList = new List<double>();
			var longsCoordList = new List<double>();
			var decksCoordList = new List<double>();
			// With SectionType.None the three lists hold just the raw frame, longitudinal and deck
			// coordinates, and their counts form the progress denominator in every loop below.
			InitializeCoordinates(framesCoordList, longsCoordList, decksCoordList, xyzMin, xyzMax, SectionType.None);

			// All four section lists are cleared before any search starts, with keepUserDefined
			// passed through to each clear.
			ClearPanelsPlates(SectionsX, keepUserDefined);
			ClearPanelsPlates(SectionsY, keepUserDefined);
			ClearPanelsPlates(SectionsZ, keepUserDefined);
			ClearPanelsPlates(SectionsCustom, keepUserDefined);

			callBack?.SetTaskName(Convert.ToString(SharedResources.Properties.Resources.PF_SearchSections));

			// One task per section across all four lists.
			callBack
				?.SetGeneralNumberOfTask(SectionsX.Count + SectionsY.Count + SectionsZ.Count + SectionsCustom.Count);

			// Current selection ids, passed to every section search; they are applied there only
			// when UseSelection is set.
			var userWantedElements = Selection.Items();
			var count = 0;

			Msg.Simple(string.Format(
				Convert.ToString(SharedResources.Properties.Resources.PF_SectionSearchStarted),
				SharedResources.Properties.Resources.Selector_SectionsX),
				MessageColor.Orange, MessageStyle.Italic);
			// Shell elements of the 2D property family are collected once here and shared by every
			// section search, rather than recomputed per section.
			var type2DsProperty =
				new ConditionPropertyType(model, sdm.ConditionOperation.Add,
					sdm.PropertyFamilyType.Family2D);
			var shells = new EntitySet(type2DsProperty.Entities(MeshType.Element,
				new ElementIndexSelector(model), Selection.RecognitionTools));
			for (var i = 0; i <= SectionsX.Count - 1; i++)
			{
				callBack?.SetSubTaskName(string.Format(Convert.ToString(SharedResources.Properties.Resources.PF_Analyzing),
					SectionsX[i].EntityTypeIdTitle));
				FindPlatesByTypeCallBack(SectionType.Frame, model, SectionsX[i], callBack, shells,
					userWantedElements,
					ref errMessage, keepUserDefined);
				// Abort is checked only after a whole section has been searched; returning here
				// skips the finished message and leaves later sections cleared but not searched.
				if (callBack?.IsAborting == true)
				{
					Msg.Errors(Convert.ToString(SharedResources.Properties.Resources.PF_SearchSectionsStopped));
					return;
				}

				// count runs on across all four loops, so progress keeps climbing from X through
				// custom sections.
				count++;
				// Percent = 100 / (frames + longs + decks + custom) * count; e.g. 4 + 3 + 2 + 1 =
				// 10 sections, after the fifth section StepTo gets 50.
				callBack?.StepTo(
					(int)(100.0 / (framesCoordList.Count + longsCoordList.Count + decksCoordList.Count +
								   SectionsCustom.Count) * count));
			}

			Msg.Simple(string.Format(
				Convert.ToString(SharedResources.Properties.Resources.PF_SectionSearchFinished),
				SharedResources.Properties.Resources.Selector_SectionsX),
				MessageColor.Orange, MessageStyle.Italic);

			Msg.Simple(string.Format(
				Convert.ToString(SharedResources.Properties.Resources.PF_SectionSearchStarted),
				SharedResources.Properties.Resources.Selector_SectionsY),
				MessageColor.Orange, MessageStyle.Italic);
			// Y sections are searched as Longitudinal, with the same abort and progress handling
			// as the X loop.
			for (var i = 0; i <= SectionsY.Count - 1; i++)
			{
				callBack?.SetSubTaskName(string.Format(Convert.ToString(SharedResources.Properties.Resources.PF_Analyzing),
					SectionsY[i].EntityTypeIdTitle));
				FindPlatesByTypeCallBack(SectionType.Longitudinal, model, SectionsY[i], callBack, shells,
					userWantedElements,
					ref errMessage, keepUserDefined);

				if (callBack?.IsAborting == true)
				{
					Msg.Errors(Convert.ToString(SharedResources.Properties.Resources.PF_SearchSectionsStopped));
					return;
				}

				count++;
				callBack?.StepTo(
					(int)(100.0 / (framesCoordList.Count + longsCoordList.Count + decksCoordList.Count +
								   SectionsCustom.Count) * count));
			}

			Msg.Simple(string.Format(
				Convert.ToString(SharedResources.Properties.Resources.PF_SectionSearchFinished),
				SharedResources.Properties.Resources.Selector_SectionsY),
				MessageColor.Orange, MessageStyle.Italic);

			Msg.Simple(string.Format(
				Convert.ToString(SharedResources.Properties.Resources.PF_SectionSearchStarted),
				SharedResources.Properties.Resources.Selector_SectionsZ),
				MessageColor.Orange, MessageStyle.Italic);
			// Z sections are searched as Deck.
			for (var i = 0; i <= SectionsZ.Count - 1; i++)
			{
				callBack?.SetSubTaskName(string.Format(Convert.ToString(SharedResources.Properties.Resources.PF_Analyzing),
					SectionsZ[i].EntityTypeIdTitle));
				FindPlatesByTypeCallBack(SectionType.Deck, model, SectionsZ[i], callBack, shells,
					userWantedElements,
					ref errMessage, keepUserDefined);
				if (callBack?.IsAborting == true)
				{
					Msg.Errors(Convert.ToString(SharedResources.Properties.Resources.PF_SearchSectionsStopped));
					return;
				}

				count++;

				callBack?.StepTo(
					(int)(100.0 / (framesCoordList.Count + longsCoordList.Count + decksCoordList.Count +
								   SectionsCustom.Count) * count));
			}

			Msg.Simple(string.Format(
				Convert.ToString(SharedResources.Properties.Resources.PF_SectionSearchFinished),
				SharedResources.Properties.Resources.Selector_SectionsZ),
				MessageColor.Orange, MessageStyle.Italic);

			Msg.Simple(string.Format(
				Convert.ToString(SharedResources.Properties.Resources.PF_SectionSearchStarted),
				SharedResources.Properties.Resources.Selector_SectionsCustom),
				MessageColor.Orange, MessageStyle.Italic);
			// Custom sections use SectionType.Custom, which switches corner detection to the other
			// search method inside FindPlatesByTypeCallBack.
			for (var i = 0; i <= SectionsCustom.Count - 1; i++)
			{
				callBack?.SetSubTaskName(string.Format(Convert.ToString(SharedResources.Properties.Resources.PF_Analyzing),
					SectionsCustom[i].EntityTypeIdTitle));
				FindPlatesByTypeCallBack(SectionType.Custom, model, SectionsCustom[i], callBack, shells,
					userWantedElements,
					ref errMessage, keepUserDefined);
				if (callBack?.IsAborting == true)
				{
					Msg.Errors(Convert.ToString(SharedResources.Properties.Resources.PF_SearchSectionsStopped));
					return;
				}

				count++;

				callBack?.StepTo(
					(int)(100.0 / (framesCoordList.Count + longsCoordList.Count + decksCoordList.Count +
								   SectionsCustom.Count) * count));
			}

			Msg.Simple(string.Format(
				Convert.ToString(SharedResources.Properties.Resources.PF_SectionSearchFinished),
				SharedResources.Properties.Resources.Selector_SectionsCustom),
				MessageColor.Orange, MessageStyle.Italic);
		}

		/// <summary>
		///     Инициализация рамп, продольный, палуб
		/// </summary>
		/// <param name="framesCoords"></param>
		/// <param name="longsCoords"></param>
		/// <param name="decksCoords"></param>
		/// <param name="xyzMin"></param>
		/// <param name="xyzMax"></param>
		/// <param name="sectionType"></param>
		private void InitializeCoordinates(List<double> framesCoords, List<double> longsCoords,
			List<double> decksCoords, double[] xyzMin, double[] xyzMax, SectionType sectionType)
		{
			// The lists are cleared first, so a caller may pass lists that already hold values.
			framesCoords.Clear();
			longsCoords.Clear();
			decksCoords.Clear();

			switch (sectionType)
			{
				// None copies the three coordinate sets as they are, with no bounding-box values
				// added.
				case SectionType.None:
					for (var i = 0; i <= Sections(SectionType.Frame).Count - 1; i++)
					{
						framesCoords.Add(Sections(SectionType.Frame)[i].Coordinate);
					}

					for (var i = 0; i <= Sections(SectionType.Longitudinal).Count - 1; i++)
					{
						longsCoords.Add(Sections(SectionType.Longitudinal)[i].Coordinate);
					}

					for (var i = 0; i <= Sections(SectionType.Deck).Count - 1; i++)
					{
						decksCoords.Add(Sections(SectionType.Deck)[i].Coordinate);
					}

					break;
				// For Frame, the longitudinal and deck lists get the rounded box minimum and
				// maximum as their ends, and any section coordinate equal to a rounded bound is
				// dropped so it is not listed twice; e.g. y from 0 to 10 with longitudinals at 0,
				// 4 and 10 gives [0, 4, 10]. The frame list gets no bounds.
				case SectionType.Frame:
					longsCoords.Add(Math.Round(xyzMin[1], 6));
					decksCoords.Add(Math.Round(xyzMin[2], 6));
					for (var i = 0; i <= Sections(SectionType.Frame).Count - 1; i++)
					{
						// Bounds are rounded to 6 decimals and compared by exact equality, so a
						// coordinate that differs from a bound only beyond that precision is kept.
						if (Sections(SectionType.Frame)[i].Coordinate != Math.Round(xyzMax[0], 6) &&
							Sections(SectionType.Frame)[i].Coordinate != Math.Round(xyzMin[0], 6))
						{
							framesCoords.Add(Sections(SectionType.Frame)[i].Coordinate);
						}
					}

					for (var i = 0; i <= Sections(SectionType.Longitudinal).Count - 1; i++)
					{
						if (Sections(SectionType.Longitudinal)[i].Coordinate != Math.Round(xyzMax[1], 6) &&
							Sections(SectionType.Longitudinal)[i].Coordinate != Math.Round(xyzMin[1], 6))
						{
							longsCoords.Add(Sections(SectionType.Longitudinal)[i].Coordinate);
						}
					}

					for (var i = 0; i <= Sections(SectionType.Deck).Count - 1; i++)
					{
						if (Sections(SectionType.Deck)[i].Coordinate != Math.Round(xyzMax[2], 6) &&
							Sections(SectionType.Deck)[i].Coordinate != Math.Round(xyzMin[2], 6))
						{
							decksCoords.Add(Sections(SectionType.Deck)[i].Coordinate);
						}
					}

					longsCoords.Add(Math.Round(xyzMax[1], 6));
					decksCoords.Add(Math.Round(xyzMax[2], 6));
					break;
				// Longitudinal adds the box bounds to the frame and deck lists instead.
				case SectionType.Longitudinal:
					framesCoords.Add(Math.Round(xyzMin[0], 6));
					decksCoords.Add(Math.Round(xyzMin[2], 6));
					for (var i = 0; i <= Sections(SectionType.Frame).Count - 1; i++)
					{
						if (Sections(SectionType.Frame)[i].Coordinate != Math.Round(xyzMax[0], 6) &&
							Sections(SectionType.Frame)[i].Coordinate != Math.Round(xyzMin[0], 6))
						{
							framesCoords.Add(Sections(SectionType.Frame)[i].Coordinate);
						}
					}

					for (var i = 0; i <= Sections(SectionType.Longitudinal).Count - 1; i++)
					{
						if (Sections(SectionType.Longitudinal)[i].Coordinate != Math.Round(xyzMax[1], 6) &&
							Sections(SectionType.Longitudinal)[i].Coordinate != Math.Round(xyzMin[1], 6))
						{
							longsCoords.Add(Sections(SectionType.Longitudinal)[i].Coordinate);
						}
					}

					for (var i = 0; i <= Sections(SectionType.Deck).Count - 1; i++)
					{
						if (Sections(SectionType.Deck)[i].Coordinate != Math.Round(xyzMax[2], 6) &&
							Sections(SectionType.Deck)[i].Coordinate != Math.Round(xyzMin[2], 6))
						{
							decksCoords.Add(Sections(SectionType.Deck)[i].Coordinate);
						}
					}

					framesCoords.Add(Math.Round(xyzMax[0], 6));
					decksCoords.Add(Math.Round(xyzMax[2], 6));
					break;
				// Deck adds the box bounds to the frame and longitudinal lists.
				case SectionType.Deck:
					framesCoords.Add(Math.Round(xyzMin[0], 6));
					longsCoords.Add(Math.Round(xyzMin[1], 6));
					for (var i = 0; i <= Sections(SectionType.Frame).Count - 1; i++)
					{
						if (Sections(SectionType.Frame)[i].Coordinate != Math.Round(xyzMax[0], 6) &&
							Sections(SectionType.Frame)[i].Coordinate != Math.Round(xyzMin[0], 6))
						{
							framesCoords.Add(Sections(SectionType.Frame)[i].Coordinate);
						}
					}

					for (var i = 0; i <= Sections(SectionType.Longitudinal).Count - 1; i++)
					{
						if (Sections(SectionType.Longitudinal)[i].Coordinate != Math.Round(xyzMax[1], 6) &&
							Sections(SectionType.Longitudinal)[i].Coordinate != Math.Round(xyzMin[1], 6))
						{
							longsCoords.Add(Sections(SectionType.Longitudinal)[i].Coordinate);
						}
					}

					for (var i = 0; i <= Sections(SectionType.Deck).Count - 1; i++)
					{
						if (Sections(SectionType.Deck)[i].Coordinate != Math.Round(xyzMax[2], 6) &&
							Sections(SectionType.Deck)[i].Coordinate != Math.Round(xyzMin[2], 6))
						{
							decksCoords.Add(Sections(SectionType.Deck)[i].Coordinate);
						}
					}

					framesCoords.Add(Math.Round(xyzMax[0], 6));
					longsCoords.Add(Math.Round(xyzMax[1], 6));
					break;
			}

			// Sorting puts the bound values, added at the start and end, in order together with
			// the section coordinates.
			framesCoords.Sort();
			longsCoords.Sort();
			decksCoords.Sort();
		}

		/// <summary>
		/// Returns early with no new plates when clearing fails, when no 2D element is left or when
		/// no borders are found; otherwise the plates it builds are appended to panel.Plates.
		/// </summary>
		public void FindPlatesByTypeCallBack(SectionType sectionType, IModel model, IPanelBuckling panel,
			IProgressPercentCallback callBack, EntitySet elementsFamily2D, int[] panelFinderSelection,
			ref string errMessage,
			bool keepuserDefinedPlates)
		{
			callBack?.SetTaskName(Convert.ToString(SharedResources.Properties.Resources.PF_SearchPlates));

			//очистка платей
			if (!panel.ClearAllPlates(keepuserDefinedPlates)) return;
			//поиск оболочек составляющих борт
			var cell2Ds = new SelectionRule(model, Selection.RecognitionTools, MeshType.Element);
			// Only the section's own elements out of the shared 2D set become candidates.
			cell2Ds.AddElements(panel.GetSectionIDs(model, Selection.RecognitionTools, elementsFamily2D),
				false);
			// Elements of user-defined plates are removed, so they are not grouped into new
			// plates.
			var userDefined = panel.GetuserDefinedPlatesIds();
			if (userDefined.Any())
			{
				cell2Ds.RemoveEntities(userDefined.ToArray());
			}

			// With UseSelection the candidates are further restricted to the user's selection.
			if (UseSelection)
			{
				cell2Ds.ReselectElements(panelFinderSelection, true);
			}

			var baseElements = new List<List<int>>();
			List<int>[] results = null;
			//определение группами границ борта
			cell2Ds.AddCondition(new ConditionPropertyType(model, sdm.ConditionOperation.Reselect,
				sdm.PropertyFamilyType.Family2D), true);
			// These are the candidate elements after the Family2D reselect condition; with none
			// left nothing is built.
			var edgelemchecked = cell2Ds.Items();
			if (edgelemchecked.Length == 0) return;
			// Flag array indexed directly by element id, sized FollowingId + 1 so the largest id
			// fits, marking which elements are candidates.
			var backUp = new bool[model.Elements.FollowingId + 1];
			for (var i = 0; i <= edgelemchecked.Length - 1; i++)
			{
				backUp[edgelemchecked[i]] = true;
			}

			// FindBordersNew fills results through ref; a null result means no borders, so no
			// plates.
			FindBordersNew(model, ref results, edgelemchecked);
			if (results == null) return;
			//поиск плат
			try
			{
				// FindPlates fills baseElements with groups of element ids, and each group becomes
				// one plate below.
				FindPlates(model, baseElements, edgelemchecked, results, backUp);
				//номер платы
				var platenum = panel.Plates.FollowingId;
				//перебор всех найденных элементов платей
				var list = new List<IPanelMember>();
				for (var i = 0; i <= baseElements.Count - 1; i++)
				{
					// Under a demo licence, existing plus new plates are capped at 3; e.g. with 2
					// existing plates and 1 built, the next group stops the loop and errMessage is
					// set.
					if (ApplicationLevel.ApplicationSession.GetInstance().IsDemoLicence)
					{
						if (panel.Plates.Count + list.Count >= 3)
						{
							errMessage = string.Format(
								Convert.ToString(SharedResources.Properties.Resources.DALTEDOR_NotLicensedCountLimited),
								SharedResources.Properties.Resources.Report_Plates);
							break;
						}
					}
					// Empty groups are skipped without using a plate number.
					if (!baseElements[i].Any()) continue;

					// Aborting breaks out of the loop, but plates built so far are still added
					// after it.
					if (callBack?.IsAborting is true)
					{
						break;
					}

					//создание инстанса платы
					var nodesList = new List<int>();
					var nodesAngle = new List<float>();
					// Custom sections use the other corner search and pass it an empty extra
					// array.
					if (sectionType != SectionType.Custom)
					{
						SearchPanelCornerNodesAndAngles(model, baseElements[i].ToArray(), results, nodesList,
							nodesAngle);
					}
					else
					{
						SearchPanelCornerNodesAndAnglesNew(model, baseElements[i].ToArray(), results,
							new List<int>[] { }, nodesList, nodesAngle);
					}

					// SkipNotFourCornered takes precedence; SkipTriangles is checked only when it
					// is off.
					if (SkipNotFourCornered)
					{
						if (nodesList.Count != 4)
						{
							nodesList.Clear();
							nodesAngle.Clear();
							continue;
						}
					}
					else
					{
						if (SkipTriangles)
						{
							if (nodesList.Count == 3)
							{
								nodesList.Clear();
								nodesAngle.Clear();
								continue;
							}
						}
					}

					// FindDimensions fills the normal, height and length through ref, using the
					// corner nodes of the group's elements.
					float[] planeNormal = null;
					double plHeight = 0;
					double plLenght = 0;
					FindDimensions(model, results, nodesList, ref planeNormal, ref plHeight, ref plLenght,
						model.GetCornerNodesByElements(baseElements[i]));
					// Flattens the corner node coordinates into one list, one xyz triple per node
					// in nodesList order.
					var P = model.Nodes.GetEntities(nodesList)
						.SelectMany(node => node.Xyz).ToList();
					// Numbers start at panel.Plates.FollowingId and rise by one for each plate
					// built, and each title is the plate resource name plus that number.
					var pl = new PanelMember(platenum, SharedResources.Properties.Resources.PF_Plate + " " + platenum,
						baseElements[i].ToArray(), nodesList, P, nodesAngle, (float)plLenght, (float)plHeight,
						planeNormal, panel, "");
					pl.CorrectTitle(model);
					pl.UpdateParameters(model);
					list.Add(pl);
					platenum += 1;
					nodesList.Clear();
					nodesAngle.Clear();
				}

				// Plates are added in one batch after the loop, so an exception during the loop
				// adds none of this call's plates.
				panel.Plates.AddRange(list);
				baseElements.Clear();
				baseElements = null;
				results = null;
			}
			catch (Exception f)
			{
				// Failures are logged and shown to the user but not written to errMessage.
				ApplicationLevel.Logger.Log(f);

				SharedResources.Message.Msg.Errors(f.Message);
				if (baseElements != null)
				{
					baseElements.Clear();
				}

				if (results != null)
				{
					// Each border list is cleared and released individually, skipping null
					// entries.
					for (var h = 0; h <= results.Length - 1; h++)
					{
						if (results[h] == null) continue;
						results[h].Clear();
						results[h] = null;
					}
				}
			}
		}

		#endregion
	}
}
