namespace ObraNex.MAT.Models.Training
{
    /// <summary>
    /// Reader of the numbered texts AthletPreferenceSettings asks for. The program ships no
    /// numbered text table, so no text is found.
    /// </summary>
    internal static class Localization
    {
        public static string GetString(int id, out bool found)
        {
            found = false;
            return null;
        }
    }
}
