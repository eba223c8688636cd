/*
 * Binds one engine tag to an OPC UA item path and manages the read events the engine raises for
 * it. Each Subscribe overload creates an event on first activation, choosing a delegate or
 * one-time kind from the document's SyncWrite text, then fills its Info and subscribes it to a tag
 * value. Later calls reuse the stored event. Events for child tags are kept per tag in a
 * dictionary and released by UnsubscribeChild.
 */
using System;
using System.Collections.Generic;
using Kernel.Tag;
using Kernel.Engine;
using OPCUAClientEditor;

namespace OPCUAClientEngine
{
	public class OPCUAItem: IDisposable
	{
		public OPCUAItem(ITag tag, string itemPath)
		{
			_tag = tag;
			_itemName = itemPath;
		}

		/// <summary>
		/// The reference tag
		/// </summary>
		ITag _tag;
		public ITag Tag
		{
			get { return _tag; }
		}

		public string _itemName;
		public string ItemName
		{
			get { return _itemName; }
		}

		ITagEvent _event;

		/// <summary>
		/// True when write from item
		/// </summary>
		bool _fromItemChanged;
		public bool FromItemChanged
		{
			get { return _fromItemChanged; }
			set { _fromItemChanged = value; }
		}

		int _index = -1;
		/// <summary>
		/// Current index of array item
		/// </summary>
		public int CurrentIndex
		{
			get { return _index; }
			set { _index = value; }
		}

		/// <summary>
		/// Subscribe of event
		/// </summary>
		public void Subscribe(IEngine eng, OPCUAGroup group, bool activate)
		{
			// An event is created only when activating, so a deactivate call with no prior event
			// returns at the next check.
			if (activate && (eng != null) && (_event == null))
				_event = eng.CreateEvent(EngEventType.Read, group.Doc.SyncWrite.ToUpper() == "TRUE" ?  TagEventType.Delegate: TagEventType.OneTime) as ITagEvent;

			if (_event == null)
				return;

			_event.Id = 1;
			// Info holds the group and this item's position in group.Items, which is -1 if the
			// item is not listed. FromItemChanged is copied at call time, so set it before
			// subscribing.
			_event.Info = new object[] { group, group.Items.IndexOf(this), FromItemChanged };
			_event.Tag = Tag;
			Tag.Value.Subscribe(_event, activate, false);
		}

		/// <summary>
		/// Subscribe of event
		/// </summary>
		public void Subscribe(IEngine eng, ITag tag, OPCUADocument doc, int index, bool activate)
		{
			ITagEvent evt = null;

			if (tag != null)
			{
				// Looking up the existing event first keeps Add below from throwing on a duplicate
				// key.
				if (_childEvents != null)
					_childEvents.TryGetValue(tag, out evt);
					
				if (activate && (eng != null) && (evt == null))
				{
					evt = eng.CreateEvent(EngEventType.Read, doc.SyncWrite.ToUpper() == "TRUE"
						? TagEventType.Delegate : TagEventType.OneTime) as ITagEvent;

					if (_childEvents == null)
						_childEvents = new Dictionary<ITag, ITagEvent>();

					_childEvents.Add(tag, evt);
				}

				if (evt != null)
				{
					evt.Id = 1;
					evt.Info = new object[] { this, doc, FromItemChanged };
					// Aux carries the array index as text, while the event's Tag stays the parent
					// tag.
					evt.Aux = index.ToString();
					evt.Tag = Tag;
					tag.Value.Subscribe(evt, activate, false);
				}
			}
		}

		/// <summary>
		/// Subscribe of event
		/// </summary>
		public void Subscribe(IEngine eng, OPCUADocument doc, bool activate)
		{
			if (activate && (eng != null) && (_event == null))
				_event = eng.CreateEvent(EngEventType.Read, doc.SyncWrite.ToUpper() == "TRUE"
						? TagEventType.Delegate : TagEventType.OneTime) as ITagEvent;

			if (_event == null)
				return;

			_event.Id = 1;
			_event.Info = new object[] { this, doc, FromItemChanged };
			_event.Tag = Tag;
			Tag.Value.Subscribe(_event, activate, false);
		}

		private Dictionary<ITag, ITagEvent> _childEvents = null;

		/// <summary>
		/// Unsubscribo tutti i side di questo item
		/// </summary>
		public void UnsubscribeChild()
		{
			if (_childEvents != null)
			{
				foreach(KeyValuePair<ITag, ITagEvent> pair in _childEvents)
					pair.Key.Value.Subscribe(pair.Value, false, false);

				// Each child event is unsubscribed before the dictionary is dropped.
				_childEvents.Clear();
				_childEvents = null;
			}
		}

		public void Dispose()
		{
			// Clears references only; no event is unsubscribed here.
			_event = null;
			_tag = null;
			_itemName = null;
		}
	}
}
