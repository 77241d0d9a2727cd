// Stand-in for Tekla.Structures.Model.SingleRebar (Tekla Structures Open API). Declaration only.
namespace Tekla.Structures.Model
{
    /// <summary>A reinforcement of type SingleRebar.</summary>
    public class SingleRebar : Reinforcement
    {
        /// <summary>The hook at the start.</summary>
        public RebarHookData StartHook { get; set; }

        /// <summary>The hook at the end.</summary>
        public RebarHookData EndHook { get; set; }
    }
}
