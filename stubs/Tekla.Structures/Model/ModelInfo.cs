// Stand-in for Tekla.Structures.Model.ModelInfo (Tekla Structures Open API): the open model's folder and name.
namespace Tekla.Structures.Model
{
    /// <summary>Information about the open model.</summary>
    public class ModelInfo
    {
        /// <summary>The model folder (full path).</summary>
        public string ModelPath { get; set; }

        /// <summary>The model's name with its extension (the name attribute of model.xml).</summary>
        public string ModelName { get; set; }
    }
}
