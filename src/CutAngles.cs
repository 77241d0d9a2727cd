/*
 * Derives saw and bevel angles, in degrees, and cut lengths for the start and end of a Tekla part
 * from the faces of its cut planes. GetAllPartCutAngles resets every property to a square cut (90
 * degrees, zero length), scans the part with PartGeometry, and calls GetCuts once per face, begin
 * faces first and end faces second. GetCuts intersects each face plane with the part's bounding
 * box to find the corners of the cut edge, then turns them into angles and lengths. Shared start
 * and end flags make the first face on a side fill both slots, while a later face fills only the
 * slot setSide picks. The public Get... methods only read the stored properties, so they give
 * meaningful lists only after GetAllPartCutAngles has run.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Windows.Forms;

using Tekla.Structures;
using Tekla.Structures.Catalogs;
using Tekla.Structures.Datatype;
using Tekla.Structures.Dialog;
using Tekla.Structures.Filtering;
using Tekla.Structures.Filtering.Categories;
using Tekla.Structures.Geometry3d;
using Tekla.Structures.Model;
using Tekla.Structures.Model.UI;
using Tekla.Structures.TeklaStructures;


namespace BranoTec
{
    public class CutAngles
    {
        /// <summary>
        /// Face data from the last GetAllPartCutAngles call; it is assigned only there, so
        /// GetPlane(CoordinateSystem) needs that call to have run first.
        /// </summary>
        PartGeometry mPartGeometry;

        /// <summary>
        /// Face-type codes passed as fType. Begin faces use SawSaw and end faces use BevelSaw;
        /// GetCuts and setSide branch on BevelSaw to pick the end-side sign rules, the End...
        /// properties and clamping at the maximum X.
        /// </summary>
        private const int SawSaw = 2;
        private const int BevelSaw = 1;
        private const int SawBevel = 1;
        private const int BevelBevel = 2;

        #region Property
        /// <summary>
        /// Start-side angles in degrees, 90 after a reset. Each Bottom value is 180 minus its Top
        /// value, and slots 1 and 2 are chosen by setSide.
        /// </summary>
        public double StartTopSaw1
        {
            get;
            private set;
        }
        public double StartTopSaw2
        {
            get;
            private set;
        }
        public double StartTopBevel1
        {
            get;
            private set;
        }
        public double StartTopBevel2
        {
            get;
            private set;
        }
        public double StartBottomSaw1
        {
            get;
            private set;
        }
        public double StartBottomSaw2
        {
            get;
            private set;
        }
        public double StartBottomBevel1
        {
            get;
            private set;
        }
        public double StartBottomBevel2
        {
            get;
            private set;
        }


        /// <summary>
        /// End-side angles with the same rules as the start side; each Top saw is already turned to
        /// 180 minus the raw edge angle before it is stored.
        /// </summary>
        public double EndTopSaw1
        {
            get;
            private set;
        }
        public double EndTopSaw2
        {
            get;
            private set;
        }
        public double EndTopBevel1
        {
            get;
            private set;
        }
        public double EndTopBevel2
        {
            get;
            private set;
        }
        public double EndBottomSaw1
        {
            get;
            private set;
        }
        public double EndBottomSaw2
        {
            get;
            private set;
        }
        public double EndBottomBevel1
        {
            get;
            private set;
        }
        public double EndBottomBevel2
        {
            get;
            private set;
        }

        /// <summary>
        /// Lengths along local X, clamped to the solid's extent. There is one bevel length per
        /// side, so the last face processed on that side sets it.
        /// </summary>
        public double StartSawCutLength1
        {
            get;
            private set;
        }
        public double StartSawCutLength2
        {
            get;
            private set;
        }
        public double StartBevelCutLength
        {
            get;
            private set;
        }
        public double EndSawCutLength1
        {
            get;
            private set;
        }
        public double EndSawCutLength2
        {
            get;
            private set;
        }
        public double EndBevelCutLength
        {
            get;
            private set;
        }
        #endregion

        #region Function
        public void GetAllPartCutAngles(Part selectedPart)
        {
            #region Variable Initialization
            // Reset to a square cut so a part without cut faces reports 90 degrees and zero
            // lengths, and values from a previous part are not carried over.
            this.StartTopSaw1 = 90;
            this.StartTopBevel1 = 90;
            this.StartBottomSaw1 = 90;
            this.StartBottomBevel1 = 90;
            this.StartTopSaw2 = 90;
            this.StartTopBevel2 = 90;
            this.StartBottomSaw2 = 90;
            this.StartBottomBevel2 = 90;

            this.EndTopSaw1 = 90;
            this.EndTopBevel1 = 90;
            this.EndBottomSaw1 = 90;
            this.EndBottomBevel1 = 90;
            this.EndTopSaw2 = 90;
            this.EndTopBevel2 = 90;
            this.EndBottomSaw2 = 90;
            this.EndBottomBevel2 = 90;

            this.StartSawCutLength1 = 0;
            this.StartSawCutLength2 = 0;
            this.StartBevelCutLength = 0;
            this.EndSawCutLength1 = 0;
            this.EndSawCutLength2 = 0;
            this.EndBevelCutLength = 0;
            #endregion

            pelnovel.SetPlane localPart = new pelnovel.SetPlane(new Model());
            // localPart stays begun until all faces are processed, so every nested SetPlane in the
            // loops runs inside the part's coordinate system.
            localPart.Begin(selectedPart.GetCoordinateSystem());

            #region Get Max and Min Point using Global CS
            // The bounding box is read after localPart.Begin; the same corner objects are handed
            // to every face below.
            Solid sol = selectedPart.GetSolid();
            Point maxP = new Point(sol.MaximumPoint);
            Point minP = new Point(sol.MinimumPoint);
            #endregion

            #region Get Geometry using PartGeometry Class
            mPartGeometry = new PartGeometry();
            mPartGeometry.Initialize(selectedPart);
            mPartGeometry.Scan();
            #endregion

            #region Convert ListLists of face to polygons
            // Each inner list holds the points of one face lying on a cut plane, at the part's
            // begin or end.
            List<List<Point>> beginFacePoints = mPartGeometry.CutPlanesPartFacesAtBegin;
            List<List<Point>> endFacePoints = mPartGeometry.CutPlanesPartFacesAtEnd;
            int beginCutPLaneCount = beginFacePoints.Count;
            int endCutPLaneCount = endFacePoints.Count;

            Point localMaxP = sol.MaximumPoint;
            Point localMinP = sol.MinimumPoint;

            // start and end go by ref into every GetCuts call and are not reset between faces.
            // They mark whether that side already produced a face, which decides whether GetCuts
            // mirrors values into both slots.
            bool start = false;
            bool end = false;
            int fType = SawSaw;
            #endregion

            #region ProcessStart
            foreach (List<Point> facePoints in beginFacePoints)
            {
                // Each face gets its own coordinate system, which becomes active only inside the
                // Begin/End pair below.
                CoordinateSystem startCs = Tools.GetFaceCoordSystem(facePoints);
                fType = SawSaw;
                pelnovel.SetPlane facetedFace = new pelnovel.SetPlane(new Model());

                // The same two box-corner objects are added to every face's SetPlane together with
                // the face points, before Begin, and are the points GetCuts then works with.
                facetedFace.Add(new Point[] {localMaxP, localMinP});
                facetedFace.Add(facePoints);


                // GetCuts runs between Begin and End so its own nested SetPlane starts from this
                // face's coordinate system.
                facetedFace.Begin(startCs);
                    GetCuts(selectedPart, fType, localMaxP, localMinP, ref start, ref end);
                facetedFace.End();
            }
            #endregion

            #region ProcessEnd
            foreach (List<Point> facePoints in endFacePoints)
            {
                CoordinateSystem endCs = Tools.GetFaceCoordSystem(facePoints);
                // End faces use BevelSaw, so GetCuts writes the End... properties and sets the end
                // flag.
                fType = BevelSaw;
                pelnovel.SetPlane facetedFace = new pelnovel.SetPlane(new Model());

                facetedFace.Add(new Point[] { localMaxP, localMinP });
                facetedFace.Add(facePoints);
                

                facetedFace.Begin(endCs);
                    GetCuts(selectedPart, fType, localMaxP, localMinP, ref start, ref end);
                facetedFace.End();
            }
            #endregion

            localPart.End();

        }
        /// <summary>
        /// Finds where the active face plane cuts the bounding box, at most four corner points, and
        /// derives one saw angle, one bevel angle and two lengths. It writes them to start or end
        /// properties by fType, and into slot 1 or 2 by setSide. A face whose corners cannot be
        /// found changes nothing, including the flags.
        /// </summary>
        private void GetCuts(Part selectedPart, int fType, Point maxPoint, Point minPoint, ref bool start, ref bool end)
        {
            // The origin and 100-unit tips along X and Y are added to param before Begin. The
            // plane gp is built from them after Begin, so it is the plane these points describe
            // once the part's coordinate system is active. The box corners pass through the same
            // Begin.
            Point point1 = new Point();
            Point point2 = new Point(100, 0, 0);
            Point point3 = new Point(0, 100, 0);

            pelnovel.SetPlane param = new pelnovel.SetPlane(new Model());
            param.Add(new Point[] {point1, point2, point3, minPoint, maxPoint});
            #region top
            param.Begin(selectedPart.GetCoordinateSystem());

            Vector xaxis = new Vector(point2 - point1);
            Vector yaxis = new Vector(point3 - point1);
            GeometricPlane gp = new GeometricPlane(point1, xaxis, yaxis);
            gp.Normal.Normalize();

            // The solid is read inside param, so its extremes used for clamping the lengths below
            // are in the same frame as the corner points.
            Solid solid = selectedPart.GetSolid();

            #region Intersection
            Point pv11 = null;
            Point pv22 = null;
            Point pv33 = null;
            Point pv44 = null;

            Vector xDirection;
            Vector yDirection;
            Vector zDirection;

            xDirection = new Vector(100, 0, 0);
            yDirection = new Vector(0, 100, 0);
            zDirection = new Vector(0, 0, 100);

            // Both planes span X and Z, so their normals lie along Y. gp1200 is the box face at
            // maximum Y and gp1250 the one at minimum Y. The lines are where the face plane
            // crosses them, null when the face plane is parallel to them.
            GeometricPlane gp1200 = new GeometricPlane(maxPoint, xDirection, zDirection);
            GeometricPlane gp1250 = new GeometricPlane(minPoint, xDirection, zDirection);

            Line line0100 = Intersection.PlaneToPlane(gp, gp1200);
            Line line0150 = Intersection.PlaneToPlane(gp, gp1250);
            
            GeometricPlane gp1210;
            GeometricPlane gp1220;
            GeometricPlane gp1230;
            GeometricPlane gp1140;

            if (line0100 != null && line0150 != null)
            {
                // An exception in here leaves every point not yet found as null, so the check
                // after this block skips the face.
                try
                {
                    // gp1210 and gp1220 are the Z-maximum and Z-minimum box faces; gp1230 and
                    // gp1140 are the X-minimum and X-maximum faces. pv11 and pv22 end the cut line
                    // on the Y-maximum side, and pv44 and pv33 on the Y-minimum side.
                    gp1210 = new GeometricPlane(maxPoint, xDirection, yDirection);
                    gp1220 = new GeometricPlane(minPoint, xDirection, yDirection);
                    gp1230 = new GeometricPlane(minPoint, zDirection, yDirection);
                    gp1140 = new GeometricPlane(maxPoint, zDirection, yDirection);
                    pv11 = Intersection.LineToPlane(line0100, gp1210);
                    pv22 = Intersection.LineToPlane(line0100, gp1220);
                    pv33 = Intersection.LineToPlane(line0150, gp1220);
                    pv44 = Intersection.LineToPlane(line0150, gp1210);
                    #region try other planes
                    // A line parallel to a Z plane gives no intersection, so the X-minimum or
                    // X-maximum face supplies that end instead.
                    if (pv11 == null)
                    {
                        pv11 = Intersection.LineToPlane(line0100, gp1230);
                    }
                    if (pv22 == null)
                    {
                        pv22 = Intersection.LineToPlane(line0100, gp1140);
                    }
                    if (pv33 == null)
                    {
                        pv33 = Intersection.LineToPlane(line0150, gp1140);
                    }
                    if (pv44 == null)
                    {
                        pv44 = Intersection.LineToPlane(line0150, gp1230);
                    }
                    #endregion
                }
                catch (Exception)
                {
                }
            }
            
            #endregion


            if ((pv11 != null) && (pv22 != null) && (pv44 != null))
            {
                // The edge runs from the Z-maximum end to the Z-minimum end on the Y-maximum side.
                // For a square cut it is along -Z, so ang1 becomes 90.
                Vector cutEdgeVector = new Vector(pv22 - pv11);
                Vector xx111 = new Vector(100, 0, 100);
                Vector xx110 = pelnovel.Geo.GetNormalVectorInPlane(cutEdgeVector, xx111);
                
                Vector vec10 = new Vector(pv44 - pv11).GetNormal();
                Vector xx100 = pelnovel.Geo.GetNormalVectorInPlane(cutEdgeVector, vec10);

                // Flips xx110 so its X component is not positive for end faces and not negative
                // for start faces, giving each side one fixed reference for the bevel.
                if (pelnovel.Compare.GT(xx110.X, 0) && fType == BevelSaw)
                {
                    xx110 *= -1;
                }
                else if (pelnovel.Compare.LT(xx110.X, 0) && fType == SawSaw)
                {
                    xx110 *= -1;
                }
                // Example: an edge along (50, 0, -100) makes about 63.4 degrees with X. At the end
                // this becomes 180 - 63.4 = 116.6 for the top and 63.4 for the bottom.
                double ang1 = RadToDeg(xDirection.GetAngleBetween(cutEdgeVector));
                double bev = AngleBetweenVectorsOnPlane(xx100, xx110);
                double sawCutLength = 0; double bevelCutLength = 0;
                if (fType == BevelSaw)
                {
                    // Example: pv11.X = 950, pv22.X = 1050 and maximum X = 1000 clamp to 950 and
                    // 1000, giving a length of 50. Only the part lying inside the solid counts.
                    sawCutLength = GetMinDist(pv11.X, pv22.X, solid.MaximumPoint.X);
                    bevelCutLength = GetMinDist(pv11.X, pv44.X, solid.MaximumPoint.X);
                    ang1 = 180 - ang1;

                    // Side 1 writes slot 1 and side 2 writes slot 2. On the first face at this end
                    // the values are also copied to the other slot, so a single cut reports equal
                    // slots.
                    if (setSide(pv11, pv22, pv33, fType) == 1)
                    {
                        this.EndTopSaw1 = ang1;
                        this.EndTopBevel1 = bev;
                        this.EndBottomSaw1 = 180 - ang1;
                        this.EndBottomBevel1 = 180 - bev;
                        this.EndSawCutLength1 = sawCutLength;
                        this.EndBevelCutLength = bevelCutLength;

                        if (!end)
                        {
                            this.EndTopSaw2 = ang1;
                            this.EndTopBevel2 = bev;
                            this.EndBottomSaw2 = 180 - ang1;
                            this.EndBottomBevel2 = 180 - bev;
                            this.EndSawCutLength2 = sawCutLength;
                        }
                    }
                    else
                    {
                        this.EndTopSaw2 = ang1;
                        this.EndTopBevel2 = bev;
                        this.EndBottomSaw2 = 180 - ang1;
                        this.EndBottomBevel2 = 180 - bev;
                        this.EndSawCutLength2 = sawCutLength;
                        this.EndBevelCutLength = bevelCutLength;

                        if (!end)
                        {
                            this.EndTopSaw1 = ang1;
                            this.EndTopBevel1 = bev;
                            this.EndBottomSaw1 = 180 - ang1;
                            this.EndBottomBevel1 = 180 - bev;
                            this.EndSawCutLength1 = sawCutLength;
                        }
                    }
                    // Set only when this face produced corner points, so a face that fails leaves
                    // the next face treated as the first one.
                    end = true;
                }
                else
                {
                    // The start side clamps at the minimum X instead. For example, pv11.X = -30,
                    // pv22.X = 20 and minimum X = 0 give 0 and 20, so the length is 20.
                    sawCutLength = GetMaxDist(pv11.X, pv22.X, solid.MinimumPoint.X);
                    bevelCutLength = GetMaxDist(pv11.X, pv44.X, solid.MinimumPoint.X);
                    if (setSide(pv11, pv22, pv33, fType) == 1)
                    {
                        this.StartTopSaw1 = ang1;
                        this.StartTopBevel1 = bev;
                        this.StartBottomSaw1 = 180 - ang1;
                        this.StartBottomBevel1 = 180 - bev;
                        this.StartSawCutLength1 = sawCutLength;
                        this.StartBevelCutLength = bevelCutLength;

                        if (!start)
                        {
                            this.StartTopSaw2 = ang1;
                            this.StartTopBevel2 = bev;
                            this.StartBottomSaw2 = 180 - ang1;
                            this.StartBottomBevel2 = 180 - bev;
                            this.StartSawCutLength2 = sawCutLength;
                        }
                    }
                    else
                    {
                        this.StartTopSaw2 = ang1;
                        this.StartTopBevel2 = bev;
                        this.StartBottomSaw2 = 180 - ang1;
                        this.StartBottomBevel2 = 180 - bev;
                        this.StartSawCutLength2 = sawCutLength;
                        this.StartBevelCutLength = bevelCutLength;

                        if (!start)
                        {
                            this.StartTopSaw1 = ang1;
                            this.StartTopBevel1 = bev;
                            this.StartBottomSaw1 = 180 - ang1;
                            this.StartBottomBevel1 = 180 - bev;
                            this.StartSawCutLength1 = sawCutLength;
                        }
                    }
                    start = true;
                }
                
            }
            #endregion

            param.End();
        }
        /// <summary>
        /// Plane through the third point, spanned by the vectors from it to the first and second
        /// points. Returns null when the polygon has fewer than three points.
        /// </summary>
        private GeometricPlane GetPlane(Polygon polygon)
        {
            GeometricPlane gpx2 = null;
            if (polygon.Points.Count > 2)
            {
                Point q0 = polygon.Points[0] as Point;
                Point q1 = polygon.Points[1] as Point;
                Point q2 = polygon.Points[2] as Point;
                Vector u1 = new Vector(q0 - q2);
                Vector u2 = new Vector(q1 - q2);
                gpx2 = new GeometricPlane(q2, u1, u2);
            }
            return gpx2;
        }
        /// <summary>
        /// Builds the plane through the cut edge and the diagonal to pv33. It orients the normal
        /// toward +X for end faces and toward -X for start faces, then returns 2 when that normal
        /// points to -Z and 1 otherwise.
        /// </summary>
        private int setSide(Point pv11, Point pv22, Point pv33, int fType)
        {
            int side = 1;

            Vector edgeVector = new Vector(pv22 - pv11);
            Vector sideVector = new Vector(pv33 - pv11);
            
            GeometricPlane sidePlane = new GeometricPlane(pv11, edgeVector, sideVector);

            if (fType == BevelSaw)
            {
                if (pelnovel.Compare.LT(sidePlane.Normal.X, 0))
                {
                    sidePlane.Normal *= -1;
                }
            }
            else
            {
                if (pelnovel.Compare.GT(sidePlane.Normal.X, 0))
                {
                    sidePlane.Normal *= -1;
                }
            }
            if (pelnovel.Compare.LT(sidePlane.Normal.Z, 0))
            {
                side = 2;
            }

            return side;
        }
        /// <summary>
        /// GetAngleBetween gives the unsigned angle. A positive Y in the cross product of the unit
        /// vectors mirrors it, so 30 degrees becomes 330 and the result covers the full turn.
        /// </summary>
        private double AngleBetweenVectorsOnPlane(Vector line1, Vector line2)
        {
            double angle = RadToDeg(line1.GetAngleBetween(line2));

            if (pelnovel.Compare.GT(line1.GetNormal().Cross(line2.GetNormal()).GetNormal().Y, 0))
            {
                angle = 360 - angle;
            }
            return angle;
        }
        /// <summary>
        /// Example: π/2 radians becomes 90 degrees.
        /// </summary>
        private double RadToDeg(double radians)
        {
            return radians * (180 / Math.PI);
        }
        /// <summary>
        /// Returns SawSaw when one of the box edges along local Y or Z from the minimum corner touches
        /// or crosses the local XY plane, or when an endpoint has Z near zero, and returns BevelSaw
        /// otherwise.
        /// </summary>
        private int Saw(Part selectedPart, CoordinateSystem cs)
        {
            int fType = BevelSaw;

            GeometricPlane gc = new GeometricPlane(new Point(), new Vector(100, 0, 0), new Vector(0, 100, 0));


            pelnovel.SetPlane param = new pelnovel.SetPlane(new Model());
            param.Begin(selectedPart.GetCoordinateSystem());
            #region Variable Initialization
            Point minPoint = selectedPart.GetSolid().MinimumPoint;
            Point maxPoint = selectedPart.GetSolid().MaximumPoint;
            Point c1 = new Point(minPoint.X, minPoint.Y, maxPoint.Z);
            Point c2 = new Point(minPoint.X, maxPoint.Y, minPoint.Z);

            LineSegment l1 = new LineSegment(new Point(minPoint), c1);
            LineSegment l2 = new LineSegment(new Point(minPoint), c2);
            // All four segment endpoints are added between Begin and End; the tests below read the
            // segments after End.
            param.Add(l1.Point1);
            param.Add(l1.Point2);
            param.Add(l2.Point1);
            param.Add(l2.Point2);
            param.End();
            #endregion

            #region Saw Check
            if (Intersection.LineSegmentToPlane(l2, gc) != null ||
                Intersection.LineSegmentToPlane(l1, gc) != null ||
                pelnovel.Compare.ZR(l1.Point1.Z) || pelnovel.Compare.ZR(l1.Point2.Z) ||
                pelnovel.Compare.ZR(l2.Point1.Z) || pelnovel.Compare.ZR(l2.Point2.Z))
            {
                fType = SawSaw;
            }
            #endregion

            return fType;
        }

        /// <summary>
        /// Clamps both coordinates to at most value and returns their gap; if both exceed value,
        /// the result is 0.
        /// </summary>
        private double GetMinDist(double p1, double p2, double value)
        {
            double a = Math.Min(p1, value);
            double c = Math.Min(p2, value);
            return Math.Abs(a - c);
        }
        /// <summary>
        /// Mirror of GetMinDist: clamps both coordinates to at least value, so coordinates below
        /// the minimum count as the minimum.
        /// </summary>
        private double GetMaxDist(double p1, double p2, double value)
        {
            double a = Math.Max(p1, value);
            double c = Math.Max(p2, value);
            return Math.Abs(a - c);
        }

        /// <summary>
        /// Returns one angle when both bottom saw slots match; otherwise it returns slot 1 top,
        /// then slot 2 bottom. Before GetAllPartCutAngles every property is 0, so the result is a
        /// single 0.
        /// </summary>
        public List<double> GetSawAnglesAtStart()
        {
            List<double> sawAngles = new List<double>();

            int bSaw = GetStartBevelSaw();
            switch (bSaw)
            {
                case 1:
                    sawAngles.Add(StartBottomSaw1);
                    break;
                default:
                    sawAngles.Add(StartTopSaw1);
                    sawAngles.Add(StartBottomSaw2);
                    break;
            }
            return sawAngles;
        }
        /// <summary>
        /// Same test as at the start, but the two-cut order is reversed: slot 2 bottom first, then
        /// slot 1 top.
        /// </summary>
        public List<double> GetSawAnglesAtEnd()
        {
            List<double> sawAngles = new List<double>();

            int bSaw = GetEndBevelSaw();

            switch (bSaw)
            {
                case 1:
                    sawAngles.Add(EndBottomSaw1);
                    break;
                default:
                    sawAngles.Add(EndBottomSaw2);
                    sawAngles.Add(EndTopSaw1);
                    break;
            }
            return sawAngles;
        }

        /// <summary>
        /// Returns 1 when the two bottom bevels match and 2 otherwise. Since each bottom is 180
        /// minus its top, this also compares the top bevels.
        /// </summary>
        private int GetStartBevelBevel()
        {
            int bType = 1;
            if (!pelnovel.Compare.EQ(StartBottomBevel1, StartBottomBevel2))
            {
                bType = 2;
            }
            return bType;
        }
        private int GetEndBevelBevel()
        {
            int bType = 1;
            if (!pelnovel.Compare.EQ(EndBottomBevel1, EndBottomBevel2))
            {
                bType = 2;
            }
            return bType;
        }

        /// <summary>
        /// Lists one bevel when both slots match and both slots otherwise, slot 1 first at both
        /// ends.
        /// </summary>
        public List<double> GetBevelAnglesAtStart()
        {
            List<double> bevels = new List<double>();

            int bBevel = GetStartBevelBevel();
            switch (bBevel)
            {
                case 1:
                    bevels.Add(StartBottomBevel1);
                    break;
                default:
                    bevels.Add(StartBottomBevel1);
                    bevels.Add(StartBottomBevel2);
                    break;
            }
            return bevels;
        }
        public List<double> GetBevelAnglesAtEnd()
        {
            List<double> bevels = new List<double>();

            int bBevel = GetEndBevelBevel();

            switch (bBevel)
            {
                case 1:
                    bevels.Add(EndBottomBevel1);
                    break;
                default:
                    bevels.Add(EndBottomBevel1);
                    bevels.Add(EndBottomBevel2);
                    break;
            }
            return bevels;
        }

        /// <summary>
        /// Returns 1 when the two bottom saw slots match, meaning one distinct saw cut at the
        /// start, and 2 otherwise.
        /// </summary>
        private int GetStartBevelSaw()
        {
            int bSaw = 1;
            if (!pelnovel.Compare.EQ(StartBottomSaw1, StartBottomSaw2))
            {
                bSaw = 2;
            }
            return bSaw;
        }
        private int GetEndBevelSaw()
        {
            int bSaw = 1;
            if (!pelnovel.Compare.EQ(EndBottomSaw1, EndBottomSaw2))
            {
                bSaw = 2;
            }
            return bSaw;
        }
        /// <summary>
        /// A 90-degree saw angle is a square cut and contributes no length. Because each bottom is
        /// 180 minus its top, testing StartBottomSaw2 against 90 is the same as testing
        /// StartTopSaw2. Lengths come out slot 1 first.
        /// </summary>
        public List<double> GetSawLengthAtStart()
        {
            List<double> lengths = new List<double>();

            int bSaw = GetStartBevelSaw();
            switch (bSaw)
            {
                case 1:
                    if (pelnovel.Compare.EQ(StartTopSaw1, 90))
                    {
                    }
                    else
                    {
                        lengths.Add(StartSawCutLength1);
                    }
                    break;
                default:
                    if (pelnovel.Compare.EQ(StartTopSaw1, 90))
                    {
                        if (pelnovel.Compare.EQ(StartBottomSaw2, 90))
                        {
                            
                        }
                        else
                        {
                            lengths.Add(StartSawCutLength2);
                        }
                    }
                    else
                    {
                        if (pelnovel.Compare.EQ(StartBottomSaw2, 90))
                        {
                            lengths.Add(StartSawCutLength1);
                        }
                        else
                        {
                            lengths.Add(StartSawCutLength1);
                            lengths.Add(StartSawCutLength2);
                        }
                    }
                    break;
            }
            return lengths;
        }
        /// <summary>
        /// Same rules as the start side, but the order is slot 2 then slot 1, matching the angle
        /// order from GetSawAnglesAtEnd.
        /// </summary>
        public List<double> GetSawLengthAtEnd()
        {
            List<double> lengths = new List<double>();

            int bSaw = GetEndBevelSaw();

            switch (bSaw)
            {
                case 1:
                    if (pelnovel.Compare.EQ(EndTopSaw1, 90))
                    {
                    }
                    else
                    {
                        lengths.Add(EndSawCutLength1);
                    }
                    break;
                default:
                    if (!pelnovel.Compare.EQ(EndBottomSaw2, 90))
                    {
                        lengths.Add(EndSawCutLength2);
                    }
                    if (!pelnovel.Compare.EQ(EndTopSaw1, 90))
                    {
                        lengths.Add(EndSawCutLength1);
                    }
                    break;
            }
            return lengths;
        }

        /// <summary>
        /// Returns 2 when a begin face lies on the plane of mycs, but the end loop runs afterwards
        /// and resets the result to 1 whenever an end face also lies on it. With no match on either
        /// side the result is 1.
        /// </summary>
        private int GetPlane(CoordinateSystem mycs)
        {
            int planeSide = 1;
            foreach (List<Point> facept in mPartGeometry.CutPlanesPartFacesAtBegin)
            {
                if (Tools.IsFaceOnPlane(facept, new GeometricPlane(mycs)))
                {
                    planeSide = 2;
                    break;
                }
            }
            foreach (List<Point> facept in mPartGeometry.CutPlanesPartFacesAtEnd)
            {
                if (Tools.IsFaceOnPlane(facept, new GeometricPlane(mycs)))
                {
                    planeSide = 1;
                    break;
                }
            }
            return planeSide;
        }
        #endregion
    }
}
