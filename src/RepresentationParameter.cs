/*
 * Pairs a picture content purpose with a cross-section optimization flag that the constructor sets
 * to true.
 */
namespace BranoTec
{
    public class RepresentationParameter
    {
        #region Fields
        public bool OptimizeCrossSection;
        public PictureContentPurposeType RepresentationType;
        #endregion

        #region Creators
        public RepresentationParameter()
        {
            OptimizeCrossSection = true;
        }	
        
        #endregion
    }

}
