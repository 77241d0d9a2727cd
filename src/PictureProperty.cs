/*
 * Holds four plain settings for one picture: whether dimensions are drawn, its size as a
 * System.Drawing.Size, which part side it shows, and which view type it uses.
 */
using System.Drawing;

namespace BranoTec
{
    public class PictureProperty
    {
        private bool drawDimensions;

        public bool DrawDimensions
        {
            get { return drawDimensions; }
            set { drawDimensions = value; }
        }
        /// <summary>
        /// Width and height are ints, as in System.Drawing.Size.
        /// </summary>
        private Size graphicSize;

        public Size GraphicSize
        {
            get { return graphicSize; }
            set { graphicSize = value; }
        }
        private PartSideTypes side;

        public PartSideTypes SideType
        {
            get { return side; }
            set { side = value; }
        }
        private ViewScanType viewType;

        public ViewScanType ViewType
        {
            get { return viewType; }
            set { viewType = value; }
        }
    }
}
