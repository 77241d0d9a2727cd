// Stand-in for Tekla.Structures.Model.TransformationPlane (Tekla Structures Open API):
// a local coordinate system given in global coordinates.
using Tekla.Structures.Geometry3d;

namespace Tekla.Structures.Model
{
    /// <summary>A transformation between global model coordinates and a local system.</summary>
    public class TransformationPlane
    {
        private readonly CoordinateSystem system;

        /// <summary>Creates the identity transformation (the global coordinate system).</summary>
        public TransformationPlane()
            : this(new CoordinateSystem())
        {
        }

        /// <summary>Creates the plane of a coordinate system given in global coordinates.</summary>
        public TransformationPlane(CoordinateSystem coordinateSystem)
            : this(coordinateSystem.Origin, coordinateSystem.AxisX, coordinateSystem.AxisY)
        {
        }

        /// <summary>Creates the plane of the system (origin, axisX, axisY), given in global coordinates.</summary>
        public TransformationPlane(Point origin, Vector axisX, Vector axisY)
        {
            system = new CoordinateSystem(new Point(origin), new Vector(axisX), new Vector(axisY));
        }

        /// <summary>Converts points given in this plane to global coordinates.</summary>
        public Matrix TransformationMatrixToGlobal
        {
            get { return MatrixFactory.FromCoordinateSystem(system); }
        }

        /// <summary>Converts global points to coordinates in this plane.</summary>
        public Matrix TransformationMatrixToLocal
        {
            get { return MatrixFactory.ToCoordinateSystem(system); }
        }
    }
}
