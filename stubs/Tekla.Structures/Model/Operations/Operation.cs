// Stand-in for Tekla.Structures.Model.Operations.Operation (Tekla Structures Open API).
// The stand-in has no macro engine: no macro runs here.
namespace Tekla.Structures.Model.Operations
{
    /// <summary>Operations Tekla Structures performs.</summary>
    public static class Operation
    {
        /// <summary>Runs the named macro; here nothing can run it, so it reports failure.</summary>
        public static bool RunMacro(string fileName)
        {
            return false;
        }
    }
}
