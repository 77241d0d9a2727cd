// Stand-in for Tekla.Structures.Model.Profile (Tekla Structures Open API): a part's profile.
namespace Tekla.Structures.Model
{
    /// <summary>The profile of a part.</summary>
    public class Profile
    {
        /// <summary>The profile name, e.g. "HEA200" or "200*100".</summary>
        public string ProfileString { get; set; }
    }
}
