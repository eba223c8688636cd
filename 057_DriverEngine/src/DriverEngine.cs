/*
 * Runs the "Driver" engine. Starting hooks assembly resolution, publishes this object through the
 * static Instance field and starts Cleanup in the background. It then runs the base startup and
 * registers four DriverUtil callbacks plus a TagManager collection handler tied to ListenerRule.
 * The dictionaries below hold per-document, per-key and per-tag state for those handlers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Loader;
using System.Threading;
using System.Threading.Tasks;
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using DriverEditor.Objects;
using DriverEditor.Util;
using Kernel.Engine;
using Kernel.Helpers;
using Kernel.Messages;
using Kernel.Tag;
using Kernel.Helpers.Drivers;

namespace DriverEngine
{
    public partial class DriverEngine: AbstractEngine
    {
        #region Attributes

        private Dictionary<string, DriverEditor.DriverDocument> documentsByName;
        private Dictionary<DriverEditor.DriverDocument, List<ITypeString>> TypeStringsByDocument;
        private Dictionary<string, Dictionary<string, ITagEvent>> tagEventSubscriptions;
        private Dictionary<string, Timer> pollTimers;
        private IList<ITypeString> typeStrings;
        private List<string> InitializedDriverKeys;
        private Dictionary<string, DriverStatus> driverStatuses; 
        private Boolean filteringEnabled, isInitialized;
        private Dictionary<string, Timer> Timers;

        //Variable que contiene el EngineInfo
        private EngineInfo engineInfo;

        private IListenerRule cachedListenerRule;
        private Dictionary<string, DriverExternDll> externDlls;
        private Dictionary<object, List<ITag>> tagsByItem;
        private Dictionary<object, DateTime> lastWriteTimes;
        private Dictionary<object, DateTime> lastUpdatedByOwner;

        private Dictionary<ITag, double> TagValues;
        private Dictionary<ITag, double> tagOffsets;

        private List<string> driverKeys;
        private Dictionary<DriverEditor.DriverDocument, List<AutoReadOnlyOnScreenItem>> AutoReadItemsByDocument;
        private Dictionary<object, Queue> queuesByOwner;
        private Dictionary<string, List<DriverEditor.DriverDocument>> documentsByKey;

        /// <summary>
        /// Set in Starting before base.Starting and before any callback registration, so static
        /// code sees this engine once callbacks can fire.
        /// </summary>
        private static DriverEngine Instance;

        #endregion

        #region Properties
        public override string EngineName
        {
            get
            {
                return "Driver";
            }
        }

        /// <summary>
        /// True here, matching the HandleCollectionChanged registration that Starting makes with
        /// TagManager.
        /// </summary>
        public override bool ListensTagManagerChanges => true;

        protected override string WatchedDirectory
        {
            get { return "Driver"; }
        }

        public override IListenerRule ListenerRule
        {
            get
            {
                // Built once from EngineName and the Driver server type name, then reused, so
                // every caller gets the same rule object that was registered with TagManager.
                if (cachedListenerRule == null)
                    cachedListenerRule = new CommListenerRule(EngineName, ServerType.Driver.ToString());

                return cachedListenerRule;
            }
        }
        #endregion

        #region Methods

        protected override void Starting()
        {
            RuntimeLogger.Log(LogLevel.MessageSeverity.Info, RuntimeSource.Editor, 
                String.Format(StringTable.StartingEngine, StringTable.DriverEditor_Name));

            // An exception at any step skips the steps after it, so later callbacks may stay
            // unregistered. The error is logged as two entries and is not rethrown.
            try
            {
                // Lets ResolveAssembly supply assemblies that the default load context cannot find
                // by itself.
                AssemblyLoadContext.Default.Resolving += ResolveAssembly;
                Instance = this;
                // Cleanup runs on the thread pool and is not awaited, so startup continues at once
                // while it runs.
                Task.Run(Cleanup);
                base.Starting();

                // These handlers are registered only after base.Starting returns.
                DriverUtil.RegisterUpdateDocumentPropertyEvent(ReloadDocument);
                DriverUtil.RegisterInitDriverEvent(OpenDocument);
                DriverUtil.RegisterFinishDriverEvent(RemoveDocumentItems);
                DriverUtil.RegisterUpdateReadWriteEvent(ApplyTagSettings);

                TagManager.RegisterCollectionChanged(ListenerRule, HandleCollectionChanged);

                RuntimeLogger.Log(LogLevel.MessageSeverity.Info, RuntimeSource.Editor, 
                    String.Format(StringTable.StartedEngine, StringTable.DriverEditor_Name));
            }
            catch (Exception ex)
            {
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Editor, 
                    String.Format(StringTable.StartedEngineError, StringTable.DriverEditor_Name));
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Editor, ex.Message);
            }
        }

        protected override void Reloading()
        {
            // Both log messages are written only after the base reload has finished, so nothing is
            // logged between the "reloading" and "reloaded" entries.
            base.Reloading();
            RuntimeLogger.Log(LogLevel.MessageSeverity.Info, RuntimeSource.Editor,
                String.Format(StringTable.ReloadingEngine, StringTable.DriverEditor_Name));
            RuntimeLogger.Log(LogLevel.MessageSeverity.Info, RuntimeSource.Editor,
                String.Format(StringTable.ReloadedEngine, StringTable.DriverEditor_Name));
        }
        #endregion
    }
}
