// Stand-in for Tekla.Structures.Model.Polygon (Tekla Structures Open API): a list of points.
using System.Collections;

namespace Tekla.Structures.Model
{
    /// <summary>A polygon as a list of points.</summary>
    public class Polygon
    {
        /// <summary>The polygon's points (Point objects); empty, not null, on a new polygon.</summary>
        public ArrayList Points { get; set; }

        /// <summary>Creates a polygon without points.</summary>
        public Polygon()
        {
            Points = new ArrayList();
        }
    }
}
