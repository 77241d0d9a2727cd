/*
 * Pairs a Tekla model Fitting with the boolean useOnFirst; both are set by the constructor and
 * exposed as public fields.
 */
using Tekla.Structures.Geometry3d;
using Tekla.Structures.Model;

namespace BranoTec
{
    public class Fitting
    {
        public Tekla.Structures.Model.Fitting fitting;
        public bool useOnFirst;

        public Fitting(Tekla.Structures.Model.Fitting inputFitting, bool use)
        {
            useOnFirst = use;
            fitting = inputFitting;
        }
    }
}
