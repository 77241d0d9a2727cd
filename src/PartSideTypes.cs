namespace BranoTec
{
    /// <summary>
    /// Which end of a part a picture or dimension belongs to; Start is a second name of Begin.
    /// </summary>
    public enum PartSideTypes
    {
        Begin,
        End,
        BeginAndEnd,
        Start = Begin
    }
}
