/*
 * Reads text from a byte table that is loaded once, when the class is first used, from an embedded
 * assembly resource run through AssemblyContext.FindTreeNode. BatchBuildMenu takes an offset into
 * that table, decodes a variable-width length prefix there, and returns the UTF-16 text that
 * follows as an interned string.
 */
namespace MAT
{
    using System;

    internal class GroupSettings
    {
        /// <summary>
        /// Assigned only by the static constructor; every BatchBuildMenu call reads it.
        /// </summary>
        internal static readonly byte[] queryHandle;
        static GroupSettings()
        {
            if (queryHandle == null)
            {
                // The resource name is held as Base64 and turned into UTF-8 text before lookup.
                string s = "TUFUJA==";
                byte[] b = Convert.FromBase64String(s);
                s = System.Text.Encoding.UTF8.GetString(b, 0, b.Length);
                System.IO.Stream manifestResourceStream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(s);
                queryHandle = AssemblyContext.FindTreeNode(97L, manifestResourceStream);
            }
        }

        /// <summary>
        /// The parameter is an offset into the table and shadows the field, hence the GroupSettings
        /// prefix.
        /// </summary>
        internal static string BatchBuildMenu(int queryHandle)
        {
            int itemCount = 0;
            // High bit clear means a one-byte length from 0 to 127; for example, 0x0A gives 10.
            if ((GroupSettings.queryHandle[queryHandle] & 128) == 0)
            {
                itemCount = GroupSettings.queryHandle[queryHandle];
                queryHandle++;
            }
            else if ((GroupSettings.queryHandle[queryHandle] & 64) == 0)
            {
                // Top bits 10 give a 14-bit big-endian length; for example, 0x81 0x02 gives
                // (1<<8)|2 = 258.
                itemCount = (GroupSettings.queryHandle[queryHandle] & 0x7F) << 8;
                itemCount |= GroupSettings.queryHandle[queryHandle + 1];
                queryHandle += 2;
            }
            else
            {
                // Top bits 11 give a 30-bit length spread over four big-endian bytes.
                itemCount = (GroupSettings.queryHandle[queryHandle] & 0x3F) << 24;
                itemCount |= GroupSettings.queryHandle[queryHandle + 1] << 16;
                itemCount |= GroupSettings.queryHandle[queryHandle + 2] << 8;
                itemCount |= GroupSettings.queryHandle[queryHandle + 3];
                queryHandle += 4;
            }
            if (itemCount < 1)
            {
                return string.Empty;
            }
            // The length counts bytes, not characters, so a prefix of 10 yields 5 UTF-16
            // characters.
            string str = System.Text.Encoding.Unicode.GetString(GroupSettings.queryHandle, queryHandle, itemCount);
            // Interning makes repeated calls for one offset return the same string instance.
            return string.Intern(str);
        }
    }
}
