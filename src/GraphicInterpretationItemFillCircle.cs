/*
 * Paints a filled circle of a given radius around CenterPoint with the item's Brush. Draw maps the
 * centre into the drawing coordinate system supplied by the caller, the bounding box spans one
 * radius around the centre, and each drawing pass adds its elapsed time to the shared time
 * monitor.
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
    public class GraphicInterpretationItemFillCircle : GraphicInterpretationItem
    {
        #region variables
        Point m_CenterPoint;
        double m_Radius;
        #endregion

        #region constructors
        public GraphicInterpretationItemFillCircle(List<PictureContentPurposeType> purposes)
            : base(purposes)
        {
            
        }
        #endregion

        #region public functions
        /// <summary>
        /// The box reaches one radius on each side of the centre, as the circle Draw paints.
        /// </summary>
        public override void CalculateBoundingBox()
        {
            List<Point> points = new List<Point>();


            points.Add(new Point(CenterPoint.X - Radius, CenterPoint.Y + Radius));
            points.Add(new Point(CenterPoint.X + Radius, CenterPoint.Y - Radius));


            this.SetBoundingBoxOfPoints(points);
        }
        public override void Draw(Graphics graphics, Vector vectorToCoordSystemOrigin, PictureContentPurposeType purpose)
        {

            // Nothing is painted for a purpose the item was not created with, or when no Graphics
            // is given; in both cases the stored graphics field keeps its previous value.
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


            // Only the centre is transformed; the radius is passed to FillEllipse unchanged.
            Point currentPoint = TransformPointToDrawCoordSystem(CenterPoint, vectorToCoordSystemOrigin);

            // The ellipse box starts one radius left of and above the centre and is two radii
            // wide. With radius 4 at (10,10) the circle spans 6 to 14 on each axis.
            graphics.FillEllipse(Brush, (float)currentPoint.X - (float)Radius, (float)currentPoint.Y - (float)Radius, ((float)Radius) * 2, ((float)Radius) * 2);


            performanceStopWatch.Stop();

            // The elapsed time is added to the graphic interpretation issue of the default time
            // monitor, as the other drawing items do.
            TimeMonitorManager.GetInstance().GetTimeMonitor(Resources.Messages.DEFAULT_MONITOR_NAME).AddTimeToMonitoredIssue(Resources.Messages.TIME_MONITOR_ISSUE_GRAPHIC_INTERPRETATION, performanceStopWatch.Elapsed);
        }

        public override void Resize(double factorX, double factorY)
        {
            // Only the centre moves and Z becomes 0; the radius is left as is, so factors of 2 and
            // 2 send a centre at (5,5) to (10,10) with the same circle size.
            CenterPoint = new Point(CenterPoint.X * factorX, CenterPoint.Y * factorY, 0);
        }
        #endregion

        #region public properties
        public Point CenterPoint
        {
            get
            {
                return m_CenterPoint;
            }
            set
            {
                m_CenterPoint = value;
            }
        }
        public double Radius
        {
            get
            {
                return m_Radius;
            }
            set
            {
                m_Radius = value;
            }
        }
        #endregion
    }
}
