/*
 * Implements a Tekla Structures dialog that collects report settings and runs the export on a
 * background STA thread. The items to list move from availableItems to selectedItems, and each
 * selected item's rightPosition records where it sits in the row. The eight criterium properties
 * resolve to plate combo boxes when exportPlatesCheck is checked, and to beam/column boxes
 * otherwise. When run is clicked, control values are copied into static members of Excel,
 * PropertyComparer and ReportBuilder, and ExportRequest.RunExport is started. While that thread is
 * alive, the same button cancels it, restores savePlane and releases Excel.
 */
using System;
using System.Threading;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Windows.Forms;

using Tekla.Structures;
using Tekla.Structures.Model;
using Tekla.Structures.Geometry3d;
using Tekla.Structures.Filtering;
using Tekla.Structures.Filtering.Categories;
using Tekla.Structures.Dialog;
using Tekla.Structures.Model.UI;
using TSM = Tekla.Structures.Model;
using TSD = Tekla.Structures.Datatype;
using System.Linq;
using System.Collections.Generic;

namespace BranoTec
{
	public partial class Form1 : ApplicationFormBase
	{
		/// <summary>
		/// Tekla event registration, unregistered when the dialog is closed through OnCloseClick.
		/// </summary>
		public Events _TSEvents;
		/// <summary>
		/// Transformation plane that the cancel path in OnRunExportClick restores and commits after
		/// aborting the export thread.
		/// </summary>
		public TransformationPlane savePlane;

		private const int FormatVersionMajor = 1;

		private const string ReportTitle = "CS Saw Report";
		private const string ExportFileBaseName = "BranoTec_export";
		private const int FormatVersionMinor = 2;
		
		// ##########################################################
		TeklaMainWindow mainWindow;
		// **********************************************************
		//langugage translation
		pelnovel.CSLocalization localization;
		Excel excelExport;	//excel object

		/// <summary>
		/// Folder the exporter works in; kept next to the two per-format target paths below.
		/// </summary>
		string exportDirectory;
		string exportImagesPath;
		/// <summary>
		/// Excel target path; BrowseExportPath writes it only while reportFormat is Excel.
		/// </summary>
		string exportFilePath;
		/// <summary>
		/// Web report target path; BrowseExportPath writes it for every format other than Excel.
		/// </summary>
		string alternateExportFile;
		/// <summary>
		/// Copied from criteriumSourceAll each time run is clicked, before the empty-selection
		/// check.
		/// </summary>
		string secondaryFilterText;
		/// <summary>
		/// Copied from criteriumSource each time run is clicked.
		/// </summary>
		string primaryFilterText;

		/// <summary>
		/// Mirrors detailLevelBox.SelectedIndex and is updated by OnDetailIndexChanged.
		/// </summary>
		int detailLevelIndex;
		/// <summary>
		/// Parallel to availableItemsList.Items: OnAddItemClick uses one list index for both, so
		/// the two must stay in the same order.
		/// </summary>
		ArrayList availableItems;
		ReportBuilder exporter;
		Model model;
		/// <summary>
		/// Items chosen for the report; their order here defines each item's rightPosition, as
		/// RenumberSelectedItems shows.
		/// </summary>
		ArrayList selectedItems;
		/// <summary>
		/// Receives user-defined items created in OnAddItemClick in addition to the built-in ones.
		/// </summary>
		ArrayList allItems;

		/// <summary>
		/// While this thread is alive, OnRunExportClick treats a click as cancel instead of
		/// starting a new export.
		/// </summary>
		Thread exportThread;

		/// <summary>
		/// Set by UpdateReportFormat and read by UpdateSaveFilter, UpdateTemplateEnabled and
		/// BrowseExportPath.
		/// </summary>
		ExportedReportFormats reportFormat;

		System.ComponentModel.IContainer components;
		SaveFileDialog exportSaveDialog;
		OpenFileDialog exportOpenDialog;
		Button browseExportButton;
		ProgressBar exportProgressBar;
		Label statusLabel;
		ComboBox unitSystemBox;
		Tekla.Structures.Dialog.UIControls.SaveLoad settingsSaveLoad;
		GroupBox outputGroup;
		Button runButton;
		Button cancelButton;
		TabControl mainTabs;
		TabPage generalTab;
		TabPage criteriaTab;
		TabPage outputTab;
		PictureBox logoBox;
		Label exportPathLabel;
		Label fileNameLabel;
		TextBox exportPathBox;
		Label unitLabel;
		ComboBox layoutBox;
		GroupBox optionsGroup;
		CheckBox showLabelsCheck;
		CheckBox showDimensionsCheck;
		CheckBox showMarksCheck;
		CheckBox showPartsCheck;
		HelpProvider helpProvider;
		TabPage sortingTab;
		ComboBox headerChoiceBox;
		Label headerChoiceLabel;
		Label headerLabel;
		Label footerLabel;
		TextBox footerTextBox;
		TextBox headerTextBox;
		ComboBox footerChoiceBox;
		Label footerChoiceLabel;
		CheckBox autoNumberCheck;
		Button moveRightButton;
		Button moveLeftButton;
		Button moveAllRightButton;
		Button moveAllLeftButton;
		ListBox selectedItemsList;
		ListBox availableItemsList;
		GroupBox dimensionsGroup;
		NumericUpDown angleDecimalsBox;
		Label angleDecimalsLabel;
		NumericUpDown weightDecimalsBox;
		Label weightDecimalsLabel;
		NumericUpDown surfaceDecimalsBox;
		Label surfaceDecimalsLabel;
		NumericUpDown lengthDecimalsBox;
		Label lengthDecimalsLabel;
		GroupBox shapeGroup;
		GroupBox cutGroup;
		ComboBox shapeSortBox;
		Label shapeSortLabel;
		ComboBox groupingBox;
		Label groupingLabel;
		TextBox hasCutsBox;
		TextBox hasHolesBox;
		TextBox crossSectionImagesBox;
		TextBox anglesBox;
		TextBox labelTextBox5;
		TextBox labelTextBox6;
		TextBox labelTextBox7;
		TextBox labelTextBox8;
		TextBox labelTextBox9;
		TextBox amountBox;
		TextBox assemblyPosBox;
		TextBox labelTextBox12;
		TextBox labelTextBox13;
		TextBox labelTextBox14;
		Label prefixLabel;
		Label suffixLabel;
		TextBox angleSignBox;
		TextBox angleFirstBox;
		TextBox angleThirdBox;
		TextBox angleFourthBox;
		ComboBox angleCutBox;
		Label angleCutLabel;
		ComboBox rectangleExceptBox;
		Label rectangleExceptLabel;
		ComboBox angleShapesBox;
		Label angleShapesLabel;
		ComboBox materialSourceBox;
		Label materialSourceLabel;
		Tekla.Structures.Dialog.UIControls.MaterialCatalog beamMaterialCatalog;
		Tekla.Structures.Dialog.UIControls.MaterialCatalog columnMaterialCatalog;
		Tekla.Structures.Dialog.UIControls.MaterialCatalog materialCatalog3;
		TextBox material1Box;
		TextBox material2Box;
		TextBox firstMaterialBox;
		TabPage shapesTab;
		Label criteriaSectionLabel1;
		Label criteriaSectionLabel2;
		ComboBox criteriaSourceBox1;
		ComboBox criteriumBox1;
		Label criteriaSectionLabel3;
		ComboBox criteriaSourceBox2;
		ComboBox criteriumBox2;
		Label criteriaSectionLabel4;
		ComboBox criteriaSourceBox3;
		ComboBox criteriumBox3;
		Label criteriaSectionLabel5;
		ComboBox criteriaSourceBox4;
		ComboBox criteriumBox4;
		Label criteriaSectionLabel6;
		ComboBox criteriaSourceBox5;
		ComboBox criteriumBox5;
		Label criteriaSectionLabel7;
		ComboBox criteriaSourceBox6;
		ComboBox criteriumBox6;
		Label criteriaSectionLabel8;
		ComboBox criteriaSourceBox7;
		ComboBox criteriumBox7;
		ComboBox criteriaSourceBox8;
		Label criteriaSectionLabel9;
		Label criteriaSectionLabel10;
		TextBox criteriaValueBox1;
		TextBox criteriaValueBox2;
		TextBox criteriaValueBox3;
		TextBox criteriaValueBox4;
		TextBox criteriaValueBox5;
		TextBox criteriaValueBox6;
		TextBox criteriaValueBox7;
		TextBox criteriaValueBox8;
		TextBox criteriaValueBox9;
		TextBox criteriaValueBox10;
		CheckBox showTotalsCheck;
		CheckBox showSubTotalsCheck;
		ComboBox firstCriteriumBeamBox;
		CheckBox groupByFirstCheck;
		Label groupByFirstLabel;
		CheckBox exportPlatesCheck;
		CheckBox exportBeamsAndColsCheck;
		PictureBox criteriumIconBox1;
		PictureBox criteriumIconBox2;
		PictureBox criteriumIconBox3;
		PictureBox criteriumIconBox4;
		PictureBox criteriumIconBox5;
		PictureBox criteriumIconBox6;
		PictureBox criteriumIconBox7;
		PictureBox criteriumIconBox8;
		TextBox dimensionBox1;
		TextBox dimensionBox2;
		TextBox classAttrBox;
		ComboBox criteriumSource;
		ComboBox criteriumSourceAll;
		Label detailLevelLabel;
		ComboBox detailLevelBox;
		TextBox detailTextBox;
		Label detailTextLabel;
		ComboBox viewHeightBox;
		GroupBox fontGroup;
		Label fontSizeLabel;
		Label imageCountLabel;
		NumericUpDown viewFontSizeBox;
		ComboBox viewImagesOfBox;
		Label viewImagesOfLabel;
		ComboBox eighthCriteriumPlateBox;
		ComboBox seventhCriteriumPlateBox;
		ComboBox sixthCriteriumPlateBox;
		ComboBox fifthCriteriumPlateBox;
		ComboBox fourthCriteriumPlateBox;
		ComboBox sortKeyBox3;
		ComboBox secondCriteriumPlateBox;
		ComboBox firstCriteriumPlateBox;
		CheckBox considerAssembliesCheck;
		TextBox infoBox1;
		TextBox infoBox2;
		TextBox infoBox3;
		TextBox infoBox4;
		TextBox infoBox5;
		TextBox infoBox6;
		TextBox infoBox7;
		TextBox infoBox8;
		ComboBox runMl069Box;
		Label runMl069Label;
		TextBox lengthScaleBox;
		CheckBox includeSecondaryCheck;
		Label scaleLabel;
		ComboBox reportFormatBox;
		Label templateLabel;
		Label templateHintLabel;
		ComboBox templateBox;

		public bool numberingValid = true;

		/// <summary>
		/// Name of the subfolder that OnRunExportClick creates beside the chosen export file.
		/// </summary>
		string reportFileName = ResourceStringTable.LookupString(20382);
		string templateFileName = ResourceStringTable.LookupString(20389);
		string configFileName = ResourceStringTable.LookupString(20407);

		private int faceAreaNettoIndex = -1;

		// **********************************************
		#region INITIALIZATION
		// **********************************************
		public Form1( TeklaMainWindow teklaMainWindow )
		{
			// The main window is stored before SetupOnLoad runs; the default constructor leaves it
			// null.
			mainWindow = teklaMainWindow;
			SetupOnLoad();
			// Localization is created only after SetupOnLoad returns, so the localization field is
			// still null while SetupOnLoad runs.
			localization = new pelnovel.CSLocalization(ResourceStringTable.LookupString(20041));
			localization.Localize(this);
		}

		//***************************************** default constructor
		public Form1()
		{
			// Same order as the other constructor, but without a main window.
			SetupOnLoad();
			localization = new pelnovel.CSLocalization(ResourceStringTable.LookupString(20041));
			localization.Localize(this);
		}

		public pelnovel.CSLocalization CSLocalization
		{
			get { return localization; }
		}

		/// <summary>
		/// Mapping for beam/column mode: First is firstCriteriumBeamBox, and Second to Eighth run
		/// backwards through criteriumBox7 down to criteriumBox1. In plate mode Third uses
		/// sortKeyBox3 and the others use the matching plate box. The check box is read on every
		/// access, so toggling it switches which box every property returns.
		/// </summary>
		public int EighthCriteriumIndex
		{
			get { return (exportPlatesCheck.Checked ? eighthCriteriumPlateBox.SelectedIndex : criteriumBox1.SelectedIndex); }
		}

		public ComboBox EighthCriterium
		{
			get { return (exportPlatesCheck.Checked ? eighthCriteriumPlateBox : criteriumBox1); }
		}

		/// <summary>
		/// A selection that is not a ListItem makes the cast throw, and the empty catch turns that
		/// into null; no selection also gives null.
		/// </summary>
		public ListItem EighthCriteriumItem
		{
			get
			{
				ListItem ret = null;
				try
				{
					if (exportPlatesCheck.Checked)
						ret = (ListItem)eighthCriteriumPlateBox.SelectedItem;
					else
						ret = (ListItem)criteriumBox1.SelectedItem;
				}
				catch { }
				return ret;
			}
		}

		public ComboBox FifthCriterium
		{
			get { return (exportPlatesCheck.Checked ? fifthCriteriumPlateBox : criteriumBox4); }
		}

		public int FifthCriteriumIndex
		{
			get { return (exportPlatesCheck.Checked ? fifthCriteriumPlateBox.SelectedIndex : criteriumBox4.SelectedIndex); }
		}

		public ListItem FifthCriteriumItem
		{

			get
			{
				ListItem ret = null;
				try
				{
					if (exportPlatesCheck.Checked)
						ret = (ListItem)fifthCriteriumPlateBox.SelectedItem;
					else
						ret = (ListItem)criteriumBox4.SelectedItem;
				}
				catch { }
				return ret;
			}

		}

		public ComboBox FirstCriterium
		{
			get { return (exportPlatesCheck.Checked ? firstCriteriumPlateBox : firstCriteriumBeamBox); }
		}

		public int FirstCriteriumIndex
		{
			get { return (exportPlatesCheck.Checked ? firstCriteriumPlateBox.SelectedIndex : firstCriteriumBeamBox.SelectedIndex); }
		}

		public ListItem FirstCriteriumItem
		{
			get
			{
				ListItem ret = null;
				try
				{
					if (exportPlatesCheck.Checked)
						ret = (ListItem)firstCriteriumPlateBox.SelectedItem;
					else
						ret = (ListItem)firstCriteriumBeamBox.SelectedItem;
				}
				catch { }
				return ret;
			}
		}

		public ComboBox FourthCriterium
		{
			get { return (exportPlatesCheck.Checked ? fourthCriteriumPlateBox : criteriumBox5); }
		}

		public int FourthCriteriumIndex
		{
			get { return (exportPlatesCheck.Checked ? fourthCriteriumPlateBox.SelectedIndex : criteriumBox5.SelectedIndex); }
		}

		public ListItem FourthCriteriumItem
		{
			get
			{
				ListItem ret = null;
				try
				{
					if (exportPlatesCheck.Checked)
						ret = (ListItem)fourthCriteriumPlateBox.SelectedItem;
					else
						ret = (ListItem)criteriumBox5.SelectedItem;
				}
				catch { }
				return ret;
			}
		}

		public ComboBox SecondCriterium
		{
			get { return (exportPlatesCheck.Checked ? secondCriteriumPlateBox : criteriumBox7); }
		}

		public int SecondCriteriumIndex
		{
			get { return (exportPlatesCheck.Checked ? secondCriteriumPlateBox.SelectedIndex : criteriumBox7.SelectedIndex); }
		}

		public ListItem SecondCriteriumItem
		{
			get
			{
				ListItem ret = null;
				try
				{
					if (exportPlatesCheck.Checked)
						ret = (ListItem)secondCriteriumPlateBox.SelectedItem;
					else
						ret = (ListItem)criteriumBox7.SelectedItem;
				}
				catch { }
				return ret;
			}
		}

		public ComboBox SeventhCriterium
		{
			get { return (exportPlatesCheck.Checked ? seventhCriteriumPlateBox : criteriumBox2); }
		}

		public int SeventhCriteriumIndex
		{
			get { return (exportPlatesCheck.Checked ? seventhCriteriumPlateBox.SelectedIndex : criteriumBox2.SelectedIndex); }
		}


		public ListItem SeventhCriteriumItem
		{
			get
			{
				ListItem ret = null;
				try
				{
					if (exportPlatesCheck.Checked)
						ret = (ListItem)seventhCriteriumPlateBox.SelectedItem;
					else
						ret = (ListItem)criteriumBox2.SelectedItem;
				}
				catch { }
				return ret;
			}
		}
		public ComboBox SixthCriterium
		{
			get { return (exportPlatesCheck.Checked ? sixthCriteriumPlateBox : criteriumBox3); }
		}

		public int SixthCriteriumIndex
		{
			get { return (exportPlatesCheck.Checked ? sixthCriteriumPlateBox.SelectedIndex : criteriumBox3.SelectedIndex); }
		}

		public ListItem SixthCriteriumItem
		{
			get
			{
				ListItem ret = null;
				try
				{
					if (exportPlatesCheck.Checked)
						ret = (ListItem)sixthCriteriumPlateBox.SelectedItem;
					else
						ret = (ListItem)criteriumBox3.SelectedItem;
				}
				catch { }
				return ret;
			}
		}

		public ComboBox ThirdCriterium
		{
			get { return (exportPlatesCheck.Checked ? sortKeyBox3 : criteriumBox6); }
		}

		public int ThirdCriteriumIndex
		{
			get { return (exportPlatesCheck.Checked ? sortKeyBox3.SelectedIndex : criteriumBox6.SelectedIndex); }
		}

		public ListItem ThirdCriteriumItem
		{
			get
			{
				ListItem ret = null;
				try
				{
					if (exportPlatesCheck.Checked)
						ret = (ListItem)sortKeyBox3.SelectedItem;
					else
						ret = (ListItem)criteriumBox6.SelectedItem;
				}
				catch { }
				return ret;
			}
		}

		protected override void OnShown(System.EventArgs e)
		{
			base.OnShown(e);

			// ApplyValidationMessages runs between the two SetControlsVisible calls, so it sees
			// the controls while they are visible.
			SetControlsVisible(true);
			ApplyValidationMessages();
			SetControlsVisible(false);
			// Items are loaded before SetViewMode, which gets the current plate check box state.
			TryLoadItems();

			SetViewMode(exportPlatesCheck.Checked);
		}
		// **********************************************
		#endregion

		void UpdateReportFormat() {
			// Index 0 means Excel; every other index means the web report.
			reportFormat = (reportFormatBox.SelectedIndex == 0 ? ExportedReportFormats.Excel : ExportedReportFormats.WebBrowser);
		}

		/// <summary>
		/// Reads reportFormat, so UpdateReportFormat must run first for the filter to match the
		/// current combo selection.
		/// </summary>
		void UpdateSaveFilter() {
			if (reportFormat == ExportedReportFormats.Excel)
				exportSaveDialog.Filter = ResourceStringTable.LookupString(20067);
			else
				exportSaveDialog.Filter = ResourceStringTable.LookupString(19973);
		}

		/// <summary>
		/// Templates apply only to the web report, so the template controls are disabled for Excel.
		/// </summary>
		void UpdateTemplateEnabled() {
			bool isWebReportSelected = (reportFormat == ExportedReportFormats.WebBrowser);

			templateBox.Enabled = isWebReportSelected;
			templateLabel.Enabled = isWebReportSelected;
		}

		/// <summary>
		/// Moves the selected available item to the selected list. The user-defined entry is the
		/// exception: it stays available and creates a new named item each time.
		/// </summary>
		void OnAddItemClick(Object sender, EventArgs e)
		{
			if (availableItemsList.Items.Count == 0)
				return;

			if (availableItemsList.SelectedItems.Count <= 0)
				return;

			if (availableItems == null)
				return;

			// The list box index is also used to index availableItems, which relies on the two
			// lists being parallel.
			int index = availableItemsList.SelectedIndex;
			ListItem item = (ListItem)availableItems[index];

			if (item.userDefined)
			{
				// Cancelling the dialog or entering empty text adds nothing.
				UserDefinedDialog dialog = new UserDefinedDialog(this);
				if (dialog.ShowDialog(this) != DialogResult.OK || dialog.GetText() == "")
					return;

				// The new item's position is the current count, e.g. 3 selected items give
				// position 3; AppendToRow must accept it or it is dropped.
				ListItem newItem = new ListItem(ListItem.ItemType.USER_DEFINED, dialog.GetText(), dialog.GetText(), 0, selectedItems.Count, true, true);
				if (!AppendToRow(newItem))
					return;

				selectedItems.Add(newItem);
				selectedItemsList.Items.Add(newItem);
				allItems.Add(newItem);
				// The criterium combo boxes are rebuilt so they can offer the new item, keeping
				// their selected indices.
				ApplyCriteriumSelection();
				return;
			}

			item.selected = true;
			// Position equals the count before the add, so it is the index the item gets in
			// selectedItemsList.
			item.rightPosition = selectedItemsList.Items.Count;
			ShowItemValue(item);
			selectedItemsList.Items.Add(availableItems[index]);
			selectedItems.Add(item);
			availableItems.RemoveAt(index);
			availableItemsList.Items.RemoveAt(index);

			// Keeps the selection at the same index, or on the last item when the removed one was
			// last: with 5 items and index 4 removed, 4 remain and index 3 is selected.
			if (availableItemsList.Items.Count > 0)
			{
				if (index < 0)
					availableItemsList.SelectedIndex = 0;
				else if (index < availableItemsList.Items.Count)
					availableItemsList.SelectedIndex = index;
				else
					availableItemsList.SelectedIndex = availableItemsList.Items.Count - 1;
			}

			SetRelatedControlsEnabled(item.type, true);
		}

		/// <summary>
		/// Saves the selected index of each active criterium box, rebuilds all lists with
		/// RefreshAll, then puts the indices back. Positions, not items, are restored, so each box
		/// keeps its position in the list. Only the set chosen by exportPlatesCheck is saved and
		/// restored.
		/// </summary>
		void ApplyCriteriumSelection()
		{
			int first = FirstCriteriumIndex;
			int second = SecondCriteriumIndex;
			int third = ThirdCriteriumIndex;
			int fourth = FourthCriteriumIndex;
			int fifth = FifthCriteriumIndex;
			int sixth = SixthCriteriumIndex;
			int seventh = SeventhCriteriumIndex;
			int eighth = EighthCriteriumIndex;

			RefreshAll();

			FirstCriterium.SelectedIndex = first;
			SecondCriterium.SelectedIndex = second;
			ThirdCriterium.SelectedIndex = third;
			FourthCriterium.SelectedIndex = fourth;
			FifthCriterium.SelectedIndex = fifth;
			SixthCriterium.SelectedIndex = sixth;
			SeventhCriterium.SelectedIndex = seventh;
			EighthCriterium.SelectedIndex = eighth;
		}

		/// <summary>
		/// Gives each selected item its index in selectedItems and redisplays only items whose
		/// position changed. For example, after the second of three is removed, the third goes from
		/// 2 to 1.
		/// </summary>
		void RenumberSelectedItems(Object sender, EventArgs e)
		{
			int position = 0;
			foreach (ListItem item in selectedItems)
			{
				if (item.rightPosition != position)
				{
					item.rightPosition = position;
					ShowItemValue(item);
				}
				position++;
			}
		}

		//******************************************************* Save Path and Name *************************************************
		void BrowseExportPath(Object sender, EventArgs e)
		{
			UpdateSaveFilter();

			if(exportSaveDialog.ShowDialog(this) == DialogResult.OK)
			{
				exportPathBox.Text = exportSaveDialog.FileName;
				// Excel and web report targets are kept in separate fields, so switching format does not
				// overwrite the other format's path.
				if (reportFormat == ExportedReportFormats.Excel)
					exportFilePath = exportSaveDialog.FileName;
				else
					alternateExportFile = exportSaveDialog.FileName;
			}

			// Focus returns to the path box whether or not the dialog was confirmed.
			exportPathBox.Select();
		}

		//***************************** Run report generation thread *******************************
		void OnRunExportClick(Object sender, EventArgs e)
		{
			// An empty path or a drive root has no folder to combine with, and then none is made here.
			try
			{
				// For a file chosen in folder D, the folder created is D combined with
				// reportFileName.
				String partOfPath = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(exportPathBox.Text), reportFileName);
				System.IO.Directory.CreateDirectory(partOfPath);
			}
			catch { }

			secondaryFilterText = criteriumSourceAll.Text;
			primaryFilterText = criteriumSource.Text;

			// With no items selected only a status message is shown; no settings are written and
			// no thread starts.
			if (selectedItems.Count == 0)
			{
				statusLabel.Text = localization.GetText(ResourceStringTable.LookupString(19996));
				return;
			}

			// All settings below are written to static members, so they are global to the export.
			// They are rewritten on every click, including a click that turns out to be a cancel
			// further down. The view height is the index plus 3, so index 0 gives 3.
			Excel.ViewHeight = viewHeightBox.SelectedIndex + 3;
			Excel.ViewFontSize = Int32.Parse(viewFontSizeBox.Text);
			Excel.ViewShowImagesOf = viewImagesOfBox.SelectedIndex;
			Excel.ExportPathFile = exportPathBox.Text;
			Excel.ExportPathImages = exportImagesPath;
			Excel.nrAllObjects = 1;
			Excel.decLength = (int)lengthDecimalsBox.Value;
			Excel.decSurface = (int)surfaceDecimalsBox.Value;
			Excel.decWeight = (int)weightDecimalsBox.Value;
			Excel.decAngle = (int)angleDecimalsBox.Value;
			Excel.angleCut = angleCutBox.SelectedIndex;
			// Excel gets a reference to the same selectedItems list, not a copy. The default
			// material comes from firstMaterialBox for index 1, material2Box for 2 and
			// material1Box for 3, and is empty for any other index.
			Excel.selectedItems = selectedItems;
			// material
			if (materialSourceBox.SelectedIndex == 1)
				Excel.defaultMaterial = firstMaterialBox.Text;
			else if (materialSourceBox.SelectedIndex == 2)
				Excel.defaultMaterial = material2Box.Text;
			else if (materialSourceBox.SelectedIndex == 3)
				Excel.defaultMaterial = material1Box.Text;
			else
				Excel.defaultMaterial = string.Empty;
			// run ML069 Drawing List?
			bool execute_ml069 = (runMl069Box.SelectedIndex == 0);
			// Index 0 of runMl069Box means run the tool; any other index means do not.
			if (execute_ml069)
				Excel.RunML069Tool = true;
			else
				Excel.RunML069Tool = false;
			// report options
			Excel.showAngleShapes =(angleShapesBox.SelectedIndex == 1? false : true);
			// Angle shapes are shown for every index except 1, while rectangles are excepted only
			// for index 1.
			Excel.exceptRectangle = (rectangleExceptBox.SelectedIndex == 1 ? true : false);
			Excel.groupByFirst = groupByFirstCheck.Checked;
			Excel.considerAssemblies = considerAssembliesCheck.Checked;
			Excel.showSubTotals = showSubTotalsCheck.Checked;
			Excel.showTotals = showTotalsCheck.Checked;
			Excel.exportBeamsAndCols = exportBeamsAndColsCheck.Checked;
			Excel.exportPlates = exportPlatesCheck.Checked;
			Excel.TemplateName = templateBox.SelectedItem as string;
			// The sort order is stored statically on PropertyComparer, so it applies to every
			// comparison made after this point.
			PropertyComparer.criteriumOrder = BuildSortCriteriaList();
			ReportBuilder.StartIndex = unitSystemBox.SelectedIndex;
			ReportBuilder.ReportMode = layoutBox.SelectedIndex;
			ReportBuilder.IncludeBeams = showPartsCheck.Checked;
			ReportBuilder.IncludeHoles = showMarksCheck.Checked;
			ReportBuilder.IncludeCuts = showDimensionsCheck.Checked;
			ReportBuilder.IncludeAssemblies = showLabelsCheck.Checked;
			ReportBuilder.HoleFilter = groupingBox.SelectedIndex;
			ReportBuilder.RowLimit = shapeSortBox.SelectedIndex;
			ReportBuilder.Decimals = headerChoiceBox.SelectedIndex;
			ReportBuilder.Orientation = footerChoiceBox.SelectedIndex;
			ReportBuilder.CheckLength = includeSecondaryCheck.Checked;
			// A comma is turned into a point and parsed with the invariant culture, so "1,5" and
			// "1.5" both give 1.5 whatever the system locale is; empty or non-numeric text gives 0,
			// no minimum length.
			double minimumLength;
			Double.TryParse(lengthScaleBox.Text.Replace(',', '.'), NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out minimumLength);
			ReportBuilder.MinimumLength = minimumLength;
			// An empty header text falls back to a resource default; UpdateHeaderTextEnabled
			// enables the box only for header choice 0.
			if (headerTextBox.Text == String.Empty)
				ReportBuilder.TemplateName = ResourceStringTable.LookupString(20021);
			else
				ReportBuilder.TemplateName = headerTextBox.Text;
			// An empty footer text likewise falls back to a resource default for OutputPath.
			if (footerTextBox.Text == String.Empty)
				ReportBuilder.OutputPath = ResourceStringTable.LookupString(20031);
			else
				ReportBuilder.OutputPath = footerTextBox.Text;
			// ****************************************

			if (exportPathBox.Text.Length > 0 && !HasInvalidFileNameChars(exportPathBox.Text))
				exportPathBox.Text = NormalizeSelectedFilePath(exportPathBox.Text);

			// The path is normalised only when it is non-empty and free of invalid characters. A
			// new ReportBuilder is created on every click, even one that cancels.
			exporter = new ReportBuilder(getForm());

			// A running export makes this button act as Cancel. The thread is aborted and waited
			// for, then the transformation plane saved in savePlane is restored and committed, Excel
			// is released, and the UI is reset. Without the restore, the model would be left in the
			// plane the export switched to.
			if (exportThread != null
			    && exportThread.IsAlive) {

				// Trigger working thread termination and wait for its end; meanwhile the dialog
				// keeps serving the thread's Invoke calls.
				exportThread.Abort();
				while (!exportThread.Join(50))
					Application.DoEvents();

				ReportBuilder.ReleaseComObject(exportThread);

				// Restore transformation plane.
				model.GetWorkPlaneHandler().SetCurrentTransformationPlane(savePlane);
				this.model.CommitChanges();

				ReleaseExcel();

				// Restore UI.
				SetProgressBarLabel(localization.GetText(ResourceStringTable.LookupString(20166)) + ResourceStringTable.LookupString(16530));
				setButtonText(localization.GetText(ResourceStringTable.LookupString(20181)));
				ProgressSetProgress(0);

				return; // STOP.
			}

			// create and start a thread
			ExportRequest request = new ExportRequest();
			request.Form = this;
			// The format is read straight from reportFormatBox here, not from the reportFormat
			// field.
			request.Format = (reportFormatBox.SelectedIndex == 0 ? ExportedReportFormats.Excel : ExportedReportFormats.WebBrowser);
			// The progress handler is given this form before the thread starts, so progress
			// reports have a parent from the start.
			ProgressBarHandler.GetInstance().SetParentForm(this);
			exportThread = new Thread(new ThreadStart(request.RunExport));
			// The apartment state must be set before Start; after Start it can no longer be
			// changed.
			exportThread.SetApartmentState(ApartmentState.STA);

			// The button text changes before Start, so it already reads as cancel while the thread
			// runs.
			setButtonText(localization.GetText(ResourceStringTable.LookupString(20193)));
			exportThread.Start();
		}

		void OnCloseClick(Object sender, EventArgs e)
		{
			// The form closes first; unregistering events afterwards ignores any exception.
			this.Close();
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

		void OnFilterTextChanged(Object sender, EventArgs e)
		{
			// The detail level box is disabled only when both filter boxes show the same resource
			// text; either one differing enables it.
			bool a = (criteriumSource.Text == ResourceStringTable.LookupString(20202));
			bool b = (criteriumSourceAll.Text == ResourceStringTable.LookupString(20202));

			if (a && b)
			{
				detailLevelBox.Enabled = false;
			}
			else
			{
				detailLevelBox.Enabled = true;
			}
		}

		private void OnDetailIndexChanged(object sender, EventArgs e)
		{
			detailLevelIndex = detailLevelBox.SelectedIndex;
		}

		void OnFilterSelectionChanged(Object sender, EventArgs e)
		{
			// Same rule as OnFilterTextChanged, applied when the selection changes instead of the
			// text.
			bool a = (criteriumSource.Text == ResourceStringTable.LookupString(20202));
			bool b = (criteriumSourceAll.Text == ResourceStringTable.LookupString(20202));

			if (a && b)
			{
				detailLevelBox.Enabled = false;
			}
			else
			{
				detailLevelBox.Enabled = true;
			}
		}

		void UpdateFooterTextEnabled(Object sender, EventArgs e)
		{
			// Footer choice 0 enables the free-text footer; every other choice disables it.
			if (footerChoiceBox.SelectedIndex == 0)
				footerTextBox.Enabled = true;
			else
				footerTextBox.Enabled = false;
		}

		void UpdateHeaderTextEnabled(Object sender, EventArgs e)
		{
			// Header choice 0 enables the free-text header; every other choice disables it.
			if (headerChoiceBox.SelectedIndex == 0)
				headerTextBox.Enabled = true;
			else
				headerTextBox.Enabled = false;
		}

		/// <summary>
		/// Returns true if any selected item's name equals the resource string; every item is
		/// checked, with no early exit.
		/// </summary>
		private bool HasUserDefinedItem()
		{
			bool have = false;
			foreach (ListItem item in selectedItems)
			{
				if (item.name == ResourceStringTable.LookupString(19776))
				{
					have = true;
				}
			}
			return have;
		}

		private bool HasInvalidFileNameChars(string path)
		{
			// The whole path is checked against invalid path characters, then only the file name
			// part against invalid file-name characters. Separators are invalid in file names but
			// allowed in the directory part, which is why only the name gets the second check.
			char[] invalidPathCharacters = System.IO.Path.GetInvalidPathChars();
			char[] invalidFilenameCharacters = System.IO.Path.GetInvalidFileNameChars();

			foreach (char c in invalidPathCharacters)
				if (path.Contains(c.ToString()))
					return true;

			string filename = System.IO.Path.GetFileName(path);

			foreach (char c in invalidFilenameCharacters)
				if (filename.Contains(c.ToString()))
					return true;

			return false;
		}

		/// <summary>
		/// Saving only removes duplicate criteria here; nothing else is written by this handler.
		/// </summary>
		void OnSettingsSaveClick(Object sender, EventArgs e)
		{
			RemoveDuplicateCriteria();
		}
	}
}
