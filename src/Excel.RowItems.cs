/*
 * Writes one spreadsheet row for a single part in a parts list, one column block per entry in
 * selectedItems, in that order. For each entry it first checks the LIMIT or IGNORE filter. It then
 * writes a text value, a check mark, four angle columns or a picture, and adds to the running
 * totals the caller passes by reference. The column counter moves forward even for hidden or blank
 * entries, so every row lines up with the same header layout. After all entries, the row height
 * may be adjusted once, and the caller's row index is moved on so the next call writes the next
 * row.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.IO;
using Microsoft.Office.Interop;
using Excel = Microsoft.Office.Interop.Excel;
using XlVAlign = Microsoft.Office.Interop.Excel.XlVAlign;
using XlHAlign = Microsoft.Office.Interop.Excel.XlHAlign;
using System.Drawing;
using Tekla.Structures.Model;
using Tekla.Structures.Catalogs;

namespace BranoTec
{
    // A zoznam používaný pre súpis dielov
    public partial class Excel
    {
        /// <summary>
        /// Fills worksheet row "row" from actPart. quantity is the count shown in the AMOUNT column
        /// and the multiplier for most running totals. The ref sums are carried across calls, so
        /// the caller owns them and reads the totals after the last row. itemsList and
        /// itemsListAction decide which entry types are shown. On return, row has been increased by
        /// one. The height and heightOfImageCells parameters are not read in this body.
        /// </summary>
        private void WriteRowItems(ref int row, ref float height, float heightOfImageCells, BeamParameters actPart, int quantity, ref int currentQuantity, ref double sumNetLength, ref double sumBrutLength, ref double sumsurface, ref double sumBrutLength1, ref double sumNetLength1, ref double sumWeight, ref double sumSurface2, ref double sumWeight1, ref double sumVolume, ref double sumVolume1, ref double sumFaceAreaGross, ref double FaceAreaGross, ref double sumFaceAreaNett, ref double FaceAreaNett, List<ListItem.ItemType> itemsList, ActionWithListType itemsListAction)
        {
            // Excel cell indexes are 1-based, so the first entry lands in column A; each case
            // below moves this counter past the columns it used.
            int currentColumn = 1;
            // The image-height flag and maximum are reset at the start of every row, so the height
            // adjustment after the loop only reflects pictures placed in this row.
            heightOfImageCellsValueChanged = false;
            heightOfImageCellsMaximalValue = 0;

            // per all selected items
            foreach (ListItem item in selectedItems)
            {
                // do something if allow item according to items settings filter
                bool allowItem = true;
                // With LIMIT, a null or empty list imposes no restriction; otherwise only listed
                // types are shown. With IGNORE, listed types are hidden. Any other action value
                // leaves every entry shown.
                if (itemsListAction == ActionWithListType.LIMIT)
                {
                    // Checked before Contains, so a null list under LIMIT is treated as "show
                    // everything" rather than being searched.
                    if (itemsList == null || itemsList.Count == 0)
                    {
                        allowItem = true; // allow all
                    }
                    else if (!itemsList.Contains(item.type))
                    {
                        allowItem = false; // allow only items with listed itens
                    }
                }
                else if (itemsListAction == ActionWithListType.IGNORE)
                {
                    // Unlike the LIMIT branch, this branch has no null or empty test before
                    // Contains.
                    if (itemsList.Contains(item.type))
                    {
                        allowItem = false; // do not allow listed items
                    }
                }

                // A hidden item still consumes its columns (four for ANGLES, as when shown) so
                // later values keep their header positions.
                if (!allowItem) // do not show item so do not increase position (current column)
                {
                    currentColumn += item.type == ListItem.ItemType.ANGLES ? 4 : 1;
                    continue;
                }
                else if (allowItem) // show item so increase increase position (current column)
                {
                    #region align
                    // Sets top alignment on the first cell of every shown entry before its case
                    // runs, so cases that set no vertical alignment themselves (for example
                    // PART_PHASE) still end up top-aligned.
                    xlWorkSheet.Cells[row, currentColumn].VerticalAlignment = XlVAlign.xlVAlignTop;
                    #endregion

                    #region Pic->imageHeight
                    // set image size by view height
                    int imageHeight = GetImageWidthFraction(ViewHeight);
                    // This rectangle is used only by the VIEW_* cases, which halve its width when
                    // they place their pictures.
                    Rectangle cuttingViewImageSize = GetCellImageRect(ViewHeight);
                    string pathToCuttingViewImage = string.Empty;

                    // Column at which a picture is anchored; the picture cases copy currentColumn
                    // into it before placing an image.
                    int currentColumnForImage = 0;

                    // set size of image exclusively by view height setting
                    imageHeight = Tools.GetImageHeightByNumberExcelCellsHeight(ViewHeight);
                    // Square size, width equal to height, used for the cross-section picture.
                    Rectangle sideImagesSize = new Rectangle(0, 0, imageHeight, imageHeight);
                    #endregion

                    // Each case writes starting at currentColumn and must advance it by exactly
                    // the number of columns its header takes: four for ANGLES, one for the others.
                    // A type with no case here writes nothing and does not move the counter.
                    switch (item.type)
                    {
                        // Kusy
                        case ListItem.ItemType.AMOUNT:
                            {
                                xlWorkSheet.Cells[row, currentColumn].VerticalAlignment = XlVAlign.xlVAlignTop;
                                xlWorkSheet.Cells[row, currentColumn].HorizontalAlignment = XlHAlign.xlHAlignLeft;
                                // Writes the count with a trailing "x", e.g. quantity 3 gives
                                // "3x", and moves to the next column.
                                xlWorkSheet.Cells[row, currentColumn++] = string.Format("{0}x", quantity);
                                // currentQuantity is the caller's running piece count; with
                                // quantities 3 and 2 over two rows it grows by 5.
                                currentQuantity = currentQuantity + quantity; break;
                            }
                        // Uhly
                        case ListItem.ItemType.ANGLES:
                            {
                                currentColumnForImage = currentColumn;
                                // Placeholders; all four are replaced by the built angle lists
                                // before anything is written.
                                string uhol_ConsUhol1 = "--";
                                string uhol_ConsUhol2 = "--";
                                string uhol_ConsUhol3 = "--";
                                string uhol_ConsUhol4 = "--";

                                // Each of these collects one comma-separated list of angles: start
                                // and end along Y, then start and end along Z.
                                string uhol1 = string.Empty;
                                string uhol2 = string.Empty;
                                string uhol3 = string.Empty;
                                string uhol4 = string.Empty;

                                // pre rezPoziciuY // angles by axis Y
                                for (int b = 0; b < actPart.properties.SawAndBevelProperties.StartSawAnglesY.Count; b++)
                                {
                                    // A separator goes before every value except the first, so two
                                    // angles produce e.g. "45, 30".
                                    if (b > 0)
                                    {
                                        uhol1 = uhol1 + ", ";
                                    }

                                    // Turns a raw saw angle into its deviation from square: a raw
                                    // 90 gives 0, and a raw 60 gives 30.
                                    double val = Math.Abs(90 - actPart.properties.SawAndBevelProperties.StartSawAnglesY[b]);
                                    // With angleCut set to 1 the complement is shown instead, so a
                                    // raw 60 gives |90-60| = 30, and then 90-30 = 60.
                                    if (angleCut == 1) // if show angle in coordinates of cut
                                    {
                                        val = 90 - val;
                                    }

                                    // A result of exactly 90 is written as 0. For example, a raw 0
                                    // in the default mode gives |90-0| = 90, which is shown as 0.
                                    // A raw 90 in cut mode gives 90-0 = 90, which is also shown as
                                    // 0.
                                    if (val == 90) // fix incorrect value
                                    {
                                        val = 0;
                                    }
                                    
                                    // The outer Abs matters only in cut mode when the deviation
                                    // exceeded 90. For example, a raw -30 gives |90+30| = 120,
                                    // then 90-120 = -30, which is shown as 30. The result is then
                                    // rounded with the angle precision.
                                    uhol1 += Precision.GetRoundedValueString(Math.Abs(val), PrecisionTypes.Angle);                                            
                                }

                                // pre rezPoziciuY // angles by axis Y
                                for (int b = 0; b < actPart.properties.SawAndBevelProperties.EndSawAnglesY.Count; b++)
                                {
                                    if (b > 0)
                                    {
                                        uhol2 = uhol2 + ", ";
                                    }

                                    // Same conversion as the start-Y loop (deviation, optional
                                    // complement, 90 shown as 0), applied to the end angles along
                                    // Y.
                                    double val = Math.Abs(90 - actPart.properties.SawAndBevelProperties.EndSawAnglesY[b]);
                                    if (angleCut == 1) // if show angle in coordinates of cut
                                    {
                                        val = 90 - val;
                                    }

                                    if (val == 90) // fix incorrect value
                                    {
                                        val = 0;
                                    }

                                    uhol2 += Precision.GetRoundedValueString(Math.Abs(val), PrecisionTypes.Angle);
                                }

                                // pre rezPoziciuZ // angles by axis Z
                                for (int b = 0; b < actPart.properties.SawAndBevelProperties.StartSawAnglesZ.Count; b++)
                                {
                                    if (b > 0)
                                    {
                                        uhol3 = uhol3 + ", ";
                                    }

                                    // Same conversion, applied to the start angles along Z.
                                    double val = Math.Abs(90 - actPart.properties.SawAndBevelProperties.StartSawAnglesZ[b]);
                                    if (angleCut == 1) // if show angle in coordinates of cut
                                    {
                                        val = 90 - val;
                                    }

                                    if (val == 90) // fix incorrect value
                                    {
                                        val = 0;
                                    }

                                    uhol3 += Precision.GetRoundedValueString(Math.Abs(val), PrecisionTypes.Angle);                                            
                                }

                                // pre rezPoziciuZ // angles by axis Z
                                for (int b = 0; b < actPart.properties.SawAndBevelProperties.EndSawAnglesZ.Count; b++)
                                {
                                    if (b > 0)
                                    {
                                        uhol4 = uhol4 + ", ";
                                    }

                                    // Same conversion, applied to the end angles along Z.
                                    double val = Math.Abs(90 - actPart.properties.SawAndBevelProperties.EndSawAnglesZ[b]);
                                    if (angleCut == 1) // if show angle in coordinates of cut
                                    {
                                        val = 90 - val;
                                    }

                                    if (val == 90) // fix incorrect value
                                    {
                                        val = 0;
                                    }

                                    uhol4 += Precision.GetRoundedValueString(Math.Abs(val), PrecisionTypes.Angle);                                         
                                }

                                // The output slots are reordered: slot 1 gets start Z, slot 2
                                // start Y, slot 3 end Y and slot 4 end Z. Combined with the write
                                // order below, the columns read start Z, end Z, start Y, end Y.
                                uhol_ConsUhol2 = uhol1;
                                uhol_ConsUhol3 = uhol2;
                                uhol_ConsUhol1 = uhol3;
                                uhol_ConsUhol4 = uhol4;

                                // if do not show side views and there are not cuts and angles rea both empty then increment current column counter and continue to next item in listView
                                if(!showAngleShapes && actPart.properties.hasCuts == 0 && uhol_ConsUhol1 == "--" && uhol_ConsUhol2 == "--" && uhol_ConsUhol3 == "--" && uhol_ConsUhol4 == "--")
                                { 
                                    // Skipping moves the counter by four, the same width the angle
                                    // block writes, so later columns keep their header positions.
                                    // The continue goes straight to the next entry.
                                    currentColumn = currentColumn + 4;
                                    continue;
                                }                                        
                                #region store data in excel table
                                // All four cells of the block are top-aligned before the values go
                                // in, because the shared alignment at the loop head only covers
                                // the first one.
                                xlWorkSheet.Cells[row, currentColumn].VerticalAlignment = XlVAlign.xlVAlignTop;
                                xlWorkSheet.Cells[row, currentColumn + 1].VerticalAlignment = XlVAlign.xlVAlignTop;
                                xlWorkSheet.Cells[row, currentColumn + 2].VerticalAlignment = XlVAlign.xlVAlignTop;
                                xlWorkSheet.Cells[row, currentColumn + 3].VerticalAlignment = XlVAlign.xlVAlignTop;

                                // store angles in one line standard way of storation (uhol)                                        
                                xlWorkSheet.Cells[row, currentColumn++] = uhol_ConsUhol1;                                        
                                // Second angle column: end Z. The counter ends four columns after
                                // where the block started.
                                xlWorkSheet.Cells[row, currentColumn++] = uhol_ConsUhol4;
                                xlWorkSheet.Cells[row, currentColumn++] = uhol_ConsUhol2;
                                xlWorkSheet.Cells[row, currentColumn++] = uhol_ConsUhol3;
                                #endregion
                                // Leaves the switch with currentColumn already past the four angle
                                // cells.
                                break;
                            }
                        // poziciaPrutu
                        case ListItem.ItemType.ASS_POS:
                            {
                                xlWorkSheet.Cells[row, currentColumn].VerticalAlignment = XlVAlign.xlVAlignTop;
                                xlWorkSheet.Cells[row, currentColumn + 1].VerticalAlignment = XlVAlign.xlVAlignTop;
                                // The assembly position is written before the post-increment, so
                                // the alignment on the next line still addresses this same cell
                                // before the counter moves on.
                                xlWorkSheet.Cells[row, currentColumn] = actPart.properties.Assembly_pos;
                                xlWorkSheet.Cells[row, currentColumn++].HorizontalAlignment = XlHAlign.xlHAlignLeft;
                                break;
                            }
                        // Pohlad v ramci rezu
                        case ListItem.ItemType.CROSS_SECTION_IMAGES:
                            {
                                // Recomputed from ViewHeight and used as the column width of the
                                // picture column, not as the picture size.
                                imageHeight = GetImageWidthFraction(ViewHeight);

                                // The cross-section picture is anchored at the current column, and
                                // only that column's width is changed.
                                currentColumnForImage = currentColumn;
                                pathToCuttingViewImage = string.Empty;

                                // Create cutting Solid Image
                                xlWorkSheet.Columns[currentColumnForImage, Type.Missing].ColumnWidth = imageHeight;

                                // create pictureName by part and template setting
                                string pictureName = Tools.CreateImageName(ViewScanType.Profile, PartSideTypes.BeginAndEnd, actPart.properties.Part_pos, Tools.PrefixNameTemporaryImageView, Tools.GetImageFileExtension(ExportImagesFileTypeSawCutSolid));
                                // The file name is built from the profile scan type, the
                                // begin-and-end side, the part position, the temporary-view prefix
                                // and the extension chosen for saw-cut solid exports, then placed
                                // under ExportPathImages.
                                pathToCuttingViewImage = Path.Combine(ExportPathImages, pictureName);

                                // Places the picture in this row and column at the square
                                // sideImagesSize computed before the switch.
                                AddPictureWithLabel(pathToCuttingViewImage, row, currentColumnForImage, sideImagesSize.Width, sideImagesSize.Height);

                                // move to next position
                                currentColumnForImage++;
                                // Moves the shared counter one column past the picture.
                                currentColumn = currentColumnForImage;

                                break;
                            }
                        // Povrch brutto
                        case ListItem.ItemType.FACE_AREA_GROSS:
                            {
                                // Gross face area is written only for plates. For other parts the
                                // cell stays empty, but the column still advances.
                                if (actPart.properties.isPlate)
                                {
                                    xlWorkSheet.Cells[row, currentColumn].VerticalAlignment = XlVAlign.xlVAlignTop;
                                    xlWorkSheet.Cells[row, currentColumn] =
                                    Precision.GetRoundedValueString(actPart.properties.faceAreaGross, PrecisionTypes.Surface);
                                    xlWorkSheet.Cells[row, currentColumn].HorizontalAlignment = XlHAlign.xlHAlignLeft;
                                    // This total adds one part's gross face area per row, with no
                                    // multiplication by quantity.
                                    sumFaceAreaGross = sumFaceAreaGross + actPart.properties.faceAreaGross;
                                }
                                currentColumn++; break;
                            }
                        // Suma povrch brutto
                        case ListItem.ItemType.FACE_AREA_GROSS_SUM:
                            {
                                if (actPart.properties.isPlate)
                                {
                                    // The cell shows the area multiplied by actPart.Number. For
                                    // example, an area of 1.5 with Number 4 shows 6 at surface
                                    // precision.
                                    xlWorkSheet.Cells[row, currentColumn] =
                                    Precision.GetRoundedValueString(actPart.properties.faceAreaGross * actPart.Number, PrecisionTypes.Surface);
                                    xlWorkSheet.Cells[row, currentColumn].HorizontalAlignment = XlHAlign.xlHAlignLeft;
                                    xlWorkSheet.Cells[row, currentColumn].VerticalAlignment = XlVAlign.xlVAlignTop;
                                    // The running total multiplies by quantity instead of
                                    // actPart.Number.
                                    FaceAreaGross = FaceAreaGross + actPart.properties.faceAreaGross * quantity;
                                }
                                currentColumn++; break;
                            }
                        // Povrch netto
                        case ListItem.ItemType.FACE_AREA_NETTO:
                            {
                                // Net face area follows the same plate-only rule as the gross
                                // area: other parts leave a blank cell.
                                if (actPart.properties.isPlate)
                                {
                                    xlWorkSheet.Cells[row, currentColumn] =
                                    Precision.GetRoundedValueString(actPart.properties.faceAreaNett, PrecisionTypes.Surface);
                                    xlWorkSheet.Cells[row, currentColumn].HorizontalAlignment = XlHAlign.xlHAlignLeft;
                                    xlWorkSheet.Cells[row, currentColumn].VerticalAlignment = XlVAlign.xlVAlignTop;
                                    // The per-row net area is added once per row, not scaled by
                                    // quantity.
                                    sumFaceAreaNett = sumFaceAreaNett + actPart.properties.faceAreaNett;
                                }

                                currentColumn++;
                                break;
                            }
                        // Suma povrch netto
                        case ListItem.ItemType.FACE_AREA_NETTO_SUM:
                            {
                                if (actPart.properties.isPlate)
                                {
                                    // The cell shows the net area multiplied by actPart.Number,
                                    // while the total on the next lines uses quantity.
                                    xlWorkSheet.Cells[row, currentColumn] =
                                    Precision.GetRoundedValueString(actPart.properties.faceAreaNett * actPart.Number, PrecisionTypes.Surface);
                                    xlWorkSheet.Cells[row, currentColumn].HorizontalAlignment = XlHAlign.xlHAlignLeft;
                                    xlWorkSheet.Cells[row, currentColumn].VerticalAlignment = XlVAlign.xlVAlignTop;
                                    FaceAreaNett = FaceAreaNett + actPart.properties.faceAreaNett * quantity;
                                }
                                currentColumn++; break;
                            }
                        // povrch
                        case ListItem.ItemType.FINISH:
                            {
                                // Finish, class and name are centred text. Each writes the value,
                                // then aligns, and the last alignment call advances the column.
                                xlWorkSheet.Cells[row, currentColumn] = actPart.properties.Finish;
                                xlWorkSheet.Cells[row, currentColumn].HorizontalAlignment = XlHAlign.xlHAlignCenter;
                                xlWorkSheet.Cells[row, currentColumn++].VerticalAlignment = XlVAlign.xlVAlignTop;
                                break;
                            }
                        // class 
                        case ListItem.ItemType.CLASS_ATTR:
                            {
                                xlWorkSheet.Cells[row, currentColumn] = actPart.properties.Class_Attr;
                                xlWorkSheet.Cells[row, currentColumn].HorizontalAlignment = XlHAlign.xlHAlignCenter;
                                xlWorkSheet.Cells[row, currentColumn++].VerticalAlignment = XlVAlign.xlVAlignTop;
                                break;
                            }
                        // name
                        case ListItem.ItemType.NAME:
                            {
                                xlWorkSheet.Cells[row, currentColumn] = actPart.properties.Name;
                                xlWorkSheet.Cells[row, currentColumn].HorizontalAlignment = XlHAlign.xlHAlignCenter;
                                xlWorkSheet.Cells[row, currentColumn++].VerticalAlignment = XlVAlign.xlVAlignTop;
                                break;
                            }
                        // Pruchody
                        case ListItem.ItemType.HAS_CUTS:
                            {
                                // Only a value of exactly 1 produces the check mark. Any other
                                // value leaves the cell empty while the column still advances.
                                if (actPart.properties.hasCuts == 1)
                                {
                                    xlWorkSheet.Cells[row, currentColumn] = string.Format("✔");
                                    xlWorkSheet.Cells[row, currentColumn].HorizontalAlignment = XlHAlign.xlHAlignCenter;
                                    xlWorkSheet.Cells[row, currentColumn].VerticalAlignment = XlVAlign.xlVAlignTop;
                                }
                                currentColumn++; break;
                            }
                        // Diry
                        case ListItem.ItemType.HAS_HOLES:
                            {
                                // Holes follow the same rule: the mark is written only for 1, and
                                // the cell stays blank otherwise.
                                if (actPart.properties.hasHoles == 1)
                                {
                                    xlWorkSheet.Cells[row, currentColumn] = string.Format("✔");
                                    xlWorkSheet.Cells[row, currentColumn].HorizontalAlignment = XlHAlign.xlHAlignCenter;
                                    xlWorkSheet.Cells[row, currentColumn].VerticalAlignment = XlVAlign.xlVAlignTop;
                                }
                                currentColumn++; break;
                            }
                        // Dlzka brutto
                        case ListItem.ItemType.LENGTH_GROSS:
                            {
                                // Gross length is rounded with the length precision for display.
                                xlWorkSheet.Cells[row, currentColumn] =
                                Precision.GetRoundedValueString(actPart.properties.LengthBruto, PrecisionTypes.Length);
                                xlWorkSheet.Cells[row, currentColumn].VerticalAlignment = XlVAlign.xlVAlignTop;
                                xlWorkSheet.Cells[row, currentColumn++].HorizontalAlignment = XlHAlign.xlHAlignLeft;
                                // Gross length is added once per row, not multiplied by quantity.
                                sumBrutLength = sumBrutLength + actPart.properties.LengthBruto;

                                break;
                            }
                        // Suma dlzka brutto
                        case ListItem.ItemType.LENGTH_GROSS_SUM:
                            {
                                // The cell shows gross length multiplied by actPart.Number. For
                                // example, 2500 with Number 2 shows 5000.
                                xlWorkSheet.Cells[row, currentColumn] =
                                Precision.GetRoundedValueString(actPart.properties.LengthBruto * actPart.Number, PrecisionTypes.Length);
                                xlWorkSheet.Cells[row, currentColumn].VerticalAlignment = XlVAlign.xlVAlignTop;
                                xlWorkSheet.Cells[row, currentColumn++].HorizontalAlignment = XlHAlign.xlHAlignLeft;
                                // The total uses quantity as the multiplier, so rows with
                                // quantities 2 and 3 of a 1000-long part add 5000.
                                sumBrutLength1 = sumBrutLength1 + actPart.properties.LengthBruto * quantity;
                                break;
                            }
                        // Dlzka netto
                        case ListItem.ItemType.LENGTH_NETTO:
                            {
                                // Net length is rounded with the length precision.
                                xlWorkSheet.Cells[row, currentColumn] =
                                Precision.GetRoundedValueString(actPart.properties.LengthNetto, PrecisionTypes.Length);
                                xlWorkSheet.Cells[row, currentColumn].VerticalAlignment = XlVAlign.xlVAlignTop;
                                xlWorkSheet.Cells[row, currentColumn++].HorizontalAlignment = XlHAlign.xlHAlignLeft;
                                // Net length is added once per row, like the gross length above.
                                sumNetLength = sumNetLength + actPart.properties.LengthNetto;

                                break;
                            }
                        // Sucet dlzka netto
                        case ListItem.ItemType.LENGTH_NETTO_SUM:
                            {
                                // The cell shows net length multiplied by actPart.Number.
                                xlWorkSheet.Cells[row, currentColumn] =
                                Precision.GetRoundedValueString(actPart.properties.LengthNetto * actPart.Number, PrecisionTypes.Length);
                                xlWorkSheet.Cells[row, currentColumn].VerticalAlignment = XlVAlign.xlVAlignTop;
                                xlWorkSheet.Cells[row, currentColumn++].HorizontalAlignment = XlHAlign.xlHAlignLeft;
                                // The total scales net length by quantity.
                                sumNetLength1 = sumNetLength1 + actPart.properties.LengthNetto * quantity;

                                break;
                            }
                        // material
                        case ListItem.ItemType.MATERIAL:
                            {
                                // When a default material is set, a cell is written only for parts
                                // whose material differs from it. Parts that match leave an empty
                                // cell, but the column is still used.
                                if (defaultMaterial != "")
                                {
                                    if (defaultMaterial != actPart.properties.Material)
                                    {
                                        xlWorkSheet.Cells[row, currentColumn].VerticalAlignment = XlVAlign.xlVAlignTop;
                                        xlWorkSheet.Cells[row, currentColumn++] = actPart.properties.Material;
                                    }
                                    else
                                    {
                                        // A material equal to the default keeps the column empty
                                        // but still consumes it.
                                        currentColumn++;
                                    }
                                }
                                else
                                {
                                    // With no default material, the material is always written.
                                    // The break here leaves the switch before the outer break is
                                    // reached.
                                    xlWorkSheet.Cells[row, currentColumn++] = actPart.properties.Material; break;
                                }
                                break;
                            }
                        case ListItem.ItemType.PART_POS:
                            {
                                // Part position is written as text and left-aligned.
                                xlWorkSheet.Cells[row, currentColumn] = actPart.properties.Part_pos;
                                xlWorkSheet.Cells[row, currentColumn].VerticalAlignment = XlVAlign.xlVAlignTop;
                                xlWorkSheet.Cells[row, currentColumn++].HorizontalAlignment = XlHAlign.xlHAlignLeft;
                                break;
                            }
                        case ListItem.ItemType.PART_PHASE:
                            {
                                // Phase has no vertical alignment of its own; the top alignment
                                // set at the loop head covers it.
                                xlWorkSheet.Cells[row, currentColumn] = actPart.properties.PartPhase;
                                xlWorkSheet.Cells[row, currentColumn++].HorizontalAlignment = XlHAlign.xlHAlignLeft;
                                break;
                            }
                        // Profil
                        case ListItem.ItemType.PROFILE:
                            {
                                // Profile is written as text, top and left aligned.
                                xlWorkSheet.Cells[row, currentColumn] = actPart.properties.Profile;
                                xlWorkSheet.Cells[row, currentColumn].VerticalAlignment = XlVAlign.xlVAlignTop;
                                xlWorkSheet.Cells[row, currentColumn++].HorizontalAlignment = XlHAlign.xlHAlignLeft;
                                break;
                            }
                        // plocha
                        case ListItem.ItemType.SURFACE:
                            {
                                // The surface is divided by 1,000,000 before rounding. For
                                // example, 2,500,000 is shown as 2.5.
                                xlWorkSheet.Cells[row, currentColumn] =
                                Precision.GetRoundedValueString(actPart.properties.Surface / 1000000, PrecisionTypes.Surface);
                                xlWorkSheet.Cells[row, currentColumn].VerticalAlignment = XlVAlign.xlVAlignTop;
                                xlWorkSheet.Cells[row, currentColumn++].HorizontalAlignment = XlHAlign.xlHAlignLeft;
                                // The scaled surface is multiplied by quantity. For example, 2.5
                                // with quantity 4 adds 10 to the total.
                                sumsurface = sumsurface + (actPart.properties.Surface / 1000000) * quantity;
                                break;
                            }
                        // suma plocha
                        case ListItem.ItemType.SURFACE_SUM:
                            {
                                // The cell shows the scaled surface times actPart.Number, while
                                // the total on the next lines uses quantity.
                                xlWorkSheet.Cells[row, currentColumn] =
                                Precision.GetRoundedValueString((actPart.properties.Surface / 1000000) * actPart.Number, PrecisionTypes.Surface);
                                xlWorkSheet.Cells[row, currentColumn].VerticalAlignment = XlVAlign.xlVAlignTop;
                                xlWorkSheet.Cells[row, currentColumn++].HorizontalAlignment = XlHAlign.xlHAlignLeft;
                                sumSurface2 = sumSurface2 + (actPart.properties.Surface / 1000000) * quantity;
                                break;
                            }
                        case ListItem.ItemType.USER_DEFINED:
                            {
                                // The entry's name is used as the user attribute key. A name with
                                // no registered type leaves the cell empty, but it is still
                                // aligned and the column still advances.
                                if (BeamParameters.userAttributeTypes.ContainsKey(item.name))
                                {
                                    // column type int
                                    if (BeamParameters.userAttributeTypes[item.name] == typeof(int))
                                    {
                                        // The variable is initialised because a ref argument must
                                        // be definitely assigned before the call.
                                        int userProperty = 0;
                                        actPart.part.GetUserProperty(item.name, ref userProperty);
                                        xlWorkSheet.Cells[row, currentColumn].VerticalAlignment = XlVAlign.xlVAlignTop;
                                        // Integer attributes are formatted with the surface
                                        // precision, the same as double attributes.
                                        xlWorkSheet.Cells[row, currentColumn] = Precision.GetRoundedValueString(userProperty, PrecisionTypes.Surface);
                                    }
                                    // column type double
                                    else if (BeamParameters.userAttributeTypes[item.name] == typeof(double))
                                    {
                                        double userProperty = 0.0;
                                        actPart.part.GetUserProperty(item.name, ref userProperty);
                                        xlWorkSheet.Cells[row, currentColumn].VerticalAlignment = XlVAlign.xlVAlignTop;
                                        // Double attributes also use the surface precision for
                                        // rounding.
                                        xlWorkSheet.Cells[row, currentColumn] = Precision.GetRoundedValueString(userProperty, PrecisionTypes.Surface);
                                    }
                                    // column type string
                                    else if (BeamParameters.userAttributeTypes[item.name] == typeof(string))
                                    {
                                        string userProperty = "";
                                        actPart.part.GetUserProperty(item.name, ref userProperty);
                                        xlWorkSheet.Cells[row, currentColumn].VerticalAlignment = XlVAlign.xlVAlignTop;
                                        // String attributes are written as read, with no rounding.
                                        xlWorkSheet.Cells[row, currentColumn] = userProperty;
                                    }
                                }
                                // align data
                                xlWorkSheet.Cells[row, currentColumn++].HorizontalAlignment = XlHAlign.xlHAlignLeft; break;                                        
                            }
                        // objem
                        case ListItem.ItemType.VOLUME:
                            {
                                // The volume is divided by 1,000,000,000 before rounding. For
                                // example, 3,000,000,000 is shown as 3.
                                xlWorkSheet.Cells[row, currentColumn] =
                                Precision.GetRoundedValueString(actPart.properties.Volume / 1000000000, PrecisionTypes.Surface);
                                xlWorkSheet.Cells[row, currentColumn].VerticalAlignment = XlVAlign.xlVAlignTop;
                                xlWorkSheet.Cells[row, currentColumn++].HorizontalAlignment = XlHAlign.xlHAlignLeft;
                                // The scaled volume is multiplied by quantity for the running
                                // total.
                                sumVolume = sumVolume + (actPart.properties.Volume / 1000000000) * quantity;
                                break;
                            }
                        // suma objem
                        case ListItem.ItemType.VOLUME_SUM:
                            {
                                // The cell shows the scaled volume times actPart.Number.
                                xlWorkSheet.Cells[row, currentColumn] =
                                Precision.GetRoundedValueString(actPart.properties.Volume / 1000000000 * actPart.Number, PrecisionTypes.Surface);
                                xlWorkSheet.Cells[row, currentColumn].VerticalAlignment = XlVAlign.xlVAlignTop;
                                xlWorkSheet.Cells[row, currentColumn++].HorizontalAlignment = XlHAlign.xlHAlignLeft;
                                // This total is scaled by quantity, the same way as sumVolume.
                                sumVolume1 = sumVolume1 + (actPart.properties.Volume / 1000000000) * quantity;
                                break;
                            }
                        // hmotnost
                        case ListItem.ItemType.WEIGHT:
                            {
                                // Weight is shown per piece, rounded with the weight precision.
                                xlWorkSheet.Cells[row, currentColumn] =
                                Precision.GetRoundedValueString(actPart.properties.Weight, PrecisionTypes.Weight);
                                xlWorkSheet.Cells[row, currentColumn].VerticalAlignment = XlVAlign.xlVAlignTop;
                                xlWorkSheet.Cells[row, currentColumn++].HorizontalAlignment = XlHAlign.xlHAlignLeft;
                                // The weight total is per piece times quantity. For example, 12.5
                                // with quantity 4 adds 50.
                                sumWeight = sumWeight + actPart.properties.Weight * quantity;
                                break;
                            }
                        // suma hmotnost
                        case ListItem.ItemType.WEIGHT_SUM:
                            {
                                // The cell shows weight times actPart.Number.
                                xlWorkSheet.Cells[row, currentColumn] =
                                Precision.GetRoundedValueString(actPart.properties.Weight * actPart.Number, PrecisionTypes.Weight);
                                xlWorkSheet.Cells[row, currentColumn].VerticalAlignment = XlVAlign.xlVAlignTop;
                                xlWorkSheet.Cells[row, currentColumn++].HorizontalAlignment = XlHAlign.xlHAlignLeft;
                                // This total uses quantity, the same way as sumWeight.
                                sumWeight1 = sumWeight1 + actPart.properties.Weight * quantity;
                                break;
                            }
                        // rez hore začiatok
                        case ListItem.ItemType.VIEW_TOP_START:
                            {
                                // The picture is placed only when the part matches the operation
                                // type derived from ViewShowImagesOf. The same type goes into both
                                // slots, and the trailing true, false marks a start-side check.
                                if (MatchesOperationSelection(
                                    actPart,
                                    GetPartOperationTypeByViewSelection(ViewShowImagesOf),
                                    GetPartOperationTypeByViewSelection(ViewShowImagesOf),
                                    true, false))
                                {
                                    currentColumnForImage = currentColumn;
                                    // The image name combines the top scan type, the begin side
                                    // and the part position, with the temporary-view prefix and
                                    // the extension of the saw-cut solid export type.
                                    string pictureName = Tools.CreateImageName(ViewScanType.Top, PartSideTypes.Begin, actPart.properties.Part_pos, Tools.PrefixNameTemporaryImageView, Tools.GetImageFileExtension(ExportImagesFileTypeSawCutSolid));
                                    pathToCuttingViewImage = Path.Combine(ExportPathImages, pictureName);
                                    // The picture is half the width of the cell rectangle at full
                                    // height. For example, a width of 200 becomes 100.
                                    AddPictureWithLabel(pathToCuttingViewImage, row, currentColumnForImage, cuttingViewImageSize.Width * 0.5, cuttingViewImageSize.Height);
                                }
                                // The column advances whether or not a picture was placed, so a
                                // non-matching part leaves this view column empty.
                                currentColumn++; break;
                            }
                        // rez hore koniec
                        case ListItem.ItemType.VIEW_TOP_END:
                            {
                                // End-side views pass false, true, which is the reverse of the
                                // start-side flags.
                                if (MatchesOperationSelection(
                                    actPart,
                                    GetPartOperationTypeByViewSelection(ViewShowImagesOf),
                                    GetPartOperationTypeByViewSelection(ViewShowImagesOf),
                                    false, true))
                                {
                                    currentColumnForImage = currentColumn;
                                    // The end-of-part top view uses the End side in its image
                                    // name.
                                    string pictureName = Tools.CreateImageName(ViewScanType.Top, PartSideTypes.End, actPart.properties.Part_pos, Tools.PrefixNameTemporaryImageView, Tools.GetImageFileExtension(ExportImagesFileTypeSawCutSolid));
                                    pathToCuttingViewImage = Path.Combine(ExportPathImages, pictureName);
                                    AddPictureWithLabel(pathToCuttingViewImage, row, currentColumnForImage, cuttingViewImageSize.Width * 0.5, cuttingViewImageSize.Height);
                                }
                                currentColumn++; break;
                            }
                        // rez predok začiatok
                        case ListItem.ItemType.VIEW_FRONT_START:
                            {
                                // The front start view uses the same start-side selection test as
                                // the top start view.
                                if (MatchesOperationSelection(
                                    actPart,
                                    GetPartOperationTypeByViewSelection(ViewShowImagesOf),
                                    GetPartOperationTypeByViewSelection(ViewShowImagesOf),
                                    true, false))
                                {
                                    currentColumnForImage = currentColumn;
                                    // The name differs from the top view only in the front scan
                                    // type.
                                    string pictureName = Tools.CreateImageName(ViewScanType.Front, PartSideTypes.Begin, actPart.properties.Part_pos, Tools.PrefixNameTemporaryImageView, Tools.GetImageFileExtension(ExportImagesFileTypeSawCutSolid));
                                    pathToCuttingViewImage = Path.Combine(ExportPathImages, pictureName);
                                    AddPictureWithLabel(pathToCuttingViewImage, row, currentColumnForImage, cuttingViewImageSize.Width * 0.5, cuttingViewImageSize.Height);
                                }
                                currentColumn++; break;
                            }
                        // rez predok koniec
                        case ListItem.ItemType.VIEW_FRONT_END:
                            {
                                // The front end view uses the end-side test.
                                if (MatchesOperationSelection(
                                    actPart,
                                    GetPartOperationTypeByViewSelection(ViewShowImagesOf),
                                    GetPartOperationTypeByViewSelection(ViewShowImagesOf),
                                    false, true))
                                {
                                    currentColumnForImage = currentColumn;
                                    string pictureName = Tools.CreateImageName(ViewScanType.Front, PartSideTypes.End, actPart.properties.Part_pos, Tools.PrefixNameTemporaryImageView, Tools.GetImageFileExtension(ExportImagesFileTypeSawCutSolid));
                                    pathToCuttingViewImage = Path.Combine(ExportPathImages, pictureName);
                                    AddPictureWithLabel(pathToCuttingViewImage, row, currentColumnForImage, cuttingViewImageSize.Width * 0.5, cuttingViewImageSize.Height);
                                }
                                currentColumn++; break;
                            }
                        // rez dole začiatok
                        case ListItem.ItemType.VIEW_BOTTOM_START:
                            {
                                // The bottom start view uses the start-side selection test.
                                if (MatchesOperationSelection(
                                    actPart,
                                    GetPartOperationTypeByViewSelection(ViewShowImagesOf),
                                    GetPartOperationTypeByViewSelection(ViewShowImagesOf),
                                    true, false))
                                {
                                    currentColumnForImage = currentColumn;
                                    // The bottom scan type with the begin side gives this
                                    // picture's file name.
                                    string pictureName = Tools.CreateImageName(ViewScanType.Bottom, PartSideTypes.Begin, actPart.properties.Part_pos, Tools.PrefixNameTemporaryImageView, Tools.GetImageFileExtension(ExportImagesFileTypeSawCutSolid));
                                    pathToCuttingViewImage = Path.Combine(ExportPathImages, pictureName);
                                    AddPictureWithLabel(pathToCuttingViewImage, row, currentColumnForImage, cuttingViewImageSize.Width * 0.5, cuttingViewImageSize.Height);
                                }
                                currentColumn++; break;
                            }
                        // rez dole koniec
                        case ListItem.ItemType.VIEW_BOTTOM_END:
                            {
                                // The bottom end view uses the end-side test.
                                if (MatchesOperationSelection(
                                    actPart,
                                    GetPartOperationTypeByViewSelection(ViewShowImagesOf),
                                    GetPartOperationTypeByViewSelection(ViewShowImagesOf),
                                    false, true))
                                {
                                    currentColumnForImage = currentColumn;
                                    string pictureName = Tools.CreateImageName(ViewScanType.Bottom, PartSideTypes.End, actPart.properties.Part_pos, Tools.PrefixNameTemporaryImageView, Tools.GetImageFileExtension(ExportImagesFileTypeSawCutSolid));
                                    pathToCuttingViewImage = Path.Combine(ExportPathImages, pictureName);
                                    AddPictureWithLabel(pathToCuttingViewImage, row, currentColumnForImage, cuttingViewImageSize.Width * 0.5, cuttingViewImageSize.Height);
                                }
                                currentColumn++; break;
                            }
                        // rez chrbat začiatok
                        case ListItem.ItemType.VIEW_BACK_START:
                            {
                                // The back start view uses the start-side selection test.
                                if (MatchesOperationSelection(
                                    actPart,
                                    GetPartOperationTypeByViewSelection(ViewShowImagesOf),
                                    GetPartOperationTypeByViewSelection(ViewShowImagesOf),
                                    true, false))
                                {
                                    currentColumnForImage = currentColumn;
                                    // The back scan type with the begin side gives the file name.
                                    string pictureName = Tools.CreateImageName(ViewScanType.Back, PartSideTypes.Begin, actPart.properties.Part_pos, Tools.PrefixNameTemporaryImageView, Tools.GetImageFileExtension(ExportImagesFileTypeSawCutSolid));
                                    pathToCuttingViewImage = Path.Combine(ExportPathImages, pictureName);
                                    AddPictureWithLabel(pathToCuttingViewImage, row, currentColumnForImage, cuttingViewImageSize.Width * 0.5, cuttingViewImageSize.Height);
                                }
                                currentColumn++; break;
                            }
                        // rez chrbat koniec
                        case ListItem.ItemType.VIEW_BACK_END:
                            {
                                // The back end view uses the end-side test.
                                if (MatchesOperationSelection(
                                    actPart,
                                    GetPartOperationTypeByViewSelection(ViewShowImagesOf),
                                    GetPartOperationTypeByViewSelection(ViewShowImagesOf),
                                    false, true))
                                {
                                    currentColumnForImage = currentColumn;
                                    string pictureName = Tools.CreateImageName(ViewScanType.Back, PartSideTypes.End, actPart.properties.Part_pos, Tools.PrefixNameTemporaryImageView, Tools.GetImageFileExtension(ExportImagesFileTypeSawCutSolid));
                                    pathToCuttingViewImage = Path.Combine(ExportPathImages, pictureName);
                                    // Placed at half width, the same as every other view picture.
                                    AddPictureWithLabel(pathToCuttingViewImage, row, currentColumnForImage, cuttingViewImageSize.Width * 0.5, cuttingViewImageSize.Height);
                                }
                                // This is the last case. After the loop, the row height is set
                                // once if the image-height flag was raised, and the shared row
                                // index is moved on.
                                currentColumn++; break;
                            }
                    }
                }
            }

            // force resize of image cell
            if(heightOfImageCellsValueChanged)
                SetClampedRowHeight(row, heightOfImageCellsMaximalValue);                           

            // store row position
            row++;
        }
    }
}
