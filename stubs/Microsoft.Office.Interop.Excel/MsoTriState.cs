// Stand-in declaration of Office's interop enum Microsoft.Office.Core.MsoTriState (values the code uses only).
namespace Microsoft.Office.Core
{
    /// <summary>Office's three-state boolean.</summary>
    public enum MsoTriState
    {
        msoFalse = 0,
        msoCTrue = 1
    }
}
