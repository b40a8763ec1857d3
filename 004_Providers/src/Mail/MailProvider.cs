/*
 * Opens a mail to one recipient through the MAPI class and attaches a file when one exists. A
 * failure is reported as a false return with an error text instead of an exception.
 */
using System.Net.Mail;
using System.Windows;
using System;
using System.IO;

namespace Providers.Mail
{
    public class MailProvider
    {
        public bool PrepareMail(string sendTo, string content, string header, string fileToSend, out string error)
        {
            error = string.Empty;
            try
            {
                MAPI mail = new();
                mail.AddRecipientTo(sendTo);
                // An empty or missing path is skipped silently, so the mail still opens, just
                // without an attachment.
                if (!string.IsNullOrEmpty(fileToSend) && File.Exists(fileToSend))
                {
                    mail.AddAttachment(fileToSend);
                }
                mail.SendMailPopup(header, content);
            }
            catch (Exception e)
            {
                error = string.Format("{0} : {1}", e.Message, e.InnerException);
                return false;
            }
            return true;
        }
    }
}
