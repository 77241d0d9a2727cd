// Stand-in for Tekla.Structures.Model.Solid (Tekla Structures Open API): a part's solid, its faces
// taken from model.xml and expressed in the transformation plane current when the solid was made.
using System.Collections;
using System.Collections.Generic;
using Tekla.Structures.Geometry3d;
using Tekla.Structures.Solid;

namespace Tekla.Structures.Model
{
    /// <summary>The solid of a part.</summary>
    public class Solid
    {
        /// <summary>The kinds of solid a part can give.</summary>
        public enum SolidCreationTypeEnum
        {
            /// <summary>With fittings only.</summary>
            FITTED,

            /// <summary>Without cuts and fittings.</summary>
            RAW
        }

        /// <summary>The faces: each a list of loops (the first the outer one), each a list of points.</summary>
        private readonly List<List<List<Point>>> faces;

        internal Solid(List<List<List<Point>>> faces)
        {
            this.faces = faces;
        }

        /// <summary>A new point holding the smallest X, Y and Z of the solid's vertices.</summary>
        public Point MinimumPoint
        {
            get { return GetExtreme(-1); }
        }

        /// <summary>A new point holding the largest X, Y and Z of the solid's vertices.</summary>
        public Point MaximumPoint
        {
            get { return GetExtreme(1); }
        }

        /// <summary>Enumerates the solid's faces.</summary>
        public FaceEnumerator GetFaceEnumerator()
        {
            return new FaceEnumerator(faces);
        }

        /// <summary>
        /// The section of the solid by the plane through the three points: an enumerator of polygons,
        /// each an ArrayList of loops (the outer one first, then its holes), each loop an ArrayList of Points.
        /// </summary>
        public IEnumerator IntersectAllFaces(Point point1, Point point2, Point point3)
        {
            Vector normal = new Vector(point2 - point1).Cross(new Vector(point3 - point1));
            ArrayList polygons = new ArrayList();
            foreach (List<Point> loop in SolidSection.Cut(faces, point1, point2, point3))
            {
                // Outer loops run anticlockwise about the normal and are followed by their holes.
                if (SolidSection.GetAreaVector(loop).Dot(normal) > 0 || polygons.Count == 0)
                {
                    polygons.Add(new ArrayList());
                }
                ((ArrayList)polygons[polygons.Count - 1]).Add(new ArrayList(loop));
            }
            return polygons.GetEnumerator();
        }

        /// <summary>The componentwise minimum (sign -1) or maximum (sign 1) of all vertices.</summary>
        private Point GetExtreme(int sign)
        {
            Point result = null;
            foreach (List<List<Point>> face in faces)
            {
                foreach (List<Point> loop in face)
                {
                    foreach (Point p in loop)
                    {
                        if (result == null)
                        {
                            result = new Point(p);
                        }
                        else
                        {
                            result.X = sign * p.X > sign * result.X ? p.X : result.X;
                            result.Y = sign * p.Y > sign * result.Y ? p.Y : result.Y;
                            result.Z = sign * p.Z > sign * result.Z ? p.Z : result.Z;
                        }
                    }
                }
            }
            return result ?? new Point();
        }
    }
}
