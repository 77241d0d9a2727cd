// Stand-in for Tekla.Structures.Dialog.ApplicationFormBase (Tekla Structures Open API): the base of an application's main dialog.
namespace Tekla.Structures.Dialog
{
    /// <summary>
    /// The base class of a stand-alone application's dialog; everything comes from FormBase.
    /// </summary>
    public class ApplicationFormBase : FormBase
    {
    }
}
