/*
 * Builds a fixed-size dialog with one text box and OK and Cancel buttons, placed at absolute pixel
 * positions, and gives back the typed name through GetText. The caller shows the dialog, checks
 * which button closed it, then reads GetText.
 */
using System.Windows.Forms;

namespace BranoTec
{
    /// <summary>
    /// Asks for the name of a user-defined attribute, reported as a column of its own.
    /// </summary>
    public class UserDefinedDialog : Form
    {
        /// <summary>
        /// Kept as a field, unlike the other controls, because GetText reads it after the dialog
        /// has closed.
        /// </summary>
        TextBox nameBox;

        public UserDefinedDialog(Form1 owner)
        {
            Label nameLabel = new Label();
            Button okButton = new Button();
            Button cancelButton = new Button();
            this.nameBox = new TextBox();
            this.Name = "UserDefinedDialog";
            this.Text = "User-defined attribute";
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ShowInTaskbar = false;
            this.ClientSize = new System.Drawing.Size(300, 92);
            nameLabel.Text = "Attribute name";
            nameLabel.SetBounds(8, 11, 100, 18);
            this.nameBox.Name = "nameBox";
            this.nameBox.SetBounds(112, 8, 180, 20);
            okButton.Name = "okButton";
            okButton.Text = "OK";
            // A button with a DialogResult closes a modal form with that result when clicked, so
            // no click handler is needed.
            okButton.DialogResult = DialogResult.OK;
            okButton.SetBounds(112, 56, 84, 26);
            cancelButton.Name = "cancelButton";
            cancelButton.Text = "Cancel";
            cancelButton.DialogResult = DialogResult.Cancel;
            cancelButton.SetBounds(208, 56, 84, 26);
            this.Controls.AddRange(new Control[] { nameLabel, this.nameBox, okButton, cancelButton });
            // Enter presses OK and Escape presses Cancel.
            this.AcceptButton = okButton;
            this.CancelButton = cancelButton;
            // Reads the owner's font, so a null owner throws here.
            this.Font = owner.Font;
        }

        /// <summary>
        /// The attribute name as typed.
        /// </summary>
        public string GetText()
        {
            // Returned as typed, with no trimming, so it may be empty.
            return this.nameBox.Text;
        }
    }
}
