/*
 * Draws the measurement and angle markings for one cut edge of a part's outline in a 2D view. The
 * caller first sets the real and virtual saw cut points, the dimension string, the cut face, the
 * pens, font, correction vector and angle attributes through the properties, then calls Dimension
 * with the view being drawn. Dimension picks whether markings go above or below the shape and may
 * queue a horizontal dimension with the PartDimensions singleton. In Top and Bottom views it then
 * draws the angle schemes for the attributes through the GraphicInterpreter. The verticalPlacing
 * field is the state these methods share: Dimension sets it, and each drawing method reads it as a
 * +1 or -1 multiplier.
 */
namespace BranoTec
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Drawing;
    using Tekla.Structures.Geometry3d;
    using pelnovel;
    using Point = Tekla.Structures.Geometry3d.Point;
    
    /// <summary>
    /// An instance describes one edge at a time, and Dimension reads whatever the properties hold
    /// when it is called. Dimension rewrites only verticalPlacing, plus the virtual points and the
    /// dimension string in its cut face branch, so reusing an instance for another edge means
    /// reassigning every other property that differs.
    /// </summary>
    public class ShapeDimensioner
    {
        /// <summary>
        /// The constructor leaves the pens, the font and correctionVector null, and their
        /// properties are set-only. The angle schemes read textPen.Brush and sawAnglePen.Color
        /// directly, so at least those must be assigned before Dimension draws in a Top or Bottom
        /// view.
        /// </summary>
        private Pen bevelAnglePen;
        /// <summary>
        /// Offset added to drawn points and to the dimension end points, so the geometry is
        /// computed in shape coordinates and shifted only at output.
        /// </summary>
        private Vector correctionVector;
        /// <summary>
        /// Outline points of the cut face. Dimension reads them only when the saw cut has no X
        /// extent in a Top or Bottom view, to find another edge to measure.
        /// </summary>
        private List<Point> cutFace;
        private DimlinePlacingType dimensionLinePlacing;
        private GraphicInterpreter graphic;
        private Pen hatchedLinePen;
        private Pen hiddenLinePen;
        private Pen linePen;
        private List<PictureContentPurposeType> picturePurposes;
        private Pen sawAnglePen;
        private Point sawCutEndPoint;
        private Point sawCutStartPoint;
        private Font textFont;
        private Pen textPen;
        /// <summary>
        /// Sign multiplier, +1 or -1, that decides on which Y side of the shape the markings go. It
        /// starts at 1 and Dimension sets it on every call.
        /// </summary>
        private int verticalPlacing;
        /// <summary>
        /// The virtual points give the span the dimension line measures, which may differ from the
        /// real cut points. DrawDimensionLine reads only the virtual points; the angle schemes read
        /// only the real ones.
        /// </summary>
        private Point virtualSawCutEndPoint;
        private Point virtualSawCutStartPoint;
        
        /// <summary>
        /// Each entry selects one angle marking. DrawAngleSchemes iterates the list without a null
        /// check, and DrawDimensionLine looks at the type of the first entry.
        /// </summary>
        private List<AngleCutRepresentationAttribute> angleCutRepresentationAttributes;
        private AngleType angleTypeRepresentation;
        private CoordinateSystem coordinateSystem;
        private DimensionShapeParameters dimensionParameters;
        private string dimensionString;
        /// <summary>
        /// Begin or End decides which way reference lines and text extend in X, and End reverses
        /// the sort axis in Dimension. Any other value leaves the angle text at X 0 with centred
        /// alignment.
        /// </summary>
        private PartSideTypes edgeAtPartSide;
        private bool placeDimensionOnLeftSide;
        
        /// <summary>
        /// Defaults are beam-relative angles, markings above the shape, automatic line placing and
        /// view-only picture purposes. The coordinate system is only stored here and returned by
        /// its property.
        /// </summary>
        public ShapeDimensioner(GraphicInterpreter graphicInterpreter)
        {
            this.graphic = graphicInterpreter;
            this.DimensionParameters = new DimensionShapeParameters();
            this.angleTypeRepresentation = AngleType.AngleOfBeam;
            this.coordinateSystem = new CoordinateSystem();
            this.verticalPlacing = 1;
            this.placeDimensionOnLeftSide = true;
            this.dimensionLinePlacing = DimlinePlacingType.Auto;
            this.picturePurposes = Tools.PicturePurposeUsageOnlyView;
        }
        
        public List<AngleCutRepresentationAttribute> AngleCutRepresentationAttributes
        {
            get
            {
                return this.angleCutRepresentationAttributes;
            }
            set
            {
                this.angleCutRepresentationAttributes = value;
            }
        }
        
        public AngleType AngleTypeRepresentation
        {
            get
            {
                return this.angleTypeRepresentation;
            }
            set
            {
                this.angleTypeRepresentation = value;
            }
        }
        
        public Pen BevelAnglePen
        {
            set
            {
                this.bevelAnglePen = value;
            }
        }
        
        public CoordinateSystem CoordinateSystem
        {
            get
            {
                return this.coordinateSystem;
            }
            set
            {
                this.coordinateSystem = value;
            }
        }
        
        public Vector CorrectionVector
        {
            set
            {
                this.correctionVector = value;
            }
        }
        
        public List<Point> CutFace
        {
            get
            {
                return this.cutFace;
            }
            set
            {
                this.cutFace = value;
            }
        }
        
        public DimlinePlacingType DimensionLinePlacing
        {
            get
            {
                return this.dimensionLinePlacing;
            }
            set
            {
                this.dimensionLinePlacing = value;
            }
        }
        
        public DimensionShapeParameters DimensionParameters
        {
            get
            {
                return this.dimensionParameters;
            }
            set
            {
                this.dimensionParameters = value;
            }
        }
        
        public string DimensionString
        {
            get
            {
                return this.dimensionString;
            }
            set
            {
                this.dimensionString = value;
            }
        }
        
        public PartSideTypes EdgeAtPartSide
        {
            get
            {
                return this.edgeAtPartSide;
            }
            set
            {
                this.edgeAtPartSide = value;
            }
        }
        
        public Font Font
        {
            set
            {
                this.textFont = value;
            }
        }
        
        public Pen HatchedLinePen
        {
            set
            {
                this.hatchedLinePen = value;
            }
        }
        
        public Pen HiddenLinePen
        {
            set
            {
                this.hiddenLinePen = value;
            }
        }
        
        public Pen LinePen
        {
            set
            {
                this.linePen = value;
            }
        }
        
        public bool PlaceDimensionOnLeftSide
        {
            get
            {
                return this.placeDimensionOnLeftSide;
            }
            set
            {
                this.placeDimensionOnLeftSide = value;
            }
        }
        
        public Pen SawAnglePen
        {
            set
            {
                this.sawAnglePen = value;
            }
        }
        
        public Point SawCutEndPoint
        {
            get
            {
                return this.sawCutEndPoint;
            }
            set
            {
                this.sawCutEndPoint = value;
                // Z is written through the stored reference, so the caller's Point is flattened to
                // Z 0 as well, and assigning null throws NullReferenceException. The other three
                // point setters behave the same way, so the later Y comparisons and X differences
                // work in 2D.
                this.sawCutEndPoint.Z = 0;
            }
        }
        
        public Point SawCutStartPoint
        {
            get
            {
                return this.sawCutStartPoint;
            }
            set
            {
                this.sawCutStartPoint = value;
                this.sawCutStartPoint.Z = 0;
            }
        }
        
        public Pen TextPen
        {
            set
            {
                this.textPen = value;
            }
        }
        
        public Point VirtualSawCutEndPoint
        {
            get
            {
                return this.virtualSawCutEndPoint;
            }
            set
            {
                this.virtualSawCutEndPoint = value;
                this.virtualSawCutEndPoint.Z = 0;
            }
        }
        
        public Point VirtualSawCutStartPoint
        {
            get
            {
                return this.virtualSawCutStartPoint;
            }
            set
            {
                this.virtualSawCutStartPoint = value;
                this.virtualSawCutStartPoint.Z = 0;
            }
        }
        
        public void Dimension(ViewScanType viewType)
        {
            if (this.SawCutStartPoint != null)
            {
                if (this.SawCutEndPoint != null)
                {
                    // Horizontal extent of the real cut. For example, start (0,0) and end (30,10)
                    // give 30, which is enough to draw the dimension from the virtual points and
                    // the DimensionString the caller already set.
                    double length = this.SawCutEndPoint.X - this.SawCutStartPoint.X;
                    // Each call starts from 1 (above). Front keeps 1 and Back forces -1. In the
                    // Auto branch it is set to -1 only when the end is higher, and Bottom placing
                    // forces -1.
                    this.verticalPlacing = 1;
                    if (viewType == ViewScanType.Front)
                    {
                        this.verticalPlacing = 1;
                    }
                    else if (viewType == ViewScanType.Back)
                    {
                        this.verticalPlacing = -1;
                    }
                    else if (this.dimensionLinePlacing == DimlinePlacingType.Auto)
                    {
                        // Auto puts markings below only when the end lies higher than the start.
                        // For example, start Y 0 and end Y 50 give -1; a Top setting keeps 1.
                        if (Compare.GT(this.SawCutEndPoint.Y, this.SawCutStartPoint.Y))
                        {
                            this.verticalPlacing = -1;
                        }
                    }
                    else if (this.dimensionLinePlacing == DimlinePlacingType.Bottom)
                    {
                        this.verticalPlacing = -1;
                    }
                    // Saved so that the value of 1 forced in the cut face branch affects only the
                    // dimension line; the angle schemes later see the placing chosen above. For
                    // example, a vertical cut in a Top view with the end higher gets the line on
                    // top but the angles drawn at -1.
                    int verticalPlacingBuf = this.verticalPlacing;
                    bool isDimensioned = false;
                    // A cut with any X extent is dimensioned directly. A cut with equal X needs
                    // the cut face to find a measurable span, and outside Top and Bottom views it
                    // gets no dimension at all.
                    if (Compare.GT(Math.Abs(length), 0.0))
                    {
                        isDimensioned = true;
                    }
                    else if (((viewType == ViewScanType.Top) || (viewType == ViewScanType.Bottom)) && (this.cutFace != null))
                    {
                        // Sort direction along X. For an End edge it is reversed, which swaps
                        // which endpoint becomes the virtual start.
                        Vector axis = new Vector(1.0, 0.0, 0.0);
                        if (this.EdgeAtPartSide == PartSideTypes.End)
                        {
                            axis = axis * -1;
                        }
                        // The gage line runs along the top of the face's bounding box at its
                        // largest Y, so the edge the Tools helper finds nearest to it is the one
                        // measured.
                        AABB box = Tools.GetBoundingBoxOfShape(new ArrayList(this.cutFace));
                        Line gageLine = new Line(new Point(box.MinPoint.X, box.MaxPoint.Y), new Point(box.MaxPoint.X, box.MaxPoint.Y));
                        LineSegment nearestLine = Tools.GetLineSegmentNearestToTheLine2D(Tools.ConvertShapePointsIntoEdgeLines(new ArrayList(this.cutFace)), gageLine);
                        // If no edge is found, nothing is dimensioned, but in these views the
                        // angle schemes are still drawn.
                        if (nearestLine != null)
                        {
                            List<Point> lp = new List<Point>();
                            lp.Add(nearestLine.Point1);
                            lp.Add(nearestLine.Point2);
                            // After sorting with the axis-based comparer and then reversing, lp[0]
                            // is the point the comparer ranks last.
                            PointsComparer pointsComparer = new PointsComparer(axis);
                            lp.Sort(pointsComparer);
                            lp.Reverse();
                            // These fields are set directly, so the setters' Z reset does not run
                            // for these points.
                            this.virtualSawCutStartPoint = lp[0];
                            this.virtualSawCutEndPoint = lp[1];
                            // Only the X gap is measured. An edge from (10,40) to (90,45) gives
                            // 80, which Precision formats with length rounding.
                            double distance = Math.Abs(lp[0].X - lp[1].X);
                            this.DimensionString = Precision.GetRoundedValueString(distance, PrecisionTypes.Length);
                            // Forces the dimension line to the top side in this case; the saved
                            // value is restored after drawing.
                            this.verticalPlacing = 1;
                            isDimensioned = true;
                        }
                    }
                    if (isDimensioned)
                    {
                        this.DrawDimensionLine(viewType);
                        this.verticalPlacing = verticalPlacingBuf;
                    }
                    // Angle schemes are drawn only in Top and Bottom views; other views end after
                    // the dimension line.
                    if (!((viewType == ViewScanType.Top) || (viewType == ViewScanType.Bottom)))
                    {
                        return;
                    }
                    // Needs AngleCutRepresentationAttributes to be set, because a null list makes
                    // the foreach throw NullReferenceException.
                    this.DrawAngleSchemes();
                }
            }
        }
        
        /// <summary>
        /// Saw cuts draw a beam-relative scheme for AngleOfBeam and an absolute scheme for any
        /// other angle type. Bevel cuts draw the bevel scheme whatever the angle type, and other
        /// representation types draw nothing.
        /// </summary>
        private void DrawAngleSchemes()
        {
            foreach (AngleCutRepresentationAttribute angleCutRepresentationAttribute in this.AngleCutRepresentationAttributes)
            {
                switch (angleCutRepresentationAttribute.AngleRepresentationType)
                {
                    case (SawCutRepresentationType.SawCut):
                        switch (this.AngleTypeRepresentation)
                        {
                            case (AngleType.AngleOfBeam):
                                this.DrawRelativeAngleSchema(angleCutRepresentationAttribute);
                                break;
                            default:
                                this.DrawAbsoluteAngleSchema(angleCutRepresentationAttribute);
                                break;
                        }
                        break;
                    case (SawCutRepresentationType.BevelCut):
                        this.DrawBevelAngleSchema(angleCutRepresentationAttribute);
                        break;
                }
            }
        }
        
        private void DrawDimensionLine(ViewScanType viewType)
        {
            // When shape dimensions are switched off, nothing is queued, even though Dimension
            // counted the edge as dimensioned.
            if (DimensionParameters.DrawShapeDimensions)
            {
                DimensionPresentation presentation = new DimensionPresentation();
                presentation.HorizontalPlacing = this.EdgeAtPartSide;
                presentation.DimensionObject = DimensionObjectType.Part;
                presentation.DimensionString = this.DimensionString;
                // The presentation's start comes from the virtual end and its end from the virtual
                // start, both shifted by correctionVector.
                presentation.StartPoint = this.VirtualSawCutEndPoint + this.correctionVector;
                presentation.EndPoint = this.VirtualSawCutStartPoint + this.correctionVector;
                presentation.LinePen = this.linePen;
                presentation.TextFont = this.textFont;
                presentation.TextPen = this.textPen;
                // Zero counts as above; only a negative multiplier puts the line below.
                if (this.verticalPlacing >= 0)
                {
                    presentation.VerticalPlacing = DimlinePlacingType.Top;
                }
                else
                {
                    presentation.VerticalPlacing = DimlinePlacingType.Bottom;
                }
                // Special case for a bevel cut as the first attribute in a Top view, with a
                // horizontal virtual span above Y 0 and placing on top. The points are mirrored to
                // negative Y, and placing is left to Auto with Bottom preferred. For example,
                // virtual points at Y 40 with a zero correction end up at Y -40.
                if (((((this.AngleCutRepresentationAttributes != null) && (this.AngleCutRepresentationAttributes.Count > 0)) && (this.AngleCutRepresentationAttributes[0].AngleRepresentationType == SawCutRepresentationType.BevelCut)) && Compare.GT(this.VirtualSawCutEndPoint.Y, 0)) && (this.verticalPlacing >= 0) && Compare.EQ(this.VirtualSawCutStartPoint.Y, this.VirtualSawCutEndPoint.Y) && (viewType == ViewScanType.Top))
                {
                    presentation.StartPoint.Y *= -1;
                    presentation.EndPoint.Y *= -1;
                    presentation.VerticalPlacing = DimlinePlacingType.Auto;
                    presentation.VerticalAutoPreferredPlacing = DimlinePlacingType.Bottom;
                }
                // The dimension is queued with the shared PartDimensions instance rather than
                // drawn here; the graphic interpreter is not used for it.
                PartDimensions.GetInstance().AddHorizontalDimension(presentation);
            }
        }
        
        /// <summary>
        /// Draws an arc with the saw angle pen around basePoint, between the direction toward
        /// edgePoint1 and the horizontal. The angles are treated as degrees: they are compared with
        /// 90, and 180 is used as a start angle.
        /// </summary>
        private void DrawAuxiliaryArc(Point basePoint, Point edgePoint1, Point edgePoint2, double diameter)
        {
            Vector baseToEdgeVectorSaw = new Vector(edgePoint1 - basePoint);
            Vector horisontalVector = new Vector(1, 0, 0);
            Vector verticalVector = new Vector(0, 1, 0);
            // The rectangle's corner lies diameter to the left of and above basePoint, and its
            // sides are 2 × diameter. Callers pass 0.9 × AngleLineExtraLength, so the value acts
            // as the arc's radius.
            Point offsetPointLeft = basePoint - (horisontalVector.GetNormal() * diameter) + (verticalVector.GetNormal() * diameter);
            offsetPointLeft += this.correctionVector;
            Rectangle arcRect = new Rectangle(Tools.ConvertPointToGraphicPoint(offsetPointLeft), new Size(2 * Tools.ConvertDoubleToAccurateInteger(diameter), 2 * Tools.ConvertDoubleToAccurateInteger(diameter)));
            // For a non-zero vector, the two angles add up to 180, so one branch below applies;
            // sweepAngle stays 0 only if neither comparison holds.
            double angleFromHorisontal = Tools.GetAngleBetween2Vectors(baseToEdgeVectorSaw, new Vector(1, 0, 0));
            double angleFromReverseHorisontal = Tools.GetAngleBetween2Vectors(baseToEdgeVectorSaw, new Vector(-1, 0, 0));
            LineSegment firstLineSegment = new LineSegment(basePoint, edgePoint1);
            double startAngle = 0;
            double sweepAngle = 0;
            // For an edge pointing left, an upward segment starts at 180, and otherwise the start
            // is the angle from +X. The sweep is the angle to -X.
            if (Compare.LE(angleFromReverseHorisontal, 90))
            {
                if (Tools.IsSegmentOrientedUp(firstLineSegment))
                {
                    startAngle = 180;
                }
                else
                {
                    startAngle = angleFromHorisontal;
                }
                sweepAngle = angleFromReverseHorisontal;
            }
            else if (Compare.LE(angleFromHorisontal, 90))
            {
                // For an edge pointing right, such as toward (10,10) from the base, the angles are
                // 45 from +X and 135 from -X. That gives start -45 when the helper reports the
                // segment as upward, otherwise start 0, with sweep 45 in both cases.
                if (Tools.IsSegmentOrientedUp(firstLineSegment))
                {
                    startAngle = -angleFromHorisontal;
                }
                else
                {
                    startAngle = 0;
                }
                sweepAngle = angleFromHorisontal;
            }
            this.graphic.DrawArc(this.sawAnglePen, arcRect, startAngle, sweepAngle, this.picturePurposes);
        }
        
        /// <summary>
        /// Marks the cut's angle against the X axis at the cut end point. It draws a reference line
        /// along X, optionally a dot and an arc between the cut and that line, and the angle text
        /// beside it.
        /// </summary>
        private void DrawAbsoluteAngleSchema(AngleCutRepresentationAttribute angleCutRepresentationAttribute)
        {
            if (angleCutRepresentationAttribute != null)
            {
                // Points from the end back toward the start, so pointOnX below lies on the cut
                // itself.
                Vector angle = new Vector(this.SawCutStartPoint - this.SawCutEndPoint);
                // For a side other than Begin or End, this stays a zero vector. The guide line
                // then collapses to a point.
                Vector extensionLineVector = new Vector();
                if (this.EdgeAtPartSide == PartSideTypes.Begin)
                {
                    extensionLineVector = new Vector(1, 0, 0);
                }
                else if (this.EdgeAtPartSide == PartSideTypes.End)
                {
                    extensionLineVector = new Vector(-1, 0, 0);
                }
                // The reference line starts at the cut end and is AngleLineExtraLength long,
                // toward +X for Begin and toward -X for End.
                Point groundPoint = this.sawCutEndPoint + (extensionLineVector.GetNormal() * DimensionParameters.AngleLineExtraLength);
                this.graphic.DrawLine(this.sawAnglePen, this.sawCutEndPoint + this.correctionVector, groundPoint + this.correctionVector, this.picturePurposes);
                if (DimensionParameters.DrawAngleDot)
                {
                    // Trace with Begin, length 20, end (0,0) and start (-20,20). pointOnX is about
                    // (-14.1,14.1) and groundPoint is (20,0), so their midpoint is about
                    // (2.9,7.1). Moving 30% toward the end puts the dot near (2.05,4.95) before
                    // the correction.
                    Point pointOnX = this.sawCutEndPoint + (angle.GetNormal() * DimensionParameters.AngleLineExtraLength);
                    Point middleOfAuxiliaryArcLine = pointOnX + (new Vector(groundPoint - pointOnX).GetNormal() * (Distance.PointToPoint(groundPoint, pointOnX) * 0.5));
                    Point dotCenterPosition = middleOfAuxiliaryArcLine + (new Vector(this.SawCutEndPoint - middleOfAuxiliaryArcLine).GetNormal() * (Distance.PointToPoint(this.SawCutEndPoint, middleOfAuxiliaryArcLine) * 0.3)) + this.correctionVector;
                    int minimalDotDiameterWithPenWidth = 1;
                    int dotDiameter = DimensionParameters.DotDiameter;
                    // A zero or negative DotDiameter setting is raised to 1, so a dot of diameter
                    // 1 is still drawn.
                    if (dotDiameter < minimalDotDiameterWithPenWidth)
                    {
                        dotDiameter = minimalDotDiameterWithPenWidth;
                    }
                    int dotCenterXPosition = Tools.ConvertPointToGraphicPoint(dotCenterPosition).X;
                    int dotCenterYPosition = Tools.ConvertPointToGraphicPoint(dotCenterPosition).Y;
                    // The dot item keeps the brush until the picture is drawn.
                    this.graphic.DrawFillCircle(new SolidBrush(this.sawAnglePen.Color), dotCenterXPosition, dotCenterYPosition, dotDiameter, this.picturePurposes);
                }
                if (DimensionParameters.DrawAngleArc)
                {
                    // The arc radius is 90% of the reference line length, so the arc is shorter
                    // than the lines it spans.
                    Point edgePoint = this.sawCutEndPoint + (extensionLineVector * DimensionParameters.AngleLineExtraLength);
                    double radius = DimensionParameters.AngleLineExtraLength * 0.9;
                    this.DrawAuxiliaryArc(this.sawCutEndPoint + this.correctionVector, this.SawCutStartPoint + this.correctionVector, edgePoint + this.correctionVector, radius);
                }
                System.Drawing.StringFormat sf = new System.Drawing.StringFormat();
                sf.LineAlignment = StringAlignment.Center;
                sf.Alignment = StringAlignment.Center;
                int verticalAngleValueStringPoint = 0;
                int horisontalAngleValueStringPoint = 0;
                // For Begin, the text starts past the reference line's far end plus
                // HorizontalTextOffset and is left-aligned (Near); End mirrors this with Far.
                // Other sides keep X 0 with centred alignment.
                if (this.EdgeAtPartSide == PartSideTypes.Begin)
                {
                    horisontalAngleValueStringPoint = Tools.ConvertDoubleToAccurateInteger((this.SawCutEndPoint + this.correctionVector).X) + (DimensionParameters.AngleLineExtraLength + DimensionParameters.HorizontalTextOffset);
                    sf.Alignment = StringAlignment.Near;
                }
                else if (this.EdgeAtPartSide == PartSideTypes.End)
                {
                    horisontalAngleValueStringPoint = Tools.ConvertDoubleToAccurateInteger((this.SawCutEndPoint + this.correctionVector).X) - (DimensionParameters.AngleLineExtraLength + DimensionParameters.HorizontalTextOffset);
                    sf.Alignment = StringAlignment.Far;
                }
                // The text sits AngleValueDistanceFromShape from the cut end in Y, on the side
                // given by verticalPlacing. For example, end Y 100, distance 12 and placing -1
                // give 88.
                verticalAngleValueStringPoint = Tools.ConvertDoubleToAccurateInteger(this.SawCutEndPoint.Y) + (this.verticalPlacing * DimensionParameters.AngleValueDistanceFromShape);
                this.graphic.DrawString(angleCutRepresentationAttribute.GetAngleValueStringWithDegree(), this.textFont, this.textPen.Brush, new Point(horisontalAngleValueStringPoint, verticalAngleValueStringPoint), sf, Tools.PicturePurposeUsageOnlyView);
            }
        }
        
        /// <summary>
        /// Draws a double-arrowed cut-plane mark beyond the cut start, plus its angle text, unless
        /// the attribute's mark type is None.
        /// </summary>
        private void DrawBevelAngleSchema(AngleCutRepresentationAttribute angleCutRepresentationAttribute)
        {
            if (angleCutRepresentationAttribute != null)
            {
                BevelInclinationMarkType bevelInclinationMark = angleCutRepresentationAttribute.BevelInclinationMarkType;
                if (bevelInclinationMark != BevelInclinationMarkType.None)
                {
                    Vector cutVector = new Vector(this.SawCutStartPoint - this.SawCutEndPoint);
                    // sourcePoint extends the cut past its start by AngleValueDistanceFromShape.
                    Point sourcePoint = this.SawCutStartPoint + (cutVector.GetNormal() * DimensionParameters.AngleValueDistanceFromShape);
                    Point distPoint = sourcePoint + (new Vector(0, 1, 0).GetNormal() * this.verticalPlacing * DimensionParameters.AngleOutsidePartHeight);
                    // Angle between the cut direction and the vertical offset, returned by the
                    // Tekla vector in radians as Math.Cos below expects.
                    double angle = cutVector.GetAngleBetween(new Vector(distPoint - sourcePoint));
                    double verticalHeightLength = 0;
                    // Dividing by the cosine gives the length along the cut whose vertical part
                    // equals AngleOutsidePartHeight. With height 15, a vertical cut gives 15, and
                    // a 45° cut gives about 21.2, which moves the mark 15 in both X and Y. A
                    // negative cosine gives a negative length, so the rise still follows
                    // verticalPlacing; a horizontal cut (cosine 0) keeps 0, and the mark collapses
                    // onto sourcePoint.
                    double horisontalAngleCorrectionFactor = Math.Cos(angle);
                    if (!Compare.EQ(horisontalAngleCorrectionFactor, 0))
                    {
                        verticalHeightLength = DimensionParameters.AngleOutsidePartHeight / horisontalAngleCorrectionFactor;
                    }
                    Point insertPoint = sourcePoint + (cutVector.GetNormal() * verticalHeightLength);
                    // The correction is added only after the geometry above, and the mark is drawn
                    // from insertPoint to sourcePoint.
                    insertPoint += this.correctionVector;
                    sourcePoint += this.correctionVector;
                    this.graphic.DrawDoubleFillArrowedCutPlane(this.bevelAnglePen, insertPoint, sourcePoint, 2, angleCutRepresentationAttribute.BevelInclinationMarkType, this.picturePurposes);
                    System.Drawing.StringFormat sf = new System.Drawing.StringFormat();
                    sf.LineAlignment = StringAlignment.Center;
                    sf.Alignment = StringAlignment.Center;
                    int verticalAngleValueStringPoint = 0;
                    int horisontalAngleValueStringPoint = 0;
                    // The text is kept 7 units in X from the mark's outer point, to the right for
                    // Begin and to the left for End.
                    int horisontalOffsetDistance = 7;
                    if (this.EdgeAtPartSide == PartSideTypes.Begin)
                    {
                        horisontalAngleValueStringPoint = Tools.ConvertDoubleToAccurateInteger(insertPoint.X) + horisontalOffsetDistance;
                        sf.Alignment = StringAlignment.Near;
                    }
                    else if (this.EdgeAtPartSide == PartSideTypes.End)
                    {
                        horisontalAngleValueStringPoint = Tools.ConvertDoubleToAccurateInteger(insertPoint.X) - horisontalOffsetDistance;
                        sf.Alignment = StringAlignment.Far;
                    }
                    // The text Y uses the cut start rather than insertPoint, so it stays
                    // AngleValueDistanceFromShape from the shape whatever the mark's height.
                    verticalAngleValueStringPoint = Tools.ConvertDoubleToAccurateInteger(this.SawCutStartPoint.Y) + (this.verticalPlacing * DimensionParameters.AngleValueDistanceFromShape);
                    this.graphic.DrawString(angleCutRepresentationAttribute.GetAngleValueStringWithDegree(), this.textFont, this.textPen.Brush, new Point(horisontalAngleValueStringPoint, verticalAngleValueStringPoint), sf, Tools.PicturePurposeUsageOnlyView);
                }
            }
        }
        
        /// <summary>
        /// Marks the cut's angle against a reference line along Y at the cut start, with an
        /// optional dot and arc and the angle text.
        /// </summary>
        private void DrawRelativeAngleSchema(AngleCutRepresentationAttribute angleCutRepresentationAttribute)
        {
            if (angleCutRepresentationAttribute != null)
            {
                double angleValue = 0;
                // Any exception from reading AngleValue leaves the value at 0, which skips the
                // whole scheme, just as a zero angle does.
                try
                {
                    angleValue = angleCutRepresentationAttribute.AngleValue;
                }
                catch
                {
                }
                if (!Compare.EQ(angleValue, 0))
                {
                    // The reference line runs AngleLineExtraLength in -Y for placing +1 and in +Y
                    // for -1, and it is drawn with linePen rather than sawAnglePen.
                    Point groundPoint2 = this.sawCutStartPoint + (new Vector(0, -1, 0).GetNormal() * this.verticalPlacing * DimensionParameters.AngleLineExtraLength);
                    this.graphic.DrawLine(this.linePen, this.sawCutStartPoint + this.correctionVector, groundPoint2 + this.correctionVector, Tools.PicturePurposeUsageOnlyView);
                    if (DimensionParameters.DrawAngleDot)
                    {
                        // Same construction as the absolute scheme, but it runs from the cut start
                        // toward the end, and the dot sits 20% of the way from the midpoint to the
                        // start.
                        Point pointOnX = this.sawCutStartPoint + (new Vector(this.sawCutEndPoint - this.sawCutStartPoint).GetNormal() * DimensionParameters.AngleLineExtraLength);
                        Point middleOfAuxiliaryArcLine = pointOnX + (new Vector(groundPoint2 - pointOnX).GetNormal() * (Distance.PointToPoint(groundPoint2, pointOnX) * 0.5));
                        Point dotCenterPosition = middleOfAuxiliaryArcLine + (new Vector(this.SawCutStartPoint - middleOfAuxiliaryArcLine).GetNormal() * (Distance.PointToPoint(this.SawCutStartPoint, middleOfAuxiliaryArcLine) * 0.2)) + this.correctionVector;
                        int minimalDotDiameterWithPenWidth = 1;
                        int dotDiameter = DimensionParameters.DotDiameter;
                        if (dotDiameter < minimalDotDiameterWithPenWidth)
                        {
                            dotDiameter = minimalDotDiameterWithPenWidth;
                        }
                        int dotCenterXPosition = Tools.ConvertPointToGraphicPoint(dotCenterPosition).X;
                        int dotCenterYPosition = Tools.ConvertPointToGraphicPoint(dotCenterPosition).Y;
                        this.graphic.DrawFillCircle(new SolidBrush(this.sawAnglePen.Color), dotCenterXPosition, dotCenterYPosition, dotDiameter, this.picturePurposes);
                    }
                    if (DimensionParameters.DrawAngleArc)
                    {
                        // The arc's edge point is at 90% of the reference length, matching the
                        // radius passed below.
                        Point edgePoint2 = this.sawCutStartPoint + (new Vector(0, -1, 0).GetNormal() * this.verticalPlacing * (DimensionParameters.AngleLineExtraLength * 0.9));
                        double radius = DimensionParameters.AngleLineExtraLength * 0.9;
                        this.DrawAuxiliaryArc(this.sawCutStartPoint + this.correctionVector, this.sawCutEndPoint + this.correctionVector, edgePoint2 + this.correctionVector, radius);
                    }
                    System.Drawing.StringFormat sf = new System.Drawing.StringFormat();
                    sf.LineAlignment = StringAlignment.Center;
                    sf.Alignment = StringAlignment.Center;
                    int verticalAngleValueStringPoint = 0;
                    int horisontalAngleValueStringPoint = 0;
                    if (this.EdgeAtPartSide == PartSideTypes.Begin)
                    {
                        horisontalAngleValueStringPoint = Tools.ConvertDoubleToAccurateInteger((this.SawCutStartPoint + this.correctionVector).X) + DimensionParameters.HorizontalTextOffset;
                        sf.Alignment = StringAlignment.Near;
                    }
                    else if (this.EdgeAtPartSide == PartSideTypes.End)
                    {
                        horisontalAngleValueStringPoint = Tools.ConvertDoubleToAccurateInteger((this.SawCutStartPoint + this.correctionVector).X) - DimensionParameters.HorizontalTextOffset;
                        sf.Alignment = StringAlignment.Far;
                    }
                    // The text goes on the same side as the reference line. For example, start Y
                    // 100, placing 1 and distance 10 put it at Y 90.
                    verticalAngleValueStringPoint = Tools.ConvertDoubleToAccurateInteger(this.SawCutStartPoint.Y) - (this.verticalPlacing * DimensionParameters.AngleValueDistanceFromShape);
                    this.graphic.DrawString(angleCutRepresentationAttribute.GetAngleValueStringWithDegree(), this.textFont, this.textPen.Brush, new Point(horisontalAngleValueStringPoint, verticalAngleValueStringPoint), sf, Tools.PicturePurposeUsageOnlyView);
                }
            }
        }
    }
}
