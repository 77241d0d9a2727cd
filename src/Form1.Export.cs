/*
 * Runs the report export from the form and keeps the dialog in step with it. RunExport runs the
 * exporter, builds either a worksheet or images plus an HTML report, and saves the sheet with a
 * retry prompt. It then restores the model's work plane, commits, releases the interop objects and
 * can open the result. Output paths come from the model folder's Documents subfolder and are
 * cached per format in exportFilePath and alternateExportFile, which OnReportTypeChanged swaps
 * into exportPathBox. The public progress, label and button accessors marshal onto the UI thread
 * with Invoke, so the exporter can report progress from another thread. Other helpers copy
 * ListItem values into text boxes, pack user-defined items into four 80-character row boxes, and
 * bind the beam and plate criteria combo boxes to allItems.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Resources;
using System.Threading;
using System.Windows.Forms;
using Tekla.Structures;
using Tekla.Structures.Catalogs;
using Tekla.Structures.Dialog;
using Tekla.Structures.Model;
using Tekla.Structures.Model.UI;

namespace BranoTec
{
	public partial class Form1 : ApplicationFormBase
	{
		/// <summary>
		/// Writes the item's combined values into the one text box tied to its type, and passes the
		/// same string to the base form's SetAttributeValue so the dialog attribute matches the
		/// visible text. An item whose type has no case here leaves every box unchanged.
		/// </summary>
		private void ShowItemValue(ListItem item)
		{
			ListItem.ItemType type = item.type;
			switch (type)
			{
			// The type-to-box mapping exists only in these cases, and the box names do not follow
			// the item names (FINISH writes dimensionBox1, LENGTH_GROSS writes labelTextBox14), so
			// check here before renaming a control or adding a type.
			case ListItem.ItemType.AMOUNT:
				this.amountBox.Text = item.GetAllValues();
				base.SetAttributeValue(this.amountBox, item.GetAllValues());
				break;
			case ListItem.ItemType.ANGLES:
				this.anglesBox.Text = item.GetAllValues();
				base.SetAttributeValue(this.anglesBox, item.GetAllValues());
				break;
			case ListItem.ItemType.ASS_POS:
				this.assemblyPosBox.Text = item.GetAllValues();
				base.SetAttributeValue(this.assemblyPosBox, item.GetAllValues());
				break;
			case ListItem.ItemType.CROSS_SECTION_IMAGES:
				this.crossSectionImagesBox.Text = item.GetAllValues();
				base.SetAttributeValue(this.crossSectionImagesBox, item.GetAllValues());
				break;
			case ListItem.ItemType.FACE_AREA_NETTO:
				this.criteriaValueBox7.Text = item.GetAllValues();
				base.SetAttributeValue(this.criteriaValueBox7, item.GetAllValues());
				break;
			case ListItem.ItemType.FACE_AREA_NETTO_SUM:
				this.criteriaValueBox9.Text = item.GetAllValues();
				base.SetAttributeValue(this.criteriaValueBox9, item.GetAllValues());
				break;
			case ListItem.ItemType.FACE_AREA_GROSS:
				this.criteriaValueBox8.Text = item.GetAllValues();
				base.SetAttributeValue(this.criteriaValueBox8, item.GetAllValues());
				break;
			case ListItem.ItemType.FACE_AREA_GROSS_SUM:
				this.criteriaValueBox6.Text = item.GetAllValues();
				base.SetAttributeValue(this.criteriaValueBox6, item.GetAllValues());
				break;
			case ListItem.ItemType.FINISH:
				this.dimensionBox1.Text = item.GetAllValues();
				base.SetAttributeValue(this.dimensionBox1, item.GetAllValues());
				break;
			case ListItem.ItemType.CLASS_ATTR:
				this.classAttrBox.Text = item.GetAllValues();
				base.SetAttributeValue(this.classAttrBox, item.GetAllValues());
				break;
			case ListItem.ItemType.NAME:
				this.dimensionBox2.Text = item.GetAllValues();
				base.SetAttributeValue(this.dimensionBox2, item.GetAllValues());
				break;
			case ListItem.ItemType.HAS_CUTS:
				this.hasCutsBox.Text = item.GetAllValues();
				base.SetAttributeValue(this.hasCutsBox, item.GetAllValues());
				break;
			case ListItem.ItemType.HAS_HOLES:
				this.hasHolesBox.Text = item.GetAllValues();
				base.SetAttributeValue(this.hasHolesBox, item.GetAllValues());
				break;
			case ListItem.ItemType.LENGTH_GROSS:
				this.labelTextBox14.Text = item.GetAllValues();
				base.SetAttributeValue(this.labelTextBox14, item.GetAllValues());
				break;
			case ListItem.ItemType.LENGTH_GROSS_SUM:
				this.criteriaValueBox5.Text = item.GetAllValues();
				base.SetAttributeValue(this.criteriaValueBox5, item.GetAllValues());
				break;
			case ListItem.ItemType.LENGTH_NETTO:
				this.labelTextBox9.Text = item.GetAllValues();
				base.SetAttributeValue(this.labelTextBox9, item.GetAllValues());
				break;
			case ListItem.ItemType.LENGTH_NETTO_SUM:
				this.criteriaValueBox4.Text = item.GetAllValues();
				base.SetAttributeValue(this.criteriaValueBox4, item.GetAllValues());
				break;
			case ListItem.ItemType.MATERIAL:
				this.labelTextBox6.Text = item.GetAllValues();
				base.SetAttributeValue(this.labelTextBox6, item.GetAllValues());
				break;
			case ListItem.ItemType.PART_POS:
				this.labelTextBox12.Text = item.GetAllValues();
				base.SetAttributeValue(this.labelTextBox12, item.GetAllValues());
				break;
			case ListItem.ItemType.PROFILE:
				this.labelTextBox13.Text = item.GetAllValues();
				base.SetAttributeValue(this.labelTextBox13, item.GetAllValues());
				break;
			case ListItem.ItemType.SURFACE:
				this.labelTextBox8.Text = item.GetAllValues();
				base.SetAttributeValue(this.labelTextBox8, item.GetAllValues());
				break;
			case ListItem.ItemType.SURFACE_SUM:
				this.criteriaValueBox3.Text = item.GetAllValues();
				base.SetAttributeValue(this.criteriaValueBox3, item.GetAllValues());
				break;
			case ListItem.ItemType.VOLUME:
				this.criteriaValueBox10.Text = item.GetAllValues();
				base.SetAttributeValue(this.criteriaValueBox10, item.GetAllValues());
				break;
			case ListItem.ItemType.VOLUME_SUM:
				this.criteriaValueBox2.Text = item.GetAllValues();
				base.SetAttributeValue(this.criteriaValueBox2, item.GetAllValues());
				break;
			case ListItem.ItemType.WEIGHT:
				this.labelTextBox7.Text = item.GetAllValues();
				base.SetAttributeValue(this.labelTextBox7, item.GetAllValues());
				break;
			case ListItem.ItemType.WEIGHT_SUM:
				this.criteriaValueBox1.Text = item.GetAllValues();
				base.SetAttributeValue(this.criteriaValueBox1, item.GetAllValues());
				break;
			case ListItem.ItemType.PART_PHASE:
				this.labelTextBox5.Text = item.GetAllValues();
				base.SetAttributeValue(this.labelTextBox5, item.GetAllValues());
				break;
			case ListItem.ItemType.VIEW_TOP_START:
				this.infoBox8.Text = item.GetAllValues();
				base.SetAttributeValue(this.infoBox8, item.GetAllValues());
				break;
			case ListItem.ItemType.VIEW_TOP_END:
				this.infoBox7.Text = item.GetAllValues();
				base.SetAttributeValue(this.infoBox7, item.GetAllValues());
				break;
			case ListItem.ItemType.VIEW_FRONT_START:
				this.infoBox6.Text = item.GetAllValues();
				base.SetAttributeValue(this.infoBox6, item.GetAllValues());
				break;
			case ListItem.ItemType.VIEW_FRONT_END:
				this.infoBox5.Text = item.GetAllValues();
				base.SetAttributeValue(this.infoBox5, item.GetAllValues());
				break;
			case ListItem.ItemType.VIEW_BOTTOM_START:
				this.infoBox4.Text = item.GetAllValues();
				base.SetAttributeValue(this.infoBox4, item.GetAllValues());
				break;
			case ListItem.ItemType.VIEW_BOTTOM_END:
				this.infoBox3.Text = item.GetAllValues();
				base.SetAttributeValue(this.infoBox3, item.GetAllValues());
				break;
			case ListItem.ItemType.VIEW_BACK_START:
				this.infoBox2.Text = item.GetAllValues();
				base.SetAttributeValue(this.infoBox2, item.GetAllValues());
				break;
			case ListItem.ItemType.VIEW_BACK_END:
				this.infoBox1.Text = item.GetAllValues();
				base.SetAttributeValue(this.infoBox1, item.GetAllValues());
				break;
			}
		}

		/// <summary>
		/// Appends the item's values to the first of the four row boxes that still has room, tried
		/// in the order angleFirstBox, angleSignBox, angleThirdBox, angleFourthBox, and returns
		/// false when none fits. For example, with 75 characters in the first box, a 10-character
		/// value gives 85, which is over 80, so it goes to the second box if that box holds 70
		/// characters or fewer.
		/// </summary>
		private bool AppendToRow(ListItem item)
		{
			string allValues = item.GetAllValues();
			// The limit is inclusive, so a box may reach exactly 80 characters. Nothing is
			// inserted between appended values, and a single value longer than 80 never fits
			// anywhere.
			int maxLength = 80;
			if (allValues.Length + this.angleFirstBox.Text.Length <= maxLength)
			{
				this.angleFirstBox.Text += allValues;
				base.SetAttributeValue(this.angleFirstBox, this.angleFirstBox.Text);
			}
			else if (allValues.Length + this.angleSignBox.Text.Length <= maxLength)
			{
				this.angleSignBox.Text += allValues;
				base.SetAttributeValue(this.angleSignBox, this.angleSignBox.Text);
			}
			else if (allValues.Length + this.angleThirdBox.Text.Length <= maxLength)
			{
				this.angleThirdBox.Text += allValues;
				base.SetAttributeValue(this.angleThirdBox, this.angleThirdBox.Text);
			}
			else if (allValues.Length + this.angleFourthBox.Text.Length <= maxLength)
			{
				this.angleFourthBox.Text += allValues;
				base.SetAttributeValue(this.angleFourthBox, this.angleFourthBox.Text);
			}
			else
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Sets exportDirectory to the model folder's Documents subfolder and creates a folder
		/// under it named by reportFileName. CreateDirectory also creates Documents when it is
		/// missing. Any failure is ignored, so later writes cannot assume the folder exists.
		/// </summary>
		private void EnsureOutputDirectory()
		{
			this.exportDirectory = Path.Combine(this.model.GetInfo().ModelPath,"Documents");
			string path = Path.Combine(this.exportDirectory, this.reportFileName);
			try
			{
				Directory.CreateDirectory(path);
			}
			catch
			{
			}
		}

		/// <summary>
		/// Fills in default output paths only while exportPathBox is empty, so a path the user
		/// typed or browsed is kept. Callers that want a fresh default must clear the box first, as
		/// OnReportTypeChanged does.
		/// </summary>
		private void UpdateOutputPath()
		{
			if (!string.IsNullOrEmpty(this.exportPathBox.Text))
			{
				return;
			}
			this.exportDirectory = Path.Combine(this.model.GetInfo().ModelPath,"Documents");
			string text = Path.Combine(this.exportDirectory, this.reportFileName);
			try
			{
				Directory.CreateDirectory(text);
			}
			catch
			{
			}
			// The folder named by reportFileName becomes the image output folder, while the report
			// file itself sits beside that folder in exportDirectory.
			this.exportImagesPath = text;
			// Excel format caches its path in exportFilePath using templateFileName, and
			// WebBrowser caches its path in alternateExportFile using configFileName. Any other
			// format sets only the image folder.
			if (this.reportFormat == Form1.ExportedReportFormats.Excel)
			{
				this.exportFilePath = Path.Combine(this.exportDirectory, this.templateFileName);
				this.exportPathBox.Text = this.exportFilePath;
				// The save dialog is pointed at the same folder and file name, so browsing starts
				// from the default path.
				this.exportSaveDialog.FileName = this.templateFileName;
				this.exportSaveDialog.InitialDirectory = this.exportDirectory;
				return;
			}
			if (this.reportFormat != Form1.ExportedReportFormats.WebBrowser)
			{
				return;
			}
			this.alternateExportFile = Path.Combine(this.exportDirectory, this.configFileName);
			this.exportPathBox.Text = this.alternateExportFile;
			this.exportSaveDialog.FileName = this.configFileName;
			this.exportSaveDialog.InitialDirectory = this.exportDirectory;
		}

        /// <summary>
        /// Looks up a control named from the index anywhere in the form tree; index 3 finds
        /// pictureBox3_. Visibility changes only when exactly one control matches; zero or several
        /// matches leave everything as it is.
        /// </summary>
        private void SetPictureVisible(int index, bool visible)
        {
            string name = "pictureBox" + index + "_";

            Control[] controls = Controls.Find(name, searchAllChildren: true);
            if (controls.Length == 1)
            {
                (controls[0] as PictureBox).Visible = visible;
            }
        }

		/// <summary>
		/// Restores eight saved criteria into both the beam set and the plate set of combo boxes,
		/// giving items[0] to items[7] to each set in the same order. The list needs at least eight
		/// entries, each a ListItem, or the index or the cast throws.
		/// </summary>
		private void BindComboBoxes(ArrayList items)
		{
			this.SelectListItem(this.firstCriteriumBeamBox, (ListItem)items[0]);
			this.SelectListItem(this.criteriumBox7, (ListItem)items[1]);
			this.SelectListItem(this.criteriumBox6, (ListItem)items[2]);
			this.SelectListItem(this.criteriumBox5, (ListItem)items[3]);
			this.SelectListItem(this.criteriumBox4, (ListItem)items[4]);
			this.SelectListItem(this.criteriumBox3, (ListItem)items[5]);
			this.SelectListItem(this.criteriumBox2, (ListItem)items[6]);
			this.SelectListItem(this.criteriumBox1, (ListItem)items[7]);
			this.SelectListItem(this.firstCriteriumPlateBox, (ListItem)items[0]);
			this.SelectListItem(this.secondCriteriumPlateBox, (ListItem)items[1]);
			this.SelectListItem(this.sortKeyBox3, (ListItem)items[2]);
			this.SelectListItem(this.fourthCriteriumPlateBox, (ListItem)items[3]);
			this.SelectListItem(this.fifthCriteriumPlateBox, (ListItem)items[4]);
			this.SelectListItem(this.sixthCriteriumPlateBox, (ListItem)items[5]);
			this.SelectListItem(this.seventhCriteriumPlateBox, (ListItem)items[6]);
			this.SelectListItem(this.eighthCriteriumPlateBox, (ListItem)items[7]);
		}

		/// <summary>
		/// Selects the item when allItems contains it and stores the item's position in allItems as
		/// the attribute; otherwise it falls back to the first entry and stores 0. The stored index
		/// is taken from allItems, not from the combo box's own list.
		/// </summary>
		private void SelectListItem(ComboBox comboBox, ListItem item)
		{
			if (this.allItems.Contains(item))
			{
				comboBox.SelectedItem = item;
				base.SetAttributeValue(comboBox, this.allItems.IndexOf(item));
				return;
			}
			comboBox.SelectedIndex = 0;
			base.SetAttributeValue(comboBox, 0);
		}

		/// <summary>
		/// Gives every combo box its own ArrayList copy. Boxes bound to one shared list would share
		/// a binding position, so a selection in one would move all the others. Beam boxes get the
		/// copy after RemoveFaceAreaNetto; plate boxes get copies of allItems.
		/// </summary>
		private void BindItemSources()
		{
			ArrayList arrayList = new ArrayList(this.allItems);
			this.RemoveFaceAreaNetto(ref arrayList);
			this.firstCriteriumBeamBox.DataSource = new ArrayList(arrayList);
			this.criteriumBox7.DataSource = new ArrayList(arrayList);
			this.criteriumBox6.DataSource = new ArrayList(arrayList);
			this.criteriumBox5.DataSource = new ArrayList(arrayList);
			this.criteriumBox4.DataSource = new ArrayList(arrayList);
			this.criteriumBox3.DataSource = new ArrayList(arrayList);
			this.criteriumBox2.DataSource = new ArrayList(arrayList);
			this.criteriumBox1.DataSource = new ArrayList(arrayList);
			this.firstCriteriumPlateBox.DataSource = new ArrayList(this.allItems);
			this.secondCriteriumPlateBox.DataSource = new ArrayList(this.allItems);
			this.sortKeyBox3.DataSource = new ArrayList(this.allItems);
			this.fourthCriteriumPlateBox.DataSource = new ArrayList(this.allItems);
			this.fifthCriteriumPlateBox.DataSource = new ArrayList(this.allItems);
			this.sixthCriteriumPlateBox.DataSource = new ArrayList(this.allItems);
			this.seventhCriteriumPlateBox.DataSource = new ArrayList(this.allItems);
			this.eighthCriteriumPlateBox.DataSource = new ArrayList(this.allItems);
		}

		/// <summary>
		/// Shows either the eight plate criteria boxes or the eight beam criteria boxes and hides
		/// the other set, so both branches set all sixteen. sortKeyBox3 belongs to the plate set.
		/// </summary>
		private void SetViewMode(bool showPlateCriteria)
		{
			if (showPlateCriteria)
			{
				this.firstCriteriumBeamBox.Visible = false;
				this.criteriumBox7.Visible = false;
				this.criteriumBox6.Visible = false;
				this.criteriumBox5.Visible = false;
				this.criteriumBox4.Visible = false;
				this.criteriumBox3.Visible = false;
				this.criteriumBox2.Visible = false;
				this.criteriumBox1.Visible = false;
				this.firstCriteriumPlateBox.Visible = true;
				this.secondCriteriumPlateBox.Visible = true;
				this.sortKeyBox3.Visible = true;
				this.fourthCriteriumPlateBox.Visible = true;
				this.fifthCriteriumPlateBox.Visible = true;
				this.sixthCriteriumPlateBox.Visible = true;
				this.seventhCriteriumPlateBox.Visible = true;
				this.eighthCriteriumPlateBox.Visible = true;
				return;
			}
			this.firstCriteriumPlateBox.Visible = false;
			this.secondCriteriumPlateBox.Visible = false;
			this.sortKeyBox3.Visible = false;
			this.fourthCriteriumPlateBox.Visible = false;
			this.fifthCriteriumPlateBox.Visible = false;
			this.sixthCriteriumPlateBox.Visible = false;
			this.seventhCriteriumPlateBox.Visible = false;
			this.eighthCriteriumPlateBox.Visible = false;
			this.firstCriteriumBeamBox.Visible = true;
			this.criteriumBox7.Visible = true;
			this.criteriumBox6.Visible = true;
			this.criteriumBox5.Visible = true;
			this.criteriumBox4.Visible = true;
			this.criteriumBox3.Visible = true;
			this.criteriumBox2.Visible = true;
			this.criteriumBox1.Visible = true;
		}

		/// <summary>
		/// Selects the NAME string in both source combo boxes. Any exception while doing so is
		/// dropped, so a failure here does not stop the caller.
		/// </summary>
		private void ResetSelections()
		{
			try
			{
				this.criteriumSourceAll.SelectedItem = "NAME";
				this.criteriumSource.SelectedItem = "NAME";
			}
			catch
			{
			}
		}

		/// <summary>
		/// Runs one export from start to finish: it prepares the folders, runs the exporter with
		/// both filters and the plate and beam flags, and builds the chosen output. The finally
		/// block saves the worksheet for Excel format. The lines after finally restore the work
		/// plane, commit, release the interop objects and may open the file.
		/// </summary>
		private void RunExport(Form1.ExportedReportFormats format)
		{
			// reportSucceeded turns false only for an unrecognised error message. saved turns true
			// only after SaveAs returns, and both must hold for the file to be opened at the end.
			bool reportSucceeded = true;
			bool saved = false;
			this.EnsureOutputDirectory();
			try
			{
				// Set to true before the run and checked after it, so only a change made while
				// RunReport runs stops the export here.
				this.numberingValid = true;
				// Detail level index 0 passes true as the metric flag; every other index passes
				// false.
				bool metric = this.detailLevelIndex == 0;
				this.exporter.RunReport(this.secondaryFilterText, this.primaryFilterText, this.exportPlatesCheck.Checked, this.exportBeamsAndColsCheck.Checked, metric);
				if (!this.numberingValid)
				{
					MessageBox.Show(this.localization.GetText("Skip"),this.localization.GetText(""),MessageBoxButtons.OK,MessageBoxIcon.Hand);
					this.ProgressSetProgress(0);
					this.SetProgressBarLabel(this.localization.GetText("StartingTo") + "...");
					this.setButtonText(this.localization.GetText("Report"));
					// Returning here still runs the finally block, but it skips the work-plane
					// restore, commit and ReleaseExcel after it.
					return;
				}
				// A new exporter is built on every run from the exporter's model, the form
				// obtained through getForm so that the call works off the UI thread, and the beam
				// width from ReportBuilder.
				this.excelExport = new Excel(this.exporter.Model, this.getForm(), ReportBuilder.BeamWidth);
				if (format == Form1.ExportedReportFormats.Excel)
				{
					this.excelExport.Export(this.HasUserDefinedItem());
					// finishExport is set only after a full sheet export; the WebBrowser path
					// never sets it.
					this.excelExport.finishExport = true;
				}
			    else if (format == Form1.ExportedReportFormats.WebBrowser)
			    {
			        // WebBrowser format writes images and an HTML report instead of a sheet, and
			        // opens the path in exportPathBox right away when autoNumberCheck is ticked.
			        // It is not opened again at the end, because saved stays false for this
			        // format.
			        this.excelExport.ExportImagesOnly(this.HasUserDefinedItem());
			        this.excelExport.ExportHtmlReport();
			        if (this.autoNumberCheck.Checked)
			        {
			            Process.Start(this.exportPathBox.Text);
			        }
			    }
				this.SetProgressBarLabel(this.localization.GetText("ReadyToUse") + "...");
				this.setButtonText(this.localization.GetText("Report"));
				// Filling the bar to its maximum marks the run as complete.
				this.ProgressSetProgress(this.getProgressMax());
			}
			catch (Exception ex)
			{
				this.ProgressSetProgress(0);
				this.SetProgressBarLabel(this.localization.GetText("StartingTo") + "...");
				this.setButtonText(this.localization.GetText("Report"));
				// A thread abort returns after the UI reset. The finally block still runs, and the
				// runtime rethrows the abort when this catch block ends, so the code after finally
				// does not run.
				if (ex.GetType().Equals(typeof(ThreadAbortException)))
				{
					return;
				}
				// Both messages are matched as exact strings, so changing the text where they are
				// thrown changes this branch. The start failure exits the application;
				// Application.Exit only closes the forms after this method returns, so the finally
				// block and cleanup run first. The cell-properties message is passed over without
				// clearing reportSucceeded. Any other message is shown and marks the report as
				// failed.
				if (ex.Message==("Could not start Excel: Ensure that Excel is installed and 'Microsoft Excel Object Library' is listed as a referenced library in the Tekla Structures editor."))
				{
					Application.Exit();
				}
				else if (ex.Message != ("Could not load excel sheet: Excel cell properties not defined."))
				{
					MessageBox.Show(ex.Message);
					reportSucceeded = false;
				}
			}
			finally
			{
				try
				{
					// Saving runs only for Excel format with an exporter present, and it runs even
					// when the export above threw, so a partly filled sheet can still be saved.
					if (format == Form1.ExportedReportFormats.Excel && this.excelExport != null)
					{
						// A path with invalid file-name characters shows the empty-location
						// message. An empty path passes this check and then skips saving without
						// any message.
						if (!this.HasInvalidFileNameChars(this.exportPathBox.Text))
						{
							string path = this.exportPathBox.Text;
							if (path.Length > 0)
							{
								// Repeats SaveAs until it succeeds or the user picks Cancel. Retry
								// rereads exportPathBox and tries again; Cancel leaves saved
								// false.
								while (!saved)
								{
									try
									{
										((Microsoft.Office.Interop.Excel._Worksheet) this.excelExport.xlWorkSheet).SaveAs(path, System.Type.Missing, System.Type.Missing, System.Type.Missing, System.Type.Missing, System.Type.Missing, System.Type.Missing, System.Type.Missing, System.Type.Missing, System.Type.Missing);
										saved = true;
										break;
									}
									catch
									{
										DialogResult dialogResult = MessageBox.Show(this.localization.GetText("ReportWasNotSaved"), this.localization.GetText("SaveFailed"), MessageBoxButtons.RetryCancel, MessageBoxIcon.Exclamation);
										if (dialogResult == DialogResult.Retry)
										{
											path = this.exportPathBox.Text;
											saved = false;
										}
										else
										{
											saved = false;
											break;
										}
									}
								}
							}
						}
						else
						{
							MessageBox.Show(this.localization.GetText("SaveLocIsEmptyStr"), "Save Failed", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
						}
					}
				}
				catch (Exception)
				{
				}
			}
			// Restores the work plane kept in savePlane and commits, so the model is left in the
			// coordinate system it had before the export. The returns inside try and catch skip
			// these three calls.
			this.model.GetWorkPlaneHandler().SetCurrentTransformationPlane(this.savePlane);
			this.model.CommitChanges();
			this.ReleaseExcel();
			// The file opens only when SaveAs succeeded, no unrecognised error occurred, the file
			// exists and autoNumberCheck is ticked.
			if (saved && reportSucceeded)
			{
				if (File.Exists(this.exportPathBox.Text))
				{
					if (this.autoNumberCheck.Checked)
					{
						Process.Start(new ProcessStartInfo(this.exportPathBox.Text)
						{
							WindowStyle = ProcessWindowStyle.Normal
						});
					}
				}
			}
		}

		/// <summary>
		/// Off the UI thread, the call goes through Invoke to GetThisForm, which returns this same
		/// instance, so the caller blocks until the UI thread runs it. On the UI thread it returns
		/// this directly.
		/// </summary>
		public Form1 getForm()
		{
			Form1.FormGetter method = new Form1.FormGetter(this.GetThisForm);
			if (this.GetThisForm().InvokeRequired)
			{
				return (Form1) base.Invoke(method);
			}
			return this;
		}

		/// <summary>
		/// Each public accessor from here on checks InvokeRequired on the control it touches. Off
		/// the UI thread it runs the matching private helper through Invoke, which blocks the
		/// calling thread until the UI thread has run it; on the UI thread it acts directly.
		/// </summary>
		public string getStatusText()
		{
			Form1.TextGetter method = new Form1.TextGetter(this.GetProgressLabel);
			string result;
			if (this.statusLabel.InvokeRequired)
			{
				result = (string) this.statusLabel.Invoke(method);
			}
			else
			{
				result = this.statusLabel.Text;
			}
			return result;
		}

		public int getProgressMax()
		{
			Form1.ValueGetter method = new Form1.ValueGetter(this.GetProgressMaxValue);
			int result;
			if (this.exportProgressBar.InvokeRequired)
			{
				result = (int) this.exportProgressBar.Invoke(method);
			}
			else
			{
				result = this.exportProgressBar.Maximum;
			}
			return result;
		}

		/// <summary>
		/// The bar and the label each get their own InvokeRequired check, because either one could
		/// need marshalling.
		/// </summary>
		public void invalidateProgress()
		{
			MethodInvoker method = new MethodInvoker(this.InvalidateProgressBar);
			if (this.exportProgressBar.InvokeRequired)
			{
				this.exportProgressBar.Invoke(method);
			}
			else
			{
				this.exportProgressBar.Invalidate();
			}
			if (this.statusLabel.InvokeRequired)
			{
				this.statusLabel.Invoke(new MethodInvoker(this.InvalidateProgressLabel));
				return;
			}
			this.statusLabel.Invalidate();
		}

		/// <summary>
		/// Advances the bar by its Step; PerformStep stops at Maximum rather than passing it.
		/// </summary>
		public void ProgressPerformStep()
		{
			MethodInvoker method = new MethodInvoker(this.PerformProgressBarStep);
			if (this.exportProgressBar.InvokeRequired)
			{
				this.exportProgressBar.Invoke(method);
				return;
			}
			this.exportProgressBar.PerformStep();
		}

		/// <summary>
		/// The run state is shown on browseExportButton. RunExport sets it back to the Report text
		/// on success, on a numbering stop and on an exception.
		/// </summary>
		public void setButtonText(string text)
		{
			Form1.TextSetter method = new Form1.TextSetter(this.SetButtonLabel);
			if (this.browseExportButton.InvokeRequired)
			{
				this.browseExportButton.Invoke(method, new object[]{ text});
				return;
			}
			this.browseExportButton.Text = text;
		}

		public void SetProgressBarLabel(string text)
		{
			Form1.TextSetter method = new Form1.TextSetter(this.SetProgressLabel);
			if (this.statusLabel.InvokeRequired)
			{
				this.statusLabel.Invoke(method, new object[]{ text});
				return;
			}
			this.statusLabel.Text = text;
		}

		/// <summary>
		/// A value outside Minimum..Maximum makes the progress bar throw, and Invoke carries that
		/// exception back to the calling thread.
		/// </summary>
		public void ProgressSetProgress(int value)
		{
			Form1.ValueSetter method = new Form1.ValueSetter(this.SetProgressValue);
			if (this.exportProgressBar.InvokeRequired)
			{
				this.exportProgressBar.Invoke(method, new object[]{ value});
				return;
			}
			this.exportProgressBar.Value = value;
		}

		/// <summary>
		/// When the new Maximum is below the current Value, the progress bar lowers Value to match.
		/// </summary>
		public void ProgressSetMax(int value)
		{
			Form1.ValueSetter method = new Form1.ValueSetter(this.SetProgressMaximum);
			if (this.exportProgressBar.InvokeRequired)
			{
				this.exportProgressBar.Invoke(method, new object[]{ value});
				return;
			}
			this.exportProgressBar.Maximum = value;
		}

		public void ProgressSetMin(int value)
		{
			Form1.ValueSetter method = new Form1.ValueSetter(this.SetProgressMinimum);
			if (this.exportProgressBar.InvokeRequired)
			{
				this.exportProgressBar.Invoke(method, new object[]{ value});
				return;
			}
			this.exportProgressBar.Minimum = value;
		}

		public void ProgressSetStep(int value)
		{
			Form1.ValueSetter method = new Form1.ValueSetter(this.SetProgressStep);
			if (this.exportProgressBar.InvokeRequired)
			{
				this.exportProgressBar.Invoke(method, new object[]{ value});
				return;
			}
			this.exportProgressBar.Step = value;
		}

		/// <summary>
		/// The private helpers below are the delegate targets that the public accessors above pass
		/// to Invoke; each reads or writes one property of one control.
		/// </summary>
		private Form1 GetThisForm()
		{
			return this;
		}

		private string GetProgressLabel()
		{
			return this.statusLabel.Text;
		}

		private int GetProgressValue()
		{
			return this.exportProgressBar.Value;
		}

		private int GetProgressMaxValue()
		{
			return this.exportProgressBar.Maximum;
		}

		private void InvalidateProgressLabel()
		{
			this.statusLabel.Invalidate();
		}

		private void InvalidateProgressBar()
		{
			this.exportProgressBar.Invalidate();
		}

		private void PerformProgressBarStep()
		{
			this.exportProgressBar.PerformStep();
		}

		private void SetButtonLabel(string text)
		{
			this.browseExportButton.Text = text;
		}

		private void SetProgressLabel(string text)
		{
			this.statusLabel.Text = text;
		}

		private void SetProgressValue(int value)
		{
			this.exportProgressBar.Value = value;
		}

		private void SetProgressMaximum(int value)
		{
			this.exportProgressBar.Maximum = value;
		}

		private void SetProgressMinimum(int value)
		{
			this.exportProgressBar.Minimum = value;
		}

		private void SetProgressStep(int value)
		{
			this.exportProgressBar.Step = value;
		}

		/// <summary>
		/// Moves first one place left and second one place right in rightPosition, then refreshes
		/// both displays. User-defined items are taken out of the row boxes and appended again;
		/// other items are rewritten into their own box with ShowItemValue. For example, first at 4
		/// and second at 3 become 3 and 4.
		/// </summary>
		private void SwapItemPositions(ref ListItem first, ref ListItem second)
		{
			if (first.userDefined && second.userDefined)
			{
				this.RemoveValueFromTextBoxes(first);
				this.RemoveValueFromTextBoxes(second);
				second.rightPosition = second.rightPosition + 1;
				first.rightPosition = first.rightPosition - 1;
				// AppendToRow adds at the end, so re-added items move to the end of the row text,
				// with first placed before second.
				this.AppendToRow(first);
				this.AppendToRow(second);
				return;
			}
			if (first.userDefined && !second.userDefined)
			{
				this.RemoveValueFromTextBoxes(first);
				second.rightPosition = second.rightPosition + 1;
				first.rightPosition = first.rightPosition - 1;
				this.AppendToRow(first);
				this.ShowItemValue(second);
				return;
			}
			if (!first.userDefined && second.userDefined)
			{
				this.RemoveValueFromTextBoxes(second);
				second.rightPosition = second.rightPosition + 1;
				first.rightPosition = first.rightPosition - 1;
				this.AppendToRow(second);
				this.ShowItemValue(first);
				return;
			}
			second.rightPosition = second.rightPosition + 1;
			first.rightPosition = first.rightPosition - 1;
			this.ShowItemValue(first);
			this.ShowItemValue(second);
		}

		/// <summary>
		/// Acts only while the tab at index 1 is selected. It rewrites entries 1 to 3 of
		/// materialSourceBox, each using its matching property box's text when that text is not
		/// empty and a part-number label otherwise. materialSourceBox must already hold at least
		/// four entries.
		/// </summary>
		private void UpdateSummaryItems(object sender, EventArgs e)
		{
			int selectedIndex = this.mainTabs.SelectedIndex;
			if (selectedIndex != 1)
			{
				return;
			}
			if (this.firstMaterialBox.Text != "")
			{
				this.materialSourceBox.Items[1]=( this.localization.GetText("Property") + " : " + this.firstMaterialBox.Text + " : " + this.localization.GetText("Operation") + " : K if IDF : Māj : Nūj");
			}
			else
			{
				this.materialSourceBox.Items[1]=( this.localization.GetText("PartNumber") + " : " + this.localization.GetText("Operation") + " : K if IDF : Māj : Nūj");
			}
			if (this.material2Box.Text != "")
			{
				this.materialSourceBox.Items[2]=( this.localization.GetText("Property") + " : " + this.material2Box.Text + " : " + this.localization.GetText("Value") + " : K if IDF : Māj : Nūj");
			}
			else
			{
				this.materialSourceBox.Items[2]=( this.localization.GetText("PartNumber") + " : " + this.localization.GetText("Value") + " : K if IDF : Māj : Nūj");
			}
			if (this.material1Box.Text != "")
			{
				this.materialSourceBox.Items[3]=( this.localization.GetText("Property") + " : " + this.material1Box.Text + " : " + this.localization.GetText("S_Unit") + " : K if IDF : Māj : Nūj");
				return;
			}
			this.materialSourceBox.Items[3]=( this.localization.GetText("PartNumber") + " : " + this.localization.GetText("S_Unit") + " : K if IDF : Māj : Nūj");
		}

		/// <summary>
		/// Ends the process at once with exit code 0, without the form-closing events that
		/// Application.Exit would raise.
		/// </summary>
		private void ExitApplication()
		{
			Environment.Exit(0);
		}

		/// <summary>
		/// Index 0 selects the Excel output. Every other index uses the alternate export file. The
		/// path is computed only when it has not been computed before, for the newly chosen format.
		/// </summary>
		private void OnReportTypeChanged(object sender, EventArgs e)
		{
			int selectedIndex = this.reportFormatBox.SelectedIndex;
			// UpdateReportFormat runs first so that reportFormat already matches the new index
			// when UpdateOutputPath, which branches on it, is called.
			this.UpdateReportFormat();
			if (selectedIndex != 0)
			{
				this.autoNumberCheck.Text = this.localization.GetText(ResourceStringTable.LookupString(19167));
				if (string.IsNullOrEmpty(this.alternateExportFile))
				{
					// UpdateOutputPath returns early when the box already has text, and the box
					// still shows the other format's path here.
					this.exportPathBox.Text = string.Empty;
					this.UpdateOutputPath();
				}
				// Whether computed just now or earlier, the cached path for the chosen format is
				// put into the box on every switch.
				this.exportPathBox.Text = this.alternateExportFile;
			}
			else
			{
				this.autoNumberCheck.Text = this.localization.GetText(ResourceStringTable.LookupString(19145));
				if (string.IsNullOrEmpty(this.exportFilePath))
				{
					this.exportPathBox.Text = string.Empty;
					this.UpdateOutputPath();
				}
				this.exportPathBox.Text = this.exportFilePath;
			}
			this.UpdateTemplateEnabled();
		}

		private void OnNoOpEvent(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Lists attribute files that match a wildcard pattern from the resource table, using a new
		/// Model connection, and loads them into templateBox.
		/// </summary>
		private void LoadAttributeFiles()
		{
			List<string> attributeFilesByWildcard = Form1.GetAttributeFilesByWildcard(new Model(), ResourceStringTable.LookupString(19190));
			this.FillComboBox(this.templateBox, attributeFilesByWildcard);
		}

		/// <summary>
		/// Refills the combo box and keeps its previous text only if that text is among the new
		/// entries. previousText is set to null as a found flag when an equal entry is added, and a
		/// value still left means the old text is gone, so the box text is blanked. A null list
		/// leaves the box empty with blank text. For example, old text "A" is kept with entries A
		/// and B and cleared with only B. The comparison is exact and case-sensitive.
		/// </summary>
		private void FillComboBox(ComboBox comboBox, List<string> files)
		{
			string previousText = comboBox.Text;
			comboBox.Items.Clear();
			try
			{
				if (files != null)
				{
					foreach (string current in files)
					{
						comboBox.Items.Add(current);
						if (previousText != null && previousText == current)
						{
							previousText = null;
						}
					}
				}
				if (previousText != null)
				{
					comboBox.Text = string.Empty;
				}
			}
			catch (Exception ex)
			{
				ex.ToString();
			}
		}
	}
}
