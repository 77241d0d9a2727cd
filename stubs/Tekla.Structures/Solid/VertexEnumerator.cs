// Stand-in for Tekla.Structures.Solid.VertexEnumerator (Tekla Structures Open API): steps through a loop's vertices.
using System.Collections.Generic;
using Tekla.Structures.Geometry3d;

namespace Tekla.Structures.Solid
{
    /// <summary>Enumerates the vertices of a loop.</summary>
    public class VertexEnumerator
    {
        private readonly List<Point> vertices;
        private int index = -1;
        private Point current;

        internal VertexEnumerator(List<Point> vertices)
        {
            this.vertices = vertices;
        }

        /// <summary>A new point: the vertex at the current position.</summary>
        public Point Current
        {
            get { return current; }
        }

        /// <summary>Moves to the next vertex; false after the last.</summary>
        public bool MoveNext()
        {
            index++;
            current = index < vertices.Count ? new Point(vertices[index]) : null;
            return current != null;
        }
    }
}
