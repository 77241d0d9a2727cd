/*
 * Builds, from a Tekla Structures reinforcement, a list of bar segments with lengths, alongside
 * parallel lists of per-segment rotation-about-X and bending-about-Y angles and the indices of the
 * longest segment in 2D and 3D. The constructor runs a fixed pipeline. It wraps the with-hook and
 * without-hook geometries in RebarGeometry, parses the diameter and may replace a circle group's
 * geometry by a helix axis. It then computes angles and raw lengths, corrects lengths for bend
 * radii and bar diameter, merges the segments next to valid hooks, rounds, applies circle-group
 * values and rescans the longest indices. The static geometry helpers work on points registered
 * with SetPlane objects that are begun on local coordinate systems and ended afterwards; Segment
 * pairs a length with the points it was measured from, and Reverse flips every parallel structure
 * together.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Tekla.Structures.Geometry3d;
using TSM = Tekla.Structures.Model;

namespace pelnovel
{
    public partial class RebarInfo : List<RebarInfo.Segment>
    {
        /// <summary>
        /// Digits kept for a segment whose index has no bend radius, which is the last segment when
        /// there is one radius fewer than segments; the constructor later rounds every length to
        /// one digit anyway.
        /// </summary>
        const int DecimalDigitsRounded = 2;

        /// <summary>
        /// Decides whether the bar diameter is added to the lengths and whether a converted circle
        /// bar reports its circumference or its first radius; both constructors default it to
        /// RealTeklaLength.
        /// </summary>
        private SummaryType _lengthsType;
        /// <summary>
        /// Bending angle about Y, in degrees, of each segment relative to the previous one;
        /// TiltAndBendCheck adds one entry per segment, and the merges remove an entry for each
        /// segment they remove.
        /// </summary>
        private List<double> _bendingYAngle;
        private RebarGeometry _geometry;
        /// <summary>
        /// Index of the segment whose main points are farthest apart in the XY plane; set
        /// provisionally in TiltAndBendCheck and recomputed once all segments are final.
        /// </summary>
        private int _longestSegmentIndex2D;
        private int _longestSegmentIndex3D;
        /// <summary>
        /// Copied from RebarGeometry, where it is twice the bend radius only when all radii are
        /// equal; set to 0 for a converted circle bar.
        /// </summary>
        private double _mandrelSize;
        private string _nominalDiameter;
        private TSM.Reinforcement _parent;
        /// <summary>
        /// Rotation about X, in degrees, of each segment's direction, produced by GetBendingAngles
        /// together with the bending angle of the same index.
        /// </summary>
        private List<double> _rotationXAngle;
        /// <summary>
        /// Reads the geometry at the same index from the list with hooks (true) and the list
        /// without hooks (false), so the index must exist in both; an element that is not a
        /// TSM.RebarGeometry reaches the main constructor as null and RebarGeometry throws
        /// ArgumentNullException.
        /// </summary>
        public RebarInfo(TSM.Reinforcement reinforcement, int geometryIndex, SummaryType lengthsType = SummaryType.RealTeklaLength)
            : this(reinforcement, reinforcement.GetRebarGeometries(true)[geometryIndex] as TSM.RebarGeometry, reinforcement.GetRebarGeometries(false)[geometryIndex] as TSM.RebarGeometry, lengthsType) {}
        /// <summary>
        /// The steps below must run in this order, since each one reads the segment and angle lists
        /// that the previous steps left behind.
        /// </summary>
        public RebarInfo(TSM.Reinforcement reinforcement, TSM.RebarGeometry geometryWithHooks, TSM.RebarGeometry geometryWithoutHooks, SummaryType lengthsType = SummaryType.RealTeklaLength)
        {
            _lengthsType = lengthsType;
            // Set before anything else because RebarGeometry reads the hooks from it, and
            // ConvertCircleRebar and UpdateGeometryPoints test and cast it.
            Parent = reinforcement;
            Geometry = new RebarGeometry(Parent, geometryWithHooks, geometryWithoutHooks);
            NominalDiameter = Geometry.RebarSize;
            MandrelSize = Geometry.MandrelSize;
            _rotationXAngle = new List<double>();
            _bendingYAngle = new List<double>();
            _longestSegmentIndex2D = 0;
            _longestSegmentIndex3D = 0;

            // These points include the hooks; for a converted circle bar ConvertCircleRebar swaps
            // them for a two-point list through its ref parameter.
            var points = Geometry.Shape.Points.Cast<Point>().ToList();

            List<Point> pts;
            TSM.RebarGeometry initialRebarGeom;
            LineSegment singleBar;
            bool pointsSwapped;
            double rotAngle;

            // Stays 0 when neither parse succeeds, so the diameter corrections below then add
            // nothing. The first parse takes plain invariant numbers such as "12" or "12.5".
            double rebarDiameter = 0;
            try
            {
                rebarDiameter = double.Parse(NominalDiameter, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
              try
              {
                // Keeps only digits and the invariant separator '.', so a size written as "Ø12.5"
                // becomes "12.5" before the second parse.
                String regexDiameter = Regex.Replace(NominalDiameter, @"[^\d" + System.Globalization.CultureInfo.InvariantCulture.NumberFormat.NumberDecimalSeparator + @"]", "");
                rebarDiameter = double.Parse(regexDiameter, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture);
              }
              catch(Exception)
              {
              }
            }

            // For circle groups that qualify, this replaces Geometry and points and returns the
            // axis data; in every other case the out values are null, false and 0, and
            // UpdateGeometryPoints later returns at once.
            ConvertCircleRebar(geometryWithoutHooks, ref points, out pts, out initialRebarGeom, out singleBar, out pointsSwapped, out rotAngle);

            // Fills the segment list and both angle lists; it must come before UpdateGeometry,
            // which indexes the bending angles and adds to existing segments.
            TiltAndBendCheck(points);

            // Receives the parsed diameter for the end offsets, while the bend-aware lengths
            // inside use Geometry.Diameter.
            UpdateGeometry(Geometry, rebarDiameter);

            // Runs after the bend corrections; each merge removes one segment and one entry from
            // each angle list.
            MergeSlightSegments(points);

            // Adds the diameter to every segment and takes half back at both bar ends, a net gain
            // of (Count - 1) × diameter. With diameter 10 and lengths 100, 200, 100 the result is
            // 110, 210, 110, then 105, 210, 105. A single segment is both First and Last, so it
            // ends unchanged.
            if (_lengthsType == SummaryType.RealTeklaLength)
            {
                ForEach(a => a.Length += rebarDiameter);
                this.First().Length -= rebarDiameter/2;
                this.Last().Length -= rebarDiameter/2;
            }

            // Math.Round defaults to banker's rounding, so 105.25 becomes 105.2 while 105.75
            // becomes 105.8.
            ForEach(a => a.Round(1));

            // Runs after the rounding, so a circle bar's circumference or radius segment keeps
            // full precision.
            UpdateGeometryPoints(pts, initialRebarGeom, singleBar, pointsSwapped, rotAngle);

            // Runs last because merging and the circle step remove, insert and replace segments,
            // leaving the indices from TiltAndBendCheck out of step with the list.
            FixLongestLength();
        }
        public List<double> BendingYAngles
        {
            get { return _bendingYAngle; }
            private set { _bendingYAngle = value; }
        }

        /// <summary>
        /// ConvertCircleRebar can replace this for a converted circle bar after NominalDiameter and
        /// MandrelSize were read from the first wrapper.
        /// </summary>
        public RebarGeometry Geometry
        {
            get { return _geometry; }
            private set { _geometry = value; }
        }

        public int IndexOfLongestSegment2D
        {
            get { return _longestSegmentIndex2D; }
            private set { _longestSegmentIndex2D = value; }
        }

        public int IndexOfLongestSegment3D
        {
            get { return _longestSegmentIndex3D; }
            private set { _longestSegmentIndex3D = value; }
        }

        /// <summary>
        /// The indexer throws when the list is empty or the stored index lies outside it.
        /// </summary>
        public Segment LongestSegment2D
        {
            get { return this[IndexOfLongestSegment2D]; }
        }

        public Segment LongestSegment3D
        {
            get { return this[IndexOfLongestSegment3D]; }
        }

        public double MandrelSize
        {
            get { return _mandrelSize; }
            private set { _mandrelSize = value; }
        }

        public string NominalDiameter
        {
            get { return _nominalDiameter; }
            private set { _nominalDiameter = value; }
        }

        public TSM.Reinforcement Parent
        {
            get { return _parent; }
            private set { _parent = value; }
        }

        public List<double> RotationXAngles
        {
            get { return _rotationXAngle; }
            private set { _rotationXAngle = value; }
        }

        /// <summary>
        /// angle is the turn between consecutive direction vectors, 0 for a straight run. Up to 90°
        /// only the half diameter counts: diameter 10 at exactly π/2 gives 5 / tan(π/4) = 5. Past
        /// 90° the radius counts: r 20, diameter 10 and a 120° turn give 30 - 25 / tan(30°) ≈ 30 -
        /// 43.3 = -13.3, which shortens the leg.
        /// </summary>
        private static double BendDistance(double diameter, double angle, double r)
        {
            //Devuelve la medida desde el punto de intersección al final del doblez
            if(angle <= Math.PI/2) return (diameter/2)/Math.Tan((Math.PI-angle)/2);
            else return (r + diameter) - ((r + diameter/2)/Math.Tan((Math.PI - angle)/2));
        }

        /// <summary>
        /// Returns one length per shape segment, points - 1 in all. Each straight length gets a
        /// BendDistance term for the bend at its start (radius BendingRadiuses[i - 2]) and for the
        /// bend at its end (radius BendingRadiuses[i - 1]), so radius k belongs to the bend at
        /// point k + 1. Points (0,0), (100,0), (100,50) with diameter 10 give 100 + 5 = 105 and 50
        /// + 5 = 55.
        /// </summary>
        private static IList<double> GetLengthsWithBends(RebarGeometry geometry)
        {
            var lengths = new List<double>();
            // Previous segment vector; it is null on the first pass, which skips the start term of
            // the first segment.
            Vector b = null;
            for (int i = 1; i < geometry.Shape.Points.Count; ++i) {
                var a = new Vector(
                  (Point)geometry.Shape.Points[i] -
                  (Point)geometry.Shape.Points[i - 1]);
                double length = a.GetLength();
                if (b != null) {
                    var angleToStart = b.GetAngleBetween(a);
                    var startBend = BendDistance(geometry.Diameter, angleToStart, (double)geometry.BendingRadiuses[i - 2]);
                    length += startBend;
                }
                // The last segment has no following bend, so it gets no end term.
                if(i < geometry.Shape.Points.Count - 1) {
                    var c = new Vector(
                        (Point)geometry.Shape.Points[i + 1] -
                        (Point)geometry.Shape.Points[i]);
                    var angleToEnd = a.GetAngleBetween(c);
                    var endBend = BendDistance(geometry.Diameter, angleToEnd, (double)geometry.BendingRadiuses[i - 1]);
                    length += endBend;
                }
                lengths.Add(length);
                b = a;
            }
            return lengths;
        }

        /// <summary>
        /// Rotation is the angle from Z of the direction's YZ part; bending is the angle from X
        /// folded into 0..90 and then mapped by the signs of X and Z. For example, (1,0,1) gives
        /// bending 45 and rotation 0, (-1,0,0) gives bending 180, and (0,1,0) gives bending 90 and
        /// rotation -90. A negative bending flips the rotation's sign too.
        /// </summary>
        private static void GetBendingAngles(LineSegment rebarSegment, ref double rotationAngle, ref double bendingAngle)
        {
            Point point1 = rebarSegment.Point1;
            Point point2 = rebarSegment.Point2;
            Vector direction = new Vector(point2 - point1);
            Vector axisZ = new Vector(0, 0, 1);
            double angle = 0;

            // Zeroing X leaves the YZ projection; a direction along X has none, which gives
            // rotation 0.
            direction.X = 0;
            if (Compare.EQ(direction.Z, 0) && Compare.EQ(direction.Y, 0))
            {
                angle = 0;
            }
            else
            {
                angle = axisZ.GetAngleBetween(direction) * Constants.RAD_TO_DEG;
                if (Compare.LT(direction.Z, 0)) angle = 180 - angle;

                // Z × (0, y, z) is (-y, 0, 0), so only its X part can be negative, which happens
                // for y > 0, and such directions get a negative rotation. Both (0,0,1) and
                // (0,0,-1) end at 0, the latter through 180 - 180.
                Vector cross = axisZ.Cross(direction);
                if (Compare.LT(cross.Z, 0) || Compare.LT(cross.Y, 0) || Compare.LT(cross.X, 0)) angle = -angle;
            }
            rotationAngle = angle;

            direction = new Vector(point2 - point1);
            Vector axisX = new Vector(1, 0, 0);
            angle = direction.GetAngleBetween(axisX) * Constants.RAD_TO_DEG;

            // Two steps fold the 0..180 angle: above 90 becomes its supplement, then a negative X
            // takes the supplement again, so (-1,0,0) goes 180 → 0 → 180 while (-1,0,1) goes 135 →
            // 45 → 135.
            if (Compare.GT(angle, 90)) angle = 180 - angle;
            if (Compare.LT(direction.X, 0)) angle = 180 - angle;
            if (Compare.LT(direction.Z, 0)) angle = -angle;

            if (Compare.LT(angle, 0)) rotationAngle = -rotationAngle;
            bendingAngle = angle;
        }

        /// <summary>
        /// Fits an axis to a helix-like polyline. It brackets all points and, for every three
        /// consecutive points, the unit normal of their bend scaled by 100 and by -100; the axis
        /// direction runs from the centre of the first normal bracket to the centre of the second.
        /// A line through the centre of the point bracket along that direction has its ends
        /// replaced by RayToPlaneIntersection3D results against the first and last points. Returns
        /// the axis start, its unit direction, a unit up vector perpendicular to it and the axis
        /// length.
        /// </summary>
        private static Tuple<Point, Vector, Vector, double> GetHelixAxis(List<Point> shape)
        {
            Point max2D = new Point(Double.MinValue, Double.MinValue, Double.MinValue);
            Point min2D = new Point(Double.MaxValue, Double.MaxValue, Double.MaxValue);

            // Each pair brackets the spread of the scaled bend normals, taken in both signs.
            Point minNormalizedZ = new Point(Double.MaxValue, Double.MaxValue, Double.MaxValue);
            Point maxNormalizedZ = new Point(Double.MinValue, Double.MinValue, Double.MinValue);
            Point minNormalizedmZ = new Point(Double.MaxValue, Double.MaxValue, Double.MaxValue);
            Point maxNormalizedmZ = new Point(Double.MinValue, Double.MinValue, Double.MinValue);

            // Each point is visited up to three times; repeats do not change a minimum or a
            // maximum.
            for (int i = 0; i < shape.Count - 2; i++)
            {

                min2D = Geo.GetSmallest(shape[i], min2D);
                max2D = Geo.GetBiggest(shape[i], max2D);
                min2D = Geo.GetSmallest(shape[i + 1], min2D);
                max2D = Geo.GetBiggest(shape[i + 1], max2D);
                min2D = Geo.GetSmallest(shape[i + 2], min2D);
                max2D = Geo.GetBiggest(shape[i + 2], max2D);

                Vector v1 = new Vector(shape[i + 1] - shape[i]);
                v1.Normalize();
                // Both vectors point into the middle point, so their cross product is normal to
                // the plane of that bend.
                Vector v2 = new Vector(shape[i + 1] - shape[i + 2]);
                v2.Normalize();

                Vector cross = v1.Cross(v2);
                cross.Normalize();

                minNormalizedZ = Geo.GetSmallest(cross * 100.0, minNormalizedZ);
                maxNormalizedZ = Geo.GetBiggest(cross * 100.0, maxNormalizedZ);
                minNormalizedmZ = Geo.GetSmallest(cross * -100.0, minNormalizedmZ);
                maxNormalizedmZ = Geo.GetBiggest(cross * -100.0, maxNormalizedmZ);

            }

            Point centerNormalized = Geo.GetCenterPoint3D(minNormalizedZ, maxNormalizedZ);
            Point centerNormalizedmZ = Geo.GetCenterPoint3D(minNormalizedmZ, maxNormalizedmZ);
            Vector dirZNormalized = new Vector(centerNormalizedmZ - centerNormalized);
            dirZNormalized.Normalize();

            double XLength = Geo.GetDistanceBetweenTwoPoints3D(min2D, max2D);
            Point centerLine = Geo.GetCenterPoint3D(min2D, max2D);
            // Reaches one bracket diagonal each way from the centre so the line spans the whole
            // shape before its ends are replaced.
            LineSegment XZLine = new LineSegment(centerLine + dirZNormalized * XLength, centerLine - dirZNormalized * XLength);

            Point interZ1 = Intersect.RayToPlaneIntersection3D(centerLine + dirZNormalized, dirZNormalized,dirZNormalized, shape.First(), false);
            Point interZ2 = Intersect.RayToPlaneIntersection3D(centerLine + dirZNormalized, dirZNormalized, dirZNormalized, shape.Last(), false);


            // A null intersection leaves that end at its extended position.
            if (interZ1 != null) XZLine.Point1 = interZ1;
            if (interZ2 != null) XZLine.Point2 = interZ2;

            double newXLength = Geo.GetDistanceBetweenTwoPoints3D(XZLine.Point2, XZLine.Point1);
            // When the new ends coincide, the direction found from the normals is kept.
            if (Compare.GT(newXLength, 0))
            {
                dirZNormalized = new Vector(XZLine.Point2 - XZLine.Point1);
                dirZNormalized.Normalize();
            }

            Vector projectDirZ = new Vector(dirZNormalized);
            projectDirZ.Z = 0;
            projectDirZ.Normalize();

            Vector dir;
            // projectDirZ has Z = 0, so this holds when the axis is horizontal, and up is then
            // global Z. A vertical axis projects to zero and gets (-1, 0, 0). Otherwise the double
            // cross product gives the perpendicular to the axis in its vertical plane, and the
            // sign with the larger Z is taken, so up points upward.
            if (Compare.EQ(projectDirZ.Z, dirZNormalized.Z))
            {
                dir = new Vector(0, 0, 1);
            }
            else if (Geo.CompareTwoPoints3D(projectDirZ, new Point(0, 0, 0)))
            {
                dir = new Vector(-1, 0, 0);
            }
            else
            {
                Vector dirZNormalized2 = dirZNormalized.Cross(projectDirZ);
                dirZNormalized2.Normalize();

                Vector dirZNormalized2rVector = dirZNormalized2.Cross(dirZNormalized);
                  dirZNormalized2rVector.Normalize();

                Vector negativedirZNormalized2Vector = dirZNormalized2rVector * -1.0;
                if (Compare.LT(negativedirZNormalized2Vector.Z, dirZNormalized2rVector.Z))
                {
                    dir = dirZNormalized2rVector;
                }
                else
                {
                    dir = negativedirZNormalized2Vector;
                }
            }

            return new Tuple<Point, Vector, Vector, double>(XZLine.Point1, dirZNormalized, dir, newXLength);
        }

        /// <summary>
        /// Gives the polar angle of p2 about p0 in 0..360 degrees, returned in radians unless
        /// radians is false. Quadrants: a &lt; 0, b &gt; 0 adds 180 to an atan in (-90, 0); both
        /// negative add 180; a &gt; 0, b &lt; 0 adds 180, subtracts 180, then adds 360. For a = -1,
        /// b = 1 this is -45 + 180 = 135. Coincident p0 and p1 give 0.
        /// </summary>
        private static double GetAngleToZero(Point p0, Point p1, bool radians = true)
        {
            if (Geo.CompareTwoPoints2D(p0, p1)) return 0;

            Point p2 = Geo.GetPointByAngleDistance2D(p0, p1, Math.PI / 2);

            double a = p2.X - p0.X;
            double b = p2.Y - p0.Y;
            double alfa = Math.Atan(b / a) / (Math.PI) * 180;

            if (a < 0 || b < 0) alfa += 180;

            if (a > 0 && b < 0) alfa -= 180;

            if (alfa < 0) alfa += 360;

            double af = alfa % 360;

            // When a is 0, b / a is infinite and both signs of b end at 90; the Y test moves the
            // downward case to 270.
            if (Compare.EQ(af, 90))
            {
                if (Compare.LT(p2.Y, p0.Y))
                {
                    af = af + 180;
                }
            }

            return af * (radians ? Constants.DEG_TO_RAD : 1);
        }

        /// <summary>
        /// Moves p1 by distance a against the vector (x, y) of length b, in X and Y only. For p1
        /// (10, 0), a 10, b 5 and (x, y) = (4, 3), r is 2 and the result is (2, -6).
        /// </summary>
        private static Point GetPointOnLineByAngle(Point p1, double a, double b, double x, double y)
        {
            double r = a / b;
            return new Point(p1.X - x * r, p1.Y - y * r);
        }

        /// <summary>
        /// p1 is the corner and p2, p3 are its neighbours. An arc of radius r tangent to both legs
        /// touches them at u = r / tan(half angle) from the corner: r 10 at a 90° corner gives u
        /// 10, and the centre lies sqrt(u² + r²) ≈ 14.14 along the inner bisector. If u exceeds the
        /// shorter leg it is capped there and the radius shrinks to match. Returns six points on
        /// that circle; callers read entries 1 and 2. A null point throws ArgumentNullException.
        /// </summary>
        private static List<Point> GetPointsRounded(Point p1, Point p2, Point p3, double r)
        {

            if (p1 == null) throw new System.ArgumentNullException();
            if (p2 == null) throw new System.ArgumentNullException();
            if (p3 == null) throw new System.ArgumentNullException();

            // The inputs and, just before End, the results are added to a SetPlane begun on the
            // corner's polygon; the math in between uses only X and Y.
            SetPlane plane = new SetPlane(new TSM.Model());
            plane.Add(new Point[] { p1, p2, p3 });

            plane.Begin(Geo.GetCoordinateSystemFromPolygon(new List<Point>() { p2, p1, p3 }));

            Point v1 = new Point(p1 - p2);
            Point v2 = new Point(p1 - p3);
            //Tangent of half the angle between the vectors
            double tanHalfAngle = System.Math.Abs(System.Math.Tan((System.Math.Atan2(v1.Y, v1.X) - System.Math.Atan2(v2.Y, v2.X)) / 2));

            double u = r / tanHalfAngle;
            double distanceRounded = r;
            double v1Length = Geo.GetVectorLength2D(v1);
            double v2Length = Geo.GetVectorLength2D(v2);
            double distanceM = System.Math.Min(v1Length, v2Length);
            if (u > distanceM)
            {
                u = distanceM;
                distanceRounded = distanceM * tanHalfAngle;
            }
            Point ptr1 = GetPointOnLineByAngle(p1, u, v1Length, v1.X, v1.Y);
            Point ptr2 = GetPointOnLineByAngle(p1, u, v2Length, v2.X, v2.Y);

            // (p1 - ptr1) + (p1 - ptr2) points out of the corner along the bisector, so
            // GetPointOnLineByAngle, which moves against its vector, carries the centre inward.
            Point roundedcenterVector = new Point(p1.X * 2 - ptr1.X - ptr2.X, p1.Y * 2 - ptr1.Y - ptr2.Y);

            double roundedcenterVectorLength = Geo.GetVectorLength2D(roundedcenterVector);
            double distanceCenterVector = Geo.GetVectorLength2D(u, distanceRounded);
            Point roundedCenter = GetPointOnLineByAngle(p1, distanceCenterVector, roundedcenterVectorLength, roundedcenterVector.X, roundedcenterVector.Y);

            double minTangentAngle = Math.Min(GetAngleToZero(roundedCenter, ptr2, false), GetAngleToZero(roundedCenter, ptr1, false));
            double maxTangentAngle = Math.Max(GetAngleToZero(roundedCenter, ptr2, false), GetAngleToZero(roundedCenter, ptr1, false));

            List<Point> pointList = new List<Point>();
            List<double> radiusAngles = new List<double>();

            // Order matters: entries 0 and 3 are the tangent angles, 1 and 2 are min - 90 and max
            // + 90, and 4 and 5 are the opposite choices min + 90 and max - 90.
            radiusAngles.Add(minTangentAngle);
            radiusAngles.Add(minTangentAngle - 90.0);
            radiusAngles.Add(maxTangentAngle + 90.0);
            radiusAngles.Add(maxTangentAngle);
            radiusAngles.Add(minTangentAngle + 90.0);
            radiusAngles.Add(maxTangentAngle - 90.0);

            foreach( double angle2 in radiusAngles)
            {
                // Subtracting π/2 turns each angle, given in degrees, into a direction from the
                // centre.
                double xp = roundedCenter.X + Math.Cos(angle2 * Math.PI / 180 - Math.PI / 2) * distanceRounded;
                double yp = roundedCenter.Y + Math.Sin(angle2 * Math.PI / 180 - Math.PI / 2) * distanceRounded;
                pointList.Add(new Point(xp, yp));
            }

            // Keeps in entries 1 and 2 whichever pair begins nearer the corner, since callers
            // project those two onto the bar legs.
            if(Compare.LT(Geo.GetDistanceBetweenTwoPoints2D(pointList[4],p1),Geo.GetDistanceBetweenTwoPoints2D(pointList[1],p1)))
            {
                pointList[1] = new Point(pointList[4]);
                pointList[2] = new Point(pointList[5]);
            }


            plane.Add(pointList);
            plane.End();

            return pointList;
        }

        /// <summary>
        /// Offsets lines p1-p2 and p2-p3 inward by r = bend radius + half diameter, on the side
        /// chosen by the polygon's orientation, and intersects them to get a circle centre. From
        /// the first hit of line p1-p2 with that circle it bisects toward p2, casting a 1000-long
        /// ray from each midpoint against the circle of radius r + diameter. One hit stops at the
        /// current start, several hits move the start up (stopping once they lie within 5 of each
        /// other), and none moves the limit down. Falls back to p2.
        /// </summary>
        private static Point GetRoundedCenter(Point p1, Point p2, Point p3, RebarGeometry geometry, int i)
        {
            SetPlane plane = new SetPlane(new TSM.Model());
            plane.Add(new Point[] { p1, p2, p3 });
            plane.Begin(Geo.GetCoordinateSystemFromPolygon(new List<Point>() { p1, p2, p3 }));

            double bendRadius = (double)geometry.BendingRadiuses[i];
            double diameter = geometry.Diameter;

            List<Point> p = new List<Point>();
            p.Add(p1);
            p.Add(p2);
            p.Add(p3);

            double angle = PolygonOperation.GetPolygonOrientation(p) ? -Math.PI / 2 : Math.PI/2;

            double r = bendRadius + diameter / 2;

            Point r1pt = Geo.GetPointByAngleDistance2D(p1, p2, angle, r);
            Point r2pt = Geo.GetPointByAngleDistance2D(p2, p1, -angle, r);
            Point r3pt = Geo.GetPointByAngleDistance2D(p2, p3, angle, r);
            Point r4pt = Geo.GetPointByAngleDistance2D(p3, p2, -angle, r);

            LineSegment result = Intersection.LineToLine(new Line(r1pt, r2pt), new Line(r3pt, r4pt));

            List<Point> hits = new List<Point>();
            Intersect.IntersectLineToCircle2D(p1, p2, result.Point1, r, ref hits);

            Point touchPoint = null;
            if (hits.Count > 0)
            {
                Point i0 = hits[0];
                Point limit = p2;

                // Each pass halves the interval between i0 and limit, which ends the search once
                // they coincide.
                while (touchPoint == null && Compare.NZ(Geo.GetDistanceBetweenTwoPoints3D(i0, limit)))
                {
                    Point pointMiddle = Geo.MovePointOnLine(i0, limit, Geo.GetDistanceBetweenTwoPoints3D(i0, limit) / 2);
                    Point outp = Geo.GetPointByAngleDistance2D(pointMiddle, limit, angle, 1000);

                    Intersect.IntersectLineToCircle2D(pointMiddle, outp, result.Point1, r + diameter, ref hits);

                    if (hits.Count == 1)
                    {
                        touchPoint = i0;
                    }
                    else if (hits.Count > 0)
                    {
                        i0 = pointMiddle;
                        if (Compare.LE(Geo.GetDistanceBetweenTwoPoints3D(hits[0], hits[hits.Count - 1]), 5))
                        {
                            touchPoint = i0;
                        }
                    }
                    else
                    {
                        limit = pointMiddle;
                    }
                }
            }
            if (touchPoint == null) touchPoint = p2;

            plane.Add(new Point[] { touchPoint });

            plane.End();

            return touchPoint;
        }

        /// <summary>
        /// Acts only on a CircleRebarGroup with bends, no hooks and, for spacing type, a single
        /// spacing value. It rebuilds Geometry from the geometry without hooks, fits the helix
        /// axis, orients it to start at the end nearer the origin, and replaces pts by two points
        /// one unit apart, so TiltAndBendCheck yields one segment of length 1 that
        /// UpdateGeometryPoints replaces. The out values carry the axis, the original geometry, the
        /// swap flag and the axis tilt to that later step.
        /// </summary>
        private void ConvertCircleRebar(TSM.RebarGeometry geometry, ref List<Point> pts, out List<Point> auxPts, out TSM.RebarGeometry originalGeom, out LineSegment auxSegment,
                                        out bool sortPoints, out double rotationAngle)
        {
            auxPts = null;
            originalGeom = null;
            auxSegment = null;
            sortPoints = false;
            rotationAngle = 0;

            if (this.Parent is TSM.CircleRebarGroup && Geometry.BendingRadiuses.Count > 0)
            {
                TSM.CircleRebarGroup circleRebarGroup = (TSM.CircleRebarGroup)this.Parent;

                // A hook on either end sets the flag, which leaves the bar unconverted.
                bool useCircleSectionFix = circleRebarGroup.StartHook.Shape != TSM.RebarHookData.RebarHookShapeEnum.NO_HOOK ||
                           circleRebarGroup.EndHook.Shape != TSM.RebarHookData.RebarHookShapeEnum.NO_HOOK;

                // For spacing type, the distinct spacings are counted: 100, 100 count 1 and keep
                // the conversion, while 100, 150 count 2 and skip it.
                if (circleRebarGroup.StirrupType == TSM.CircleRebarGroup.CircleRebarGroupStirrupTypeEnum.SPACING_TYPE && !useCircleSectionFix)
                    useCircleSectionFix = circleRebarGroup.Spacings.Cast<double>().ToList().Distinct().Count() > 1;


                if (!useCircleSectionFix)
                {

                    Point zeroPoint = new Point(0, 0, 0);

                    originalGeom = geometry;
                    auxPts = Geo.ConvertPolygon(originalGeom);
                    Geometry = new RebarGeometry(this.Parent, originalGeom, originalGeom);


                    Tuple<Point, Vector, Vector, double> geomData = GetHelixAxis(auxPts);
                    Vector upDirection = geomData.Item3;
                    auxSegment = new LineSegment(geomData.Item1, geomData.Item1 + (geomData.Item2 * geomData.Item4));

                    // If Point2 is nearer the origin, the axis is rebuilt to start there with the
                    // direction negated and the same length.
                    if (Compare.LT(Geo.GetDistanceBetweenTwoPoints3D(zeroPoint, auxSegment.Point2),
                                   Geo.GetDistanceBetweenTwoPoints3D(zeroPoint, auxSegment.Point1)))
                    {
                        geomData = new Tuple<Point, Vector, Vector, double>(auxSegment.Point2, geomData.Item2 * -1, geomData.Item3, geomData.Item4);
                        auxSegment = new LineSegment(geomData.Item1, geomData.Item1 + (geomData.Item2 * geomData.Item4));
                    }

                    // Tilt of the axis from horizontal in degrees: 90 for a vertical axis,
                    // otherwise the angle at the origin between the direction and its XY
                    // projection, negated when the direction points upward. A horizontal axis
                    // keeps 0.
                    if (Compare.NE(geomData.Item2.Z, 0))
                    {
                        Point p12 = new Point(geomData.Item2);
                        Point p1Copy = new Point(geomData.Item2);
                        p1Copy.Z = 0;

                        if (Geo.CompareTwoPoints3D(p1Copy, zeroPoint))
                            rotationAngle = 90;
                        else
                            rotationAngle = Geo.GetAngle3D(zeroPoint, p12, p1Copy) * 180 / Math.PI;

                        if (Compare.LT(p1Copy.Z, p12.Z))
                            rotationAngle = rotationAngle * -1;
                    }

                    // The first point sits one radius against the up vector from the axis start;
                    // the second lies one unit along axis × up from it.
                    Point p1m = geomData.Item1 - upDirection * (double)circleRebarGroup.RadiusValues[0];
                    Vector cross = geomData.Item2.Cross(upDirection); cross.Normalize();
                    Point p2m = p1m + cross;
                    // The two points are ordered nearer-origin first; sortPoints records a swap,
                    // and when there is none the tilt is negated instead.
                    if (Compare.LT(Geo.GetDistanceBetweenTwoPoints3D(zeroPoint, p2m), Geo.GetDistanceBetweenTwoPoints3D(zeroPoint, p1m)))
                    {
                        Point temp = p1m; p1m = p2m; p2m = temp;
                        sortPoints = true;
                    }
                    else rotationAngle = rotationAngle * -1;

                    pts = new List<Point>() { p1m, p2m };

                    if (_lengthsType != SummaryType.RealTeklaLength)
                        Geometry.Shape.Points = new ArrayList() { p1m, p2m };
                }
            }
        }

        /// <summary>
        /// Computes each segment's rotation and bending angle in a frame tied to the previous
        /// segment, then each segment's length. The first frame sits at points[0], turned about Z
        /// by the horizontal angle of the first segment; each later frame sits at the segment
        /// start, turned about X by the previous rotation and then about Y by the previous bending.
        /// Lengths are measured in the polygon's own plane, with ends trimmed to arc tangent points
        /// where the adjoining bend exceeds 90°.
        /// </summary>
        private void TiltAndBendCheck(List<Point> points)
        {
            Point zeroPoint = new Point(0, 0, 0);
            SetPlane plane = new SetPlane(new TSM.Model());
            plane.Add(points);

            Vector firstDirection = new Vector(points[1] - points[0]);
            firstDirection.Z = 0;
            Matrix rotation = MatrixFactory.Rotate(-(firstDirection.GetAngleBetween(new Vector(1, 0, 0)) * Constants.RAD_TO_DEG * Constants.DEG_TO_RAD), new Vector(0, 0, 1000));
            Point axisYPoint = rotation.Transform(zeroPoint + new Vector(0, 1000, 0));
            Point axisXPoint = rotation.Transform(zeroPoint + new Vector(1000, 0, 0));
            Vector axisY = new Vector(axisYPoint - zeroPoint);
            Vector axisX = new Vector(axisXPoint - zeroPoint);
            plane.Begin(new CoordinateSystem(points[0], axisX, axisY));

            double rotationAngle = 0;
            double bendingAngle = 0;
            IndexOfLongestSegment2D = 0;
            IndexOfLongestSegment3D = 0;
            GetBendingAngles(new LineSegment(points[0], points[1]), ref rotationAngle, ref bendingAngle);
            RotationXAngles.Add(rotationAngle);
            BendingYAngles.Add(bendingAngle);

            // Each pass calls Begin twice using angles stored by the previous pass, so the entries
            // must be added in order.
            for (int j = 1; j < points.Count - 1; j++)
            {
                Point start = points[j];
                Point end = points[j + 1];
                axisYPoint = MatrixFactory.Rotate(-(RotationXAngles[j - 1] * Constants.DEG_TO_RAD), new Vector(1000, 0, 0)).Transform(zeroPoint + new Vector(0, 1000, 0));
                axisY = new Vector(axisYPoint - zeroPoint);
                plane.Begin(new CoordinateSystem(start, new Vector(1000, 0, 0), axisY));
                axisX = new Vector(MatrixFactory.Rotate(BendingYAngles[j - 1] * Constants.DEG_TO_RAD, new Vector(0, 1000, 0)).Transform(zeroPoint + new Vector(1000, 0, 0)) - zeroPoint);
                plane.Begin(new CoordinateSystem(start, axisX, new Vector(0, 1000, 0)));
                GetBendingAngles(new LineSegment(start, end), ref rotationAngle, ref bendingAngle);
                BendingYAngles.Add(bendingAngle);
                RotationXAngles.Add(rotationAngle);
            }

            // Balances every Begin above: 1 + 2 × (points - 2) = 2 × points - 3 calls, which is 5
            // for four points and 1 for two.
            for (int j = 0; j < points.Count * 2 - 3; j++)
                plane.End();

            // Two points give one straight segment with no trimming, and both longest indices stay
            // 0.
            if (points.Count > 2)
            {
                SetPlane polygonPlane = new SetPlane(new TSM.Model());
                polygonPlane.Add(points);
                polygonPlane.Begin(Geo.GetCoordinateSystemFromPolygon(points));

                Segment longestSegment = new Segment();

                double maxDist = Double.MinValue;
                int i = 1;
                while (i < points.Count)
                {
                    Point point1_2D = new Point(points[i - 1]);
                    Point point2_2D = new Point(points[i]);

                    // The bend at points[i] is read from _bendingYAngle[i], the next segment's
                    // angle. Above 90° the end moves to the projection onto this segment of
                    // whichever rounded point lies farther from it, using the radius to the bar
                    // centre line.
                    if (i + 1 < points.Count && Compare.GT(Math.Abs(_bendingYAngle[i]), 90))
                    {
                        Point p3 = new Point(points[i + 1]);
                        double r = (double)Geometry.BendingRadiuses[i - 1] + Geometry.Diameter / 2;
                        List<Point> roundedPoints = GetPointsRounded(point2_2D, point1_2D, p3, r);

                        //Get minimun distance between point2 to point1
                        Point pc11 = Geo.GetClosestPointBetweenPointAndLineSegment3D(roundedPoints[1], point1_2D, point2_2D, true);
                        Point pc12 = Geo.GetClosestPointBetweenPointAndLineSegment3D(roundedPoints[2], point1_2D, point2_2D, true);
                        if (Compare.GT(Geo.GetDistanceBetweenTwoPoints3D(pc11, roundedPoints[1]), Geo.GetDistanceBetweenTwoPoints3D(pc12, roundedPoints[2])))
                        {
                            point2_2D = pc11;
                        }
                        else
                        {
                            point2_2D = pc12;
                        }
                    }

                    // Same trimming at the start, using the bend at points[i - 1] and the radius
                    // before it.
                    if (i > 1 && Compare.GT(Math.Abs(_bendingYAngle[i - 1]), 90))
                    {
                        Point p4 = new Point(points[i - 2]);
                        double r = (double)Geometry.BendingRadiuses[i - 2] + Geometry.Diameter / 2;
                        List<Point> roundedPoints = GetPointsRounded(point1_2D, point2_2D, p4, r);

                        //Get minimun distance between point1 to point2
                        Point pc11 = Geo.GetClosestPointBetweenPointAndLineSegment3D(roundedPoints[1], point2_2D, point1_2D, true);
                        Point pc12 = Geo.GetClosestPointBetweenPointAndLineSegment3D(roundedPoints[2], point2_2D, point1_2D, true);
                        if (Compare.GT(Geo.GetDistanceBetweenTwoPoints3D(pc11, roundedPoints[1]), Geo.GetDistanceBetweenTwoPoints3D(pc12, roundedPoints[2])))
                        {
                            point1_2D = pc11;
                        }
                        else
                        {
                            point1_2D = pc12;
                        }
                    }

                    double length = Distance.PointToPoint(point1_2D, point2_2D);
                    double length2d = Geo.GetDistanceBetweenTwoPoints2D(point1_2D, point2_2D);

                    // Lengths stay unrounded while a radius exists for index i - 1; with four
                    // points and two radii, segments 1 and 2 stay exact and segment 3 is rounded
                    // to two digits. Segments keep the untrimmed points.
                    if (Geometry.BendingRadiuses != null && Geometry.BendingRadiuses.Count > i - 1)
                        this.Add(new Segment(length, points[i - 1], points[i]));
                    else
                        this.Add(new Segment(Math.Round(length, DecimalDigitsRounded), points[i - 1], points[i]));

                    // Segment's > compares Length with Compare.GT, so the starting length of 0
                    // loses to any positive length and ties keep the earlier segment. The stored
                    // index is i, the index of the segment's end point.
                    if (this[Count - 1] > longestSegment)
                    {
                        longestSegment = this[Count - 1];
                        _longestSegmentIndex3D = i;
                    }

                    if (Compare.GT(length2d, maxDist))
                    {
                        maxDist = length2d;
                        _longestSegmentIndex2D = i;
                    }

                    i++;
                }

                polygonPlane.End();
            }
            else
            {
                this.Add(new Segment(Distance.PointToPoint(points[0], points[1]), points[0], points[1]));
            }
        }

        /// <summary>
        /// Sets each segment length to the bend-aware length from GetLengthsWithBends, less the
        /// distance between the bar-centre points computed here. The lengths from
        /// TiltAndBendCheck are added to that difference. This assumes Count matches the number
        /// of shape segments.
        /// </summary>
        private void UpdateGeometry(RebarGeometry geometry, double diameter)
        {
            // Bend-aware lengths come from the geometry's full shape, which for a converted circle
            // bar has more points than TiltAndBendCheck used; only the first Count entries are
            // read.
            IList<double> lengthsWithBends = GetLengthsWithBends(geometry);
            List<double> localSegmentLengths = new List<double>();

            List<Point> segmentPoints = geometry.Shape.Points.Cast<Point>().ToList();

            SetPlane planeOriginal = new SetPlane(new TSM.Model());
            planeOriginal.Add(segmentPoints);
            planeOriginal.Begin(Geo.GetCoordinateSystemFromPolygon(segmentPoints));

            // Each pass finds one segment's end points p0 and p1, repeating the trimming of
            // TiltAndBendCheck and then moving the ends by a diameter-based offset.
            int pointIndex = 1;
            while (pointIndex < geometry.Shape.Points.Count)
            {
                Point p0 = new Point(segmentPoints[pointIndex - 1]);
                Point p1 = new Point(segmentPoints[pointIndex]);
                Vector firstVector = new Vector(p1 - p0);
                firstVector.Normalize();

                //Calcular el ángulo entre los dos puntos antes y después del doblez
                double ang1 = pointIndex >= _bendingYAngle.Count ? _bendingYAngle[0] : _bendingYAngle[pointIndex];
                // The angle list can be shorter than the shape, as for a converted circle bar
                // whose angles come from two points; any index past its end falls back to entry 0.
                double ang2 = pointIndex - 1 >= _bendingYAngle.Count ? _bendingYAngle[0] : _bendingYAngle[pointIndex - 1];

                if (pointIndex + 1 < segmentPoints.Count && Compare.GT(System.Math.Abs(ang1), 90))
                {
                    Point p2 = new Point(segmentPoints[pointIndex + 1]);
                    double r = (double)geometry.BendingRadiuses[pointIndex - 1] + geometry.Diameter / 2;
                    List<Point> roundedPoints = GetPointsRounded(p1, p0, p2, r);

                    //Get minimun distance between point2 to point1
                    Point pc11 = Geo.GetClosestPointBetweenPointAndLineSegment3D(roundedPoints[1], p0, p1, true);
                    Point pc12 = Geo.GetClosestPointBetweenPointAndLineSegment3D(roundedPoints[2], p0, p1, true);
                    if (Compare.GT(Geo.GetDistanceBetweenTwoPoints3D(pc11, roundedPoints[1]), Geo.GetDistanceBetweenTwoPoints3D(pc12, roundedPoints[2])))
                    {
                        p1 = pc11;
                    }
                    else
                    {
                        p1 = pc12;
                    }
                }
                // Bends strictly between 0° and 90° push the end along the segment by (d/2) / tan
                // of the angle between the back vector and the bisector; with d 10 and 60° between
                // the legs that is 5 / tan 30° ≈ 8.66. Every other end except the last, including
                // ends already trimmed above, moves by d/2.
                if (pointIndex + 1 < segmentPoints.Count && Compare.LT(System.Math.Abs(ang1), 90) && Compare.GT(System.Math.Abs(ang1), 0))
                {
                    Vector nextVector = new Vector(new Point(segmentPoints[pointIndex + 1]) - p1);
                    nextVector.Normalize();
                    Vector backVector = new Vector(p0 - p1);
                    backVector.Normalize();
                    Vector bisector = new Vector(nextVector + backVector);
                    bisector.Normalize();
                    double bisectorAngle = Geo.GetAngle3D(p1, p1 + backVector, p1 + bisector);
                    double offset = diameter / 2 / Math.Tan(bisectorAngle);
                    p1 += firstVector * offset;
                }
                else if (pointIndex < segmentPoints.Count - 1)
                {
                    p1 += firstVector * (diameter / 2);
                }
                // Mirrors the end handling for the start point; the first segment's start never
                // moves.
                if (pointIndex > 1 && Compare.GT(System.Math.Abs(ang2), 90))
                {
                    Point previous = new Point(segmentPoints[pointIndex - 2]);
                    double r = (double)geometry.BendingRadiuses[pointIndex - 2] + geometry.Diameter / 2;
                    List<Point> roundedPoints = GetPointsRounded(p0, p1, previous, r);

                    //Get minimun distance between point1 to point2
                    Point pc11 = Geo.GetClosestPointBetweenPointAndLineSegment3D(roundedPoints[1], p1, p0, true);
                    Point pc12 = Geo.GetClosestPointBetweenPointAndLineSegment3D(roundedPoints[2], p1, p0, true);
                    if (Compare.GT(Geo.GetDistanceBetweenTwoPoints3D(pc11, roundedPoints[1]), Geo.GetDistanceBetweenTwoPoints3D(pc12, roundedPoints[2])))
                    {
                        p0 = pc11;
                    }
                    else
                    {
                        p0 = pc12;
                    }
                }
                if (pointIndex > 1 && Compare.LT(System.Math.Abs(ang2), 90) && Compare.GT(System.Math.Abs(ang2), 0))
                {
                    Vector backVector = new Vector(new Point(segmentPoints[pointIndex - 2]) - p0);
                    backVector.Normalize();
                    Vector nextVector = new Vector(p1 - p0);
                    nextVector.Normalize();
                    Vector bisector = new Vector(backVector + nextVector);
                    bisector.Normalize();
                    double bisectorAngle = Geo.GetAngle3D(p0, p0 + nextVector, p0 + bisector);
                    double offset = diameter / 2 / Math.Tan(bisectorAngle);
                    p0 -= firstVector * offset;
                }
                else if (pointIndex != 1)
                {
                    p0 -= firstVector * (diameter / 2);
                }

                double d = Distance.PointToPoint(p0, p1);
                // Rounded exactly as TiltAndBendCheck rounds, so the same segments are exact or
                // two-digit on both sides of the subtraction below.
                if (geometry.BendingRadiuses != null && geometry.BendingRadiuses.Count > pointIndex - 1)
                {
                    localSegmentLengths.Add(d);
                }
                else
                {
                    localSegmentLengths.Add(System.Math.Round(d, DecimalDigitsRounded));
                }

                pointIndex++;
            }

            planeOriginal.End();

            //Subtacting angle radius
            for (int i = 0; i < Count; ++i)
            {
                // operator + builds a new Segment with the summed length and this segment's
                // points: stored 95, bend-aware 105 and local 100 give 100.
                this[i] = this[i] + (lengthsWithBends[i] - localSegmentLengths[i]);
            }
        }

        /// <summary>
        /// Folds the last two segments into one when the end hook is valid and at least two
        /// segments exist. Unless the hook angle is ±180, those segments are first re-measured
        /// against the intersection of the hook leg with the line before it; hooks past 90° measure
        /// to the hook arc instead. Then the last two bending and rotation entries are summed (30
        /// and 60 give 90), the second-to-last segment is removed, and its first point joins the
        /// last segment if missing.
        /// </summary>
        private Point MergeEndSlightSegments(List<Point> points, Tuple<bool, bool> initialPointsOrientation)
        {
            Point auxEndPoint = null;

            if (initialPointsOrientation.Item2 && Count > 1)
            {
                SetPlane plane = new SetPlane(new TSM.Model());
                plane.Add(points);
                plane.Begin(Geo.GetCoordinateSystemFromPolygon(points));

                if (Compare.NE(Math.Abs(Geometry.EndHook.Angle), 180))
                {
                    //Get near points
                    List<Point> nearPoints = new List<Point>() { points[points.Count - 3], points[points.Count - 2], points[points.Count - 1] };
                    Point p1_p1 = points[points.Count - 1];
                    Point p2_p2 = points[points.Count - 4];
                    // When a fifth point from the end exists and the angle at points[Count - 4] is
                    // acute, that end is trimmed to the arc tangent using the second-to-last
                    // radius remaining after UpdatePoints.
                    if (points.Count - 5 >= 0 &&
                        Compare.LT(Geo.GetAngle3D(p2_p2, points[points.Count - 5], points[points.Count - 3]),
                               Math.PI / 2))
                    {
                        LineSegment originalLine = new LineSegment(points[points.Count - 3], p2_p2);

                        double bendRadius = (double)Geometry.BendingRadiuses[Geometry.BendingRadiuses.Count - 2];
                        var roundedPoints = GetPointsRounded(p2_p2, points[points.Count - 3], points[points.Count - 5], bendRadius);
                        Point cpoint2 = Geo.GetClosestPointBetweenPointAndLineSegment3D(roundedPoints[1], originalLine, true);
                        Point cpoint3 = Geo.GetClosestPointBetweenPointAndLineSegment3D(roundedPoints[2], originalLine, true);

                        if (Compare.GT(Geo.GetDistanceBetweenTwoPoints3D(cpoint2, roundedPoints[1]),
                                       Geo.GetDistanceBetweenTwoPoints3D(cpoint3, roundedPoints[2])))
                        {
                            p2_p2 = cpoint2;
                        }
                        else
                        {
                            p2_p2 = cpoint3;
                        }
                    }

                    Line l1 = new Line(p1_p1, points[points.Count - 2]);
                    Line l2 = new Line(points[points.Count - 3], p2_p2);
                    LineSegment ci = Intersection.LineToLine(l1, l2);

                    GetRoundedCenter(p1_p1, ci.Point1, p2_p2, Geometry, Geometry.BendingRadiuses.Count - 1);


                    if (Compare.GT(Math.Abs(Geometry.EndHook.Angle), 90))
                    {
                        double hookRadius = Geometry.EndHook.Radius + Geometry.Diameter / 2;
                        var hookRoundedPoints = GetPointsRounded(ci.Point1, p1_p1, p2_p2, hookRadius);
                        Point cpoint210 = Geo.GetClosestPointBetweenPointAndLineSegment3D(hookRoundedPoints[1], ci.Point1, p1_p1, true);
                        Point cpoint211 = Geo.GetClosestPointBetweenPointAndLineSegment3D(hookRoundedPoints[2], ci.Point1, p1_p1, true);
                        Point cpoint212 = Geo.GetClosestPointBetweenPointAndLineSegment3D(hookRoundedPoints[1], ci.Point1, p2_p2, true);
                        Point cpoint213 = Geo.GetClosestPointBetweenPointAndLineSegment3D(hookRoundedPoints[2], ci.Point1, p2_p2, true);

                        Segment seg1;
                        if (Compare.GT(Geo.GetDistanceBetweenTwoPoints3D(cpoint210, hookRoundedPoints[1]), Geo.GetDistanceBetweenTwoPoints3D(cpoint211, hookRoundedPoints[2])))
                        {
                            seg1 = new Segment(Geo.GetDistanceBetweenTwoPoints3D(p1_p1, cpoint210), nearPoints.ToArray());
                        }
                        else
                        {
                            seg1 = new Segment(Geo.GetDistanceBetweenTwoPoints3D(p1_p1, cpoint211), nearPoints.ToArray());
                        }

                        Segment seg2;
                        if (Compare.GT(Geo.GetDistanceBetweenTwoPoints3D(cpoint212, hookRoundedPoints[1]), Geo.GetDistanceBetweenTwoPoints3D(cpoint213, hookRoundedPoints[2])))
                        {
                            seg2 = new Segment(Geo.GetDistanceBetweenTwoPoints3D(p2_p2, cpoint212), nearPoints.ToArray());
                        }
                        else
                        {
                            seg2 = new Segment(Geo.GetDistanceBetweenTwoPoints3D(p2_p2, cpoint213), nearPoints.ToArray());
                        }

                        // The removal below drops the second entry set here, so the merged segment
                        // keeps seg1's length.
                        this[Count - 1] = seg1;
                        this[Count - 2] = seg2;
                    }
                    else
                    {
                        this[Count - 1] = new Segment(Geo.GetDistanceBetweenTwoPoints3D(p1_p1, ci.Point1), nearPoints.ToArray());
                        this[Count - 2] = new Segment(Geo.GetDistanceBetweenTwoPoints3D(p2_p2, ci.Point1), nearPoints.ToArray());
                    }

                    // The returned point lets MergeSlightSegments measure a lone middle segment.
                    auxEndPoint = new Point(GetRoundedCenter(p2_p2, ci.Point1, p1_p1, Geometry, Geometry.BendingRadiuses.Count - 1));
                }

                if (auxEndPoint != null)
                    plane.Add(new Point[] { auxEndPoint });
                plane.End();

                // Runs for a ±180 hook as well, where no segment was re-measured.
                BendingYAngles[BendingYAngles.Count - 1] += BendingYAngles[BendingYAngles.Count - 2];
                RotationXAngles[RotationXAngles.Count - 1] += RotationXAngles[RotationXAngles.Count - 2];
                if (!this[Count - 1].Contains(this[Count - 2].First()))
                    this[Count - 1].Insert(0, this[Count - 2].First());
                RemoveAt(Count - 2);
                BendingYAngles.RemoveAt(BendingYAngles.Count - 2);
                RotationXAngles.RemoveAt(RotationXAngles.Count - 2);
            }

            return auxEndPoint; 
        }

        /// <summary>
        /// UpdatePoints removes radius entries for valid hooks before either merge reads them, and
        /// the start merge runs before the end merge. When exactly three segments remain and both
        /// merges returned a point, the middle length becomes the distance between those points.
        /// </summary>
        private void MergeSlightSegments(List<Point> points)
        {
            Tuple<bool, bool> iniPointsOrientation = Geometry.UpdatePoints();

            Point auxStartPoint = MergeStartSlightSegments(points, iniPointsOrientation);
            Point auxEndPoint = MergeEndSlightSegments(points, iniPointsOrientation);

            if (Count - 2 == 1)
            {
                if (auxStartPoint != null && auxEndPoint != null)
                {
                    this[1].Length = Geo.GetDistanceBetweenTwoPoints3D(auxStartPoint, auxEndPoint);
                }
            }
        }

        /// <summary>
        /// Mirrors the end merge for the start: it reads points[0] to points[3], re-measures the
        /// first two segments against the intersection of line points[0]-points[1] with line
        /// points[2]-points[3], folds angle entry 1 into entry 2, appends segment 1's last point to
        /// segment 0 if missing and removes index 1. Item1 is true only when Geometry.Shape has
        /// more than three points.
        /// </summary>
        private Point MergeStartSlightSegments(List<Point> points, Tuple<bool, bool> initialPointsOrientation)
        {
            Point auxStartPoint = null;

            if (initialPointsOrientation.Item1 && Count > 1)
            {
                SetPlane plane = new SetPlane(new TSM.Model());
                plane.Add(points);
                plane.Begin(Geo.GetCoordinateSystemFromPolygon(points));

                if (Compare.NE(Math.Abs(Geometry.StartHook.Angle), 180))
                {
                    //Get near points
                    List<Point> nearPoints = new List<Point>() { points[0], points[1], points[2] };
                    Point p2_p0 = points[0];
                    Point p1_p3 = points[3];

                    if (points.Count > 4 &&
                        Compare.LT(Geo.GetAngle3D(p1_p3, points[4], points[2]),
                               Math.PI / 2))
                    {
                        LineSegment originalLine = new LineSegment(points[2], p1_p3);

                        // UpdatePoints took out index 1, so the radius of the bend at points[3] is now at 1.
                        double bendRadius = (double)Geometry.BendingRadiuses[1];
                        var roundedPoints = GetPointsRounded(p1_p3, points[2], points[4], bendRadius);
                        Point cpoint2 = Geo.GetClosestPointBetweenPointAndLineSegment3D(roundedPoints[1], originalLine, true);
                        Point cpoint3 = Geo.GetClosestPointBetweenPointAndLineSegment3D(roundedPoints[2], originalLine, true);

                        if (Compare.GT(Geo.GetDistanceBetweenTwoPoints3D(cpoint2, roundedPoints[1]),
                                       Geo.GetDistanceBetweenTwoPoints3D(cpoint3, roundedPoints[2])))
                        {
                            p1_p3 = cpoint2;
                        }
                        else
                        {
                            p1_p3 = cpoint3;
                        }
                    }

                    Line l1 = new Line(p2_p0, points[1]);
                    Line l2 = new Line(points[2], p1_p3);

                    LineSegment ci = Intersection.LineToLine(l1, l2);

                    GetRoundedCenter(p2_p0, ci.Point1, p1_p3, Geometry, 0);

                    if (Compare.GT(Math.Abs(Geometry.StartHook.Angle), 90))
                    {
                        double hookRadius = Geometry.StartHook.Radius + Geometry.Diameter / 2;
                        var hookRoundedPoints = GetPointsRounded(ci.Point1, p2_p0, p1_p3, hookRadius);
                        Point cpointC110 = Geo.GetClosestPointBetweenPointAndLineSegment3D(hookRoundedPoints[1], ci.Point1, p2_p0, true);
                        Point cpointC111 = Geo.GetClosestPointBetweenPointAndLineSegment3D(hookRoundedPoints[2], ci.Point1, p2_p0, true);
                        Point cpointC12 = Geo.GetClosestPointBetweenPointAndLineSegment3D(hookRoundedPoints[1], ci.Point1, p1_p3, true);
                        Point cpointC13 = Geo.GetClosestPointBetweenPointAndLineSegment3D(hookRoundedPoints[2], ci.Point1, p1_p3, true);
                        Segment seg1;
                        if (Compare.GT(Geo.GetDistanceBetweenTwoPoints3D(cpointC110, hookRoundedPoints[1]), Geo.GetDistanceBetweenTwoPoints3D(cpointC111, hookRoundedPoints[2])))
                        {
                            seg1 = new Segment(Geo.GetDistanceBetweenTwoPoints3D(p2_p0, cpointC110), nearPoints.ToArray());
                        }
                        else
                        {
                            seg1 = new Segment(Geo.GetDistanceBetweenTwoPoints3D(p2_p0, cpointC111), nearPoints.ToArray());
                        }

                        Segment seg2;
                        if (Compare.GT(Geo.GetDistanceBetweenTwoPoints3D(cpointC12, hookRoundedPoints[1]), Geo.GetDistanceBetweenTwoPoints3D(cpointC13, hookRoundedPoints[2])))
                        {
                            seg2 = new Segment(Geo.GetDistanceBetweenTwoPoints3D(p1_p3, cpointC12), nearPoints.ToArray());
                        }
                        else
                        {
                            seg2 = new Segment(Geo.GetDistanceBetweenTwoPoints3D(p1_p3, cpointC13), nearPoints.ToArray());
                        }

                        this[0] = seg1;
                        this[1] = seg2;
                    }
                    else
                    {
                        this[0] = new Segment(Geo.GetDistanceBetweenTwoPoints3D(p2_p0, ci.Point1), nearPoints.ToArray());
                        this[1] = new Segment(Geo.GetDistanceBetweenTwoPoints3D(p1_p3, ci.Point1), nearPoints.ToArray());
                    }

                    //Internal Radius points
                    auxStartPoint = new Point(GetRoundedCenter(p1_p3, ci.Point1, p2_p0, Geometry, 0));
                }

                if (auxStartPoint != null)
                    plane.Add(new Point[] { auxStartPoint });
                plane.End();

                // After entry 1 is removed, the following segment's angles carry the folded
                // values, while the merged first segment keeps index 0.
                BendingYAngles[2] += BendingYAngles[1];
                RotationXAngles[2] += RotationXAngles[1];
                if (!this[0].Contains(this[1].Last()))
                    this[0].Add(this[1].Last());
                RemoveAt(1);
                BendingYAngles.RemoveAt(1);
                RotationXAngles.RemoveAt(1);
            }

            return auxStartPoint;
        }

        /// <summary>
        /// Rescans all segments after merging and rounding, since indices from TiltAndBendCheck
        /// no longer match the list. Ties keep the first index. The 2D measure uses the longest
        /// point pair of each segment.
        /// </summary>
        private void FixLongestLength()
        {
            // Starting below any length means the first segment is taken even when every length is
            // 0.
            double maxDist2d = Double.MinValue;
            double maxDist3d = Double.MinValue;

            for (int i = 0; i < Count; ++i)
            {

                double length2D = Geo.GetDistanceBetweenTwoPoints2D(this[i].MainPoint1, this[i].MainPoint2);

                if (Compare.GT(this[i].Length, maxDist3d))
                {
                    maxDist3d = this[i].Length;
                    IndexOfLongestSegment3D = i;
                }
                if (Compare.GT(length2D, maxDist2d))
                {
                    maxDist2d = length2D;
                    IndexOfLongestSegment2D = i;
                }
            }
        }

        /// <summary>
        /// Applies a converted circle bar's values and returns at once unless ConvertCircleRebar
        /// converted the bar, which also makes the cast below valid. The segment at index 0 is
        /// replaced by one measuring the helix: its circumference for RealTeklaLength, otherwise
        /// the first radius. The axis tilt goes into rotation entry 0, and the helix rotation and
        /// total turning angle are appended as new entries.
        /// </summary>
        private void UpdateGeometryPoints(List<Point> points, TSM.RebarGeometry geometryWithoutHooks, LineSegment auxSegment, bool sortPoints, double rotationAngle)
        {
            if (points == null || geometryWithoutHooks == null)
                return;

            TSM.CircleRebarGroup circleRebarGroup = (TSM.CircleRebarGroup)this.Parent;

            Point zeroPoint = new Point(0, 0, 0);
            // Zeroed so the converted bar reports no mandrel, whatever the first wrapper computed
            // from its radii.
            MandrelSize = 0;
            this[0] = new Segment();
            double radius0 = circleRebarGroup.RadiusValues.Cast<double>().ToList()[0];

            Point point0 = new Point(radius0, 0, 0);
            double remainingAngle = 0;
            double rotationX = 0;
            double perimeter = 2 * Math.PI * radius0;
            double circumference = 0;
            
            // Pitch type gives one turn less the start and end offsets. Radius 100 gives a
            // perimeter of ≈ 628.3; offsets 50 and 28.3 leave 550, a turn of ≈ 315.1°. At a full
            // turn or more, rotationX is the angle at the origin to (radius, diameter), atan(d /
            // r), which is ≈ 5.71° for diameter 10.
            if (circleRebarGroup.StirrupType == TSM.CircleRebarGroup.CircleRebarGroupStirrupTypeEnum.PITCH_TYPE)
            {
                // Start point offset   
                circumference = perimeter - circleRebarGroup.StartPointOffsetValue - circleRebarGroup.EndPointOffsetValue;
                remainingAngle = 360 * (circumference / perimeter);

                if (Compare.GE(remainingAngle, 360))
                {
                    Point p2 = new Point(radius0, geometryWithoutHooks.Diameter, 0);
                    rotationX = Geo.GetAngle3D(zeroPoint, point0, p2) * Constants.RAD_TO_DEG;
                }
            }
            else
            {
                // Spacing
                double spacing = (double)circleRebarGroup.Spacings[0];

                double distance = Geo.GetDistanceBetweenTwoPoints3D(auxSegment.Point1, auxSegment.Point2);
                double totalCount = distance / spacing;

                circumference = perimeter * totalCount;

                double ratio = spacing / radius0;
                rotationX = Math.Asin(ratio) * Constants.RAD_TO_DEG;

                // Asin returns NaN whe spacing is bigger than the radius     
                if (Double.IsNaN(rotationX))
                {
                    // A spacing above the radius also scales the circumference by spacing /
                    // radius, for example by 1.5 for spacing 150 at radius 100.
                    rotationX = 90;
                    if (Compare.GT(spacing, radius0))
                    {
                        circumference = circumference * ratio;
                    }
                }

                remainingAngle = 360 * (circumference / perimeter);
            }

            // The sign follows the point order chosen in ConvertCircleRebar.
            if (!sortPoints) rotationX = rotationX * -1;

            RotationXAngles[0] = rotationAngle;
            RotationXAngles.Add(rotationX);
            BendingYAngles.Add(remainingAngle);

            // For RealTeklaLength the new segment is added before index 0 is removed, leaving one
            // segment built from every point of the replaced geometry.
            if (this._lengthsType == SummaryType.RealTeklaLength)
            {
                Add(new Segment(circumference, Geometry.ToArray()));
                RemoveAt(0);
            }
            else
            {
                Add(new Segment(radius0, Geometry.ToArray()));
            }
        }

        /// <summary>
        /// Hides List.Reverse, so a call through a List&lt;Segment&gt; reference reverses only the
        /// order. Mirrors both longest indices (index 1 of 5 becomes 3), reverses both angle lists,
        /// the geometry's points and hooks, the segment order and each segment's points.
        /// </summary>
        public virtual void Reverse()
        {
            this.IndexOfLongestSegment2D = Count - 1 - this.IndexOfLongestSegment2D;
            this.IndexOfLongestSegment3D = Count - 1 - this.IndexOfLongestSegment3D;
            this.RotationXAngles.Reverse();
            this.BendingYAngles.Reverse();
            this.Geometry.Reverse();
            base.Reverse();
            ForEach(s => s.Reverse());
        }

        public partial class RebarGeometry : List<Point>
        {
            /// <summary>
            /// Radii taken from the Tekla geometry; UpdatePoints removes one entry per valid hook,
            /// so afterwards the list can hold fewer entries than the shape has bends.
            /// </summary>
            private ArrayList _bendingRadiuses;
            private double _diameter;
            private Tekla.Structures.Model.RebarHookData _endhook;
            private double _mandrelSize;
            private string _rebarSize;
            private Tekla.Structures.Geometry3d.PolyLine _shape;
            private Tekla.Structures.Model.RebarHookData _starthook;
            /// <summary>
            /// Holds the with-hook shape, its points, diameter and radii, the reinforcement's hooks
            /// and a mandrel size; any null argument throws ArgumentNullException. The without-hook
            /// geometry only decides whether each end really carries a hook.
            /// </summary>
            public RebarGeometry(TSM.Reinforcement reinforcement, TSM.RebarGeometry rebarGeometry, TSM.RebarGeometry rebarGeometryNoHooks)
            {
                if (reinforcement == null || rebarGeometry == null || rebarGeometryNoHooks == null)
                    throw new System.ArgumentNullException();

                
                {
                    Diameter = rebarGeometry.Diameter;
                    BendingRadiuses = rebarGeometry.BendingRadiuses;
                    Shape = rebarGeometry.Shape;

                    // These defaults remain for reinforcement types not matched below.
                    StartHook = new Tekla.Structures.Model.RebarHookData { Shape = Tekla.Structures.Model.RebarHookData.RebarHookShapeEnum.NO_HOOK };
                    EndHook = new Tekla.Structures.Model.RebarHookData { Shape = Tekla.Structures.Model.RebarHookData.RebarHookShapeEnum.NO_HOOK };

                    // Mandrel size is twice the radius only when all radii match: 20, 20, 20 give
                    // 40, while 20, 30 leave the default 0. No radii also give 0.
                    if (BendingRadiuses.Count > 0)
                    {
                        bool all_radius_equals = true;
                        for (int j = 1; j < BendingRadiuses.Count && all_radius_equals; j++)
                        {
                            if (Compare.NE((double)BendingRadiuses[j - 1], (double)BendingRadiuses[j]))
                                all_radius_equals = false;
                        }
                        if (all_radius_equals)
                        {
                            MandrelSize = (double)BendingRadiuses[0] * 2;
                        }
                    }
                    else
                    {
                        MandrelSize = 0;
                    }
                    //SingleRebar, RebarGroup, RebarMesh and CircleRebarGroup are derived from Reinforcement
                    if (reinforcement is TSM.SingleRebar)
                    {
                        TSM.SingleRebar singleRebar = reinforcement as TSM.SingleRebar;
                        StartHook = singleRebar.StartHook;
                        EndHook = singleRebar.EndHook;
                    }
                    else if (reinforcement is TSM.RebarGroup)
                    {
                        TSM.RebarGroup rebarGroup = reinforcement as TSM.RebarGroup;
                        StartHook = rebarGroup.StartHook;
                        EndHook = rebarGroup.EndHook;
                    }
                    else if (reinforcement is TSM.RebarMesh)
                    {
                        TSM.RebarMesh rebarMesh = reinforcement as TSM.RebarMesh;
                        StartHook = rebarMesh.StartHook;
                        EndHook = rebarMesh.EndHook;
                    }

                    else if (reinforcement is TSM.CircleRebarGroup)
                    {
                        TSM.CircleRebarGroup circleRebarGroup = reinforcement as TSM.CircleRebarGroup;
                        StartHook = circleRebarGroup.StartHook;
                        EndHook = circleRebarGroup.EndHook;
                    }

                    // Has shape hooks
                    var gpNoHooks = Geo.ConvertPolygon(rebarGeometryNoHooks);
                    var gp = Geo.ConvertPolygon(Shape);

                    // An end where both shapes have the same point has no hook geometry, so its
                    // hook shape is set to NO_HOOK whatever the reinforcement says.
                    if (Geo.CompareTwoPoints3D(gpNoHooks.First(), gp.First()))
                    {
                        StartHook.Shape = TSM.RebarHookData.RebarHookShapeEnum.NO_HOOK;
                    }
                    if (Geo.CompareTwoPoints3D(gpNoHooks.Last(), gp.Last()))
                    {
                        EndHook.Shape = TSM.RebarHookData.RebarHookShapeEnum.NO_HOOK;
                    }

                    ReadRebarSize(reinforcement);

                    // The list itself holds the shape's points, which Reverse keeps in step with
                    // Shape.Points.
                    AddRange(Shape.Points.ToArray().Cast<Point>().ToList());
                }
            }
            public ArrayList BendingRadiuses
            {
                get { return _bendingRadiuses; }
                private set { _bendingRadiuses = value; }
            }

            public double Diameter
            {
                get { return _diameter; }
                private set { _diameter = value; }
            }

            public TSM.RebarHookData EndHook
            {
                get { return _endhook; }
                private set { _endhook = value; }
            }

            public double MandrelSize
            {
                get { return _mandrelSize; }
                private set { _mandrelSize = value; }
            }

            public string RebarSize
            {
                get { return _rebarSize; }
                private set { _rebarSize = value; }
            }

            public Tekla.Structures.Geometry3d.PolyLine Shape
            {
                get { return _shape; }
                private set { _shape = value; }
            }

            public TSM.RebarHookData StartHook
            {
                get { return _starthook; }
                private set { _starthook = value; }
            }

            public virtual void Reverse()
            {
                ArrayList shapePoints = this.Shape.Points;
                TSM.RebarHookData hook = this.StartHook;
                base.Reverse();

                shapePoints.Reverse();

                this.StartHook = this.EndHook;
                this.EndHook = hook;
            }

            /// <summary>
            /// Evaluates the start hook, then reverses radii and shape points so that
            /// CheckHookAngle sees the end hook's side at index 1, then restores the order. Each
            /// valid hook removes one radius: [r0, r1, r2, r3] with both hooks valid becomes [r0,
            /// r2, r3], then [r0, r3]. Every call removes entries again, so call it once per
            /// geometry.
            /// </summary>
            public Tuple<bool, bool> UpdatePoints()
            {
                bool initialPointOrientation = CheckHookAngle(StartHook);

                BendingRadiuses.Reverse();
                Shape.Points.Reverse();

                bool finalPointOrientation = CheckHookAngle(EndHook);

                BendingRadiuses.Reverse();
                Shape.Points.Reverse();

                return new Tuple<bool, bool>(initialPointOrientation, finalPointOrientation);
            }

            /// <summary>
            /// Valid when the hook exists, the shape has more than three points and the angle lies
            /// in [-180, -90) or (90, 180]; 135 and -180 qualify, while 90 does not. A valid hook
            /// drops radius entry 1.
            /// </summary>
            private bool CheckHookAngle(TSM.RebarHookData hook)
            {
                bool hookValid = false;

                switch (hook.Shape)
                {
                    case TSM.RebarHookData.RebarHookShapeEnum.NO_HOOK:
                        break;
                    default:
                        if (Shape.Points.Count > 3 && ((Compare.GE(hook.Angle, -180) && Compare.LT(hook.Angle, -90)) || (Compare.GT(hook.Angle, 90) && Compare.LE(hook.Angle, 180))))
                        {
                            hookValid = true;
                            BendingRadiuses.RemoveAt(1);
                        }
                        break;
                }
                return hookValid;
            }
        }

        [System.Diagnostics.DebuggerDisplay("{Length}, Count = {Count}")]
        public class Segment : List<Point>
        {
            /// <summary>
            /// Set independently of the points, which record the geometry the segment was measured
            /// from.
            /// </summary>
            private double _length;

            public Segment()
            {
                this.Length = 0;
            }

            public Segment(double length) : this()
            {
                this.Length = length;
            }

            /// <summary>
            /// params lets callers pass an array, as the merges do with nearPoints.
            /// </summary>
            public Segment(double length, params Point[] points) : this()
            {
                this.Length = length;
                this.AddRange(points);
            }

            public double Length
            {
                get { return _length; }
                set { _length = value; }
            }

            public Point MainPoint1
            {
                get { return CalculateMainPoint(true); }
            }

            public Point MainPoint2
            {
                get { return CalculateMainPoint(false); }
            }

            /// <summary>
            /// Sums the lengths but keeps only segment1's points.
            /// </summary>
            public static Segment operator +(Segment segment1, Segment segment2)
            {
                if (segment1 == null || segment2 == null)
                    throw new System.ArgumentNullException();

                return new Segment(segment1.Length + segment2.Length, segment1.ToArray());
            }

            public static Segment operator +(Segment segment1, double segment2)
            {
                if (segment1 == null)
                    throw new System.ArgumentNullException();

                return new Segment(segment1.Length + segment2, segment1.ToArray());
            }

            /// <summary>
            /// A null on either side gives false for both &lt; and &gt;.
            /// </summary>
            public static bool operator <(Segment segment1, Segment segment2)
            {
                if (segment1 == null || segment2 == null)
                    return false;

                return Compare.LT(segment1.Length, segment2.Length);
            }

            public static bool operator >(Segment segment1, Segment segment2)
            {
                if (segment1 == null || segment2 == null)
                    return false;

                return Compare.GT(segment1.Length, segment2.Length);
            }

            /// <summary>
            /// Determines if the 2 segments have the same length and are parallel
            /// </summary>
            public bool AreSimilar(Segment other)
            {
                if (other == null)
                    throw new System.ArgumentNullException();

                // Only equal lengths go on to the direction check through the main points, which
                // accepts either direction: (0,0)-(10,0) and (5,5)-(-5,5) match at 180°.
                bool result = Compare.EQ(Length, other.Length);

                #region Check the angle between the segments
                if (result)
                {
                    var v1 = Geo.GetVectorLineSegment(MainPoint1, MainPoint2);
                    var v2 = Geo.GetVectorLineSegment(other.MainPoint1, other.MainPoint2);
                    var angle = v1.GetAngleBetween(v2) * Constants.RAD_TO_DEG;

                    if (Compare.ZR(angle) || Compare.EQ(angle, 180)
                        || Compare.EQ(angle, 360)
                        || Compare.EQ(angle, -180)
                        || Compare.EQ(angle, -360)
                        )
                    {
                        result = true;
                    }
                    else
                    {
                        result = false;
                    }
                }
                #endregion

                return result;
            }

            public void Round(int digits)
            {
                Length = Math.Round(Length, digits);
            }

            /// <summary>
            /// Returns the ends of the longest consecutive point pair; ties keep the first pair,
            /// and all-equal points give pair 0. An empty segment gives null, and the second point
            /// needs at least two points.
            /// </summary>
            Point CalculateMainPoint(bool firstPoint)
            {
                int indexBaseSegment = 0;
                switch (Count)
                {
                    case 0:
                        return null;

                   default:
                        {
                            double maxlength = 0;
                            for (int i = 0; i < Count - 1; ++i)
                            {
                                double length = Geo.GetDistanceBetweenTwoPoints3D(this[i], this[i + 1]);
                                if (Compare.GT(length, maxlength))
                                {
                                    maxlength = length;
                                    indexBaseSegment = i;
                                }
                            }
                            break;
                        }
                }
                return this[firstPoint ? indexBaseSegment : indexBaseSegment + 1];
            }
        }

        /// <summary>
        /// Both constructors default to this member, which turns on the diameter adjustment and the
        /// circumference segment.
        /// </summary>
        public enum SummaryType
        {
            RealTeklaLength
        }

    }
}
