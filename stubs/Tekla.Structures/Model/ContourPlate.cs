// Stand-in for Tekla.Structures.Model.ContourPlate (Tekla Structures Open API): a part of type ContourPlate in model.xml.
namespace Tekla.Structures.Model
{
    /// <summary>A part of type ContourPlate.</summary>
    public class ContourPlate : Part
    {
    }
}
