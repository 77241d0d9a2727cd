// Stand-in for Tekla.Structures.Geometry3d.LineSegment (Tekla Structures Open API):
// a finite line between two points.
namespace Tekla.Structures.Geometry3d
{
    /// <summary>A line segment from Point1 to Point2.</summary>
    public class LineSegment
    {
        /// <summary>Start point (the stored point; callers may change it in place).</summary>
        public Point Point1 { get; set; }

        /// <summary>End point (the stored point; callers may change it in place).</summary>
        public Point Point2 { get; set; }

        /// <summary>Creates a segment with both ends at the origin.</summary>
        public LineSegment()
            : this(new Point(), new Point())
        {
        }

        /// <summary>Creates a segment that keeps the given point objects as its ends.</summary>
        public LineSegment(Point point1, Point point2)
        {
            Point1 = point1;
            Point2 = point2;
        }

        /// <summary>Length of the segment.</summary>
        public double Length()
        {
            return Distance.PointToPoint(Point1, Point2);
        }
    }
}
