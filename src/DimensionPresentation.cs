using System.Drawing;
using Point = Tekla.Structures.Geometry3d.Point;

namespace BranoTec
{
    /// <summary>
    /// One dimension to draw: what it measures, where it goes, its end points, pens, font and text.
    /// The end points are kept as the given objects, so changing their Y changes the dimension.
    /// </summary>
    public class DimensionPresentation
    {
        public DimensionObjectType DimensionObject { get; set; }

        public PartSideTypes HorizontalPlacing { get; set; }

        public DimlinePlacingType VerticalPlacing { get; set; }

        public DimlinePlacingType VerticalAutoPreferredPlacing { get; set; }

        public Point StartPoint { get; set; }

        public Point EndPoint { get; set; }

        public Pen LinePen { get; set; }

        public Pen TextPen { get; set; }

        public Font TextFont { get; set; }

        public int TextFontSize { get; set; }

        public string DimensionString { get; set; }
    }
}
