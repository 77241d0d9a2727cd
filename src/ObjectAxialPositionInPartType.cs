namespace BranoTec
{
    /// <summary>
    /// Where a notch or face sits along the part axis.
    /// </summary>
    public enum ObjectAxialPositionInPartType
    {
        Inside,
        AtBegin,
        AtEnd
    }
}
