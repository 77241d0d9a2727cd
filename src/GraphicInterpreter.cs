/*
 * Records drawing calls instead of painting them: each public Draw method builds an item of a
 * matching kind, copies its arguments into it, tags it with the purposes list and appends it to
 * items. GraphicExporter later paints Items in the order they were added, so later items paint
 * over earlier ones. The label set by AssignGraphicInfoLabel is the key the exporter filters and
 * names pictures by.
 */
using System.Collections.Generic;
using System.Drawing;
using Tekla.Structures.Geometry3d;
using Point = Tekla.Structures.Geometry3d.Point;

namespace BranoTec
{
    /// <summary>
    /// One part end in one view, as a list of graphic items in drawing units (Y up). Each Draw*
    /// call adds one item, holding copies of the points given; GraphicExporter scales and paints
    /// them.
    /// </summary>
    public class GraphicInterpreter
    {
        #region Fields
        /// <summary>
        /// Items hands out this same list, so the exporter's scaling changes these very items.
        /// </summary>
        private List<GraphicInterpretationItem> items;
        /// <summary>
        /// Stays null until AssignGraphicInfoLabel is called; GraphicExporter skips an interpreter
        /// without a label both when exporting and when looking one up.
        /// </summary>
        private GraphicInfoLabel graphicInfoLabel;
        private List<RepresentationParameter> representationParameters;
        #endregion

        #region Creators
        public GraphicInterpreter()
        {
            items = new List<GraphicInterpretationItem>();
            representationParameters = new List<RepresentationParameter>();
        }
        #endregion

        #region Properties
        public List<GraphicInterpretationItem> Items
        {
            get { return items; }
        }

        public GraphicInfoLabel GraphicInfoLabel
        {
            get { return graphicInfoLabel; }
        }

        public List<RepresentationParameter> RepresentationParameters
        {
            get { return representationParameters; }
            set { representationParameters = value; }
        }
        #endregion

        #region Publics
        /// <summary>
        /// Only the items are cleared; the label and representation parameters stay, so the same
        /// interpreter can be filled again for its picture.
        /// </summary>
        public void Reset()
        {
            items.Clear();
        }

        public void AssignGraphicInfoLabel(GraphicInfoLabel label)
        {
            graphicInfoLabel = label;
        }

        public void DrawLine(Pen pen, Point point1, Point point2, List<PictureContentPurposeType> purposes)
        {
            GraphicInterpretationItemLine item = new GraphicInterpretationItemLine(purposes);
            item.Pen = pen;
            item.Point1 = new Point(point1);
            item.Point2 = new Point(point2);
            items.Add(item);
        }

        /// <summary>
        /// Font, brush and format are stored by reference as given; only the point is copied.
        /// </summary>
        public void DrawString(string text, Font font, Brush brush, Point point, StringFormat format, List<PictureContentPurposeType> purposes)
        {
            GraphicInterpretationItemString item = new GraphicInterpretationItemString(purposes);
            item.String = text;
            item.Font = font;
            item.Brush = brush;
            item.Point = new Point(point);
            item.StringFormat = format;
            items.Add(item);
        }

        public void DrawFillArrow(Brush brush, Point fromPoint, Point toPoint, double lineWidth, double headLength, double headWidth, List<PictureContentPurposeType> purposes)
        {
            // A filled arrow with no pen; the line width comes from the caller.
            AddArrow(brush, null, fromPoint, toPoint, lineWidth, headLength, headWidth, true, purposes);
        }

        public void DrawSimpleArrow(Pen pen, Point fromPoint, Point toPoint, double headLength, double headWidth, List<PictureContentPurposeType> purposes)
        {
            // An outline arrow whose brush and line width are both taken from the pen.
            AddArrow(pen.Brush, pen, fromPoint, toPoint, pen.Width, headLength, headWidth, false, purposes);
        }

        public void DrawArc(Pen pen, Rectangle rectangle, double startAngle, double sweepAngle, List<PictureContentPurposeType> purposes)
        {
            GraphicInterpretationItemArc item = new GraphicInterpretationItemArc(purposes);
            item.Pen = pen;
            item.Rectangle = rectangle;
            // Angles are narrowed to float for the item, while the rectangle keeps whole-number
            // coordinates.
            item.StartAngle = (float)startAngle;
            item.SweepAngle = (float)sweepAngle;
            items.Add(item);
        }

        public void DrawFillCircle(Brush brush, int x, int y, int diameter, List<PictureContentPurposeType> purposes)
        {
            GraphicInterpretationItemFillCircle item = new GraphicInterpretationItemFillCircle(purposes);
            item.Brush = brush;
            // The centre gets Z 0 and the radius is half the diameter, so a diameter of 5 gives a
            // radius of 2.5.
            item.CenterPoint = new Point(x, y, 0);
            item.Radius = diameter * 0.5;
            items.Add(item);
        }

        /// <summary>
        /// A bevel mark: the cut line between the two points with two filled arrow heads on it,
        /// pointing to its upper end for Up and to its lower end for Down.
        /// </summary>
        public void DrawDoubleFillArrowedCutPlane(Pen pen, Point point1, Point point2, double lineWidth, BevelInclinationMarkType mark, List<PictureContentPurposeType> purposes)
        {
            // Orders the ends by Y, and with equal Y point1 counts as low. Example: point1 (0,10),
            // point2 (0,0) and Up give low (0,0) and high (0,10), so the tip is (0,10), the tail
            // is (0,0) and the middle is (0,5).
            Point low = point1.Y <= point2.Y ? point1 : point2;
            Point high = point1.Y <= point2.Y ? point2 : point1;
            Point tip = mark == BevelInclinationMarkType.Down ? low : high;
            Point tail = mark == BevelInclinationMarkType.Down ? high : low;
            Point middle = new Point((tip.X + tail.X) * 0.5, (tip.Y + tail.Y) * 0.5, 0);
            // The head size is fixed at 8 by 4, whatever the line width.
            double headLength = 8;
            double headWidth = 4;
            // Each call makes a new solid brush in the pen's colour, and both heads use it.
            Brush brush = new SolidBrush(pen.Color);
            // The full line comes first, then one head at the tip and one at the middle, both
            // measured from the tail, so the two heads point the same way.
            DrawLine(pen, tail, tip, purposes);
            AddArrow(brush, pen, tail, tip, lineWidth, headLength, headWidth, true, purposes);
            AddArrow(brush, pen, tail, middle, lineWidth, headLength, headWidth, true, purposes);
        }

        public void DrawFillPolygon(Brush brush, List<Point> points, List<PictureContentPurposeType> purposes)
        {
            GraphicInterpretationItemFillPolygon item = new GraphicInterpretationItemFillPolygon(purposes);
            item.Brush = brush;
            // The given list is converted here, so later changes to it do not reach the item.
            item.PolygonPoints = Tools.ConvertTSPointListToSystemDrawingPointArray(points);
            items.Add(item);
        }

        /// <summary>
        /// A point that draws nothing but marks the area the picture must show.
        /// </summary>
        public void DrawInvisiblePoint(Point point, List<PictureContentPurposeType> purposes)
        {
            GraphicInterpretationItemVirtualPoint item = new GraphicInterpretationItemVirtualPoint(purposes);
            item.Point = new Point(point);
            items.Add(item);
        }
        #endregion

        #region Privates
        /// <summary>
        /// Shared by the three arrow-drawing methods; pen may be null, because DrawFillArrow passes
        /// none.
        /// </summary>
        private void AddArrow(Brush brush, Pen pen, Point fromPoint, Point toPoint, double lineWidth, double headLength, double headWidth, bool fill, List<PictureContentPurposeType> purposes)
        {
            GraphicInterpretationItemArrow item = new GraphicInterpretationItemArrow(purposes);
            item.Brush = brush;
            item.Pen = pen;
            item.FromPoint = new Point(fromPoint);
            item.ToPoint = new Point(toPoint);
            item.ArrowLineWidth = lineWidth;
            item.ArrowHeadLength = headLength;
            item.ArrowHeadWidth = headWidth;
            item.FillArrow = fill;
            items.Add(item);
        }
        #endregion
    }
}
