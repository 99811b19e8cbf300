/*
 * Loads a byte table from an embedded resource once, then reads length-prefixed UTF-16 strings
 * from it by offset. The static constructor fills queryHandle before BatchBuildMenu can run.
 */
using System;
using System.IO;
using System.IO.Ports;
using System.Text;

namespace SPSLink
{
    class ServerSite
    {
        static ServerSite()
        {
            if (queryHandle == null)
            {
                // The resource name is stored Base64-encoded and decoded as UTF-8 before the
                // lookup.
                string resourceName = $"U1BTTGluayQ=";
                byte[] resourceNameBytes = Convert.FromBase64String(resourceName);
                resourceName = System.Text.Encoding.UTF8.GetString(resourceNameBytes, 0, resourceNameBytes.Length);
                System.IO.Stream resourceStream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
                // The raw resource stream and 97 go to ConditionEditor.FindTreeNode, whose result
                // becomes the table.
                queryHandle = ConditionEditor.FindTreeNode(97, resourceStream);
            }
        }
        internal static readonly byte[] queryHandle;

        /// <summary>
        /// Reads a big-endian length prefix of 1, 2 or 4 bytes, chosen by the top bits. Example:
        /// 0x81 0x02 gives (0x01&lt;&lt;8)|0x02 = 258 bytes, which is 129 characters.
        /// </summary>
        internal static string BatchBuildMenu(int offset)
        {
            int length = 0;
            if ((ServerSite.queryHandle[offset] & 0x80) == 0)
            {
                length = ServerSite.queryHandle[offset];
                offset++;
            }
            else if ((ServerSite.queryHandle[offset] & 0x40) == 0)
            {
                length = (int)((ServerSite.queryHandle[offset] & 0x7f) << 8);
                length |= (int)ServerSite.queryHandle[offset + 1];
                offset += 2;
            }
            else
            {
                length = (int)((ServerSite.queryHandle[offset] & 0x3f) << 24);
                length |= (int)(ServerSite.queryHandle[offset + 1] << 16);
                length |= (int)(ServerSite.queryHandle[offset + 2] << 8);
                length |= (int)ServerSite.queryHandle[offset + 3];
                offset += 4;
            }
            // The length counts bytes, not characters; zero yields an empty string.
            if (length < 1)
                return string.Empty;
            string text = System.Text.Encoding.Unicode.GetString(ServerSite.queryHandle, offset, length);
            return string.Intern(text);
        }
    }
}
