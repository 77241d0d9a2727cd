// Stand-in for Tekla.Structures.Dialog.Dialogs (Tekla Structures Open API): dialog-wide settings.
namespace Tekla.Structures.Dialog
{
    /// <summary>
    /// Dialog-wide settings of the host.
    /// </summary>
    public static class Dialogs
    {
        /// <summary>
        /// Sets the dialogs' settings; the stand-in host keeps none and returns 0.
        /// </summary>
        public static int SetSettings(string settings)
        {
            return 0;
        }
    }
}
