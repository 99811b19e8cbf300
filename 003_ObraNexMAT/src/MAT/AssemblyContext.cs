using System.IO;

namespace MAT
{
    /// <summary>
    /// Reader of the program's hidden strings and constants (GroupSettings, OutlineSettings). It
    /// decodes nothing: the hidden values stay hidden and their readers fail at run time.
    /// </summary>
    internal static class AssemblyContext
    {
        internal static byte[] FindTreeNode(long key, Stream stream) => null;
    }
}
