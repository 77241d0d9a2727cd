/*
 * Turns one model part into scanned geometry for each view and then into start-side and end-side
 * drawing interpreters. Callers first register view types with their representation parameters
 * through AddRequestedInterpretation, then call Prepare. Prepare scans the part once per distinct
 * view type, in registration order, and fills the geometry container. CountGoverningArea then
 * reads that container and the longest operations taken from the first scanned view.
 * GenerateImages walks the same container again, asking a PictureGenerator for images and
 * attaching labels and parameters. The parameter list and the geometry container are the state
 * these steps share, so calling them out of order yields empty or zero results.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using pelnovel;
using Tekla.Structures.Geometry3d;

namespace BranoTec
{
    public class PartGeometryInterpreter
    {
        #region Fields
        /// <summary>
        /// Both areas start zero-sized and are replaced by CountGoverningArea: width is the longest
        /// operation at that end, height is the tallest projected view.
        /// </summary>
        private AreaSize mGoverningPartAreaAtEnd = null;
        private AreaSize mGoverningPartAreaAtStart = null;
        /// <summary>
        /// Both longest-operation values come only from the first view scanned in
        /// SetupPartGeometryContainer and stay 0 until Prepare runs with at least one requested
        /// view.
        /// </summary>
        private double mLongestOperationAtBegin = 0;
        private double mLongestOperationAtEnd = 0;
        /// <summary>
        /// Holds half of the first scanned view's part length.
        /// </summary>
        private double mPartLength = 0;
        private Tekla.Structures.Model.Part mPart;
        /// <summary>
        /// One entry per distinct requested view type, in the order the views were first requested;
        /// it is a list of pairs rather than a dictionary, so lookups go through Find.
        /// </summary>
        private List<KeyValuePair<ViewScanType, PartGeometry>> mPartGeometryContainer;
        private string mPositionNumber;
        private double mProfileHeight = 0;
        private double mProfileWidth = 0;
        /// <summary>
        /// Each view type appears once here, and its list gathers parameters whose
        /// RepresentationType values differ.
        /// </summary>
        private List<KeyValuePair<ViewScanType, List<RepresentationParameter>>> mRepresentationOfPartParameters;
        private SawAndBevelProperties mSawAndBevelProperties = null;
        /// <summary>
        /// Fixed at construction and passed unchanged to every PrepareGraphics call.
        /// </summary>
        private int mTextFontHeight = 0;
        #endregion

        #region Creators
        /// <summary>
        /// Only stores the inputs and creates empty containers and zero-sized areas; no scanning
        /// happens until Prepare.
        /// </summary>
        public PartGeometryInterpreter(Tekla.Structures.Model.Part part, SawAndBevelProperties sawAndBevelProperties, string positionNumber, double profileWidth, double profileHeight, int textFontHeight)
        {
            mPart = part;
            mPositionNumber = positionNumber;
            mProfileWidth = profileWidth;
            mProfileHeight = profileHeight;
            mSawAndBevelProperties = sawAndBevelProperties;

            mPartGeometryContainer = new List<KeyValuePair<ViewScanType, PartGeometry>>();
            mRepresentationOfPartParameters = new List<KeyValuePair<ViewScanType, List<RepresentationParameter>>>();
            mGoverningPartAreaAtStart = new AreaSize();
            mGoverningPartAreaAtEnd = new AreaSize();

            mLongestOperationAtBegin = 0;
            mLongestOperationAtEnd = 0;
            mPartLength = 0;

            mTextFontHeight = textFontHeight;
        }	
        #endregion

        #region Properties
        public AreaSize GoverningPartAreaAtEnd
        {
            get { return mGoverningPartAreaAtEnd; }
        }
        public AreaSize GoverningPartAreaAtStart
        {
            get { return mGoverningPartAreaAtStart; }
        }
        public double LongestOperationAtBegin
        {
            get { return mLongestOperationAtBegin; }
        }
        public double LongestOperationAtEnd
        {
            get { return mLongestOperationAtEnd; }
        }
        public string PositionNumber
        {
            get { return mPositionNumber; }
        }	
        #endregion

        #region Publics
        /// <summary>
        /// Adds a parameter under a view type and creates the view's entry on first use. A
        /// parameter whose RepresentationType matches one already listed for that view is ignored,
        /// so repeated requests do not duplicate it.
        /// </summary>
        public void AddRequestedInterpretation(ViewScanType requestedViewType, RepresentationParameter requestedParameter)
        {
            List<RepresentationParameter> newParameterList = new List<RepresentationParameter>() { requestedParameter };

            // List.Find returns a default pair when nothing matches, and comparing that pair's Key
            // with ViewScanType.None is how a view with no entry is detected; the Count check
            // skips the search on an empty list.
            if (mRepresentationOfPartParameters.Count == 0 || mRepresentationOfPartParameters.Find(delegate(KeyValuePair<ViewScanType, List<RepresentationParameter>> field)
                                                                                                            { return field.Key == requestedViewType; }).Key == ViewScanType.None)
                mRepresentationOfPartParameters.Add(new KeyValuePair<ViewScanType, List<RepresentationParameter>>(requestedViewType,newParameterList));
           else 
            {
                KeyValuePair<ViewScanType, List<RepresentationParameter>> newParameter;
                // The pair is a struct copy, but its Value is the same list object held in the
                // container, so the Add below updates the stored entry.
                newParameter = mRepresentationOfPartParameters.Find(delegate(KeyValuePair<ViewScanType, List<RepresentationParameter>> field)
                                                                          { return field.Key == requestedViewType; });
                if (newParameter.Value == null)
                    return;

                bool sameParameterExist = false;
                foreach (RepresentationParameter parameter in newParameter.Value)
                {
                    // A null requestedParameter never counts as a duplicate; a match only sets the
                    // flag and the loop runs on to the end of the list.
                    if (requestedParameter != null && parameter.RepresentationType.Equals(requestedParameter.RepresentationType))
                        sameParameterExist = true;
                }
                
                if (sameParameterExist)
                    return;

                newParameter.Value.Add(requestedParameter);
            }
        }

        /// <summary>
        /// Builds the start and end areas from the tallest projected height over the scanned views
        /// and the longest operation at each end. Example: views with projected heights 300 and 450
        /// and a longest start operation of 120 give a start area 120 wide and 450 high.
        /// </summary>
        public void CountGoverningArea()
        {
            double governingPartHeight = 0;
            foreach (KeyValuePair<ViewScanType, PartGeometry> field in mPartGeometryContainer)
            {
                if (field.Value == null)
                    continue;

                governingPartHeight = Math.Max(governingPartHeight, field.Value.ProjectedPartHeight);
            }

            mGoverningPartAreaAtStart = new AreaSize(mLongestOperationAtBegin, governingPartHeight);
            mGoverningPartAreaAtEnd = new AreaSize(mLongestOperationAtEnd, governingPartHeight);  
        }

        /// <summary>
        /// Appends to the caller's list, for each scanned view, one start-side image and, except
        /// for the Profile view, one end-side image, in that order. Every image of this part is
        /// prepared with the same partGoverningArea and thickness values; the manager passes one
        /// area for all parts.
        /// </summary>
        public void GenerateImages(AreaSize partGoverningArea, double dimensionAreaThickness, double borderAreaThickness, AngleType angleRepresentation,ref List<GraphicInterpreter> graphicInterpreters)
        {
            // A single generator serves all views of this part and is configured once with the
            // profile size and angle style.
            PictureGenerator pictureGenerator = new PictureGenerator(mPart, mSawAndBevelProperties);
            pictureGenerator.ProfileWidth = mProfileWidth;
            pictureGenerator.ProfileHeight = mProfileHeight;
            pictureGenerator.AngleRepresentation = angleRepresentation;
            
            foreach (KeyValuePair<ViewScanType, PartGeometry> field in mPartGeometryContainer)
            {
                // A null entry still advances the progress bar, so there is one step per container
                // entry either way.
                if (field.Value == null)
                {
                    ProgressBarHandler.GetInstance().PerformStep();
                    continue;
                }

                // Built once per view and assigned to both the start and the end interpreter, so
                // the two share one list instance.
                List<RepresentationParameter> graphicRepresentationParameters = GetRepresentationParameters(field.Key);
                GraphicInterpreter startGraphicInterpreter = pictureGenerator.PrepareGraphics(field.Key,
                                                                                             field.Value,
                                                                                             PartSideTypes.Begin,
                                                                                             partGoverningArea,
                                                                                             dimensionAreaThickness,
                                                                                             borderAreaThickness,
                                                                                             mTextFontHeight);

                GraphicInfoLabel graphicInfo = new GraphicInfoLabel();
                graphicInfo.ViewType = field.Key;
                graphicInfo.PartSide = PartSideTypes.Begin;
                graphicInfo.PartPositionNumber = mPositionNumber;
                startGraphicInterpreter.AssignGraphicInfoLabel(graphicInfo);
                startGraphicInterpreter.RepresentationParameters = graphicRepresentationParameters;
                graphicInterpreters.Add(startGraphicInterpreter);

                // Profile views get only the start image.
                if (field.Key != ViewScanType.Profile)
                {
                    GraphicInterpreter endGraphicInterpreter = pictureGenerator.PrepareGraphics(field.Key,
                                                                                           field.Value,
                                                                                           PartSideTypes.End,
                                                                                           partGoverningArea,
                                                                                           dimensionAreaThickness,
                                                                                           borderAreaThickness,
                                                                                           mTextFontHeight);

                    graphicInfo = new GraphicInfoLabel();
                    graphicInfo.ViewType = field.Key;
                    graphicInfo.PartSide = PartSideTypes.End;
                    graphicInfo.PartPositionNumber = mPositionNumber;
                    endGraphicInterpreter.AssignGraphicInfoLabel(graphicInfo);
                    endGraphicInterpreter.RepresentationParameters = graphicRepresentationParameters;
                    graphicInterpreters.Add(endGraphicInterpreter);
                }
                
                // One progress step per view, whether one or two images were made.
                ProgressBarHandler.GetInstance().PerformStep();
            }
        }

        /// <summary>
        /// Rebuilds the geometry from scratch. Clearing first keeps repeated calls from piling up
        /// entries, and an interpreter with no requested views ends with an empty container.
        /// </summary>
        public void Prepare()
        {
            mPartGeometryContainer.Clear();

            List<ViewScanType> requestedViewTypes = GetRequestedPartGeometryInterpretationTypes();

            if (requestedViewTypes == null)
                return;

            SetupPartGeometryContainer(requestedViewTypes);
        }
        #endregion

        #region Privates
        /// <summary>
        /// Collects view types from the parameter list in insertion order and skips repeats; it
        /// returns an empty list, not null, when nothing was requested.
        /// </summary>
        private List<ViewScanType> GetRequestedPartGeometryInterpretationTypes()
        {
            List<ViewScanType> requestedPartGeometryTypes = new List<ViewScanType>();

            foreach(KeyValuePair<ViewScanType, List<RepresentationParameter>> field in mRepresentationOfPartParameters)
            {
                if (requestedPartGeometryTypes.Contains(field.Key))
                    continue;

                requestedPartGeometryTypes.Add(field.Key);
            }

            return requestedPartGeometryTypes;
        }

        /// <summary>
        /// Returns a new list with the parameters registered for the view, or an empty list if the
        /// view was never requested. The loop body runs at most once: after copying, the pair is
        /// reset to its default, whose Key the loop compares with ViewScanType.None to stop.
        /// AddRange copies only the references, so adding to or removing from the returned list
        /// leaves the stored list unchanged.
        /// </summary>
        private List<RepresentationParameter> GetRepresentationParameters(ViewScanType viewScanType)
        {
            List<RepresentationParameter> parameters = new List<RepresentationParameter>();

            KeyValuePair<ViewScanType, List<RepresentationParameter>> requestedParameters;
            requestedParameters = mRepresentationOfPartParameters.Find(delegate(KeyValuePair<ViewScanType, List<RepresentationParameter>> field)
                                                                         { return field.Key == viewScanType; });
            
            while(requestedParameters.Key != ViewScanType.None)
            {
                if (requestedParameters.Value !=null)
                    parameters.AddRange(requestedParameters.Value);

                requestedParameters = new KeyValuePair<ViewScanType, List<RepresentationParameter>>();
            }

            return parameters;
        }

        /// <summary>
        /// Scans the part once per view type, in the given order, and stores each result with its
        /// view type.
        /// </summary>
        private void SetupPartGeometryContainer(List<ViewScanType> viewScanTypes)
        {
            if (viewScanTypes == null)
                return;

            bool firstXPos = true;
            foreach (ViewScanType viewScanType in viewScanTypes)
            {
                bool inverted = false;

                // Initialize and Scan run between set.Begin, given this view's coordinate system,
                // and set.End, so each scan happens while that view's plane is set.
                Tekla.Structures.Geometry3d.CoordinateSystem viewCoordSystem = PartGeometry.GetViewCoordSystem(viewScanType, mPart, out inverted);
                pelnovel.SetPlane set = new pelnovel.SetPlane(new Tekla.Structures.Model.Model());

                set.Begin(viewCoordSystem);

                PartGeometry partGeometry = new PartGeometry();
                partGeometry.Initialize(mPart);
                partGeometry.Scan();

                set.End();

                // Only the first view in the list sets the longest operations and the length;
                // later views add geometry and height but do not change these values.
                if (firstXPos)
                {
                    mLongestOperationAtBegin = partGeometry.LongestOperationAtStart;
                    mLongestOperationAtEnd = partGeometry.LongestOperationAtEnd;

                    mPartLength = partGeometry.PartLength*0.5;
                    firstXPos = false;
                }

                mPartGeometryContainer.Add(new KeyValuePair<ViewScanType, PartGeometry>(viewScanType, partGeometry));
            }
        }
        #endregion
    }
}
