using System.Globalization;
using TSM = Tekla.Structures.Model;

namespace pelnovel
{
    public partial class RebarInfo
    {
        public partial class RebarGeometry
        {
            /// <summary>
            /// Sets RebarSize, which RebarInfo reads as the bar's nominal diameter, from the
            /// bar's diameter.
            /// </summary>
            private void ReadRebarSize(TSM.Reinforcement reinforcement)
            {
                RebarSize = Diameter.ToString(CultureInfo.InvariantCulture);
            }
        }
    }
}
