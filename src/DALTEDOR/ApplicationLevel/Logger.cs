/*
 * Appends tagged, timestamped entries to the session's log file and buffers analytics items for
 * later collection. Every entry goes through LogInternal, which writes under one shared lock and
 * swallows write errors. The pid and date prefixes are only written when they differ from the last
 * ones written, so repeated entries stay short. ReduceLogFileSize moves a log over 2 MB to a
 * _backup file and starts a new log from its last 2 MB. GetMailLogFileFromLogFile copies the log's
 * tail into the temp folder.
 */
using DALTEDOR.ApplicationLevel.Analytics;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;

namespace DALTEDOR.ApplicationLevel
{
    public static class Logger
    {
        /// <summary>
        /// Starts at -1 so the first entry written by this process includes the pid.
        /// </summary>
        private static int _pid = -1;

        /// <summary>
        /// Last date written; it is null at start, so the first entry always shows the full date.
        /// </summary>
        private static string _date;
        private static readonly object _lock = new object();
        /// <summary>
        /// Filled by Log(IAnalyticItem) only while the session allows analytics, and drained by
        /// GetAnalyticItems.
        /// </summary>
        private static readonly List<IAnalyticItem> _analyticItems = new List<IAnalyticItem>();

        public static List<IAnalyticItem> GetAnalyticItems()
        {
            lock (_lock)
            {
                // Copying and clearing under the same lock hands each buffered item to exactly one
                // caller.
                var analyticItems = _analyticItems.ToList();
                _analyticItems.Clear();
                return analyticItems ?? new List<IAnalyticItem>();
            }
        }

        public static void Log(string text)
        {
            var info = "===>Std" + GetPid() + " " + GetTimeStamp() + "  " + text + Environment.NewLine;
            LogInternal(info);
        }

        public static void Log(IAnalyticItem item)
        {
            if (item == null) return;
            // The item is buffered only when analytics sending is on, but the line below writes it
            // to the log file either way.
            if (ApplicationSession.GetInstance().SendAnalyticsInfo)
            {
                lock (_lock)
                {
                    _analyticItems.Add(item);
                }
            }

            // The item's ToString supplies the logged text.
            var info = "===>Cmd" + GetPid() + " " + GetTimeStamp() + "  " + item + Environment.NewLine;
            LogInternal(info);
        }

        public static void LogError(string text)
        {
            var info = "###>Err" + GetPid() + " " + GetTimeStamp() + "  " + text +
                        Environment.NewLine + "------------------------------------" + Environment.NewLine;
            LogInternal(info);
        }

        public static void Log(Exception exception)
        {
            // Message and stack trace go into a single error entry; a null exception throws here
            // before anything is written.
            LogError(exception.Message + " " + exception.StackTrace);
        }

        public static void LogMsg(string text)
        {
            LogInternal("--->Msg" + GetPid() + " " + GetTimeStamp() + "  " + text + Environment.NewLine);
        }

        private static string GetTimeStamp()
        {
            var now = DateTime.Now;
            // The escaped separators keep a literal '/' whatever date separator the current
            // culture uses.
            string date = now.ToString("MM\\/dd\\/yyyy");
            // The first entry of a day gets "MM/dd/yyyy HH:mm:ss.fff"; later entries that day get
            // only " HH:mm:ss.fff" with a leading space.
            if (date != _date)
            {
                _date = date;
            }
            else
            {
                date = "";
            }
            var hour = now.ToString("HH\\:mm\\:ss.fff");
            return date + " " + hour;
        }

        private static string GetPid()
        {
            // The current process id stays the same for the whole run, so only the first entry
            // gets the " (pid:N)" suffix.
            int pid = Process.GetCurrentProcess().Id;
            if (pid != _pid)
            {
                _pid = pid;
                return $" (pid:{_pid})";
            }
            else return "";
        }

        private static void LogInternal(string text)
        {
            // Any failure is swallowed, including a missing directory or a locked file, so
            // LogInternal itself never throws to its callers.
            try
            {
                lock (_lock)
                {
                    // The lock serializes appends from different threads of this process and is
                    // shared with the analytics buffer.
                    File.AppendAllText(ApplicationSession.GetInstance().LogFilePath, text);
                }
            }
            catch (Exception)
            {
            }
        }

        public static void ReduceLogFileSize()
        {
            var fileName = ApplicationSession.GetInstance().LogFilePath;
            // 2 * 1024 KB, so trimming starts once the file is larger than 2 MB.
            var sizeInKb = 2 * 1024;
            if (!IsFileSizeOk(fileName, sizeInKb)) RemoveHelfFileContent(fileName);
        }

        private static string ReadPortionOfFile(string filePath, int length = 2 * 1024 * 1024)
        {
            using (Stream inputStream = File.OpenRead(filePath))
            {
                byte[] buffer;
                long start = 0;
                // A file longer than length is read from offset Length - length. For example, a 3
                // MB file with the default 2 MB gives its last 2 MB; a shorter file is read whole.
                if (inputStream.Length > length)
                {
                    start = inputStream.Length - length;
                    buffer = new byte[length];
                }
                else
                {
                    buffer = new byte[inputStream.Length];
                }

                inputStream.Position = start;
                inputStream.Read(buffer, 0, buffer.Length);

                // Decoded with Encoding.Default; since the cut is by bytes, the text may start in
                // the middle of a line.
                return Encoding.Default.GetString(buffer);
            }
        }

        private static void RemoveHelfFileContent(string logFileName)
        {
            if (!File.Exists(logFileName)) return;
            var fileNameNoExt = Path.GetFileNameWithoutExtension(logFileName);
            var extension = Path.GetExtension(logFileName);
            var dir = Path.GetDirectoryName(logFileName);
            if (dir != null && fileNameNoExt != null && extension != null)
            {
                var backupLogFile = Path.Combine(dir, fileNameNoExt + "_backup" + extension);
                var lines = File.ReadAllLines(logFileName);
                var lastThousandLines = ReadPortionOfFile(logFileName);

                // If an old backup can't be deleted, the method returns and leaves the log as it
                // is.
                if (File.Exists(backupLogFile))
                {
                    try
                    {
                        File.Delete(backupLogFile);
                    }
                    catch (Exception)
                    {
                        return;
                    }
                }
                // The full log becomes the backup, and the recreated log starts with only the
                // retained tail.
                File.Move(logFileName, backupLogFile);

                File.AppendAllText(logFileName, lastThousandLines);
            }
        }

        /// <summary>
        /// Copies the last numberOfLine lines into the temp folder with a daltedor_ prefix and
        /// returns that path, or an empty string on failure.
        /// </summary>
        public static string GetMailLogFileFromLogFile(string logFileName, int numberOfLine = 10000)
        {
            if (!File.Exists(logFileName)) return "";
            var fileNameAlt = Path.GetFileName(logFileName);
            var tempFolder = Path.GetTempPath();

            if (fileNameAlt != null)
            {
                var newFile = Path.Combine(tempFolder, "daltedor_" + fileNameAlt);

                var lines = File.ReadAllLines(logFileName);

                if (File.Exists(newFile))
                {
                    try
                    {
                        File.Delete(newFile);
                    }
                    catch (Exception)
                    {
                        return "";
                    }
                }

                // For example, 12000 lines with the default 10000 gives 2000, so lines from index
                // 2000 onward are copied. With 8000 lines the value is negative and the whole file
                // is copied.
                int indexToSkip = lines.Length - numberOfLine;
                if (indexToSkip <= 0) File.AppendAllLines(newFile, lines);
                else
                {
                    // This index predicate skips exactly the first indexToSkip lines, the same as
                    // Skip(indexToSkip).
                    var res = lines.SkipWhile((val, index) => index < indexToSkip);
                    File.AppendAllLines(newFile, res);
                }
                return newFile;
            }
            return "";
        }

        private static bool IsFileSizeOk(string fileName, double sizeLimitInKb = 2000)
        {
            // A missing file counts as within the limit, so nothing gets trimmed.
            if (!File.Exists(fileName)) return true;
            var fi = new FileInfo(fileName);
            // The size in KB is compared as a double; 2,097,152 bytes is exactly 2048 KB and still
            // passes.
            return fi.Length / 1024.0 <= sizeLimitInKb;
        }
    }
}
