// Stand-in helper for the Tekla Structures solid kernel: the section of a closed
// planar-faced solid by a plane (used by the stand-in Solid.IntersectAllFaces).
using System;
using System.Collections.Generic;

namespace Tekla.Structures.Geometry3d
{
    /// <summary>Cuts a closed solid given by its faces with a plane.</summary>
    internal static class SolidSection
    {
        /// <summary>Distance under which points and plane offsets count as equal.</summary>
        private const double Epsilon = 1e-3;

        /// <summary>
        /// The section of a closed solid (faces; each face a list of loops, the first the outer one, the others holes;
        /// each loop a list of points) by the plane through p1, p2, p3, as closed loops without repeated end point.
        /// Loops run anticlockwise about (p2 - p1) × (p3 - p1) when outer and clockwise when holes; each outer loop
        /// is followed by its holes. Empty when the points do not span a plane or the plane misses the solid.
        /// </summary>
        public static List<List<Point>> Cut(List<List<List<Point>>> faces, Point p1, Point p2, Point p3)
        {
            List<List<Point>> result = new List<List<Point>>();
            Vector normal = new Vector(p2 - p1).Cross(new Vector(p3 - p1));
            if (normal.GetLength() < 1e-12)
            {
                return result;
            }
            normal.Normalize();

            // Faces lying in the plane belong to the solid on one side only: cut with points on the
            // plane counted as below and as above, and keep the larger section.
            List<List<Point>> below = Cut(faces, p1, normal, false);
            List<List<Point>> above = Cut(faces, p1, normal, true);
            return GetNetArea(above, normal) > GetNetArea(below, normal) + Epsilon ? above : below;
        }

        /// <summary>The oriented section loops, points on the plane counted as above or below it.</summary>
        private static List<List<Point>> Cut(List<List<List<Point>>> faces, Point origin, Vector normal, bool onPlaneAbove)
        {
            List<Point> nodes = new List<Point>();
            List<int[]> segments = new List<int[]>();
            foreach (List<List<Point>> face in faces)
            {
                CutFace(face, origin, normal, onPlaneAbove, nodes, segments);
            }
            RemovePairedSegments(segments);

            List<List<Point>> loops = ChainSegments(nodes, segments);
            return OrderLoops(loops, origin, normal);
        }

        /// <summary>Area of the oriented loops about the normal (outer loops add, holes subtract).</summary>
        private static double GetNetArea(List<List<Point>> loops, Vector normal)
        {
            double area = 0.0;
            foreach (List<Point> loop in loops)
            {
                area += 0.5 * normal.Dot(GetAreaVector(loop));
            }
            return area;
        }

        /// <summary>Adds the segments where the plane crosses one face (even-odd over all its loops).</summary>
        private static void CutFace(List<List<Point>> face, Point origin, Vector normal, bool onPlaneAbove, List<Point> nodes, List<int[]> segments)
        {
            if (face.Count == 0 || face[0].Count < 3)
            {
                return;
            }
            Vector faceNormal = GetAreaVector(face[0]);
            faceNormal.Normalize();
            Vector direction = normal.Cross(faceNormal);
            if (direction.GetLength() < 1e-9)
            {
                return;
            }
            List<KeyValuePair<double, Point>> crossings = new List<KeyValuePair<double, Point>>();
            foreach (List<Point> loop in face)
            {
                for (int i = 0; i < loop.Count; i++)
                {
                    Point a = loop[i];
                    Point b = loop[(i + 1) % loop.Count];
                    double da = normal.Dot(new Vector(a - origin));
                    double db = normal.Dot(new Vector(b - origin));
                    // Points on the plane count as on one side, so each crossing is counted once.
                    bool aAbove = onPlaneAbove ? da >= -Epsilon : da > Epsilon;
                    bool bAbove = onPlaneAbove ? db >= -Epsilon : db > Epsilon;
                    if (aAbove == bAbove)
                    {
                        continue;
                    }
                    Point crossing;
                    if (Math.Abs(da) <= Epsilon)
                    {
                        crossing = new Point(a);
                    }
                    else if (Math.Abs(db) <= Epsilon)
                    {
                        crossing = new Point(b);
                    }
                    else
                    {
                        crossing = a + (b - a) * (da / (da - db));
                    }
                    crossings.Add(new KeyValuePair<double, Point>(direction.Dot(new Vector(crossing)), crossing));
                }
            }
            crossings.Sort((x, y) => x.Key.CompareTo(y.Key));
            for (int i = 0; i + 1 < crossings.Count; i += 2)
            {
                int start = GetNode(nodes, crossings[i].Value);
                int end = GetNode(nodes, crossings[i + 1].Value);
                if (start != end)
                {
                    segments.Add(new int[] { start, end });
                }
            }
        }

        /// <summary>Twice the loop's vector area (Newell): its normal, not normalised.</summary>
        internal static Vector GetAreaVector(List<Point> loop)
        {
            Vector sum = new Vector();
            for (int i = 0; i < loop.Count; i++)
            {
                Point a = loop[i], b = loop[(i + 1) % loop.Count];
                sum.X += (a.Y - b.Y) * (a.Z + b.Z);
                sum.Y += (a.Z - b.Z) * (a.X + b.X);
                sum.Z += (a.X - b.X) * (a.Y + b.Y);
            }
            return sum;
        }

        /// <summary>Index of the node equal to the point, adding it when new.</summary>
        private static int GetNode(List<Point> nodes, Point point)
        {
            for (int i = 0; i < nodes.Count; i++)
            {
                if (Distance.PointToPoint(nodes[i], point) < Epsilon)
                {
                    return i;
                }
            }
            nodes.Add(point);
            return nodes.Count - 1;
        }

        /// <summary>Removes segments that occur twice (edges lying in the plane shared by two faces on one side).</summary>
        private static void RemovePairedSegments(List<int[]> segments)
        {
            for (int i = 0; i < segments.Count; i++)
            {
                for (int j = i + 1; j < segments.Count; j++)
                {
                    if (Math.Min(segments[i][0], segments[i][1]) == Math.Min(segments[j][0], segments[j][1])
                        && Math.Max(segments[i][0], segments[i][1]) == Math.Max(segments[j][0], segments[j][1]))
                    {
                        segments.RemoveAt(j);
                        segments.RemoveAt(i);
                        i--;
                        break;
                    }
                }
            }
        }

        /// <summary>Joins segments that share end points into loops of at least three points.</summary>
        private static List<List<Point>> ChainSegments(List<Point> nodes, List<int[]> segments)
        {
            List<List<Point>> loops = new List<List<Point>>();
            bool[] used = new bool[segments.Count];
            for (int first = 0; first < segments.Count; first++)
            {
                if (used[first])
                {
                    continue;
                }
                used[first] = true;
                int startNode = segments[first][0];
                int currentNode = segments[first][1];
                List<int> loopNodes = new List<int> { startNode };
                while (currentNode != startNode)
                {
                    loopNodes.Add(currentNode);
                    int next = -1;
                    for (int s = 0; s < segments.Count && next < 0; s++)
                    {
                        if (!used[s] && (segments[s][0] == currentNode || segments[s][1] == currentNode))
                        {
                            next = s;
                        }
                    }
                    if (next < 0)
                    {
                        break;
                    }
                    used[next] = true;
                    currentNode = segments[next][0] == currentNode ? segments[next][1] : segments[next][0];
                }
                List<Point> loop = new List<Point>();
                foreach (int node in loopNodes)
                {
                    if (loop.Count == 0 || !Point.AreEqual(loop[loop.Count - 1], nodes[node]))
                    {
                        loop.Add(new Point(nodes[node]));
                    }
                }
                while (loop.Count > 1 && Point.AreEqual(loop[0], loop[loop.Count - 1]))
                {
                    loop.RemoveAt(loop.Count - 1);
                }
                if (loop.Count >= 3)
                {
                    loops.Add(loop);
                }
            }
            return loops;
        }

        /// <summary>Orients the loops (outer anticlockwise, holes clockwise about the normal) and puts each outer loop before its holes.</summary>
        private static List<List<Point>> OrderLoops(List<List<Point>> loops, Point origin, Vector normal)
        {
            // 2D coordinates in the plane: u along any in-plane axis, v = normal × u.
            Vector u = Math.Abs(normal.X) < 0.9 ? new Vector(1, 0, 0).Cross(normal) : new Vector(0, 1, 0).Cross(normal);
            u.Normalize();
            Vector v = normal.Cross(u);
            List<double[][]> flat = new List<double[][]>();
            List<double> areas = new List<double>();
            foreach (List<Point> loop in loops)
            {
                areas.Add(0.5 * normal.Dot(GetAreaVector(loop)));
                double[][] coords = new double[loop.Count][];
                for (int i = 0; i < loop.Count; i++)
                {
                    Vector d = new Vector(loop[i] - origin);
                    coords[i] = new double[] { u.Dot(d), v.Dot(d) };
                }
                flat.Add(coords);
            }

            // Parent: the smallest loop containing this one; depth: how many loops contain it.
            int[] parent = new int[loops.Count];
            int[] depth = new int[loops.Count];
            for (int i = 0; i < loops.Count; i++)
            {
                parent[i] = -1;
                for (int j = 0; j < loops.Count; j++)
                {
                    if (i != j && Contains(flat[j], flat[i]))
                    {
                        depth[i]++;
                        if (parent[i] < 0 || Math.Abs(areas[j]) < Math.Abs(areas[parent[i]]))
                        {
                            parent[i] = j;
                        }
                    }
                }
            }

            List<List<Point>> ordered = new List<List<Point>>();
            for (int i = 0; i < loops.Count; i++)
            {
                if (depth[i] % 2 != 0)
                {
                    continue;
                }
                ordered.Add(Orient(loops[i], areas[i], true));
                for (int j = 0; j < loops.Count; j++)
                {
                    if (parent[j] == i && depth[j] % 2 != 0)
                    {
                        ordered.Add(Orient(loops[j], areas[j], false));
                    }
                }
            }
            return ordered;
        }

        /// <summary>The loop reversed when needed so that it runs anticlockwise (or clockwise).</summary>
        private static List<Point> Orient(List<Point> loop, double area, bool anticlockwise)
        {
            if ((area > 0) != anticlockwise)
            {
                loop.Reverse();
            }
            return loop;
        }


        /// <summary>True when the inner loop lies inside the outer one (tested at the midpoint of its first edge).</summary>
        private static bool Contains(double[][] outer, double[][] inner)
        {
            double x = (inner[0][0] + inner[1][0]) / 2.0, y = (inner[0][1] + inner[1][1]) / 2.0;
            bool inside = false;
            for (int i = 0, j = outer.Length - 1; i < outer.Length; j = i++)
            {
                if ((outer[i][1] > y) != (outer[j][1] > y)
                    && x < (outer[j][0] - outer[i][0]) * (y - outer[i][1]) / (outer[j][1] - outer[i][1]) + outer[i][0])
                {
                    inside = !inside;
                }
            }
            return inside;
        }
    }
}
