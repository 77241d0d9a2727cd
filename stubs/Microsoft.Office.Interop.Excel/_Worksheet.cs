// Stand-in declaration of Excel's interop type Microsoft.Office.Interop.Excel._Worksheet (members the code calls only).
namespace Microsoft.Office.Interop.Excel
{
    /// <summary>The members of a worksheet.</summary>
    public interface _Worksheet
    {
        /// <summary>All cells of the sheet.</summary>
        Range Cells { get; }

        /// <summary>All columns of the sheet.</summary>
        Range Columns { get; }

        /// <summary>Excel's indexed property Range[Cell1, Cell2], which C# cannot declare: see <see cref="WorksheetRange"/>.</summary>
        WorksheetRange Range { get; }

        /// <summary>The shapes (pictures) on the sheet.</summary>
        Shapes Shapes { get; }

        /// <summary>Pastes the clipboard contents onto the sheet.</summary>
        void Paste(object Destination, object Link);

        /// <summary>Saves the sheet's workbook under a file name.</summary>
        void SaveAs(string Filename, object FileFormat, object Password, object WriteResPassword, object ReadOnlyRecommended, object CreateBackup, object AddToMru, object TextCodepage, object TextVisualLayout, object Local);
    }
}
