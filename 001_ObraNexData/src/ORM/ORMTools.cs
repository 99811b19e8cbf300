namespace ObraNex.Data.ORM
{
    /// <summary>
    /// ToolsUndErweiterungen für den ORM
    /// </summary>
    public static class ORMTools
    {
        /// <summary>
        /// Der String wird gegen Buffer Overruns abgesichert und bei Bedarf heruntergekürzt.
        /// </summary>
        /// <param name="input">Der Input</param>
        /// <param name="length">Die Maximale Länge</param>
        /// <returns>Der Ergebnis String</returns>
        public static string limitString(string input, int length)
        {
            // Null stays null, so capped properties can still hold null.
            if (input == null)
                return null;

            // Example: "Sprungtest" with length 6 gives "Sprung"; a negative length makes
            // Substring throw.
            if (input.Length > length)
                return input.Substring(0, length);

            return input;
        }
    }
}
