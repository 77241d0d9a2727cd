using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Tekla.Structures.Geometry3d;
using Tekla.Structures.Model;

namespace pelnovel
{
    /// <summary>
    /// Work plane helper. Begin switches the model's current transformation plane to a coordinate
    /// system given in the current plane and moves every registered point into it, in place; End
    /// restores the plane before that Begin and moves the points back. Begin calls stack, on one
    /// instance and across instances. Points registered while a plane of this instance is active
    /// count as given in that plane.
    /// </summary>
    public class SetPlane
    {
        private readonly WorkPlaneHandler handler;
        private readonly HashSet<Point> points = new HashSet<Point>(new SamePoint());
        private readonly Stack<TransformationPlane[]> planes = new Stack<TransformationPlane[]>();

        public SetPlane(Tekla.Structures.Model.Model model)
        {
            handler = model.GetWorkPlaneHandler();
        }

        #region Begin and End
        /// <summary>
        /// Makes the system (given in the current plane) the current plane.
        /// </summary>
        public void Begin(CoordinateSystem coordinateSystem)
        {
            TransformationPlane current = handler.GetCurrentTransformationPlane();
            Matrix toGlobal = current.TransformationMatrixToGlobal;
            Point origin = toGlobal.Transform(coordinateSystem.Origin);
            Vector axisX = new Vector(toGlobal.Transform(coordinateSystem.Origin + coordinateSystem.AxisX) - origin);
            Vector axisY = new Vector(toGlobal.Transform(coordinateSystem.Origin + coordinateSystem.AxisY) - origin);
            TransformationPlane next = new TransformationPlane(new CoordinateSystem(origin, axisX, axisY));

            MovePoints(next.TransformationMatrixToLocal * toGlobal);
            handler.SetCurrentTransformationPlane(next);
            planes.Push(new TransformationPlane[] { current, next });
        }

        public void Begin(Point origin, Vector axisX, Vector axisY)
        {
            Begin(new CoordinateSystem(origin, axisX, axisY));
        }

        /// <summary>
        /// Restores the plane of the last Begin of this instance; nothing when none is open.
        /// </summary>
        public void End()
        {
            if (planes.Count == 0)
            {
                return;
            }
            TransformationPlane[] pair = planes.Pop();
            MovePoints(pair[0].TransformationMatrixToLocal * pair[1].TransformationMatrixToGlobal);
            handler.SetCurrentTransformationPlane(pair[0]);
        }
        #endregion

        #region Add
        public void Add(params Point[] points)
        {
            AddAll(points);
        }

        public void Add(List<Point> points)
        {
            AddAll(points);
        }

        public void Add(List<List<Point>> points)
        {
            AddAll(points);
        }

        public void Add(List<List<List<Point>>> points)
        {
            AddAll(points);
        }

        /// <summary>
        /// Registers the points of an ArrayList, also those of lists inside it.
        /// </summary>
        public void Add(ArrayList points)
        {
            AddAll(points);
        }
        #endregion

        private void AddAll(IEnumerable items)
        {
            if (items == null)
            {
                return;
            }
            foreach (object item in items)
            {
                if (item is Point)
                {
                    points.Add((Point)item);
                }
                else if (item is IEnumerable)
                {
                    AddAll((IEnumerable)item);
                }
            }
        }

        private void MovePoints(Matrix matrix)
        {
            foreach (Point point in points)
            {
                Point moved = matrix.Transform(point);
                point.X = moved.X;
                point.Y = moved.Y;
                point.Z = moved.Z;
            }
        }

        /// <summary>
        /// Each point object is registered once, however often it is added.
        /// </summary>
        private class SamePoint : IEqualityComparer<Point>
        {
            public bool Equals(Point a, Point b)
            {
                return ReferenceEquals(a, b);
            }

            public int GetHashCode(Point point)
            {
                return RuntimeHelpers.GetHashCode(point);
            }
        }
    }
}
