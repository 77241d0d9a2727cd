// Stand-in for Tekla.Structures.Geometry3d.AABB (Tekla Structures Open API):
// an axis-aligned bounding box.
namespace Tekla.Structures.Geometry3d
{
    /// <summary>An axis-aligned box given by its minimum and maximum corners.</summary>
    public class AABB
    {
        /// <summary>Minimum corner (the stored point; callers may change it in place).</summary>
        public Point MinPoint { get; set; }

        /// <summary>Maximum corner (the stored point; callers may change it in place).</summary>
        public Point MaxPoint { get; set; }

        /// <summary>Creates a box with both corners at the origin.</summary>
        public AABB()
            : this(new Point(), new Point())
        {
        }

        /// <summary>Creates a box from copies of the two corners (stored as given, not reordered).</summary>
        public AABB(Point minPoint, Point maxPoint)
        {
            MinPoint = new Point(minPoint);
            MaxPoint = new Point(maxPoint);
        }
    }
}
