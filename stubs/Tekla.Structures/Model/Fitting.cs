// Stand-in for Tekla.Structures.Model.Fitting (Tekla Structures Open API): a <fitting> of a part in model.xml.
namespace Tekla.Structures.Model
{
    /// <summary>A fitting of a part.</summary>
    public class Fitting : ModelObject
    {
        /// <summary>The plane the part is fitted to.</summary>
        public Plane Plane { get; set; }
    }
}
