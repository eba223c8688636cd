/*
 * Runs one named function of a compiled script object through reflection and hands back its
 * result, either raw or converted to a requested type. The untyped Execute looks the function up
 * in Methods, fits the caller's arguments to the parameter list, and invokes it on CompiledObject.
 * While the call runs, the unit is published through a static property and answers TagProperty's
 * engine-name event. A failure is logged with graphics or function context and yields
 * InvalidResult. The file also holds the lock-free ParseLine event accessors, the Id to
 * function-name mapping and disposal.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using ConfigSuite;
using Kernel.Engine;
using Kernel.Helpers;
using Kernel.Messages;
using Kernel.Tag;
using StringTable = ConfigSuite.Internationalization.StringTable;

namespace Kernel.Logic
{
	public partial class LogicalUnit : ILogicalUnit, IDisposable
	{
		/// <summary>
		/// A non-empty argument array is stored in m_lastExecutionParams, while null or empty input
		/// keeps the previous one. Any exception while converting the result is logged and
		/// default(T) is returned instead.
		/// </summary>
		public virtual T Execute<T>(object[] lst = null)
		{
		    try
		    {
		        if (null != lst && lst.Length > 0)
		        {
		            m_lastExecutionParams = lst;
		        }
		        var res = Execute(lst);
		        // ScriptVar results bypass the general path: a bool target is converted from the
		        // ScriptVar itself, and any other target from its ScriptVarValue.
		        if (res is ScriptVar)
		        {
		            // Делаем для варов исключение, потому что бывает в что-то записать нужно
		            if (typeof (T) == typeof (bool))
		            {
		                return (T) Convert.ChangeType(Convert.ToBoolean(res), typeof (T));
		            }
		            else
		            {
		                return (T) Convert.ChangeType(((ScriptVar) res).ScriptVarValue, typeof (T));
	                }
		        }
		        // Для стандартных типов приходится преобразовывать обратно ScriptVar
		        if (res is string)
		        {
		            // string and DateTime results are first turned into ScriptVar through its
		            // conversion operators, then passed to Convert.ChangeType.
		            res = ((ScriptVar) res.ToString()) as object;
		        }
		        else if (res is DateTime)
		        {
		            res = ((ScriptVar) (DateTime) res) as object;
	            }
		        return (T) Convert.ChangeType(res, typeof (T));
		    }
		    catch (Exception e)
		    {
				Logger.Log(LogLevel.MessageSeverity.Error, StringTable.ExecutionFailed, e);
			    return default(T);
		    }
		}

	    /// <summary>
	    /// Static and shared by every instance; it is set only around the reflective Invoke below.
	    /// </summary>
	    public static LogicalUnit CurrentExecutingUnit
	    {
	        get { return _sharedUnit; }
	    }

		/// <summary>
		/// Returns null without invoking when there is no compiled object, no Methods map, or no
		/// non-null entry under _functionName.
		/// </summary>
		public virtual object Execute(object[] lst = null)
		{
	        object retVal = null;
		    try
		    {
			    if (CompiledObject == null)
			    {
				    return null;
			    }

			    if (Methods == null)
			    {
				    return null;
			    }
			    if (Methods.ContainsKey(_functionName))
			    {
				    if (Methods[_functionName] != null)
				    {
					    var parInfo = Methods[_functionName].GetParameters();
					    object[] arg = null;
					    retVal = null;
					    if (parInfo != null)
					    {
						    if (lst != null)
						    {
							    // Arguments are reshaped only when the counts differ. For example,
							    // three parameters and lst = {5} give {5, default, default}, and
							    // extra entries beyond the parameter count are dropped. Null
							    // entries become defaults only here, so with matching counts they
							    // pass through unchanged.
							    if (lst.Length != parInfo.Length)
							    {
								    arg = new object[parInfo.Length];

								    for (var i = 0; i < parInfo.Length; i++)
								    {
									    if (i < lst.Length && lst[i] != null)
									    {
										    arg[i] = lst[i];
									    }
									    else
									    {
										    arg[i] = GetDefaultValue(parInfo.ElementAt(i).ParameterType);
									    }
								    }
								    lst = arg;
							    }
						    }
						    else if (parInfo.Length != 0)
						    {
							    arg = new Object[parInfo.Length];
							    for (var i = 0; i < parInfo.Length; i++)
							    {
								    arg[i] = GetDefaultValue(parInfo.ElementAt(i).ParameterType);
							    }
							    lst = arg;
						    }
					    }

					    // Subscribed just before the call and removed in finally, so code raising
					    // GetEngineNameEvent during Invoke receives this unit's engine info.
					    TagProperty.GetEngineNameEvent += GetEngineInfo;

				        _sharedUnit = this;
					    // Reflection wraps exceptions thrown by the invoked method in
					    // TargetInvocationException, which is why the messages below prefer
					    // InnerException.
					    retVal = Methods[_functionName].Invoke(CompiledObject, lst);
					    _sharedUnit = null;
                    }
				    else
				    {
					    retVal = null;
				    }
			    }
		    }
		    catch (Exception exc)
		    {
			    string sMessageText;
			    MessageData data;
			    EditorReference refObj = RuntimeReference.GetEngineRuntimeReference(_engine);

			    // The message template depends on context: graphics details when _ev.Info
			    // implements IRuntimeLoggerHelp, and otherwise the plain function-name template.
			    if (_ev != null)
			    {
				    if (_ev.Info is IRuntimeLoggerHelp)
				    {
					    string parentName = ((IRuntimeLoggerHelp) _ev.Info).ParentName;
					    string itemName = ((IRuntimeLoggerHelp) _ev.Info).ItemName;

					    // For an item named "GViewElement" the function name replaces the item
					    // name in the message.
					    if (itemName != "GViewElement")
					    {
						    sMessageText = string.Format(StringTable.LogicalUnit_Error_Graphics, parentName, itemName,
							    exc.InnerException != null ? exc.InnerException.Message : exc.Message);
						    data = new MessageData(sMessageText, CompiledObject.GetType().Name, exc, refObj);
						    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, data);
					    }
					    else
					    {
						    sMessageText = string.Format(StringTable.LogicalUnit_Error_GraphicElement, parentName, FunctionName,
							    exc.InnerException != null ? exc.InnerException.Message : exc.Message);
						    data = new MessageData(sMessageText, CompiledObject.GetType().Name, exc, refObj);
						    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, data);
					    }
				    }
				    else
				    {
					    sMessageText = string.Format(StringTable.LogicalUnit_Error, _functionName,
						    exc.InnerException != null ? exc.InnerException.Message : exc.Message);
					    data = new MessageData(sMessageText, CompiledObject != null ? CompiledObject.GetType().Name : "", exc, refObj);
					    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, data);
				    }
			    }
			    else
			    {
				    sMessageText = string.Format(StringTable.LogicalUnit_Error, _functionName,
					    exc.InnerException != null ? exc.InnerException.Message : exc.Message);
				    data = new MessageData(sMessageText, CompiledObject != null ? CompiledObject.GetType().Name : "", exc, refObj);
				    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, data);
			    }
			    // Failure returns InvalidResult rather than null, so callers can tell an error
			    // apart from a null result.
			    retVal = InvalidResult;
		    }
		    finally
		    {
			    TagProperty.GetEngineNameEvent -= GetEngineInfo;
		    }
		    return retVal;
		}

	    /// <summary>
	    /// Created lazily on first use and cached. Its Info holds the function name from that
	    /// moment, so later FunctionName changes are not reflected.
	    /// </summary>
	    private EngineInfo GetEngineInfo()
	    {
		    if (_engineInfo == null)
		    {
			    _engineInfo = new EngineInfo(_engine) {Info = _functionName};
		    }
		    return _engineInfo;
	    }

		public string DefaultCode => GetFunctionFromCode("", false);

	    public virtual String Id
	    {
		    get { return _id; }
		    // Setting Id also overwrites FunctionName: Id = "42" gives "Func____42". Setting
		    // FunctionName afterwards overrides that derived name.
		    set
		    {
			    _id = value;
			    _functionName = string.Format("Func____{0}", _id);
		    }
	    }

	    public virtual String FunctionName
	    {
		    get { return _functionName; }
		    set { _functionName = value; }
	    }

		public event ParseLineHandler ParseLineEvent
		{
			// Compare-and-swap loop: if another thread replaced the delegate between the read and
			// the swap, the combine is retried on the new value.
			add
			{
				ParseLineHandler current = _parseLineHandler;
				ParseLineHandler previous;
				do
				{
					previous = current;
					var combined = (ParseLineHandler) Delegate.Combine(previous, value);
					current = Interlocked.CompareExchange(ref _parseLineHandler, combined, previous);
				} while (!ReferenceEquals(current, previous));
			}
			remove
			{
				ParseLineHandler current = _parseLineHandler;
				ParseLineHandler previous;
				do
				{
					previous = current;
					var reduced = (ParseLineHandler) Delegate.Remove(previous, value);
					current = Interlocked.CompareExchange(ref _parseLineHandler, reduced, previous);
				} while (!ReferenceEquals(current, previous));
			}
		}

		/// <summary>
		/// Subscriptions with the same method and target are removed first, so the handler ends up
		/// attached exactly once.
		/// </summary>
		public void RegisterOnParseLineEvent(ParseLineHandler handler)
		{
			if (_parseLineHandler != null)
			{
				UnregisterOnParseLineEvent(handler);
			}
			ParseLineEvent += handler;
		}

		public void UnregisterOnParseLineEvent(ParseLineHandler handler)
		{
			if (_parseLineHandler != null)
			{
				// Loops over a snapshot of the invocation list, so removing entries through the
				// event accessor does not disturb the iteration.
				Delegate[] invokeList = _parseLineHandler.GetInvocationList();
				for (int i = 0; i < invokeList.Length; i++)
				{
					Delegate item = invokeList[i];
					// Matches by method and target, so delegates for the same method on other
					// targets are kept.
					if (item.Method == handler.Method && Equals(item.Target, handler.Target))
					{
						ParseLineEvent -= (ParseLineHandler) item;
					}
				}
			}
		}

	    /// <summary>
	    /// Clears the cached parsed code.
	    /// </summary>
	    public void resetParsedCode()
	    {
		    _parsedCode = null;
	    }

		public Dictionary<string, string> ScreenTagsDic
		{
			get { return _nameMap; }
			set { _nameMap = value; }
		}

		#region IDisposable Support
		public void Dispose()
		{
			Dispose(true);

			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Managed references are cleared only when called with disposing true. _disposed makes
		/// every later call do nothing.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (!_disposed)
			{
				if (disposing)
				{
					_code = null;
					_compiledObject = null;
					_functionName = null;
					_id = null;
					_parsedCode = null;
					_retType = null;
					_funcParams = null;
					_errorMessage = null;
					_retType = null;
				}

				_disposed = true;
			}
		}
		#endregion
	}
}
