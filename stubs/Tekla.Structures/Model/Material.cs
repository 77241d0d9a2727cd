// Stand-in for Tekla.Structures.Model.Material (Tekla Structures Open API): a part's material.
namespace Tekla.Structures.Model
{
    /// <summary>The material of a part.</summary>
    public class Material
    {
        /// <summary>The material name, e.g. "S235JR".</summary>
        public string MaterialString { get; set; }
    }
}
