/*
 * Manages the report item lists of the form: TryLoadItems builds one ListItem per output column
 * from the label text boxes, splits them into the available and selected list boxes, and builds
 * allItems, the source for the sort-criterion combo boxes. The selected list box and the
 * selectedItems ArrayList are kept index-aligned, and the move, remove and double-click handlers
 * rely on this when they read SelectedIndex. Removing a user-defined item also strips its values
 * from the angle boxes and shifts every criterion combo selection so it still points at the same
 * entry. Criterion indexes and material choices are written back with SetAttributeValue, and
 * ReleaseExcel tears down the Excel export objects.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Tekla.Structures;
using Tekla.Structures.Dialog;
using pelnovel;

namespace BranoTec {

    public partial class Form1 : ApplicationFormBase {

        /// <summary>
        /// Gives each view start/end item whose label box is empty a fixed fallback text. The text
        /// is written into the matching infoBox, and the list entry is replaced by a new ListItem
        /// built from it, because the entry created in TryLoadItems still holds the empty text.
        /// Items of other types, and view items with non-empty text, are left as they are. The list
        /// is changed in place by index, so its order and length stay the same.
        /// </summary>
        private void FillViewLabels(ref ArrayList a_arrayList) {

            int i = 0;
            while (i < a_arrayList.Count) {
                ListItem l_item = a_arrayList[i] as ListItem;
                // The mapping runs from infoBox8 for VIEW_TOP_START down to infoBox1 for
                // VIEW_BACK_END, matching the boxes TryLoadItems read for the same types.
                switch (l_item.type) {
                    case ListItem.ItemType.VIEW_TOP_START:
                        TextBox l_tb = infoBox8;
                        if (string.IsNullOrEmpty(l_tb.Text)) {
                            l_tb.Text = "21";
                            a_arrayList[i] = new ListItem(l_item.type, l_tb.Text, this);
                        }
                        break;

                    case ListItem.ItemType.VIEW_TOP_END:
                        l_tb = infoBox7;
                        if (string.IsNullOrEmpty(l_tb.Text)) {
                            l_tb.Text = "22";
                            a_arrayList[i] = new ListItem(l_item.type, l_tb.Text, this);
                        }
                        break;

                    case ListItem.ItemType.VIEW_FRONT_START:
                        l_tb = infoBox6;
                        if (string.IsNullOrEmpty(l_tb.Text)) {
                            l_tb.Text = "23";
                            a_arrayList[i] = new ListItem(l_item.type, l_tb.Text, this);
                        }
                        break;

                    case ListItem.ItemType.VIEW_FRONT_END:
                        l_tb = infoBox5;
                        if (string.IsNullOrEmpty(l_tb.Text)) {
                            l_tb.Text = "24";
                            a_arrayList[i] = new ListItem(l_item.type, l_tb.Text, this);
                        }
                        break;

                    case ListItem.ItemType.VIEW_BOTTOM_START:
                        l_tb = infoBox4;
                        if (string.IsNullOrEmpty(l_tb.Text)) {
                            l_tb.Text = "25";
                            a_arrayList[i] = new ListItem(l_item.type, l_tb.Text, this);
                        }
                        break;

                    case ListItem.ItemType.VIEW_BOTTOM_END:
                        l_tb = infoBox3;
                        if (string.IsNullOrEmpty(l_tb.Text)) {
                            l_tb.Text = "26";
                            a_arrayList[i] = new ListItem(l_item.type, l_tb.Text, this);
                        }
                        break;

                    case ListItem.ItemType.VIEW_BACK_START:
                        l_tb = infoBox2;
                        if (string.IsNullOrEmpty(l_tb.Text)) {
                            l_tb.Text = "27";
                            a_arrayList[i] = new ListItem(l_item.type, l_tb.Text, this);
                        }
                        break;

                    case ListItem.ItemType.VIEW_BACK_END:
                        l_tb = infoBox1;
                        if (string.IsNullOrEmpty(l_tb.Text)) {
                            l_tb.Text = "28";
                            a_arrayList[i] = new ListItem(l_item.type, l_tb.Text, this);
                        }
                        break;
                }
                i++;
            }
        }

        /// <summary>
        /// Rebuilds every list from the current label texts and returns false if building the items
        /// throws. In that case both list boxes have already been cleared, while availableItems,
        /// selectedItems and allItems keep their previous contents. On success, unselected items go
        /// to the available side and selected ones are sorted with ListItemComparer. The related
        /// controls of each item are enabled or disabled to match its side.
        /// </summary>
        private bool TryLoadItems() {
            ArrayList l_arrayList = new ArrayList();
            this.availableItemsList.Items.Clear();
            this.selectedItemsList.Items.Clear();
            try {
                // The four face-area items are added one after another here; RemoveFaceAreaNetto
                // depends on that adjacency when it cuts four entries starting at FACE_AREA_NETTO.
                l_arrayList.Add(new ListItem(ListItem.ItemType.AMOUNT, amountBox.Text, this));
                l_arrayList.Add(new ListItem(ListItem.ItemType.ASS_POS, assemblyPosBox.Text, this));
                l_arrayList.Add(new ListItem(ListItem.ItemType.CROSS_SECTION_IMAGES, crossSectionImagesBox.Text, this));
                l_arrayList.Add(new ListItem(ListItem.ItemType.HAS_CUTS, hasCutsBox.Text, this));
                l_arrayList.Add(new ListItem(ListItem.ItemType.HAS_HOLES, hasHolesBox.Text, this));
                l_arrayList.Add(new ListItem(ListItem.ItemType.LENGTH_NETTO, labelTextBox9.Text, this));
                l_arrayList.Add(new ListItem(ListItem.ItemType.LENGTH_NETTO_SUM, criteriaValueBox4.Text, this));
                l_arrayList.Add(new ListItem(ListItem.ItemType.LENGTH_GROSS, labelTextBox14.Text, this));
                l_arrayList.Add(new ListItem(ListItem.ItemType.LENGTH_GROSS_SUM, criteriaValueBox5.Text, this));
                l_arrayList.Add(new ListItem(ListItem.ItemType.MATERIAL, labelTextBox6.Text, this));
                l_arrayList.Add(new ListItem(ListItem.ItemType.FINISH, dimensionBox1.Text, this));
                l_arrayList.Add(new ListItem(ListItem.ItemType.PART_POS, labelTextBox12.Text, this));
                l_arrayList.Add(new ListItem(ListItem.ItemType.PROFILE, labelTextBox13.Text, this));
                l_arrayList.Add(new ListItem(ListItem.ItemType.FACE_AREA_NETTO, criteriaValueBox7.Text, this));
                l_arrayList.Add(new ListItem(ListItem.ItemType.FACE_AREA_NETTO_SUM, criteriaValueBox9.Text, this));
                l_arrayList.Add(new ListItem(ListItem.ItemType.FACE_AREA_GROSS, criteriaValueBox8.Text, this));
                l_arrayList.Add(new ListItem(ListItem.ItemType.FACE_AREA_GROSS_SUM, criteriaValueBox6.Text, this));
                l_arrayList.Add(new ListItem(ListItem.ItemType.SURFACE, labelTextBox8.Text, this));
                l_arrayList.Add(new ListItem(ListItem.ItemType.SURFACE_SUM, criteriaValueBox3.Text, this));
                l_arrayList.Add(new ListItem(ListItem.ItemType.VOLUME, criteriaValueBox10.Text, this));
                l_arrayList.Add(new ListItem(ListItem.ItemType.VOLUME_SUM, criteriaValueBox2.Text, this));
                l_arrayList.Add(new ListItem(ListItem.ItemType.WEIGHT, labelTextBox7.Text, this));
                l_arrayList.Add(new ListItem(ListItem.ItemType.WEIGHT_SUM, criteriaValueBox1.Text, this));
                l_arrayList.Add(new ListItem(ListItem.ItemType.NAME, dimensionBox2.Text, this));
                l_arrayList.Add(new ListItem(ListItem.ItemType.CLASS_ATTR, classAttrBox.Text, this));
                l_arrayList.Add(new ListItem(ListItem.ItemType.ANGLES, anglesBox.Text, this));
                l_arrayList.Add(new ListItem(ListItem.ItemType.PART_PHASE, labelTextBox5.Text, this));
                l_arrayList.Add(new ListItem(ListItem.ItemType.VIEW_TOP_START, infoBox8.Text, this));
                l_arrayList.Add(new ListItem(ListItem.ItemType.VIEW_TOP_END, infoBox7.Text, this));
                l_arrayList.Add(new ListItem(ListItem.ItemType.VIEW_FRONT_START, infoBox6.Text, this));
                l_arrayList.Add(new ListItem(ListItem.ItemType.VIEW_FRONT_END, infoBox5.Text, this));
                l_arrayList.Add(new ListItem(ListItem.ItemType.VIEW_BOTTOM_START, infoBox4.Text, this));
                l_arrayList.Add(new ListItem(ListItem.ItemType.VIEW_BOTTOM_END, infoBox3.Text, this));
                l_arrayList.Add(new ListItem(ListItem.ItemType.VIEW_BACK_START, infoBox2.Text, this));
                l_arrayList.Add(new ListItem(ListItem.ItemType.VIEW_BACK_END, infoBox1.Text, this));
                // Runs after all eight view items are in the list, because it finds them by type
                // and replaces them in place.
                this.FillViewLabels(ref l_arrayList);
                string l_objName = this.localization.GetText("13");
                // The user-defined entry takes its display name from localized text and is passed
                // l_arrayList.Count, which equals the position it is appended at;
                // ParseUserDefinedItems then gets the list by reference.
                l_arrayList.Add(new ListItem(ListItem.ItemType.USER_DEFINED, l_objName, l_objName, l_arrayList.Count, 0, false, true));
                this.ParseUserDefinedItems(ref l_arrayList);
            } catch (Exception) {
                return false;
            }
            this.availableItems = new ArrayList();
            this.selectedItems = new ArrayList();
            List<ListItem> l_sortedSelectedListItems = new List<ListItem>();
            foreach (ListItem l_item in l_arrayList) {
                if (l_item.selected) {
                    l_sortedSelectedListItems.Add(l_item);
                } else {
                    this.availableItems.Add(l_item);
                }
            }
            l_sortedSelectedListItems.Sort(new ListItemComparer());
            // A failure while adding or enabling one available item skips only that item; it stays
            // in availableItems even if it never reached the list box.
            foreach (ListItem notSelectedItem in this.availableItems) {
                try {
                    this.availableItemsList.Items.Add(notSelectedItem);
                    this.SetRelatedControlsEnabled(notSelectedItem.type, false);
                } catch {
                    continue;
                }
            }
            // Both collections are filled in the same sorted order, which keeps
            // selectedItemsList.Items and selectedItems aligned index for index.
            foreach (ListItem selectedItem in l_sortedSelectedListItems) {
                this.selectedItemsList.Items.Add(selectedItem);
                this.selectedItems.Add(selectedItem);
                this.SetRelatedControlsEnabled(selectedItem.type, true);
            }
            // allItems holds new ListItem objects built from each item, not the objects shown in
            // the list boxes.
            this.allItems = new ArrayList();
            foreach (ListItem l_item in l_arrayList) {
                this.allItems.Add(new ListItem(l_item));
            }
            // ArrayList.Remove is given an ItemType value rather than a ListItem, so whether an
            // entry is dropped depends on ListItem's equality; at most the first match is removed.
            this.allItems.Remove(ListItem.ItemType.CROSS_SECTION_IMAGES);
            this.allItems.Remove(ListItem.ItemType.USER_DEFINED);
            // The default row is inserted at index 0 after the removals, so in combos filled from
            // allItems index 0 is this row and every real item is offset by one.
            ListItem l_defaultRow = new ListItem(ListItem.ItemType.DEFAULT_SORT_ITEM, "", "", 0, 0, false, false);
            this.allItems.Insert(0, l_defaultRow);
            BindAllCombos(this.allItems);
            // Stored selections are applied only after BindAllCombos has filled the combos. A
            // stored index past the end of a combo's list makes the ComboBox throw, and this
            // happens outside the try above.
            this.FirstCriterium.SelectedIndex = base.GetAttributeValue<int>(this.FirstCriterium);
            this.SecondCriterium.SelectedIndex = base.GetAttributeValue<int>(this.SecondCriterium);
            this.ThirdCriterium.SelectedIndex = base.GetAttributeValue<int>(this.ThirdCriterium);
            this.FourthCriterium.SelectedIndex = base.GetAttributeValue<int>(this.FourthCriterium);
            this.FifthCriterium.SelectedIndex = base.GetAttributeValue<int>(this.FifthCriterium);
            this.SixthCriterium.SelectedIndex = base.GetAttributeValue<int>(this.SixthCriterium);
            this.SeventhCriterium.SelectedIndex = base.GetAttributeValue<int>(this.SeventhCriterium);
            this.EighthCriterium.SelectedIndex = base.GetAttributeValue<int>(this.EighthCriterium);
            return true;
        }

        /// <summary>
        /// Builds the list of attribute definition files to scan: the model's
        /// attributes\sawreport.udas first, then the entries of three advanced options, each a
        /// semicolon-separated list. An unset option yields one empty string from Split, and that
        /// string is still passed on. Both criterion source combos are filled from the same file
        /// list, and ResetSelections runs last, after their items have been replaced.
        /// </summary>
        private void LoadCriteriaLists() {
            List<string> l_attributes = new List<string>();
            string l_userDefinedAttributesFileName = "";
            string l_metalFileName = "";
            string l_materialFileName = "";
            Tekla.Structures.TeklaStructuresSettings.GetAdvancedOption("XS_USER_DEFINED_ATTRIBUTES_FILES", ref l_userDefinedAttributesFileName);
            Tekla.Structures.TeklaStructuresSettings.GetAdvancedOption("XS_MANUFACTURING_ATTRIBUTE_FILE", ref l_metalFileName);
            Tekla.Structures.TeklaStructuresSettings.GetAdvancedOption("XS_MATERIAL_ATTRIBUTE_FILE", ref l_materialFileName);
            string l_defaultFileName = this.model.GetInfo().ModelPath + "\\attributes\\sawreport.udas";
            l_attributes.Add(l_defaultFileName);
            l_attributes.AddRange(l_userDefinedAttributesFileName.Split(';'));
            l_attributes.AddRange(l_metalFileName.Split(';'));
            l_attributes.AddRange(l_materialFileName.Split(';'));
            this.criteriumSourceAll.Items.Clear();
            // CollectFilterNames is called separately for each combo, so each gets its own
            // array.
            this.criteriumSourceAll.Items.AddRange(this.CollectFilterNames(l_attributes).ToArray());
            this.criteriumSource.Items.Clear();
            this.criteriumSource.Items.AddRange(this.CollectFilterNames(l_attributes).ToArray());
            this.ResetSelections();
        }

        /// <summary>
        /// ReindexCriteria calls this right after removing an entry from allItems and before it
        /// reapplies the saved combo indexes.
        /// </summary>
        private void RefreshAll() {
            this.BindItemSources();
        }

        /// <summary>
        /// Does nothing until allItems exists, which TryLoadItems assigns only after a successful
        /// build. If any of the eight criterion indexes is 0 or more, the criterion items are
        /// fetched before BindItemSources runs and handed to BindComboBoxes after it. With no
        /// criterion set, or a null result, only the item sources are rebound.
        /// </summary>
        private void ApplyCriteria() {
            ArrayList l_allItems = this.allItems;
            if (l_allItems == null) {
                return;
            }
            ArrayList l_criteriumItems = null;
            bool l_hasCriterium = false;
            if (this.FirstCriteriumIndex >= 0 || this.SecondCriteriumIndex >= 0 || this.ThirdCriteriumIndex >= 0 || this.FourthCriteriumIndex >= 0 || this.FifthCriteriumIndex >= 0 || this.SixthCriteriumIndex >= 0 || this.SeventhCriteriumIndex >= 0 || this.EighthCriteriumIndex >= 0) {
                l_criteriumItems = this.GetCriteriumItems();
                l_hasCriterium = true;
            }
            this.BindItemSources();
            if (l_hasCriterium && l_criteriumItems != null) {
                this.BindComboBoxes(l_criteriumItems);
            }
        }

        /// <summary>
        /// Each of the three material handlers copies the catalog control's selected material into
        /// its text box. It then passes the same text to SetAttributeValue, keeping the bound
        /// attribute in step with the box.
        /// </summary>
        private void CopyMaterial3ToBox(object sender, System.EventArgs e) {
            this.firstMaterialBox.Text = this.materialCatalog3.SelectedMaterial;
            base.SetAttributeValue(this.firstMaterialBox, this.firstMaterialBox.Text);
        }

        private void CopyMaterial2ToBox(object sender, System.EventArgs e) {
            this.material2Box.Text = this.columnMaterialCatalog.SelectedMaterial;
            base.SetAttributeValue(this.material2Box, this.material2Box.Text);
        }

        private void CopyMaterial1ToBox(object sender, System.EventArgs e) {
            this.material1Box.Text = this.beamMaterialCatalog.SelectedMaterial;
            base.SetAttributeValue(this.material1Box, this.material1Box.Text);
        }

        /// <summary>
        /// Swaps the selected entry with the one below it in both selectedItems and the list box,
        /// keeping the two aligned. The selection then moves down so it stays on the same entry.
        /// Nothing happens with fewer than two entries, no selection, or the last entry selected.
        /// Example: with A, B, C and B selected at index 1, the result is A, C, B with index 2
        /// selected.
        /// </summary>
        private void MoveSelectedDown(object sender, EventArgs e) {
            if (this.selectedItemsList.Items.Count > 1) {
                if (this.selectedItemsList.SelectedItems.Count > 0) {
                    if (this.selectedItemsList.SelectedIndex < this.selectedItemsList.Items.Count - 1) {
                        ListItem oldItem = (ListItem)this.selectedItems[this.selectedItemsList.SelectedIndex];
                        ListItem newItem = (ListItem)this.selectedItems[this.selectedItemsList.SelectedIndex + 1];
                        // SelectedIndex is read again at each step and changed only at the end, so
                        // every step addresses the same pair. SwapItemPositions gets both items by
                        // reference before they are stored back crosswise, and the list box
                        // entries are swapped separately through temp.
                        this.SwapItemPositions(ref newItem, ref oldItem);
                        this.selectedItems[this.selectedItemsList.SelectedIndex + 1] = oldItem;
                        this.selectedItems[this.selectedItemsList.SelectedIndex] = newItem;
                        object temp = this.selectedItemsList.Items[this.selectedItemsList.SelectedIndex];
                        this.selectedItemsList.Items[this.selectedItemsList.SelectedIndex] = this.selectedItemsList.Items[this.selectedItemsList.SelectedIndex + 1];
                        this.selectedItemsList.Items[this.selectedItemsList.SelectedIndex + 1] = temp;
                        this.selectedItemsList.Refresh();
                        this.selectedItemsList.SelectedIndex++;
                    }
                }
            }
        }

        /// <summary>
        /// Mirror of MoveSelectedDown for the entry above; nothing happens when index 0 is
        /// selected. Here SwapItemPositions receives the moving item first, while MoveSelectedDown
        /// passes the lower neighbour first. Example: with A, B, C and C selected at index 2, the
        /// result is A, C, B with index 1 selected.
        /// </summary>
        private void MoveSelectedUp(object sender, EventArgs e) {
            if (this.selectedItemsList.Items.Count > 1) {
                if (this.selectedItemsList.SelectedItems.Count > 0) {
                    if (this.selectedItemsList.SelectedIndex > 0) {
                        ListItem oldItem = (ListItem)this.selectedItems[this.selectedItemsList.SelectedIndex];
                        ListItem newItem = (ListItem)this.selectedItems[this.selectedItemsList.SelectedIndex - 1];
                        this.SwapItemPositions(ref oldItem, ref newItem);
                        this.selectedItems[this.selectedItemsList.SelectedIndex - 1] = oldItem;
                        this.selectedItems[this.selectedItemsList.SelectedIndex] = newItem;
                        object temp = this.selectedItemsList.Items[this.selectedItemsList.SelectedIndex];
                        this.selectedItemsList.Items[this.selectedItemsList.SelectedIndex] = this.selectedItemsList.Items[this.selectedItemsList.SelectedIndex - 1];
                        this.selectedItemsList.Items[this.selectedItemsList.SelectedIndex - 1] = temp;
                        this.selectedItemsList.Refresh();
                        this.selectedItemsList.SelectedIndex--;
                    }
                }
            }
        }

        /// <summary>
        /// Split the Input String with a seperator into pieces that are inserted into
        /// a list.
        /// </summary>
        /// <param name="a_textBox"></param>
        /// <returns></returns>
        private List<string> SplitWords(TextBox a_textBox) {
            // Collects runs of non-whitespace characters. Any char.IsWhiteSpace character ends a
            // word, and repeated, leading or trailing whitespace never produces an empty entry.
            // Example: the text " 10  20 30 " gives 10, 20 and 30, and empty text gives an empty
            // list.
            List<string> l_words = new List<string>();
            string l_text = a_textBox.Text;
            string l_temp = "";
            char[] l_characters = l_text.ToCharArray();
            int l_i = 0;
            while (l_i < l_characters.Length) {
                char l_c = l_characters[l_i];
                bool l_isDevider = char.IsWhiteSpace(l_c);
                if (!l_isDevider) {
                    l_temp += l_c.ToString();
                } else if (l_temp.Length > 0) {
                    l_words.Add(l_temp);
                    l_temp = "";
                }
                l_i++;
            }
            // Flushes the last word, which has no trailing whitespace to end it inside the loop.
            if (l_temp.Length > 0) {
                l_words.Add(l_temp);
            }
            return l_words;
        }

        /// <summary>
        /// Release the Microsoft Excel objects and delete the
        /// temporary excel file in the model folder.
        /// </summary>
        private void ReleaseExcel() {
            // COM cleanup runs in a fixed order: worksheet, workbook closed without saving, then
            // the application is quit. The thread culture is switched for these calls and restored
            // afterwards (from Oldci when there is an export object). Any exception is swallowed
            // and skips the later release steps, but not the culture restore and the file delete.
            CultureInfo l_oldCulture = this.excelExport != null ? this.excelExport.Oldci : Thread.CurrentThread.CurrentCulture;
            try {
                Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
                // Each COM object is checked for null on its own, so a partly created export still
                // releases whatever exists.
                if (this.excelExport.xlWorkSheet != null) {
                    ReportBuilder.ReleaseComObject(this.excelExport.xlWorkSheet);
                }
                if (this.excelExport.xlWorkBook != null) {
                    ((Microsoft.Office.Interop.Excel._Workbook)this.excelExport.xlWorkBook).Close(false, Type.Missing, Type.Missing);
                    ReportBuilder.ReleaseComObject(this.excelExport.xlWorkBook);
                }
                if (this.excelExport.xlApp != null) {
                    this.excelExport.xlApp.Quit();
                    ReportBuilder.ReleaseComObject(this.excelExport.xlApp);
                }
            }
            catch (Exception) {
            }
            finally {
                Thread.CurrentThread.CurrentCulture = l_oldCulture;
            }
            try {
                // The temporary workbook path is rebuilt from the exporter's model path.
                // FileInfo.Delete does nothing when the file is absent, and any other failure is
                // ignored.
                FileInfo l_f = new FileInfo(this.exporter.Model.GetInfo().ModelPath + "\\systemSawReportFile.xls");
                l_f.Delete();
            }
            catch (Exception) {
            }
        }

        /// <summary>
        /// Takes the selected entry out of the selected list. User-defined entries are dropped
        /// entirely: they are removed from both collections, their values are cut from the angle
        /// boxes and the criterion combos are reindexed. Built-in entries go back to the available
        /// side, which is re-sorted and redrawn. Afterwards the selection stays at the same index,
        /// or moves to the new last entry; example: removing index 2 of three leaves two entries
        /// and selects index 1.
        /// </summary>
        private void RemoveSelected(object sender, EventArgs e) {
            if (this.selectedItemsList.Items.Count == 0) {
                return;
            }
            if (this.selectedItemsList.SelectedItems.Count <= 0) {
                return;
            }
            int l_selectedIndex = this.selectedItemsList.SelectedIndex;
            // selectedItems is indexed with the list box's SelectedIndex, which is only correct
            // while the two stay aligned.
            ListItem l_objSelectedItemFromCollection = (ListItem)this.selectedItems[l_selectedIndex];
            if (l_objSelectedItemFromCollection.userDefined) {
                this.selectedItemsList.Items.RemoveAt(l_selectedIndex);
                this.selectedItems.RemoveAt(l_selectedIndex);
                this.RemoveValueFromTextBoxes(l_objSelectedItemFromCollection);
                this.ReindexCriteria(l_objSelectedItemFromCollection);
            } else {
                l_objSelectedItemFromCollection.selected = false;
                this.ShowItemValue(l_objSelectedItemFromCollection);
                this.availableItems.Add(l_objSelectedItemFromCollection);
                // ArrayList.Sort uses ListItem's own comparison, so the returned item lands in its
                // ordered place rather than at the end. The list box is then refilled from scratch
                // to match.
                this.availableItems.Sort();
                this.selectedItems.RemoveAt(l_selectedIndex);
                this.selectedItemsList.Items.RemoveAt(l_selectedIndex);
                this.availableItemsList.Items.Clear();
                foreach (ListItem l_notSelectedObj in this.availableItems) {
                    this.availableItemsList.Items.Add(l_notSelectedObj);
                }
                bool l_addNewData = true;
                // For ANGLES, the related controls stay enabled while another ANGLES entry is
                // still selected. The loop runs after the removal, so it sees only the remaining
                // entries.
                if (l_objSelectedItemFromCollection.type == ListItem.ItemType.ANGLES) {
                    int l_i = 0;
                    while (l_i < this.selectedItemsList.Items.Count) {
                        ListItem l_selectedObjectFromCollection = (ListItem)this.selectedItems[l_i];
                        if (l_selectedObjectFromCollection.type == ListItem.ItemType.ANGLES) {
                            l_addNewData = false;
                        }
                        l_i++;
                    }
                }
                if (l_addNewData) {
                    this.SetRelatedControlsEnabled(l_objSelectedItemFromCollection.type, false);
                }
            }
            // With nothing left, no selection is set; otherwise the old index is clamped into the
            // shortened list.
            if (this.selectedItemsList.Items.Count <= 0) {
                return;
            }
            if (l_selectedIndex < 0) {
                this.selectedItemsList.SelectedIndex = 0;
                return;
            }
            if (l_selectedIndex >= this.selectedItemsList.Items.Count) {
                this.selectedItemsList.SelectedIndex = this.selectedItemsList.Items.Count - 1;
                return;
            }
            this.selectedItemsList.SelectedIndex = l_selectedIndex;
        }

        /// <summary>
        /// Cuts the first occurrence of the item's combined value text from the first of the four
        /// angle boxes that contains it, stores that box's new text as its attribute and stops;
        /// later boxes are not searched. Only the matched characters go, so surrounding separators
        /// stay: removing "20" from "10 20 30" gives "10  30". If no box contains the text, nothing
        /// changes.
        /// </summary>
        private void RemoveValueFromTextBoxes(ListItem a_deleteObject) {
            string l_values = a_deleteObject.GetAllValues();
            if (this.angleFirstBox.Text.IndexOf(l_values) >= 0) {
                this.angleFirstBox.Text = this.angleFirstBox.Text.Remove(this.angleFirstBox.Text.IndexOf(l_values), l_values.Length);
                base.SetAttributeValue(this.angleFirstBox, this.angleFirstBox.Text);
                return;
            }
            if (this.angleSignBox.Text.IndexOf(l_values) >= 0) {
                this.angleSignBox.Text = this.angleSignBox.Text.Remove(this.angleSignBox.Text.IndexOf(l_values), l_values.Length);
                base.SetAttributeValue(this.angleSignBox, this.angleSignBox.Text);
                return;
            }
            if (this.angleThirdBox.Text.IndexOf(l_values) >= 0) {
                this.angleThirdBox.Text = this.angleThirdBox.Text.Remove(this.angleThirdBox.Text.IndexOf(l_values), l_values.Length);
                base.SetAttributeValue(this.angleThirdBox, this.angleThirdBox.Text);
                return;
            }
            if (this.angleFourthBox.Text.IndexOf(l_values) >= 0) {
                this.angleFourthBox.Text = this.angleFourthBox.Text.Remove(this.angleFourthBox.Text.IndexOf(l_values), l_values.Length);
                base.SetAttributeValue(this.angleFourthBox, this.angleFourthBox.Text);
            }
        }

        /// <summary>
        /// When an entry matching FACE_AREA_NETTO is found, removes it and the three entries after
        /// it and records its index in faceAreaNettoIndex. In the order TryLoadItems builds, these
        /// four are FACE_AREA_NETTO, FACE_AREA_NETTO_SUM, FACE_AREA_GROSS and FACE_AREA_GROSS_SUM.
        /// If no entry matches, the list and faceAreaNettoIndex are left unchanged.
        /// </summary>
        private void RemoveFaceAreaNetto(ref ArrayList a_allAvailableAttributes) {
            if (a_allAvailableAttributes.Contains(ListItem.ItemType.FACE_AREA_NETTO)) {
                this.faceAreaNettoIndex = a_allAvailableAttributes.IndexOf(ListItem.ItemType.FACE_AREA_NETTO);
                a_allAvailableAttributes.RemoveRange(this.faceAreaNettoIndex, 4);
            }
        }

        /// <summary>
        /// Keeps every criterion combo pointing at the same entry after a_removeObject is removed
        /// from allItems. firstCriteriumBeamBox and criteriumBox7 down to criteriumBox1 are shifted
        /// against the object's index in a copy without the four face-area entries. The plate
        /// combos are shifted against its index in the full list. Each new index is also stored
        /// with SetAttributeValue.
        /// </summary>
        private void ReindexCriteria(ListItem a_removeObject) {
            ArrayList l_allAvailableAttributes = new ArrayList(this.allItems);
            ArrayList l_tempAllAvailableListItems = new ArrayList(this.allItems);
            this.RemoveFaceAreaNetto(ref l_tempAllAvailableListItems);
            int l_indexInSortedList = l_tempAllAvailableListItems.IndexOf(a_removeObject);
            int l_indexInAvailableList = l_allAvailableAttributes.IndexOf(a_removeObject);
            // All sixteen selections are read before allItems changes and RefreshAll rebinds,
            // because these indexes refer to the list as it was.
            int l_firstCriterium = this.firstCriteriumBeamBox.SelectedIndex;
            int l_secondCriterium = this.criteriumBox7.SelectedIndex;
            int l_thirdCriterium = this.criteriumBox6.SelectedIndex;
            int l_fourthCriterium = this.criteriumBox5.SelectedIndex;
            int l_fifthCriterium = this.criteriumBox4.SelectedIndex;
            int l_sixthCriterium = this.criteriumBox3.SelectedIndex;
            int l_seventhCriterium = this.criteriumBox2.SelectedIndex;
            int l_eightCriterium = this.criteriumBox1.SelectedIndex;
            int l_firstPlateCriterium = this.firstCriteriumPlateBox.SelectedIndex;
            int l_secondPlateCriterium = this.secondCriteriumPlateBox.SelectedIndex;
            int l_thirdPlateCriterium = this.sortKeyBox3.SelectedIndex;
            int l_fourthPlateCriterium = this.fourthCriteriumPlateBox.SelectedIndex;
            int l_fifthPlateCriterium = this.fifthCriteriumPlateBox.SelectedIndex;
            int l_sixthPlateCriterium = this.sixthCriteriumPlateBox.SelectedIndex;
            int l_seventhPlateCriterium = this.seventhCriteriumPlateBox.SelectedIndex;
            int l_eightPlateCriterium = this.eighthCriteriumPlateBox.SelectedIndex;
            this.allItems.Remove(a_removeObject);
            this.RefreshAll();
            int l_data = 0;
            // A combo that had the removed entry falls back to 0, one after it moves up by one,
            // and one before it is unchanged. Example: with the removed entry at index 5, a
            // selection of 7 becomes 6, 5 becomes 0 and 3 stays 3. The same rule repeats for each
            // combo below.
            if (l_firstCriterium == l_indexInSortedList) {
                l_data = 0;
            } else if (l_firstCriterium > l_indexInSortedList) {
                l_data = l_firstCriterium - 1;
            } else {
                l_data = l_firstCriterium;
            }
            this.firstCriteriumBeamBox.SelectedIndex = l_data;
            base.SetAttributeValue(this.firstCriteriumBeamBox, l_data);
            if (l_secondCriterium == l_indexInSortedList) {
                l_data = 0;
            } else if (l_secondCriterium > l_indexInSortedList) {
                l_data = l_secondCriterium - 1;
            } else {
                l_data = l_secondCriterium;
            }
            this.criteriumBox7.SelectedIndex = l_data;
            base.SetAttributeValue(this.criteriumBox7, l_data);
            if (l_thirdCriterium == l_indexInSortedList) {
                l_data = 0;
            } else if (l_thirdCriterium > l_indexInSortedList) {
                l_data = l_thirdCriterium - 1;
            } else {
                l_data = l_thirdCriterium;
            }
            this.criteriumBox6.SelectedIndex = l_data;
            base.SetAttributeValue(this.criteriumBox6, l_data);
            if (l_fourthCriterium == l_indexInSortedList) {
                l_data = 0;
            } else if (l_fourthCriterium > l_indexInSortedList) {
                l_data = l_fourthCriterium - 1;
            } else {
                l_data = l_fourthCriterium;
            }
            this.criteriumBox5.SelectedIndex = l_data;
            base.SetAttributeValue(this.criteriumBox5, l_data);
            if (l_fifthCriterium == l_indexInSortedList) {
                l_data = 0;
            } else if (l_fifthCriterium > l_indexInSortedList) {
                l_data = l_fifthCriterium - 1;
            } else {
                l_data = l_fifthCriterium;
            }
            this.criteriumBox4.SelectedIndex = l_data;
            base.SetAttributeValue(this.criteriumBox4, l_data);
            if (l_sixthCriterium == l_indexInSortedList) {
                l_data = 0;
            } else if (l_sixthCriterium > l_indexInSortedList) {
                l_data = l_sixthCriterium - 1;
            } else {
                l_data = l_sixthCriterium;
            }
            this.criteriumBox3.SelectedIndex = l_data;
            base.SetAttributeValue(this.criteriumBox3, l_data);
            if (l_seventhCriterium == l_indexInSortedList) {
                l_data = 0;
            } else if (l_seventhCriterium > l_indexInSortedList) {
                l_data = l_seventhCriterium - 1;
            } else {
                l_data = l_seventhCriterium;
            }
            this.criteriumBox2.SelectedIndex = l_data;
            base.SetAttributeValue(this.criteriumBox2, l_data);
            if (l_eightCriterium == l_indexInSortedList) {
                l_data = 0;
            } else if (l_eightCriterium > l_indexInSortedList) {
                l_data = l_eightCriterium - 1;
            } else {
                l_data = l_eightCriterium;
            }
            this.criteriumBox1.SelectedIndex = l_data;
            base.SetAttributeValue(this.criteriumBox1, l_data);
            // From here the plate combos are compared against the index in the full allItems copy,
            // which still includes the face-area entries.
            if (l_firstPlateCriterium == l_indexInAvailableList) {
                l_data = 0;
            } else if (l_firstPlateCriterium > l_indexInAvailableList) {
                l_data = l_firstPlateCriterium - 1;
            } else {
                l_data = l_firstPlateCriterium;
            }
            this.firstCriteriumPlateBox.SelectedIndex = l_data;
            base.SetAttributeValue(this.firstCriteriumPlateBox, l_data);
            if (l_secondPlateCriterium == l_indexInAvailableList) {
                l_data = 0;
            } else if (l_secondPlateCriterium > l_indexInAvailableList) {
                l_data = l_secondPlateCriterium - 1;
            } else {
                l_data = l_secondPlateCriterium;
            }
            this.secondCriteriumPlateBox.SelectedIndex = l_data;
            base.SetAttributeValue(this.secondCriteriumPlateBox, l_data);
            if (l_thirdPlateCriterium == l_indexInAvailableList) {
                l_data = 0;
            } else if (l_thirdPlateCriterium > l_indexInAvailableList) {
                l_data = l_thirdPlateCriterium - 1;
            } else {
                l_data = l_thirdPlateCriterium;
            }
            this.sortKeyBox3.SelectedIndex = l_data;
            base.SetAttributeValue(this.sortKeyBox3, l_data);
            if (l_fourthPlateCriterium == l_indexInAvailableList) {
                l_data = 0;
            } else if (l_fourthPlateCriterium > l_indexInAvailableList) {
                l_data = l_fourthPlateCriterium - 1;
            } else {
                l_data = l_fourthPlateCriterium;
            }
            this.fourthCriteriumPlateBox.SelectedIndex = l_data;
            base.SetAttributeValue(this.fourthCriteriumPlateBox, l_data);
            if (l_fifthPlateCriterium == l_indexInAvailableList) {
                l_data = 0;
            } else if (l_fifthPlateCriterium > l_indexInAvailableList) {
                l_data = l_fifthPlateCriterium - 1;
            } else {
                l_data = l_fifthPlateCriterium;
            }
            this.fifthCriteriumPlateBox.SelectedIndex = l_data;
            base.SetAttributeValue(this.fifthCriteriumPlateBox, l_data);
            if (l_sixthPlateCriterium == l_indexInAvailableList) {
                l_data = 0;
            } else if (l_sixthPlateCriterium > l_indexInAvailableList) {
                l_data = l_sixthPlateCriterium - 1;
            } else {
                l_data = l_sixthPlateCriterium;
            }
            this.sixthCriteriumPlateBox.SelectedIndex = l_data;
            base.SetAttributeValue(this.sixthCriteriumPlateBox, l_data);
            if (l_seventhPlateCriterium == l_indexInAvailableList) {
                l_data = 0;
            } else if (l_seventhPlateCriterium > l_indexInAvailableList) {
                l_data = l_seventhPlateCriterium - 1;
            } else {
                l_data = l_seventhPlateCriterium;
            }
            this.seventhCriteriumPlateBox.SelectedIndex = l_data;
            base.SetAttributeValue(this.seventhCriteriumPlateBox, l_data);
            if (l_eightPlateCriterium == l_indexInAvailableList) {
                l_data = 0;
            } else if (l_eightPlateCriterium > l_indexInAvailableList) {
                l_data = l_eightPlateCriterium - 1;
            } else {
                l_data = l_eightPlateCriterium;
            }
            this.eighthCriteriumPlateBox.SelectedIndex = l_data;
            base.SetAttributeValue(this.eighthCriteriumPlateBox, l_data);
        }

        /// <summary>
        /// Double-clicking an entry removes it exactly as the remove action does.
        /// </summary>
        private void OnSelectedItemsDoubleClick(object sender, System.EventArgs e) {
            this.RemoveSelected(sender, e);
        }

        /// <summary>
        /// Makes the controls visible around ApplyValidationMessages and hides them again, then
        /// rebuilds the item lists from the loaded label texts. A false result from TryLoadItems is
        /// not checked here and leaves both list boxes empty.
        /// </summary>
        private void OnAttributesLoaded(object sender, System.EventArgs e) {
            this.SetControlsVisible(true);
            this.ApplyValidationMessages();
            this.SetControlsVisible(false);
            this.TryLoadItems();
        }

        /// <summary>
        /// Does nothing when raised.
        /// </summary>
        private void OnNoOp(object sender, System.EventArgs e) {
        }
    }
}
