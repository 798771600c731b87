/*
 * Represents a cross-section described only by contour points, each holding Y, Z and a point type,
 * rather than by parametric dimensions. The constructors and GetProperties read the points as flat
 * triples into ContourPoints and derive the bounding-box Width, Height and center. The drawing and
 * point helpers then use that center as their origin. Clone and CopyData carry the contour,
 * center, section constants and the shared drawer to another instance. GetAllSectionPartResults
 * turns the outer and inner contours into edge lines, casts normals from each edge onto facing
 * edges, and filters, merges and groups the hits into four lists of SectionPartResult.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Common.Utils2D;
using Entity.Properties;
using ModelInterface;
using ModelInterface.Shape;
using SharedResources;
using Extention = SharedResources.Extention;
using Line = Common.Utils2D.Line2D;
using Point = System.Drawing.Point;

namespace Entity.Shapes
{
     public class FemShapeGeneral : FemShape, ICloneable
     {

          public override DaltedorShapeType DaltedorSectionType => DaltedorShapeType.General;

          /// <summary>
          /// A general section reports no stiffening here, whatever its contour holds.
          /// </summary>
          public override SectionStiffenedType StiffenedType
          {
               get { return SectionStiffenedType.None; }
          }

          /// <summary>
          /// The drawer is passed on by reference: SetDrawer, CopyData and Clone all hand over the
          /// same IShapeDrawer instance instead of creating a new one.
          /// </summary>
          protected IShapeDrawer _drawer;
          public IShapeDrawer Drawer => _drawer;

          private void SetWidth(double width)
          {
               Width = width;
          }

          private void SetHeight(double height)
          {
               Height = height;
          }

          public virtual Bitmap GetIcon
          {
               get { return Resources.DaltedorShapeDefaultIcon; }
          }

          /// <summary>
          /// Clone passes this value to FemShape.Create, so a subclass that overrides Type decides
          /// which class Clone builds.
          /// </summary>
          public override ModelInterface.Shape.ShapeType Type
          {
               get { return ModelInterface.Shape.ShapeType.SectionUnknown; }
          }

          public override Bitmap GetPicture
          {
               get
               {
                    // A fixed 150 by 150 preview with no axes, points or point numbers, drawn
                    // through GetDescriptionPicture.
                    return GetDescriptionPicture(150, 150, false, false, false, new Font("Arial", 7));
               }
          }

          /// <summary>
          /// The width and height parameters set the bitmap size in pixels, while the Width and
          /// Height properties are the section extents the drawer scales into it.
          /// </summary>
          public override Bitmap GetDescriptionPicture(int width, int height, bool showAxis, bool showPoints, bool showPointNumbers, Font font)
          {
               try
               {
                    // One list per contour, already shifted around the center computed by
                    // CalculateHeightAndWidth.
                    var shapePoints = GetAllShapePoints();
                    PolygonDrawer drawer = new PolygonDrawer();
                    return drawer.GetBitmapGeneral(width, height, Width, Height, shapePoints, Orientation, IsNastranSection);
               }
               catch (Exception)
               {
                    // Any exception while building or drawing the points yields an error bitmap of
                    // the requested size instead of propagating.
                    return GetImageWithErrorMessage(width, height);
               }
          }

          /// <summary>
          /// Six consecutive values are taken starting at index 40 plus DimOffset; with DimOffset 0
          /// that is vpval[40] through vpval[45], so vpval must be long enough for the largest
          /// index.
          /// </summary>
          protected override void ParseDimensions(double[] vpval)
          {
               FemDimensions = new[]
               {
                    vpval[(40 + DimOffset)],
                    vpval[(41 + DimOffset)],
                    vpval[(42 + DimOffset)],
                    vpval[(43 + DimOffset)],
                    vpval[(44 + DimOffset)],
                    vpval[(45 + DimOffset)]
               };
          }

          protected override void InitDimensionsNames()
          {
               // Five generic names, used regardless of how many values ParseDimensions stores.
               DimensionsNames = new string[5]
               {
                    "Dim1",
                    "Dim2",
                    "Dim3",
                    "Dim4",
                    "Dim5"
               };
          }

          /// <summary>
          /// Returns a fixed constant rather than a value computed from the contour; the same
          /// constant is returned for Z.
          /// </summary>
          public override double CalculateCentroidY()
          {
               return -12345678d;
          }

          public override double CalculateCentroidZ()
          {
               return -12345678d;
          }


          /// <summary>
          /// Builds ContourPoints from flat triples and then sets Width, Height and the center from
          /// the bounding box of all points, including those typed Off. Example: points with Y in
          /// [-5, 15] and Z in [0, 20] give Width 20, Height 20 and center (5, 10).
          /// </summary>
          private void CalculateHeightAndWidth(double[] vpval, int pointCount, double[] points)
          {
               Height = vpval[46];
               Width = vpval[47];
               // The array starts out full of nulls and is filled by the loop below, one
               // ShapePoint per triple.
               ContourPoints = new ShapePoint[pointCount].Cast<IShapePoint>().ToArray();
               for (int i = 0; i < pointCount; i++)
               {
                    // Triple layout is Y, Z, then the point type as a number; the cast truncates,
                    // so a stored 2.9 becomes type 2.
                    ContourPoints[i] = new ShapePoint(points[i * 3], points[i * 3 + 1],
                         (FemShapePointType)(int)points[i * 3 + 2]);
               }

               // Extents are reset before the scan, so an empty contour leaves Width and Height at
               // zero.
               SetWidth(0);
               SetHeight(0);

               double maxY = 0;
               double minY = 0;
               double maxZ = 0;
               double minZ = 0;
               // With no points the min and max stay at 0, giving a center of (0, 0).
               if (ContourPoints.Length != 0)
               {
                    maxY = ContourPoints[0].Y;
                    minY = ContourPoints[0].Y;
                    maxZ = ContourPoints[0].Z;
                    minZ = ContourPoints[0].Z;
               }

               // Starts at 1 because the first point already seeded all four bounds.
               for (int i = 1; i < ContourPoints.Length; i++)
               {
                    if (minY > ContourPoints[i].Y) minY = ContourPoints[i].Y;
                    if (maxY < ContourPoints[i].Y) maxY = ContourPoints[i].Y;

                    if (minZ > ContourPoints[i].Z) minZ = ContourPoints[i].Z;
                    if (maxZ < ContourPoints[i].Z) maxZ = ContourPoints[i].Z;
               }

               // Width follows the Y axis and Height the Z axis.
               SetWidth(maxY - minY);
               SetHeight(maxZ - minZ);
               _centerY = (maxY + minY) / 2;
               _centerZ = (maxZ + minZ) / 2;
          }

          /// <summary>
          /// Creates an empty section with no contour; Width, Height and the center keep their
          /// defaults until GetProperties or CopyData fills them.
          /// </summary>
          public FemShapeGeneral(string title)
               : base(title)
          {
               DimensionsArray = new double[] { };
          }

          public FemShapeGeneral(string title, double[] vpval, double[] outLine, bool isEndA)
               : base(title)
          {
               EndA = isEndA;
               // The section dimensions are read before the contour. vpval is also read at indices
               // 46 and 47 inside CalculateHeightAndWidth, so it needs at least 48 entries.
               ReadSectionDimm(vpval);
               // The point count is the outline length divided by three and truncated. An outline
               // of 10 numbers gives 3 points, and the tenth number is ignored.
               CalculateHeightAndWidth(vpval, (int)(outLine.Length / 3.0), outLine);
               DimensionsArray = new double[] { };
          }

          #region Data for Shape

          /// <summary>
          /// The center is the midpoint of the bounding box in Y; together with _centerZ it is the
          /// origin for every point list this class produces.
          /// </summary>
          private double _centerY;

          public double CenterY
          {
               get { return _centerY; }
               set { _centerY = value; }
          }

          private double _centerZ;

          public double CenterZ
          {
               get { return _centerZ; }
               set { _centerZ = value; }
          }

          /// <summary>
          /// Points typed Off are dropped, and each remaining point becomes (centerY − Y, centerZ −
          /// Z), which mirrors it through the center. Example: center (5, 10) and point (15, 0)
          /// give (−10, 10). The six dimension parameters do not affect the result.
          /// </summary>
          protected List<PointF> GetShapePoints(double webHeight, double topFlangeWidth, double bottomFlangeWidth,
               double webThickness, double topFlangeThickness, double bottomFlangeThickness)
          {
               return ContourPoints.Where(controuPoint => controuPoint.Type != FemShapePointType.Off)
                    .Select(
                         controuPoint =>
                              new PointF((float)(_centerY - controuPoint.Y), (float)(_centerZ - controuPoint.Z)))
                    .ToList();
          }

          public List<List<PointF>> GetAllShapePoints()
          {
               // The shared FemShape routine splits ContourPoints into separate point lists around
               // the stored center. The first list is read as the outer contour and any further
               // ones as inner contours.
               return FemShape.GetAllShapePoints(ContourPoints, _centerY, _centerZ);
          }

          /// <summary>
          /// The base version does nothing and reports success for any property id.
          /// </summary>
          public virtual bool CalculateShape(int propertyId, string description)
          {
               return true;
          }

          /// <summary>
          /// Fetches section data for propertyId from the drawer and, when points come back,
          /// rebuilds the property values and the contour from them. When the drawer returns null
          /// points, the shape is left unchanged.
          /// </summary>
          protected void GetProperties(int propertyId, IShapeDrawer drawer)
          {
               var description = "";

               int pointsCnt;
               double[] properties;
               int[] pointsCondition;
               int partCount;
               double[] points;
               int pointsCount;
               double[] partThicknesses;
               
               drawer.GetProperty(propertyId, ref description, out properties, out pointsCondition, out partCount, out pointsCount,
                    out points, out pointsCnt, out partThicknesses);

               if (points != null)
               {
                    // The points are flat Y, Z, type triples, so the count is the length divided
                    // by three, truncated.
                    int pointCount = points.Length == 0 ? 0 : points.Length / 3;
                    ReadPropertyValues(properties, pointCount, points, true);
                    // The properties array takes the place of vpval here, so it must reach index
                    // 47.
                    CalculateHeightAndWidth(properties, pointCount, points);
               }
          }


          /// <summary>
          /// Besides the base data, the center, drawer and FemDimensions are taken only when the
          /// source is also a FemShapeGeneral.
          /// </summary>
          public override void CopyData(IShape shape)
               {
               base.CopyData(shape);
               var femShapeGeneral = shape as FemShapeGeneral;
               if (femShapeGeneral != null)
               {
                    CenterY = femShapeGeneral.CenterY;
                    CenterZ = femShapeGeneral.CenterZ;
                    SetDrawer(femShapeGeneral.Drawer);
                    // Values are copied into this instance's existing FemDimensions array, so that
                    // array must exist and be at least as long; a null source array is skipped.
                    femShapeGeneral.FemDimensions?.CopyTo(FemDimensions, 0);
                    // Runs after the center and dimensions are in place, since the global
                    // dimensions depend on them.
                    CalculateGlobalDimensions();
               }
          }

          /// <summary>
          /// Returns the four edges of the bounding rectangle centered on the origin, not of the
          /// real contour. Example: Width 20 and Height 10 give corners (−10, −5), (10, −5), (10,
          /// 5), (−10, 5), joined in that order and closed back to the first.
          /// </summary>
          public override List<PointPair> GetPointPairs()
          {
               Point3D pt1 = new Point3D(-Width / 2, -Height / 2, 0);
               Point3D pt2 = new Point3D(Width / 2, -Height / 2, 0);
               Point3D pt3 = new Point3D(Width / 2, Height / 2, 0);
               Point3D pt4 = new Point3D(-Width / 2, Height / 2, 0);

               var points = new List<PointPair>()
               {
                    new PointPair(pt1,pt2),
                    new PointPair(pt2,pt3),
                    new PointPair(pt3,pt4),
                    new PointPair(pt4,pt1),
               };

               return points;
          }

          public override List<double> GetThicknessesForEachPart()
          {
               // A single part with zero thickness, since a general contour carries no per-part
               // thickness.
               return new List<double> { 0 };
          }
     
          /// <summary>
          /// Places item id on a grid ten items wide: the column is id % 10 and the row is id / 10,
          /// each multiplied by a spacing of 5 model units, or 5000 when the model is large.
          /// </summary>
          public static double[] GetOffsetXy(int id, IShapeDrawer drawer)
          {
               var coordsMin = drawer.GetModelMinCoordinate();
               var coordsMax = drawer.GetModelMaxCoordinate();

               int offset = 5;
               if (coordsMin != null && coordsMin.Length != 0 && coordsMax != null && coordsMax.Length != 0)
               {
                    // Each axis's max is paired with the min at the position where that max value
                    // is first found in coordsMax, and the largest of these spans decides the
                    // spacing.
                    var maxDif = coordsMax.Select(m => m - coordsMin[Array.IndexOf(coordsMax, m)]).Max();
                    // A span of at least 1000 switches the spacing to 5000. Example: a span of
                    // 1200 and id 23 give an offset of (15000, 10000); with a span of 40 the same
                    // id gives (15, 10).
                    offset = (maxDif >= 1000) ? 5000 : 5;
               }

               double[] offsetXY = new double[2];
               offsetXY[0] = (id % 10) * offset;
               offsetXY[1] = (id / 10) * offset;
               return offsetXY;
          }

          /// <summary>
          /// When this shape also implements IShapeWithStiffener, both stiffeners get the same
          /// drawer, so all parts draw through one instance.
          /// </summary>
          public void SetDrawer(IShapeDrawer drawer)
          {
               _drawer = drawer;
               var stiffenedPl = this as IShapeWithStiffener;
               if (stiffenedPl != null)
               {
                    stiffenedPl.HorizontalStiffener.SetDrawer(drawer);
                    stiffenedPl.VerticalStiffener.SetDrawer(drawer);
               }
          }

          #endregion

          #region Clone

          /// <summary>
          /// Builds a fresh instance through FemShape.Create for the current Type and copies the
          /// dimensions, section constants, points of interest and contour into it. It returns null
          /// when Create does not produce a FemShapeGeneral.
          /// </summary>
          public virtual object Clone()
          {
               var shapeWithStiffener = FemShape.Create(Type, null) as FemShapeGeneral;
               if (shapeWithStiffener == null)
                    return null;
               // Both dimension arrays are cloned, so editing the copy's values does not touch
               // this shape.
               shapeWithStiffener.DimensionsArray = (double[])DimensionsArray.Clone();
               shapeWithStiffener.FemDimensions = (double[])FemDimensions.Clone();
               shapeWithStiffener.Area = Area;
               shapeWithStiffener.Izz = Izz;
               shapeWithStiffener.Iyy = Iyy;
               shapeWithStiffener.Izy = Izy;
               shapeWithStiffener.TorsionalConstantJ = TorsionalConstantJ;
               shapeWithStiffener.ShearAreaY = ShearAreaY;
               shapeWithStiffener.ShearAreaZ = ShearAreaZ;
               shapeWithStiffener.NonstructMassLength = NonstructMassLength;
               shapeWithStiffener.Perimeter = Perimeter;
               shapeWithStiffener.WarpingConstant = WarpingConstant;
               shapeWithStiffener.NeutralAxisOffsetY = NeutralAxisOffsetY;
               shapeWithStiffener.NeutralAxisOffsetZ = NeutralAxisOffsetZ;
               // The drawer is shared with the clone, not duplicated.
               shapeWithStiffener._drawer = _drawer;
               
               // Each point of interest is rebuilt from its Y and Z, so the clone gets its own
               // point objects.
               shapeWithStiffener.PointOfInterest = new FemPoint[PointOfInterest.Length].Cast<IFemPoint>().ToArray();
               for (int i = 0; i < PointOfInterest.Length; i++)
               {
                    shapeWithStiffener.PointOfInterest[i]
                         = new FemPoint(PointOfInterest[i].Y, PointOfInterest[i].Z);
               }

               // With no contour points the clone is returned here, without the center or
               // CalculateGlobalDimensions being applied.
               if (ContourPointCount <= 0)
                    return shapeWithStiffener;

               shapeWithStiffener.ContourPoints = new ShapePoint[ContourPointCount].Cast<IShapePoint>().ToArray();
               for (int i = 0; i < ContourPointCount; i++)
               {
                    shapeWithStiffener.ContourPoints[i] = new ShapePoint(
                         ContourPoints[i].Y, ContourPoints[i].Z,
                         ContourPoints[i].Type);
               }

               // The center is copied rather than recomputed, then the global dimensions are
               // derived from the copied contour.
               shapeWithStiffener.CenterY = _centerY;
               shapeWithStiffener.CenterZ = _centerZ;
               shapeWithStiffener.CalculateGlobalDimensions();
               return shapeWithStiffener;
          }

          #endregion

          #region PlotPreviewData

          /// <summary>
          /// Rotates (x1, y1) about (x0, y0) by theta radians using the standard rotation matrix;
          /// with Y pointing up this is counterclockwise. Example: (1, 0) about the origin by π/2
          /// gives (0, 1), up to floating rounding.
          /// </summary>
          protected void RotatePoint(double x0, double y0, double x1, double y1,
               out double resX1, out double resY1, double theta)
          {
               resX1 = (Math.Cos(theta) * (x1 - x0) - Math.Sin(theta) * (y1 - y0) + x0);
               resY1 = (Math.Sin(theta) * (x1 - x0) + (Math.Cos(theta) * (y1 - y0) + y0));
          }

          /// <summary>
          /// Получить по порядку все точки контура (внешнего)
          /// </summary>
          public List<PointF> GetOuterPoints()
          {
               // The first list from GetAllShapePoints is taken as the outer contour, and an empty
               // list comes back when there are no lists at all. Each point is rebuilt as a new
               // PointF in a new list.
               return GetAllShapePoints().FirstOrDefault()?.Select(p => new PointF(p.X, p.Y)).ToList() ?? new List<PointF>();
          }

          /// <summary>
          /// Получить по порядку все точки контура (внутреннего)
          /// </summary>
          public List<List<PointF>> GetInnerPoints()
          {
               // Every list after the first is an inner contour, each copied into a list of its
               // own; with one or no contours the result is empty.
               return GetAllShapePoints().Skip(1)?.Select(list => list.Select(p => new PointF(p.X, p.Y)).ToList()).ToList() ??
                      new List<List<PointF>>();
          }

          /// <summary>
          /// Получить линии из точек
          /// </summary>
          private static List<Line> GetLinesFromPoints(List<PointF> allPoints)
          {
               // Connects consecutive points and then closes the polygon from the last point back
               // to the first, so n points give n lines. Example: A, B, C give AB, BC, CA.
               var result = new List<Line>();
               for (int i = 0; i < allPoints.Count - 1; i++)
               {
                    result.Add(new Line(allPoints[i], allPoints[i + 1]));
               }                       
               // An empty list makes Last() throw InvalidOperationException; a single point yields
               // one zero-length line from the point to itself.
               result.Add(new Line(allPoints.Last(), allPoints.First()));
               return result;
          }

          /// <summary>
          /// Получить все пересечения нормалей с поперечными пластинами
          /// </summary>
          public List<List<SectionPartResult>> GetAllSectionPartResults(bool mergeFlanges = false)
          {
               var outerPoints = GetOuterPoints();
               var innerPoints = GetInnerPoints();

               var outerLines = GetLinesFromPoints(outerPoints);
               var innerLines = innerPoints.Select(GetLinesFromPoints).ToList();
               
               // The winding of the outer contour decides which side of each edge counts as the
               // inside when normals are cast.
               var isOuterClockwise = IsClockwise(outerLines);

               // Casts normals from each outer edge onto the other edges of the outer contour
               // itself.
               var stiffenersIntersections = GetResultForLines(outerLines, outerPoints.GetList(), new List<List<Line>> { outerLines }, isOuterClockwise);
               var outerIntersections = new List<SectionPartResult>();
               // For each result, its mirror partner is gathered: the one whose base and projected
               // edges are the same two edges swapped. The partner is marked before its own turn
               // comes, so of a mirrored pair only the earlier-listed result is kept after the
               // Except below.
               for (int i = 0; i < stiffenersIntersections.Count; i++)
               {
                    var currentResult = stiffenersIntersections[i];
                    if (outerIntersections.Contains(currentResult))
                         continue;
                    var equalResults = stiffenersIntersections.Where(res =>
                         res.LineBase == currentResult.LineProjected
                         && res.LineProjected == currentResult.LineBase);

                    outerIntersections.AddRange(equalResults);
               }
               stiffenersIntersections = stiffenersIntersections.Except<SectionPartResult>(outerIntersections).ToList();


               // Casts normals from each outer edge onto the edges of every inner contour.
               var outerToInnerIntersections = GetResultForLines(outerLines, innerPoints, innerLines, isOuterClockwise);

               var outerToInnerLines =
                    outerToInnerIntersections.Select(r => r.LineProjected).Distinct().ToList();

               // Where two results share a base edge and their spans overlap too closely, one of
               // them is flagged and then removed from both lists.
               var resultsNotPassedByMinDistance
                    = GetResultsNotPassedByMinDistance(outerToInnerIntersections, stiffenersIntersections);
               stiffenersIntersections
                    = stiffenersIntersections.Except(resultsNotPassedByMinDistance).ToList();
               outerToInnerIntersections
                    = outerToInnerIntersections.Except(resultsNotPassedByMinDistance).ToList();

               // The outer-to-outer and outer-to-inner results together form the second returned
               // group; the inner-to-inner results added below are not part of it.
               var allOuterIntersections
                    = stiffenersIntersections.Union(outerToInnerIntersections).ToList();

               var innerIntersections = new List<SectionPartResult>();
               // Each unordered pair of inner contours is checked once, casting from contour i
               // onto contour j. The winding flag is inverted because the side that faces the
               // other contour is the opposite one for an inner contour.
               for (int i = 0; i < innerLines.Count - 1; i++)
               {
                    var outerInLines = innerLines[i];
                    for (int j = i + 1; j < innerLines.Count; j++)
                    {
                         var innerOutLines = innerLines[j];
                         var innerOutPoints = innerPoints[j];
                         var results = GetResultForLines(outerInLines, innerOutPoints.GetList(), innerOutLines.GetList(), !IsClockwise(outerInLines));
                         innerIntersections.AddRange(results);
                    }
               }
               // Inner-to-inner hits join the outer-to-inner group, which becomes the first
               // returned list and also supplies the normals used to reconnect flanges further
               // down.
               outerToInnerIntersections.AddRange(innerIntersections);

               var allInnerIntersections = new List<SectionPartResult>();

               // Each inner contour is projected onto itself, with its own winding inverted,
               // giving the candidate stiffener parts.
               for (int i = 0; i < innerLines.Count; i++)
               {
                    var innerLine = innerLines[i];
                    var innerPoint = innerPoints[i];
                    var results = GetResultForLines(innerLine, innerPoint.GetList(), new List<List<Line>> { innerLine }, !IsClockwise(innerLine));
                    allInnerIntersections.AddRange(results);
               }

               var resultsNotPassedByMinDistance2
                    = GetResultsNotPassedByMinDistance(allInnerIntersections, innerIntersections);
               innerIntersections = innerIntersections.Except(resultsNotPassedByMinDistance2).ToList();
               allInnerIntersections = allInnerIntersections.Except(resultsNotPassedByMinDistance2).ToList();
               var itemsToRemove = new HashSet<int>();

               // Removes duplicates: any later result that has a normal whose midpoint matches a
               // normal midpoint of an earlier result is dropped, keeping the earlier one.
               for (int i = 0; i < allInnerIntersections.Count - 1; i++)
               {
                    var normals = allInnerIntersections[i].Normals;
                    for (int j = i + 1; j < allInnerIntersections.Count; j++)
                    {
                         var nextNormals = allInnerIntersections[j].Normals;
                         var countEqual = normals.Count(l => nextNormals.Any(n =>  n.MidPoint.IsCoordinatesEqual(l.MidPoint)));
                         if(countEqual > 0)
                              itemsToRemove.Add(j);
                    }
               }

               // The indexed Where overload drops entries by their position in the list as it
               // stood before this filter.
               allInnerIntersections = allInnerIntersections.Where((r, i) => !itemsToRemove.Contains(i)).ToList();
               
               // проверка, что добавленные линии не выходят за контур
               var resList = new List<SectionPartResult>();
               foreach (var result in allInnerIntersections)
               {
                    // Results with no normals, or with a Length below their Thickness, are
                    // discarded. Example: Length 3 with Thickness 5 is dropped, and Length 5 with
                    // Thickness 5 is kept.
                    if (!result.Normals.Any())
                         continue;
                    var thickness = result.Thickness;
                    var resultLength = result.Length;
                    if(resultLength < thickness)
                         continue;
                    resList.Add(result);
               }

               allInnerIntersections = resList;
               // доп накладки
               var extraStiffenersIntersections = new List<Tuple<List<Line>, Line>>();
               // Looks for normals from two different results that share an endpoint. For each
               // such pair it builds an extra segment for each side through GetExtraStiffenerPart.
               for (int i = 0; i < allInnerIntersections.Count - 1; i++)
               {
                    var attachedThisNormals = allInnerIntersections[i].Normals;
                    foreach (var thisNormal in attachedThisNormals)
                         for (int j = i + 1; j < allInnerIntersections.Count; j++)
                         {
                              var attachedNextNormals = allInnerIntersections[j].Normals;
                              foreach (var nextNormal in attachedNextNormals)
                              {
                                   var commonPoint
                                        = GetCommonPoint(thisNormal, nextNormal);
                                   if(commonPoint.IsEmpty)
                                        continue;
                                   var extraThis = GetExtraStiffenerPart(
                                        commonPoint, thisNormal, nextNormal);

                                   var extraNext = GetExtraStiffenerPart(
                                        commonPoint, nextNormal, thisNormal);
                                   
                                   // The extra segments are only collected here and appended in
                                   // the next loop, because adding to a normals list while the
                                   // foreach above enumerates it would throw
                                   // InvalidOperationException.
                                   extraStiffenersIntersections.Add(new Tuple<List<Line>, Line>(attachedThisNormals, extraThis));
                                   extraStiffenersIntersections.Add(new Tuple<List<Line>, Line>(attachedNextNormals, extraNext));
                              }
                         }
               }

               foreach (var thicknessNormal in extraStiffenersIntersections)
               {
                    // After the extra segment is appended, the list is reordered so normals run
                    // from one end of the part to the other.
                    thicknessNormal.Item1.Add(thicknessNormal.Item2);

                    var ordered = GetOrderedByDistanceNormals(thicknessNormal.Item1);
                    thicknessNormal.Item1.Clear();
                    thicknessNormal.Item1.AddRange(ordered);
               }
               foreach (var intersection in allInnerIntersections)
               {
                    // The directions of all remaining normals are aligned before merging and
                    // classification.
                    intersection.FixNormalsDirections();
               }

               if (mergeFlanges)
               {
                    MergeFlanges(allInnerIntersections);
               }
               // возвращение точек доборного фланца в нолмали стенок стрингера 
               var commonNormals =
                    outerToInnerIntersections.SelectMany(l => l.Normals).ToList();
               foreach (var thickness in allInnerIntersections)
               {
                    var addedLines = new List<Line>();
                    Line firstLine = null, lastLine = null;
                    var attachedExtraNormals = thickness.Normals;
                    // firstLine and lastLine persist across all normals of the part, so they can
                    // come from different normals. The break only stops scanning commonNormals
                    // once both are set.
                    foreach (var attachedNormal in attachedExtraNormals)
                    {
                         foreach (var commonNormal in commonNormals)
                         {
                              var isStart = attachedNormal.Start.IsCoordinatesEqual(commonNormal.End);
                              var isEnd = attachedNormal.End.IsCoordinatesEqual(commonNormal.End);
                              if(isStart)
                                   firstLine = commonNormal;
                              if(isEnd)
                                   lastLine = commonNormal;
                              if (firstLine != null && lastLine != null)
                                   break;
                         }
                    }

                    // When both ends of the part meet a common normal, a line joining the starts
                    // of those two normals is added and the normals are reordered.
                    if (firstLine != null && lastLine != null)
                    {
                         var newLine = new Line(firstLine.Start, lastLine.Start);
                         thickness.Normals.Add(newLine);
                         var ordered = GetOrderedByDistanceNormals(thickness.Normals);
                         thickness.Normals.Clear();
                         thickness.Normals.AddRange(ordered);
                    }
               }
               var allIntersections = new List<List<SectionPartResult>>
               {
                    outerToInnerIntersections,
                    allOuterIntersections
               };

               // Every start and end point of the outer-to-inner normals, used to test whether a
               // stiffener is attached to them.
               var outerPointsUniting = outerToInnerIntersections
                    .SelectMany(flange => flange.Normals.SelectMany(s => new[] { s.Start, s.End })).ToList();

               var outerStiffeners = new List<SectionPartResult>();
               var wrongStiffeners = new List<SectionPartResult>();
               foreach (var stiffener in allInnerIntersections)
               {
                    var stiffenerPointUniting = stiffener.Normals.SelectMany(s => new[] { s.Start, s.End }).ToList();

                    // Counts every pair of points closer than 1e-6 between the stiffener's normal
                    // ends and the list above. A count of two or more puts the stiffener in the
                    // third group, and any other count puts it in the fourth. A single stiffener
                    // point matching two listed points already counts as two.
                    int equalCount = 0;
                    foreach (var stiffenerPoint in stiffenerPointUniting)
                    {
                         foreach (var outerPoint in outerPointsUniting)
                         {
                              var connectingLine = new Line(stiffenerPoint, outerPoint);
                              if (connectingLine.Length.IsZero(0.000001))
                              {
                                   equalCount++;
                              }
                         }
                    }

                    if (equalCount >= 2)
                    {
                         outerStiffeners.Add(stiffener);
                         continue;
                    }
                    wrongStiffeners.Add(stiffener);
               }
               allIntersections.Add(outerStiffeners);
               allIntersections.Add(wrongStiffeners);

               // Final order of the four groups is: outer-to-inner plus inner-to-inner, outer with
               // outer-to-inner, attached stiffeners, then unattached ones. Each group is filtered
               // to drop results whose Ratio is below 1.
               var allIntersectionRatio = new List<List<SectionPartResult>>();
               foreach (var groupIntersections in allIntersections)
               {
                    var localRatios = new List<SectionPartResult>();
                    foreach (var result in groupIntersections)
                    {
                         if(result.Ratio < 1)
                              continue;
                         localRatios.Add(result);
                    }
                    allIntersectionRatio.Add(localRatios);
               }

               return allIntersectionRatio;
          }

          /// <summary>
          /// Compares each result in the first list with every result in the second list that has
          /// the same base edge, and returns the ones to discard. A pair is left alone when the
          /// longer of the two lines joining their corresponding normal starts is at least the sum
          /// of their Lengths. Otherwise one of the two is marked. Both lists must hold results
          /// with at least one normal each, since the first and last normals are dereferenced
          /// directly.
          /// </summary>
          private HashSet<SectionPartResult> GetResultsNotPassedByMinDistance(List<SectionPartResult> outerToInnerIntersections, List<SectionPartResult> allOuterIntersections)
          {
               var unusedResults = new HashSet<SectionPartResult>();
               foreach (var outInIntersection in outerToInnerIntersections)
               {
                    var sameLineIntersections
                         = allOuterIntersections.Where(i => i.LineBase == outInIntersection.LineBase).ToArray();
                    var mainLineBase = outInIntersection.LineBase;
                    var mainNormal = outInIntersection.Normals.FirstOrDefault();
                    var mainFirstLine = outInIntersection.Normals.FirstOrDefault();
                    var mainLastLine = outInIntersection.Normals.LastOrDefault();
                    // Joins the far ends of the first and last normals, giving the direction in
                    // which the result spans along its projected edge.
                    var mainExtraLine = new Line(mainFirstLine.End, mainLastLine.End);
                    foreach (var compareIntersection in sameLineIntersections)
                    {
                         var compareFirstLine = compareIntersection.Normals.FirstOrDefault();
                         var compareLastLine = compareIntersection.Normals.LastOrDefault();
                         var compareNormal = compareIntersection.Normals.FirstOrDefault();
                         var compareExtraLine = new Line(compareFirstLine.End, compareLastLine.End);

                         // These two 2D cross products tell on which side of the compared normal
                         // each span runs. Their product is positive only when both spans run the
                         // same way.
                         var dirVector = compareNormal.Direction[0] * mainExtraLine.Direction[1] - compareNormal.Direction[1] * mainExtraLine.Direction[0];
                         var dirVectorCompare = compareNormal.Direction[0] * compareExtraLine.Direction[1] - compareNormal.Direction[1] * compareExtraLine.Direction[0];
                         var extraLines = outInIntersection.Length + compareIntersection.Length;

                         // When the spans run opposite ways or are degenerate, first normals are
                         // paired with first normals; otherwise each first normal is paired with
                         // the other result's last normal.
                         if (Math.Sign(dirVector * dirVectorCompare) < 1)
                         {
                              var innerLine = new Line(mainFirstLine.Start, compareFirstLine.Start);
                              var outerLine = new Line(compareLastLine.Start, mainLastLine.Start);
                              var maxLineLength = Math.Max(innerLine.Length, outerLine.Length);
                              // Example: Lengths 4 and 3 give a threshold of 7, so connecting
                              // lines of at most 5 mean overlap and one result is marked, while 8
                              // keeps both.
                              if (maxLineLength >= extraLines)
                                   continue;
                              // The main result is dropped only when both of its paired normals
                              // are longer than those of the compared result; otherwise the
                              // compared result is dropped.
                              if (mainFirstLine.Length > compareLastLine.Length &&
                                   mainLastLine.Length > compareFirstLine.Length)
                              {
                                   unusedResults.Add(outInIntersection);
                              }
                              else
                              {
                                   unusedResults.Add(compareIntersection);
                              }
                         }
                         else
                         {
                              var innerLine = new Line(mainFirstLine.Start, compareLastLine.Start);
                              var outerLine = new Line(compareFirstLine.Start, mainLastLine.Start);
                              var maxLineLength = Math.Max(innerLine.Length, outerLine.Length);
                              if (maxLineLength >= extraLines)
                                   continue;
                              if (mainFirstLine.Length > compareFirstLine.Length &&
                                   mainLastLine.Length > compareLastLine.Length)
                              {
                                   unusedResults.Add(outInIntersection);
                              }
                              else
                              {
                                   unusedResults.Add(compareIntersection);
                              }
                         }
                    }
               }

               return unusedResults;
          }

          /// <summary>
          /// Sums x1·y2 − x2·y1 over the edges, which is twice the signed area. A negative sum
          /// means clockwise with Y pointing up. Example: (0,0), (1,0), (1,1), (0,1) sums to 2, so
          /// the result is false. A zero sum also gives false.
          /// </summary>
          private static bool IsClockwise(List<Line> outerLines)
          {
               double result = 0;
               foreach (var line in outerLines)
               {
                    var x1 = line.Start.X;
                    var y1 = line.Start.Y;
                    var x2 = line.End.X;
                    var y2 = line.End.Y;
                    result += (x1 * y2 - x2 * y1);
               }

               var isClockwise = result < 0;
               return isClockwise;
          }


          /// <summary>
          /// Finds the two line starts that are farthest apart, takes the first line of that pair
          /// as the anchor, and sorts every line by the distance of its start from the anchor's
          /// start. Example: starts at x = 0, 5 and 2 give the anchor at 0 and the order 0, 2, 5.
          /// An empty input returns an empty list.
          /// </summary>
          private List<Line> GetOrderedByDistanceNormals(IEnumerable<Line> lines)
          {
               var max = float.MinValue;
               var lineToStart = lines.FirstOrDefault();
               foreach (var l1 in lines)
               {
                    foreach (var l2 in lines)
                    {
                         var distance = new Line(l1.Start, l2.Start).Length;
                         if (distance > max)
                         {
                              max = (float)distance;
                              lineToStart = l1;
                         }
                    }
               }

               if (lineToStart == null)
                    return lines.ToList();

               return lines.OrderBy(n => new Line(lineToStart.Start, n.Start).Length).ToList();
          }

          /// <summary>
          /// Returns the first endpoint that the two lines share, checking end-to-start,
          /// end-to-end, start-to-start, then start-to-end. It returns PointF.Empty when no
          /// endpoint is shared.
          /// </summary>
          private static PointF GetCommonPoint(Line normal, Line currentLine)
          {
               var commonPoint = normal.End.IsCoordinatesEqual(currentLine.Start)
                    ? normal.End
                    : PointF.Empty;
               if (commonPoint.IsEmpty)
               {
                    commonPoint = normal.End.IsCoordinatesEqual(currentLine.End)
                         ? normal.End
                         : PointF.Empty;
               }

               if (commonPoint.IsEmpty)
               {
                    commonPoint = normal.Start.IsCoordinatesEqual(currentLine.Start)
                         ? normal.Start
                         : PointF.Empty;
               }

               if (commonPoint.IsEmpty)
               {
                    commonPoint = normal.Start.IsCoordinatesEqual(currentLine.End)
                         ? normal.Start
                         : PointF.Empty;
               }

               return commonPoint;
          }

          /// <summary>
          /// For every base edge it casts normals toward the target contours and keeps, for each
          /// normal, the nearest target edges it hits. It then extends hits that land on a corner
          /// followed by a parallel edge. Any target edge hit by two or more normals becomes a
          /// SectionPartResult of the base edge, that edge and the ordered normals.
          /// </summary>
          private List<SectionPartResult> GetResultForLines(List<Line> outerLines, List<List<PointF>> innerPoints, List<List<Line>> innerLines, bool  isClockwise)
          {
               var intersections = new List<SectionPartResult>();
               foreach (var outerLine in outerLines)
               {
                    var normals = new List<Line>();
                    // Starts with the normals the edge itself generates for the given winding,
                    // then adds normals dropped from every target point onto the edge.
                    normals.AddRange(outerLine.GetNormals(outerLine.Length + 1, isClockwise));
                    foreach (var innerPoint in innerPoints)
                    {
                         foreach (var innePoint in innerPoint)
                         {
                              var projectedInnerPoint = outerLine.GetProjectedPointOnLine(innePoint);
                              // A point whose projection falls outside the edge (tolerance 0.001)
                              // is skipped, and so is a point lying on the edge.
                              var isInside = Line.IsInsideLine(outerLine, projectedInnerPoint.X, projectedInnerPoint.Y, 0.001);
                              if(!isInside)
                                   continue;
                              var normal
                                   = new Line(projectedInnerPoint, innePoint);
                              if (normal.Length.IsZero(0.000001))
                                   continue;
                              // Only normals pointing toward the inside side chosen by isClockwise
                              // are kept: along GetNormal when it is true, against it when it is
                              // false.
                              if (!isClockwise)
                              {
                                   if(normal.IsSameDirection(outerLine.GetNormal()))
                                        continue;
                              }
                              else
                              {
                                   if (!normal.IsSameDirection(outerLine.GetNormal()))
                                        continue;
                              }

                              normals.Add(normal);
                         }
                    }

                    normals = normals.OrderBy(n => new Line(outerLine.Start, n.Start).Length)
                         .ToList();

                    var normalsResult = new List<ShapePoint>();
                    var usedNormals = new HashSet<Line>();
                    var twoCrossedLines = new List<Tuple<Line, Line>>();
                    // Normals whose starts round to the same point at six decimals are collapsed
                    // to the shortest one.
                    var orderedNormals = normals
                         .GroupBy(
                              n => new PointF(n.Start.X.Round(6), n.Start.Y.Round(6)))
                         .Select(gr => gr.OrderBy(g => g.Length)
                              .First())
                         .ToList();
                    foreach (var normal in orderedNormals)
                    {
                         double minDistance = double.MaxValue;
                         Line intersectionLine = null;
                         Line intersectionNormal = null;
                         List<Tuple<Line, Line>> allIntersection
                              = new List<Tuple<Line, Line>>();
                         foreach (var innerLineList in innerLines)
                         {
                              foreach (var innerLine in innerLineList)
                              {
                                   // Each normal is intersected with every target edge; hits off
                                   // the segment, at zero distance or on the wrong side are
                                   // ignored, and the nearest distance is tracked.
                                   var intersection = Line.FindIntersection(innerLine, normal, false, 0.001);
                                   if(intersection.IsEmpty)
                                        continue;
                                   var projected = innerLine.GetProjectedPointOnLine(intersection);
                                   var isInside = Line.IsInsideLine(innerLine, projected.X, projected.Y, 0.001);
                                   if (!isInside)
                                        continue;
                                   var intersectionNormalLocal =
                                        new Line(normal.Start, intersection);
                                   var distance = Math.Round(intersectionNormalLocal.Length, 6);
                                   if (distance.IsZero(0.000001))
                                        continue;
                                   if (!isClockwise)
                                   {
                                        if (outerLine.GetNormal().IsSameDirection(intersectionNormalLocal))
                                             continue;
                                   }
                                   else
                                   {
                                        if (!outerLine.GetNormal().IsSameDirection(intersectionNormalLocal))
                                             continue;
                                   }

                                   allIntersection.Add(new Tuple<Line, Line>(intersectionNormalLocal, innerLine));
                                   if (distance < minDistance)
                                   {
                                        minDistance = distance;
                                        intersectionLine = innerLine;
                                        intersectionNormal = intersectionNormalLocal;
                                   }
                              }
                         }

                         // All hits at the nearest distance (within 1e-6) are kept, so a normal
                         // hitting a vertex shared by two edges records both edges.
                         var crossLines = allIntersection.Where(t => t.Item1.Length.IsEqual(minDistance, 0.000001)).ToList();
                         if (intersectionLine == null)
                              continue;
                         usedNormals.UnionWith(crossLines.Select(l => l.Item2));
                         twoCrossedLines.AddRange(crossLines);
                    }

                    var allLines = innerLines.SelectMany(l => l).ToArray();
                    var extraNormals = new List<Tuple<Line, Line>>();
                    // For a hit that lands on a corner, when the next edge from that corner runs
                    // parallel to the normal, the normal is extended to that edge's far end and
                    // attributed to the edge beyond it.
                    foreach (var normalGroup in twoCrossedLines)
                    {
                         var normal = normalGroup.Item1;
                         var currentLine = normalGroup.Item2;
                         var commonPoint = GetCommonPoint(normal, currentLine);
                         if (commonPoint.IsEmpty)
                              continue;
                         var attachedLine =
                              allLines.FirstOrDefault(
                                   l =>
                                        l != currentLine &&
                                        (l.Start.IsCoordinatesEqual(commonPoint) ||
                                         l.End.IsCoordinatesEqual(commonPoint)));
                         if (attachedLine == null)
                              continue;
                         if (!attachedLine.IsParallel(normal))
                              continue;
                         var secondPoint = attachedLine.Start.IsCoordinatesEqual(commonPoint)
                              ? attachedLine.End
                              : attachedLine.Start;
                         var secondAttachedLine =
                              allLines.FirstOrDefault(
                                   l =>
                                        l != attachedLine &&
                                        (l.Start.IsCoordinatesEqual(secondPoint) ||
                                         l.End.IsCoordinatesEqual(secondPoint)));
                         if (secondAttachedLine == null)
                              continue;
                         var extraNormal = new Line(normal.Start, secondPoint);
                         if(extraNormal.Length.IsZero(0.000001))
                              continue;
                         var consecutiveAttachedLineVector = secondPoint.IsCoordinatesEqual(secondAttachedLine.Start)
                              ? secondAttachedLine.Direction
                              : secondAttachedLine.ReversedDirection;
                         var currentVector = commonPoint.IsCoordinatesEqual(currentLine.End)
                              ? currentLine.Direction
                              : currentLine.ReversedDirection;
                         // The extension is kept only when the edge beyond and the edge that was
                         // hit bend to the same nonzero side of the normal, judged by the signs of
                         // two cross products.
                         var firstAttachedVectors1 = consecutiveAttachedLineVector[0] * normal.Direction[1] - consecutiveAttachedLineVector[1] * normal.Direction[0];
                         var secondAttachedVectors1 = currentVector[0] * normal.Direction[1] - currentVector[1] * normal.Direction[0];
                         if (Math.Sign(firstAttachedVectors1* secondAttachedVectors1)< 1)
                              continue;
                         extraNormals.Add(new Tuple<Line, Line>(extraNormal, secondAttachedLine));
                    }
                    twoCrossedLines.AddRange(extraNormals);

                    // Target edges hit by a single normal produce no result.
                    var equalLines = twoCrossedLines.GroupBy(t => t.Item2).Where(g => g.Count() > 1).ToArray();

                    foreach (var equalLineGroup in equalLines)
                    {
                         var equalNormals = GetOrderedByDistanceNormals(equalLineGroup.Select(g => g.Item1));
                         intersections.Add(new SectionPartResult(outerLine, equalLineGroup.Key, equalNormals));
                    }
               }
               return intersections;
          }
          
          /// <summary>
          /// Two parts whose normal lists have two coincident lines are merged. The count per
          /// partner stops mattering once it reaches exactly two, so each pair is recorded once per
          /// first part.
          /// </summary>
          private void MergeFlanges(List<SectionPartResult> stiffenersIntersections)
          {
               var parallelToMerge = new List<Tuple<SectionPartResult, SectionPartResult>>();
               for (int i = 0; i < stiffenersIntersections.Count - 1; i++)
               {
                    var thisNormals = stiffenersIntersections[i].Normals;
                    var coincides = new int[stiffenersIntersections.Count];
                    foreach (var thisNormal in thisNormals)
                    {
                         for (int j = i + 1; j < stiffenersIntersections.Count; j++)
                         {
                              var nextNormals = stiffenersIntersections[j].Normals;
                              foreach (var nextNormal in nextNormals)
                              {
                                   if (thisNormal.IsLinesCoincident(nextNormal) && ++coincides[j] == 2)
                                   {
                                        parallelToMerge.Add(new Tuple<SectionPartResult, SectionPartResult>
                                        (stiffenersIntersections[i], stiffenersIntersections[j]));
                                        break;
                                   }
                              }
                         }
                    }
               }
               foreach (var pair in parallelToMerge)
               {
                    var firstFlange = pair.Item1.Normals.First();
                    var secondFlange = pair.Item2.Normals.First();
                    // When the first normals point opposite ways, every normal of the second part
                    // is reversed in place before its normals are appended, then the combined list
                    // is reordered and the second part is removed.
                    if (!firstFlange.IsSameDirection(secondFlange))
                    {
                         pair.Item2.Normals.ForEach(l => l.ReverseEnds());
                    }
                    pair.Item1.Normals.AddRange(pair.Item2.Normals);
                    var ordered = GetOrderedByDistanceNormals(pair.Item1.Normals);
                    pair.Item1.Normals.Clear();
                    pair.Item1.Normals.AddRange(ordered);
                    stiffenersIntersections.Remove(pair.Item2);
               }
          }

          /// <summary>
          /// Moves a copy of stiffenerNormal sideways so it passes through the end of extraNormal
          /// away from commonPoint, spanning the same lengths before and after the projected point.
          /// Example: stiffener (0,0)→(0,10) and extra point (3,4) project to (0,4), giving parts 4
          /// and 6 and a result (3,0)→(3,10), if MovePointAlongVector moves by the given length.
          /// </summary>
          private Line GetExtraStiffenerPart(PointF commonPoint,Line stiffenerNormal, Line extraNormal)
          {
               var extraPoint = extraNormal.Start.IsCoordinatesEqual(commonPoint)
                    ? extraNormal.End
                    : extraNormal.Start;

               var pentrationPoint = stiffenerNormal.GetProjectedPointOnLine(extraPoint);
               var firstPart = new Line(pentrationPoint, stiffenerNormal.Start).Length;
               var secondPart = new Line(pentrationPoint, stiffenerNormal.End).Length;
               var currentPoint = Line2D.MovePointAlongVector( stiffenerNormal.Direction, extraPoint,secondPart);
               var nextPoint =
                    Line2D.MovePointAlongVector(stiffenerNormal.Direction, extraPoint, -firstPart);
               var result = new Line(nextPoint, currentPoint);
               return result;
          }

          #endregion
     }
}
