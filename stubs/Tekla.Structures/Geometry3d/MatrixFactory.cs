// Stand-in for Tekla.Structures.Geometry3d.MatrixFactory (Tekla Structures Open API):
// builds rotation and coordinate-system change matrices.
using System;

namespace Tekla.Structures.Geometry3d
{
    /// <summary>Creates transformation matrices.</summary>
    public static class MatrixFactory
    {
        /// <summary>
        /// Rotation about an axis through the global origin, clockwise by the angle (radians)
        /// when looking from the tip of the axis towards the origin (a right-hand rotation by -angle).
        /// </summary>
        public static Matrix Rotate(double angle, Vector axis)
        {
            Vector u = axis.GetNormal();
            double c = Math.Cos(-angle), s = Math.Sin(-angle), t = 1.0 - c;
            Matrix m = new Matrix();
            m[0, 0] = t * u.X * u.X + c;
            m[0, 1] = t * u.X * u.Y - s * u.Z;
            m[0, 2] = t * u.X * u.Z + s * u.Y;
            m[1, 0] = t * u.X * u.Y + s * u.Z;
            m[1, 1] = t * u.Y * u.Y + c;
            m[1, 2] = t * u.Y * u.Z - s * u.X;
            m[2, 0] = t * u.X * u.Z - s * u.Y;
            m[2, 1] = t * u.Y * u.Z + s * u.X;
            m[2, 2] = t * u.Z * u.Z + c;
            return m;
        }

        /// <summary>Local to global: maps coordinates given in the system to the coordinates the system itself is given in.</summary>
        public static Matrix FromCoordinateSystem(CoordinateSystem coordinateSystem)
        {
            Vector x, y, z;
            GetUnitAxes(coordinateSystem, out x, out y, out z);
            Matrix m = new Matrix();
            m[0, 0] = x.X; m[0, 1] = y.X; m[0, 2] = z.X; m[0, 3] = coordinateSystem.Origin.X;
            m[1, 0] = x.Y; m[1, 1] = y.Y; m[1, 2] = z.Y; m[1, 3] = coordinateSystem.Origin.Y;
            m[2, 0] = x.Z; m[2, 1] = y.Z; m[2, 2] = z.Z; m[2, 3] = coordinateSystem.Origin.Z;
            return m;
        }

        /// <summary>Global to local: maps coordinates into the system (the inverse of FromCoordinateSystem).</summary>
        public static Matrix ToCoordinateSystem(CoordinateSystem coordinateSystem)
        {
            Vector x, y, z;
            GetUnitAxes(coordinateSystem, out x, out y, out z);
            Point o = coordinateSystem.Origin;
            Matrix m = new Matrix();
            m[0, 0] = x.X; m[0, 1] = x.Y; m[0, 2] = x.Z; m[0, 3] = -(x.X * o.X + x.Y * o.Y + x.Z * o.Z);
            m[1, 0] = y.X; m[1, 1] = y.Y; m[1, 2] = y.Z; m[1, 3] = -(y.X * o.X + y.Y * o.Y + y.Z * o.Z);
            m[2, 0] = z.X; m[2, 1] = z.Y; m[2, 2] = z.Z; m[2, 3] = -(z.X * o.X + z.Y * o.Y + z.Z * o.Z);
            return m;
        }

        /// <summary>Orthonormal axes of a system: X along AxisX, Z = X × Y, Y = Z × X.</summary>
        private static void GetUnitAxes(CoordinateSystem coordinateSystem, out Vector x, out Vector y, out Vector z)
        {
            x = coordinateSystem.AxisX.GetNormal();
            z = x.Cross(coordinateSystem.AxisY).GetNormal();
            y = z.Cross(x);
        }
    }
}
