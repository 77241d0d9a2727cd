/*
 * Coordinates a set of part interpreters so that all parts share one drawing area size. The
 * expected order is AddPart for every part, then AddRequestedInterpretation(s), which reach only
 * parts already added, then PrepareGeometries to scan. CountGoverningArea comes next and takes the
 * largest width and height over all parts plus an extra width. GenerateImages comes last and hands
 * every resulting image to the exporter. The font size is copied into each interpreter when its
 * part is added, while the thickness values and governing area are read at image time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Tekla.Structures.Geometry3d;

namespace BranoTec
{
    /// <summary>
    /// The interface for comunicating with class PartGeometryInterpreter.
    /// </summary>
    public class PartGeometryInterpreterManager
    {
        /// <summary>
        /// Both thickness fields stay 0 unless their setters are called before GenerateImages.
        /// </summary>
        private double mBorderAreaThickness;
        private double mDimensionAreaThickness;
        /// <summary>
        /// Added to the governing width in CountGoverningArea.
        /// </summary>
        private double mExtraAreaWidth;
        /// <summary>
        /// Copied into each interpreter at AddPart, so setting FontSize later affects only parts
        /// added afterwards.
        /// </summary>
        private int mFontSize;
        /// <summary>
        /// Zero-sized until CountGoverningArea replaces it.
        /// </summary>
        private AreaSize mGoverningArea;
        List<PartGeometryInterpreter> mPartGeometryInterpreters;

        public PartGeometryInterpreterManager()
        {
            mPartGeometryInterpreters = new List<PartGeometryInterpreter>();
            mExtraAreaWidth = 200;
            mFontSize = 10;
            mGoverningArea = new AreaSize();
        }

        #region Properties

        public double BorderAreaThickness
        {
            set { mBorderAreaThickness = value; }
        }

        public double DimensionAreaThickness
        {
            set {mDimensionAreaThickness = value; }
        }

        public double ExtraAreaWidth
        {
            set { mExtraAreaWidth = value; }
        }

        public int FontSize
        {
            set { mFontSize = value; }
        }

        public AreaSize GoverningArea
        {
            get { return mGoverningArea; }
        }

        public int PartGeometryInterpretersSize
        {
            get { return mPartGeometryInterpreters.Count; }
        }

        #endregion

        #region Publics

        /// <summary>
        /// Creates an interpreter with the current font size; nothing is scanned here.
        /// </summary>
        public void AddPart(Tekla.Structures.Model.Part part, SawAndBevelProperties sawAndBevelProperties, string positionNumber, double profileWidth, double profileHeight)
        {
            PartGeometryInterpreter partGeomInterpreter = new PartGeometryInterpreter(part, sawAndBevelProperties, positionNumber, profileWidth, profileHeight,mFontSize);
            mPartGeometryInterpreters.Add(partGeomInterpreter);
        }

        /// <summary>
        /// Applies the request to every part added so far; parts added later do not receive it.
        /// </summary>
        public void AddRequestedInterpretation(ViewScanType viewType,RepresentationParameter parameters)
        {
            foreach(PartGeometryInterpreter partGeometryInterpreter in mPartGeometryInterpreters)
                partGeometryInterpreter.AddRequestedInterpretation(viewType, parameters);
        }

        public void AddRequestedInterpretations(List<ViewScanType> viewTypes,RepresentationParameter parameters)
        {
            foreach(ViewScanType type in viewTypes)
                AddRequestedInterpretation(type,parameters);
            
        }

        /// <summary>
        /// Example: parts whose longest end operations are 120 and 80 and whose tallest views are
        /// 450 and 300 give 120 by 450, widened to 320 by 450 with the default extra width of 200.
        /// </summary>
        public void CountGoverningArea()
        {
            mGoverningArea = GetGoverningArea();
            WidenGoverningArea(mExtraAreaWidth);
        }

        /// <summary>
        /// A null exporter makes this call do nothing. Each part gets a fresh list that its
        /// interpreter fills, and the images are passed on in the order they were produced.
        /// </summary>
        public void GenerateImages(GraphicExporter graphicExporter,AngleType angleRepresentation)
        {
            if(graphicExporter == null)
                return;

            foreach (PartGeometryInterpreter partGeometryInterpreter in mPartGeometryInterpreters)
            {
                List <GraphicInterpreter> graphicInterpreters = new List<GraphicInterpreter>();
                partGeometryInterpreter.GenerateImages(mGoverningArea, mDimensionAreaThickness, mBorderAreaThickness, angleRepresentation, ref graphicInterpreters);

                foreach(GraphicInterpreter graphicInterpreter in graphicInterpreters)
                    graphicExporter.AddGraphicInterpreterToExportList(graphicInterpreter);
            }
        }

        /// <summary>
        /// Returns the largest value for the chosen side over all parts; the result is 0 with no
        /// parts, or for a side other than Begin and End.
        /// </summary>
        public double GetLongestOperationAtSide(PartSideTypes partSide)
        {
            double longestOperation = 0;

            foreach (PartGeometryInterpreter partGeometryInterpreter in mPartGeometryInterpreters)
            {
                switch (partSide)
                {
                    case PartSideTypes.Begin:
                        longestOperation = Math.Max(longestOperation, partGeometryInterpreter.LongestOperationAtBegin);
                        break;
                    case PartSideTypes.End:
                        longestOperation = Math.Max(longestOperation, partGeometryInterpreter.LongestOperationAtEnd);
                        break;
                }
            }

            return longestOperation;
        }

        public void PrepareGeometries()
        {
            CreatePartGeometries();
        }
        #endregion

        #region Privates
        /// <summary>
        /// Grows only the width; the height is left unchanged.
        /// </summary>
        private void WidenGoverningArea(double width)
        {
            mGoverningArea.Width += width;   
        }
        /// <summary>
        /// Calls CountGoverningArea on each interpreter first, so its areas reflect its current
        /// geometry, then takes the largest width over both ends and the largest height. With no
        /// parts the result is 0 by 0.
        /// </summary>
        private AreaSize GetGoverningArea()
        {
            double governingWidth = 0;
            double governingHeight = 0;
            foreach(PartGeometryInterpreter partGeometryInterpreter in mPartGeometryInterpreters)
            {
                partGeometryInterpreter.CountGoverningArea();

                governingWidth = Math.Max(governingWidth,partGeometryInterpreter.GoverningPartAreaAtStart.Width);
                governingWidth = Math.Max(governingWidth, partGeometryInterpreter.GoverningPartAreaAtEnd.Width);

                governingHeight = Math.Max(governingHeight, partGeometryInterpreter.GoverningPartAreaAtStart.Height);
                governingHeight = Math.Max(governingHeight,  partGeometryInterpreter.GoverningPartAreaAtEnd.Height);
            }

            return new AreaSize(governingWidth,governingHeight);
        }

        private void CreatePartGeometries()
        {
            foreach(PartGeometryInterpreter partGeometryInterpreter in mPartGeometryInterpreters)
                partGeometryInterpreter.Prepare();

        }
        #endregion
    }

}
