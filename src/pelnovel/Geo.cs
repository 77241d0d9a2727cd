using System;
using System.Collections.Generic;
using System.Linq;
using Tekla.Structures.Geometry3d;
using TSM = Tekla.Structures.Model;

namespace pelnovel
{
    /// <summary>
    /// Point, vector and polygon helpers. The 2D ones work in the XY plane of the current
    /// coordinates; angles are in radians.
    /// </summary>
    public static class Geo
    {
        #region Points
        /// <summary>
        /// The points are equal in X and Y within the tolerance.
        /// </summary>
        public static bool CompareTwoPoints2D(Point p1, Point p2)
        {
            return Compare.EQ(p1.X, p2.X) && Compare.EQ(p1.Y, p2.Y);
        }

        /// <summary>
        /// The points are equal in X, Y and Z within the tolerance.
        /// </summary>
        public static bool CompareTwoPoints3D(Point p1, Point p2)
        {
            return CompareTwoPoints2D(p1, p2) && Compare.EQ(p1.Z, p2.Z);
        }

        public static double GetDistanceBetweenTwoPoints2D(Point p1, Point p2)
        {
            return GetVectorLength2D(p2.X - p1.X, p2.Y - p1.Y);
        }

        public static double GetDistanceBetweenTwoPoints3D(Point p1, Point p2)
        {
            return Distance.PointToPoint(p1, p2);
        }

        /// <summary>
        /// The smallest coordinates of both points, as a new point.
        /// </summary>
        public static Point GetSmallest(Point p1, Point p2)
        {
            return new Point(Math.Min(p1.X, p2.X), Math.Min(p1.Y, p2.Y), Math.Min(p1.Z, p2.Z));
        }

        /// <summary>
        /// The biggest coordinates of both points, as a new point.
        /// </summary>
        public static Point GetBiggest(Point p1, Point p2)
        {
            return new Point(Math.Max(p1.X, p2.X), Math.Max(p1.Y, p2.Y), Math.Max(p1.Z, p2.Z));
        }

        public static Point GetCenterPoint3D(Point p1, Point p2)
        {
            return new Point((p1.X + p2.X) / 2, (p1.Y + p2.Y) / 2, (p1.Z + p2.Z) / 2);
        }

        /// <summary>
        /// The point at the distance from the point along the direction.
        /// </summary>
        public static Point MovePoint(Point point, Vector direction, double distance)
        {
            return new Point(point + direction.GetNormal() * distance);
        }

        /// <summary>
        /// The point at the distance from "from" towards "to".
        /// </summary>
        public static Point MovePointOnLine(Point from, Point to, double distance)
        {
            return MovePoint(from, new Vector(to - from), distance);
        }

        /// <summary>
        /// The point p2 turned by the angle (anticlockwise) about p1 in XY.
        /// </summary>
        public static Point GetPointByAngleDistance2D(Point p1, Point p2, double angle)
        {
            return GetPointByAngleDistance2D(p1, p2, angle, GetDistanceBetweenTwoPoints2D(p1, p2));
        }

        /// <summary>
        /// The point at the distance from p1 in the direction p1 to p2 turned by the angle
        /// (anticlockwise) in XY; Z is p1's.
        /// </summary>
        public static Point GetPointByAngleDistance2D(Point p1, Point p2, double angle, double distance)
        {
            double direction = Math.Atan2(p2.Y - p1.Y, p2.X - p1.X) + angle;
            return new Point(p1.X + Math.Cos(direction) * distance, p1.Y + Math.Sin(direction) * distance, p1.Z);
        }

        /// <summary>
        /// The point of the segment (or of its line when onSegment is false) closest to the point.
        /// </summary>
        public static Point GetClosestPointBetweenPointAndLineSegment3D(Point point, Point start, Point end, bool onSegment)
        {
            Vector direction = new Vector(end - start);
            double length2 = direction.Dot(direction);
            if (length2 == 0)
            {
                return new Point(start);
            }
            double t = direction.Dot(new Vector(point - start)) / length2;
            if (onSegment)
            {
                t = Math.Max(0, Math.Min(1, t));
            }
            return new Point(start + direction * t);
        }

        public static Point GetClosestPointBetweenPointAndLineSegment3D(Point point, LineSegment segment, bool onSegment)
        {
            return GetClosestPointBetweenPointAndLineSegment3D(point, segment.Point1, segment.Point2, onSegment);
        }

        /// <summary>
        /// The angle at the vertex between the directions to p1 and p2, in radians.
        /// </summary>
        public static double GetAngle3D(Point vertex, Point p1, Point p2)
        {
            return new Vector(p1 - vertex).GetAngleBetween(new Vector(p2 - vertex));
        }
        #endregion

        #region Vectors
        public static double GetVectorLength2D(Point vector)
        {
            return GetVectorLength2D(vector.X, vector.Y);
        }

        public static double GetVectorLength2D(double x, double y)
        {
            return Math.Sqrt(x * x + y * y);
        }

        /// <summary>
        /// The vector from start to end.
        /// </summary>
        public static Vector GetVectorLineSegment(Point start, Point end)
        {
            return new Vector(end - start);
        }

        /// <summary>
        /// The unit vector in the plane of both vectors that is perpendicular to the first and
        /// points to the side of the second; zero when they are parallel.
        /// </summary>
        public static Vector GetNormalVectorInPlane(Vector vector, Vector inPlane)
        {
            Vector unit = vector.GetNormal();
            Vector normal = new Vector(inPlane - unit * unit.Dot(inPlane));
            if (normal.GetLength() < 1e-9)
            {
                return new Vector();
            }
            return normal.GetNormal();
        }
        #endregion

        #region Polygons
        /// <summary>
        /// Newell's vector of a loop: its normal, twice as long as the loop's area.
        /// </summary>
        public static Vector GetNewellVector(List<Point> loop)
        {
            Vector newell = new Vector();
            for (int i = 0; i < loop.Count; i++)
            {
                Point current = loop[i];
                Point next = loop[(i + 1) % loop.Count];
                newell.X += (current.Y - next.Y) * (current.Z + next.Z);
                newell.Y += (current.Z - next.Z) * (current.X + next.X);
                newell.Z += (current.X - next.X) * (current.Y + next.Y);
            }
            return newell;
        }

        /// <summary>
        /// A system on the polygon: origin at its first point, X towards the second, Z along the
        /// polygon's normal (so it runs anticlockwise in XY). For points on one line, any system
        /// with that X axis.
        /// </summary>
        public static CoordinateSystem GetCoordinateSystemFromPolygon(List<Point> polygon)
        {
            Point origin = new Point(polygon[0]);
            Vector axisX = new Vector(polygon[1] - polygon[0]);
            Vector normal = GetNewellVector(polygon);
            if (normal.GetLength() < 1e-9)
            {
                normal = axisX.Cross(Math.Abs(axisX.GetNormal().Z) < 0.9 ? new Vector(0, 0, 1) : new Vector(1, 0, 0));
            }
            return new CoordinateSystem(origin, axisX, normal.Cross(axisX));
        }

        /// <summary>
        /// Whether the point lies inside the polygon in XY; on its border it counts as inside when
        /// onBorder is true.
        /// </summary>
        public static bool IsPointInsidePolygon2D(TSM.Polygon polygon, Point point, bool onBorder)
        {
            List<Point> points = polygon.Points.Cast<Point>().ToList();
            bool inside = false;
            for (int i = 0, j = points.Count - 1; i < points.Count; j = i++)
            {
                Point a = points[j];
                Point b = points[i];
                Point closest = GetClosestPointBetweenPointAndLineSegment3D(new Point(point.X, point.Y), new Point(a.X, a.Y), new Point(b.X, b.Y), true);
                if (CompareTwoPoints2D(closest, point))
                {
                    return onBorder;
                }
                if ((a.Y > point.Y) != (b.Y > point.Y)
                    && point.X < a.X + (point.Y - a.Y) * (b.X - a.X) / (b.Y - a.Y))
                {
                    inside = !inside;
                }
            }
            return inside;
        }

        /// <summary>
        /// Replaces the points by their convex hull in XY, without points on its edges;
        /// anticlockwise when counterClockwise is true, else clockwise.
        /// </summary>
        public static void ConvexHull(ref List<Point> points, bool counterClockwise)
        {
            List<Point> sorted = points.OrderBy(p => p.X).ThenBy(p => p.Y).ToList();
            if (sorted.Count < 3)
            {
                return;
            }
            List<Point> hull = new List<Point>();
            for (int pass = 0; pass < 2; pass++)
            {
                int start = hull.Count;
                foreach (Point p in sorted)
                {
                    while (hull.Count >= start + 2 && Cross2D(hull[hull.Count - 2], hull[hull.Count - 1], p) <= 0)
                    {
                        hull.RemoveAt(hull.Count - 1);
                    }
                    hull.Add(p);
                }
                hull.RemoveAt(hull.Count - 1);
                sorted.Reverse();
            }
            if (!counterClockwise)
            {
                hull.Reverse();
            }
            points = hull;
        }

        /// <summary>
        /// The polygon's points as a list: the shape of a bar.
        /// </summary>
        public static List<Point> ConvertPolygon(TSM.RebarGeometry geometry)
        {
            return ConvertPolygon(geometry.Shape);
        }

        public static List<Point> ConvertPolygon(PolyLine polyLine)
        {
            return polyLine.Points.Cast<Point>().ToList();
        }
        #endregion

        /// <summary>
        /// The Z of (b - a) x (c - a): positive when a, b, c turn anticlockwise.
        /// </summary>
        internal static double Cross2D(Point a, Point b, Point c)
        {
            return (b.X - a.X) * (c.Y - a.Y) - (b.Y - a.Y) * (c.X - a.X);
        }
    }
}
