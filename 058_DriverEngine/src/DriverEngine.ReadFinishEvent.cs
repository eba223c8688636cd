/*
 * Handles a driver's read-finished callback for one request object, which is used only through
 * reflection on its "Status", "Values" and per-driver structure properties. The tags registered
 * for the object are looked up, and then one of two paths runs. If a write is pending, the current
 * tag values are pushed back to the driver's values property and nothing is read. Otherwise the
 * read status is checked, each read value is scaled and offset, and it is assigned to its tag by
 * position. Tag managers are filled from a driver structure, and when auto-connect is on the
 * assignments run as tasks that are awaited before returning.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading.Tasks;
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
        public void Driver_ReadFinishEvent(object item)
        {
            List<ITagComm> finalListTags = new List<ITagComm>();
            List<ITag> additionalListTags;
            List<TagManager> managerListTags;
            List<Task> taskList;

            // Plain tags are looked up first, and a request found there never uses tag managers.
            // If the lookup fails, TryGetValue leaves additionalListTags null, and later scaling
            // depends on that.
            if (tagsByItem.TryGetValue(item, out additionalListTags))
            {
                finalListTags.AddRange(additionalListTags);
            }
            else if (tagManagersByItem.TryGetValue(item, out managerListTags))
            {
                finalListTags.AddRange(managerListTags);
            }
            else
            {
                return;
            }

            //Pending write: collect the current tag values and hand them to the driver
            lock (PendingWrites)
            {
                if (PendingWrites.ContainsKey(item))
                {
                    lock (StagedTimestamps)
                    {
                        if (StagedTimestamps.ContainsKey(item))
                        {
                            // A staged timestamp is dropped so that a later read of this request
                            // does not compare against it.
                            StagedTimestamps.Remove(item);
                        }
                    }

                    List<object> writeValues = new List<object>();
                    string driverKey = null;
                    bool driverLoadable = false;

                    foreach (ITagComm tag in finalListTags)
                    {
                        ITypeString typeString = tag as ITypeString;

                        if (typeString == null)
                        {
                            continue;
                        }

                        // Only the first tag whose document resolves decides the driver key and
                        // the loadable flag for the whole request.
                        if (driverKey == null)
                        {
                            DriverDocument document = FindDocumentByTypeString(typeString);

                            if (document != null)
                            {
                                driverKey = document.GetDriverKey();
                                driverLoadable = IsDocumentDriverLoadable(document);
                            }
                        }

                        if (driverLoadable)
                        {
                            string tagPath = null;
                            ITag pathTag = tag as ITag;

                            if (pathTag != null)
                            {
                                // A name such as "Plant/Pump1" yields "Pump1". With more segments
                                // only the second is kept, so "A/B/C" yields "B".
                                if (pathTag.Name.ValueString.Contains("/"))
                                {
                                    tagPath = pathTag.Name.ValueString.Split('/')[1];
                                }
                                else
                                {
                                    tagPath = pathTag.AtomicName;
                                }
                            }
                            else
                            {
                                TagManager manager = tag as TagManager;

                                if (manager != null)
                                {
                                    tagPath = Paths.GetParcialPath(manager.Name);
                                }
                            }

                            if (string.IsNullOrEmpty(tagPath))
                            {
                                continue;
                            }

                            RuntimeLogger.Log(LogLevel.MessageSeverity.Warning, RuntimeSource.Driver, string.Format(StringTable.Driver_Read_Error_Writing, tagPath));
                        }

                        // The values list holds entries only for tags that are both ITypeString
                        // and ITag, in their list order.
                        ITag writeTag = typeString as ITag;

                        if (writeTag != null)
                        {
                            writeValues.Add(writeTag.Value.Value);
                        }
                    }

                    // If no document resolved, no driver key exists and the collected values are
                    // discarded.
                    if (driverKey != null)
                    {
                        PropertyInfo writeValuesProperty = externDlls[driverKey].ValuesProperty;

                        if (writeValuesProperty != null)
                        {
                            writeValuesProperty.SetValue(item, writeValues, null);
                        }
                    }

                    return;
                }
            }

            // A request type with no Status property is treated as successful.
            PropertyInfo statusProperty = item.GetType().GetProperty("Status");

            //Check if status has been read
            if (statusProperty != null)
            {
                object status = statusProperty.GetValue(item);

                // Only a status whose text is "0" counts as success. A null or other status goes
                // to error reporting for all tags, and no values are applied.
                if (status == null || status.ToString() != "0")
                {
                    ReportDriverResults(item, status, finalListTags, true);
                    return;
                }
            }

            PropertyInfo valuesProperty = item.GetType().GetProperty("Values");

            if (valuesProperty == null)
            {
                return;
            }

            List<object> objectsValues = valuesProperty.GetValue(item) as List<object>;

            if (objectsValues == null)
            {
                return;
            }

            taskList = null;

            if (AutoConnectEnabled)
            {
                taskList = new List<Task>();
            }

            // Values are matched to tags by position, so value i belongs to finalListTags[i].
            for (int index = 0; index < objectsValues.Count; index++)
            {
                AsyncRunner runner = new AsyncRunner();
                runner.Owner = this;

                ITagComm tag = finalListTags[index];
                runner.IsFlagSet = IsDriverGroupPath(tag.CommUri.Group);

                if (tag == null)
                {
                    continue;
                }

                // The staged timestamp is removed on the first pass that reaches this block, so it
                // is compared against only one tag per request.
                lock (StagedTimestamps)
                {
                    if (StagedTimestamps.ContainsKey(item))
                    {
                        DateTime stagedTime = StagedTimestamps[item];
                        StagedTimestamps.Remove(item);

                        AbstractTag abstractTag = tag as AbstractTag;

                        //The tag has changed after the request: keep its newer value
                        if (abstractTag != null && abstractTag.Timestamp != null && stagedTime < abstractTag.Timestamp.ValueDateTime)
                        {
                            continue;
                        }
                    }
                }

                runner.Value = objectsValues[index];

                // Scaling and offset apply only to requests found in tagsByItem.
                if (additionalListTags != null)
                {
                    double divisor;
                    double readValue;

                    // The text of the value must parse as a double, and a zero divisor disables
                    // scaling.
                    if (TagDivisors != null
                        && TagDivisors.TryGetValue(additionalListTags[index], out divisor)
                        && double.TryParse(runner.Value.ToString(), out readValue)
                        && divisor != 0d)
                    {
                        // A positive divisor divides and a negative one multiplies by its
                        // magnitude. With a raw 1500, a divisor of 10 gives 150 and a divisor of
                        // -10 gives 15000.
                        if (divisor > 0d)
                        {
                            runner.Value = readValue / divisor;
                        }
                        else
                        {
                            divisor = Math.Abs(divisor);
                            runner.Value = readValue * divisor;
                        }
                    }

                    double offset;
                    double scaledValue;

                    // The offset is added after scaling, so a scaled 150 with offset 2.5 becomes
                    // 152.5. The text of the value must parse as a double, or the offset is not
                    // applied.
                    if (tagOffsets != null
                        && tagOffsets.TryGetValue(additionalListTags[index], out offset)
                        && double.TryParse(runner.Value.ToString(), out scaledValue))
                    {
                        runner.Value = scaledValue + offset;
                    }
                }

                // The single engineInfo is created lazily and reused. Its Info is overwritten for
                // each tag with "Server_Group", for example "Srv1_G2".
                if (engineInfo == null)
                {
                    engineInfo = new EngineInfo(this);
                }

                engineInfo.Info = string.Concat(tag.CommUri.Server, "_", tag.CommUri.Group);

                runner.TargetTag = tag as ITag;

                if (runner.TargetTag != null)
                {
                    // Tags without a quality object are left untouched.
                    if (runner.TargetTag.Quality == null)
                    {
                        continue;
                    }

                    // With auto-connect the runner applies its value asynchronously, and no
                    // notification or log happens on this path.
                    if (AutoConnectEnabled)
                    {
                        taskList.Add(Task.Run(runner.RunAsync));
                        continue;
                    }

                    // The value is set together with the engine info, and the tag is then
                    // announced to listeners with code 0.
                    runner.TargetTag.SetValueWithEngineInfo(runner.Value, engineInfo);
                    NotifyDriverTag(runner.TargetTag, 0, true);

                    // The read-finished message is logged only for tags whose group passes
                    // IsDriverGroupPath.
                    if (!runner.IsFlagSet)
                    {
                        continue;
                    }

                    string groupName;

                    if (runner.TargetTag.Name.ValueString.Contains("/"))
                    {
                        groupName = runner.TargetTag.Name.ValueString.Split('/')[1];
                    }
                    else
                    {
                        groupName = runner.TargetTag.AtomicName;
                    }

                    // The raw value from the driver is logged, not the scaled or offset value.
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Warning, RuntimeSource.Driver, string.Format(StringTable.DriverExternDll_ReadFinished, groupName, objectsValues[index]));
                    continue;
                }

                TagManager tagManager = tag as TagManager;

                if (tagManager == null)
                {
                    continue;
                }

                // The tag manager's document gives the driver type. configTextByType maps that
                // type to the name of the property on the request that holds the read structure.
                DriverDocument driverDocument = FindDocumentOfTypeString(tagManager);

                if (driverDocument == null)
                {
                    continue;
                }

                string structurePropertyName;

                if (!configTextByType.TryGetValue(driverDocument.DriverType, out structurePropertyName))
                {
                    continue;
                }

                PropertyInfo structureProperty = item.GetType().GetProperty(structurePropertyName);

                if (structureProperty == null)
                {
                    continue;
                }

                object structure = structureProperty.GetValue(item);

                // The structure is spread onto the manager's tags. taskList is passed on and is
                // null when auto-connect is off.
                MapStructureToTags(structure, runner.Value, tagManager, runner.IsFlagSet, taskList);
                NotifyDriverTag(tagManager, 0, true);
            }

            if (AutoConnectEnabled)
            {
                // The caller's thread is blocked until every queued assignment has finished, and a
                // faulted task surfaces here as an AggregateException.
                Task.WhenAll(taskList).Wait();
            }
        }
    }
}
