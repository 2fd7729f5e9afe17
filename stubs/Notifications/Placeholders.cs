// Stand-in for the plugin namespaces the scripts import but never use: KGFUtils, NativeGCMLib, LegacySystem.Exceptions.
namespace KGFUtils
{
    internal static class Placeholder
    {
    }
}

namespace NativeGCMLib
{
    internal static class Placeholder
    {
    }
}

namespace LegacySystem.Exceptions
{
    internal static class Placeholder
    {
    }
}
