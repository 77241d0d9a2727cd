// Stand-in for Tekla.Structures.Geometry3d.Line (Tekla Structures Open API):
// an infinite line given by a point and a direction.
namespace Tekla.Structures.Geometry3d
{
    /// <summary>An infinite line through Origin along Direction.</summary>
    public class Line
    {
        /// <summary>A point on the line.</summary>
        public Point Origin { get; set; }

        /// <summary>Unit direction of the line.</summary>
        public Vector Direction { get; set; }

        /// <summary>Creates the line through two points (origin at the first).</summary>
        public Line(Point point1, Point point2)
        {
            Origin = new Point(point1);
            Direction = new Vector(point2 - point1).GetNormal();
        }

        /// <summary>Creates the line through a point along a direction.</summary>
        public Line(Point origin, Vector direction)
        {
            Origin = new Point(origin);
            Direction = direction.GetNormal();
        }
    }
}
