namespace ObraNex.Data.ORM
{
    /// <summary>
    /// Koppelt die Beschreibung mit der Wert-Codierung. Die Zuordnung wird in einem "Array"
    /// vereinigt. Damit die Anzahl von Messwerten nicht auf 32 oder 64 fest programmiert ist, 
    /// werden die Informationen in einem "Array" abgelegt. Der Zugriff erfolgt nach den binärcodierten
    /// Werten im Hauptprogramm.
    /// </summary>
    /// <remarks>
    /// Verwendung binär durch bitmasken codierte Zuweisungen von Werten auf Parameter.
    /// </remarks>
    public class ParameterDescription
    {
        /// <summary>
        /// Initialisierung bei der Erstellung der Parameterbeschreibungen
        /// </summary>
        public ParameterDescription(int arrayDataIndex, string name, string unit, string format, int databaseIndex)
        {
            // Values are stored as given with no checks, and all properties are get-only, so a
            // description cannot change after construction.
            ArrayDataIndex = arrayDataIndex;
            Name = name;
            Unit = unit;
            DatabaseIndex = databaseIndex;
            // Format is the fourth constructor argument but is set last; the two int indexes sit
            // at the ends of the list, so swapping them compiles without error.
            Format = format;
        }

        /// <summary>
        /// Die eingestellte Stelle im Array zur Codierung des Wertes (der Parameter wird binär codiert)
        /// </summary>
        public int ArrayDataIndex { get; }

        /// <summary>
        /// Angabe des Namen des Messwertes von Kraftkurve, Minimum, Bereich, etc.
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// Angabe der Einheit des Messwertes.
        /// </summary>
        public string Unit { get; }

        /// <summary>
        /// Format Angabe für den Zahlenwert
        /// </summary>
        public string Format { get; }

        /// <summary>
        /// Der Datenzugriffs Index zum Testergebnis
        /// </summary>
        public int DatabaseIndex { get; }
    }
}
