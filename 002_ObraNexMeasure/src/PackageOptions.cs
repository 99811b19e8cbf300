using System.IO;

namespace ObraNex.Measure
{
    /// <summary>
    /// Reader of ConfigOptions' hidden string table. The table stays hidden: it decodes nothing and
    /// returns null.
    /// </summary>
    static class PackageOptions
    {
        internal static byte[] FindTreeNode(long key, Stream stream)
        {
            return null;
        }
    }
}
