/*
 * Checks SMTP settings by sending one test email, reporting every problem as Enterprise Library
 * validation results instead of throwing. TrySendTestEmail builds the client and both addresses in
 * separate try blocks, so several bad inputs are reported together, and sends only when none of
 * them failed. The helper methods build the client and the message, and CreateValidationResult
 * wraps each exception message. An empty result collection means Send returned without an
 * exception.
 */
using System;
using System.Net;
using System.Net.Mail;
using System.Linq;
using System.Text;
using Microsoft.Practices.EnterpriseLibrary.Validation;

namespace AlbeBex.Configurator.BLL.Code
{
    public static class CheckSmtpConfiguration
    {
        public static ValidationResults TrySendTestEmail(string smtpServer, int port, string username, string password, bool useSsl, string recipientEmail, string senderEmail)
        {
            // Each failure below adds one result and does not stop the later checks; for example a
            // blank server plus a malformed sender gives two results and no send attempt.
            var validationResults = new ValidationResults();
            SmtpClient client = null;
            try
            {
                client = CreateSmtpClient(smtpServer, port, username, password, useSsl);
            }
            catch (Exception e)
            {
                validationResults.AddResult(CreateValidationResult(e.Message));
            }

            MailAddress recipient = null;
            try
            {
                recipient = new MailAddress(recipientEmail);
            }
            catch (Exception e)
            {
                validationResults.AddResult(CreateValidationResult(e.Message));
            }

            MailAddress sender = null;
            try
            {
                sender = new MailAddress(senderEmail);
            }
            catch (Exception e)
            {
                validationResults.AddResult(CreateValidationResult(e.Message));
            }


            // Any earlier failure skips the send; the client may already exist, for example when
            // only an address failed, and is disposed here because the using block below is never
            // reached.
            if (validationResults.Any())
            {
                if (client != null)
                {
                    client.Dispose();
                }
                return validationResults;
            }

            try
            {
                // Client and message are disposed after the send, so the connection is closed.
                using (client)
                using (var message = CreateEmailMessage(sender, recipient))
                {
                    client.Send(message);
                }
            }
            catch (Exception e)
            {
                validationResults.AddResult(CreateValidationResult(e.Message));
            }

            return validationResults;
        }

        private static MailMessage CreateEmailMessage(MailAddress sender, MailAddress recipient)
        {
            return new MailMessage(sender, recipient)
            {
                Subject = "albebex SMTP configuration valid",
                Body = "You have successfully configured your SMTP and email settings for albebex!",
                BodyEncoding = Encoding.UTF8,
                SubjectEncoding = Encoding.UTF8,
            };
        }

        /// <summary>
        /// A blank or whitespace server throws ArgumentException, which the caller turns into a
        /// validation result. Credentials are set only when a username is given, so a blank
        /// username connects without them and the password is ignored.
        /// </summary>
        private static SmtpClient CreateSmtpClient(string smtpServer, int port, string username, string password, bool useSsl)
        {
            if (string.IsNullOrWhiteSpace(smtpServer))
            {
                throw new ArgumentException("SMTP Server cannot be null or empty", "smtpServer");
            }

            var client = new SmtpClient(smtpServer, port);
            if (!string.IsNullOrWhiteSpace(username))
            {
                client.Credentials = new NetworkCredential(username, password);
            }
            client.EnableSsl = useSsl;
            return client;
        }

        /// <summary>
        /// Carries only the message; key, tag, target and validator are left null.
        /// </summary>
        private static ValidationResult CreateValidationResult(string message)
        {
            return new ValidationResult(message, null, null, null, null);
        }
    }
}
