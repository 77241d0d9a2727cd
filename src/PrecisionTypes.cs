namespace BranoTec
{
    /// <summary>
    /// The quantities whose number of decimals is set separately (see PrecisionItem).
    /// </summary>
    public enum PrecisionTypes
    {
        Length,
        Angle,
        Surface,
        Weight
    }
}
