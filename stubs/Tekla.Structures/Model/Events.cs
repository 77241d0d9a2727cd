// Stand-in for Tekla.Structures.Model.Events (Tekla Structures Open API): Tekla's event notifications.
// The stand-in's Tekla never exits, so TeklaStructuresExit is never raised.
namespace Tekla.Structures.Model
{
    /// <summary>Notifications from Tekla Structures.</summary>
    public sealed class Events
    {
        /// <summary>Handler of the Tekla Structures exit notification.</summary>
        public delegate void TeklaStructuresExitDelegate();

        /// <summary>Raised when Tekla Structures exits.</summary>
        public event TeklaStructuresExitDelegate TeklaStructuresExit;

        /// <summary>Starts delivering the subscribed notifications.</summary>
        public void Register()
        {
        }

        /// <summary>Stops delivering notifications.</summary>
        public void UnRegister()
        {
        }
    }
}
