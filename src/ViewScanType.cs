namespace BranoTec
{
    /// <summary>
    /// The direction a part is looked at; None (the default value) means no view.
    /// </summary>
    public enum ViewScanType
    {
        None = 0,
        Front,
        Back,
        Top,
        Bottom,
        Profile
    }
}
