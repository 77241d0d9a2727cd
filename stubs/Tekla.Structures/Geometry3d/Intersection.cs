// Stand-in for Tekla.Structures.Geometry3d.Intersection (Tekla Structures Open API):
// intersections of lines, segments and planes; null when there is none.
using System;

namespace Tekla.Structures.Geometry3d
{
    /// <summary>Intersection computations; each returns null when there is no (single) intersection.</summary>
    public static class Intersection
    {
        /// <summary>Below this sine of the angle between directions, lines and planes count as parallel.</summary>
        private const double ParallelEpsilon = 1e-9;

        /// <summary>The point where a line meets a plane, or null when they are parallel.</summary>
        public static Point LineToPlane(Line line, GeometricPlane plane)
        {
            Vector normal = plane.Normal.GetNormal();
            Vector direction = line.Direction.GetNormal();
            double denominator = normal.Dot(direction);
            if (Math.Abs(denominator) < ParallelEpsilon)
            {
                return null;
            }
            double t = normal.Dot(new Vector(plane.Origin - line.Origin)) / denominator;
            return line.Origin + direction * t;
        }

        /// <summary>The point where a segment crosses a plane (ends included), or null when it does not or is parallel.</summary>
        public static Point LineSegmentToPlane(LineSegment lineSegment, GeometricPlane plane)
        {
            Vector normal = plane.Normal.GetNormal();
            double d1 = normal.Dot(new Vector(lineSegment.Point1 - plane.Origin));
            double d2 = normal.Dot(new Vector(lineSegment.Point2 - plane.Origin));
            double length = Distance.PointToPoint(lineSegment.Point1, lineSegment.Point2);
            if (length < Point.EpsilonDistance || Math.Abs(d1 - d2) < ParallelEpsilon * length)
            {
                return null;
            }
            if ((d1 > Point.EpsilonDistance && d2 > Point.EpsilonDistance) || (d1 < -Point.EpsilonDistance && d2 < -Point.EpsilonDistance))
            {
                return null;
            }
            double t = d1 / (d1 - d2);
            t = Math.Max(0.0, Math.Min(1.0, t));
            return lineSegment.Point1 + (lineSegment.Point2 - lineSegment.Point1) * t;
        }

        /// <summary>The line where two planes meet, or null when they are parallel.</summary>
        public static Line PlaneToPlane(GeometricPlane plane1, GeometricPlane plane2)
        {
            Vector n1 = plane1.Normal.GetNormal();
            Vector n2 = plane2.Normal.GetNormal();
            Vector direction = n1.Cross(n2);
            double sine = direction.GetLength();
            if (sine < ParallelEpsilon)
            {
                return null;
            }
            // The point of the line nearest to the global origin: a*n1 + b*n2 on both planes.
            double h1 = n1.Dot(new Vector(plane1.Origin));
            double h2 = n2.Dot(new Vector(plane2.Origin));
            double c = n1.Dot(n2);
            double det = 1.0 - c * c;
            double a = (h1 - h2 * c) / det;
            double b = (h2 - h1 * c) / det;
            Point origin = n1 * a + n2 * b;
            return new Line(origin, direction);
        }

        /// <summary>
        /// The shortest segment between two lines (Point1 on the first, Point2 on the second; equal points where they cross),
        /// or null when they are parallel.
        /// </summary>
        public static LineSegment LineToLine(Line line1, Line line2)
        {
            Vector d1 = line1.Direction.GetNormal();
            Vector d2 = line2.Direction.GetNormal();
            Vector r = new Vector(line1.Origin - line2.Origin);
            double b = d1.Dot(d2);
            double denominator = 1.0 - b * b;
            if (d1.Cross(d2).GetLength() < ParallelEpsilon)
            {
                return null;
            }
            double d = d1.Dot(r);
            double e = d2.Dot(r);
            double s = (b * e - d) / denominator;
            double t = (e - b * d) / denominator;
            return new LineSegment(line1.Origin + d1 * s, line2.Origin + d2 * t);
        }
    }
}
