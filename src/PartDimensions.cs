using System;
using System.Drawing;
using System.Collections.Generic;
using Tekla.Structures.Geometry3d;
using pelnovel;
using Point = Tekla.Structures.Geometry3d.Point;

namespace BranoTec
{

    /// <summary>
    /// This class manages all functionalities of a dimension rendering on a picture 
    /// </summary>
    public class PartDimensions
    {
        #region private fields
        private static  PartDimensions instance = null;
        private AABB dimensionAreaAbove;
        private AABB dimensionAreaBelow;
        private DimensionShapeParameters parameters;
        private List<DimensionPresentation> dimensionList;
        private GraphicInterpreter graphicInterpreter;
        private AABB partBoundingBox;
        private List<PictureContentPurposeType> visualizations;
        private int textHeight;

        private PartDimensions()
        {
            dimensionList = new List<DimensionPresentation>();
            visualizations = new List<PictureContentPurposeType>();
            // All dimension output goes only into the view picture.
            PictureContentPurposeType visualization = PictureContentPurposeType.VIEW_PICTURE;
            visualizations.Add(visualization);
        }
        #endregion
        #region public methods

        public AABB DimensionAreaAbove
        {
            set { dimensionAreaAbove = value; }
        }
        public AABB DimensionAreaBelow
        {
            set { dimensionAreaBelow = value; }
        }
        public AABB PartBoundingBox
        {
            get { return partBoundingBox; }
        }
        public int TextHeight
        {
            set { textHeight = value; }
        }
        /// <summary>
        /// An single instance cal be created.
        /// </summary>
        /// <returns>Singleton instance of this class.</returns>
        public static PartDimensions GetInstance()
        {
            // Created lazily on first use and shared afterwards. Because state carries over
            // between reports, Initialize clears the list.
            if (instance == null)
            {
                instance = new PartDimensions();
            }
            return instance;
        }
        /// <summary>
        /// Independent of the direction of a dimension description line.
        /// </summary>
        /// <param name="dimension">Container with all information about the new dimension.</param>
        public void AddHorizontalDimension(DimensionPresentation dimension)
        {
            if (dimension == null)
            {
                return;
            }
            foreach (DimensionPresentation element in dimensionList)
            {
                // Two dimensions count as the same only when the object, side, placing and both
                // end points (compared in 2D) all match. A repeat is dropped so the same dimension
                // is not drawn twice.
                if ((element.DimensionObject == dimension.DimensionObject)
                    && (element.HorizontalPlacing == dimension.HorizontalPlacing)
                    && (element.VerticalPlacing == dimension.VerticalPlacing)
                    && (Geo.CompareTwoPoints2D(element.StartPoint, dimension.StartPoint))
                    && (Geo.CompareTwoPoints2D(element.EndPoint, dimension.EndPoint)))
                {
                    // double buffer
                    return ;
                }
            }
            dimensionList.Add(dimension);
        }

        /// <summary>
        /// Just draws all dimensions which are defined by calling the function AddHorizontalDimension before this function.
        /// </summary>
        public void DrawDimensions(PartSideTypes partSide)
        {
            // get all dimensions above and write their values in right order in dimensionAboveList.
            List<DimensionPresentation> dimensionAboveList = GetDimensionList(partSide, DimlinePlacingType.Top);
            // get all dimensions below and write their values in right order in dimensionBelowList.
            List<DimensionPresentation> dimensionBelowList = GetDimensionList(partSide, DimlinePlacingType.Bottom);
            // get all dimensions with auto description line direction and sort them to the dimensionAboveList or to the dimensionBellowList.
            List<DimensionPresentation> dimensionAutoList = GetDimensionList(partSide, DimlinePlacingType.Auto);

            // These are aliases, not copies, so the auto dimensions are appended directly to the
            // above and below lists.
            List<DimensionPresentation> dimensionAboveFinalList = dimensionAboveList;
            List<DimensionPresentation> dimensionBelowFinalList = dimensionBelowList;
            DivideDimensionAuto(dimensionAutoList, ref dimensionAboveFinalList, ref dimensionBelowFinalList);

            DrawAllHorizontalDimensions(DimlinePlacingType.Top, dimensionAboveFinalList, this.dimensionAreaAbove, this.textHeight);
            DrawAllHorizontalDimensions(DimlinePlacingType.Bottom, dimensionBelowFinalList, this.dimensionAreaBelow, this.textHeight);
        }

        /// <summary>
        /// Draws one dimensions object.
        /// </summary>
        /// <param name="dimension">Container with all information about the new dimension.</param>
        /// <param name="upVector">Vector in direction of where the function expects above.</param>
        /// <param name="verticalPosDimensionLine">Y Value of the horizontal dimension line.</param>
        /// <param name="area">Area where the picture part should be.</param>
        public void DrawHorizontalDimension(DimensionPresentation dimension, Vector upVector, double verticalPosDimensionLine, AABB area)
        {
          
            Point dimensionLineStart = new Point(dimension.StartPoint.X, verticalPosDimensionLine);
            Point dimensionLineEnd = new Point(dimension.EndPoint.X, verticalPosDimensionLine);

            // The extension lines reach past the dimension line by the configured extra length, on
            // the side given by upVector.Y.
            Point borderLineStart = new Point(dimensionLineStart.X,dimensionLineStart.Y+upVector.Y*parameters.DimensionLineBorderLineExtraLength);
            Point borderLineEnd = new Point(dimensionLineEnd.X, dimensionLineEnd.Y + upVector.Y * parameters.DimensionLineBorderLineExtraLength);

            // write the dimension value outside of the dimension line not on it.
            double valueHorizontalPos = (dimensionLineStart.X + dimensionLineEnd.X) * 0.5;
            // The text centre is moved by half the font height on the upVector side, so the text
            // sits fully beside the line with the configured gap instead of on top of the line.
            double valueVerticalPos = dimensionLineStart.Y + upVector.Y * parameters.DimensionValueExtraSpaceOverDimensionLine
                + upVector.Y * dimension.TextFont.GetHeight() * 0.5;

            // Warning: calculations with one dimensional scale lenghts or deltas have to be in the same unit.
            SizeF textSize;
            using (Bitmap testBitmap = new Bitmap(500, 500))
            using (Graphics test = Graphics.FromImage(testBitmap))
            {
                // The text width is measured with the dimension font so the value can be kept
                // inside the area.
                textSize = test.MeasureString(dimension.DimensionString, dimension.TextFont);
            }

            // This keeps the value inside the area horizontally. The right edge is checked first
            // and the left edge second, so text wider than the area ends up aligned to the left
            // edge.
            if ((valueHorizontalPos + textSize.Width * 0.5 > area.MaxPoint.X))
            {
                double delta = Math.Abs((valueHorizontalPos + textSize.Width * 0.5) - area.MaxPoint.X);
                valueHorizontalPos = valueHorizontalPos - delta;
            }

            if ((valueHorizontalPos - textSize.Width * 0.5 < area.MinPoint.X))
            {
                double delta = Math.Abs((valueHorizontalPos - textSize.Width * 0.5) - area.MinPoint.X);
                valueHorizontalPos = valueHorizontalPos + delta; 
            }

            StringFormat textStringFormat = new StringFormat();
            textStringFormat.LineAlignment = StringAlignment.Center;
            textStringFormat.Alignment = StringAlignment.Center;
            double arrowWidth = 5.0;
            double arrowLength = 1.0;
            SolidBrush arrowBrush = new SolidBrush(dimension.LinePen.Color);
            // dimension line
            graphicInterpreter.DrawFillArrow(arrowBrush, dimensionLineStart, dimensionLineEnd, arrowLength, arrowWidth, arrowWidth, visualizations);
            // Extension lines run from the measured points on the part to just beyond the
            // dimension line.
            graphicInterpreter.DrawLine(dimension.LinePen, dimension.StartPoint, borderLineStart, visualizations);
            graphicInterpreter.DrawLine(dimension.LinePen, dimension.EndPoint, borderLineEnd, visualizations);
            graphicInterpreter.DrawString(
                dimension.DimensionString,
                dimension.TextFont,
                dimension.TextPen.Brush,
                new Point(valueHorizontalPos, valueVerticalPos),
                textStringFormat,
                visualizations); 
        }

        public void Initialize(AABB partBoundingBox, GraphicInterpreter graphicInterpreter, DimensionShapeParameters dimensionParameters)
        {
            this.partBoundingBox = partBoundingBox;
            this.graphicInterpreter = graphicInterpreter;
            this.parameters = dimensionParameters;
            // delete the dimensionList
            DeleteList();
        }


        #endregion
        #region private methods
        private void DeleteList()
        {
            dimensionList.Clear();
        }
        /// <summary>
        /// Writes all elements in the list witch are on the argument defined side in the argument defined order in the new list.
        /// </summary>
        /// <param name="side">Front = top view from positive Z axe, Back = top view from negative Z axe.</param>
        /// <param name="placing">Describes where the dimension description line is positioned to the detail.</param>
        /// <returns>New list with all elements from the main list which were on the argument defined side in the argument defined order</returns>
        private List<DimensionPresentation> GetDimensionList(PartSideTypes side, DimlinePlacingType placing)
        {
            // lists wich will be returned
            List<DimensionPresentation> returnList = new List<DimensionPresentation>();
            foreach (DimensionPresentation element in dimensionList)
            {
                //sort for top and bottom
                if ((element.HorizontalPlacing == side) && (element.VerticalPlacing == placing))
                {
                    returnList.Add(element);
                }
            }
            return returnList;
        }
        private List<int> GetIndexListOfDimensionsForAutoSorting(List<DimensionPresentation> valueList, DimlinePlacingType placing)
        {
            List<int> lineupList = new List<int>();

            int elementIndex = 0;
            foreach (DimensionPresentation element in valueList)
            {
                // Only auto placed dimensions are indexed. The returned indices refer to positions
                // in valueList.
                if (element.VerticalPlacing == DimlinePlacingType.Auto)
                {
                    // sort for top, bottom or auto
                    if (element.VerticalAutoPreferredPlacing == placing)
                    {
                        lineupList.Add(elementIndex);
                    }
                }
                elementIndex++;
            }
            return lineupList;
        }
        private void SortBottomOrTop(DimensionPresentation value, ref List<DimensionPresentation> topList, ref List<DimensionPresentation> bottomList, DimlinePlacingType vPlacing)
        {
            if (DimlinePlacingType.Top == vPlacing)
            {
                // Any placing other than Top, including Auto, goes to the bottom list.
                topList.Add(value);
            }
            else
            {
                bottomList.Add(value);
            }
        }
        private void DivideDimensionAuto(List<DimensionPresentation> dimensionAutoList, ref List<DimensionPresentation> dimensionAboveList, ref List<DimensionPresentation> dimensionBelowList)
        {
            // Every branch removes exactly one element from dimensionAutoList, so the loop ends
            // after as many passes as there were auto dimensions.
            while (dimensionAutoList.Count > 0)
            {
                bool fewerAbove = dimensionAboveList.Count < dimensionBelowList.Count;
                bool moreAbove = dimensionAboveList.Count > dimensionBelowList.Count;
                // Both flags are false only when the two sides hold equal counts. They can never
                // both be true.
                if (moreAbove == fewerAbove)
                {
                    // both sides hold the same number, take the first on its preferred side
                    DimensionPresentation element = dimensionAutoList[0];
                    SortBottomOrTop(element, ref dimensionAboveList, ref dimensionBelowList, element.VerticalAutoPreferredPlacing);
                    dimensionAutoList.RemoveAt(0);
                }
                else if (fewerAbove)
                {
                    // fill up the top side
                    AddDimensionToDimlineList(ref dimensionAutoList, ref dimensionAboveList, ref dimensionBelowList, DimlinePlacingType.Top);
                }
                else if (moreAbove)
                {
                    // fill up the bottom side
                    AddDimensionToDimlineList(ref dimensionAutoList, ref dimensionAboveList, ref dimensionBelowList, DimlinePlacingType.Bottom);
                }
            }
        }

        /// <summary>
        /// dimensionAboveList receives Top items and dimensionBelowList receives Bottom items, because
        /// SortBottomOrTop sends Top to its first list.
        /// </summary>
        private void AddDimensionToDimlineList(ref List<DimensionPresentation> dimensionAutoList, ref List<DimensionPresentation> dimensionAboveList, ref List<DimensionPresentation> dimensionBelowList, DimlinePlacingType mode)
        {

            List<int> indexListPrio0 = GetIndexListOfDimensionsForAutoSorting(dimensionAutoList, mode);
            // Prefer the first auto dimension whose preferred side is the side being filled. For
            // example, when filling Top, the first element preferring Top wins over earlier ones.
            if (indexListPrio0.Count > 0)
            {
                DimensionPresentation element = dimensionAutoList[indexListPrio0[0]];
                SortBottomOrTop(element, ref dimensionAboveList, ref dimensionBelowList, mode);
                dimensionAutoList.RemoveAt(indexListPrio0[0]);
                return ;
            }
            // if there is no element with a high priority then take the first
            DimensionPresentation element1 = dimensionAutoList[0];
            SortBottomOrTop(element1, ref dimensionAboveList, ref dimensionBelowList, mode);
            dimensionAutoList.RemoveAt(0);
        }
        private void DrawAllHorizontalDimensions(DimlinePlacingType placing, List<DimensionPresentation> itemList, AABB area, int textHeight)
        {
           
            double spacing = 0.0;
            Vector verticalVector = new Vector(0, 1, 0);
            // Above the part, lines stack upward from the lower edge of the area. Below it, they
            // stack downward from the upper edge, so both sides grow away from the part.
            double initialVerticalPos = area.MinPoint.Y;
            if (placing == DimlinePlacingType.Bottom)
            {
                verticalVector = verticalVector * -1;
                initialVerticalPos = area.MaxPoint.Y;
            }

            if (itemList.Count > 0)
            {
               
                // sort the Dimension list for the order of the dimension line
                DimensionPresentationComparer comparer = new DimensionPresentationComparer();
                // The list is sorted in place with DimensionPresentationComparer, which fixes the
                // order in which the lines stack.
                itemList.Sort(comparer);
                int dimensionCount = itemList.Count;

                // draw all horizontal dimensions
                double widthSpace = Math.Abs(area.MaxPoint.Y - area.MinPoint.Y);
                spacing = 0.0;
                double distanceFromVerticalExtrem = 1.0;
                double dimensionLineBorderDeltaWidth = 1.0;
                //  - space for dimension description lines
                spacing = spacing + textHeight; // - one dimension description line height
                spacing = spacing + dimensionLineBorderDeltaWidth;
                spacing = spacing + distanceFromVerticalExtrem;

                // - calculate the perfect size of the space between two dimension lines
                // - it is not attached to one of the both sides except if there is space enough
                // - choise the maximum length
                double dimensionLength = ((widthSpace) - (dimensionCount * textHeight)) / (dimensionCount + 1);
                double yPos = initialVerticalPos;
                double modifiedYPos = initialVerticalPos;
                for (int index = 0; index < dimensionCount; index++)
                {
                    // Each line is placed one gap plus 30 % of the spacing away from the running
                    // position, in the direction of verticalVector.
                    modifiedYPos = yPos + verticalVector.GetNormal().Y * (dimensionLength + (spacing * 0.3));
                    yPos = modifiedYPos + (spacing * 0.5);
                    DimensionPresentation dimension = itemList[index];
                    // A dimension that prefers the opposite side but is drawn here gets its start
                    // and end Y mirrored about zero. This changes the stored object itself, so the
                    // mirrored values stay in dimensionList.
                    if (dimension.VerticalAutoPreferredPlacing != DimlinePlacingType.Auto && dimension.VerticalAutoPreferredPlacing != placing)
                    { 
                        // the dimension position must be in the opposite side of the part.
                        if (placing == DimlinePlacingType.Top)
                        {
                            dimension.StartPoint.Y = dimension.StartPoint.Y * -1;
                            dimension.EndPoint.Y = dimension.EndPoint.Y * -1;   
                        }
                        else if(placing == DimlinePlacingType.Bottom)
                        {
                            dimension.StartPoint.Y = dimension.StartPoint.Y * -1;
                            dimension.EndPoint.Y = dimension.EndPoint.Y * -1;
                        }
                    }
                    // The line is passed spacing units below modifiedYPos, and the text is then
                    // placed relative to that line.
                    DrawHorizontalDimension(dimension, verticalVector, modifiedYPos - spacing, area);
                }
            }
        }
        #endregion
    }

}
