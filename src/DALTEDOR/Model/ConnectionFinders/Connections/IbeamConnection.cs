/*
 * Splits the elements that meet at one joint into a chord, made of one or more elements, and upper
 * and lower sets of braces, for flanged sections whose shapes expose a web thickness.
 * CalculateParameters ranks the connection's elements by their section dimensions, read relative
 * to the connection plane. It passes the best-ranked ones as chord candidates to
 * GetChordsAndBraces, which picks the chord by joint-node connectivity and sorts the rest into
 * braces by their angle to it. SplitBraces then assigns braces to a side by where their far ends
 * lie relative to the chord line, and AnalyzeBraces orders each side along the chord and sets the
 * brace angles. Clone and Edit copy the chord and both brace lists, and
 * RecalculateConnectionParameters repeats the splitting and angle steps for a chord and brace ids
 * supplied by the caller.
 */
using Common;
using Entity.Props;
using Entity.Shapes;
using ModelInterface;
using ModelInterface.ConnectionFinders.Connections;
using DALTEDOR.Collections.Collections.Entity;
using DALTEDOR.Model.ConnectionFinders.Chord;
using System;
using System.Collections.Generic;
using System.Linq;
using SChord = DALTEDOR.Model.ConnectionFinders.Chord.ChordIBeam;
using SBrace = DALTEDOR.Model.ConnectionFinders.Brace.BraceIBeam;
using ModelInterface.Elements;
using ModelInterface.Node;
using ModelInterface.ConnectionFinders.Chords;
using ModelInterface.Property;

namespace DALTEDOR.Model.ConnectionFinders.Connections
{
  public class IbeamConnection : Connection<SBrace, SChord>
  {
    public override ConnectionType ConnectionType { get => ConnectionType.IbeamOnly; }

    public IbeamConnection(int id, string title, string description, List<int> elementIDs, HashSet<int> jointNodes) : base(id, title, description, elementIDs, jointNodes)
    {
    }

    public IbeamConnection(int id, string title, string description) : base(id, title, description)
    {
    }

    /// <summary>
    /// The chord and each brace are cloned one by one and added to the new instance's lists in
    /// their original order. Element ids and joint nodes go to the constructor, and the overlapping
    /// flag is copied last.
    /// </summary>
    public override IEntityId Clone()
    {
        IbeamConnection newConn = new IbeamConnection(Id, Title, Description, _elementIds, JointNodes)
        {
            Chord = Chord?.CloneDirectT(),
        };
        for (int i = 0; i <= UpperBraces.Count - 1; i++)
        {
            newConn.UpperBraces.Add((SBrace)UpperBraces[i].Clone());
        }
        for (int i = 0; i <= LowerBraces.Count - 1; i++)
        {
            newConn.LowerBraces.Add((SBrace)LowerBraces[i].Clone());
        }
        newConn.IsConstantOverlappingSet = IsConstantOverlappingSet;
        return newConn;
    }
    /// <summary>
    /// Takes over the source connection's state after the base class has copied its part. Element
    /// ids are copied in order into the existing list, the joint node set is replaced by a new set,
    /// and the chord and braces are replaced by clones of the source's. The cast throws
    /// InvalidCastException if the source is another connection type.
    /// </summary>
    public override void Edit(IEntityId sourceEntity)
    {
        base.Edit(sourceEntity);
        IbeamConnection sourceConn = (IbeamConnection)sourceEntity;
        _elementIds.Clear();
        for (int i = 0; i <= sourceConn._elementIds.Count - 1; i++)
        {
            _elementIds.Add(sourceConn._elementIds[i]);
        }
        _jointNodesIds.Clear();
        _jointNodesIds = new HashSet<int>(sourceConn.JointNodes);
        Chord = (SChord)sourceConn.Chord?.Clone();
        UpperBraces.Clear();
        for (int i = 0; i <= sourceConn.UpperBraces.Count - 1; i++)
        {
            UpperBraces.Add((SBrace)sourceConn.UpperBraces[i].Clone());
        }
        LowerBraces.Clear();
        for (int i = 0; i <= sourceConn.LowerBraces.Count - 1; i++)
        {
            LowerBraces.Add((SBrace)sourceConn.LowerBraces[i].Clone());
        }
        IsConstantOverlappingSet = sourceConn.IsConstantOverlappingSet;
    }

    /// <summary>
    /// Finds chord candidates and hands them, together with all shaped elements, to
    /// GetChordsAndBraces. Each element's section is read as an outer dimension OB and a second
    /// dimension, both derived from the property's Height and Width.
    /// </summary>
    public override void CalculateParameters(IModel model, bool calculateCan, double chordMaximumAngle)
    {
      // A connection that already has upper braces keeps its result, so the whole search runs only
      // while no upper braces exist.
      if (UpperBraces.Count > 0) return;

      Chord = null;
      UpperBraces.Clear();
      LowerBraces.Clear();

      // These are running maxima for the three ranking keys: OB, the second dimension, and the web
      // thickness of the A flange shape. The two flags record which key decided the last tie, and
      // that choice selects the filter used in the second pass.
      var maxOB = double.MinValue;
      var maxHeight = double.MinValue;
      var maxWidth = double.MinValue;
      List<IShapeElement> chordElements = new List<IShapeElement>();
      bool findByOB = false;
      bool findByWidth = false;

      // The plane normal defaults to the first element's Y axis, so _elementIds must hold at least
      // one id. It is replaced below when three distinct corner nodes are available.
      var x = model.Elements.GetById(_elementIds[0]) as IShapeElement;
      double[] plane = x?.YAxis;

      // Distinct corner nodes of all connection elements. The surface normal through the first
      // three of them is taken as the connection plane.
      var nodes = model.Elements.GetEntities(_elementIds).SelectMany(e => e.GetCornerNodes()).Distinct().ToArray();
      if (nodes.Length > 2)
      {
          plane = Vector.GetSurfaceNormal(nodes[0].Xyz, nodes[1].Xyz, nodes[2].Xyz);
      }

      foreach (var elementId in _elementIds)
      {
        var element = model.Elements.GetById(elementId) as IShapeElement;
        if (element == null) continue;

        // An element counts as turned when its Y axis lies within 45 degrees of the plane normal,
        // that is, at an angle below 45 or above 135. Its Width then serves as OB and its Height
        // as the second dimension; an element at 30 degrees, for example, uses Width as OB. A
        // missing shaped property gives 0 for both.
        bool isBuckled = false;
        if (plane != null)
        {
            var el = element.YAxis;
            double angle = Vector.AngleBetweenVectorsInDegrees(plane, el);
            if (!(angle >= 45 && angle <= 135))
            {
                isBuckled = true;
            }
        }

        var parameters = element.Property as IShapedProperty;
        double OB = (isBuckled   == false ? parameters?.Height : parameters?.Width) ?? 0;
        double Height = (isBuckled == false ? parameters?.Width : parameters?.Height) ?? 0;

        var shapeA = parameters?.ShapeA as IShapeFlange;
        if (OB > maxOB)
        {
          maxOB = OB;
          findByOB = false;
          // A new maximum OB starts a fresh tie-break, so the height and web thickness maxima are
          // reset and the element is still added to chordElements.
          maxHeight = double.MinValue;
          maxWidth = double.MinValue;
          findByWidth = false;
        }
        else if (OB.IsEqual(maxOB))
        {
          // A tie on OB is decided by the second dimension. findByWidth makes the second pass keep
          // the elements whose second dimension equals maxHeight.
          if (Height > maxHeight)
          {
            maxHeight = Height;
            findByWidth = true;
            findByOB = false;
          }
          else if (Height.IsEqual(maxHeight))
          {
            // A tie on both OB and the second dimension is decided by the A shape's web thickness.
            // A shape that is not a flange counts as thickness 0.
            var webThickness = shapeA?.WebThickness ?? 0;
            if (webThickness > maxWidth)
            {
              maxWidth = webThickness;
              findByWidth = false;
              findByOB = true;
            }
          }
        }

        chordElements.Add(element);
      }
      
      // Every resolved shape element was added above, so this returns only when no id resolves to
      // a shape element.
      if (chordElements.Count == 0) return;

      var allChordElements = new List<IShapeElement>();
      // The second pass re-derives each element's dimensions the same way and keeps those matching
      // the deciding maximum: web thickness when findByOB is set, the second dimension when
      // findByWidth is set, otherwise OB. Iterating backwards leaves the candidates in reverse
      // element order.
      for (int i = chordElements.Count - 1; i >= 0; i += -1)
      {
        var parameters = chordElements[i].Property as IShapedProperty;

        bool isBuckled = false;
        if (plane != null)
        {
            var el = chordElements[i].YAxis;
            double angle = Vector.AngleBetweenVectorsInDegrees(plane, el);
            if (!(angle >= 45 && angle <= 135))
            {
                isBuckled = true;
            }
        }

        double OB = (isBuckled == false ? parameters?.Height : parameters?.Width) ?? 0;
        double Height = (isBuckled == false ? parameters?.Width : parameters?.Height) ?? 0;
        var shapeA = parameters?.ShapeA as IShapeFlange;
        if (findByOB)
        {
          // An element whose A shape is not a flange yields null here and is never kept.
          if (shapeA?.WebThickness.IsEqual(maxWidth) == true)
          {
            allChordElements.Add(chordElements[i]);
          }
        }
        else if (findByWidth)
        {
          if (Height.IsEqual(maxHeight))
          {
            allChordElements.Add(chordElements[i]);
          }
        }
        else
        {
          if (OB.IsEqual(maxOB))
          {
            allChordElements.Add(chordElements[i]);
          }
        }
      }

      // The candidates are the list searched for a chord, and every shaped element is the pool
      // from which chord pieces and braces are drawn.
      GetChordsAndBraces(model, allChordElements, chordElements, calculateCan, chordMaximumAngle);
    }
        
    /// <summary>
    /// Repeats a chord search at most once per candidate and stops early once the chord holds two
    /// or more elements. Each round takes the next unused candidate that has a non-joint corner
    /// node sharing exactly one connection element with a joint node. That shared element becomes
    /// the chord seed, and the vector from the candidate's corner to the joint node, both shifted
    /// by end offsets, becomes the chord direction.
    /// </summary>
    public void GetChordsAndBraces(IModel model, List<IShapeElement> chordElements, List<IShapeElement> allElements, bool calculateCan, double chordMaximumAngle)
    {
        List<IShapeElement> chordsElements = new List<IShapeElement>();

        int iteration = 0;
        // Marks candidates already used as a search start, indexed like chordElements. It is sized
        // by allElements, which is at least as long because the candidates are taken from it.
        bool[] isExcluded = new bool[allElements.Count];

        List<IShapeElement> braceElements = new List<IShapeElement>();
        List<double> angles = new List<double>();

        while ((iteration != chordElements.Count) & (chordsElements.Count < 2))
        {
            List<double> currentAngles = new List<double>();
            double[] offsetA = null;
            double[] offsetB = null;
            INode node = null;
            INode refNode = null;
            IShapeElement chord = null;

            for (int i = 0; i <= chordElements.Count - 1; i++)
            {
                // Once a reference node is found, the remaining candidates are skipped, so each
                // round uses at most one candidate.
                if (refNode != null) break;
                if (isExcluded[i]) continue;

                for (int j = 0; j < chordElements[i].CornerNodesCount; j++)
                {
                    foreach (var jointNodeId in JointNodes)
                    {
                        if (refNode != null) break;
                        if (chordElements[i].NodesIDs[j] == jointNodeId) continue;

                        // These are connection elements attached both at this corner node and at
                        // the joint node. Exactly one such element means a single element links
                        // the two points.
                        var commonalities = _elementIds.Intersect(model.ElementsInNode[chordElements[i].NodesIDs[j]]
                            .Intersect(model.ElementsInNode[jointNodeId])).ToList();

                        if (commonalities.Count != 1) continue;
                        node = model.Nodes.GetById(jointNodeId);
                        refNode = chordElements[i].Nodes[j];
                        // When the matched corner is end A, the reference node gets the end A
                        // offset and the joint node gets the end B offset. For any other corner
                        // the pairing flips.
                        if (j == 0)
                        {
                            offsetA = chordElements[i].EndBOffset;
                            offsetB = chordElements[i].EndAOffset;
                        }
                        else
                        {
                            offsetA = chordElements[i].EndAOffset;
                            offsetB = chordElements[i].EndBOffset;
                        }
                        isExcluded[i] = true;
                        chord = model.Elements.GetById(commonalities[0]) as IShapeElement;
                        break;
                    }
                }
            }

            // No seed was found this round and nothing was excluded, so later rounds see the same
            // state and the loop ends once iteration reaches the candidate count.
            if (chord == null)
            {
                iteration++;
                continue;
            }

            List<IShapeElement> currentElements = new List<IShapeElement>();
            for (int i = 0; i <= allElements.Count - 1; i++)
            {
                if (allElements[i].Id == chord.Id) continue;

                if (refNode != null)
                {
                    // The chord direction runs from the reference node to the joint node, both
                    // shifted by their offsets. Every other element's X axis is measured against
                    // it.
                    var chordA = new double[] { node.X + offsetA[0] - (refNode.X + offsetB[0]), node.Y + offsetA[1] - (refNode.Y + offsetB[1]), node.Z + offsetA[2] - (refNode.Z + offsetB[2]) };
                    var elX = allElements[i].GetXAxisWithOffset();
                    currentAngles.Add(Vector.AngleBetweenVectorsInDegrees(chordA, elX));
                }

                currentElements.Add(allElements[i]);
            }

            braceElements.Clear();
            angles.Clear();
            chordsElements.Clear();
            chordsElements.Add(chord);

            // currentAngles and currentElements are filled together, so index i refers to the same
            // element in both lists.
            for (int i = 0; i <= currentAngles.Count - 1; i++)
            {
                // Elements clearly oblique to the chord become braces. With chordMaximumAngle 20,
                // angles of 45 or 150 qualify, while 15 or 170 do not and are checked as possible
                // chord pieces instead.
                if ((currentAngles[i] > chordMaximumAngle) & (currentAngles[i] < 180 - chordMaximumAngle))
                {
                    braceElements.Add(currentElements[i]);
                    angles.Add(currentAngles[i]);
                    continue;
                }
                // A near-parallel element joins the chord when its section matches the seed's.
                // Casting both properties to FemBeamBase throws if either one is another type.
                if (AreSameParameters((FemBeamBase)chord.Property, (FemBeamBase)currentElements[i].Property))
                {
                    chordsElements.Add(currentElements[i]);
                    continue;
                }
                // In the final round, near-parallel elements join the chord even when their
                // sections differ.
                if (iteration + 1 == chordElements.Count)
                {
                    chordsElements.Add(currentElements[i]);
                }
            }
            // If the chord pieces do not reach every joint node, the round falls back to the seed
            // alone, which keeps the loop running while rounds remain.
            IEnumerable<int> nodesInChordsElements = model.GetCornerNodesByElements(chordsElements.Select(t => t.Id));
            if (nodesInChordsElements.Intersect(JointNodes).ToList().Count != JointNodes.Count)
            {
                chordsElements.Clear();
                chordsElements.Add(chord);
            }
            iteration++;
        }

        // chordsElements is empty only when no round found a seed. braceElements and angles hold
        // the results of the last round that did find one.
        if (chordsElements.Count == 0) return;
        List<SBrace> braces = new List<SBrace>();
        for (int i = 0; i <= braceElements.Count - 1; i++)
        {
            braces.Add(new SBrace(braceElements[i], angles[i], this));
        }

        Chord = new SChord(chordsElements);

        // Without braces the chord is stored, but its parameters and its Height and Width are not
        // computed.
        if (braceElements.Count == 0) return;

        // The order matters. SplitBraces fills the upper and lower lists, and AnalyzeBraces works
        // on those lists, while both read Chord.Elements, so the chord has to be assigned first.
        SplitBraces(model, braces);
        AnalyzeBraces(model, ref _upperBraces);
        AnalyzeBraces(model, ref _lowerBraces);

        Chord.CalculateParameters(model);

        // Each brace takes its Height and Width from its A shape's Y and Z distances. They are
        // swapped when the brace's Y axis lies outside 45 to 135 degrees from its own plane
        // normal.
        for (int i = 0; i < braces.Count; i++)
        {
          var element = braces[i].Element;
          if (element == null) continue;
          double[] x_plane = GetPlaneNormal(model, element);
          double[] y_el = element.YAxis;
          var prop = braces[i].Element.Property as IShapedProperty;
          var angle = Vector.AngleBetweenVectorsInDegrees(x_plane, y_el);
          if (prop != null)
          {
            if (angle >= 45 && angle <= 135)
            {
              braces[i].Height = prop.ShapeA.Ydistance;
              braces[i].Width = prop.ShapeA.Zdistance;
            }
            else
            {
              braces[i].Height = prop.ShapeA.Zdistance;
              braces[i].Width = prop.ShapeA.Ydistance;
            }
          }
        }

        // The chord's dimensions use the first brace's plane normal as reference. The angle of the
        // first chord element's Y axis to that normal decides whether the Y and Z distances are
        // swapped.
        var el0 = braces[0].Element;
        double[] x_plane_0 = new double[3];
        if (el0 != null)
        {
          x_plane_0 = GetPlaneNormal(model, el0);
        }

        var chord0 = Chord.Elements[0];
        double[] el_chord = new double[3];
        if (chord0 != null)
        {
          el_chord = chord0.YAxis;
        }

        var prop_chord = Chord.Elements[0].Property as IShapedProperty;

        if (prop_chord != null)
        {
          var angle_chord = Vector.AngleBetweenVectorsInDegrees(x_plane_0, el_chord);
          if (angle_chord >= 45 && angle_chord <= 135)
          {
            Chord.Height = prop_chord.ShapeA.Ydistance;
            Chord.Width = prop_chord.ShapeA.Zdistance;
          }
          else
          {
            Chord.Height = prop_chord.ShapeA.Zdistance;
            Chord.Width = prop_chord.ShapeA.Ydistance;
          }
        }
    }
    /// <summary>
    /// Assigns braces to the two sides of the chord line. A brace's corner nodes that are not on
    /// the chord are its far ends. The first far end defines the upper side, and each other far end
    /// is placed by comparing the sign of the GetCrossProduct3D scalar, taken of the chord vector
    /// and that node's vector from the chord start, with the sign for the first far end.
    /// </summary>
    private void SplitBraces(IModel model, List<SBrace> braces)
    {
      // Returns before Chord is touched when there are no braces.
      if (braces.Count == 0) return;
      var chordsNodesIDs = new List<int>();
      for (int i = 0; i <= Chord.Elements.Count - 1; i++)
      {
        chordsNodesIDs.AddRange((Chord.Elements[i]).GetCornerNodesIds());
      }

      chordsNodesIDs = chordsNodesIDs.Distinct().ToList();

      List<double[]> offsetsOnChord = new List<double[]>();
      List<INode> nodesOnChord = new List<INode>();
      List<double[]> offsetsOnBrace = new List<double[]>();
      List<INode> nodesOnBrace = new List<INode>();

      foreach (var brace in braces)
      {
        for (int i = 0; i < brace.Element.CornerNodesCount; i++)
        {
          if (!chordsNodesIDs.Contains(brace.Element.NodesIDs[i]))
          {
            nodesOnBrace.Add(brace.Element.Nodes[i]);
            // Corner 0 takes the end A offset, and every other corner takes the end B offset.
            offsetsOnBrace.Add(i == 0 ? brace.Element.EndAOffset : brace.Element.EndBOffset);
          }
          else
          {
            nodesOnChord.Add(brace.Element.Nodes[i]);
            offsetsOnChord.Add(i == 0 ? brace.Element.EndAOffset : brace.Element.EndBOffset);
          }
        }
      }
      // Nothing is sided when the chord has no elements or when every brace corner lies on the
      // chord.
      if (Chord.Elements.Count == 0) return;
      if (nodesOnBrace.Count == 0) return;
      int globalStartNodeId = 0;
      int globalEndNodeId = 0;
      // The chord's global start and end nodes, shifted by their offsets, define the reference
      // vector ab, which points from the end to the start.
      CalculateStartEndId(model, model.GetShapedElements(Chord.ElementsIDs), ref globalStartNodeId, ref globalEndNodeId);
      var globalStartNode = model.Nodes.GetById(globalStartNodeId);
      var globalEndNode = model.Nodes.GetById(globalEndNodeId);
      double[] globalStartOffset = null;
      double[] globalEndOffset = null;
      GapsCalculator.CalculateStartEndChordOffsets(model, ref globalStartOffset, ref globalEndOffset, globalStartNodeId, globalEndNodeId, Chord.ElementsIDs);

      List<INode> upperNodes = new List<INode>();
      List<INode> lowerNodes = new List<INode>();
      upperNodes.Add(nodesOnBrace[0]);
      double[] ab = { globalStartNode.X + globalStartOffset[0] - (globalEndNode.X + globalEndOffset[0]), globalStartNode.Y + globalStartOffset[1] - (globalEndNode.Y + globalEndOffset[1]), globalStartNode.Z + globalStartOffset[2] - (globalEndNode.Z + globalEndOffset[2]) };
      double[] apCurrentIteration = { nodesOnBrace[0].X + offsetsOnBrace[0][0] - (globalStartNode.X + globalStartOffset[0]), nodesOnBrace[0].Y + offsetsOnBrace[0][1] - (globalStartNode.Y + globalStartOffset[1]), nodesOnBrace[0].Z + offsetsOnBrace[0][2] - (globalStartNode.Z + globalStartOffset[2]) };
      double mValueOnStart = CFunctionsCurvesAndPoints.GetCrossProduct3D(ab, apCurrentIteration);

      for (int i = 1; i <= nodesOnBrace.Count - 1; i++)
      {
        double[] apIteration = { nodesOnBrace[i].X + offsetsOnBrace[i][0] - (globalStartNode.X + globalStartOffset[0]), nodesOnBrace[i].Y + offsetsOnBrace[i][1] - (globalStartNode.Y + globalStartOffset[1]), nodesOnBrace[i].Z + offsetsOnBrace[i][2] - (globalStartNode.Z + globalStartOffset[2]) };
        double mValueOnCurrentIteration = CFunctionsCurvesAndPoints.GetCrossProduct3D(ab, apIteration);
        // When both values are zero, the far end lies on the chord line just as the first one
        // does, and it counts as upper.
        if ((mValueOnStart.IsZero() & mValueOnCurrentIteration.IsZero()))
        {
          upperNodes.Add(nodesOnBrace[i]);
          continue;
        }
        // A negative ratio means the signs differ, so the far end lies on the opposite side from
        // the first and counts as lower. For example, 4 and -2 give -0.5 (lower), while 4 and 3
        // give 0.75 (upper).
        if (mValueOnCurrentIteration / mValueOnStart < 0)
        {
          lowerNodes.Add(nodesOnBrace[i]);
          continue;
        }
        upperNodes.Add(nodesOnBrace[i]);
      }
      if (upperNodes.Count > 0) upperNodes = upperNodes.Distinct().ToList();
      if (lowerNodes.Count > 0) lowerNodes = lowerNodes.Distinct().ToList();
      // A brace is added to a side once for each of its corner nodes found in that side's node
      // list.
      for (int i = 0; i <= braces.Count - 1; i++)
      {
        for (int j = 0; j <= upperNodes.Count - 1; j++)
        {
          if ((braces[i].Element.GetCornerNodesIds().Contains(upperNodes[j].Id)))
          {
            UpperBraces.Add(braces[i]);
          }
        }

        for (int j = 0; j <= lowerNodes.Count - 1; j++)
        {
          if ((braces[i].Element.GetCornerNodesIds().Contains(lowerNodes[j].Id)))
          {
            LowerBraces.Add(braces[i]);
          }
        }
      }
    }
    /// <summary>
    /// Orders one side's braces along the chord and sets their angles. The list is passed by ref,
    /// so any list that SortBracesByAngles assigns ends up in the caller's variable, here the
    /// _upperBraces or _lowerBraces field.
    /// </summary>
    private void AnalyzeBraces(IModel model, ref List<SBrace> braces)
    {
      var chordIds = new List<int>();
      for (int i = 0; i <= Chord.Elements.Count - 1; i++)
      {
        chordIds.AddRange((Chord.Elements[i]).GetCornerNodesIds());
      }

      chordIds = chordIds.Distinct().ToList();
      CalculateBracesEndNode(model, braces, chordIds);
      int chordElementStartId = 0;
      int chordElementEndId = 0;
      CalculateStartEndId(model, model.GetShapedElements(Chord.ElementsIDs), ref chordElementStartId, ref chordElementEndId);
      // Zero is the initial value of both ids, so when either one is missing the braces keep their
      // old angles and stay unsorted.
      if (chordElementStartId == 0 | chordElementEndId == 0) return;
      var globalStartNode = model.Nodes.GetById(chordElementStartId);
      double[] globalStartOffset = null;
      var globalEndNode = model.Nodes.GetById(chordElementEndId);
      double[] globalEndOffset = null;
      CalculateStartEndChordOffsets(model, ref globalStartOffset, ref globalEndOffset, globalStartNode.Id, globalEndNode.Id, Chord.ElementsIDs);

      List<int> nodesIds = new List<int>();
      // Walks the chord from its start node. Each step moves to the single unvisited chord node
      // that shares a connection element with the current node. The walk stops after visiting
      // every chord node, or when the next step is missing or ambiguous.
      int currentIteration = globalStartNode.Id;

      while (nodesIds.Count != chordIds.Count)
      {
        nodesIds.Add(currentIteration);

        var commonalities =
            model.ElementsInNode[currentIteration].Intersect(_elementIds).ToList();

        List<int> nodesIdsToChange = model.GetCornerNodesByElements(commonalities).Intersect(chordIds)
            .Except(nodesIds).ToList();

        if (nodesIdsToChange.Count != 1) break;
        currentIteration = nodesIdsToChange[0];
      }

      // Each brace gets its angle once, at the first chord node in walk order where it is
      // attached.
      var excludedBraces = new bool[braces.Count];

      for (int i = 0; i <= nodesIds.Count - 1; i++)
      {
        var commonalities =
            model.ElementsInNode[nodesIds[i]].Intersect(_elementIds).ToList();

        for (int j = 0; j < braces.Count; j++)
        {
          if (excludedBraces[j]) continue;

          if (!commonalities.Contains(braces[j].Element.Id)) continue;

          INode chordNode = null;
          double[] chordOffset = null;
          // Finds the brace's corner on the chord and that corner's offset. If several corners lie
          // on the chord, the last one is used.
          for (int k = 0; k < braces[j].Element.CornerNodesCount; k++)
          {
            if (!chordIds.Contains(braces[j].Element.NodesIDs[k])) continue;
            chordNode = braces[j].Element.Nodes[k];
            chordOffset = k == 0 ? braces[j].Element.EndAOffset : braces[j].Element.EndBOffset;
          }

          var currentNode = model.Nodes.GetById(braces[j].EndNodeId);
          var currentNodeOffset = braces[j].EndNodeOffset;
          if (!((currentNode != null) & (chordNode != null))) continue;
          // The angle is measured between the chord direction (end to start) and the brace
          // direction (from the brace's end node to its chord node), using decimal vectors.
          // BraceAngleOriginal keeps the unfolded value, and BraceAngle is folded below.
          decimal[] chord_vector = { (decimal)(globalStartNode.X + globalStartOffset[0] - (globalEndNode.X + globalEndOffset[0])), (decimal)(globalStartNode.Y + globalStartOffset[1] - (globalEndNode.Y + globalEndOffset[1])), (decimal)(globalStartNode.Z + globalStartOffset[2] - (globalEndNode.Z + globalEndOffset[2])) };
          decimal[] brace_vector = { (decimal)(chordNode.X + chordOffset[0] - (currentNode.X + currentNodeOffset[0])), (decimal)(chordNode.Y + chordOffset[1] - (currentNode.Y + currentNodeOffset[1])), (decimal)(chordNode.Z + chordOffset[2] - (currentNode.Z + currentNodeOffset[2])) };
          braces[j].BraceAngle = (double)Vector.AngleBetweenVectorsInDegrees(chord_vector, brace_vector);
          braces[j].BraceAngleOriginal = (double)Vector.AngleBetweenVectorsInDegrees(chord_vector, brace_vector);
          excludedBraces[j] = true;
        }
      }

      // Folds angles above 90 degrees to their supplement, so 120 becomes 60. BraceAngle thus
      // holds the acute angle between the brace and the chord line.
      for (int i = 0; i <= braces.Count - 1; i++)
        if (braces[i].BraceAngle > 90) braces[i].BraceAngle = 180 - braces[i].BraceAngle;
      SortBracesByAngles(ref braces);
    }

        /// <summary>
        /// Returns true only when both properties are shaped, their Height and Width match within
        /// IsEqual tolerance, and the second property's A and B shapes are both flanges with equal
        /// web thickness. Every comparison is evaluated, because the non-short-circuit &amp;
        /// operator is used.
        /// </summary>
        protected override bool AreSameParameters(IProperty prop1, IProperty prop2)
        {
            var param1 = prop1 as IShapedProperty;
            var param2 = prop2 as IShapedProperty;

            if (param2 == null | param1 == null) return false;

            var shapeA1 = param2.ShapeA as IShapeFlange;
            var shapeB1 = param2.ShapeB as IShapeFlange;
            if (shapeA1 == null | shapeB1 == null) return false;

            return param1?.Height.IsEqual(param2.Height) == true & param1.Width.IsEqual(param2.Width) == true & shapeA1.WebThickness.IsEqual(shapeB1.WebThickness) == true;
        }

    /// <summary>
    /// Returns false as soon as any brace's Z axis makes an angle between 10 and 170 degrees with
    /// the X axis of any chord element. For example, 5 or 175 degrees passes and 30 fails. With no
    /// braces on either side it returns true.
    /// </summary>
    public bool IsConnectioninplane()
    {
      foreach (var chordelement in Chord.Elements)
      {
        var planefounder = chordelement.GetXAxisWithOffset();
        foreach (var upperbrace in UpperBraces)
        {
          var planesecond = upperbrace.Element.ZAxis;
          var angle = Vector.AngleBetweenVectorsInDegrees(planefounder, planesecond);
          if (angle >= 10 && angle <= 170)
            return false;
        }
        foreach (var lowerbrace in LowerBraces)
        {
          var planesecond = lowerbrace.Element.ZAxis;
          var angle = Vector.AngleBetweenVectorsInDegrees(planefounder, planesecond);
          if (angle >= 10 && angle <= 170)
            return false;
        }
      }
      return true;
    }

    /// <summary>
    /// Rebuilds the braces from element ids chosen by the caller, around a clone of the given
    /// chord. Ids that are not shape elements are skipped, and braces start with angle 0 until
    /// AnalyzeBraces sets their angles. Unlike GetChordsAndBraces, this does not recompute chord
    /// parameters or the Height and Width of the braces and chord.
    /// </summary>
    public override void RecalculateConnectionParameters(IModel model, IChord chord, List<int> bracesElementsIDs, double chordMaximumAngle)
    {
        UpperBraces.Clear();
        LowerBraces.Clear();
        Chord = (SChord)chord.Clone();
      
        var braces = new List<SBrace>();
        for (int i = 0; i <= bracesElementsIDs.Count - 1; i++)
        {
           IShapeElement element = model.Elements.GetById(bracesElementsIDs[i]) as IShapeElement;
          if (element == null) continue;
          braces.Add(new SBrace(element, 0, this));
        }
        SplitBraces(model, braces);
        AnalyzeBraces(model, ref _upperBraces);
        AnalyzeBraces(model, ref _lowerBraces);
    }
  }
}
