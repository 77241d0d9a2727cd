// Stand-in for Tekla.Structures.Geometry3d.CoordinateSystem (Tekla Structures Open API):
// an origin with X and Y axis directions.
namespace Tekla.Structures.Geometry3d
{
    /// <summary>A coordinate system given by its origin and X and Y axes.</summary>
    public class CoordinateSystem
    {
        /// <summary>Origin of the system.</summary>
        public Point Origin { get; set; }

        /// <summary>Direction of the X axis.</summary>
        public Vector AxisX { get; set; }

        /// <summary>Direction of the Y axis.</summary>
        public Vector AxisY { get; set; }

        /// <summary>Creates the global system: origin (0,0,0), X (1,0,0), Y (0,1,0).</summary>
        public CoordinateSystem()
            : this(new Point(), new Vector(1, 0, 0), new Vector(0, 1, 0))
        {
        }

        /// <summary>Creates a system from its origin and axes.</summary>
        public CoordinateSystem(Point origin, Vector axisX, Vector axisY)
        {
            Origin = origin;
            AxisX = axisX;
            AxisY = axisY;
        }
    }
}
