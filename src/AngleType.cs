namespace BranoTec
{
    /// <summary>
    /// Angle convention, matching Excel.ANGLE_OF_CUT = 0 and Excel.ANGLE_OF_BEAM = 1.
    /// </summary>
    public enum AngleType
    {
        AngleOfCut = 0,
        AngleOfBeam = 1
    }
}
