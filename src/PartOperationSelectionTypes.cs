namespace BranoTec
{
    /// <summary>
    /// Which parts a choice keeps: those with end operations, those without, or all of them.
    /// All is the second name of AllParts.
    /// </summary>
    public enum PartOperationSelectionTypes
    {
        PartsWithOperation,
        PartsWithoutOperation,
        AllParts,
        All = AllParts
    }
}
