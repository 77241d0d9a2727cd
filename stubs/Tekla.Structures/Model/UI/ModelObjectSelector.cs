// Stand-in for Tekla.Structures.Model.UI.ModelObjectSelector (Tekla Structures Open API): the
// selection in the model view, starting as the parts marked selected="true" in model.xml.
using System.Collections;

namespace Tekla.Structures.Model.UI
{
    /// <summary>Reads and sets the objects selected in the model.</summary>
    public class ModelObjectSelector
    {
        /// <summary>The parts selected in the model.</summary>
        public ModelObjectEnumerator GetSelectedObjects()
        {
            return Tekla.Structures.Model.ModelObjectSelector.Select(p => p.IsSelected);
        }

        /// <summary>Makes the given model objects the selection.</summary>
        public bool Select(ArrayList objects)
        {
            ModelFile file = ModelFile.Current;
            if (file == null)
            {
                return false;
            }
            foreach (Part part in file.Parts)
            {
                part.IsSelected = false;
            }
            foreach (object item in objects)
            {
                ModelObject modelObject = item as ModelObject;
                Part part = modelObject == null ? null : file.FindPart(modelObject.Identifier.ID);
                if (part != null)
                {
                    part.IsSelected = true;
                }
            }
            return true;
        }
    }
}
