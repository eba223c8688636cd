/*
 * Binds one engine tag to an OPC UA item path and manages the engine tag events that deliver the
 * tag's value changes. Each Subscribe overload creates its event on first activation, synchronous
 * when the document's SyncWrite reads TRUE in any letter case. It then fills the event's Info with
 * context and activates or deactivates the event on the tag's value. Child tags get their own
 * events, cached per tag until UnsubscribeChild deactivates and drops them all.
 */
using System;
using System.Collections.Generic;
using Kernel.Engine;
using Kernel.Tag;
using OPCUAClientEditor;
namespace OPCUAClientEngine
{
	public class OPCUAItem : IDisposable
	{
		private ITag _tag;
		public string _itemName;
		private ITagEvent _tagEvent;
		private bool _changedFromItem;
		private int _currentIndex;
		/// <summary>
		/// One event per child tag, so re-activating the same child reuses its event instead of
		/// creating another.
		/// </summary>
		private Dictionary<ITag, ITagEvent> _childTagEvents;
		public OPCUAItem(ITag tag, string itemPath)
		{
			_currentIndex = -1;
			_tag = tag;
			_itemName = itemPath;
		}
		public ITag Tag => _tag;
		public string ItemName => _itemName;
		public bool FromItemChanged
		{
			get
			{
				return _changedFromItem;
			}
			set
			{
				_changedFromItem = value;
			}
		}
		public int CurrentIndex
		{
			get
			{
				return _currentIndex;
			}
			set
			{
				_currentIndex = value;
			}
		}
		public void Subscribe(IEngine eng, OPCUAGroup group, bool activate)
		{
			if (activate)
			{
				if (_tagEvent == null && eng != null)
				{
					_tagEvent = eng.CreateEvent(EngEventType.Simple, group.Doc.SyncWrite.ToUpper() == "TRUE" ? TagEventType.Synchronous : TagEventType.Asynchronous) as ITagEvent;
					_tagEvent.Id = 1;
				}
				// Info holds the group, this item's position in group.Items (-1 if absent) and a
				// boxed copy of FromItemChanged taken now, so set that flag before subscribing.
				object[] i = new object[3]
				{
					group,
					group.Items.IndexOf(this),
					FromItemChanged
				};
				_tagEvent.Info = i;
				_tagEvent.Tag = Tag;
			}
			// With activate false the event kept from the earlier activation is passed, so that
			// same event is removed.
			Tag.Value.Subscribe(_tagEvent, activate, forceSendProperties: false);
		}

		public void Subscribe(IEngine eng, ITag tag, OPCUADocument doc, int index, bool activate)
		{
			if (tag == null)
			{
				return;
			}
			ITagEvent y = null;
			if (activate)
			{
				if (_childTagEvents == null)
				{
					_childTagEvents = new Dictionary<ITag, ITagEvent>();
				}
				if (!_childTagEvents.TryGetValue(tag, out y) && eng != null)
				{
					y = eng.CreateEvent(EngEventType.Simple, doc.SyncWrite.ToUpper() == "TRUE" ? TagEventType.Synchronous : TagEventType.Asynchronous) as ITagEvent;
					y.Id = 1;
					_childTagEvents.Add(tag, y);
				}
				y.Info = new object[3]
				{
					this,
					doc,
					FromItemChanged
				};
				y.Tag = Tag;
				// Aux carries the child's index as text, e.g. 3 becomes "3".
				y.Aux = index.ToString();
			}
			tag.Value.Subscribe(y, activate, forceSendProperties: false);
		}
		public void Subscribe(IEngine eng, OPCUADocument doc, bool activate)
		{
			if (activate)
			{
				if (_tagEvent == null && eng != null)
				{
					_tagEvent = eng.CreateEvent(EngEventType.Simple, doc.SyncWrite.ToUpper() == "TRUE" ? TagEventType.Synchronous : TagEventType.Asynchronous) as ITagEvent;
					_tagEvent.Id = 1;
				}
				if (_tagEvent != null)
				{
					_tagEvent.Info = new object[3]
					{
						this,
						doc,
						FromItemChanged
					};
					_tagEvent.Tag = Tag;
				}
			}
			Tag.Value.Subscribe(_tagEvent, activate, forceSendProperties: false);
		}
		public void UnsubscribeChild()
		{
			if (_childTagEvents == null)
			{
				return;
			}
			foreach (KeyValuePair<ITag, ITagEvent> keyValuePair in _childTagEvents)
			{
				keyValuePair.Key.Value.Subscribe(keyValuePair.Value, activate: false, forceSendProperties: false);
			}
			_childTagEvents.Clear();
			_childTagEvents = null;
		}

		/// <summary>
		/// Only drops references; it sends no unsubscribe to any tag.
		/// </summary>
		public void Dispose()
		{
			_tag = null;
			_tagEvent = null;
			_itemName = null;
		}
	}
}
