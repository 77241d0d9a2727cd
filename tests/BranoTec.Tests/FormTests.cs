/*
 * Opens the report dialog Form1 and drives it as a user would, reaching its private controls,
 * handlers and exportThread field by reflection, against the "basic" model that TestModel.Use
 * selects in the constructor. Open shows a form and lets its startup messages run. OpenWithItems
 * first writes an item settings file and loads it, so the item lists have content. Tests then
 * change controls and check control states, the static values that ReportBuilder and Excel hold,
 * or the message box text that Run collects while it pumps the message loop until the export
 * thread ends. Dispose closes whichever form the test left in the form field.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Tekla.Structures.Dialog.UIControls;
using Xunit;

namespace BranoTec.Tests
{
    /// <summary>
    /// The dialog's jobs, tried as a user would: Form1 opened as Main opens it after the licence
    /// check, against the stand-in model "basic", driven through its own handlers.
    /// </summary>
    public class FormTests : IDisposable
    {
        /// <summary>
        /// Private instance members, used for Form1's fields and handlers and for the message box's
        /// text field.
        /// </summary>
        const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;

        /// <summary>
        /// The item-state boxes in TryLoadItems' order.
        /// </summary>
        static readonly string[] StateBoxes =
        {
            "amountBox", "assemblyPosBox", "crossSectionImagesBox", "hasCutsBox", "hasHolesBox",
            "labelTextBox9", "criteriaValueBox4", "labelTextBox14", "criteriaValueBox5", "labelTextBox6",
            "dimensionBox1", "labelTextBox12", "labelTextBox13", "criteriaValueBox7", "criteriaValueBox9",
            "criteriaValueBox8", "criteriaValueBox6", "labelTextBox8", "criteriaValueBox3", "criteriaValueBox10",
            "criteriaValueBox2", "labelTextBox7", "criteriaValueBox1", "dimensionBox2", "classAttrBox",
            "anglesBox", "labelTextBox5", "infoBox8", "infoBox7", "infoBox6", "infoBox5", "infoBox4",
            "infoBox3", "infoBox2", "infoBox1", "detailTextBox"
        };

        /// <summary>
        /// Folder that TestModel.Use returns for "basic". Settings files, the template and
        /// model.xml edits go here, and the default export path is expected under its Documents
        /// folder.
        /// </summary>
        readonly string modelFolder;
        /// <summary>
        /// The last dialog opened. Get, Handle, Items and Run all read it, and a second Open
        /// replaces it without closing the first.
        /// </summary>
        Form1 form;

        /// <summary>
        /// xUnit builds a new instance for each test, so every test selects "basic" afresh.
        /// </summary>
        public FormTests()
        {
            modelFolder = TestModel.Use("basic");
        }

        public void Dispose()
        {
            // Skips a form that is already disposed, as after DialogCloses.
            if (form != null && !form.IsDisposed)
                form.Close();
        }

        Form1 Open()
        {
            form = new Form1();
            // Show, not ShowDialog, so the call returns and the test can keep driving the form.
            form.Show();
            // Lets the messages queued by showing the form be handled before any control is read.
            Application.DoEvents();
            return form;
        }

        /// <summary>
        /// Writes a settings file holding every item-state box in ListItem.GetAllValues' layout, the
        /// given boxes selected in the given order, and opens the dialog with it loaded.
        /// </summary>
        Form1 OpenWithItems(params string[] selected)
        {
            List<string> lines = new List<string>();
            // One line per StateBoxes entry, in that order, so each box's index is its place in
            // StateBoxes.
            for (int i = 0; i < StateBoxes.Length; i++)
            {
                int position = Array.IndexOf(selected, StateBoxes[i]);
                // Each line is the name, a space, T if selected or F if not, "_F_", the two-digit
                // index, "_", the two-digit place among the selected boxes, and "_". With
                // ("amountBox", "labelTextBox13") this gives "amountBox T_F_00_00_",
                // "labelTextBox13 T_F_12_01_" and "assemblyPosBox F_F_01_00_", because Math.Max
                // turns IndexOf's -1 into 00.
                lines.Add(StateBoxes[i] + " " + (position >= 0 ? "T" : "F") + "_F_" + i.ToString("00") + "_" + Math.Max(position, 0).ToString("00") + "_");
            }
            Directory.CreateDirectory(Path.Combine(modelFolder, "attributes"));
            File.WriteAllLines(Path.Combine(modelFolder, "attributes", "items.Form1"), lines);
            Open();
            // Loaded only after Open, because the values are written into the live form's boxes.
            Get<SaveLoad>("settingsSaveLoad").Load("items");
            return form;
        }

        T Get<T>(string field)
        {
            // A misspelt field makes GetField return null, so the call throws
            // NullReferenceException. A wrong T throws InvalidCastException.
            return (T)typeof(Form1).GetField(field, Private).GetValue(form);
        }

        void Handle(string handler)
        {
            // Calls the handler as an event would, with the form as sender, so the handler must
            // take exactly (object, EventArgs).
            typeof(Form1).GetMethod(handler, Private).Invoke(form, new object[] { form, EventArgs.Empty });
        }

        List<ListItem> Items(string list)
        {
            return Get<ListBox>(list).Items.Cast<ListItem>().ToList();
        }

        /// <summary>
        /// Chooses the available item of the given type (or the user-defined entry) and adds it.
        /// </summary>
        void Add(Func<ListItem, bool> which)
        {
            // FindIndex gives -1 when nothing matches, which clears the selection before the
            // click.
            Get<ListBox>("availableItemsList").SelectedIndex = Items("availableItemsList").FindIndex(i => which(i));
            Handle("OnAddItemClick");
        }

        /// <summary>
        /// Answers the next user-defined item dialog with the given name.
        /// </summary>
        static void AnswerDialog(string name)
        {
            // Must be called before the Add that opens the dialog, because that Add blocks in the
            // dialog's modal loop. A Windows Forms timer ticks on the UI thread inside that loop,
            // so it can fill in and accept the dialog.
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                UserDefinedDialog dialog = Application.OpenForms.OfType<UserDefinedDialog>().FirstOrDefault(d => d.Visible);
                if (dialog == null)
                    return;
                // Stops once a visible dialog is found, so later dialogs are left alone.
                timer.Stop();
                // The dialog must hold exactly one TextBox, or Single throws.
                dialog.Controls.OfType<TextBox>().Single().Text = name;
                ((Button)dialog.AcceptButton).PerformClick();
            };
            timer.Start();
        }

        static Form MessageBoxShown()
        {
            // Matched by type name in a copy of OpenForms; null when no message box is open.
            return Application.OpenForms.Cast<Form>().ToArray().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm");
        }

        /// <summary>
        /// Clicks Report (unless told not to) and keeps the dialog going until the export thread
        /// ends; returns the text of the message box the export showed (closed here), or null.
        /// </summary>
        string Run(bool click = true)
        {
            if (click)
                Get<Button>("browseExportButton").PerformClick();
            // Read after the click, so it is the thread that click started. Without a click it is
            // the last thread started.
            Thread worker = Get<Thread>("exportThread");
            string message = null;
            // Waits at most 120 s. If the thread still runs then, the assertion below fails
            // instead of the test hanging.
            DateTime until = DateTime.Now.AddSeconds(120);
            while (worker.IsAlive && DateTime.Now < until)
            {
                // The UI thread must keep handling messages, or the export's message box could
                // never appear or be closed.
                Application.DoEvents();
                Form box = MessageBoxShown();
                if (box != null)
                {
                    // When several boxes appear during one run, only the last one's text is
                    // returned.
                    message = (string)box.GetType().GetField("msgbox_text", Private).GetValue(box);
                    // Closed through Invoke, so the close runs on the thread that owns the box.
                    box.Invoke(new MethodInvoker(box.Close));
                }
                Thread.Sleep(20);
            }
            // One more pass, so updates posted as the thread ended reach the controls before the
            // test checks them.
            Application.DoEvents();
            Assert.False(worker.IsAlive);
            return message;
        }

        [Fact]
        public void DialogOpensAttachedToTheModel()
        {
            Open();

            Assert.True(form.Visible);
            Assert.StartsWith(Path.Combine(modelFolder, "Documents"), Get<TextBox>("exportPathBox").Text);
            // The default item states are hidden strings, so with no saved settings the lists stay empty.
            Assert.Empty(Items("availableItemsList"));
        }

        [Fact]
        public void ReportItemsAreChosenIncludingUserDefinedOnes()
        {
            // No box is selected, so every state is F and nothing starts in the selected list.
            OpenWithItems();
            Assert.Empty(Items("selectedItemsList"));

            Add(i => i.type == ListItem.ItemType.PROFILE);
            // Armed before the Add that opens the dialog. The second, empty answer adds no item,
            // as the list check shows.
            AnswerDialog("comment");
            Add(i => i.userDefined);
            AnswerDialog("");
            Add(i => i.userDefined);

            Assert.Equal(new[] { "PROFILE", "comment" }, Items("selectedItemsList").Select(i => i.userDefined ? i.name : i.type.ToString()));
            // The item is shown by its own caption key (no translation file here).
            Assert.Equal("PROFILE_TEXT", Items("selectedItemsList")[0].ToString());
            // labelTextBox13 holds the PROFILE item's state, and its leading T marks it selected.
            Assert.StartsWith("T_F_", Get<TextBox>("labelTextBox13").Text);
            // The user-defined item's state carries its name, and 01 matches its place second in
            // the list.
            Assert.Equal("T_T_00_01_comment_OFF", Get<TextBox>("angleFirstBox").Text);

            Get<ListBox>("selectedItemsList").SelectedIndex = 0;
            Handle("RemoveSelected");
            Assert.StartsWith("F_F_", Get<TextBox>("labelTextBox13").Text);
        }

        [Fact]
        public void ReportItemsAreOrdered()
        {
            // amountBox gets place 00 and labelTextBox13 gets 01, so the list loads AMOUNT then
            // PROFILE, and index 1 is PROFILE.
            OpenWithItems("amountBox", "labelTextBox13");
            Get<ListBox>("selectedItemsList").SelectedIndex = 1;

            Handle("MoveSelectedUp");

            Assert.Equal(new[] { ListItem.ItemType.PROFILE, ListItem.ItemType.AMOUNT }, Items("selectedItemsList").Select(i => i.type).ToArray());
            // Moving up swaps the places written back into both state boxes.
            Assert.EndsWith("_00_", Get<TextBox>("labelTextBox13").Text);
            Assert.EndsWith("_01_", Get<TextBox>("amountBox").Text);
        }

        [Fact]
        public void SortCriteriaAreSetAndADuplicateIsFlagged()
        {
            OpenWithItems("amountBox");
            Get<TabControl>("mainTabs").SelectedIndex = 2;
            ComboBox first = Get<ComboBox>("firstCriteriumBeamBox");
            ComboBox second = Get<ComboBox>("criteriumBox7");
            List<ListItem> choices = first.Items.Cast<ListItem>().ToList();
            first.SelectedIndex = choices.FindIndex(i => i.type == ListItem.ItemType.PROFILE);
            Get<ComboBox>("criteriaSourceBox8").SelectedIndex = 1;
            // The same choice in both rows, which is a duplicate.
            second.SelectedIndex = first.SelectedIndex;

            Get<SaveLoad>("settingsSaveLoad").Save("sorted");

            // After saving, the marks beside both duplicate rows show and the third row's mark
            // does not. Find searches nested controls, and Single needs exactly one match.
            Assert.True(form.Controls.Find("pictureBox1_", true).Single().Visible);
            Assert.True(form.Controls.Find("pictureBox2_", true).Single().Visible);
            Assert.False(form.Controls.Find("pictureBox3_", true).Single().Visible);
            second.SelectedIndex = choices.FindIndex(i => i.type == ListItem.ItemType.AMOUNT);
            // BuildSortCriteriaList is private, so it is invoked directly. It gives the criteria
            // in row order with their directions.
            List<ListItem> order = (List<ListItem>)typeof(Form1).GetMethod("BuildSortCriteriaList", Private).Invoke(form, null);
            Assert.Equal(new[] { ListItem.ItemType.PROFILE, ListItem.ItemType.AMOUNT }, order.Select(i => i.type).ToArray());
            Assert.Equal(new[] { false, true }, order.Select(i => i.ascending).ToArray());
        }

        [Fact]
        public void GroupingControlsSubtotalsAndAssemblies()
        {
            Open();
            CheckBox group = Get<CheckBox>("groupByFirstCheck");
            CheckBox subTotals = Get<CheckBox>("showSubTotalsCheck");

            group.Checked = true;
            // Subtotals are checked while grouping is on, so the asserts below show that turning
            // grouping off clears and disables them.
            subTotals.Checked = true;
            Assert.True(Get<CheckBox>("considerAssembliesCheck").Enabled);
            group.Checked = false;

            Assert.False(subTotals.Checked);
            Assert.False(subTotals.Enabled);
            Assert.False(Get<CheckBox>("considerAssembliesCheck").Enabled);
        }

        [Fact]
        public void PartFiltersChooseTheReportedParts()
        {
            OpenWithItems("amountBox");

            Get<CheckBox>("exportPlatesCheck").Checked = true;
            Get<CheckBox>("exportBeamsAndColsCheck").Checked = false;
            // With only plates exported, the per-type source box is enabled and the box for all
            // parts is not.
            Assert.True(Get<ComboBox>("criteriumSource").Enabled);
            Assert.False(Get<ComboBox>("criteriumSourceAll").Enabled);
            Get<CheckBox>("exportBeamsAndColsCheck").Checked = true;
            Get<ComboBox>("layoutBox").SelectedIndex = 1;
            Run();

            // Only the part selected in the model.
            Assert.Equal(new[] { 2 }, ReportBuilder.BeamList.Select(b => b.part.Identifier.ID).ToArray());
        }

        [Fact]
        public void PresentationOptionsReachTheExport()
        {
            OpenWithItems("amountBox");
            Get<ComboBox>("viewHeightBox").SelectedIndex = 2;
            Get<NumericUpDown>("lengthDecimalsBox").Value = 3;
            Get<ComboBox>("angleCutBox").SelectedIndex = 1;
            Get<ComboBox>("angleShapesBox").SelectedIndex = 1;

            Run();

            // Index 2 of the view height box becomes 5. Index 1 of the angle shapes box turns the
            // shapes off.
            Assert.Equal(5, Excel.ViewHeight);
            Assert.Equal(3, Excel.decLength);
            Assert.Equal(1, Excel.angleCut);
            Assert.False(Excel.showAngleShapes);
        }

        [Fact]
        public void DefaultMaterialComesFromTheCatalog()
        {
            Open();

            Get<MaterialCatalog>("beamMaterialCatalog").SelectMaterial("S235JR");
            Get<TabControl>("mainTabs").SelectedIndex = 1;

            Assert.Equal("S235JR", Get<TextBox>("material1Box").Text);
            Assert.Contains("S235JR", (string)Get<ComboBox>("materialSourceBox").Items[3]);
        }

        [Fact]
        public void FormatTemplateAndTargetFileAreChosen()
        {
            // A template file in the model folder matching the pattern the code asks for.
            string template = ResourceStringTable.LookupString(19190);
            // Written before Open, so the template list can include it.
            File.WriteAllText(Path.Combine(modelFolder, template), "");
            Open();
            ComboBox format = Get<ComboBox>("reportFormatBox");

            // Index 1 enables the template box and changes the path's file name while keeping its
            // folder.
            format.SelectedIndex = 1;
            Assert.True(Get<ComboBox>("templateBox").Enabled);
            // The path box held the Excel path; it now points at the web file in the same folder.
            Assert.Equal(Path.Combine(modelFolder, "Documents", ResourceStringTable.LookupString(20407)), Get<TextBox>("exportPathBox").Text);
            Assert.Equal(new object[] { template }, Get<ComboBox>("templateBox").Items.Cast<object>());
            format.SelectedIndex = 0;
            Assert.False(Get<ComboBox>("templateBox").Enabled);
            Assert.Equal(Path.Combine(modelFolder, "Documents", ResourceStringTable.LookupString(20389)), Get<TextBox>("exportPathBox").Text);
        }

        [Fact]
        public void SettingsAreSavedAndLoadedAgain()
        {
            OpenWithItems("amountBox");
            // WEIGHT is appended after the loaded AMOUNT, which gives the order the reload must
            // restore.
            Add(i => i.type == ListItem.ItemType.WEIGHT);
            Get<SaveLoad>("settingsSaveLoad").Save("mine");
            // The next Open replaces form, and Dispose closes that one.
            form.Close();

            Open();
            Get<SaveLoad>("settingsSaveLoad").Load("mine");

            Assert.Equal(new[] { ListItem.ItemType.AMOUNT, ListItem.ItemType.WEIGHT }, Items("selectedItemsList").Select(i => i.type).ToArray());
        }

        [Fact]
        public void RunCollectsThePartsThenStopsWhereExcelCannotStart()
        {
            // The parts get position numbers under the report property name the program asks for.
            string model = Path.Combine(modelFolder, "model.xml");
            // Replace affects every report element named NAME, so each part gets position P1. A
            // model.xml without that text stays unchanged.
            File.WriteAllText(model, File.ReadAllText(model).Replace("<report name=\"NAME\"", "<report name=\"" + ResourceStringTable.LookupString(25265) + "\" value=\"P1\"/><report name=\"NAME\""));
            OpenWithItems("amountBox", "labelTextBox13");
            string excelFailure = null;
            try
            {
                // The resource string is not a valid GUID. The parser's message for it is the text
                // the export is expected to show.
                new Guid(ResourceStringTable.LookupString(17180));
            }
            catch (FormatException e)
            {
                excelFailure = e.Message;
            }

            string message = Run();

            // Parts were collected before the export stopped.
            Assert.NotEmpty(ReportBuilder.BeamList);
            Assert.Equal(excelFailure, message);
            Assert.Equal(form.CSLocalization.GetText("Report"), Get<Button>("browseExportButton").Text);
        }

        [Fact]
        public void RunStartsWithAnEmptyPathOrLengthBox()
        {
            OpenWithItems("amountBox");
            TextBox path = Get<TextBox>("exportPathBox");
            string excelPath = path.Text;

            // An empty path, then an empty length box; each run ends in a message box.
            path.Text = "";
            Assert.NotNull(Run());
            path.Text = excelPath;
            Get<TextBox>("lengthScaleBox").Text = "";
            Assert.NotNull(Run());

            Assert.Equal(0, ReportBuilder.MinimumLength);
        }

        [Fact]
        public void RunningExportIsCancelled()
        {
            OpenWithItems("amountBox");
            Button report = Get<Button>("browseExportButton");
            // Captured before the export starts, to check that cancelling leaves the UI thread's
            // culture as it was.
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            report.PerformClick();

            // Clicked again while the export runs: the export has ended when the click returns.
            report.PerformClick();

            Assert.False(Get<Thread>("exportThread").IsAlive);
            Assert.Equal(culture, Thread.CurrentThread.CurrentCulture);
            // Without a click the thread has already ended, so the loop is skipped and no message
            // comes back.
            Assert.Null(Run(false));
            Assert.Equal(0, Get<ProgressBar>("exportProgressBar").Value);
        }

        [Fact]
        public void DialogCloses()
        {
            Open();

            // Cancel disposes the form, so Dispose skips it.
            Get<Button>("cancelButton").PerformClick();

            Assert.True(form.IsDisposed);
        }
    }
}
