// Stand-in for Tekla.Structures.Dialog.FormBase (Tekla Structures Open API): a dialog whose named controls are its attributes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;
using Tekla.Structures.Dialog.UIControls;

namespace Tekla.Structures.Dialog
{
    /// <summary>
    /// A form whose controls named through StructuresExtender are its attributes. Each attribute
    /// keeps the value last set through SetAttributeValue; the control shows it when it can take
    /// it. A value a control cannot take is not forced into it.
    /// </summary>
    public class FormBase : Form
    {
        readonly List<Control> attributeControls = new List<Control>();
        readonly Dictionary<Control, object> attributeValues = new Dictionary<Control, object>();

        /// <summary>
        /// The attribute controls that InitializeForm collected, in the order of the form's tree.
        /// </summary>
        internal List<Control> AttributeControls
        {
            get { return attributeControls; }
        }

        /// <summary>
        /// Collects the form's controls (in tab pages and group boxes too) that carry an attribute name.
        /// </summary>
        public void InitializeForm()
        {
            attributeControls.Clear();
            Collect(this);
        }

        void Collect(Control parent)
        {
            foreach (Control control in parent.Controls)
            {
                if (StructuresExtender.GetAttributeName(control) != null)
                {
                    attributeControls.Add(control);
                }
                Collect(control);
            }
        }

        /// <summary>
        /// The attribute's value: the one last set through SetAttributeValue when it is a T,
        /// otherwise the control's own (a combo box's selected index, a text box's text, ...).
        /// </summary>
        public T GetAttributeValue<T>(Control control)
        {
            object value;
            if (attributeValues.TryGetValue(control, out value) && value is T)
            {
                return (T)value;
            }
            return (T)Convert.ChangeType(ControlValue(control, typeof(T)), typeof(T), CultureInfo.InvariantCulture);
        }

        static object ControlValue(Control control, Type type)
        {
            ComboBox comboBox = control as ComboBox;
            if (comboBox != null)
            {
                return type == typeof(string) ? (object)comboBox.Text : comboBox.SelectedIndex;
            }
            NumericUpDown numeric = control as NumericUpDown;
            if (numeric != null)
            {
                return numeric.Value;
            }
            CheckBox checkBox = control as CheckBox;
            if (checkBox != null)
            {
                return checkBox.Checked;
            }
            return control.Text;
        }

        /// <summary>
        /// Sets the attribute's value and shows it in the control: a text box's text, a combo box's
        /// selected index (int) or item by text (string; the text itself in an editable box), a
        /// numeric box's value (number or text) and a check box's state (bool, 0/1, "1"/"0").
        /// </summary>
        public void SetAttributeValue(Control control, object value)
        {
            attributeValues[control] = value;
            if (control is TextBox)
            {
                control.Text = Convert.ToString(value, CultureInfo.InvariantCulture);
            }
            else if (control is ComboBox)
            {
                SetComboBox((ComboBox)control, value);
            }
            else if (control is NumericUpDown)
            {
                NumericUpDown numeric = (NumericUpDown)control;
                decimal number;
                if (value != null && decimal.TryParse(Convert.ToString(value, CultureInfo.InvariantCulture), NumberStyles.Number, CultureInfo.InvariantCulture, out number)
                    && number >= numeric.Minimum && number <= numeric.Maximum)
                {
                    numeric.Value = number;
                }
            }
            else if (control is CheckBox)
            {
                string text = Convert.ToString(value, CultureInfo.InvariantCulture);
                if (text == "1" || text == "True")
                {
                    ((CheckBox)control).Checked = true;
                }
                else if (text == "0" || text == "False")
                {
                    ((CheckBox)control).Checked = false;
                }
            }
        }

        static void SetComboBox(ComboBox comboBox, object value)
        {
            if (value is int)
            {
                int index = (int)value;
                if (index >= -1 && index < comboBox.Items.Count)
                {
                    comboBox.SelectedIndex = index;
                }
                return;
            }
            string text = Convert.ToString(value, CultureInfo.InvariantCulture);
            int found = comboBox.FindStringExact(text);
            if (found >= 0)
            {
                comboBox.SelectedIndex = found;
            }
            else if (comboBox.DropDownStyle != ComboBoxStyle.DropDownList)
            {
                comboBox.Text = text;
            }
        }

        /// <summary>
        /// The attribute's value as a line of an attribute file: a text box's text, a combo box's
        /// selected index (an editable one's text), a numeric box's value, a check box's 1 or 0.
        /// </summary>
        internal static string GetAttributeText(Control control)
        {
            ComboBox comboBox = control as ComboBox;
            if (comboBox != null)
            {
                return comboBox.DropDownStyle == ComboBoxStyle.DropDownList
                    ? comboBox.SelectedIndex.ToString(CultureInfo.InvariantCulture) : comboBox.Text;
            }
            NumericUpDown numeric = control as NumericUpDown;
            if (numeric != null)
            {
                return numeric.Value.ToString(CultureInfo.InvariantCulture);
            }
            CheckBox checkBox = control as CheckBox;
            if (checkBox != null)
            {
                return checkBox.Checked ? "1" : "0";
            }
            return control.Text;
        }

        /// <summary>
        /// Sets the attribute from its text in an attribute file (see GetAttributeText).
        /// </summary>
        internal void SetAttributeText(Control control, string text)
        {
            int index;
            ComboBox comboBox = control as ComboBox;
            if (comboBox != null && comboBox.DropDownStyle == ComboBoxStyle.DropDownList
                && int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out index))
            {
                SetAttributeValue(control, index);
                return;
            }
            SetAttributeValue(control, text);
        }
    }
}
