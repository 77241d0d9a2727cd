// Stand-in declaration of Excel's interop enum Microsoft.Office.Interop.Excel.XlBordersIndex (values the code uses only).
namespace Microsoft.Office.Interop.Excel
{
    /// <summary>Which border of a range.</summary>
    public enum XlBordersIndex
    {
        xlEdgeTop = 8,
        xlEdgeBottom = 9
    }
}
