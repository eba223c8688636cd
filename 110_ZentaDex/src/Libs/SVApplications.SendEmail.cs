/*
 * Sends one email synchronously over SMTP and reports success as a bool, logging each failure
 * through RuntimeLogger instead of throwing. Recipients arrive as one comma-separated string and
 * attachments as one semicolon-separated string of paths. The message is built in a fixed order:
 * recipients, then sender and content, then attachments under a cumulative size limit, then an SSL
 * client with credentials that sends it. A separate completion handler maps the outcome of an
 * asynchronous send onto a tag value carried in the event's user state.
 */
#nullable disable
#pragma warning disable CS0105
using System;
using System.Net;
using System.ComponentModel;
using System.IO;
using System.Net.Mail;
using System.Net.NetworkInformation;
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using Kernel;
using Kernel.Helpers;
using Kernel.Messages;
using Kernel.Tag;
#pragma warning restore CS0105

namespace ZentaDex.Libs
{
    public abstract partial class SVApplications
    {
        [PhiFunctionComments("bool SendEmail(string senderEmail, string senderUsername, string senderPassword, string senderName, string recipientEmails, string emailSubject, string emailBody, string smtpClientHost, int smtpClientPort, string smtpDomain = null, string attachments = null)", "PHIFunctionLibrary_PHIApplication_SendEmail2")]
        public static bool SendEmail(string senderEmail, string senderUsername, string senderPassword, string senderName, string recipientEmails, string emailSubject, string emailBody, string smtpClientHost, int smtpClientPort, string smtpDomain = null, string attachments = null)
        {
            // Stays false unless Send returns normally, so any exception caught below makes the
            // call return false.
            var result = false;
            string log;
            if (!string.IsNullOrWhiteSpace(senderEmail))
            {
                try
                {
                    using var emailMessage = new MailMessage();

                    #region "Recipient emails"

                    recipientEmails = recipientEmails.Replace(" ", "");
                    var recipients = recipientEmails.Split(',');

                    for (var index = 0; index < recipients.Length; index++)
                    {
                        var email = recipients[index];

                        if (!string.IsNullOrWhiteSpace(email))
                            emailMessage.To.Add(new MailAddress(email));
                        else
                        {
                            var logError = $"SVApplications.SendEmail: {string.Format(StringTable.RENRIVANFunctionLibrary_RENRIVANApplication_SendEmail_RecipientError, email)}";
                            RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.FunctionLibrary, logError);
                        }
                    }

                    #endregion

                    emailMessage.From = new MailAddress(senderEmail, senderName);
                    emailMessage.Subject = emailSubject;
                    emailMessage.Body = emailBody;

                    #region "Attachments"

                    if (!string.IsNullOrEmpty(attachments))
                    {
                        //Attachments file size validation
                        var attachmentsSize = 0.0;
                        var files = attachments.Split(';');
                        for (var i = 0; i < files.Length; i++)
                        {
                            // Turns forward slashes into backslashes and collapses doubled
                            // backslashes, so "C:/data//a.txt" becomes "C:\data\a.txt". Blank
                            // segments, such as one left by a trailing ";", are skipped.
                            var filePath = files[i].Replace("/", "\\").Replace("\\\\", "\\").Trim();
                            if (string.IsNullOrEmpty(filePath))
                                continue;

                            if (File.Exists(filePath))
                            {
                                var fileInformation = new FileInfo(filePath);
                                // Gets filesize in bytes
                                attachmentsSize += fileInformation.Length;
                            }
                            else
                            {
                                var logError = $"SVApplications.SendEmail: {string.Format(StringTable.SVApplications_SendEmail_AttachmentNotFound, filePath)}";
                                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.FunctionLibrary, logError);
                                // A missing file aborts the whole send, and the using declaration
                                // disposes the message along with any attachments already added to
                                // it.
                                return false;
                            }

                            //Check if the size of the Attachments is greater than 10 MB
                            if ((attachmentsSize / 1024 / 1024) > 10)
                            {
                                var sizeLimitError = $"SVApplications.SendEmail: {StringTable.SVApplications_SendEmail_AttachmentsSizeLimit}";
                                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.FunctionLibrary, sizeLimitError);
                                return false;
                            }

                            emailMessage.Attachments.Add(new Attachment(filePath));
                        }
                    }

                    #endregion

                    #region "SMTP domain"

                    SmtpClient client = new SmtpClient(smtpClientHost, smtpClientPort);

                    try
                    {
                        // A domain-qualified credential is used only when smtpDomain is non-empty;
                        // otherwise only the username and password are passed.
                        if (!string.IsNullOrEmpty(smtpDomain))
                            client.Credentials = new NetworkCredential(senderUsername, senderPassword, smtpDomain);
                        else
                            client.Credentials = new NetworkCredential(senderUsername, senderPassword);

                        client.EnableSsl = true;

                        // Send blocks until the server accepts the message or throws. An SMTP
                        // failure first runs the finally block, which disposes the client, and
                        // then reaches the outer catch, which logs it and returns false.
                        client.Send(emailMessage);
                    }
                    finally
                    {
                        client?.Dispose();
                    }
                    #endregion

                    result = true;
                }
                catch (Exception e)
                {
                    var logError = $"SVApplications.SendEmail: {string.Format(StringTable.SVApplications_SendEmail_UnexpectedException, e.Message)}";
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.FunctionLibrary, logError);
                }
                return result;
            }
            else
            {
                // Reached only for a null, empty or whitespace sender. The message is stored and
                // logged by the shared call after this branch.
                log = $"SVApplications.SendEmail: {string.Format(StringTable.RENRIVANFunctionLibrary_RENRIVANApplication_SendEmail_SenderError, senderEmail)}";
            }
            RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.FunctionLibrary, log);
            return false;
        }

        /// <summary>
        /// Expects args to be an AsyncCompletedEventArgs whose UserState is either null or an
        /// ITagProperty; any other type makes a cast throw. Cancellation is checked first and
        /// returns without logging, so a cancelled send writes -2 even if Error is also set.
        /// </summary>
        private static void SendEmailAsyncCompleted(object sender, object args)
        {
            var eventArgs = (AsyncCompletedEventArgs)args;
            var resultTag = (ITagProperty)eventArgs.UserState;
            if (eventArgs.Cancelled)
            {
                if (resultTag != null)
                    resultTag.Value = (EmailSendState)(-2);
                return;
            }

            // An error writes -1 and is always logged, while success writes 0. The tag is
            // optional, so a null UserState still gets logging but no stored state.
            if (eventArgs.Error != null)
            {
                if (resultTag != null)
                    resultTag.Value = (EmailSendState)(-1);
                var logError = $"SVApplications.SendEmailAsync: {string.Format(StringTable.SVApplications_SendEmail_UnexpectedException, eventArgs.Error.Message)}";
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.FunctionLibrary, logError);
            }
            else
            {
                if (resultTag != null)
                    resultTag.Value = (EmailSendState)0;
            }
        }
    }
}
