namespace BranoTec
{
    /// <summary>
    /// The kind of object a dimension measures.
    /// </summary>
    public enum DimensionObjectType
    {
        Dimension,
        Notch,
        Part
    }
}
