// Stand-in declaration of Excel's interop type Microsoft.Office.Interop.Excel._Workbook (members the code calls only).
namespace Microsoft.Office.Interop.Excel
{
    /// <summary>The members of a workbook.</summary>
    public interface _Workbook
    {
        /// <summary>The active sheet (a Variant, so dynamic as in the embedded interop types).</summary>
        dynamic ActiveSheet { get; }

        /// <summary>Closes the workbook.</summary>
        void Close(object SaveChanges, object Filename, object RouteWorkbook);
    }
}
