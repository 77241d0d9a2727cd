// Stand-in for Tekla.Structures.Model.RebarGeometry (Tekla Structures Open API). Declaration only.
using System.Collections;
using Tekla.Structures.Geometry3d;

namespace Tekla.Structures.Model
{
    /// <summary>The geometry of one bar.</summary>
    public class RebarGeometry
    {
        /// <summary>The bar diameter.</summary>
        public double Diameter { get; set; }

        /// <summary>The bending radii (boxed doubles).</summary>
        public ArrayList BendingRadiuses { get; set; }

        /// <summary>The bar's centre line.</summary>
        public PolyLine Shape { get; set; }
    }
}
