/*
 * Manages automatic reading for driver documents by calling an external driver library through
 * reflection. IsAutoReadEnabled decides whether a document qualifies: either its driver key is
 * already queued, or its JSON definition names a property whose value matches and its AUTOREAD
 * property is true. InvokeInitializeAutoRead builds the item collection the library expects and
 * passes the configuration, refresh time and on-screen flag. It then records the driver key in
 * QueuedDriverKeys, which later lets IsAutoReadEnabled return true without reading the JSON again.
 * CheckAutoReadOnlyOnScreen and UpdateAutoRead keep a read flag for each tag and forward it to the
 * library's UpdateAutoRead.
 */
using Editors;
using System;
using System.Collections.Generic;
using Kernel.Engine;
using Newtonsoft.Json.Linq;

using Kernel.Tag;
using System.Runtime.Loader;
using Kernel;
using DriverEditor;
using DriverEditor.Objects;
using DriverEditor.Objects.Properties;
using ConfigSuite;
using System.Linq;
using System.Reflection;
using System.Security;
using Kernel.Helpers;
using Kernel.Helpers.Drivers;

namespace DriverEngine
{
    public partial class DriverEngine : AbstractEngine
    {
        /// <summary>
        /// Returns false for a null document. A queued driver key returns true at once, so after
        /// initialization the JSON file is not consulted.
        /// </summary>
        private bool IsAutoReadEnabled(DriverDocument d)
        {
            bool result = false;

            if (d == null)
                return result;

            if (QueuedDriverKeys.Contains(d.GetDriverKey()))
            {
                result = true;
                return result;
            }

            JObject jDoc = JsonHelper.GetJsonDoc(d.FullName);

            // The pair holds a property name (Item1) and its accepted values (Item2). A null pair
            // means there is no auto-read rule, so the result stays false.
            var vAutoRead = JsonHelper.GetAutoReadDictionary(jDoc);
            if (vAutoRead != null)
            {
                var drvProperty = d.PropsDocument.FirstOrDefault(x => x.Name == vAutoRead.Item1);
                // Values match case-insensitively, so a property holding "tcp" qualifies when the
                // list contains "TCP".
                if (drvProperty != null && vAutoRead.Item2.Contains(drvProperty.Value, StringComparer.OrdinalIgnoreCase))
                {
                    // Name and value are both compared in upper case, so "AutoRead" set to "True"
                    // enables it. Any other value, or a missing or null property, leaves the
                    // result false.
                    var drvAutoRead = d.PropsDocument.FirstOrDefault(x => x.Name.ToUpper() == "AUTOREAD");
                    if (drvAutoRead != null && drvAutoRead.Value != null)
                    {
                        if (drvAutoRead.Value.ToUpper() == "TRUE")
                        {
                            result = true;
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Returns the library's result, or null when there is no library, no InitializeAutoRead
        /// method, or no item list for this document.
        /// </summary>
        private object InvokeInitializeAutoRead(DriverDocument d, DriverExternDll i)
        {
            object result = null;

            if (i != null)
            {
                // A MethodInfo that is found is cached on the library wrapper, so later calls skip
                // the reflection lookup.
                var methodInit = i.InitializeAutoRead;

                if (methodInit == null)
                {
                    methodInit = i.RuntimeInstance.GetType().GetMethod("InitializeAutoRead");

                    i.InitializeAutoRead = methodInit;
                }

                if (methodInit != null)
                {
                    if (i.DriverItemsDic.TryGetValue(d, out var list))
                    {
                        // The second parameter of the library's InitializeAutoRead fixes the
                        // collection type; if that type cannot be created or is not a list, a List
                        // of its element type is built instead, so items are always added through
                        // IList.
                        var parType = methodInit.GetParameters()[1].ParameterType;

                        // For example, a List<Tag> parameter is created directly. An
                        // IEnumerable<Tag> parameter is an abstract interface type, so it falls
                        // back to List<Tag>. A non-generic abstract type falls back to
                        // List<object>.
                        object driverItems = !parType.IsAbstract && parType.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(parType) : null;
                        if (!(driverItems is System.Collections.IList))
                        {
                            var elementType = parType.IsGenericType && parType.GetGenericArguments().Length == 1 ? parType.GetGenericArguments()[0] : typeof(object);
                            driverItems = (System.Collections.IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(elementType));
                        }

                        foreach (var item in list)
                        {
                            ((System.Collections.IList)driverItems).Add(item);
                        }

                        // Runs before the library is invoked, so the per-tag read flags are reset
                        // before auto-read starts.
                        if (d.ReadOnlyOnScreen)
                        {
                            CheckAutoReadOnlyOnScreen(d);
                        }

                        // The argument order must match the library's signature: the configuration
                        // for this document's name, the items, the refresh time, then the
                        // on-screen flag.
                        object[] parameters = new object[] { i.ConfigurationInstance[d.Name], driverItems, d.RefreshTime, d.ReadOnlyOnScreen };
                        result = methodInit.Invoke(i.RuntimeInstance, parameters);

                        string driverKey = d.GetDriverKey();
                        // The key is queued only after Invoke returns, so a call that throws
                        // leaves it unqueued. The check keeps the list free of duplicates.
                        if (!QueuedDriverKeys.Contains(driverKey))
                        {
                            QueuedDriverKeys.Add(driverKey);
                        }
                    }
                }
            }

            return result;
        }

        private void CheckAutoReadOnlyOnScreen(DriverDocument d)
        {
            List<AutoReadOnlyOnScreenItem> list;
            List<ITypeString> items;

            // Does nothing when the document has no type strings. The dictionary is created lazily
            // on first use.
            if (!this.typeStringsByDocument.TryGetValue(d, out items))
            {
                return;
            }
            if (this.readOnlyItemsByDocument == null)
            {
                this.readOnlyItemsByDocument = new Dictionary<DriverDocument, List<AutoReadOnlyOnScreenItem>>();
            }
            if (!this.readOnlyItemsByDocument.TryGetValue(d, out list))
            {
                list = new List<AutoReadOnlyOnScreenItem>();
                this.readOnlyItemsByDocument.Add(d, list);
            }
            // Only entries that are tags are tracked. Each tag keeps a single entry that is reused
            // across calls, and its CanRead is reset to false.
            foreach (ITypeString item in items)
            {
                ITag tgCurrent = item as ITag;
                if (tgCurrent == null)
                {
                    continue;
                }
                AutoReadOnlyOnScreenItem readItem = list.FirstOrDefault<AutoReadOnlyOnScreenItem>((AutoReadOnlyOnScreenItem ross) => ross.Tag == tgCurrent);
                if (readItem == null)
                {
                    readItem = new AutoReadOnlyOnScreenItem();
                    readItem.Tag = tgCurrent;
                    list.Add(readItem);
                }
                readItem.CanRead = false;
            }
            this.CheckAutoReadOnlyOnScreenAsync(d);
        }

        private void UpdateAutoRead(DriverDocument doc, AutoReadOnlyOnScreenItem item)
        {
            // Returns silently when no library is registered under the driver key or the document
            // has no item list.
            string str = doc.GetDriverKey();
            DriverExternDll dictItem;
            if (this.externDlls.TryGetValue(str, out dictItem))
            {
                if (!dictItem.DriverItemsDic.TryGetValue(doc, out List<object> values))
                {
                    return;
                }
                if (dictItem.UpdateAutoRead == null)
                {
                    dictItem.UpdateAutoRead = dictItem.RuntimeInstance.GetType().GetMethod("UpdateAutoRead");
                }
                if (dictItem.UpdateAutoRead != null)
                {
                    object obj = null;
                    // Picks the first driver item whose tag list contains this tag. If no item
                    // matches, obj stays null and the library is still called with null.
                    foreach (object current in values)
                    {
                        if (this.tagsByItem.TryGetValue(current, out List<ITag> publicTags) && publicTags.Contains(item.Tag))
                        {
                            obj = current;
                            break;
                        }
                    }
                    object[] args = new object[]
                    {
                    obj,
                    item.CanRead
                    };
                    dictItem.UpdateAutoRead.Invoke(dictItem.RuntimeInstance, args);
                }
            }
        }
    }
}
