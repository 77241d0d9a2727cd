// Stand-in for Tekla.Structures.Identifier (Tekla Structures Open API): the id of a model object.
namespace Tekla.Structures
{
    /// <summary>Identifies a model object.</summary>
    public class Identifier
    {
        /// <summary>The object's id (the id attribute of its element in model.xml).</summary>
        public int ID { get; set; }

        /// <summary>Creates an identifier with id 0 (no object).</summary>
        public Identifier()
        {
        }

        /// <summary>Creates an identifier with the given id.</summary>
        public Identifier(int id)
        {
            ID = id;
        }
    }
}
