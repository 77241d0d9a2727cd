/*
 * Orders dimension presentations by the kind of object they describe, so that sorting with this
 * comparer puts notches ahead of plain dimensions; any other kind ranks like a dimension.
 */
using System.Collections.Generic;
using Tekla.Structures.Datatype;

namespace BranoTec
{
    public class DimensionPresentationComparer : IComparer<DimensionPresentation>
    {
        #region constructors
        public DimensionPresentationComparer()
        {
        }
        #endregion

        #region public functions
        /// <summary>
        /// Ranks are compared in reverse, so a higher rank sorts earlier: a notch (rank 1) against
        /// a dimension (rank 0) returns -1.
        /// </summary>
        public int Compare(DimensionPresentation itemA, DimensionPresentation itemB)
        {
            int rankA = GetDimensionObjectRank(itemA.DimensionObject);
            int rankB = GetDimensionObjectRank(itemB.DimensionObject);
            if (rankA < rankB)
            {
                return 1;
            }
            if (rankB < rankA)
            {
                return -1;
            }
            return 0;
        }
        private int GetDimensionObjectRank(DimensionObjectType dimensionObjectType)
        {
            int rank = 0;
            switch (dimensionObjectType)
            {
                case DimensionObjectType.Dimension:
                    rank = 0;
                    break;
                case DimensionObjectType.Notch:
                    rank = 1;
                    break;
            }
            return rank;
        }
        #endregion
    }
}
