/*
 * Sends one email over SMTP without blocking the caller, and reports the outcome through an
 * optional status tag. The method first resolves the tag, then checks the sender, host, username
 * and recipients in that order. At the first failure it logs a warning, writes the matching
 * EmailSendState to the tag and returns. Valid recipients and attachments are gathered into a
 * MailMessage, and an SmtpClient with SSL enabled starts the send. The tag travels as the user
 * token of SendAsync, so SendEmailAsyncCompleted receives it when the send ends, and a second
 * handler then disposes the message.
 */
using ConfigSuite;
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using Kernel;
using Kernel.Helpers;
using Kernel.Tag;
using Kernel.Messages;
using System.IO;
using System;
using Newtonsoft.Json;
using System.Net.Mail;
using System.Net;

namespace ZentaDex.Libs
{
    public abstract partial class SVApplications
    {       
        /// <summary>
        /// Outcomes other than uncaught exceptions are reported through logging and the status tag,
        /// and the method returns nothing. A missing or unresolvable tag only suppresses the tag
        /// writes, which is why each later step tests the tag for null.
        /// </summary>
        [PhiFunctionComments("void SendEmailAsync(string senderEmail, string senderUsername, string senderPassword, string senderName, string recipientEmails, string emailSubject, string emailBody, string smtpClientHost, int smtpClientPort, string smtpDomain = null, string attachments = null, string statusTagName = null)", "PHIFunctionLibrary_PHIApplication_SendEmailAsync2")]
        public static void SendEmailAsync(string senderEmail, 
                                          string senderUsername, 
                                          string senderPassword, 
                                          string senderName, 
                                          string recipientEmails, 
                                          string emailSubject, 
                                          string emailBody, 
                                          string smtpClientHost, 
                                          int smtpClientPort, 
                                          string smtpDomain = null, 
                                          string attachments = null,
                                          string statusTagName = null)
        {
            // validate parameters
            ITagProperty tag = null;
            string logMessage;

            // An empty tag name skips the lookup and logs nothing. A name whose lookup fails is
            // logged once here, but the send still goes ahead.
            if (!string.IsNullOrEmpty(statusTagName))
            {
                try 
                {
                    // The lookup source depends on whether the viewer tag manager is running. Any
                    // exception from either lookup is swallowed and leaves tag null.
                    if(ViewerTagManager.IsRunning)
                    {
                        tag = ViewerTagManager.GetTagProperty(statusTagName, false);
                    }
                    else 
                    {
                        tag = TagManager.GetRuntimeTagPropertyFromTagName(statusTagName, true);
                    }
                }
                catch
                {
                }

                if (tag == null)
                {
                    logMessage = "SVApplications.SendEmailAsync: " + string.Format(StringTable.SVApplications_SendEmailAsync_InvalidTag, statusTagName);
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Warning, RuntimeSource.System, logMessage);
                }
            }

            // The order of these checks decides which state is reported when several inputs are
            // bad: an empty sender with an empty host yields only INVALIDSENDER. Whitespace-only
            // values count as missing here, while recipientEmails below is checked only for null
            // or empty.
            if(string.IsNullOrWhiteSpace(senderEmail))
            {
                logMessage = "SVApplications.SendEmailAsync: " + string.Format(StringTable.RENRIVANFunctionLibrary_RENRIVANApplication_SendEmail_SenderError, senderEmail);
                RuntimeLogger.Log(LogLevel.MessageSeverity.Warning, RuntimeSource.System, logMessage);
                if (tag != null)
                {
                    tag.Value = EmailSendState.INVALIDSENDER;
                }
                return;
            }

            if (string.IsNullOrWhiteSpace(smtpClientHost))
            {
                logMessage = "SVApplications.SendEmailAsync: " + string.Format(StringTable.RENRIVANFunctionLibrary_RENRIVANApplication_SendEmail_EmptyHostError, senderEmail);
                RuntimeLogger.Log(LogLevel.MessageSeverity.Warning, RuntimeSource.System, logMessage);
                if (tag != null)
                {
                    tag.Value = EmailSendState.INVALIDHOST;
                }
                return;
            }

            if (string.IsNullOrWhiteSpace(senderUsername))
            {
                logMessage = "SVApplications.SendEmailAsync: " + string.Format(StringTable.RENRIVANFunctionLibrary_RENRIVANApplication_SendEmail_EmptyUsernameError, senderEmail);
                RuntimeLogger.Log(LogLevel.MessageSeverity.Warning, RuntimeSource.System, logMessage);
                if (tag != null)
                {
                    tag.Value = EmailSendState.INVALIDUSERNAME;
                }
                return;
            }            

            // A recipients string made only of spaces passes this check but yields no addresses,
            // so the count check after the loop catches it.
            if (string.IsNullOrEmpty(recipientEmails))
            {
                logMessage = "SVApplications.SendEmailAsync: " + StringTable.SVApplications_SendEmail_InvalidParam;
                RuntimeLogger.Log(LogLevel.MessageSeverity.Warning, RuntimeSource.System, logMessage);
                if (tag != null)
                {
                    tag.Value = EmailSendState.INVALIDRECIPIENTS;
                }
                return;
            }

            var mailMessage = new MailMessage();
            recipientEmails = recipientEmails.Replace(" ", "");
            var emails = recipientEmails.Split(',');

            string[] attachmentList = null;
            for (var i = 0; i < emails.Length; i++)
            {
                string s = emails[i];

                if (string.IsNullOrWhiteSpace(s))
                {
                    logMessage = "SVApplications.SendEmailAsync: " + string.Format(StringTable.RENRIVANFunctionLibrary_RENRIVANApplication_SendEmail_RecipientError, s);
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Warning, RuntimeSource.System, logMessage);
                    continue;
                }

                // An address that MailAddress rejects is logged and dropped, and the remaining
                // valid recipients still get the mail.
                try
                {
                    mailMessage.To.Add(new MailAddress(s));
                }
                catch
                {
                    var errorMsg = "SVApplications.SendEmailAsync: " + string.Format(StringTable.RENRIVANFunctionLibrary_RENRIVANApplication_SendEmail_RecipientError, s);
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Warning, RuntimeSource.System, errorMsg);
                }
            }

            // Reached when every entry was empty or rejected. It is logged at Error level, unlike
            // the other validation failures.
            if (mailMessage.To.Count == 0)
            {
                logMessage = "SVApplications.SendEmailAsync: " + StringTable.RENRIVANFunctionLibrary_RENRIVANApplication_SendEmail_EmptyRecipientsWarning;
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.System, logMessage);
                if (tag != null)
                {
                    tag.Value = EmailSendState.INVALIDRECIPIENTS;
                }
                return;
            }

            try
            {
                // The sender address is parsed only here, after the recipients. A malformed sender
                // that passed the whitespace check therefore reports INVALIDSENDERADDRESS rather
                // than INVALIDSENDER.
                mailMessage.From = new MailAddress(senderEmail, senderName);
            }
            catch
            {
                var errorMsg = "SVApplications.SendEmailAsync: " + string.Format(StringTable.RENRIVANFunctionLibrary_RENRIVANApplication_SendEmail_SenderError, senderEmail);
                RuntimeLogger.Log(LogLevel.MessageSeverity.Warning, RuntimeSource.System, errorMsg);
                if (tag != null)
                {
                    tag.Value = EmailSendState.INVALIDSENDERADDRESS;
                }
                return;
            }

            // An empty subject or body leaves the MailMessage defaults in place.
            if (!string.IsNullOrEmpty(emailSubject))
            {
                mailMessage.Subject = emailSubject;
            }

            if (!string.IsNullOrEmpty(emailBody))
            {
                mailMessage.Body = emailBody;
            }

            if (!string.IsNullOrEmpty(attachments))
            {
                double fileSize = 0;
                // Attachment paths are separated by semicolons. Each path has its forward slashes
                // and doubled backslashes turned into single backslashes and is then trimmed, so
                // "C:/logs//a.txt" becomes "C:\logs\a.txt".
                attachmentList = attachments.Split(';');
                for (int i = 0; i < attachmentList.Length; i++)
                {
                    string s = attachmentList[i].Replace(@"/", @"\").Replace(@"\\", @"\").Trim();
                    if (string.IsNullOrEmpty(s))
                    {
                        continue;
                    }

                    // One missing file aborts the whole send. Attachments already added are
                    // released with the message by Dispose.
                    if (!File.Exists(s))
                    {
                        logMessage = "SVApplications.SendEmailAsync: " + string.Format(StringTable.SVApplications_SendEmail_AttachmentNotFound, s);
                        RuntimeLogger.Log(LogLevel.MessageSeverity.Warning, RuntimeSource.System, logMessage);
                        if (tag != null)
                        {
                            tag.Value = EmailSendState.ATTACHMENTNOTFOUND;
                        }
                        mailMessage.Dispose();
                        return;
                    }
                    // The running total is checked after adding the current file but before
                    // attaching it. The limit of 10485760 bytes is 10 × 1024 × 1024. Files of 6
                    // MiB and 5 MiB reach 11 MiB on the second file and abort the send, while a
                    // total of exactly 10485760 passes because the test is strictly greater.
                    fileSize += new FileInfo(s).Length;

                    if (fileSize > 10485760)
                    {
                        logMessage = "SVApplications.SendEmailAsync: " + StringTable.SVApplications_SendEmail_AttachmentsSizeLimit;
                        RuntimeLogger.Log(LogLevel.MessageSeverity.Warning, RuntimeSource.System, logMessage);
                        if (tag != null)
                        {
                            tag.Value = EmailSendState.ATTACHMENTSIZELIMIT;
                        }
                        mailMessage.Dispose();
                        return;
                    }

                    mailMessage.Attachments.Add(new Attachment(s));
                }
            }

            // SSL is always enabled, whatever the port. The domain overload of NetworkCredential
            // is used only when smtpDomain is given.
            SmtpClient client = new SmtpClient(smtpClientHost, smtpClientPort);

            client.EnableSsl = true;
            client.Credentials = (string.IsNullOrEmpty(smtpDomain) ? new NetworkCredential(senderUsername, senderPassword) : new NetworkCredential(senderUsername, senderPassword, smtpDomain));

            // Handlers run in subscription order, so SendEmailAsyncCompleted sees the message
            // before the second handler disposes it.
            client.SendCompleted += SendEmailAsyncCompleted;
            client.SendCompleted += (sender, e) => mailMessage.Dispose();

            try
            {
                // The tag passed as user token reaches the completion handler as the event's
                // UserState, and it may be null.
                client.SendAsync(mailMessage, tag);
            }
            catch (SmtpException ex)
            {
                // Only SmtpException is caught here, and other exceptions from SendAsync pass to
                // the caller. SendAsyncCancel is called before any retry.
                client.SendAsyncCancel();
                // A GeneralFailure is treated as final and reported as INTERNALERROR without a
                // retry.
                if (ex.StatusCode == SmtpStatusCode.GeneralFailure)
                {
                    logMessage = "SVApplications.SendEmailAsync: " + string.Format(StringTable.SVApplications_SendEmail_UnexpectedException, ex.Message);
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Warning, RuntimeSource.System, logMessage);
                    if (tag != null)
                    {
                        tag.Value = EmailSendState.INTERNALERROR;
                    }
                    return;
                }

                try
                {
                    // Any other SMTP status gets exactly one more attempt with the same client and
                    // message. If that attempt also throws, the error is logged and INTERNALERROR
                    // is written.
                    client.SendAsync(mailMessage, tag);
                }
                catch (Exception e)
                {
                    logMessage = "SVApplications.SendEmailAsync: " + string.Format(StringTable.SVApplications_SendEmail_UnexpectedException, e.Message);
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Warning, RuntimeSource.System, logMessage);
                    if (tag != null)
                    {
                        tag.Value = EmailSendState.INTERNALERROR;
                    }
                }
            }
        }
    }
}
