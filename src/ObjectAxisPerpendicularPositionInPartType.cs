namespace BranoTec
{
    /// <summary>
    /// Where a notch sits across the part: inside the profile's extent or outside it.
    /// </summary>
    public enum ObjectAxisPerpendicularPositionInPartType
    {
        Inside,
        Outside
    }
}
