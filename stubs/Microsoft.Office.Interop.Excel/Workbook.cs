// Stand-in declaration of Excel's interop type Microsoft.Office.Interop.Excel.Workbook.
namespace Microsoft.Office.Interop.Excel
{
    /// <summary>A workbook; its members are those of <see cref="_Workbook"/>.</summary>
    public interface Workbook : _Workbook
    {
    }
}
