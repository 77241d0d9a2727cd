/*
 * Builds a two-dimensional drawing of the begin and end cuts of a model part for one scan
 * direction and returns it in a GraphicInterpreter. PrepareGraphics drives the process: it clears
 * the per-picture lists, cuts the part solid with planes at chosen heights to get section
 * outlines, finds notches made by boolean parts, clips and stretches the outlines to the working
 * area, creates cut-edge dimensions with saw and bevel angle labels, and then draws notches,
 * outlines, dimensions, a width dimension and invisible limit points. The lists are keyed by
 * ViewScanType and shared between these steps, so each step reads what an earlier one stored.
 * Geometry queries run inside SetPlane work planes, so coordinates, including those of the cached
 * mainPartActualSolid, depend on the plane active when they were taken. Dimensions that need
 * layout are collected in the PartDimensions singleton and drawn from there.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using Tekla.Structures.Geometry3d;
using Tekla.Structures.Model;
using pelnovel;
using Model = Tekla.Structures.Model.Model;
using Point = Tekla.Structures.Geometry3d.Point;

namespace BranoTec
{
	/// <summary>
	/// Holds the state for one part and is reused for each picture: PrepareGraphics fills the keyed
	/// lists for a single scan direction and Reset empties them again, while pens, font and the
	/// cached part length persist across calls until Initialize runs.
	/// </summary>
	public class PictureGenerator
	{
		#region // member variables
		/// <summary>
		/// Shapes at the begin of the part, grouped by scan direction.
		/// </summary>
		List<KeyValuePair<ViewScanType, List<ArrayList>>> beamBeginShapeLocation;

		/// <summary>
		/// Shapes at the end of the part, grouped by scan direction.
		/// </summary>
		List<KeyValuePair<ViewScanType, List<ArrayList>>> beamEndShapeLocation;

		/// <summary>
		/// Raw section loops of the begin side for each scan direction, as cut from the solid;
		/// CreateBeamShapeOnSide clips them into beamBeginShapeLocation.
		/// </summary>
		List<KeyValuePair<ViewScanType, List<ArrayList>>> beginTrimmingsExportShapes;

		/// <summary>
		/// End-side counterpart of beginTrimmingsExportShapes, clipped into beamEndShapeLocation.
		/// </summary>
		List<KeyValuePair<ViewScanType, List<ArrayList>>> endTrimmingsExportShapes;

		// Pens
		Pen bevelAnglePen;
		/// <summary>
		/// Pens and font are created by RefreshResources; SetTextFontHeight replaces textFont with
		/// one that keeps the family and style and changes only the size.
		/// </summary>
		Pen partShapePen;
		Pen downPen;
		Pen hatchedLinePen;
		Pen dimensionLinePen;
		Pen topFacePen;
		Pen dashedLinePen;
		Pen hiddenLinePenShape;
		Pen upPen;
		Pen sawAnglePen;
		Pen textPen;
		Font textFont;

		/// <summary>
		/// Strips above and below the shape outline, reaching from its top or bottom edge out to
		/// half the working area height plus areaThick; PartDimensions gets them as room for
		/// dimension lines, and CreateExportRectangle uses their corners.
		/// </summary>
		AABB limbAreaAbove;
		AABB limbAreaBelow;
		/// <summary>
		/// Bounding box of the outlines of the current scan direction at the shown side; its
		/// corners become invisible points for the angle-cut picture.
		/// </summary>
		AABB exportPointsRectangle;
		/// <summary>
		/// Extra thickness added beyond half the working area height when the limb areas are built;
		/// set from the dimensionAreaThickness argument of PrepareGraphics.
		/// </summary>
		double areaThick;

		DimensionShapeParameters dimensionShapeParameters;
		/// <summary>
		/// Edge dimensions of cut faces for each scan direction; a side adds its entry only when it
		/// has dimensions.
		/// </summary>
		List<KeyValuePair<ViewScanType, List<EdgeDimension>>> shapeDimensions;
		/// <summary>
		/// Drawing target created anew by each PrepareGraphics call; Reset and the drawing methods
		/// use it, so it must exist before they run.
		/// </summary>
		GraphicInterpreter graphicInterpreter;

		Part mainPart;
		/// <summary>
		/// Solid cached by GetActualSolidMainPart; its minimum and maximum points are in the work
		/// plane that was active when it was last fetched, and several methods refetch it inside
		/// their own plane.
		/// </summary>
		Solid mainPartActualSolid;
		/// <summary>
		/// Part length along the part's X axis, cached by BeamPointsLength; 0 means not yet
		/// computed, and Initialize sets it back to 0. GetProfileShapes reads this field, not the
		/// property.
		/// </summary>
		double partWidthDirectionLength;

		/// <summary>
		/// Lowest and highest Y of the shown outlines, set by CalculateHeightAboveAndBelowForward.
		/// Because the search starts from 0, the maximum is at least 0 and the minimum at most 0.
		/// The bottom-view angle rules use them.
		/// </summary>
		double maxHeightOfPartArea;
		double minHeightOfPartArea;

		/// <summary>
		/// Notches found by FindNotches, one entry per scan direction, split by where the boolean
		/// sits along the part; an entry's list may be empty.
		/// </summary>
		List<KeyValuePair<ViewScanType, List<Notch>>> beginNotches;
		List<KeyValuePair<ViewScanType, List<Notch>>> endNotches;
		List<KeyValuePair<ViewScanType, List<Notch>>> insideNotches;

		/// <summary>
		/// X limits of the operation zone at each end, copied from the part geometry in
		/// PrepareGraphics; clipping, stretching and notch rectangles are measured from them.
		/// </summary>
		Point partOperationStartPointAtBegin;
		Point partOperationStartPointAtEnd;
		/// <summary>
		/// Set to true by PrepareGraphics; DrawAllShapes then hatches a profile outline with
		/// ForwardDiagonal instead of BackwardDiagonal.
		/// </summary>
		bool isMirrored;
		PartGeometry partGeometry;

		/// <summary>
		/// Size of saw cut area (Plate governing size).
		/// </summary>
		AreaSize workingAreaSize;

		/// <summary>
		/// Profile height.
		/// </summary>
		double profileHeight;

		/// <summary>
		/// Profile width.
		/// </summary>
		double profileWidth;

		/// <summary>
		/// Requests stored by AddRequestToGenerate; Reset leaves this list untouched.
		/// </summary>
		List<PictureProperty> pictureRequests;
		/// <summary>
		/// Full path of the saved image; Reset sets it and savedImageFileName to empty strings.
		/// </summary>
		string imageFilePath;

		/// <summary>
		/// Name of saved image file. (Without path.)
		/// </summary>
		string savedImageFileName;

		/// <summary>
		/// Saw and bevel angles for each part side; CreateBeamShape builds nothing when this is
		/// null.
		/// </summary>
		SawAndBevelProperties sawAndBevelProperties;
		/// <summary>
		/// Section heights of the begin side in descending order, set by CalculateTrimmingShape;
		/// FindNotches uses the first and last values as the top and bottom sections.
		/// </summary>
		List<double> beginZCoords;
		List<double> endZCoords;
		/// <summary>
		/// Lengths of the longest operation at each end; Initialize sets both to 0, and
		/// GetProfileShapes and CreateSeparateLines offset by them.
		/// </summary>
		double longestOperationAtStartPart;
		double longestOperationAtEndPart;
		/// <summary>
		/// Dashed lines separating the begin and end drawings, built by
		/// AddBlankBetweenDifferentHeightDrawings or CreateSeparateLines and drawn by
		/// DrawSeparateLines.
		/// </summary>
		List<LineSegment> separateLines;
		/// <summary>
		/// Which part ends the current picture shows; set in PrepareGraphics and read by most
		/// drawing steps.
		/// </summary>
		PartSideTypes sidesToRepresent;
		/// <summary>
		/// Single stopwatch reused to time each GetSolid call; it is restarted before and stopped
		/// after the call, and the elapsed time is added to a monitor looked up by resource string.
		/// </summary>
		Stopwatch sw;
		/// <summary>
		/// Scan direction of the current picture; it selects the view plane, the keyed list entries
		/// and the angle rules.
		/// </summary>
		ViewScanType viewScanType;

		/// <summary>
		/// Limb angle type representation.
		/// </summary>
		AngleType angleRepresentation;

		/// <summary>
		/// Distance between begin shapes and end shapes.
		/// </summary>
		double distanceBetweenBeginEndShapes;

		/// <summary>
		/// Directory name e.g. Saw_Bevel.
		/// </summary>
		string exportImagesDirectoryName;

		/// <summary>
		/// Path e.g. images.
		/// </summary>
		string exportPath;

		/// <summary>
		/// Number of Decimals to display
		/// </summary>
		int numberOfDecimals;

		string partPositionNumber;

		/// <summary>
		/// width, height of EXPORT image file
		/// </summary>
		int pictureHeight, pictureWidth;

		/// <summary>
		/// Backing field of ProportionFactorY, set to 1 by the constructor.
		/// </summary>
		double proportionFactor;
		#endregion

		#region //constructor	
		/// <summary>
		/// Allocates the keyed lists and sets defaults: a 100 by 100 picture, two decimals, a gap
		/// of 10 between begin and end shapes, and beam angle representation. It then calls
		/// Initialize, which needs an open model because it reads the model path.
		/// </summary>
		public PictureGenerator(Part mainPart, SawAndBevelProperties sawBevelProperties)
		{
			beginTrimmingsExportShapes = new List<KeyValuePair<ViewScanType, List<ArrayList>>>();
			endTrimmingsExportShapes = new List<KeyValuePair<ViewScanType, List<ArrayList>>>();
			beamBeginShapeLocation = new List<KeyValuePair<ViewScanType, List<ArrayList>>>();
			beamEndShapeLocation = new List<KeyValuePair<ViewScanType, List<ArrayList>>>();
			beginNotches = new List<KeyValuePair<ViewScanType, List<Notch>>>();
			endNotches = new List<KeyValuePair<ViewScanType, List<Notch>>>();
			insideNotches = new List<KeyValuePair<ViewScanType, List<Notch>>>();
			shapeDimensions = new List<KeyValuePair<ViewScanType, List<EdgeDimension>>>();
			separateLines = new List<LineSegment>();
			// The part and properties are kept by reference; a null mainPart makes
			// PrepareGraphics, FindNotches and CreateTrimmingsShapes return without doing
			// anything.
			this.mainPart = mainPart;
			sawAndBevelProperties = sawBevelProperties;
			this.dimensionShapeParameters = new DimensionShapeParameters();
			AngleRepresentation = AngleType.AngleOfBeam;
			PictureWidth = 100;
			PictureHeight = 100;
			NumberOfDecimals = 2;
			DistanceBetweenBeginEndShapes = 10;
			ProportionFactorY = 1;

			pictureRequests = new List<PictureProperty>();

			beginZCoords = new List<double>();
			endZCoords = new List<double>();

			exportPointsRectangle = new AABB();
			limbAreaAbove = new AABB();
			limbAreaBelow = new AABB();
			areaThick = 0;
			sw = new Stopwatch();
			Initialize();
		}
		#endregion

		#region //Property Parts
		/// <summary>
		/// Represents the desired angle describing simplification.
		/// </summary>
		public AngleType AngleRepresentation
		{
			get { return angleRepresentation; }
			set { angleRepresentation = value; }
		}

		/// <summary>
		/// Parameters about dimension lines of a shape.
		/// </summary>
		public DimensionShapeParameters DimensionShapeParameters
		{
			get { return this.dimensionShapeParameters; }
			set { this.dimensionShapeParameters = value; }
		}

		/// <summary>
		/// Distance between begin and end shapes of a part.
		/// </summary>
		public double DistanceBetweenBeginEndShapes
		{
			// Gap added after the begin drawing before the end drawing starts; default 10, read by
			// CreateSeparateLines.
			get { return distanceBetweenBeginEndShapes; }
			set { distanceBetweenBeginEndShapes = value; }
		}

		/// <summary>
		/// The directory name where to save the images.
		/// </summary>
		public string ExportImagesDirectoryName
		{
			get { return exportImagesDirectoryName; }
			set { exportImagesDirectoryName = value; }
		}

		/// <summary>
		/// Export path.
		/// </summary>
		public string ExportPath
		{
			get { return exportPath; }
			set { exportPath = value; }
		}

		/// <summary>
		/// The number of decimals shown in angles and length values.
		/// </summary>
		public int NumberOfDecimals
		{
			// Passed to each EdgeDimension created by CreateShapeDimensionsOnSide.
			get { return this.numberOfDecimals; }
			set { this.numberOfDecimals = value; }
		}

		/// <summary>
		/// Position number of the part.
		/// </summary>
		public string PartPositionNumber
		{
			get { return partPositionNumber; }
			set { partPositionNumber = value; }
		}

		/// <summary>
		/// Height of generated image.
		/// </summary>
		public int PictureHeight
		{
			get { return pictureHeight; }
			set { pictureHeight = value; }
		}

		/// <summary>
		/// Width of generated image.
		/// </summary>
		public int PictureWidth
		{
			get { return pictureWidth; }
			set { pictureWidth = value; }
		}

		/// <summary>
		/// Profile height.
		/// </summary>
		public double ProfileHeight
		{
			// Used for the width dimension text in Front, Back and Profile views; set-only.
			set { profileHeight = value; }
		}

		public double ProfileWidth
		{
			// Used for the width dimension text in Top and Bottom views.
			set { profileWidth = value; }
		}

		/// <summary>
		/// Proportion between two organization of shapes, when they stack above other around X axis.
		/// </summary>		
		public double ProportionFactorY
		{
			get { return proportionFactor; }
			set { proportionFactor = value; }
		}

		/// <summary>
		/// Returns the full saved image file path.
		/// </summary>
		public string SavedImageFullPath
		{
			// Empty after Reset.
			get { return imageFilePath; }
		}

		/// <summary>
		/// If file was generated then return generated file name. (Without file path)
		/// Else return empty string.
		/// </summary>
		public string SavedImageName
		{ get { return savedImageFileName; } }

		/// <summary>
		/// Size value of a font used to draw texts.
		/// </summary>
		public int TextFontSize
		{
			// Rebuilds textFont at this size; PrepareGraphics also sets the size from its
			// textFontHeight argument, which overrides this value.
			set { SetTextFontHeight(value); }
		}
		#endregion

		#region //private properties
		/// <summary>
		/// Gets the length of beam/plate from first point to the second point in width direction.
		/// </summary>
		double BeamPointsLength
		{
			// Returns the cached length when it is nonzero. Otherwise it fetches the solid inside
			// the part's own coordinate system, so X runs along the part, stores max X minus min
			// X, and restores the previous plane. With no part, the last stored value is returned,
			// which is 0 by default.
			get
			{
				if (mainPart != null)
				{
					if (!Compare.EQ(partWidthDirectionLength, 0))
						return partWidthDirectionLength;
					SetPlane sp = new SetPlane(new Model());
					sp.Begin(mainPart.GetCoordinateSystem());
					this.sw.Restart();
					Solid actualSolid = mainPart.GetSolid();
					this.sw.Stop();
					TimeMonitorManager.GetInstance().GetTimeMonitor(ResourceStringTable.LookupString(17895)).AddTimeToMonitoredIssue(ResourceStringTable.LookupString(17900), this.sw.Elapsed);

					this.sw.Stop();
					TimeMonitorManager.GetInstance().GetTimeMonitor(ResourceStringTable.LookupString(17895)).AddTimeToMonitoredIssue(ResourceStringTable.LookupString(17900), this.sw.Elapsed);
					partWidthDirectionLength = actualSolid.MaximumPoint.X - actualSolid.MinimumPoint.X;
					// Restores the work plane that was active before sp.Begin, so later queries
					// are not affected by the part plane.
					sp.End();
				}
				return partWidthDirectionLength;
			}
		}

		/// <summary>
		/// Gets the profile width/height depending on current scan direction.
		/// </summary>
		double ProfileWidthOrHeight
		{
			// Front, Back and Profile views report profileHeight, Top and Bottom report
			// profileWidth, and any other scan type gives 0; for a profile 300 high and 150 wide,
			// a Top view yields 150.
			get
			{
				double ret = 0;
				if (viewScanType == ViewScanType.Front)
				{
					ret = profileHeight;
				}
				else if (viewScanType == ViewScanType.Back)
				{
					ret = profileHeight;
				}
				else if (viewScanType == ViewScanType.Top)
				{
					ret = profileWidth;
				}
				else if (viewScanType == ViewScanType.Bottom)
				{
					ret = profileWidth;
				}
				else if (viewScanType == ViewScanType.Profile)
				{
					ret = profileHeight;
				}
				return ret;
			}
		}
		#endregion

		#region //public functions
		public void AddRequestToGenerate(PictureProperty request)
		{
			// Only stores the request.
			pictureRequests.Add(request);
		}

		/// <summary>
		/// Fetches the solid (FITTED by default), caches it in mainPartActualSolid and returns it,
		/// timing the call. Callers that need view coordinates call this after starting their work
		/// plane.
		/// </summary>
		public Solid GetActualSolidMainPart(Solid.SolidCreationTypeEnum solidType = Solid.SolidCreationTypeEnum.FITTED)
		{
			this.sw.Restart();
			mainPartActualSolid = mainPart.GetSolid(solidType);
			this.sw.Stop();
			TimeMonitorManager.GetInstance().GetTimeMonitor(ResourceStringTable.LookupString(17895)).AddTimeToMonitoredIssue(ResourceStringTable.LookupString(17900), this.sw.Elapsed);
			return mainPartActualSolid;
		}

		/// <summary>
		/// Clears the cached length and operation lengths, recreates the pens and the 8-point font,
		/// and sets ExportPath from the open model; any font size set earlier is discarded.
		/// </summary>
		public void Initialize()
		{
			partWidthDirectionLength = 0;
			RefreshResources();
			longestOperationAtStartPart = 0;
			longestOperationAtEndPart = 0;
			Model mdl = new Model();
			this.ExportPath = mdl.GetInfo().ModelPath;
		}

		/// <summary>
		/// Builds the whole picture for one scan direction and returns the interpreter that holds
		/// it. The steps run in a fixed order because each reads lists filled earlier: outlines and
		/// notches, edge dimensions in the view plane, height limits, angle labels, drawing of
		/// notches and outlines, dimension layout, the width dimension and the limit points. With
		/// no part nothing is built, and the interpreter from an earlier call, or null, is
		/// returned.
		/// </summary>
		public GraphicInterpreter PrepareGraphics(ViewScanType viewScanType, PartGeometry partGeometry, PartSideTypes sidesToRepresent, AreaSize partGoverningArea, double dimensionAreaThickness, double borderWidth, int textFontHeight)
		{
			if (mainPart != null)
			{
				this.isMirrored = true;
				this.partGeometry = partGeometry;
				this.workingAreaSize = partGoverningArea;
				this.areaThick = dimensionAreaThickness;

				//set resources for graph. interpreter
				graphicInterpreter = new GraphicInterpreter();
				this.viewScanType = viewScanType;
				this.sidesToRepresent = sidesToRepresent;

				this.SetTextFontHeight(textFontHeight);

				// Reset calls Reset on the interpreter created above and clears the keyed lists,
				// so the Find and FindAll lookups later see only entries from this call.
				Reset();

				// Profile pictures show a section, so shape dimensions are switched off; every
				// other scan direction switches them on.
				if (viewScanType == ViewScanType.Profile)
				{
					dimensionShapeParameters.DrawShapeDimensions = false;
				}
				else
				{
					dimensionShapeParameters.DrawShapeDimensions = true;
				}

				// These start points limit the clipping in CreateBeamShapeOnSide and the notch
				// rectangles in FindNotches, so they must be set before CreateBeamShape.
				partOperationStartPointAtBegin = partGeometry.OperationStartPointAtBegin;
				partOperationStartPointAtEnd = partGeometry.OperationStartPointAtEnd;

				// Fills the trimming, notch and outline lists, the export rectangle and the limb
				// areas.
				CreateBeamShape(this.sidesToRepresent, partGeometry);

				SetPlane sp = new SetPlane(new Model());
				bool isNegativeMirroring;
				CoordinateSystem view1 = PartGeometry.GetViewCoordSystem(this.viewScanType, this.mainPart, out isNegativeMirroring);
				sp.Begin(view1);
				// PartDimensions is a shared singleton, so it is reinitialised for each picture
				// with the box of the last fetched solid, the new interpreter and the current
				// parameters.
				PartDimensions.GetInstance().Initialize(new AABB(this.mainPartActualSolid.MinimumPoint, this.mainPartActualSolid.MaximumPoint), this.graphicInterpreter, this.dimensionShapeParameters);
				// CreateShapeDimensions attaches notches to edges, so FindNotches must have run
				// before it.
				CreateShapeDimensions(viewScanType);
				PartDimensions.GetInstance().DimensionAreaAbove = limbAreaAbove;
				PartDimensions.GetInstance().DimensionAreaBelow = limbAreaBelow;
				PartDimensions.GetInstance().TextHeight = textFontHeight;
				sp.End();
				// Height limits must be known before AssignAngleAttributes, because the
				// bottom-view angle rules classify cuts by them.
				AdjustDifferentHeightAreasToMatchExportHeight();
				AssignAngleAttributes(this.viewScanType);
				DrawNotches(sidesToRepresent);
				DrawExportShape(this.sidesToRepresent);
				MoveDimensionsToMatchWithPartOrientation(sidesToRepresent);

				// Notch dimensions fetch solids and compare them with the part, so they run in the
				// view plane again; the queued dimensions are drawn in the same plane.
				sp.Begin(view1);
				DrawNotchDimensions(this.viewScanType, sidesToRepresent);
				PartDimensions.GetInstance().DrawDimensions(sidesToRepresent);
				sp.End();

				// Runs after the outlines are final because it measures the highest outline.
				DrawShapeWidthDimensions(sidesToRepresent);
				// Last step: invisible points fix the extent of the drawing for each picture
				// purpose.
				CreateExportRectangle();
			}
			return graphicInterpreter;
		}

		/// <summary>
		/// Resets the resources allocated for generating proccess.
		/// </summary>
		public void Reset()
		{
			// Clears every keyed list, the separator lines and the saved file names, and resets
			// the interpreter. graphicInterpreter must exist, so this works only after
			// PrepareGraphics has created one.
			beginTrimmingsExportShapes.Clear();
			endTrimmingsExportShapes.Clear();
			beamBeginShapeLocation.Clear();
			beamEndShapeLocation.Clear();
			shapeDimensions.Clear();
			separateLines.Clear();
			beginNotches.Clear();
			endNotches.Clear();
			insideNotches.Clear();
			this.imageFilePath = string.Empty;
			savedImageFileName = string.Empty;
			graphicInterpreter.Reset();
		}

		/// <summary>
		/// Rotates image by 90 degrees and saves it as png.
		/// </summary>
		/// <param name="input"></param>
		/// <param name="output"></param>
		/// <param name="angle"></param>
		public void RotateAndSaveImage(string input, string output, int angle)
		{
			// Image.FromFile keeps the input file locked until the image is disposed, so output
			// should name a different file; the using block releases the lock afterwards.
			// Rotate90FlipNone turns the picture 90 degrees clockwise.
			using (Image image = Image.FromFile(input))
			{
				//Rotate
				image.RotateFlip(RotateFlipType.Rotate90FlipNone);
				image.Save(output, ImageFormat.Png);
			}
		}
		#endregion

		#region //private functions
		/// <summary>
		/// Moves begin and end shapes next to each other and adds the separating lines between them.
		/// </summary>
		private void AddBlankBetweenDifferentHeightDrawings(ViewScanType whichToMove, double distanceBetweenShapes)
		{
			// Lays out only a picture that shows both ends. Begin shapes are moved so their left
			// edge is at X 0, and a divider is placed at their right edge; end shapes then move to
			// start distanceBetweenShapes further right, where a second divider is added. Example:
			// begin shapes from X -50 to 30 move by 50, the first divider stands at X 80, and with
			// a distance of 10 the end shapes and the second divider start at X 90.
			if (sidesToRepresent == PartSideTypes.BeginAndEnd)
			{
				this.separateLines.Clear();
				LineSegment theLine = new LineSegment();
				Point theBeginLinePoint = new Point();
				Point theEndLinePoint = new Point();
				// lengthDifference stays 0 here, so it adds no shift to the dividers.
				double lengthDifference = 0;
				double deltaX = 0;

				foreach (KeyValuePair<ViewScanType, List<ArrayList>> viewShapes in beamBeginShapeLocation)
				{
					if (viewShapes.Key == whichToMove && viewShapes.Value.Count > 0)
					{
						AABB actualShapeBBox = Tools.GetBoundingBoxOfShapes(viewShapes.Value);
						//calculate temp correction vector
						Vector correctionVector = new Vector(-actualShapeBBox.MinPoint.X, 0, 0);

						foreach (ArrayList shape in viewShapes.Value)
						{
							Tools.MovePointsByVector(shape, correctionVector);
						}
						// deltaX becomes the right edge of the moved begin shapes.
						deltaX = actualShapeBBox.MaxPoint.X + correctionVector.X;

						theBeginLinePoint = new Point(deltaX + lengthDifference, actualShapeBBox.MaxPoint.Y, 0);
						theEndLinePoint = new Point(deltaX + lengthDifference, actualShapeBBox.MinPoint.Y, 0);
						deltaX += lengthDifference;
					}
				}

				// When no begin shapes match, both points are still at the origin and a
				// zero-length divider is stored.
				theLine = new LineSegment(theEndLinePoint, theBeginLinePoint);
				this.separateLines.Add(theLine);
				deltaX += distanceBetweenShapes;

				foreach (KeyValuePair<ViewScanType, List<ArrayList>> viewShapes in beamEndShapeLocation)
				{
					if (viewShapes.Key == whichToMove && viewShapes.Value.Count > 0)
					{
						AABB actualShapeBBox = Tools.GetBoundingBoxOfShapes(viewShapes.Value);

						//calculate temp correction vector
						Vector correctionVector = new Vector(deltaX - actualShapeBBox.MinPoint.X, 0, 0);

						foreach (ArrayList shape in viewShapes.Value)
						{
							Tools.MovePointsByVector(shape, correctionVector);
						}
					}
				}
				// The second divider copies the first, moved right by the gap, so it marks where
				// the end shapes begin.
				if (this.separateLines.Count == 1)
				{
					LineSegment lineTemp = this.separateLines[0];
					theBeginLinePoint = new Point(lineTemp.Point1.X + distanceBetweenShapes - lengthDifference, lineTemp.Point1.Y, 0);
					theEndLinePoint = new Point(lineTemp.Point2.X + distanceBetweenShapes - lengthDifference, lineTemp.Point2.Y, 0);
					theLine = new LineSegment(theEndLinePoint, theBeginLinePoint);
					this.separateLines.Add(theLine);
				}
			}
		}

		/// <summary>
		/// Allocates pens and font used to draw.
		/// </summary>
		private void RefreshResources()
		{
			// The font family comes from the resource string table. The dash pattern {5, 2} gives
			// dashes 5 pen widths long and gaps 2 pen widths long for the tan divider pen.
			int fontSize = 8;
			textFont = new Font(ResourceStringTable.LookupString(17449), fontSize);
			hiddenLinePenShape = new Pen(Color.Black, 1.5f);
			float[] dashValues = { 5, 2 };
			dashedLinePen = new Pen(Color.Tan, 1.5f);
			dashedLinePen.DashPattern = dashValues;
			partShapePen = new Pen(Color.DimGray, 1.5f);
			downPen = new Pen(Color.BlanchedAlmond);
			upPen = new Pen(Color.PapayaWhip);
			hatchedLinePen = new Pen(Color.SaddleBrown);
			dimensionLinePen = new Pen(Color.CornflowerBlue);
			topFacePen = new Pen(Color.ForestGreen);
			sawAnglePen = new Pen(Color.CornflowerBlue);
			bevelAnglePen = new Pen(Color.MediumPurple);
			textPen = new Pen(Color.Black);
		}

		/// <summary>
		/// Calculates the shape area and the dimension areas above and below it.
		/// </summary>
		private void AddShapeAreaPolygons(ViewScanType viewScanType, PartSideTypes partSide)
		{
			// The export rectangle must be computed first, because the limb areas are built from
			// its edges.
			AddAreaPolygonsForViewScanDirection(viewScanType, partSide);
			CreateLimbDimensionAreas(viewScanType, partSide);
		}

		/// <summary>
		/// Calculates areas above and below a shape.
		/// </summary>
		private void CreateLimbDimensionAreas(ViewScanType viewScanType, PartSideTypes partSide)
		{
			// Example: working height 200, areaThick 20 and outlines from Y -40 to 60 give an area
			// above from Y 60 to 120 and an area below from Y -120 to -40, both spanning the
			// outlines' X range.
			Point minPoint = new Point(exportPointsRectangle.MinPoint.X, exportPointsRectangle.MaxPoint.Y, 0);
			Point maxPoint = new Point(exportPointsRectangle.MaxPoint.X, workingAreaSize.Height * 0.5 + areaThick, 0);
			limbAreaAbove = new AABB(minPoint, maxPoint);
			minPoint = new Point(exportPointsRectangle.MinPoint.X, -(workingAreaSize.Height * 0.5) - areaThick, 0);
			maxPoint = new Point(exportPointsRectangle.MaxPoint.X, exportPointsRectangle.MinPoint.Y, 0);
			limbAreaBelow = new AABB(minPoint, maxPoint);
		}

		/// <summary>
		/// Calculates the bounding box of the shapes of given scan direction.
		/// </summary>
		private void AddAreaPolygonsForViewScanDirection(ViewScanType viewScanType, PartSideTypes partSide)
		{
			// Begin and BeginAndEnd read the begin outlines; only End reads the end outlines. Find
			// returns a default pair with a null Value when the scan direction has no entry.
			List<KeyValuePair<ViewScanType, List<ArrayList>>> shapeLocation = beamBeginShapeLocation;
			if (partSide == PartSideTypes.End)
			{
				shapeLocation = beamEndShapeLocation;
			}
			KeyValuePair<ViewScanType, List<ArrayList>> viewShapes = shapeLocation.Find(delegate(KeyValuePair<ViewScanType, List<ArrayList>> shape) { return shape.Key == viewScanType; });
			exportPointsRectangle = Tools.GetBoundingBoxOfShapes(viewShapes.Value);
		}

		/// <summary>
		/// Finds the notches of the part at begin and end in the given scan direction.
		/// </summary>
		private void FindNotches(ViewScanType viewScanType)
		{
			// Considers only boolean parts that sit inside the part across its axis and at its
			// begin or end, and cuts them at the top and bottom section heights of the begin side.
			// Each section found is clipped to the operation zone, trimmed by the cut planes and
			// stored as a Notch with its width and height. Early returns add no entry, so later
			// Find calls then get a pair with a null Value.
			if (mainPart != null)
			{
				List<Notch> forBegin = new List<Notch>();
				List<Notch> forEnd = new List<Notch>();
				List<Notch> inside = new List<Notch>();
				if (viewScanType == ViewScanType.Profile)
				{
					// Profile views have no notches, and this return happens before a work plane
					// is started.
					return;
				}

				bool mirrored;
				CoordinateSystem viewCoordSystem = PartGeometry.GetViewCoordSystem(viewScanType, this.mainPart, out mirrored);

				SetPlane sp = new SetPlane(new Model());
				sp.Begin(viewCoordSystem);

				List<List<Point>> firstSectionShapes = new List<List<Point>>();
				List<List<Point>> lastSectionShapes = new List<List<Point>>();
				Point firstBeginPoint = null;
				Point firstMidPoint = null;
				Point firstEndPoint = null;
				Point lastBeginPoint = null;
				Point lastMidPoint = null;
				Point lastEndPoint = null;
				double sectionZ = 0;
				double firstZ = 0;
				double lastZ = 0;
				// beginZCoords is filled by CalculateTrimmingShape for the begin side.
				// CreateTrimmingsShapes must therefore run before this method, as CreateBeamShape
				// does. Fewer than two values means there is no top and bottom section to compare,
				// so no notches are recorded.
				if (beginZCoords.Count < 2)
				{
					sp.End();
					return;
				}
				// beginZCoords is sorted descending, so firstZ is the highest section and lastZ the
				// lowest.
				firstZ = beginZCoords[0];
				lastZ = beginZCoords[beginZCoords.Count - 1];
				// Three points at height firstZ define a horizontal section plane: the origin, a
				// point along X and a point along Y.
				firstBeginPoint = new Point(0, 0, firstZ);
				firstMidPoint = new Point(1, 0, firstZ);
				firstEndPoint = new Point(0, 1, firstZ);
				firstSectionShapes = TransformShapeToFaceLoops(firstBeginPoint, firstMidPoint, firstEndPoint);
				lastBeginPoint = new Point(0, 0, lastZ);
				lastMidPoint = new Point(1, 0, lastZ);
				lastEndPoint = new Point(0, 1, lastZ);
				lastSectionShapes = TransformShapeToFaceLoops(lastBeginPoint, lastMidPoint, lastEndPoint);
				// Without outlines at both heights there is nothing to compare, so the plane is
				// ended and no entry is added.
				if (firstSectionShapes.Count <= 0 || lastSectionShapes.Count <= 0)
				{
					sp.End();
					return;
				}
				// Only the first loop of each section is used to decide which height shows the
				// notch.
				AABB firstSectionBox = Tools.GetBoundingBoxOfShape(new ArrayList(firstSectionShapes[0]));
				AABB lastSectionBox = Tools.GetBoundingBoxOfShape(new ArrayList(lastSectionShapes[0]));
				if (firstSectionBox == null || lastSectionBox == null)
				{
					sp.End();
					return;
				}

				// Boolean parts and their face lists are matched by index, so both lists must have
				// the same length; otherwise no notch is searched, but empty entries are still
				// added.
				if (partGeometry.BooleanParts.Count == partGeometry.BooleanPartPartFaces.Count)
				{
					int booleanIndex = 0;
					foreach (Part partTemp in partGeometry.BooleanParts)
					{
						Notch validatedBoolean = new Notch();
						validatedBoolean.BooleanPart = partTemp;
						Polygon contourPolygon = new Polygon();
						ArrayList shapeBool = new ArrayList();

						this.sw.Restart();
						partTemp.GetSolid();
						this.sw.Stop();
						TimeMonitorManager.GetInstance().GetTimeMonitor(ResourceStringTable.LookupString(17895)).AddTimeToMonitoredIssue(ResourceStringTable.LookupString(17900), this.sw.Elapsed);
						ObjectAxialPositionInPartType boolOnAxisPosition = Tools.GetNotchAxialPositionInPart(mainPart, partGeometry.Solid, partGeometry.BooleanPartPartFaces[booleanIndex]);
						// Only booleans that lie inside the part across its axis and sit at an end
						// are considered.
						if (Tools.GetNotchAxisPerpendicularPositionInPart(mainPart, partGeometry.Solid, partGeometry.BooleanPartPartFaces[booleanIndex]) == ObjectAxisPerpendicularPositionInPartType.Inside)
						{
							if (boolOnAxisPosition == ObjectAxialPositionInPartType.AtBegin ||
								boolOnAxisPosition == ObjectAxialPositionInPartType.AtEnd)
							{
								ArrayList forBeginShape = GetEdgeAtFixedPosition(partTemp, firstBeginPoint, firstMidPoint, firstEndPoint);
								ArrayList forEndShape = GetEdgeAtFixedPosition(partTemp, lastBeginPoint, lastMidPoint, lastEndPoint);
								ArrayList finallyReturnedShape = null;
								AABB box = null;
								// If only one section height cuts the boolean, that cut is used.
								// If both do, at the begin the height whose part outline reaches
								// further left wins, and at the end the height reaching further
								// right. If neither cuts, the chosen shape stays null and the
								// boolean is skipped below.
								if (forBeginShape != null && forEndShape == null)
								{
									finallyReturnedShape = forBeginShape;
								}
								else if (forBeginShape == null && forEndShape != null)
								{
									finallyReturnedShape = forEndShape;
								}
								else
								{
									Tools.GetBoundingBoxOfShape(forBeginShape);
									Tools.GetBoundingBoxOfShape(forEndShape);

									if (boolOnAxisPosition == ObjectAxialPositionInPartType.AtBegin)
									{
										if (Compare.LT(firstSectionBox.MinPoint.X, lastSectionBox.MinPoint.X))
										{
											finallyReturnedShape = forBeginShape;
										}
										else
										{
											finallyReturnedShape = forEndShape;
										}
									}
									else if (boolOnAxisPosition == ObjectAxialPositionInPartType.AtEnd)
									{
										if (Compare.GT(firstSectionBox.MaxPoint.X, lastSectionBox.MaxPoint.X))
										{
											finallyReturnedShape = forBeginShape;
										}
										else
										{
											finallyReturnedShape = forEndShape;
										}
									}
								}
								if (finallyReturnedShape != null && finallyReturnedShape.Count > 0)
								{
									// The height of the chosen section becomes the Z of the
									// clipping rectangle.
									sectionZ = (finallyReturnedShape[0] as Point).Z;
									box = Tools.GetBoundingBoxOfShape(finallyReturnedShape);
									// Fewer than four points or no box leaves nothing to clip, so
									// the rectangle step is skipped.
									if (finallyReturnedShape != null && finallyReturnedShape.Count > 3 && box != null)
									{
										Polygon solidPolygon = new Polygon();
										solidPolygon.Points.AddRange(finallyReturnedShape);

										Point leftBottomCorner = new Point();
										Point leftTopCorner = new Point();
										Point rightBottomCorner = new Point();
										Point rightTopCorner = new Point();
										// The rectangle spans the full part height in Y and runs
										// from the notch edge to the operation start. Example at
										// the begin: an operation start at X 5 and a notch box
										// from X 0 to 40 give a rectangle from X 5 to 40, so the
										// part of the notch before the operation start is dropped.
										if (boolOnAxisPosition == ObjectAxialPositionInPartType.AtBegin)
										{
											double limitX = Math.Max(partOperationStartPointAtBegin.X, box.MinPoint.X);
											leftBottomCorner = new Point(limitX, mainPartActualSolid.MinimumPoint.Y, sectionZ);
											leftTopCorner = new Point(limitX, mainPartActualSolid.MaximumPoint.Y, sectionZ);
											rightBottomCorner = new Point(box.MaxPoint.X, mainPartActualSolid.MinimumPoint.Y, sectionZ);
											rightTopCorner = new Point(box.MaxPoint.X, mainPartActualSolid.MaximumPoint.Y, sectionZ);
										}
										else if (boolOnAxisPosition == ObjectAxialPositionInPartType.AtEnd)
										{
											double limitX = Math.Min(partOperationStartPointAtEnd.X, box.MaxPoint.X);
											leftBottomCorner = new Point(box.MinPoint.X, mainPartActualSolid.MinimumPoint.Y, sectionZ);
											leftTopCorner = new Point(box.MinPoint.X, mainPartActualSolid.MaximumPoint.Y, sectionZ);
											rightBottomCorner = new Point(limitX, mainPartActualSolid.MinimumPoint.Y, sectionZ);
											rightTopCorner = new Point(limitX, mainPartActualSolid.MaximumPoint.Y, sectionZ);
										}

										ArrayList pointRectangleShape = new ArrayList() { leftBottomCorner, rightBottomCorner, rightTopCorner, leftTopCorner };
										Polygon polygonVariable = new Polygon();
										polygonVariable.Points.AddRange(pointRectangleShape);

										PolygonOperation anOperation = new PolygonOperation();
										// Intersecting the rectangle with the notch section keeps
										// only the notch inside the operation zone; the first
										// contour of the result is used.
										List<PolygonOperation.PolygonWithHoles> listWithHoles = anOperation.PolygonOperations(polygonVariable, solidPolygon, PolygonOperation.PolygonOperationsEnum.INTERSECT);
										if (listWithHoles != null && listWithHoles.Count > 0)
										{
											contourPolygon = listWithHoles[0].contourPolygon;

											// A plane through the first three contour points is
											// the plane of the notch outline; it is intersected
											// with each cut face below.
											Point planeOrigin = contourPolygon.Points[0] as Point;
											Vector helperMidPoint = new Vector((contourPolygon.Points[1] as Point) - (contourPolygon.Points[0] as Point));
											Vector helperEndPoint = new Vector((contourPolygon.Points[2] as Point) - (contourPolygon.Points[0] as Point));
											CoordinateSystem anotherPlane = new CoordinateSystem(planeOrigin, helperMidPoint, helperEndPoint);
											shapeBool = contourPolygon.Points;

											//cut off some of the polygon depending on angle
											foreach (List<Point> face in partGeometry.CutPlanesPartFaces)
											{
												CoordinateSystem coordSystem = Tools.GetFaceCoordSystem(face);
												GeometricPlane intersectionLine = new GeometricPlane(anotherPlane);
												GeometricPlane intersectionLine2 = new GeometricPlane(coordSystem);
												// A zero normal means the points did not span a
												// plane, so no intersection line is computed.
												if (!intersectionLine.Normal.Equals(new Vector()) && !intersectionLine2.Normal.Equals(new Vector()))
												{
													Line projectedPolygon = Tekla.Structures.Geometry3d.Intersection.PlaneToPlane(new GeometricPlane(anotherPlane), new GeometricPlane(coordSystem));
													if (projectedPolygon != null)
													{
														Point midPoint = pelnovel.Geo.MovePoint(projectedPolygon.Origin, projectedPolygon.Direction, 10000);
														Point endPoint = pelnovel.Geo.MovePoint(projectedPolygon.Origin, projectedPolygon.Direction * -1, 10000);
														LineSegment containedLineSegment = new LineSegment(midPoint, endPoint);
														List<Point> collidingLine = new List<Point>();
														if (Tools.IsCollisionLineSegmentWithPolygon(containedLineSegment, shapeBool, ref collidingLine) && collidingLine != null && collidingLine.Count >= 2)
														{
															if (boolOnAxisPosition == ObjectAxialPositionInPartType.AtBegin)
															{
																// At the begin side the part below the cut line is
																// kept, and at the end side the part above it. This
																// follows the flag passed to
																// ResetPolygonValuesUntilMostLeftBoundary.
																shapeBool = ResetPolygonValuesUntilMostLeftBoundary(shapeBool, new LineSegment(collidingLine[0], collidingLine[1]), true);
															}
															else if (boolOnAxisPosition == ObjectAxialPositionInPartType.AtEnd)
															{
																shapeBool = ResetPolygonValuesUntilMostLeftBoundary(shapeBool, new LineSegment(collidingLine[0], collidingLine[1]), false);
															}
														}
													}
												}
											}
										}
									}

									//mostLeft mostRight 
									Point leftmostElement1 = new Point();
									Point rightmostElement1 = new Point();
									Point leftmostElement2 = new Point();
									Point rightmostElement2 = new Point();

									Tools.GetPolygonExtremePoints(new Vector(1, 0, 0), firstSectionShapes[0], ref leftmostElement1, ref rightmostElement1);
									Tools.GetPolygonExtremePoints(new Vector(1, 0, 0), lastSectionShapes[0], ref leftmostElement2, ref rightmostElement2);

									Point mostLeft = new Point();
									Point mostRight = new Point();
									Tools.GetPolygonExtremePoints(new Vector(1, 0, 0), ArrayListExtensions.ToGenericList<Point>(shapeBool), ref mostLeft, ref mostRight);

									List<Point> toRemove = new List<Point>();
									toRemove.Add(leftmostElement1);
									toRemove.Add(leftmostElement2);

									PointsComparer forPointsComparison = new PointsComparer(new Vector(1, 0, 0));

									toRemove.Sort(forPointsComparison);//sort point by distance in a specific vector direction

									// Width and height of the notch are the X and Y spans of its
									// final outline.
									AABB notchBox = Tools.GetBoundingBoxOfShape(shapeBool);
									validatedBoolean.NotchWidth = Math.Abs(notchBox.MaxPoint.X - notchBox.MinPoint.X);
									validatedBoolean.NotchHeight = Math.Abs(notchBox.MaxPoint.Y - notchBox.MinPoint.Y);

									// Stored by axial position; each stored Notch gets a list copy
									// of the outline.
									if (boolOnAxisPosition == ObjectAxialPositionInPartType.AtBegin)
									{
										validatedBoolean.Shape = ArrayListExtensions.ToGenericList<Point>(shapeBool);
										forBegin.Add(validatedBoolean);
									}
									else if (boolOnAxisPosition == ObjectAxialPositionInPartType.AtEnd)
									{
										validatedBoolean.Shape = ArrayListExtensions.ToGenericList<Point>(shapeBool);
										forEnd.Add(validatedBoolean);
									}
									else if (boolOnAxisPosition == ObjectAxialPositionInPartType.Inside)
									{
										validatedBoolean.Shape = ArrayListExtensions.ToGenericList<Point>(shapeBool);
										inside.Add(validatedBoolean);
									}
									Tools.TestDrawPolygon(shapeBool);
								}
							}
						}
						// The index advances for every boolean, kept or not, so it stays aligned
						// with BooleanPartPartFaces.
						booleanIndex++;
					}
				}
				sp.End();

				// Reset clears the lists before each picture, so each call adds the one entry of
				// its scan type, and lookups use Find or FindAll on the key.
				beginNotches.Add(new KeyValuePair<ViewScanType, List<Notch>>(viewScanType, forBegin));
				endNotches.Add(new KeyValuePair<ViewScanType, List<Notch>>(viewScanType, forEnd));
				insideNotches.Add(new KeyValuePair<ViewScanType, List<Notch>>(viewScanType, inside));
			}
		}

		/// <summary>
		/// Calculates the shapes of begin and end of the part in a scan direction.
		/// </summary>
		private void CreateTrimmingsShapes(ViewScanType scanType)
		{
			// Stores one begin entry and one end entry of section loops for the scan direction.
			// Profile views use a single cross section: the middle one for both ends when both are
			// shown, otherwise one near each end. Other views cut horizontal sections at several
			// heights, which also fills beginZCoords and endZCoords.
			if (mainPart != null)
			{
				List<ArrayList> beginShapes = new List<ArrayList>();
				List<ArrayList> endShapes = new List<ArrayList>();
				if (scanType == ViewScanType.Profile)
				{
					if (sidesToRepresent == PartSideTypes.BeginAndEnd)
					{
						beginShapes = GetProfileShapes(PartSideTypes.BeginAndEnd);
						endShapes = GetProfileShapes(PartSideTypes.BeginAndEnd);
					}
					else
					{
						beginShapes = GetProfileShapes(PartSideTypes.Begin);
						endShapes = GetProfileShapes(PartSideTypes.End);
					}
				}
				else
				{
					beginShapes = CalculateTrimmingShape(scanType, PartSideTypes.Begin);
					endShapes = CalculateTrimmingShape(scanType, PartSideTypes.End);
				}
				KeyValuePair<ViewScanType, List<ArrayList>> beginPair = new KeyValuePair<ViewScanType, List<ArrayList>>(scanType, beginShapes);
				KeyValuePair<ViewScanType, List<ArrayList>> endPair = new KeyValuePair<ViewScanType, List<ArrayList>>(scanType, endShapes);
				beginTrimmingsExportShapes.Add(beginPair);
				endTrimmingsExportShapes.Add(endPair);
			}
		}

		/// <summary>
		/// Gets the first section shape of a boolean part in the plane given by three points.
		/// </summary>
		private ArrayList GetEdgeAtFixedPosition(Part part, Point beginPoint, Point midPoint, Point endPoint)
		{
			// Returns the first intersection loop of the boolean's solid with the plane, or null
			// when the part is null or nothing is cut; the solid fetch and the cut are timed
			// together.
			ArrayList ret = null;
			if (part != null)
			{
				this.sw.Restart();
				ArrayList intersections = pelnovel.Intersect.IntersectAllFaces(part.GetSolid(), beginPoint, midPoint, endPoint);
				this.sw.Stop();
				TimeMonitorManager.GetInstance().GetTimeMonitor(ResourceStringTable.LookupString(17895)).AddTimeToMonitoredIssue(ResourceStringTable.LookupString(17900), this.sw.Elapsed);
				if (intersections != null && intersections.Count > 0)
				{
					ret = intersections[0] as ArrayList;
				}
			}
			return ret;
		}

		/// <summary>
		/// Gets all face loops of the main part in the plane given by three points.
		/// </summary>
		List<List<Point>> TransformShapeToFaceLoops(Point beginPoint, Point midPoint, Point endPoint)
		{
			// Refetches the main part solid in the current plane, which also refreshes
			// mainPartActualSolid, cuts it with the plane, drops openings and returns the
			// remaining loops as point lists. Entries that are not an ArrayList are ignored.
			List<List<Point>> ret = new List<List<Point>>();

			//get shape loops as a the first step of angled shape calculation
			ArrayList extractedShapes = new ArrayList();
			Tools.GetShapesWithoutOpenings(Tools.IntersectAllFaces(GetActualSolidMainPart(), beginPoint, midPoint, endPoint), ref extractedShapes);

			foreach (Object shape in extractedShapes)
			{
				if (shape.GetType().Equals(typeof(ArrayList)))
				{
					List<Point> pointShape = ArrayListExtensions.ToGenericList<Point>(shape as ArrayList);
					ret.Add(pointShape);
				}
			}
			return ret;
		}

		/// <summary>
		/// Draws the saw cut dimensions of the shapes at the sides given.
		/// </summary>
		private void MoveDimensionsToMatchWithPartOrientation(PartSideTypes sidesToRepresent)
		{
			// Each shown side is dimensioned with a zero correction vector, so the dimensions stay
			// at their model positions.
			if (sidesToRepresent == PartSideTypes.Begin || sidesToRepresent == PartSideTypes.BeginAndEnd)
			{
				MoveDimensionsBasedOnSides(PartSideTypes.Begin, viewScanType, new Vector());
			}
			if (sidesToRepresent == PartSideTypes.End || sidesToRepresent == PartSideTypes.BeginAndEnd)
			{
				MoveDimensionsBasedOnSides(PartSideTypes.End, viewScanType, new Vector());
			}
		}

		/// <summary>
		/// For each dimension list of the scan direction, only the side's edges whose higher Z
		/// equals the greatest Z among those edges are dimensioned. Example: edges with Z pairs (0,
		/// 10), (10, 10) and (5, 8) give a top of 10, so the first two are drawn.
		/// </summary>
		private void MoveDimensionsBasedOnSides(PartSideTypes sideToMove, ViewScanType viewScanType, Vector correctionVector)
		{
			List<KeyValuePair<ViewScanType, List<EdgeDimension>>> keyPairList = null;
			keyPairList = shapeDimensions.FindAll(delegate(KeyValuePair<ViewScanType, List<EdgeDimension>> dim) { return dim.Key == viewScanType; });
			foreach (KeyValuePair<ViewScanType, List<EdgeDimension>> value in keyPairList)
			{
				List<EdgeDimension> edgeList = new List<EdgeDimension>();
				foreach (EdgeDimension edgeDimension in value.Value)
				{
					if (edgeDimension.EdgeAtPartSide == sideToMove)
						edgeList.Add(edgeDimension);
				}

				List<EdgeDimension> highestEdges = new List<EdgeDimension>();
				// Despite its name, minX collects the largest Z; it starts at double.MinValue so
				// that any edge raises it.
				double minX = double.MinValue;

				foreach (EdgeDimension edgeDimension in edgeList)
				{
					if (edgeDimension.PartEdge != null && edgeDimension.PartEdge.EdgeSegment != null)
					{
						double edgePoint1 = edgeDimension.PartEdge.EdgeSegment.Point1.Z;
						double edgePoint2 = edgeDimension.PartEdge.EdgeSegment.Point2.Z;
						if (Compare.GT(edgePoint1, minX))
							minX = edgePoint1;
						if (Compare.GT(edgePoint2, minX))
							minX = edgePoint2;
					}
				}

				foreach (EdgeDimension edgeDimension in edgeList)
				{
					if (edgeDimension.PartEdge != null && edgeDimension.PartEdge.EdgeSegment != null)
					{
						double edgePoint1 = edgeDimension.PartEdge.EdgeSegment.Point1.Z;
						double edgePoint2 = edgeDimension.PartEdge.EdgeSegment.Point2.Z;
						if (Compare.EQ(Math.Max(edgePoint1, edgePoint2), minX))
						{
							highestEdges.Add(edgeDimension);
						}
					}
				}

				foreach (EdgeDimension edgeDimension in highestEdges)
				{
					// Saw cut start and end take the edge's Point2 and Point1 in that order, after
					// CorrectEdgePointsOrder has arranged them for the side; the text is placed on
					// the left.
					ShapeDimensioner dimensioner = new ShapeDimensioner(
						this.graphicInterpreter)
					{
						DimensionParameters = this.dimensionShapeParameters,
						EdgeAtPartSide = edgeDimension.EdgeAtPartSide,
						SawCutStartPoint = edgeDimension.PartEdge.EdgeSegment.Point2,
						SawCutEndPoint = edgeDimension.PartEdge.EdgeSegment.Point1,
						CutFace = edgeDimension.EdgeFace,
						VirtualSawCutStartPoint = edgeDimension.SawEdge.EdgeSegment.Point2,
						VirtualSawCutEndPoint = edgeDimension.SawEdge.EdgeSegment.Point1,
						DimensionLinePlacing = edgeDimension.PartEdge.Placing,
						AngleTypeRepresentation = AngleRepresentation,
						AngleCutRepresentationAttributes = edgeDimension.AngleCutRepresentationAttributes,
						DimensionString = edgeDimension.CutLengthString,
						PlaceDimensionOnLeftSide = true,
						Font = textFont,
						LinePen = dimensionLinePen,
						HiddenLinePen = dashedLinePen,
						HatchedLinePen = hatchedLinePen,
						SawAnglePen = sawAnglePen,
						BevelAnglePen = bevelAnglePen,
						TextPen = textPen,
						CorrectionVector = correctionVector
					};
					dimensioner.Dimension(viewScanType);
				}
			}
		}

		/// <summary>
		/// Draws the dimensions of notches at the sides given.
		/// </summary>
		private void DrawNotchDimensions(ViewScanType scanType, PartSideTypes sidesToRepresent)
		{
			// With both ends shown, each side is dimensioned on its own; a single side value is
			// passed straight through.
			if (sidesToRepresent == PartSideTypes.BeginAndEnd)
			{
				DrawNotchDimensionsOnSide(scanType, PartSideTypes.Begin, new Vector());
				DrawNotchDimensionsOnSide(scanType, PartSideTypes.End, new Vector());
				return;
			}
			DrawNotchDimensionsOnSide(scanType, sidesToRepresent, new Vector());
		}

		private void DrawNotchDimensionsOnSide(ViewScanType scanType, PartSideTypes partSide, Vector correctionVector)
		{
			// Only Top and Bottom views get notch dimensions.
			if (scanType != ViewScanType.Top && scanType != ViewScanType.Bottom)
			{
				return;
			}
			List<KeyValuePair<ViewScanType, List<Notch>>> notchesOfView = null;
			if (partSide == PartSideTypes.Begin)
			{
				// The lookup uses the field viewScanType; PrepareGraphics passes the same value as
				// scanType.
				notchesOfView = beginNotches.FindAll(delegate(KeyValuePair<ViewScanType, List<Notch>> notches) { return notches.Key == this.viewScanType; });
			}
			else if (partSide == PartSideTypes.End)
			{
				notchesOfView = endNotches.FindAll(delegate(KeyValuePair<ViewScanType, List<Notch>> notches) { return notches.Key == this.viewScanType; });
			}
			// FindAll does not return null, so this guard triggers only for a side other than
			// Begin or End.
			if (notchesOfView == null)
			{
				return;
			}
			foreach (KeyValuePair<ViewScanType, List<Notch>> notches in notchesOfView)
			{
				if (notches.Value != null)
				{
					foreach (Notch notch in notches.Value)
					{
						if (notch.Validity)
						{
							this.sw.Restart();
							Solid notchSolid = notch.BooleanPart.GetSolid();
							this.sw.Stop();
							TimeMonitorManager.GetInstance().GetTimeMonitor(ResourceStringTable.LookupString(17895)).AddTimeToMonitoredIssue(ResourceStringTable.LookupString(17900), this.sw.Elapsed);
							// A notch whose top lies below the part top is dimensioned from the
							// bottom edge; otherwise it is dimensioned from the top.
							DimlinePlacingType placing = Compare.LT(notchSolid.MaximumPoint.Y, mainPartActualSolid.MaximumPoint.Y) ? DimlinePlacingType.Bottom : DimlinePlacingType.Top;
							// Only notches that reach at least the part's top Z are measured.
							if (Compare.GE(notchSolid.MaximumPoint.Z, mainPartActualSolid.MaximumPoint.Z))
							{
								CoordinateSystem topPlane = new CoordinateSystem(mainPartActualSolid.MaximumPoint, new Vector(1, 0, 0), new Vector(0, 1, 0));
								// Cuts 0.26 below the part top, the same inset
								// GetZCoordsOfOuterShape uses, so the plane passes through the
								// notch solid rather than touching its top face.
								Point sectionPoint = new Point(mainPartActualSolid.MaximumPoint) - new Vector(0, 0, 0.26);
								ArrayList intersections = pelnovel.Intersect.IntersectAllFaces(notchSolid, sectionPoint, sectionPoint + topPlane.AxisX.GetNormal() * 100, sectionPoint + topPlane.AxisY.GetNormal() * 100);
								if (intersections != null && intersections.Count > 0)
								{
									ArrayList notchContour = intersections[0] as ArrayList;
									AABB partBox = new AABB(mainPartActualSolid.MinimumPoint, mainPartActualSolid.MaximumPoint);
									DimensionNotch(notchContour, partBox, partSide, placing, correctionVector);
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Adds the horizontal and vertical dimensions of a notch contour.
		/// </summary>
		private void DimensionNotch(ArrayList notchContour, AABB partBox, PartSideTypes partSide, DimlinePlacingType placing, Vector correctionVector)
		{
			// Builds a horizontal dimension from the part end to the deepest notch point and a
			// vertical dimension for the notch depth. PointsComparer orders points along its
			// vector, so after a sort the last point is the farthest in that direction. Example:
			// begin side, top placing, part box X 0 to 1000 and Y -50 to 50, notch X 0 to 80 and Y
			// 20 to 50; the horizontal line runs from 0 to 80 at Y 50 and gives 80, and the
			// vertical line at X 80 runs from Y 50 to 20 and gives 30.
			if (notchContour == null || notchContour.Count <= 0 || partBox == null)
			{
				return;
			}
			double dimensionLineDistance = dimensionShapeParameters.DimensionLineDistance;
			LineSegment horizontalLine = new LineSegment();
			LineSegment verticalLine = new LineSegment();
			Vector sideDirection = partSide == PartSideTypes.Begin ? new Vector(1, 0, 0) : new Vector(-1, 0, 0);
			// Top placing sorts along -Y, so the first box point is the upper corner; bottom
			// placing sorts along +Y, so it is the lower corner.
			Vector placingDirection = placing == DimlinePlacingType.Top ? new Vector(0, -1, 0) : new Vector(0, 1, 0);
			PointsComparer sideComparer = new PointsComparer(sideDirection);
			PointsComparer placingComparer = new PointsComparer(placingDirection);
			Tools.GetBoundingBoxOfShape(notchContour);
			List<Point> contourPoints = ArrayListExtensions.ToGenericList<Point>(notchContour);
			contourPoints.Sort(sideComparer);
			// The horizontal line starts at the part end of the side: minimum X for begin, maximum
			// X for end.
			horizontalLine.Point1 = partSide == PartSideTypes.Begin ? new Point(partBox.MinPoint) : new Point(partBox.MaxPoint);
			horizontalLine.Point2 = new Point(contourPoints[contourPoints.Count - 1]);
			List<Point> boxPoints = new List<Point>() { partBox.MinPoint, partBox.MaxPoint };
			boxPoints.Sort(placingComparer);
			double dimensionY = boxPoints[0].Y;
			horizontalLine.Point1.Y = dimensionY;
			horizontalLine.Point2.Y = dimensionY;
			contourPoints.Sort(placingComparer);
			// The vertical line starts at the chosen box edge and ends at the contour point
			// farthest from it in Y.
			double verticalStartY = boxPoints[0].Y;
			double verticalEndY = contourPoints[contourPoints.Count - 1].Y;
			contourPoints.Sort(sideComparer);
			double verticalX = contourPoints[contourPoints.Count - 1].X;
			verticalLine.Point1 = new Point(verticalX, verticalStartY);
			verticalLine.Point2 = new Point(verticalX, verticalEndY);
			// The horizontal dimension is queued in PartDimensions with the correction vector
			// applied; the vertical one is drawn at once, offset outward by the dimension line
			// distance.
			AddHorizontalNotchDimension(horizontalLine.Point1, horizontalLine.Point2, partSide, placing, Math.Abs(horizontalLine.Point1.X - horizontalLine.Point2.X), correctionVector);
			DrawVerticalNotchDimension(verticalLine.Point1, verticalLine.Point2, Math.Sign(sideDirection.X) * dimensionLineDistance, partSide, Math.Abs(verticalLine.Point1.Y - verticalLine.Point2.Y), correctionVector);
		}

		/// <summary>
		/// Draws the width dimension of the shapes at the sides given.
		/// </summary>
		private void DrawShapeWidthDimensions(PartSideTypes partSideType)
		{
			// With both ends shown, only the begin outlines get a width dimension.
			if (partSideType == PartSideTypes.Begin)
			{
				DrawWidthDimensionsOfShapes(beamBeginShapeLocation, partSideType, viewScanType);
				return;
			}
			if (partSideType == PartSideTypes.End)
			{
				DrawWidthDimensionsOfShapes(beamEndShapeLocation, partSideType, viewScanType);
				return;
			}
			if (partSideType == PartSideTypes.BeginAndEnd)
			{
				DrawWidthDimensionsOfShapes(beamBeginShapeLocation, PartSideTypes.Begin, viewScanType);
			}
		}

		/// <summary>
		/// For each entry of the scan direction, the highest polygon is dimensioned with arrows of
		/// length 10; the text is the profile width or height for the scan direction, not a
		/// measured value.
		/// </summary>
		private void DrawWidthDimensionsOfShapes(List<KeyValuePair<ViewScanType, List<ArrayList>>> shapeAllList, PartSideTypes partSide, ViewScanType scanType)
		{
			if (shapeAllList == null || shapeAllList.Count <= 0)
			{
				return;
			}
			foreach (KeyValuePair<ViewScanType, List<ArrayList>> shapePairs in shapeAllList)
			{
				if (shapePairs.Key != scanType)
					continue;
				List<ArrayList> shapes = shapePairs.Value;
				if (shapes == null || shapes.Count <= 0)
					continue;
				ArrayList highestShape = Tools.GetHighestPolygon(shapes);
				DrawShapeWidthDimension(highestShape, partSide, 10, Precision.GetRoundedValueString(ProfileWidthOrHeight, PrecisionTypes.Length));
			}
		}

		/// <summary>
		/// Finds the place of the width dimension line over the shape and draws it.
		/// </summary>
		private void DrawShapeWidthDimension(ArrayList shape, PartSideTypes partSide, double arrowLength, string dimensionText)
		{
			// Places a vertical dimension across the outline. The default X is the box center. If
			// the convex hull has horizontal edges within 5 of the box top or bottom, X is taken
			// 0.618 of the way across the span those edges share at the begin, or 0.382 at the
			// end, and is then kept at least 30 from both box sides.
			if (shape == null || shape.Count <= 0 || !dimensionShapeParameters.DrawShapeDimensions)
			{
				return;
			}
			AABB shapeBox = Tools.GetBoundingBoxOfShape(shape);
			double dimensionX = (shapeBox.MinPoint.X + shapeBox.MaxPoint.X) * 0.5;
			List<Point> flatPoints = new List<Point>();
			foreach (object description in shape)
			{
				if (description.GetType().Equals(typeof(Point)))
				{
					Point point = description as Point;
					flatPoints.Add(new Point(point.X, point.Y, 0));
				}
			}
			// The convex hull of the flattened points removes recesses, so only outer edges are
			// tested.
			pelnovel.Geo.ConvexHull(ref flatPoints, true);
			ArrayList hullShape = new ArrayList();
			foreach (Point point in flatPoints)
			{
				hullShape.Add(point);
			}
			List<LineSegment> edges = Tools.ConvertShapePointsIntoEdgeLines(hullShape);
			double maxLeftX = double.MinValue;
			double minRightX = double.MaxValue;
			bool hasHorizontalEdge = false;
			foreach (LineSegment edge in edges)
			{
				if (Tools.IsSegmentHorizontal(edge))
				{
					double tolerance = 5;
					if (Compare.LE(Math.Abs(edge.Point1.Y - shapeBox.MinPoint.Y), tolerance) || Compare.LE(Math.Abs(edge.Point1.Y - shapeBox.MaxPoint.Y), tolerance))
					{
						hasHorizontalEdge = true;
						PointsComparer comparer = new PointsComparer(new Vector(1, 0, 0));
						List<Point> edgePoints = new List<Point>();
						edgePoints.Add(edge.Point1);
						edgePoints.Add(edge.Point2);
						edgePoints.Sort(comparer);
						LineSegment sortedEdge = new LineSegment(edgePoints[0], edgePoints[1]);
						// maxLeftX ends as the rightmost left end and minRightX as the leftmost
						// right end, so together they bound the X range that all such edges share.
						if (Compare.GT(sortedEdge.Point1.X, maxLeftX))
						{
							maxLeftX = sortedEdge.Point1.X;
						}
						if (Compare.LT(sortedEdge.Point2.X, minRightX))
						{
							minRightX = sortedEdge.Point2.X;
						}
					}
				}
			}
			if (hasHorizontalEdge)
			{
				double ratio = 0.618;
				if (partSide == PartSideTypes.End)
				{
					ratio = 1 - ratio;
				}
				// Example: edges from X 0 to 100 and from 20 to 120 give 20 and 100; at the begin
				// X is 20 + 80 * 0.618 = 69.44, and at the end 20 + 80 * 0.382 = 50.56.
				double candidateX = maxLeftX + Math.Abs(minRightX - maxLeftX) * ratio;
				dimensionX = candidateX;
				double minimalDistance = 30;
				// A candidate within 30 of a box side is moved 30 inside that side; in a box
				// narrower than 60 the second check wins, and X lands 30 left of the right side.
				if (Compare.LT(Math.Abs(candidateX - shapeBox.MinPoint.X), minimalDistance))
				{
					dimensionX = shapeBox.MinPoint.X + minimalDistance;
				}
				if (Compare.LT(Math.Abs(candidateX - shapeBox.MaxPoint.X), minimalDistance))
				{
					dimensionX = shapeBox.MaxPoint.X - minimalDistance;
				}
			}
			Point startPoint = new Point(dimensionX, shapeBox.MinPoint.Y, 0);
			Point endPoint = new Point(dimensionX, shapeBox.MaxPoint.Y, 0);
			LineSegment dimensionLine = new LineSegment(startPoint, endPoint);
			DrawWidthDimensionLine(dimensionLine, partSide, arrowLength, dimensionText);
		}

		/// <summary>
		/// Draws an arrow from each end toward the other, passing the arrow length and 0.618 of it
		/// as sizes, then places the text at the line's middle. Begin text is far-aligned, so it
		/// ends at the line on its left; end text starts at the line on its right.
		/// </summary>
		private void DrawWidthDimensionLine(LineSegment dimensionLine, PartSideTypes partSide, double arrowLength, string dimensionText)
		{
			if (dimensionLine == null || !dimensionShapeParameters.DrawShapeDimensions)
			{
				return;
			}
			graphicInterpreter.DrawSimpleArrow(dimensionLinePen, dimensionLine.Point1, dimensionLine.Point2, arrowLength, arrowLength * 0.618, Tools.PicturePurposeUsageOnlyView);
			graphicInterpreter.DrawSimpleArrow(dimensionLinePen, dimensionLine.Point2, dimensionLine.Point1, arrowLength, arrowLength * 0.618, Tools.PicturePurposeUsageOnlyView);
			Point textPoint = new Point(dimensionLine.Point1.X, (dimensionLine.Point1.Y + dimensionLine.Point2.Y) * 0.5, 0);
			StringFormat format = new StringFormat();
			format.LineAlignment = StringAlignment.Center;
			format.Alignment = StringAlignment.Center;
			if (partSide == PartSideTypes.Begin)
			{
				format.Alignment = StringAlignment.Far;
			}
			else if (partSide == PartSideTypes.End)
			{
				format.Alignment = StringAlignment.Near;
			}
			graphicInterpreter.DrawString(dimensionText, textFont, textPen.Brush, textPoint, format, Tools.PicturePurposeUsageOnlyView);
		}

		/// <summary>
		/// Draws the sloped edges between shapes.
		/// </summary>
		private void DrawTheDividersOfShapes(List<ArrayList> shapes, PartSideTypes sidesToRepresent, ViewScanType scanType, int width, int height, Pen pen, Vector correctionVector)
		{
			// Walks the shapes in list order and draws the first sloped edge of a shape only when
			// its sloped edges do not reach past the farthest point seen so far toward the part
			// end; a shape that reaches further becomes the new limit and gets no line. Example at
			// the begin, with sloped edge boxes starting at X 10, 25 and 5: the first sets the
			// limit to 10, the second is drawn, and the third sets the limit to 5.
			double limitX = double.MaxValue;
			if (sidesToRepresent == PartSideTypes.End)
			{
				limitX = double.MinValue;
			}
			foreach (ArrayList shape in shapes)
			{
				List<LineSegment> slopedEdges = Tools.FindSlopedEdgesMostOnSide(shape, sidesToRepresent);
				if (slopedEdges.Count > 0)
				{
					AABB edgesBox = Tools.GetBoundingBoxOfLineSegments(slopedEdges);
					if (sidesToRepresent == PartSideTypes.Begin)
					{
						if (Compare.LE(edgesBox.MinPoint.X, limitX))
						{
							limitX = edgesBox.MinPoint.X;
						}
						else
						{
							DrawCorrectedLine(slopedEdges[0].Point1, slopedEdges[0].Point2, width, height, pen, correctionVector, Tools.PicturePurposeUsageAll);
						}
					}
					else if (sidesToRepresent == PartSideTypes.End)
					{
						if (Compare.GE(edgesBox.MaxPoint.X, limitX))
						{
							limitX = edgesBox.MaxPoint.X;
						}
						else
						{
							DrawCorrectedLine(slopedEdges[0].Point1, slopedEdges[0].Point2, width, height, pen, correctionVector, Tools.PicturePurposeUsageAll);
						}
					}
				}
			}
		}

		/// <summary>
		/// A null correction vector counts as zero; nothing is drawn without an interpreter.
		/// </summary>
		private void DrawCorrectedLine(Point startPoint, Point endPoint, int width, int height, Pen pen, Vector correctionVector, List<PictureContentPurposeType> purpose)
		{
			if (graphicInterpreter != null)
			{
				if (correctionVector == null)
				{
					correctionVector = new Vector();
				}
				graphicInterpreter.DrawLine(pen, startPoint + correctionVector, endPoint + correctionVector, purpose);
			}
		}

		/// <summary>
		/// Draws the notches at the sides given.
		/// </summary>
		private void DrawNotches(PartSideTypes partSideType)
		{
			if (partSideType == PartSideTypes.Begin || partSideType == PartSideTypes.BeginAndEnd)
			{
				DrawNotchShapes(beginNotches, partSideType, viewScanType, new Vector());
			}
			if (partSideType == PartSideTypes.End || partSideType == PartSideTypes.BeginAndEnd)
			{
				DrawNotchShapes(endNotches, partSideType, viewScanType, new Vector());
			}
		}

		/// <summary>
		/// Each valid notch of the scan direction is outlined with a new dashed pen in the part
		/// outline color.
		/// </summary>
		private void DrawNotchShapes(List<KeyValuePair<ViewScanType, List<Notch>>> notchesList, PartSideTypes partSide, ViewScanType scanType, Vector correctionVector)
		{
			if (notchesList == null || notchesList.Count <= 0)
			{
				return;
			}
			foreach (KeyValuePair<ViewScanType, List<Notch>> notches in notchesList)
			{
				if (notches.Key != scanType)
					continue;
				if (notches.Value.Count > 0)
				{
					foreach (Notch notch in notches.Value)
					{
						if (notch.Validity)
						{
							Pen notchPen = new Pen(partShapePen.Color);
							notchPen.DashStyle = DashStyle.Dash;
							DrawAPolygon(new ArrayList(notch.Shape), PictureWidth, PictureHeight, notchPen, correctionVector);
						}
					}
				}
			}
		}

		/// <summary>
		/// Outlines are drawn at their stored positions with a zero correction vector; any other
		/// side value draws nothing.
		/// </summary>
		private void DrawExportShape(PartSideTypes partSideType)
		{
			//Begin side is in usage
			if (partSideType == PartSideTypes.Begin)
			{
				DrawAllShapes(beamBeginShapeLocation, PartSideTypes.Begin, viewScanType, new Vector());
				return;
			}

			//End side is in usage
			if (partSideType == PartSideTypes.End)
			{
				DrawAllShapes(beamEndShapeLocation, PartSideTypes.End, viewScanType, new Vector());
				return;
			}

			//Both sides are in usage (Begin first draw and then End!)
			if (partSideType == PartSideTypes.BeginAndEnd)
			{
				DrawAllShapes(beamBeginShapeLocation, PartSideTypes.Begin, viewScanType, new Vector());
				DrawAllShapes(beamEndShapeLocation, PartSideTypes.End, viewScanType, new Vector());
			}
		}

		/// <summary>
		/// Draws the lines separating begin and end shapes.
		/// </summary>
		private void DrawSeparateLines()
		{
			foreach (LineSegment separateLine in separateLines)
			{
				double lineLength = Tekla.Structures.Geometry3d.Distance.PointToPoint(separateLine.Point1, separateLine.Point2);
				Vector direction = new Vector(separateLine.Point2 - separateLine.Point1);
				direction.Normalize();
				Point extendedEnd = separateLine.Point2 + direction * lineLength * 0.1;
				Point extendedStart = separateLine.Point1 - direction * lineLength * 0.1;
				Pen dashedPen = new Pen(hiddenLinePenShape.Brush);
				dashedPen.DashStyle = DashStyle.Dash;
				Vector correctionVector = new Vector();
				DrawCorrectedLine(extendedEnd, extendedStart, PictureWidth, PictureHeight, dashedPen, correctionVector, Tools.PicturePurposeUsageOnlyView);
			}
		}

		/// <summary>
		/// A single outline is filled and outlined on its own, hatched when it is a profile
		/// section. With several outlines, those from index Count - 1 down to 1 are filled with the
		/// up color first, and the outline at index 0, from the highest section height that
		/// produced a loop, is filled with the down color last so it sits on top; the sloped
		/// dividers follow.
		/// </summary>
		void DrawAllShapes(List<KeyValuePair<ViewScanType, List<ArrayList>>> shapeAllList, PartSideTypes sidesToRepresent, ViewScanType scanType, Vector correctionVector)
		{
			if (shapeAllList == null || shapeAllList.Count <= 0)
			{
				return;
			}
			foreach (KeyValuePair<ViewScanType, List<ArrayList>> shapePairs in shapeAllList)
			{
				if (shapePairs.Key != scanType)
					continue;
				if (shapePairs.Value.Count <= 0)
					continue;

				if (shapePairs.Value.Count == 1)
				{
					if (shapePairs.Key == ViewScanType.Profile)
					{
						HatchStyle hatchStyCurr = HatchStyle.BackwardDiagonal;
						if (isMirrored)
						{
							hatchStyCurr = HatchStyle.ForwardDiagonal;
						}

						DrawHatchFillPolygonShape(shapePairs.Value[0], PictureWidth, PictureHeight, downPen, hatchedLinePen, hatchStyCurr, correctionVector);
					}
					else
					{
						DrawPolygonFilledShape(shapePairs.Value[0], PictureWidth, PictureHeight, downPen, correctionVector);
					}
					DrawAPolygon(shapePairs.Value[0], PictureWidth, PictureHeight, hiddenLinePenShape, correctionVector);
					continue;
				}

				for (int iii = shapePairs.Value.Count - 1; iii >= 1; iii--)
				{
					DrawPolygonFilledShape(shapePairs.Value[iii], PictureWidth, PictureHeight, upPen, correctionVector);
					DrawAPolygon(shapePairs.Value[iii], PictureWidth, PictureHeight, hiddenLinePenShape, correctionVector);
				}

				DrawPolygonFilledShape(shapePairs.Value[0], PictureWidth, PictureHeight, downPen, correctionVector);
				DrawAPolygon(shapePairs.Value[0], PictureWidth, PictureHeight, hiddenLinePenShape, correctionVector);

				DrawTheDividersOfShapes(shapePairs.Value, sidesToRepresent, scanType, PictureWidth, PictureHeight, dashedLinePen, correctionVector);
			}
		}

		/// <summary>
		/// Draws the edges returned by ConvertShapePointsIntoEdgeLines for every picture purpose.
		/// </summary>
		private void DrawAPolygon(ArrayList shape, int width, int height, Pen pen, Vector correctionVector)
		{
			if (shape != null && graphicInterpreter != null)
			{
				foreach (LineSegment edge in Tools.ConvertShapePointsIntoEdgeLines(shape))
				{
					DrawCorrectedLine(edge.Point1, edge.Point2, width, height, pen, correctionVector, Tools.PicturePurposeUsageAll);
				}
			}
		}

		private void DrawPolygonFilledShape(ArrayList shape, int width, int height, Pen fillPen, Vector correctionVector)
		{
			DrawHatchFillPolygonShape(shape, width, height, fillPen, null, HatchStyle.Horizontal, correctionVector);
		}

		/// <summary>
		/// Entries that are not points are skipped, and each point is moved by the correction
		/// vector. Without a hatch pen the fill is solid in the fill pen's color; with one, the
		/// hatch lines take the hatch pen's color over a background in the fill pen's color.
		/// </summary>
		private void DrawHatchFillPolygonShape(ArrayList shape, int width, int height, Pen fillPen, Pen hatchPen, HatchStyle hatchStyle, Vector correctionVector)
		{
			if (shape == null || graphicInterpreter == null)
			{
				return;
			}
			List<Point> points = new List<Point>();
			foreach (object description in shape)
			{
				Point point = description as Point;
				if (point != null)
				{
					points.Add(point + correctionVector);
				}
			}
			Brush brush = new SolidBrush(fillPen.Color);
			if (hatchPen != null)
			{
				brush.Dispose();
				brush = new HatchBrush(hatchStyle, hatchPen.Color, fillPen.Color);
			}
			graphicInterpreter.DrawFillPolygon(brush, points, Tools.PicturePurposeUsageAll);
		}

		/// <summary>
		/// Draws a vertical dimension with arrow, border lines and text.
		/// </summary>
		private void DrawVerticalDimension(DimensionPresentation dimension, Vector direction, double offsetX, AABB area)
		{
			// The dimension line is moved offsetX along X, and extension lines run from the
			// measured points to just past it by the border extra length in the direction's sign.
			// Example: measured X 80, offsetX 10, extra length 3 and direction +X put the arrow at
			// X 90 and the extension lines from X 80 to 93.
			Point startPoint = new Point(dimension.StartPoint.X + offsetX, dimension.StartPoint.Y);
			Point endPoint = new Point(dimension.EndPoint.X + offsetX, dimension.EndPoint.Y);
			Point startBorderPoint = new Point(startPoint.X + direction.X * dimensionShapeParameters.DimensionLineBorderLineExtraLength, startPoint.Y);
			Point endBorderPoint = new Point(endPoint.X + direction.X * dimensionShapeParameters.DimensionLineBorderLineExtraLength, endPoint.Y);
			// The text is placed past the border line extension by the extra space plus one font
			// height, both along direction. It does not overlap the arrow.
			double textX = startPoint.X + direction.X * dimensionShapeParameters.DimensionValueExtraSpaceOverDimensionLine + direction.X * dimension.TextFont.GetHeight();
			double textY = (startPoint.Y + endPoint.Y) * 0.5;
			StringFormat format = new StringFormat();
			format.LineAlignment = StringAlignment.Center;
			// A negative direction right-aligns the text, so it extends from its anchor toward -X.
			if (!Compare.GE(direction.X, 0))
			{
				format.Alignment = StringAlignment.Far;
			}
			else
			{
				format.Alignment = StringAlignment.Near;
			}
			double arrowSize = 5;
			double lineWidth = 1;
			SolidBrush arrowBrush = new SolidBrush(dimension.LinePen.Color);
			graphicInterpreter.DrawFillArrow(arrowBrush, startPoint, endPoint, lineWidth, arrowSize, arrowSize, Tools.PicturePurposeUsageOnlyView);
			graphicInterpreter.DrawLine(dimension.LinePen, dimension.StartPoint, startBorderPoint, Tools.PicturePurposeUsageOnlyView);
			graphicInterpreter.DrawLine(dimension.LinePen, dimension.EndPoint, endBorderPoint, Tools.PicturePurposeUsageOnlyView);
			graphicInterpreter.DrawString(dimension.DimensionString, dimension.TextFont, dimension.TextPen.Brush, new Point(textX, textY), format, Tools.PicturePurposeUsageOnlyView);
		}

		/// <summary>
		/// Moves the outer edge of a shape to the working area width measured from the operation start point.
		/// </summary>
		private void StretchShapeToWorkingArea(ref ArrayList shape, PartSideTypes partSide, double width)
		{
			// Moves every point lying on the outer box edge, the right edge for begin and the left
			// edge for end, to the working area width measured from the operation start. Example
			// at the begin: operation start X 0, width 300 and a shape from X -20 to 61 move the
			// points at X 61 to X 300. The list is changed in place.
			if (shape == null)
			{
				return;
			}
			double edgeX = 0;
			AABB shapeBox = Tools.GetBoundingBoxOfShape(shape);
			if (partSide == PartSideTypes.Begin)
			{
				edgeX = shapeBox.MaxPoint.X;
			}
			else if (partSide == PartSideTypes.End)
			{
				edgeX = shapeBox.MinPoint.X;
			}
			for (int ii = 0; ii < shape.Count; ii++)
			{
				Point point = shape[ii] as Point;
				double newX = point.X;
				if (Compare.EQ(point.X, edgeX))
				{
					if (partSide == PartSideTypes.Begin)
					{
						newX = partOperationStartPointAtBegin.X + width;
					}
					else if (partSide == PartSideTypes.End)
					{
						newX = partOperationStartPointAtEnd.X - width;
					}
					shape[ii] = new Point(newX, point.Y, point.Z);
				}
			}
		}

		/// <summary>
		/// Switches between angle of beam and angle of saw cut.
		/// </summary>
		/// <param name="representationAngle"></param>
		/// <returns></returns>
		private double GetAngleDependingOnAngleRepresentation(double representationAngle)
		{
			//angle depending on current view 
			double returnValue = representationAngle;
			if (AngleRepresentation == AngleType.AngleOfBeam)
			{
				if (Compare.GT(representationAngle, 90))
				{
					returnValue = Math.Abs(representationAngle - 180);
				}
			}
			else if (AngleRepresentation == AngleType.AngleOfCut)
			{
				returnValue = Math.Abs(representationAngle - 90);
			}
			return returnValue;
		}

		/// <summary>
		/// Creates edge dimensions of the cut faces at begin and end.
		/// </summary>
		private void CreateShapeDimensions(ViewScanType scanType)
		{
			// Begin dimensions are added before end dimensions; each side adds its entry only if
			// it found edges.
			CreateShapeDimensionsOnSide(PartSideTypes.Begin, scanType);
			CreateShapeDimensionsOnSide(PartSideTypes.End, scanType);
		}

		/// <summary>
		/// Keeps the supported cut faces at this side's end that meet the part's top face plane,
		/// dimensions their top edge, and derives the saw edge from the solid and both operation
		/// start points. The cut length is the saw edge's X span; for example, a saw edge from X 0
		/// to 35 gives 35.
		/// </summary>
		private void CreateShapeDimensionsOnSide(PartSideTypes partSide, ViewScanType scanType)
		{
			List<List<Point>> cutPlanes = partGeometry.CutPlanesPartFaces;
			List<EdgeDimension> edgeDimensions = new List<EdgeDimension>();
			List<List<Point>> sideFaces = GetCutFacesAtSide(cutPlanes, partSide);
			Tools.RemoveNotSupportedCutFaces(ref sideFaces);
			foreach (List<Point> face in sideFaces)
			{
				if (!Tools.IsFaceConnectedWithPartTopFacePlane(face, mainPart))
					continue;
				LineSegment edge = Tools.GetEdgeConnectedWithPartTopFacePlane(face, mainPart);
				if (edge == null)
					continue;
				DimensionedSegment dimensionedSegment = new DimensionedSegment();
				dimensionedSegment.EdgeSegment = edge;
				// The edge lies on the top face, so Top is recorded as a coincident view side
				// before the others are added.
				dimensionedSegment.CoincidentalPartViewSides.Add(ViewScanType.Top);
				Tools.SetCoincidentalSidesAttributesToEdge(edge, mainPart, ref dimensionedSegment);
				Tools.CorrectEdgePointsOrder(ref dimensionedSegment, partSide);
				EdgeDimension edgeDimension = new EdgeDimension(partSide, NumberOfDecimals);
				edgeDimension.EdgeFace = face;
				edgeDimension.PartEdge = dimensionedSegment;
				// Notches must already be found, because they are matched to the edge face here.
				AssignNotchesToEdge(edgeDimension);
				edgeDimension.CountSawEdgePoints(mainPartActualSolid, partGeometry.OperationStartPointAtBegin, partGeometry.OperationStartPointAtEnd);
				double cutLength = Math.Abs(edgeDimension.SawEdge.EdgeSegment.Point1.X - edgeDimension.SawEdge.EdgeSegment.Point2.X);
				edgeDimension.CutLength = cutLength;
				edgeDimensions.Add(edgeDimension);
			}
			if (edgeDimensions.Count > 0)
			{
				shapeDimensions.Add(new KeyValuePair<ViewScanType, List<EdgeDimension>>(scanType, edgeDimensions));
			}
		}

		/// <summary>
		/// Each face is tested on a copy because the filter edits the list it is given; the
		/// original face is kept whole when the filter leaves any point, judged against the solid's
		/// X limits for this side.
		/// </summary>
		private List<List<Point>> GetCutFacesAtSide(List<List<Point>> faces, PartSideTypes partSide)
		{
			List<List<Point>> ret = new List<List<Point>>();
			if (faces != null)
			{
				foreach (List<Point> face in faces)
				{
					List<Point> facePoints = new List<Point>(face);
					Tools.FilterPointsInLowerDistanceFromSide(ref facePoints, pelnovel.Constants.CS_EPSILON, mainPartActualSolid.MinimumPoint.X, mainPartActualSolid.MaximumPoint.X, partSide);
					if (facePoints.Count > 0)
					{
						ret.Add(face);
					}
				}
			}
			return ret;
		}

		/// <summary>
		/// Calculates shape of a part in the given scan direction at the given side.
		/// </summary>
		private List<ArrayList> CalculateTrimmingShape(ViewScanType scanType, PartSideTypes partSide)
		{
			// Cuts the solid in the scan direction's view plane at each height from
			// GetZCoordsOfOuterShape, top first, and returns every loop found, so one height can
			// give several loops. The heights are also stored as beginZCoords or endZCoords.
			List<ArrayList> listOfShapes = new List<ArrayList>();
			bool isNegativeMirror;
			CoordinateSystem coordSystem = PartGeometry.GetViewCoordSystem(scanType, mainPart, out isNegativeMirror);
			SetPlane setPlane = new SetPlane(new Model());
			setPlane.Begin(coordSystem);
			List<double> zValues = GetZCoordsOfOuterShape(scanType, partSide);
			if (partSide == PartSideTypes.Begin)
			{
				beginZCoords = zValues;
			}
			else if (partSide == PartSideTypes.End)
			{
				endZCoords = zValues;
			}
			Point beginPoint = null;
			Point midPoint = null;
			Point endPoint = null;
			// The solid is refetched in the view plane so that the Y limits used below are in view
			// coordinates.
			GetActualSolidMainPart();

			foreach (double zValue in zValues)
			{
				// The plane through these points is horizontal at zValue and spans the solid's Y
				// range.
				beginPoint = new Point(0, mainPartActualSolid.MinimumPoint.Y, zValue);
				midPoint = new Point(100, mainPartActualSolid.MinimumPoint.Y, zValue);
				endPoint = new Point(100, mainPartActualSolid.MaximumPoint.Y, zValue);

				List<List<Point>> shapePart = TransformShapeToFaceLoops(beginPoint, midPoint, endPoint);
				if (shapePart != null)
				{
					foreach (List<Point> shapeLoop in shapePart)
					{
						ArrayList polyForShape = new ArrayList(shapeLoop);
						listOfShapes.Add(polyForShape);
					}
				}
			}
			setPlane.End();
			return listOfShapes;
		}

		/// <summary>
		/// Cuts a polygon along a line. The line's two points plus the polygon points on the kept
		/// side form a convex region, and the intersection of that region with the polygon is
		/// returned. Points below the line are kept when measureBegin is true, points above it
		/// otherwise. Null input or no intersection gives an empty list.
		/// </summary>
		private ArrayList ResetPolygonValuesUntilMostLeftBoundary(ArrayList shape, LineSegment edgeLine, bool measureBegin)
		{
			ArrayList ret = new ArrayList();
			if (shape != null && edgeLine != null)
			{
				Point tempPoint = edgeLine.Point1;
				Point tempPoint2 = edgeLine.Point2;
				//sort points
				if (Compare.LT(tempPoint.Y, tempPoint2.Y))
				{
					tempPoint = edgeLine.Point2;
					tempPoint2 = edgeLine.Point1;
				}
				List<Point> pointsAbove = new List<Point>();//points above line given
				List<Point> pointsBelow = new List<Point>();//points below line given
				//Get points in  shape divided
				Tools.GetPolygonPointsDividedByLine(ArrayListExtensions.ToGenericList<Point>(shape), new Line(tempPoint, tempPoint2), ref pointsAbove, ref pointsBelow);

				//all points for a new cutted polygon
				List<Point> points = new List<Point>();
				points.Add(tempPoint);
				points.Add(tempPoint2);
				if (measureBegin)
				{
					points.AddRange(pointsBelow); //get shape in begin
				}
				else
				{
					points.AddRange(pointsAbove); //get shape in end
				}

				//sort points list of to fit neatly as a convex hull
				pelnovel.Geo.ConvexHull(ref points, true);

				Polygon polygonOne = new Polygon();
				polygonOne.Points.AddRange(shape);

				Polygon polygon2 = new Polygon();
				polygon2.Points.AddRange(points);

				PolygonOperation anOperation = new PolygonOperation();

				List<PolygonOperation.PolygonWithHoles> listWithHoles = anOperation.PolygonOperations(polygonOne, polygon2, PolygonOperation.PolygonOperationsEnum.INTERSECT);

				if (listWithHoles != null && listWithHoles.Count > 0)
				{
					Polygon dividedShape = listWithHoles[0].contourPolygon;
					if (dividedShape != null)
					{
						ret = dividedShape.Points;
					}
				}
			}
			return ret;
		}

		/// <summary>
		/// Gets the profile section shapes at the given side.
		/// </summary>
		private List<ArrayList> GetProfileShapes(PartSideTypes partSide)
		{
			// Sections the solid across its length in the profile plane. The begin section is at
			// minus half the length plus the longest start operation, the end section at half the
			// length minus the longest end operation, and a picture of both ends uses the middle.
			// Example: a length of 1000 and a start operation of 50 give a begin section at Z
			// -450.
			List<ArrayList> ret = new List<ArrayList>();
			bool isNegativeMirroring;
			CoordinateSystem profileCoordSystem = PartGeometry.GetViewCoordSystem(ViewScanType.Profile, mainPart, out isNegativeMirroring);
			SetPlane sp = new SetPlane(new Model());
			sp.Begin(profileCoordSystem);
			GetActualSolidMainPart();
			double sectionZ = 0;
			if (partSide == PartSideTypes.Begin)
			{
				sectionZ = -1 * (partWidthDirectionLength * 0.5) + longestOperationAtStartPart;
			}
			else if (partSide == PartSideTypes.End)
			{
				sectionZ = partWidthDirectionLength * 0.5 - longestOperationAtEndPart;
			}
			else if (partSide == PartSideTypes.BeginAndEnd)
			{
				sectionZ = 0;
			}
			Point beginPoint = new Point(0, 0, sectionZ);
			Point midPoint = new Point(1, 0, sectionZ);
			Point endPoint = new Point(0, 1, sectionZ);
			foreach (List<Point> shapeLoop in TransformShapeToFaceLoops(beginPoint, midPoint, endPoint))
			{
				ArrayList polyForShape = new ArrayList(shapeLoop);
				ret.Add(polyForShape);
			}
			sp.End();
			return ret;
		}

		/// <summary>
		/// Gets all z coordinates needed to draw outer part shapes.
		/// </summary>
		private List<double> GetZCoordsOfOuterShape(ViewScanType scanType, PartSideTypes partSide)
		{
			// Collects section heights from the unique Z values of the side's cut faces. A height
			// equal to the solid's top or bottom is moved 0.26 inward so the plane cuts material;
			// a height on a face cut by a notch is moved 0.26 away from the notch solid. Example
			// with a solid from Z -50 to 50: a point at 50 gives 49.74.
			List<double> ret = new List<double>();
			double sectionInset = 0.26;
			List<List<Point>> notchFaces = GetAllPartFacesWithNotchesCutByBooleans(partSide);
			List<Notch> listOfBooleans = ListBooleanParts(partSide, this.mainPart, partGeometry.Solid);
			List<Point> sortedPoints = Tools.GetSortedPointsFromFacesWithUniqueCoordZ(notchFaces);
			// Top and bottom are taken from the geometry's solid box, not from
			// mainPartActualSolid.
			double lastPointZ = partGeometry.SolidBbox.MaxPoint.Z;
			double firstPointZ = partGeometry.SolidBbox.MinPoint.Z;

			foreach (Point p in sortedPoints)
			{
				double zCoord = p.Z;
				if (Compare.EQ(zCoord, lastPointZ))
					zCoord -= sectionInset;
				if (Compare.EQ(zCoord, firstPointZ))
					zCoord += sectionInset;

				foreach (Notch booleanPart in listOfBooleans)
				{
					if (booleanPart.BooleanPart != null)
					{
						this.sw.Restart();
						Solid tempSolid = booleanPart.BooleanPart.GetSolid();
						this.sw.Stop();
						TimeMonitorManager.GetInstance().GetTimeMonitor(ResourceStringTable.LookupString(17895)).AddTimeToMonitoredIssue(ResourceStringTable.LookupString(17900), this.sw.Elapsed);
						if (booleanPart.PartFacesCutByNotch != null && booleanPart.BooleanPart != null)
						{
							foreach (List<Point> pointsFace in booleanPart.PartFacesCutByNotch)
							{
								// Only points that lie on, and within, a face this notch cuts are
								// shifted.
								if (Tools.IsPointOnPlane(p, new GeometricPlane(Tools.GetFaceCoordSystem(pointsFace))) && Tools.IsPointInsideTheFace(pointsFace, p))
								{
									if (!Compare.EQ(p.Z, lastPointZ) && !Compare.EQ(p.Z, firstPointZ))
									{
										// A notch that ends at this height from below moves the
										// section up; one that starts here and rises moves it
										// down.
										if (Compare.LT(tempSolid.MinimumPoint.Z, p.Z) && Compare.EQ(tempSolid.MaximumPoint.Z, p.Z))
										{
											zCoord += sectionInset;
										}
										if (Compare.GT(tempSolid.MaximumPoint.Z, p.Z) && Compare.EQ(tempSolid.MinimumPoint.Z, p.Z))
										{
											zCoord -= sectionInset;
										}
									}
								}
							}
						}
					}
				}
				ret.Add(zCoord);
			}
			// Both near-boundary sections are always added once, even when no face point produced
			// them. This guarantees at least two Z values, which FindNotches needs.
			if (!ret.Contains(lastPointZ - sectionInset))
				ret.Add(lastPointZ - sectionInset);
			if (!ret.Contains(firstPointZ + sectionInset))
				ret.Add(firstPointZ + sectionInset);
			// The list ends up in descending Z, so the first element is the top section and the
			// last is the bottom one. Both FindNotches and the begin/end shape stacking depend on this
			// order.
			ret.Sort();
			ret.Reverse();
			return ret;
		}

		/// <summary>
		/// Gets the z coordinates of sections which differ by their area.
		/// </summary>
		private List<double> GetZCoordsOfOuterShapes(ViewScanType scanType, PartSideTypes partSide)
		{
			// Keeps one height per distinct section area among sections taller than 1.5. When a
			// repeated area appears after an outline has pushed the side limit further out, the
			// stored height is replaced by the new one. Example: area 500 at Z 40 and area 500
			// again at Z 10, where Z 10 reaches further left at the begin, leave Z 10.
			List<double> ret = new List<double>();
			List<KeyValuePair<double, double>> tempStorage = new List<KeyValuePair<double, double>>();
			AABB tempBbox = new AABB(new Point(double.MaxValue, 0, 0), new Point(double.MinValue, 0, 0));
			bool found = false;
			bool extended = false;
			double comparedX = 0;
			double currentX = 0;
			double sectionArea = 0;
			double sectionHeight = 0;
			double sectionMinX = 0;
			double sectionMaxX = 0;
			double minimalHeight = 1.5;

			foreach (double zCoord in GetZCoordsOfOuterShape(scanType, partSide))
			{
				found = false;
				GetSectionMetrics(zCoord, ref sectionHeight, ref sectionMinX, ref sectionMaxX, ref sectionArea);
				if (Compare.GT(sectionHeight, minimalHeight))
				{
					if (partSide == PartSideTypes.Begin)
					{
						currentX = sectionMinX;
						comparedX = tempBbox.MinPoint.X;
						if (Compare.LT(currentX, comparedX))
						{
							tempBbox.MinPoint.X = currentX;
							extended = true;
						}
					}
					if (partSide == PartSideTypes.End)
					{
						currentX = sectionMaxX;
						comparedX = tempBbox.MaxPoint.X;
						if (Compare.GT(currentX, comparedX))
						{
							tempBbox.MaxPoint.X = currentX;
							extended = true;
						}
					}
					for (int ii = 0; ii < tempStorage.Count; ii++)
					{
						KeyValuePair<double, double> stored = tempStorage[ii];
						if (Compare.EQ(stored.Value, sectionArea))
						{
							found = true;
							if (extended)
							{
								tempStorage.RemoveAt(ii);
								tempStorage.Add(new KeyValuePair<double, double>(zCoord, sectionArea));
							}
						}
					}
					if (!found)
					{
						tempStorage.Add(new KeyValuePair<double, double>(zCoord, sectionArea));
					}
				}
			}
			foreach (KeyValuePair<double, double> stored in tempStorage)
			{
				ret.Add(stored.Key);
			}
			return ret;
		}

		/// <summary>
		/// Gets height, x limits and area of the part section at the given z coordinate.
		/// </summary>
		private void GetSectionMetrics(double zCoord, ref double height, ref double minX, ref double maxX, ref double area)
		{
			// Height is the tallest loop's Y span, the X limits cover all loops and the area is
			// their sum. With no loops, height and area are 0, and minX and maxX stay at
			// double.MaxValue and double.MinValue.
			height = 0;
			area = 0;
			minX = double.MaxValue;
			maxX = double.MinValue;
			Point beginPoint = new Point(0, 0, zCoord);
			Point midPoint = new Point(100, 0, zCoord);
			Point endPoint = new Point(0, 100, zCoord);
			List<List<Point>> shapePart = TransformShapeToFaceLoops(beginPoint, midPoint, endPoint);
			if (shapePart != null)
			{
				foreach (List<Point> shapeLoop in shapePart)
				{
					AABB loopBox = Tools.GetBoundingBoxOfShape(new ArrayList(shapeLoop));
					height = Math.Max(Math.Abs(loopBox.MaxPoint.Y - loopBox.MinPoint.Y), height);
					minX = Math.Min(loopBox.MinPoint.X, minX);
					maxX = Math.Max(loopBox.MaxPoint.X, maxX);
					Polygon loopPolygon = new Polygon();
					loopPolygon.Points = new ArrayList(shapeLoop);
					area = area + PolygonOperation.SummaryPolygonArea2D(loopPolygon);
				}
			}
		}

		/// <summary>
		/// Gets the z coordinates of faces where sections differ by their height.
		/// </summary>
		private List<double> GetZCoordsFromFaces(List<List<Point>> faces, PartSideTypes partSide)
		{
			// Cuts the solid at each unique face height, top first, and keeps one height per
			// distinct loop height among loops with positive area; an equal height is stored again
			// with the new Z when the loop is marked as further toward the side.
			List<double> ret = new List<double>();
			List<KeyValuePair<double, double>> tempStorage = new List<KeyValuePair<double, double>>();
			if (faces != null)
			{
				AABB tempBbox = new AABB(new Point(double.MaxValue, 0, 0), new Point(double.MinValue, 0, 0));
				List<double> uniqueZCoords = Tools.GetUniqueZCoordFromFaces(faces);
				uniqueZCoords.Sort();
				uniqueZCoords.Reverse();
				foreach (double zCoord in uniqueZCoords)
				{
					Point beginPoint = new Point(0, 0, zCoord);
					Point midPoint = new Point(100, 0, zCoord);
					Point endPoint = new Point(0, 100, zCoord);
					List<List<Point>> shapePart = TransformShapeToFaceLoops(beginPoint, midPoint, endPoint);
					if (shapePart != null)
					{
						foreach (List<Point> shapeLoop in shapePart)
						{
							if (shapeLoop != null)
							{
								AABB loopBox = Tools.GetBoundingBoxOfShape(new ArrayList(shapeLoop));
								if (PolygonOperation.SummaryPolygonArea2D(new Polygon() { Points = new ArrayList(shapeLoop) }) > 0)
								{
									double loopHeight = Math.Abs(loopBox.MaxPoint.Y - loopBox.MinPoint.Y);
									bool isFurther = false;
									double comparedX = 0;
									if (partSide == PartSideTypes.Begin)
									{
										double loopX = loopBox.MinPoint.X;
										comparedX = tempBbox.MinPoint.X;
										if (Compare.LT(loopX, comparedX))
										{
											isFurther = true;
										}
									}
									if (partSide == PartSideTypes.End)
									{
										double loopX = loopBox.MaxPoint.X;
										comparedX = tempBbox.MaxPoint.X;
										if (Compare.GT(loopX, comparedX))
										{
											isFurther = true;
										}
									}
									bool found = false;
									for (int ii = 0; ii < tempStorage.Count; ii++)
									{
										KeyValuePair<double, double> stored = tempStorage[ii];
										if (Compare.EQ(stored.Value, loopHeight))
										{
											found = true;
											if (isFurther)
											{
												tempStorage.RemoveAt(ii);
												tempStorage.Add(new KeyValuePair<double, double>(zCoord, loopHeight));
											}
										}
									}
									if (!found)
									{
										tempStorage.Add(new KeyValuePair<double, double>(zCoord, loopHeight));
									}
								}
							}
						}
					}
				}
			}
			foreach (KeyValuePair<double, double> stored in tempStorage)
			{
				ret.Add(stored.Key);
			}
			return ret;
		}

		/// <summary>
		/// Gets the cut plane faces of the part at the given side.
		/// </summary>
		private List<List<Point>> GetAllPartFacesWithNotchesCutByBooleans(PartSideTypes partSide)
		{
			// Starts from the geometry's cut plane faces for the side (none for BeginAndEnd) and
			// adds each part face whose plane is perpendicular to X and which lies at the
			// requested end.
			List<List<Point>> cutPlanes = new List<List<Point>>();
			//select proper cut plane face from all solid faces
			if (partSide == PartSideTypes.Begin)
			{
				cutPlanes = partGeometry.CutPlanesPartFacesAtBegin;
			}
			else if (partSide == PartSideTypes.End)
			{
				cutPlanes = partGeometry.CutPlanesPartFacesAtEnd;
			}

			foreach (List<Point> face in partGeometry.AllFaces)
			{
				CoordinateSystem coordSystem = Tools.GetFaceCoordSystem(face);
				// Zero X in both face axes means the face normal runs along X.
				if (Compare.EQ(coordSystem.AxisX.X, 0) && Compare.EQ(coordSystem.AxisY.X, 0))
				{
					ObjectAxialPositionInPartType faceAxialPositionInPart = Tools.GetFaceAxialPositionInPart(this.mainPart, this.mainPartActualSolid, face);
					bool cutPlaneAtSide = false;//does the found cut plane face belong to the requested side?
					if (partSide == PartSideTypes.Begin && faceAxialPositionInPart == ObjectAxialPositionInPartType.AtBegin ||
						partSide == PartSideTypes.End && faceAxialPositionInPart == ObjectAxialPositionInPartType.AtEnd)
					{
						cutPlaneAtSide = true;
					}
					if (cutPlaneAtSide)
					{
						cutPlanes.Add(face);
					}
				}
			}
			return cutPlanes;
		}

		/// <summary>
		/// Adjusts this.maxHeightOfPartArea, this.minHeightOfPartArea
		/// to match the heights of shapes.
		/// </summary>
		private void AdjustDifferentHeightAreasToMatchExportHeight()
		{
			// Profile views keep the previous limits; with both ends shown, only the begin
			// outlines set them.
			if (viewScanType == ViewScanType.Profile)
			{
				return;
			}
			if (sidesToRepresent == PartSideTypes.BeginAndEnd)
			{
				CalculateHeightAboveAndBelowForward(PartSideTypes.Begin);
				return;
			}
			CalculateHeightAboveAndBelowForward(sidesToRepresent);
		}

		private void CalculateHeightAboveAndBelowForward(PartSideTypes partSideTypeToScan)
		{
			// The search starts at 0, so outlines from Y 10 to 80 give a minimum of 0 and a
			// maximum of 80. Any side other than Begin or End sets both limits to 0.
			double minY = 0;//minimal height of all relatived shapes

			double maxY = 0;//max height of all relatived shapes
			if (partSideTypeToScan == PartSideTypes.Begin)
			{
				foreach (KeyValuePair<ViewScanType, List<ArrayList>> shapes in beamBeginShapeLocation)
				{
					double tempMinY = 0;
					double tempMaxY = 0;
					List<ArrayList> faces = shapes.Value;
					GetMinAndMaxFaceHeights(faces, ref tempMinY, ref tempMaxY);
					if (Compare.LT(tempMinY, minY))
					{
						minY = tempMinY;
					}
					if (Compare.GT(tempMaxY, maxY))
					{
						maxY = tempMaxY;
					}
				}
			}
			else if (partSideTypeToScan == PartSideTypes.End)
			{
				foreach (KeyValuePair<ViewScanType, List<ArrayList>> shapes in beamEndShapeLocation)
				{
					double tempMinY = 0;
					double tempMaxY = 0;
					List<ArrayList> faces = shapes.Value;
					GetMinAndMaxFaceHeights(faces, ref tempMinY, ref tempMaxY);
					if (Compare.LT(tempMinY, minY))
					{
						minY = tempMinY;
					}
					if (Compare.GT(tempMaxY, maxY))
					{
						maxY = tempMaxY;
					}
				}
			}

			//correct heights
			this.maxHeightOfPartArea = maxY;
			this.minHeightOfPartArea = minY;
		}

		/// <summary>
		/// Widens the incoming limits by each point's Y; entries that are not points, and a null
		/// list, leave them unchanged.
		/// </summary>
		private void GetMinAndMaxFaceHeights(List<ArrayList> faces, ref double minY, ref double maxY)
		{
			if (faces != null)
			{
				foreach (ArrayList face in faces)
				{
					for (int ii = 0; ii < face.Count; ii++)
					{
						Point point = face[ii] as Point;
						if (point != null)
						{
							if (Compare.GT(point.Y, maxY))
							{
								maxY = point.Y;
							}
							if (Compare.LT(point.Y, minY))
							{
								minY = point.Y;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Lists the boolean parts cutting the part inside at the given side.
		/// </summary>
		private List<Notch> ListBooleanParts(PartSideTypes partSide, Part part, Solid partSolid)
		{
			// Returns notches for booleans that lie inside the part across its axis at the
			// requested end, each with the part faces it cuts. The three geometry lists are
			// matched by index, so any length mismatch returns an empty list.
			List<Notch> ret = new List<Notch>();
			if (part == null || partSolid == null)
			{
				return ret;
			}
			List<Part> booleanParts = partGeometry.BooleanParts;
			if (partGeometry.BooleanParts.Count != partGeometry.BooleanPartPartFaces.Count || partGeometry.BooleanParts.Count != partGeometry.BooleanPartsSolid.Count)
			{
				return ret;
			}
			for (int ii = 0; ii < booleanParts.Count; ii++)
			{
				Part booleanPart = booleanParts[ii];
				ObjectAxialPositionInPartType axialPosition = Tools.GetNotchAxialPositionInPart(part, partGeometry.Solid, partGeometry.BooleanPartPartFaces[ii]);
				ObjectAxisPerpendicularPositionInPartType perpendicularPosition = Tools.GetNotchAxisPerpendicularPositionInPart(part, partGeometry.Solid, partGeometry.BooleanPartPartFaces[ii]);
				if ((partSide == PartSideTypes.Begin && axialPosition == ObjectAxialPositionInPartType.AtBegin && perpendicularPosition == ObjectAxisPerpendicularPositionInPartType.Inside) ||
					(partSide == PartSideTypes.End && axialPosition == ObjectAxialPositionInPartType.AtEnd && perpendicularPosition == ObjectAxisPerpendicularPositionInPartType.Inside))
				{
					Notch notch = new Notch();
					notch.BooleanPart = booleanPart;
					notch.PartFacesCutByNotch = partGeometry.BooleanPartPartFaces[ii];
					ret.Add(notch);
				}
			}
			return ret;
		}

		/// <summary>
		/// Checks if the face of the edge dimension is cut by the notch.
		/// </summary>
		private bool IsEdgeFaceCutByNotch(EdgeDimension edgeDimension, Notch notch)
		{
			// Cuts the notch solid with the plane through the face's first three points, and any
			// non-null result counts as a cut. Faces with no more than MinimalFacePoints points,
			// and invalid notches, give false.
			ArrayList intersections = null;
			if (edgeDimension == null || edgeDimension.EdgeFace == null)
			{
				return false;
			}
			if (edgeDimension.EdgeFace.Count <= Tools.MinimalFacePoints || !notch.Validity)
			{
				return false;
			}
			this.sw.Restart();
			Solid notchSolid = notch.BooleanPart.GetSolid();
			this.sw.Stop();
			TimeMonitorManager.GetInstance().GetTimeMonitor(ResourceStringTable.LookupString(17895)).AddTimeToMonitoredIssue(ResourceStringTable.LookupString(17900), this.sw.Elapsed);
			intersections = pelnovel.Intersect.IntersectAllFaces(notchSolid, edgeDimension.EdgeFace[0], edgeDimension.EdgeFace[1], edgeDimension.EdgeFace[2]);
			return intersections != null;
		}

		private void AssignBackViewAngleAttributes(ref EdgeDimension edgeDimension)
		{
			if (edgeDimension.PartEdge != null)
			{
				sawAndBevelProperties.GetPropertiesFromSide(edgeDimension.EdgeAtPartSide).HasBevelCutToBackgroundSide();
			}
		}

		/// <summary>
		/// Labels for the bottom view. The cut type comes from the sides the edge shares, computed
		/// with the height limits from AdjustDifferentHeightAreasToMatchExportHeight. A foreground
		/// saw adds TopSaw1 for through or up cuts, and a background saw adds TopSaw2 for through
		/// or down cuts. A bevel on either side adds one bevel label, marked up at the begin when
		/// the angle exceeds 90 and down below 90, the reverse at the end; exactly 90 gets no mark.
		/// </summary>
		private void AssignBottomViewAngleAttributes(ref EdgeDimension edgeDimension)
		{
			if (!edgeDimension.PartEdge.IsValid())
			{
				return;
			}
			SawAndBevelProperties.SawAndBevelPropertiesOnSide sideProperties = sawAndBevelProperties.GetPropertiesFromSide(edgeDimension.EdgeAtPartSide);
			GeometryCutTypes cutType = Tools.GetGeometryCutTypes(Tools.GetSidesCoincidentalWithCut(viewScanType, minHeightOfPartArea, maxHeightOfPartArea, edgeDimension.PartEdge.EdgeSegment), viewScanType);
			AngleCutRepresentationAttribute attribute;
			if (sideProperties.HasSawCutToForegroundSide())
			{
				if (cutType == GeometryCutTypes.CutThrough || cutType == GeometryCutTypes.CutToUpSide)
				{
					attribute = new AngleCutRepresentationAttribute();
					attribute.AngleValue = GetAngleDependingOnAngleRepresentation(sideProperties.TopSaw1);
					attribute.AngleRepresentationType = SawCutRepresentationType.SawCut;
					edgeDimension.AngleCutRepresentationAttributes.Add(attribute);
				}
			}
			if (sideProperties.HasSawCutToBackgroundSide())
			{
				if (cutType == GeometryCutTypes.CutThrough || cutType == GeometryCutTypes.CutToDownSide)
				{
					attribute = new AngleCutRepresentationAttribute();
					attribute.AngleValue = GetAngleDependingOnAngleRepresentation(sideProperties.TopSaw2);
					attribute.AngleRepresentationType = SawCutRepresentationType.SawCut;
					edgeDimension.AngleCutRepresentationAttributes.Add(attribute);
				}
			}
			if (!sideProperties.HasBevelCutToForegroundSide() && !sideProperties.HasBevelCutToBackgroundSide())
			{
				return;
			}
			double bevelAngle = 0;
			attribute = new AngleCutRepresentationAttribute();
			BevelInclinationMarkType inclinationMark = BevelInclinationMarkType.None;
			// An edge pointing up takes BottomBevel1 and one pointing down takes BottomBevel2; any
			// other edge keeps 0, which is marked Down at the begin and Up at the end.
			if (Tools.IsSegmentOrientedUp(edgeDimension.PartEdge.EdgeSegment))
			{
				bevelAngle = sideProperties.BottomBevel1;
			}
			else if (Tools.IsSegmentOrientedDown(edgeDimension.PartEdge.EdgeSegment))
			{
				bevelAngle = sideProperties.BottomBevel2;
			}
			if (edgeDimension.EdgeAtPartSide == PartSideTypes.Begin)
			{
				if (Compare.GT(bevelAngle, 90))
				{
					inclinationMark = BevelInclinationMarkType.Up;
				}
				else if (Compare.LT(bevelAngle, 90))
				{
					inclinationMark = BevelInclinationMarkType.Down;
				}
			}
			else if (edgeDimension.EdgeAtPartSide == PartSideTypes.End)
			{
				if (Compare.GT(bevelAngle, 90))
				{
					inclinationMark = BevelInclinationMarkType.Down;
				}
				else if (Compare.LT(bevelAngle, 90))
				{
					inclinationMark = BevelInclinationMarkType.Up;
				}
			}
			attribute.AngleRepresentationType = SawCutRepresentationType.BevelCut;
			attribute.AngleValue = bevelAngle;
			attribute.BevelInclinationMarkType = inclinationMark;
			edgeDimension.AngleCutRepresentationAttributes.Add(attribute);
		}

		private void AssignFrontViewAngleAttributes(ref EdgeDimension edgeDimension)
		{
			if (edgeDimension.PartEdge != null)
			{
				sawAndBevelProperties.GetPropertiesFromSide(edgeDimension.EdgeAtPartSide).HasBevelCutToForegroundSide();
			}
		}

		/// <summary>
		/// Assigns the valid notches cutting the edge face to the edge dimension.
		/// </summary>
		private void AssignNotchesToEdge(EdgeDimension edgeDimension)
		{
			// Matches the valid notches of the current scan direction at the edge's side against
			// the edge face. If FindNotches added no entry, Find returns a default pair with a
			// null Value and nothing is assigned.
			if (edgeDimension == null)
			{
				return;
			}
			if (edgeDimension.EdgeAtPartSide == PartSideTypes.Begin)
			{
				KeyValuePair<ViewScanType, List<Notch>> notches = beginNotches.Find(delegate(KeyValuePair<ViewScanType, List<Notch>> pair) { return pair.Key == this.viewScanType; });
				if (notches.Value == null)
				{
					return;
				}
				foreach (Notch notch in notches.Value)
				{
					if (notch.Validity && IsEdgeFaceCutByNotch(edgeDimension, notch))
					{
						edgeDimension.AssignNotch(notch);
					}
				}
				return;
			}
			if (edgeDimension.EdgeAtPartSide == PartSideTypes.End)
			{
				KeyValuePair<ViewScanType, List<Notch>> notches = endNotches.Find(delegate(KeyValuePair<ViewScanType, List<Notch>> pair) { return pair.Key == this.viewScanType; });
				if (notches.Value == null)
				{
					return;
				}
				foreach (Notch notch in notches.Value)
				{
					if (notch.Validity && IsEdgeFaceCutByNotch(edgeDimension, notch))
					{
						edgeDimension.AssignNotch(notch);
					}
				}
			}
		}

		/// <summary>
		/// Labels for the top view, mirrored against the bottom view: a background saw adds TopSaw2
		/// for through or up cuts, a foreground saw adds TopSaw1 for through or down cuts, and the
		/// bevel angle follows the cut type. At the begin, a bevel above 90 is marked down and one
		/// below 90 up; the end is reversed.
		/// </summary>
		private void AssignTopViewAngleAttributes(ref EdgeDimension edgeDimension)
		{
			if (edgeDimension == null || !edgeDimension.PartEdge.IsValid())
			{
				return;
			}
			SawAndBevelProperties.SawAndBevelPropertiesOnSide sideProperties = sawAndBevelProperties.GetPropertiesFromSide(edgeDimension.EdgeAtPartSide);
			GeometryCutTypes cutType = Tools.GetGeometryCutTypes(edgeDimension.PartEdge.CoincidentalPartViewSides, viewScanType);
			AngleCutRepresentationAttribute attribute;
			if (sideProperties.HasSawCutToBackgroundSide())
			{
				if (cutType == GeometryCutTypes.CutThrough || cutType == GeometryCutTypes.CutToUpSide)
				{
					attribute = new AngleCutRepresentationAttribute();
					attribute.AngleValue = GetAngleDependingOnAngleRepresentation(sideProperties.TopSaw2);
					attribute.AngleRepresentationType = SawCutRepresentationType.SawCut;
					edgeDimension.AngleCutRepresentationAttributes.Add(attribute);
				}
			}
			if (sideProperties.HasSawCutToForegroundSide())
			{
				if (cutType == GeometryCutTypes.CutThrough || cutType == GeometryCutTypes.CutToDownSide)
				{
					attribute = new AngleCutRepresentationAttribute();
					attribute.AngleValue = GetAngleDependingOnAngleRepresentation(sideProperties.TopSaw1);
					attribute.AngleRepresentationType = SawCutRepresentationType.SawCut;
					edgeDimension.AngleCutRepresentationAttributes.Add(attribute);
				}
			}
			if (!sideProperties.HasBevelCutToForegroundSide() && !sideProperties.HasBevelCutToBackgroundSide())
			{
				return;
			}
			double bevelAngle = 0;
			attribute = new AngleCutRepresentationAttribute();
			BevelInclinationMarkType inclinationMark = BevelInclinationMarkType.None;
			// Through and up cuts take BottomBevel2 and down cuts BottomBevel1; other cut types
			// keep 0, which is marked Up at the begin.
			if (cutType == GeometryCutTypes.CutThrough || cutType == GeometryCutTypes.CutToUpSide)
			{
				bevelAngle = sideProperties.BottomBevel2;
			}
			else if (cutType == GeometryCutTypes.CutToDownSide)
			{
				bevelAngle = sideProperties.BottomBevel1;
			}
			if (edgeDimension.EdgeAtPartSide == PartSideTypes.Begin)
			{
				if (Compare.GT(bevelAngle, 90))
				{
					inclinationMark = BevelInclinationMarkType.Down;
				}
				else if (Compare.LT(bevelAngle, 90))
				{
					inclinationMark = BevelInclinationMarkType.Up;
				}
			}
			else if (edgeDimension.EdgeAtPartSide == PartSideTypes.End)
			{
				if (Compare.GT(bevelAngle, 90))
				{
					inclinationMark = BevelInclinationMarkType.Up;
				}
				else if (Compare.LT(bevelAngle, 90))
				{
					inclinationMark = BevelInclinationMarkType.Down;
				}
			}
			attribute.AngleRepresentationType = SawCutRepresentationType.BevelCut;
			attribute.AngleValue = bevelAngle;
			attribute.BevelInclinationMarkType = inclinationMark;
			edgeDimension.AngleCutRepresentationAttributes.Add(attribute);
		}

		/// <summary>
		/// Assigns saw and bevel angle attributes to the edge dimensions of the scan direction.
		/// </summary>
		private void AssignAngleAttributes(ViewScanType scanType)
		{
			// Entries are filtered by the scanType argument, while the rule set follows the field
			// viewScanType; PrepareGraphics passes the same value. Profile views get no labels.
			// Each item is written back after the ref call in case the call replaced it.
			foreach (KeyValuePair<ViewScanType, List<EdgeDimension>> dimensions in shapeDimensions.FindAll(delegate(KeyValuePair<ViewScanType, List<EdgeDimension>> dim) { return dim.Key == scanType; }))
			{
				for (int ii = 0; ii < dimensions.Value.Count; ii++)
				{
					EdgeDimension edgeDimension = dimensions.Value[ii];
					if (viewScanType == ViewScanType.Front)
					{
						AssignFrontViewAngleAttributes(ref edgeDimension);
					}
					else if (viewScanType == ViewScanType.Back)
					{
						AssignBackViewAngleAttributes(ref edgeDimension);
					}
					else if (viewScanType == ViewScanType.Top)
					{
						AssignTopViewAngleAttributes(ref edgeDimension);
					}
					else if (viewScanType == ViewScanType.Bottom)
					{
						AssignBottomViewAngleAttributes(ref edgeDimension);
					}
					dimensions.Value[ii] = edgeDimension;
				}
			}
		}

		/// <summary>
		/// Draws invisible points limiting the exported picture areas.
		/// </summary>
		private void CreateExportRectangle()
		{
			// The outer corners of the limb areas bound the view picture, and the outline box
			// bounds the angle-cut picture. A profile picture instead uses a square centred on the
			// origin: with the upper area's maximum at X 120 and Y 90, the corners are at plus and
			// minus 120.
			Point max1 = new Point(limbAreaAbove.MaxPoint.X, limbAreaAbove.MaxPoint.Y, 0);
			Point min1 = new Point(limbAreaBelow.MinPoint.X, limbAreaBelow.MinPoint.Y, 0);
			Point max2 = new Point(exportPointsRectangle.MaxPoint.X, exportPointsRectangle.MaxPoint.Y, 0);
			Point min2 = new Point(exportPointsRectangle.MinPoint.X, exportPointsRectangle.MinPoint.Y, 0);

			if (viewScanType == ViewScanType.Profile)
			{
				double val = Math.Abs(Math.Max(limbAreaAbove.MaxPoint.X, limbAreaAbove.MaxPoint.Y));
				max1 = new Point(val, val, 0);
				min1 = new Point(-val, -val, 0);
			}

			graphicInterpreter.DrawInvisiblePoint(max1, Tools.PicturePurposeUsageOnlyView);
			graphicInterpreter.DrawInvisiblePoint(min1, Tools.PicturePurposeUsageOnlyView);

			graphicInterpreter.DrawInvisiblePoint(max2, Tools.PicturePurposeUsageOnlyAngleCut);
			graphicInterpreter.DrawInvisiblePoint(min2, Tools.PicturePurposeUsageOnlyAngleCut);
		}

		/// <summary>
		/// Queues the dimension in PartDimensions with automatic vertical placement that prefers
		/// the given side; the text is the length rounded with the length precision.
		/// </summary>
		private void AddHorizontalNotchDimension(Point startPoint, Point endPoint, PartSideTypes partSide, DimlinePlacingType placing, double length, Vector correctionVector)
		{
			string dimensionString = Precision.GetRoundedValueString(length, PrecisionTypes.Length);
			DimensionPresentation dimension = new DimensionPresentation();
			dimension.HorizontalPlacing = partSide;
			dimension.DimensionObject = DimensionObjectType.Notch;
			dimension.DimensionString = dimensionString;
			dimension.StartPoint = startPoint + correctionVector;
			dimension.EndPoint = endPoint + correctionVector;
			dimension.LinePen = topFacePen;
			dimension.TextFont = textFont;
			dimension.TextPen = textPen;
			dimension.VerticalPlacing = DimlinePlacingType.Auto;
			dimension.VerticalAutoPreferredPlacing = placing;
			PartDimensions.GetInstance().AddHorizontalDimension(dimension);
		}

		/// <summary>
		/// Draws at once rather than queuing. The direction points into the part, +X at the begin
		/// and -X otherwise, and the text size is set to 5.
		/// </summary>
		private void DrawVerticalNotchDimension(Point startPoint, Point endPoint, double offsetX, PartSideTypes partSide, double length, Vector correctionVector)
		{
			DimensionPresentation dimension = new DimensionPresentation();
			dimension.DimensionObject = DimensionObjectType.Notch;
			dimension.DimensionString = Precision.GetRoundedValueString(length, PrecisionTypes.Length);
			dimension.StartPoint = startPoint;
			dimension.EndPoint = endPoint;
			dimension.HorizontalPlacing = partSide;
			dimension.LinePen = topFacePen;
			dimension.TextFont = textFont;
			dimension.TextFontSize = 5;
			dimension.TextPen = textPen;
			Vector direction;
			if (partSide != PartSideTypes.Begin)
			{
				direction = new Vector(-1, 0, 0);
			}
			else
			{
				direction = new Vector(1, 0, 0);
			}
			AABB area = new AABB();
			DrawVerticalDimension(dimension, direction, offsetX, area);
		}

		/// <summary>
		/// Creates the begin and end shapes from the trimming shapes.
		/// </summary>
		private void CreateBeamShapes()
		{
			CreateBeamShapeOnSide(PartSideTypes.Begin);
			CreateBeamShapeOnSide(PartSideTypes.End);
		}

		private void CreateBeamShapeOnSide(PartSideTypes partSide)
		{
			// Turns trimming loops into displayed outlines. A profile keeps only its first loop.
			// Other views clip each loop to the loops' bounding box, cut off 1 beyond the
			// geometry's longest operation from the operation start, then stretch the cut edge to
			// the working area width. Example at the begin: start X 0 and a longest operation of
			// 60 clip at X 61, and the points at X 61 then move to the working width.
			GetActualSolidMainPart();
			List<KeyValuePair<ViewScanType, List<ArrayList>>> sourceShapes = beginTrimmingsExportShapes;
			if (partSide == PartSideTypes.End)
			{
				sourceShapes = endTrimmingsExportShapes;
			}
			foreach (KeyValuePair<ViewScanType, List<ArrayList>> shapePairs in sourceShapes)
			{
				List<ArrayList> sideShapes = new List<ArrayList>();
				if (shapePairs.Key == ViewScanType.Profile)
				{
					if (shapePairs.Value.Count > 0)
					{
						sideShapes.Add(shapePairs.Value[0]);
					}
				}
				else
				{
					AABB limitBox = Tools.GetBoundingBoxOfShapes(shapePairs.Value);
					foreach (ArrayList shape in shapePairs.Value)
					{
						if (partSide == PartSideTypes.Begin)
						{
							// The limit is set again for each loop, but it depends only on the
							// side, so it is the same for all loops.
							limitBox.MaxPoint = new Point(partOperationStartPointAtBegin.X + partGeometry.LongestOperationAtStart + 1, limitBox.MaxPoint.Y, 0);
						}
						else if (partSide == PartSideTypes.End)
						{
							limitBox.MinPoint = new Point(partOperationStartPointAtEnd.X - partGeometry.LongestOperationAtEnd - 1, limitBox.MinPoint.Y, 0);
						}
						Polygon shapePolygon = new Polygon();
						shapePolygon.Points.AddRange(shape);
						Polygon limitPolygon = Tools.GetPolygonFromBoundingBox(limitBox, 0);
						PolygonOperation anOperation = new PolygonOperation();
						List<PolygonOperation.PolygonWithHoles> listWithHoles = anOperation.PolygonOperations(shapePolygon, limitPolygon, PolygonOperation.PolygonOperationsEnum.INTERSECT);
						// Only the first contour of the clipped loop is kept; a loop outside the
						// box adds nothing.
						if (listWithHoles != null && listWithHoles.Count > 0)
						{
							ArrayList cutShape = listWithHoles[0].contourPolygon.Points;
							StretchShapeToWorkingArea(ref cutShape, partSide, workingAreaSize.Width);
							sideShapes.Add(cutShape);
							Tools.TestDrawPolygon(cutShape);
						}
					}
				}
				// An entry is added even when no loop survived, so the drawing code meets empty
				// lists.
				if (partSide == PartSideTypes.Begin)
				{
					beamBeginShapeLocation.Add(new KeyValuePair<ViewScanType, List<ArrayList>>(shapePairs.Key, sideShapes));
				}
				else if (partSide == PartSideTypes.End)
				{
					beamEndShapeLocation.Add(new KeyValuePair<ViewScanType, List<ArrayList>>(shapePairs.Key, sideShapes));
				}
			}
		}

		/// <summary>
		/// Scales the shapes of a side to fit into the given width and height.
		/// </summary>
		private void ScaleShapesToFit(PartSideTypes partSide, double maximalWidth, double maximalHeight)
		{
			// Uses one factor for both axes, taken from the widest and tallest single outline of
			// the side. Example: a largest outline of 400 by 100 and limits of 200 by 80 give 0.5
			// and 0.8, so all outlines scale by 0.5.
			double scale = 1;
			List<KeyValuePair<ViewScanType, List<ArrayList>>> shapeLocation = beamBeginShapeLocation;
			if (partSide == PartSideTypes.End)
			{
				shapeLocation = beamEndShapeLocation;
			}
			double shapesWidth = 0;
			double shapesHeight = 0;
			foreach (KeyValuePair<ViewScanType, List<ArrayList>> shapePairs in shapeLocation)
			{
				foreach (ArrayList shape in shapePairs.Value)
				{
					AABB shapeBox = Tools.GetBoundingBoxOfShape(shape);
					double shapeWidth = Math.Abs(shapeBox.MaxPoint.X - shapeBox.MinPoint.X);
					double shapeHeight = Math.Abs(shapeBox.MaxPoint.Y - shapeBox.MinPoint.Y);
					shapesWidth = Math.Max(shapesWidth, shapeWidth);
					shapesHeight = Math.Max(shapesHeight, shapeHeight);
				}
			}
			double scaleX = maximalWidth / shapesWidth;
			double scaleY = maximalHeight / shapesHeight;
			scale = Math.Min(scaleX, scaleY);
			foreach (KeyValuePair<ViewScanType, List<ArrayList>> shapePairs in shapeLocation)
			{
				foreach (ArrayList shape in shapePairs.Value)
				{
					Tools.ResizePolygonRelatively(shape, scale, scale);
				}
			}
		}

		/// <summary>
		/// Scales the shapes and notches of a side in height direction.
		/// </summary>
		private void ScaleShapesHeight(PartSideTypes partSide, double currentHeight, double unusedHeight, double maximalHeight)
		{
			// Only shrinks: the factor is maximalHeight over currentHeight when the current height
			// is greater, else 1. Example: a height of 150 against a limit of 100 gives 0.667 in
			// Y, applied to the outlines and to the valid notches of the current scan direction.
			double scale = 1;
			double targetHeight = currentHeight;
			List<KeyValuePair<ViewScanType, List<ArrayList>>> shapeLocation = beamBeginShapeLocation;
			List<KeyValuePair<ViewScanType, List<Notch>>> notchesLocation = beginNotches;
			if (partSide == PartSideTypes.End)
			{
				shapeLocation = beamEndShapeLocation;
				notchesLocation = endNotches;
			}
			foreach (KeyValuePair<ViewScanType, List<ArrayList>> shapePairs in shapeLocation)
			{
				if (Compare.GT(currentHeight, maximalHeight))
				{
					targetHeight = maximalHeight;
				}
				scale = targetHeight / currentHeight;
				foreach (ArrayList shape in shapePairs.Value)
				{
					Tools.ResizePolygonRelatively(shape, 1, scale);
				}
				KeyValuePair<ViewScanType, List<Notch>> notches = notchesLocation.Find(delegate(KeyValuePair<ViewScanType, List<Notch>> pair) { return pair.Key == this.viewScanType; });
				if (notches.Value != null)
				{
					foreach (Notch notch in notches.Value)
					{
						if (notch.Validity)
						{
							Tools.ResizePolygonRelatively(notch.Shape, 1, scale);
						}
					}
				}
			}
		}

		/// <summary>
		/// Scales the outlines at both ends by the given factors.
		/// </summary>
		private void ResizeAllShapes(double scaleX, double scaleY)
		{
			foreach (KeyValuePair<ViewScanType, List<ArrayList>> shapePairs in beamBeginShapeLocation)
			{
				foreach (ArrayList shape in shapePairs.Value)
				{
					Tools.ResizePolygonRelatively(shape, scaleX, scaleY);
				}
			}
			foreach (KeyValuePair<ViewScanType, List<ArrayList>> shapePairs in beamEndShapeLocation)
			{
				foreach (ArrayList shape in shapePairs.Value)
				{
					Tools.ResizePolygonRelatively(shape, scaleX, scaleY);
				}
			}
		}

		private void CreateBeamShape(PartSideTypes sidesToRepresent, PartGeometry partGeometry)
		{
			// Returns without building anything when the part, the saw and bevel properties or the
			// geometry is missing; the lists then stay empty from Reset.
			if (mainPart == null || sawAndBevelProperties == null || partGeometry == null)
			{
				return;
			}
			// The order matters. Trimming shapes fill beginZCoords, FindNotches reads them, beam shapes clip
			// the trimming shapes, and the area polygons need the beam shapes.
			CreateTrimmingsShapes(viewScanType);
			FindNotches(viewScanType);
			CreateBeamShapes();
			AddShapeAreaPolygons(viewScanType, sidesToRepresent);
		}

		/// <summary>
		/// Creates the lines separating begin and end shapes.
		/// </summary>
		private void CreateSeparateLines()
		{
			// Places vertical lines spanning the solid's Y range at X equal to the longest start
			// operation and at the longest end operation plus the begin-end gap; both lengths are
			// 0 after Initialize, which with the default gap gives lines at X 0 and X 10.
			if (sidesToRepresent == PartSideTypes.BeginAndEnd)
			{
				Point beginTop = new Point(longestOperationAtStartPart, mainPartActualSolid.MaximumPoint.Y, 0);
				Point beginBottom = new Point(longestOperationAtStartPart, mainPartActualSolid.MinimumPoint.Y, 0);
				Point endTop = new Point(longestOperationAtEndPart + DistanceBetweenBeginEndShapes, mainPartActualSolid.MaximumPoint.Y, 0);
				Point endBottom = new Point(longestOperationAtEndPart + DistanceBetweenBeginEndShapes, mainPartActualSolid.MinimumPoint.Y, 0);
				separateLines.Add(new LineSegment(beginTop, beginBottom));
				separateLines.Add(new LineSegment(endTop, endBottom));
			}
		}

		/// <summary>
		/// Changes the size of the font used to draw texts.
		/// </summary>
		/// <param name="textFontHeight"></param>
		private void SetTextFontHeight(int textFontHeight)
		{
			// Builds a new font from the current font's family and style, so textFont must already
			// exist; RefreshResources creates it.
			textFont = new Font(textFont.FontFamily, textFontHeight, textFont.Style);
		}
		#endregion
	}
}
