// Stand-in for Tekla.Structures.Model.CircleRebarGroup (Tekla Structures Open API). Declaration only.
using System.Collections;

namespace Tekla.Structures.Model
{
    /// <summary>A group of circular rebars.</summary>
    public sealed class CircleRebarGroup : Reinforcement
    {
        /// <summary>How the bars of the group are laid out.</summary>
        public enum CircleRebarGroupStirrupTypeEnum
        {
            /// <summary>Laid out by spacings.</summary>
            SPACING_TYPE,

            /// <summary>Laid out by pitch.</summary>
            PITCH_TYPE
        }

        /// <summary>The hook at the start.</summary>
        public RebarHookData StartHook { get; set; }

        /// <summary>The hook at the end.</summary>
        public RebarHookData EndHook { get; set; }

        /// <summary>The layout kind.</summary>
        public CircleRebarGroupStirrupTypeEnum StirrupType { get; set; }

        /// <summary>The spacings (boxed doubles).</summary>
        public ArrayList Spacings { get; set; }
    }
}
