namespace BranoTec.Resources
{
    /// <summary>
    /// Names the graphic items pass to TimeMonitorManager: the timer and the issue their drawing
    /// time is added to. The message texts are not part of this source; each reads as its key.
    /// </summary>
    public static class Messages
    {
        public const string DEFAULT_MONITOR_NAME = "DEFAULT_MONITOR_NAME";
        public const string TIME_MONITOR_ISSUE_GRAPHIC_INTERPRETATION = "TIME_MONITOR_ISSUE_GRAPHIC_INTERPRETATION";
    }
}
