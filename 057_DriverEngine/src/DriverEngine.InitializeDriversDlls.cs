/*
 * Finds a driver's external assembly in the install folder by a file name built from the
 * document's driver type. It then creates one reflected driver-item object for each tag of the
 * document. For the first document of a driver key, it also creates a configuration object and a
 * runtime object, and wires the runtime's finish and log events to handlers on this engine.
 * InitializeDriversDlls works out the path, calls CreateDriverItem for each tag and fills the
 * shared externDlls cache keyed by driver key; later documents with the same key only add their
 * own configuration object. CreateDriverItem splits the tag's communication string into fields and
 * maps the leading fields onto item properties. It passes the trailing fields to
 * StoreParameterValue, which records per-tag divisor and offset values that the vector branch
 * later copies to element tags.
 */
namespace DriverEngine
{
    using ConfigSuite.Internationalization;
    using DriverEditor;
    using Kernel;
    using Kernel.Engine;
    using Kernel.Helpers;
    using Kernel.Helpers.Drivers;
    using Kernel.Messages;
    using Kernel.Tag;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Threading;
    using Editors;

    /// <summary>
    /// Engine that manages the communication between dorvarex and drivereditor components
    /// </summary>
    public partial class DriverEngine : AbstractEngine
    {
        /// <summary>
        /// Loads the external driver dll of the document and registers its configuration, runtime instance and driver items.
        /// </summary>
        /// <param name="doc">driver document.</param>
        public void InitializeDriversDlls(DriverDocument doc)
        {
            string driverName;
            List<ITypeString> tags;
            string driverType;
            string path;
            Assembly driverExtern;
            DriverExternDll driverExternDll;

            // A null document returns before any cache is touched.
            if (doc == null)
            {
                return;
            }

            // Documents that return the same key share one DriverExternDll, and so one runtime
            // object and one set of event handlers.
            driverName = doc.GetDriverKey();

            // The cache is created lazily, so the first call on a fresh engine can still use it.
            if (this.externDlls == null)
            {
                this.externDlls = new Dictionary<string, DriverExternDll>();
            }

            // A fresh DriverExternDll enters the cache only at the end of the first-document
            // branch, after its runtime object has been set up; until then it exists only in this
            // call.
            if (this.externDlls.ContainsKey(driverName))
            {
                driverExternDll = this.externDlls[driverName];
            }
            else
            {
                driverExternDll = new DriverExternDll();
            }

            // The parsed tag list is cached per document, so a repeated call reuses the same tag
            // objects instead of parsing the document again.
            if (this.TypeStringsByDocument.ContainsKey(doc))
            {
                tags = this.TypeStringsByDocument[doc];
            }
            else
            {
                tags = doc.GetTagsFromDoc(this.typeStrings);
                this.TypeStringsByDocument.Add(doc, tags);
            }

            // Trimming keeps surrounding spaces out of every candidate file name below.
            driverType = doc.DriverType.Trim();
            path = Path.Combine(Paths.InstallPath, "TordaLin" + driverType + ".dll");
            if (!File.Exists(path))
            {
                // Second try drops every hyphen. For example, "Ab-Cd" gives "TordaLinAbCd.dll"
                // after "TordaLinAb-Cd.dll" was not found.
                path = Path.Combine(Paths.InstallPath, "TordaLin" + driverType.Replace("-", "") + ".dll");
            }

            if (!File.Exists(path))
            {
                // Only hyphenated types get the third, initials-based candidate.
                if (driverType.Contains("-"))
                {
                    // Splitting a string that holds at least one hyphen yields at least two parts,
                    // so index 1 is always in range here.
                    if (driverType.Split('-')[0].Length > 0 && driverType.Split('-')[1].Length > 0)
                    {                        
                        // Last fallback for hyphenated types: the first letter of each part. For
                        // example, "Ab-Cd" gives "TordaLinAC.dll". Both parts must be non-empty or
                        // indexing [0] would throw, and only the first two parts are used.
                        path = Path.Combine(Paths.InstallPath, "TordaLin" + driverType.Split('-')[0][0].ToString() + driverType.Split('-')[1][0].ToString() + ".dll");                                                

                    }
                }
            }

            // When no candidate exists, nothing is registered for this document: no items, no
            // configuration object and no runtime object.
            if (!File.Exists(path))
            {
                return;
            }

            driverExtern = Assembly.LoadFile(path);            
            driverExtern.GetType("DorvaRex.Runtime");
            if (driverExtern != null)
            {
                // The list read from the document's JSON gives, by position, the property name for
                // each leading field of a tag's communication string.
                List<string> orderOfItems = JsonHelper.GetOrderOfItemsProperties(doc.FullName);
                // Items are created before the cache check, so every call adds one item per tag,
                // even for a driver key that is already registered.
                foreach (var item in tags)
                {
                    this.CreateDriverItem(doc, item, driverExternDll, driverExtern, orderOfItems);
                }

                // For a key that is already registered, only this document's configuration object
                // is added; the existing runtime object and its handlers are kept.
                if (this.externDlls.ContainsKey(driverName))
                {
                    // Configuration objects are keyed by document name, so a second document with
                    // an already present name adds none.
                    if (!driverExternDll.ConfigurationInstance.ContainsKey(doc.Name))
                    {
                        // Assembly.CreateInstance returns null when the assembly has no type of
                        // that name; in that case this document gets no configuration object.
                        object docConfigInstance = driverExtern.CreateInstance("DorvaRex.Configuration");
                        if (docConfigInstance != null)
                        {
                            foreach (var docProperty in doc.PropsDocument)
                            {
                                // Matching is case-insensitive over public instance properties;
                                // document properties with no match on the configuration type are
                                // ignored.
                                PropertyInfo docConfigProperty = docConfigInstance.GetType().GetProperty(docProperty.Name, BindingFlags.IgnoreCase | BindingFlags.Public | BindingFlags.Instance);
                                if (docConfigProperty != null)
                                {
                                    // The type converter parses the stored string into the
                                    // property's type (for example "9600" into an int); a string
                                    // it cannot parse may throw.
                                    object docValue = TypeDescriptor.GetConverter(docConfigProperty.PropertyType).ConvertFromString(docProperty.Value);
                                    docConfigProperty.SetValue(docConfigInstance, docValue, null);
                                }
                            }

                            driverExternDll.ConfigurationInstance.Add(doc.Name, docConfigInstance);
                        }
                    }

                    // Returning here skips creating a runtime object, so each driver key gets
                    // exactly one.
                    return;
                }

                // This path runs for a driver key not yet in the cache; it fills the same
                // configuration object as above, but also builds the runtime.
                object configInstance = driverExtern.CreateInstance("DorvaRex.Configuration");
                if (configInstance != null)
                {
                    foreach (var property in doc.PropsDocument)
                    {
                        PropertyInfo configProperty = configInstance.GetType().GetProperty(property.Name, BindingFlags.IgnoreCase | BindingFlags.Public | BindingFlags.Instance);
                        if (configProperty != null)
                        {
                            object value = TypeDescriptor.GetConverter(configProperty.PropertyType).ConvertFromString(property.Value);
                            configProperty.SetValue(configInstance, value, null);
                        }
                    }

                    // A new dictionary replaces any configuration objects left on this
                    // DriverExternDll from earlier calls that did not reach the cache
                    // registration.
                    driverExternDll.ConfigurationInstance = new Dictionary<string, object>();
                    driverExternDll.ConfigurationInstance.Add(doc.Name, configInstance);
                        
                    // The runtime object is created only when a configuration object exists; later
                    // documents of this key reuse it through the cache.
                    object instance = driverExtern.CreateInstance("DorvaRex.Runtime");                        
                    driverExternDll.RuntimeInstance = instance;

                    // Each event is found by name; a runtime type without it is simply not wired,
                    // and the two other events are wired the same way.
                    EventInfo readEvent = instance.GetType().GetEvent("ReadFinishEvent");
                    if (readEvent != null)
                    {
                        Type templateRead = readEvent.EventHandlerType;
                        MethodInfo mInfoRead = this.GetType().GetMethod("Driver_ReadFinishEvent");
                        // CreateDelegate binds the engine's public method to the event's handler
                        // type; it throws if the method's signature does not fit that type.
                        Delegate handlerRead = Delegate.CreateDelegate(templateRead, this, mInfoRead);
                        readEvent.AddEventHandler(instance, handlerRead);
                    }

                    EventInfo writeEvent = instance.GetType().GetEvent("WriteFinishEvent");
                    if (writeEvent != null)
                    {
                        Type templateWrite = writeEvent.EventHandlerType;
                        MethodInfo mInfoWrite = this.GetType().GetMethod("Driver_WriteFinishEvent");
                        Delegate handlerWrite = Delegate.CreateDelegate(templateWrite, this, mInfoWrite);
                        writeEvent.AddEventHandler(instance, handlerWrite);
                    }

                    EventInfo sendLogEvent = instance.GetType().GetEvent("SendLogEvent");
                    if (sendLogEvent != null)
                    {
                        Type templateLog = sendLogEvent.EventHandlerType;
                        MethodInfo mInfoLog = this.GetType().GetMethod("Driver_SendLogEvent");
                        Delegate handlerLog = Delegate.CreateDelegate(templateLog, this, mInfoLog);
                        sendLogEvent.AddEventHandler(instance, handlerLog);
                    }

                    // The key is cached only here, so if the configuration type is missing, the
                    // next call for this key goes through the first-document path again.
                    if (!this.externDlls.ContainsKey(driverName))
                    {
                        this.externDlls.Add(driverName, driverExternDll);
                    }
                }
            }
        }

        #region PRIVATE METHODS

        /// <summary>
        /// Gets the appropriate instance of a driver, fills it's properties and adds it to the Configuration Item List.
        /// </summary>
        /// <param name="doc">driver document.</param>
        /// <param name="tag">tag of the miniaturized device on the document tag list.</param>
        /// <param name="driverExternDll">dll of of the driver</param>
        /// <param name="driverExtern">loaded assembly of the driver</param>
        /// <param name="orderOfItems">names of the driver item properties, in the order of the parameters</param>
        private void CreateDriverItem(DriverDocument doc, ITypeString tag, DriverExternDll driverExternDll, Assembly driverExtern, List<string> orderOfItems)
        {
            // Documents flagged for recompilation may supply a converted communication string; an
            // empty result falls back to the tag's own CommUri.
            string atributoConfig = null;
            if (doc.NeedRecompileDll)
            {
                atributoConfig = doc.UpdateOldCommunication(tag);
            }

            if (string.IsNullOrEmpty(atributoConfig))
            {
                // Only ITag and DynamicVector tags carry a communication string; any other tag
                // kind produces no driver item at all.
                if (tag is ITag)
                {
                    atributoConfig = ((ITag)tag).CommUri.Item;
                }
                else if (tag is DynamicVector)
                {
                    atributoConfig = ((DynamicVector)tag).CommUri.Item;
                }
                else
                {
                    return;
                }
            }

            // CREATES A CONFIGURATION ITEM FOR EACH __MINIATURIATZED DEVICE GROUP__ ON __TAG LIST__
            // THIS INSTANCE WILL HOLD ALL PARAMETERS REQUIRED FOR A CONFIGURATION!

            object driverInstance = driverExtern.CreateInstance("DorvaRex.DriverItem");

            // Dropping one leading separator avoids an empty first field; for example "¨1¨2"
            // becomes "1¨2", which splits into "1" and "2".
            if(atributoConfig.StartsWith('¨'.ToString()))
            {
                atributoConfig = atributoConfig.Substring(1);
            }
            string[] configParams = atributoConfig.Split('¨');

            int j = 0;
            // The index of the field that holds the element count; -1 means the document has no
            // such field.
            int stepMultiDev = JsonHelper.GetMultiIndex(doc.FullName);
            // An increment of 1 links a single tag; a larger parsed count links a range of vector
            // elements below.
            int increment = 1;
            
            foreach (var param in configParams)
            {
                string configValue = null;

                // SETS CONFIG VALUES
                if (orderOfItems.Count > j)
                {
                    // Field j is named by orderOfItems[j]; a field past the named ones becomes the
                    // divisor when j equals the count, or the offset when j equals the count plus
                    // one.
                    configValue = orderOfItems[j];
                }
                else
                {
                    // Such fields set no item property, because configValue stays null.
                    StoreParameterValue(param, tag, orderOfItems, j);
                }

                if (!String.IsNullOrEmpty(configValue))
                {
                    // Property names are matched case-insensitively; a name the driver item type
                    // lacks is skipped, but the count check below still runs.
                    PropertyInfo p = driverInstance.GetType().GetProperty(configValue, BindingFlags.IgnoreCase| BindingFlags.Public|BindingFlags.Instance);

                    if (p != null)
                    {                        
                        object value = TypeDescriptor.GetConverter(p.PropertyType).ConvertFromString(param);
                        p.SetValue(driverInstance, value, null);
                    }

                    // The count field must be a named field, since this check runs only when
                    // configValue is set; for example "4" there gives increment 4, and "x" resets
                    // it to 1.
                    if (stepMultiDev != -1 && stepMultiDev == j)
                    {
                        // TRY TO CONVERT PARAM INTO INT FIELD - IT'S GOING TO BE USED IN THE FOREACH BELLOW
                        if (!int.TryParse(param, out increment))
                        {
                            increment = 1;
                        }
                    }
                }

                j++;
            }

            List<object> driverItemsList;

            // THE CREATED CONFIGURATION ITEM IS LINKED TO THE DOCUMENT CONTAINING THE INFORMATION FOR THE SERIAL/ ETH CONFIG
            if (driverExternDll.DriverItemsDic == null)
            {
                // Items are grouped per document under the shared DriverExternDll, so documents of
                // one driver key keep separate lists.
                driverExternDll.DriverItemsDic = new Dictionary<DriverDocument, List<object>>();                

                driverItemsList = new List<object>();
                driverExternDll.DriverItemsDic.Add(doc, driverItemsList);
            }
            else
            {
                if (driverExternDll.DriverItemsDic.ContainsKey(doc))
                {
                    driverItemsList = driverExternDll.DriverItemsDic[doc];
                }
                else
                {
                    driverItemsList = new List<object>();
                    driverExternDll.DriverItemsDic.Add(doc, driverItemsList);
                }
            }
            driverItemsList.Add(driverInstance);

            // TAGS CREATED FROM CONFIGURATION DEVICE
            // THIS TAGS WILL BE USED LATER BY THE DRIVER ON THE COMMUNICATION
            List<ITag> tagsDriverList = new List<ITag>();

            // A single-tag item links the tag itself or, for a DynamicVector, its element 0.
            if (increment == 1)
            {
                if (tag is ITag)
                {
                    tagsDriverList.Add(tag as ITag);
                }
                else if (tag is DynamicVector)
                {
                    var tagVector = tag as DynamicVector;

                    // An empty vector first grows by one element so that element 0 exists.
                    if (tagVector.Size1.ValueInt < 1)
                    {
                        bool isOwner;
                        // With initiallyOwned true, the caller owns the named mutex when it
                        // creates it; otherwise isOwner is false and WaitOne blocks until the
                        // mutex is acquired, so callers sharing that name grow the vector one at a
                        // time.
                        tagVector.mutex = new Mutex(true, tagVector.AtomicName, out isOwner);

                        if (!isOwner)
                        {
                            isOwner = tagVector.mutex.WaitOne();
                        }

                        tagVector.Add(false, true);

                        tagVector.mutex.ReleaseMutex();
                    }
                    // An element 0 that is not an ITag links nothing, and the final fallback does
                    // not apply to a DynamicVector, so that item gets an empty tag list.
                    var tagTemp = tagVector[0] as ITag;
                    if (tagTemp != null)
                    {
                        tagsDriverList.Add(tagTemp);

                        // A change subscription is made only when the document asks for TagChanged
                        // notifications.
                        if (doc.IsTagChanged)
                        {
                            doc.SubscribeTag(tagTemp, null, this, true, this.tagEventSubscriptions, tagTemp.Name.ValueString, "TagChanged");
                        }
                    }
                }
            }
            else
            {
                // TAG OF TYPE VECTOR
                double divOfTag = 0;
                // Divisor and offset come from StoreParameterValue for this tag and stay 0 when it
                // stored none; 0 means the value is not copied to elements.
                double addOfIem = 0;

                if (tag is ITag)
                {
                    this.TagValues.TryGetValue(tag as ITag, out divOfTag);
                    this.tagOffsets.TryGetValue(tag as ITag, out addOfIem);
                }

                // TAG NAME NEED TO BE CHECK BECAUSE IT'S SAVE IN THE FORMAT !tagName[i].{att}
                // IT MEANS THAT THE "TagName" IS INCLUDE DENTRO OF THE WITH SYMBOLS [,],{,}
                int i = -1;
                int z = -1;
                int beginIndex = -1;
                // i receives the position used below as the first element of the range.
                string tagName = TagManager.GetTagName(tag, ref i, ref z, ref beginIndex);
                // The leading '@' is stripped so the enumerator below gets exactly one.
                if (tagName.StartsWith('@'.ToString()))
                {
                    tagName = tagName.Substring(1);
                }
                
                // TAG TRY TO FIND A VECTOR TAG
                GeneralTagEnumerator preProcessor = new GeneralTagEnumerator(
                    '@' + tagName,
                    null);

                // FIND THE COLLECTION OF TAGS (VECTOR) SAVED OF THE TAG CREATE WITH THE MINIATURIZED DEVICE
                if (preProcessor.MoveNext() && preProcessor.Current.ErrorCode.Key == EnumTagStringErrors.NoError)
                {
                    // FindTag resolves the enumerated name to the collection tag, which decides
                    // which branch runs below.
                    var colTag = preProcessor.FindTag(preProcessor.Current);

                    // ADD NEW TAG TO THE VECTOR (TAG COLLECTION)
                    if (colTag is DynamicVector)
                    {
                        // A DynamicVector is grown to at least i + increment elements; for
                        // example, with size 4, i 2 and increment 3, one element is added to reach
                        // 5. This branch links no element, so the item falls back to the original
                        // tag when it is an ITag.
                        var tagCol = colTag as DynamicVector;

                        // ADD TAGS INTO VECTOR TAGCOLLECTION
                        if (tagCol.Size1.ValueInt < (i + increment))
                        {
                            bool isOwner;
                            tagCol.mutex = new Mutex(true, tagCol.AtomicName, out isOwner);

                            if (!isOwner)
                            {
                                isOwner = tagCol.mutex.WaitOne();
                            }

                            for (int k = tagCol.Size1.ValueInt; k < (i + increment); k++)
                            {
                                tagCol.Add(false, true);
                            }

                            tagCol.mutex.ReleaseMutex();
                        }
                    }
                    else
                    {
                        // TAG OF TYPE VECTOR                        
                        if (colTag is AbstractVector)
                        {
                            // An AbstractVector has no growth step; only its existing elements in
                            // the range are linked.
                            var tagCol = colTag as AbstractVector;

                            var tagList = tagCol.GetTags();
                            // The range starts at i, or at 0 when i is negative, and is clipped to
                            // the list length; for example i 2 and increment 3 links elements 2 to
                            // 4 of 10, but only elements 2 and 3 of 4.
                            int startIndex = Math.Max(i, 0);
                            int stepLength = Math.Min(tagList.Count, startIndex + increment);
                            for (int k = startIndex; k < stepLength; k++)
                            {
                                var tagChild = tagList[k] as ITag;
                                if (tagChild != null)
                                {
                                    tagsDriverList.Add(tagChild);

                                    // Elements inherit the parent's offset and divisor only when
                                    // they have none yet, so values already set on an element are
                                    // kept.
                                    if (addOfIem != 0)
                                    {
                                        if (!this.tagOffsets.ContainsKey(tagChild))
                                        {
                                            this.tagOffsets.Add(tagChild, addOfIem);
                                        }
                                    }

                                    if (divOfTag != 0)
                                    {
                                        if (!this.TagValues.ContainsKey(tagChild))
                                        {
                                            this.TagValues.Add(tagChild, divOfTag);
                                        }
                                    }

                                    if (doc.IsTagChanged)
                                    {
                                        doc.SubscribeTag(tagChild, null, this, true, this.tagEventSubscriptions, tagChild.Name.ValueString, "TagChanged");
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // THE TAGS ASSOCIATED TO THE CONFIGURATED DEVICE ARE LINKED TO THE CREATED INSTANCE
            if (tagsDriverList.Count == 0 && tag is ITag)
            {
                // When nothing else was linked, an ITag item falls back to the tag it was created
                // from.
                tagsDriverList.Add(tag as ITag);
            }

            // driverInstance is the object created in this call, so this records its tag list for
            // later use by the driver.
            if (!tagsByItem.ContainsKey(driverInstance))
            {
                this.tagsByItem.Add(driverInstance, tagsDriverList);
            }
        }

        /// <summary>
        /// Handles a field past the named ones: position Count stores the divisor in TagValues,
        /// position Count+1 stores the offset in tagOffsets, and numeric fields at later positions
        /// are ignored.
        /// </summary>
        private void StoreParameterValue(string atributo, ITypeString tag, List<string> orderOfItems, int j)
        {
                        
            // Empty fields and non-ITag tags store nothing.
            if (!string.IsNullOrEmpty(atributo))
            {
                var tagZ = tag as ITag;
                if (tagZ != null)
                {
                    // FIX DECIMAL POINT FOR AVOID ERRORS
                    if (CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator == ".")
                    {
                        // Whichever separator does not match the current culture is swapped; under
                        // a "," culture, "0.5" becomes "0,5" before parsing.
                        if(atributo.Contains(","))
                            atributo = atributo.Replace(",", ".");
                    }else if (CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator == ",")
                    {
                        if(atributo.Contains("."))
                            atributo = atributo.Replace(".", ",");
                    }
                    
                    // IS NUMERIC OR NOT
                    if (double.TryParse(atributo, out double valueDouble))
                    {
                        // A repeated call overwrites the stored divisor, so the last item parsed
                        // for a tag wins.
                        if (orderOfItems.Count == j)
                        {
                            // A zero divisor is rejected and logged instead of stored.
                            if (valueDouble != 0)
                            {
                                if (this.TagValues.ContainsKey(tagZ))
                                {
                                    this.TagValues[tagZ] = valueDouble;
                                }
                                else
                                {
                                    this.TagValues.Add(tagZ, valueDouble);
                                }
                            }
                            else
                            {
                                // Only the last path segment names the tag in the log; for example
                                // "Area/Motor" is logged as "Motor".
                                var s = tagZ.Name.ValueString;
                                if (tagZ.Name.ValueString.Contains("/"))
                                {
                                    s = s.Split('/').Last();
                                }

                                var keyStr = string.Format(StringTable.Driver_Div_InvalidParam_0, s);
                                RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, RuntimeSource.Driver, keyStr);
                            }
                        }
                        else if (orderOfItems.Count + 1 == j)
                        {
                            // An offset of zero is stored as given, unlike a zero divisor.
                            if (this.tagOffsets.ContainsKey(tagZ))
                            {
                                this.tagOffsets[tagZ] = valueDouble;
                            }
                            else
                            {
                                this.tagOffsets.Add(tagZ, valueDouble);
                            }
                        }
                    }
                    else
                    {
                        // A non-numeric field is labelled "Div" at the divisor position and "Add"
                        // at every later position.
                        var number = orderOfItems.Count == j ? "Div" : "Add";

                        var s = tagZ.Name.ValueString;
                        if (tagZ.Name.ValueString.Contains("/"))
                        {
                            s = s.Split('/').Last();
                        }

                        var keyStr = string.Format(StringTable.Driver_Div_InvalidParam, s, number);
                        RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, RuntimeSource.Driver, keyStr);
                    }
                }
            }
        }
        #endregion
    }
}
