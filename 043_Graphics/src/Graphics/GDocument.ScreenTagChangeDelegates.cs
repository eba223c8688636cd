/*
 * Links screen tags' on-change scripts to the tags they resolve to, and runs template
 * on-tag-changed scripts through the object tree. When a user object's screen tag changes, the
 * property it resolves to gets an asynchronous event whose handler is this document. That event
 * and property are stored on the screen tag item. Before a change, the stored pair is passed to
 * Subscribe again with false flags. ExecuteTemplatesAllOnTagChanged walks Items and groups down to
 * user objects, whose template documents then execute or subscribe each screen tag's logical unit.
 */
namespace Graphics {
    using System;
    using System.Diagnostics;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using Graphics.Dialogs;
    using Kernel;
    using Kernel.Tag;
    using ScreenTagItem = Graphics.Objects.Properties.ScreenTagItem;
    using Kernel.Engine;
    using Kernel.Logic;
    using Kernel.Messages;
    using Kernel.Helpers;
    using Graphics.Objects;
    using Graphics.Objects.Properties;
    using Graphics.Objects.ScriptObjects;
    using ConfigSuite.Security;
    using ConfigSuite;
    using Editors;
    using MessageSeverity = ConfigSuite.ProjectSettings.LogLevel.MessageSeverity;
    using System.Diagnostics.CodeAnalysis;
    using System.Xml.Serialization;

    using ConfigSuite.Internationalization;

    public partial class GDocument : AbstractDocument, IGDocumentWrapper, IGraphicSecurity, IEventHandler {
        #region ScreenTag on change delegates

        public virtual void CompiledObject_ScreenTagChangedDelegate(string screenTagName) {
            IEvent ev;
            ScreenTagItem screenTagItem;
            ITagProperty outputProp;
            string expr;
            if (IsUserObject) {
                screenTagItem = FindScreenTag(screenTagName);
                if (screenTagItem?.OnChangeScript is not null) {
                    if (string.IsNullOrEmpty(screenTagItem.OnChangeScript.Code)) {
                        return;
                    }

                    expr = GetScreenTagText(screenTagName);
                    if (string.IsNullOrEmpty(expr))
                        return;

                    if (screenTagName.StartsWith("\"") && screenTagName.EndsWith("\""))
                        return;

                    try {
                        if (expr.StartsWith('@')) {
                            expr = expr.Substring(1);
                        }

                        outputProp = ViewerTagManager.GetTagProperty(expr, false);
                        if (outputProp is null)
                            return;

                        // The event carries the screen tag's name in Info and Id 3. The event and
                        // property are kept together so the changing delegate can reach this same
                        // subscription.
                        ev = new SimpleTagEvent(engine, TagEventType.Asynchronous);
                        ev.Info = screenTagItem.Name;
                        ev.Id = 3;
                        ev.Handler = this;
                        outputProp.Subscribe(ev, true, false);
                        screenTagItem.OnChangeScriptEvent = new Tuple<IEvent, ITagProperty>(ev, outputProp);
                    }
                    catch {
                    }
                }
            }

            return;
        }

        /// <summary>
        /// Uses the same early-return checks as the changed delegate, without the user-object test.
        /// If a property was stored, it calls Subscribe with the stored event and false for both
        /// flags.
        /// </summary>
        public virtual void CompiledObject_ScreenTagChangingDelegate(string screenTagName) {
            ScreenTagItem screenTagItem;

            screenTagItem = FindScreenTag(screenTagName);

            if (screenTagItem?.OnChangeScript is null)
                return;

            if (string.IsNullOrEmpty(screenTagItem.OnChangeScript.Code))
                return;

            if (string.IsNullOrEmpty(GetScreenTagText(screenTagName)))
                return;

            if (screenTagName.StartsWith("\"") && screenTagName.EndsWith("\""))
                return;

            if (screenTagItem.OnChangeScriptEvent?.Item2 is not null)
                screenTagItem.OnChangeScriptEvent.Item2.Subscribe(screenTagItem.OnChangeScriptEvent.Item1, false, false);

            return;
        }

        public void ExecuteTemplatesAllOnTagChanged() {
            foreach (var item in Items)
                ExecuteTemplatesRecursive(item);
        }

        /// <summary>
        /// A user object ends the descent. Its template runs only when it is subscribed, has a
        /// template document and RunOnTagChangedScriptOnBeggining is true. Groups recurse into
        /// their children, and any other object kind is ignored.
        /// </summary>
        private void ExecuteTemplatesRecursive(IGraphicObject go) {
            GUserObject uo = go as GUserObject;
            if (uo is not null) {
                if (uo.IsSubscribed) {
                    if (uo.TemplateDocument is not null) {
                        if (uo.RunOnTagChangedScriptOnBeggining.Value) {
                            uo.TemplateDocument.ExecuteTemplateAllOnTagChanged();
                        }
                    }
                }

                return;
            }

            GGrouping gg = go as GGrouping;
            if (gg is not null) {
                foreach (var item in gg.Children)
                    ExecuteTemplatesRecursive(item);
            }

            return;
        }

        /// <summary>
        /// A subscribed logical unit is executed with itself as the only argument. If
        /// TemplateSecurity is a user object, a debug line is logged naming it, its parent document
        /// (or empty) and the tag. An unsubscribed unit is subscribed with its logic id instead of
        /// being executed.
        /// </summary>
        public void ExecuteTemplateAllOnTagChanged() {
            string invokedBy = "";
            GUserObject uo;

            foreach (ScreenTagItem screenTag in ScreenTags.Items) {
                if (screenTag.OnChangeScript is not null)
                    if (screenTag.OnChangeScript.LogicalUnit is not null) {
                        if (screenTag.OnChangeScript.LogicalUnit.IsSubscribed) {
                            screenTag.OnChangeScript.LogicalUnit.Execute(new object[] { screenTag.OnChangeScript.LogicalUnit });

                            uo = this.TemplateSecurity as GUserObject;
                            if (uo is not null) {
                                if (uo.ParentSecurity is GDocument) {
                                    invokedBy = ((GDocument)uo.ParentSecurity).Name;
                                }
                                else
                                    invokedBy = "";

                                RuntimeLogger.Log(MessageSeverity.Debug, RuntimeSource.Graphics, string.Format(StringTable.Template_OnTagChangedDebugLog, uo.Name.Text, invokedBy, screenTag.Name));
                            }
                        }
                        else
                            screenTag.OnChangeScript.LogicalUnit.Subscribe(engine, this, screenTag.GetLogicID(screenTag.OnChangeScript.LogicalUnit), true);
                    }
            }
        }
        #endregion

        #region Private Functions
        /// <summary>
        /// Returns null when the collection is null or no item matches; otherwise returns the first
        /// item whose Name equals the given string.
        /// </summary>
        private ScreenTagItem FindScreenTag(string name) {
            ScreenTagItem ret = null;
            if (screenTags is null)
                return ret;
            ret = screenTags.Items.FirstOrDefault((it) => it.Name.Equals(name));

            return ret;
        }
        #endregion
    }
}
