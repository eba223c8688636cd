/*
 * Starts driver documents, turns driver failures and tag events into tag quality values and
 * per-driver status updates, and creates the engine's collections. StartDriver connects an enabled
 * document, or registers a disabled one by key and reports status -2 if that registration fails.
 * Any exception during start is logged, and every tag of the document is then given quality 8.
 * Each document's tag list is computed once and cached in typeStringsByDocument. Status objects
 * live in driverStatuses by driver key: RegisterDriverStatus creates them and UpdateDriverStatus
 * forwards events to them under a lock.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Kernel.Engine;
using Kernel;
using Editors;
using DriverEditor;
using Kernel.Messages;
using Kernel.Tag;
using Kernel.Helpers;
using DriverEditor.Objects.Properties;
using DriverEditor.Objects;
using Kernel.Helpers.Drivers;

namespace DriverEngine
{
    public partial class DriverEngine: AbstractEngine
    {
        private void StartDriver(DriverDocument doc, bool fromDriverConfig = false)
        {
            try
            {

                // No driver is started while the engine is stopping.
                if (!this.isStopping)
                {
                    if (doc.IsEnable)
                    {
                        // Driver DLLs are initialized before the connection is attempted.
                        InitializeDriversDlls(doc);
                        ConnectDriver(doc, true, fromDriverConfig);
                    }

                    else
                    {
                        String driverKey = doc.GetDriverKey();

                        // When AddDocumentToPath returns false, status -2 is sent with change kind
                        // 0 and no document.
                        if (!AddDocumentToPath(driverKey, doc))
                        {
                            this.UpdateDriverStatus(driverKey, -2, 0, null);
                        }
                    }
                }
            }

            catch (Exception ex)
            {
                String driverPath = Paths.GetParcialPath(doc.FullName);

                // Tabs in the partial path become slashes, so "A\tB" is logged as "A/B".
                if (!String.IsNullOrEmpty(driverPath))
                    driverPath = driverPath.Replace("\t", "/");

                String msg = doc.Type.ToString() + " - " + driverPath + " - " + ex.Message;

                RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, RuntimeSource.Driver, msg, ex);

                // After a failed start, each tag of the document gets quality 8.
                RegisterDocumentTags(doc, 8);
            }
        }

        private void RegisterDocumentTags(DriverDocument doc, Int32 value)
        {
            List<ITypeString> result;

            // The first call for a document computes its tags from typeStrings and caches them;
            // later calls reuse that list, even if typeStrings has changed since.
            if (!this.typeStringsByDocument.ContainsKey(doc))
            {
                result = doc.GetTagsFromDoc(this.typeStrings);
                this.typeStringsByDocument.Add(doc, result);
            }
            else
            {
                result = this.typeStringsByDocument[doc];
            }

            foreach (ITypeString item in result)
            {
                // Items that are not ITag arrive as null, and SetTagQuality skips them.
                this.SetTagQuality(item as ITag, value);
            }
        }

        private void SetTagQuality(ITag tag, int evento)
        {
            if (tag != null)
            {
                if (tag.Quality != null)
                {
                    // The quality is written only when its value differs, so an unchanged quality
                    // is not assigned again.
                    if (tag.Quality.ValueInt != evento)
                        tag.Quality.Value = evento;
                }
            }
        }

        private void NotifyDriverTag(ITagComm tag, int evento, bool dataOrChange)
        {             
            ITypeString type = tag as ITypeString;
            DriverDocument doc = null;
            if (type != null)
            {
                doc = this.FindDocumentOfTypeString(type);
            }

            // Tags that are not ITypeString, or have no owning document, cause no status update.
            if (doc != null)
            {
                // Data events map to change kind 1 and all other changes map to 2.
                int changeKind = dataOrChange ? 1 : 2;
                this.UpdateDriverStatus(doc.GetDriverKey(), evento, changeKind, doc);
            }
        }

        private void UpdateDriverStatus(String driverKey, int evento, int changeKind, IDriverAsDeviceDocument doc = null)
        {
            DriverStatus driverStatus;

            if (this.driverStatuses == null)
                return;

            if (string.IsNullOrEmpty(driverKey))
                return;

            // The lookup and update run under a lock on the dictionary, so concurrent callers
            // update statuses one at a time.
            lock (this.driverStatuses)
            {
                // Unknown keys are ignored; a status exists only after RegisterDriverStatus has
                // created it.
                if (this.driverStatuses.TryGetValue(driverKey, out driverStatus))
                {
                    driverStatus.UpdateStatusTag(evento, changeKind, doc);
                }
            }
        }

        private DriverDocument GetOrCreateDocument(DriverDocument doc)
        {
            DriverDocument result = null;

            if (doc == null)
                return null;

            // The channel name is used as a file path; if no file exists there, null is returned.
            string key = doc.GetChannelName(true);

            if (File.Exists(key))
            {
                result = doc.Editor.CreateDocument(key) as DriverDocument;
            }

            return result;
        }

        private void RegisterDriverStatus(String tagName, DriverDocument doc)
        {
            DriverStatus driverStatus;

            if (doc == null)
                return;

            // Registration is skipped only when the tag name, StatusRead and StatusWrite are all
            // empty.
            if (string.IsNullOrEmpty(tagName) && string.IsNullOrEmpty(doc.StatusRead) && string.IsNullOrEmpty(doc.StatusWrite))
                return;

            String driverKey = doc.GetDriverKey();

            // There is one DriverStatus per driver key, so documents sharing a key add their tags
            // to the same instance.
            if (!this.driverStatuses.TryGetValue(driverKey, out driverStatus))
            {
                driverStatus = new DriverStatus();
                this.driverStatuses.Add(driverKey, driverStatus);
            }
            driverStatus.AddStatusTag(tagName, doc);
        }

        public DriverEngine()
        {
            documentsByName = new Dictionary<string, DriverDocument>();
            typeStringsByDocument = new Dictionary<DriverDocument, List<ITypeString>>();
            tagEventsByName = new Dictionary<string, Dictionary<string, ITagEvent>>();
            DriverTimers = new Dictionary<string, System.Threading.Timer>();
            typeStrings = new List<ITypeString>();
            driverStatuses = new Dictionary<string, DriverStatus>();
            readOnlyItemsByDocument = new Dictionary<DriverDocument, List<AutoReadOnlyOnScreenItem>>();
            QueuesByOwner = new Dictionary<object, System.Collections.Queue>();
            DocumentsByChannel = new Dictionary<string, List<DriverDocument>>();
        }

        private void ShutdownDrivers()
        {
            // Shutdown only synchronizes the driver documents.
            this.SynchronizeDriverDocuments();
        }
    }
}
