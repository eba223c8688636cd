using Editors;
using Kernel.Tag;
using DriverEditor;
using System.Collections.Generic;
using System.Collections.Concurrent;
using Newtonsoft.Json;
using Kernel;
using Kernel.Engine;
using DriverEditor.Objects;
using DriverEditor.Objects.Properties;
using System.IO;
using System.Threading;
using Kernel.Helpers;
using Kernel.Helpers.Drivers;

namespace DriverEngine
{
    public partial class DriverEngine : AbstractEngine
    {
        public DriverEngine() : base()
        {
            documentsByName = new Dictionary<string, DriverDocument>();
            TypeStringsByDocument = new Dictionary<DriverDocument, List<ITypeString>>();

            tagEventSubscriptions = new Dictionary<string, Dictionary<string, ITagEvent>>();

            pollTimers = new Dictionary<string, Timer>();
            typeStrings = new List<ITypeString>();
            InitializedDriverKeys = new List<string>();
            driverStatuses = new Dictionary<string, DriverStatus>();
            Timers = new Dictionary<string, Timer>();
            driverKeys = new List<string>();
            AutoReadItemsByDocument = new Dictionary<DriverDocument, List<AutoReadOnlyOnScreenItem>>();
            queuesByOwner = new Dictionary<object, System.Collections.Queue>();
            documentsByKey = new Dictionary<string, List<DriverDocument>>();
        }

        private void Cleanup()
        {
            RefreshDocuments();
        }

        private void ApplyQualityToDocumentTags(DriverDocument d, int h)
        {
            List<ITypeString> list;

            // if there are items that use the driver

            if (TypeStringsByDocument.ContainsKey(d))
            {
                // get watchlist for driver
                list = TypeStringsByDocument[d];
            }
            else
            {
                // The tag list is built once per document and cached, so tags added to typeStrings
                // later are not seen for an already cached document.
                list = d.GetTagsFromDoc(typeStrings);

                TypeStringsByDocument.Add(d, list);
            }

            foreach (var device in list)
            {
                // Only entries that are tags can carry a quality; other type strings in the list
                // are skipped.
                if (device is ITag tag)
                {
                    SetTagQuality(tag, h);
                }
            }
        }

        private void SetTagQuality(ITag d, int i)
        {
            // Skipping an unchanged quality avoids setting the value again when it already
            // matches, and a tag without a quality object is ignored.
            if (d == null || d.Quality == null || d.Quality.ValueInt == i)
            {
                return;
            }

            d.Quality.Value = i;
        }

        /// <summary>
        /// Updates the status of the driver that the tag belongs to
        /// </summary>
        /// <param name="d">The tag whose driver is updated</param>
        /// <param name="i">The id of quality property to set</param>
        private void PushTagQualityToDriver(ITag d, int i, bool o)
        {
            if (d == null)
            {
                return;
            }

            var driver = FindDocumentByTypeString(d);

            if (driver == null)
            {
                return;
            }


            // A true flag is passed on as 1 and a false flag as 2.
            UpdateDriverStatusTag(driver.GetDriverKey(), i, o ? 1 : 2, driver);

        }

        /// <summary>
        /// Updates the status tag of a driver
        /// </summary>
        /// <param name="d">The key of the driver to update</param>
        /// <param name="i">id of the quality property on the driver</param>
        private void UpdateDriverStatusTag(string d, int i, int o, IDriverAsDeviceDocument p = null)
        {
            if (driverStatuses == null)
            {
                return;
            }

            if (string.IsNullOrEmpty(d))
            {
                return;
            }

            // Both the lookup and the status update run under a lock on the status dictionary, so
            // other users of that dictionary must lock on the same instance.
            var keydevices = driverStatuses;

            // if the driver isnt found in the key devices, 
            //dont do anything - not connected as we dont know what the driver is 

            lock (keydevices)
            {
                if (driverStatuses.TryGetValue(d, out var value))
                {
                    value.UpdateStatusTag(i, o, p);
                }
            }
        }
        /// <summary>
        /// Returns null when the document is null or its channel file does not exist on disk, so
        /// callers must check for null before using the result.
        /// </summary>
        private DriverDocument GetOrCreateDocument(DriverDocument d)
        {
            if (d == null)
            {
                return null;
            }

            var channel = d.GetChannelName(true);

            if (!File.Exists(channel))
            {
                return null;
            }

            // The editor may return a document that is not a DriverDocument, in which case the
            // cast yields null.
            var drv = (d.Editor.CreateDocument(channel)) as DriverDocument;

            return drv;
        }
        private void RegisterDriverStatus(string driverkey, DriverDocument document)
        {
            DriverStatus driverDevice = null;

            if (document == null)
            {
                return;
            }

            // A document is still registered when it has no key, as long as it has a status read
            // or status write tag.
            if (string.IsNullOrEmpty(driverkey) && string.IsNullOrEmpty(document.StatusRead) && string.IsNullOrEmpty(document.StatusWrite))
            {
                return;
            }

            // dont add the same driver twice

            var key = document.GetDriverKey();

            // The dictionary is keyed by the document's own driver key, not by the key passed in,
            // so several status tags can share one DriverStatus.
            if (!driverStatuses.TryGetValue(key, out driverDevice))
            {
                driverDevice = new DriverStatus();
                driverStatuses.Add(key, driverDevice);
            }

            driverDevice.AddStatusTag(driverkey, document);
        }
    }
}
