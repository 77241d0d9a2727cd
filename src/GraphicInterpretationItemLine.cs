/*
 * Draws a straight line between Point1 and Point2 with the item's Pen. Draw maps both ends into
 * the drawing coordinate system supplied by the caller, the bounding box covers the two ends, and
 * each drawing pass adds its elapsed time to the shared time monitor.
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
    public class GraphicInterpretationItemLine : GraphicInterpretationItem
    {
        #region variables
        Point m_Point1;
        Point m_Point2;

        #endregion

        #region constructors
        public GraphicInterpretationItemLine(List<PictureContentPurposeType> purposes)
            : base(purposes)
        {
            
        }
        #endregion

        #region public functions
        /// <summary>
        /// The box covers just the two end points, with no allowance for the Pen's width.
        /// </summary>
        public override void CalculateBoundingBox()
        {
            List<Point> points = new List<Point>();


            points.Add(Point1);
            points.Add(Point2);


            this.SetBoundingBoxOfPoints(points);
        }
        public override void Draw(Graphics graphics, Vector vectorToCoordSystemOrigin, PictureContentPurposeType purpose)
        {
            // Nothing is drawn, timed or stored for a purpose the item was not created with, or
            // when no Graphics is given.
            if (purposes.Contains(purpose) == false)
            {
                return;
            }

            if (graphics == null)
            {
                return;
            }
            this.graphics = graphics;

            Stopwatch performanceStopWatch = new Stopwatch();
            performanceStopWatch.Start();


            Point point1 = TransformPointToDrawCoordSystem(Point1, vectorToCoordSystemOrigin);
            Point point2 = TransformPointToDrawCoordSystem(Point2, vectorToCoordSystemOrigin);
            this.graphics.DrawLine(Pen, Tools.ConvertPointToGraphicPoint(point1), Tools.ConvertPointToGraphicPoint(point2));

            performanceStopWatch.Stop();

            TimeMonitorManager.GetInstance().GetTimeMonitor(Resources.Messages.DEFAULT_MONITOR_NAME).AddTimeToMonitoredIssue(Resources.Messages.TIME_MONITOR_ISSUE_GRAPHIC_INTERPRETATION, performanceStopWatch.Elapsed);
        }

        /// <summary>
        /// Unlike the other items, the end points are changed in place: X and Y are scaled, Z is
        /// kept, and any other holder of the same Point objects sees the new values.
        /// </summary>
        public override void Resize(double factorX, double factorY)
        {
            // Example: Point1 at (2,3) with factors 2 and 3 becomes (4,9).
            Point1.X *= factorX;
            Point1.Y *= factorY;

            Point2.X *= factorX;
            Point2.Y *= factorY;
        }
        #endregion

        #region public properties
        public Point Point1
        {
            get
            {
                return m_Point1;
            }
            set
            {
                m_Point1 = value;
            }
        }

        public Point Point2
        {
            get
            {
                return m_Point2;
            }
            set
            {
                m_Point2 = value;
            }
        }

        #endregion
    }
}
