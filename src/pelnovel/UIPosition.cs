/*
 * Restores a form's saved location, and its size when keepSize is set, while the form is being
 * built, then hooks FormClosing so the current bounds are written back under keys prefixed by the
 * form's Name.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace pelnovel
{
    /// <summary>
    /// Keeps a form's position (and its size when keepSize is true) between runs: restored now,
    /// saved when the form closes, in the library's Settings file in the user's application data
    /// folder.
    /// </summary>
    public class UIPosition
    {
        private readonly Form form;
        private readonly bool keepSize;
        private readonly Settings settings = new Settings();

        public UIPosition(Form form, bool keepSize)
        {
            this.form = form;
            this.keepSize = keepSize;
            settings.FileName = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), Path.GetFileName(settings.FileName));
            settings.Open();

            // int.MinValue marks a missing Left key, so a form with no saved position keeps its
            // designer start position.
            int left = settings.Read(form.Name + ".Left", int.MinValue);
            if (left != int.MinValue)
            {
                // Without Manual, Windows Forms places the form by StartPosition and ignores
                // Location.
                form.StartPosition = FormStartPosition.Manual;
                form.Location = new Point(left, settings.Read(form.Name + ".Top", form.Top));
                if (keepSize)
                {
                    form.Size = new Size(settings.Read(form.Name + ".Width", form.Width), settings.Read(form.Name + ".Height", form.Height));
                }
            }
            form.FormClosing += new FormClosingEventHandler(Save);
        }

        private void Save(object sender, FormClosingEventArgs e)
        {
            // When the form closes minimized or maximized, RestoreBounds is used, so the
            // normal-state rectangle is stored.
            Rectangle bounds = form.WindowState == FormWindowState.Normal ? form.Bounds : form.RestoreBounds;
            settings.Write(form.Name + ".Left", bounds.Left);
            settings.Write(form.Name + ".Top", bounds.Top);
            if (keepSize)
            {
                settings.Write(form.Name + ".Width", bounds.Width);
                settings.Write(form.Name + ".Height", bounds.Height);
            }
            settings.Save();
        }
    }
}
