namespace BranoTec
{
    /// <summary>
    /// Side of the part where a dimension line goes; Auto (the default) lets the drawing choose.
    /// </summary>
    public enum DimlinePlacingType
    {
        Auto,
        Top,
        Bottom
    }
}
