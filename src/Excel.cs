/*
 * Runs the image-only export for beams grouped from a report list, and keeps the export settings
 * in static properties that every instance shares. The constructor records the model path and
 * name, saves the thread culture and then replaces it. It then starts a hidden Excel instance
 * through COM and opens a new workbook and its active sheet. ExportImagesOnly resets the time
 * monitor and can run an external tool and wait for it. It then groups the beams and feeds every
 * part to a geometry interpreter, prepares the geometries and generates the images. Last, it
 * writes PNGs in two batches: the views first, then the cross-section profile.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using Tekla.Structures.Model;
using System.Windows.Forms;

namespace BranoTec
{
    public partial class Excel
    {
        public static float heightOfImageCellsMaximalValue;
        public static bool heightOfImageCellsValueChanged;

        /// <summary>
        /// Only ANGLE_OF_BEAM is tested, against angleCut in ExportImagesOnly; every other value,
        /// ANGLE_OF_CUT included, gives AngleType.AngleOfCut.
        /// </summary>
        public const int ANGLE_OF_BEAM = 1;
        public const int ANGLE_OF_CUT = 0;
        /// <summary>
        /// YES is 0 and NO is 1, the reverse of a bool-to-int conversion, so compare with these
        /// constants and never with (int)true.
        /// </summary>
        public const int NO = 1;
        public const int YES = 0;
        /// <summary>
        /// Set to false by the constructor.
        /// </summary>
        public bool finishExport;
        /// <summary>
        /// Holds the thread culture from before the constructor replaces it, so the previous
        /// culture stays available afterwards.
        /// </summary>
        public CultureInfo Oldci;
        public static double ScanLength;
        /// <summary>
        /// Must be assigned before ExportImagesOnly runs, because that method calls Contains on it;
        /// it holds ListItem.ItemType values, and Contains matches them with Equals.
        /// </summary>
        public static ArrayList selectedItems;
        /// <summary>
        /// The application, workbook and sheet are created together in the constructor; if any step
        /// fails, the application is quit and the exception is rethrown.
        /// </summary>
        public Microsoft.Office.Interop.Excel.Application xlApp;
        public Microsoft.Office.Interop.Excel.Workbook xlWorkBook;
        public Microsoft.Office.Interop.Excel.Worksheet xlWorkSheet;
        private const int TextPadding = 0x10;
        private const int ColumnWidth = 0x3a;
        private const int DefaultIndent = 1;
        private const int NoIndent = 0;
        private object missingValue = Missing.Value;
        private Tekla.Structures.Model.Model model;
        private string modelName;
        private Form1 mainForm;
        private string modelPath;
        /// <summary>
        /// Start resumes without a reset, so Elapsed adds up if ExportImagesOnly runs more than
        /// once on the same instance.
        /// </summary>
        private Stopwatch imageStopwatch;
        private Stopwatch setupWatch;
        private Stopwatch geometryStopwatch;
        private Stopwatch interpretStopwatch;
        private Stopwatch cleanupStopwatch;
        private Stopwatch exportStopwatch;
        private Stopwatch constructionWatch;
        /// <summary>
        /// The static backing fields are shared by every Excel instance, so a value set through one
        /// instance is seen by all.
        /// </summary>
        private static int angleCutValue;
        private static bool considerAssembliesValue;
        private static int decAngleValue;
        private static int decLengthValue;
        private static int decSurfaceValue;
        private static int decWeightValue;
        private static string defaultMaterialValue;
        private static bool exceptRectangleValue;
        private static bool exportBeamsAndColsValue;
        private static string exportPathFileValue;
        private static string exportPathImagesValue;
        private static bool exportPlatesValue;
        private static bool groupByFirstValue;
        private static double minProportionFactorValue;
        private static int nrAllObjectsValue;
        private static int pictureHeightValue;
        private static bool showAngleShapesValue;
        private static bool showSubTotalsValue;
        private static bool showTotalsValue;
        private static int verticalPixelsValue;
        private static int viewFontSizeValue;
        private static int viewHeightValue;
        private static int viewShowImagesOfValue;
        private static bool runML069ToolValue;
        private static string templateNameValue;

        /// <summary>
        /// Filled by GroupBeamsByKey; a group may hold a null list, and the export loop skips it.
        /// </summary>
        private Dictionary<string, List<BeamParameters>> beamParametersByGroup;
        private List<ViewScanType> viewScanTypes;

        /// <summary>
        /// Maps the cut filter to a selection type: 1 gives parts with an operation, 2 gives parts
        /// without one, and any other value, such as 0 or -1, gives all parts.
        /// </summary>
        public PartOperationSelectionTypes GetPartOperationTypeByCutSelection(int hasCuts)
        {
            switch (hasCuts)
            {
                case 1:
                    return PartOperationSelectionTypes.PartsWithOperation;

                case 2:
                    return PartOperationSelectionTypes.PartsWithoutOperation;
            }
            return PartOperationSelectionTypes.AllParts;
        }

        /// <summary>
        /// Only 0 gives PartsWithOperation; 1, 2 or any other value gives AllParts, so this mapping
        /// differs from the cut-based one above.
        /// </summary>
        public PartOperationSelectionTypes GetPartOperationTypeByViewSelection(int showImageOf)
        {
            if (showImageOf == 0)
            {
                return PartOperationSelectionTypes.PartsWithOperation;
            }
            return PartOperationSelectionTypes.AllParts;
        }

        /// <summary>
        /// Each construction overwrites the static ScanLength, so the last instance created sets it
        /// for all.
        /// </summary>
        public Excel(Tekla.Structures.Model.Model m, Form1 parentForm, double scanLength)
        {
            this.model = m;
            this.mainForm = parentForm;
            // Model path and name are read through two separate GetInfo calls.
            this.modelPath = m.GetInfo().ModelPath;
            this.modelName = m.GetInfo().ModelName;
            ScanLength = scanLength;
            // The list exists before ApplyPrecisionSettings and SetReportedViews run, so neither
            // call sees a null ViewScanTypes.
            this.ViewScanTypes = new List<ViewScanType>();
            this.finishExport = false;
            // Must run before the culture is replaced further down, or the saved value would
            // already be the new culture.
            this.Oldci = Thread.CurrentThread.CurrentCulture;
            this.ApplyPrecisionSettings();
            this.SetReportedViews();
            this.constructionWatch = new Stopwatch();
            this.interpretStopwatch = new Stopwatch();
            this.imageStopwatch = new Stopwatch();
            this.setupWatch = new Stopwatch();
            this.geometryStopwatch = new Stopwatch();
            this.cleanupStopwatch = new Stopwatch();
            this.exportStopwatch = new Stopwatch();
            try
            {
                // Creates Excel through its COM class id, which comes from the resource table; the
                // cast throws if the created object is not an Excel Application.
                this.xlApp = (Microsoft.Office.Interop.Excel.Application) Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid(ResourceStringTable.LookupString(17180))));
                // The culture changes inside the try, so if the workbook step fails afterwards,
                // the thread keeps the new culture and only Oldci holds the old one.
                System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(ResourceStringTable.LookupString(17347));
                // Passing Type.Missing adds a workbook built from Excel's default template.
                this.xlWorkBook = this.xlApp.Workbooks.Add(System.Type.Missing);
                // The "as" cast yields null when the active sheet is not a Worksheet, for example
                // a chart sheet, so xlWorkSheet can be null here without an exception.
                this.xlWorkSheet = this.xlWorkBook.ActiveSheet as Microsoft.Office.Interop.Excel.Worksheet;
                // The instance stays hidden; if a later step here throws, the catch closes it.
                this.xlApp.Visible = false;
            }
            catch (Exception exception)
            {
                // An Excel instance already started is closed before the failure is passed on.
                // Rethrowing with "throw exception" resets the stack trace to this line, so the
                // original failure point inside the COM call is not shown.
                if (this.xlApp != null)
                    this.xlApp.Quit();
                throw exception;
            }
        }

        /// <summary>
        /// Compared with ANGLE_OF_BEAM (1) in ExportImagesOnly to choose the angle type for the
        /// images.
        /// </summary>
        public static int angleCut
        {
            get
            {
                return angleCutValue;
            }
            set
            {
                angleCutValue = value;
            }
        }

        public static bool considerAssemblies
        {
            get
            {
                return considerAssembliesValue;
            }
            set
            {
                considerAssembliesValue = value;
            }
        }

        public static int decAngle
        {
            get
            {
                return decAngleValue;
            }
            set
            {
                decAngleValue = value;
            }
        }

        public static int decLength
        {
            get
            {
                return decLengthValue;
            }
            set
            {
                decLengthValue = value;
            }
        }

        public static int decSurface
        {
            get
            {
                return decSurfaceValue;
            }
            set
            {
                decSurfaceValue = value;
            }
        }

        public static int decWeight
        {
            get
            {
                return decWeightValue;
            }
            set
            {
                decWeightValue = value;
            }
        }

        public static string defaultMaterial
        {
            get
            {
                return defaultMaterialValue;
            }
            set
            {
                defaultMaterialValue = value;
            }
        }

        public static bool exceptRectangle
        {
            get
            {
                return exceptRectangleValue;
            }
            set
            {
                exceptRectangleValue = value;
            }
        }

        public static bool exportBeamsAndCols
        {
            get
            {
                return exportBeamsAndColsValue;
            }
            set
            {
                exportBeamsAndColsValue = value;
            }
        }

        /// <summary>
        /// ExportImagesOnly puts the time report in this path's directory; Path.GetDirectoryName
        /// returns null for a null or root-only value.
        /// </summary>
        public static string ExportPathFile
        {
            get
            {
                return exportPathFileValue;
            }
            set
            {
                exportPathFileValue = value;
            }
        }

        /// <summary>
        /// ExportImagesOnly sets this as GraphicExporter's ExportDirectory.
        /// </summary>
        public static string ExportPathImages
        {
            get
            {
                return exportPathImagesValue;
            }
            set
            {
                exportPathImagesValue = value;
            }
        }

        public static bool exportPlates
        {
            get
            {
                return exportPlatesValue;
            }
            set
            {
                exportPlatesValue = value;
            }
        }

        public static bool groupByFirst
        {
            get
            {
                return groupByFirstValue;
            }
            set
            {
                groupByFirstValue = value;
            }
        }

        public static double MinProportionFactor
        {
            get
            {
                return minProportionFactorValue;
            }
            set
            {
                minProportionFactorValue = value;
            }
        }

        public static int nrAllObjects
        {
            get
            {
                return nrAllObjectsValue;
            }
            set
            {
                nrAllObjectsValue = value;
            }
        }

        public static int PictureHeight
        {
            get
            {
                return pictureHeightValue;
            }
            set
            {
                pictureHeightValue = value;
            }
        }

        public static bool showAngleShapes
        {
            get
            {
                return showAngleShapesValue;
            }
            set
            {
                showAngleShapesValue = value;
            }
        }

        public static bool showSubTotals
        {
            get
            {
                return showSubTotalsValue;
            }
            set
            {
                showSubTotalsValue = value;
            }
        }

        public static bool showTotals
        {
            get
            {
                return showTotalsValue;
            }
            set
            {
                showTotalsValue = value;
            }
        }

        public static int VerticalPixels
        {
            get
            {
                return verticalPixelsValue;
            }
            set
            {
                verticalPixelsValue = value;
            }
        }

        /// <summary>
        /// ExportImagesOnly passes this as the interpreter's FontSize.
        /// </summary>
        public static int ViewFontSize
        {
            get
            {
                return viewFontSizeValue;
            }
            set
            {
                viewFontSizeValue = value;
            }
        }

        public static int ViewHeight
        {
            get
            {
                return viewHeightValue;
            }
            set
            {
                viewHeightValue = value;
            }
        }

        /// <summary>
        /// Read by GetPartOperationTypeByViewSelection's callers as the showImageOf argument, where
        /// 0 means parts with an operation.
        /// </summary>
        public static int ViewShowImagesOf
        {
            get
            {
                return viewShowImagesOfValue;
            }
            set
            {
                viewShowImagesOfValue = value;
            }
        }

        /// <summary>
        /// When true, ExportImagesOnly runs the external tool first and blocks until that process
        /// exits, before any geometry work starts.
        /// </summary>
        public static bool RunML069Tool
        {
            get
            {
                return runML069ToolValue;
            }
            set
            {
                runML069ToolValue = value;
            }
        }

        public static string TemplateName
        {
            get
            {
                return templateNameValue;
            }
            set
            {
                templateNameValue = value;
            }
        }

        private Dictionary<string, List<BeamParameters>> BeamParametersByGroup
        {
            get
            {
                return this.beamParametersByGroup;
            }
            set
            {
                this.beamParametersByGroup = value;
            }
        }

        private List<ViewScanType> ViewScanTypes
        {
            get
            {
                return this.viewScanTypes;
            }
            set
            {
                this.viewScanTypes = value;
            }
        }

        /// <summary>
        /// Forwards directly to RunExecutableInAppFolder.
        /// </summary>
        private void LaunchToolFromAppFolder()
        {
            this.RunExecutableInAppFolder();
        }

        /// <summary>
        /// Searches the folder of the entry assembly with a search pattern from the resource table
        /// and runs the first match with resource-defined arguments. Directory.GetFiles does not
        /// promise an order, so if several files match, the file system decides which one runs.
        /// Failures are shown in a message box and not rethrown, so the export goes on.
        /// </summary>
        private void RunExecutableInAppFolder()
        {
            try
        {
            // If GetEntryAssembly returns null, the NullReferenceException is caught below and
            // shown like any other error.
            string[] files = Directory.GetFiles(new FileInfo(Assembly.GetEntryAssembly().Location).Directory.ToString(), ResourceStringTable.LookupString(17353));
            if (files.Length > 0)
            {
                System.Diagnostics.Process process = new System.Diagnostics.Process()
                {
                    StartInfo = { FileName = files[0], Arguments = ResourceStringTable.LookupString(17394) }
                };
                process.Start();
                // Blocks the calling thread until the tool exits, so the export waits for it.
                process.WaitForExit();
                process.Dispose();
            }
            else
            {
                // No matching executable is shown to the user as a message, not raised as an
                // exception.
                MessageBox.Show(ResourceStringTable.LookupString(17401));
            }
        }
        catch (Exception ex)
        {
            // Shows the inner exception's message when there is one, one level deep only, or else
            // the exception's own message.
            MessageBox.Show((ex.InnerException ?? ex).Message);
        }
        }

        public void ExportHtmlReport()
        {
            // Hands the static template name and export file path to ExecuteScript.
            this.ExecuteScript(TemplateName, ExportPathFile);

        }

        /// <summary>
        /// Builds view and cross-section PNGs for the grouped beams; with commentsSelected the
        /// grouping also takes comments into account. Any exception is passed on to the caller,
        /// which tells the user.
        /// </summary>
        public void ExportImagesOnly(bool commentsSelected)
        {
            try
            {
                // The monitor is reset first so that times from an earlier export are not mixed
                // into this report.
                TimeMonitorManager.GetInstance().Reset();
                TimeMonitorManager.GetInstance().ReportPath = Path.GetDirectoryName(ExportPathFile);
                TimeMonitorManager.GetInstance().SetActiveTimeMonitor(ResourceStringTable.LookupString(17877));
                // The tool runs before the angle type and the GraphicExporter are set up, so
                // nothing it changes on disk can be seen by the steps that run before it.
                if (RunML069Tool) this.LaunchToolFromAppFolder();
                AngleType angleType = AngleType.AngleOfCut;
                if (angleCut == ANGLE_OF_BEAM)
                {
                    angleType = AngleType.AngleOfBeam;
                }
                // Initialize comes before ExportDirectory is set, so it cannot overwrite the
                // directory.
                GraphicExporter.GetInstance().Initialize();
                GraphicExporter.GetInstance().ExportDirectory = ExportPathImages;
                PartGeometryInterpreterManager interpreterManager = new PartGeometryInterpreterManager();
                interpreterManager.DimensionAreaThickness = 120.0;
                interpreterManager.BorderAreaThickness = 3.0;
                interpreterManager.ExtraAreaWidth = 300.0;
                interpreterManager.FontSize = ViewFontSize;
                List<ViewScanType> items = new List<ViewScanType>();
                List<ViewScanType> profileScanTypes = new List<ViewScanType>();
                List<ViewScanType> allScanTypes = new List<ViewScanType>();
                // Copies the view list so that this export's list is separate from the
                // ViewScanTypes field.
                items.AddRange(this.ViewScanTypes);
                // Cross-section images are only requested when that report item is selected;
                // otherwise profileScanTypes stays empty and the second export has nothing to do.
                if (selectedItems.Contains(ListItem.ItemType.CROSS_SECTION_IMAGES))
                {
                    profileScanTypes.Add(ViewScanType.Profile);
                }
                // Rebuilds BeamParametersByGroup from the report's beam list before it is read in
                // the loop below.
                this.GroupBeamsByKey(ReportBuilder.BeamList, commentsSelected);
                foreach (KeyValuePair<string, List<BeamParameters>> pair in this.BeamParametersByGroup)
                {
                    // Null groups are skipped; groups with lists add each of their parts with its
                    // saw and bevel data, position and size.
                    if (pair.Value != null)
                    {
                        foreach (BeamParameters parameters in pair.Value)
                        {
                            interpreterManager.AddPart(parameters.part, parameters.properties.SawAndBevelProperties, parameters.properties.Part_pos, parameters.properties.Width, parameters.properties.Height);
                        }
                    }
                }
                RepresentationParameter viewRepresentation = new RepresentationParameter();
                viewRepresentation.RepresentationType = PictureContentPurposeType.VIEW_PICTURE;
                viewRepresentation.OptimizeCrossSection = true;
                // The views come first and the profile goes last, so allScanTypes holds every
                // interpretation requested for each part.
                allScanTypes.AddRange(items);
                allScanTypes.AddRange(profileScanTypes);
                interpreterManager.AddRequestedInterpretations(allScanTypes, viewRepresentation);
                // One progress step per interpreter and scan type: for example, 10 interpreters
                // with 3 views plus the profile give 10 × 4 = 40 steps.
                int stepCount = interpreterManager.PartGeometryInterpretersSize * allScanTypes.Count;
                ProgressBarHandler.GetInstance().Reset(0, stepCount, 1, ResourceStringTable.LookupString(17322));
                // The geometry time covers both PrepareGeometries and CountGoverningArea, in that
                // order, so the governing area is counted on prepared geometry.
                this.geometryStopwatch.Start();
                interpreterManager.PrepareGeometries();
                interpreterManager.CountGoverningArea();
                this.geometryStopwatch.Stop();
                TimeMonitorManager.GetInstance().GetTimeMonitor(ResourceStringTable.LookupString(17895)).AddTimeToMonitoredIssue(ResourceStringTable.LookupString(16966), this.geometryStopwatch.Elapsed);
                this.imageStopwatch.Start();
                // The angle type chosen from angleCut is applied when the images are generated.
                interpreterManager.GenerateImages(GraphicExporter.GetInstance(), angleType);
                this.imageStopwatch.Stop();
                TimeMonitorManager.GetInstance().GetTimeMonitor(ResourceStringTable.LookupString(17895)).AddTimeToMonitoredIssue(ResourceStringTable.LookupString(16980), this.imageStopwatch.Elapsed);
                this.exportStopwatch.Start();
                // The progress bar is reset to the number of graphics queued by GenerateImages, so
                // both export batches count on one bar.
                ProgressBarHandler.GetInstance().Reset(0, GraphicExporter.GetInstance().NumberGraphicsToExport, 1, ResourceStringTable.LookupString(16999));
                // The views are written at 800×600 and the profile at 600×600; when cross-section
                // images are not selected, the second call gets an empty list.
                GraphicExporter.GetInstance().ExportImages(items, PictureContentPurposeType.VIEW_PICTURE, PicturePlacingPartinenceType.PNGS, 800, 600, string.Empty);
                GraphicExporter.GetInstance().ExportImages(profileScanTypes, PictureContentPurposeType.VIEW_PICTURE, PicturePlacingPartinenceType.PNGS, 600, 600, string.Empty);
                this.exportStopwatch.Stop();
                // The export time goes to the active monitor, while the geometry and image times
                // go to the monitor looked up by name above; these need not be the same monitor.
                TimeMonitorManager.GetInstance().GetActiveTimeMonitor().AddTimeToMonitoredIssue(ResourceStringTable.LookupString(17021), this.exportStopwatch.Elapsed);
            }
            catch
            {
                throw;
            }
        }
    }
}
