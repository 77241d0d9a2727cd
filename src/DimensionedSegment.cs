using System.Collections.Generic;
using Tekla.Structures.Geometry3d;

namespace BranoTec
{
    /// <summary>
    /// A cut edge to dimension, with the view sides it touches and the side its dimension line
    /// goes to.
    /// </summary>
    public class DimensionedSegment
    {
        public DimensionedSegment()
        {
            CoincidentalPartViewSides = new List<ViewScanType>();
            Placing = DimlinePlacingType.Auto;
        }

        public LineSegment EdgeSegment { get; set; }

        public List<ViewScanType> CoincidentalPartViewSides { get; private set; }

        public DimlinePlacingType Placing { get; internal set; }

        /// <summary>
        /// True when the edge has two distinct end points.
        /// </summary>
        public bool IsValid()
        {
            return EdgeSegment != null && EdgeSegment.Point1 != null && EdgeSegment.Point2 != null
                && Distance.PointToPoint(EdgeSegment.Point1, EdgeSegment.Point2) > Tools.Tolerance;
        }
    }
}
