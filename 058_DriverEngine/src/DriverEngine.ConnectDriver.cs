/*
 * Binds driver items, created by reflection from a driver assembly, to project tags, and starts
 * driver connections. BindDriverItems splits a tag's communication URI into parameters and writes
 * those that have a property name onto a new DriverItem instance. Extra trailing parameters go to
 * StoreTagParameter, which records a divisor and an offset for each tag in TagDivisors and
 * tagOffsets. The item is then registered per document in the extern DLL's dictionary and mapped
 * to the tags or tag managers it covers, with dynamic vectors grown under a named mutex when
 * needed. ConnectDriver marks a driver's status, skips already connected keys and runs
 * ConnectDriverSync directly or on a worker task.
 */
using Editors;
using System;
using Kernel;
using ConfigSuite;
using ConfigSuite.Internationalization;
using Kernel.Engine;
using Kernel.Messages;
using Kernel.Helpers;
using System.Threading;
using System.Reflection;
using Newtonsoft.Json;
using DriverEditor;
using System.Linq;
using System.Collections.Generic;
using Kernel.Tag;
using ConfigSuite.ProjectSettings;
using System.Threading.Tasks;
using Kernel.Helpers.Drivers;
using System.ComponentModel;

namespace DriverEngine
{
    public partial class DriverEngine : AbstractEngine
    {
        /// <summary>
        /// propertyNames maps each URI parameter position to a DriverItem property name, and
        /// positions at or past its count go to StoreTagParameter. Nothing is created or registered
        /// when the tag yields no URI and is neither ITagComm nor DynamicVector.
        /// </summary>
        private void BindDriverItems(DriverDocument doc, ITypeString tag, DriverExternDll externDll, Assembly driverAssembly, List<string> propertyNames)
        {
            string testCommUri = null;
            // When the document needs a recompiled DLL, the URI comes from UpdateOldCommunication;
            // a null or empty result falls back to the tag's own CommUri.Item below.
            if (doc.NeedRecompileDll)
            {
                testCommUri = doc.UpdateOldCommunication(tag);
            }

            if (string.IsNullOrEmpty(testCommUri))
            {
                ITagComm commTag = tag as ITagComm;
                if (commTag != null)
                {
                    testCommUri = commTag.CommUri.Item;
                }
                else
                {
                    var dynVect = tag as DynamicVector;
                    if (dynVect != null)
                    {
                        testCommUri = dynVect.CommUri.Item;
                    }
                    else
                    {
                        return;
                    }
                }
            }

            // The item is created by full type name, and the later GetType() call relies on the
            // assembly providing that type.
            var driverItem = driverAssembly.CreateInstance("DorvaRex.DriverItem");
            // A leading separator is dropped so that Split does not yield an empty first entry,
            // which would shift every parameter one position; for example sep+"a"+sep+"b" gives
            // ["a","b"] rather than ["","a","b"].
            if (testCommUri.StartsWith(((char)168).ToString()))
            {
                testCommUri = testCommUri.Substring(1);
            }

            int i = 0;
            var parseParams = testCommUri.Split((char)168);
            // multiIndex is the parameter position that holds the element count for this document
            // (-1 for none); resIndex stays 1, meaning a single-tag binding, unless that position
            // says otherwise.
            int multiIndex = JsonHelper.GetMultiIndex(doc.FullName);
            int resIndex = 1;
            foreach (var param in parseParams)
            {

                string propName = null;
                // Example: with three property names, parameters 0 to 2 set properties, parameter
                // 3 reaches StoreTagParameter as the divisor and parameter 4 as the offset.
                if (propertyNames.Count > i)
                {
                    propName = propertyNames[i];
                }
                else
                {
                    StoreTagParameter(param, tag, propertyNames, i);
                }

                if (!string.IsNullOrEmpty(propName))
                {


                    // The lookup ignores case and a missing property is skipped, but
                    // ConvertFromString throws when the text does not convert to the property's
                    // type.
                    var typeToSet = driverItem.GetType().GetProperty(propName, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
                    if (typeToSet != null)
                    {
                        var obj = TypeDescriptor.GetConverter(typeToSet.PropertyType).ConvertFromString(param);
                        typeToSet.SetValue(driverItem, obj, null);
                    }

                    // The count position is only read when it also has a property name; a
                    // non-numeric value falls back to 1.
                    if (multiIndex != -1 && multiIndex == i)
                    {
                        //get tagIndex
                        int auxIndex;
                        if (Int32.TryParse(param, out auxIndex))
                        {
                            resIndex = auxIndex;
                        }
                        else
                        {
                            resIndex = 1;
                        }
                    }
                }

                ++i;
            }

            List<object> driverItems;
            // Items are grouped per document; the dictionary and each document's list are created
            // on first use.
            if (externDll.DriverItemsDic == null)
            {
                externDll.DriverItemsDic = new Dictionary<DriverDocument, List<object>>();
                driverItems = new List<object>();
                externDll.DriverItemsDic.Add(doc, driverItems);
            }
            else
            {
                if (externDll.DriverItemsDic.ContainsKey(doc))
                {
                    driverItems = externDll.DriverItemsDic[doc];
                }
                else
                {
                    driverItems = new List<object>();
                    externDll.DriverItemsDic.Add(doc, driverItems);
                }
            }

            driverItems.Add(driverItem);
            var tags = new List<ITag>();
            var tagManagers = new List<TagManager>();
            // With a count of 1 the item covers one target: the tag itself, element 0 of a dynamic
            // vector, or a tag manager.
            if (resIndex == 1)
            {
                var begTag = tag as ITag;
                if (begTag != null)
                {
                    tags.Add(begTag);
                }
                else
                {
                    var dynVect = tag as DynamicVector;
                    if (dynVect != null)
                    {

                        // An empty dynamic vector gets one element before element 0 is read. The
                        // named mutex is created owned; if another holder already had it, WaitOne
                        // blocks until it is released, so the Add runs under the lock.
                        if (dynVect.Size1.ValueInt < 1)
                        {
                            bool firstMut;
                            dynVect.mutex = new Mutex(true, dynVect.AtomicName, out firstMut);
                            if (!firstMut)
                            {
                                firstMut = dynVect.mutex.WaitOne();
                            }
                            dynVect.Add(false, true);
                            dynVect.mutex.ReleaseMutex();
                        }
                        var testDyn = dynVect[0] as ITag;
                        if (testDyn != null)
                        {
                            tags.Add(testDyn);
                            // When the document tracks tag changes, each bound element is
                            // subscribed for "TagChanged" through tagEventsByName.
                            if (doc.IsTagChanged)
                            {
                                doc.SubscribeTag(testDyn, null, this, true, tagEventsByName, testDyn.Name.ValueString, "TagChanged");
                            }
                        }
                    }
                    else
                    {
                        var beginNewTM = tag as TagManager;
                        if (beginNewTM != null)
                        {
                            tagManagers.Add(beginNewTM);
                        }
                    }
                }
            }
            else
            {
                // Otherwise the item covers resIndex elements starting at the tag's position in
                // its vector. The offset and divisor stored for the original tag (0 when absent)
                // are later copied to each element that has none of its own.
                double offSet = 0;
                double multFactor = 0;
                ITag firstTg = tag as ITag;
                if (firstTg != null)
                {
                    tagOffsets.TryGetValue(firstTg, out offSet);
                    TagDivisors.TryGetValue(firstTg, out multFactor);
                }

                int index = -1;
                int sizeFix1 = -1;
                int sizeFix2 = -1;
                // GetTagName returns the base name and fills index and the two sizes through the
                // ref arguments; index stays -1 unless it sets it.
                string tagName = TagManager.GetTagName(tag, ref index, ref sizeFix1, ref sizeFix2);
                if (tagName.StartsWith(((char)64).ToString()))
                {
                    tagName = tagName.Substring(1);
                }
                // Any leading (char)64 is removed and "@" is then prepended for the enumerator, so
                // the lookup name carries a single prefix.
                var tagEnum = new GeneralTagEnumerator($"{"@"}{tagName}", null);
                if (tagEnum.MoveNext())
                {
                    if (tagEnum.Current.ErrorCode.Key == EnumTagStringErrors.NoError)
                    {
                        var tg = tagEnum.FindTag(tagEnum.Current);
                        if (tg is DynamicVector)
                        {
                            var vect = tg as DynamicVector;
                            // Example: index 2 and resIndex 3 need at least 5 elements, so a
                            // vector of Size1 3 gets elements 3 and 4 added under the same mutex
                            // pattern as above.
                            if (vect.Size1.ValueInt < index + resIndex)
                            {
                                bool firstMut;
                                vect.mutex = new Mutex(true, vect.AtomicName, out firstMut);
                                if (!firstMut)
                                {
                                    firstMut = vect.mutex.WaitOne();
                                }

                                for (int j = vect.Size1.ValueInt; j < index + resIndex; j++)
                                {
                                    vect.Add(false, true);
                                }
                                vect.mutex.ReleaseMutex();
                            }
                        }
                        else
                        {
                            var avec = tg as AbstractVector;
                            if (avec != null)
                            {
                                var tgsInVec = avec.GetTags();
                                // The end is capped at the available count, with a negative index
                                // treated as 0; index 4, resIndex 3 and 5 tags give min(5, 7) = 5,
                                // so only element 4 is bound.
                                var realSizeToCheck = Math.Min(tgsInVec.Count, Math.Max(index, 0) + resIndex);

                                if (tgsInVec.Count > 0)
                                {
                                    // When the vector holds tag managers, the group of the first
                                    // one is subscribed with the document's partial path, after
                                    // (char)9 is replaced by (char)47.
                                    var tmVec = tgsInVec[0] as TagManager;
                                    if (tmVec != null)
                                    {
                                        string nameForPath = Kernel.Helpers.Paths.GetParcialPath(doc.FullName);
                                        if (!string.IsNullOrEmpty(nameForPath))
                                        {
                                            nameForPath = nameForPath.Replace(((char)9).ToString(), ((char)47).ToString());
                                        }
                                        SubscribeCommGroup(doc, tmVec, nameForPath, true, resIndex);
                                    }
                                }

                                if (index < 0)
                                {
                                    index = 0;
                                }
                                for (int j = index; j < realSizeToCheck; ++j)
                                {
                                    // ITag elements go to the item's tag list; TagManager elements
                                    // are added once to the document's list in
                                    // tagManagersByDocument and to the item's list.
                                    var itg = tgsInVec[j] as ITag;
                                    if (itg != null)
                                    {
                                        tags.Add(itg);

                                        if (offSet != 0 && !tagOffsets.ContainsKey(itg))
                                        {
                                            tagOffsets.Add(itg, offSet);
                                        }
                                        if (multFactor != 0 && !TagDivisors.ContainsKey(itg))
                                        {
                                            TagDivisors.Add(itg, multFactor);
                                        }

                                        if (doc.IsTagChanged)
                                        {
                                            doc.SubscribeTag(itg, null, this, true, tagEventsByName, itg.Name.ValueString, "TagChanged");
                                        }
                                    }
                                    else
                                    {
                                        var ntag = tgsInVec[j] as TagManager;
                                        if (ntag != null)
                                        {
                                            List<TagManager> tms;
                                            if (tagManagersByDocument.ContainsKey(doc))
                                            {
                                                tms = tagManagersByDocument[doc];
                                            }
                                            else
                                            {
                                                tms = new List<TagManager>();
                                                tagManagersByDocument.Add(doc, tms);
                                            }
                                            if (!tms.Contains(ntag))
                                            {
                                                tms.Add(ntag);
                                            }
                                            tagManagers.Add(ntag);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // If nothing was collected, for example when the name lookup failed, an ITag tag is
            // bound to the item by itself.
            if (tags.Count == 0 && tag is ITag)
            {
                tags.Add(tag as ITag);
            }

            if (tags.Count > 0 && !tagsByItem.ContainsKey(driverItem))//evitar dá excepção quando aparecem duas iguais
            {
                tagsByItem.Add(driverItem, tags);
            }
            // As with tags, the first mapping recorded for a given item is kept and later ones are
            // dropped.
            if (tagManagers.Count > 0 && !tagManagersByItem.ContainsKey(driverItem))
            {
                tagManagersByItem.Add(driverItem, tagManagers);
            }
        }

        /// <summary>
        /// Acts only on non-empty values for ITag tags. The decimal separator is first aligned with
        /// the current culture, so under a "," culture "0.5" becomes "0,5" and double.TryParse
        /// reads 0.5; cultures with other separators leave the text unchanged.
        /// </summary>
        private void StoreTagParameter(string value, ITypeString tag, List<string> propertyNames, int paramIndex)
        {
            if (!(string.IsNullOrEmpty(value)))
            {
                var itag = tag as ITag;
                if (itag != null)
                {
                    if (System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator == ".")
                    {
                        if (value.Contains(","))
                        {
                            value = value.Replace(",", ".");
                        }
                    }
                    else if (System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator == ",")
                    {
                        if (value.Contains("."))
                        {
                            value = value.Replace(".", ",");
                        }

                    }
                    double val;
                    if (double.TryParse(value, out val))
                    {

                        if (propertyNames.Count == paramIndex)
                        {
                            // A zero divisor is not stored; a warning names the tag by its last
                            // "/" segment and any earlier divisor stays in place.
                            if (val != 0)
                            {
                                if (TagDivisors.ContainsKey(itag))
                                {
                                    TagDivisors[itag] = val;
                                }
                                else
                                {
                                    TagDivisors.Add(itag, val);
                                }
                            }
                            else
                            {
                                var resName = itag.Name.ValueString;
                                if (itag.Name.ValueString.Contains("/"))
                                {
                                    resName = resName.Split((char)47).Last();
                                }
                                var msgErrorDiv = string.Format(StringTable.Driver_Div_InvalidParam_0, resName);
                                RuntimeLogger.Log(LogLevel.MessageSeverity.Warning, RuntimeSource.System, msgErrorDiv);
                            }
                        }
                        else if (propertyNames.Count + 1 == paramIndex)
                        {

                            if (tagOffsets.ContainsKey(itag))
                            {
                                tagOffsets[itag] = val;
                            }
                            else
                            {
                                tagOffsets.Add(itag, val);
                            }
                        }
                    }
                    else
                    {
                        // Text that does not parse logs a warning tagged "Div" at the divisor
                        // position and "Add" at every other position, including those past the
                        // offset.
                        var resStr = propertyNames.Count == paramIndex ? "Div" : "Add";
                        var resName = itag.Name.ValueString;
                        if (itag.Name.ValueString.Contains("/"))
                        {
                            resName = resName.Split((char)47).Last();
                        }
                        var msgError = string.Format(StringTable.Driver_Div_InvalidParam, resName, resStr);
                        RuntimeLogger.Log(LogLevel.MessageSeverity.Warning, RuntimeSource.System, msgError);
                    }
                }
            }
        }

        /// <summary>
        /// Returns without subscribing on a null document or tag or an empty path; resIndex is
        /// passed on to SubscribeTag, with -1 when the caller gives none.
        /// </summary>
        private void SubscribeCommGroup(DriverDocument d, ITypeString t, string path, bool addWatcher, int resIndex = -1)
        {
            if (d == null || t == null || string.IsNullOrEmpty(path))
            {
                return;
            }

            string filterStr = null;
            ITagComm cm = t as ITagComm;
            DynamicVector dyn = t as DynamicVector;
            if (cm != null)
            {
                filterStr = cm.CommUri.Group;
            }
            else if (dyn != null)
            {
                filterStr = dyn.CommUri.Group;
            }
            else
            {
                // Tags that carry no CommUri get an empty group.
                filterStr = "";
            }

            // With a watcher, the subscription only happens when the tag's CommUri.Group names
            // this document (its FullNameDocument, "<type>/<channel>/<device>"), ignoring '\'
            // versus '/'. A tag with no group uses "", so it never matches.
            if (addWatcher && d.FullNameDocument.Replace(@"\", @"/") != filterStr.Replace(@"\", @"/"))
            {
                return;
            }

            int index = -1;
            int sizeFix1 = -1;
            int sizeFix2 = -1;
            // Same name extraction as in BindDriverItems; the position and sizes it fills are
            // passed to SubscribeTag along with the trimmed name.
            string tagName = TagManager.GetTagName(t, ref index, ref sizeFix1, ref sizeFix2);
            if (tagName.StartsWith(((char)64).ToString()))
            {
                tagName = tagName.Substring(1);
            }

            d.SubscribeTag(this, addWatcher, tagEventsByName, tagName, "TagChanged", index, sizeFix1, sizeFix2, resIndex);
        }

        /// <summary>
        /// A null document is ignored. The status update runs before the connected-key check, so it
        /// is applied even when the key is already connected and the method then returns.
        /// </summary>
        public void ConnectDriver(DriverDocument doc, bool tryReconnect, bool isAutoReadEnabledChanged)
        {
            if (doc == null)
            {
                return;
            }

            var key = doc.GetDriverKey();
            UpdateDriverStatus(key, 1, 0, null);
            if (ConnectedDriverKeys != null && ConnectedDriverKeys.Contains(key))
            {
                return;
            }
            // When the auto-read setting changed, the connection runs synchronously on the
            // caller's thread; otherwise ConnectDriverAsync is started without being awaited, so
            // this method returns before the connection completes.
            if (isAutoReadEnabledChanged)
            {
                ConnectDriverSync(doc, tryReconnect, isAutoReadEnabledChanged);
                return;
            }
            ConnectDriverAsync(doc, tryReconnect, isAutoReadEnabledChanged);
        }

        /// <summary>
        /// Does nothing when isAutoReadEnabledChanged is true, because ConnectDriver handles that
        /// case synchronously; otherwise ConnectDriverSync runs on a thread-pool task.
        /// </summary>
        public async Task ConnectDriverAsync(DriverDocument doc, bool tryReconnect, bool isAutoReadEnabledChanged)
        {
            if (!isAutoReadEnabledChanged)
            {
                await Task.Run(() => ConnectDriverSync(doc, tryReconnect, isAutoReadEnabledChanged));
            }
        }
    }
}
