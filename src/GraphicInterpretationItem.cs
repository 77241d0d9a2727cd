/*
 * Defines graphic items that draw themselves onto a System.Drawing Graphics only when asked for
 * one of their picture purposes. The abstract base holds the pen, brush, purpose list and an
 * axis-aligned bounding box built from Tekla points. Subclasses supply bounding-box calculation,
 * drawing and resizing. The arc item turns its rectangle into corner points and moves each into
 * drawing coordinates through the base transform. It then rebuilds a rectangle from those points,
 * draws the arc with the item's pen, and records how long the drawing took.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Tekla.Structures.Geometry3d;
using System.Drawing;
using System.Diagnostics;
using Point = Tekla.Structures.Geometry3d.Point;
namespace BranoTec
{
    public abstract class GraphicInterpretationItem
    {
        /// <summary>
        /// The purpose list is stored by reference, so later changes to the caller's list change
        /// which purposes this item draws for.
        /// </summary>
        public GraphicInterpretationItem(List<PictureContentPurposeType> purposes)
        {
            this.purposes = purposes;
            this.takeIntoCalculationUsedArea = false;
        }

        /// <summary>
        /// Holds the Graphics from the most recent Draw call whose graphics argument was not null.
        /// </summary>
        protected Graphics graphics;

        /// <summary>
        /// Stays at its default until CalculateBoundingBox passes a non-null point list to
        /// SetBoundingBoxOfPoints.
        /// </summary>
        private AABB boundingBox;

        public AABB BoundingBox
        {
            get { return boundingBox; }
        }

        private Brush brush;

        public Brush Brush
        {
            get { return brush; }
            set { brush = value; }
        }

        private Pen pen;

        public Pen Pen
        {
            get { return pen; }
            set { pen = value; }
        }

        protected List<PictureContentPurposeType> purposes;

        public List<PictureContentPurposeType> Purposes
        {
            get { return purposes; }
        }

        protected bool takeIntoCalculationUsedArea;

        public bool TakeIntoCalculationUsedArea
        {
            get { return takeIntoCalculationUsedArea; }
        }

        public abstract void CalculateBoundingBox();
        public abstract void Draw(Graphics graphics, Vector vectorToCoordSystemOrigin, PictureContentPurposeType purpose);
        public abstract void Resize(double factorX, double factorY);
        /// <summary>
        /// A null list leaves any earlier bounding box unchanged; otherwise the points are copied
        /// into an ArrayList for the shape helper.
        /// </summary>
        protected virtual void SetBoundingBoxOfPoints(List<Point> pointList)
        {
            if (pointList != null)
            {
                ArrayList shape = new ArrayList(pointList);
                boundingBox = Tools.GetBoundingBoxOfShape(shape);
            }
        }
        /// <summary>
        /// Negates Y on both the point and the origin vector and drops Z before adding them. For
        /// example, point (5, 3) with origin vector (100, 50) becomes (105, -53).
        /// </summary>
        protected Point TransformPointToDrawCoordSystem(Point point, Vector vectorToCoordSystemOrigin)
        {
            Point pointTemp = new Point(point.X, -point.Y, 0);
            Vector vectorTemp = new Vector(vectorToCoordSystemOrigin.X, -vectorToCoordSystemOrigin.Y, 0);
            return pointTemp + vectorTemp;
        }
    }
    /// <summary>
    /// StartAngle and SweepAngle are handed straight to Graphics.DrawArc, which reads them in
    /// degrees, measured clockwise from the x-axis.
    /// </summary>
    public class GraphicInterpretationItemArc : GraphicInterpretationItem
    {
        private Rectangle rectangle;

        public Rectangle Rectangle
        {
            get { return rectangle; }
            set { rectangle = value; }
        }

        private float startAngle;

        public float StartAngle
        {
            get { return startAngle; }
            set { startAngle = value; }
        }

        private float sweepAngle;

        public float SweepAngle
        {
            get { return sweepAngle; }
            set { sweepAngle = value; }
        }
        public GraphicInterpretationItemArc(List<PictureContentPurposeType> purposes)
            : base(purposes)
        {
        }
        /// <summary>
        /// Uses two opposite corners, Left/Bottom and Right/Top, in the rectangle's own
        /// coordinates, before any drawing transform.
        /// </summary>
        public override void CalculateBoundingBox()
        {
            List<Point> pointList = new List<Point>();
            pointList.Add(new Point(Rectangle.Left, Rectangle.Bottom));
            pointList.Add(new Point(Rectangle.Right, Rectangle.Top));
            SetBoundingBoxOfPoints(pointList);
        }
        public override void Draw(Graphics graphics, Vector vectorToCoordSystemOrigin, PictureContentPurposeType purpose)
        {
            if (graphics != null)
            {
                this.graphics = graphics;
                // The Graphics is stored before this check, so it is kept even when the item is
                // skipped for the requested purpose.
                if (this.purposes.Contains(purpose))
                {
                    Stopwatch stopwatch = new Stopwatch();
                    stopwatch.Start();
                    List<Point> pointListDrawCoordinateSystem = Tools.ConvertSystemDrawingRectangleToTSPointList(this.Rectangle);
                    for (int i = 0; i < pointListDrawCoordinateSystem.Count; i++)
                    {
                        Point point = pointListDrawCoordinateSystem[i];
                        // Each corner is moved separately, so the Y flip changes which corner is
                        // uppermost before the rectangle is rebuilt.
                        pointListDrawCoordinateSystem[i] = TransformPointToDrawCoordSystem(point, vectorToCoordSystemOrigin);
                    }
                    Rectangle rectangle = Tools.ConvertTSPointListToSystemDrawingRectangle(pointListDrawCoordinateSystem);
                    this.graphics.DrawArc(Pen, rectangle, this.StartAngle, this.SweepAngle);
                    stopwatch.Stop();
                    // Time is recorded only when the arc was actually drawn.
                    TimeMonitorManager.GetInstance().GetTimeMonitor("GraphicInterpretationItemArc.Draw").AddTimeToMonitoredIssue("Arc drawing", stopwatch.Elapsed);
                }
            }
        }
        public override void Resize(double factorX, double factorY)
        {
            Rectangle orginRect = this.Rectangle;
            double left = orginRect.Left * factorX;
            double right = orginRect.Right * factorX;
            double top = orginRect.Top * factorY;
            double bottom = orginRect.Bottom * factorY;
            // Rectangle takes (x, y, width, height), so the third argument is the scaled width
            // and the fourth the scaled height. For example, Left 10, Right 30 and factorX 2 give
            // x 20 and width 40.
            int resizedWidth = Tools.ConvertDoubleToAccurateInteger(right - left);
            int resizedLeft = Tools.ConvertDoubleToAccurateInteger(left);
            // Height and top follow the same pattern with factorY. For example, Top 5, Bottom 15
            // and factorY 3 give y 15 and height 30.
            int resizedHeight = Tools.ConvertDoubleToAccurateInteger(bottom - top);
            int resizedTop = Tools.ConvertDoubleToAccurateInteger(top);
            Rectangle = new Rectangle(resizedLeft, resizedTop, resizedWidth, resizedHeight);
        }
    }
}
