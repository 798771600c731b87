using System.Collections.Generic;
using System.IO;
using System.Linq;
using DALTEDOR.ApplicationLevel;
using DALTEDOR.Model.BeamMember;
using DALTEDOR.Model.DragCoefficients;
using DALTEDOR.Tests.Loads;
using ModelInterface;
using ModelInterface.Beam_Member_Finders;
using ModelInterface.Coefficient;
using ModelInterface.Node;
using Xunit;

namespace DALTEDOR.Tests.Selection
{
    public class BeamMemberTests
    {
        private static IBeamMember MemberWith(IBeamMemberFinderMultiple finder, int elementId) =>
            finder.BeamMembers.Single(m => m.ElementsIds.Contains(elementId));

        /// <summary>Loads saved members as the project loader does, telling the session the file's version.</summary>
        private static BeamMemberFinderMultiple Load(CallerModel tools, MemoryStream stream)
        {
            var session = ApplicationSession.GetInstance();
            var (version, update) = (session.FileVersion, session.UpdateNumberInFile);
            session.FileVersion = 5.1;
            session.UpdateNumber = session.UpdateNumberWriteToFile;
            stream.Position = 0;
            var loaded = new BeamMemberFinderMultiple(tools.Model, tools);
            try
            {
                Assert.True(loaded.LoadData(new BinaryReader(stream)));
            }
            finally
            {
                session.FileVersion = version / 1000;
                session.UpdateNumber = update;
            }
            return loaded;
        }

        [Fact]
        public void FindsMembersAndBucklingLengths()
        {
            var tools = CallerModel.Open("Selection", "deck_wall_tubes.txt");
            tools.JointFinder.FindAllJoints();
            var finder = tools.BeamMemberFinder;

            // The collinear tubes 7 and 8 make one member; the column and the cross tube one each.
            Assert.Equal(3, finder.FindBeamMembers());
            var edge = MemberWith(finder, 7);
            Assert.Equal(new[] { 7, 8 }, edge.ElementsIds.OrderBy(id => id).ToArray());
            Assert.Equal(1000, edge.GetValue(tools.Model, BeamMemberValueType.Lenght), 6);
            Assert.Equal(new[] { 9 }, MemberWith(finder, 9).ElementsIds.ToArray());
            Assert.Equal(500, MemberWith(finder, 10).GetValue(tools.Model, BeamMemberValueType.Lenght), 6);

            // Each direction finder holds its own copy of every member, with its buckling factor.
            foreach (var single in finder.Finders)
            {
                Assert.Equal(3, single.BeamMembers.Count);
                Assert.All(single.BeamMembers, m => Assert.Equal(1, m.GetValue(tools.Model, BeamMemberValueType.LengthFactor)));
            }

            // Elements already in a member seed no new one.
            Assert.Equal(0, finder.FindBeamMembers());
        }

        [Fact]
        public void FindsMembersOfBeamElements()
        {
            var tools = CallerModel.Open("Selection", "beam_frame.txt", new SiProjectSettings());
            tools.JointFinder.FindAllJoints();
            var finder = tools.BeamMemberFinder;

            // The I column, the channel column, the box beam and the tube brace are beam elements; the post is a tube element.
            Assert.Equal(5, finder.FindBeamMembers());
            Assert.Equal(new[] { 1, 2 }, MemberWith(finder, 1).ElementsIds.OrderBy(id => id).ToArray());
            Assert.Equal(new[] { 4, 5 }, MemberWith(finder, 4).ElementsIds.OrderBy(id => id).ToArray());
            Assert.Equal(new[] { 7 }, MemberWith(finder, 7).ElementsIds.ToArray());
        }

        [Fact]
        public void AppliesDragOnMembersOfShapedBeams()
        {
            var settings = new SiProjectSettings();
            var tools = CallerModel.Open("Selection", "beam_frame.txt", settings);
            tools.JointFinder.FindAllJoints();
            tools.BeamMemberFinder.FindBeamMembers();
            var drag = new FemDragCoefficients(tools, ElementCoefficientType.CwZWind, tools.Model, settings);
            drag.ApplyDragOnBeamMembers();

            // Z drag takes the Y lengths: one entry per member, or per sub-member where the brace's joint splits the box beam; the post has no shape.
            Assert.Equal(new[] { ("1,2", FemDragTableType.Rolled, 1.30), ("3", FemDragTableType.Rolled, 1.40),
                    ("4", FemDragTableType.RectangularUpTo, 1.05), ("5", FemDragTableType.RectangularUpTo, 1.05), ("6", FemDragTableType.Circular, 0.90) },
                drag.Entries.Select(e => (string.Join(",", e.Elements.OrderBy(id => id)), e.DragType, e.Value)).OrderBy(e => e.Item1).ToArray());

            // Y drag takes the Z lengths, where the brace does not split the box beam.
            var dragY = new FemDragCoefficients(tools, ElementCoefficientType.CwYWind, tools.Model, settings);
            dragY.ApplyDragOnBeamMembers();
            Assert.Contains(("4,5", FemDragTableType.RectangularUpTo, 1.20), dragY.Entries.Select(e => (string.Join(",", e.Elements.OrderBy(id => id)), e.DragType, e.Value)));
        }

        [Fact]
        public void JoinsRenamesAndRemovesMembers()
        {
            var tools = CallerModel.Open("Selection", "deck_wall_tubes.txt");
            var finder = tools.BeamMemberFinder;
            finder.FindBeamMembers();
            var edge = MemberWith(finder, 7);
            var column = MemberWith(finder, 9);

            finder.RenameMember(edge.Id, "Edge");
            Assert.Equal($"Edge {edge.Id}", edge.UserTitle);
            Assert.All(finder.Finders, f => Assert.Equal($"Edge {edge.Id}", f.BeamMembers.GetById(edge.Id).UserTitle));

            // The two members meet at node 1, so they can be joined into one.
            Assert.True(finder.JoinMembers(edge, column));
            Assert.Equal(new[] { 7, 8, 9 }, MemberWith(finder, 7).ElementsIds.OrderBy(id => id).ToArray());
            Assert.Equal(2000, MemberWith(finder, 7).GetValue(tools.Model, BeamMemberValueType.Lenght), 6);
            // The joined member is split where the two met, at node 1, not at the column's far end 13.
            Assert.True(MemberWith(finder, 7).IsSplitOnBreakPoint(1));
            Assert.False(MemberWith(finder, 7).IsBreakPointExist(13));

            finder.RemoveMembers(new[] { column.Id });
            Assert.Null(finder.BeamMembers.GetById(column.Id));
            Assert.Contains(finder.RemovedBeamMembers, m => m.Id == column.Id);
            Assert.All(finder.Finders, f => Assert.Null(f.BeamMembers.GetById(column.Id)));
        }

        [Fact]
        public void SavesAndLoadsMembers()
        {
            var tools = CallerModel.Open("Selection", "deck_wall_tubes.txt");
            var finder = tools.BeamMemberFinder;
            finder.FindBeamMembers();
            var stream = new MemoryStream();
            Assert.True(finder.Save(new BinaryWriter(stream)));

            var loaded = Load(tools, stream);

            Assert.Equal(new[] { 7, 8 }, MemberWith(loaded, 8).ElementsIds.OrderBy(id => id).ToArray());
            Assert.Equal(3, loaded.BeamMembers.Count);
            Assert.Equal(3, loaded.LengthZ.BeamMembers.Count);
        }

        [Fact]
        public void DemoLicenceKeepsFiveMembers()
        {
            var tools = CallerModel.Open("Selection", "seven_tubes.txt");
            var finder = tools.BeamMemberFinder;
            Assert.True(ApplicationSession.GetInstance().IsDemoLicence);
            Assert.Equal(5, finder.FindBeamMembers());
            Assert.Equal(5, finder.BeamMembers.Count);
            Assert.Contains("DALTEDOR not licensed count limited: Beam members", CallerModel.Messages);

            // A saved list of seven members, as a licensed session writes it, loads five.
            foreach (var id in new[] { 6, 7 })
            {
                var element = tools.Model.Elements.GetById(id);
                finder.BeamMembers.Add(new BeamMember(id, "", new List<int> { id }, element.Nodes[0].Id, element.Nodes[1].Id,
                    new Location(element.Nodes[0].Xyz), new Location(element.Nodes[1].Xyz)));
            }
            var stream = new MemoryStream();
            finder.Save(new BinaryWriter(stream));
            Assert.Equal(5, Load(tools, stream).BeamMembers.Count);
        }

        [Fact]
        public void PicksAMemberByElement()
        {
            var tools = CallerModel.Open("Selection", "deck_wall_tubes.txt");
            var single = (BeamMemberFinderSingle)tools.BeamMemberFinder.LengthY;
            femap.FemapSession.PickIds = new[] { 8 };
            single.FindBeamMemberByElement();

            var member = Assert.Single(single.BeamMembers);
            Assert.Equal(new[] { 7, 8 }, member.ElementsIds.OrderBy(id => id).ToArray());
        }
    }
}
