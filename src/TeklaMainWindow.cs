/*
 * Implements IWin32Window so a form can be owned by the main window of the first running
 * TeklaStructures process. Each read of Handle looks the process up again and returns IntPtr.Zero
 * when none is found.
 */
using System.Windows.Forms;
using System.Diagnostics;

namespace BranoTec
{
    // Proxy pattern
    public class TeklaMainWindow : System.Windows.Forms.IWin32Window
    {
        private System.IntPtr handle = System.IntPtr.Zero;
        public System.IntPtr Handle
        {
            get
            {
                if (GetTeklaHandle()) return handle;
                return System.IntPtr.Zero;
            }
        }
        bool GetTeklaHandle()
        {
            bool result = false;
            // Tekla Structures processes
            Process[] tsProcesses = Process.GetProcessesByName("TeklaStructures");
            if (tsProcesses.Length > 0)
            {
                // The break ends this loop after its first pass, so only the first process found
                // is used.
                while ((tsProcesses[0] != null))
                {
                    handle = tsProcesses[0].MainWindowHandle;
                    result = true;
                    break;
                }
            }
            if (!result) handle = System.IntPtr.Zero;
            return result;
        }
    }
}
