// Stand-in for Tekla.Structures.Geometry3d.Matrix (Tekla Structures Open API):
// an affine 3D transformation.
namespace Tekla.Structures.Geometry3d
{
    /// <summary>
    /// An affine transformation held as a 4x4 matrix acting on column vectors (x, y, z, 1):
    /// rows 0-2 hold the linear part in columns 0-2 and the translation in column 3; row 3 is (0, 0, 0, 1).
    /// </summary>
    public class Matrix
    {
        private readonly double[,] values = new double[4, 4];

        /// <summary>Creates the identity transformation.</summary>
        public Matrix()
        {
            for (int i = 0; i < 4; i++)
            {
                values[i, i] = 1.0;
            }
        }

        /// <summary>Creates a copy of another matrix.</summary>
        public Matrix(Matrix other)
        {
            for (int r = 0; r < 4; r++)
            {
                for (int c = 0; c < 4; c++)
                {
                    values[r, c] = other.values[r, c];
                }
            }
        }

        /// <summary>Element at [row, column], both 0..3 (column 3 of rows 0-2 is the translation).</summary>
        public double this[int row, int column]
        {
            get { return values[row, column]; }
            set { values[row, column] = value; }
        }

        /// <summary>Returns a new point: this transformation applied to the point.</summary>
        public Point Transform(Point point)
        {
            return new Point(
                values[0, 0] * point.X + values[0, 1] * point.Y + values[0, 2] * point.Z + values[0, 3],
                values[1, 0] * point.X + values[1, 1] * point.Y + values[1, 2] * point.Z + values[1, 3],
                values[2, 0] * point.X + values[2, 1] * point.Y + values[2, 2] * point.Z + values[2, 3]);
        }

        /// <summary>Composition: (a * b).Transform(p) equals a.Transform(b.Transform(p)), i.e. b is applied first.</summary>
        public static Matrix operator *(Matrix a, Matrix b)
        {
            Matrix result = new Matrix();
            for (int r = 0; r < 4; r++)
            {
                for (int c = 0; c < 4; c++)
                {
                    double sum = 0.0;
                    for (int k = 0; k < 4; k++)
                    {
                        sum += a.values[r, k] * b.values[k, c];
                    }
                    result.values[r, c] = sum;
                }
            }
            return result;
        }
    }
}
