/*
 * Sets up the export dialog and keeps its controls in step. SetupOnLoad connects to the open
 * model, ends the process when there is none, builds the form, fills the criterion combos and
 * registers for the Tekla exit event, which UnregisterTeklaEvents drops on close. Event handlers
 * tie the enabled and checked state of dependent controls to their check boxes. Helpers move items
 * between the parallel available and selected lists, turn the eight sort-criterion slots into an
 * ordered list, mark duplicate criteria and collect filter file names from folders and the model
 * folder.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Tekla.Structures.Model;

namespace BranoTec
{
    public partial class Form1 : Tekla.Structures.Dialog.ApplicationFormBase
    {
        /// <summary>
        /// Removes a specified list item.
        /// </summary>
        /// <param name="itemType">Type of the list item to be removed.</param>
        private ListItem RemoveItemOfType(ListItem.ItemType itemType)
        {
            // The type is looked for among the available items first and only then among the
            // selected ones, so callers must pass a type that is in one of the two lists. IndexOf
            // is given an ItemType rather than a ListItem, so the match rests on how ListItem
            // compares itself with a type.
            ListItem removedItem = null;

            int idx = availableItems.IndexOf(itemType);

            if (idx < 0)
            {
                idx = selectedItems.IndexOf(itemType);
                removedItem = selectedItems[idx] as ListItem;
                // The backing list and its list box are cut at the same index, so both must hold
                // the items in the same order; removing from only one would put every later entry
                // out of step.
                selectedItems.RemoveAt(idx);
                selectedItemsList.Items.RemoveAt(idx);
            }
            else
            {
                removedItem = availableItems[idx] as ListItem;
                availableItems.RemoveAt(idx);
                availableItemsList.Items.RemoveAt(idx);
            }

            return removedItem;
        }

        private void SyncEnabledWithCheckbox(object sender, System.EventArgs e)
        {
            // Only the Enabled state follows the beams-and-columns check; the combo keeps its
            // selected value while disabled.
            this.criteriumSourceAll.Enabled = this.exportBeamsAndColsCheck.Checked;
        }

        private void UpdateComboEnabledState(object sender, System.EventArgs e)
        {
            // The plate criterion source and the view mode both follow the plate export check, and
            // the duplicate markers are then rebuilt against the current criterion items.
            this.criteriumSource.Enabled = this.exportPlatesCheck.Checked;

            this.SetViewMode(this.exportPlatesCheck.Checked);

            this.RemoveDuplicateCriteria();
        }

        private void UnregisterTeklaEvents(object sender, FormClosedEventArgs e)
        {
            // Any exception from unregistering is swallowed, so a failure there does not escape
            // the FormClosed handler.
            try
            {
                if (_TSEvents != null)
                {
                    _TSEvents.UnRegister();
                }
            }
            catch (Exception)
            {
            }
        }

        private void StopWorkerThread(object sender, FormClosingEventArgs e)
        {
            if (this.exportThread != null && this.exportThread.IsAlive)
            {
                // Only a thread that is still alive is aborted when the form starts closing; a
                // finished or never-started export thread is left as it is.
                this.exportThread.Abort();
                ReportBuilder.ReleaseComObject(this.exportThread);
            }
        }

        private void LoadDefaultValues(object sender, System.EventArgs e)
        {
            // Defaults are restored in a fixed order. Dialog settings are cleared and the option
            // boxes go back to their first entries. The report format, output path and attribute
            // file lists are then rebuilt, and only after that are the decimal boxes, show flags
            // and header and footer texts set.
            Tekla.Structures.Dialog.Dialogs.SetSettings("");

            this.SetAttributeValue(this.groupingBox, 0);
            this.SetAttributeValue(this.shapeSortBox, 0);
            this.SetAttributeValue(this.materialSourceBox, 0);
            this.SetAttributeValue(this.angleShapesBox, 0);
            this.SetAttributeValue(this.rectangleExceptBox, 0);
            this.SetAttributeValue(this.angleCutBox, 0);

            // The view font size defaults to 30, unlike the selection boxes above, which go to
            // their first entry.
            this.SetAttributeValue(this.viewFontSizeBox, 30);
            this.SetAttributeValue(this.viewImagesOfBox, 0);

            this.SetAttributeValue(this.runMl069Box, 0);
            this.SetAttributeValue(this.layoutBox, 0);

            // The status text and export path are cleared before UpdateOutputPath runs.
            this.statusLabel.Text = "";
            this.exportPathBox.Text = "";

            this.UpdateReportFormat();
            this.UpdateOutputPath();
            this.LoadAttributeFiles();

            // Length, surface and weight share one default number of decimals, read from the same
            // resource string; the angle decimals have their own.
            this.SetAttributeValue(this.lengthDecimalsBox, ResourceStringTable.LookupString(20213));
            this.SetAttributeValue(this.surfaceDecimalsBox, ResourceStringTable.LookupString(20213));
            this.SetAttributeValue(this.weightDecimalsBox, ResourceStringTable.LookupString(20213));
            this.SetAttributeValue(this.angleDecimalsBox, ResourceStringTable.LookupString(20215));

            this.SetAttributeValue(this.showPartsCheck, true);
            this.SetAttributeValue(this.showMarksCheck, true);
            this.SetAttributeValue(this.showDimensionsCheck, true);
            this.SetAttributeValue(this.showLabelsCheck, true);

            // Header and footer choices start at index 1, and their text boxes get default texts
            // from the resource table.
            this.SetAttributeValue(this.headerChoiceBox, 1);
            this.SetAttributeValue(this.footerChoiceBox, 1);

            this.SetAttributeValue(this.headerTextBox, ResourceStringTable.LookupString(20021));
            this.SetAttributeValue(this.footerTextBox, ResourceStringTable.LookupString(20031));

            string dataString = string.Empty;
            Tekla.Structures.Dialog.Dialogs.SetSettings(string.Empty);
            Tekla.Structures.TeklaStructuresSettings.GetAdvancedOption(ResourceStringTable.LookupString(20217), ref dataString);

            // Every tab page is shown again, so all of them are visible after a reset.
            this.criteriaTab.Show();
            this.sortingTab.Show();
            this.outputTab.Show();
            this.generalTab.Show();
            this.shapesTab.Show();

            this.fontSizeLabel.Text = pelnovel.Constants.GetProtectedVersion();
        }

        /// <summary>
        /// The flag sets Visible, not Enabled, and it switches every label text box, info box and
        /// custom angle box at once.
        /// </summary>
        private void SetControlsVisible(bool enabled)
        {
            this.amountBox.Visible = enabled;
            this.anglesBox.Visible = enabled;
            this.assemblyPosBox.Visible = enabled;

            this.crossSectionImagesBox.Visible = enabled;
            this.criteriaValueBox7.Visible = enabled;
            this.criteriaValueBox9.Visible = enabled;
            this.criteriaValueBox8.Visible = enabled;
            this.criteriaValueBox6.Visible = enabled;
            this.dimensionBox1.Visible = enabled;
            this.hasCutsBox.Visible = enabled;
            this.hasHolesBox.Visible = enabled;
            this.labelTextBox14.Visible = enabled;
            this.criteriaValueBox5.Visible = enabled;
            this.labelTextBox9.Visible = enabled;
            this.criteriaValueBox4.Visible = enabled;
            this.labelTextBox6.Visible = enabled;
            this.labelTextBox12.Visible = enabled;
            this.labelTextBox13.Visible = enabled;
            this.labelTextBox8.Visible = enabled;
            this.criteriaValueBox3.Visible = enabled;
            this.criteriaValueBox10.Visible = enabled;
            this.criteriaValueBox2.Visible = enabled;
            this.labelTextBox7.Visible = enabled;
            this.criteriaValueBox1.Visible = enabled;
            this.dimensionBox2.Visible = enabled;
            this.classAttrBox.Visible = enabled;
            this.detailTextBox.Visible = enabled;
            this.labelTextBox5.Visible = enabled;
            this.infoBox8.Visible = enabled;
            this.infoBox7.Visible = enabled;
            this.infoBox6.Visible = enabled;
            this.infoBox5.Visible = enabled;
            this.infoBox4.Visible = enabled;
            this.infoBox3.Visible = enabled;
            this.infoBox2.Visible = enabled;
            this.infoBox1.Visible = enabled;

            this.angleFirstBox.Visible = enabled;
            this.angleSignBox.Visible = enabled;
            this.angleThirdBox.Visible = enabled;
            this.angleFourthBox.Visible = enabled;
        }

        private void LocalizeForm(object sender, System.EventArgs e)
        {
            // Every control text of this form is passed through the localization object each time
            // the handler runs.
            this.localization.Localize(this);
        }

        private string NormalizeSelectedFilePath(string path)
        {
            // The path is split into directory and file name, so only the name is checked and
            // possibly changed; the directory is put back unchanged.
            string fileName = System.IO.Path.GetFileName(path);
            string directory = System.IO.Path.GetDirectoryName(path);

            // When the name contains the resource substring, the user is asked whether to replace
            // it. Only a Yes answer replaces every occurrence with the substitute string; No keeps
            // the name as chosen.
            if (fileName.Contains(ResourceStringTable.LookupString(16491)))
            {
                if (System.Windows.Forms.MessageBox.Show(fileName + ResourceStringTable.LookupString(16491) +
                    this.localization.GetText(ResourceStringTable.LookupString(20101)), this.localization.GetText(ResourceStringTable.LookupString(20133)),
                    MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
                {
                    fileName = fileName.Replace(ResourceStringTable.LookupString(16491), ResourceStringTable.LookupString(16541));
                }
            }

            // The result is rebuilt from the directory, a separator and the possibly changed name,
            // even when no question was asked.
            return directory + System.IO.Path.DirectorySeparatorChar + fileName;
        }

        private List<string> CollectFilterNames(List<string> folders)
        {
            List<string> merges = new List<string>();
            List<string> onlyFileName = new List<string>();

            // paths refers to the same list as folders. Sorting here therefore also sorts the
            // caller's list, and the duplicate removal below shrinks that same list.
            List<string> paths = folders;
            paths.Sort();

            // Look for duplicates and remove.
            int index = 0;

            // Once the list is sorted, equal folders sit next to each other, so comparing each
            // entry with the next removes all but one of each. The last entry is compared with the
            // first, because index wraps to 0, and a single entry meets itself and is kept.
            // Example: [A, A, B] loses the first A and i steps back to 0. A is then compared with
            // B, and B with A, leaving [A, B].
            for (int i = 0; i < folders.Count; i++)
            {
                index = i + 1;

                if (index == folders.Count)
                {
                    index = 0;
                }

                if (folders[i] == folders[index] && i != index)
                {
                    folders.RemoveAt(i);
                    // i is stepped back so that the entry moved into position i is checked against
                    // its new neighbour.
                    i--;
                }
            }

            // Only the file name is displayed.
            foreach (string path in paths)
            {
                try
                {
                    // Each folder's files are added and filtered, then onlyFileName is cleared, so
                    // a file is not counted again for a later folder. A folder that cannot be read
                    // is skipped and the next one is tried.
                    onlyFileName.AddRange(Directory.GetFiles(path));
                    foreach (string name in onlyFileName)
                    {
                        // The full path is split on backslashes, and the last piece is the file
                        // name. That name is split on dots and kept only if it has exactly one dot
                        // and an extension that, upper-cased, equals the resource string. A name
                        // with two dots gives three pieces and is skipped. For a matching file,
                        // its base name goes into merges.
                        List<string> removeDirectory = new List<string>(name.Split('\\'));

                        if (removeDirectory.Count > 0 && removeDirectory[removeDirectory.Count - 1] != "")
                        {
                            List<string> removeFileType = new List<string>(removeDirectory[removeDirectory.Count - 1].Split('.'));

                            if (removeFileType.Count == 2 && removeFileType[1].ToUpper() == ResourceStringTable.LookupString(20158))
                            {
                                merges.Add(removeFileType[0]);
                            }
                        }
                    }

                    onlyFileName.Clear();
                }
                catch
                {
                    // failed to read files in directory 'paths'
                }
            }

            // Read the files from the folder of the current model.
            try
            {
                // The model folder is the model path with a resource-table subfolder appended. Its
                // files pass the same one-dot and extension filter, and an unreadable or missing
                // folder adds nothing.
                onlyFileName.AddRange(Directory.GetFiles(exporter.Model.GetInfo().ModelPath + ResourceStringTable.LookupString(18758)));
                foreach (string s in onlyFileName)
                {
                    List<string> remove = new List<string>(s.Split('\\'));

                    if (remove.Count > 0 && remove[remove.Count - 1] != "")
                    {
                        List<string> removeFileType = new List<string>(remove[remove.Count - 1].Split('.'));

                        if (removeFileType.Count == 2 && removeFileType[1].ToUpper() == ResourceStringTable.LookupString(20158))
                        {
                            merges.Add(removeFileType[0]);
                        }
                    }
                }
            }
            catch
            {
                // Folder reading not possible.	
            }

            // Names from the folders and the model folder are sorted together and reduced the same
            // way as the folders, so each name appears once. Example: [b, a, a] sorts to [a, a, b]
            // and leaves [a, b].
            merges.Sort();

            // Cleanup.
            index = 0;

            for (int i = 0; i < merges.Count; i++)
            {
                index = i + 1;

                if (index == merges.Count)
                {
                    index = 0; // Reset it for controll and avoiding outofbounds exception.
                }

                if (merges[i] == merges[index] && i != index)
                {
                    merges.RemoveAt(i);
                    i--;
                    continue;
                }
            }

            return merges;
        }

        private int FindListBoxItemIndex(string name)
        {
            // The last matching position wins. 0 is returned both for a match at position 0 and
            // for no match, so callers cannot tell those two cases apart.
            int index = 0;

            for (int i = 0; i < ListItem.ListBoxAlblItems.Length; i++)
            {
                if (name.Equals(ListItem.ListBoxAlblItems[i]))
                {
                    index = i;
                }
            }

            return index;
        }

        private string GetItemNameAt(int crit, ArrayList ComboBoxVals)
        {
            string name = string.Empty;

            // Index 0 gives an empty name, as do indices at or beyond ComboBoxVals.Count and
            // entries that are not a ListItem. The bound is checked against ComboBoxVals, while
            // the item is read from allItems at the same index.
            if (crit > 0 && crit < ComboBoxVals.Count)
            {
                ListItem crititem = allItems[crit] as ListItem;

                if (crititem != null)
                {
                    name = crititem.name;
                }
            }

            return name;
        }

        private ArrayList GetCriteriumIndices()
        {
            // The eight slot indices come in slot order, first to eighth, the same order
            // GetCriteriumItems uses.
            return new ArrayList() {   FirstCriteriumIndex,
                                       SecondCriteriumIndex,
                                       ThirdCriteriumIndex,
                                       FourthCriteriumIndex,
                                       FifthCriteriumIndex,
                                       SixthCriteriumIndex,
                                       SeventhCriteriumIndex,
                                       EighthCriteriumIndex };
        }

        /// <summary>
        /// Returns an array list containing selected list items sorting options.
        /// </summary>
        private ArrayList GetCriteriumItems()
        {
            // Position i in this list matches duplicate marker i + 1 in RemoveDuplicateCriteria.
            return new ArrayList() {   FirstCriteriumItem,
                                       SecondCriteriumItem,
                                       ThirdCriteriumItem,
                                       FourthCriteriumItem,
                                       FifthCriteriumItem,
                                       SixthCriteriumItem,
                                       SeventhCriteriumItem,
                                       EighthCriteriumItem };
        }

        /// <summary>
        /// Gets ListItem instances used for sorting from the Sort criteria controls.
        /// </summary>
        /// <returns>Ordered ListItem instances representing sorting criteria.</returns>
        private List<ListItem> BuildSortCriteriaList()
        {
            List<ListItem> items = new List<ListItem>();

            // A slot whose index is 0 holds no criterion and is skipped, so the list keeps only
            // the used slots, in slot order. Example: with slots one and three set and slot two at
            // 0, the list has two items, first then third.
            if (FirstCriteriumIndex > 0)
            {
                ListItem item = FirstCriteriumItem;
                // Each slot reads its sort direction from a paired box, and the pairing runs in
                // reverse: the first slot uses criteriaSourceBox8 and the eighth uses
                // criteriaSourceBox1. Selection 0 means ascending; any other selection means
                // descending.
                item.ascending = this.criteriaSourceBox8.SelectedIndex == 0;
                items.Add(item);
            }

            if (SecondCriteriumIndex > 0)
            {
                ListItem item = SecondCriteriumItem;
                item.ascending = this.criteriaSourceBox7.SelectedIndex == 0;
                items.Add(item);
            }

            if (ThirdCriteriumIndex > 0)
            {
                ListItem item = ThirdCriteriumItem;
                item.ascending = this.criteriaSourceBox6.SelectedIndex == 0;
                items.Add(item);
            }

            if (FourthCriteriumIndex > 0)
            {
                ListItem item = FourthCriteriumItem;
                item.ascending = this.criteriaSourceBox5.SelectedIndex == 0;
                items.Add(item);
            }

            if (FifthCriteriumIndex > 0)
            {
                ListItem item = FifthCriteriumItem;
                item.ascending = this.criteriaSourceBox4.SelectedIndex == 0;
                items.Add(item);
            }

            if (SixthCriteriumIndex > 0)
            {
                ListItem item = SixthCriteriumItem;
                item.ascending = this.criteriaSourceBox3.SelectedIndex == 0;
                items.Add(item);
            }

            if (SeventhCriteriumIndex > 0)
            {
                ListItem item = SeventhCriteriumItem;
                item.ascending = this.criteriaSourceBox2.SelectedIndex == 0;
                items.Add(item);
            }

            if (EighthCriteriumIndex > 0)
            {
                ListItem item = EighthCriteriumItem;
                item.ascending = this.criteriaSourceBox1.SelectedIndex == 0;
                items.Add(item);
            }

            return items;
        }

        private void ParseUserDefinedItems(ref ArrayList comboBoxVals)
        {
            // Custom items are read only when the first angle box has text. If it is empty, the
            // other three boxes are ignored even when filled.
            bool enableCustoms = this.angleFirstBox.Text != "";

            if (enableCustoms)
            { // The first box is filled.
                // The four boxes are read in order. Cases 0 to 2 take the first three boxes and
                // the default case takes the fourth.
                for (int i = 0; i < 4; i++)
                {
                    string tmpCustom;

                    switch (i)
                    {
                        case 0:
                            {
                                tmpCustom = this.angleFirstBox.Text;
                                break;
                            }
                        case 1:
                            {
                                tmpCustom = this.angleSignBox.Text;
                                break;
                            }
                        case 2:
                            {
                                tmpCustom = this.angleThirdBox.Text;
                                break;
                            }
                        default:
                            {
                                tmpCustom = this.angleFourthBox.Text;
                                break;
                            }
                    }

                    int indexPosTmpCustom;

                    // Each entry must end with the separator, because the loop only adds text that
                    // comes before a separator, so text after the last one is dropped. Example,
                    // with S for the separator: 'aSbS' adds a and b, while 'aSb' adds only a.
                    while ((indexPosTmpCustom = tmpCustom.IndexOf(ResourceStringTable.LookupString(18770))) >= 0)
                    {
                        // An empty entry (a leading or doubled separator) is skipped, and the
                        // entries after it are still read.
                        if (indexPosTmpCustom > 0)
                            comboBoxVals.Add(
                                new ListItem(
                                    ListItem.ItemType.USER_DEFINED,
                                    tmpCustom.Substring(0, indexPosTmpCustom),
                                    this));

                        // The text is cut just after the separator found, so the next search
                        // starts at the following entry.
                        tmpCustom = tmpCustom.Substring(indexPosTmpCustom + ResourceStringTable.LookupString(18770).Length);
                    }
                }
            }
        }

        private void UpdateCheckboxStates(object sender, System.EventArgs e)
        {
            // The group-by state is stored first. Turning grouping off also clears, stores and
            // disables the subtotal and assembly options, so they cannot stay checked without
            // grouping.
            SetAttributeValue(this.groupByFirstCheck, this.groupByFirstCheck.Checked);

            if (this.groupByFirstCheck.Checked == true)
            {
                this.showSubTotalsCheck.Enabled = true;
                this.considerAssembliesCheck.Enabled = true;
            }
            else
            {
                this.showSubTotalsCheck.Checked = false;
                this.considerAssembliesCheck.Checked = false;

                SetAttributeValue(this.showSubTotalsCheck, false);
                SetAttributeValue(this.considerAssembliesCheck, false);

                this.showSubTotalsCheck.Enabled = false;
                this.considerAssembliesCheck.Enabled = false;
            }
        }

        private void SetRelatedControlsEnabled(ListItem.ItemType itemType, bool enabled)
        {
            // Each item type switches only the controls that belong to it; types not named here
            // change nothing.
            if (itemType == ListItem.ItemType.MATERIAL)
            {
                this.materialSourceBox.Enabled = enabled;
            }

            if (itemType == ListItem.ItemType.ANGLES)
            {
                this.angleShapesBox.Enabled = enabled;
                this.angleCutBox.Enabled = enabled;
            }

            if (itemType == ListItem.ItemType.CROSS_SECTION_IMAGES)
            {
                this.rectangleExceptBox.Enabled = enabled;
            }

            // For the two length types the given flag can be overridden. If any selected item is
            // still a gross or net length, the length decimals box stays enabled. Example:
            // removing net length while gross length is still in the selected list keeps the box
            // enabled.
            if (itemType == ListItem.ItemType.LENGTH_GROSS || itemType == ListItem.ItemType.LENGTH_NETTO)
            {   // Check length checkboxes.
                foreach (ListItem element in selectedItems)
                {
                    if (element.type == ListItem.ItemType.LENGTH_GROSS || element.type == ListItem.ItemType.LENGTH_NETTO)
                    {
                        enabled = true;

                        break;
                    }
                }

                this.lengthDecimalsBox.Enabled = enabled;
            }

            if (itemType == ListItem.ItemType.SURFACE)
            {
                this.surfaceDecimalsBox.Enabled = enabled;
            }

            if (itemType == ListItem.ItemType.WEIGHT)
            {
                this.weightDecimalsBox.Enabled = enabled;
            }
        }

        private void RemoveDuplicateCriteria()
        {
            ArrayList items = GetCriteriumItems();

            // All eight duplicate markers are hidden first, so a marker stays visible only if the
            // pass below finds its slot duplicated again.
            for (int i = 0; i < items.Count; i++)
            {
                SetPictureVisible(i + 1, false);
            }

            // Every ordered pair of distinct filled slots is compared whose first item has a
            // non-empty name. Two user-defined items are compared by name; any other pair is
            // compared by type. The second slot of a matching pair gets its marker, so when both
            // names are non-empty, both slots of a duplicate pair are marked. Example: slots 2 and
            // 5 holding the same non-user-defined type show markers 2 and 5.
            for (int i = 0; i < items.Count; i++)
            {
                for (int j = 0; j < items.Count; j++)
                {
                    if (items[i] != null && items[j] != null && i != j && (items[i] as ListItem).name != "")
                    {
                        if ((items[i] as ListItem).userDefined && (items[j] as ListItem).userDefined)
                        { // Compare user defined items.
                            if ((items[i] as ListItem).name == (items[j] as ListItem).name)
                            { // Compare names, else do nothing.
                                SetPictureVisible(j + 1, true);
                            }
                        }
                        else
                        {
                            if ((items[i] as ListItem).type == (items[j] as ListItem).type)
                            { // Compare types, else do nothing.
                                SetPictureVisible(j + 1, true);
                            }
                        }
                    }
                }
            }
        }

        private void ApplyValidationMessages()
        {
            // If any one of the listed boxes is empty, every listed box is reset to its default
            // text from the resource table. This covers all of them, not only the empty ones, so
            // edited texts in the others are overwritten as well.
            if (this.amountBox.Text == "" || this.anglesBox.Text == "" || this.assemblyPosBox.Text == "" ||
                this.crossSectionImagesBox.Text == "" || this.hasCutsBox.Text == "" || this.hasHolesBox.Text == "" ||
                this.labelTextBox9.Text == "" || this.labelTextBox6.Text == "" || this.labelTextBox12.Text == "" ||
                this.labelTextBox13.Text == "" || this.labelTextBox8.Text == "" || this.labelTextBox7.Text == "" ||
                this.criteriaValueBox3.Text == "" || this.criteriaValueBox1.Text == "" || this.labelTextBox14.Text == "" ||
                this.criteriaValueBox5.Text == "" || this.criteriaValueBox4.Text == "" || this.criteriaValueBox8.Text == "" ||
                this.criteriaValueBox6.Text == "" || this.criteriaValueBox7.Text == "" || this.criteriaValueBox9.Text == "" ||
                this.criteriaValueBox10.Text == "" || this.criteriaValueBox2.Text == "" || this.dimensionBox1.Text == "" ||
                this.dimensionBox2.Text == "" || this.classAttrBox.Text == "" || this.detailTextBox.Text == "" ||
                this.labelTextBox5.Text == "" || this.infoBox8.Text == "" || this.infoBox7.Text == "" ||
                this.infoBox6.Text == "" || this.infoBox5.Text == "" || this.infoBox4.Text == "" ||
                this.infoBox3.Text == "" || this.infoBox2.Text == "" || this.infoBox1.Text == "")
            {
                this.SetAttributeValue(this.labelTextBox13, ResourceStringTable.LookupString(18775));
                this.SetAttributeValue(this.labelTextBox12, ResourceStringTable.LookupString(18784));
                this.SetAttributeValue(this.assemblyPosBox, ResourceStringTable.LookupString(18797));
                this.SetAttributeValue(this.amountBox, ResourceStringTable.LookupString(18806));
                this.SetAttributeValue(this.labelTextBox9, ResourceStringTable.LookupString(18691));
                this.SetAttributeValue(this.criteriaValueBox4, ResourceStringTable.LookupString(18700));
                this.SetAttributeValue(this.labelTextBox14, ResourceStringTable.LookupString(18713));
                this.SetAttributeValue(this.criteriaValueBox5, ResourceStringTable.LookupString(18722));
                this.SetAttributeValue(this.labelTextBox8, ResourceStringTable.LookupString(18735));
                this.SetAttributeValue(this.criteriaValueBox3, ResourceStringTable.LookupString(18744));
                this.SetAttributeValue(this.labelTextBox7, ResourceStringTable.LookupString(18885));
                this.SetAttributeValue(this.criteriaValueBox1, ResourceStringTable.LookupString(18894));
                this.SetAttributeValue(this.labelTextBox6, ResourceStringTable.LookupString(18907));
                this.SetAttributeValue(this.dimensionBox1, ResourceStringTable.LookupString(18916));
                this.SetAttributeValue(this.crossSectionImagesBox, ResourceStringTable.LookupString(18929));
                this.SetAttributeValue(this.hasHolesBox, ResourceStringTable.LookupString(18938));
                this.SetAttributeValue(this.hasCutsBox, ResourceStringTable.LookupString(18823));
                this.SetAttributeValue(this.criteriaValueBox7, ResourceStringTable.LookupString(18832));
                this.SetAttributeValue(this.criteriaValueBox9, ResourceStringTable.LookupString(18845));
                this.SetAttributeValue(this.criteriaValueBox8, ResourceStringTable.LookupString(18854));
                this.SetAttributeValue(this.criteriaValueBox6, ResourceStringTable.LookupString(18867));
                this.SetAttributeValue(this.criteriaValueBox10, ResourceStringTable.LookupString(18876));
                this.SetAttributeValue(this.criteriaValueBox2, ResourceStringTable.LookupString(18505));
                this.SetAttributeValue(this.dimensionBox2, ResourceStringTable.LookupString(18514));
                this.SetAttributeValue(this.classAttrBox, ResourceStringTable.LookupString(18527));
                this.SetAttributeValue(this.detailTextBox, ResourceStringTable.LookupString(18536));
                this.SetAttributeValue(this.anglesBox, ResourceStringTable.LookupString(18549));
                this.SetAttributeValue(this.labelTextBox5, ResourceStringTable.LookupString(18558));
                this.SetAttributeValue(this.infoBox8, ResourceStringTable.LookupString(18443));
                this.SetAttributeValue(this.infoBox7, ResourceStringTable.LookupString(18452));
                this.SetAttributeValue(this.infoBox6, ResourceStringTable.LookupString(18465));
                this.SetAttributeValue(this.infoBox5, ResourceStringTable.LookupString(18474));
                this.SetAttributeValue(this.infoBox4, ResourceStringTable.LookupString(18487));
                this.SetAttributeValue(this.infoBox3, ResourceStringTable.LookupString(18624));
                this.SetAttributeValue(this.infoBox2, ResourceStringTable.LookupString(18637));
                this.SetAttributeValue(this.infoBox1, ResourceStringTable.LookupString(18646));
            }
        }

        private void SetupOnLoad()
        {
            // Without a connection to a running model, a message is shown and the process ends
            // with exit code -1 before any component is built.
            this.model = new Model();
            this.exportDirectory = "";

            if (model.GetConnectionStatus() == false)
            {
                MessageBox.Show(ResourceStringTable.LookupString(18659), ResourceStringTable.LookupString(18588), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                System.Environment.Exit(-1);
            }

            this.InitializeComponent();
            this.InitializeForm();

            // Tabs are selected from the second-to-last down to the first, so each of these is
            // selected once and the first tab ends up selected; the last tab is not visited.
            for (int i = this.mainTabs.TabPages.Count - 2; i >= 0; i--)
            {
                this.mainTabs.SelectedIndex = i;
            }

            // The help and position helpers are created for this form, and their objects are not
            // kept in any field here.
            new pelnovel.UIHelp(this, this.helpProvider, this.settingsSaveLoad, ResourceStringTable.LookupString(18607));
            new pelnovel.UIPosition(this, true);

            this.LoadCriteriaLists();

            // Event Handling
            _TSEvents = new Events();
            // The Tekla exit event is tied to CloseForm and registered; UnregisterTeklaEvents
            // removes the registration after the form has closed.
            _TSEvents.TeklaStructuresExit += new Events.TeklaStructuresExitDelegate(CloseForm);
            _TSEvents.Register();

            // The current texts of the two criterion source combos are kept as the secondary and
            // primary filter texts.
            this.secondaryFilterText = this.criteriumSourceAll.Text;
            this.primaryFilterText = this.criteriumSource.Text;

            // The detail level box is disabled only when both source combos show this resource
            // text; in any other case its state is left unchanged.
            if (this.criteriumSource.Text == ResourceStringTable.LookupString(20202))
            {
                if (this.criteriumSourceAll.Text == ResourceStringTable.LookupString(20202))
                {
                    this.detailLevelBox.Enabled = false;
                }
            }

            // The detail level selection and the model's current transformation plane are recorded
            // last, after all controls are filled.
            this.detailLevelIndex = this.detailLevelBox.SelectedIndex;
            savePlane = this.model.GetWorkPlaneHandler().GetCurrentTransformationPlane();
        }

        private void PlaceholderHandler()
        {
        }

        private void BindComboItems(ComboBox comboBox, ArrayList ComboBoxVals, bool keepAll)
        {
            // A null combo is skipped without error.
            if (comboBox == null)
            {
                return;
            }

            // With keepAll the combo gets a copy of the whole list. Each call makes a new
            // ArrayList, so no two combos are bound to the same list object.
            if (keepAll)
            {
                comboBox.DataSource = new ArrayList(ComboBoxVals);

                return;
            }

            // Otherwise the copy drops FACE_AREA_NETTO and the three entries after it, and keeps
            // its position in faceAreaNettoIndex. The list must hold at least three entries after
            // it, or RemoveRange throws. Example: found at 10, entries 10 to 13 are removed. When
            // the type is absent, this call does not set the combo's DataSource.
            ArrayList filtered = new ArrayList(ComboBoxVals);

            if (filtered.Contains(ListItem.ItemType.FACE_AREA_NETTO))
            {
                this.faceAreaNettoIndex = filtered.IndexOf(ListItem.ItemType.FACE_AREA_NETTO);
                filtered.RemoveRange(this.faceAreaNettoIndex, 4);

                comboBox.DataSource = new ArrayList(filtered);
            }
        }

        private void BindAllCombos(ArrayList ComboBoxVals)
        {
            // The eight beam criterion combos get the list without the four face-area entries,
            // while the eight plate combos below get the full list.
            this.BindComboItems(this.firstCriteriumBeamBox, ComboBoxVals, false);
            this.BindComboItems(this.criteriumBox7, ComboBoxVals, false);
            this.BindComboItems(this.criteriumBox6, ComboBoxVals, false);
            this.BindComboItems(this.criteriumBox5, ComboBoxVals, false);
            this.BindComboItems(this.criteriumBox4, ComboBoxVals, false);
            this.BindComboItems(this.criteriumBox3, ComboBoxVals, false);
            this.BindComboItems(this.criteriumBox2, ComboBoxVals, false);
            this.BindComboItems(this.criteriumBox1, ComboBoxVals, false);

            this.BindComboItems(this.firstCriteriumPlateBox, ComboBoxVals, true);
            this.BindComboItems(this.secondCriteriumPlateBox, ComboBoxVals, true);
            this.BindComboItems(this.sortKeyBox3, ComboBoxVals, true);
            this.BindComboItems(this.fourthCriteriumPlateBox, ComboBoxVals, true);
            this.BindComboItems(this.fifthCriteriumPlateBox, ComboBoxVals, true);
            this.BindComboItems(this.sixthCriteriumPlateBox, ComboBoxVals, true);
            this.BindComboItems(this.seventhCriteriumPlateBox, ComboBoxVals, true);
            this.BindComboItems(this.eighthCriteriumPlateBox, ComboBoxVals, true);
        }

        private void OnAvailableItemsDoubleClick(object sender, EventArgs e)
        {
            // A double click on an available item runs OnAddItemClick with the same sender and
            // arguments.
            this.OnAddItemClick(sender, e);
        }
    }
}
