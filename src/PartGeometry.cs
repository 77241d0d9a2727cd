/*
 * Collects the geometry of one model part for later scanning: its solid, bounding box, length
 * along its own axis, Y extent, face point lists, and the faces left by cut planes, fittings and
 * boolean parts. Initialize runs the build in a fixed order. It resets state from the part,
 * fetches the solid, measures it and collects faces. It then sorts cut and boolean faces into
 * those at the start or the end of the part along X, finds the smallest- and largest-X face points
 * as operation start points, and measures how far operations reach in from each end. Scan then
 * publishes the part-prefixed working collections through the public properties, which stay empty
 * or null until it runs. Static helpers build view coordinate systems from a part and test whether
 * a face lies on a plane.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Tekla.Structures.Catalogs;
using Tekla.Structures.Geometry3d;
using Tekla.Structures.Model;
using Tekla.Structures.Solid;
using pelnovel;

namespace BranoTec
{
    public class PartGeometry
    {
        #region PRIVATE
        /// <summary>
        /// Published face lists; Scan points them at the part-prefixed working lists, so before
        /// Scan they hold what the constructor or SetPartAxisDimensions left there.
        /// </summary>
        private List<List<Point>> allFaces;
        /// <summary>
        /// Face point lists of the part solid, replaced by SetPartFaces; every cut plane, fitting
        /// and boolean part face is matched against these lists.
        /// </summary>
        private List<List<Point>> partFaces;
        private List<Part> bPartParts;
        /// <summary>
        /// Boolean part face sets that Tools.GetNotchAxialPositionInPart places at the start; these
        /// are the same list objects held in partBPartPartFaces, filled by
        /// SetBooleanPartFacesAtSides and read by CalculateLongestOperationsAtSides.
        /// </summary>
        private List<List<List<Point>>> bPartPartsSolidFacesAtBegin;
        private List<List<List<Point>>> bPartPartsSolidFacesAtEnd;
        /// <summary>
        /// Operative parts of boolean parts whose solid matched zero or several part faces;
        /// single-face matches go to the cut plane faces instead.
        /// </summary>
        private List<Part> partBPartParts;
        private List<Solid> bPartPartsSolid;
        /// <summary>
        /// Holds one solid per entry of partBPartParts, in the same order, since both are appended
        /// together.
        /// </summary>
        private List<Solid> partBPartPartsSolid;
        private List<List<List<Point>>> bPartPartFaces;
        /// <summary>
        /// One face set per entry of partBPartParts, in the same order; each set holds the part
        /// faces lying on a face of that boolean solid.
        /// </summary>
        private List<List<List<Point>>> partBPartPartFaces;
        private List<List<Point>> cPlaneFaces;
        private List<List<Point>> cPlaneFacesAtBegin;
        /// <summary>
        /// Cut plane faces whose centroid lies before the bounding box center along X; faces
        /// centered exactly there land in neither side list.
        /// </summary>
        private List<List<Point>> partCPlaneFacesAtBegin;
        private List<List<Point>> cPlaneFacesAtEnd;
        private List<List<Point>> partCPlaneFacesAtEnd;
        /// <summary>
        /// Part faces lying on a cut plane or fitting plane, plus the single face matched by some
        /// boolean parts; a face can appear more than once if several operations match it.
        /// </summary>
        private List<List<Point>> partCPlaneFaces;
        /// <summary>
        /// Distance along X from the end start point to the farthest-reaching operation point at
        /// that end; SetPart resets it to 0.
        /// </summary>
        private double longestAtEnd;
        private double longestAtStart;
        private Point operStartPointAtBegin;
        /// <summary>
        /// Begin-side start point: set to the bbox minimum by SetPart, then replaced by the part
        /// face point with the smallest X.
        /// </summary>
        private Point partOperStartPointAtBegin;
        private Point operStartPointAtEnd;
        /// <summary>
        /// End-side start point: set to the bbox maximum by SetPart, then replaced by the part face
        /// point with the largest X.
        /// </summary>
        private Point partOperStartPointAtEnd;
        private Part part;
        private double partLength;
        private Solid solid;
        /// <summary>
        /// Bounds of the solid fetched in SetPart, in the work plane current at that time; its
        /// center and extents drive side classification and the limiting planes in
        /// FilterVerticalEdgePoints.
        /// </summary>
        private Tekla.Structures.Geometry3d.AABB solidBbox;
        private double projectedPartHeight;
        #endregion PRIVATE

        #region PUBLIC
        /// <summary>
        /// cPlaneFacesAtBegin, cPlaneFacesAtEnd, solid and the start points are not created here
        /// and stay null until Initialize and Scan set them.
        /// </summary>
        public PartGeometry()
        {
            allFaces = new List<List<Point>>();
            bPartPartFaces = new List<List<List<Point>>>();
            bPartParts = new List<Part>();
            bPartPartsSolid = new List<Solid>();
            partBPartPartsSolid = new List<Solid>();
            cPlaneFaces = new List<List<Point>>();
            partFaces = new List<List<Point>>();
            partBPartPartFaces = new List<List<List<Point>>>();
            partBPartParts = new List<Part>();
            partCPlaneFaces = new List<List<Point>>();
            partCPlaneFacesAtBegin = new List<List<Point>>();
            partCPlaneFacesAtEnd = new List<List<Point>>();
            part = null;
            solidBbox = new Tekla.Structures.Geometry3d.AABB();
            bPartPartsSolidFacesAtBegin = new List<List<List<Point>>>();
            bPartPartsSolidFacesAtEnd = new List<List<List<Point>>>();
        }

        /// <summary>
        /// Once Scan has run this is the same list object as the working part face list, so a
        /// caller that changes it changes the working data.
        /// </summary>
        public List<List<Point>> AllFaces
        {
            get { return allFaces; }
        }

        public List<List<List<Point>>> BooleanPartPartFaces
        {
            get { return bPartPartFaces; }
        }

        public List<Part> BooleanParts
        {
            get { return bPartParts; }
        }

        public List<Solid> BooleanPartsSolid
        {
            get { return bPartPartsSolid; }
        }

        public List<List<Point>> CutPlanesPartFaces
        {
            get { return cPlaneFaces; }
        }

        public List<List<Point>> CutPlanesPartFacesAtBegin
        {
            get { return cPlaneFacesAtBegin; }
        }

        public List<List<Point>> CutPlanesPartFacesAtEnd
        {
            get { return cPlaneFacesAtEnd; }
        }

        public double LongestOperationAtEnd
        {
            get { return longestAtEnd; }
        }

        public double LongestOperationAtStart
        {
            get { return longestAtStart; }
        }

        /// <summary>
        /// The setter overrides only the published start point; the working start point read by
        /// CalculateLongestOperationsAtSides is unaffected.
        /// </summary>
        public Point OperationStartPointAtBegin
        {
            get { return operStartPointAtBegin; }
            set { operStartPointAtBegin = value; }
        }

        public Point OperationStartPointAtEnd
        {
            get { return operStartPointAtEnd; }
            set { operStartPointAtEnd = value; }
        }

        public Part Part
        {
            get { return part; }
        }

        /// <summary>
        /// Length along the part's own X axis, computed in part coordinates by SetPartLength;
        /// SetPart does not reset it.
        /// </summary>
        public double PartLength
        {
            get { return partLength; }
        }

        /// <summary>
        /// Y extent of the solid as fetched in the current work plane, not in part coordinates.
        /// </summary>
        public double ProjectedPartHeight
        {
            get { return projectedPartHeight; }
        }

        public Solid Solid
        {
            get { return solid; }
        }

        public Tekla.Structures.Geometry3d.AABB SolidBbox
        {
            get { return solidBbox; }
        }

        /// <summary>
        /// Builds a view system from the part's coordinate system; with a null part it returns a
        /// default CoordinateSystem. rotated is set to false on every path.
        /// </summary>
        public static CoordinateSystem GetViewCoordSystem(ViewScanType viewType, Part part, out bool rotated)
        {
            CoordinateSystem coordSys = new CoordinateSystem();

            bool rotate = false;
            rotated = rotate;

            Part tmpPart = part;

            if (tmpPart != null)
            {
                CoordinateSystem partSys = part.GetCoordinateSystem();

                coordSys = partSys;

                // Front keeps the part system unchanged.
                if (viewType == ViewScanType.Front) // trivialy
                {
                    // ok
                }
                else if (viewType == ViewScanType.Back)
                {
                    // Back keeps the origin and X but reverses Y, so the part is viewed from the
                    // opposite side.
                    coordSys = new CoordinateSystem(coordSys.Origin, coordSys.AxisX, coordSys.AxisY * -1);
                }
                else if (viewType == ViewScanType.Top)
                {
                    // Top replaces the Y axis with the negated X×Y cross product, the part's
                    // reversed local Z.
                    coordSys = new CoordinateSystem(coordSys.Origin, coordSys.AxisX, coordSys.AxisX.Cross(coordSys.AxisY) * -1);
                }
                else if (viewType == ViewScanType.Bottom)
                {
                    // Bottom uses the X×Y cross product itself as the new Y axis.
                    coordSys = new CoordinateSystem(coordSys.Origin, coordSys.AxisX, coordSys.AxisX.Cross(coordSys.AxisY));
                }
                else if (viewType == ViewScanType.Profile)
                {
                    // Profile needs the solid's X extent in part coordinates, so the solid is
                    // fetched between Begin and End of the part plane.
                    SetPlane helpCoord = new SetPlane(new Tekla.Structures.Model.Model());

                    helpCoord.Begin(coordSys);
                    Solid solid = part.GetSolid();
                    double center = (solid.MinimumPoint.X + solid.MaximumPoint.X) * 0.5;
                    helpCoord.End();

                    // The origin moves along the normalized part X axis to the middle of that
                    // extent, and the view axes become part Y and X×Y; for a solid spanning X 0 to
                    // 6000 the origin shifts by 3000.
                    coordSys = new CoordinateSystem(new Point(coordSys.Origin + coordSys.AxisX.GetNormal() * center), coordSys.AxisY, coordSys.AxisX.Cross(coordSys.AxisY));
                }
            }

            return coordSys;
        }

        /// <summary>
        /// Returns true for a null plane, a null face or a face with fewer than three points, so
        /// such input counts as lying on the plane; otherwise every point must be within CS_EPSILON
        /// of the plane.
        /// </summary>
        public static bool IsFaceOnPlane(List<Point> face, GeometricPlane plane)
        {
            bool onPlane = true;

            if (face == null || face.Count < 3 || plane == null)
                return onPlane;

            foreach (Point p in face)
            {
                if (Compare.GT(Distance.PointToPlane(p, plane), Constants.CS_EPSILON))
                {
                    onPlane = false;
                }
            }

            return onPlane;
        }

        /// <summary>
        /// Needs the working start points, so SetPart (through Initialize) must run first. The
        /// start reach is the largest X among begin-side faces minus the begin point's X; the end
        /// reach is the end point's X minus the smallest X among end-side faces.
        /// </summary>
        public void CalculateLongestOperationsAtSides(bool excludeCutsAlongPartAxis = true)
        {
            // Each reach starts at its own start point, so with no side faces both results are 0.
            double longest = partOperStartPointAtBegin.X;
            double longest2 = partOperStartPointAtEnd.X;
            Vector vector1 = new Vector(1.0, 0.0, 0.0);

            foreach (List<Point> face in partCPlaneFacesAtBegin)
            {
                // With the default argument, cut faces that Tools.IsFaceParallelWithVector reports
                // as parallel with the part X axis are skipped, so a cut running along the part
                // does not count as reaching in from an end.
                if (excludeCutsAlongPartAxis && Tools.IsFaceParallelWithVector(face, vector1))
                    continue;

                foreach (Point p in face)
                {
                    longest = System.Math.Max(longest, p.X);
                }
            }

            foreach (List<Point> face in partCPlaneFacesAtEnd)
            {
                if (excludeCutsAlongPartAxis && Tools.IsFaceParallelWithVector(face, vector1))
                    continue;

                foreach (Point p in face)
                {
                    longest2 = System.Math.Min(longest2, p.X);
                }
            }

            // Boolean part faces at each side are always counted; the exclusion flag applies only
            // to cut plane faces.
            foreach (List<List<Point>> faces in bPartPartsSolidFacesAtBegin)
            {
                foreach (List<Point> face in faces)
                {
                    foreach (Point p in face)
                    {
                        longest = System.Math.Max(longest, p.X);
                    }
                }
            }

            foreach (List<List<Point>> faces in bPartPartsSolidFacesAtEnd)
            {
                foreach (List<Point> face in faces)
                {
                    foreach (Point p in face)
                    {
                        longest2 = System.Math.Min(longest2, p.X);
                    }
                }
            }

            // Example: begin X 0 with a begin cut reaching X 150 gives 150; end X 6000 with an end
            // notch down to X 5800 gives 200.
            longestAtStart = System.Math.Abs(partOperStartPointAtBegin.X - longest);
            longestAtEnd = System.Math.Abs(partOperStartPointAtEnd.X - longest2);
        }

        #endregion PUBLIC

        /// <summary>
        /// Does nothing for a null part and leaves earlier results in place. Order matters: part
        /// faces must exist before cut and boolean faces are matched against them, and the side
        /// lists and start points must exist before the reach is measured.
        /// </summary>
        public void Initialize(Part part)
        {
            if (part != null)
            {
                SetPart(part);

                Stopwatch timer = new Stopwatch();
                timer.Start();

                // This solid is fetched in the current work plane, unlike the part-plane solid
                // used for the length; the fetch time is added to a time monitor named through
                // resource string ids.
                solid = part.GetSolid();

                timer.Stop();
                {
                    TimeMonitorManager.GetInstance().GetTimeMonitor(ResourceStringTable.LookupString(17895)).AddTimeToMonitoredIssue(ResourceStringTable.LookupString(17900), timer.Elapsed);
                }

                SetPartLength();
                SetProjectedPartHeight();
                SetPartFaces();
                SetPartBooleanPartFaces();
                SetPartCutPlaneFacesAtSides();
                SetBooleanPartFacesAtSides();

                // Overwrites the bbox-based start points from SetPart with the extreme-X part face
                // points.
                FilterEdgePointsAtSides();

                CalculateLongestOperationsAtSides();
            }
        }

        /// <summary>
        /// Call after Initialize; before it, the public collections keep their constructor contents
        /// and the side lists and start points are null.
        /// </summary>
        public void Scan()
        {
            CalculateCombinedPartFacesAndBooleanPartFacesAndCutPlanesFaces();
        }

        private void CalculateCombinedPartFacesAndBooleanPartFacesAndCutPlanesFaces()
        {
            // These assignments share the list objects rather than copying them, so later changes
            // through either field show up in both.
            allFaces = partFaces;
            bPartPartFaces = partBPartPartFaces;
            bPartParts = partBPartParts;
            bPartPartsSolid = partBPartPartsSolid;
            cPlaneFaces = partCPlaneFaces;
            cPlaneFacesAtBegin = partCPlaneFacesAtBegin;
            cPlaneFacesAtEnd = partCPlaneFacesAtEnd;
            operStartPointAtBegin = partOperStartPointAtBegin;
            operStartPointAtEnd = partOperStartPointAtEnd;
        }

        /// <summary>
        /// For the begin side the sentinel starts at double.MaxValue and is lowered to the smallest
        /// X found; for the end side it starts at double.MinValue and is raised to the largest.
        /// Ties keep the first point met, since the comparisons are strict, and with no part faces
        /// the sentinel point itself is stored.
        /// </summary>
        private void FilterEdgePoints(bool filterForTop)
        {
            Point topPoint = new Point(double.MinValue, 0, 0);

            if (filterForTop)
            {
                topPoint = new Point(double.MaxValue, 0, 0);
            }

            foreach (List<Point> face in partFaces)
            {
                foreach (Point point in face)
                {
                    if (filterForTop && Compare.LT(point.X, topPoint.X))
                    {
                        topPoint = point;
                    }

                    if (filterForTop == false && Compare.GT(point.X, topPoint.X))
                    {
                        topPoint = point;
                    }
                }
            }

            if (filterForTop)
            {
                partOperStartPointAtBegin = topPoint;
            }
            else
            {
                partOperStartPointAtEnd = topPoint;
            }
        }

        /// <summary>
        /// Begin side first, then end; the two calls do not depend on each other.
        /// </summary>
        private void FilterEdgePointsAtSides()
        {
            FilterEdgePoints(true);
            FilterEdgePoints(false);
        }

        /// <summary>
        /// SetPlane.Begin switches the model work plane to the part coordinate system, and the
        /// solid is fetched anew in it, so its X extent is measured along the part axis. End
        /// restores the previous plane. For example, min X 0 and max X 6000 gives a length of 6000.
        /// </summary>
        private void SetPartLength()
        {
            // Needs both the part and the solid from Initialize; otherwise partLength keeps its
            // earlier value, since SetPart does not reset it.
            if (solid != null && part != null)
            {
                SetPlane helpCoord = new SetPlane(new Tekla.Structures.Model.Model());

                helpCoord.Begin(part.GetCoordinateSystem());
                Solid partSolid = part.GetSolid();
                partLength = partSolid.MaximumPoint.X - partSolid.MinimumPoint.X;
                helpCoord.End();
            }
        }

        /// <summary>
        /// Derives an edge point for one side from the bounding box. With one side cut face, its
        /// plane is cut with the bbox top and bottom XY planes, and each line with the bbox max and
        /// min Y planes, giving four points. With two faces, the line where their planes meet is
        /// cut with the two Y planes. Returns null when the side check fails, an intersection is
        /// missing, or the side has more than two faces.
        /// </summary>
        private Point FilterVerticalEdgePoints(bool filterForTop)
        {
            Point p = null;
            List<List<Point>> tmpCollection = new List<List<Point>>();

            if (filterForTop)
            {
                tmpCollection = partCPlaneFacesAtBegin;
            }
            else
            {
                tmpCollection = partCPlaneFacesAtEnd;
            }

            if (GetPlaneIntersectionFaces(tmpCollection, filterForTop))
            {
                if ((tmpCollection).Count > 0)
                {
                    // The comparer direction is +X for the begin side and -X for the end side, and
                    // the first point after sorting is copied out.
                    int m_dir = filterForTop ? 1 : -1;

                    List<Point> edgePoints = new List<Point>();

                    PointsComparer comparer = new PointsComparer(new Vector(m_dir, 0, 0));

                    Vector axyX = new Vector(1.0, 0.0, 0.0);
                    Vector axyY = new Vector(0.0, 1.0, 0.0);
                    Vector axyZ = new Vector(0.0, 0.0, 1.0);

                    // Planes through the bbox extremes: the Z max and min planes are spanned by X
                    // and Y, and the Y max and min planes by X and Z.
                    GeometricPlane topXyPlane = new GeometricPlane(new Point(0, 0, solidBbox.MaxPoint.Z), axyX, axyY);
                    GeometricPlane bottomXyPlane = new GeometricPlane(new Point(0, 0, solidBbox.MinPoint.Z), axyX, axyY);
                    GeometricPlane topXzPlane = new GeometricPlane(new Point(0, solidBbox.MaxPoint.Y, 0), axyX, axyZ);
                    GeometricPlane bottomXzPlane = new GeometricPlane(new Point(0, solidBbox.MinPoint.Y, 0), axyX, axyZ);

                    Line failFailLine;
                    Point topNXyPlaneP1 = null;
                    Point topNXyPlaneP2 = null;

                    if (tmpCollection.Count == 1)
                    {
                        List<Point> points = tmpCollection[0];
                        GeometricPlane checkPlane = new GeometricPlane(Tools.GetFaceCoordSystem(points));
                        failFailLine = pelnovel.Intersect.IntersectPlaneToPlane(checkPlane, topXyPlane);

                        if (failFailLine != null)
                        {
                            topNXyPlaneP1 = Intersection.LineToPlane(failFailLine, topXzPlane);
                            topNXyPlaneP2 = Intersection.LineToPlane(failFailLine, bottomXzPlane);
                        }

                        Line bottomXyPlaneIntersectionLine = pelnovel.Intersect.IntersectPlaneToPlane(checkPlane, bottomXyPlane);

                        Point botXyPlaneP1, botXyPlaneP2;
                        botXyPlaneP1 = botXyPlaneP2 = null;

                        if (bottomXyPlaneIntersectionLine != null)
                        {
                            botXyPlaneP1 = Intersection.LineToPlane(bottomXyPlaneIntersectionLine, topXzPlane);
                            botXyPlaneP2 = Intersection.LineToPlane(bottomXyPlaneIntersectionLine, bottomXzPlane);
                        }

                        // A point is taken only when all four intersections exist.
                        if (topNXyPlaneP1 != null && topNXyPlaneP2 != null && botXyPlaneP1 != null && botXyPlaneP2 != null)
                        {
                            edgePoints.Add(topNXyPlaneP1);
                            edgePoints.Add(topNXyPlaneP2);
                            edgePoints.Add(botXyPlaneP1);
                            edgePoints.Add(botXyPlaneP2);

                            edgePoints.Sort(comparer);

                            p = new Point(edgePoints[0]);
                        }
                    }
                    else
                    {
                        if (tmpCollection.Count == 2)
                        {
                            List<Point> points1 = tmpCollection[0];
                            List<Point> points2 = tmpCollection[1];

                            // With two faces the face planes are intersected with each other
                            // rather than with the bbox Z planes.
                            failFailLine = pelnovel.Intersect.IntersectPlaneToPlane(new GeometricPlane(Tools.GetFaceCoordSystem(points1)), new GeometricPlane(Tools.GetFaceCoordSystem(points2)));

                            Point P1 = null;
                            Point P2 = null;

                            if (failFailLine != null)
                            {
                                P1 = Intersection.LineToPlane(failFailLine, topXzPlane);
                                P2 = Intersection.LineToPlane(failFailLine, bottomXzPlane);
                            }

                            if (P1 != null && P2 != null)
                            {
                                edgePoints.Add(P1);
                                edgePoints.Add(P2);
                                edgePoints.Sort(comparer);
                                p = new Point(edgePoints[0]);
                            }
                        }
                    }
                }
            }

            return p;
        }

        /// <summary>
        /// Replaces the working start point of one side with the point from
        /// FilterVerticalEdgePoints and returns true; when the side has no qualifying face or no
        /// point is found, it leaves the point unchanged and returns false.
        /// </summary>
        private bool SetOperationStartPoint(bool filterForTop)
        {
            bool retVal = false;
            Point p = null;

            if (HasPlaneIntersectionFaces(filterForTop))
            {
                p = FilterVerticalEdgePoints(filterForTop);

                if (p != null)
                {
                    if (filterForTop)
                    {
                        partOperStartPointAtBegin = p;
                    }
                    else
                    {
                        partOperStartPointAtEnd = p;
                    }

                    retVal = true;
                }
            }

            return retVal;
        }

        /// <summary>
        /// Clears the part face and boolean working lists but not the side lists, which SetPart
        /// clears itself. After a Scan the published lists are the same objects, so this empties
        /// them too.
        /// </summary>
        private void ClearPartCollections()
        {
            partFaces.Clear();
            partBPartPartFaces.Clear();
            partBPartParts.Clear();
            partCPlaneFaces.Clear();
            partBPartPartsSolid.Clear();
        }

        /// <summary>
        /// Each point is copied with new Point(point), so the copy's points can be changed without
        /// touching the source.
        /// </summary>
        private void CopyFacePoints(List<Point> face, out List<Point> copy)
        {
            copy = new List<Point>();

            if (face != null)
            {
                Point copiedPoint;

                foreach (Point p in face)
                {
                    CopyPoint(p, out copiedPoint);
                    copy.Add(copiedPoint);
                }
            }
        }

        /// <summary>
        /// Null input gives an empty list, and a null face inside becomes an empty face.
        /// </summary>
        private void CopyFacePointsList(List<List<Point>> faces, out List<List<Point>> copy)
        {
            copy = new List<List<Point>>();

            if (faces != null)
            {
                List<Point> copiedFace;

                foreach (List<Point> face in faces)
                {
                    CopyFacePoints(face, out copiedFace);
                    copy.Add(copiedFace);
                }
            }
        }

        /// <summary>
        /// Unlike the other copy helpers this one does not check for null, so collection must not
        /// be null.
        /// </summary>
        private void CopyFacePointsListCollection(List<List<List<Point>>> collection, out List<List<List<Point>>> copy)
        {
            copy = new List<List<List<Point>>>();
            List<List<Point>> copiedFaces;

            foreach (List<List<Point>> faces in collection)
            {
                CopyFacePointsList(faces, out copiedFaces);
                copy.Add(copiedFaces);
            }
        }

        /// <summary>
        /// Only parts whose exact runtime type is Beam are copied; other types are left out, so the
        /// result can be shorter than the input. Each copy gets the source's data through
        /// pelnovel.Model.CopyPartData and keeps its Identifier.
        /// </summary>
        private void CopyParts(List<Part> parts, out List<Part> copy)
        {
            copy = new List<Part>();

            if (parts != null)
            {
                Part copiedPart;

                foreach (Part p in parts)
                {
                    if (p.GetType() == typeof(Beam))
                    {
                        copiedPart = pelnovel.Model.CopyBeam(p as Beam);
                        pelnovel.Model.CopyPartData(copiedPart, p);
                        copiedPart.Identifier = p.Identifier;
                        copy.Add(copiedPart);
                    }
                }
            }
        }

        /// <summary>
        /// Ignores parts and returns a new empty list.
        /// </summary>
        private void CreateEmptyPartsCopy(List<Part> parts, out List<Part> copy)
        {
            copy = new List<Part>();
        }

        private void CopyPoint(Point point, out Point copy)
        {
            copy = new Point(point);
        }

        /// <summary>
        /// Appends to the side lists without clearing them; SetPart clears them before each
        /// Initialize. Face sets with any other position from Tools.GetNotchAxialPositionInPart go
        /// to neither list.
        /// </summary>
        private void SetBooleanPartFacesAtSides()
        {
            foreach (List<List<Point>> faces in partBPartPartFaces)
            {
                ObjectAxialPositionInPartType position = Tools.GetNotchAxialPositionInPart(part, solid, faces);

                if (position == ObjectAxialPositionInPartType.AtBegin)
                {
                    bPartPartsSolidFacesAtBegin.Add(faces);
                }

                if (position == ObjectAxialPositionInPartType.AtEnd)
                {
                    bPartPartsSolidFacesAtEnd.Add(faces);
                }
            }
        }

        /// <summary>
        /// Each face goes to at most one side list, since GetFaceAxialPosition sets at most one
        /// flag; the lists are appended to and rely on SetPart for clearing.
        /// </summary>
        private void SetPartCutPlaneFacesAtSides()
        {
            bool atBegin = false;
            bool atEnd = false;

            foreach (List<Point> face in partCPlaneFaces)
            {
                atBegin = false;
                atEnd = false;

                GetFaceAxialPosition(face, ref atBegin, ref atEnd);

                if (atBegin)
                {
                    partCPlaneFacesAtBegin.Add(face);
                }

                if (atEnd)
                {
                    partCPlaneFacesAtEnd.Add(face);
                }
            }
        }

        /// <summary>
        /// Compares the face centroid, the plain mean of its vertices, with the bbox center along
        /// X. Faces with no more than Tools.MinimalFacePoints points, and faces centered on the
        /// bbox center within Compare's tolerance, set neither flag. Example: bbox X 0 to 6000 has
        /// center 3000; a face with all vertices at X 0 gives direction X -3000, so it is marked at
        /// begin.
        /// </summary>
        private void GetFaceAxialPosition(List<Point> face, ref bool atBegin, ref bool atEnd)
        {
            atBegin = false;
            atEnd = false;

            if (face == null)
                return;

            if (face.Count <= Tools.MinimalFacePoints)
                return;

            Point bboxCenter = new Point((solidBbox.MaxPoint.X + solidBbox.MinPoint.X) * 0.5,
                (solidBbox.MaxPoint.Y + solidBbox.MinPoint.Y) * 0.5,
                (solidBbox.MaxPoint.Z + solidBbox.MinPoint.Z) * 0.5);
            Point faceCenter = new Point();

            foreach (Point p in face)
            {
                faceCenter.X += p.X;
                faceCenter.Y += p.Y;
                faceCenter.Z += p.Z;
            }

            faceCenter.X /= face.Count;
            faceCenter.Y /= face.Count;
            faceCenter.Z /= face.Count;

            Vector direction = new Vector(faceCenter - bboxCenter);

            if (Compare.LT(direction.X, 0.0))
            {
                atBegin = true;
                return;
            }

            if (Compare.GT(direction.X, 0.0))
            {
                atEnd = true;
            }
        }

        /// <summary>
        /// Returns true as soon as one face in the list passes IsFaceParallelWithWorldYZPlane for
        /// the given side, and false for an empty list.
        /// </summary>
        private bool GetPlaneIntersectionFaces(List<List<Point>> partCutPlaneFacesAtBegin, bool filterForTop)
        {
            bool retVal = false;
            foreach (List<Point> face in partCutPlaneFacesAtBegin)
            {
                if (IsFaceParallelWithWorldYZPlane(face, filterForTop))
                {
                    retVal = true;
                    break;
                }
            }

            return retVal;
        }

        /// <summary>
        /// Chooses the begin or end cut face list by side and applies the same test;
        /// FilterVerticalEdgePoints repeats this check on the same list.
        /// </summary>
        private bool HasPlaneIntersectionFaces(bool filterForTop)
        {
            List<List<Point>> faces = partCPlaneFacesAtEnd;

            if (filterForTop)
            {
                faces = partCPlaneFacesAtBegin;
            }

            return GetPlaneIntersectionFaces(faces, filterForTop);
        }

        /// <summary>
        /// The result does not come from the face normal. It is true when a face point that is
        /// extreme along +X (begin) or -X (end), as ordered by PointsComparer, coincides with a
        /// vertex of a boolean part face. Faces with no more than Tools.MinimalFacePoints points,
        /// or sharing no vertex with a boolean face, give false.
        /// </summary>
        private bool IsFaceParallelWithWorldYZPlane(List<Point> face, bool check_dir)
        {
            bool retVal = false;

            if (face == null)
                return false;

            if (face.Count <= Tools.MinimalFacePoints)
                return false;

            List<Point> tmpFacePoints = GetIntersectionWithFacesPointsThatCouldBeParental(face);

            if (tmpFacePoints.Count > 0)
            {
                Vector wsVectorX = new Vector(1.0, 0.0, 0.0);

                if (!check_dir)
                    wsVectorX *= -1;

                PointsComparer comp = new PointsComparer(wsVectorX);

                // sort based on direction being bigger than
                List<Point> tmp_sorting_fp_container = new List<Point>(face);
                tmp_sorting_fp_container.Sort(comp);

                // Every point that shares the first point's X within tolerance is a candidate, so
                // a face with several vertices at that X is checked through each of them.
                double bigger = tmp_sorting_fp_container[0].X;

                List<Point> curDirPoints = new List<Point>();

                foreach (Point p in tmp_sorting_fp_container)
                {
                    if (Compare.EQ(p.X, bigger))
                    {
                        curDirPoints.Add(p);
                    }
                }

                foreach (Point checkPoint in curDirPoints)
                {
                    foreach (Point rtPoint in tmpFacePoints)
                    {
                        if (Compare.EQ(rtPoint.X, checkPoint.X) && Compare.EQ(rtPoint.Y, checkPoint.Y) &&
                            Compare.EQ(rtPoint.Z, checkPoint.Z))
                        {
                            retVal = true;
                            // break leaves only the inner loop; the remaining candidates are still
                            // compared, which cannot turn a true result back to false.
                            break;
                        }
                    }
                }
            }

            return retVal;
        }

        /// <summary>
        /// Returns the face's own points that coincide within Compare tolerance with any vertex of
        /// any boolean part face, each added once; an empty list means the face shares no vertex
        /// with the boolean parts. Every face point is compared with every boolean vertex.
        /// </summary>
        private List<Point> GetIntersectionWithFacesPointsThatCouldBeParental(List<Point> face)
        {
            List<Point> retVal = new List<Point>();

            if (face != null &&
                (partBPartPartFaces != null))
            {
                foreach (List<List<Point>> facesList in partBPartPartFaces)
                {
                    foreach (List<Point> points in facesList)
                    {
                        foreach (Point p1 in points)
                        {
                            foreach (Point p2 in face)
                            {
                                if (Compare.EQ(p2.X, p1.X) && Compare.EQ(p2.Y, p1.Y) && Compare.EQ(p2.Z, p1.Z)
                                    && !retVal.Contains(p2))
                                {
                                    retVal.Add(p2);
                                }
                            }
                        }
                    }
                }
            }

            return retVal;
        }

        /// <summary>
        /// Makes the same axis choices as the static overload, but starts from a default
        /// CoordinateSystem at the world origin instead of a part's system; Front, Profile and any
        /// other value return the default unchanged.
        /// </summary>
        private CoordinateSystem GetViewCoordSystem(ViewScanType type)
        {
            CoordinateSystem coordSys = new CoordinateSystem();

            if (type == ViewScanType.Back)
            {
                coordSys = new CoordinateSystem(new Point(), coordSys.AxisX, coordSys.AxisY * -1);
            }
            else if (type == ViewScanType.Top)
            {
                coordSys = new CoordinateSystem(new Point(), coordSys.AxisX, coordSys.AxisX.Cross(coordSys.AxisY) * -1);
            }
            else if (type == ViewScanType.Bottom)
            {
                coordSys = new CoordinateSystem(new Point(), coordSys.AxisX, coordSys.AxisX.Cross(coordSys.AxisY));
            }
            return coordSys;
        }

        /// <summary>
        /// Consumes the enumerator. Only the first loop of each solid face is read, and loops with
        /// fewer than three vertices are dropped, so every returned polygon has enough points to
        /// define a plane.
        /// </summary>
        private List<Polygon> GetFaceEnumeratorContainerCheckPolygons(FaceEnumerator fE)
        {
            List<Polygon> retVal = new List<Polygon>();

            while (fE.MoveNext())
            {
                LoopEnumerator loopEnumerator = fE.Current.GetLoopEnumerator();

                if (loopEnumerator.MoveNext())
                {
                    VertexEnumerator vertEnumerator = loopEnumerator.Current.GetVertexEnumerator();

                    Polygon checkPolygon = new Polygon();
                    while (vertEnumerator.MoveNext())
                    {
                        checkPolygon.Points.Add(vertEnumerator.Current);
                    }

                    if (checkPolygon.Points.Count > 2)
                    {
                        retVal.Add(checkPolygon);
                    }
                }
            }

            return retVal;
        }

        /// <summary>
        /// Keeps the faces from collection that IsFaceOnPlane places on the fitting plane; a null
        /// fitting gives an empty list. Faces with fewer than three points pass that test, so they
        /// are kept too.
        /// </summary>
        private List<List<Point>> GetMeaningfulFitting(Tekla.Structures.Model.Fitting fitting, List<List<Point>> collection)
        {
            List<List<Point>> result = new List<List<Point>>();

            if (fitting != null)
            {
                GeometricPlane fittingPlane = new GeometricPlane(fitting.Plane.Origin, fitting.Plane.AxisX,
                    fitting.Plane.AxisY);

                foreach (List<Point> facePoints in collection)
                {
                    if (IsFaceOnPlane(facePoints, fittingPlane))
                    {
                        result.Add(facePoints);
                    }
                }
            }

            return result;
        }

        #region BOOLEAN PART AND CUT PLANE

        /// <summary>
        /// Same filter as GetMeaningfulFitting, applied to the plane of a cut plane.
        /// </summary>
        private List<List<Point>> GetMeaningfulCutPlane(CutPlane cutPlane, List<List<Point>> collection)
        {
            List<List<Point>> result = new List<List<Point>>();

            if (cutPlane != null)
            {
                GeometricPlane cutPlaneGeomPlane = new GeometricPlane(cutPlane.Plane.Origin, cutPlane.Plane.AxisX,
                    cutPlane.Plane.AxisY);

                foreach (List<Point> facePoints in collection)
                {
                    if (IsFaceOnPlane(facePoints, cutPlaneGeomPlane))
                    {
                        result.Add(facePoints);
                    }
                }
            }

            return result;
        }

        #endregion BOOLEAN PART AND CUT PLANE

        /// <summary>
        /// Null input leaves all state untouched. Otherwise it resets the working collections,
        /// bbox, start points and measurements for the new part; partLength and solid are not reset
        /// here and are set later by Initialize.
        /// </summary>
        private void SetPart(Part aPart)
        {
            if (aPart != null)
            {
                ClearPartCollections();

                part = aPart;

                Solid currSolid = part.GetSolid();

                // The bbox comes from a separate GetSolid call made before Initialize fetches its
                // own solid.
                solidBbox = new Tekla.Structures.Geometry3d.AABB(currSolid.MinimumPoint, currSolid.MaximumPoint);

                // The bbox corners act as provisional start points until FilterEdgePointsAtSides
                // replaces them.
                partOperStartPointAtBegin = solidBbox.MinPoint;
                partOperStartPointAtEnd = solidBbox.MaxPoint;

                partCPlaneFacesAtBegin.Clear();
                partCPlaneFacesAtEnd.Clear();
                bPartPartsSolidFacesAtBegin.Clear();
                bPartPartsSolidFacesAtEnd.Clear();

                longestAtStart = 0;
                longestAtEnd = 0;
                projectedPartHeight = 0;
            }
        }

        #region SCAN INTERNAL MEMBERS

        #region PRIVATE SCAN INTERNAL MEMBERS

        /// <summary>
        /// Deep-copies the part face, boolean face and cut face lists into the published fields and
        /// hands them to a SetPlane helper between Begin and End with the given system, so whatever
        /// the helper does to registered points affects only the copies. The boolean parts list is
        /// shared, not copied. A null system leaves everything untouched.
        /// </summary>
        private void SetPartAxisDimensions(CoordinateSystem coordSys)
        {
            if (coordSys != null)
            {
                allFaces.Clear();
                bPartPartFaces.Clear();
                cPlaneFaces.Clear();
                bPartParts.Clear();

                CopyFacePointsList(partFaces, out allFaces);
                CopyFacePointsListCollection(partBPartPartFaces, out bPartPartFaces);
                CopyFacePointsList(partCPlaneFaces, out cPlaneFaces);
                bPartParts = partBPartParts;

                SetPlane helpCoord = new SetPlane(new Tekla.Structures.Model.Model());

                helpCoord.Begin(coordSys);
                helpCoord.Add(allFaces);
                helpCoord.Add(bPartPartFaces);
                helpCoord.Add(cPlaneFaces);
                helpCoord.End();
            }
        }

        private void SetPartFaces()
        {

            if (part != null)
            {
                // Replaces the list object rather than filling it, so references that Scan took
                // earlier keep pointing at the old list. Faces come from the RAW solid.
                partFaces = pelnovel.Intersect.GetPartFacesPoints(part, Tekla.Structures.Model.Solid.SolidCreationTypeEnum.RAW);
            }
        }

        /// <summary>
        /// Walks the part's booleans and sorts them by exact runtime type: cut planes and fittings
        /// add the part faces lying on their plane to the cut face list, and boolean parts are
        /// matched through GetPartFaces. Other boolean types are ignored.
        /// </summary>
        private void SetPartBooleanPartFaces()
        {
            if (part != null)
            {
                ModelObjectEnumerator booleans = part.GetBooleans();

                while (booleans.MoveNext())
                {
                    if (booleans.Current.GetType().Equals(typeof(CutPlane)))
                    {
                        partCPlaneFaces.AddRange(GetMeaningfulCutPlane(booleans.Current as CutPlane,
                            partFaces));
                    }
                    else if (booleans.Current.GetType().Equals(typeof(Tekla.Structures.Model.Fitting)))
                    {
                        partCPlaneFaces.AddRange(GetMeaningfulFitting(booleans.Current as Tekla.Structures.Model.Fitting,
                            partFaces));
                    }
                    else if (booleans.Current.GetType().Equals(typeof(BooleanPart)))
                    {
                        Part p = (booleans.Current as BooleanPart).OperativePart;

                        if (p != null)
                        {
                            List<List<Point>> booleanFaces = GetPartFaces(p);
                            // A boolean part that matches exactly one part face is handled like a
                            // cut. With zero or several matched faces it is recorded with its
                            // solid and face set, so those three lists stay aligned by index.
                            if (booleanFaces.Count == 1)
                            {
                                partCPlaneFaces.AddRange(booleanFaces);
                            }
                            else
                            {
                                partBPartParts.Add(p);

                                // Select loads the operative part's data from the model before its
                                // solid is requested.
                                p.Select();
                                Stopwatch timer = new Stopwatch();
                                timer.Start();
                                partBPartPartsSolid.Add(p.GetSolid());
                                timer.Stop();
                                {
                                    TimeMonitorManager.GetInstance().GetTimeMonitor(ResourceStringTable.LookupString(17895)).AddTimeToMonitoredIssue(ResourceStringTable.LookupString(17900), timer.Elapsed);
                                }

                                partBPartPartFaces.Add(booleanFaces);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the part faces that lie in the plane of some face of actualPart's solid and
        /// inside that face's outline. A part face is returned once for each solid face it matches.
        /// </summary>
        private List<List<Point>> GetPartFaces(Part actualPart)
        {
            List<List<Point>> retVal = new List<List<Point>>();

            if (actualPart != null)
            {
                Stopwatch timer = new Stopwatch();
                timer.Start();
                FaceEnumerator faces = actualPart.GetSolid().GetFaceEnumerator();
                timer.Stop();
                {
                    TimeMonitorManager.GetInstance().GetTimeMonitor(ResourceStringTable.LookupString(17895)).AddTimeToMonitoredIssue(ResourceStringTable.LookupString(17900), timer.Elapsed);
                }

                List<Polygon> polyGons = GetFaceEnumeratorContainerCheckPolygons(faces);

                SetPlane checkHelpPlane = new SetPlane(new Tekla.Structures.Model.Model());

                foreach (List<Point> partFace in partFaces)
                {
                    // The test below reads these points after Begin and treats Z as height above
                    // the polygon's plane, so it relies on the helper to express registered points
                    // in the current system.
                    checkHelpPlane.Add(partFace.ToArray());
                }

                foreach (Polygon poly in polyGons)
                {
                    Point p1 = poly.Points[1] as Point;
                    Point p2 = poly.Points[0] as Point;

                    Point p3 = poly.Points[2] as Point;

                    checkHelpPlane.Add(poly.Points);

                    // Each polygon gets its own local system: origin at its second vertex, X
                    // toward the first, Y toward the third. Example: vertices (0,0,0), (100,0,0),
                    // (100,50,0) give origin (100,0,0), X along (-100,0,0) and Y along (0,50,0).
                    checkHelpPlane.Begin(new CoordinateSystem(p1, new Vector(p2 - p1), new Vector(p3 - p1)));

                    foreach (List<Point> partFace in partFaces)
                    {
                        Polygon tmpPoly = new Polygon();

                        bool missing = true;

                        foreach (Point p in poly.Points)
                        {
                            tmpPoly.Points.Add(new Point(p.X, p.Y));
                        }

                        foreach (Point check in partFace)
                        {
                            Point tmpPoint = new Point(check.X, check.Y);

                            // A part face matches only if every point lies inside the polygon in
                            // local X and Y and has local Z of zero within Compare tolerance; a
                            // single failing point rejects the face.
                            if (Geo.IsPointInsidePolygon2D(tmpPoly, tmpPoint, true) == false || Compare.NZ(check.Z))
                            {
                                missing = false;
                                break;
                            }
                        }

                        if (missing)
                        {
                            retVal.Add(partFace);
                        }
                    }

                    // End runs once per polygon, pairing each Begin.
                    checkHelpPlane.End();
                }
            }

            return retVal;
        }

        /// <summary>
        /// Uses the solid fetched by Initialize, so the height is the Y extent in the work plane
        /// current at that time. Example: Y from -150 to 150 gives 300.
        /// </summary>
        private void SetProjectedPartHeight()
        {
            if (solid != null)
            {
                projectedPartHeight = System.Math.Abs(solid.MaximumPoint.Y - solid.MinimumPoint.Y);
            }
        }

        #endregion PRIVATE SCAN INTERNAL MEMBERS

        #endregion SCAN INTERNAL MEMBERS
    }
}
