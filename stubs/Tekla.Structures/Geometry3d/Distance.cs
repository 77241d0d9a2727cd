// Stand-in for Tekla.Structures.Geometry3d.Distance (Tekla Structures Open API):
// distances between points, lines and planes.
using System;

namespace Tekla.Structures.Geometry3d
{
    /// <summary>Distance computations.</summary>
    public static class Distance
    {
        /// <summary>Distance between two points.</summary>
        public static double PointToPoint(Point point1, Point point2)
        {
            double dx = point1.X - point2.X, dy = point1.Y - point2.Y, dz = point1.Z - point2.Z;
            return Math.Sqrt(dx * dx + dy * dy + dz * dz);
        }

        /// <summary>Unsigned distance from a point to a plane.</summary>
        public static double PointToPlane(Point point, GeometricPlane plane)
        {
            Vector normal = plane.Normal.GetNormal();
            return Math.Abs(normal.Dot(new Vector(point - plane.Origin)));
        }

        /// <summary>Distance from a point to an infinite line.</summary>
        public static double PointToLine(Point point, Line line)
        {
            Vector direction = line.Direction.GetNormal();
            return direction.Cross(new Vector(point - line.Origin)).GetLength();
        }
    }
}
