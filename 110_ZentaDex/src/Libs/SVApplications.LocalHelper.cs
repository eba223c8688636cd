/*
 * Manages the project's stored e-mail and WhatsApp sender settings through static helpers that act
 * on the shared ProjectSettingsHandler.Emails and ProjectSettingsHandler.WhatsApps lists. Each
 * list has helpers to list aliases, find one entry by alias and flatten it to a string dictionary,
 * create or update an entry from such a dictionary, and delete an entry. Aliases are matched
 * case-insensitively everywhere. Create and delete calls report results as integer codes (0 for
 * success) and log an error before each failing code. Only successful writes call
 * ProjectSettingsHandler.saveProjectSettings to persist the changed list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ConfigSuite;
using ConfigSuite.Internationalization;
using ConfigSuite.Notifications;
using ConfigSuite.ProjectSettings;

using KernelHelpers = Kernel.Helpers;

namespace ZentaDex.Libs
{
    public abstract partial class SVApplications
    {
        /// <summary>
        /// Returns the running program's ProcessGuid from RuntimeConfiguration as a string, so
        /// callers get text rather than the raw value.
        /// </summary>
        [PhiFunctionComments("string GetCurrentId()", "SVFunctionLibrary_SVApplications_GetCurrentId")]
        public static string GetCurrentId()
        {
            return RuntimeConfiguration.Program.ProcessGuid.ToString();
        }

        public partial class LocalHelper
        {
            #region UserMade.E-Mail
            /// <summary>
            /// Builds a new list of every stored alias, in the order of
            /// ProjectSettingsHandler.Emails; an empty settings list gives an empty list, not null.
            /// </summary>
            public static List<string> GetEmailList()
            {
                return ProjectSettingsHandler.Emails.Select(a => a.Alias).ToList();
            }

            /// <summary>
            /// Returns the first entry whose alias equals the argument ignoring case, or null when
            /// none does; callers must check for null.
            /// </summary>
            public static EmailSetting GetEmailSettings(string alias)
            {
                return ProjectSettingsHandler.Emails.FirstOrDefault(a => a.Alias.Equals(alias, StringComparison.OrdinalIgnoreCase));
            }

            /// <summary>
            /// Flattens one entry into six string values under a case-insensitive dictionary, with
            /// the port turned into text; the SmtpHost and SmtpPort keys are the short names that
            /// CreateEmail maps back onto SmtpClientHost and SmtpClientPort.
            /// </summary>
            public static Dictionary<string, string> GetEmailSettingsAsDictionary(string alias)
            {
                EmailSetting emailAddress = GetEmailSettings(alias);
                // An unknown alias is logged as an error and yields null rather than an empty
                // dictionary.
                if (emailAddress == null)
                {
                    string message = string.Format(StringTable.Notification_Email_NotFound, alias);
                    KernelHelpers.RuntimeLogger.Log(LogLevel.MessageSeverity.Error, Kernel.Messages.RuntimeSource.FunctionLibrary, message);
                    return null;
                }
                return new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
                {
                    { "Alias", emailAddress.Alias },
                    { "Email", emailAddress.Email },
                    { "Password", emailAddress.Password },
                    { "DisplayName", emailAddress.DisplayName },
                    { "SmtpHost", emailAddress.SmtpClientHost },
                    { "SmtpPort", emailAddress.SmtpClientPort.ToString() }
                };
            }

            /// <summary>
            /// Creates a new entry or updates an existing one from a key/value map, returning 0 on
            /// success, 1 for an empty alias, 2 for an empty address, 3 for a new entry without an
            /// address, 4 for an address over 254 characters, 5 for a bad address format, 6 for an
            /// unknown or unsupported property, 7 for a non-numeric integer and 8 for an alias
            /// already taken.
            /// </summary>
            public static int CreateEmail(string alias, Dictionary<string, string> properties)
            {
                if (string.IsNullOrEmpty(alias))
                {
                    KernelHelpers.RuntimeLogger.Log(LogLevel.MessageSeverity.Error, Kernel.Messages.RuntimeSource.FunctionLibrary, StringTable.Notification_Email_EmptyAlias);
                    return 1;
                }
                EmailSetting emailSetting = ProjectSettingsHandler.Emails.FirstOrDefault(x => x.Alias.Equals(alias, StringComparison.OrdinalIgnoreCase));
                int index;
                // index -1 marks a new entry; it drives the "address required" checks and the
                // final choice between Add and replacing the slot.
                if (emailSetting == null)
                {
                    index = -1;
                    emailSetting = new EmailSetting()
                    {
                        Alias = alias
                    };
                }
                else
                {
                    // The position is taken before editing so that the edited object can be
                    // written back into the same slot once every check passes; edits go to the
                    // object returned by Clone.
                    index = ProjectSettingsHandler.Emails.IndexOf(emailSetting);
                    emailSetting = (EmailSetting)emailSetting.Clone();
                }
                if (properties != null && properties.Count > 0)
                {
                    // Re-keying with an ignore-case comparer lets callers write "email" or
                    // "EMAIL"; it throws if two keys differ only by case, and when no copy is made
                    // the Remove calls below change the caller's own dictionary.
                    if (!Equals(properties.Comparer, StringComparer.OrdinalIgnoreCase))
                        properties = new Dictionary<string, string>(properties, StringComparer.OrdinalIgnoreCase);
                    if (properties.TryGetValue(nameof(EmailSetting.Email), out string newEmail))
                    {
                        var emailValidator = new System.ComponentModel.DataAnnotations.EmailAddressAttribute();
                        if (newEmail != null)
                            newEmail = newEmail.Trim();
                        if (string.IsNullOrEmpty(newEmail))
                        { KernelHelpers.RuntimeLogger.Log(LogLevel.MessageSeverity.Error, Kernel.Messages.RuntimeSource.FunctionLibrary, StringTable.Notification_Email_EmptyEmail);  return 2; }
                        else if (newEmail.Length > 254)
                        { var message = string.Format(StringTable.Notification_Email_MaxEmailLength, 254); KernelHelpers.RuntimeLogger.Log(LogLevel.MessageSeverity.Error, Kernel.Messages.RuntimeSource.FunctionLibrary, message); return 4; }
                        else if (!emailValidator.IsValid(newEmail))
                        { KernelHelpers.RuntimeLogger.Log(LogLevel.MessageSeverity.Error, Kernel.Messages.RuntimeSource.FunctionLibrary, StringTable.Notification_Email_InvalidFormat); return 5; }
                        emailSetting.Email = newEmail;
                        // Removing the key stops the loop below from overwriting the trimmed,
                        // checked address with the raw value.
                        properties.Remove(nameof(EmailSetting.Email));
                    }
                    else if (index == -1)
                    { KernelHelpers.RuntimeLogger.Log(LogLevel.MessageSeverity.Error, Kernel.Messages.RuntimeSource.FunctionLibrary, StringTable.Notification_Email_UndefinedEmail); return 3; }

                    // Renaming is checked only when the new alias differs ignoring case, so a
                    // case-only change such as "work" to "Work" passes; the Alias key stays in the
                    // map and the loop below assigns it.
                    if (properties.TryGetValue(nameof(EmailSetting.Alias), out string newAlias) &&
                        !newAlias.Equals(alias, StringComparison.OrdinalIgnoreCase))
                    {
                        if (string.IsNullOrEmpty(newAlias))
                        { KernelHelpers.RuntimeLogger.Log(LogLevel.MessageSeverity.Error, Kernel.Messages.RuntimeSource.FunctionLibrary, StringTable.Notification_Email_EmptyAlias); return 1; }
                        else if (ProjectSettingsHandler.Emails.FirstOrDefault(x => x.Alias.Equals(newAlias, StringComparison.OrdinalIgnoreCase)) != null)
                        { var message = string.Format(StringTable.Notification_Email_DuplicatedAlias, newAlias); KernelHelpers.RuntimeLogger.Log(LogLevel.MessageSeverity.Error, Kernel.Messages.RuntimeSource.FunctionLibrary, message); return 8; }
                    }

                    // SmtpHost is accepted as a short name for SmtpClientHost; if both keys are
                    // present, the SmtpClientHost value wins and SmtpHost is dropped.
                    if (properties.TryGetValue("SmtpHost", out string smtpHost))
                    {
                        properties.Remove("SmtpHost");
                        if (!properties.Keys.Contains(nameof(EmailSetting.SmtpClientHost)))
                        {
                            properties.Add(nameof(EmailSetting.SmtpClientHost), smtpHost);
                        }
                    }
                    // The same mapping for the port: "SmtpPort" becomes SmtpClientPort unless that
                    // key is already given.
                    if (properties.TryGetValue("SmtpPort", out string smtpPort))
                    {
                        properties.Remove("SmtpPort");
                        if (!properties.Keys.Contains(nameof(EmailSetting.SmtpClientPort)))
                        {
                            properties.Add(nameof(EmailSetting.SmtpClientPort), smtpPort);
                        }
                    }
                    // An empty port string resets to EmailSetting.DefaultSmtpClientPort and is
                    // removed, because int.TryParse on "" would otherwise fail and return 7; for
                    // example {"SmtpPort": ""} becomes the default port.
                    if (properties.TryGetValue(nameof(EmailSetting.SmtpClientPort), out string smtpClientPort) && string.IsNullOrEmpty(smtpClientPort))
                    {
                        emailSetting.SmtpClientPort = EmailSetting.DefaultSmtpClientPort;
                        properties.Remove(nameof(EmailSetting.SmtpClientPort));
                    }

                    // Remaining keys are matched to public instance properties ignoring case, so
                    // "displayname" reaches DisplayName.
                    BindingFlags bFlags = BindingFlags.IgnoreCase | BindingFlags.Instance | BindingFlags.Public;
                    foreach (var property in properties)
                    {
                        // Only string and int properties can be set; the first key with no
                        // property or another type stops the call with 6, and keys processed
                        // earlier have only touched the edited object, not the stored list.
                        var pBinder = emailSetting.GetType().GetProperty(property.Key, bFlags);
                        if (pBinder == null)
                        { var message = string.Format(StringTable.Notification_Email_InvalidProperty, property.Key); KernelHelpers.RuntimeLogger.Log(LogLevel.MessageSeverity.Error, Kernel.Messages.RuntimeSource.FunctionLibrary, message); return 6; }
                        else if (pBinder.PropertyType == typeof(string))
                            pBinder.SetValue(emailSetting, property.Value);
                        else if (pBinder.PropertyType == typeof(int))
                        {
                            // A value such as "587" parses to 587; "abc" or "" fails here with
                            // code 7.
                            if (!int.TryParse(property.Value, out int intValue))
                            { var message = string.Format(StringTable.Notification_Email_InvalidPropertyValue, property.Key); KernelHelpers.RuntimeLogger.Log(LogLevel.MessageSeverity.Error, Kernel.Messages.RuntimeSource.FunctionLibrary, message); return 7; }
                            pBinder.SetValue(emailSetting, intValue);
                        }
                        else
                        { var message = string.Format(StringTable.Notification_Email_InvalidProperty, property.Key); KernelHelpers.RuntimeLogger.Log(LogLevel.MessageSeverity.Error, Kernel.Messages.RuntimeSource.FunctionLibrary, message); return 6; }
                    }
                }
                else if (index == -1)
                { KernelHelpers.RuntimeLogger.Log(LogLevel.MessageSeverity.Error, Kernel.Messages.RuntimeSource.FunctionLibrary, StringTable.Notification_Email_UndefinedEmail); return 3; }

                // Reached only after every check above has passed, so failures leave the stored
                // list as it was; an existing entry called with a null or empty map is written
                // back unchanged and saved.
                if (index == -1)
                    ProjectSettingsHandler.Emails.Add(emailSetting);
                else
                    ProjectSettingsHandler.Emails[index] = emailSetting;

                // Persists the whole settings set after the list change; returning 0 assumes this
                // call does not throw.
                ProjectSettingsHandler.saveProjectSettings();
                return 0;
            }

            /// <summary>
            /// Returns 0 after removing and saving, 1 for an empty alias and 2 when no entry
            /// matches; settings are saved only when something was removed.
            /// </summary>
            public static int DeleteEmail(string alias)
            {
                if (string.IsNullOrEmpty(alias))
                { KernelHelpers.RuntimeLogger.Log(LogLevel.MessageSeverity.Error, Kernel.Messages.RuntimeSource.FunctionLibrary, StringTable.Notification_Email_EmptyAlias); return 1; }
                // Only the first case-insensitive match is removed, so if two stored aliases
                // differ only by case, one remains.
                EmailSetting email = ProjectSettingsHandler.Emails.FirstOrDefault(a => a.Alias.Equals(alias, StringComparison.OrdinalIgnoreCase));
                if (email != null)
                {
                    ProjectSettingsHandler.Emails.Remove(email);
                    ProjectSettingsHandler.saveProjectSettings();
                    return 0;
                }
                var message = string.Format(ConfigSuite.Internationalization.StringTable.Notification_Email_NotFound, alias);
                KernelHelpers.RuntimeLogger.Log(LogLevel.MessageSeverity.Error, Kernel.Messages.RuntimeSource.FunctionLibrary, message);
                return 2;
            }
            #endregion

            #region UserMade.WhatsApp
            /// <summary>
            /// Returns a new list of the WhatsApp aliases in stored order, empty when none exist.
            /// </summary>
            public static List<string> GetWhatsAppList()
            {
                return ProjectSettingsHandler.WhatsApps.Select(a => a.Alias).ToList();
            }

            /// <summary>
            /// Looks up the first WhatsApp entry whose alias matches ignoring case; null when
            /// absent.
            /// </summary>
            public static WhatsAppSetting GetWhatsAppSettings(string alias)
            {
                return ProjectSettingsHandler.WhatsApps.FirstOrDefault(a => a.Alias.Equals(alias, StringComparison.OrdinalIgnoreCase));
            }

            /// <summary>
            /// Flattens a WhatsApp entry to four strings; the Phone property appears under
            /// "PhoneNumber", the key CreateWhatsApp reads and checks.
            /// </summary>
            public static Dictionary<string, string> GetWhatsAppSettingsAsDictionary(string alias)
            {
                WhatsAppSetting whatsAppSetting = GetWhatsAppSettings(alias);
                // A missing alias is logged and gives null.
                if (whatsAppSetting == null)
                {
                    var message = string.Format(ConfigSuite.Internationalization.StringTable.Notification_Email_NotFound, alias);
                    KernelHelpers.RuntimeLogger.Log(LogLevel.MessageSeverity.Error, Kernel.Messages.RuntimeSource.FunctionLibrary, message);
                    return null;
                }
                return new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
                {
                    { "Alias", whatsAppSetting.Alias },
                    { "PhoneNumber", whatsAppSetting.Phone },
                    { "TwilioAccountSID", whatsAppSetting.TwilioAccountSID },
                    { "TwilioAuthToken", whatsAppSetting.TwilioAuthToken },
                };
            }

            /// <summary>
            /// Creates or updates a WhatsApp entry, returning 0 on success, 1 for an empty alias, 2
            /// for an empty number, 3 for a new entry without a number, 4 for a number the
            /// TwilioPhoneNumber pattern rejects, 5 for an unknown or non-string property and 6 for
            /// an alias already taken.
            /// </summary>
            public static int CreateWhatsApp(string alias, Dictionary<string, string> properties)
            {
                if (string.IsNullOrEmpty(alias))
                { KernelHelpers.RuntimeLogger.Log(LogLevel.MessageSeverity.Error, Kernel.Messages.RuntimeSource.FunctionLibrary, StringTable.Notification_WhatsApp_EmptyAlias); return 1; }
                WhatsAppSetting whatsAppSetting = ProjectSettingsHandler.WhatsApps.FirstOrDefault(x => x.Alias.Equals(alias, StringComparison.OrdinalIgnoreCase));
                int index;
                // As in CreateEmail, -1 marks a new entry and the existing entry's position is
                // kept so the edited object can replace it at the end.
                if (whatsAppSetting == null)
                {
                    whatsAppSetting = new WhatsAppSetting()
                    {
                        Alias = alias
                    };
                    index = -1;
                }
                else
                {
                    index = ProjectSettingsHandler.WhatsApps.IndexOf(whatsAppSetting);
                    whatsAppSetting = (WhatsAppSetting)whatsAppSetting.Clone();
                }
                if (properties != null && properties.Count > 0)
                {
                    // Keys are made case-insensitive the same way as in CreateEmail, with the same
                    // throw on keys that differ only by case.
                    if (!Equals(properties.Comparer, StringComparer.OrdinalIgnoreCase))
                        properties = new Dictionary<string, string>(properties, StringComparer.OrdinalIgnoreCase);
                    // The number is trimmed, tested against the shared TwilioPhoneNumber
                    // expression, stored on Phone and removed from the map so the loop never sees
                    // the "PhoneNumber" key, which names no property.
                    if (properties.TryGetValue("PhoneNumber", out string number))
                    {
                        var phoneValidator = Kernel.Helpers.RegularExpressions.TwilioPhoneNumber;
                        if (number != null)
                            number = number.Trim();
                        if (string.IsNullOrEmpty(number))
                        { KernelHelpers.RuntimeLogger.Log(LogLevel.MessageSeverity.Error, Kernel.Messages.RuntimeSource.FunctionLibrary, StringTable.Notification_WhatsApp_EmptyNumber); return 2; }
                        else if (!phoneValidator.IsMatch(number))
                        { KernelHelpers.RuntimeLogger.Log(LogLevel.MessageSeverity.Error, Kernel.Messages.RuntimeSource.FunctionLibrary, StringTable.Notification_WhatsApp_InvalidNumber); return 4; }
                        whatsAppSetting.Phone = number;
                        properties.Remove("PhoneNumber");
                    }
                    else if (index == -1)
                    { KernelHelpers.RuntimeLogger.Log(LogLevel.MessageSeverity.Error, Kernel.Messages.RuntimeSource.FunctionLibrary, StringTable.Notification_WhatsApp_UndefinedNumber); return 3; }

                    // As in the e-mail path, an empty new alias is rejected before it can reach
                    // the reflection loop and be stored.
                    if (properties.TryGetValue(nameof(WhatsAppSetting.Alias), out string aliasValue) && string.IsNullOrEmpty(aliasValue))
                    { KernelHelpers.RuntimeLogger.Log(LogLevel.MessageSeverity.Error, Kernel.Messages.RuntimeSource.FunctionLibrary, StringTable.Notification_WhatsApp_EmptyAlias); return 1; }
                    // Only a real rename is checked against other entries; keeping the same alias
                    // ignoring case never counts as a duplicate.
                    if (properties.TryGetValue(nameof(WhatsAppSetting.Alias), out string newAlias) &&
                        !string.Equals(newAlias, alias, StringComparison.OrdinalIgnoreCase) &&
                        ProjectSettingsHandler.WhatsApps.FirstOrDefault(x => x.Alias.Equals(newAlias, StringComparison.OrdinalIgnoreCase)) != null)
                    {
                        var message = string.Format(StringTable.Notification_WhatsApp_DuplicatedAlias, newAlias); KernelHelpers.RuntimeLogger.Log(LogLevel.MessageSeverity.Error, Kernel.Messages.RuntimeSource.FunctionLibrary, message); return 6;
                    }
                    // Unlike the e-mail path, every remaining property must be a string; any other
                    // type, or a name with no public property, returns 5.
                    BindingFlags bFlags = BindingFlags.IgnoreCase | BindingFlags.Instance | BindingFlags.Public;
                    foreach (var property in properties)
                    {
                        var pBinder = whatsAppSetting.GetType().GetProperty(property.Key, bFlags);
                        if (pBinder == null)
                        { var message = string.Format(StringTable.Notification_WhatsApp_InvalidProperty, property.Key); KernelHelpers.RuntimeLogger.Log(LogLevel.MessageSeverity.Error, Kernel.Messages.RuntimeSource.FunctionLibrary, message); return 5; }
                        else if (pBinder.PropertyType == typeof(string))
                            pBinder.SetValue(whatsAppSetting, property.Value);
                        else
                        { var message = string.Format(StringTable.Notification_WhatsApp_InvalidProperty, property.Key); KernelHelpers.RuntimeLogger.Log(LogLevel.MessageSeverity.Error, Kernel.Messages.RuntimeSource.FunctionLibrary, message); return 5; }
                    }
                }
                else if (index == -1)
                { KernelHelpers.RuntimeLogger.Log(LogLevel.MessageSeverity.Error, Kernel.Messages.RuntimeSource.FunctionLibrary, StringTable.Notification_WhatsApp_UndefinedNumber); return 3; }

                // Reached only after all checks succeed, so a failed call leaves
                // ProjectSettingsHandler.WhatsApps unchanged.
                if (index == -1)
                    ProjectSettingsHandler.WhatsApps.Add(whatsAppSetting);
                else
                    ProjectSettingsHandler.WhatsApps[index] = whatsAppSetting;

                ProjectSettingsHandler.saveProjectSettings();
                return 0;
            }

            /// <summary>
            /// Mirrors DeleteEmail: 0 after removing and saving, 1 for an empty alias, 2 when no
            /// entry matches, with fixed English log messages.
            /// </summary>
            public static int DeleteWhatsApp(string alias)
            {
                if (string.IsNullOrEmpty(alias))
                { KernelHelpers.RuntimeLogger.Log(LogLevel.MessageSeverity.Error, Kernel.Messages.RuntimeSource.FunctionLibrary, "WhatsApp alias can't be empty"); return 1; }
                // Removes only the first alias that matches ignoring case; nothing is saved when
                // there is no match.
                WhatsAppSetting whatsAppSetting = ProjectSettingsHandler.WhatsApps.FirstOrDefault(a => a.Alias.Equals(alias, StringComparison.OrdinalIgnoreCase));
                if (whatsAppSetting != null)
                {
                    ProjectSettingsHandler.WhatsApps.Remove(whatsAppSetting);
                    ProjectSettingsHandler.saveProjectSettings();
                    return 0;
                }
                var message = string.Format("WhatsApp with alias '{0}' doesn't exist", alias);
                KernelHelpers.RuntimeLogger.Log(LogLevel.MessageSeverity.Error, Kernel.Messages.RuntimeSource.FunctionLibrary, message);
                return 2;
            }
            #endregion
        }
    }
}
