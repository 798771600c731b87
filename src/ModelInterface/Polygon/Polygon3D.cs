/*
 * Keeps 3D points as a polygon ordered around their rounded average centre and answers whether a
 * point lies inside. Setting PolygonPointsOrdered clones the points and runs Analyze, which
 * recomputes the centre and reorders the list; CenterAverageCoordinate computes the centre lazily
 * when it is missing. Two containment tests exist: IsPointInsidePolygon walks the stored order
 * edge by edge, while IsPointInsidePolygon3DProjectedTo2D takes its own point list, derives a
 * plane from it, projects into 2D and counts ray crossings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using ModelInterface.Node;
using SharedResources;

namespace ModelInterface.Polygon
{
    public class Polygon3D : IPolygon3D
    {
        List<ILocation> _polygonPointsOrdered = new List<ILocation>();
        private ILocation _averageCoordinate;

        public List<ILocation> PolygonPointsOrdered
        {
            get { return _polygonPointsOrdered; }
            set
            {
                if (value == null)
                {
                    ClearAll();
                    return;
                }

                _polygonPointsOrdered = value.Select(v => v.Clone()).ToList();
                Analyze();
            }
        }

        /// <summary>
        /// Returns the cached centre when it has three coordinates, otherwise recomputes it. For an
        /// empty polygon it still returns null.
        /// </summary>
        public ILocation CenterAverageCoordinate
        {
            get
            {
                if (_averageCoordinate?.Xyz != null && _averageCoordinate.Xyz.Length == 3)
                    return _averageCoordinate;

                CalulatePolygonAverageCoordinate();
                return _averageCoordinate;
            }
        }

        public Polygon3D(IEnumerable<ILocation> polygonPoints)
        {
            PolygonPointsOrdered = polygonPoints.ToList();
            Analyze();
        }

        /// <summary>
        /// The centre is reset first because CalulatePolygonAverageCoordinate returns early on an
        /// empty list, which would otherwise leave the previous points' centre in place. The list
        /// is then replaced by the reordered copy.
        /// </summary>
        private void Analyze()
        {
            _averageCoordinate = null;
            CalulatePolygonAverageCoordinate();
            _polygonPointsOrdered = new List<ILocation>(GetOrderedNodes());
        }

        private void ClearAll()
        {
            _averageCoordinate = null;
            PolygonPointsOrdered = new List<ILocation>();
        }

        /// <summary>
        /// Averages X, Y and Z separately and rounds each with Round(6). Example: (0,0,0), (2,0,0),
        /// (2,2,0) and (0,2,0) give (1,1,0). The field is left untouched when there are no points.
        /// </summary>
        public void CalulatePolygonAverageCoordinate()
        {
            if (!PolygonPointsOrdered.Any()) return;

            _averageCoordinate = new Location(PolygonPointsOrdered.Average(p => p.X), PolygonPointsOrdered.Average(p => p.Y), PolygonPointsOrdered.Average(p => p.Z));
            _averageCoordinate.X = _averageCoordinate.X.Round(6);
            _averageCoordinate.Y = _averageCoordinate.Y.Round(6);
            _averageCoordinate.Z = _averageCoordinate.Z.Round(6);
        }

        /// <summary>
        /// Shifts the points so the centre is the origin, then groups them by the rounded rotation
        /// angle from the first shifted point to each other point. Groups are emitted from the
        /// largest angle down, and each group's points are sorted by distance from the centre,
        /// farthest first. The result is shifted back and rounded with RoundValues(6). If there is
        /// no centre, the list is returned as it is.
        /// </summary>
        private List<ILocation> GetOrderedNodes()
        {
            var locationCenter = CenterAverageCoordinate;
            if (locationCenter == null) return PolygonPointsOrdered;

            //Вычисление углов
            var moveFirstPoint = PolygonPointsOrdered.Select(points => (Location)points - (Location)CenterAverageCoordinate).Cast<ILocation>().ToList();
            // The first shifted point seeds the group at angle 0; any later point with a rounded
            // angle of 0 joins that same group.
            var dictionaryAngleLocation = new Dictionary<double, List<ILocation>> { { 0, moveFirstPoint[0].GetList() } };

            for (int i = 1; i < moveFirstPoint.Count; i++)
            {
                double coodirnateAngle = Vector.GetRotationAngle(moveFirstPoint[0].Xyz, moveFirstPoint[i].Xyz).Round(6);
                if (dictionaryAngleLocation.ContainsKey(coodirnateAngle))
                {
                    dictionaryAngleLocation[coodirnateAngle].Add(moveFirstPoint[i]);
                }
                else
                {
                    dictionaryAngleLocation.Add(coodirnateAngle, moveFirstPoint[i].GetList());
                }
            }

            double minAngle = dictionaryAngleLocation.Min(p => p.Key);
            double maxAngle = dictionaryAngleLocation.Max(p => p.Key);
            // Takes the largest key magnitude as a positive shift. Example: keys -3, 0 and 2 give
            // 3, and keys 0, 1 and 2 give 2. Adding the same shift to every key leaves the
            // descending order of groups as it is for the raw angles.
            double absMaxAngle = Math.Abs(minAngle) > Math.Abs(maxAngle) ? Math.Abs(minAngle) : maxAngle;

            var dictionaryAngleLocationNormalized = dictionaryAngleLocation.ToDictionary(p => p.Key + absMaxAngle, p => p.Value.Select(vector => (Location)vector + (Location)locationCenter).ToArray());
            var listCoordinatesOrdered = dictionaryAngleLocationNormalized.OrderByDescending(p => p.Key).Select(p => p.Value).ToArray();

            var resultList = new List<ILocation>();
            foreach (var coordinates in listCoordinatesOrdered)
            {
                if (coordinates.Length == 1)
                {
                    resultList.Add(coordinates.FirstOrDefault());
                    continue;
                }

                var dictionaryRadiusPoint = new Dictionary<double, ILocation>();
                foreach (var location in coordinates)
                {
                    // Within one angle group, a point whose distance to the centre equals an
                    // earlier point's is skipped. The result can therefore hold fewer points than
                    // were given.
                    double radius = Vector.Length(location.Xyz, locationCenter.Xyz);
                    if (dictionaryRadiusPoint.ContainsKey(radius))
                    {
                        continue;
                    }
                    dictionaryRadiusPoint.Add(radius, location);
                }
                var orderedCoordinates = dictionaryRadiusPoint.OrderByDescending(p => p.Key).Select(p => p.Value);
                resultList.AddRange(orderedCoordinates);
            }

            resultList.ForEach(l=>l.RoundValues(6));
            return resultList;
        }

        /// <summary>
        /// For each vertex i, compares the Vector product of edge i to i+1 with the offset to the
        /// test point against the same product with the offset to vertex i+2. If the rounded cosine
        /// between these is negative, the point lies on the other side of that edge from vertex
        /// i+2, and the method returns false. A cosine of exactly 0 does not reject the point. An
        /// empty list skips the loop and returns true.
        /// </summary>
        public bool IsPointInsidePolygon(double[] point)
        {
            Vector pointVector = new Vector(point);
            for (int i = 0; i < PolygonPointsOrdered.Count; i++)
            {
                Vector checkingPoint0 = new Vector(PolygonPointsOrdered[i].Xyz);
                Vector checkingPoint1 = new Vector(PolygonPointsOrdered[(i + 1) % PolygonPointsOrdered.Count].Xyz);
                Vector checkingPoint2 = new Vector(PolygonPointsOrdered[(i + 2) % PolygonPointsOrdered.Count].Xyz);

                var forwardVectorToPoint = (checkingPoint1 - checkingPoint0) * (pointVector - checkingPoint0);
                var forwardVectorToNextPoint = (checkingPoint1 - checkingPoint0) * (checkingPoint2 - checkingPoint0);

                double cosinus = Vector.CosinusBetweenVectors(new Vector(forwardVectorToPoint.Xyz), new Vector(forwardVectorToNextPoint.Xyz)).Round(6);

                if (cosinus < 0)
                    return false;
            }
            return true;
        }
        /// <summary>
        /// U is the cross product of the normal with a helper axis, and V is the cross product of
        /// the normal with U; both are scaled to unit length. The helper is Y when the normal's X
        /// magnitude exceeds its Y magnitude and X otherwise, so it never lies along the normal's
        /// larger component; a normal (0,0,1) gets X because 0 &gt; 0 is false. Each point minus
        /// origin is dotted with U and V to give (u, v).
        /// </summary>
        public static List<(double u, double v)> Project3DTo2D(List<Vector> points, Vector normal, Vector origin)
        {
            var projectedPoints = new List<(double, double)>();

            // Определяем оси для построения плоскости
            Vector helperAxis = (Math.Abs(normal.X) > Math.Abs(normal.Y)) ? new Vector(0, 1, 0) : new Vector(1, 0, 0);
            Vector axisU = new Vector(Vector.CrossProductVector3D(normal.Xyz, helperAxis.Xyz));
            Vector axisV = new Vector(Vector.CrossProductVector3D(normal.Xyz, axisU.Xyz));

            // Нормализуем оси
            double lengthU = Math.Sqrt(Vector.GetDotProduct3D(axisU.Xyz, axisU.Xyz));
            double lengthV = Math.Sqrt(Vector.GetDotProduct3D(axisV.Xyz, axisV.Xyz));
            axisU = new Vector(axisU.X / lengthU, axisU.Y / lengthU, axisU.Z / lengthU);
            axisV = new Vector(axisV.X / lengthV, axisV.Y / lengthV, axisV.Z / lengthV);

            // Проекция каждой точки на локальные оси
            foreach (var point in points)
            {
                var localPoint = point - origin;
                double u = Vector.GetDotProduct3D(localPoint.Xyz, axisU.Xyz);
                double v = Vector.GetDotProduct3D(localPoint.Xyz, axisV.Xyz);
                projectedPoints.Add((u, v));
            }

            return projectedPoints;
        }

        /// <summary>
        /// Even-odd count of edges crossed by a ray toward larger u, covering the closing edge from
        /// the last vertex back to the first. An edge counts when point.v is above its lower end
        /// and at most its upper end, it is not horizontal within 1e-05, and it is either vertical
        /// or meets the ray at or beyond point.u. Unit square (0,0),(1,0),(1,1),(0,1) with point
        /// (0.5,0.5): only edge (1,0)-(1,1) counts, so the result is true.
        /// </summary>
        public static bool IsPointInPolygon2D((double u, double v) point, List<(double u, double v)> polygon)
        {
            int vertexCount = polygon.Count;
            bool inside = false;
            (double u, double v) = polygon[0];

            for (int i = 1; i <= vertexCount; i++)
            {
                (double u1, double v1) = polygon[i % vertexCount];
                if (point.v > Math.Min(v, v1))
                {
                    if (point.v <= Math.Max(v, v1))
                    {
                        if (point.u <= Math.Max(u, u1))
                        {
                            if (v.IsNotEqual(v1, 1e-05))
                            {
                                double intersectionU = (point.v - v) * (u1 - u) / (v1 - v) + u;
                                if (u.IsEqual(u1, 1e-05) || point.u <= intersectionU)
                                {
                                    inside = !inside;
                                }
                            }
                        }
                    }
                }
                u = u1;
                v = v1;
            }

            return inside;
        }

        /// <summary>
        /// Needs at least three vertices. Keeps the unit direction from p0 to p1, then takes every
        /// other vertex whose direction from p0 lies strictly between 20 and 160 degrees from it,
        /// and picks the one nearest 90 degrees. Crossing the two directions gives the plane
        /// normal. The polygon and the point are projected with p0 as origin and tested in 2D, so
        /// the point's distance from the plane is ignored.
        /// </summary>
        private bool IsPointInPolygon3D(Vector point, List<Vector> polygon)
        {
            if (polygon.Count < 3)
                return false;

            Vector p0 = polygon[0];
            Vector p1 = polygon[1];
            Vector vector0 = p1 - p0;
            var norm = vector0.Xyz;
            Vector.NormalizeVector(ref norm);
            vector0 = new Vector(norm);

            List<(Vector vector, double angle)> vectors = new List<(Vector vector, double angle)>();

            for (int i = 2; i < polygon.Count; i++)
            {
                Vector pi = polygon[i];
                Vector vectori = pi - p0;
                double angle = Vector.AngleBetweenVectorsInDegrees(vector0, vectori);
                if (angle > 20 && angle < 160)
                {
                    var normVectori = vectori.Xyz;
                    Vector.NormalizeVector(ref normVectori);
                    vectors.Add((new Vector(normVectori), angle));
                }
            }

            // With no qualifying vertex, for example when all points are nearly collinear,
            // FirstOrDefault yields the default tuple whose vector is null, and the method returns
            // false.
            var vector1 = vectors.OrderBy(x=>Math.Abs(90 - x.angle)).FirstOrDefault().vector;
            if (vector1 is null) return false;

            Vector planeNormal = new Vector(Vector.CrossProductVector3D(vector0.Xyz, vector1.Xyz));
            var proj = Project3DTo2D(polygon, planeNormal, p0);
            var pointproj = Project3DTo2D(new List<Vector> { point }, planeNormal, p0)[0];
            return IsPointInPolygon2D(pointproj, proj);
        }
        /// <summary>
        /// Ignores the stored points and tests against pointsOfPolygon in the order given.
        /// </summary>
        public bool IsPointInsidePolygon3DProjectedTo2D(double[] point, List<ILocation> pointsOfPolygon)
        {
            List<Vector> polygon = pointsOfPolygon.Select(p=>new Vector(p.Xyz)).ToList();
            return IsPointInPolygon3D(new Vector(point), polygon);
        }
    }
}
