/*
 * Derives the cut data for one end face of a part from the face's corner points, a start/end flag
 * and the part's bounding points. It first accepts the face only if no point has a non-zero Z once
 * a plane through its first, second and last points is begun. For an accepted face it computes a
 * cut length and two angles in degrees, angleY and angleZ, by comparing the face normal with
 * reference normals built in the part's coordinate system. The angles are folded into the range 0
 * to 90 and then adjusted by the Excel.angleCut setting, which also decides typeCut. A rejected
 * face leaves cutFace null and the angles, cutLength and typeCut at zero.
 */
using System;
using System.Collections.Generic;
using Tekla.Structures.Geometry3d;
using Tekla.Structures.Model;
using Tekla.Structures.Model.UI;
using Tekla.Structures;
using pelnovel;
using Model = Tekla.Structures.Model.Model;

namespace BranoTec
{
    public class DataCut
    {
        private List<Point> cutFaceValue;
        private List<List<Point>> facesValue;
        private int typeCutValue;
        private bool isStartValue;
        private bool isEndValue;
        private double angleYValue;
        private double angleZValue;
        private double cutLengthValue;

        public List<Point> cutFace
        {
            get { return cutFaceValue; }
            set { cutFaceValue = value; }
        }

        public List<List<Point>> faces
        {
            get { return facesValue; }
            set { facesValue = value; }
        }

        public int typeCut
        {
            get { return typeCutValue; }
            protected set { typeCutValue = value; }
        }

        /// <summary>
        /// Is on start or end
        /// </summary>
        public bool isStart
        {
            get { return isStartValue; }
            protected set { isStartValue = value; }
        }

        /// <summary>
        /// Is on start or end
        /// </summary>
        public bool isEnd
        {
            get { return isEndValue; }
            protected set { isEndValue = value; }
        }

        /// <summary>
        /// Angle on Y and Z in current plane
        /// </summary>
        public double angleY
        {
            get { return angleYValue; }
            protected set { angleYValue = value; }
        }

        /// <summary>
        /// Angle on Y and Z in current plane
        /// </summary> 
        public double angleZ
        {
            get { return angleZValue; }
            protected set { angleZValue = value; }
        }

        /// <summary>
        /// Length of the cut face
        /// </summary>
        public double cutLength
        {
            get { return cutLengthValue; }
            protected set { cutLengthValue = value; }
        }

        /// <summary>
        /// startEndFace needs at least two points for Begin and at least three for the face normal;
        /// maximumPoint and minimumPoint are used only for the Z-extent test in GetCutLength.
        /// </summary>
        public DataCut(Part inputBeam, List<Point> startEndFace, bool start, Point maximumPoint, Point minimumPoint)
        {
            // isStart and isEnd are set as opposites here.
            isStart = start;
            isEnd = !start;

            //Get Four Points to create coordinate system 2d
            SetPlane setPlane = new SetPlane(new Model());
            foreach (Point p in startEndFace)
            {
                setPlane.Add(p);
            }

            // The plane is based on the first point, with axes toward the second point and the
            // last point; the loop below reads each point's Z only after this Begin.
            setPlane.Begin(
                    startEndFace[0],
                    new Vector(startEndFace[1] - startEndFace[0]),
                    new Vector(startEndFace[startEndFace.Count - 1] - startEndFace[0])
                );
            // Any exception in the check is swallowed and leaves cutFace null; End below runs in
            // either case.
            try
            {
                bool isOneSite = true;
                foreach (Point point in startEndFace)
                {
                    if (Compare.NE(point.Z, 0))
                    {
                        isOneSite = false;
                        break;
                    }
                }
                if (isOneSite)
                {
                    // cutFace is the same list object as startEndFace, not a copy.
                    cutFace = startEndFace;
                }
            }
            catch { }
            setPlane.End();


            // For a rejected face none of the cut data below is computed.
            if (cutFace != null)
            {
                // Get vector face
                Vector vectorFace = GetVectorFace2d(cutFace[1], cutFace[0], cutFace[2]);

                SetPlane setCutToPlane = new SetPlane(new Model());
                Point pSide = new Point();
                Point pSide1 = new Point();
                Point pSide2 = new Point();
                Point pSide3 = new Point();
                // cutLength is taken while this plane, based on the part's own coordinate system,
                // is active.
                setCutToPlane.Begin(inputBeam.GetCoordinateSystem());

                cutLength = GetCutLength(cutFace, maximumPoint, minimumPoint);
                try
                {
                    // The reference points lie 1000 along each axis from the origin, and on the
                    // negative side of each axis for an end face.
                    pSide1.X = 1000;
                    pSide2.Y = 1000;
                    pSide3.Z = 1000;
                    if (isEnd)
                    {
                        pSide1.X = -1000;
                        pSide2.Y = -1000;
                        pSide3.Z = -1000;
                    }
                    setCutToPlane.Add(pSide, pSide1, pSide2, pSide3);
                }
                catch { }
                setCutToPlane.End();

                // The plane through pSide, pSide1 and pSide2 gives the first reference normal, and
                // the plane through pSide, pSide1 and pSide3 gives the second.
                Vector verctorPlaneAlongBeam = GetVectorFace2d(pSide1, pSide, pSide2);
                Vector verctorPlaneAcrossBeam = GetVectorFace2d(pSide1, pSide, pSide3);

                Vector v;

                // The face normal with its Y component removed is measured against the first
                // reference. A right angle between them becomes 0 after subtracting 90, and 120
                // degrees becomes 30.
                v = new Vector(vectorFace);
                v.Y = 0;
                angleY = Angle(v, verctorPlaneAlongBeam);
                angleY = ConvertAngleToDegree(angleY);
                angleY = Math.Abs(angleY) - 90;

                // angleZ works the same way, with the Z component removed and the second reference
                // normal.
                v = new Vector(vectorFace);
                v.Z = 0;
                angleZ = Angle(v, verctorPlaneAcrossBeam);
                angleZ = ConvertAngleToDegree(angleZ);
                angleZ = Math.Abs(angleZ) - 90;


                // ModAngle turns a non-zero angle into its complement, and ConvertAngle360to180
                // folds it into 0 to 90. Example: 30 becomes 60 and stays 60, and 0 stays 0.
                angleY = ModAngle(angleY);
                angleZ = ModAngle(angleZ);
                angleY = ConvertAngle360to180(angleY);
                angleZ = ConvertAngle360to180(angleZ);
                typeCut = 1;

                // For any Excel.angleCut other than 1, each angle is replaced by its complement
                // and typeCut becomes 0. Example: 60 becomes 30, and 0 becomes 90.
                if (Excel.angleCut != 1)
                {
                    angleY = 90 - Math.Abs(angleY);
                    angleZ = 90 - Math.Abs(angleZ);
                    angleY = ConvertAngle360to180(angleY);
                    angleZ = ConvertAngle360to180(angleZ);
                    typeCut = 0;
                }

                // An angle of 180, or an angle of 90 while the other angle is not 0, 90 or 180, is
                // reset to 0. Example: angleY 90 with angleZ 30 gives angleY 0, while angleY 90
                // with angleZ 90 keeps both at 90. The angleZ test below sees angleY after this
                // update.
                if (Compare.EQ(Math.Abs(angleY), 180)
                    ||
                    (Compare.EQ(Math.Abs(angleY), 90)
                    && Compare.NE(Math.Abs(angleZ), 180)
                    && Compare.NE(Math.Abs(angleZ), 0)
                    && Compare.NE(Math.Abs(angleZ), 90)
                    )
                   )
                {
                    angleY = 0;
                }
                if (Compare.EQ(Math.Abs(angleZ), 180)
                    ||
                    (Compare.EQ(Math.Abs(angleZ), 90)
                    && Compare.NE(Math.Abs(angleY), 180)
                    && Compare.NE(Math.Abs(angleY), 0)
                    && Compare.NE(Math.Abs(angleY), 90)
                    )
                   )
                {
                    angleZ = 0;
                }
            }
        }

        /// <summary>
        /// Returns the X extent of the face's points. When that extent is zero, it returns the Z
        /// extent, unless the Z extent equals the part's overall Z extent, in which case it returns
        /// the Y extent. Example: X extent 0, face Z from 0 to 200 and part Z from 0 to 300 gives
        /// 200; if the part's Z extent is also 200, the Y extent is returned.
        /// </summary>
        private double GetCutLength(List<Point> cutFace, Point maximumPoint, Point minimumPoint)
        {
            // Starting each bound at the opposite extreme lets the first point set every minimum
            // and maximum.
            double maxX = Double.MinValue;
            double minX = Double.MaxValue;
            double maxY = Double.MinValue;
            double minY = Double.MaxValue;
            double maxZ = Double.MinValue;
            double minZ = Double.MaxValue;
            double lenX = 0;
            foreach (Point point in cutFace)
            {
                if (Compare.GT(point.X, maxX))
                {
                    maxX = point.X;
                }
                if (Compare.LT(point.X, minX))
                {
                    minX = point.X;
                }
                if (Compare.GT(point.Z, maxZ))
                {
                    maxZ = point.Z;
                }
                if (Compare.LT(point.Z, minZ))
                {
                    minZ = point.Z;
                }
                if (Compare.GT(point.Y, maxY))
                {
                    maxY = point.Y;
                }
                if (Compare.LT(point.Y, minY))
                {
                    minY = point.Y;
                }
            }
            lenX = maxX - minX;
            if (Compare.ZR(lenX))
            {
                if (Compare.NE(maxZ - minZ, maximumPoint.Z - minimumPoint.Z))
                {
                    lenX = maxZ - minZ;
                }
                else
                {
                    lenX = maxY - minY;
                }
            }

            return lenX;
        }

        /// <summary>
        /// The result is in radians, since it is later multiplied by 180/π. When the cross
        /// product's Z is positive, the angle is mirrored to 2π minus itself, so the result spans 0
        /// to 2π and depends on the turn direction. Example: an unsigned 60° with positive cross Z
        /// returns 300° in radians.
        /// </summary>
        private static double Angle(Vector v1, Vector v2)
        {
            double angle = 0;
            double cos = v1.GetAngleBetween(v2);
            angle = cos;
            if (Compare.GT(v1.Cross(v2).Z, 0))
            {
                angle = (2 * Math.PI) - cos;
            }
            return angle;
        }

        /// <summary>
        /// Returns the cross product of the Geo vectors for the segments c1–cu and c3–cu. The
        /// result is normal to the plane of the three points and has zero length if the points are
        /// collinear.
        /// </summary>
        private Vector GetVectorFace2d(Point cu, Point c1, Point c3)
        {
            Vector vBottom = Geo.GetVectorLineSegment(c1, cu);
            Vector vRight = Geo.GetVectorLineSegment(c3, cu);
            return vBottom.Cross(vRight);
        }

        /// <summary>
        /// Zero stays zero, so a square cut is not turned into 90; any other value becomes 90 minus
        /// its magnitude, so −20 gives 70.
        /// </summary>
        private double ModAngle(double angle)
        {
            if (Compare.NE(angle, 0))
            {
                angle = 90 - Math.Abs(angle);
            }
            return angle;
        }

        /// <summary>
        /// Example: π/2 gives 90.
        /// </summary>
        private double ConvertAngleToDegree(double angle)
        {
            return angle * (180 / Math.PI);
        }

        /// <summary>
        /// Normalizes into 0 to 360, subtracts 180 from the upper half, then mirrors values of 90
        /// or more to 180 minus the value, so the result lies between 0 and 90. Examples: 250 gives
        /// 70, 135 gives 45, and −30 gives 330, then 150, then 30.
        /// </summary>
        private double ConvertAngle360to180(double angle)
        {
            while (Compare.LT(angle, 0))
            {
                angle = angle + 360;
            }
            while (Compare.GE(angle, 360))
            {
                angle = angle - 360;
            }
            if (Compare.GE(angle, 180))
            {
                angle = angle - 180;
            }
            if (Compare.GE(angle, 90))
            {
                angle = 180 - angle;
            }
            return angle;
        }
    }
}
