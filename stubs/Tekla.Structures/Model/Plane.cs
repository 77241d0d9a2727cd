// Stand-in for Tekla.Structures.Model.Plane (Tekla Structures Open API): the plane of a cut plane or fitting.
using Tekla.Structures.Geometry3d;

namespace Tekla.Structures.Model
{
    /// <summary>A plane given by its origin and two axes.</summary>
    public class Plane
    {
        /// <summary>A point of the plane.</summary>
        public Point Origin { get; set; }

        /// <summary>The plane's X axis.</summary>
        public Vector AxisX { get; set; }

        /// <summary>The plane's Y axis.</summary>
        public Vector AxisY { get; set; }
    }
}
