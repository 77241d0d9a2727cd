// Stand-in declaration of Excel's interop type Microsoft.Office.Interop.Excel.Range (members the code calls only).
namespace Microsoft.Office.Interop.Excel
{
    /// <summary>A cell or a block of cells. Variant members are dynamic as in the embedded interop types.</summary>
    public interface Range
    {
        /// <summary>The cell at the row and column within this range (Excel's default member).</summary>
        dynamic this[object RowIndex, object ColumnIndex] { get; set; }

        /// <summary>Horizontal alignment (an XlHAlign value).</summary>
        dynamic HorizontalAlignment { get; set; }

        /// <summary>Vertical alignment (an XlVAlign value).</summary>
        dynamic VerticalAlignment { get; set; }

        /// <summary>The font of the range.</summary>
        Font Font { get; }

        /// <summary>Row height in points.</summary>
        dynamic RowHeight { get; set; }

        /// <summary>Column width in characters.</summary>
        dynamic ColumnWidth { get; set; }

        /// <summary>Distance from the sheet's left edge in points.</summary>
        dynamic Left { get; }

        /// <summary>Distance from the sheet's top edge in points.</summary>
        dynamic Top { get; }

        /// <summary>Width in points.</summary>
        dynamic Width { get; }

        /// <summary>Fits the columns' widths to their contents.</summary>
        dynamic AutoFit();
    }
}
