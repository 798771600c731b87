/*
 * Checks beam-joint classification, joint serialization, and the finding of tubular and
 * rectangular connections on small frame models. JointFinder.FindAllJoints returns a count and
 * fills Joints, while ConnectionFinder.FindConnections fills Connections, which the tests cast to
 * BaseConnection to read the chord and braces. Each save-and-load test writes to a MemoryStream,
 * rewinds it, reads into a fresh object made by the same constructor or factory, and compares the
 * result with the original.
 */
using System.IO;
using System.Linq;
using DALTEDOR.ApplicationLevel;
using DALTEDOR.Model.ConnectionFinders;
using DALTEDOR.Model.ConnectionFinders.Connections;
using DALTEDOR.Model.Joints;
using DALTEDOR.Model.Recognition;
using ModelInterface;
using ModelInterface.ConnectionFinders.Connections;
using Xunit;

namespace DALTEDOR.Tests.Welds
{
    public class JointAndConnectionTests
    {
        [Fact]
        public void FindAllJointsClassifiesEachBeamNode()
        {
            var tools = CallerModel.Open("Welds", "frame.txt");

            // The returned count matches the five joints listed below, one per node.
            Assert.Equal(5, tools.JointFinder.FindAllJoints());

            var joints = tools.JointFinder.Joints.Values.OrderBy(j => j.NodeId).ToList();
            Assert.Equal(new[] { 2, 4, 6, 7, 8 }, joints.Select(j => j.NodeId));
            // The topologies and short codes line up node by node. Node 2 is 3D, node 4 is 2D with
            // the short form 2Dy, node 6 is 1D, and the free nodes 7 and 8 read F.
            Assert.Equal(new[] { "Joint3D", "Joint2D", "Joint1D", "Free", "Free" }, joints.Select(j => j.GetJointTypeTopology().ToString()));
            Assert.Equal(new[] { "3D", "2Dy", "1D", "F", "F" }, joints.Select(j => j.GetSingleTypeDescription()));
        }

        [Fact]
        public void JointSavedIsLoadedBack()
        {
            // Elements 3 and 5 carry the types Joint2Dy and Plate3D, which the description below
            // prints as "3[2Dy] 5[P3D] ", with a trailing space.
            var joint = new ComplexJoint(4, new[] { 3, 5 }, new[] { ElementJointType.Joint2Dy, ElementJointType.Plate3D }, false);
            var stream = new MemoryStream();
            joint.Save(new BinaryWriter(stream));
            stream.Position = 0;
            // The copy is created with the same node id 4, so only the element list, their types
            // and the flag have to come from the stream.
            var back = new ComplexJoint(4);
            back.LoadData(new BinaryReader(stream));

            Assert.True(back.IsEqual(joint));
            Assert.Equal("3[2Dy] 5[P3D] ", back.GetTypeOnElementsDescription(new[] { 3, 5 }.ToList()));
        }

        [Fact]
        public void ChordElementsBetweenTwoNodesFollowASlantedLine()
        {
            var tools = CallerModel.Open("Welds", "slanted_chord.txt");

            // The chord nodes lie on the line though their coordinates are not exact; the brace end
            // node 5 lies off it, within the box of the chord ends.
            var filter = new DALTEDOR.Entities.Items.EntitySet(new[] { 1, 2, 3, 4 });
            // Only elements 1 to 4 pass the filter, and the walk from node 1 to node 4 returns
            // elements 1, 2 and 3 in that order.
            Assert.Equal(new[] { 1, 2, 3 }, LineElementsRecognition.GetElementsBetween2Nodes(tools.Model, tools, 1, 4, filter));
        }

        [Fact]
        public void TubularKJointIsFoundAndSavedAndLoaded()
        {
            var tools = CallerModel.Open("Welds", "ktube.txt");

            tools.ConnectionFinder.FindConnections();

            // One K joint is found, with chord elements 1 and 2 and braces 4 and 5, each brace at
            // 45 degrees to six decimals and ending at nodes 5 and 6.
            var connection = (BaseConnection)Assert.Single(tools.ConnectionFinder.Connections);
            Assert.IsType<CircularConnection>(connection);
            Assert.Equal(ConnectionType.CircularOnly, connection.ConnectionType);
            Assert.Equal(new[] { 1, 2 }, connection.GetChord().Elements.Select(e => e.Id).OrderBy(e => e));
            Assert.Equal(new[] { 4, 5 }, connection.GetBraces().Select(b => b.ElementId).OrderBy(e => e));
            Assert.All(connection.GetBraces(), b => Assert.Equal(45, b.BraceAngle, 6));
            Assert.Equal(new[] { 5, 6 }, connection.GetBraces().Select(b => b.EndNodeId).OrderBy(n => n));
            // The sections as ktube.txt gives them: a tube's wall thickness is read from its property value 45.
            Assert.Equal("D = 200, t = 10", connection.GetChord().GetDescription());
            Assert.All(connection.GetBraces(), b => Assert.Equal("D = 100, t = 5", b.GetDescription()));

            var stream = new MemoryStream();
            Assert.True(connection.Save(new BinaryWriter(stream)));
            stream.Position = 0;
            // UpdateNumber is made equal to UpdateNumberWriteToFile before loading, so the read
            // runs under the same number used for writing.
            ApplicationSession.GetInstance().UpdateNumber = ApplicationSession.GetInstance().UpdateNumberWriteToFile;
            // The connection is rebuilt from its type alone, with id 0 and empty titles, so the
            // title check below proves the title came from the stream.
            var back = ConnectionFinder.CreateConnection(connection.ConnectionType, 0, "", "");
            Assert.True(back.LoadData(new BinaryReader(stream), tools.Model));

            // Position equal to Length shows that LoadData consumed every byte Save wrote.
            Assert.Equal(stream.Length, stream.Position);
            Assert.Equal(connection.Title, back.Title);
            Assert.Equal(new[] { 1, 2 }, back.GetChord().Elements.Select(e => e.Id).OrderBy(e => e));
            // Braces are compared as id@angle strings in their stored order, so the load must keep
            // brace order as well as the angles.
            Assert.Equal(connection.GetBraces().Select(b => b.ElementId + "@" + b.BraceAngle), back.GetBraces().Select(b => b.ElementId + "@" + b.BraceAngle));
        }

        [Fact]
        public void BraceSplitPastItsSecondNodeEndsAtItsFarEnd()
        {
            var tools = CallerModel.Open("Welds", "ktube_split_brace.txt");

            tools.ConnectionFinder.FindConnections();

            var connection = (BaseConnection)Assert.Single(tools.ConnectionFinder.Connections);
            // The split brace reports node 8, its far end, as its end node, alongside the other
            // brace's node 6.
            Assert.Equal(new[] { 6, 8 }, connection.GetBraces().Select(b => b.EndNodeId).OrderBy(n => n));
        }

        [Fact]
        public void BracesWithoutAnElementAreLeftOutOfThePlanes()
        {
            // In ktube.txt no brace stands near upright; in ktube_split_brace.txt brace 5 does.
            foreach (var file in new[] { "ktube.txt", "ktube_split_brace.txt" })
            {
                var tools = CallerModel.Open("Welds", file);
                tools.ConnectionFinder.FindConnections();
                var connection = (BaseConnection)Assert.Single(tools.ConnectionFinder.Connections);
                // With brace 4's element cleared, the grouping returns a single plane holding only
                // brace 5. This holds in both files, whatever the brace orientation.
                connection.GetBraces().Single(b => b.ElementId == 4).Element = null;

                Assert.Equal(new[] { 5 }, Assert.Single(connection.GetBracesByPlanes(tools.Model, 5, 10)));
            }
        }

        [Fact]
        public void RhsKJointTakesTheTallestMembersAsChord()
        {
            var tools = CallerModel.Open("Welds", "krhs.txt");

            tools.ConnectionFinder.FindConnections();

            // The braces tie on height and come first; both chord elements are still the chord.
            var connection = (BaseConnection)Assert.Single(tools.ConnectionFinder.Connections);
            Assert.IsType<RectangularBoxConnection>(connection);
            // Chord 3 and 4 against braces 1 and 2 confirms that the height tie did not pull a
            // brace into the chord.
            Assert.Equal(new[] { 3, 4 }, connection.GetChord().Elements.Select(e => e.Id).OrderBy(e => e));
            Assert.Equal(new[] { 1, 2 }, connection.GetBraces().Select(b => b.ElementId).OrderBy(e => e));
        }

        [Fact]
        public void TubularKJointEndsItsChordAtABoxBeam()
        {
            var tools = CallerModel.Open("Welds", "ktube_box_end.txt");

            // The box beam past node 3 is no tube, so the chord search stops there and finishes.
            tools.ConnectionFinder.FindConnections();

            // Despite the box beam, the one connection is still circular, and its chord is limited
            // to tubes 1 and 2.
            var connection = (BaseConnection)Assert.Single(tools.ConnectionFinder.Connections);
            Assert.IsType<CircularConnection>(connection);
            Assert.Equal(new[] { 1, 2 }, connection.GetChord().Elements.Select(e => e.Id).OrderBy(e => e));
            Assert.Equal(new[] { 4, 5 }, connection.GetBraces().Select(b => b.ElementId).OrderBy(e => e));
        }
    }
}
