/*
 * Sends a message to a given address, either over SMTP with SSL from a fixed sender account or by
 * handing a mailto link to the system's default mail handler. Send always takes the SMTP path.
 * Both paths catch and log every exception, so callers get no signal that sending failed.
 */
using DALTEDOR.ApplicationLevel;
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Mail;

namespace DALTEDOR.Model
{
    public class UrlMailSender
    {
        public void Send (string mailTo, string subject, string body)
        {
            SendByGmail(mailTo, subject, body);
        }

        public void SendUsingDefaultMailClient (string mailto, string subject, string body)
        {
            try
            {
                // Only CRLF line breaks in the body are escaped for the link, and the shell opens
                // whatever application is registered for mailto.
                Process outlookProc = new Process
                {
                    StartInfo = {
                    FileName = "mailto:" + mailto + "?subject=" + subject + "&body=" + body.Replace("\r\n", "%0d%0A"),
                    UseShellExecute = true,
                    RedirectStandardOutput = false
                }
                };
                outlookProc.Start();
            }
            catch (Exception ex)
            {
                DALTEDOR.ApplicationLevel.Logger.Log(ex);
            }
        }

        private static void SendByGmail(string mailTo, string subject, string body)
        {
            try
            {
                SmtpClient client = new SmtpClient("smtp.gmail.com", 587);
                client.EnableSsl = true;
                client.Credentials = new NetworkCredential("SMTP_USER_PLACEHOLDER", "SMTP_PASSWORD_PLACEHOLDER");
                MailMessage msg = new MailMessage();
                msg.From = new MailAddress("noreply@mailer.example");
                msg.To.Add(mailTo);
                msg.Subject = subject;
                msg.Body = body;

                // The log attachment is optional: it is added only when a path comes back and that
                // file exists, so a missing log still lets the mail go out.
                string mailLogFilePath = Logger.GetMailLogFileFromLogFile(ApplicationSession.GetInstance().LogFilePath, 10000);
                if (!string.IsNullOrEmpty(mailLogFilePath) && File.Exists(mailLogFilePath))
                    msg.Attachments.Add(new Attachment(mailLogFilePath));
                client.Send(msg);
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
            }
        }
    }
}
