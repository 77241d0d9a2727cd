using System.Globalization;

/// <summary>
/// Stands for the program's hidden string table, which is not part of this source. Nothing decodes
/// it: each hidden string reads as its own id, the way a missing translation reads as its key.
/// </summary>
public static class ResourceStringTable
{
    /// <summary>
    /// Returns the hidden string with the given id; here, the id itself as text.
    /// </summary>
    public static string LookupString(int id)
    {
        return id.ToString(CultureInfo.InvariantCulture);
    }
}
