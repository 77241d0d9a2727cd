// Stand-in for Tekla.Structures.Solid.Face (Tekla Structures Open API): a planar face of a solid.
using System.Collections.Generic;
using Tekla.Structures.Geometry3d;

namespace Tekla.Structures.Solid
{
    /// <summary>A face of a solid, bounded by loops (the first the outer one).</summary>
    public class Face
    {
        private readonly List<List<Point>> loops;

        internal Face(List<List<Point>> loops)
        {
            this.loops = loops;
        }

        /// <summary>Enumerates the face's loops, the outer one first.</summary>
        public LoopEnumerator GetLoopEnumerator()
        {
            return new LoopEnumerator(loops);
        }
    }
}
