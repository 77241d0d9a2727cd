/*
 * Builds a beam report in an Excel worksheet from grouped model parts, with rendered view and
 * cross-section images. Export runs the whole pipeline in one pass. First it regroups the beams.
 * It then registers every part with a geometry interpreter, prepares geometries and generates
 * images. It exports those images twice: once as PNG files and once as temporary report images.
 * Finally it writes one or more rows per beam with running totals, optional subtotals and a totals
 * row, and fills the sheet header. The helper methods translate combo box positions and selected
 * items into view types, decide whether two beams group together, and pad caption text.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Drawing;
using Tekla.Structures.Model;
using Tekla.Structures.Catalogs;
using Microsoft.Office.Interop.Excel;
using pelnovel;
using BranoTec;

namespace BranoTec
{
    public partial class Excel
    {
        /// <summary>
        /// Runs the export end to end. Timings go to the time monitors and progress goes to the
        /// progress bar, with the bar reset for each phase. On failure Excel is closed without
        /// saving. Temporary image files are removed in every case, including the early return when
        /// there are no groups.
        /// </summary>
        public void Export(bool commentsSelected)
        {
            // This flag is OR-ed into the totals condition below. While it stays false, the totals
            // row depends only on which quantity items are selected.
            bool forceTotals = false;
            try
            {
                if (RunML069Tool)
                {
                    LaunchToolFromAppFolder();
                }
                TimeMonitorManager timeMonitorManager = TimeMonitorManager.GetInstance();
                timeMonitorManager.Reset();
                TimeMonitorManager.GetInstance().ReportPath = Path.GetDirectoryName(ExportPathFile);
                ProgressBarHandler.GetInstance().Reset(0, 100, 1, ResourceStringTable.LookupString(17322));
                constructionWatch.Start();
                interpretStopwatch.Start();
                int beamGroupCount = 0;
                // Data rows begin at row 10. The header is filled afterwards from row 1, and row 7
                // is centered at the end.
                int row = 10;
                char mergeEndColumn = 'A';
                char alignStartColumn = 'A';
                char alignEndColumn = 'A';
                // The beam list is regrouped before counting groups, because GroupBeamsByKey works
                // on the regrouped list and fills the groups iterated below.
                ReportBuilder.BeamList = GroupBeamParameters(ReportBuilder.BeamList, commentsSelected);
                beamGroupCount = GroupBeamsByKey(ReportBuilder.BeamList, commentsSelected);
                // With zero groups the user gets a message and nothing is exported. This check
                // also keeps the progress step below from dividing by zero.
                if (beamGroupCount <= 0)
                {
                    MessageBox.Show(ResourceStringTable.LookupString(17024));
                    return;
                }
                int column = 1;
                int firstColumn = 2;
                int totalAmount = 0;
                double total1 = 0d;
                double total2 = 0d;
                double total3 = 0d;
                double total4 = 0d;
                double total5 = 0d;
                double total6 = 0d;
                double total7 = 0d;
                double total8 = 0d;
                double total9 = 0d;
                double total10 = 0d;
                double total11 = 0d;
                double total12 = 0d;
                double total13 = 0d;
                double total14 = 0d;
                float progress = 0f;
                // Each group is given six progress units across 100. For example, 5 groups give
                // 100 / 30, which is about 3.33 per step.
                float progressStep = 100f / (beamGroupCount * 6f);
                bool groupByUserDefined = false;
                ListItem firstItem;
                // Grouping by the user-defined field requires three things: groupByFirst is set,
                // the first selected item is USER_DEFINED, and its name matches the resource
                // string. Any other first item leaves the flag false.
                if (selectedItems.Count > 0)
                {
                    firstItem = selectedItems[0] as ListItem;
                    if (firstItem.type == ListItem.ItemType.USER_DEFINED && firstItem.name.Equals(ResourceStringTable.LookupString(16907)) && groupByFirst)
                    {
                        groupByUserDefined = true;
                    }
                }
                List<ListItem.ItemType> groupedItemTypes = new List<ListItem.ItemType>();
                groupedItemTypes.Add(ListItem.ItemType.USER_DEFINED);
                groupedItemTypes.Add(ListItem.ItemType.PROFILE);
                groupedItemTypes.Add(ListItem.ItemType.CROSS_SECTION_IMAGES);
                Excel.ActionWithListType listAction = Excel.ActionWithListType.USE;
                List<ListItem.ItemType> itemTypes = new List<ListItem.ItemType>();
                List<ListItem.ItemType> itemTypesWithoutProfile = new List<ListItem.ItemType>();
                AngleType angleType = AngleType.AngleOfCut;
                if (angleCut == ANGLE_OF_BEAM)
                {
                    angleType = AngleType.AngleOfBeam;
                }
                TimeMonitorManager.GetInstance().SetActiveTimeMonitor(ResourceStringTable.LookupString(17877));
                GraphicExporter.GetInstance().Initialize();
                GraphicExporter.GetInstance().ExportDirectory = ExportPathImages;
                // The margin, border and extra widths are fixed here. Only the font size follows
                // the ViewFontSize setting.
                PartGeometryInterpreterManager interpreterManager = new PartGeometryInterpreterManager();
                interpreterManager.DimensionAreaThickness = 120.0;
                interpreterManager.BorderAreaThickness = 3.0;
                interpreterManager.ExtraAreaWidth = 300.0;
                interpreterManager.FontSize = ViewFontSize;
                List<ViewScanType> viewScanTypes = new List<ViewScanType>();
                List<ViewScanType> profileScanTypes = new List<ViewScanType>();
                List<ViewScanType> allScanTypes = new List<ViewScanType>();
                viewScanTypes.AddRange(ViewScanTypes);
                // The profile scan is requested only when cross-section images are selected.
                // Otherwise profileScanTypes stays empty and its two image exports below have no
                // scan types.
                if (selectedItems.Contains(ListItem.ItemType.CROSS_SECTION_IMAGES))
                {
                    profileScanTypes.Add(ViewScanType.Profile);
                }
                // Every beam in every non-null group is registered as a part, so images exist for
                // all reported beams before any row is written.
                foreach (KeyValuePair<string, List<BeamParameters>> group in BeamParametersByGroup)
                {
                    if (group.Value != null)
                    {
                        foreach (BeamParameters beam in group.Value)
                        {
                            interpreterManager.AddPart(beam.part, beam.properties.SawAndBevelProperties, beam.properties.Part_pos, beam.properties.Width, beam.properties.Height);
                        }
                    }
                }
                RepresentationParameter viewRepresentation = new RepresentationParameter();
                viewRepresentation.RepresentationType = PictureContentPurposeType.VIEW_PICTURE;
                viewRepresentation.OptimizeCrossSection = true;
                RepresentationParameter angleCutRepresentation = new RepresentationParameter();
                angleCutRepresentation.RepresentationType = PictureContentPurposeType.ANGLE_CUT_PICTURE;
                angleCutRepresentation.OptimizeCrossSection = true;
                allScanTypes.AddRange(viewScanTypes);
                allScanTypes.AddRange(profileScanTypes);
                // Views and the optional profile scan are requested together, all with the
                // view-picture representation, so one interpretation pass covers both.
                interpreterManager.AddRequestedInterpretations(allScanTypes, viewRepresentation);
                interpretStopwatch.Stop();
                TimeMonitorManager.GetInstance().GetTimeMonitor(ResourceStringTable.LookupString(17895)).AddTimeToMonitoredIssue(ResourceStringTable.LookupString(16919), interpretStopwatch.Elapsed);
                geometryStopwatch.Start();
                // The progress bar is sized as parts times scan types. For example, 40 parts with
                // Front, Top and Profile give 120 steps.
                int stepCount = interpreterManager.PartGeometryInterpretersSize * allScanTypes.Count;
                ProgressBarHandler.GetInstance().Reset(0, stepCount, 1, ResourceStringTable.LookupString(17322));
                // Geometries are prepared and the governing area is counted before images are
                // generated with the chosen angle type.
                interpreterManager.PrepareGeometries();
                interpreterManager.CountGoverningArea();
                geometryStopwatch.Stop();
                TimeMonitorManager.GetInstance().GetTimeMonitor(ResourceStringTable.LookupString(17895)).AddTimeToMonitoredIssue(ResourceStringTable.LookupString(16966), geometryStopwatch.Elapsed);
                imageStopwatch.Start();
                interpreterManager.GenerateImages(GraphicExporter.GetInstance(), angleType);
                imageStopwatch.Stop();
                TimeMonitorManager.GetInstance().GetTimeMonitor(ResourceStringTable.LookupString(17895)).AddTimeToMonitoredIssue(ResourceStringTable.LookupString(16980), imageStopwatch.Elapsed);
                exportStopwatch.Start();
                ProgressBarHandler.GetInstance().Reset(0, GraphicExporter.GetInstance().NumberGraphicsToExport, 1, ResourceStringTable.LookupString(16999));
                // The first export writes PNG files into ExportPathImages: views at 800 by 600 and
                // profiles at 600 by 600, with no name prefix.
                GraphicExporter.GetInstance().ExportImages(viewScanTypes, PictureContentPurposeType.VIEW_PICTURE, PicturePlacingPartinenceType.PNGS, 800, 600, string.Empty);
                GraphicExporter.GetInstance().ExportImages(profileScanTypes, PictureContentPurposeType.VIEW_PICTURE, PicturePlacingPartinenceType.PNGS, 600, 600, string.Empty);
                exportStopwatch.Stop();
                TimeMonitorManager.GetInstance().GetActiveTimeMonitor().AddTimeToMonitoredIssue(ResourceStringTable.LookupString(17021), exportStopwatch.Elapsed);
                TimeMonitorManager.GetInstance().SetActiveTimeMonitor(ResourceStringTable.LookupString(16934));
                // Restart zeroes the elapsed time, so the second monitor records only the
                // report-image export.
                exportStopwatch.Restart();
                ProgressBarHandler.GetInstance().Reset(0, GraphicExporter.GetInstance().NumberGraphicsToExport, 1, ResourceStringTable.LookupString(16949));
                System.Drawing.Rectangle imageRectangle = ScaleRectangle(ViewHeight, Tools.BetterQualityReportImageResizeFactor);
                // Report images are sized from the scaled view height. A view gets half the
                // rectangle width, while a profile is square at the rectangle height. The
                // temporary prefix marks these files for removal in the finally block.
                GraphicExporter.GetInstance().ExportImages(viewScanTypes, PictureContentPurposeType.VIEW_PICTURE, PicturePlacingPartinenceType.REPORT_FILE, imageRectangle.Width / 2, imageRectangle.Height, Tools.PrefixNameTemporaryImageView);
                GraphicExporter.GetInstance().ExportImages(profileScanTypes, PictureContentPurposeType.VIEW_PICTURE, PicturePlacingPartinenceType.REPORT_FILE, imageRectangle.Height, imageRectangle.Height, Tools.PrefixNameTemporaryImageView);
                ProgressBarHandler.GetInstance().Reset(0, GraphicExporter.GetInstance().NumberGraphicsToExport, 1, ResourceStringTable.LookupString(16949));
                exportStopwatch.Stop();
                TimeMonitorManager.GetInstance().GetActiveTimeMonitor().AddTimeToMonitoredIssue(ResourceStringTable.LookupString(17021), exportStopwatch.Elapsed);
                setupWatch.Start();
                int beamCount = 0;
                // The total beam count sizes the row-writing progress bar, which advances once per
                // beam inside the loop below.
                foreach (KeyValuePair<string, List<BeamParameters>> group in BeamParametersByGroup)
                {
                    beamCount += group.Value.Count;
                }
                ProgressBarHandler.GetInstance().Reset(0, beamCount, 1, ResourceStringTable.LookupString(17104));
                foreach (KeyValuePair<string, List<BeamParameters>> group in BeamParametersByGroup)
                {
                    if (group.Value != null)
                    {
                        // The running totals are snapshotted at the start of each group so the
                        // subtotal is a difference. For example, an amount total of 12 before the
                        // group and 17 after gives a subtotal of 5.
                        int startAmount = totalAmount;
                        double start1 = total1;
                        double start2 = total2;
                        double start3 = total3;
                        double start4 = total4;
                        double start5 = total5;
                        double start6 = total6;
                        double start7 = total7;
                        double start8 = total8;
                        double start9 = total9;
                        double start10 = total10;
                        double start11 = total11;
                        double start12 = total12;
                        double start13 = total13;
                        double start14 = total14;
                        // The column is reset to 2 for each group. The totals label later goes one
                        // column to the left, in column 1.
                        column = firstColumn;
                        // When grouping by the user-defined field, each group's rows use the
                        // user-defined, profile and cross-section item types. Otherwise the list
                        // is empty. Both branches start the group in USE mode.
                        if (groupByUserDefined)
                        {
                            itemTypes.Clear();
                            itemTypes.AddRange(groupedItemTypes);
                            listAction = Excel.ActionWithListType.USE;
                        }
                        else
                        {
                            itemTypes.Clear();
                            listAction = Excel.ActionWithListType.USE;
                        }
                        string previousProfile = string.Empty;
                        foreach (BeamParameters beam in group.Value)
                        {
                            // A beam whose profile differs from the previous beam in the group is
                            // written without the PROFILE item. For profiles A, A, B, only the
                            // third row omits it. The first beam always uses the full list because
                            // previousProfile starts empty.
                            if (!string.IsNullOrEmpty(previousProfile) && !previousProfile.Equals(beam.properties.Profile))
                            {
                                itemTypesWithoutProfile.Clear();
                                itemTypesWithoutProfile.AddRange(itemTypes);
                                if (itemTypesWithoutProfile.Contains(ListItem.ItemType.PROFILE))
                                {
                                    itemTypesWithoutProfile.Remove(ListItem.ItemType.PROFILE);
                                }
                                WriteRowItems(ref row, ref progress, progressStep, beam, beam.Number, ref totalAmount, ref total1, ref total2, ref total3, ref total6, ref total5, ref total4, ref total7, ref total8, ref total9, ref total10, ref total13, ref total14, ref total11, ref total12, itemTypesWithoutProfile, listAction);
                            }
                            else
                            {
                                WriteRowItems(ref row, ref progress, progressStep, beam, beam.Number, ref totalAmount, ref total1, ref total2, ref total3, ref total6, ref total5, ref total4, ref total7, ref total8, ref total9, ref total10, ref total13, ref total14, ref total11, ref total12, itemTypes, listAction);
                            }
                            previousProfile = beam.properties.Profile;
                            // In user-defined grouping, the first beam of a group gets an extra
                            // row written in IGNORE mode. Because listAction then stays IGNORE
                            // until the next group resets it, this happens once per group.
                            if (groupByUserDefined && listAction == Excel.ActionWithListType.USE)
                            {
                                row++;
                                listAction = Excel.ActionWithListType.IGNORE;
                                WriteRowItems(ref row, ref progress, progressStep, beam, beam.Number, ref totalAmount, ref total1, ref total2, ref total3, ref total6, ref total5, ref total4, ref total7, ref total8, ref total9, ref total10, ref total13, ref total14, ref total11, ref total12, itemTypes, listAction);
                            }
                            ProgressBarHandler.GetInstance().PerformStep();
                        }
                        if (showSubTotals)
                        {
                            AddSelectedItemValues(row, totalAmount - startAmount, total1 - start1, total2 - start2, total5 - start5, total6 - start6, total3 - start3, total4 - start4, total7 - start7, total8 - start8, total9 - start9, total10 - start10, total11 - start11, total12 - start12, total13 - start13, total14 - start14, true);
                        }
                        // With grouping by first item, two rows are skipped and a merged range
                        // ends at a column derived from the selection count. With more than 3
                        // items, 8 items give 65 + 4 - 1 = 68, which is 'D'. With 3 or fewer, 3
                        // items give 65 + 3, also 'D'.
                        if (groupByFirst)
                        {
                            row += 2;
                            if (selectedItems.Count > 3)
                            {
                                mergeEndColumn = (char)(65 + selectedItems.Count / 2 - 1);
                            }
                            else
                            {
                                mergeEndColumn = (char)(65 + selectedItems.Count);
                            }
                            MergeRange(RangeKind.Merge, string.Format(ResourceStringTable.LookupString(17129), row), new ColumnAddress(row, mergeEndColumn).ToString());
                        }
                    }
                }
                // Both alignment columns are still 'A' at this point, so only column A of the
                // current row is left-aligned.
                xlWorkSheet.Range[new ColumnAddress(row, alignStartColumn).ToString(), new ColumnAddress(row, alignEndColumn).ToString()].HorizontalAlignment = XlHAlign.xlHAlignLeft;
                // The totals row is added only when showTotals is set and at least one amount,
                // length, surface, weight, volume or face-area item is selected.
                if ((forceTotals | selectedItems.Contains(ListItem.ItemType.AMOUNT) | selectedItems.Contains(ListItem.ItemType.LENGTH_NETTO) | selectedItems.Contains(ListItem.ItemType.LENGTH_GROSS) | selectedItems.Contains(ListItem.ItemType.SURFACE) | selectedItems.Contains(ListItem.ItemType.WEIGHT) | selectedItems.Contains(ListItem.ItemType.LENGTH_GROSS_SUM) | selectedItems.Contains(ListItem.ItemType.LENGTH_NETTO_SUM) | selectedItems.Contains(ListItem.ItemType.VOLUME) | selectedItems.Contains(ListItem.ItemType.VOLUME_SUM) | selectedItems.Contains(ListItem.ItemType.VOLUME_SUM) | selectedItems.Contains(ListItem.ItemType.SURFACE_SUM) | selectedItems.Contains(ListItem.ItemType.FACE_AREA_GROSS) | selectedItems.Contains(ListItem.ItemType.FACE_AREA_GROSS_SUM) | selectedItems.Contains(ListItem.ItemType.FACE_AREA_NETTO) | selectedItems.Contains(ListItem.ItemType.FACE_AREA_NETTO_SUM)) && showTotals)
                {
                    // The ANGLES item adds 7 columns to the merge width. For example, 5 items
                    // including ANGLES merge from column 65 to column 77 on the totals row.
                    int totalColumnCount = selectedItems.Count + (selectedItems.Contains(ListItem.ItemType.ANGLES) ? 7 : 0);
                    MergeRange(RangeKind.Merge, new ColumnAddress(row, 65).ToString(), new ColumnAddress(row, (ushort)(65 + totalColumnCount)).ToString());
                    xlWorkSheet.Cells[row, column - 1] = mainForm.CSLocalization.GetText(ResourceStringTable.LookupString(17132));
                    AddSelectedItemValues(row, totalAmount, total1, total2, total5, total6, total3, total4, total7, total8, total9, total10, total11, total12, total13, total14, false);
                }
                FillReportSheet(new ColumnAddress(1, 65));
                // Row 7 is centered from column 65 across one column per selected item. For
                // example, 6 items end at column 71, which is 'G'.
                xlWorkSheet.Range[new ColumnAddress(7, 65).ToString(), new ColumnAddress(7, (ushort)(65 + selectedItems.Count)).ToString()].HorizontalAlignment = XlHAlign.xlHAlignCenter;
                setupWatch.Stop();
                TimeMonitorManager.GetInstance().GetActiveTimeMonitor().AddTimeToMonitoredIssue(ResourceStringTable.LookupString(17145), setupWatch.Elapsed);
            }
            catch (Exception ex)
            {
                // Excel is closed without saving, then quit, then its COM objects are released.
                // Errors during this cleanup are swallowed so that the original failure is still
                // reported.
                mainForm.ProgressSetProgress(0);
                try
                {
                    xlWorkBook.Close(false, Type.Missing, Type.Missing);
                    xlApp.Quit();
                    ReportBuilder.ReleaseComObject(xlWorkSheet);
                    ReportBuilder.ReleaseComObject(xlWorkBook);
                    ReportBuilder.ReleaseComObject(xlApp);
                }
                catch (Exception)
                {
                }
                // A thread abort skips the message box. All other errors show their full text to
                // the user. In both cases the caller receives a new exception carrying only the
                // localized message.
                if (!ex.GetType().Equals(typeof(ThreadAbortException)))
                {
                    mainForm.SetProgressBarLabel(ResourceStringTable.LookupString(17051));
                    MessageBox.Show(ex.ToString());
                }
                throw new Exception(ResourceStringTable.LookupString(17051));
            }
            finally
            {
                // This runs on success, on failure and on the early return, so temporary report
                // images never remain in the export directory. The total construction time is
                // logged together with the cleanup time.
                cleanupStopwatch.Start();
                GraphicExporter.GetInstance().RemoveTemporaryImageFilesFromExportDirectory();
                cleanupStopwatch.Stop();
                constructionWatch.Stop();
                TimeMonitorManager.GetInstance().GetTimeMonitor(ResourceStringTable.LookupString(17895)).AddTimeToMonitoredIssue(ResourceStringTable.LookupString(17056), cleanupStopwatch.Elapsed);
                TimeMonitorManager.GetInstance().GetTimeMonitor(ResourceStringTable.LookupString(17895)).AddTimeToMonitoredIssue(ResourceStringTable.LookupString(17079), constructionWatch.Elapsed);
            }
        }

        /// <summary>
        /// Runs the given script file with its arguments, using a fresh Script instance on each
        /// call.
        /// </summary>
        private void ExecuteScript(string scriptFile, string scriptArguments)
        {
            Script script = new Script();
            script.RunScript(scriptFile, scriptArguments);
        }

        /// <summary>
        /// Maps a combo box index to a view type. Positions 0 to 8 map in order, and any other
        /// value falls back to AllViews.
        /// </summary>
        public ReportedViewTypes GetWhatToReportTypeValue(int whatToReportComboboxPositionValue)
        {
            ReportedViewTypes result = ReportedViewTypes.AllViews;
            switch (whatToReportComboboxPositionValue)
            {
                case 0:
                    result = ReportedViewTypes.AllViews;
                    break;
                case 1:
                    result = ReportedViewTypes.FrontView;
                    break;
                case 2:
                    result = ReportedViewTypes.BackView;
                    break;
                case 3:
                    result = ReportedViewTypes.TopView;
                    break;
                case 4:
                    result = ReportedViewTypes.BottomView;
                    break;
                case 5:
                    result = ReportedViewTypes.FrontAndBottomView;
                    break;
                case 6:
                    result = ReportedViewTypes.FrontAndTopView;
                    break;
                case 7:
                    result = ReportedViewTypes.BackAndBottomView;
                    break;
                case 8:
                    result = ReportedViewTypes.BackAndTopView;
                    break;
            }
            return result;
        }

        /// <summary>
        /// Rebuilds ViewScanTypes from the selected items. Each side is added at most once, even
        /// when both its start and end items are selected. The order is Top, Front, Bottom, Back,
        /// and Export copies this list as the views it renders.
        /// </summary>
        public void SetReportedViews()
        {
            ViewScanTypes.Clear();
            if (selectedItems.Contains(ListItem.ItemType.VIEW_TOP_START) || selectedItems.Contains(ListItem.ItemType.VIEW_TOP_END))
            {
                ViewScanTypes.Add(ViewScanType.Top);
            }
            if (selectedItems.Contains(ListItem.ItemType.VIEW_FRONT_START) || selectedItems.Contains(ListItem.ItemType.VIEW_FRONT_END))
            {
                ViewScanTypes.Add(ViewScanType.Front);
            }
            if (selectedItems.Contains(ListItem.ItemType.VIEW_BOTTOM_START) || selectedItems.Contains(ListItem.ItemType.VIEW_BOTTOM_END))
            {
                ViewScanTypes.Add(ViewScanType.Bottom);
            }
            if (selectedItems.Contains(ListItem.ItemType.VIEW_BACK_START) || selectedItems.Contains(ListItem.ItemType.VIEW_BACK_END))
            {
                ViewScanTypes.Add(ViewScanType.Back);
            }
        }

        /// <summary>
        /// Two beams are equivalent only if they match on part position, profile, cut and hole
        /// flags, net and gross face areas, and phase. Once any comparison fails the result stays
        /// false.
        /// </summary>
        private bool AreBeamsEquivalent(BeamParameters first, BeamParameters second, bool compareUserProperty)
        {
            bool result = true;
            string firstUserValue = string.Empty;
            string secondUserValue = string.Empty;
            // Both user property values are read even when they are not compared. Each starts as
            // an empty string before the lookup.
            first.part.GetUserProperty(ResourceStringTable.LookupString(19776), ref firstUserValue);
            second.part.GetUserProperty(ResourceStringTable.LookupString(19776), ref secondUserValue);
            result = (result && first.properties.Part_pos == second.properties.Part_pos);
            // The assembly position counts only when grouping by first item and considering
            // assemblies are both enabled.
            if (groupByFirst && considerAssemblies)
            {
                result = (result && first.properties.Assembly_pos == second.properties.Assembly_pos);
            }
            result = (result && first.properties.Profile == second.properties.Profile);
            result = (result && first.properties.hasCuts == second.properties.hasCuts);
            result = (result && first.properties.hasHoles == second.properties.hasHoles);
            result = (result && Compare.EQ(first.properties.faceAreaNett, second.properties.faceAreaNett));
            result = (result && Compare.EQ(first.properties.faceAreaGross, second.properties.faceAreaGross));
            result = (result && first.properties.PartPhase == second.properties.PartPhase);
            if (compareUserProperty)
            {
                result = (result && firstUserValue == secondUserValue);
            }
            return result;
        }

        /// <summary>
        /// The fraction is derived from the width divided by 2.2. Padding is applied only when the
        /// text is shorter than the fraction: half the spare width goes left, and the result is
        /// padded right to the fraction.
        /// </summary>
        private string CenterText(string text, int width)
        {
            string result = text;
            // The division truncates toward zero. For example, a width of 100 gives 45.45, so 45
            // is passed on.
            int fraction = GetImageWidthFraction((int)(width / 2.2));
            if (fraction - text.Length > 0)
            {
                // With an odd spare width the extra space goes right. For example, a fraction of
                // 21 and text length 6 give 15 spare: 7 spaces left and 8 right.
                result = result.PadLeft(text.Length + (fraction - text.Length) / 2, ' ');
                result = result.PadRight(fraction, ' ');
            }
            return result;
        }

        private string FrameText(string text, int count)
        {
            string result = text;
            string frame = ResourceStringTable.LookupString(19784);
            // Each unit of count adds two characters to the frame string's length, and an odd sum
            // is raised by one so the width is always even.
            int frameWidth = frame.Length + count * 2;
            if (frameWidth % 2 == 1)
            {
                frameWidth++;
            }
            // Text is returned unchanged when count is 1 or less, or when the text already fills
            // the frame width.
            if (count <= 1 || text.Length >= frameWidth)
            {
                return result;
            }
            // frameWidth spaces are added on the left, then the right is padded to a total of 2 *
            // frameWidth + 2. For example, a frame width of 12 and text length 4 give 12 spaces
            // left and 10 right.
            result = result.PadLeft(frameWidth + text.Length, ' ');
            result = result.PadRight((frameWidth + 1) * 2, ' ');
            return result;
        }

        /// <summary>
        /// This replaces whatever the user had on the clipboard. Windows Forms clipboard calls
        /// require an STA thread.
        /// </summary>
        private void PasteBitmapToRange(Bitmap bitmap, Range range)
        {
            // The bitmap is passed through the clipboard for the paste. Passing false means it is
            // not kept after the application exits, and pastes it without a link.
            Clipboard.SetDataObject(bitmap, false);
            xlWorkSheet.Paste(range, false);
        }
    }
}
