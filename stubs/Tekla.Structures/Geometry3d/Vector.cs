// Stand-in for Tekla.Structures.Geometry3d.Vector (Tekla Structures Open API):
// a direction in 3D space, derived from Point as in Tekla.
using System;

namespace Tekla.Structures.Geometry3d
{
    /// <summary>A vector in 3D space.</summary>
    public class Vector : Point
    {
        /// <summary>Creates the zero vector.</summary>
        public Vector()
        {
        }

        /// <summary>Creates the vector (x, y, z).</summary>
        public Vector(double x, double y, double z)
            : base(x, y, z)
        {
        }

        /// <summary>Creates a vector from the coordinates of a point.</summary>
        public Vector(Point point)
            : base(point)
        {
        }

        /// <summary>Length of the vector.</summary>
        public double GetLength()
        {
            return Math.Sqrt(X * X + Y * Y + Z * Z);
        }

        /// <summary>Scales the vector in place to length 1 and returns the new length (0 for a zero vector).</summary>
        public double Normalize()
        {
            return Normalize(1.0);
        }

        /// <summary>Scales the vector in place to the given length and returns it (0 for a zero vector).</summary>
        public double Normalize(double newLength)
        {
            double length = GetLength();
            if (length < 1e-12)
            {
                return 0.0;
            }
            double factor = newLength / length;
            X *= factor;
            Y *= factor;
            Z *= factor;
            return newLength;
        }

        /// <summary>A unit vector in the same direction (zero stays zero).</summary>
        public Vector GetNormal()
        {
            Vector normal = new Vector(this);
            normal.Normalize();
            return normal;
        }

        /// <summary>Dot product.</summary>
        public double Dot(Vector other)
        {
            return X * other.X + Y * other.Y + Z * other.Z;
        }

        /// <summary>Dot product.</summary>
        public static double Dot(Vector v1, Vector v2)
        {
            return v1.Dot(v2);
        }

        /// <summary>Cross product this × other.</summary>
        public Vector Cross(Vector other)
        {
            return new Vector(
                Y * other.Z - Z * other.Y,
                Z * other.X - X * other.Z,
                X * other.Y - Y * other.X);
        }

        /// <summary>Cross product v1 × v2.</summary>
        public static Vector Cross(Vector v1, Vector v2)
        {
            return v1.Cross(v2);
        }

        /// <summary>Angle to another vector in radians, 0..π (0 when either is zero).</summary>
        public double GetAngleBetween(Vector other)
        {
            double lengths = GetLength() * other.GetLength();
            if (lengths < 1e-12)
            {
                return 0.0;
            }
            double cos = Dot(other) / lengths;
            return Math.Acos(Math.Max(-1.0, Math.Min(1.0, cos)));
        }

        /// <summary>Vector scaled by a factor.</summary>
        public static Vector operator *(Vector v, double factor)
        {
            return new Vector(v.X * factor, v.Y * factor, v.Z * factor);
        }
    }
}
