/*
 * Saves a MailMessage to a file instead of sending it, by driving the framework's internal
 * mail-writing types through reflection.
 */
using System;
using System.IO;
using System.Net.Mail;
using System.Reflection;
using System.Text;

namespace Providers.Mail
{
    public static class MailUtility
    {
        public static void Save(this MailMessage message, string filename, bool addUnsentHeader = true)
        {
            using (FileStream filestream = File.Open(filename, FileMode.Create))
            {
                // Written first so that it becomes the opening header line; mail clients open a
                // file that carries this header as an unsent draft.
                if (addUnsentHeader)
                    new BinaryWriter(filestream).Write(Encoding.UTF8.GetBytes("X-Unsent: 1" + Environment.NewLine));

                var binding = BindingFlags.Instance | BindingFlags.NonPublic;
                // The internal MailWriter is built through its non-public constructor on the same
                // file stream, so the message bytes follow the optional header.
                object mailWriter = typeof(SmtpClient).Assembly.GetType("System.Net.Mail.MailWriter")
                                                               .GetConstructor(binding, null, new[] { typeof(Stream) }, null)
                                                               .Invoke(new object[] { filestream });

                typeof(MailMessage).GetMethod("Send", binding).Invoke(message, binding, null, new[] { mailWriter, true, true }, null);
                mailWriter.GetType().GetMethod("Close", binding).Invoke(mailWriter, binding, null, new object[] { }, null);
            }
        }
    }
}
