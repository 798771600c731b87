/*
 * Writes a MailMessage to a file as raw MIME text, optionally starting with an X-Unsent header
 * line. Both paths write into the same open file stream. Where the framework's internal mail
 * writer type exists, the message is serialized into that stream through reflection. Otherwise
 * SmtpClient drops the message into a fresh temporary pickup folder, and those bytes are appended
 * to the file.
 */
using DALTEDOR.Collections.Collections;
using System.IO;
using System.Reflection;
using System;
using System.Net.Mail;

namespace DALTEDOR.Model
{
    public static class MailUtility
    {
        /// <summary>
        /// FileMode.Create truncates any existing file at this path, so the output always starts
        /// from an empty file.
        /// </summary>
        public static void Save(this MailMessage message, string filename, bool addUnsentHeader = true)
        {
            using (var file = System.IO.File.Open(filename, FileMode.Create))
            {
                if (addUnsentHeader)
                {
                    // The writer is not disposed, so the underlying file stays open for the
                    // message bytes that follow.
                    var writer = new BinaryWriter(file);
                    // Writing a byte array through BinaryWriter emits the raw bytes with no length
                    // prefix, so the header line sits directly in front of the message headers.
                    writer.Write(System.Text.Encoding.UTF8.GetBytes("X-Unsent: 1" + Environment.NewLine));
                }

                // MailWriter and MailMessage.Send are internal to System.Net, so they are reached
                // by reflection.
                var assembly = typeof(SmtpClient).Assembly;
                var mailWriterType = assembly.GetType("System.Net.Mail.MailWriter");
                if (mailWriterType == null)
                {
                    // Mono has no MailWriter: the message is written by SmtpClient into a pickup
                    // folder and copied from there.
                    var folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
                    Directory.CreateDirectory(folder);
                    new SmtpClient { DeliveryMethod = SmtpDeliveryMethod.SpecifiedPickupDirectory, PickupDirectoryLocation = folder }.Send(message);
                    // The folder was created empty just above, so the single file SmtpClient wrote
                    // is its first entry.
                    var written = Directory.GetFiles(folder)[0];
                    var bytes = System.IO.File.ReadAllBytes(written);
                    file.Write(bytes, 0, bytes.Length);
                    Directory.Delete(folder, true);
                    return;
                }

                // The constructor is looked up by its exact parameter list (Stream, bool), binding
                // the writer to the already opened file.
                var mailWriterContructor =
                    mailWriterType.GetConstructor(
                        BindingFlags.Instance | BindingFlags.NonPublic,
                        null,
                        new[] { typeof(Stream), typeof(bool) },
                        null);

                var mailWriter = mailWriterContructor.Invoke(new object[] { file, true });
                var sendMethod = typeof(MailMessage).GetMethod("Send", BindingFlags.Instance | BindingFlags.NonPublic);
                sendMethod.Invoke(message, BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { mailWriter, true, true }, null);

                // Close is called while the file is still open inside the using block, so the
                // writer finishes before the stream is disposed.
                var closeMethod = mailWriter.GetType().GetMethod("Close", BindingFlags.Instance | BindingFlags.NonPublic);
                closeMethod.Invoke(mailWriter, BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { }, null);
            }
        }
    }
}
