/*
 * Subscribes a list box item, keyed by tag, member and index, to a tag's dynamic vector size,
 * first undoing any earlier subscription under that key. A call with activate false therefore only
 * unsubscribes; the size property and its event share one key across two dictionaries.
 */
#nullable enable
using System;
using System.Collections.Generic;
using Graphics.Objects.Properties;
using Kernel.Engine;
using Kernel.Tag;

namespace Graphics.Objects
{
    internal partial class GListBox : AbstractGObjectWithActionRotatable, ICloneable, IEventHandler, INumberOfDecimals
    {
        private void SubscribeTagSize(string tagName, int index, bool activate, string member = "")
        {
            if (tagName.Contains('#'))
            {
                tagName = GetScreenTagName(tagName, true);
            }

            tagName = tagName.ToUpper();

            if (m_dpDynamicSize == null) m_dpDynamicSize = new Dictionary<GListBoxRuntimeItem, ITagProperty>();
            if (m_deDynamicEvents == null) m_deDynamicEvents = new Dictionary<GListBoxRuntimeItem, IEvent>();

            // The key joins the upper-cased tag and member: "tank" and "level" give "TANK;LEVEL",
            // and the default member leaves a trailing ";".
            string id = string.Format("{0};{1}", tagName, member).ToUpper();
            GListBoxRuntimeItem rtItem = new GListBoxRuntimeItem { TagName = id, Index = index };

            if (m_dpDynamicSize.ContainsKey(rtItem))
            {
                if (m_deDynamicEvents.ContainsKey(rtItem))
                {
                    // This removal must come first: the Add calls below would throw if the key
                    // were still present.
                    m_dpDynamicSize[rtItem].Subscribe(m_deDynamicEvents[rtItem], false, false);
                    lock (m_deDynamicEvents)
                    {
                        m_deDynamicEvents.Remove(rtItem);
                    }
                }

                m_dpDynamicSize.Remove(rtItem);
            }

            if (!activate) return;

            ITagProperty? dp = ViewerTagManager.GetDynamicVectorSize(tagName);
            // A tag without a dynamic size property leaves the item unsubscribed.
            if (dp == null) return;

            m_dpDynamicSize.Add(rtItem, dp);

            IEvent ev = _engine.CreateEvent(EngEventType.Simple, TagEventType.Asynchronous);
            ev.Id = 2;
            ev.Info = m_dpDynamicSize[rtItem];
            ev.Handler = this;
            lock (m_deDynamicEvents)
            {
                m_deDynamicEvents.Add(rtItem, ev);
            }

            m_dpDynamicSize[rtItem].Subscribe(ev, activate, false);
        }
    }
}
