namespace BranoTec
{
    /// <summary>
    /// Which end of a part a picture or dimension belongs to.
    /// </summary>
    public enum PartSideTypes
    {
        Begin,
        End,
        BeginAndEnd
    }
}
