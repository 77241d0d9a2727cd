using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Tekla.Structures.Dialog;
using Tekla.Structures.Dialog.UIControls;

namespace BranoTec
{
    /// <summary>
    /// The designer part of the form: creates the controls, lays them out on the five tabs, names
    /// the attribute controls and wires the handlers.
    /// </summary>
    public partial class Form1 : ApplicationFormBase
    {
        StructuresExtender structuresExtender;

        /// <summary>
        /// The template files matching the pattern, by file name, from the model folder and then the
        /// system folders (advanced option XS_SYSTEM, separated by ';'), each name once.
        /// </summary>
        public static List<string> GetAttributeFilesByWildcard(Tekla.Structures.Model.Model model, string pattern)
        {
            string systemFolders = "";
            Tekla.Structures.TeklaStructuresSettings.GetAdvancedOption("XS_SYSTEM", ref systemFolders);
            List<string> folders = new List<string>();
            folders.Add(model.GetInfo().ModelPath);
            folders.AddRange(systemFolders.Split(';'));
            List<string> files = new List<string>();
            foreach (string folder in folders)
            {
                if (folder.Trim() == "" || !Directory.Exists(folder.Trim()))
                    continue;
                foreach (string file in Directory.GetFiles(folder.Trim(), pattern))
                {
                    if (!files.Contains(Path.GetFileName(file)))
                        files.Add(Path.GetFileName(file));
                }
            }
            return files;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region DESIGNER
        /// <summary>
        /// Gives a control its name and text and puts it at a fixed place on its parent.
        /// </summary>
        static T Put<T>(T control, Control parent, string name, string text, int x, int y, int width, int height) where T : Control
        {
            control.Name = name;
            control.Text = text;
            control.SetBounds(x, y, width, height);
            parent.Controls.Add(control);
            return control;
        }

        static Label Caption(Label label, Control parent, string name, string text, int x, int y, int width)
        {
            return Put(label, parent, name, text, x, y + 3, width, 18);
        }

        /// <summary>
        /// A drop-down list holding the given choices, the first one chosen.
        /// </summary>
        static ComboBox Choice(Control parent, string name, int x, int y, int width, params string[] items)
        {
            ComboBox box = Put(new ComboBox(), parent, name, "", x, y, width, 21);
            box.DropDownStyle = ComboBoxStyle.DropDownList;
            box.Items.AddRange(items);
            if (items.Length > 0)
                box.SelectedIndex = 0;
            return box;
        }

        /// <summary>
        /// A hidden box holding one item's state (or a row of user-defined items); the i-th one.
        /// </summary>
        TextBox State(string name, int i)
        {
            TextBox box = Put(new TextBox(), generalTab, name, "", 8 + (i % 10) * 62, 344 + (i / 10) * 22, 58, 20);
            box.Visible = false;
            return box;
        }

        static NumericUpDown Number(Control parent, string name, int x, int y)
        {
            NumericUpDown box = new NumericUpDown();
            box.Name = name;
            box.SetBounds(x, y, 60, 20);
            parent.Controls.Add(box);
            return box;
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.structuresExtender = new StructuresExtender();
            this.components.Add(this.structuresExtender);
            this.helpProvider = new HelpProvider();
            this.exportSaveDialog = new SaveFileDialog();
            this.exportOpenDialog = new OpenFileDialog();
            this.SuspendLayout();

            this.Name = "Form1";
            this.Text = ReportTitle;
            this.ClientSize = new System.Drawing.Size(660, 600);

            this.settingsSaveLoad = Put(new SaveLoad(), this, "settingsSaveLoad", "", 8, 4, 644, 32);
            this.mainTabs = Put(new TabControl(), this, "mainTabs", "", 8, 40, 644, 450);
            this.generalTab = new TabPage();
            this.criteriaTab = new TabPage();
            this.sortingTab = new TabPage();
            this.outputTab = new TabPage();
            this.shapesTab = new TabPage();
            foreach (TabPage page in new TabPage[] { generalTab, criteriaTab, sortingTab, outputTab, shapesTab })
                this.mainTabs.TabPages.Add(page);
            this.generalTab.Name = "generalTab";
            this.generalTab.Text = "General";
            this.criteriaTab.Name = "criteriaTab";
            this.criteriaTab.Text = "Criteria";
            this.sortingTab.Name = "sortingTab";
            this.sortingTab.Text = "Sorting";
            this.outputTab.Name = "outputTab";
            this.outputTab.Text = "Output";
            this.shapesTab.Name = "shapesTab";
            this.shapesTab.Text = "Shapes";

            this.exportProgressBar = Put(new ProgressBar(), this, "exportProgressBar", "", 8, 496, 644, 18);
            this.statusLabel = Put(new Label(), this, "statusLabel", "", 8, 518, 520, 18);
            this.fontSizeLabel = Put(new Label(), this, "fontSizeLabel", "", 8, 572, 300, 18);
            this.browseExportButton = Put(new Button(), this, "browseExportButton", "Report", 8, 542, 100, 26);
            this.cancelButton = Put(new Button(), this, "cancelButton", "Close", 552, 542, 100, 26);
            this.logoBox = Put(new PictureBox(), this, "logoBox", "", 540, 518, 112, 20);

            #region general: report items
            this.prefixLabel = Caption(new Label(), generalTab, "prefixLabel", "Available items", 8, 4, 240);
            this.suffixLabel = Caption(new Label(), generalTab, "suffixLabel", "Selected items", 296, 4, 240);
            this.availableItemsList = Put(new ListBox(), generalTab, "availableItemsList", "", 8, 28, 240, 300);
            this.moveRightButton = Put(new Button(), generalTab, "moveRightButton", ">", 256, 120, 32, 26);
            this.moveLeftButton = Put(new Button(), generalTab, "moveLeftButton", "<", 256, 160, 32, 26);
            this.selectedItemsList = Put(new ListBox(), generalTab, "selectedItemsList", "", 296, 28, 240, 300);
            this.moveAllRightButton = Put(new Button(), generalTab, "moveAllRightButton", "Up", 544, 120, 80, 26);
            this.moveAllLeftButton = Put(new Button(), generalTab, "moveAllLeftButton", "Down", 544, 160, 80, 26);

            int n = 0;
            this.amountBox = State("amountBox", n++);
            this.assemblyPosBox = State("assemblyPosBox", n++);
            this.crossSectionImagesBox = State("crossSectionImagesBox", n++);
            this.hasCutsBox = State("hasCutsBox", n++);
            this.hasHolesBox = State("hasHolesBox", n++);
            this.labelTextBox5 = State("labelTextBox5", n++);
            this.labelTextBox6 = State("labelTextBox6", n++);
            this.labelTextBox7 = State("labelTextBox7", n++);
            this.labelTextBox8 = State("labelTextBox8", n++);
            this.labelTextBox9 = State("labelTextBox9", n++);
            this.labelTextBox12 = State("labelTextBox12", n++);
            this.labelTextBox13 = State("labelTextBox13", n++);
            this.labelTextBox14 = State("labelTextBox14", n++);
            this.criteriaValueBox1 = State("criteriaValueBox1", n++);
            this.criteriaValueBox2 = State("criteriaValueBox2", n++);
            this.criteriaValueBox3 = State("criteriaValueBox3", n++);
            this.criteriaValueBox4 = State("criteriaValueBox4", n++);
            this.criteriaValueBox5 = State("criteriaValueBox5", n++);
            this.criteriaValueBox6 = State("criteriaValueBox6", n++);
            this.criteriaValueBox7 = State("criteriaValueBox7", n++);
            this.criteriaValueBox8 = State("criteriaValueBox8", n++);
            this.criteriaValueBox9 = State("criteriaValueBox9", n++);
            this.criteriaValueBox10 = State("criteriaValueBox10", n++);
            this.dimensionBox1 = State("dimensionBox1", n++);
            this.dimensionBox2 = State("dimensionBox2", n++);
            this.classAttrBox = State("classAttrBox", n++);
            this.anglesBox = State("anglesBox", n++);
            this.detailTextBox = State("detailTextBox", n++);
            this.infoBox1 = State("infoBox1", n++);
            this.infoBox2 = State("infoBox2", n++);
            this.infoBox3 = State("infoBox3", n++);
            this.infoBox4 = State("infoBox4", n++);
            this.infoBox5 = State("infoBox5", n++);
            this.infoBox6 = State("infoBox6", n++);
            this.infoBox7 = State("infoBox7", n++);
            this.infoBox8 = State("infoBox8", n++);
            this.angleFirstBox = State("angleFirstBox", n++);
            this.angleSignBox = State("angleSignBox", n++);
            this.angleThirdBox = State("angleThirdBox", n++);
            this.angleFourthBox = State("angleFourthBox", n++);
            #endregion

            #region criteria: which parts, default material
            this.exportBeamsAndColsCheck = Put(new CheckBox(), criteriaTab, "exportBeamsAndColsCheck", "Beams and columns", 8, 8, 160, 22);
            this.criteriumSourceAll = Put(new ComboBox(), criteriaTab, "criteriumSourceAll", "", 176, 8, 200, 21);
            this.exportPlatesCheck = Put(new CheckBox(), criteriaTab, "exportPlatesCheck", "Plates", 8, 36, 160, 22);
            this.criteriumSource = Put(new ComboBox(), criteriaTab, "criteriumSource", "", 176, 36, 200, 21);
            this.exportBeamsAndColsCheck.Checked = true;
            this.criteriumSource.Enabled = false;
            this.detailLevelLabel = Caption(new Label(), criteriaTab, "detailLevelLabel", "Plate detection", 8, 64, 160);
            this.detailLevelBox = Choice(criteriaTab, "detailLevelBox", 176, 64, 200, "Metric", "Imperial");
            this.detailTextLabel = Caption(new Label(), criteriaTab, "detailTextLabel", "Parts", 8, 92, 160);
            this.layoutBox = Choice(criteriaTab, "layoutBox", 176, 92, 200, "All parts", "Selected parts");
            this.unitLabel = Caption(new Label(), criteriaTab, "unitLabel", "Units", 8, 120, 160);
            this.unitSystemBox = Choice(criteriaTab, "unitSystemBox", 176, 120, 200, "Metric", "Imperial");
            this.groupingLabel = Caption(new Label(), criteriaTab, "groupingLabel", "Holes", 8, 148, 160);
            this.groupingBox = Choice(criteriaTab, "groupingBox", 176, 148, 200, "All parts", "Parts with holes", "Parts without holes");
            this.shapeSortLabel = Caption(new Label(), criteriaTab, "shapeSortLabel", "Operations", 8, 176, 160);
            this.shapeSortBox = Choice(criteriaTab, "shapeSortBox", 176, 176, 200, "All parts", "Parts with operations", "Parts without operations");
            this.includeSecondaryCheck = Put(new CheckBox(), criteriaTab, "includeSecondaryCheck", "Minimum length", 8, 204, 160, 22);
            this.lengthScaleBox = Put(new TextBox(), criteriaTab, "lengthScaleBox", "0", 176, 204, 80, 20);
            this.scaleLabel = Caption(new Label(), criteriaTab, "scaleLabel", "mm", 262, 204, 40);
            this.optionsGroup = Put(new GroupBox(), criteriaTab, "optionsGroup", "Part classes", 392, 8, 232, 136);
            this.showPartsCheck = Put(new CheckBox(), optionsGroup, "showPartsCheck", "Class filter 1", 12, 20, 200, 22);
            this.showMarksCheck = Put(new CheckBox(), optionsGroup, "showMarksCheck", "Class filter 2", 12, 48, 200, 22);
            this.showDimensionsCheck = Put(new CheckBox(), optionsGroup, "showDimensionsCheck", "Class filter 3", 12, 76, 200, 22);
            this.showLabelsCheck = Put(new CheckBox(), optionsGroup, "showLabelsCheck", "Class filter 4", 12, 104, 200, 22);

            this.materialSourceLabel = Caption(new Label(), criteriaTab, "materialSourceLabel", "Default material", 8, 248, 160);
            this.materialSourceBox = Choice(criteriaTab, "materialSourceBox", 176, 248, 448, "None", "Material 1", "Material 2", "Material 3");
            this.materialCatalog3 = Put(new MaterialCatalog(), criteriaTab, "materialCatalog3", "", 8, 280, 90, 24);
            this.firstMaterialBox = Put(new TextBox(), criteriaTab, "firstMaterialBox", "", 104, 280, 200, 20);
            this.columnMaterialCatalog = Put(new MaterialCatalog(), criteriaTab, "columnMaterialCatalog", "", 8, 310, 90, 24);
            this.material2Box = Put(new TextBox(), criteriaTab, "material2Box", "", 104, 310, 200, 20);
            this.beamMaterialCatalog = Put(new MaterialCatalog(), criteriaTab, "beamMaterialCatalog", "", 8, 340, 90, 24);
            this.material1Box = Put(new TextBox(), criteriaTab, "material1Box", "", 104, 340, 200, 20);
            #endregion

            #region sorting: eight levels, grouping and totals
            string[] order = { "Ascending", "Descending" };
            this.criteriaSectionLabel9 = Caption(new Label(), sortingTab, "criteriaSectionLabel9", "Criterion", 70, 4, 250);
            this.criteriaSectionLabel10 = Caption(new Label(), sortingTab, "criteriaSectionLabel10", "Order", 330, 4, 110);
            this.criteriaSectionLabel1 = Caption(new Label(), sortingTab, "criteriaSectionLabel1", "1.", 8, 28, 56);
            this.criteriaSectionLabel2 = Caption(new Label(), sortingTab, "criteriaSectionLabel2", "2.", 8, 56, 56);
            this.criteriaSectionLabel3 = Caption(new Label(), sortingTab, "criteriaSectionLabel3", "3.", 8, 84, 56);
            this.criteriaSectionLabel4 = Caption(new Label(), sortingTab, "criteriaSectionLabel4", "4.", 8, 112, 56);
            this.criteriaSectionLabel5 = Caption(new Label(), sortingTab, "criteriaSectionLabel5", "5.", 8, 140, 56);
            this.criteriaSectionLabel6 = Caption(new Label(), sortingTab, "criteriaSectionLabel6", "6.", 8, 168, 56);
            this.criteriaSectionLabel7 = Caption(new Label(), sortingTab, "criteriaSectionLabel7", "7.", 8, 196, 56);
            this.criteriaSectionLabel8 = Caption(new Label(), sortingTab, "criteriaSectionLabel8", "8.", 8, 224, 56);
            this.firstCriteriumBeamBox = Choice(sortingTab, "firstCriteriumBeamBox", 70, 28, 250);
            this.criteriumBox7 = Choice(sortingTab, "criteriumBox7", 70, 56, 250);
            this.criteriumBox6 = Choice(sortingTab, "criteriumBox6", 70, 84, 250);
            this.criteriumBox5 = Choice(sortingTab, "criteriumBox5", 70, 112, 250);
            this.criteriumBox4 = Choice(sortingTab, "criteriumBox4", 70, 140, 250);
            this.criteriumBox3 = Choice(sortingTab, "criteriumBox3", 70, 168, 250);
            this.criteriumBox2 = Choice(sortingTab, "criteriumBox2", 70, 196, 250);
            this.criteriumBox1 = Choice(sortingTab, "criteriumBox1", 70, 224, 250);
            this.firstCriteriumPlateBox = Choice(sortingTab, "firstCriteriumPlateBox", 70, 28, 250);
            this.secondCriteriumPlateBox = Choice(sortingTab, "secondCriteriumPlateBox", 70, 56, 250);
            this.sortKeyBox3 = Choice(sortingTab, "sortKeyBox3", 70, 84, 250);
            this.fourthCriteriumPlateBox = Choice(sortingTab, "fourthCriteriumPlateBox", 70, 112, 250);
            this.fifthCriteriumPlateBox = Choice(sortingTab, "fifthCriteriumPlateBox", 70, 140, 250);
            this.sixthCriteriumPlateBox = Choice(sortingTab, "sixthCriteriumPlateBox", 70, 168, 250);
            this.seventhCriteriumPlateBox = Choice(sortingTab, "seventhCriteriumPlateBox", 70, 196, 250);
            this.eighthCriteriumPlateBox = Choice(sortingTab, "eighthCriteriumPlateBox", 70, 224, 250);
            this.criteriaSourceBox8 = Choice(sortingTab, "criteriaSourceBox8", 330, 28, 110, order);
            this.criteriaSourceBox7 = Choice(sortingTab, "criteriaSourceBox7", 330, 56, 110, order);
            this.criteriaSourceBox6 = Choice(sortingTab, "criteriaSourceBox6", 330, 84, 110, order);
            this.criteriaSourceBox5 = Choice(sortingTab, "criteriaSourceBox5", 330, 112, 110, order);
            this.criteriaSourceBox4 = Choice(sortingTab, "criteriaSourceBox4", 330, 140, 110, order);
            this.criteriaSourceBox3 = Choice(sortingTab, "criteriaSourceBox3", 330, 168, 110, order);
            this.criteriaSourceBox2 = Choice(sortingTab, "criteriaSourceBox2", 330, 196, 110, order);
            this.criteriaSourceBox1 = Choice(sortingTab, "criteriaSourceBox1", 330, 224, 110, order);
            // SetPictureVisible finds the warning icon of level n by the name "pictureBox" + n + "_".
            this.criteriumIconBox1 = Put(new PictureBox(), sortingTab, "pictureBox1_", "", 448, 30, 16, 16);
            this.criteriumIconBox2 = Put(new PictureBox(), sortingTab, "pictureBox2_", "", 448, 58, 16, 16);
            this.criteriumIconBox3 = Put(new PictureBox(), sortingTab, "pictureBox3_", "", 448, 86, 16, 16);
            this.criteriumIconBox4 = Put(new PictureBox(), sortingTab, "pictureBox4_", "", 448, 114, 16, 16);
            this.criteriumIconBox5 = Put(new PictureBox(), sortingTab, "pictureBox5_", "", 448, 142, 16, 16);
            this.criteriumIconBox6 = Put(new PictureBox(), sortingTab, "pictureBox6_", "", 448, 170, 16, 16);
            this.criteriumIconBox7 = Put(new PictureBox(), sortingTab, "pictureBox7_", "", 448, 198, 16, 16);
            this.criteriumIconBox8 = Put(new PictureBox(), sortingTab, "pictureBox8_", "", 448, 226, 16, 16);
            foreach (PictureBox icon in new PictureBox[] { criteriumIconBox1, criteriumIconBox2, criteriumIconBox3, criteriumIconBox4, criteriumIconBox5, criteriumIconBox6, criteriumIconBox7, criteriumIconBox8 })
                icon.Visible = false;
            foreach (ComboBox plate in new ComboBox[] { firstCriteriumPlateBox, secondCriteriumPlateBox, sortKeyBox3, fourthCriteriumPlateBox, fifthCriteriumPlateBox, sixthCriteriumPlateBox, seventhCriteriumPlateBox, eighthCriteriumPlateBox })
                plate.Visible = false;
            this.groupByFirstLabel = Caption(new Label(), sortingTab, "groupByFirstLabel", "Groups", 8, 264, 56);
            this.groupByFirstCheck = Put(new CheckBox(), sortingTab, "groupByFirstCheck", "Group by the first criterion", 70, 264, 250, 22);
            this.showSubTotalsCheck = Put(new CheckBox(), sortingTab, "showSubTotalsCheck", "Subtotals", 90, 290, 230, 22);
            this.considerAssembliesCheck = Put(new CheckBox(), sortingTab, "considerAssembliesCheck", "Consider assemblies", 90, 316, 230, 22);
            this.showTotalsCheck = Put(new CheckBox(), sortingTab, "showTotalsCheck", "Totals", 70, 342, 250, 22);
            this.showSubTotalsCheck.Enabled = false;
            this.considerAssembliesCheck.Enabled = false;
            #endregion

            #region output: format, template, target file, part attributes
            this.outputGroup = Put(new GroupBox(), outputTab, "outputGroup", "Report", 8, 8, 616, 184);
            this.fileNameLabel = Caption(new Label(), outputGroup, "fileNameLabel", "Format", 12, 20, 120);
            this.reportFormatBox = Choice(outputGroup, "reportFormatBox", 140, 20, 200, "Excel", "Template report");
            this.templateLabel = Caption(new Label(), outputGroup, "templateLabel", "Template", 12, 48, 120);
            this.templateBox = Choice(outputGroup, "templateBox", 140, 48, 200);
            this.templateHintLabel = Caption(new Label(), outputGroup, "templateHintLabel", "(template report only)", 348, 48, 200);
            this.templateBox.Enabled = false;
            this.templateLabel.Enabled = false;
            this.exportPathLabel = Caption(new Label(), outputGroup, "exportPathLabel", "Target file", 12, 76, 120);
            this.exportPathBox = Put(new TextBox(), outputGroup, "exportPathBox", "", 140, 76, 420, 20);
            this.runButton = Put(new Button(), outputGroup, "runButton", "...", 566, 74, 36, 24);
            this.autoNumberCheck = Put(new CheckBox(), outputGroup, "autoNumberCheck", "Open after export", 140, 104, 300, 22);
            this.runMl069Label = Caption(new Label(), outputGroup, "runMl069Label", "Run ML069 first", 12, 132, 120);
            this.runMl069Box = Choice(outputGroup, "runMl069Box", 140, 132, 200, "Yes", "No");
            this.headerChoiceLabel = Caption(new Label(), outputTab, "headerChoiceLabel", "Write has-holes attribute", 8, 204, 180);
            this.headerChoiceBox = Choice(outputTab, "headerChoiceBox", 196, 204, 80, "Yes", "No");
            this.headerLabel = Caption(new Label(), outputTab, "headerLabel", "Attribute", 288, 204, 80);
            this.headerTextBox = Put(new TextBox(), outputTab, "headerTextBox", "", 372, 204, 200, 20);
            this.footerChoiceLabel = Caption(new Label(), outputTab, "footerChoiceLabel", "Write has-cuts attribute", 8, 232, 180);
            this.footerChoiceBox = Choice(outputTab, "footerChoiceBox", 196, 232, 80, "Yes", "No");
            this.footerLabel = Caption(new Label(), outputTab, "footerLabel", "Attribute", 288, 232, 80);
            this.footerTextBox = Put(new TextBox(), outputTab, "footerTextBox", "", 372, 232, 200, 20);
            #endregion

            #region shapes: decimals, angles, pictures
            this.dimensionsGroup = Put(new GroupBox(), shapesTab, "dimensionsGroup", "Decimals", 8, 8, 300, 136);
            this.lengthDecimalsLabel = Caption(new Label(), dimensionsGroup, "lengthDecimalsLabel", "Length", 12, 20, 120);
            this.lengthDecimalsBox = Number(dimensionsGroup, "lengthDecimalsBox", 140, 20);
            this.surfaceDecimalsLabel = Caption(new Label(), dimensionsGroup, "surfaceDecimalsLabel", "Surface", 12, 48, 120);
            this.surfaceDecimalsBox = Number(dimensionsGroup, "surfaceDecimalsBox", 140, 48);
            this.weightDecimalsLabel = Caption(new Label(), dimensionsGroup, "weightDecimalsLabel", "Weight", 12, 76, 120);
            this.weightDecimalsBox = Number(dimensionsGroup, "weightDecimalsBox", 140, 76);
            this.angleDecimalsLabel = Caption(new Label(), dimensionsGroup, "angleDecimalsLabel", "Angle", 12, 104, 120);
            this.angleDecimalsBox = Number(dimensionsGroup, "angleDecimalsBox", 140, 104);
            this.cutGroup = Put(new GroupBox(), shapesTab, "cutGroup", "Angles", 316, 8, 308, 136);
            this.angleCutLabel = Caption(new Label(), cutGroup, "angleCutLabel", "Angle shown", 12, 20, 110);
            this.angleCutBox = Choice(cutGroup, "angleCutBox", 128, 20, 168, "Angle of cut", "Angle of beam");
            this.angleShapesLabel = Caption(new Label(), cutGroup, "angleShapesLabel", "Square ends", 12, 48, 110);
            this.angleShapesBox = Choice(cutGroup, "angleShapesBox", 128, 48, 168, "Show", "Hide");
            this.rectangleExceptLabel = Caption(new Label(), cutGroup, "rectangleExceptLabel", "Except rectangles", 12, 76, 110);
            this.rectangleExceptBox = Choice(cutGroup, "rectangleExceptBox", 128, 76, 168, "No", "Yes");
            this.shapeGroup = Put(new GroupBox(), shapesTab, "shapeGroup", "Pictures", 8, 152, 300, 84);
            this.imageCountLabel = Caption(new Label(), shapeGroup, "imageCountLabel", "Height (rows)", 12, 20, 120);
            this.viewHeightBox = Choice(shapeGroup, "viewHeightBox", 140, 20, 148, "3", "4", "5", "6", "7", "8");
            this.viewImagesOfLabel = Caption(new Label(), shapeGroup, "viewImagesOfLabel", "Views of", 12, 48, 120);
            this.viewImagesOfBox = Choice(shapeGroup, "viewImagesOfBox", 140, 48, 148, "Parts with operations", "All parts");
            this.fontGroup = Put(new GroupBox(), shapesTab, "fontGroup", "Font size", 316, 152, 308, 84);
            this.viewFontSizeBox = Number(fontGroup, "viewFontSizeBox", 128, 20);
            #endregion

            // The attribute controls: saved and loaded by settingsSaveLoad, read and written through
            // GetAttributeValue and SetAttributeValue.
            foreach (Control control in new Control[] {
                amountBox, assemblyPosBox, crossSectionImagesBox, hasCutsBox, hasHolesBox,
                labelTextBox5, labelTextBox6, labelTextBox7, labelTextBox8, labelTextBox9,
                labelTextBox12, labelTextBox13, labelTextBox14,
                criteriaValueBox1, criteriaValueBox2, criteriaValueBox3, criteriaValueBox4, criteriaValueBox5,
                criteriaValueBox6, criteriaValueBox7, criteriaValueBox8, criteriaValueBox9, criteriaValueBox10,
                dimensionBox1, dimensionBox2, classAttrBox, anglesBox, detailTextBox,
                infoBox1, infoBox2, infoBox3, infoBox4, infoBox5, infoBox6, infoBox7, infoBox8,
                angleFirstBox, angleSignBox, angleThirdBox, angleFourthBox,
                firstCriteriumBeamBox, criteriumBox7, criteriumBox6, criteriumBox5,
                criteriumBox4, criteriumBox3, criteriumBox2, criteriumBox1,
                firstCriteriumPlateBox, secondCriteriumPlateBox, sortKeyBox3, fourthCriteriumPlateBox,
                fifthCriteriumPlateBox, sixthCriteriumPlateBox, seventhCriteriumPlateBox, eighthCriteriumPlateBox,
                criteriaSourceBox1, criteriaSourceBox2, criteriaSourceBox3, criteriaSourceBox4,
                criteriaSourceBox5, criteriaSourceBox6, criteriaSourceBox7, criteriaSourceBox8,
                groupByFirstCheck, showSubTotalsCheck, considerAssembliesCheck, showTotalsCheck,
                exportBeamsAndColsCheck, exportPlatesCheck, criteriumSourceAll, criteriumSource,
                layoutBox, unitSystemBox, groupingBox, shapeSortBox, includeSecondaryCheck, lengthScaleBox,
                showPartsCheck, showMarksCheck, showDimensionsCheck, showLabelsCheck,
                materialSourceBox, firstMaterialBox, material2Box, material1Box,
                reportFormatBox, autoNumberCheck, runMl069Box,
                headerChoiceBox, headerTextBox, footerChoiceBox, footerTextBox,
                lengthDecimalsBox, surfaceDecimalsBox, weightDecimalsBox, angleDecimalsBox,
                angleCutBox, angleShapesBox, rectangleExceptBox, viewHeightBox, viewImagesOfBox, viewFontSizeBox })
            {
                this.structuresExtender.SetAttributeName(control, control.Name);
            }

            // Handlers.
            this.Load += new EventHandler(this.LoadDefaultValues);
            this.FormClosing += new FormClosingEventHandler(this.StopWorkerThread);
            this.FormClosed += new FormClosedEventHandler(this.UnregisterTeklaEvents);
            this.mainTabs.SelectedIndexChanged += new EventHandler(this.UpdateSummaryItems);
            this.settingsSaveLoad.SaveClicked += new EventHandler(this.RenumberSelectedItems);
            this.settingsSaveLoad.SaveClicked += new EventHandler(this.OnSettingsSaveClick);
            this.settingsSaveLoad.AttributesSaved += new EventHandler(this.OnNoOpEvent);
            this.settingsSaveLoad.LoadClicked += new EventHandler(this.OnNoOp);
            this.settingsSaveLoad.AttributesLoaded += new EventHandler(this.OnAttributesLoaded);
            this.settingsSaveLoad.AttributesLoaded += new EventHandler(this.LocalizeForm);
            this.availableItemsList.DoubleClick += new EventHandler(this.OnAvailableItemsDoubleClick);
            this.selectedItemsList.DoubleClick += new EventHandler(this.OnSelectedItemsDoubleClick);
            this.moveRightButton.Click += new EventHandler(this.OnAddItemClick);
            this.moveLeftButton.Click += new EventHandler(this.RemoveSelected);
            this.moveAllRightButton.Click += new EventHandler(this.MoveSelectedUp);
            this.moveAllLeftButton.Click += new EventHandler(this.MoveSelectedDown);
            this.exportBeamsAndColsCheck.CheckedChanged += new EventHandler(this.SyncEnabledWithCheckbox);
            this.exportPlatesCheck.CheckedChanged += new EventHandler(this.UpdateComboEnabledState);
            this.criteriumSourceAll.TextChanged += new EventHandler(this.OnFilterTextChanged);
            this.criteriumSource.TextChanged += new EventHandler(this.OnFilterTextChanged);
            this.criteriumSourceAll.SelectedIndexChanged += new EventHandler(this.OnFilterSelectionChanged);
            this.criteriumSource.SelectedIndexChanged += new EventHandler(this.OnFilterSelectionChanged);
            this.detailLevelBox.SelectedIndexChanged += new EventHandler(this.OnDetailIndexChanged);
            this.materialCatalog3.SelectionDone += new EventHandler(this.CopyMaterial3ToBox);
            this.columnMaterialCatalog.SelectionDone += new EventHandler(this.CopyMaterial2ToBox);
            this.beamMaterialCatalog.SelectionDone += new EventHandler(this.CopyMaterial1ToBox);
            this.groupByFirstCheck.CheckedChanged += new EventHandler(this.UpdateCheckboxStates);
            this.reportFormatBox.SelectedIndexChanged += new EventHandler(this.OnReportTypeChanged);
            this.runButton.Click += new EventHandler(this.BrowseExportPath);
            this.headerChoiceBox.SelectedIndexChanged += new EventHandler(this.UpdateHeaderTextEnabled);
            this.footerChoiceBox.SelectedIndexChanged += new EventHandler(this.UpdateFooterTextEnabled);
            // setButtonText switches this button between its run and cancel captions.
            this.browseExportButton.Click += new EventHandler(this.OnRunExportClick);
            this.cancelButton.Click += new EventHandler(this.OnCloseClick);

            this.ResumeLayout(false);
        }
        #endregion
    }
}
