namespace BranoTec
{
    /// <summary>
    /// Direction of the bevel mark.
    /// </summary>
    public enum BevelInclinationMarkType
    {
        None,
        Up,
        Down
    }
}
