// Stand-in for Tekla.Structures.Geometry3d.GeometricPlane (Tekla Structures Open API):
// an infinite plane given by a point and a normal.
namespace Tekla.Structures.Geometry3d
{
    /// <summary>An infinite plane through Origin with the given Normal.</summary>
    public class GeometricPlane
    {
        /// <summary>A point on the plane.</summary>
        public Point Origin { get; set; }

        /// <summary>Unit normal of the plane (zero when the axes do not span a plane).</summary>
        public Vector Normal { get; set; }

        /// <summary>Creates the global XY plane.</summary>
        public GeometricPlane()
            : this(new Point(), new Vector(0, 0, 1))
        {
        }

        /// <summary>Creates a plane from a point and a normal.</summary>
        public GeometricPlane(Point origin, Vector normal)
        {
            Origin = origin;
            Normal = normal;
        }

        /// <summary>Creates the plane through origin spanned by the two axes; the normal is axisX × axisY, unit length.</summary>
        public GeometricPlane(Point origin, Vector axisX, Vector axisY)
        {
            Origin = origin;
            Vector normal = axisX.Cross(axisY);
            if (normal.GetLength() <= 1e-9 * axisX.GetLength() * axisY.GetLength())
            {
                Normal = new Vector();
            }
            else
            {
                normal.Normalize();
                Normal = normal;
            }
        }

        /// <summary>Creates the XY plane of a coordinate system.</summary>
        public GeometricPlane(CoordinateSystem coordinateSystem)
            : this(coordinateSystem.Origin, coordinateSystem.AxisX, coordinateSystem.AxisY)
        {
        }
    }
}
