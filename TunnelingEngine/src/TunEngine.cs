using System;
using System.Collections.Generic;
using ConfigSuite.Internationalization;
using Editors;
using Kernel.Engine;
using Kernel.Helpers;
using Kernel.Logic;
using Kernel.Messages;
using Kernel.Tag;
using TunnelingEditor;
using MessageSeverity = ConfigSuite.ProjectSettings.LogLevel.MessageSeverity;

namespace TunnelingEngine
{
    /// <summary>
    /// The runtime engine of the tunneling documents (.tun of TunnelingEditor), created by the
    /// runtime (SharedRunTimeLibrary.RunTimeManager). Each item of a document links a source
    /// expression to a target tag: FromTo copies the left side to the right tag, ToFrom the right
    /// side to the left tag, Both each way. The engine binds the document's enable condition and
    /// the items' source expressions to the document's logic library (built by
    /// TunDocument.BuildDll), copies every source once when the document is loaded or becomes
    /// enabled, and again on each change of a source while the document is enabled.
    /// </summary>
    public class TunEngine : AbstractEngine
    {
        private enum TunEvent { EnableChanged, LeftChanged, RightChanged }

        /// <summary>
        /// A loaded document with the library its logic units are bound to.
        /// </summary>
        private sealed class TunGroup
        {
            public TunDocument Document;
            public ILogicalCompiler Compiler;
            public List<TunItem> Items = new List<TunItem>();
            public bool Enabled;
        }

        private static readonly LogicalFactory _factory = new LogicalFactory();
        private readonly List<TunGroup> _groups = new List<TunGroup>();
        private readonly object _sync = new object();

        public TunEngine()
        {
            m_sWatchedExtension = "*.tun";
        }

        public override string EngineName
        {
            get { return "Tunneling"; }
        }

        protected override string WatchedDirectory
        {
            get { return Paths.DOC_DIRECTORY_TUNNELING; }
        }

        protected override void Starting()
        {
            RuntimeLogger.Log(MessageSeverity.Info, RuntimeSource.Tunneling, string.Format(StringTable.StartingEngine, EngineName));
            base.Starting();
            lock (_sync)
            {
                foreach (IDocument document in new TunEditor().LoadAllDocuments())
                    Load(document as TunDocument);
            }
            RuntimeLogger.Log(MessageSeverity.Info, RuntimeSource.Tunneling, string.Format(StringTable.StartedEngine, EngineName));
        }

        /// <summary>
        /// Builds the document's library, binds its units and subscribes them to this engine.
        /// </summary>
        private void Load(TunDocument document)
        {
            if (document == null || !document.BuildDll(true))
            {
                RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.Tunneling, StringTable.TunEngine_CannotLoadTunDocument + (document == null ? "" : " " + document.Name));
                return;
            }

            TunGroup group = new TunGroup { Document = document, Compiler = _factory.CreateCompiler(true) };
            group.Compiler.Name = Paths.ReturnCompiledGroupName(document.Name, document.Editor.DocDirectory);
            group.Compiler.Path = document.Folder;
            group.Compiler.EditorType = "Tunneling";
            group.Compiler.Units.Add(document.EnableLogic);

            // The same items as BuildDll compiled: not blank, with a direction, without error.
            foreach (TunItem item in document.InternalItems)
            {
                if (item.IsBlankItem || item.Direction == TunDirection.None || item.HasError || item.TagExpressionLeft == null || item.TagExpressionRight == null)
                    continue;
                if (LeftIsSource(item))
                    group.Compiler.Units.Add(item.TagExpressionLeft);
                if (RightIsSource(item))
                    group.Compiler.Units.Add(item.TagExpressionRight);
                group.Items.Add(item);
            }

            // The library was just rebuilt: a copy loaded before is stale.
            LogicalCompiler.RemoveAssemblyFromCache(group.Compiler.CompilerFile);
            if (!group.Compiler.Load())
            {
                RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.Tunneling, StringTable.TunEngine_CannotLoadTunDocument + " " + document.Name);
                group.Compiler.Dispose();
                return;
            }

            _groups.Add(group);
            document.EnableLogic.Subscribe(this, group, (int)TunEvent.EnableChanged, true);
            foreach (TunItem item in group.Items)
            {
                if (LeftIsSource(item))
                    item.TagExpressionLeft.Subscribe(this, new object[] { group, item }, (int)TunEvent.LeftChanged, true);
                if (RightIsSource(item))
                    item.TagExpressionRight.Subscribe(this, new object[] { group, item }, (int)TunEvent.RightChanged, true);
            }
            EnableChanged(group);
        }

        private static bool LeftIsSource(TunItem item)
        {
            return item.Direction == TunDirection.FromTo || item.Direction == TunDirection.Both;
        }

        private static bool RightIsSource(TunItem item)
        {
            return item.Direction == TunDirection.ToFrom || item.Direction == TunDirection.Both;
        }

        /// <summary>
        /// Reads the enable condition; on turning enabled, copies every item once (the left side
        /// first for Both).
        /// </summary>
        private void EnableChanged(TunGroup group)
        {
            bool enabled = group.Document.EnableLogic.Execute<bool>(null);
            if (enabled == group.Enabled)
                return;
            group.Enabled = enabled;
            RuntimeLogger.Log(MessageSeverity.Debug, RuntimeSource.Tunneling, (enabled ? StringTable.TunEngine_GroupActivated : StringTable.TunEngine_GroupDeactivated) + " " + group.Document.Name);
            if (!enabled)
                return;
            foreach (TunItem item in group.Items)
                Copy(group, item, LeftIsSource(item));
        }

        /// <summary>
        /// Writes the value of the item's source side to the tag of its other side, when the
        /// document is enabled and the target does not hold it yet (so Both does not echo).
        /// </summary>
        private void Copy(TunGroup group, TunItem item, bool leftToRight)
        {
            if (!group.Enabled)
                return;
            ILogicalExpr source = leftToRight ? item.TagExpressionLeft : item.TagExpressionRight;
            string target = leftToRight ? item.TagRight : item.TagLeft;
            try
            {
                object value = source.Execute(null);
                if (value is ScriptVar)
                    value = ((ScriptVar)value).ScriptVarValue;
                ITagProperty property = TagManager.GetRuntimeTagPropertyFromTagName(target);
                if (property == null || value == null)
                {
                    RuntimeLogger.Log(MessageSeverity.Warning, RuntimeSource.Tunneling, (leftToRight ? StringTable.TunEngItem_EventError_LeftToRight : StringTable.TunEngItem_EventError_RightToLeft) + " " + item);
                    return;
                }
                if (Equals(Convert.ToString(property.Value), Convert.ToString(value)))
                    return;
                property.Value = value;
                RuntimeLogger.Log(MessageSeverity.Debug, RuntimeSource.Tunneling, (leftToRight ? StringTable.TunEngItem_Event_LeftToRight : StringTable.TunEngItem_Event_RightToLeft) + " " + item);
            }
            catch (Exception ex)
            {
                RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.Tunneling, ex);
            }
        }

        public override void OnEvent(IEvent ev)
        {
            lock (_sync)
            {
                object[] info = ev.Info as object[];
                TunGroup group = (info != null ? info[0] : ev.Info) as TunGroup;
                if (group == null || !_groups.Contains(group))
                    return;
                switch ((TunEvent)ev.Id)
                {
                    case TunEvent.EnableChanged:
                        EnableChanged(group);
                        break;
                    case TunEvent.LeftChanged:
                    case TunEvent.RightChanged:
                        TunItem item = info != null ? info[1] as TunItem : null;
                        if (item != null)
                            Copy(group, item, ev.Id == (int)TunEvent.LeftChanged);
                        break;
                }
            }
        }

        protected override void Stopping()
        {
            RuntimeLogger.Log(MessageSeverity.Info, RuntimeSource.Tunneling, string.Format(StringTable.StoppingEngine, EngineName));
            lock (_sync)
            {
                foreach (TunGroup group in _groups)
                {
                    group.Document.EnableLogic.Subscribe(this, group, (int)TunEvent.EnableChanged, false);
                    foreach (TunItem item in group.Items)
                    {
                        if (LeftIsSource(item))
                            item.TagExpressionLeft.Subscribe(this, null, (int)TunEvent.LeftChanged, false);
                        if (RightIsSource(item))
                            item.TagExpressionRight.Subscribe(this, null, (int)TunEvent.RightChanged, false);
                    }
                    group.Compiler.Unload();
                    group.Compiler.Dispose();
                }
                _groups.Clear();
            }
            base.Stopping();
            RuntimeLogger.Log(MessageSeverity.Info, RuntimeSource.Tunneling, string.Format(StringTable.StoppedEngine, EngineName));
        }
    }
}
