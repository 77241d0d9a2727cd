// Stand-in for Tekla.Structures.Model.RebarHookData (Tekla Structures Open API). Declaration only.
namespace Tekla.Structures.Model
{
    /// <summary>The hook at one end of a bar.</summary>
    public sealed class RebarHookData
    {
        /// <summary>Hook shapes.</summary>
        public enum RebarHookShapeEnum
        {
            /// <summary>No hook.</summary>
            NO_HOOK
        }

        /// <summary>The hook's shape.</summary>
        public RebarHookShapeEnum Shape { get; set; }

        /// <summary>The hook's angle in degrees.</summary>
        public double Angle { get; set; }

        /// <summary>The hook's bending radius.</summary>
        public double Radius { get; set; }
    }
}
