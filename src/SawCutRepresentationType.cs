namespace BranoTec
{
    /// <summary>
    /// Kind of angle mark: a saw cut or a bevel cut.
    /// </summary>
    public enum SawCutRepresentationType
    {
        SawCut,
        BevelCut
    }
}
