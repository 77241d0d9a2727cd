// Stand-in for Tekla.Structures.Model.CutPlane (Tekla Structures Open API): a <cutPlane> of a part in model.xml.
namespace Tekla.Structures.Model
{
    /// <summary>A cut plane of a part.</summary>
    public class CutPlane : ModelObject
    {
        /// <summary>The plane the part is cut with.</summary>
        public Plane Plane { get; set; }
    }
}
