// Stand-in for Tekla.Structures.Dialog.UIControls.StructuresExtender (Tekla Structures Open API): gives dialog controls their attribute names.
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Tekla.Structures.Dialog.UIControls
{
    /// <summary>
    /// Names a dialog's attribute controls. The names are kept for the control itself, so that
    /// the form's InitializeForm finds them whichever extender gave them.
    /// </summary>
    public class StructuresExtender : Component
    {
        static readonly ConditionalWeakTable<object, string> attributeNames = new ConditionalWeakTable<object, string>();

        /// <summary>
        /// Gives the control the attribute name under which its value is saved and loaded.
        /// </summary>
        public void SetAttributeName(object control, string attributeName)
        {
            attributeNames.Remove(control);
            attributeNames.Add(control, attributeName);
        }

        /// <summary>
        /// The control's attribute name, or null when it has none.
        /// </summary>
        public static string GetAttributeName(object control)
        {
            string attributeName;
            return attributeNames.TryGetValue(control, out attributeName) ? attributeName : null;
        }
    }
}
