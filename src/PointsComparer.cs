/*
 * Orders 3D points by how far they lie along a given axis, for use with List.Sort or similar
 * sorts.
 */
using System.Collections;
using System.Collections.Generic;
using Tekla.Structures.Geometry3d;
using Tekla.Structures.Filtering;

namespace BranoTec
{
    public class PointsComparer : IComparer<Point>
    {
        private Vector normalVector;

        public PointsComparer(Vector axis)
        {
            normalVector = axis;
        }

        /// <summary>
        /// Each point is projected onto the unit axis. Example: axis (0,0,5) becomes (0,0,1), so
        /// (1,2,3) gives 3 and (4,0,1) gives 1, and the first sorts after the second (returns 1). A
        /// null axis or point compares as equal to anything.
        /// </summary>
        public int Compare(Point itemA, Point itemB)
        {
            if(normalVector != null && itemA != null && itemB != null)
            {
                double posA = this.normalVector.GetNormal().Dot(new Vector(itemA));
                double posB = this.normalVector.GetNormal().Dot(new Vector(itemB));

                if(pelnovel.Compare.GT(posA, posB))
                {
                    return 1;
                }
                else if(pelnovel.Compare.GT(posB, posA))
                {
                    return -1;
                }
                else
                {
                    return 0;
                }
            }
            return 0;
        }
    }
}
