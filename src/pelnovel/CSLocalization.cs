using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace pelnovel
{
    /// <summary>
    /// Translations read from a text file of "key=value" lines, when it exists. A key without a
    /// translation stands for itself.
    /// </summary>
    public class CSLocalization
    {
        private readonly Dictionary<string, string> texts = new Dictionary<string, string>();

        public CSLocalization(string fileName)
        {
            if (!File.Exists(fileName))
            {
                return;
            }
            foreach (string line in File.ReadAllLines(fileName))
            {
                int separator = line.IndexOf('=');
                if (separator > 0)
                {
                    texts[line.Substring(0, separator)] = line.Substring(separator + 1);
                }
            }
        }

        /// <summary>
        /// The translation of the key, or the key itself.
        /// </summary>
        public string GetText(string key)
        {
            string text;
            return key != null && texts.TryGetValue(key, out text) ? text : key;
        }

        /// <summary>
        /// Translates the text of the control and of all controls inside it (tab pages too).
        /// </summary>
        public void Localize(Control control)
        {
            control.Text = GetText(control.Text);
            foreach (Control child in control.Controls)
            {
                Localize(child);
            }
        }
    }
}
