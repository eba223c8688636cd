/*
 * Base for event engines that run an event's action when asked. Execute first checks the
 * document's enable result, then takes one of two paths. For action type 0 it runs the event's
 * logical unit. For action type 1 it passes the event's service name to a static delegate shared
 * by every engine. Tag-trigger events act only when TagTriggerActive allows it. Unless Execute
 * returns early, it then logs a debug line with the event's index in the document.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Editors;
using EventsEditor;
using EventsEditor.EventKernel;
using Kernel.Engine;
using Kernel.Helpers;
using Kernel.Logic;
using Kernel.Tag;
using Kernel.Messages;
using ConfigSuite.Internationalization;
using IEvent = EventsEditor.IEvent;

namespace EventsEngine;

public abstract class AbstractEventEngine : IEventEngine
{
	public delegate void ExecuteService(string serviceName);

	public IEvent _ev;

	public EventsDocument _doc;

	public TimeSpan nextEvent;

	private static ExecuteService _runService;

	public IEvent CurrentEvent => _ev;

	public IDocument Document => _doc;

	public ILogicalUnit Logic => _ev.LogicalExpression;

	public EnumEventType GetType => EnumEventType.None;

	public virtual string ReasonExecuted => "";

	/// <summary>
	/// Subscriptions use a compare-exchange loop. A combined delegate is built from a snapshot and
	/// stored only if the field still holds that snapshot; otherwise the loop retries with the
	/// newer value, so concurrent add and remove calls don't drop each other's handlers.
	/// </summary>
	public static event ExecuteService RunService
	{
		add
		{
			ExecuteService current = _runService;
			ExecuteService expected;
			do
			{
				expected = current;
				ExecuteService updated = (ExecuteService)Delegate.Combine(expected, value);
				current = Interlocked.CompareExchange(ref _runService, updated, expected);
			}
			while (current != expected);
		}
		remove
		{
			ExecuteService current = _runService;
			ExecuteService expected;
			do
			{
				expected = current;
				ExecuteService updated = (ExecuteService)Delegate.Remove(expected, value);
				current = Interlocked.CompareExchange(ref _runService, updated, expected);
			}
			while (current != expected);
		}
	}

	public AbstractEventEngine(IEvent evt, EventsDocument doc, int position)
	{
		_doc = doc;
		_ev = evt;
		new LogicalFactory();
	}

	public virtual void EnableChanged()
	{
		_doc.EnableChanged();
	}

	public bool Enabled()
	{
		return _doc.EnableResult;
	}

	public virtual bool CheckCondition()
	{
		return false;
	}

	public virtual void Execute()
	{
		if (!Enabled())
		{
			// A disabled tag trigger still updates its stored value on changes past the dead band,
			// so re-enabling compares against a recent reading instead of a stale one.
			if (_ev is EventTagTrigger)
			{
				TagTriggerActive();
			}
			return;
		}
		// Action type 0 runs the logical unit, passing the unit itself as the single argument. Any
		// other type goes to the branch below, where only type 1 does anything.
		if (_ev.ActionTypeIndex == 0)
		{
			if (Logic == null)
			{
				return;
			}
			if (_ev is EventTagTrigger)
			{
				if (TagTriggerActive())
				{
					Logic.Execute(new object[] { Logic });
				}
			}
			else
			{
				Logic.Execute(new object[] { Logic });
			}
		}
		else
		{
			// Nothing runs without a subscriber or a service name, and these early returns also
			// skip the debug log.
			if (_ev.ActionTypeIndex != 1 || _runService == null || string.IsNullOrEmpty(CurrentEvent.Service))
			{
				return;
			}
			if (_ev is EventTagTrigger)
			{
				if (TagTriggerActive())
				{
					_runService(CurrentEvent.Service);
				}
			}
			else
			{
				_runService(CurrentEvent.Service);
			}
		}
		LogDebug();
	}

	/// <summary>
	/// Resolves the trigger tag string to its first item and walks down the member chain to the
	/// first item that carries a TagProperty. A tag that doesn't resolve or reports an error counts
	/// as not active. A tag with no property, or of a type other than integer or float, counts as
	/// active without any dead band test.
	/// </summary>
	private bool TagTriggerActive()
	{
		GeneralTagEnumerator generalTagEnumerator = new GeneralTagEnumerator(((EventTagTrigger)(object)_ev).TagTrigger.ToString(), null);
		if (!generalTagEnumerator.MoveNext())
		{
			return false;
		}
		KeyValuePair<EnumTagStringErrors, string> errorCode = generalTagEnumerator.Current.ErrorCode;
		if (errorCode.Key != 0)
		{
			return false;
		}
		ITagItem tagItem = generalTagEnumerator.Current;
		TagProperty tagProperty = tagItem.Prop as TagProperty;
		while (tagProperty == null && tagItem.Member != null)
		{
			tagProperty = tagItem.Member.Prop as TagProperty;
			tagItem = tagItem.Member;
		}
		if (tagProperty == null)
		{
			return true;
		}
		if (tagProperty.Type != EnumTagType.Integer && tagProperty.Type != EnumTagType.Float)
		{
			return true;
		}
		// The difference is taken against the value stored when the trigger last passed, and
		// only a pass replaces it, so small changes add up. Example: old 10.0, new 10.4, dead band
		// 0.5 gives 0.4, so no fire, and the baseline stays 10.0; a next 10.6 fires.
		double num = double.Parse(tagProperty.Value.ToString()) - ((AbstractEvent)(object)_ev).OldTriggerValue;
		if (Math.Abs(num) < ((AbstractEvent)(object)_ev).DeadBand)
		{
			return false;
		}
		((AbstractEvent)(object)_ev).OldTriggerValue = double.Parse(tagProperty.Value.ToString());
		return true;
	}

	public virtual void Subscribe(IEngine eng, object data, int id, bool activate)
	{
	}

	public virtual void AddLogics()
	{
		// Only logic-type events have a unit to register, which matches the branch Execute uses to
		// run it.
		if (_ev.ActionTypeIndex == 0 && Logic != null)
		{
			EvEngine.Logics.Units.Add(Logic);
		}
	}

	public virtual void RemoveLogics()
	{
		if (_ev.ActionTypeIndex == 0 && Logic != null)
		{
			EvEngine.Logics.Units.Remove(Logic);
		}
	}

	public virtual void StopEngine()
	{
	}

	public void LogDebug()
	{
		EventsDocument eventsDocument = Document as EventsDocument;
		if (eventsDocument == null)
		{
			return;
		}
		int num = -1;
		string text = null;
		// When the event is missing from the serialized list, the logged index stays -1 and the
		// reason stays null.
		if (eventsDocument.eventsList.EventsSerialization.Contains(CurrentEvent))
		{
			num = eventsDocument.eventsList.EventsSerialization.IndexOf(CurrentEvent);
			text = ReasonExecuted;
		}
		string aditionalMessage = string.Format(StringTable.Trigger_Engine_Debug, eventsDocument.Name, num, text);
		RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Debug, RuntimeSource.Trigger, aditionalMessage);
	}

	/// <summary>
	/// Lets code outside any engine invoke the same shared subscribers, and does nothing when none
	/// are attached.
	/// </summary>
	public static void RaiseExecuteService(string serviceName)
	{
		if (_runService != null)
		{
			_runService(serviceName);
		}
	}
}
