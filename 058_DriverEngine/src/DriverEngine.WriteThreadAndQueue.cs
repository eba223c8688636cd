/*
 * Writes tag values to an external driver that is reached through reflection, for one document and
 * a list of driver item objects. WriteThread checks the driver's connection, builds each item's
 * values from its tags with offsets and scaling applied, and waits its turn on a per-item queue of
 * thread ids. It then passes all items to the driver's Write method in one call, holding a lock on
 * the driver. When a single member of a structure is written, some item properties are changed for
 * that call and put back afterwards. The helpers build member addresses, turn nested tag managers
 * into nested lists and text, and keep the shared QueuesByOwner queues.
 */
using ConfigSuite;
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using DriverEditor;
using Kernel;
using Kernel.Engine;
using Kernel.Helpers;
using Kernel.Helpers.Drivers;
using Kernel.Messages;
using Kernel.Tag;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

namespace DriverEngine
{
public partial class DriverEngine : AbstractEngine
{
    /// <summary>
    /// Entry point for one write pass. singleTagName is empty for a normal write of every tag bound
    /// to the items; when set, each item goes through the structure-member path, which rewrites
    /// item properties for the call only.
    /// </summary>
    public void WriteThread(DriverDocument doc, List<object> items, string singleTagName)
    {
        // This check sits outside the try, so nothing has been queued yet and the finally block
        // has nothing to undo.
        if (doc == null || doc.IsFinishing || isStopping)
            return;
        try
        {
            var thread = Thread.CurrentThread;
            // Each item gets this thread's id at its queue before any driver work. The wait loop
            // further down uses these entries to make concurrent writers to the same item take
            // turns; entries still queued on an early return or failure are taken out at the end.
            foreach (var io in items)
                EnqueueThread(thread.ManagedThreadId, io);
            // When the document's driver key has no entry in externDlls, nothing is written and
            // the finally block only takes the queued thread ids out again.
            var driver_key = doc.GetDriverKey();
            if (externDlls != null && externDlls.ContainsKey(driver_key))
            {
                var driver = externDlls[driver_key];
                // Returning here is safe for the queues because the outer finally still dequeues
                // every item.
                if (driver.RuntimeInstance == null || items == null)
                    return;
                // IsConnected is an optional reflected member. When it is absent or returns null,
                // the write goes ahead without a connection check.
                var isConnected = driver.IsConnected;
                if (isConnected != null)
                {
                    var result = isConnected.Invoke(driver.RuntimeInstance, null);
                    // The result is compared as upper-cased text, so a boolean false and the
                    // string "false" both count as not connected.
                    if (result != null && result.ToString().ToUpper() == "FALSE")
                    {
                        // Every tag bound to the items gets quality 0. An item listed in
                        // tagsByItem skips its tagManagersByItem entry, because of the continue.
                        foreach (var o in items)
                        {
                            if (tagsByItem.TryGetValue(o, out var itagList))
                            {
                                foreach (var item in itagList)
                                    SetTagQuality(item, 0);
                                continue;
                            }
                            if (tagManagersByItem.TryGetValue(o, out var tags))
                            {
                                foreach (var tm in tags)
                                    foreach (var item in tm.FlatTags)
                                        SetTagQuality(item, 0);
                            }
                        }

                        // Errors are logged only when the document's driver is loadable. A
                        // multi-item write logs one document-level message, while a single-item
                        // write logs one message per bound tag.
                        if (IsDocumentDriverLoadable(doc))
                        {
                            if (items.Count > 1)
                            {
                                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Driver,
                                    $"Document: '{doc.Name}' write error - Not Connected");
                            }
                            else
                            {
                                if (tagsByItem.TryGetValue(items[0], out var list))
                                {
                                    foreach (var tm in list)
                                    {
                                        // For a name such as "Dev/Speed" the segment after the
                                        // first slash, "Speed", is used; a name without a slash
                                        // falls back to AtomicName.
                                        var name = tm.Name.ValueString.Contains("/") ? tm.Name.ValueString.Split('/')[1] : tm.AtomicName;
                                        RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Driver,
                                            $"Document: '{doc.Name}' | Item: '{name}' write error - Not Connected");
                                    }
                                }
                                if (tagManagersByItem.TryGetValue(items[0], out var tags))
                                {
                                    foreach (var tm in tags)
                                    {
                                        var name = Paths.GetParcialPath(tm.Name);
                                        RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Driver,
                                            $"Document: '{doc.Name}' | Item: '{name}' write error - Not Connected");
                                    }
                                }
                            }
                        }
                        // The write is abandoned after marking quality and logging. The finally
                        // block still clears the queue entries.
                        return;
                    }
                }

                // The reflected Write method, the GetStructureInfo method and the Values property
                // are looked up once and cached on the driver object for later calls.
                var write = driver.WriteMethod ?? driver.RuntimeInstance.GetType().GetMethod("Write");
                driver.WriteMethod = write;
                if (write != null)
                {
                    // Locking on the driver object makes concurrent writes through the same driver
                    // run one after another, including all the property changes and restores
                    // below.
                    lock (driver)
                    {
                        // Holds, per item, the original values of the three structure properties
                        // changed for a single-member write, so the finally block below can put
                        // them back.
                        Dictionary<object, (KeyValuePair<string, object> Length, KeyValuePair<string, object> Item2, KeyValuePair<string, object> Mutable)> friendlyNames = null;
                        // The driver's second Write parameter gives the collection type. An
                        // instance is created empty, and each prepared item is added to it through
                        // IList.
                        var values = System.Activator.CreateInstance(write.GetParameters()[1].ParameterType);
                        var valuesProperty = driver.ValuesProperty;
                        foreach (var o in items)
                        {
                            // isTimeout ends up holding the value for the last tag processed. When
                            // it is true, each written value is logged at Info level further down.
                            var isTimeout = false;
                            var itemsValues = new Dictionary<string, object>();
                            if (tagsByItem.TryGetValue(o, out var itagList))
                            {
                                foreach (var item in itagList)
                                {                           
                                    var value = item.Value.Value;
                                    // An offset is taken away from numeric values before scaling;
                                    // a value of 105 with an offset of 100 becomes 5. A value that
                                    // does not parse as a double is passed through unchanged.
                                    if(tagOffsets.TryGetValue(item, out var last))
                                    {
                                        if(double.TryParse(value.ToString(), out var _last))
                                        {
                                          value = _last - last;
                                        }
                                    }

                                    // A positive divisor multiplies and a negative one divides by
                                    // its absolute value: 50 with 4 gives 200, and 50 with -10
                                    // gives 5. A divisor of 0 leaves the value untouched.
                                    if (TagDivisors.TryGetValue(item, out var multiplier))
                                    {
                                        if (double.TryParse(value.ToString(), out var valueMultiple) && multiplier != 0)
                                        {
                                            if (multiplier > 0)
                                            {
                                                value = valueMultiple * multiplier;
                                            } else
                                            {
                                                var positiveValue = Math.Abs(multiplier);
                                                value = valueMultiple / positiveValue;
                                            }
                                            // Integer tags are rounded to a whole number after
                                            // scaling, so 12.4 becomes 12.
                                            if(item.Type == EnumTagType.Integer)
                                            {
                                                if (double.TryParse(value.ToString(), out var valueRound))
                                                {
                                                    value = Math.Round(valueRound, 0);
                                                }
                                            }
                                        }
                                    }

                                    var name = item.Name.ValueString.Contains("/") ? item.Name.ValueString.Split('/')[1] : item.AtomicName;
                                    // Add throws if two tags give the same short name. The
                                    // exception is caught by the outer catch, which ends the whole
                                    // write.
                                    itemsValues.Add(name, value);
                                    isTimeout = IsDriverGroupPath(item.CommUri.Group);
                                }
                            }
                            else
                            {
                                if (tagManagersByItem.TryGetValue(o, out var l))
                                {
                                    foreach (var tm in l)
                                    {
                                        // A normal write collects every bound tag manager's
                                        // values, as nested lists, under its partial path.
                                        if (string.IsNullOrEmpty(singleTagName))
                                        {
                                            isTimeout = IsDriverGroupPath(tm.CommUri.Group);
                                            var name = Paths.GetParcialPath(tm.Name);
                                            itemsValues.Add(name, CollectTagValues(tm));
                                            continue;
                                        }
                                        // From here the single-member path handles only the first
                                        // tag manager of the item, because of the break statements
                                        // at the end of this loop.
                                        if (friendlyNames == null)
                                            friendlyNames = (new Dictionary<object, (KeyValuePair<string, object> Length, KeyValuePair<string, object> Item2, KeyValuePair<string, object> Mutable)>());
                                        var lengthName = "";
                                        var item2Name = "";
                                        var mutableName = "";
                                        object length = null,
                                               item2 = null,
                                               mutable = null;
                                        var getStructureInfos = driver.GetStructureInfoMethod;
                                        if (getStructureInfos == null)
                                        {
                                            getStructureInfos = driver.RuntimeInstance.GetType().GetMethod("GetStructureInfo");
                                            driver.GetStructureInfoMethod = getStructureInfos;
                                        }
                                        if (getStructureInfos != null)
                                        {
                                            // GetStructureInfo returns up to three property names
                                            // on the item object. Each index below is used only if
                                            // the array is long enough, and without this array
                                            // nothing is changed or written for the item.
                                            var structureInfo = getStructureInfos.Invoke(driver.RuntimeInstance, null) as string[];
                                            if (structureInfo != null)
                                            {
                                                if (structureInfo.Length > 0)
                                                {
                                                    lengthName = structureInfo[0];
                                                    var lengthInfo = o.GetType().GetProperty(lengthName);
                                                    if (lengthInfo != null)
                                                    {
                                                        length = lengthInfo.GetValue(o);

                                                        if(length != null)
                                                        {
                                                            // The item's Length property picks the address form.
                                                            // A value that does not parse leaves lenVal at 0,
                                                            // which, like 1, keeps the address unchanged.
                                                            var len = o.GetType().GetProperty("Length").GetValue(o);
                                                            var lenVal = 1;
                                                            if (len != null)
                                                                int.TryParse(len.ToString(), out lenVal);
                                                            // The address stored in the first named property is
                                                            // replaced with the member address for
                                                            // singleTagName. The original value has already been
                                                            // saved in length so it can be put back after the
                                                            // write.
                                                            var writeName = CombineWriteStructuresName(length.ToString(), singleTagName, lenVal);
                                                            lengthInfo.SetValue(o, writeName);
                                                        }
                                                    }
                                                    // Only the single named tag's value is sent for this
                                                    // item, keyed by its partial path.
                                                    var tag = TagManager.GetRuntimeTagFromTagName(singleTagName) as ITag;
                                                    if (tag != null)
                                                    {
                                                        isTimeout = IsDriverGroupPath(tag.CommUri.Group);
                                                        var name = Paths.GetParcialPath(tag.Name.ValueString);
                                                        itemsValues.Add(name, tag.Value.Value);
                                                    }
                                                }
                                                if (structureInfo.Length > 1)
                                                {
                                                    item2Name = structureInfo[1];
                                                    var item2Info = o.GetType().GetProperty(item2Name);
                                                    if (item2Info != null)
                                                    {
                                                        if (driverStructures.TryGetValue(tm.StringType, out var info))
                                                        {
                                                            item2 = item2Info.GetValue(o);
                                                            // The first segment of the tag name is dropped, and
                                                            // the remaining member path is looked up in the
                                                            // structure description for the manager's type. Only
                                                            // a non-empty result overwrites the second named
                                                            // property.
                                                            var names = singleTagName.Split('.');
                                                            var itemGiven = GetMemberPlcType(info, names.Skip(1).ToArray());
                                                            if (!string.IsNullOrEmpty(itemGiven))
                                                                item2Info.SetValue(o, itemGiven);
                                                        }
                                                    }
                                                }
                                                if (structureInfo.Length > 2)
                                                {
                                                    mutableName = structureInfo[2];
                                                    var mutableInfo = o.GetType().GetProperty(mutableName);
                                                    if (mutableInfo != null)
                                                    {
                                                        mutable = mutableInfo.GetValue(o);
                                                        // The third named property is set to 1 for the
                                                        // write. Its previous value is kept in mutable.
                                                        mutableInfo.SetValue(o, 1);
                                                    }
                                                }
                                                // Add throws if the same item object appears twice
                                                // in items during a single-member write; the outer
                                                // catch then ends the write.
                                                friendlyNames.Add(o, (new KeyValuePair<string, object>(lengthName, length), new KeyValuePair<string, object>(item2Name, item2), new KeyValuePair<string, object>(mutableName, mutable)));
                                                // keyNames records, under its own lock, which single
                                                // tag name was last written through each item
                                                // object.
                                                lock (keyNames)
                                                {
                                                    if (keyNames.ContainsKey(o))
                                                        keyNames[o] = singleTagName;
                                                    else
                                                        keyNames.Add(o, singleTagName);
                                                }
                                                break;
                                            }
                                        }
                                        // Reached when GetStructureInfo is missing or returns
                                        // null. The item then keeps no values and no saved
                                        // properties.
                                        break;
                                    }
                                }
                            }

                            int maxTimeout = 10;
                            // The wait budget is the document timeout plus 10 ms, used in 10 ms
                            // steps. A timeout of 100 allows at most 11 sleeps, about 110 ms,
                            // before the write continues regardless.
                            var lTimeout = doc.Timeout + maxTimeout;                            
                            {
                                    var isInList = HasQueuedItem(thread.ManagedThreadId, o);
                                    while (isInList)
                                    {
                                        Thread.Sleep(maxTimeout);
                                        lTimeout = lTimeout - maxTimeout;
                                        if (lTimeout <= 0)
                                            break;
                                        isInList = HasQueuedItem(thread.ManagedThreadId, o);
                                    }

                                    // Removing and re-adding the entry stores the current time as
                                    // this item's last write time. This thread's queue entry for
                                    // the item is removed under the same lock.
                                    lock (lastTimestamps)
                                    {
                                        if (!lastTimestamps.ContainsKey(o))
                                            lastTimestamps.Add(o, DateTime.Now);
                                        else
                                        {
                                            lastTimestamps.Remove(o);
                                            lastTimestamps.Add(o, DateTime.Now);
                                        }
                                        DequeueThread(thread.ManagedThreadId, o);
                                    }

                                    // The Values property found on the first item's type is cached
                                    // on the driver and reused for every later item.
                                    if (valuesProperty == null)
                                    {
                                        valuesProperty = o.GetType().GetProperty("Values");
                                        driver.ValuesProperty = valuesProperty;
                                    }
                                    if (valuesProperty != null)
                                    {
                                        var array = new List<object>();
                                        // Values are sent as a plain list. With isTimeout set,
                                        // each one is logged, and nested lists are rendered in
                                        // braces by FormatList.
                                        foreach (var val in itemsValues)
                                        {
                                            array.Add(val.Value);
                                            if (isTimeout)
                                            {
                                                var desc = "";
                                                if (val.Value is List<object> l)
                                                    desc = FormatList(l);
                                                else
                                                    desc = val.Value.ToString();

                                                RuntimeLogger.Log(LogLevel.MessageSeverity.Info, RuntimeSource.Driver, 
                                                    string.Format(StringTable.DriverExternDll_Write, doc.Name, val.Key, desc));
                                            }
                                        }
                                        // An item is added to the write collection only when it
                                        // has a Values property. Items without one are left out of
                                        // the call.
                                        valuesProperty.SetValue(o, array, null);
                                        ((IList)values).Add(o);
                                    }
                            }                           
                        }
                        // The driver is called once with every prepared item, and only when a
                        // configuration exists under the document's name.
                        if (((IList)values).Count > 0)
                        {
                            try
                            {
                                if (driver.ConfigurationInstance.ContainsKey(doc.Name))
                                {
                                    var args = new object[] { driver.ConfigurationInstance[doc.Name], values };
                                    write.Invoke(driver.RuntimeInstance, args);
                                }
                            }
                            finally
                            {
                                // Runs even when Write throws. Each saved property is written
                                // back, but only when its saved value had the type expected for
                                // it: strings for the first two and an int for the third.
                                if (friendlyNames != null)
                                {
                                    foreach (var instance in friendlyNames)
                                    {
                                        var value = instance.Key;
                                        if (instance.Value.Length.Value is string str)
                                        {
                                            var info = value.GetType().GetProperty(instance.Value.Length.Key);
                                            if (info != null && str != null)
                                                info.SetValue(value, str);
                                        }
                                        if (instance.Value.Item2.Value is string str2)
                                        {
                                            var info = value.GetType().GetProperty(instance.Value.Item2.Key);
                                            if (info != null && str2 != null)
                                                info.SetValue(value, str2);
                                        }
                                        var val = instance.Value.Mutable.Value;
                                        if(val is int)
                                        {
                                            int res = (int)val;
                                            var info = value.GetType().GetProperty(instance.Value.Mutable.Key);
                                            if (info != null)
                                                info.SetValue(value, res);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        catch (Exception ex)
        {
            // Failures anywhere in the write are logged only while the document's driver is
            // loadable. Otherwise they are dropped.
            if (IsDocumentDriverLoadable(doc))
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Driver, ex);
        }
        finally
        {
            // Takes every item's queue entry for this thread out again, whether the write
            // succeeded, returned early or failed.
            if (items != null)
                foreach (var io in items)
                    DequeueThread(Thread.CurrentThread.ManagedThreadId, io);
        }
    }
    
    /// <summary>
    /// Builds the member address for a single-tag write. For example, address "DB1.Arr[0]", tagName
    /// "Arr[3].Speed" and length 5 give "DB1.Arr[3].Speed", while "Buf" with "Motor.Speed" gives
    /// "Buf.Speed".
    /// </summary>
    public string CombineWriteStructuresName(string address, string tagName, int length)
    {
        // With no address, the tag name itself, or "" when it is null, is used as the address.
        if (string.IsNullOrEmpty(address))
            return tagName ?? "";
        if (string.IsNullOrEmpty(tagName))
            return address;
        // A length of 1 or less leaves the address unchanged, as does a tag name with no dot or
        // with nothing after its first dot.
        if (length > 1)
        {                                                
            var n = tagName.IndexOf('.');
            if (n >= 0)
            {
                // Everything after the first dot is kept, so "Arr[3].Sub.X" gives the member path
                // "Sub.X".
                string first = tagName.Substring(n + 1);
                if (!string.IsNullOrEmpty(first))
                {
                    var s = tagName.Substring(0, n);
                    string lastIndex2 = null;
                    // Takes the index from a bracket group at the end of the part before the dot,
                    // such as "3" from "Arr[3]".
                    var match = Regex.Match(s, @"\[(.*?)\]$");
                    if (match.Success)                    
                        lastIndex2 = match.Groups[1].Value;                    
                    if (!string.IsNullOrEmpty(lastIndex2))
                    {
                        var replaceLastIndex = @"\[([^\[\]]*)\]$";
                        // An index at the end of the address is replaced, and an address without
                        // one gets the index appended.
                        if (Regex.IsMatch(address, replaceLastIndex))                        
                            address = Regex.Replace(address, replaceLastIndex, "[" + lastIndex2 + "]");                        
                        else                        
                            address = address + "[" + lastIndex2 + "]";                        
                    }
                    return address + "." + first;
                }
            }
        }
        return address;
    }

    /// <summary>
    /// Renders a list in braces with ", " between elements, recursing into nested lists; [a, 1, [2,
    /// 3]] becomes "{a, 1, {2, 3}}". A null element adds nothing between its separators.
    /// </summary>
    private static string FormatList(List<object> list)
    {
        var builder = new StringBuilder();
        builder.Append("{");
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i] is string text)
                builder.Append(text);
            else if (list[i] is List<object> inner)
                builder.Append(FormatList(inner));
            else
                builder.Append(list[i]?.ToString());
            if (i < list.Count - 1)
                builder.Append(", ");
        }
        builder.Append("}");
        return builder.ToString();
    }

    /// <summary>
    /// Turns a tag manager into a list of values that mirrors its nesting: a child manager becomes
    /// an inner list. A vector's elements are added directly to the current list instead of as
    /// their own list. A null manager gives an empty list.
    /// </summary>
    private List<object> CollectTagValues(TagManager tagManager)
    {
        if (tagManager == null)
            return new List<object>();
        var values = new List<object>();
        foreach (object child in tagManager.Tags)
        {
            if (child is ITag tag)
                values.Add(tag.Value.Value);
            else if (child is TagManager innerManager)
                values.Add(CollectTagValues(innerManager));
            else if (child is AbstractVector vector)
            {
                foreach (object element in vector.GetTags())
                {
                    if (element is ITag elementTag)
                        values.Add(elementTag.Value.Value);
                    else if (element is TagManager elementManager)
                        values.Add(CollectTagValues(elementManager));
                }
            }
        }
        return values;
    }

    /// <summary>
    /// Registers a thread as waiting on an item, creating the item's queue on first use. A thread
    /// already in the queue is not added twice, so each thread appears at most once per item.
    /// </summary>
    private void EnqueueThread(int managedThreadId, object o)
    {
        lock(QueuesByOwner)
        {
            if (!QueuesByOwner.TryGetValue(o, out var queue))
            {
                queue = new Queue();
                QueuesByOwner.Add(o, queue);
            }
            if (!queue.Contains(managedThreadId))
                queue.Enqueue(managedThreadId);
        }
    }

    /// <summary>
    /// Dequeues from the head until the thread id no longer appears, so any ids queued ahead of it
    /// are removed as well. An item with no queue is ignored.
    /// </summary>
    private void DequeueThread(int managedThreadId, object o)
    {        
        lock (QueuesByOwner)
        {
            if(QueuesByOwner.TryGetValue(o, out var queue))
            {
                while(queue.Contains(managedThreadId))
                    queue.Dequeue();
            }
        }
    }
}
}
