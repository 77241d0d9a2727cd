/*
 * Paints a filled ellipse whose box starts at X, Y and is Width by Height, using the item's Brush.
 * Draw maps that corner into the drawing coordinate system supplied by the caller;
 * CalculateBoundingBox and Resize work on the stored values, and each drawing pass adds its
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
    public class GraphicInterpretationItemFillEllipse : GraphicInterpretationItem
    {
        #region variables
        double m_Height;
        double m_Width;
        double m_X;
        double m_Y;
        #endregion

        #region constructors
        public GraphicInterpretationItemFillEllipse(List<PictureContentPurposeType> purposes)
            : base(purposes)
        {
            
        }
        #endregion

        #region public functions
        public override void CalculateBoundingBox()
        {        
            List<Point> points = new List<Point>();


            Point p1 = new Point(X, Y);
            // The second corner lies Width to the right of and Height below (X, Y) in this item's
            // own Y direction, so X=1, Y=5, Width 4, Height 2 gives corners (1,5) and (5,3).
            Point p2 = new Point(p1 + new Vector(Width, -Height, 0));

            points.Add(p1);
            points.Add(p2);

            this.SetBoundingBoxOfPoints(points);        
        }
        public override void Draw(Graphics graphics, Vector vectorToCoordSystemOrigin, PictureContentPurposeType purpose)
        {
            // The purpose check comes before the null check; either early return leaves the stored
            // graphics field unchanged.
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


            Point currentPoint = TransformPointToDrawCoordSystem(new Point(X,Y), vectorToCoordSystemOrigin);

            // Only the corner is transformed; Width and Height are passed to FillEllipse
            // unchanged.
            graphics.FillEllipse(Brush, (float)currentPoint.X, (float)currentPoint.Y, (float)Width, (float)Height);

            performanceStopWatch.Stop();

            TimeMonitorManager.GetInstance().GetTimeMonitor(Resources.Messages.DEFAULT_MONITOR_NAME).AddTimeToMonitoredIssue(Resources.Messages.TIME_MONITOR_ISSUE_GRAPHIC_INTERPRETATION, performanceStopWatch.Elapsed);
        }

        /// <summary>
        /// Scales the centre rather than the corner and keeps the size: X 0, Y 0, Width 4, Height 2
        /// with factors 2 and 2 gives old centre (2,1), new centre (4,2), so X becomes 2 and Y
        /// becomes 1.
        /// </summary>
        public override void Resize(double factorX, double factorY)
        {
            double oldCenterX = X + Width * 0.5;
            double oldCenterY = Y + Height * 0.5;

            double newCenterX = oldCenterX * factorX;
            double newCenterY = oldCenterY * factorY;
  
            X = newCenterX - Width*0.5;
            Y = newCenterY - Height*0.5;
        }
        #endregion

        #region public properties
        public double Height
        {
            get
            {
                return m_Height;
            }
            set
            {
                m_Height = value;
            }
        }
        public double Width
        {
            get
            {
                return m_Width;
            }
            set
            {
                m_Width = value;
            }
        }
        public double X
        {
            get
            {
                return m_X;
            }
            set
            {
                m_X = value;
            }
        }
        public double Y
        {
            get
            {
                return m_Y;
            }
            set
            {
                m_Y = value;
            }
        }
        #endregion
    }
}
