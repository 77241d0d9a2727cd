// Stand-in for Tekla.Structures.Model.ModelObjectSelector (Tekla Structures Open API):
// selects the open model's parts from model.xml.
using System.Collections.Generic;

namespace Tekla.Structures.Model
{
    /// <summary>Selects objects of the model.</summary>
    public class ModelObjectSelector
    {
        internal ModelObjectSelector()
        {
        }

        /// <summary>All parts of the model.</summary>
        public ModelObjectEnumerator GetAllObjects()
        {
            return Select(p => true);
        }

        /// <summary>The parts that the named selection filter passes (none for an unknown filter).</summary>
        public ModelObjectEnumerator GetObjectsByFilterName(string filterName)
        {
            ModelFile file = ModelFile.Current;
            List<int> ids;
            if (file == null || !file.Filters.TryGetValue(filterName, out ids))
            {
                return new ModelObjectEnumerator(new List<ModelObject>());
            }
            return Select(p => ids.Contains(p.Identifier.ID));
        }

        /// <summary>The model's parts that pass the test, in file order.</summary>
        internal static ModelObjectEnumerator Select(System.Predicate<Part> test)
        {
            List<ModelObject> result = new List<ModelObject>();
            ModelFile file = ModelFile.Current;
            if (file != null)
            {
                foreach (Part part in file.Parts)
                {
                    if (test(part))
                    {
                        result.Add(part);
                    }
                }
            }
            return new ModelObjectEnumerator(result);
        }
    }
}
