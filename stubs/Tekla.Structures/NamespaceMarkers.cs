// Stand-in for Tekla Structures Open API namespaces that the code imports but takes nothing from:
// each holds one internal marker type so that its using directive compiles.
namespace Tekla
{
    /// <summary>Marks the namespace Tekla.</summary>
    internal static class NamespaceMarker
    {
    }
}

namespace Tekla.Structures.Catalogs
{
    /// <summary>Marks the namespace Tekla.Structures.Catalogs.</summary>
    internal static class NamespaceMarker
    {
    }
}

namespace Tekla.Structures.Datatype
{
    /// <summary>Marks the namespace Tekla.Structures.Datatype.</summary>
    internal static class NamespaceMarker
    {
    }
}

namespace Tekla.Structures.Filtering
{
    /// <summary>Marks the namespace Tekla.Structures.Filtering.</summary>
    internal static class NamespaceMarker
    {
    }
}

namespace Tekla.Structures.Filtering.Categories
{
    /// <summary>Marks the namespace Tekla.Structures.Filtering.Categories.</summary>
    internal static class NamespaceMarker
    {
    }
}

namespace Tekla.Structures.TeklaStructures
{
    /// <summary>Marks the namespace Tekla.Structures.TeklaStructures.</summary>
    internal static class NamespaceMarker
    {
    }
}
