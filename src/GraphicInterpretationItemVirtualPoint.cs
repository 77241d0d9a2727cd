/*
 * Holds a single point that Draw never paints; it only gives a bounding box of that one point and
 * scales with Resize.
 */
using System.Collections.Generic;
using Tekla.Structures;
using Tekla.Structures.Geometry3d;
using System.Drawing;
using Point = Tekla.Structures.Geometry3d.Point;

namespace BranoTec
{
    public class GraphicInterpretationItemVirtualPoint : GraphicInterpretationItem
    {
        #region variables
        private Point point;
        #endregion

        #region constructors
        public GraphicInterpretationItemVirtualPoint(List<PictureContentPurposeType> purposes)
            : base(purposes)
        {
            // Sets the inherited takeIntoCalculationUsedArea flag to true for every virtual point.
            takeIntoCalculationUsedArea = true;
        }
        #endregion

        #region public functions
        public override void CalculateBoundingBox()
        {
            List<Point> points = new List<Point>();

            points.Add(Point);

            this.SetBoundingBoxOfPoints(points);
        }
        /// <summary>
        /// Empty: purpose and graphics are ignored and no time is recorded.
        /// </summary>
        public override void Draw(Graphics graphics, Vector vectorToCoordSystemOrigin, PictureContentPurposeType purpose)
        {
        }

        public override void Resize(double factorX, double factorY)
        {
            // Scales the point about the drawing origin and sets Z to 0.
            Point = new Point(Point.X * factorX, Point.Y * factorY, 0);
        }
        #endregion

        #region public properties
        public Point Point
        {
            get
            {
                return point;
            }
            set
            {
                point = value;
            }
        }
        #endregion


        
    }
}
