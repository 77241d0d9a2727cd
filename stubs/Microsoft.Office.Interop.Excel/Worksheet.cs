// Stand-in declaration of Excel's interop type Microsoft.Office.Interop.Excel.Worksheet.
namespace Microsoft.Office.Interop.Excel
{
    /// <summary>A worksheet; its members are those of <see cref="_Worksheet"/>.</summary>
    public interface Worksheet : _Worksheet
    {
    }
}
