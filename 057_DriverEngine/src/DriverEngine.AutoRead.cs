/*
 * Sets up and refreshes automatic reading for driver documents whose runtime object lives in an
 * external assembly, calling its InitializeAutoRead and UpdateAutoRead methods through reflection.
 * IsAutoReadEnabled decides whether a document qualifies: either its driver key is already in
 * InitializedDriverKeys, or its JSON configuration names an address property whose value is
 * allowed and its "auto-refresh" property is true. InvokeInitializeAutoRead builds the item-list
 * argument and, for read-only-on-screen documents, first prepares per-tag tracking through
 * BuildAutoReadItems. It then invokes the runtime and records the driver key. UpdateAutoRead later
 * passes one tracked tag's driver item and its CanRead flag back to the same runtime.
 */
using ConfigSuite;
using Kernel;
using Kernel.Engine;
using Kernel.Helpers;
using Kernel.Helpers.Drivers;
using Kernel.Tag;
using Newtonsoft.Json.Linq;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DriverEditor;
using DriverEditor.Objects;
using DriverEditor.Objects.Properties;

namespace DriverEngine
{
    public partial class DriverEngine : AbstractEngine
    {
        private bool IsAutoReadEnabled(DriverDocument d)
        {
            bool found = false;

            if (d != null)
            {
                // An already initialized driver key short-circuits the check, so the JSON file is
                // not read again for that driver.
                if (InitializedDriverKeys.Contains(d.GetDriverKey()))
                {
                    found = true;
                }
                else
                {
                    JObject driverConfig = JsonHelper.GetJsonDoc(d.FullName);
                    // Item1 is the name of the address property and Item2 the address values that
                    // allow auto-read; a null result means the driver configuration defines no
                    // auto-read.
                    var item = JsonHelper.GetAutoReadDictionary(driverConfig);
                    if (item != null)
                    {
                        var addressProp = d.PropsDocument.FirstOrDefault(p => string.Equals(p.Name, item.Item1, StringComparison.OrdinalIgnoreCase));

                        // Both the property name lookup and the value match ignore case.
                        if (addressProp != null && item.Item2.Contains(addressProp.Value, StringComparer.OrdinalIgnoreCase))
                        {
                            var value = d.PropsDocument.FirstOrDefault(p => string.Equals(p.Name, "auto-refresh", StringComparison.OrdinalIgnoreCase));

                            // "true", "True" and "TRUE" all enable auto-refresh; a missing
                            // property, a null value or any other text leaves it off.
                            if (value != null && value.Value?.ToUpper() == "TRUE")
                            {
                                found = true;
                            }
                        }
                    }
                }
            }
            return found;
        }

        private object InvokeInitializeAutoRead(DriverDocument d, DriverExternDll driverExternDll)
        {
            object o = null;

            if (driverExternDll != null)
            {
                var method = driverExternDll.InitializeAutoRead;
                if (method == null)
                {
                    // The method is looked up by name only once and cached on the DriverExternDll.
                    // If the runtime type has no such public method it stays null and nothing is
                    // invoked.
                    method = driverExternDll.RuntimeInstance.GetType().GetMethod("InitializeAutoRead");

                    driverExternDll.InitializeAutoRead = method;
                }

                List<object> tvalues;
                if (method != null && driverExternDll.DriverItemsDic.TryGetValue(d, out tvalues))
                {
                    // The reflected method must declare at least two parameters; the second one
                    // receives the driver item list.
                    var parameterType = method.GetParameters()[1].ParameterType;
                    // A concrete type with a parameterless constructor, such as List<string>, is
                    // created directly. An interface such as IList<object> is abstract, so l stays
                    // null and the fallback below builds a List<object>.
                    object l = !parameterType.IsAbstract && parameterType.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(parameterType) : null;
                    // If the parameter type cannot be created or is not a list, a List of its
                    // element type is built instead, so the items are always added through IList.
                    if (!(l is IList))
                    {
                        var elementType = parameterType.IsGenericType && parameterType.GetGenericArguments().Length == 1 ? parameterType.GetGenericArguments()[0] : typeof(object);
                        l = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(elementType));
                    }

                    foreach (var tvalue in tvalues)
                    {
                        ((IList)l).Add(tvalue);
                    }

                    // The tracking items must exist before the runtime is initialized, so that
                    // later UpdateAutoRead calls have a tag state to report.
                    if (d.ReadOnlyOnScreen)
                    {
                        BuildAutoReadItems(d);
                    }

                    // The order must match the runtime method's signature: the configuration for
                    // this document name, the item list, the refresh time and the
                    // read-only-on-screen flag.
                    var parametersvalue = new object[] { driverExternDll.ConfigurationInstance[d.Name], l, d.RefreshTime, d.ReadOnlyOnScreen };

                    o = method.Invoke(driverExternDll.RuntimeInstance, parametersvalue);

                    var driverKey = d.GetDriverKey();
                    if (!InitializedDriverKeys.Contains(driverKey))
                    {
                        // Recording the key makes later IsAutoReadEnabled calls succeed without
                        // rereading the configuration; the Contains check keeps the set free of
                        // duplicates.
                        InitializedDriverKeys.Add(driverKey);
                    }
                }
            }
            return o;
        }

        private void BuildAutoReadItems(DriverDocument d)
        {
            List<ITypeString> iTypeStrings;
            if (TypeStringsByDocument.TryGetValue(d, out iTypeStrings))
            {
                // The dictionary is created lazily on the first read-only-on-screen document.
                if (AutoReadItemsByDocument == null)
                {
                    AutoReadItemsByDocument = new Dictionary<DriverDocument, List<AutoReadOnlyOnScreenItem>>();
                }

                List<AutoReadOnlyOnScreenItem> items;
                if (!AutoReadItemsByDocument.TryGetValue(d, out items))
                {
                    items = new List<AutoReadOnlyOnScreenItem>();
                    AutoReadItemsByDocument.Add(d, items);
                }

                foreach (ITypeString typeString in iTypeStrings)
                {
                    var tag = typeString as ITag;
                    if (tag == null)
                    {
                        continue;
                    }

                    // Items are matched by tag reference, so rebuilding the same document reuses
                    // its existing items instead of adding duplicates.
                    var item = items.FirstOrDefault(itm => itm.Tag == tag);

                    if (item == null)
                    {
                        item = new AutoReadOnlyOnScreenItem();

                        item.Tag = tag;
                        items.Add(item);
                    }

                    // Every tracked tag, new or reused, starts as not readable on each rebuild,
                    // before the asynchronous check runs.
                    item.CanRead = false;
                }

                CheckAutoReadOnlyOnScreenAsync(d);
            }
        }

        private void UpdateAutoRead(DriverDocument doc, AutoReadOnlyOnScreenItem item)
        {
            var driverKey = doc.GetDriverKey();
            DriverExternDll driverExternDll;
            if (externDlls.TryGetValue(driverKey, out driverExternDll))
            {
                List<object> tvalues;
                if (driverExternDll.DriverItemsDic.TryGetValue(doc, out tvalues))
                {
                    var method = driverExternDll.UpdateAutoRead;
                    if (method == null)
                    {
                        method = driverExternDll.RuntimeInstance.GetType().GetMethod("UpdateAutoRead");

                        driverExternDll.UpdateAutoRead = method;
                    }

                    if (method != null)
                    {
                        // The first driver item whose tag list contains item.Tag is chosen. If
                        // none matches, null is still passed to the runtime.
                        object tag = null;
                        foreach (var dr in tvalues)
                        {
                            List<ITag> tags;
                            if (tagsByItem.TryGetValue(dr, out tags))
                            {
                                if (tags.Contains(item.Tag))
                                {
                                    tag = dr;
                                    break;
                                }
                            }
                        }

                        var parameters = new object[] { tag, item.CanRead };

                        method.Invoke(driverExternDll.RuntimeInstance, parameters);
                    }
                }
            }
        }
    }
}
