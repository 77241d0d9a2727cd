namespace BranoTec
{
    /// <summary>
    /// The views, alone or in pairs, that the report shows.
    /// </summary>
    public enum ReportedViewTypes
    {
        AllViews,
        FrontView,
        BackView,
        TopView,
        BottomView,
        FrontAndBottomView,
        FrontAndTopView,
        BackAndBottomView,
        BackAndTopView
    }
}
