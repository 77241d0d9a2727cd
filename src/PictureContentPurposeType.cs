namespace BranoTec
{
    /// <summary>
    /// What a drawn item is for: the view picture or the angle-cut picture.
    /// </summary>
    public enum PictureContentPurposeType
    {
        VIEW_PICTURE,
        ANGLE_CUT_PICTURE
    }
}
