/*
 * Connects an embedded template document to the engine and keeps that document's screen tags in
 * step with this object's tag items. Subscribe gives the template a window and security context
 * and subscribes it and its objects, then calls UpdateDoclogic. UpdateDoclogic turns each tag item
 * value into a screen-tag value and, given an engine, registers asynchronous tag events handled by
 * ProcessEvent. The tagEventMap dictionary keeps events per tag property so that a call with
 * activate false can unsubscribe and dispose them.
 */
namespace Graphics.Objects {
    using ConfigSuite.AttributeHelper;
    using ConfigSuite.Security;
    using Kernel.Engine;
    using Kernel.Helpers;
    using Kernel.Tag;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using WPFHelpers.Collections;

    public partial class GUserObject : AbstractGObjectWithActionRotatable, IEventHandler {

        /// <summary>
        /// Cache functions of the template document are initialized too, only when a template
        /// exists.
        /// </summary>
        public override void InitializeCacheFunctions() {
            base.InitializeCacheFunctions();
            GDocument l_tmpDoc = TemplateDocument;
            if (l_tmpDoc != null)
                l_tmpDoc.InitializeCacheFunctions();
        }

        /// <summary>
        /// Own init values are set first, then each child's.
        /// </summary>
        public override void SetObjectInitValues() {
            base.SetObjectInitValues();
            if (Children != null)
                foreach (IGraphicObject element in Children)
                    element.SetObjectInitValues();
        }

        /// <summary>
        /// Without DocLogic on the template, nothing is subscribed or set.
        /// </summary>
        public void UpdateDoclogic(IEngine e = null, bool activate = true) {
            if (TemplateDocument.DocLogic == null)
                return;
            List<Properties.ObjectTagItem> l_tags = CreateObjectTagItems();
            if (l_tags == null)
                return;
            foreach (Properties.ObjectTagItem l_tag in l_tags) {
                string l_value = l_tag.Value;
                List<string> l_tagsInValue = TagManager.GetTagNameAtIndexes(l_value);

                if (e != null) {
                    // The true flag marks events for tags found by index in the raw value;
                    // ProcessEvent later treats these as needing no evaluation.
                    SubscribeTagHandlers(e, activate, l_tag, l_tagsInValue, true);
                }

                bool l_isTagReference = false;
                // Values starting with '#' get the subscription above but never set a screen tag.
                if (l_value.StartsWith('#'))
                    continue;

                if (IsExpr(l_value)) {
                    l_tagsInValue = TagManager.GetTagsFromString(l_value);
                    // A failed evaluation gives null, so no second subscription is made and the
                    // check below skips the item.
                    l_value = EvaluateTagExpression(l_value, l_tagsInValue);
                    if (l_value != null && e != null)
                        SubscribeTagHandlers(e, activate, l_tag, l_tagsInValue, false);
                } else if (l_value.StartsWith('@')) {
                    l_isTagReference = true;
                } else {
                    // Plain text is quoted, so abc becomes "abc" before it reaches DocLogic.
                    l_value = "\"" + l_value + "\"";
                }

                // With activate false the loop only unsubscribes and never writes screen tags.
                if (!activate || l_value == null)
                    continue;

                // Only tag references still start with '@' here, since expression results and
                // literals are quoted.
                if (l_value.StartsWith('@'))
                    l_value = l_value.Substring(1);

                ScriptTagWrapper l_stw = new ScriptTagWrapper(l_value);
                if (l_isTagReference)
                    l_stw.CheckTagProperty();
                l_stw.PropType = l_tag.Type;
                TemplateDocument.DocLogic.setScreenTag(l_tag.Name, l_stw);
            }
        }

        public override void Subscribe(IEngine e, bool activate) {
            // The flag is cleared afterwards even when subscription throws, because the catch does
            // not rethrow.
            isSubscribed = true;
            try {
                base.Subscribe(e, activate);
                if (TemplateDocument != null) {
                    // The template shares the parent document's window, or none when there is no
                    // parent document.
                    TemplateDocument.Window = ParentDocument != null ? ParentDocument.Window : null;
                    TemplateDocument.TemplateSecurity = this;
                    TemplateDocument.Subscribe(e, activate);
                    TemplateDocument.SubscribeObjects(e, activate);
                    UpdateDoclogic(e, activate);
                }

            } catch (Exception ex) {
                string l_message = string.Format(ConfigSuite.Internationalization.StringTable.Template_Subscribe_Error, Name.Text);

                RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, Kernel.Messages.RuntimeSource.History, l_message, ex);

            }
            isSubscribed = false;
        }

        /// <summary>
        /// Tag names are replaced by their current values, the text is evaluated with
        /// DynamicExpresso and the result quoted, so a result of 5 gives "5" and a null result
        /// gives "". Any exception yields null, which callers treat as "skip".
        /// </summary>
        private string EvaluateTagExpression(string val, List<string> tags) {
            string res = string.Empty;
            try {
                DynamicExpresso.Interpreter interpreter = new();
                string l_val1 = TagManager.UpdateTagsFromString(tags, val, false, false);
                var l_res = interpreter.Eval(l_val1);
                res += "\"" + l_res?.ToString() + "\"";
            } catch (Exception) {
                return null;
            }
            return res;
        }

        /// <summary>
        /// The flag v is stored as text in Aux for ProcessEvent to parse back. Only tags whose
        /// property is found are handled, and only the first event per property is recorded, so
        /// deactivation unsubscribes and disposes that recorded event.
        /// </summary>
        private void SubscribeTagHandlers(IEngine e, bool activate, Properties.ObjectTagItem l_tag, List<string> tags, bool v) {
            foreach (string tag in tags) {
                string tagName = tag;
                if (tagName.StartsWith('@'))
                    tagName = tagName.Substring(1);

                ITagProperty l_tp = ViewerTagManager.GetTagProperty(tagName, 0, false);
                if (l_tp != null) {
                    IEvent l_ev;
                    if (activate) {
                        l_ev = e.CreateEvent(EngEventType.Simple, TagEventType.Asynchronous);
                        l_ev.Info = l_tag;
                        l_ev.Aux = v.ToString();
                        l_ev.Handler = this;
                        l_tp.Subscribe(l_ev, activate, false);
                        if (tagEventMap == null)
                            tagEventMap = new Dictionary<ITagProperty, IEvent>();
                        if (!tagEventMap.ContainsKey(l_tp))
                            tagEventMap.Add(l_tp, l_ev);
                    } else if (tagEventMap != null) {
                        if (tagEventMap.ContainsKey(l_tp)) {
                            l_ev = tagEventMap[l_tp];
                            l_tp.Subscribe(l_ev, activate, false);
                            tagEventMap.Remove(l_tp);
                            l_ev.Dispose();
                            l_ev = null;
                        }
                    }
                }
            }
        }

        public void ProcessEvent(IEvent ev) {
            if (ev == null) return;
            Properties.ObjectTagItem l_tag = ev.Info as Properties.ObjectTagItem;
            if (l_tag == null)
                return;
            string l_value = l_tag.Value;
            // Events whose Aux is not a boolean are ignored.
            if (!bool.TryParse(ev.Aux, out bool valueWithoutMarkup))
                return;
            if (valueWithoutMarkup) {
                // For first-pass events the screen tag is cleared before the raw value is written
                // below.
                TemplateDocument.DocLogic.setScreenTag(l_tag.Name, "");
            } else {
                List<string> l_tagsInValue = TagManager.GetTagsFromString(l_value);
                l_value = EvaluateTagExpression(l_value, l_tagsInValue);
                // A failed re-evaluation leaves the screen tag unchanged.
                if (l_value == null)
                    return;
            }

            TemplateDocument.DocLogic.setScreenTag(l_tag.Name, l_value);

        }

   
        public override IGraphicSecurity ParentSecurity {
            get => base.ParentSecurity;
            set {
                base.ParentSecurity = value;
                // Children receive the value read back from the base getter, not the raw assigned
                // value.
                foreach (IGraphicObject element in this.Children) {
                    element.ParentSecurity = this.ParentSecurity;
                }

            }
        }
    }
}
