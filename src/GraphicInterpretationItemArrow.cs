/*
 * Draws an arrow from FromPoint to ToPoint onto a Graphics surface, either as three lines or as a
 * filled shaft and head. Draw builds the head from the shaft direction and a vector perpendicular
 * to it, then maps the end points into the drawing coordinate system given by the caller.
 * CalculateBoundingBox and Resize work on the two end points only, and each drawing pass adds its
 * elapsed time to the shared time monitor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Tekla.Structures;
using Tekla.Structures.Geometry3d;
using System.Diagnostics;
using System.Drawing;
using Point = Tekla.Structures.Geometry3d.Point;

namespace BranoTec
{
    public class GraphicInterpretationItemArrow : GraphicInterpretationItem
    {

        #region variables
        double m_ArrowHeadLength;
        double m_ArrowHeadWidth;
        double m_ArrowLineWidth;
        bool m_FillArrow;
        Point m_FromPoint;
        Point m_ToPoint;
        #endregion

        #region constructors
        public GraphicInterpretationItemArrow(List<PictureContentPurposeType> purposes)
            : base(purposes)
        {
            
        }
        #endregion

        #region public functions
        /// <summary>
        /// Only the two end points enter the box; the side barbs of the head and the shaft width
        /// are not included.
        /// </summary>
        public override void CalculateBoundingBox()
        {
            List<Point> points = new List<Point>();


            points.Add(FromPoint);
            points.Add(ToPoint);

            this.SetBoundingBoxOfPoints(points);
        }
        public override void Draw(Graphics graphics, Vector vectorToCoordSystemOrigin, PictureContentPurposeType purpose)
        {
            if (graphics == null)
            {
                return;
            }

            // Items are drawn only for a purpose they were created with; a call for another
            // purpose paints nothing and records no time.
            if (purposes.Contains(purpose) == false)
            {
                return;
            }
            this.graphics = graphics;

            Stopwatch performanceStopWatch = new Stopwatch();
            performanceStopWatch.Start();



            Point pointP1 = new Point();
            Point pointP2 = new Point();
            Point pointP3 = new Point();
            Point pointP4 = new Point();
            Point pointP5 = new Point();
            Point pointP6 = new Point();
            Point pointP7 = new Point();
            // Each list holds one transformed point, so the nested loops run their body exactly
            // once, with point as the tail and point2 as the tip.
            foreach (Point point in new List<Point>() { TransformPointToDrawCoordSystem(FromPoint, vectorToCoordSystemOrigin) })
            {
                foreach (Point point2 in new List<Point>() { TransformPointToDrawCoordSystem(ToPoint, vectorToCoordSystemOrigin) })
                {

                    Vector vecA = new Vector(point2 - point);
                    // vecA turned by 90 degrees in the XY plane gives the sideways direction used
                    // for the barbs and the shaft edges.
                    Vector vecN = new Vector(-vecA.Y, vecA.X, 0);
                    // Example: tail (0,0), tip (10,0), head length 3 and width 2 give vecA (10,0),
                    // vecN (0,10), pointAStart (7,0), and barbs P5 (7,2) and P6 (7,-2), so the
                    // head spans twice ArrowHeadWidth.
                    Point pointAStart = point2 - (vecA.GetNormal() * ArrowHeadLength);
                    pointP5 = new Point(pointAStart + (vecN.GetNormal() * ArrowHeadWidth));
                    pointP6 = new Point(pointAStart - (vecN.GetNormal() * ArrowHeadWidth));

                    if (FillArrow)
                    {
                        // The shaft is widened by half ArrowLineWidth on each side of the tail and
                        // tip, so its full width equals ArrowLineWidth.
                        pointP1 = new Point(point + (vecN.GetNormal() * ArrowLineWidth * 0.5));
                        pointP2 = new Point(point - (vecN.GetNormal() * ArrowLineWidth * 0.5));
                        pointP3 = new Point(point2 + (vecN.GetNormal() * ArrowLineWidth * 0.5));
                        pointP4 = new Point(point2 - (vecN.GetNormal() * ArrowLineWidth * 0.5));

                        System.Drawing.Point[] graphicPoints = Tools.ConvertTSPointListToSystemDrawingPointArray(new List<Point>() { pointP5, pointP6, point2 });
                        this.graphics.FillPolygon(Brush, graphicPoints);

                        // Corners go P1, P2, P4, P3 so the polygon walks round the rectangle
                        // rather than crossing itself.
                        System.Drawing.Point[] graphicPoints2 = Tools.ConvertTSPointListToSystemDrawingPointArray(new List<Point>() { pointP1, pointP2, pointP4, pointP3 });
                        this.graphics.FillPolygon(Brush, graphicPoints2);
                    }
                    else
                    {
                        // An unfilled arrow is the shaft plus two barb lines meeting at the tip,
                        // all drawn with the item's Pen.
                        this.graphics.DrawLine(Pen, Tools.ConvertPointToGraphicPoint(point), Tools.ConvertPointToGraphicPoint(point2));
                        this.graphics.DrawLine(Pen, Tools.ConvertPointToGraphicPoint(pointP5), Tools.ConvertPointToGraphicPoint(point2));
                        this.graphics.DrawLine(Pen, Tools.ConvertPointToGraphicPoint(pointP6), Tools.ConvertPointToGraphicPoint(point2));
                    }
                }

            }

            performanceStopWatch.Stop();

            TimeMonitorManager.GetInstance().GetTimeMonitor(Resources.Messages.DEFAULT_MONITOR_NAME).AddTimeToMonitoredIssue(Resources.Messages.TIME_MONITOR_ISSUE_GRAPHIC_INTERPRETATION, performanceStopWatch.Elapsed);
        }

        public override void Resize(double factorX, double factorY)
        {
            // Scales both end points about the drawing origin and sets Z to 0; head length, head
            // width and line width keep their values.
            FromPoint = new Point(FromPoint.X * factorX, FromPoint.Y * factorY, 0);
            ToPoint = new Point(ToPoint.X * factorX, ToPoint.Y * factorY, 0);


        }
        #endregion

        #region public properties
        public double ArrowHeadLength
        {
            get
            {
                return m_ArrowHeadLength;
            }
            set
            {
                m_ArrowHeadLength = value;
            }
        }
        public double ArrowHeadWidth
        {
            get
            {
                return m_ArrowHeadWidth;
            }
            set
            {
                m_ArrowHeadWidth = value;
            }
        }
        public double ArrowLineWidth
        {
            get
            {
                return m_ArrowLineWidth;
            }
            set
            {
                m_ArrowLineWidth = value;
            }
        }
        public bool FillArrow
        {
            get
            {
                return m_FillArrow;
            }
            set
            {
                m_FillArrow = value;
            }
        }

        public Point FromPoint
        {
            get
            {
                return m_FromPoint;
            }
            set
            {
                m_FromPoint = value;
            }
        }
     
        public Point ToPoint
        {
            get
            {
                return m_ToPoint;
            }
            set
            {
                m_ToPoint = value;
            }
        }
        #endregion
    }
}
