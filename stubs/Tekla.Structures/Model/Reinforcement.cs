// Stand-in for Tekla.Structures.Model.Reinforcement (Tekla Structures Open API): the base of rebars.
// Declarations only: the stand-in's models hold no reinforcement.
using System.Collections;

namespace Tekla.Structures.Model
{
    /// <summary>A reinforcement object.</summary>
    public abstract class Reinforcement : ModelObject
    {
        /// <summary>The bending radii (boxed doubles).</summary>
        public ArrayList RadiusValues { get; set; }

        /// <summary>The offset at the start point.</summary>
        public double StartPointOffsetValue { get; set; }

        /// <summary>The offset at the end point.</summary>
        public double EndPointOffsetValue { get; set; }

        /// <summary>The geometries (RebarGeometry) of the single bars, with or without hooks; none here.</summary>
        public ArrayList GetRebarGeometries(bool withHooks)
        {
            return new ArrayList();
        }
    }
}
