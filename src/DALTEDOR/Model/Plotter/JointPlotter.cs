/*
 * Colors the line elements of a finite element model by the joint type found at each of their two
 * ends, then adds labels, a type legend and local axis arrows, all drawn through the current FEM
 * application taken from Context. The public Plot overloads turn joints or the finder's selection
 * into element ids and selected types. Except for the beam-member overload, they all go through
 * the private Plot, which builds parallel end-A/end-B type arrays, a legend color sequence with a
 * pair-to-value map, and contour values from both, and then draws labels and arrows. PlotLabels is
 * a separate path that writes text at joint nodes. Element and node lookups go through the IModel,
 * and joint lookups through the IJointFinder, both passed to the constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using DALTEDOR.ApplicationLevel;
using DALTEDOR.Entities.Items;
using DALTEDOR.FEM;
using DALTEDOR.FEMInterface;
using DALTEDOR.FEMInterface.Enums;
using DALTEDOR.Model.Joints;
using ModelInterface;
using ModelInterface.Elements;
using ModelInterface.Joint_Finder;
using ModelInterface.Node;
using ModelInterface.Property;
using AnsysAPI;

namespace DALTEDOR.Model.Plotter
{
	public class JointPlotter
    {
		/// <summary>
		/// Y coordinate of the type legend text in DisplayTypeLegend for any host application other
		/// than Femap.
		/// </summary>
		private const double BottomLine = 95;

		/// <summary>
		/// Base colors in legend order. GetElementJointTypeByColor maps each one back to a single
		/// base type, and GetCombinedLegendColorsEconom walks this array by position, so reordering
		/// or adding an entry changes every legend value and the pair map. Plate variants have no
		/// entry of their own and share their Joint color; UserDefined is folded onto the B-P
		/// DarkBlue.
		/// </summary>
		private static readonly FemColor[] JointTypeBaseColors =
        {
            //none: white color
	        FemColor.White,
            //1D: blue color 
	        FemColor.Blue,
            //2Dy and p2dy: green color
	        FemColor.Green,
            //2Dz and p2dz: cyanColor color 
	        FemColor.Aqua,
            //2Du and p2Du: red color
	        FemColor.Red,
            //3D and p3D: darkgreen color
	        FemColor.DarkGreen,
            //Friction: violetRed color
	        FemColor.Purple,
            //B-P: Darkcyan color
	        FemColor.DarkBlue
        };

		private readonly IModel _model;
        private readonly IJointFinder _finder;
        /// <summary>
        /// Y coordinate of the type legend in Femap; DisplayTypeLegend adds 5 to it when the
        /// session uses a white square, giving 10.
        /// </summary>
        private double _topLine = 5;

        public JointPlotter(IModel model, IJointFinder finder)
        {
            _model = model;
            _finder = finder;
        }

		/// <summary>
		/// Clears existing text, then groups the joints by topology type, collecting one label and
		/// the node coordinates per joint, and writes each group in a single call with one color.
		/// Joints whose node is missing from the model or whose type is None are skipped. Returns
		/// true if at least one group was written.
		/// </summary>
		public bool PlotLabels(List<IComplexJoint> joints)
        {
            Context.Get().FemApplication().DeleteText();
            // Per type, Item1 holds one label per joint and Item2 the node coordinates appended in
            // the same order, so label k pairs with the k-th coordinate block.
            var allSelectedJonts = new Dictionary<JointType, Tuple<List<string>, List<double>>>();
            foreach (var joint in joints)
            {
                var node = _model.Nodes.GetById(joint.NodeId);
                if (node == null)
                    continue;
                var type = joint.GetJointTypeTopology();
                if (type == JointType.None)
                    continue;
                if (allSelectedJonts.ContainsKey(type))
                {
                    allSelectedJonts[type].Item1.Add(GetJointTypeDescription(type));
                    allSelectedJonts[type].Item2.AddRange(node.Xyz);
                }
                else
                {
                    var twoList = Tuple.Create(new List<string>(), new List<double>());
                    twoList.Item1.Add(GetJointTypeDescription(type));
                    twoList.Item2.AddRange(node.Xyz);
                    allSelectedJonts.Add(type, twoList);
                }
            }
            foreach (var item in allSelectedJonts)
            {
                // Femap draws every label in black; other applications use the type's color from
                // GetBackgroundColor(JointType).
                var colors = Context.Get().AppType == AppName.Femap ? FemColor.Black : GetBackgroundColor(item.Key);
                Context.Get().FemApplication().PutMultipleTextByColor(item.Value.Item1.ToArray(), item.Value.Item2.ToArray(), colors);
            }

            return allSelectedJonts.Count > 0;
        }

        /// <summary>
        /// Short label for a JointType; None and unlisted values give an empty string, and
        /// PlotLabels never passes None.
        /// </summary>
        private static string GetJointTypeDescription(JointType type)
        {
            switch (type)
            {
                case JointType.None: return "";
                case JointType.Joint1D: return "1D";
                case JointType.Joint2D: return "2D";
                case JointType.Joint3D: return "3D";
                case JointType.Free: return "F";
                case JointType.PlateJoint: return "B-P";
                case JointType.UserDefined: return "User";
                default: return "";
            }
        }

        /// <summary>
        /// Resolves the joints to their element ids and to the element-joint types they contain,
        /// then runs the full contour plot restricted to those elements.
        /// </summary>
        public ResultWithErrorMsg<bool> Plot(List<IComplexJoint> joints, bool showFullModel, JointPlotShowLabel labelType, JointPlotShowAxes showRelevant)
        {
            var jointElementsIDs = _finder.GetElementsIdsFromJoints(joints);
            var selectedTypes = _finder.GetTypesFromJoints(joints);
            return Plot(selectedTypes, jointElementsIDs.ToArray(), showFullModel, labelType, showRelevant);
        }

        /// <summary>
        /// Labels, with types and colors, only the elements that belong both to the joints and to
        /// the selected beam members; no contour is drawn. The end arrays are passed as null, which
        /// the ColorsAndTypes branch of DisplayLables does not read.
        /// </summary>
        public void Plot(List<IComplexJoint> joints, List<IBeamMember> selectedBeamMembers)
        {
            var jointElementsIDs = _finder.GetElementsIdsFromJoints(joints);
            var selectedBeamMembersIds = selectedBeamMembers.SelectMany(member => member.ElementsIds).ToList();
            // Member ids are de-duplicated first, and the intersection keeps the ones that are
            // also joint elements. Example: members covering elements 4, 5 and 6, with joints on
            // 5, 6 and 9, leave 5 and 6.
            jointElementsIDs = selectedBeamMembersIds.Distinct().Intersect(jointElementsIDs).ToList();
            var selectedTypes = _finder.GetTypesFromJoints(joints);
            DisplayLables(JointPlotShowLabel.ColorsAndTypes, jointElementsIDs.ToList(), selectedTypes, null, null);
        }

        /// <summary>
        /// Same full plot, but the elements to show come from the finder's current selection
        /// instead of a joint list.
        /// </summary>
        public ResultWithErrorMsg<bool> Plot(List<ElementJointType> selectedTypes, bool showFullModel, JointPlotShowLabel labelType, JointPlotShowAxes showRelevant)
        {
            var jointElementsIDs = _finder.Selection.Items();
            return Plot(selectedTypes, jointElementsIDs, showFullModel, labelType, showRelevant);
        }

        /// <summary>
        /// Builds, for every recognized line element, the joint type shown at end A (node 0) and
        /// end B (node 1). An end keeps its type only when the element is in jointElementIds and
        /// that end's type is in selectedTypes; otherwise it becomes None. The arrays are then
        /// converted to contour values and plotted, and labels and axis arrows are added. Returns
        /// false with the message if collecting the types throws, false without a message when no
        /// line element is found, the plot result if it reports an error, and true otherwise.
        /// </summary>
        private ResultWithErrorMsg<bool> Plot(List<ElementJointType> selectedTypes, int[] jointElementIds, bool showFullModel, JointPlotShowLabel labelType, JointPlotShowAxes showRelevant)
        {
            // elementIds, endA and endB each grow by exactly one entry per accepted element, so
            // index k in all three describes the same element; ConvertTypesToValuesEconom relies
            // on this pairing.
            var elementIds = new List<int>();
            // Elements to label: ids with at least one shown end, added once per matching end, so
            // an element with both ends shown is listed twice unless showFullModel runs Distinct.
            var orignalElementsIDs = new List<int>();
            var endA = new List<ElementJointType>();
            var endB = new List<ElementJointType>();
            Dictionary<Tuple<ElementJointType, ElementJointType>, int> mapTypeToValue;
            FemColor[] legendColors;

            try
            {
                //
                //user selection of elements that will be plotted
                //
                var elementsIDs = _finder.GetRecognitionElementsIds();
                // Set form of the requested ids, used for the membership test on each element
                // below.
                var jointElementIdsSet = new EntitySet(jointElementIds);

                //
                //go over all elements
                //
                foreach (var id in elementsIDs)
                {
                    var element = _model.Elements.GetById(id);
                    if (element == null)
                        continue;
                    // Only line elements with at least two nodes have ends A and B; nodes 0 and 1
                    // are taken as those ends.
                    if (element.DaltedorTopology != DaltedorElementTopology.Line || element.Nodes.Count < 2)
                        continue;
                    // Either lookup may return null when no joint sits on that node, and that end
                    // is then treated as None.
                    var ja = _finder.GetJointByNodeId(element.Nodes[0].Id);
                    var jb = _finder.GetJointByNodeId(element.Nodes[1].Id);

                    //
                    //add all elements that are found for any joint to the table
                    //(if a joint has been found, it will not be empty)
                    //
                    elementIds.Add(element.Id);

                    //
                    //check if element is to be plotted
                    //
                    if (jointElementIdsSet.Contains(id))
                    {
                        //
                        //for each pair of possible joints (1 for each node),
                        //find out if the joint type and the element type have been selected for display
                        //then update arrays
                        //
                        if (ja == null)
                        {
                            endA.Add(ElementJointType.None);
                        }
                        else
                        {
                            // The type is asked for with element.Id, because it depends on the
                            // element as well as on the joint.
                            if (selectedTypes.Contains(ja.GetElementType(element.Id)))
                            {
                                endA.Add(ja.GetElementType(element.Id));
                                orignalElementsIDs.Add(element.Id);
                            }
                            else
                            {
                                // A joint whose type for this element is not selected also shows
                                // as None.
                                endA.Add(ElementJointType.None);
                            }
                        }
                        if (jb == null)
                        {
                            endB.Add(ElementJointType.None);
                        }
                        else
                        {
                            if (selectedTypes.Contains(jb.GetElementType(element.Id)))
                            {
                                endB.Add(jb.GetElementType(element.Id));
                                orignalElementsIDs.Add(element.Id);
                            }
                            else
                            {
                                endB.Add(ElementJointType.None);
                            }
                        }
                    }
                    else
                    {
                        //
                        //this element is not to be plotted
                        //
                        endA.Add(ElementJointType.None);
                        // Elements outside the request still get two None entries, which keeps the
                        // arrays aligned with elementIds.
                        endB.Add(ElementJointType.None);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure while reading elements or joints is logged and reported with its
                // message; nothing has been drawn at this point.
                Logger.Log(ex);
                return ResultWithErrorMsg.Create(false, ex.Message);
            }
            
            //
            //No elements found - exit
            //
            if (elementIds.Count == 0)
            {
                // No recognized line element was found, so nothing is plotted and no message is
                // given.
                return ResultWithErrorMsg.Create(false);
            }

            if (showFullModel)
            {
                // Full-model mode labels every recognized element, not only those with a shown
                // end; Distinct removes the duplicates that this step and the end loop create.
                orignalElementsIDs.AddRange(_finder.GetRecognitionElementsIds());
                orignalElementsIDs = orignalElementsIDs.Distinct().ToList();
            }

            //
            //Create legend colors
            //
            legendColors = GetCombinedLegendColorsEconom(out mapTypeToValue);

            if (elementIds.Count > 0)
            {
                // The legend colors and pair map built just above feed ConvertTypesToValuesEconom
                // and the contour call below; the plot data is created with the application's
                // version.
                var postData = new ContourPlotData(8, Context.Get().FemApplication().GetVersion())
                {
                    BeamEndA = 300087,
                    BeamEndB = 300088
                };

                //
                //Plot using new function
                //
                var elementEndTypes = new[] { endA.ToArray(), endB.ToArray() };
                // Two value arrays, one per end, each aligned with elementIds.
                var endValues = ConvertTypesToValuesEconom(elementEndTypes, mapTypeToValue);
                // elementIds covers every recognized line element, with None values for ends that
                // are not shown, while orignalElementsIDs is passed as a separate id list. An
                // error result is returned as is, so labels and arrows are skipped.
                var res = Context.Get().FemApplication().PlotElementalContourJointPlotter(postData, "Plot", elementIds.ToArray(), endValues, orignalElementsIDs.ToArray(), legendColors, _model);

                if (res.HasError)
                {
                    return res;
                }
            }
            //Check for thickshell visibility
            var ansysApp = Context.Get().FemApp<AnsysApplication>();
            // Runs only when FemApp returns an Ansys application object; the null-conditional call
            // skips it otherwise.
            ansysApp?.ShowHideThickShellsAndBeams(true, true);
            //
            //Display lables
            //
            DisplayLables(labelType, orignalElementsIDs.ToList(), selectedTypes, endA, endB);
            
            //
            //Display axes arrows
            //
            DisplayAxesArrows(selectedTypes, jointElementIds.ToList(), showRelevant);

            return ResultWithErrorMsg.Create(true);
        }

        /// <summary>
        /// Full label for each ElementJointType, keeping the y/z/u axis suffix and the P prefix of
        /// plate variants. None gives "None" and unlisted values an empty string; DisplayTypeLegend
        /// indexes these labels by enum order.
        /// </summary>
        public static string GetJointTypeString(ElementJointType type)
        {
            switch (type)
            {
                case ElementJointType.Joint1D: return "1D";
                case ElementJointType.Joint2Du: return "2Du";
                case ElementJointType.Joint2Dy: return "2Dy";
                case ElementJointType.Joint2Dz: return "2Dz";
                case ElementJointType.Joint3D: return "3D";
                case ElementJointType.Plate2Du: return "P2Du";
                case ElementJointType.Plate2Dy: return "P2Dy";
                case ElementJointType.Plate2Dz: return "P2Dz";
                case ElementJointType.Plate3D: return "P3D";
                case ElementJointType.BeamPlate: return "B-P";
                case ElementJointType.Free: return "F";
                case ElementJointType.UserDefined: return "User";
                case ElementJointType.None: return "None";
                default: return "";
            }
        }

        /// <summary>
        /// Builds the legend color sequence and gives each ordered pair of base types a value. A
        /// pair's value is the list position of its first color, and its second color sits right
        /// after it, so value v marks the first type and v + 1 the second. The outer loop walks the
        /// start index and offset j; the inner loop chains colors from position j + 1, steps by how
        /// often each color has already been a second color, and skips pairs already mapped. The
        /// list is reversed before it is returned, while the map keeps the positions from before
        /// the reversal.
        /// </summary>
        private static FemColor[] GetCombinedLegendColorsEconom(out Dictionary<Tuple<ElementJointType, ElementJointType>, int> mapValue)
        {
            var list = new List<FemColor>();
            mapValue = new Dictionary<Tuple<ElementJointType, ElementJointType>, int>();
            // index is the base color that opens each chain, and j is the offset after which the
            // chain starts; numInputs[i] counts how many times color i has been appended as a
            // second color.
            var index = 0;
            var j = 0;
            var numInputs = new int[JointTypeBaseColors.Length];
            while (index < JointTypeBaseColors.Length)
            {
                // A base color opens no more chains once it has been a second color as many times
                // as there are colors from its position to the end.
                if (numInputs[index] < JointTypeBaseColors.Length - index)
                {
                    list.Add(JointTypeBaseColors[index]);
                    var baseType = GetElementJointTypeByColor(JointTypeBaseColors[index]);
                    // Stepping by numInputs[i] spreads later chains over different partners. The
                    // first chain raises every entry past position 0 to at least 1, so the step
                    // never stays at zero.
                    for (var i = j + 1; i < JointTypeBaseColors.Length; i += numInputs[i])
                    {
                        var newTypes = new Tuple<ElementJointType, ElementJointType>(baseType, GetElementJointTypeByColor(JointTypeBaseColors[i]));
                        if (mapValue.ContainsKey(newTypes))
                            continue;
                        list.Add(JointTypeBaseColors[i]);
                        // First pass: White goes in at 0, Blue at 1 with (None, 1D) = 0, Green at
                        // 2 with (1D, 2Dy) = 1, and so on up to DarkBlue at 7 with (Free, B-P) =
                        // 6. The second pass, with j = 1, adds White at 8 and Green at 9, so
                        // (None, 2Dy) = 8, then Red at 10 with (2Dy, 2Du) = 9.
                        mapValue.Add(newTypes, list.Count - 2);
                        // The chain continues from the color just added, so the next pair starts
                        // where this one ended.
                        baseType = GetElementJointTypeByColor(JointTypeBaseColors[i]);
                        numInputs[i]++;
                    }

                }

                j++;
                // Once the offset reaches the last usable position for this base, move on to the
                // next base color and restart the offset there.
                if (j >= (JointTypeBaseColors.Length - index - 1))
                {
                    index++;
                    j = index;
                }
            }

            list.Reverse();
            var retArray = list.ToArray();
            return retArray;
        }

        /// <summary>
        /// Turns each element's two end types into values inside the legend bins. The first
        /// enumerated dictionary entry that matches the pair decides both values: v + 0.5 for the
        /// entry's first type and v + 1.5 for its second. Example: ends None and 2Dy match only
        /// (None, 2Dy) = 8, giving 8.5 and 9.5, and swapped ends give 9.5 and 8.5. Ends None and
        /// None take the first entry with None first, such as (None, 1D) = 0, giving 0.5 and 0.5.
        /// </summary>
        private double[][] ConvertTypesToValuesEconom(ElementJointType[][] elementEndTypes, Dictionary<Tuple<ElementJointType, ElementJointType>, int> mapDictionary)
        {
            var listTypeA = new List<double>();
            var listTypeB = new List<double>();
            var dictionary = mapDictionary;

            for (var i = 0; i < elementEndTypes[0].Length; i++)
            {
                // Plate variants and UserDefined are folded onto the base types, because the pair
                // map only holds types that have a base color.
                var typeA = ConvertTypeToPlatedType(elementEndTypes[0][i]);
                var typeB = ConvertTypeToPlatedType(elementEndTypes[1][i]);

                foreach (var iDictionaryValues in dictionary)
                {
                   
                    if (typeA == typeB & iDictionaryValues.Key.Item1 == typeA)
                    {
                        listTypeA.Add(iDictionaryValues.Value + 0.5);
                        listTypeB.Add(iDictionaryValues.Value + 0.5);
                        break;
                    }
                    else if (iDictionaryValues.Key.Item1 == typeA && iDictionaryValues.Key.Item2 == typeB)
                    {
                        listTypeA.Add(iDictionaryValues.Value + 0.5);
                        listTypeB.Add(iDictionaryValues.Value + 1.5);
                        break;
                    }
                    else if (iDictionaryValues.Key.Item1 == typeB && iDictionaryValues.Key.Item2 == typeA)
                    {
                        listTypeA.Add(iDictionaryValues.Value + 1.5);
                        listTypeB.Add(iDictionaryValues.Value + 0.5);
                        break;
                    }
                    else if (typeA == typeB && iDictionaryValues.Key.Item2 == typeA)
                    {
                        listTypeA.Add(iDictionaryValues.Value + 1.5);
                        listTypeB.Add(iDictionaryValues.Value + 1.5);
                        break;
                    }
                }
            }
            double[][] retValue = { listTypeA.ToArray(), listTypeB.ToArray() };

            return retValue;
        }

        //Not used but good to keep, for comparative analytics
        private Dictionary<Tuple<ElementJointType, ElementJointType>, int> GetColorsTypeDictionary()
        {
            var retDictionaryOfValues = new Dictionary<Tuple<ElementJointType, ElementJointType>, int>();
            var multi = 0;

            for (var tempRow = ElementJointType.None; tempRow < ElementJointType.UserDefined; tempRow++)
            {
                for (var tempCol = tempRow + 1; tempCol < ElementJointType.UserDefined; tempCol++)
                {
                    var item = new Tuple<ElementJointType, ElementJointType>(tempRow, tempCol);
                    retDictionaryOfValues.Add(item, multi);
                    multi += 2;
                }
            }

            return retDictionaryOfValues;
        }

        /// <summary>
        /// Maps plate variants to their joint counterparts and UserDefined to BeamPlate, matching
        /// the colors they share in GetBackgroundColor; other types pass through unchanged.
        /// </summary>
        private static ElementJointType ConvertTypeToPlatedType(ElementJointType type)
        {
            switch (type)
            {
                case ElementJointType.UserDefined: return ElementJointType.BeamPlate;
                case ElementJointType.Plate2Dy: return ElementJointType.Joint2Dy;
                case ElementJointType.Plate2Dz: return ElementJointType.Joint2Dz;
                case ElementJointType.Plate2Du: return ElementJointType.Joint2Du;
                case ElementJointType.Plate3D: return ElementJointType.Joint3D;
                default: return type;
            }
        }

        /// <summary>
        /// Sets a user-defined legend with one level per color, then hides the legend.
        /// </summary>
        private void ApplyViewForJointPlot(FemColor[] newLegendColors)
        {
            Context.Get().FemApplication().ApplyView(newLegendColors.Length, LegendModeNew.UserDefined);
            Context.Get().FemApplication().DisplayLegend(false);
        }

       
        /// <summary>
        /// Color for one end type, also used for legend text. Plate variants share their Joint
        /// color, and BeamPlate and UserDefined share DarkBlue, so one color can stand for several
        /// types; unknown values give Black.
        /// </summary>
        public static FemColor GetBackgroundColor(ElementJointType type)
        {
            switch (type)
            {
                //none: white color
                case ElementJointType.None: return FemColor.White;
                //1D: blue color 
                case ElementJointType.Joint1D: return FemColor.Blue;
                //2Dy and p2dy: green color
                case ElementJointType.Joint2Dy:
                case ElementJointType.Plate2Dy:
                    return FemColor.Green;
                //2Dz and p2dz: cyanColor color 
                case ElementJointType.Joint2Dz:
                case ElementJointType.Plate2Dz:
                    return FemColor.Aqua;
                //2Du and p2Du: red color
                case ElementJointType.Joint2Du:
                case ElementJointType.Plate2Du:
                    return FemColor.Red;
                //3D and p3D: darkgreen color
                case ElementJointType.Joint3D:
                case ElementJointType.Plate3D:
                    return FemColor.DarkGreen;
                //B-P: darkdyan color
                case ElementJointType.BeamPlate: return FemColor.DarkBlue;
                //User: darkcyan color
                case ElementJointType.UserDefined: return FemColor.DarkBlue;
                //Friction: mediumvioletred color
                case ElementJointType.Free: return FemColor.Purple;
                //incorrect value
                default: return FemColor.Black;
            }
        }

        /// <summary>
        /// Inverse of JointTypeBaseColors for the eight base colors, returning the Joint type
        /// rather than the Plate type for shared colors and B-P for DarkBlue. Any other color gives
        /// None.
        /// </summary>
        private static ElementJointType GetElementJointTypeByColor(FemColor color)
        {
            switch (color)
            {
                //none: white color
                case FemColor.White: return ElementJointType.None;
                //1D: blue color
                case FemColor.Blue: return ElementJointType.Joint1D;
                //2Dy and p2dy: green color
                case FemColor.Green: return ElementJointType.Joint2Dy;
                //2Dz and p2dz: cyanColor color
                case FemColor.Aqua: return ElementJointType.Joint2Dz;
                //2Du and p2Du: red color
                case FemColor.Red: return ElementJointType.Joint2Du;
                //3D and p3D: darkgreen color
                case FemColor.DarkGreen: return ElementJointType.Joint3D;
                //B-P: darkcyan color
                case FemColor.DarkBlue: return ElementJointType.BeamPlate;
                //Friction: mediumvioletred color
                case FemColor.Purple: return ElementJointType.Free;

                default: return ElementJointType.None;
            }
        }

        /// <summary>
        /// Same palette for the coarser JointType used by PlotLabels, where every 2D joint shares
        /// green.
        /// </summary>
        private static FemColor GetBackgroundColor(JointType type)
        {
            switch (type)
            {
                //none: white color
                case JointType.None: return FemColor.White;
                //1D: blue color 
                case JointType.Joint1D: return FemColor.Blue;
                //2D: green color
                case JointType.Joint2D: return FemColor.Green;
                //3D: darkgreen color
                case JointType.Joint3D: return FemColor.DarkGreen;
                //B-P: Darkcyan color
                case JointType.PlateJoint: return FemColor.DarkBlue;
                //User: darkcyan color
                case JointType.UserDefined: return FemColor.DarkBlue;
                //Friction: mediumvioletred color
                case JointType.Free: return FemColor.Purple;
                //incorrect value
                default: return FemColor.Black;
            }
        }

        /// <summary>
        /// Draws local axis arrows on the beam and plate elements of the selected 2D types (y, z
        /// and u, joint or plate); other selected types yield no arrows. An arrow goes only on
        /// elements in elementsIDs, once per joint end node, a quarter of the element length from
        /// that node, and is 1.2 times the section's ShapeA height long. Nothing is drawn when
        /// showRelevant is None or no 2D element is found.
        /// </summary>
        private void DisplayAxesArrows(List<ElementJointType> selectedTypes, List<int> elementsIDs, JointPlotShowAxes showRelevant)
        {
            // Membership set of the requested ids, sized by the model's largest element id.
            var jointsOnlySet = new EntitySet(_model.Elements.MaximumId, elementsIDs.ToArray());
            var elementsIdsHelper = new List<int>();

            if (selectedTypes.Contains(ElementJointType.Joint2Du))
                elementsIdsHelper.AddRange(_finder.GetElementsIdsByJointType(ElementJointType.Joint2Du));
            if (selectedTypes.Contains(ElementJointType.Joint2Dy))
                elementsIdsHelper.AddRange(_finder.GetElementsIdsByJointType(ElementJointType.Joint2Dy));
            if (selectedTypes.Contains(ElementJointType.Joint2Dz))
                elementsIdsHelper.AddRange(_finder.GetElementsIdsByJointType(ElementJointType.Joint2Dz));
            if (selectedTypes.Contains(ElementJointType.Plate2Dy))
                elementsIdsHelper.AddRange(_finder.GetElementsIdsByJointType(ElementJointType.Plate2Dy));
            if (selectedTypes.Contains(ElementJointType.Plate2Dz))
                elementsIdsHelper.AddRange(_finder.GetElementsIdsByJointType(ElementJointType.Plate2Dz));
            if (selectedTypes.Contains(ElementJointType.Plate2Du))
                elementsIdsHelper.AddRange(_finder.GetElementsIdsByJointType(ElementJointType.Plate2Du));

            
            if (showRelevant != JointPlotShowAxes.None && elementsIdsHelper.Count > 0)
            {
                elementsIdsHelper = elementsIdsHelper.Distinct().ToList();
                var jointElements = _model.Elements.GetEntities(elementsIdsHelper);
                // Only plate and beam properties are kept for the axes drawn here.
                var jointElementsOnly = jointElements.Where(t =>
                    t.Property.Type == FemPropertyType.Plate || t.Property.Type == FemPropertyType.Beam).ToList();

                // Every node of these elements is visited, so an element gets arrows at each of
                // its ends that lies on a joint.
                var nodeIdsList = _model.GetNodesByElements(jointElementsOnly.Select(e => e.Id).ToList());
                var arrowsPositions = new List<double>();
                var arrowsVectors = new List<double>();
                var arrowsLengths = new List<double>();
                var arrowsColors = new List<ArrowColor>();

                foreach (var nodeId in nodeIdsList)
                {
                    var joint = _finder.GetJointByNodeId(nodeId);
                    if (joint == null)
                        continue;
                    foreach (var data in joint.Elements)
                    {
                        // A joint lists all elements meeting at its node; those outside the
                        // request are skipped.
                        if (!jointsOnlySet.Contains(data.Id))
                            continue;
                        var element = _model.Elements.GetById(data.Id) as IShapeElement;
                        var shapedProperty = element?.Property as IShapedProperty;

                        // Elements without a shaped section have no height to size the arrow and
                        // are skipped.
                        if (shapedProperty == null)
                            continue;

                        var p = CalculateCenter(element, nodeId);

                        // OnlyRelevant draws the axis that matches the joint type: y in green for
                        // 2Dy, z in blue for 2Dz, and nothing for 2Du.
                        if (showRelevant == JointPlotShowAxes.OnlyRelevant)
                        {
                            if (data.Type == ElementJointType.Joint2Dy || data.Type == ElementJointType.Plate2Dy)
                            {
                                arrowsPositions.AddRange(p);
                                arrowsVectors.AddRange(element.YAxis);
                                arrowsLengths.Add(shapedProperty.ShapeA.Height * 1.2);
                                arrowsColors.Add(ArrowColor.Green);
                            }
                            if (data.Type == ElementJointType.Joint2Dz || data.Type == ElementJointType.Plate2Dz)
                            {
                                arrowsPositions.AddRange(p);
                                arrowsVectors.AddRange(element.ZAxis);
                                arrowsLengths.Add(shapedProperty.ShapeA.Height * 1.2);
                                arrowsColors.Add(ArrowColor.Blue);
                            }
                        }


                        //y - one color only
                        if (showRelevant == JointPlotShowAxes.OnlyY)
                        {
                            // OnlyY draws only the green y axis, for all six 2D types including
                            // 2Du.
                            if (data.Type == ElementJointType.Joint2Dy ||
                                    data.Type == ElementJointType.Joint2Dz ||
                                    data.Type == ElementJointType.Joint2Du ||
                                    data.Type == ElementJointType.Plate2Dy ||
                                    data.Type == ElementJointType.Plate2Dz ||
                                    data.Type == ElementJointType.Plate2Du)
                            {
                                arrowsPositions.AddRange(p);
                                arrowsVectors.AddRange(element.YAxis);
                                arrowsLengths.Add(shapedProperty.ShapeA.Height * 1.2);
                                arrowsColors.Add(ArrowColor.Green);
                            }         
                        }

                        if (showRelevant == JointPlotShowAxes.Both)
                        {
                            // Both draws the y and z axes at the same point, adding two entries to
                            // each list.
                            if (data.Type == ElementJointType.Joint2Dy || 
                                data.Type == ElementJointType.Joint2Dz || 
                                data.Type == ElementJointType.Joint2Du ||
                                data.Type == ElementJointType.Plate2Dy || 
                                data.Type == ElementJointType.Plate2Dz || 
                                data.Type == ElementJointType.Plate2Du)
                            {
                                arrowsPositions.AddRange(p);
                                arrowsVectors.AddRange(element.YAxis);
                                arrowsLengths.Add(shapedProperty.ShapeA.Height * 1.2);
                                arrowsColors.Add(ArrowColor.Green);
                                arrowsPositions.AddRange(p);
                                arrowsVectors.AddRange(element.ZAxis);
                                arrowsLengths.Add(shapedProperty.ShapeA.Height * 1.2);
                                arrowsColors.Add(ArrowColor.Blue);
                            }
                        }
                    }
                }
                // Positions and vectors are appended per arrow in step with the lengths and
                // colors, which hold one entry per arrow in the same order.
                Context.Get().FemApplication().DrawArrows(arrowsPositions.ToArray(), arrowsVectors.ToArray(), arrowsLengths.ToArray(), arrowsColors.ToArray());
            }
        }

        /// <summary>
        /// Returns the point a quarter of the element's length from nodeId along the segment
        /// between nodes 0 and 1: the midpoint plus a quarter of the vector from the other node
        /// toward nodeId. Example: node 0 at x = 0 and node 1 at x = 4 give 2 + (0 − 4)·0.25 = 1
        /// for node 0 and 2 + 4·0.25 = 3 for node 1. Any id other than node 0's is treated as node
        /// 1.
        /// </summary>
        private static double[] CalculateCenter(IElement element, int nodeId)
        {
            const double k = 0.25;
            double[] p;
            if (element.Nodes[0].Id == nodeId)
                p = new[]
                {
                    (element.Nodes[0].X + element.Nodes[1].X) / 2 + (element.Nodes[0].X - element.Nodes[1].X)*k,
                    (element.Nodes[0].Y + element.Nodes[1].Y) / 2 + (element.Nodes[0].Y - element.Nodes[1].Y)*k,
                    (element.Nodes[0].Z + element.Nodes[1].Z) / 2 + (element.Nodes[0].Z - element.Nodes[1].Z)*k
                };
            else
                p = new[]
                {
                    (element.Nodes[0].X + element.Nodes[1].X) / 2 + (element.Nodes[1].X - element.Nodes[0].X)*k,
                    (element.Nodes[0].Y + element.Nodes[1].Y) / 2 + (element.Nodes[1].Y - element.Nodes[0].Y)*k,
                    (element.Nodes[0].Z + element.Nodes[1].Z) / 2 + (element.Nodes[1].Z - element.Nodes[0].Z)*k
                };
            return p;
        }

        /// <summary>
        /// Routes the label mode. ColorsOnly draws the type legend from the end arrays; the other
        /// listed modes hand the ids and types to the finder with different boolean flags, and any
        /// other mode adds no labels.
        /// </summary>
        private void DisplayLables(JointPlotShowLabel plotType, List<int> elementsIDs, List<ElementJointType> selectedTypes, IEnumerable<ElementJointType> endAValues, IEnumerable<ElementJointType> endBValues)
        {
            switch (plotType)
            {
                case JointPlotShowLabel.ColorsOnly:
                    DisplayTypeLegend(endAValues, endBValues);
                    break;
                case JointPlotShowLabel.ColorsAndIds:
                    _finder.PlotEntityIds(elementsIDs, selectedTypes, true);
                    break;
                case JointPlotShowLabel.ColorIdsAndTypes:
                    _finder.PlotJoints(elementsIDs, selectedTypes, true, true);
                    break;
                case JointPlotShowLabel.ColorsAndTypes:
                    _finder.PlotJoints(elementsIDs, selectedTypes, false, true);
                    break;
            }
        }

        /// <summary>
        /// Writes one colored text per distinct shown type, excluding None, spread evenly across
        /// the width. Keys are built in enum order from None to Plate3D, and each type's raw enum
        /// value is used as its position in keysList; values past that range get no text.
        /// </summary>
        private void DisplayTypeLegend(IEnumerable<ElementJointType> endAValues, IEnumerable<ElementJointType> endBValues)
        {
            Context.Get().FemApplication().DeleteText();
            var keysList = new List<string>();
            for (var type = ElementJointType.None; type <= ElementJointType.Plate3D; type++) 
                keysList.Add(GetJointTypeString(type));
            
            var valuesList = new List<ElementJointType>();
            valuesList.AddRange(endAValues);
            valuesList.AddRange(endBValues);
            var uniqueResults = valuesList.Distinct().ToList();
            // Sorting puts the legend entries in enum order.
            uniqueResults.Sort();
            var noNoneUniqueValues = uniqueResults.Where(i => i != ElementJointType.None).ToList();
            var noNoneKeys = new List<string>();
            foreach (var type in noNoneUniqueValues)
            {
                var index = (int)type;
                if (index < keysList.Count)
                {
                    noNoneKeys.Add(keysList[(int)type]);
                }
            }

            //update top coordinate if needed
            var currentTopLine = ApplicationSession.GetInstance().UseWhiteSquare ? _topLine + 5 : _topLine;

            for (var i = 0; i < noNoneKeys.Count; i++)
            {
                // This is integer division: with 3 types, 100 / 4 = 25 gives x = 25, 50 and 75;
                // with 6 types, 100 / 7 = 14 gives 14 up to 84.
                var multi = 100 / (noNoneKeys.Count + 1);
                // Femap puts the legend at the top line, and any other application at BottomLine.
                var point = new[] { multi * (i + 1), Context.Get().AppType == AppName.Femap ? currentTopLine : BottomLine, 0.0 };
                // The color comes from noNoneUniqueValues at the same index as the label.
                Context.Get().FemApplication().PutTextsOnScreen(new[] { noNoneKeys[i] }, point, new[] { GetBackgroundColor(noNoneUniqueValues[i]) });
            }
        }
	}
}
