// Stand-in declaration of Excel's interop type Microsoft.Office.Interop.Excel.Shape (the code uses it as a return type only).
namespace Microsoft.Office.Interop.Excel
{
    /// <summary>A shape on a sheet.</summary>
    public interface Shape
    {
    }
}
