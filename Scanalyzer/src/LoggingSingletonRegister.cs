/*
 * Gathers the messages of registered Logger objects in one lazily created, process-wide instance.
 * Load picks a log file path, asking with a save dialog the first time and storing it through
 * DataSaver, and opens one of a rotating set of numbered files. RegisterLogger routes each
 * logger's events into Add_Message, which writes to a buffer for that logger's name, a combined
 * timestamped buffer and the open file. A display can read names and text through GetNames and
 * GetLogMessages and is told of changes by LogUpdated_Event. The name map, each per-name buffer,
 * the combined buffer and the instance itself (for the file writer) each have their own lock.
 */
using System;

using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Threading;
using System.Xml.Serialization;
using System.Xml.XPath;

namespace Scanalyzer
{
    public class LoggingSingletonRegister: IDisposable
    {
        public delegate void LogUpdated();
        public event LogUpdated LogUpdated_Event;

        private static LoggingSingletonRegister _Singleton = null;
        /// <summary>
        /// Guards Load so the file is opened only once until Unload resets it.
        /// </summary>
        private bool IsLoaded = false;
        private StringBuilder Full_Log = new StringBuilder();
        private StreamWriter LogFileWriter = null;
        /// <summary>
        /// Maps a logger name to the bare messages it sent, without timestamps.
        /// </summary>
        private Dictionary<string, StringBuilder> LoggingDirectory = new Dictionary<string, StringBuilder>();
        private LoggingSingletonRegister() { }

        public static void Unload()
        {
            LoggingSingletonRegister singleton = LoggingSingletonRegister.GetLoggingSingletonRegister();
            lock (singleton)
            {
                if (singleton.IsLoaded)
                {
                    if (singleton.LogFileWriter != null)
                    {
                        singleton.LogFileWriter.Close();
                        singleton.LogFileWriter = null;
                    }

                    singleton.IsLoaded = false;
                }
            }
        }

        /// <summary>
        /// Each successful Load moves to the next file slot, so separate sessions do not overwrite
        /// each other's log until the slots wrap around.
        /// </summary>
        public static void Load()
        {
            LoggingSingletonRegister singleton = LoggingSingletonRegister.GetLoggingSingletonRegister();
            lock (singleton)
            {
                if (singleton.IsLoaded == false)
                {
                    using (DataSaver ds = new DataSaver("FileBase"))
                    {
                        string logFile = ds.GetString("LogFile", "");
                        if (logFile == "")
                        { 
                            SaveFileDialog sfd = new SaveFileDialog();
                            sfd.Title = "Select Log File Location...";
                            sfd.Filter = "Log Files (.log)| *.log";
                            // The dialog reopens until the user confirms a file, so Load cannot go
                            // on without a path.
                            while (sfd.ShowDialog() != DialogResult.OK) { }

                            logFile = sfd.FileName;
                            ds.SetString("LogFile", logFile);
                        }

                        int LogCount = ds.GetInt("LogCount", 9);
                        int CurrentLog = ds.GetInt("CurrentLog", 0);
                        // The stored counter wraps, but the local index does not: a stored 8 with
                        // a count of 9 uses index 9 and stores 0, and the next run uses 1, so file
                        // numbers cycle from 1 to LogCount.
                        ds.SetInt("CurrentLog", ++CurrentLog % LogCount);
                        // The whole path is upper-cased and every ".LOG" gets the index slot, so
                        // "C:\logs\scan.log" with index 3 becomes "C:\LOGS\SCAN3.LOG". Braces in the
                        // path are doubled so that only the slot is formatted.
                        logFile = logFile.ToUpper().Replace("{", "{{").Replace("}", "}}").Replace(".LOG", "{0}.LOG");
                        logFile = string.Format(logFile, CurrentLog);

                        string dir_base = Path.GetDirectoryName(logFile);
                        if (!Directory.Exists(dir_base)) Directory.CreateDirectory(dir_base);

                        // FileMode.Create empties an existing file in this slot; FileShare.Read
                        // lets other programs read the log while it is open.
                        FileStream LogFileStream = File.Open(logFile, FileMode.Create, System.IO.FileAccess.Write, FileShare.Read);
                        singleton.LogFileWriter = new StreamWriter((Stream)LogFileStream);
                        singleton.LogFileWriter.AutoFlush = true;

                        singleton.IsLoaded = true;
                    }
                }
            }
        }

        public static LoggingSingletonRegister GetLoggingSingletonRegister()
        {
            if (_Singleton == null)
            {
                // _Singleton is set before Load runs, so Load's own call to this method returns it
                // instead of recursing.
                _Singleton = new LoggingSingletonRegister();
                LoggingSingletonRegister.Load();
            }
            return _Singleton;
        }

        public static void RegisterLogger(Logger logger)
        {
            LoggingSingletonRegister singleton = LoggingSingletonRegister.GetLoggingSingletonRegister();
            lock (singleton.LoggingDirectory)
            {
                // Registering the same logger twice adds these handlers twice, so each of its
                // messages would be recorded twice.
                logger._Event += new Logger.Log_event(singleton.Add_Message);
                logger._Error += new Logger.Log_event(singleton.Add_Message);
                logger._Log += new Logger.Log_event(singleton.Add_Message);
                // Loggers sharing a name share one buffer.
                if (!singleton.LoggingDirectory.ContainsKey(logger.Name))
                {
                    singleton.LoggingDirectory.Add(logger.Name, new StringBuilder());
                }
            }
            // Raised outside the lock so handlers can call back into this class.
            if (singleton.LogUpdated_Event != null)
            {
                singleton.LogUpdated_Event();
            }

        }

        private void Add_Message(string name, string message)
        {
            // The {0,4} style widths pad with spaces, not zeros, so a month of 3 prints as " 3".
            DateTime now = DateTime.Now.ToLocalTime();
            string THREAD = string.Format("TID={0,4}", Thread.CurrentThread.ManagedThreadId);
            string DATE = string.Format("Date={0,4}:{1,2}:{2,2}", now.Year, now.Month, now.Day);
            string TIME = string.Format("Time={0,2}:{1,2}:{2,2}:{3,3}", now.Hour, now.Minute, now.Second, now.Millisecond);

            string Entry = string.Format("{0} {1} {2} => {3} -> {4}", THREAD, DATE, TIME, name, message);

            StringBuilder value = null;
            lock (LoggingDirectory)
            {
                // Throws KeyNotFoundException for a name that has no buffer from RegisterLogger.
                value = LoggingDirectory[name];
            }
            lock (value)
            {
                value.AppendLine(message);
            }

            lock (Full_Log)
            {
                Full_Log.AppendLine(Entry);
            }

            // Under the lock Load and Unload take; after Unload the entry is kept in memory only.
            lock (this)
            {
                if (LogFileWriter != null)
                {
                    LogFileWriter.WriteLine(Entry);
                    LogFileWriter.Flush();
                }
            }
            if (LogUpdated_Event != null)
            {
                LogUpdated_Event();
            }
        }

        public List<string> GetNames()
        {
            List<string> list = new List<string>();
            lock (LoggingDirectory)
            {
                foreach (KeyValuePair<string, StringBuilder> kvp in LoggingDirectory)
                {
                    if (kvp.Value.Length > 0) { list.Add(kvp.Key); }
                }
            }
            // Only names that have text are listed, and the combined log is always listed last.
            list.Add("FullLog");
            return list;
        }

        public string GetLogMessages(string name)
        {
            string value = "";
            StringBuilder logger = null;
            // The name "FullLog" always selects the combined buffer, even if a logger has that
            // name.
            if (name.CompareTo("FullLog") == 0)
            {
                lock (Full_Log)
                {
                    value = Full_Log.ToString();
                }
                return value;
            }

            lock (LoggingDirectory)
            {
                logger = LoggingDirectory[name];
            }

            lock (logger)
            {
                value = logger.ToString();
            }
            return value;
        }

        public void Dispose()
        {
            // The null checks make this do nothing after Unload has closed the file.
            LogFileWriter?.Flush();
            LogFileWriter?.Close();
        }

        /// <summary>
        /// Empties the text in memory but keeps every name and leaves the file as it is, so
        /// GetNames lists only "FullLog" until new messages arrive.
        /// </summary>
        public void Clear()
        {
            lock (Full_Log)
            {
                Full_Log.Remove(0, Full_Log.Length);
            }

            lock (LoggingDirectory)
            {
                foreach(StringBuilder loggingSB in LoggingDirectory.Values){
                    lock (loggingSB)
                    {
                        loggingSB.Remove(0, loggingSB.Length);
                    }
                }
            }
        }
    }

}
