/*
 * Records warnings and errors three ways. Each message goes to Serilog, is appended with a
 * timestamp to its own text file, and is kept in an in-memory list. AddWarning and AddError follow
 * the same path under separate locks, so a warning and an error can be written at the same moment
 * but two warnings cannot. getLongMessage drains a list given to it into one string of at most ten
 * messages. CheckSize rotates a log file to a ".old" copy once it grows past a limit.
 */
using GongSolutions.Wpf.DragDrop.Utilities;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Windows;

namespace ObraNex.MAT.Core
{
    public class ErrorLog
    {
        private string _warningFileName;
        private string _errorFileName;
        /// <summary>
        /// When set, each new message of that kind calls DisplayMessages while that kind's lock is
        /// still held.
        /// </summary>
        private bool _showWarningDialog = false;
        private bool _showErrorDialog = false;

        /// <summary>
        /// Hold the raw message text without the timestamp; getLongMessage empties whichever list
        /// it is given.
        /// </summary>
        private List<string> _warningList = new List<string>();
        private List<string> _errorList = new List<string>();

        private object warningLock = new object();
        private object errorLock = new object();
        private object displayLock = new object();

        private DateTime _lastDisplay = DateTime.MinValue;
        /// <summary>
        /// Both files sit beside the entry assembly. With no entry assembly, the null location
        /// yields a null directory, which is replaced by an empty string. The names then become the
        /// bare "warning.log" and "error.log", resolved against the current working directory.
        /// </summary>
        public ErrorLog()
        {
            Assembly assembly = Assembly.GetEntryAssembly();
            string folderPath = Path.GetDirectoryName(assembly?.Location) ?? string.Empty;
            _warningFileName = Path.Combine(folderPath, "warning.log");
            _errorFileName = Path.Combine(folderPath, "error.log");
        }

        public string WarningFileName
        {
            get { return _warningFileName; }
            set { _warningFileName = value; }
        }

        public string ErrorFileName
        {
            get { return _errorFileName; }
            set { _errorFileName = value; }
        }

        public bool ShowWarningDialog
        {
            get { return _showWarningDialog; }
            set { _showWarningDialog = value; }
        }

        public bool ShowErrorDialog
        {
            get { return _showErrorDialog; }
            set { _showErrorDialog = value; }
        }

        /// <summary>
        /// Creates the file with a separator line when it does not exist yet, so every new log
        /// starts with that header. Any exception, such as a missing folder or denied access,
        /// returns false. The caller then skips the file write but still queues the message.
        /// </summary>
        private bool testCreateFile(string Filename)
        {
            bool ok;
            try
            {
                if (!File.Exists(Filename))
                {
                    using (StreamWriter w = new StreamWriter(Filename))
                    {
                        w.WriteLine("======================");
                    }
                }
                ok = true;
            }
            catch
            {
                ok = false;
            }
            return ok;
        }

        public void AddWarning(string s)
        {
            // Serilog receives the message before the lock is taken, whether or not the file write
            // later succeeds.
            Serilog.Log.Warning(s);
            lock (warningLock)
            {
                DateTime dt = DateTime.Now;
                // The date follows the current culture and TimeOfDay prints as a TimeSpan, so a
                // line reads like "<short date>, 14:05:09.1234567: message".
                string text = $"{dt.ToShortDateString()}, {dt.TimeOfDay}: {s}";

                if (this.testCreateFile(_warningFileName))
                {
                    try
                    {
                        // The file is opened in append mode and closed for each message, so every
                        // line is flushed at once. If this throws, the method returns before the
                        // message is queued or any dialog is shown.
                        using (StreamWriter w = new StreamWriter(_warningFileName, true))
                        {
                            w.WriteLine(text);
                        }
                    }
                    catch
                    {
                        return;
                    }
                }
                _warningList.Add(s);

                if (_showWarningDialog)
                {
                    DisplayMessages();
                }
            }
        }

        public void AddError(string s)
        {
            // Mirrors AddWarning step by step but uses errorLock, _errorFileName, _errorList and
            // ShowErrorDialog.
            Serilog.Log.Error(s);

            lock (errorLock)
            {
                DateTime dt = DateTime.Now;
                string text = $"{dt.ToShortDateString()}, {dt.TimeOfDay}: {s}";
                if (this.testCreateFile(_errorFileName))
                {
                    try
                    {
                        using (StreamWriter w = new StreamWriter(_errorFileName, true))
                        {
                            w.WriteLine(text);
                        }
                    }
                    catch
                    {
                        return;
                    }
                }
                _errorList.Add(s);

                if (_showErrorDialog)
                {
                    DisplayMessages();
                }
            }
        }

        public void DisplayMessages() { }

        /// <summary>
        /// Returns null for a null list and an empty string for an empty one. With 25 queued
        /// messages, the last 15 are discarded, the first 10 are joined with no separator, and the
        /// list is left empty.
        /// </summary>
        private string getLongMessage(List<string> texts)
        {
            if (texts == null) { return null; }
            string text = string.Empty;

            lock (texts)
            {
                //don't show dialog if user clicks 1000s of times
                int TotalCount = texts.Count;
                if (TotalCount > 10)
                {
                    texts.RemoveRange(10, TotalCount - 10);
                }

                foreach (string s in texts)
                {
                    text += s;
                }
                texts.Clear();
            }

            return text;
        }

        /// <summary>
        /// A missing file makes FileInfo.Length throw, and the empty catch swallows that along with
        /// any delete or move failure. Any existing ".old" copy is deleted first because File.Move
        /// does not overwrite an existing target. After the move, the next AddWarning or AddError
        /// recreates the file with its header line.
        /// </summary>
        public void CheckSize(string Filename, long maxSize)
        {
            try
            {
                FileInfo fi = new FileInfo(Filename);
                if (fi.Length > maxSize)
                {
                    string oldFileName = Filename + ".old";

                    if (File.Exists(oldFileName))
                    {
                        File.Delete(oldFileName);
                    }
                    File.Move(Filename, oldFileName);
                }
            }
            catch { }
        }
    }
}
