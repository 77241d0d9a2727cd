// Stand-in for Tekla.Structures.Solid.LoopEnumerator (Tekla Structures Open API): steps through a face's loops.
using System.Collections.Generic;
using Tekla.Structures.Geometry3d;

namespace Tekla.Structures.Solid
{
    /// <summary>Enumerates the loops of a face.</summary>
    public class LoopEnumerator
    {
        private readonly List<List<Point>> loops;
        private int index = -1;

        internal LoopEnumerator(List<List<Point>> loops)
        {
            this.loops = loops;
        }

        /// <summary>The loop at the current position.</summary>
        public Loop Current
        {
            get { return new Loop(loops[index]); }
        }

        /// <summary>Moves to the next loop; false after the last.</summary>
        public bool MoveNext()
        {
            index++;
            return index < loops.Count;
        }
    }
}
