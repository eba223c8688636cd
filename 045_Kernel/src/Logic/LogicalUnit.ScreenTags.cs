/*
 * Keeps a logical unit's screen-tag subscriptions in step with the tags its compiled object
 * reports. UpdateRegisteredScreenTags calls the reflected retrieval method on CompiledObject,
 * compares the returned tags with the stored array, unsubscribes the ones that changed and
 * subscribes the new ones with _ev. AddEventHandlers and RemoveEventHandlers attach and detach
 * ScreenTagsChangedHandler on the compiled object's ScreenTagChanged event. A tag change therefore
 * reruns the update with the last execution parameters. The two properties scan the source code,
 * with quoted text removed, for '@' or '#' characters.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using System.Reflection;
using ConfigSuite.Internationalization;
using Kernel.Helpers;
using Kernel.Tag;
using Kernel.Messages;
using System.Text.RegularExpressions;
using MessageSeverity = ConfigSuite.ProjectSettings.LogLevel.MessageSeverity;

namespace Kernel.Logic
{
	public partial class LogicalUnit : ILogicalUnit, IDisposable
	{
		public virtual void UpdateRegisteredScreenTags(object[] lst, bool forceSendProperties)
		{
			if (_screenTags == null || _screenTags.Count == 0) return;
			try
			{
				if (Methods == null || !Methods.ContainsKey(RetrieveScreenTagsName)) return;
				if (Methods[RetrieveScreenTagsName] == null) return;

				var parameters = Methods[RetrieveScreenTagsName].GetParameters();
				// Arguments are rebuilt only when their count differs from the method's
				// parameters. For example, three parameters and two arguments give lst[0], lst[1]
				// and the default of the third parameter's type; null entries also become
				// defaults.
				if (parameters != null && (lst != null ? lst.Length != parameters.Length : parameters.Length != 0))
				{
					var args = new object[parameters.Length];
					for (var i = 0; i < parameters.Length; i++)
					{
						if (lst != null && i < lst.Length && lst[i] != null)
							args[i] = lst[i];
						else
							args[i] = GetDefaultValue(parameters.ElementAt(i).ParameterType);
					}
					lst = args;
				}

				var scrTags = (ITagProperty[])Methods[RetrieveScreenTagsName].Invoke(CompiledObject, lst);
				if (scrTags == null || scrTags.Length == 0) return;

				var changed = false;
				var changedIndexes = new List<int>();
				// When not subscribed, the method returns before comparing, so the stored array
				// and the existing subscriptions stay untouched.
				if (!_isSubscribed) return;

				if (_subscribedScreenTags != null)
				{
					// A different length marks everything as changed, so every old tag is dropped.
					// With equal lengths, only positions holding a different reference are
					// recorded.
					if (_subscribedScreenTags.Length != scrTags.Length)
					{
						changed = true;
					}
					else
					{
						for (var i = 0; i < scrTags.Length; i++)
						{
							if (_subscribedScreenTags[i] != scrTags[i])
							{
								changedIndexes.Add(i);
								changed = true;
							}
						}
					}
				}

				//Unsunscribe previous subscribed tags
				if (changed)
				{
					if (changedIndexes.Count > 0)
					{
						foreach (var v in changedIndexes)
						{
							_subscribedScreenTags[v]?.Subscribe(_ev, false, false);
						}
					}
					else
					{
						foreach (var t in _subscribedScreenTags)
						{
							t?.Subscribe(_ev, false, false);
						}
					}
				}

				// On the first run the stored array is null, so every returned tag is stored and
				// subscribed. Tags already subscribed with _ev are skipped so they are not
				// subscribed twice.
				if (changed || _subscribedScreenTags == null)
				{
					//Store Screen tags in memory
					_subscribedScreenTags = scrTags;

					//Subscribe new tags
					foreach (var t in _subscribedScreenTags)
					{
						if (t != null && !t.IsSubscribed(_ev))
							t.Subscribe(_ev, true, forceSendProperties);
					}
				}

				// When the source starts with '@', registered events are refreshed too, using
				// m_lastExecutionParams in preference to the adjusted arguments.
				if (SourceCode.StartsWith(@"@"))
				{
					UpdateRegisteredEvents(m_lastExecutionParams ?? lst, false);
				}
			}
			catch (Exception ex)
			{
				RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.System, StringTable.LogicalUnit_ErrorScreenTagScubscription, ex);
			}
		}

		/* Subscribe to the changes in the screen tags*/

		private void AddEventHandlers()
		{
			if (CompiledObject != null)
			{
				var ei = CompiledObject.GetType().GetEvent(@"ScreenTagChanged");
				if (ei != null)
				{
					var t = ei.EventHandlerType;
					var mi = typeof(LogicalUnit).GetMethod(@"ScreenTagsChangedHandler");
					try
					{
						// If binding or adding the delegate throws, the error is ignored and the
						// unit gets no change notifications.
						var d = Delegate.CreateDelegate(t, this, mi);
						ei.GetAddMethod().Invoke(CompiledObject, new object[] { d });
					}
					catch
					{
					}
				}
			}
		}

		private void RemoveEventHandlers()
		{
			/* Unsubscribe to the changes in the screen tags*/
			if (CompiledObject != null)
			{
				var ei = CompiledObject.GetType().GetEvent(@"ScreenTagChanged");
				if (ei != null)
				{
					var t = ei.EventHandlerType;
					var mi = typeof(LogicalUnit).GetMethod(@"ScreenTagsChangedHandler");
					try
					{
						// A new delegate with the same target and method compares equal to the one
						// added, so the event's remove accessor can match and detach it.
						var d = Delegate.CreateDelegate(t, this, mi);
						ei.GetRemoveMethod().Invoke(CompiledObject, new object[] { d });
					}
					catch
					{
					}
				}
			}
		}

		// HasTagExpression
		public bool HasTagExpression
		{
			get
			{
				//Remove strings enclosed by "
				var sanitizedText = SourceCode;
				var regexThree = new Regex("\"(?<InQuote>[^\"]*)\"");
				var mtch = regexThree.Match(sanitizedText);
				while (mtch.Success)
				{
					if (!string.IsNullOrEmpty(mtch.Groups["InQuote"].Value))
					{
						// Each non-empty quoted content is removed everywhere it occurs in the
						// text. For example, x = "a#b" + 1 becomes x = "" + 1, which has no '#'.
						sanitizedText = sanitizedText.Replace(mtch.Groups["InQuote"].Value, "");
					}
					mtch = mtch.NextMatch();
				}

				if (sanitizedText.Contains(@"@")) return true;
				return sanitizedText.Contains(@"#");
			}
		}

		// HasScreenTagExpression
		public bool HasScreenTagExpression
		{
			get
			{
				//Remove strings enclosed by "
				var sanitizedText = SourceCode;
				var regexThree = new Regex("\"(?<InQuote>[^\"]*)\"");
				var mtch = regexThree.Match(sanitizedText);
				while (mtch.Success)
				{
					if (!string.IsNullOrEmpty(mtch.Groups["InQuote"].Value))
					{
						sanitizedText = sanitizedText.Replace(mtch.Groups["InQuote"].Value, "");
					}
					mtch = mtch.NextMatch();
				}

				return sanitizedText.Contains(@"#");
			}
		}

		/// <summary>
		/// ITagObject method call in case of screen tags changes
		/// </summary>
		public virtual void ScreenTagsChangedHandler(string screenTagName)
		{
			try
			{
				// The update runs only when tag characters appear outside quotes. It passes true
				// so that subscribing tags force their properties to be sent.
				if (!HasTagExpression) return;
				UpdateRegisteredScreenTags(m_lastExecutionParams, true);
			}
			catch (Exception ex)
			{
				RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.System, @"Error on screen Tag update handler", ex);
			}
		}
	}
}
