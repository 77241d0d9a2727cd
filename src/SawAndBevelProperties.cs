using System;
using System.Collections.Generic;

namespace BranoTec
{
    /// <summary>
    /// The saw and bevel angles (degrees, 90 for a square cut) and cut lengths of both part ends,
    /// as CutAngles measures them.
    /// </summary>
    public class SawAndBevelProperties
    {
        /// <summary>
        /// Only the four length lists are created here. The four angle lists stay null until a
        /// caller assigns them.
        /// </summary>
        public SawAndBevelProperties()
        {
            StartSawLengthsY = new List<double>();
            EndSawLengthsY = new List<double>();
            StartSawLengthsZ = new List<double>();
            EndSawLengthsZ = new List<double>();
        }

        #region angles
        public double StartTopSaw1 { get; set; }
        public double StartTopSaw2 { get; set; }
        public double StartTopBevel1 { get; set; }
        public double StartTopBevel2 { get; set; }
        public double StartBottomSaw1 { get; set; }
        public double StartBottomSaw2 { get; set; }
        public double StartBottomBevel1 { get; set; }
        public double StartBottomBevel2 { get; set; }
        public double EndTopSaw1 { get; set; }
        public double EndTopSaw2 { get; set; }
        public double EndTopBevel1 { get; set; }
        public double EndTopBevel2 { get; set; }
        public double EndBottomSaw1 { get; set; }
        public double EndBottomSaw2 { get; set; }
        public double EndBottomBevel1 { get; set; }
        public double EndBottomBevel2 { get; set; }
        #endregion

        #region lengths
        public double StartTopCutLength1 { get; set; }
        public double StartTopCutLength2 { get; set; }
        public double EndTopCutLength1 { get; set; }
        public double EndTopCutLength2 { get; set; }
        public double StartBevelCutLength { get; set; }
        public double EndBevelCutLength { get; set; }

        public List<double> StartSawAnglesY { get; set; }
        public List<double> EndSawAnglesY { get; set; }
        public List<double> StartSawAnglesZ { get; set; }
        public List<double> EndSawAnglesZ { get; set; }

        /// <summary>
        /// The setter is private, so callers fill these lists in place and never replace them.
        /// </summary>
        public List<double> StartSawLengthsY { get; private set; }
        public List<double> EndSawLengthsY { get; private set; }
        public List<double> StartSawLengthsZ { get; private set; }
        public List<double> EndSawLengthsZ { get; private set; }
        #endregion

        /// <summary>
        /// The angles of one part end (Begin or End).
        /// </summary>
        public SawAndBevelPropertiesOnSide GetPropertiesFromSide(PartSideTypes side)
        {
            // Any side other than End gets the start angles, BeginAndEnd included.
            if (side == PartSideTypes.End)
            {
                // Only the top saw and bottom bevel angles are passed on. The top bevel and bottom
                // saw angles of the end are not.
                return new SawAndBevelPropertiesOnSide(EndTopSaw1, EndTopSaw2, EndBottomBevel1, EndBottomBevel2);
            }
            return new SawAndBevelPropertiesOnSide(StartTopSaw1, StartTopSaw2, StartBottomBevel1, StartBottomBevel2);
        }

        /// <summary>
        /// The angles of one part end. A cut counts when its angle differs from 90 degrees. An end
        /// with a single cut holds the same angle in both slots (see CutAngles), so the second slot
        /// counts only when it differs from the first.
        /// </summary>
        public class SawAndBevelPropertiesOnSide
        {
            private const double SquareAngle = 90.0;

            public SawAndBevelPropertiesOnSide(double topSaw1, double topSaw2, double bottomBevel1, double bottomBevel2)
            {
                TopSaw1 = topSaw1;
                TopSaw2 = topSaw2;
                BottomBevel1 = bottomBevel1;
                BottomBevel2 = bottomBevel2;
            }

            public double TopSaw1 { get; private set; }
            public double TopSaw2 { get; private set; }
            public double BottomBevel1 { get; private set; }
            public double BottomBevel2 { get; private set; }

            public bool HasSawCutToForegroundSide()
            {
                return IsCut(TopSaw1);
            }

            public bool HasSawCutToBackgroundSide()
            {
                // A second angle equal to the first is the single-cut case. For example, 45 and 45
                // give only a foreground cut, while 45 and 60 give cuts on both sides.
                return IsCut(TopSaw2) && !IsSame(TopSaw2, TopSaw1);
            }

            public bool HasBevelCutToForegroundSide()
            {
                return IsCut(BottomBevel1);
            }

            public bool HasBevelCutToBackgroundSide()
            {
                return IsCut(BottomBevel2) && !IsSame(BottomBevel2, BottomBevel1);
            }

            private static bool IsCut(double angle)
            {
                // Square means 90 within AngleTolerance, limits included. With a tolerance of
                // 0.01, both 89.99 and 90.01 count as no cut.
                return !IsSame(angle, SquareAngle);
            }

            private static bool IsSame(double angle1, double angle2)
            {
                return Math.Abs(angle1 - angle2) <= Tools.AngleTolerance;
            }
        }
    }
}
