using Tekla.Structures.Model;

namespace pelnovel
{
    /// <summary>
    /// Copies of model parts made in memory (not inserted into the model).
    /// </summary>
    public static class Model
    {
        /// <summary>
        /// A new beam holding the beam's data.
        /// </summary>
        public static Part CopyBeam(Beam beam)
        {
            Beam copy = new Beam();
            CopyPartData(copy, beam);
            return copy;
        }

        /// <summary>
        /// Copies the source part's name, class, profile and material into the target part.
        /// </summary>
        public static void CopyPartData(Part target, Part source)
        {
            target.Name = source.Name;
            target.Class = source.Class;
            target.Profile.ProfileString = source.Profile.ProfileString;
            target.Material.MaterialString = source.Material.MaterialString;
        }
    }
}
