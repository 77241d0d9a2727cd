// Stand-in for Tekla.Structures.Model.WorkPlaneHandler (Tekla Structures Open API): the current
// transformation plane, one per process, shared by all Model instances.
using Tekla.Structures.Geometry3d;

namespace Tekla.Structures.Model
{
    /// <summary>Gets and sets the current transformation plane.</summary>
    public class WorkPlaneHandler
    {
        private static TransformationPlane current = new TransformationPlane();

        internal WorkPlaneHandler()
        {
        }

        /// <summary>The current transformation plane (at first the global system).</summary>
        public TransformationPlane GetCurrentTransformationPlane()
        {
            return current;
        }

        /// <summary>Makes the plane current; from now on the model's geometry is handed back in it.</summary>
        public bool SetCurrentTransformationPlane(TransformationPlane plane)
        {
            current = plane;
            return true;
        }

        /// <summary>A new point: the global point expressed in the current plane.</summary>
        internal static Point ToCurrent(Point global)
        {
            return current.TransformationMatrixToLocal.Transform(global);
        }

        /// <summary>A new vector: the global direction expressed in the current plane.</summary>
        internal static Vector ToCurrent(Vector global)
        {
            Matrix toLocal = current.TransformationMatrixToLocal;
            return new Vector(toLocal.Transform(global) - toLocal.Transform(new Point()));
        }

        /// <summary>A new coordinate system: the global system expressed in the current plane.</summary>
        internal static CoordinateSystem ToCurrent(CoordinateSystem global)
        {
            return new CoordinateSystem(ToCurrent(global.Origin), ToCurrent(global.AxisX), ToCurrent(global.AxisY));
        }
    }
}
