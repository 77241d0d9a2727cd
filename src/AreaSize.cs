/*
 * Holds a two-dimensional size as public width and height fields, zero when built without
 * arguments; the other constructor takes width first.
 */
namespace BranoTec
{
    public class AreaSize
    {
        #region Fields
        public double Height;
        public double Width;
        #endregion

        #region  Creators
        public AreaSize()
        {
            Height = 0;
            Width = 0;
        }
        public AreaSize(double width,double height)
        {
            Width = width;
            Height = height;
        }	
        #endregion
    }
}
