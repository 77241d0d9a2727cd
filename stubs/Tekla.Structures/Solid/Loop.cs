// Stand-in for Tekla.Structures.Solid.Loop (Tekla Structures Open API): a closed loop of a face.
using System.Collections.Generic;
using Tekla.Structures.Geometry3d;

namespace Tekla.Structures.Solid
{
    /// <summary>A closed loop of vertices bounding a face.</summary>
    public class Loop
    {
        private readonly List<Point> vertices;

        internal Loop(List<Point> vertices)
        {
            this.vertices = vertices;
        }

        /// <summary>Enumerates the loop's vertices in order.</summary>
        public VertexEnumerator GetVertexEnumerator()
        {
            return new VertexEnumerator(vertices);
        }
    }
}
