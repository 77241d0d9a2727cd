// Stand-in for Tekla.Structures.Geometry3d.Point (Tekla Structures Open API):
// a mutable 3D point with public fields and tolerant equality.
using System;

namespace Tekla.Structures.Geometry3d
{
    /// <summary>A point in 3D space (millimetres).</summary>
    public class Point
    {
        /// <summary>Distance under which two points count as equal.</summary>
        internal const double EpsilonDistance = 1e-3;

        /// <summary>X coordinate.</summary>
        public double X;

        /// <summary>Y coordinate.</summary>
        public double Y;

        /// <summary>Z coordinate.</summary>
        public double Z;

        /// <summary>Creates the point (0, 0, 0).</summary>
        public Point()
        {
        }

        /// <summary>Creates the point (x, y, 0).</summary>
        public Point(double x, double y)
            : this(x, y, 0.0)
        {
        }

        /// <summary>Creates the point (x, y, z).</summary>
        public Point(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        /// <summary>Copies a point.</summary>
        public Point(Point point)
            : this(point.X, point.Y, point.Z)
        {
        }

        /// <summary>Sum of two points.</summary>
        public static Point operator +(Point p1, Point p2)
        {
            return new Point(p1.X + p2.X, p1.Y + p2.Y, p1.Z + p2.Z);
        }

        /// <summary>Difference of two points.</summary>
        public static Point operator -(Point p1, Point p2)
        {
            return new Point(p1.X - p2.X, p1.Y - p2.Y, p1.Z - p2.Z);
        }

        /// <summary>Point scaled by a factor.</summary>
        public static Point operator *(Point p, double factor)
        {
            return new Point(p.X * factor, p.Y * factor, p.Z * factor);
        }

        /// <summary>True when both are null or both points lie within the tolerance.</summary>
        public static bool operator ==(Point p1, Point p2)
        {
            if (ReferenceEquals(p1, p2))
            {
                return true;
            }
            if (ReferenceEquals(p1, null) || ReferenceEquals(p2, null))
            {
                return false;
            }
            return AreEqual(p1, p2);
        }

        /// <summary>Negation of ==.</summary>
        public static bool operator !=(Point p1, Point p2)
        {
            return !(p1 == p2);
        }

        /// <summary>True when the points lie within the tolerance of each other.</summary>
        internal static bool AreEqual(Point p1, Point p2)
        {
            double dx = p1.X - p2.X, dy = p1.Y - p2.Y, dz = p1.Z - p2.Z;
            return dx * dx + dy * dy + dz * dz <= EpsilonDistance * EpsilonDistance;
        }

        /// <summary>Tolerant comparison with another point (or vector).</summary>
        public override bool Equals(object obj)
        {
            Point other = obj as Point;
            return !ReferenceEquals(other, null) && AreEqual(this, other);
        }

        /// <summary>Hash on a coarse grid, so that exactly equal points hash alike.</summary>
        public override int GetHashCode()
        {
            // Tolerant equality is not transitive; a coarse grid keeps nearly all equal points together.
            long x = (long)Math.Round(X / 0.01), y = (long)Math.Round(Y / 0.01), z = (long)Math.Round(Z / 0.01);
            return (x * 73856093L ^ y * 19349663L ^ z * 83492791L).GetHashCode();
        }

        /// <summary>Text form "(X, Y, Z)".</summary>
        public override string ToString()
        {
            return "(" + X.ToString("0.000", System.Globalization.CultureInfo.InvariantCulture) + ", "
                + Y.ToString("0.000", System.Globalization.CultureInfo.InvariantCulture) + ", "
                + Z.ToString("0.000", System.Globalization.CultureInfo.InvariantCulture) + ")";
        }
    }
}
