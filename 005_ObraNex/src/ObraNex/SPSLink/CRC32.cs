namespace ObraNex.SPSLink
{
    /// <summary>
    /// IEEE CRC-32 (reflected polynomial 0xEDB88320, init and final xor 0xFFFFFFFF) of the frame
    /// bytes from offset to the end.
    /// </summary>
    public static class CRC32
    {
        static readonly uint[] Table = CreateTable();

        static uint[] CreateTable()
        {
            uint[] table = new uint[256];
            for (uint n = 0; n < 256; n++)
            {
                uint c = n;
                for (int k = 0; k < 8; k++)
                {
                    c = ((c & 1) != 0) ? (0xEDB88320 ^ (c >> 1)) : (c >> 1);
                }
                table[n] = c;
            }
            return table;
        }

        public static uint crc32(byte[] data, int offset)
        {
            uint crc = 0xFFFFFFFF;
            for (int i = offset; i < data.Length; i++)
            {
                crc = Table[(crc ^ data[i]) & 0xFF] ^ (crc >> 8);
            }
            return ~crc;
        }
    }
}
