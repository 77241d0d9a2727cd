namespace BranoTec
{
    /// <summary>
    /// One angle mark of a cut edge: its value in degrees, whether it marks a saw or a bevel cut,
    /// and the direction of a bevel mark.
    /// </summary>
    public class AngleCutRepresentationAttribute
    {
        public double AngleValue { get; set; }

        public SawCutRepresentationType AngleRepresentationType { get; set; }

        public BevelInclinationMarkType BevelInclinationMarkType { get; set; }

        /// <summary>
        /// The angle rounded by the angle precision, followed by a degree sign.
        /// </summary>
        public string GetAngleValueStringWithDegree()
        {
            return Precision.GetRoundedValueString(AngleValue, PrecisionTypes.Angle) + "\u00B0";
        }
    }
}
