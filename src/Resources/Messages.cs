namespace BranoTec.Resources
{
    /// <summary>
    /// Names the graphic items pass to TimeMonitorManager: the timer and the issue their drawing
    /// time is added to.
    /// </summary>
    public static class Messages
    {
        public const string DEFAULT_MONITOR_NAME = "Graphics";
        public const string TIME_MONITOR_ISSUE_GRAPHIC_INTERPRETATION = "Graphic interpretation";
    }
}
