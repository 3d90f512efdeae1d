// Plain stand-in for UnityWeld's UnityWeld.Binding.Internal namespace and the UnityWeld root namespace;
// the game only imports them.
namespace UnityWeld.Binding.Internal
{
    public static class InternalNamespaceMarker
    {
    }
}

namespace UnityWeld
{
    public static class UnityWeldNamespaceMarker
    {
    }
}
