// Stand-in declaration of Excel's interop type Microsoft.Office.Interop.Excel.Application (members the code calls only).
namespace Microsoft.Office.Interop.Excel
{
    /// <summary>Excel's application object; nothing here creates one.</summary>
    public interface Application
    {
        /// <summary>The open workbooks.</summary>
        Workbooks Workbooks { get; }

        /// <summary>Whether Excel's window is shown.</summary>
        bool Visible { get; set; }

        /// <summary>Ends Excel.</summary>
        void Quit();
    }
}
