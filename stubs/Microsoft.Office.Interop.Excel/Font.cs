// Stand-in declaration of Excel's interop type Microsoft.Office.Interop.Excel.Font (members the code calls only).
namespace Microsoft.Office.Interop.Excel
{
    /// <summary>The font of a range.</summary>
    public interface Font
    {
        /// <summary>Whether the font is bold (a Variant).</summary>
        dynamic Bold { get; set; }
    }
}
