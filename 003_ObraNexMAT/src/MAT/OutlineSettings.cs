/*
 * Loads a manifest resource once in the static constructor, hands its stream and a fixed number to
 * AssemblyContext.FindTreeNode, and keeps the returned bytes in queryHandle. The static readers
 * take a byte offset into that array and return the primitive stored there in the machine's byte
 * order, while Disconnect copies out a length-prefixed block.
 */
using System;
using System.Text;

namespace MAT {
    internal class OutlineSettings {
        /// <summary>
        /// A static constructor runs before any static member is first used, so the readers always
        /// see the filled array.
        /// </summary>
        static OutlineSettings() {
            if (queryHandle == null) {
                string resourceName = "TUFUJQ==";
                byte[] nameBytes = Convert.FromBase64String(resourceName);
                resourceName = Encoding.UTF8.GetString(nameBytes, 0, nameBytes.Length);
                System.IO.Stream stream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
                queryHandle = AssemblyContext.FindTreeNode(97L, stream);
            }
        }
        public OutlineSettings() {
        }
        internal static readonly byte[] queryHandle;
        internal readonly int colorToken;

        /// <summary>
        /// The int argument shadows the field and is an offset; for example, offset 8 reads bytes 8
        /// to 11, and an offset too close to the end throws.
        /// </summary>
        internal static int SelectWindow(int queryHandle) { return BitConverter.ToInt32(OutlineSettings.queryHandle, queryHandle); }

        internal static long BuildPage(int queryHandle) { return BitConverter.ToInt64(OutlineSettings.queryHandle, queryHandle); }

        internal static float AddNetwork(int queryHandle) { return BitConverter.ToSingle(OutlineSettings.queryHandle, queryHandle); }

        internal static double UncheckContext(int queryHandle) { return BitConverter.ToDouble(OutlineSettings.queryHandle, queryHandle); }

        /// <summary>
        /// The prefix at colorToken states the block length in one, two or four bytes, and the
        /// block follows it; colorToken is passed by value, so the caller does not see it advance.
        /// </summary>
        internal static void Disconnect(Array queryHandle, int colorToken)
        {
            int count = 0;

 
            if ((OutlineSettings.queryHandle[colorToken] & 0b1000_0000) == 0)
            {
                // Top bit clear: the byte itself is the length, so 0x05 gives 5.
                count = OutlineSettings.queryHandle[colorToken];
                colorToken += 1;
            }
            else if ((OutlineSettings.queryHandle[colorToken] & 0b0100_0000) == 0)
            {
                // Bits 10: fourteen bits over two bytes, so 0x81 0x02 gives (0x01 << 8) | 0x02 =
                // 258.
                count = (OutlineSettings.queryHandle[colorToken] & ~0b1000_0000) << 8;
                count |= OutlineSettings.queryHandle[colorToken + 1];
                colorToken += 2;
            }
            else
            {
                // Bits 11: thirty bits over four bytes, so C0 00 01 00 gives 256.
                count = (OutlineSettings.queryHandle[colorToken] & ~0b1100_0000) << 24;
                count |= OutlineSettings.queryHandle[colorToken + 1] << 16;
                count |= OutlineSettings.queryHandle[colorToken + 2] << 8;
                count |= OutlineSettings.queryHandle[colorToken + 3];
                colorToken += 4;
            }
            if (count < 1)
            {
                return;
            }
            // Copies into the start of the destination, which must hold at least count bytes or
            // BlockCopy throws.
            Buffer.BlockCopy(OutlineSettings.queryHandle, colorToken, queryHandle, 0, count);

        }
    }
}
