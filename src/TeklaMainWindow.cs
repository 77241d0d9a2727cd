using System.Windows.Forms;
using System.Diagnostics;

namespace BranoTec
{
    // Proxy pattern
    public class TeklaMainWindow : System.Windows.Forms.IWin32Window
    {
        private System.IntPtr MyHandle = System.IntPtr.Zero;
        /// <summary>
        /// The lookup runs again on every read, so the handle follows the current Tekla Structures
        /// process, or is zero when none is running.
        /// </summary>
        public System.IntPtr Handle
        {
            get
            {
                if (GetTeklaHandle()) return MyHandle;
                return System.IntPtr.Zero;
            }
        }
        bool GetTeklaHandle()
        {
            bool result = false;
            // Tekla Structures processes
            Process[] tsProcces = Process.GetProcessesByName("TeklaStructures");
            if (tsProcces.Length > 0)
            {
                // This runs at most once because of the break; only the first matching process is
                // used.
                while ((tsProcces[0] != null))
                {
                    MyHandle = tsProcces[0].MainWindowHandle;
                    result = true;
                    break;
                }
            }
            if (!result) MyHandle = System.IntPtr.Zero;
            return result;
        }
    }
}
