/*
 * Tests of the static Logger, which writes to the session's log file. The tests check the line
 * format of normal and error entries and the cut of an oversized log to its tail, with a backup of
 * the old text. They also check the mail copy that holds only the last lines of a given file.
 */
using System;
using System.IO;
using System.Linq;
using DALTEDOR.ApplicationLevel;
using Xunit;

namespace DALTEDOR.Tests
{
    public class LoggerTests
    {
        [Fact]
        public void LogAppendsToTheSessionLogFile()
        {
            // A Guid marker means text left by earlier runs cannot satisfy the checks.
            var marker = "log-test " + Guid.NewGuid();
            Logger.Log(marker);
            Logger.LogError(marker + " error");

            var text = File.ReadAllText(ApplicationSession.GetInstance().LogFilePath);
            // Plain entries are written with two leading spaces and end with a newline. Error
            // entries carry the "###>Err" tag.
            Assert.Contains("  " + marker + Environment.NewLine, text);
            Assert.Contains("###>Err", text);
            Assert.Contains(marker + " error", text);
        }

        [Fact]
        public void ReduceLogFileSizeKeepsTheTailAndABackup()
        {
            // The session fixes the log file's place; the backup the cut leaves is removed again.
            var log = ApplicationSession.GetInstance().LogFilePath;
            var backup = Path.Combine(Path.GetDirectoryName(log), "log_backup.txt");
            Logger.Log("start of a long log");
            var line = new string('x', 1023) + "\n";
            // That is 2200 lines of 1024 bytes each, 2,252,800 bytes in all, above the 2 MiB
            // (2,097,152 bytes) limit checked below.
            File.AppendAllText(log, string.Concat(Enumerable.Repeat(line, 2200)) + "last line\n");
            try
            {
                Logger.ReduceLogFileSize();
                var length = new FileInfo(log).Length;
                Assert.True(length <= 2 * 1024 * 1024, length.ToString());
                Assert.EndsWith("last line\n", File.ReadAllText(log));
                // The cut keeps the end of the log, and the start survives only in the backup
                // file.
                Assert.Contains("start of a long log", File.ReadAllText(backup));

                Logger.ReduceLogFileSize();
                // A second call on a log already under the limit leaves its length unchanged.
                Assert.Equal(length, new FileInfo(log).Length);
            }
            finally
            {
                File.Delete(backup);
            }
        }

        [Fact]
        public void MailLogFileHoldsTheLastLines()
        {
            var log = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            File.WriteAllLines(log, Enumerable.Range(1, 30).Select(i => "line " + i));
            try
            {
                var mail = Logger.GetMailLogFileFromLogFile(log, 10);
                Assert.Equal(Path.Combine(Path.GetTempPath(), "daltedor_" + Path.GetFileName(log)), mail);
                Assert.Equal(Enumerable.Range(21, 10).Select(i => "line " + i), File.ReadAllLines(mail));

                mail = Logger.GetMailLogFileFromLogFile(log, 100);
                // The same mail path is written again. The count of 30, not 40, shows the file is
                // rewritten rather than appended.
                Assert.Equal(30, File.ReadAllLines(mail).Length);
                File.Delete(mail);

                // A log file that does not exist yields an empty string.
                Assert.Equal("", Logger.GetMailLogFileFromLogFile(log + ".missing"));
            }
            finally
            {
                File.Delete(log);
            }
        }
    }
}
