/*
 * Sends email through named sender aliases and WhatsApp messages through Twilio, opens the license
 * registration program, and fetches email settings. Settings come from HelpersServiceClients when
 * ViewerTagManager.IsRunning is true and from LocalHelper otherwise, and the same switch decides
 * how a status tag is found. The alias-based SendEmail and SendEmailAsync both read the dictionary
 * from GetEmailSettingsWithPassword, check its keys one at a time, log and stop at the first one
 * that is missing or invalid, then pass the resolved SMTP values to the overloads that take them
 * explicitly. GetEmailSettings returns the same kind of dictionary with any nonempty password
 * blanked.
 */
using ConfigSuite.Internationalization;
using ConfigSuite.Notifications;
using ConfigSuite.ProjectSettings;
using Kernel;
using Kernel.Clients;
using Kernel.Helpers;
using Kernel.Messages;
using Kernel.Tag;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Twilio;
using Twilio.Rest.Api.V2010.Account;
using Twilio.Types;
using MessageSeverity = ConfigSuite.ProjectSettings.LogLevel.MessageSeverity;

namespace ZentaDex.Libs
{
    //-------------------------------------------------------------------------------------------
    public abstract partial class SVApplications
    {
        //-------------------------------------------------------------------------------------------
        [PhiFunctionComments("bool SendEmail(string alias, string recipientEmails, string emailSubject, string emailBody, string attachments = null)", "ZentaDex_RENRIVANApplication_SendEmail3")]
        public static bool SendEmail(string alias, string recipientEmails, string emailSubject, string emailBody, string attachments = null)
        {
            //  Variables
            string emailUsername;
            string emailAlias;
            string emailFrom;
            string emailPassword;
            string emailDisplayName;
            string emailSmtpHost;
            // The settings dictionary is read by the keys "alias", "Email", "Username",
            // "Password", "DisplayName", "SmtpHost" and "SmtpPort", in that order of checking.
            Dictionary<string, string> settings;

            //Valida que en los parametros no venga vacio
            if (string.IsNullOrEmpty(recipientEmails) || string.IsNullOrEmpty(alias))
            {
                // An empty recipient list or alias fails before any settings lookup, so neither
                // the service client nor the local helper is called.
                string invalidParamMessage = "SVApplications.SendEmail: " + StringTable.SVApplications_SendEmail_InvalidParam;

                //Registrar evento.
                RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.Graphics, invalidParamMessage);
                return false;
            }
                

            // The result may be null or empty; both cases skip the key checks and reach the
            // generic configuration error at the end.
            settings = GetEmailSettingsWithPassword(alias);

            //Capturar email del remitente desde la configuración de email.
            if (settings != null)
            {
                if (settings.Count != 0)
                {
                    //Alias
                    if (!settings.TryGetValue("alias", out emailAlias))
                    {
                        // A dictionary without an "alias" key is treated as having no sender for
                        // this alias, and the message reports the alias the caller passed in.
                        string noEmailDataMessage = "SVApplications.SendEmail: " + string.Format(StringTable.SVApplications_SendEmail_NoEmail, alias);

                        //Registrar evento.
                        RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.Graphics, noEmailDataMessage);

                        return false;
                    }

                    //From
                    if (!settings.TryGetValue("Email", out emailFrom))
                    {
                        // Here a missing "Email" key stops the send, while SendEmailAsync can fall
                        // back to the username instead.
                        string invalidEmailMessage = "SVApplications.SendEmail: " + StringTable.SVApplications_SendEmail_InvalidFromEmail;

                        //Registrar evento.
                        RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.Graphics, invalidEmailMessage);

                        return false;
                    }

                    //Username
                    if (!string.IsNullOrEmpty(settings["Username"]))
                        emailUsername = settings["Username"];
                    else
                        emailUsername = emailFrom;

                    //Password
                    if (!settings.TryGetValue("Password", out emailPassword))
                    {
                        string invalidPasswordMessage = "SVApplications.SendEmail: " + string.Format(StringTable.SVApplications_SendEmail_NoPassword, emailFrom);

                        //Registrar evento.
                        RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.Graphics, invalidPasswordMessage);

                        return false;
                    }

                    //Display Name
                    if (!settings.TryGetValue("DisplayName", out emailDisplayName))
                        emailDisplayName = emailUsername;

                    //Smtp host
                    if (!settings.TryGetValue("SmtpHost", out emailSmtpHost))
                    {
                        // A missing DisplayName has already been replaced by the username, so only
                        // the host and the port can still stop the send.
                        string invalidHostMessage = "SVApplications.SendEmail: " + string.Format(StringTable.SVApplications_SendEmail_InvalidHost, emailFrom);

                        //Registrar evento.
                        RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.Graphics, invalidHostMessage);

                        return false;
                    }


                    //Puerto
                    if (!int.TryParse(settings["SmtpPort"], out int emailSmtpPort))
                    {
                        // SmtpPort must parse as an int. For example, "587" passes, while "587a"
                        // or "" logs the invalid-port message and returns false.
                        string invalidPortMessage = "SVApplications.SendEmail: " + string.Format(StringTable.SVApplications_SendEmail_InvalidPort, emailFrom);

                        //Registrar evento.
                        RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.Graphics, invalidPortMessage);

                        return false;
                    }


                    // Passes null for the parameter between the port and the attachments and
                    // forwards the attachments unchanged. That overload's return value becomes
                    // this method's result.
                    return SendEmail(emailUsername, emailFrom, emailPassword, emailDisplayName, recipientEmails, emailSubject, emailBody,
                        emailSmtpHost, emailSmtpPort, null, attachments);
                }
            }

            // Reached when settings is null or has no entries. It uses the same invalid-parameter
            // text as the empty-argument check, so the log does not tell the two cases apart.
            string errorConfigMessage = "SVApplications.SendEmail: " + StringTable.SVApplications_SendEmail_InvalidParam;

            //Registrar evento.
            RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.Graphics, errorConfigMessage);

            return false;
        }

        //-------------------------------------------------------------------------------------------
        [PhiFunctionComments("void SendEmailAsync(string alias, string recipientEmails, string emailSubject, string emailBody, string attachments = null, string statusTagName = null)", "ZentaDex_RENRIVANApplication_SendEmailAsync3")]
        public static void SendEmailAsync(string alias, string recipientEmails, string emailSubject, string emailBody, string attachments = null, string statusTagName = null)
        {
            //  Variables
            string emailUsername;
            string emailAlias;
            string emailFrom;
            string emailPassword;
            string emailDisplayName;
            string emailSmtpHost;
            Dictionary<string, string> settings = null;
            // statusTag is only looked up on the configuration-failure path at the end. On the
            // success path, the status tag name is passed to the sending overload instead.
            ITagProperty statusTag = null;

            //Valida que en los parametros no venga vacio
            if (string.IsNullOrEmpty(recipientEmails) || string.IsNullOrEmpty(alias))
            {
                // Empty arguments return without touching the status tag, unlike the configuration
                // failure at the end.
                string invalidParamMessage = "SVApplications.SendEmailAsync: " + StringTable.SVApplications_SendEmail_InvalidParam;

                //Registrar evento.
                RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.Graphics, invalidParamMessage);

                return;
            }
                

            
            // The source depends on ViewerTagManager.IsRunning, as in SendEmail. A null or empty
            // result falls through to the status-tag update at the end.
            settings = GetEmailSettingsWithPassword(alias);

            //Capturar email del remitente desde la configuración de email.
            if (settings != null)
            {
                if (settings.Count != 0)
                {
                    //Alias
                    if (!settings.TryGetValue("alias", out emailAlias))
                    {
                        string noEmailDataMessage = "SVApplications.SendEmailAsync: " + string.Format(StringTable.SVApplications_SendEmail_NoEmail, alias);

                        //Registrar evento.
                        RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.Graphics, noEmailDataMessage);

                        return;
                    }

                    //Username
                    if (!settings.TryGetValue("Username", out emailUsername))
                        emailUsername = settings["Email"];

                    //From
                    if (string.IsNullOrEmpty(settings["Email"]))
                    {
                        // Here "Email" is optional. The username falls back to Email when the
                        // "Username" key is missing, and From falls back to the username when
                        // Email is empty. For example, an empty Email with Username "ops" gives
                        // From "ops". The send is abandoned only when both are empty.
                        if (!string.IsNullOrEmpty(emailUsername))
                            emailFrom = emailUsername;
                        else
                        {
                            string invalidEmailMessage = "SVApplications.SendEmailAsync: " + StringTable.SVApplications_SendEmail_InvalidFromEmail;

                            //Registrar evento.
                            RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.Graphics, invalidEmailMessage);

                            return;
                        }
                    }
                    else
                        emailFrom = settings["Email"];


                    //Password
                    if (!settings.TryGetValue("Password", out emailPassword))
                    {
                        // The password message is formatted with whichever From address was chosen
                        // above.
                        string invalidPasswordMessage = "SVApplications.SendEmailAsync: " + string.Format(StringTable.SVApplications_SendEmail_NoPassword, emailFrom);

                        //Registrar evento.
                        RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.Graphics, invalidPasswordMessage);

                        return;
                    }

                    //Display Name
                    if (!settings.TryGetValue("DisplayName", out emailDisplayName))
                        emailDisplayName = emailUsername;

                    //Smtp host
                    if (!settings.TryGetValue("SmtpHost", out emailSmtpHost))
                    {
                        // A missing DisplayName has already been replaced by the username, so only
                        // the host and the port remain to be checked.
                        string invalidHostMessage = "SVApplications.SendEmailAsync: " + string.Format(StringTable.SVApplications_SendEmail_InvalidHost, emailFrom);

                        //Registrar evento.
                        RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.Graphics, invalidHostMessage);

                        return;
                    }

                    //Puerto
                    if (!int.TryParse(settings["SmtpPort"], out int emailSmtpPort))
                    {
                        // Same port rule as SendEmail: a value that does not parse as an int logs
                        // and returns without a status update.
                        string invalidPortMessage = "SVApplications.SendEmailAsync: " + string.Format(StringTable.SVApplications_SendEmail_InvalidPort, emailFrom);

                        //Registrar evento.
                        RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.Graphics, invalidPortMessage);

                        return;
                    }


                    // The sending overload receives statusTagName, so on this path any status
                    // reporting is left to it.
                    SendEmailAsync(emailUsername, emailFrom, emailPassword, emailDisplayName, recipientEmails, emailSubject, emailBody,
                            emailSmtpHost, emailSmtpPort, null, attachments, statusTagName);
                    // Returning here skips the status-tag update below, which only runs when the
                    // settings are null or empty.
                    return; //Terminar
                }
            }

            // Logged before the tag is looked up, so the error is recorded even when no status tag
            // is named or found.
            string errorConfigMessage = "SVApplications.SendEmailAsync: " + StringTable.SVApplications_SendEmail_InvalidParam;

            //Registrar evento.
            RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.Graphics, errorConfigMessage);

            //Buscar el tag a actualizar el co
            if (!string.IsNullOrEmpty(statusTagName))
            {
                // Lookup failures are swallowed, so a bad tag name leaves statusTag null and
                // nothing is written.
                try
                {
                    // In viewer mode the tag comes from ViewerTagManager, otherwise from the
                    // runtime TagManager. This matches the choice of settings source.
                    if (ViewerTagManager.IsRunning)
                        statusTag = ViewerTagManager.GetTagProperty(statusTagName);
                    else
                        statusTag = TagManager.GetRuntimeTagPropertyFromTagName(statusTagName);
                }
                catch { }
            }

            // The value 7 is written only when the settings could not be resolved for the alias.
            if (statusTag != null)
                statusTag.Value = 7;
        }

        //-------------------------------------------------------------------------------------------
        public static bool IsValidEmail(string strIn)
        {
            // Null or empty input returns false without running the pattern.
            if (string.IsNullOrEmpty(strIn))
                return false;

            // Return true if strIn is in valid e-mail format.
            return Regex.IsMatch(strIn, @"^(?(\"")(\"".+?(?<!\\)\""@)|(([0-9a-z]((\.(?!\.))|[-!#\$%&'\*\+/=\?\^`\{\}\|~\w])*)(?<=[0-9a-z])@))(?(\[)(\[(\d{1,3}\.){3}\d{1,3}\])|(([0-9a-z][-\w]*[0-9a-z]*\.)+[a-z0-9][\-a-z0-9]{0,22}[a-z0-9]))$", RegexOptions.IgnoreCase);
        }

        //-------------------------------------------------------------------------------------------
        [PhiFunctionComments("bool SendWhatsApp(string alias, string recipientPhoneNumber, string body)", "ZentaDex_RENRIVANApplication_SendWhatsApp")]
        public static bool SendWhatsApp(string alias, string recipientPhoneNumber, string body)
        {
            //  Variables
            WhatsAppSetting whatsapp;
            string message;

            
            // Validation and sending both run inside the try block, so an exception from the
            // settings list, the Twilio setup or message creation is logged and yields false.
            try
            {
                //Valida que en los parametros no venga vacio
                if (string.IsNullOrEmpty(alias) || string.IsNullOrEmpty(recipientPhoneNumber))
                {
                    //Registrar evento.
                    RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.Graphics, StringTable.SVApplications_SendWhatsApp_InvalidParam);

                    return false;
                }

                //Buscar configuración
                whatsapp = ProjectSettingsHandler.WhatsApps.FirstOrDefault(x => x.Alias == alias);

                //configuración incorrecta
                if (whatsapp == null)
                {
                    // The first WhatsApp setting whose Alias equals the argument is used. String
                    // == compares ordinally and is case-sensitive, so "Ops" does not match "ops".
                    message = string.Format(StringTable.SVApplications_SendWhatsApp_Alias, alias);

                    //Registrar evento.
                    RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.Graphics, message);

                    return false;
                }

                // Both the configured sender number and the recipient number must match
                // RegularExpressions.TwilioPhoneNumber before the "whatsapp:" prefix is added.
                if (RegularExpressions.TwilioPhoneNumber.IsMatch(whatsapp.Phone) == false)
                {
                    message = string.Format(StringTable.SVApplications_SendWhatsApp_InvalidPhoneNumber, whatsapp.Phone);

                    //Registrar evento.
                    RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.Graphics, message);

                    return false;
                }

                if (RegularExpressions.TwilioPhoneNumber.IsMatch(recipientPhoneNumber) == false)
                {
                    message = string.Format(StringTable.SVApplications_SendWhatsApp_InvalidPhoneNumber, recipientPhoneNumber);

                    //Registrar evento.
                    RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.Graphics, message);

                    return false;
                }


                // The "whatsapp:" prefix is added here for both ends, so the settings and the
                // caller supply bare numbers.
                PhoneNumber from = new PhoneNumber("whatsapp:" + whatsapp.Phone);

  

                string accountSid = whatsapp.TwilioAccountSID;
                string authToken = whatsapp.TwilioAuthToken;

                // TwilioClient.Init sets the library's static credentials on every call, so each
                // send uses the account of the alias being sent.
                TwilioClient.Init(accountSid, authToken);

                // The created message resource is not inspected. Returning true means the request
                // was made without an exception, not that the message was delivered.
                MessageResource.Create(
                    from: from,
                    to: new PhoneNumber("whatsapp:" + recipientPhoneNumber),
                    body: body
                );

                return true;
            }
            catch (Exception ex)
            {
                // The exception text is folded into the localized message, and the method then
                // falls through to return false.
                message = string.Format(StringTable.SVApplications_SendWhatsApp_Exception, ex.Message);

                //Registrar evento.
                RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.Graphics, message);
            }

            return false;
        }

        //-------------------------------------------------------------------------------------------
        [PhiFunctionComments("void OpenRegisteLicense()", "ZentaDex_RENRIVANApplication_OpenRegisteLicense")]
        public static void OpenRegisteLicense()
        {
            //  Variables
            string path = Paths.AppendInstallPath("LicenseRegister.exe");
            string message;
            
            // The program is launched from the install path without waiting for it. A missing file
            // only logs a warning and returns normally.
            if (File.Exists(path))
                Process.Start(path);
            else
            {
                message = string.Format(StringTable.FileNotFound, "LicenseRegister.exe");
                //Registrar evento.
                RuntimeLogger.Log(MessageSeverity.Warning, new MessageData(message, ""));
            }

        }

        //-------------------------------------------------------------------------------------------
        [PhiFunctionComments("List<string> GetEmailList()", "SVFunctionLibrary_SVApplications_GetEmailList")]
        public static List<string> GetEmailList()
        {
            // In viewer mode the list comes from the service client, otherwise from the local
            // helper.
            if (ViewerTagManager.IsRunning)
                return HelpersServiceClients.GetEmailList();
            else
                return LocalHelper.GetEmailList();
        }

        //-------------------------------------------------------------------------------------------
        public static Dictionary<string, string> GetEmailSettingsWithPassword(string alias)
        {
            // Returns the settings with the password included. SendEmail and SendEmailAsync both
            // read their values from this method.
            if (ViewerTagManager.IsRunning)
                return HelpersServiceClients.GetEmailSettings(alias);
            else
                return LocalHelper.GetEmailSettingsAsDictionary(alias);
        }

        //-------------------------------------------------------------------------------------------
        [PhiFunctionComments("List<string> GetEmailSettings(string alias)", "SVFunctionLibrary_SVApplications_GetEmailSettings")]
        public static Dictionary<string, string> GetEmailSettings(string alias)
        {
            //  Variables
            Dictionary<string, string> settings;

            // Uses the same source switch as GetEmailSettingsWithPassword, then blanks the
            // password before returning.
            if (ViewerTagManager.IsRunning)
                settings = HelpersServiceClients.GetEmailSettings(alias);
            else
                settings = LocalHelper.GetEmailSettingsAsDictionary(alias);

            //Eliminar password para que el técnico no vea la contraseña, al la función se le volverá a agregar el password antes de usarla.
            if (settings != null)
            {
                // Only a nonempty password is overwritten with an empty string. A missing
                // "Password" key or an already-empty value is left as it is.
                if (settings.TryGetValue("Password", out string password))
                {
                    if (!string.IsNullOrEmpty(password))
                        settings["Password"] = "";
                }
            }

            // Returns null when the source returned null, and the possibly blanked dictionary
            // otherwise.
            return settings;
        }
    }
}
