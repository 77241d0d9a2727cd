// Stand-in for Tekla.Structures.Model.ModelObject (Tekla Structures Open API): the base of model objects.
namespace Tekla.Structures.Model
{
    /// <summary>An object of the model.</summary>
    public abstract class ModelObject
    {
        /// <summary>The object's identifier.</summary>
        public Identifier Identifier { get; set; }

        /// <summary>Creates an object with an empty identifier.</summary>
        protected ModelObject()
        {
            Identifier = new Identifier();
        }
    }
}
