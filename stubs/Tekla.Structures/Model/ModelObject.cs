// Stand-in for Tekla.Structures.Model.ModelObject (Tekla Structures Open API): the base of model objects.
namespace Tekla.Structures.Model
{
    /// <summary>An object of the model.</summary>
    public abstract class ModelObject
    {
        /// <summary>The kinds of model objects a selector can ask for.</summary>
        public enum ModelObjectEnum
        {
            /// <summary>Any other object.</summary>
            UNKNOWN,

            /// <summary>A beam.</summary>
            BEAM,

            /// <summary>A contour plate.</summary>
            CONTOURPLATE,

            /// <summary>A boolean part (cut by a part).</summary>
            BOOLEANPART,

            /// <summary>A cut plane.</summary>
            CUTPLANE,

            /// <summary>A fitting.</summary>
            FITTING
        }

        /// <summary>The object's identifier.</summary>
        public Identifier Identifier { get; set; }

        /// <summary>Creates an object with an empty identifier.</summary>
        protected ModelObject()
        {
            Identifier = new Identifier();
        }
    }
}
