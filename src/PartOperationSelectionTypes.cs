namespace BranoTec
{
    /// <summary>
    /// Which parts a choice keeps: those with end operations, those without, or all of them.
    /// </summary>
    public enum PartOperationSelectionTypes
    {
        PartsWithOperation,
        PartsWithoutOperation,
        AllParts
    }
}
