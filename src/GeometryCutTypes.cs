namespace BranoTec
{
    /// <summary>
    /// How a cut edge runs through the height of a view: through it, to its upper side only, to its lower side only, or to neither.
    /// </summary>
    public enum GeometryCutTypes
    {
        None,
        CutThrough,
        CutToUpSide,
        CutToDownSide
    }
}
