/*
 * Pushes tag values out to external driver assemblies through reflection. Write(doc) finds the
 * driver entry by the document's key and passes all of that document's items to WriteDriver. The
 * three-argument Write passes one item with a tag label instead. WriteDriver starts a background
 * thread that runs a WriteWorker's WriteLoop. ReadDriverItems copies each item's tag values,
 * adjusted by per-tag offsets or divisors, into the item's "Values" property, then passes the
 * items and the document's configuration to the driver's write method. GetCommunicatingTags
 * gathers the tags and tag managers bound to an item.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Kernel.Engine;
using DriverEditor;
using ConfigSuite.Internationalization;
using Kernel.Tag;
using ConfigSuite;
using ConfigSuite.ProjectSettings;
using Kernel.Exceptions;
using Newtonsoft.Json.Linq;
using Kernel.Helpers;
using Newtonsoft.Json;
using System.Collections;
using System.Runtime.Loader;
using System.Threading;
using System.Runtime.InteropServices;
namespace DriverEngine
{
    public partial class DriverEngine : AbstractEngine
    {
        private void ReadDriverItems(DriverDocument workingDrawingDoc, DriverExternDll assemblyItem, MethodInfo writeMeth)
        {
            if (workingDrawingDoc == null || assemblyItem == null || writeMeth == null)
                return;

            // Any failure, including one thrown by the driver inside Invoke, is logged and the
            // write cycle produces nothing.
            try
            {
                //Prepare message object
                object msgObj = Activator.CreateInstance(writeMeth.GetParameters()[1].ParameterType);

                // The Values property is cached on the driver entry. It is read from the first
                // item's type once and reused for later items and later calls.
                PropertyInfo p = assemblyItem.ValuesProperty;
                foreach (object o in assemblyItem.DriverItemsDic[workingDrawingDoc])
                {
                    if (p == null)
                    {
                        p = o.GetType().GetProperty("Values");
                        assemblyItem.ValuesProperty = p;
                    }
                    // An item whose type has no Values property is skipped, so it is also left out
                    // of the message list.
                    if (p == null)
                        continue;

                    List<object> vals = new List<object>();

                    // An item with no mapped tags still goes into the message, with its Values
                    // left as they were.
                    if (tagsByItem.ContainsKey(o))
                    {
                        foreach (var value in tagsByItem[o])
                        {
                            Object tagValueObj = value.Value.Value;

                            double v;
                            // An offset takes precedence over a divisor. For example, a value of
                            // 120 with a minimum of 100 is sent as 20. A non-numeric value, or a
                            // divisor of zero, leaves the raw value unchanged.
                            if (tagOffsets.TryGetValue(value, out double min) && double.TryParse(tagValueObj.ToString(), out v))
                            {
                                tagValueObj = v - min;
                            }
                            else if (TagDivisors.TryGetValue(value, out double res) && double.TryParse(tagValueObj.ToString(), out double v1) && res != 0)
                            {
                                // The sign of the divisor picks the operation. A value of 5 with
                                // 10 becomes 50, while 5 with -4 becomes 5 / 4 = 1.25.
                                if (res > 0)
                                    tagValueObj = v1 * res;
                                else
                                    tagValueObj = v1 / Math.Abs(res);

                                // Integer tags are rounded to whole numbers, so 1.25 becomes 1.
                                // Math.Round defaults to banker's rounding, so 2.5 becomes 2.
                                if (value.Type == EnumTagType.Integer && double.TryParse(tagValueObj.ToString(), out v))
                                    tagValueObj = Math.Round(v, 0);
                            }

                            vals.Add(tagValueObj);

                            // The log reports the unadjusted value. It uses the name segment after
                            // the first '/' if there is one, and otherwise the atomic name.
                            if (IsDriverGroupPath(value.CommUri.Group))
                            {
                                string ss = value.AtomicName;
                                if (value.Name.ValueString.Contains("/")) ss = value.Name.ValueString.Split('/')[1];
                                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, Kernel.Messages.RuntimeSource.Driver, string.Format(StringTable.DriverExternDll_ReadWrite, workingDrawingDoc.Name, ss, value.Value.Value));
                            }
                        }

                        // The new list replaces the item's Values, holding one entry per tag in
                        // tag order.
                        p.SetValue(o, vals, null);
                    }

                    ((IList)msgObj).Add(o);
                }

                // The driver is called only if at least one item was collected and a configuration
                // exists under the document's name.
                if (((IList)msgObj).Count > 0 && assemblyItem.ConfigurationInstance.ContainsKey(workingDrawingDoc.Name))
                {
                    object[] writeParams = { assemblyItem.ConfigurationInstance[workingDrawingDoc.Name], msgObj };
                    writeMeth.Invoke(assemblyItem.RuntimeInstance, writeParams);
                }
            }
            catch (Exception ex)
            {
                // Exceptions thrown inside Invoke arrive wrapped in TargetInvocationException, so
                // the inner message is logged when present.
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, Kernel.Messages.RuntimeSource.Driver, (ex.InnerException ?? ex).Message);
            }
        }

        /// <summary>
        /// Returns an empty list when o is null or the lookup maps are null. When the document is
        /// read-only on screen, only entries with client subscribers are kept; otherwise every
        /// bound entry is returned.
        /// </summary>
        private List<ITagComm> GetCommunicatingTags(object o, DriverDocument doc)
        {
            List<ITagComm> lTagReadFromDriver = new List<ITagComm>();
            List<ITag> tags;

            if (tagsByItem != null && o != null)
            {
                if (tagsByItem.TryGetValue(o, out tags))
                {
                    if (doc.ReadOnlyOnScreen)
                    {
                        foreach (var t in tags)
                        {
                            if (t.Value.HasEventsSubscribedByClients())
                            {
                                lTagReadFromDriver.Add(t);
                            }
                        }
                    }
                    else lTagReadFromDriver.AddRange(tags.Cast<ITagComm>());
                }
            }

            List<TagManager> tagsMng;
            if (tagManagersByItem != null && o != null)
            {
                if (tagManagersByItem.TryGetValue(o, out tagsMng))
                {
                    if (doc.ReadOnlyOnScreen)
                    {
                        // A tag manager is added once as soon as any one of its flat tags has a
                        // subscriber; the scan of that manager's tags stops after the first match.
                        foreach (var ts in tagsMng)
                        {
                            foreach (ITag t in ts.FlatTags)
                            {
                                if (t != null)
                                {
                                    if (t.Value.HasEventsSubscribedByClients())
                                    {
                                        lTagReadFromDriver.Add(ts);
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    else lTagReadFromDriver.AddRange(tagsMng.Cast<ITagComm>());
                }
            }
            return lTagReadFromDriver;
        }

        /// <summary>
        /// Returns without doing anything if the engine is stopped, doc is null, no driver matches
        /// the key, the driver has no runtime instance, or the driver has no items for doc. The
        /// null label passed on covers every tag.
        /// </summary>
        public void Write(DriverDocument doc)
        {
            if (!IsRunning)
                return;

            if (doc == null) return;

            string k = doc.GetDriverKey();

            if (!externDlls.ContainsKey(k))
                return;

            DriverExternDll itemDriver = externDlls[k];

            if (itemDriver.RuntimeInstance == null)
                return;
            if (itemDriver.DriverItemsDic == null) return;
            if (!itemDriver.DriverItemsDic.ContainsKey(doc)) return;

            WriteDriver(doc, itemDriver.DriverItemsDic[doc], null);
        }

        /// <summary>
        /// Does no running or null checks of its own and relies on the tracking check in
        /// WriteDriver.
        /// </summary>
        public void Write(DriverDocument doc, object driverItem, string singleTagName)
        {
            List<object> items = new List<object> { driverItem };
            WriteDriver(doc, items, singleTagName);
        }

        public void WriteDriver(DriverDocument doc, List<object> items, string singleTagName)
        {
            WriteWorker worker = new WriteWorker();
            worker.Engine = this;
            worker.Document = doc;
            worker.Objects = items;
            worker.Label = singleTagName;

            // The worker is built first, but an untracked document starts no thread.
            if (!IsDriverTracked(worker.Document))
                return;

            Thread td1 = new Thread(new ThreadStart(worker.WriteLoop));
            td1.Name = this.EngineName;

            // STA is requested only on Windows, because setting that apartment state is not
            // supported on other platforms.
            if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
            {
                td1.SetApartmentState(ApartmentState.STA);
            }

            // As a background thread, the write does not keep the process alive at shutdown.
            td1.IsBackground = true;
            td1.Start();
        }

    }
}
