// Stand-in helper for Excel's indexed property _Worksheet.Range[Cell1, Cell2] (not an Excel type):
// C# cannot declare an indexed property, so _Worksheet.Range returns this and its indexer stands for it.
namespace Microsoft.Office.Interop.Excel
{
    /// <summary>Gives <c>sheet.Range[Cell1, Cell2]</c> its Excel shape.</summary>
    public interface WorksheetRange
    {
        /// <summary>The range from Cell1 to Cell2 (A1 references).</summary>
        Range this[object Cell1, object Cell2] { get; }
    }
}
