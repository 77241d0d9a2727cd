// Stand-in for Tekla.Structures.TeklaStructuresSettings (Tekla Structures Open API):
// advanced options are read from the <option> elements of the open model's model.xml.
using Tekla.Structures.Model;

namespace Tekla.Structures
{
    /// <summary>Access to Tekla Structures' advanced options.</summary>
    public static class TeklaStructuresSettings
    {
        /// <summary>
        /// Gives the value of the named advanced option. Returns false and leaves value as it was
        /// when the model defines no such option (or no model is open).
        /// </summary>
        public static bool GetAdvancedOption(string name, ref string value)
        {
            ModelFile file = ModelFile.Current;
            string found;
            if (file == null || !file.Options.TryGetValue(name, out found))
            {
                return false;
            }
            value = found;
            return true;
        }
    }
}
