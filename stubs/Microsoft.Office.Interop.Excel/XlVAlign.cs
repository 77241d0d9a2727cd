// Stand-in declaration of Excel's interop enum Microsoft.Office.Interop.Excel.XlVAlign (values the code uses only).
namespace Microsoft.Office.Interop.Excel
{
    /// <summary>Vertical alignment.</summary>
    public enum XlVAlign
    {
        xlVAlignTop = -4160
    }
}
