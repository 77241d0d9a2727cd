// Stand-in for Tekla.Structures.Model.RebarMesh (Tekla Structures Open API). Declaration only.
namespace Tekla.Structures.Model
{
    /// <summary>A reinforcement of type RebarMesh.</summary>
    public class RebarMesh : Reinforcement
    {
        /// <summary>The hook at the start.</summary>
        public RebarHookData StartHook { get; set; }

        /// <summary>The hook at the end.</summary>
        public RebarHookData EndHook { get; set; }
    }
}
