namespace BranoTec
{
    /// <summary>
    /// The key of one picture: its view, its part end and its part's position number. The exporter
    /// finds and names pictures by it.
    /// </summary>
    public class GraphicInfoLabel
    {
        public ViewScanType ViewType { get; set; }

        public PartSideTypes PartSide { get; set; }

        public string PartPositionNumber { get; set; }
    }
}
