/*
 * Draws a text String at Point with the item's Font, Brush and StringFormat. CalculateBoundingBox
 * measures the text on a scratch bitmap and spreads the box around Point according to the
 * horizontal alignment; Draw maps Point into the drawing coordinate system supplied by the caller,
 * and each drawing pass adds its elapsed time to the shared time monitor.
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
    public class GraphicInterpretationItemString : GraphicInterpretationItem
    {
        #region variables
        System.Drawing.Font m_Font;
        Point m_Point;
        string m_String;
        System.Drawing.StringFormat m_StringFormat;
        #endregion

        #region constructors
        public GraphicInterpretationItemString(List<PictureContentPurposeType> purposes)
            : base(purposes)
        {
            
        }
        #endregion

        #region public functions
        public override void CalculateBoundingBox()
        {
            List<Point> points = new List<Point>();


            SizeF sizeF;
            // A throwaway 500 by 500 bitmap supplies a Graphics for MeasureString, so the box can
            // be computed before any drawing surface is given; both are disposed at once.
            using (System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(500, 500))
            using (Graphics g = System.Drawing.Graphics.FromImage(bitmap))
            {
                sizeF = g.MeasureString(String, Font);
            }


            double distanceX;
            // distanceX is the horizontal reach from Point: full width for Near, negated full
            // width for Far and half width for Center; StringFormat must be non-null here.
            switch (StringFormat.Alignment)
            {
                case StringAlignment.Near:
                    distanceX = sizeF.Width;
                    break;
                case StringAlignment.Far:
                    distanceX = -sizeF.Width;
                    break;
                case StringAlignment.Center:
                    distanceX = sizeF.Width * 0.5;
                    break;
                default:
                    distanceX = 0;
                    break;
            }
            // The box reaches the full text height both above and below Point, whatever the
            // vertical alignment.
            double distanceY = sizeF.Height;

            // Example: text 40 wide and 10 high with Near alignment at (100,50) gives corners
            // (60,40) and (140,60); with Far the corners swap to (140,40) and (60,60).
            Point p1 = new Point(Point + new Vector(-distanceX, -distanceY, 0));
            Point p2 = new Point(Point + new Vector(distanceX, distanceY, 0));


            points.Add(p1);
            points.Add(p2);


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


            Point currentPoint = TransformPointToDrawCoordSystem(Point, vectorToCoordSystemOrigin);

            // Only the anchor is transformed; StringFormat decides how the text sits around it.
            graphics.DrawString(String, Font, Brush, Tools.ConvertPointToGraphicPoint(currentPoint), StringFormat);

            performanceStopWatch.Stop();

            TimeMonitorManager.GetInstance().GetTimeMonitor(Resources.Messages.DEFAULT_MONITOR_NAME).AddTimeToMonitoredIssue(Resources.Messages.TIME_MONITOR_ISSUE_GRAPHIC_INTERPRETATION, performanceStopWatch.Elapsed);
        }

        public override void Resize(double factorX, double factorY)
        {
            // Only the anchor is scaled and its Z set to 0; the Font keeps its size, so the text
            // does not grow or shrink with the factors.
            Point = new Point(Point.X * factorX, Point.Y * factorY, 0);
        }
        #endregion

        #region public properties
        public System.Drawing.Font Font
        {
            get
            {
                return m_Font;
            }
            set
            {
                m_Font = value;
            }
        }
        public Point Point
        {
            get
            {
                return m_Point;
            }
            set
            {
                m_Point = value;
            }
        }
        public string String
        {
            get
            {
                return m_String;
            }
            set
            {
                m_String = value;
            }
        }
        public System.Drawing.StringFormat StringFormat
        {
            get
            {
                return m_StringFormat;
            }
            set
            {
                m_StringFormat = value;
            }
        }
        #endregion

        
    }
}
