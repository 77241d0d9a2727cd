namespace BranoTec
{
    /// <summary>
    /// Where exported pictures go: the PNG files or the temporary images for the report.
    /// </summary>
    public enum PicturePlacingPartinenceType
    {
        PNGS,
        REPORT_FILE
    }
}
