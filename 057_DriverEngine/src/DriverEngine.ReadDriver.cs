/*
 * Reads a document's items through an external driver invoked by reflection, and does nothing if
 * the document is finishing, filtering is on or the driver is not loaded. If the driver reports it
 * is not connected, the tags of the document's items get quality 0 and no read happens. Otherwise
 * the items are collected into a list built from the driver's Read signature and passed in one
 * call. Items with a pending write, or a read started under ten seconds ago, are left out.
 * lastUpdatedByOwner holds in-flight read markers under a lock, and they are cleared for the
 * document's items if the call throws.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using DriverEditor;
using Kernel.Engine;
using Kernel.Helpers;
using Kernel.Messages;
using Kernel.Tag;

namespace DriverEngine
{
    public partial class DriverEngine : AbstractEngine
    {
        /// <summary>
        /// Read the items of the document through its external driver
        /// </summary>
        /// <param name="doc"></param>
        public void ReadDriver(DriverDocument doc)
        {
            if (doc == null)
                return;

            if (doc.IsFinishing)
                return;

            if (filteringEnabled)
                return;

            var key = doc.GetDriverKey();
            if (externDlls == null || !externDlls.ContainsKey(key))
                return;

            var driver = externDlls[key];
            if (driver.RuntimeInstance == null)
                return;

            if (driver.DriverItemsDic == null)
                return;

            MethodInfo isConnected = driver.IsConnected;
            if (isConnected != null)
            {
                object ConnectObj = isConnected.Invoke(driver.RuntimeInstance, null);

                // The result is compared as upper-cased text, so a boolean false or the string
                // "false" both count as disconnected; null or any other value goes on to reading.
                if (ConnectObj != null && ConnectObj.ToString().ToUpper() == "FALSE")
                {
                    if (driver.DriverItemsDic.ContainsKey(doc))
                    {
                        foreach (var item in driver.DriverItemsDic[doc])
                        {
                            if (!tagsByItem.ContainsKey(item))
                                continue;

                            foreach (var tag in tagsByItem[item])
                                SetTagQuality(tag, 0);
                        }
                    }

                    if (IsDocumentDriverConfigured(doc))
                    {
                        RuntimeLogger.Log(LogLevel.MessageSeverity.debug, RuntimeSource.DriverEngine,
                            string.Format("Document '{0}' read error - Not Connected", doc.Name));
                    }

                    return;
                }
            }

            //Each external driver has a read method
            var rdmet = driver.ReadWriteMethod;
            // A combined read/write method takes precedence, and ReadDocumentItems handles the
            // whole read in that case.
            if (rdmet != null)
            {
                ReadDocumentItems(doc, driver, rdmet);
                return;
            }

            var readMethod = driver.ReadMethod;
            // The fallback looks up a public method named "Read" by name only.
            if (readMethod == null)
                readMethod = driver.RuntimeInstance.GetType().GetMethod("Read");

            if (readMethod == null)
                return;

            if (!driver.DriverItemsDic.ContainsKey(doc))
                return;

            bool configured = IsDocumentDriverConfigured(doc);

            var tgs = driver.DriverItemsDic[doc];

            // Read must take at least two parameters, and the second one's type decides the list.
            // If that type is itself an IList it is instantiated directly. Otherwise a List<T> of
            // it is made, so a parameter type Foo yields List<Foo>.
            var param = readMethod.GetParameters()[1].ParameterType;

            IList changes = Activator.CreateInstance(param) as IList;
            if (changes == null)
                changes = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(param));

            foreach (var item in tgs)
            {
                if (!tagsByItem.ContainsKey(item))
                    continue;

                var tags = GetReadableTags(item, doc);
                if (tags.Count == 0)
                    continue;

                lock (lastWriteTimes)
                {
                    // An entry in lastWriteTimes means a write is outstanding for the item, so it
                    // is skipped this cycle; per-tag errors are logged only when the document's
                    // driver is configured.
                    if (lastWriteTimes.ContainsKey(item))
                    {
                        if (configured)
                        {
                            foreach (var tag in tags)
                            {
                                RuntimeLogger.Log(LogLevel.MessageSeverity.error, RuntimeSource.DriverEngine,
                                    string.Format(StringTable.Driver_Read_Error_Writing, GetTagAtomicName(tag)));
                            }
                        }

                        continue;
                    }
                }

                lock (lastUpdatedByOwner)
                {
                    if (lastUpdatedByOwner.ContainsKey(item))
                    {
                        // Markers act as a ten-second timeout. A marker 4 s old skips the item,
                        // while one 12 s old is removed and the item is read this cycle without a
                        // new marker.
                        TimeSpan elapsed = DateTime.Now - lastUpdatedByOwner[item];
                        if (!(elapsed.TotalSeconds > 10))
                        {
                            if (configured)
                            {
                                foreach (var tag in tags)
                                {
                                    RuntimeLogger.Log(LogLevel.MessageSeverity.error, RuntimeSource.DriverEngine,
                                        string.Format("Read not executed for Tag='{0}' Doc='{1}'. Last attempt was not finished.", GetTagAtomicName(tag), doc.Name));
                                }
                            }

                            continue;
                        }

                        lastUpdatedByOwner.Remove(item);
                    }
                    else
                    {
                        // With no marker, the item is read only when HasQueued returns true, and a
                        // marker with the current time is stored before the driver call.
                        if (!HasQueued(item))
                            continue;

                        lastUpdatedByOwner.Add(item, DateTime.Now);
                    }
                }

                if (configured)
                {
                    foreach (var tag in tags)
                    {
                        RuntimeLogger.Log(LogLevel.MessageSeverity.error, RuntimeSource.DriverEngine,
                            string.Format(StringTable.DriverExternDll_Read, GetTagAtomicName(tag), doc.Name));
                    }
                }

                changes.Add(item);
            }

            try
            {
                //Call external driver and read all update data.
                if (changes.Count > 0)
                {
                    // The driver gets the configuration object stored under the document's name
                    // plus the collected list; an empty list means no call.
                    object[] p = { driver.ConfigurationInstance[doc.Name], changes };

                    readMethod.Invoke(driver.RuntimeInstance, p);
                }
            }
            catch
            {
                // Markers are dropped for every item of the document, not only those sent, so they
                // are eligible again next cycle; the exception itself is not rethrown.
                foreach (var item in tgs)
                {
                    lock (lastUpdatedByOwner)
                    {
                        if (lastUpdatedByOwner.ContainsKey(item))
                            lastUpdatedByOwner.Remove(item);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the segment after the first '/', so "Area/Pump1/Speed" gives "Pump1"; names
        /// without '/' use the AtomicName of the tag cast to ITypeString.
        /// </summary>
        private static string GetTagAtomicName(ITag tag)
        {
            if (tag.Name.ValueString.Contains("/"))
                return tag.Name.ValueString.Split('/')[1];

            return ((ITypeString)tag).AtomicName;
        }
    }
}
