/*
 * Colors beam sub-members in the FEM application's view and places text labels for them. Each Plot
 * overload first colors element groups through PlotBeamMemberColors, then clears the old text and
 * sends the new labels, with three coordinates per label string. The Y/Z overload also builds
 * marker lines. These are ticks from member and sub-member nodes along the element's local Y or Z
 * axis, 1.2 times the section height long, plus a line joining the tick tips. The Y/Z labels sit
 * at the same offset. Line data is kept in flat lists: xyz holds first points, dxyz the matching
 * second points, and colors holds one entry per line. All output goes through the FEM application
 * obtained from DALTEDOR.FEM.Context.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using ModelInterface;
using ModelInterface.Beam_Member_Finders;
using ModelInterface.Elements;
using ModelInterface.Node;
using DALTEDOR.Entities.Items;
using DALTEDOR.FEM;
using DALTEDOR.FEMInterface.Enums;
using DALTEDOR.Model.Enums;
using SharedResources;
using SharedResources.Properties;

namespace DALTEDOR.Model.Plotter
{
    /// <summary>
    /// Holds no state between calls; every method builds its own lists and sends them to the FEM
    /// application in one batch.
    /// </summary>
    public class SubMembersPlotter
    {
        /// <summary>
        /// Draws nothing if either list is empty. Coloring uses only membersY, while membersZ adds
        /// labels and lines only.
        /// </summary>
        public void Plot(List<IBeamMember> membersY, List<IBeamMember> membersZ, IModel model, bool plotFullModel = true)
        {
            if (membersY.Count == 0) return;
            if (membersZ.Count == 0) return;

            // OfType keeps only entries that implement ISubMember, so other member kinds and nulls
            // in membersY are left out of the coloring.
            if (!PlotBeamMemberColors(membersY.OfType<ISubMember>().ToList(), MemberLabelType.Length, false, plotFullModel, model)) return;

            List<string> texts = new List<string>();
            List<double> coords = new List<double>();

            List<double> xyz = new List<double>();
            List<double> dxyz = new List<double>();
            List<FemColor> colors = new List<FemColor>();

            // Each label helper appends one text and three coordinates per label, keeping texts
            // and coords aligned for PutMultipleText.
            foreach (var member in membersY.Where(member => member != null))
            {
                GetMemberLabelInfo(model, member, texts, coords, true);
                GetAxisLabelInfo(model, member, texts, coords, true);
            }

            foreach (var member in membersZ.Where(member => member != null))
            {
                GetMemberLabelInfo(model, member, texts, coords, false);
                GetAxisLabelInfo(model, member, texts, coords, false);
            }

            GetLinesLocation(model, membersY, xyz, dxyz, colors, true);
            GetLinesLocation(model, membersZ, xyz, dxyz, colors, false);

            // Existing text and graphic objects are removed first, so repeated calls replace the
            // markers instead of stacking them.
            DALTEDOR.FEM.Context.Get().FemApplication().DeleteText();
            DALTEDOR.FEM.Context.Get().FemApplication().DeleteGraphicObjects();

            DALTEDOR.FEM.Context.Get().FemApplication().PutMultipleText(texts.ToArray(), coords.ToArray(), true, 1);
            DALTEDOR.FEM.Context.Get().FemApplication().DrawLines(xyz.ToArray(), dxyz.ToArray(), colors.ToArray());
            DALTEDOR.FEM.Context.Get().FemApplication().BringToTop(true);
        }

        /// <summary>
        /// Returns the point moved by the vector, which gives the far end of a tick or axis line.
        /// </summary>
        private double[] GetPoint(Vector vector, double[] point)
        {
            return (vector + new Vector(point, false)).Xyz;
        }

        /// <summary>
        /// Each tick runs from a node along the normalized local Y or Z axis of the member's first
        /// shape element, for 1.2 times the section height. For example, a height of 0.5 gives
        /// ticks 0.6 long.
        /// </summary>
        private void GetLinesLocation(IModel model, List<IBeamMember> members, List<double> xyz, List<double> dxyz, List<FemColor> colors, bool isY)
        {
            FemColor color = (FemColor)(isY ? 15 : 105);
            foreach (var member in members)
            {
                List<IElement> elements = model.Elements.GetEntities(member.ElementsIds);
                IShapeElement element = elements?.FirstOrDefault() as IShapeElement;

                // This is a return, not a continue, so the members after one without a shape
                // element get no lines.
                if (element == null) return;

                Vector direction = new Vector(isY ? element.YAxis : element.ZAxis, false);
                direction.NormalizeVector();

                // The same 1.2 factor is used by the label helpers, so the "Y"/"Z" text lands at
                // the tip of the start tick.
                double height = element.Property.Height * 1.2;
                Vector offset = direction * height;

                xyz.AddRange(member.StartLocation.Xyz);
                dxyz.AddRange(GetPoint(offset, member.StartLocation.Xyz));
                colors.Add(color);

                xyz.AddRange(member.EndLocation.Xyz);
                dxyz.AddRange(GetPoint(offset, member.EndLocation.Xyz));
                colors.Add(color);

                // Seeded with the member's end nodes, which already have ticks. Nodes shared by
                // neighbouring sub-members are then drawn once only.
                HashSet<int> hashSet = new HashSet<int> { member.StartNodeId, member.EndNodeId };

                foreach (var submember in member.SubMembers)
                {
                    if (!hashSet.Contains(submember.StartNodeId))
                    {
                        xyz.AddRange(submember.StartLocation.Xyz);
                        dxyz.AddRange(GetPoint(offset, submember.StartLocation.Xyz));
                        colors.Add(color);
                        hashSet.Add(submember.StartNodeId);
                    }

                    if (!hashSet.Contains(submember.EndNodeId))
                    {
                        xyz.AddRange(submember.EndLocation.Xyz);
                        dxyz.AddRange(GetPoint(offset, submember.EndLocation.Xyz));
                        colors.Add(color);
                        hashSet.Add(submember.EndNodeId);
                    }
                }
                
                // Adds the line that joins the tick tips along the member.
                GetAxisLineLocation1(xyz, dxyz, colors, model, member, isY);
            }
        }

        private void GetAxisLineLocation1(List<double> xyz, List<double> dxyz, List<FemColor> colors, IModel model, IBeamMember member, bool isY)
        {
            IShapeElement mainElement = model.Elements.GetEntities(member.ElementsIds)?.FirstOrDefault() as IShapeElement;
            if (mainElement == null) return;

            Location offset = new Location(isY ? mainElement.YAxis : mainElement.ZAxis);
            Location xyzOffset = mainElement.Property.Height * 1.2 * offset;

            double[] xyzA = (new Location(member.StartLocation.Xyz) + xyzOffset).Xyz;
            Vector vector2 = new Vector(mainElement.GetXAxis(), false);

            vector2.NormalizeVector();
            double length = member.CalculateLength(model);
            vector2 *= length;

            // Uses the same color as the ticks, so each Y or Z marker set is one color.
            FemColor color = (FemColor)(isY ? 15 : 105);

            xyz.AddRange(xyzA);
            dxyz.AddRange(this.GetPoint(vector2, xyzA));
            colors.Add(color);
        }

        /// <summary>
        /// Places a single "Y" or "Z" marker at the member's start, shifted by the same offset as
        /// the ticks. It uses the first element id of the member.
        /// </summary>
        private void GetAxisLabelInfo(IModel model, IBeamMember member, List<string> texts, List<double> coords, bool isY)
        {
            IShapeElement element1 = model.Elements.GetById(member.ElementsIds[0]) as IShapeElement;
            Location location1 = new Location(isY ? element1.YAxis : element1.ZAxis);
            Location xyzOffset = element1.Property.Height * 1.2 * location1;

            string description = isY ? "Y" : "Z";
            texts.Add(description); // Y-Z axis code (direction indicator)
            coords.AddRange((new Location(member.StartLocation.Xyz) + xyzOffset).Xyz); //Location of Y-Z axis code
        }

        /// <summary>
        /// A member without sub-members gets one length label at its center. Otherwise each
        /// sub-member gets its own length label at its own center. All labels are shifted beside
        /// the tick line.
        /// </summary>
        private void GetMemberLabelInfo(IModel model, IBeamMember member, List<string> texts, List<double> coords, bool isY)
        {
            IShapeElement element1 = model.Elements.GetById(member.ElementsIds[0]) as IShapeElement;
            Location location1 = new Location(isY ? element1.YAxis : element1.ZAxis);
            Location xyzOffset = element1.Property.Height * 1.2 * location1;

            if(!member.SubMembers.Any())
            {
                texts.Add(GetText(member, MemberLabelType.Length, model));
                coords.AddRange((new Location(member.CalculateCenter(model)) + xyzOffset).Xyz);
            }
            else
            {
                foreach (var submember in member.SubMembers)
                {
                    texts.Add(GetText(submember, MemberLabelType.Length, model));
                    coords.AddRange((new Location(submember.CalculateCenter(model)) + xyzOffset).Xyz);
                }
            }
        }

        /// <summary>
        /// Colors the members, then writes one label of the given type at the center of each
        /// non-null member, without any offset. Only text is cleared here, so graphic objects
        /// already drawn stay visible.
        /// </summary>
        public void Plot(List<ISubMember> members, MemberLabelType type, IModel model, bool plotFullModel = true, bool bringToFront = false)
        {
            if (members.Count == 0) return;

            // bringToFront is passed as false to the coloring, and the view is raised only at the
            // end when the caller asks for it.
            if (!PlotBeamMemberColors(members, type, false, plotFullModel, model)) return;

            List<string> strings = new List<string>();
            List<double> coords = new List<double>();

            DALTEDOR.FEM.Context.Get().FemApplication().DeleteText();

            foreach (var member in members.Where(member => member != null))
            {
                strings.Add(GetText(member, type, model));
                coords.AddRange(member.CalculateCenter(model));
            }

            DALTEDOR.FEM.Context.Get().FemApplication().PutMultipleText(strings.ToArray(), coords.ToArray(), true, 1);

            if (bringToFront)
            {
                DALTEDOR.FEM.Context.Get().FemApplication().BringToTop(true);
            }
        }

        /// <summary>
        /// Shows labels prepared by the caller. Coords must hold three values per text, and the
        /// legend is hidden.
        /// </summary>
        public void Plot(List<string> texts, List<double> coords)
        {
            DALTEDOR.FEM.Context.Get().FemApplication().DeleteText();
            DALTEDOR.FEM.Context.Get().FemApplication().PutMultipleText(texts.ToArray(), coords.ToArray(), true, 1);
            DALTEDOR.FEM.Context.Get().FemApplication().DisplayLegend(false);
            DALTEDOR.FEM.Context.Get().FemApplication().BringToTop(true);
        }

        /// <summary>
        /// The vector title is the BeamMemberFinder resource, and plotFullModel is false. Only the
        /// members' own elements are colored, and the rest of the model gets no -1 value.
        /// </summary>
        public void Plot(List<ISubMember> members, DeflectionLabelType type, IModel model)
        {
            if (members.Count == 0) return;

            if (!PlotBeamMemberColors(members, Resources.BeamMemberFinder, false, false, model)) return;

            List<string> strings = new List<string>();
            List<double> coords = new List<double>();

            DALTEDOR.FEM.Context.Get().FemApplication().DeleteText();

            foreach (var member in members.Where(member => member != null))
            {
                strings.Add(GetText(member, type, model));
                coords.AddRange(member.CalculateCenter(model));
            }

            DALTEDOR.FEM.Context.Get().FemApplication().PutMultipleText(strings.ToArray(), coords.ToArray(), true, 1);
        }


        /// <summary>
        /// A colors-only entry point for callers. It returns the result of the coloring so the
        /// caller can continue with its own labels.
        /// </summary>
        public bool PlotBeamMemberColors(List<ISubMember> members, bool bringToFront, IModel model, bool plotFullModel = true)
        {
            return PlotBeamMemberColors(members, MemberLabelType.ColorsOnly, bringToFront, plotFullModel, model);
        }

        private bool PlotBeamMemberColors(List<ISubMember> members, MemberLabelType type, bool bringToFront, bool plotFullModel, IModel model)
        {
            string vectorTitle = GetVectorTitle(type);

            return PlotBeamMemberColors(members, vectorTitle, bringToFront, plotFullModel, model);
        }

        /// <summary>
        /// Every element of the n-th non-null member gets the value n % 12. Elements not in any
        /// member get -1 when plotFullModel is set, and are left out otherwise. This method always
        /// returns true.
        /// </summary>
        private bool PlotBeamMemberColors(List<ISubMember> members, string vectorTitle, bool bringToFront, bool plotFullModel, IModel model)
        {
            List<int> ids = new List<int>();
            List<double> values = new List<double>();

            EntitySet elementsSet = new EntitySet(model.Elements.GetIds());

            int counter = 0;
            foreach (var member in members.Where(member => member != null))
            {
                foreach (var elementsId in member.ElementsIds)
                {
                    ids.Add(elementsId);
                    // Colors repeat every twelve members. Counter 0 and counter 12 both give 0, so
                    // the first and thirteenth members share a color.
                    values.Add(counter % 12);
                }

                // Removing the member's elements leaves only the unassigned elements in
                // elementsSet for the -1 pass.
                elementsSet.Remove(member.ElementsIds);
                // Null members are filtered out before this point, so they do not use up a color
                // index.
                counter++;
            }

            if (plotFullModel)
            {
                var restIds = elementsSet.GetIds();

                foreach (var restId in restIds)
                {
                    ids.Add(restId);
                    values.Add(-1);
                }
            }

            // Nodes of all plotted elements are collected so they can be grouped together with the
            // elements.
            int[] nodesId = model.GetNodesByElements(ids);

            // The group-add call is skipped only for the Ansys application type.
            if(Context.Get().AppType != AppName.Ansys)
                DALTEDOR.FEM.Context.Get().FemApplication().AddEntitiesToGroup(MeshType.Node, nodesId, false);
            
            DALTEDOR.FEM.Context.Get().FemApplication().PlotElementGroups(112, vectorTitle, vectorTitle, ids.ToArray(), values.ToArray(), bringToFront);
            DALTEDOR.FEM.Context.Get().FemApplication().DisplayLegend(false);

            return true;
        }

        /// <summary>
        /// Each element takes its member's length as its value, so all elements of one member show
        /// the same number. The rest of the model gets -1 only when showAllSelection is true.
        /// </summary>
        public void PlotBeamMemberLength(IEnumerable<ISubMember> members, bool showAllSelection, bool bringToFront, IModel model)
        {
            List<int> ids = new List<int>();
            List<double> values = new List<double>();

            EntitySet elementsSet = new EntitySet(model.Elements.GetIds());

            foreach (var member in members.Where(member => member != null))
            {
                foreach (var elementsId in member.ElementsIds)
                {
                    ids.Add(elementsId);
                    // Length is recomputed for every element of the member, even though the result
                    // is the same for each.
                    values.Add(member.CalculateLength(model));
                }

                elementsSet.Remove(member.ElementsIds);
            }

            var restIds = elementsSet.GetIds();

            if (showAllSelection)
            {
                foreach (var restId in restIds)
                {
                    ids.Add(restId);
                    values.Add(-1);
                }
            }

            int[] nodesId = model.GetNodesByElements(ids);

            if(Context.Get().AppType != AppName.Ansys)
                DALTEDOR.FEM.Context.Get().FemApplication().AddEntitiesToGroup(MeshType.Node, nodesId, false);

            string vectorTitle = GetVectorTitle(MemberLabelType.LengthCriteria);

            DALTEDOR.FEM.Context.Get().FemApplication().PlotElementCriteria(vectorTitle, vectorTitle, ids.ToArray(), values.ToArray(), ids.ToArray(), bringToFront);
        }

        /// <summary>
        /// Id and IdFull share one title. Any type not listed here, such as one added later, falls
        /// back to the BeamMemberFinder resource.
        /// </summary>
        private static string GetVectorTitle(MemberLabelType type)
        {
            switch (type)
            {
                case MemberLabelType.Id:
                case MemberLabelType.IdFull:
                    return Resources.BeamMembers + " " + Resources.Report_ID;
                case MemberLabelType.Length:
                    return Resources.BeamMembers + " " + Resources.Report_Length;
                case MemberLabelType.EffectiveFactor:
                    return Resources.BeamMembers + " " + Resources.BMF_LengthFactor;
                case MemberLabelType.CmType:
                    return Resources.BeamMembers + " " + Resources.BMF_Cm_Type;
                case MemberLabelType.ColorsOnly:
                    return Resources.BeamMembers + " " + Resources.Report_Characteristic_Plot_Type_Colors_Only;
                case MemberLabelType.LengthCriteria:
                    return Resources.BeamMembers + " " + Resources.Report_Characteristic_LengthCriteria;
                default:
                    return Resources.BeamMemberFinder;
            }
        }

        /// <summary>
        /// The effective factor is formatted with the invariant culture, so the decimal separator
        /// is a period whatever the user's locale. ColorsOnly, LengthCriteria and other unlisted
        /// types give "-".
        /// </summary>
        private string GetText(IBeamMemberBase member, MemberLabelType type, IModel model)
        {
            switch (type)
            {
                case MemberLabelType.Id:
                case MemberLabelType.IdFull:
                    return member.GetIdDescription();
                case MemberLabelType.Length:
                    return member.GetLengthDescription(model);
                case MemberLabelType.EffectiveFactor:
                    return member.LengthFactor.ToString(System.Globalization.CultureInfo.InvariantCulture);
                case MemberLabelType.CmType:
                    return member.GetCmCalculationTypeDescription();
                default:
                    return "-";
            }
        }

        /// <summary>
        /// Allowable deflection and orientation exist only on ISubMember. For any other member
        /// type, the as cast yields null and ?? turns the label into "-".
        /// </summary>
        private string GetText(IBeamMemberBase member, DeflectionLabelType type, IModel model)
        {
            switch (type)
            {
                case DeflectionLabelType.Id:
                    return member.GetIdDescription();
                case DeflectionLabelType.AllowableDeflection:
                    return (member as ISubMember)?.AllowableDeflectionLimit.ToString(System.Globalization.CultureInfo.InvariantCulture) ?? "-";
                case DeflectionLabelType.IsSameOrientationOfElements:
                    return (member as ISubMember)?.IsSameOrientationOfElements(model).ToYesNoString() ?? "-";
                default:
                    return "-";
            }
        }
    }
}
