using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ConfigSuite.Internationalization;
using DriverEditor;
using DriverEditor.Objects;
using Kernel.Helpers;
using Kernel.Messages;
using Kernel.Tag;

namespace DriverEngine
{
    public partial class DriverEngine
    {
        // The same caches under the names other parts of the engine use for them.
        private Dictionary<object, DateTime> PendingWrites => lastTimestamps;
        private Dictionary<object, DateTime> WritingTimestamps => lastTimestamps;
        private Dictionary<object, DateTime> lastConnects4TrySub => lastTimestamps;
        private Dictionary<string, Timer> relatedNodesToStatusEvalTimers => documentTimers;

        /// <summary>
        /// Polls once a second while the document has on-screen auto-read items and passes each
        /// change of a tag's client subscription on to the driver.
        /// </summary>
        private async Task CheckAutoReadOnlyOnScreenAsync(DriverDocument doc)
        {
            await Task.Run(() =>
            {
                while (readOnlyItemsByDocument != null && readOnlyItemsByDocument.TryGetValue(doc, out var items))
                {
                    foreach (var item in items.ToArray())
                    {
                        if (item.Tag == null)
                            continue;
                        bool canRead = item.Tag.Value.HasEventsSubscribedByClients();
                        if (canRead != item.CanRead)
                        {
                            item.CanRead = canRead;
                            UpdateAutoRead(doc, item);
                        }
                    }
                    Thread.Sleep(1000);
                }
            });
        }

        /// <summary>The state a read thread of one document runs with.</summary>
        private sealed class ReadContext
        {
            public DriverEngine Engine;
            public DriverDocument Document;

            public void ReadLoop()
            {
                Engine.ReadThread(Document);
            }
        }

        /// <summary>The state a write thread of one document runs with.</summary>
        private sealed class WriteWorker
        {
            public DriverEngine Engine;
            public DriverDocument Document;
            public List<object> Objects;
            public string Label;

            public void WriteLoop()
            {
                Engine.WriteThread(Document, Objects, Label);
            }
        }

        /// <summary>Sets one read value on its tag on a worker task (auto-connect mode).</summary>
        private sealed class AsyncRunner
        {
            public DriverEngine Owner;
            public bool IsFlagSet;
            public object Value;
            public ITag TargetTag;

            public Task RunAsync()
            {
                TargetTag.SetValueWithEngineInfo(Value, Owner.engineInfo);
                Owner.NotifyDriverTag(TargetTag, 0, true);
                if (IsFlagSet)
                {
                    string groupName = TargetTag.Name.ValueString.Contains("/")
                        ? TargetTag.Name.ValueString.Split('/')[1]
                        : TargetTag.AtomicName;
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Warning, RuntimeSource.Driver, string.Format(StringTable.DriverExternDll_ReadFinished, groupName, Value));
                }
                return Task.CompletedTask;
            }
        }
    }
}
