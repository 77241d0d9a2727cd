// Stand-in for Tekla.Structures.Dialog.UIControls.MaterialCatalog (Tekla Structures Open API): picks a material of the model's catalog.
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Tekla.Structures.Dialog.UIControls
{
    /// <summary>
    /// A button that opens a pick list of the materials the model's catalog offers (the
    /// <c>&lt;material name=...&gt;</c> elements of model.xml).
    /// </summary>
    public class MaterialCatalog : UserControl
    {
        readonly Button selectButton = new Button();

        /// <summary>The material picked last.</summary>
        public string SelectedMaterial { get; set; }

        /// <summary>Raised when a material was picked.</summary>
        public event EventHandler SelectionDone;

        public MaterialCatalog()
        {
            selectButton.Text = "Select...";
            selectButton.Dock = DockStyle.Fill;
            selectButton.Click += delegate { ShowPickList(); };
            Controls.Add(selectButton);
        }

        /// <summary>
        /// The names of the materials in the model's catalog; none without a model file.
        /// </summary>
        static List<string> Materials()
        {
            Tekla.Structures.Model.ModelFile file = Tekla.Structures.Model.ModelFile.Current;
            return file == null ? new List<string>() : file.Materials;
        }

        /// <summary>
        /// Picks the named material and raises SelectionDone; a name the catalog does not hold
        /// changes nothing.
        /// </summary>
        public void SelectMaterial(string name)
        {
            if (!Materials().Contains(name))
            {
                return;
            }
            SelectedMaterial = name;
            if (SelectionDone != null)
            {
                SelectionDone(this, EventArgs.Empty);
            }
        }

        void ShowPickList()
        {
            using (Form pickList = new Form())
            {
                ListBox list = new ListBox();
                Button okButton = new Button();
                pickList.Text = "Materials";
                pickList.FormBorderStyle = FormBorderStyle.FixedDialog;
                pickList.StartPosition = FormStartPosition.CenterParent;
                pickList.ClientSize = new System.Drawing.Size(220, 260);
                list.SetBounds(8, 8, 204, 212);
                list.Items.AddRange(Materials().ToArray());
                list.SelectedItem = SelectedMaterial;
                okButton.Text = "OK";
                okButton.DialogResult = DialogResult.OK;
                okButton.SetBounds(137, 228, 75, 23);
                pickList.Controls.AddRange(new Control[] { list, okButton });
                pickList.AcceptButton = okButton;
                list.DoubleClick += delegate { pickList.DialogResult = DialogResult.OK; };
                if (pickList.ShowDialog(this) == DialogResult.OK && list.SelectedItem != null)
                {
                    SelectMaterial((string)list.SelectedItem);
                }
            }
        }
    }
}
