/*
 * Holds notch dimensions and saw and bevel values read from a part's user-defined attributes, and
 * works out which part ends carry a notch. PartOperationUDAParameters creates fresh notch and
 * sawing parameter objects in its constructor. When GetPartUDADatas is called, it copies each
 * attribute the part has into those objects, looking each one up by the name the parameter object
 * supplies. PartNotchingUDAParametersInterpreter takes a notch parameter object and sets four
 * flags, one for the top and one for the bottom at begin and at end, once at construction. Notch
 * values the part does not hold stay at the zeros set by Initialize.
 */
using Tekla.Structures.Model;
using pelnovel;
using Model = Tekla.Structures.Model.Model;

namespace BranoTec
{
    /// <summary>
    /// Sixteen notch dimensions, a width and a height for cuts 1 and 2 at the top and bottom of
    /// each end, each paired with the attribute name used to read it.
    /// </summary>
    public class PartNotchingUDAParameters
    {
        #region Fields
        private double mStartTopWidth1;
        private double mStartTopHeight1;
        private double mStartTopWidth2;
        private double mStartTopHeight2;
        private double mEndTopWidth1;
        private double mEndTopHeight1;
        private double mEndTopWidth2;
        private double mEndTopHeight2;
        private double mStartBotWidth1;
        private double mStartBotHeight1;
        private double mStartBotWidth2;
        private double mStartBotHeight2;
        private double mEndBotWidth1;
        private double mEndBotHeight1;
        private double mEndBotWidth2;
        private double mEndBotHeight2;
        #endregion

        #region Creators
        public PartNotchingUDAParameters()
        {
            Initialize();
        }
        #endregion

        #region Properties
        /// <summary>
        /// These fixed attribute names are what GetPartUDADatas passes to Part.GetUserProperty, so
        /// changing one here changes which attribute is read.
        /// </summary>
        public string StartTopWidth1NameUDA
        {
            get { return "UDA_StartTopWidth1"; }
        }
        public string StartTopHeight1NameUDA
        {
            get { return "UDA_StartTopHeight1"; }
        }
        public string StartTopWidth2NameUDA
        {
            get { return "UDA_StartTopWidth2"; }
        }
        public string StartTopHeight2NameUDA
        {
            get { return "UDA_StartTopHeight2"; }
        }
        public string EndTopWidth1NameUDA
        {
            get { return "UDA_EndTopWidth1"; }
        }
        public string EndTopHeight1NameUDA
        {
            get { return "UDA_EndTopHeight1"; }
        }
        public string EndTopWidth2NameUDA
        {
            get { return "UDA_EndTopWidth2"; }
        }
        public string EndTopHeight2NameUDA
        {
            get { return "UDA_EndTopHeight2"; }
        }
        public string StartBotWidth1NameUDA
        {
            get { return "UDA_StartBotWidth1"; }
        }
        public string StartBotHeight1NameUDA
        {
            get { return "UDA_StartBotHeight1"; }
        }
        public string StartBotWidth2NameUDA
        {
            get { return "UDA_StartBotWidth2"; }
        }
        public string StartBotHeight2NameUDA
        {
            get { return "UDA_StartBotHeight2"; }
        }
        public string EndBotWidth1NameUDA
        {
            get { return "UDA_EndBotWidth1"; }
        }
        public string EndBotHeight1NameUDA
        {
            get { return "UDA_EndBotHeight1"; }
        }
        public string EndBotWidth2NameUDA
        {
            get { return "UDA_EndBotWidth2"; }
        }
        public string EndBotHeight2NameUDA
        {
            get { return "UDA_EndBotHeight2"; }
        }

        /// <summary>
        /// Plain wrappers over the fields: GetPartUDADatas writes them, and the interpreter reads
        /// only the width1 and height1 pairs.
        /// </summary>
        public double StartTopWidth1
        {
            get { return mStartTopWidth1; }
            set { mStartTopWidth1 = value; }
        }
        public double StartTopHeight1
        {
            get { return mStartTopHeight1; }
            set { mStartTopHeight1 = value; }
        }
        public double StartTopWidth2
        {
            get { return mStartTopWidth2; }
            set { mStartTopWidth2 = value; }
        }
        public double StartTopHeight2
        {
            get { return mStartTopHeight2; }
            set { mStartTopHeight2 = value; }
        }
        public double EndTopWidth1
        {
            get { return mEndTopWidth1; }
            set { mEndTopWidth1 = value; }
        }
        public double EndTopHeight1
        {
            get { return mEndTopHeight1; }
            set { mEndTopHeight1 = value; }
        }
        public double EndTopWidth2
        {
            get { return mEndTopWidth2; }
            set { mEndTopWidth2 = value; }
        }
        public double EndTopHeight2
        {
            get { return mEndTopHeight2; }
            set { mEndTopHeight2 = value; }
        }
        public double StartBotWidth1
        {
            get { return mStartBotWidth1; }
            set { mStartBotWidth1 = value; }
        }
        public double StartBotHeight1
        {
            get { return mStartBotHeight1; }
            set { mStartBotHeight1 = value; }
        }
        public double StartBotWidth2
        {
            get { return mStartBotWidth2; }
            set { mStartBotWidth2 = value; }
        }
        public double StartBotHeight2
        {
            get { return mStartBotHeight2; }
            set { mStartBotHeight2 = value; }
        }
        public double EndBotWidth1
        {
            get { return mEndBotWidth1; }
            set { mEndBotWidth1 = value; }
        }
        public double EndBotHeight1
        {
            get { return mEndBotHeight1; }
            set { mEndBotHeight1 = value; }
        }
        public double EndBotWidth2
        {
            get { return mEndBotWidth2; }
            set { mEndBotWidth2 = value; }
        }
        public double EndBotHeight2
        {
            get { return mEndBotHeight2; }
            set { mEndBotHeight2 = value; }
        }
        #endregion

        #region Publics
        /// <summary>
        /// Sets all sixteen dimensions to zero. The constructor calls it, and calling it again
        /// clears values previously read from a part.
        /// </summary>
        public void Initialize()
        {
            StartTopWidth1 = StartTopHeight1 = 0;
            StartTopHeight2 = StartTopWidth2 = 0;
            EndTopHeight1 = EndTopWidth1 = 0;
            EndTopHeight2 = EndTopWidth2 = 0;

            StartBotHeight1 = StartBotWidth1 = 0;
            StartBotHeight2 = StartBotWidth2 = 0;
            EndBotHeight1 = EndBotWidth1 = 0;
            EndBotHeight2 = EndBotWidth2 = 0;
        }
        #endregion
    }

    /// <summary>
    /// Turns the notch dimensions into four booleans computed once in the constructor; later
    /// changes to the parameter object do not update them.
    /// </summary>
    public class PartNotchingUDAParametersInterpreter
    {
        #region Fields
        private bool mNotchAtTopBegin;
        private bool mNotchAtBottomBegin;
        private bool mNotchAtTopEnd;
        private bool mNotchAtBottomEnd;
        private PartNotchingUDAParameters mParameters;
        private const double mTolerance = 0;
        #endregion

        #region Creators
        /// <summary>
        /// Defaults are cleared first and mParameters is assigned before PerformInterpretation,
        /// which reads it.
        /// </summary>
        public PartNotchingUDAParametersInterpreter(PartNotchingUDAParameters parameters)
        {
            InitializeDefaultValues();
            mParameters = parameters;
            PerformInterpretation();
        }	
        #endregion
        #region Properties
        public bool NotchAtTopBegin
        {
            get { return mNotchAtTopBegin; }
        }
        public bool NotchAtBottomBegin
        {
            get { return mNotchAtBottomBegin; }
        }
        public bool NotchAtTopEnd
        {
            get { return mNotchAtTopEnd; }
        }
        public bool NotchAtBottomEnd
        {
            get { return mNotchAtBottomEnd; }
        }	
        #endregion

        #region Privates
        private void InitializeDefaultValues()
        {
            mNotchAtTopBegin = mNotchAtBottomBegin = mNotchAtTopEnd = mNotchAtBottomEnd = false;
        }

        /// <summary>
        /// A side counts as notched only when Compare.GT accepts both its first width and its first
        /// height against 0; the second width and height are not consulted. Because the flags start
        /// false, each |= acts as a plain assignment here.
        /// </summary>
        private void PerformInterpretation()
        {
            mNotchAtTopBegin |= Compare.GT(mParameters.StartTopWidth1, 0) && Compare.GT(mParameters.StartTopHeight1, 0);
            mNotchAtBottomBegin |= Compare.GT(mParameters.StartBotWidth1, 0) && Compare.GT(mParameters.StartBotHeight1, 0);
            mNotchAtTopEnd |= Compare.GT(mParameters.EndTopWidth1, 0) && Compare.GT(mParameters.EndTopHeight1, 0);
            mNotchAtBottomEnd |= Compare.GT(mParameters.EndBotWidth1, 0) && Compare.GT(mParameters.EndBotHeight1, 0);
        } 
        #endregion
    }

    /// <summary>
    /// Owns one notch parameter object and one sawing parameter object per part and fills them from
    /// the part's attributes on request.
    /// </summary>
    public class PartOperationUDAParameters
    {
        #region Fields
        private Model mModel;
        private PartNotchingUDAParameters mNotchDimensionParamaters;
        private Part mPart;
        private PartSawingUDAParameters mSawBevelCutAngleParameters;
        #endregion
        #region Creators
        /// <summary>
        /// The parameter objects are created even when the part is null, so both properties return
        /// objects whether or not anything is read.
        /// </summary>
        public PartOperationUDAParameters(Part part)
        {
            mPart = part;
            InitializeDefaultValues();
        }
        #endregion

        #region Publics
        /// <summary>
        /// Reads the notch attributes first, then the saw and bevel attributes, each by the name
        /// its parameter object returns. Part.GetUserProperty reports whether the attribute was
        /// found, and the value is copied only then. A null part returns at once, leaving every
        /// value as it was constructed.
        /// </summary>
        public void GetPartUDADatas()
        {
            if (mPart == null)
                return;

            // One variable is reused for every read; a value is stored only when the part holds
            // the attribute, so a missing one keeps its default.
            double data = 0;

            // Each read is independent, so reading height before width for a notch has no effect
            // on the result.
            if (mPart.GetUserProperty(mNotchDimensionParamaters.StartTopHeight1NameUDA, ref data))
                mNotchDimensionParamaters.StartTopHeight1 = data;
            if (mPart.GetUserProperty(mNotchDimensionParamaters.StartTopWidth1NameUDA, ref data))
                mNotchDimensionParamaters.StartTopWidth1 = data;
            if (mPart.GetUserProperty(mNotchDimensionParamaters.StartTopHeight2NameUDA, ref data))
                mNotchDimensionParamaters.StartTopHeight2 = data;
            if (mPart.GetUserProperty(mNotchDimensionParamaters.StartTopWidth2NameUDA, ref data))
                mNotchDimensionParamaters.StartTopWidth2 = data;

            if (mPart.GetUserProperty(mNotchDimensionParamaters.EndTopHeight1NameUDA, ref data))
                mNotchDimensionParamaters.EndTopHeight1 = data;
            if (mPart.GetUserProperty(mNotchDimensionParamaters.EndTopWidth1NameUDA, ref data))
                mNotchDimensionParamaters.EndTopWidth1 = data;
            if (mPart.GetUserProperty(mNotchDimensionParamaters.EndTopHeight2NameUDA, ref data))
                mNotchDimensionParamaters.EndTopHeight2 = data;
            if (mPart.GetUserProperty(mNotchDimensionParamaters.EndTopWidth2NameUDA, ref data))
                mNotchDimensionParamaters.EndTopWidth2 = data;

            if (mPart.GetUserProperty(mNotchDimensionParamaters.StartBotHeight1NameUDA, ref data))
                mNotchDimensionParamaters.StartBotHeight1 = data;
            if (mPart.GetUserProperty(mNotchDimensionParamaters.StartBotWidth1NameUDA, ref data))
                mNotchDimensionParamaters.StartBotWidth1 = data;
            if (mPart.GetUserProperty(mNotchDimensionParamaters.StartBotHeight2NameUDA, ref data))
                mNotchDimensionParamaters.StartBotHeight2 = data;
            if (mPart.GetUserProperty(mNotchDimensionParamaters.StartBotWidth2NameUDA, ref data))
                mNotchDimensionParamaters.StartBotWidth2 = data;

            if (mPart.GetUserProperty(mNotchDimensionParamaters.EndBotHeight1NameUDA, ref data))
                mNotchDimensionParamaters.EndBotHeight1 = data;
            if (mPart.GetUserProperty(mNotchDimensionParamaters.EndBotWidth1NameUDA, ref data))
                mNotchDimensionParamaters.EndBotWidth1 = data;
            if (mPart.GetUserProperty(mNotchDimensionParamaters.EndBotHeight2NameUDA, ref data))
                mNotchDimensionParamaters.EndBotHeight2 = data;
            if (mPart.GetUserProperty(mNotchDimensionParamaters.EndBotWidth2NameUDA, ref data))
                mNotchDimensionParamaters.EndBotWidth2 = data;

            // Saw and bevel values go into the sawing parameter object, which supplies its own
            // attribute names.
            if (mPart.GetUserProperty(mSawBevelCutAngleParameters.StartTopSaw1NameUDA, ref data))
                mSawBevelCutAngleParameters.StartTopSaw1 = data;
            if (mPart.GetUserProperty(mSawBevelCutAngleParameters.StartTopSaw2NameUDA, ref data))
                mSawBevelCutAngleParameters.StartTopSaw2 = data;
            if (mPart.GetUserProperty(mSawBevelCutAngleParameters.StartTopBevel1NameUDA, ref data))
                mSawBevelCutAngleParameters.StartTopBevel1 = data;
            if (mPart.GetUserProperty(mSawBevelCutAngleParameters.StartTopBevel2NameUDA, ref data))
                mSawBevelCutAngleParameters.StartTopBevel2 = data;

            if (mPart.GetUserProperty(mSawBevelCutAngleParameters.StartBottomSaw1NameUDA, ref data))
                mSawBevelCutAngleParameters.StartBottomSaw1 = data;
            if (mPart.GetUserProperty(mSawBevelCutAngleParameters.StartBottomSaw2NameUDA, ref data))
                mSawBevelCutAngleParameters.StartBottomSaw2 = data;
            if (mPart.GetUserProperty(mSawBevelCutAngleParameters.StartBottomBevel1NameUDA, ref data))
                mSawBevelCutAngleParameters.StartBottomBevel1 = data;
            if (mPart.GetUserProperty(mSawBevelCutAngleParameters.StartBottomBevel2NameUDA, ref data))
                mSawBevelCutAngleParameters.StartBottomBevel2 = data;

            if (mPart.GetUserProperty(mSawBevelCutAngleParameters.EndTopSaw1NameUDA, ref data))
                mSawBevelCutAngleParameters.EndTopSaw1 = data;
            if (mPart.GetUserProperty(mSawBevelCutAngleParameters.EndTopSaw2NameUDA, ref data))
                mSawBevelCutAngleParameters.EndTopSaw2 = data;
            if (mPart.GetUserProperty(mSawBevelCutAngleParameters.EndTopBevel1NameUDA, ref data))
                mSawBevelCutAngleParameters.EndTopBevel1 = data;
            if (mPart.GetUserProperty(mSawBevelCutAngleParameters.EndTopBevel2NameUDA, ref data))
                mSawBevelCutAngleParameters.EndTopBevel2 = data;

            if (mPart.GetUserProperty(mSawBevelCutAngleParameters.EndBottomSaw1NameUDA, ref data))
                mSawBevelCutAngleParameters.EndBottomSaw1 = data;
            if (mPart.GetUserProperty(mSawBevelCutAngleParameters.EndBottomSaw2NameUDA, ref data))
                mSawBevelCutAngleParameters.EndBottomSaw2 = data;
            if (mPart.GetUserProperty(mSawBevelCutAngleParameters.EndBottomBevel1NameUDA, ref data))
                mSawBevelCutAngleParameters.EndBottomBevel1 = data;
            if (mPart.GetUserProperty(mSawBevelCutAngleParameters.EndBottomBevel2NameUDA, ref data))
                mSawBevelCutAngleParameters.EndBottomBevel2 = data;
        }

        /// <summary>
        /// Returns the owned notch object itself, so values a caller reads reflect the latest
        /// GetPartUDADatas call, and edits through it change this instance's data.
        /// </summary>
        public PartNotchingUDAParameters NotchDimensionParamaters
        {
            get { return mNotchDimensionParamaters; }
        }

        public PartSawingUDAParameters SawBevelCutAngleParameters
        {
            get { return mSawBevelCutAngleParameters; }
        }
        #endregion

        #region Privates
        /// <summary>
        /// Called only from the constructor and creates the parameter objects before any read.
        /// </summary>
        private void InitializeDefaultValues()
        {
            mModel = new Model();
            CreateParaters();
        }

        private void CreateParaters()
        {
            mNotchDimensionParamaters = new PartNotchingUDAParameters();
            mSawBevelCutAngleParameters = new PartSawingUDAParameters();
        }
        #endregion
    }
}
