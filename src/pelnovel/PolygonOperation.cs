using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Tekla.Structures.Geometry3d;
using Tekla.Structures.Model;

namespace pelnovel
{
    /// <summary>
    /// Boolean operations, area and winding of polygons in the XY plane.
    /// </summary>
    public class PolygonOperation
    {
        /// <summary>
        /// A resulting polygon, by its contour.
        /// </summary>
        public class PolygonWithHoles
        {
            public Polygon contourPolygon = new Polygon();
        }

        public enum PolygonOperationsEnum
        {
            INTERSECT
        }

        /// <summary>
        /// The intersection of the polygons, one of which must be convex: the other one is clipped
        /// by it edge by edge. Points made on an edge of the clipped polygon take their Z from that
        /// edge. Empty when the polygons do not overlap.
        /// </summary>
        public List<PolygonWithHoles> PolygonOperations(Polygon polygon1, Polygon polygon2, PolygonOperationsEnum operation)
        {
            List<Point> subject = polygon1.Points.Cast<Point>().ToList();
            List<Point> clip = polygon2.Points.Cast<Point>().ToList();
            if (!IsConvex(clip))
            {
                List<Point> swap = subject;
                subject = clip;
                clip = swap;
            }
            List<PolygonWithHoles> result = new List<PolygonWithHoles>();
            if (subject.Count < 3 || clip.Count < 3)
            {
                return result;
            }

            // Inside means on the left of an anticlockwise clip polygon's edges.
            double sign = Area(clip) > 0 ? 1 : -1;
            List<Point> output = subject;
            for (int i = 0; i < clip.Count && output.Count > 0; i++)
            {
                Point a = clip[i];
                Point b = clip[(i + 1) % clip.Count];
                List<Point> input = output;
                output = new List<Point>();
                for (int j = 0; j < input.Count; j++)
                {
                    Point current = input[j];
                    Point previous = input[(j + input.Count - 1) % input.Count];
                    double dc = sign * Geo.Cross2D(a, b, current);
                    double dp = sign * Geo.Cross2D(a, b, previous);
                    if (dc >= 0)
                    {
                        if (dp < 0)
                        {
                            output.Add(Cut(previous, current, dp, dc));
                        }
                        output.Add(new Point(current));
                    }
                    else if (dp >= 0)
                    {
                        output.Add(Cut(previous, current, dp, dc));
                    }
                }
            }

            // Points repeated one after another are dropped.
            List<Point> contour = new List<Point>();
            foreach (Point p in output)
            {
                if (contour.Count == 0 || !Geo.CompareTwoPoints3D(contour[contour.Count - 1], p))
                {
                    contour.Add(p);
                }
            }
            while (contour.Count > 1 && Geo.CompareTwoPoints3D(contour[0], contour[contour.Count - 1]))
            {
                contour.RemoveAt(contour.Count - 1);
            }
            if (contour.Count >= 3 && Compare.NZ(Area(contour)))
            {
                PolygonWithHoles polygon = new PolygonWithHoles();
                polygon.contourPolygon.Points = new ArrayList(contour);
                result.Add(polygon);
            }
            return result;
        }

        /// <summary>
        /// The signed area in XY: positive for an anticlockwise polygon, negative for a clockwise
        /// one (so the loops of a section, holes clockwise, sum to its area).
        /// </summary>
        public static double SummaryPolygonArea2D(Polygon polygon)
        {
            return Area(polygon.Points.Cast<Point>().ToList());
        }

        /// <summary>
        /// True when the polygon runs clockwise in XY.
        /// </summary>
        public static bool GetPolygonOrientation(List<Point> polygon)
        {
            return Area(polygon) < 0;
        }

        private static double Area(List<Point> polygon)
        {
            return Geo.GetNewellVector(polygon).Z / 2;
        }

        /// <summary>
        /// Whether every turn of the polygon goes the same way.
        /// </summary>
        private static bool IsConvex(List<Point> polygon)
        {
            bool left = false;
            bool right = false;
            for (int i = 0; i < polygon.Count; i++)
            {
                double turn = Geo.Cross2D(polygon[i], polygon[(i + 1) % polygon.Count], polygon[(i + 2) % polygon.Count]);
                left |= turn > 1e-9;
                right |= turn < -1e-9;
            }
            return !(left && right);
        }

        /// <summary>
        /// The point of the segment from p to q where the signed distance goes from dp to dq
        /// through zero.
        /// </summary>
        private static Point Cut(Point p, Point q, double dp, double dq)
        {
            double t = dp / (dp - dq);
            return new Point(p.X + (q.X - p.X) * t, p.Y + (q.Y - p.Y) * t, p.Z + (q.Z - p.Z) * t);
        }
    }
}
