using System;
using System.IO;
using Tekla.Structures.Model.Operations;
using Tekla.Structures;
using StringLookup = ResourceStringTable;

namespace BranoTec
{
    public class Script
    {
         #region Variables
        string templateText;
        string templateName;
        string fileName;

        string fullTempPath;
        private const string tempFile = "ML012RunTemplate.cs";
        string pathTempFile;

        #endregion
            #region Public
        /// <summary>
        /// Builds the macro source from the template name and export path, writes it to the macro
        /// folder and asks Tekla Structures to run it. Returns false if the macro text is empty,
        /// the file cannot be written (so no older file of the same name runs), the run fails, or
        /// it throws.
        /// </summary>
        public bool RunScript(string templateName, string exportPathFileName)
        {
            bool success = false;
            this.fullTempPath = string.Empty;
            this.templateText = "";
            this.pathTempFile = string.Empty;
            this.templateName = templateName;
            this.fileName = exportPathFileName;
            // The advanced option can hold several folders separated by ';', and only the first
            // one is used as the base of the macro folder.
            TeklaStructuresSettings.GetAdvancedOption(StringLookup.LookupString(17455), ref this.fullTempPath);
            this.fullTempPath = RemoveDelimiter(this.fullTempPath);
            this.fullTempPath = Path.Combine(this.fullTempPath, StringLookup.LookupString(17600));
            // Must run after templateName and fileName are set, because the macro property reads
            // them while building the text.
            SetMacroText(_RunMacro_);

            if (!string.IsNullOrEmpty(this.templateText) && SaveRunTempFile())
            {
                try
                {
                    // The file name passed here must match the one SaveRunTempFile writes, since
                    // the macro is run by that name.
                    success = Operation.RunMacro(StringLookup.LookupString(17611));
                }
                catch (Exception e)
                {
                    // Exceptions are swallowed and the method reports failure through the return
                    // value.
                    e.ToString();
                }
            }
            return success;
        }
        #endregion

        #region Private
        /// <summary>
        /// Returns the text before the first field delimiter ";"
        /// </summary>
        private string RemoveDelimiter(string source)
        {
             string newStr = string.Empty;
            foreach (char current in source)
            {
                if (current != ';')
                {
                    // Builds the result one character at a time; for an input without ';' the
                    // whole string comes back, and an empty input gives an empty string.
                    newStr += current.ToString();
                }
                else
                {
                    return newStr;
                }
            }
            return newStr;
        }

        /// <summary>
        /// The export file name goes through convertString so that its backslashes are written in
        /// the form the generated source needs.
        /// </summary>
        private string _RunMacro_
        {
            get
            {
                return string.Empty +
                    StringLookup.LookupString(17631) +
                    StringLookup.LookupString(17579) +
                    this.templateName +
                    StringLookup.LookupString(18289) +
                    StringLookup.LookupString(18179) +
                    convertString(fileName) + StringLookup.LookupString(18198) +
                    StringLookup.LookupString(18217) +
                    StringLookup.LookupString(18413) +
                    StringLookup.LookupString(18319);
            }
        }

        /// <summary>
        /// Splits on '\' and joins the pieces with the looked-up separator. For example
        /// "C:\a\b.xml" becomes three pieces joined by two separators. A null source throws.
        /// </summary>
        private string convertString(string source)
        {
            string str = string.Empty;
            string[] strarr = source.Split('\\');
            for (int i = 0; i < strarr.Length; i++)
            {
                str += strarr[i];
                if (i != strarr.Length - 1)
                {
                    str += StringLookup.LookupString(17992);
                }
            }
            return str;
        }

        /// <summary>
        /// Appends to templateText, so RunScript must clear it first or text from an earlier run
        /// would be repeated.
        /// </summary>
        private void SetMacroText(string macroname)
        {
            this.templateText += StringLookup.LookupString(17997);
            this.templateText += StringLookup.LookupString(17933);
            this.templateText += StringLookup.LookupString(17970);
            this.templateText += StringLookup.LookupString(18140);
            this.templateText += StringLookup.LookupString(18079);
            this.templateText += StringLookup.LookupString(18107);
            this.templateText += StringLookup.LookupString(16734);
            this.templateText += StringLookup.LookupString(16667);
            this.templateText += StringLookup.LookupString(16877);
            this.templateText = this.templateText + macroname + StringLookup.LookupString(16469);
            this.templateText += StringLookup.LookupString(16479);
            this.templateText += StringLookup.LookupString(16484);
            this.templateText += StringLookup.LookupString(16484);
        }

        private bool SaveRunTempFile()
        {
            bool result = false;
            try
            {
                this.pathTempFile = Path.Combine(this.fullTempPath, StringLookup.LookupString(17611));
                // Overwrites any existing file of the same name. The writer is not closed if Write
                // throws.
                StreamWriter writer = new StreamWriter(this.pathTempFile, false);
                writer.Write(this.templateText);
                writer.Close();
                result = true;
            }
            catch (Exception e)
            {
                e.ToString();
            }
            return result;
        }

        /// <summary>
        /// Removes the written macro file if it exists; any error during deletion is ignored.
        /// </summary>
        private void deleteTempFile()
        {
            try
            {
                if (File.Exists(this.pathTempFile))
                {
                    File.Delete(this.pathTempFile);
                }
            }
            catch (Exception e)
            {
                e.ToString();
            }
        }
    }
    #endregion
}
