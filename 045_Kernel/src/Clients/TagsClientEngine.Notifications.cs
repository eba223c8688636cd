/*
 * Wraps the tag server's notification, viewer-tag, alarm-configuration and save-history calls
 * behind methods that return a fallback value instead of throwing. Each method first asks
 * IsServerUnavailable, and only when it reports false sends one request through tagsServer and
 * maps the reply to plain lists, dictionaries, ints or bools. Every call sits in a try block whose
 * catch is empty, so a failed call yields the same fallback as an unavailable server: an empty
 * collection, null, -1 or false. The notification methods also check the group name for characters
 * in Constants.InvalidFolderChars and log an error, yet still send the request.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using ConfigSuite.RuntimeConfiguration;
using Grpc.Core;
using GrpcProto.Protos;
using Kernel.Engine;
using Kernel.Helpers;
using Kernel.Messages;
using ServiceCommonTypes;
using ServiceCommonTypes.Tags;

namespace Kernel.Clients
{
    /// <summary>
    ///     Represents the client for accessing the engine.
    /// </summary>
    public partial class TagsClientEngine : AbstractEngine
    {
        #region New

        /// <summary>
        /// Obtém as informações das configurações de Alarmes no Supervision Server
        /// </summary>
        /// <param name="groupName">Alias do grupo de notifications (Alias do Grupo de Alarmes)</param>
        public List<Dictionary<string, string>> GetNotificationInfo(string groupName)
        {
            try
            {
                // A null groupName makes Any throw ArgumentNullException here, which the empty
                // catch turns into the empty-list result.
                if (groupName.Any(c => Constants.InvalidFolderChars.Contains(c)))
                {
                    var message = string.Format(StringTable.SVTags_Exception_InvalidCharacteres, "group name",
                        "SVTags.GetNotificationInfo");
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.FunctionLibrary, message);
                }

                // The request is sent only when the server is reachable; otherwise control falls
                // through to the empty list below.
                if (!IsServerUnavailable())
                {
                    var result = tagsServer.GetNotificationsInfo(new GetNotificationsInfoRequest {GroupName = groupName});

                    // Each notification in the reply is converted by Get into its own dictionary,
                    // so the list has one entry per notification in reply order. A group with no
                    // notifications also yields an empty list, the same result as a failure.
                    return result.Notifications.Select(item => Get(item)).ToList();
                }
            }
            catch (Exception)
            {
            }

            return new List<Dictionary<string, string>>();
        }

        /// <summary>
        /// Obtém as informações de uma configuração de alarme no Supervision Server
        /// </summary>
        /// <param name="groupName">Alias para o grupo de notifications</param>
        /// <param name="notificationAlias">Alias da notification que se deseja obter as informações</param>
        public Dictionary<string, string> GetNotificationInfo(string groupName, string notificationAlias)
        {
            try
            {
                // Logging is the only effect of a bad character: the request below is still sent
                // with the unchanged name.
                if (groupName.Any(c => Constants.InvalidFolderChars.Contains(c)))
                {
                    var message = string.Format(StringTable.SVTags_Exception_InvalidCharacteres, "group name",
                        "SVTags.GetNotificationInfo");
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.FunctionLibrary, message);
                }

                if (!IsServerUnavailable())
                {
                    var result = tagsServer.GetNotificationInfo(new GetNotificationInfoRequest
                    {
                        GroupName = groupName,
                        NotificationAlias = notificationAlias
                    });

                    // Get builds the returned dictionary from the single Notification carried by
                    // the reply.
                    return Get(result.Notification);
                }
            }
            catch (Exception)
            {
            }

            // An empty dictionary stands for an unavailable server or a failed call alike, so
            // callers cannot tell these cases apart from the result.
            return new Dictionary<string, string>();
        }

        /// <summary>
        /// Cria uma nova configuração de alarme no Supervision Server
        /// </summary>
        /// <param name="groupName">Alias do grupo de notifications</param>
        /// <param name="alias">Alias para a configuração de notification</param>
        /// <param name="properties">Dicionary contendo as propriedades da notification (NOTIFICATION_PROPERTIES)</param>
        public int CreateNotification(string groupName, string alias, Dictionary<string, string> properties)
        {
            try
            {
                if (groupName.Any(c => Constants.InvalidFolderChars.Contains(c)))
                {
                    var message = string.Format(StringTable.SVTags_Exception_InvalidCharacteres, "group name",
                        "SVTags.CreateNotification");
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.FunctionLibrary, message);
                }

                if (!IsServerUnavailable())
                {
                    // The collection initializer copies every key/value pair of properties into
                    // the request's map field. The server's Error code is returned as is, while
                    // the -1 below marks an unavailable server or a thrown exception.
                    return tagsServer.CreateNotification(new CreateNotificationRequest
                    {
                        GroupName = groupName, 
                        Alias = alias,
                        Properties = {properties}
                    }).Error;
                }
            }
            catch
            {
            }

            // -1 is the failure code shared with DeleteNotification.
            return -1;
        }

        /// <summary>
        /// Deleta uma configuração de notification
        /// </summary>
        /// <param name="groupName">Alias para o grupo de notifications</param>
        /// <param name="alias">Alias da notification que se deseja deletar</param>
        public int DeleteNotification(string groupName, string alias)
        {
            try
            {
                string message;
                if (groupName.Any(c => Constants.InvalidFolderChars.Contains(c)))
                {
                    message = string.Format(StringTable.SVTags_Exception_InvalidCharacteres, "group name",
                        "SVTags.DeleteNotification");
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.FunctionLibrary, message);
                }

                if (!IsServerUnavailable())
                {
                    // Returns the reply's Error field unchanged; only the group name and alias
                    // identify the notification to remove.
                    return tagsServer.DeleteNotification(new DeleteNotificationRequest
                    {
                        GroupName = groupName, 
                        Alias = alias
                    }).Error;
                }
            }
            catch
            {
            }

            return -1;
        }

        /// <summary>
        /// Retorna a lista de Tags de Viewers  e Trends no Publisher
        /// </summary>
        public List<string> GetViewerTags(ref List<string> retentives)
        {
            try
            {
                if (!IsServerUnavailable())
                {
                    var tagsReply = tagsServer.GetViewerTags(new GetViewerTagsRequest());

                    // retentives is only appended to, never replaced, so existing entries stay and
                    // repeated calls with the same list accumulate duplicates. Passing null skips
                    // the retentive names and returns only the tags.
                    if (retentives != null)
                        retentives.AddRange(tagsReply.Retentives.ToList());

                    return tagsReply.Tags.ToList();
                }
            }
            catch
            {
            }

            // When the server is unavailable, retentives is left untouched and an empty tag list
            // is returned.
            return new List<string>();
        }

        /// <summary>
        /// Return a Document Alam Configuaration (Document.Conections.Alarm)
        /// </summary>
        public List<string> GetAlarmConfig(string docName)
        {
            try
            {
                if (!IsServerUnavailable())
                {
                    var reply = this.tagsServer.GetAlarmConfig(new GetAlarmConfigRequest {DocName = docName});

                    // Three outcomes reach the caller: a list when the reply has no error and
                    // Config is set, null when Config is null, and null again for an error reply,
                    // an unavailable server or an exception.
                    if (!reply.HasError)
                        return reply.Config == null
                            ? null
                            : reply.Config.ToList();
                }
            }
            catch (Exception e)
            {
            }

            return null;
        }

        /// <summary>
        /// Set a new Document Config Alarm (Document.Conections.Alarm)
        /// </summary>
        public bool SetAlarmConfig(string docName, int saveType, string connItem)
        {
            try
            {
                // Returns the reply's Ok flag; false is also the result when the server is
                // unavailable or the call throws.
                if (!IsServerUnavailable())
                    return this.tagsServer.SetAlarmConfig(new SetAlarmConfigRequest
                    {
                        DocName = docName,
                        SaveType = saveType,
                        ConnItem = connItem
                    }).Ok;
            }
            catch (Exception ex)
            {
            }

            return false;
        }

        /// <summary>
        /// Return Document Config History (Document.History)
        /// </summary>
        public List<string> GetSaveHist(string tagName)
        {
            try
            {
                if (!IsServerUnavailable())
                {
                    var reply = tagsServer.GetSaveHist(new GetSaveHistRequest {TagName = tagName});

                    // Follows the same pattern as GetAlarmConfig: null covers an error reply, a
                    // missing Config, an unavailable server and a thrown exception alike.
                    if (!reply.HasError)
                        return reply.Config == null
                            ? null
                            : reply.Config.ToList();
                }
            }
            catch (Exception e)
            {
            }

            return null;
        }

        /// <summary>
        /// Set Document Conng History
        /// </summary>
        public bool SetSaveHist(string tagName, bool saveAlarmHist, int daysToKeep)
        {
            // A null or empty tag name is rejected before the availability check, so no request is
            // made for it.
            if (string.IsNullOrEmpty(tagName))
                return false;

            try
            {
                // saveAlarmHist and daysToKeep are passed through without any range check here;
                // the reply's Ok flag is the only success signal.
                if (!IsServerUnavailable())
                    return tagsServer.SetSaveHist(new SetSaveHistRequest
                    {
                        TagName = tagName,
                        SaveAlarmHist = saveAlarmHist,
                        DaysToKeep = daysToKeep
                    }).Ok;
            }
            catch (Exception)
            {
            }

            return false;
        }

        #endregion

    }
}
