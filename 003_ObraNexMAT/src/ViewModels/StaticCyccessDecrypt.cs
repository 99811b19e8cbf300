using System;

namespace ObraNex.MAT.ViewModels
{
    // Stand-in: the decryption of the predecessor's .ccs database files is not available here.
    // Decrypt refuses every file, so the MLD6 import ends in its error path.
    internal static class StaticCyccessDecrypt
    {
        public static void Decrypt(string sourceFile, string targetFile)
        {
            throw new NotSupportedException("Decrypting .ccs database files is not available.");
        }
    }

    /// <summary>
    /// Name of the temporary file an imported .ccs database is decrypted into.
    /// </summary>
    internal static class StaticInventoryReader
    {
        public const string InventoryNr = "ObraNexCcsImport.sdf";
    }
}
