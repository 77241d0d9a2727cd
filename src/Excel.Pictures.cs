/*
 * Supports the Excel export by sizing, drawing and placing part images in worksheet cells, turning
 * one sort criterion of a part into text, writing a row's quantity values, setting row heights and
 * grouping equal parts. The drawing methods get a GraphicInterpreter from the GraphicExporter
 * singleton and clip its items to a white bitmap less a 10-pixel margin. They then draw the items
 * and put the bitmap into a cell, logging each stage's time with the active time monitor and
 * finishing with UpdateHeightOfImageCells. The file-based methods instead embed picture files as
 * shapes, placed from the target cell's position. All of them work on the shared xlWorkSheet and
 * on settings fields such as selectedItems, the decimal-place counts and the plate and beam export
 * flags, so a worksheet must be open before any cell is touched.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Diagnostics;
using System.IO;
using System.Linq;

using Tekla.Structures;
using Tekla.Structures.Model.Operations;
using Tekla.Structures.Model;
using Tekla.Structures.Model.UI;
using Tekla.Structures.Geometry3d;

using TS = Tekla.Structures;
using Tekla.Structures.Datatype;
using Microsoft.Office.Core;
using System.Drawing;

namespace BranoTec
{
  public partial class Excel
  {
    /// <summary>
    /// Returns a rectangle of 30.7 by 20.1 units per scale step, rounded with Convert.ToInt32; for
    /// scale 10 that is 307 wide and 201 high.
    /// </summary>
    private Rectangle CalcThumbnailSize(int scale)
    {
      Rectangle r = new Rectangle();

      r.Height = Convert.ToInt32(20.1 * scale);
      r.Width = Convert.ToInt32(30.7 * scale);

      return r;
    }

    private int GetImageWidthFraction(int scale)
    {
      // Takes one fifth of the wide cell image width and truncates it; for scale 2 the width is
      // 160, so 32 is returned.
      Rectangle r = GetCellImageRect(scale);

      return (int)(r.Width * 0.2);
    }

    private Rectangle GetCellImageRect(int scale)
    {
      Rectangle r = new Rectangle();

      // The wide layout allows 80 pixels per scale step, against 28 for the compact one, while
      // both share the same height rule.
      r.Width = ConvertWideColumnsToPixels(scale);
      r.Height = Tools.GetImageHeightByNumberExcelCellsHeight(scale);

      return r;
    }

    private Rectangle GetCompactCellImageRect(int scale)
    {
      Rectangle r = new Rectangle();

      r.Width = ConvertNarrowColumnsToPixels(scale);
      r.Height = Tools.GetImageHeightByNumberExcelCellsHeight(scale);

      return r;
    }

    /// <summary>
    /// Truncating cast of 80 times scale, so scale 3 gives 240.
    /// </summary>
    private int ConvertWideColumnsToPixels(int scale)
    {
      return (int)(80d * scale);
    }

    /// <summary>
    /// Truncating cast of 28 times scale, so scale 3 gives 84.
    /// </summary>
    private int ConvertNarrowColumnsToPixels(int scale)
    {
      return (int)(28d * scale);
    }

    //metodas, kuris duomenis paverčia į stringus tolimesniam apdorojimui
    private string GetSortCriteriumValue(BeamParameters bp)
    {
      // Builds the text form of one part's value for the sort criterion so parts can be compared
      // and grouped as strings.
      int item;
      double tmp;
      string output = "";

      // The loop runs once per entry in criteriumOrder, but every pass switches on entry 0 and
      // overwrites output. The returned text is therefore always that of the first criterion, and
      // an empty criteriumOrder leaves output as it was initialised.
      for (int i = 0; i < PropertyComparer.criteriumOrder.Count; i++)
      {
        switch (PropertyComparer.criteriumOrder[0].type)
        {
          case ListItem.ItemType.DEFAULT_SORT_ITEM:
            output = bp.properties.Profile.ToString();
            break;
          case ListItem.ItemType.MATERIAL:
            output = bp.properties.Material.ToString();
            break;
          case ListItem.ItemType.NAME:
            output = bp.properties.Name;
            break;
          case ListItem.ItemType.PROFILE:
            output = bp.properties.Profile.ToString();
            break;
          // Numeric values are rounded to the configured decimal places before ToString, which
          // uses the current culture's decimal separator. Weight uses decWeight, surface and
          // volume both use decSurface, and lengths use decLength. For Weight 10.5, Number 4 and
          // decWeight 1, WEIGHT_SUM gives 42 and the text "42".
          case ListItem.ItemType.WEIGHT:
            tmp = Math.Round(bp.properties.Weight, decWeight);
            output = tmp.ToString();
            break;
          case ListItem.ItemType.WEIGHT_SUM:
            tmp = Math.Round(bp.properties.Weight * bp.Number, decWeight);
            output = tmp.ToString();
            break;
          case ListItem.ItemType.SURFACE:
            tmp = Math.Round(bp.properties.Surface, decSurface);
            output = tmp.ToString();
            break;
          case ListItem.ItemType.SURFACE_SUM:
            tmp = Math.Round(bp.properties.Surface * bp.Number, decSurface);
            output = tmp.ToString();
            break;
          case ListItem.ItemType.VOLUME:
            tmp = Math.Round(bp.properties.Volume, decSurface);
            output = tmp.ToString();
            break;
          case ListItem.ItemType.VOLUME_SUM:
            tmp = Math.Round(bp.properties.Volume * bp.Number, decSurface);
            output = tmp.ToString();
            break;
          case ListItem.ItemType.LENGTH_NETTO:
            tmp = Math.Round(bp.properties.LengthNetto, decLength);
            output = tmp.ToString();
            break;
          case ListItem.ItemType.LENGTH_NETTO_SUM:
            tmp = Math.Round(bp.properties.LengthNetto * bp.Number, decLength);
            output = tmp.ToString();
            break;
          case ListItem.ItemType.LENGTH_GROSS:
            tmp = Math.Round(bp.properties.LengthBruto, decLength);
            output = tmp.ToString();
            break;
          case ListItem.ItemType.LENGTH_GROSS_SUM:
            tmp = Math.Round(bp.properties.LengthBruto * bp.Number, decLength);
            output = tmp.ToString();
            break;
          // Face areas are converted without rounding, unlike the other measures, so their text
          // keeps every digit ToString produces.
          case ListItem.ItemType.FACE_AREA_NETTO:
            tmp = bp.properties.faceAreaNett;
            output = tmp.ToString();
            break;
          case ListItem.ItemType.FACE_AREA_NETTO_SUM:
            tmp = bp.properties.faceAreaNett * bp.Number;
            output = tmp.ToString();
            break;
          case ListItem.ItemType.FACE_AREA_GROSS:
            tmp = bp.properties.faceAreaGross;
            output = tmp.ToString();
            break;
          case ListItem.ItemType.FACE_AREA_GROSS_SUM:
            tmp = bp.properties.faceAreaGross * bp.Number;
            output = tmp.ToString();
            break;
          case ListItem.ItemType.CLASS_ATTR:
            output = bp.properties.Class_Attr;
            break;
          case ListItem.ItemType.PART_POS:
            output = bp.properties.Part_pos.ToString();
            break;
          case ListItem.ItemType.AMOUNT:
            item = bp.Number;
            output = item.ToString();
            break;
          case ListItem.ItemType.HAS_CUTS:
            item = bp.properties.hasCuts;
            output = item.ToString();
            break;
          case ListItem.ItemType.HAS_HOLES:
            item = bp.properties.hasHoles;
            output = item.ToString();
            break;
          case ListItem.ItemType.ASS_POS:
            output = bp.properties.Assembly_pos;
            break;
          case ListItem.ItemType.FINISH:
            output = bp.properties.Finish;
            break;
          case ListItem.ItemType.USER_DEFINED:
            {
              // A user attribute is read only when its name is registered in userAttributeTypes
              // and its type is int, double or string. For any other name or type, output stays as
              // it was before this case.
              if (BeamParameters.userAttributeTypes.ContainsKey(PropertyComparer.criteriumOrder[0].name))
              {
                if (BeamParameters.userAttributeTypes[PropertyComparer.criteriumOrder[0].name] == typeof(int))
                {
                  int userInt = 0;
                  // GetUserProperty fills the local through ref, so the local must be typed to
                  // match the registered attribute type.
                  bp.part.GetUserProperty(PropertyComparer.criteriumOrder[0].name, ref userInt);
                  output = userInt.ToString();
                }
                else if (BeamParameters.userAttributeTypes[PropertyComparer.criteriumOrder[0].name] == typeof(double))
                {
                  double userDouble = 0.0;
                  bp.part.GetUserProperty(PropertyComparer.criteriumOrder[0].name, ref userDouble);
                  output = userDouble.ToString();
                }
                else if (BeamParameters.userAttributeTypes[PropertyComparer.criteriumOrder[0].name] == typeof(string))
                {
                  string userString = "";
                  bp.part.GetUserProperty(PropertyComparer.criteriumOrder[0].name, ref userString);
                  output = userString;
                }
              }
            }
            break;
          case ListItem.ItemType.PART_PHASE:
            item = bp.properties.PartPhase;
            output = item.ToString();
            break;
          default:
            {
              output = "";
            }
            break;
        }
      }
      
      return output;
    }

    /// <summary>
    /// Full-width thumbnail of 109.4 by 20.1 units per size step; size 10 gives 1094 by 201.
    /// </summary>
    private Rectangle CalcLargeThumbnailSize(int size)
    {
      Rectangle r = new Rectangle();

      r.Width = Convert.ToInt32(109.4 * size);
      r.Height = Convert.ToInt32(20.1 * size);

      return r;
    }

    /// <summary>
    /// Scales the large thumbnail and truncates each side. For size 10 and ratio 0.5, 1094 by 201
    /// becomes 547 by 100, because 100.5 is cut down.
    /// </summary>
    private Rectangle ScaleRectangle(int size, double ratio)
    {
      Rectangle tmp;

      tmp = CalcLargeThumbnailSize(size);

      tmp.Width = (int)(tmp.Width * ratio);
      tmp.Height = (int)(tmp.Height * ratio);

      return tmp;
    }

    private void AddSelectedItemValues(int row, int amount, double length, double grossLength, double bigLength, double bigGrossLength, double surface, double weight, double bigSurface, double bigWeight, double volume, double bigVolume, double faceAreaNetto, double bigFaceAreaNetto, double faceAreaGross, double bigFaceAreaGross, bool drawTopBorder)
    {
      // The column index of the ANGLES item is passed to every write. When ANGLES is not selected,
      // int.MaxValue is passed instead of -1.
      int angles = selectedItems.IndexOf(ListItem.ItemType.ANGLES);

      if (angles < 0)
      {
        angles = int.MaxValue;
      }

      // Amount is written on its own, but each measure pair below shows only one column. The
      // per-piece value is written only when its _SUM counterpart is not selected, and the _SUM
      // value whenever it is.
      if (selectedItems.Contains(ListItem.ItemType.AMOUNT))
      {
        WriteFormattedCell(ListItem.ItemType.AMOUNT, amount, row, angles, drawTopBorder);
      }
      if (selectedItems.Contains(ListItem.ItemType.FACE_AREA_NETTO) && !selectedItems.Contains(ListItem.ItemType.FACE_AREA_NETTO_SUM))
      {
        WriteFormattedCell(ListItem.ItemType.FACE_AREA_NETTO, faceAreaNetto, row, angles, drawTopBorder);
      }
      if (selectedItems.Contains(ListItem.ItemType.FACE_AREA_NETTO_SUM))
      {
        WriteFormattedCell(ListItem.ItemType.FACE_AREA_NETTO_SUM, bigFaceAreaNetto, row, angles, drawTopBorder);
      }
      if (selectedItems.Contains(ListItem.ItemType.FACE_AREA_GROSS) && !selectedItems.Contains(ListItem.ItemType.FACE_AREA_GROSS_SUM))
      {
        WriteFormattedCell(ListItem.ItemType.FACE_AREA_GROSS, faceAreaGross, row, angles, drawTopBorder);
      }
      if (selectedItems.Contains(ListItem.ItemType.FACE_AREA_GROSS_SUM))
      {
        WriteFormattedCell(ListItem.ItemType.FACE_AREA_GROSS_SUM, bigFaceAreaGross, row, angles, drawTopBorder);
      }
      if (selectedItems.Contains(ListItem.ItemType.LENGTH_NETTO) && !selectedItems.Contains(ListItem.ItemType.LENGTH_NETTO_SUM))
      {
        WriteFormattedCell(ListItem.ItemType.LENGTH_NETTO, length, row, angles, drawTopBorder);
      }
      if (selectedItems.Contains(ListItem.ItemType.LENGTH_NETTO_SUM))
      {
        WriteFormattedCell(ListItem.ItemType.LENGTH_NETTO_SUM, bigLength, row, angles, drawTopBorder);
      }
      if (selectedItems.Contains(ListItem.ItemType.LENGTH_GROSS) && !selectedItems.Contains(ListItem.ItemType.LENGTH_GROSS_SUM))
      {
        WriteFormattedCell(ListItem.ItemType.LENGTH_GROSS, grossLength, row, angles, drawTopBorder);
      }
      if (selectedItems.Contains(ListItem.ItemType.LENGTH_GROSS_SUM))
      {
        WriteFormattedCell(ListItem.ItemType.LENGTH_GROSS_SUM, bigGrossLength, row, angles, drawTopBorder);
      }
      if (selectedItems.Contains(ListItem.ItemType.SURFACE) && !selectedItems.Contains(ListItem.ItemType.SURFACE_SUM))
      {
        WriteFormattedCell(ListItem.ItemType.SURFACE, surface, row, angles, drawTopBorder);
      }
      if (selectedItems.Contains(ListItem.ItemType.SURFACE_SUM))
      {
        WriteFormattedCell(ListItem.ItemType.SURFACE_SUM, bigSurface, row, angles, drawTopBorder);
      }
      if (selectedItems.Contains(ListItem.ItemType.VOLUME) && !selectedItems.Contains(ListItem.ItemType.VOLUME_SUM))
      {
        WriteFormattedCell(ListItem.ItemType.VOLUME, volume, row, angles, drawTopBorder);
      }
      if (selectedItems.Contains(ListItem.ItemType.VOLUME_SUM))
      {
        WriteFormattedCell(ListItem.ItemType.VOLUME_SUM, bigVolume, row, angles, drawTopBorder);
      }
      if (selectedItems.Contains(ListItem.ItemType.WEIGHT) && !selectedItems.Contains(ListItem.ItemType.WEIGHT_SUM))
      {
        WriteFormattedCell(ListItem.ItemType.WEIGHT, weight, row, angles, drawTopBorder);
      }
      if (selectedItems.Contains(ListItem.ItemType.WEIGHT_SUM))
      {
        WriteFormattedCell(ListItem.ItemType.WEIGHT_SUM, bigWeight, row, angles, drawTopBorder);
      }
    }

    //bendras brėžinio importo metodas
    private void DrawGraphicsIntoCell(ViewScanType viewScanType, PartSideTypes viewType, string currProfile, PictureContentPurposeType viewPurpose, int viewRow, int viewColumn, double minWidth, double minHeight)
    {
      //paveikslelis, į kurį bus spausdinamas brėžinys
      Microsoft.Office.Interop.Excel.Range range = (Microsoft.Office.Interop.Excel.Range)xlWorkSheet.Cells[viewRow, viewColumn];

      // The double sizes are rounded to whole pixels for the bitmap, so a minWidth of 100 leaves
      // 80 pixels of drawing width after the two 10-pixel margins.
      int imageWidth = Convert.ToInt32(minWidth);
      int imageHeight = Convert.ToInt32(minHeight);

      Stopwatch stopwatch = new Stopwatch();
      stopwatch.Restart();

      GraphicInterpreter gftemp = GraphicExporter.GetInstance().GetGraphicInterpreter(viewScanType, viewType, currProfile);

      // With no interpreter for this scan, side and profile, nothing is drawn and the row heights
      // are not updated.
      if (gftemp != null)
      {
        System.Drawing.Bitmap img = new System.Drawing.Bitmap(imageWidth, imageHeight);
        System.Drawing.Graphics gr = System.Drawing.Graphics.FromImage(img);

        int marginSize = 10;

        // The bitmap is cleared to white so areas the drawing does not cover show white in the
        // sheet.
        gr.Clear(System.Drawing.Color.White);

        //perskalavimas kad tilptų
        GraphicExporter.GetInstance().ClipGraphicsItemsToArea(gftemp, viewPurpose, Convert.ToInt32(imageWidth - 2 * marginSize), imageHeight - 2 * marginSize, (viewScanType == ViewScanType.Profile) ? true : false);

        //piešimas
        GraphicExporter.GetInstance().DrawGraphicItemsIntoGraphics(ref gr, gftemp, viewPurpose, marginSize, new Tekla.Structures.Geometry3d.Vector());

        //----Paveikslelio atspausdinimas
        ExportImageWithRetry(img, range);

        // Both GDI objects are released only after the export, since ExportImageWithRetry still
        // needs the bitmap.
        img.Dispose();
        gr.Dispose();

        stopwatch.Stop();

        TimeMonitorManager.GetInstance().GetActiveTimeMonitor().AddTimeToMonitoredIssue(ResourceStringTable.LookupString(20437), stopwatch.Elapsed);

        // Row heights follow the configured PictureHeight, not the minHeight the bitmap was drawn
        // with.
        float imageHeightInCells = Tools.GetImageHeightByNumberExcelCellsHeight(PictureHeight);
        UpdateHeightOfImageCells(imageHeightInCells);
      }
    }

    private void PasteViewPicture(ViewScanType viewScanType, string currProfile, int viewRow, int currCol, double imageWidth, double imageHeight)
    {
      string cList = ResourceStringTable.LookupString(20452) + viewRow.ToString();
      Microsoft.Office.Interop.Excel.Range rowRange = (Microsoft.Office.Interop.Excel.Range)xlWorkSheet.Range[cList, cList];

      float rowHeightValue = (float)rowRange.RowHeight;

      //paimam pjūvius iš abiejų pusių

      //paveikslėlis, į kurį bus spausdinamas brėžinys
      Microsoft.Office.Interop.Excel.Range range = (Microsoft.Office.Interop.Excel.Range)xlWorkSheet.Cells[viewRow, currCol];

      // The bitmap is made 2 pixels narrower than the requested width, so a width of 202 gives a
      // 200-pixel bitmap.
      int imageWidth2 = Convert.ToInt32(imageWidth - 2.0);
      int imageHeight2 = Convert.ToInt32(imageHeight);

      Stopwatch stopwatch = new Stopwatch();
      stopwatch.Restart();

      // The begin and end side views of the same profile share one bitmap. Both must exist, or
      // nothing is pasted.
      GraphicInterpreter gftemp = GraphicExporter.GetInstance().GetGraphicInterpreter(viewScanType, PartSideTypes.Begin, currProfile);
      GraphicInterpreter gftemp2 = GraphicExporter.GetInstance().GetGraphicInterpreter(viewScanType, PartSideTypes.End, currProfile);

      stopwatch.Stop();

      // Each stage's time goes to its own monitored issue: fetching the interpreters, making the
      // bitmap, drawing and pasting.
      TimeMonitorManager.GetInstance().GetActiveTimeMonitor().AddTimeToMonitoredIssue(ResourceStringTable.LookupString(20454), stopwatch.Elapsed);

      if ((gftemp != null) && (gftemp2 != null))
      {
        stopwatch.Restart();

        System.Drawing.Bitmap img = new System.Drawing.Bitmap(imageWidth2, imageHeight2);
        System.Drawing.Graphics gr = System.Drawing.Graphics.FromImage(img);

        stopwatch.Stop();

        TimeMonitorManager.GetInstance().GetActiveTimeMonitor().AddTimeToMonitoredIssue(ResourceStringTable.LookupString(20470), stopwatch.Elapsed);
        stopwatch.Restart();

        int marginSize = 10;

        gr.Clear(System.Drawing.Color.White);

        //perskalavimas kad tilptų
        GraphicExporter.GetInstance().ClipGraphicsItemsToArea(gftemp, PictureContentPurposeType.VIEW_PICTURE, Convert.ToInt32((imageWidth2) * 0.5) - 2 * marginSize, imageHeight2 - 2 * marginSize, false);

        //piešimas
        GraphicExporter.GetInstance().DrawGraphicItemsIntoGraphics(ref gr, gftemp, PictureContentPurposeType.VIEW_PICTURE, marginSize, new Tekla.Structures.Geometry3d.Vector(0.0, 0.0, 0.0));

        GraphicExporter.GetInstance().ClipGraphicsItemsToArea(gftemp2, PictureContentPurposeType.VIEW_PICTURE, Convert.ToInt32((imageWidth2) * 0.5) - 2 * marginSize, imageHeight2 - 2 * marginSize, false);

        // The end view is shifted right by half the bitmap width, so for 200 pixels it starts at x
        // 100, beside the begin view.
        GraphicExporter.GetInstance().DrawGraphicItemsIntoGraphics(ref gr, gftemp2, PictureContentPurposeType.VIEW_PICTURE, marginSize, new Tekla.Structures.Geometry3d.Vector(imageWidth2 * 0.5, 0.0, 0.0));

        stopwatch.Stop();

        TimeMonitorManager.GetInstance().GetActiveTimeMonitor().AddTimeToMonitoredIssue(ResourceStringTable.LookupString(20354), stopwatch.Elapsed);
        stopwatch.Restart();

        //----Paveikslelio atspausdinimas

        System.Windows.Forms.Clipboard.SetDataObject(img, false);

        // The bitmap is put on the clipboard without keeping it after the program exits, then
        // pasted into the target cell.
        xlWorkSheet.Paste(range, img);

        #region image disposal 

        img.Dispose();
        gr.Dispose();

        #endregion

        stopwatch.Stop();

        TimeMonitorManager.GetInstance().GetActiveTimeMonitor().AddTimeToMonitoredIssue(ResourceStringTable.LookupString(20437), stopwatch.Elapsed);
      }

      // Heights are updated after the if block, so the rows take ViewHeight even when no views
      // were found.
      float imageHeightInCells = Tools.GetImageHeightByNumberExcelCellsHeight(ViewHeight);
      UpdateHeightOfImageCells(imageHeightInCells);
    }

    //bendras nesusijusių su brėžinių spausdinimų metodas
    private void AddPicturePair(string imagePath, string imagePath2, int row, int column, double imageWidth, double imageHeight)
    {
      // Shape positions and sizes here are in worksheet points, with a 4-point inset from the
      // cell's top-left corner.
      float imageMargin = 4;

      double offset = 5.17;

        string cList = ResourceStringTable.LookupString(20452) + row.ToString();
        Microsoft.Office.Interop.Excel.Range range = (Microsoft.Office.Interop.Excel.Range)xlWorkSheet.Range[cList, cList];

        float rowHeightValue = (float)range.RowHeight;

        Microsoft.Office.Interop.Excel.Range range2 = (Microsoft.Office.Interop.Excel.Range)xlWorkSheet.Cells[row, column];

        // The column is made wide enough for two images side by side by dividing twice the image
        // width by 5.17. An imageWidth of 103.4 gives a column width of 40.
        range2.ColumnWidth = imageWidth * 2 / offset;

        // The cell's position is read after the width change, so cellWidth already reflects the
        // widened column.
        float cellLeft = (float)(double)range2.Left;
        float cellTop = (float)(double)range2.Top;
        float cellWidth = (float)(double)range2.Width;
        float cellHeight = ViewHeight;

        //įdėjimas paveikslėlių
        if (File.Exists(imagePath))
        {
          // AddPicture with LinkToFile false and SaveWithDocument true embeds a copy of the file
          // in the workbook. A path that does not exist is skipped without notice.
          xlWorkSheet.Shapes.AddPicture(imagePath,
          Microsoft.Office.Core.MsoTriState.msoFalse,
          Microsoft.Office.Core.MsoTriState.msoCTrue,
          cellLeft + imageMargin, cellTop + imageMargin, (float)imageWidth, (float)imageHeight);
        }

        if (File.Exists(imagePath2))
        {
          // The second image starts at the middle of the cell, not at an inset, so it sits in the
          // right half.
          xlWorkSheet.Shapes.AddPicture(imagePath2,
              Microsoft.Office.Core.MsoTriState.msoFalse,
              Microsoft.Office.Core.MsoTriState.msoCTrue,
              cellLeft + cellWidth * 0.5f, cellTop + imageMargin, (float)imageWidth, (float)imageHeight);
        }

        // The row is sized to the image height plus the top and bottom margins, 8 points more in
        // total, even when neither file existed.
        UpdateHeightOfImageCells((float)imageHeight + (2 * imageMargin));

    }

    /// <summary>
    /// Places a single picture file in the cell using the same sizing and margins as
    /// AddPicturePair. No label text is written here.
    /// </summary>
    private void AddPictureWithLabel(string imagePath, int row, int column, double imageWidth, double imageHeight)
    {
      float imageMargin = 4f;

      double offset = 5.17;

        string cList = ResourceStringTable.LookupString(20452) + row.ToString();
        Microsoft.Office.Interop.Excel.Range range = (Microsoft.Office.Interop.Excel.Range)xlWorkSheet.Range[cList, cList];

        float rowHeightValue = (float)range.RowHeight;

        Microsoft.Office.Interop.Excel.Range range2 = (Microsoft.Office.Interop.Excel.Range)xlWorkSheet.Cells[row, column];

        // The column is still sized for two images, using twice the width divided by 5.17,
        // although only one is placed.
        range2.ColumnWidth = imageWidth * 2 / offset;

        float cellLeft = (float)(double)range2.Left;
        float cellTop = (float)(double)range2.Top;
        float cellWidth = (float)(double)range2.Width;
        float cellHeight = ViewHeight;

        //4f yra paveikslėlio marža excelyje
        if (File.Exists(imagePath))
        {
          xlWorkSheet.Shapes.AddPicture(imagePath,
          Microsoft.Office.Core.MsoTriState.msoFalse,
          Microsoft.Office.Core.MsoTriState.msoCTrue,
          cellLeft + imageMargin, cellTop + imageMargin, (float)imageWidth, (float)imageHeight);
        }

        UpdateHeightOfImageCells((float)imageHeight + (2 * imageMargin));
    }

    //apskaičiuojam precision nuo nustatymų
    private void ApplyPrecisionSettings()
    {
      // Resetting first stops precision entries from earlier runs piling up before the four
      // current settings are added.
      Precision.Reset();

      Precision.AddPrecision(new PrecisionItem(PrecisionTypes.Angle, decAngle));
      Precision.AddPrecision(new PrecisionItem(PrecisionTypes.Length, decLength));
      Precision.AddPrecision(new PrecisionItem(PrecisionTypes.Surface, decSurface));
      Precision.AddPrecision(new PrecisionItem(PrecisionTypes.Weight, decWeight));
    }

    /// <summary>
    /// The cell address is built from a resource string prefix plus the row number, and only that
    /// row's height is set.
    /// </summary>
    private void SetRowHeight(int row, float heightValue)
    {
      string cList = ResourceStringTable.LookupString(20452) + row.ToString();
      Microsoft.Office.Interop.Excel.Range range = (Microsoft.Office.Interop.Excel.Range)xlWorkSheet.Range[cList, cList];

      range.RowHeight = heightValue;
    }

    private void SetClampedRowHeight(int row, float height)
    {
      // Heights above 408 points are capped, which keeps rows under the 409-point row height limit
      // Excel accepts. A height of 500 becomes 408, while 300 stays 300.
      float maximumHeight = 408f;

      float val1 = height;
      float val2 = maximumHeight;

      float val3;

      if (val1 > val2) val3 = val2;
      else val3 = val1;

      SetRowHeight(row, val3);
    }

    /// <summary>
    /// Empties the caller's list while working. Each part either increases the Number of the first
    /// equivalent part already kept, or is added as a new entry if the plate and beam export flags
    /// allow it.
    /// </summary>
    private List<BeamParameters> GroupBeamParameters(List<BeamParameters> data, bool beamOrPlate)
    {
      List<BeamParameters> group = new List<BeamParameters>();

      while (data.Count != 0)
      {
        BeamParameters currProp = data[0];
        bool merged = false;

        foreach (BeamParameters bp in group)
        {
          // Equivalence is checked only against parts already kept, in order. The first match gets
          // the count, so list order decides which object represents the group.
          if (AreBeamsEquivalent(currProp, bp, beamOrPlate))
          {
            bp.Number++;
            merged = true;
            break;
          }
        }

        if (!merged)
        {
          // Plates only, beams and columns only, or both are kept, depending on the two export
          // flags. With both flags off, nothing is added and an empty list is returned.
          if(exportPlates && !exportBeamsAndCols)
          {
            if(currProp.properties.isPlate)
            {
              group.Add(currProp);
            }
          }
          else if(!exportPlates && exportBeamsAndCols)
          {
            if (!currProp.properties.isPlate)
            {
              group.Add(currProp);
            }
          }
          else if (exportPlates && exportBeamsAndCols)
          {
            group.Add(currProp);
          }
        }

        // Removing the processed part moves the next one to index 0, and the loop ends once the
        // input list is empty.
        data.Remove(currProp);
      }

      return group;
    }
  }
}
