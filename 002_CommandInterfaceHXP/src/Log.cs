using System;
using System.Collections.Generic;
using System.IO;

namespace Diagnostics.Logging.Applet
{
    /// <summary>
    /// Appends time-stamped lines to one log file. Calls may come from several threads.
    /// </summary>
    public class Log
    {
        private readonly string m_fileName;
        private readonly object m_lock = new object();

        internal Log(string fileName)
        {
            m_fileName = fileName;
        }

        public void Trace(string source, string message)
        {
            Write("TRACE", source, message);
        }

        public void Info(string source, string message)
        {
            Write("INFO", source, message);
        }

        public void Error(string source, string message)
        {
            Write("ERROR", source, message);
        }

        private void Write(string level, string source, string message)
        {
            string line = string.Format("{0:yyyy-MM-dd HH:mm:ss.fff} {1} {2}: {3}", DateTime.Now, level, source, message);
            lock (m_lock)
            {
                try
                {
                    File.AppendAllText(m_fileName, line + Environment.NewLine);
                }
                catch (IOException)
                {
                    // A log that cannot be written must not stop the command being logged.
                }
                catch (UnauthorizedAccessException)
                {
                }
            }
        }
    }

    /// <summary>
    /// Hands out one Log per file name, so every user of a file shares its lock.
    /// </summary>
    public class LogManager
    {
        private static readonly LogManager s_instance = new LogManager();
        private readonly Dictionary<string, Log> m_logs = new Dictionary<string, Log>();

        public static LogManager Instance
        {
            get { return s_instance; }
        }

        public Log GetLog(string fileName)
        {
            lock (m_logs)
            {
                Log log;
                if (!m_logs.TryGetValue(fileName, out log))
                {
                    log = new Log(fileName);
                    m_logs.Add(fileName, log);
                }
                return log;
            }
        }
    }
}
