// Stand-in for Tekla.Structures.Geometry3d.PolyLine (Tekla Structures Open API):
// an ordered list of points.
using System.Collections;

namespace Tekla.Structures.Geometry3d
{
    /// <summary>A polyline given by its points (Point objects).</summary>
    public class PolyLine
    {
        /// <summary>The points of the polyline.</summary>
        public ArrayList Points { get; set; }

        /// <summary>Creates an empty polyline.</summary>
        public PolyLine()
        {
            Points = new ArrayList();
        }

        /// <summary>Creates a polyline from the given points.</summary>
        public PolyLine(IEnumerable points)
        {
            Points = new ArrayList();
            foreach (object point in points)
            {
                Points.Add(point);
            }
        }
    }
}
