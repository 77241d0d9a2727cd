/*
 * Builds the source of a Tekla Structures macro from fixed text pieces held in
 * ResourceStringTable, plus the chosen template name and an export file path. It writes that
 * source to a folder taken from an advanced option and runs it by name. RunScript drives the
 * sequence: it resets the per-run fields, builds the folder path, assembles the text through
 * SetMacroText and RunTemplateMacroBody, and saves it with SaveRunTempFile. Only after that does
 * it call Operation.RunMacro. The fields carry state between these steps, so the private members
 * depend on RunScript having set them first. Errors while saving or running are caught and show
 * only as a false result.
 */
using System;
using System.IO;
using Tekla.Structures.Model.Operations;
using Tekla.Structures;

namespace BranoTec
{
    /// <summary>
    /// One instance holds the state of one run at a time, and each RunScript call overwrites every
    /// field.
    /// </summary>
    public class Script
    {
         #region Variables
        string macroText;
        string templateName;
        string fileName;

        /// <summary>
        /// Folder the macro is written to: the first entry of the advanced option value, combined
        /// with one more path piece from the resource table.
        /// </summary>
        string fullTempPath;
        private const string tempFile = "ML012RunTemplate.cs";
        /// <summary>
        /// Full path of the written file, set by SaveRunTempFile.
        /// </summary>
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
            // Every per-run field is reset first, so nothing from an earlier run leaks into this
            // one.
            this.fullTempPath = string.Empty;
            this.macroText = "";
            this.pathTempFile = string.Empty;
            this.templateName = templateName;
            this.fileName = exportPathFileName;
            // GetAdvancedOption fills fullTempPath by ref, and the option name comes from the
            // resource table.
            TeklaStructuresSettings.GetAdvancedOption(ResourceStringTable.LookupString(17455), ref this.fullTempPath);
            // The option value may list several folders separated by ';', and only the first is
            // kept.
            this.fullTempPath = RemoveDelimiter(this.fullTempPath);
            this.fullTempPath = Path.Combine(this.fullTempPath, ResourceStringTable.LookupString(17600));
            // The body property reads templateName and fileName, so both must be set before this
            // call.
            SetMacroText(RunTemplateMacroBody);

            // && short-circuits: with empty text no file is written and RunMacro is not called.
            if (!string.IsNullOrEmpty(this.macroText) && SaveRunTempFile())
            {
                try
                {
                    // RunMacro gets the same resource-table name that SaveRunTempFile used for the
                    // file, so it runs the file just written.
                    success = Operation.RunMacro(ResourceStringTable.LookupString(17611));
                }
                catch (Exception e)
                {
                    // Exceptions from RunMacro are discarded, and success stays false.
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
            // Example: "C:\a;D:\b" gives "C:\a". A value without ';' is returned whole, and an
            // empty value gives an empty string.
            foreach (char current in source)
            {
                if (current != ';')
                {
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
        /// The export file name goes through EscapeBackslashes so that its backslashes are written in
        /// the form the generated source needs.
        /// </summary>
        private string RunTemplateMacroBody
        {
            get
            {
                // The order matters: fixed pieces, the template name, more fixed text, the escaped
                // export path, then closing pieces. The template name is inserted as given,
                // without escaping.
                return string.Empty +
                    ResourceStringTable.LookupString(17631) +
                    ResourceStringTable.LookupString(17579) +
                    this.templateName +
                    ResourceStringTable.LookupString(18289) +
                    ResourceStringTable.LookupString(18179) +
                    EscapeBackslashes(fileName) + ResourceStringTable.LookupString(18198) +
                    ResourceStringTable.LookupString(18217) +
                    ResourceStringTable.LookupString(18413) +
                    ResourceStringTable.LookupString(18319);
            }
        }

        private string EscapeBackslashes(string source)
        {
            string str = string.Empty;
            // Example: "C:\out\list.csv" splits into "C:", "out" and "list.csv" and is rebuilt
            // with the separator text between them, two in all. A trailing backslash leaves an
            // empty last piece, so its separator is still written. A null source throws here.
            string[] pieces = source.Split('\\');
            for (int i = 0; i < pieces.Length; i++)
            {
                str += pieces[i];
                if (i != pieces.Length - 1)
                {
                    str += ResourceStringTable.LookupString(17992);
                }
            }
            return str;
        }

        /// <summary>
        /// Appends to macroText, so RunScript must clear it first or text from an earlier run
        /// would be repeated.
        /// </summary>
        private void SetMacroText(string macroBody)
        {
            // The text is built as fixed header pieces, then the body with one closing piece, then
            // the final pieces; the last resource string is appended twice.
            this.macroText += ResourceStringTable.LookupString(17997);
            this.macroText += ResourceStringTable.LookupString(17933);
            this.macroText += ResourceStringTable.LookupString(17970);
            this.macroText += ResourceStringTable.LookupString(18140);
            this.macroText += ResourceStringTable.LookupString(18079);
            this.macroText += ResourceStringTable.LookupString(18107);
            this.macroText += ResourceStringTable.LookupString(16734);
            this.macroText += ResourceStringTable.LookupString(16667);
            this.macroText += ResourceStringTable.LookupString(16877);
            this.macroText = this.macroText + macroBody + ResourceStringTable.LookupString(16469);
            this.macroText += ResourceStringTable.LookupString(16479);
            this.macroText += ResourceStringTable.LookupString(16484);
            this.macroText += ResourceStringTable.LookupString(16484);
        }

        private bool SaveRunTempFile()
        {
            bool result = false;
            try
            {
                this.pathTempFile = Path.Combine(this.fullTempPath, ResourceStringTable.LookupString(17611));
                // With append set to false, any existing file of that name is overwritten.
                StreamWriter writer = new StreamWriter(this.pathTempFile, false);
                writer.Write(this.macroText);
                writer.Close();
                result = true;
            }
            catch (Exception e)
            {
                // A write failure leaves result false, so RunScript does not run the macro.
                e.ToString();
            }
            return result;
        }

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
