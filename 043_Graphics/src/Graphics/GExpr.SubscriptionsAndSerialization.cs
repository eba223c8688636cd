/*
 * Tracks which tags an expression depends on and restores expression state after deserialization.
 * SubscribeQualities stores the engine and walks the quality expression's "@" tag references.
 * SubscribeTagProperty and UnSubscribeTagProperty share two dictionaries: tagIndexes counts how
 * many times each tag property has been requested, and tagEvents holds the one engine event per
 * property. Screen-tag updates coming from the logical expression release the old tags, load the
 * new ones and then raise a change on "Expression". ProcessEvent does the same for events whose
 * handler is this object. SubscribeTagProperty does nothing until SubscribeQualities has set the
 * engine.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Kernel.Tag;
using ConfigSuite;

namespace Graphics
{
    public partial class GExpr : System.ComponentModel.INotifyPropertyChanged, System.ComponentModel.INotifyPropertyChanging, ICloneable, IComparable, Graphics.Objects.Properties.IGraphicProperty, Kernel.Helpers.ICommonProperty, System.ComponentModel.IDataErrorInfo, IDisposable, Kernel.Tag.IEventHandler
    {
        /// <summary>
        /// With activate false, releases every counted subscription and returns without reading the
        /// expression. With activate true, only adds subscriptions and never removes earlier ones.
        /// </summary>
        public void SubscribeQualities(Kernel.Engine.IEngine eng, bool activate)
        {
            string expr;
            TagEnumerator tageval;
            string? tag;
            ITagProperty? tp;
            this.engine = eng;

            if (this.tagIndexes == null)
                this.tagIndexes = new Dictionary<Kernel.Tag.ITagProperty, int>();
            if (!activate)
            {
                // Iterates over a copy of the keys because unsubscribing removes dictionary
                // entries. The inner loop repeats until the count is gone, so a property counted 3
                // times is unsubscribed three times.
                foreach (Kernel.Tag.ITagProperty tgp in new List<Kernel.Tag.ITagProperty>(this.tagIndexes.Keys))
                    while (this.tagIndexes.ContainsKey(tgp))
                        UnSubscribeTagProperty(tgp);
                return;
            }

            expr = GetExpressionForQuality();
            if (!string.IsNullOrEmpty(expr))
            {
                if (expr.Contains("@"))
                {
                    // The tag enumerator is given an empty substitution dictionary.
                    tageval = new Kernel.Tag.TagEnumerator(expr, new Dictionary<string, string>());
                    while (tageval.MoveNext())
                    {
                        if (tageval.Current != null)
                        {
                            tag = tageval.Current.TagFull;
                            // Strips one leading "@", so "@T1" becomes "T1" before the tag is
                            // looked up by name.
                            if (tag.StartsWith("@"))
                                tag = tag.Substring(1);
                            // Only references naming a whole tag, with property index 0, are
                            // handled. Among those, the Value property is subscribed only when the
                            // property looked up with index 116 exists and its ValueBool is false.
                            if (new ServiceCommonTypes.Tags.TagKey(Kernel.Tag.ViewerTagManager.GetPropertyFromName(tag)).PropertyIndex == 0)
                            {
                                ServiceCommonTypes.Tags.TagKey tk = new ServiceCommonTypes.Tags.TagKey(tag, 116);
                                tp = Kernel.Tag.ViewerTagManager.GetTagProperty(tk, false);

                                if (tp != null)
                                {
                                    if (!tp.ValueBool)
                                    {
                                        tk = new ServiceCommonTypes.Tags.TagKey(tag, (byte)Kernel.Tag.PropArrayNames.Value);
                                        tp = Kernel.Tag.ViewerTagManager.GetTagProperty(tk, false);

                                        if (tp != null)
                                            SubscribeTagProperty(tp);
                                    }
                                }
                            }
                        }
                    }
                }
                // A "#" in the expression only wires the screen-tag handler when _lexpr is a
                // GLogicalExpr; any other kind of logical expression is ignored here.
                if (expr.Contains("#"))
                {
                    if (_lexpr != null)
                    {
                        if (this._lexpr is Kernel.Logic.GLogicalExpr)
                            ((Kernel.Logic.GLogicalExpr)this._lexpr).RegisterUpdateScreenTagEvent(OnUpdateScreenTagHandler);
                    }
                }
            }
        }

        public void SubscribeDynamicSize(Kernel.Engine.IEngine eng, Kernel.Tag.IEventHandler handler, bool active)
        {
            string expr;
            Kernel.Tag.ITagProperty p;

            if (Expr.Contains("@"))
            {
                if (Expr.EndsWith("]"))
                {
                    expr = Expr;
                    if (expr.LastIndexOf("[") > 0)
                    {
                        expr = expr.Substring(0, expr.LastIndexOf("["));
                        p = Kernel.Tag.ViewerTagManager.GetDynamicVectorSize(expr);

                        if (p != null)
                        {
                            if (active)
                            {
                                this.tagEvent = eng.CreateEvent(Kernel.Engine.EngEventType.Simple, Kernel.Tag.TagEventType.Asynchronous);
                                this.tagEvent.Info = p;
                                this.tagEvent.Handler = handler;
                                p.Subscribe(this.tagEvent, true, false);
                            }
                            else
                            {
                                if (this.tagEvent != null)
                                {
                                    p.Subscribe(this.tagEvent, false, false);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Keeps one event per tag property but counts every request. Two calls for the same
        /// property leave a single event and a count of 2. When the engine is null, neither the
        /// event nor the count is recorded.
        /// </summary>
        private void SubscribeTagProperty(Kernel.Tag.ITagProperty? tp)
        {
            Kernel.Tag.IEvent? newEV;

            if (this.engine != null)
            {
                if (this.tagEvents == null)
                    this.tagEvents = new Dictionary<ITagProperty, IEvent>();
                if (!this.tagEvents.ContainsKey(tp))
                {
                    // The new event is routed back to this object's ProcessEvent and is signalled
                    // right after subscribing.
                    newEV = this.engine.CreateEvent(Kernel.Engine.EngEventType.Simple, Kernel.Tag.TagEventType.Asynchronous);
                    newEV.Id = 0;
                    newEV.Info = tp;
                    newEV.Handler = this;
                    newEV.Aux = "GExpr";
                    tp.Subscribe(newEV, true, false);
                    this.tagEvents.Add(tp, newEV);
                    newEV.Set();
                }
                if (this.tagIndexes.ContainsKey(tp))
                {
                    this.tagIndexes[tp]++;
                }
                else
                {
                    this.tagIndexes.Add(tp, 1);
                }
            }
        }


        /// <summary>
        /// Undoes one request. A count above 1 is just decremented. At 1 the entry is removed and
        /// the stored event is unsubscribed and dropped. Properties that were never counted are
        /// ignored.
        /// </summary>
        private void UnSubscribeTagProperty(Kernel.Tag.ITagProperty? p)
        {
            if (this.tagIndexes.ContainsKey(p))
            {
                if (this.tagIndexes[p] > 1)
                {
                    this.tagIndexes[p]--;
                }
                else
                {
                    this.tagIndexes.Remove(p);
                    if (this.tagEvents.ContainsKey(p))
                    {
                        Kernel.Tag.IEvent newEV = this.tagEvents[p];
                        p.Subscribe(newEV, false, false);
                        this.tagEvents.Remove(p);
                    }
                }
            }
        }	
        
        /// <summary>
        /// Either list may be null and is then skipped. The change notification is raised in every
        /// case.
        /// </summary>
        public void OnUpdateScreenTagHandler(List<ITagProperty> oldScreenTagProperties, List<ITagProperty> newScreenTagProperties)
        {
            if(oldScreenTagProperties!=null)
            {
                foreach (var tagProperty in oldScreenTagProperties)
                {
                    // Entries whose Tag is not a TagKey are skipped in both lists.
                    if(tagProperty.Tag is ServiceCommonTypes.Tags.TagKey)
                    {
                        // Each old entry is mapped by tag name to its Value property and released
                        // once, whatever property index it carried.
                        var p = ViewerTagManager.GetTagProperty(((ServiceCommonTypes.Tags.TagKey)tagProperty.Tag).Name, (int)PropArrayNames.Value, true);
                        UnSubscribeTagProperty(p);
                    }
                }
            }

            if (newScreenTagProperties != null)
            {
                foreach (var tagProperty in newScreenTagProperties)
                {
                    if(tagProperty.Tag is ServiceCommonTypes.Tags.TagKey)
                    {
                        var k = (ServiceCommonTypes.Tags.TagKey)tagProperty.Tag;
                        // Only whole-tag keys, with property index 0, are expanded: every member
                        // of the tag is passed to LoadTagProperty.
                        if(k.PropertyIndex==0)
                        {
                            var members = ViewerTagManager.GetTagAllMembers(k.Name);
                            members.ForEach(LoadTagProperty);
                        }
                    }
                }
            }
            SetChanged("Expression");
        }

        #region Events subscriptions
        /// <summary>
        /// Any event routed here, whatever property it comes from, only marks "Expression" as
        /// changed; the event data is not read.
        /// </summary>
        public void ProcessEvent(Kernel.Tag.IEvent ev)
        {
            SetChanged("Expression");
        }
        #endregion
        #region Serialization/Deserialization

        /// <summary>
        /// Runs after deserialization to reset the loading and validation flags that the serialized
        /// data does not restore.
        /// </summary>
        [OnDeserialized]
        protected void Deserialized(StreamingContext context)
        {
            _isLoading = true;
            canValidate = true;
            isFormLoading = true;
            acceptNumericConstants = true;
            ValidationPending = true;
            addressesITag = true;
            isActive = true;
            if (this._lexpr != null)
            {
                // Gives the logical expression this object's id. Property-change forwarding is
                // registered only when the program runs in runtime mode.
                this._lexpr.Id = this._id;
                if (ConfigSuite.RuntimeConfiguration.Program.IsRuntime)
                {
                    this._lexpr.RegisterOnPropertyChanged(ProcessPropertyChanged);
                }
                // An empty function name is filled in from the logical expression, while a stored
                // name is kept.
                if (string.IsNullOrEmpty(this.m_sFunctionName))
                {
                    this.m_sFunctionName = this._lexpr.FunctionName;
                }
            }
            else
            {
                // Without a logical expression the object is flagged for assignment to a text box.
                assignToGTextBox = true;
            }
            // Captures the deserialized expression text as the initial value.
            initialValue = this._expr;
        }
        #endregion

        #region Override
        /// <summary>
        /// Joins the parent object's name and PropertyName with no separator, so "Panel1" and
        /// "Width" give "Panel1Width". Without a GLogicalUnit or parent name, only PropertyName is
        /// returned.
        /// </summary>
        public override string ToString()
        {
            string ret;
            Kernel.Logic.GLogicalUnit? lu;
            ret = "";
            lu = this._lexpr as Kernel.Logic.GLogicalUnit;
            if (lu != null)
            {
                if (!string.IsNullOrEmpty(lu.ParentObjectName))
                {
                    ret += lu.ParentObjectName;
                }
            }
            ret += PropertyName;
            return ret;
        }
        #endregion

        public void UpdateLanguageExpression(string expr)
        {
            // A null expression clears the expression flag and drops the logical expression
            // instead of parsing anything.
            if(expr != null)
            {
                UpdateExpression(expr);
            }
            else
            {
                this.m_bIsExpression = false;
                this._lexpr = null;
            }
        }

    }
}
