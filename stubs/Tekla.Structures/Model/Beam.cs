// Stand-in for Tekla.Structures.Model.Beam (Tekla Structures Open API): a part of type Beam in model.xml.
namespace Tekla.Structures.Model
{
    /// <summary>A part of type Beam.</summary>
    public class Beam : Part
    {
    }
}
