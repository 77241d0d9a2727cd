// Stand-in for Tekla.Structures.Model.BooleanPart (Tekla Structures Open API): a part cut by another
// part, a <booleanPart operative="id"> of a part in model.xml.
namespace Tekla.Structures.Model
{
    /// <summary>A cut made by an operative part.</summary>
    public class BooleanPart : ModelObject
    {
        /// <summary>The part that cuts.</summary>
        public Part OperativePart { get; set; }
    }
}
