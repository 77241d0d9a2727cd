using System;
using System.Collections.Generic;
using System.Globalization;
using Tekla.Structures.Geometry3d;
using Tekla.Structures.Model;

namespace BranoTec
{
    /// <summary>
    /// One cut edge at a part end to dimension: the part edge, the saw edge that runs from the
    /// operation start point across it, its cut face, its angle marks and the notches cutting it.
    /// </summary>
    public class EdgeDimension
    {
        private int numberOfDecimals;
        private List<Notch> notches;

        public EdgeDimension(PartSideTypes edgeAtPartSide, int numberOfDecimals)
        {
            EdgeAtPartSide = edgeAtPartSide;
            this.numberOfDecimals = numberOfDecimals;
            AngleCutRepresentationAttributes = new List<AngleCutRepresentationAttribute>();
            notches = new List<Notch>();
        }

        public PartSideTypes EdgeAtPartSide { get; private set; }

        public List<Point> EdgeFace { get; set; }

        public DimensionedSegment PartEdge { get; set; }

        public DimensionedSegment SawEdge { get; private set; }

        public List<AngleCutRepresentationAttribute> AngleCutRepresentationAttributes { get; private set; }

        public double CutLength { get; set; }

        /// <summary>
        /// The cut length rounded to the number of decimals given to the constructor.
        /// </summary>
        public string CutLengthString
        {
            get { return Math.Round(CutLength, numberOfDecimals).ToString(CultureInfo.CurrentCulture); }
        }

        public void AssignNotch(Notch notch)
        {
            notches.Add(notch);
        }

        /// <summary>
        /// Sets the saw edge: from the part's operation start point at this edge's side (at the
        /// height of the edge's outer point) to the edge's inner point. CorrectEdgePointsOrder
        /// must have put the outer point first.
        /// </summary>
        public void CountSawEdgePoints(Solid solid, Point operationStartPointAtBegin, Point operationStartPointAtEnd)
        {
            SawEdge = new DimensionedSegment();
            if (PartEdge == null || PartEdge.EdgeSegment == null)
            {
                return;
            }
            Point outerPoint = PartEdge.EdgeSegment.Point1;
            Point operationStart = EdgeAtPartSide == PartSideTypes.End ? operationStartPointAtEnd : operationStartPointAtBegin;
            double startX = operationStart != null ? operationStart.X : outerPoint.X;
            SawEdge.EdgeSegment = new LineSegment(new Point(startX, outerPoint.Y, outerPoint.Z), new Point(PartEdge.EdgeSegment.Point2));
            SawEdge.Placing = PartEdge.Placing;
        }
    }
}
