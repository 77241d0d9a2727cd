using System;
using System.Collections;
using System.Collections.Generic;
using Tekla.Structures.Geometry3d;
using Tekla.Structures.Model;
using Tekla.Structures.Solid;

namespace pelnovel
{
    /// <summary>
    /// Intersections of planes, lines, circles and solids.
    /// </summary>
    public static class Intersect
    {
        /// <summary>
        /// The line where the planes meet; null when they are parallel.
        /// </summary>
        public static Line IntersectPlaneToPlane(GeometricPlane plane1, GeometricPlane plane2)
        {
            return Intersection.PlaneToPlane(plane1, plane2);
        }

        /// <summary>
        /// The outer loop of each face of the part's solid, as a point list (in the current plane).
        /// </summary>
        public static List<List<Point>> GetPartFacesPoints(Part part, Tekla.Structures.Model.Solid.SolidCreationTypeEnum type)
        {
            List<List<Point>> faces = new List<List<Point>>();
            FaceEnumerator faceEnumerator = part.GetSolid(type).GetFaceEnumerator();
            while (faceEnumerator.MoveNext())
            {
                LoopEnumerator loopEnumerator = faceEnumerator.Current.GetLoopEnumerator();
                if (loopEnumerator.MoveNext())
                {
                    List<Point> face = new List<Point>();
                    VertexEnumerator vertexEnumerator = loopEnumerator.Current.GetVertexEnumerator();
                    while (vertexEnumerator.MoveNext())
                    {
                        face.Add(vertexEnumerator.Current);
                    }
                    faces.Add(face);
                }
            }
            return faces;
        }

        /// <summary>
        /// The loops (each an ArrayList of Point) of the solid's section by the plane through the
        /// three points, each outer loop followed by its holes; null when the plane misses it.
        /// </summary>
        public static ArrayList IntersectAllFaces(Tekla.Structures.Model.Solid solid, Point p1, Point p2, Point p3)
        {
            ArrayList loops = new ArrayList();
            IEnumerator polygons = solid.IntersectAllFaces(p1, p2, p3);
            while (polygons.MoveNext())
            {
                loops.AddRange((ArrayList)polygons.Current);
            }
            return loops.Count > 0 ? loops : null;
        }

        /// <summary>
        /// Sets hits to the points where the line through p1 and p2 meets the circle in XY: none,
        /// one where it touches, or two.
        /// </summary>
        public static void IntersectLineToCircle2D(Point p1, Point p2, Point center, double radius, ref List<Point> hits)
        {
            hits = new List<Point>();
            double dx = p2.X - p1.X;
            double dy = p2.Y - p1.Y;
            double length = Math.Sqrt(dx * dx + dy * dy);
            if (length == 0)
            {
                return;
            }
            dx /= length;
            dy /= length;
            // The foot of the perpendicular from the centre, and its distance from the centre.
            double t = (center.X - p1.X) * dx + (center.Y - p1.Y) * dy;
            Point foot = new Point(p1.X + dx * t, p1.Y + dy * t, center.Z);
            double distance = Geo.GetDistanceBetweenTwoPoints2D(foot, center);
            if (Compare.EQ(distance, radius))
            {
                hits.Add(foot);
            }
            else if (distance < radius)
            {
                double half = Math.Sqrt(radius * radius - distance * distance);
                hits.Add(new Point(foot.X - dx * half, foot.Y - dy * half, center.Z));
                hits.Add(new Point(foot.X + dx * half, foot.Y + dy * half, center.Z));
            }
        }

        /// <summary>
        /// Where the line from the origin along the direction meets the plane (normal and a point
        /// on it); only ahead of the origin when rayOnly is true. Null when there is no hit.
        /// </summary>
        public static Point RayToPlaneIntersection3D(Point origin, Vector direction, Vector planeNormal, Point planePoint, bool rayOnly)
        {
            double denominator = planeNormal.Dot(direction);
            if (Math.Abs(denominator) < 1e-12)
            {
                return null;
            }
            double t = planeNormal.Dot(new Vector(planePoint - origin)) / denominator;
            if (rayOnly && t < 0)
            {
                return null;
            }
            return new Point(origin + direction * t);
        }
    }
}
