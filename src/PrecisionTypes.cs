namespace BranoTec
{
    /// <summary>
    /// The quantities whose number of decimals is set separately (see PrecisionItem).
    /// </summary>
    public enum PrecisionTypes
    {
        Lenght,
        Angle,
        Surface,
        Weight
    }
}
