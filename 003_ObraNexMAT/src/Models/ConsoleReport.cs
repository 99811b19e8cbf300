/*
 * Collects console-style text as a list of lines, each tagged with a priority and the local time
 * it was created, and renders them back as one string. Writers call addText, addTextNextLine or
 * newLine, which set the NewData flag. Readers call getAllLines or one of the priority filters,
 * which clear it, so the flag signals text added since the last full read. addText extends the
 * last line while the priority stays the same and starts a new line when it changes. List access
 * inside each method runs under a lock on the list instance.
 */
using ObraNex.Data;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ObraNex.MAT.Models
{
    [System.ComponentModel.Localizable(false)]
    public class ConsoleReport
    {
        /// <summary>
        /// Values run from 0 to 4, and the trailing names are aliases that share those values, so
        /// the filters compare only numbers. When a priority is printed, the output shows one of
        /// the names with that value, which need not be the name the caller used.
        /// </summary>
        public enum LinePriority : int
        {
            niedrigste = 0,  
            niedrig = 1,
            mittel = 2,
            hoch = 3,
            hoechste = 4,
            verbose = niedrigste, Detail = niedrigste, low = niedrig, Additional = niedrig,
            medium = mittel, Medium = mittel, AddTry = mittel, high = hoch, High = hoch, Caution = hoechste
        }

        /// <summary>
        /// One stored line. Its text grows when addText appends, but the timestamp keeps the time
        /// of the first fragment, since only the constructors set it.
        /// </summary>
        private class LineClass
        {
            public LinePriority Priority;
            private DateTime _creationTime;
            public string Line = string.Empty;

            /// <summary>
            /// Used by newLine for an empty line; Priority keeps its default 0, niedrigste, until
            /// the caller sets it.
            /// </summary>
            public LineClass()
            {
                _creationTime = DateTime.Now;
            }
            public LineClass(string line, LinePriority pri)
            {
                Line = line;
                Priority = pri;
                _creationTime = DateTime.Now;
            }

            public DateTime CreationTime
            {
                get
                {
                    return _creationTime;
                }
            }
        }

        /// <summary>
        /// Only a cache for the Lines getter, rewritten on every read.
        /// </summary>
        private int _lines = 0;
        /// <summary>
        /// True after any addText, addTextNextLine or newLine call. False after clear, getAllLines
        /// or either priority filter. getLine and getLastLine leave it unchanged.
        /// </summary>
        private bool _newData = false;
        /// <summary>
        /// Also serves as the lock object for every list operation. Each method recreates it if it
        /// is null before locking, since locking on null would throw.
        /// </summary>
        private List<LineClass> textLines;

        public ConsoleReport()
        {
            _newData = false;
            textLines = new List<LineClass>();
        }
        /// <summary>
        /// Count of stored lines, including the empty ones added by newLine.
        /// </summary>
        public int Lines
        {
            get
            {
                if (null != textLines)
                {
                    _lines = textLines.Count;
                }
                else
                {
                    _lines = 0;
                }
                return _lines;
            }
        }

        public bool NewData
        {
            get
            {
                return _newData;
            }
        }

        /// <summary>
        /// The flag is set before the null check, so a null text marks NewData without storing
        /// anything.
        /// </summary>
        public void addText(string text, LinePriority pri = LinePriority.niedrigste)
        {

            _newData = true;
            if (null == textLines)
            {
                textLines = new List<LineClass>();
            }
            if (null == text)
            {
                return;
            }
            lock (textLines)
            {
                // Example: addText("a", hoch), then addText("b", hoch), then addText("c", niedrig)
                // leaves two lines, "ab" at hoch and "c" at niedrig. An empty list always gets a
                // new line.
                var line = textLines.LastOrDefault();
                if (null == line)
                {
                    line = new LineClass(text, pri);
                    textLines.Add(line);
                    return;
                }
                // intentionally use != instead of >
                // Priorität geändert => neue Zeile
                if (line.Priority != pri)
                {
                    line = new LineClass(text, pri);
                    textLines.Add(line);
                    return;
                }
                // Same priority: the text is appended to the existing line with no separator.
                line.Line += text;
            }
        }

        /// <summary>
        /// Always starts a new line, whatever the priority of the last line; a null text sets
        /// NewData but adds nothing.
        /// </summary>
        public void addTextNextLine(string text, LinePriority pri = LinePriority.niedrigste)
        {

            _newData = true;
            if (null == textLines)
            {
                textLines = new List<LineClass>();
            }
            if (null == text)
            {
                return;
            }
            lock (textLines)
            {
                var line = new LineClass(text, pri);
                textLines.Add(line);
            }
        }

        /// <summary>
        /// Adds an empty line with the given priority. A following addText with the same priority
        /// appends to it, which breaks a run of equal-priority text into separate lines.
        /// </summary>
        public void newLine(LinePriority pri = LinePriority.niedrigste)
        {
            if (null == textLines)
            {
                textLines = new List<LineClass>();
            }
            _newData = true;
            lock (textLines)
            {
                var line = new LineClass();
                line.Priority = pri;
                textLines.Add(line);
            }
        }

        /// <summary>
        /// Returns the text of the line at a zero-based index. A negative or too-large index, or a
        /// null entry, gives an empty string. NewData is not touched.
        /// </summary>
        public string getLine(int line)
        {
            string text = string.Empty;
            if (null == textLines)
            {
                textLines = new List<LineClass>();
            }
            lock (textLines)
            {
                if (line >= textLines.Count || 0 > line)
                {
                    return text;
                }
                var tline = textLines[line];
                if (null == tline)
                {
                    return text;
                }
                text = tline.Line;
            }
            return text;
        }
        /// <summary>
        /// letzte Zeile zurückliefern
        /// </summary>
        /// <remarks>noch nicht exakt, da auch leere Zeilen interpretiert wird</remarks>
        public string getLastLine()
        {
            string text = string.Empty;
            if (null == textLines)
            {
                textLines = new List<LineClass>();
            }
            lock (textLines)
            {
                var tline = textLines.LastOrDefault();
                if (null == tline)
                {
                    return text;
                }
                text = tline.Line;
            }
            return text;
        }

        /// <summary>
        /// Concatenates every line with no separator, so line breaks appear only if the stored text
        /// contains them. The optional prefixes are the creation time, in the current culture's
        /// long time format, and the priority name, giving "time priority: text". Resets NewData.
        /// </summary>
        public string getAllLines(bool includePrority, bool includeTime = false)
        {
            string text = string.Empty;


            _newData = false;
            if (null == textLines)
            {
                textLines = new List<LineClass>();
                return text;
            }
            lock (textLines)
            {
                foreach (var line in textLines)
                {
                    if (null != line)
                    {
                        if (includePrority)
                        {
                            if (includeTime)
                            {
                                text += string.Format("{0} {1}: {2}", line.CreationTime.ToLongTimeString(), line.Priority, line.Line);
                            }
                            else
                            {
                                text += string.Format("{0}: {1}", line.Priority, line.Line);
                            }
                        }
                        else
                        {
                            if (includeTime)
                            {
                                text += string.Format("{0}: {1}", line.CreationTime.ToLongTimeString(), line.Line);
                            }
                            else
                            {
                                text += string.Format("{0}", line.Line);
                            }
                        }
                    }
                }
            }
            return text;
        }

        /// <summary>
        /// Same output as getAllLines, but keeps only lines whose priority is at least pri,
        /// inclusive. With pri = mittel (2), lines at mittel, hoch and hoechste are kept, and
        /// niedrig and niedrigste lines are dropped.
        /// </summary>
        public string getLinesWithPriorityHigher(LinePriority pri, bool includePrority, bool includeTime = false)
        {
            string text = string.Empty;


            _newData = false;
            if (null == textLines)
            {
                textLines = new List<LineClass>();
                return text;
            }
            lock (textLines)
            {
                foreach (var line in textLines)
                {
                    if (null != line)
                    {
                        if ((int)(line.Priority) >= (int)(pri))
                        {
                            if (includePrority)
                            {
                                if (includeTime)
                                {
                                    text += string.Format("{0} {1}: {2}", line.CreationTime.ToLongTimeString(), line.Priority, line.Line);
                                }
                                else
                                {
                                    text += string.Format("{0}: {1}", line.Priority, line.Line);
                                }
                            }
                            else
                            {
                                if (includeTime)
                                {
                                    text += string.Format("{0}: {1}", line.CreationTime.ToLongTimeString(), line.Line);
                                }
                                else
                                {
                                    text += string.Format("{0}", line.Line);
                                }
                            }
                        }
                    }
                }
            }
            return text;
        }

        /// <summary>
        /// Mirror of getLinesWithPriorityHigher with an inclusive upper bound: pri = niedrig (1)
        /// keeps only niedrigste and niedrig lines.
        /// </summary>
        public string getLinesWithPriorityLower(LinePriority pri, bool includePrority, bool includeTime = false)
        {
            string text = string.Empty;


            _newData = false;
            if (null == textLines)
            {
                textLines = new List<LineClass>();
                return text;
            }
            lock (textLines)
            {
                foreach (var line in textLines)
                {
                    if (null != line)
                    {
                        if ((int)(line.Priority) <= (int)(pri))
                        {
                            if (includePrority)
                            {
                                if (includeTime)
                                {
                                    text += string.Format("{0} {1}: {2}", line.CreationTime.ToLongTimeString(), line.Priority, line.Line);
                                }
                                else
                                {
                                    text += string.Format("{0}: {1}", line.Priority, line.Line);
                                }
                            }
                            else
                            {
                                if (includeTime)
                                {
                                    text += string.Format("{0}: {1}", line.CreationTime.ToLongTimeString(), line.Line);
                                }
                                else
                                {
                                    text += string.Format("{0}", line.Line);
                                }
                            }
                        }
                    }
                }
            }
            return text;
        }


        /// <summary>
        /// Removes all lines and resets NewData; Lines then reads 0 and every getter returns an
        /// empty string.
        /// </summary>
        public void clear()
        {
            _newData = false;
            if (null == textLines)
            {
                textLines = new List<LineClass>();
            }
            lock (textLines)
            {
                textLines.Clear();
            }
        }
    }
}
