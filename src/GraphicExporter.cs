using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.IO;
using Tekla.Structures.Geometry3d;
using Point = Tekla.Structures.Geometry3d.Point;

namespace BranoTec
{
    /// <summary>
    /// Single shared exporter: collects the graphic interpreters of all parts and writes each one
    /// as a picture (white background, antialiased) into ExportDirectory.
    /// </summary>
    public class GraphicExporter
    {
        #region Fields
        private static GraphicExporter instance;
        private List<GraphicInterpreter> graphicInterpreters;
        private string exportDirectory;
        /// <summary>
        /// Pixels left free on each side of an exported picture.
        /// </summary>
        private const int ExportMargin = 10;
        #endregion

        #region Constructor / Instance
        private GraphicExporter()
        {
            graphicInterpreters = new List<GraphicInterpreter>();
            exportDirectory = string.Empty;
        }

        public static GraphicExporter GetInstance()
        {
            if (instance == null)
            {
                instance = new GraphicExporter();
            }
            return instance;
        }
        #endregion

        #region Properties
        public string ExportDirectory
        {
            get { return exportDirectory; }
            set { exportDirectory = value; }
        }

        public int NumberGraphicsToExport
        {
            get { return graphicInterpreters.Count; }
        }
        #endregion

        #region Publics
        /// <summary>
        /// Empties the export list.
        /// </summary>
        public void Initialize()
        {
            graphicInterpreters.Clear();
        }

        public void AddGraphicInterpreterToExportList(GraphicInterpreter graphicInterpreter)
        {
            graphicInterpreters.Add(graphicInterpreter);
        }

        /// <summary>
        /// Writes one PNG of width x height per interpreter whose view is among viewTypes, named by
        /// Tools.CreateImageName with the given prefix. The items are scaled to the picture (keeping
        /// their proportions) and scaled back afterwards, so the pictures can be exported again at
        /// another size.
        /// </summary>
        public void ExportImages(List<ViewScanType> viewTypes, PictureContentPurposeType purpose, PicturePlacingPartinenceType placing, int width, int height, string namePrefix)
        {
            Directory.CreateDirectory(exportDirectory);
            foreach (GraphicInterpreter graphicInterpreter in graphicInterpreters)
            {
                GraphicInfoLabel label = graphicInterpreter.GraphicInfoLabel;
                if (label == null || !viewTypes.Contains(label.ViewType))
                {
                    continue;
                }
                string fileName = Tools.CreateImageName(label.ViewType, label.PartSide, label.PartPositionNumber, namePrefix, Tools.GetImageFileExtension(ImageFormat.Png));
                using (Bitmap bitmap = new Bitmap(width, height))
                {
                    Graphics graphics = Graphics.FromImage(bitmap);
                    graphics.Clear(Color.White);
                    int areaWidth = Math.Max(1, width - 2 * ExportMargin);
                    int areaHeight = Math.Max(1, height - 2 * ExportMargin);
                    double factorX, factorY;
                    GetFitFactors(graphicInterpreter, purpose, areaWidth, areaHeight, true, out factorX, out factorY);
                    ResizeItems(graphicInterpreter, factorX, factorY);
                    // The scaled area is centred in the picture.
                    Vector centring = new Vector();
                    AABB area = GetUsedArea(graphicInterpreter, purpose);
                    if (area != null)
                    {
                        centring = new Vector((areaWidth - (area.MaxPoint.X - area.MinPoint.X)) * 0.5, (areaHeight - (area.MaxPoint.Y - area.MinPoint.Y)) * 0.5, 0);
                    }
                    DrawGraphicItemsIntoGraphics(ref graphics, graphicInterpreter, purpose, ExportMargin, centring);
                    ResizeItems(graphicInterpreter, 1.0 / factorX, 1.0 / factorY);
                    graphics.Dispose();
                    bitmap.Save(Path.Combine(exportDirectory, fileName), ImageFormat.Png);
                }
                ProgressBarHandler.GetInstance().PerformStep();
            }
        }

        /// <summary>
        /// The interpreter of one part's view and side, or null. A profile picture is found under
        /// any side.
        /// </summary>
        public GraphicInterpreter GetGraphicInterpreter(ViewScanType viewType, PartSideTypes partSide, string partPositionNumber)
        {
            foreach (GraphicInterpreter graphicInterpreter in graphicInterpreters)
            {
                GraphicInfoLabel label = graphicInterpreter.GraphicInfoLabel;
                if (label != null && label.ViewType == viewType && label.PartPositionNumber == partPositionNumber
                    && (label.PartSide == partSide || viewType == ViewScanType.Profile))
                {
                    return graphicInterpreter;
                }
            }
            return null;
        }

        /// <summary>
        /// Scales the interpreter's items so that its used area fits width x height; with
        /// keepProportions both directions get the same (smaller) factor.
        /// </summary>
        public void ClipGraphicsItemsToArea(GraphicInterpreter graphicInterpreter, PictureContentPurposeType purpose, int width, int height, bool keepProportions)
        {
            double factorX, factorY;
            GetFitFactors(graphicInterpreter, purpose, width, height, keepProportions, out factorX, out factorY);
            ResizeItems(graphicInterpreter, factorX, factorY);
        }

        /// <summary>
        /// Paints the items of the given purpose so that the used area's upper left corner lands at
        /// (margin, margin) moved by offset (pixels).
        /// </summary>
        public void DrawGraphicItemsIntoGraphics(ref Graphics graphics, GraphicInterpreter graphicInterpreter, PictureContentPurposeType purpose, int margin, Vector offset)
        {
            graphics.SmoothingMode = SmoothingMode.AntiAlias;
            graphics.TextRenderingHint = TextRenderingHint.AntiAlias;
            AABB area = GetUsedArea(graphicInterpreter, purpose);
            if (area == null)
            {
                return;
            }
            Vector origin = new Vector(margin + offset.X - area.MinPoint.X, -(area.MaxPoint.Y + margin + offset.Y), 0);
            foreach (GraphicInterpretationItem item in graphicInterpreter.Items)
            {
                item.Draw(graphics, origin, purpose);
            }
        }

        /// <summary>
        /// Deletes the temporary report pictures (named with Tools.PrefixNameTemporaryImageView)
        /// from ExportDirectory.
        /// </summary>
        public void RemoveTemporaryImageFilesFromExportDirectory()
        {
            if (string.IsNullOrEmpty(exportDirectory) || !Directory.Exists(exportDirectory))
            {
                return;
            }
            foreach (string file in Directory.GetFiles(exportDirectory, Tools.PrefixNameTemporaryImageView + "*"))
            {
                File.Delete(file);
            }
        }
        #endregion

        #region Privates
        /// <summary>
        /// The bounding box of the items of the purpose. When some of them mark the used area
        /// (invisible points), only those count, so pictures of one export share their scale.
        /// </summary>
        private AABB GetUsedArea(GraphicInterpreter graphicInterpreter, PictureContentPurposeType purpose)
        {
            List<GraphicInterpretationItem> marking = new List<GraphicInterpretationItem>();
            List<GraphicInterpretationItem> all = new List<GraphicInterpretationItem>();
            foreach (GraphicInterpretationItem item in graphicInterpreter.Items)
            {
                if (!item.Purposes.Contains(purpose))
                {
                    continue;
                }
                item.CalculateBoundingBox();
                if (item.BoundingBox == null)
                {
                    continue;
                }
                all.Add(item);
                if (item.TakeIntoCalculationUsedArea)
                {
                    marking.Add(item);
                }
            }
            List<GraphicInterpretationItem> counted = marking.Count > 0 ? marking : all;
            if (counted.Count == 0)
            {
                return null;
            }
            double minX = double.MaxValue, minY = double.MaxValue, maxX = double.MinValue, maxY = double.MinValue;
            foreach (GraphicInterpretationItem item in counted)
            {
                minX = Math.Min(minX, Math.Min(item.BoundingBox.MinPoint.X, item.BoundingBox.MaxPoint.X));
                minY = Math.Min(minY, Math.Min(item.BoundingBox.MinPoint.Y, item.BoundingBox.MaxPoint.Y));
                maxX = Math.Max(maxX, Math.Max(item.BoundingBox.MinPoint.X, item.BoundingBox.MaxPoint.X));
                maxY = Math.Max(maxY, Math.Max(item.BoundingBox.MinPoint.Y, item.BoundingBox.MaxPoint.Y));
            }
            return new AABB(new Point(minX, minY, 0), new Point(maxX, maxY, 0));
        }

        private void GetFitFactors(GraphicInterpreter graphicInterpreter, PictureContentPurposeType purpose, int width, int height, bool keepProportions, out double factorX, out double factorY)
        {
            factorX = 1.0;
            factorY = 1.0;
            AABB area = GetUsedArea(graphicInterpreter, purpose);
            if (area == null)
            {
                return;
            }
            double areaWidth = area.MaxPoint.X - area.MinPoint.X;
            double areaHeight = area.MaxPoint.Y - area.MinPoint.Y;
            if (areaWidth > Tools.Tolerance)
            {
                factorX = width / areaWidth;
            }
            if (areaHeight > Tools.Tolerance)
            {
                factorY = height / areaHeight;
            }
            if (keepProportions)
            {
                double factor = areaWidth > Tools.Tolerance && areaHeight > Tools.Tolerance ? Math.Min(factorX, factorY)
                    : areaWidth > Tools.Tolerance ? factorX : factorY;
                factorX = factor;
                factorY = factor;
            }
        }

        private void ResizeItems(GraphicInterpreter graphicInterpreter, double factorX, double factorY)
        {
            foreach (GraphicInterpretationItem item in graphicInterpreter.Items)
            {
                item.Resize(factorX, factorY);
            }
        }
        #endregion
    }
}
