/*
 * Threading helpers for the form: an export request that packs a report format with its form,
 * delegate types for getting and setting text and values, and a close that goes through Invoke.
 */
using System.Windows.Forms;
using Tekla.Structures.Dialog;

namespace BranoTec
{
    public partial class Form1 : ApplicationFormBase
    {
        private sealed class ExportRequest
        {
            public Form1.ExportedReportFormats Format;
            public Form1 Form;

            internal void RunExport()
            {
                Form.RunExport(Format);
            }
        }

        public enum ExportedReportFormats { Excel, WebBrowser };

        delegate Form1 FormGetter();
        delegate string TextGetter();
        delegate int ValueGetter();
        delegate void TextSetter(string text);
        delegate void ValueSetter(int value);


        private void CloseForm()
        {
            // Invoke runs Close on the thread that owns the form's handle and waits until it
            // returns.
            this.Invoke(new MethodInvoker(this.Close));
        }



    }
}
