/*
 * Holds the settings for drawing a shape's dimension lines and angle marks. Three switches turn
 * shape dimensions, angle dots and angle arcs on or off. The other values set the spacings, extra
 * lengths, text offsets and dot size used to place lines and values around the shape.
 */
namespace BranoTec
{
    /// <summary>
    /// Sizes (drawing units) and switches for the dimension lines and angle marks of a shape.
    /// </summary>
    public class DimensionShapeParameters
    {
        /// <summary>
        /// New instances start with every switch on. The integer sizes start at 40, 5, 20 and 4,
        /// and the double spacings at 25, 5, 5 and 15, all in drawing units.
        /// </summary>
        public DimensionShapeParameters()
        {
            DrawShapeDimensions = true;
            DrawAngleDot = true;
            DrawAngleArc = true;
            AngleLineExtraLength = 40;
            HorizontalTextOffset = 5;
            AngleValueDistanceFromShape = 20;
            DotDiameter = 4;
            AngleOutsidePartHeight = 25.0;
            DimensionLineBorderLineExtraLength = 5.0;
            DimensionValueExtraSpaceOverDimensionLine = 5.0;
            DimensionLineDistance = 15.0;
        }

        public bool DrawShapeDimensions { get; set; }

        public bool DrawAngleDot { get; set; }

        public bool DrawAngleArc { get; set; }

        public int AngleLineExtraLength { get; set; }

        public int HorizontalTextOffset { get; set; }

        public int AngleValueDistanceFromShape { get; set; }

        public int DotDiameter { get; set; }

        public double AngleOutsidePartHeight { get; set; }

        public double DimensionLineBorderLineExtraLength { get; set; }

        public double DimensionValueExtraSpaceOverDimensionLine { get; set; }

        public double DimensionLineDistance { get; set; }
    }
}
