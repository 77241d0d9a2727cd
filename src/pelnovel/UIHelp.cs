using System.Windows.Forms;
using Tekla.Structures.Dialog.UIControls;

namespace pelnovel
{
    /// <summary>
    /// F1 help for a form: the help provider opens the help file for the form and its settings
    /// control.
    /// </summary>
    public class UIHelp
    {
        public UIHelp(Form form, HelpProvider helpProvider, SaveLoad saveLoad, string helpFile)
        {
            helpProvider.HelpNamespace = helpFile;
            helpProvider.SetShowHelp(form, true);
            helpProvider.SetShowHelp(saveLoad, true);
        }
    }
}
