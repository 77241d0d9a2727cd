// Stand-in declaration of Excel's interop type Microsoft.Office.Interop.Excel.Workbooks (members the code calls only).
namespace Microsoft.Office.Interop.Excel
{
    /// <summary>The collection of open workbooks.</summary>
    public interface Workbooks
    {
        /// <summary>Adds a new workbook.</summary>
        Workbook Add(object Template);
    }
}
