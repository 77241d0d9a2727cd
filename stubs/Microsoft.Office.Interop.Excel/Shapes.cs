// Stand-in declaration of Excel's interop type Microsoft.Office.Interop.Excel.Shapes (members the code calls only).
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Excel
{
    /// <summary>The shapes on a sheet.</summary>
    public interface Shapes
    {
        /// <summary>Places a picture from a file at the given position and size (points).</summary>
        Shape AddPicture(string Filename, MsoTriState LinkToFile, MsoTriState SaveWithDocument, float Left, float Top, float Width, float Height);
    }
}
