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

        #region contructors
        public GraphicInterpretationItemFillCircle(List<PictureContentPurposeType> purposes)
            : base(purposes)
        {
            
        }
        #endregion

        #region public functions
        /// <summary>
        /// The box uses half the radius on each side, while Draw paints a circle whose diameter is
        /// twice the radius.
        /// </summary>
        public override void CalculateBoundingBox()
        {
            List<Point> points = new List<Point>();


            // Y is added at top-left and subtracted at bottom-right, matching the ellipse box,
            // which spans downward from its corner.
            points.Add(new Point(CenterPoint.X - Radius * 0.5, CenterPoint.Y + Radius * 0.5));
            points.Add(new Point(CenterPoint.X + Radius * 0.5, CenterPoint.Y - Radius * 0.5));


            this.SetBoundingBoxOfPoints(points);
        }
        public override void Draw(Graphics graphics, Vector vectorToCoordSystemOrigin, PictureContentPurposeType purpose)
        {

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


            Point currentPoint = TransformPointToDrawCoordSystem(CenterPoint, vectorToCoordSystemOrigin);

            // The offset is half the radius but the size is two radii, so the painted circle's
            // centre is 0.5×Radius right of and below CenterPoint. With radius 4 at (10,10) the
            // circle spans 8 to 16 on each axis.
            graphics.FillEllipse(Brush, (float)currentPoint.X - (float)(Radius * 0.5), (float)currentPoint.Y - (float)(Radius * 0.5), ((float)Radius) * 2, ((float)Radius) * 2);


            performanceStopWatch.Stop();

            TimeMonitorManager.GetInstance().GetTimeMonitor(Resources.Messages.DEFAULT_MONITOR_NAME).AddTimeToMonitoredIssue(Resources.Messages.TIME_MONITOR_ISSUE_GRAPHIC_INTERPRETATION, performanceStopWatch.Elapsed);
        }

        /// <summary>
        /// Only the centre is scaled; Radius is unchanged.
        /// </summary>
        public override void Resize(double factorX, double factorY)
        {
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
