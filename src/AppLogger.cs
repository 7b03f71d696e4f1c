/*
 * Appends time-stamped, level-tagged lines to app.log in the folder that holds the user defaults
 * file, and lets callers read either log or empty the current one. Initialize belongs at start-up,
 * before any line is written: it moves app.log to app_previous.log, so calling it later would
 * shift this run's lines into the previous log. Every file step takes the same lock, so lines from
 * several threads don't interleave.
 */
using System;
using System.IO;

namespace ExcelCsvToVCard
{
    /// <summary>
    /// Application log: time-stamped lines in the per-user folder of <see cref="ExportPreferences.UserDefaultsPath"/>.
    /// Each start keeps the last run's log as the previous log.
    /// </summary>
    public static class AppLogger
    {
        /// <summary>
        /// Shared by rotation, writes, reads and clearing; a C# lock serializes threads of this
        /// process only, not other processes opening the same files.
        /// </summary>
        private static readonly object LogLock = new object();

        private static string LogFolder
        {
            get { return Path.GetDirectoryName(ExportPreferences.UserDefaultsPath); }
        }

        public static string CurrentLogFile
        {
            get { return Path.Combine(LogFolder, "app.log"); }
        }

        public static string PreviousLogFile
        {
            get { return Path.Combine(LogFolder, "app_previous.log"); }
        }

        public static void Initialize()
        {
            lock (LogLock)
            {
                // Any failure is swallowed; start-up goes on, and Write creates app.log on its
                // first line.
                try
                {
                    ExportPreferences.EnsureUserDefaultsDir();
                    if (File.Exists(CurrentLogFile))
                    {
                        // Copy with overwrite, then delete, replaces an older app_previous.log
                        // where File.Move would fail because the target exists. If Delete fails
                        // after the copy, new lines append to the old app.log.
                        File.Copy(CurrentLogFile, PreviousLogFile, true);
                        File.Delete(CurrentLogFile);
                    }
                }
                catch { }
            }
        }

        public static void Info(string message)
        {
            Write("INFO", message);
        }

        public static void Error(string message, Exception ex)
        {
            // An exception is appended through its ToString (type, message and stack trace) after
            // a colon; with a null ex only the message is written.
            Write("ERROR", message + (ex == null ? string.Empty : ": " + ex));
        }

        private static void Write(string level, string message)
        {
            lock (LogLock)
            {
                try
                {
                    // The folder is ensured on every write, so logging resumes if it is removed
                    // while the app runs; any I/O error drops that line silently.
                    ExportPreferences.EnsureUserDefaultsDir();
                    File.AppendAllText(CurrentLogFile,
                        DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " [" + level + "] " + message + Environment.NewLine,
                        VCardLineFolder.Utf8NoBom);
                }
                catch { }
            }
        }

        public static string ReadCurrentLog()
        {
            return ReadLog(CurrentLogFile);
        }

        public static string ReadPreviousLog()
        {
            return ReadLog(PreviousLogFile);
        }

        private static string ReadLog(string path)
        {
            lock (LogLock)
            {
                // Unlike Write, errors here are not caught, so an unreadable file throws to the
                // caller; a missing file gives an empty string.
                return File.Exists(path) ? File.ReadAllText(path) : string.Empty;
            }
        }

        public static void ClearCurrentLog()
        {
            lock (LogLock)
            {
                // Empties app.log in place rather than deleting it, and leaves app_previous.log
                // untouched.
                if (File.Exists(CurrentLogFile))
                    File.WriteAllText(CurrentLogFile, string.Empty);
            }
        }
    }
}
