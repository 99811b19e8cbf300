using System;

namespace ObraNex.MAT
{
    /// <summary>One line of an import, export or synchronisation log.</summary>
    public class LogEntry
    {
        public LogEntry(string text)
        {
            Text = text;
        }

        public string Text { get; }
        public DateTime Date { get; set; } = DateTime.Now;
        public bool IsTest { get; set; }
        public bool IsTraining { get; set; }
        public bool IsTermin { get; set; }
    }
}
