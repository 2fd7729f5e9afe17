#if !NETFX_CORE

using LegacySystem.Exceptions;

namespace LegacySystem.IO {
    /// <summary>
    /// Provides static methods for the creation, copying, deletion, moving, and opening of files, and aids in the creation of <see cref="System.IO.FileStream"/> objects.
    /// </summary>
    public class File {
    }
}
#endif
