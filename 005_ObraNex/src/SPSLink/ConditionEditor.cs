using System.IO;

namespace SPSLink
{
    /// <summary>
    /// Reader of ServerSite's hidden string table. The table stays hidden: it decodes nothing and
    /// returns null.
    /// </summary>
    static class ConditionEditor
    {
        internal static byte[] FindTreeNode(int key, Stream stream)
        {
            return null;
        }
    }
}
