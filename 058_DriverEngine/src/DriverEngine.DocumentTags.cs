/*
 * Applies per-document tag settings and reopens documents when a change notification arrives for
 * them. Both methods look up a DriverDocument by a normalized, forward-slash path key in
 * documentsByName and do nothing when no document matches. ConfigureDocumentTags handles three
 * cases in order: trigger tags, timed read refresh, then write-side tag-change subscriptions
 * through comm groups.
 */
using System;
using System.Collections.Generic;
using Editors;
using DriverEditor;
using Kernel.Engine;
using Kernel;
using Kernel.Tag;
using Kernel.Helpers;
namespace DriverEngine
{
    public partial class DriverEngine : AbstractEngine
    {
        private void ConfigureDocumentTags(string name, string path, bool isRead, bool enabled, bool isTrigger, string value)
        {
            int iRefreshTime;

            // Joins DriverPath, path and name, then turns backslashes into slashes so the key
            // matches the documentsByName keys.
            path = Paths.GetFullNameFromPath(Paths.FormPath(Paths.DriverPath, Paths.FormPath(path, name))).Replace('\\', '/');

            DriverDocument doc = null;
            if (documentsByName.ContainsKey(path))
            {
                doc = documentsByName[path];
            }

            if (doc is null)
            {
                return;
            }

            if (isTrigger)
            {
                if (isRead)
                {
                    doc.IsTriggerRead = enabled;
                    // Disabling clears the stored trigger text to an empty string.
                    doc.TriggerRead = enabled ? value : "";
                }
                else
                {
                    doc.IsTriggerWrite = enabled;
                    doc.TriggerWrite = enabled ? value : "";
                }

                // The subscription call carries the enabled flag and runs only when value has
                // text, so an empty value just updates the flags.
                if (!string.IsNullOrEmpty(value))
                {
                    doc.SubscribeTag(this, enabled, tagEventsByName, value, isRead ? "Read" : "Write", -1, -1, -1, -1);
                }
                return;
            }

            if (isRead)
            {
                // Stopping first keeps a re-enabled refresh from running under its old schedule;
                // disabling also stops it.
                if (doc.IsRefreshTimeRead || !enabled)
                {
                    StopRefresh(doc);
                }

                doc.IsRefreshTimeRead = enabled;
                // For example, "500" sets RefreshTime to 500, while a non-numeric value keeps the
                // earlier time.
                if (int.TryParse(value, out iRefreshTime))
                {
                    doc.RefreshTime = iRefreshTime;
                }

                if (enabled)
                {
                    ScheduleRefresh(doc);
                }
                return;
            }

            // Only write-side settings that are not triggers reach this point.
            doc.IsTagChanged = enabled;

            // Documents with no registered type strings keep the flag but subscribe nothing.
            if (!typeStringsByDocument.ContainsKey(doc))
            {
                return;
            }

            name = Paths.GetParcialPath(doc.FullName);
            if (!string.IsNullOrEmpty(name))
            {
                // Tabs in the partial path become slashes to form the comm group name.
                name = name.Replace("\t", "/");
            }

            foreach (var t in typeStringsByDocument[doc])
            {
                SubscribeCommGroup(doc, t, name, enabled, -1);
            }
        }

        private void NotifyDocumentChanged(string doc, string path, Dictionary<string, string> values)
        {
            string full = Paths.GetFullNameFromPath(Paths.FormPath(Paths.DriverPath, Paths.FormPath(path, doc)))
                               .Replace('\\', '/');

            DriverDocument target = null;
            if (documentsByName.ContainsKey(full))
            {
                target = documentsByName[full];
            }

            if (target != null)
            {
                // Reopens using the document's own Name together with the caller's path.
                OpenDocument(target.Name, path);
            }
        }
    }
}
