/*
 * Paints a filled polygon from an array of integer drawing points with the item's Brush. Draw
 * converts the array to geometry points, maps each into the drawing coordinate system supplied by
 * the caller and converts back before filling; Resize scales the array in place, and
 * CalculateBoundingBox uses the untransformed points.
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
    public class GraphicInterpretationItemFillPolygon : GraphicInterpretationItem
    {
        #region variables

        /// <summary>
        /// Held and returned by reference through PolygonPoints, so the changes Resize makes reach
        /// the same array the caller set.
        /// </summary>
        System.Drawing.Point[] pointListArray;
        #endregion

        #region constructors
        public GraphicInterpretationItemFillPolygon(List<PictureContentPurposeType> purposes) : base(purposes)
        {

        }
        #endregion

        #region public functions
        public override void CalculateBoundingBox()
        {
            List<Point> points = new List<Point>();


            // Each integer point becomes a geometry point and the box covers all of them; this
            // loop requires PolygonPoints to be non-null.
            foreach (System.Drawing.Point point in PolygonPoints)
            {
                Point tsPoint = new Point(point.X, point.Y);
                points.Add(tsPoint);
            }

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

            if (PolygonPoints != null)
            {
                List<Point> correctedPointlist = Tools.ConvertSystemDrawingPointArrayToTSPointList(PolygonPoints);
                // Each entry of the converted list is replaced by its transformed copy, so drawing
                // leaves the stored PolygonPoints array untouched.
                for (int i = 0; i < correctedPointlist.Count; i++)
                {
                    Point point = correctedPointlist.ElementAt(i);
                    correctedPointlist[i] = TransformPointToDrawCoordSystem(point, vectorToCoordSystemOrigin);
                }
                System.Drawing.Point[] drawingPoints = Tools.ConvertTSPointListToSystemDrawingPointArray(correctedPointlist);

                this.graphics.FillPolygon(Brush, drawingPoints);
            }
            performanceStopWatch.Stop();

            TimeMonitorManager.GetInstance().GetTimeMonitor(Resources.Messages.DEFAULT_MONITOR_NAME).AddTimeToMonitoredIssue(Resources.Messages.TIME_MONITOR_ISSUE_GRAPHIC_INTERPRETATION, performanceStopWatch.Elapsed);
        }

        public override void Resize(double factorX, double factorY)
        {
            if (PolygonPoints != null)
            {
                for (int i = 0; i < PolygonPoints.Length; i++)
                {
                    // Each coordinate is scaled and turned back into an integer: (3,5) with
                    // factors 2 and 0.5 becomes 6 and 2.5 before ConvertDoubleToAccurateInteger
                    // gives the stored values.
                    int x = Tools.ConvertDoubleToAccurateInteger(PolygonPoints[i].X * factorX);
                    int y = Tools.ConvertDoubleToAccurateInteger(PolygonPoints[i].Y * factorY);
                    PolygonPoints[i] = new System.Drawing.Point(x, y);
                }
            }
        }
        #endregion

        #region public properties
        public System.Drawing.Point[] PolygonPoints
        {
            get { return pointListArray; }
            set { pointListArray = value; }
        }
        #endregion
    }
}
