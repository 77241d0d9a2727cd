// Stand-in for Tekla.Structures.Model.ModelObjectEnumerator (Tekla Structures Open API):
// steps through model objects with MoveNext and Current.
using System.Collections.Generic;

namespace Tekla.Structures.Model
{
    /// <summary>Enumerates model objects.</summary>
    public class ModelObjectEnumerator
    {
        private readonly List<ModelObject> objects;
        private int index = -1;

        internal ModelObjectEnumerator(List<ModelObject> objects)
        {
            this.objects = objects;
        }

        /// <summary>The object at the current position.</summary>
        public ModelObject Current
        {
            get { return objects[index]; }
        }

        /// <summary>Moves to the next object; false after the last.</summary>
        public bool MoveNext()
        {
            index++;
            return index < objects.Count;
        }
    }
}
