/*
 * Sets up the driver engine's lifecycle on top of AbstractEngine. It names the engine, asks to
 * hear tag manager changes, and supplies a listener rule that is built on first use. Starting
 * hooks assembly resolution, the DriverUtil document callbacks and the tag collection handler
 * before it calls the base start. Reloading only wraps the base reload in log lines. The fields
 * hold per-document, per-driver and per-tag state that the other parts of this partial class
 * share.
 */
using DriverEditor;
using DriverEditor.Objects;
using DriverEditor.Util;
using Kernel.Collections;
using Kernel.Messages;
using System;
using System.Collections;
using ConfigSuite.ProjectSettings;

namespace DriverEngine
{
    using Kernel;
    using Kernel.Helpers;
    using System.Collections.Generic;
    using System.Collections.Concurrent;
    using Kernel.Engine;
    using Kernel.Tag;
    using ConfigSuite.Internationalization;
    using System.Threading;
    using Kernel.Helpers.Drivers;

    public partial class DriverEngine : AbstractEngine
    {
        public override string EngineName => "Driver";

        public override bool ListensTagManagerChanges => true;

        protected override string WatchedDirectory => "Driver";

        public override IListenerRule ListenerRule
        {
            get
            {
                // The rule is built on the first read and reused after that, so Starting registers
                // the same object with TagManager.RegisterCollectionChanged that later reads
                // return.
                if (this.cachedListenerRule == null)
                {
                    this.cachedListenerRule = new CommListenerRule(this.EngineName, ServerType.Driver.ToString());
                }
                return this.cachedListenerRule;
            }
        }

        protected override void Starting()
        {
            RuntimeLogger.Log(LogLevel.MessageSeverity.Info, RuntimeSource.System, string.Format(StringTable.StartingEngine, StringTable.DriverEditor_Name));
            try
            {
                // ResolveDriverAssembly runs whenever the default load context fails to find an
                // assembly. It is hooked first, ahead of the callbacks that can open documents.
                System.Runtime.Loader.AssemblyLoadContext.Default.Resolving += this.ResolveDriverAssembly;
                // DriverUtil sends tag read/write updates to ConfigureDocumentTags and document
                // property updates to NotifyDocumentChanged. Driver init and finish events open
                // and close documents.
                DriverUtil.RegisterUpdateReadWriteEvent(this.ConfigureDocumentTags);
                DriverUtil.RegisterUpdateDocumentPropertyEvent(this.NotifyDocumentChanged);
                DriverUtil.RegisterInitDriverEvent(this.OpenDocument);
                DriverUtil.RegisterFinishDriverEvent(this.CloseDocument);
                Kernel.Tag.TagManager.RegisterCollectionChanged(this.ListenerRule, new System.Collections.Specialized.NotifyCollectionChangedEventHandler(this.HandleItemsChanged));
                // ShutdownDrivers runs on the thread pool and is not awaited, so base.Starting is
                // called without waiting for it to finish.
                System.Threading.Tasks.Task.Run(this.ShutdownDrivers);
                base.Starting();
                RuntimeLogger.Log(LogLevel.MessageSeverity.Info, RuntimeSource.System, string.Format(StringTable.StartedEngine, StringTable.DriverEditor_Name));
            }
            catch (Exception ex)
            {
                // A failure in any step is logged as two warnings and not rethrown. Registrations
                // made before the throw stay in place, and if the throw comes earlier,
                // base.Starting is never reached.
                RuntimeLogger.Log(LogLevel.MessageSeverity.Warning, RuntimeSource.System, ex.Message);
                RuntimeLogger.Log(LogLevel.MessageSeverity.Warning, RuntimeSource.System, string.Format(StringTable.StartedEngineError, StringTable.DriverEditor_Name));
            }
        }

        protected override void Reloading()
        {
            RuntimeLogger.Log(LogLevel.MessageSeverity.Info, RuntimeSource.System, string.Format(StringTable.ReloadingEngine, StringTable.DriverEditor_Name));
            // No DriverUtil or tag manager registration is repeated on reload; only the base
            // reload runs between the two log lines.
            base.Reloading();
            RuntimeLogger.Log(LogLevel.MessageSeverity.Info, RuntimeSource.System, string.Format(StringTable.ReloadedEngine, StringTable.DriverEditor_Name));
        }

        private Dictionary<string, DriverDocument> documentsByName;
        private Dictionary<DriverDocument, List<ITypeString>> typeStringsByDocument;
        private Dictionary<DriverDocument, List<TagManager>> tagManagersByDocument;
        private Dictionary<string, Dictionary<string, ITagEvent>> tagEventsByName;
        private Dictionary<string, Timer> DriverTimers;
        private IList<ITypeString> typeStrings;
        private List<string> QueuedDriverKeys;
        private Dictionary<string, DriverStatus> driverStatuses;
        private Dictionary<string, DriverStructure> driverStructures;
        private Dictionary<string, string> configTextByType;
        private bool isStopping;
        private bool isRunning;
        /// <summary>
        /// This is the only collection created with the object; every other collection field starts
        /// out null in this declaration.
        /// </summary>
        private Dictionary<string, Timer> documentTimers = new Dictionary<string, Timer>();
        private EngineInfo engineInfo;
        private bool AutoConnectEnabled;
        private IListenerRule cachedListenerRule;
        private Dictionary<string, DriverExternDll> externDlls;
        private Dictionary<object, List<ITag>> tagsByItem;
        private Dictionary<object, List<TagManager>> tagManagersByItem;
        private Dictionary<object, string> keyNames;
        private Dictionary<object, DateTime> lastTimestamps;
        private Dictionary<object, DateTime> StagedTimestamps;
        private Dictionary<ITag, double> TagDivisors;
        private Dictionary<ITag, double> tagOffsets;
        private List<string> ConnectedDriverKeys;
        private Dictionary<DriverDocument, List<AutoReadOnlyOnScreenItem>> readOnlyItemsByDocument;
        /// <summary>
        /// Each owner object maps to a non-generic System.Collections.Queue, so items taken from it
        /// come back as object.
        /// </summary>
        private Dictionary<object, Queue> QueuesByOwner;
        private Dictionary<string, List<DriverDocument>> DocumentsByChannel;
        internal static DriverEngine Instance;
    }
}
