// Stand-in for Tekla.Structures.Solid.FaceEnumerator (Tekla Structures Open API): steps through a solid's faces.
using System.Collections.Generic;
using Tekla.Structures.Geometry3d;

namespace Tekla.Structures.Solid
{
    /// <summary>Enumerates the faces of a solid.</summary>
    public class FaceEnumerator
    {
        private readonly List<List<List<Point>>> faces;
        private int index = -1;

        internal FaceEnumerator(List<List<List<Point>>> faces)
        {
            this.faces = faces;
        }

        /// <summary>The face at the current position.</summary>
        public Face Current
        {
            get { return new Face(faces[index]); }
        }

        /// <summary>Moves to the next face; false after the last.</summary>
        public bool MoveNext()
        {
            index++;
            return index < faces.Count;
        }
    }
}
