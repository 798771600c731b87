/*
 * Computes a signed clear distance between two braces meeting a chord, measured along the chord
 * wall; positive means a gap and negative an overlap. CalculateGapBetweenBraces picks a
 * shape-specific routine by connection type. Each routine works the same way: it finds where each
 * brace axis meets the chord axis, slides that point along the brace toward its end node onto the
 * chord surface, and takes the distance between the two surface points. It then scales that
 * distance by two cosine corrections and subtracts each brace's half footprint. Every member is
 * static and no state is shared between calls; failures and unsupported types yield 0.
 */
using DALTEDOR.Model.ConnectionFinders.Brace;
using DALTEDOR.Model.ConnectionFinders.Chord;
using ModelInterface;
using ModelInterface.ConnectionFinders.Braces;
using ModelInterface.ConnectionFinders.Chords;
using DALTEDOR.ApplicationLevel;
using DALTEDOR.Collections.Collections.Entity;
using ModelInterface.Elements;
using ModelInterface.ConnectionFinders.Connections;
using ModelInterface.Node;
using System;
using System.Collections.Generic;
using System.Linq;
using DALTEDOR.Collections.Collections;

namespace DALTEDOR.Model.ConnectionFinders.Connections
{
    /// <summary>
    /// Holds no fields, so instances carry nothing; all callers use the static methods directly.
    /// </summary>
    public struct GapsCalculator
    {
        /// <summary>
        /// Method performs calculations of the gap or overlap parameters between braces.
        /// It calculates it across the chord internal wall in the direction of the braces axises.
        /// Works on any type of connection if in <paramref name="connectionType"/> proper types are set.
        /// </summary>
        /// <param name="model">Current working model.</param>
        /// <param name="brace1">First <paramref name="brace1"/> of the connection.</param>
        /// <param name="brace2">Second <paramref name="brace2"/> of the connection.</param>
        /// <param name="chord">Chord of the connection.</param>
        public static double CalculateGap2Braces(IModel model, IBrace brace1, IBrace brace2, IChord chord, HashSet<int> jointNodes, ConnectionType connectionType)
        {
            // Gathers the corner node ids of every chord element; adjacent elements share a node,
            // so the list holds duplicates until the next step.
            List<int> allChordNodes = [];
            for (int i = 0; i <= chord.Elements.Count - 1; i++)
                allChordNodes.AddRange(chord.Elements[i].GetCornerNodesIds());
            allChordNodes = allChordNodes.Distinct().ToList();
            // Delegates to the type switch; a result of 0 can mean touching braces, an unsupported
            // connection type or a caught failure.
            return CalculateGapBetweenBraces(model, brace1, brace2, allChordNodes, chord, jointNodes, connectionType);
        }

        #region Gaps calc
        /// <summary>
        /// Returns the normal of the plane through the chord's start and end points and one end of
        /// the first brace. Both chord points use the offsets of the first chord element only.
        /// </summary>
        private static double[] GetPlaneNormal(IModel model, IBrace firstBrace, IChord chord, HashSet<int> jointNodes)
        {
            INode startChordNode = InitializeChordStartEndNode(model, chord, out INode endChordNode);
            INode braceStartNode;
            double[] braceStartNodeOffset;
            // The brace end that is not a joint node is tried first; revert records that Nodes[0]
            // was used so the fallback can switch to Nodes[1], and the reverse.
            bool revert = false;
            if (!jointNodes.Contains(firstBrace.Element.Nodes[0].Id))
            {
                braceStartNode = firstBrace.Element.Nodes[0];
                braceStartNodeOffset = firstBrace.Element.EndAOffset;
                revert = true;
            }
            else
            {
                braceStartNode = firstBrace.Element.Nodes[1];
                braceStartNodeOffset = firstBrace.Element.EndBOffset;
            }
            double[] planeNormal = Common.Vector.GetSurfaceNormal(
                startChordNode.GetXyzOffset(chord.Elements[0].EndAOffset),
                endChordNode.GetXyzOffset(chord.Elements[0].EndBOffset),
                braceStartNode.GetXyzOffset(braceStartNodeOffset));
            // If the normal has any infinite or NaN component, the other brace end is used
            // instead. The second result is returned without being checked again.
            if (double.IsInfinity(planeNormal[0]) | double.IsInfinity(planeNormal[1]) | double.IsInfinity(planeNormal[2]) | double.IsNaN(planeNormal[0]) | double.IsNaN(planeNormal[1]) | double.IsNaN(planeNormal[2]))
            {
                if (revert)
                {
                    braceStartNode = firstBrace.Element.Nodes[1];
                    braceStartNodeOffset = firstBrace.Element.EndBOffset;
                }
                else
                {
                    braceStartNode = firstBrace.Element.Nodes[0];
                    braceStartNodeOffset = firstBrace.Element.EndAOffset;
                }
                planeNormal = Common.Vector.GetSurfaceNormal(
                    startChordNode.GetXyzOffset(chord.Elements[0].EndAOffset),
                    endChordNode.GetXyzOffset(chord.Elements[0].EndBOffset),
                    braceStartNode.GetXyzOffset(braceStartNodeOffset));
            }
            return planeNormal;
        }

        /// <summary>
        /// Returns the unit direction of the brace pointing from its joint end toward its other
        /// end, with each node's end offset added to its coordinates.
        /// </summary>
        private static double[] GetBraceVector(IBrace brace, HashSet<int> jointNodes)
        {
            INode braceStartNode, braceEndNode;
            double[] braceStartNodeOffset, braceEndNodeOffset;


            // When Nodes[0] is a joint node the element's own A-to-B order is kept; otherwise the
            // ends are swapped, so the vector always starts at the joint side.
            if (jointNodes.Contains(brace.Element.Nodes[0].Id))
            {
                braceStartNode = brace.Element.Nodes[0];
                braceEndNode = brace.Element.Nodes[1];
                braceStartNodeOffset = brace.Element.EndAOffset;
                braceEndNodeOffset = brace.Element.EndBOffset;
            }
            else
            {
                braceStartNode = brace.Element.Nodes[1];
                braceEndNode = brace.Element.Nodes[0];
                braceStartNodeOffset = brace.Element.EndBOffset;
                braceEndNodeOffset = brace.Element.EndAOffset;
            }

            double[] braceVector = new[]
            {
                braceEndNode.X +  braceEndNodeOffset[0] - (braceStartNode.X + braceStartNodeOffset[0]),
                braceEndNode.Y + braceEndNodeOffset[1] - (braceStartNode.Y + braceStartNodeOffset[1]),
                braceEndNode.Z + braceEndNodeOffset[2] - (braceStartNode.Z + braceStartNodeOffset[2])
            };
            Common.Vector.NormalizeVector(ref braceVector);
            return braceVector;
        }

        /// <summary>
        /// Moves a point toward a second point by chordRadius / sin(braceAngle), the length along a
        /// brace axis that is inclined at that angle to the chord axis between the chord axis and a
        /// surface at chordRadius from it. Example: radius 50 and a 30° brace give 50 / 0.5 = 100;
        /// a 90° brace gives 50.
        /// </summary>
        private static double[] MovePointAtDistanceAlongTheVector(double[] pointOfIntersectionToMove, double[] secondNodeToMove,
            double chordRadius, double braceAngle)
        {
            double[] vectorOfIntersectionAndSecondNode = Common.Vector.GetVectorOfTwoPoints(pointOfIntersectionToMove,
                    secondNodeToMove) ;
            Common.Vector.NormalizeVector(ref vectorOfIntersectionAndSecondNode);
            // A brace angle of zero makes the sine zero and the distance infinite; the angle is
            // taken in radians.
            double chordRadiusDividedBySinOfTheBraceAngle = chordRadius / Math.Sin(braceAngle);

            return new[]
            {
                pointOfIntersectionToMove[0] + vectorOfIntersectionAndSecondNode[0] *chordRadiusDividedBySinOfTheBraceAngle,
                pointOfIntersectionToMove[1] + vectorOfIntersectionAndSecondNode[1] *chordRadiusDividedBySinOfTheBraceAngle,
                pointOfIntersectionToMove[2] + vectorOfIntersectionAndSecondNode[2] *chordRadiusDividedBySinOfTheBraceAngle
            };
        }

        /// <summary>
        /// Method calculates the distance between two braces of a joint alongside the chord external plate.
        /// </summary>
        /// <param name="model">Current working model.</param>
        /// <param name="brace1">Brace 1.</param>
        /// <param name="brace2">Brace 2.</param>
        /// <param name="allchordNodes">List of all chord node ids.</param>
        /// <param name="chord">Chord.</param>
        /// <param name="connectionType">Type of the connection: RHS, CHS bot, RHS top.</param>
        public static double CalculateGapBetweenBraces(IModel model, IBrace brace1, IBrace brace2,
            List<int> allchordNodes, IChord chord, HashSet<int> jointNodes, ConnectionType connectionType)
        {
            // Any exception thrown below, including an invalid cast of a brace or chord to the
            // shape the case expects, is logged, shown as an error message, and turned into 0.
            try
            {
                switch (connectionType)
                {
                    // Only the circular case casts the chord up front; its routine then decides
                    // between two circular chord kinds.
                    case ConnectionType.CircularOnly:
                        return CalculateCircularConnectionOffsets(model, brace1, brace2, (BaseChord)chord, jointNodes);
                    // Combined shapes and I-beams share one routine that takes half of GetHeight()
                    // as every radius.
                    case ConnectionType.CombinedShapes:
                        return CalculateCombinedConnection(model, brace1, brace2, chord, jointNodes);
                    case ConnectionType.RectangularBoxOnly:
                        return CalculateRectangularConnection(model, (BraceRectangularTube)brace1,
                            (BraceRectangularTube)brace2, (ChordRectangularTube)chord, jointNodes);
                    case ConnectionType.IbeamOnly:
                        return CalculateCombinedConnection(model, brace1, brace2, chord, jointNodes);
                    // Connection types not listed here produce no gap calculation and return 0.
                    default:
                        return 0d;
                }
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
                SharedResources.Message.Msg.Errors($"Gap calculations failed. {Environment.NewLine}{ex.Message}", false);
                return 0;         
            }
        }
        /// <summary>
        /// Gap for circular sections: the chord radius is taken per brace from GetMaximumRadius,
        /// and the brace radius from the brace's Radius property.
        /// </summary>
        private static double CalculateCircularConnectionOffsets(IModel model, IBrace brace1, IBrace brace2,
            BaseChord chord, HashSet<int> jointNodes)
        {
            INode startChordNode = InitializeChordStartEndNode(model, chord,out var endChordNode);
            
            // Zero-filled offsets stay in place when CalculateStartEndChordOffsets finds no unique
            // chain element for a node.
            double[] startChordNodeOffset = new double[3];
            double[] endChordNodeOffset = new double[3];
            CalculateStartEndChordOffsets(model, ref startChordNodeOffset, ref endChordNodeOffset, chord.ChordStartNodeId, chord.ChordEndNodeId, chord.ElementsIDs);
            double chordRadiusBr1 = 0;
            double chordRadiusBr2 = 0;
            double radiusBr1 = 0;
            double radiusBr2 = 0;
            // A chord that is not Chord.Chord must be a ChordCircularTube with BraceCircularTube
            // braces; otherwise these casts throw and the caller returns 0.
            if (chord as Chord.Chord == null)
            {
                chordRadiusBr1 = ((ChordCircularTube) chord).GetMaximumRadius(model, brace1.Element);
                chordRadiusBr2 = ((ChordCircularTube) chord).GetMaximumRadius(model, brace2.Element);
                radiusBr1 = ((BraceCircularTube) brace1).Radius;
                radiusBr2 = ((BraceCircularTube) brace2).Radius;
            }
            else
            {
                chordRadiusBr1 = ((Chord.Chord)chord).GetMaximumRadius(model, brace1.Element);
                chordRadiusBr2 = ((Chord.Chord) chord).GetMaximumRadius(model, brace2.Element);
                radiusBr1 = ((Brace.Brace)brace1).Radius;
                radiusBr2 = ((Brace.Brace)brace2).Radius;
            }

            // Each brace's EndNodeId node, with the brace end offset, is the target that the
            // surface point is slid toward.
            INode br1Node=model.Nodes.GetById(brace1.EndNodeId);
            INode br2Node=model.Nodes.GetById(brace2.EndNodeId);
            double[] pointOfIntersectionBr2;
            // Both brace axes are intersected with the same chord axis, which runs from the chord
            // start node to its end node with their offsets.
            double[] pointOfInterscetionBr1 = CalculateIntersectionsOfBracesAndChordXAxises(model, chord, brace1, startChordNode,startChordNodeOffset, endChordNode, endChordNodeOffset, brace2,
                out pointOfIntersectionBr2);

            // Shifts each axis intersection onto the chord wall by chordRadius / sin(angle), so
            // the distance measured next is taken between the two points where the brace axes
            // cross the chord surface.
            double[] pointOfIntersectionBr1MovedOnTheChordPlane = MovePointAtDistanceAlongTheVector(pointOfInterscetionBr1,
                br1Node.GetXyzOffset(brace1.EndNodeOffset),
                chordRadiusBr1,
                brace1.BraceAngleInRadians);
            double[] pointOfIntersectionBr2MovedOnTheChordPlane = MovePointAtDistanceAlongTheVector(pointOfIntersectionBr2,
                br2Node.GetXyzOffset(brace2.EndNodeOffset),
                chordRadiusBr2, 
                brace2.BraceAngleInRadians);

            double gap = Common.Vector.Length(pointOfIntersectionBr1MovedOnTheChordPlane, pointOfIntersectionBr2MovedOnTheChordPlane);
            #region angle of two braces corrections
            // Projection out of the chord-and-first-brace plane: multiplying by the cosine of
            // brace 2's angle to that plane shortens the distance when brace 2 lies outside it,
            // and leaves it unchanged when brace 2 is in the plane.
            double[] planeNormal = GetPlaneNormal(model, brace1, chord, jointNodes);
            double[] braceVector = GetBraceVector(brace2, jointNodes);                                   
            double angleBetweenPlaneAndBrace = Common.Vector.AngleBetweenSurfaceAndLine(planeNormal, braceVector);                        
            gap = Math.Abs(gap * Math.Cos(angleBetweenPlaneAndBrace));

            // Only the first chord element gives the chord axis direction for the next projection;
            // a null first element ends the calculation with 0.
            IShapeElement chordElement = chord.Elements[0];
            if (chordElement == null)
                return 0;           
            #endregion
            #region angle of Brace 1 and Brace 2 toe-to-toe corrections
            // Projects the distance onto the chord axis. Example: a raw distance of 120 whose line
            // runs 20° from the chord X axis keeps 120 × cos 20° ≈ 112.8.
            double vectorBr1Br2=Common.Vector.AngleBetweenVectors(Common.Vector.GetVectorOfTwoPoints(pointOfIntersectionBr1MovedOnTheChordPlane, pointOfIntersectionBr2MovedOnTheChordPlane),chordElement.GetXAxisWithOffset());
            gap = Math.Abs(gap * Math.Cos(vectorBr1Br2));                        
            #endregion
            
            // Half footprint of each brace along the chord, radius / sin(angle). Example: radius
            // 30 at 60° gives 30 / 0.866 ≈ 34.64.
            double br1RadiusAndAngle = radiusBr1 / Math.Sin(brace1.BraceAngleInRadians);
            double br2RadiusAndAngle = radiusBr2 / Math.Sin(brace2.BraceAngleInRadians);                                    
            
            // Equals gap minus both half footprints. Example: two 34.64 halves and a projected gap
            // of 100 give 30.72, a clear gap; a gap of 60 gives −9.28, an overlap.
            return -(br1RadiusAndAngle + br2RadiusAndAngle - gap);

        }
        /// <summary>
        /// Same steps as the circular routine, but sizes come from GetHeight(), so chord and braces
        /// of any shape can be combined.
        /// </summary>
        private static double CalculateCombinedConnection(IModel model, IBrace brace1, IBrace brace2,
            IChord chord, HashSet<int> jointNodes)
        {
            INode startChordNode = InitializeChordStartEndNode(model, chord, out var endChordNode);

            double[] startChordNodeOffset = new double[3];
            double[] endChordNodeOffset = new double[3];                       
            CalculateStartEndChordOffsets(model, ref startChordNodeOffset, ref endChordNodeOffset,
                chord.ChordStartNodeId, chord.ChordEndNodeId, chord.ElementsIDs);

            // Half the chord height stands in for the chord radius for both braces, since the
            // value doesn't depend on which brace is measured.
            double chordRadiusBr1 = chord.GetHeight() / 2;
            double chordRadiusBr2 = chord.GetHeight() / 2;

            double radiusBr1 = brace1.GetHeight() / 2;
            double radiusBr2 = brace2.GetHeight() / 2;

            INode br1Node=model.Nodes.GetById(brace1.EndNodeId);
            INode br2Node=model.Nodes.GetById(brace2.EndNodeId);

            double[] pointOfIntersectionBr2;
            double[] pointOfInterscetionBr1 = CalculateIntersectionsOfBracesAndChordXAxises(model, chord, brace1,
                startChordNode,
                startChordNodeOffset, endChordNode, endChordNodeOffset, brace2, out pointOfIntersectionBr2);

            double[] pointOfIntersectionBr1MovedOnTheChordPlane = MovePointAtDistanceAlongTheVector(pointOfInterscetionBr1,
                br1Node.GetXyzOffset(brace1.EndNodeOffset),
                chordRadiusBr1,
                brace1.BraceAngleInRadians);
            double[] pointOfIntersectionBr2MovedOnTheChordPlane = MovePointAtDistanceAlongTheVector(pointOfIntersectionBr2,
                br2Node.GetXyzOffset(brace2.EndNodeOffset),
                chordRadiusBr2, 
                brace2.BraceAngleInRadians);

            double gap = Common.Vector.Length(pointOfIntersectionBr1MovedOnTheChordPlane, pointOfIntersectionBr2MovedOnTheChordPlane);
            #region angle of two braces corrections
            double[] planeNormal = GetPlaneNormal(model, brace1, chord, jointNodes);
            double[] braceVector = GetBraceVector(brace2, jointNodes);
            double angleBetweenPlaneAndBrace = Common.Vector.AngleBetweenSurfaceAndLine(planeNormal, braceVector);                        
            gap = Math.Abs(gap * Math.Cos(angleBetweenPlaneAndBrace));

            IShapeElement chordElement = chord.Elements[0];
            if (chordElement == null)
                return 0;           
            #endregion
            #region angle of Brace 1 and Brace 2 toe-to-toe corrections
            double vectorBr1Br2 = Common.Vector.AngleBetweenVectors(Common.Vector.GetVectorOfTwoPoints(
                pointOfIntersectionBr1MovedOnTheChordPlane, pointOfIntersectionBr2MovedOnTheChordPlane), chordElement.GetXAxisWithOffset());
            gap = Math.Abs(gap * Math.Cos(vectorBr1Br2));
            #endregion

            double br1RadiusAndAngle = radiusBr1 / Math.Sin(brace1.BraceAngleInRadians);
            double br2RadiusAndAngle = radiusBr2 / Math.Sin(brace2.BraceAngleInRadians);

            return -(br1RadiusAndAngle + br2RadiusAndAngle - gap);
        }

        /// <summary>
        /// Same steps as the other routines for rectangular tubes, using half of each section's
        /// Height property as the radius.
        /// </summary>
        private static double CalculateRectangularConnection(IModel model, BraceRectangularTube brace1, BraceRectangularTube brace2, ChordRectangularTube chord, HashSet<int> jointNodes)
        {

            INode startChordNode = InitializeChordStartEndNode(model, chord, out var  endChordNode);


            double[] startChordNodeOffset = new double[3];
            double[] endChordNodeOffset = new double[3];
            
            CalculateStartEndChordOffsets(model, ref startChordNodeOffset, ref endChordNodeOffset, chord.ChordStartNodeId, chord.ChordEndNodeId, chord.ElementsIDs);

            double chordRadiusBr1 = 0;
            double chordRadiusBr2 = 0;
            double radiusBr1 = 0;
            double radiusBr2 = 0;

            // The chord's half height is used for both braces, and each brace's half height
            // becomes its footprint radius in the final subtraction.
            chordRadiusBr1 = chord.Height / 2;
            chordRadiusBr2 = chord.Height / 2;            
            radiusBr1 = brace1.Height / 2;
            radiusBr2 = brace2.Height / 2;

            INode br1Node=model.Nodes.GetById(brace1.EndNodeId);
            INode br2Node=model.Nodes.GetById(brace2.EndNodeId);
            double[] pointOfIntersectionBr2;
            double[] pointOfInterscetionBr1 = CalculateIntersectionsOfBracesAndChordXAxises(model, chord, brace1, startChordNode,
               startChordNodeOffset,  endChordNode, endChordNodeOffset, brace2, out pointOfIntersectionBr2);

            double[] pointOfIntersectionBr1MovedOnTheChordPlane = MovePointAtDistanceAlongTheVector(pointOfInterscetionBr1, br1Node.GetXyzOffset(brace1.EndNodeOffset),
                chordRadiusBr1, brace1.BraceAngleInRadians);
            double[] pointOfIntersectionBr2MovedOnTheChordPlane = MovePointAtDistanceAlongTheVector(pointOfIntersectionBr2, br2Node.GetXyzOffset(brace2.EndNodeOffset),
                chordRadiusBr2, brace2.BraceAngleInRadians);

            double gap = Common.Vector.Length(pointOfIntersectionBr1MovedOnTheChordPlane, pointOfIntersectionBr2MovedOnTheChordPlane);
            #region angle of two braces corrections
            double[] planeNormal = GetPlaneNormal(model, brace1, chord, jointNodes);
            double[] braceVector = GetBraceVector(brace2, jointNodes);
            double angleBetweenPlaneAndBrace = Common.Vector.AngleBetweenSurfaceAndLine(planeNormal, braceVector);                                            
            gap = Math.Abs(gap * Math.Cos(angleBetweenPlaneAndBrace)); 

            IShapeElement chordElement = chord.Elements[0];
            if (chordElement == null)
                return 0;           
            #endregion
            #region angle of Brace 1 and Brace 2 toe-to-toe corrections
            double vectorBr1Br2=Common.Vector.AngleBetweenVectors(Common.Vector.GetVectorOfTwoPoints(pointOfIntersectionBr1MovedOnTheChordPlane, pointOfIntersectionBr2MovedOnTheChordPlane),chordElement.GetXAxisWithOffset());
            gap = Math.Abs(gap * Math.Cos(vectorBr1Br2));            
            #endregion

            double br1RadiusAndAngle = radiusBr1 / Math.Sin(brace1.BraceAngleInRadians);
            double br2RadiusAndAngle = radiusBr2 / Math.Sin(brace2.BraceAngleInRadians);
            
            return -(br1RadiusAndAngle + br2RadiusAndAngle - gap);
        }

        /// <summary>
        /// Calculates the intersections of braces and chord X axis.
        /// </summary>
        private static double[] CalculateIntersectionsOfBracesAndChordXAxises(IModel model, IChord chord, IBrace br1, INode startChordNode,
            double[] chordStartNodeOffset, INode endChordNode, double[] chordEndNodeOffset, IBrace br2, out double[] pointOfIntersectionBr2)
        {
            // Corner nodes of the chord elements decide which closest point to keep when the axes
            // don't meet.
            List<int> cornerNodes=model.GetCornerNodesByElements(chord.ElementsIDs).ToList();
            double[] pointOfInterscetionBr1 = null;
            // Both lines are built from element end nodes with end offsets applied; a null result
            // means no intersection was found.
            Common.CFunctionsCurvesAndPoints.LineLineIntersection(ref pointOfInterscetionBr1,
              br1.Element.Nodes[0].GetXyzOffset(br1.Element.EndAOffset), br1.Element.Nodes[1].GetXyzOffset(br1.Element.EndBOffset),
              startChordNode.GetXyzOffset(chordStartNodeOffset), endChordNode.GetXyzOffset(chordEndNodeOffset));
            if(pointOfInterscetionBr1==null)  //should never resolve to true...                  
            {
                double[] closestPointOnBr1 = new double[3];
                double[] closestPointOnChord = new double[3];
                Common.CFunctionsCurvesAndPoints.ClosestPointsOnTwoLines(ref closestPointOnBr1, ref closestPointOnChord,
                   br1.Element.Nodes[0].GetXyzOffset(br1.Element.EndAOffset), br1.Element.Nodes[1].GetXyzOffset(br1.Element.EndBOffset),
                    startChordNode.GetXyzOffset(chordStartNodeOffset), endChordNode.GetXyzOffset(chordEndNodeOffset));                
                // Fallback for axes that don't meet: if brace 1's first node is not a chord corner
                // node, the closest point on the chord is used, otherwise the closest point on the
                // brace.
                pointOfInterscetionBr1 = cornerNodes.IndexOf(br1.Element.Nodes[0].Id) == -1 ? closestPointOnChord : closestPointOnBr1;
            }
            

            // The second intersection goes to the out parameter, and the first is the return
            // value.
            pointOfIntersectionBr2 = null;
            Common.CFunctionsCurvesAndPoints.LineLineIntersection(ref pointOfIntersectionBr2,
               br2.Element.Nodes[0].GetXyzOffset(br2.Element.EndAOffset), br2.Element.Nodes[1].GetXyzOffset(br2.Element.EndBOffset),
               startChordNode.GetXyzOffset(chordStartNodeOffset), endChordNode.GetXyzOffset(chordEndNodeOffset));
            if(pointOfIntersectionBr2==null)   //should never resolve to true...
            {
                double[] closestPointOnBr2 = new double[3];
                double[] closestPointonChord = new double[3];
                Common.CFunctionsCurvesAndPoints.ClosestPointsOnTwoLines(ref closestPointOnBr2, ref closestPointonChord,
                   br2.Element.Nodes[0].GetXyzOffset(br2.Element.EndAOffset), br2.Element.Nodes[1].GetXyzOffset(br2.Element.EndBOffset),
                    startChordNode.GetXyzOffset(chordStartNodeOffset), endChordNode.GetXyzOffset(chordEndNodeOffset));
                // Same fallback rule as for brace 1, applied to brace 2's first node.
                pointOfIntersectionBr2 = cornerNodes.IndexOf(br2.Element.Nodes[0].Id) == -1 ? closestPointonChord : closestPointOnBr2;
            }

            return pointOfInterscetionBr1;
        }

        /// <summary>
        /// Initializes chord start and end nodes.
        /// </summary>
        internal static INode InitializeChordStartEndNode(IModel model, IChord chord, out INode endChordNode)
        {
            // Looks up the chord's stored start and end node ids in the model.
            INode startChordNode = model.Nodes.GetById(chord.ChordStartNodeId);
            endChordNode = model.Nodes.GetById(chord.ChordEndNodeId);

            // If either lookup fails, both ends are replaced by the two nodes of the first chord
            // element, so the pair always comes from one source.
            if (startChordNode==null || endChordNode==null) 
            {
                startChordNode = chord.Elements[0].Nodes[0];
                endChordNode = chord.Elements[0].Nodes[1];
            }
            return startChordNode;
        }

        /// <summary>
        /// Finds the end offsets for the chord's start and end nodes. The ref arrays are
        /// overwritten with an element's end offset, or with a fresh zero vector when no unique
        /// element is found.
        /// </summary>
        public static void CalculateStartEndChordOffsets(IModel model, ref double[] startNodeOFsset, ref double[] endNodeOFfset,
           int chordStartNodeId, int chordEndNodeId, List<int> elementsChain)
        {
            IShapeElement elementWithStartNode = null;
            IShapeElement elementWithEndNode = null;

            #region Extracting elements with given nodes
            // A node id of 0 is treated as unset, so its offset array is left as passed in.
            if (chordStartNodeId != 0)
            {
                // Keeps only the elements at this node that belong to the chord chain.
                int[] commonElementsWithNode = model.ElementsInNode[chordStartNodeId].Intersect(elementsChain).ToArray();
                // Exactly one chain element at a node marks it as a chain end; an interior node
                // lies on two chain elements and gets a zero offset below.
                if (commonElementsWithNode.Length == 1)
                {
                    elementWithStartNode = model.Elements.GetById(commonElementsWithNode[0]) as IShapeElement;
                }
            }

            if (chordEndNodeId != 0)
            {
                int[] commonElementsWithNode = model.ElementsInNode[chordEndNodeId].Intersect(elementsChain).ToArray();
                if (commonElementsWithNode.Length == 1)
                {
                    elementWithEndNode = model.Elements.GetById(commonElementsWithNode[0]) as IShapeElement;
                }
            }
            #endregion

            #region Extraction offsets      
            if (elementWithStartNode != null)
            {
                // The node's position among the element's corner nodes selects the offset: index 0
                // means end A, and any other index means end B.
                int nodeIndex = elementWithStartNode.GetCornerNodesIds().ToList().IndexOf(chordStartNodeId);
                // If the node is not among the element's corner nodes, the start offset keeps the
                // caller's value.
                if (nodeIndex != -1)
                    startNodeOFsset = nodeIndex == 0 ? elementWithStartNode.EndAOffset : elementWithStartNode.EndBOffset;
            }
            else
            {
                // No unique element at the start node, including an unset id, gives a zero offset.
                startNodeOFsset = new double[3];
            }

            if (elementWithEndNode != null)
            {
                int nodeIndex = elementWithEndNode.GetCornerNodesIds().ToList().IndexOf(chordEndNodeId);
                // A node missing from the corner list ends the method here, leaving the end offset
                // as passed in.
                if (nodeIndex == -1)
                    return;
                endNodeOFfset = nodeIndex == 0 ? elementWithEndNode.EndAOffset : elementWithEndNode.EndBOffset;
            }
            else
            {
                // No unique element at the end node gives a zero offset.
                endNodeOFfset = new double[3];
            }
            #endregion

        }
        #endregion

    }
}
