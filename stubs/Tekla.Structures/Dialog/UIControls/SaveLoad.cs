// Stand-in for Tekla.Structures.Dialog.UIControls.SaveLoad (Tekla Structures Open API): saves and loads a dialog's attribute files.
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace Tekla.Structures.Dialog.UIControls
{
    /// <summary>
    /// A row with the saved settings' names, a name box and Save / Load buttons. A settings file is
    /// <c>&lt;model folder&gt;/attributes/&lt;name&gt;.&lt;form class name&gt;</c> and holds one
    /// <c>attributeName value</c> line for each attribute control of the parent form.
    /// </summary>
    public class SaveLoad : UserControl
    {
        readonly ComboBox savedNamesBox = new ComboBox();
        readonly TextBox nameBox = new TextBox();
        readonly Button saveButton = new Button();
        readonly Button loadButton = new Button();

        /// <summary>Raised before the attributes are saved.</summary>
        public event EventHandler SaveClicked;

        /// <summary>Raised after the attributes were saved.</summary>
        public event EventHandler AttributesSaved;

        /// <summary>Raised before the attributes are loaded.</summary>
        public event EventHandler LoadClicked;

        /// <summary>Raised after the attributes were loaded.</summary>
        public event EventHandler AttributesLoaded;

        public SaveLoad()
        {
            savedNamesBox.DropDownStyle = ComboBoxStyle.DropDownList;
            savedNamesBox.SetBounds(4, 4, 200, 21);
            nameBox.SetBounds(212, 4, 160, 20);
            saveButton.Text = "Save";
            saveButton.SetBounds(380, 3, 75, 23);
            loadButton.Text = "Load";
            loadButton.SetBounds(460, 3, 75, 23);
            Controls.AddRange(new Control[] { savedNamesBox, nameBox, saveButton, loadButton });
            savedNamesBox.SelectedIndexChanged += delegate { nameBox.Text = savedNamesBox.Text; };
            saveButton.Click += delegate { Save(nameBox.Text); };
            loadButton.Click += delegate { Load(nameBox.Text); };
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            ListSavedNames();
        }

        FormBase ParentFormBase
        {
            get { return (FormBase)FindForm(); }
        }

        string AttributesFolder
        {
            get { return Path.Combine(Environment.GetEnvironmentVariable("TEKLA_MODEL_PATH") ?? "", "attributes"); }
        }

        string FilePath(string fileName)
        {
            return Path.Combine(AttributesFolder, fileName + "." + ParentFormBase.GetType().Name);
        }

        /// <summary>
        /// Fills the list with the names of the attribute files saved for the parent form.
        /// </summary>
        void ListSavedNames()
        {
            savedNamesBox.Items.Clear();
            if (FindForm() is FormBase && Directory.Exists(AttributesFolder))
            {
                foreach (string file in Directory.GetFiles(AttributesFolder, "*." + ParentFormBase.GetType().Name))
                {
                    savedNamesBox.Items.Add(Path.GetFileNameWithoutExtension(file));
                }
            }
        }

        /// <summary>
        /// Writes the values of the parent form's attribute controls to the named attribute file.
        /// </summary>
        public void Save(string fileName)
        {
            if (SaveClicked != null)
            {
                SaveClicked(this, EventArgs.Empty);
            }
            List<string> lines = new List<string>();
            foreach (Control control in ParentFormBase.AttributeControls)
            {
                string text = FormBase.GetAttributeText(control).Replace("\\", "\\\\").Replace("\r", "\\r").Replace("\n", "\\n");
                lines.Add(StructuresExtender.GetAttributeName(control) + " " + text);
            }
            Directory.CreateDirectory(AttributesFolder);
            File.WriteAllLines(FilePath(fileName), lines.ToArray());
            ListSavedNames();
            if (AttributesSaved != null)
            {
                AttributesSaved(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Sets the parent form's attribute controls named in the attribute file to its values.
        /// Nothing is loaded when the file does not exist.
        /// </summary>
        public new void Load(string fileName)
        {
            if (LoadClicked != null)
            {
                LoadClicked(this, EventArgs.Empty);
            }
            FormBase form = ParentFormBase;
            if (!File.Exists(FilePath(fileName)))
            {
                return;
            }
            Dictionary<string, Control> controls = new Dictionary<string, Control>();
            foreach (Control control in form.AttributeControls)
            {
                controls[StructuresExtender.GetAttributeName(control)] = control;
            }
            foreach (string line in File.ReadAllLines(FilePath(fileName)))
            {
                int space = line.IndexOf(' ');
                string name = space < 0 ? line : line.Substring(0, space);
                Control control;
                if (controls.TryGetValue(name, out control))
                {
                    form.SetAttributeText(control, space < 0 ? "" : Unescape(line.Substring(space + 1)));
                }
            }
            if (AttributesLoaded != null)
            {
                AttributesLoaded(this, EventArgs.Empty);
            }
        }

        static string Unescape(string text)
        {
            System.Text.StringBuilder result = new System.Text.StringBuilder();
            for (int i = 0; i < text.Length; i++)
            {
                if (text[i] == '\\' && i + 1 < text.Length)
                {
                    i++;
                    result.Append(text[i] == 'n' ? '\n' : text[i] == 'r' ? '\r' : text[i]);
                }
                else
                {
                    result.Append(text[i]);
                }
            }
            return result.ToString();
        }
    }
}
