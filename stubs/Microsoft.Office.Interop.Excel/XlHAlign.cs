// Stand-in declaration of Excel's interop enum Microsoft.Office.Interop.Excel.XlHAlign (values the code uses only).
namespace Microsoft.Office.Interop.Excel
{
    /// <summary>Horizontal alignment.</summary>
    public enum XlHAlign
    {
        xlHAlignCenter = -4108,
        xlHAlignLeft = -4131
    }
}
