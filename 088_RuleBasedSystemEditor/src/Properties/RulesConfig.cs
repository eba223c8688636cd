/*
 * Holds one rule node's serializable configuration: five collections (rules, actions, logical
 * operators, flowchart rules, goals) plus scalar settings, persisted through DataContract.
 * UpdateRuleStatus folds the enabled flag, the host's flowchart answer, rule statuses, action
 * statuses and, in ModeView 1, connector wiring into one LogicResult code, which it publishes
 * through RuleStatus and the change events. Build and LoadActionDll turn every action whose Type
 * is "Script" into a compiled unit. The host supplies the document path and flowchart mode through
 * registered callbacks, and DatabasePrefix derives from that path on first read.
 */
using Kernel;
using Kernel.Collections;
using Kernel.Helpers;
using Kernel.Logic;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using ConfigSuite.Internationalization;

namespace RuleBasedSystemEditor.Properties
{
	/// <summary>
	/// Member Names are the keys in saved data, so renaming one stops existing files from filling
	/// that field.
	/// </summary>
	[DataContract(Name = "RulesConfig", Namespace = "RuleBasedSystemEditor.Properties")]
	public class RulesConfig : INotifyPropertyChanging, INotifyPropertyChanged
	{
		#region Codice di serializzazione

		[DataMember(Name = "Rules")]
		private PHIObservableCollection<Rule> mRules;
		[DataMember(Name = "Actions")]
		private PHIObservableCollection<Action> mActions;
		[DataMember(Name = "LogicalOperators")]
		private PHIObservableCollection<LogicalOperator> mLogicalOperators;
		[DataMember(Name = "FlowchartRules")]
		private PHIObservableCollection<FlowchartRule> mFlowchartRules;
		[DataMember(Name = "Goals")]
		private PHIObservableCollection<Goal> mGoals;
		/// <summary>
		/// Persisted, so the last computed status is shown after loading until UpdateRuleStatus
		/// runs again.
		/// </summary>
		[DataMember(Name = "RuleStatus")]
		private Int32 mRuleStatus;
		/// <summary>
		/// Not a DataMember, so it is not persisted and reads false after deserialization.
		/// </summary>
		bool mReachedGoal;
		[DataMember(Name = "IsEnabled")]
		private Boolean mIsEnabled;
		[DataMember(Name = "Description")]
		private String mDescription;
		[DataMember(Name = "Frequency")]
		private Int32 mFrequency;
		[DataMember(Name = "Trigger")]
		private String mTrigger;
		[DataMember(Name = "DatabasePrefix")]
		private String mDatabasePrefix;
		[DataMember(Name = "Priority")]
		private Int32 mPriority;
		/// <summary>
		/// The value 1 switches on the connector checks at the end of UpdateRuleStatus.
		/// </summary>
		[DataMember(Name = "ModeView")]
		private Int32 mModeView;

		#endregion

		#region Fields

		/// <summary>
		/// Set by LoadActionDll and kept for the object's lifetime; Build uses its own local
		/// compiler instead.
		/// </summary>
		private ILogicalCompiler mLogicalCompiler;
		private bool disposed;
		/// <summary>
		/// While true, Dispose returns at once without marking the object disposed.
		/// </summary>
		private bool mDoNotSaveTmp;

		public delegate string GetRuleDocPathHandler();
		public event GetRuleDocPathHandler GetRuleDocPathEvent;

		/// <summary>
		/// Registering first removes every subscriber with the same method, even one bound to
		/// another instance, so a method is never subscribed twice.
		/// </summary>
		public void RegisterGetRuleDocPath(GetRuleDocPathHandler handler)
		{
			if (GetRuleDocPathEvent == null)
			{
				GetRuleDocPathEvent += handler;
			}
			else
			{
				UnregisterGetRuleDocPath(handler);
				GetRuleDocPathEvent += handler;
			}
		}

		public void UnregisterGetRuleDocPath(GetRuleDocPathHandler handler)
		{
			if (GetRuleDocPathEvent == null) return;

			// GetInvocationList returns a copy, so removing handlers inside the loop does not
			// disturb the iteration.
			Delegate[] t = GetRuleDocPathEvent.GetInvocationList();
			for (int i = 0; i < t.Length; i++)
			{
				Delegate d = t[i];
				if (d.Method == handler.Method)
				{
					GetRuleDocPathEvent -= (GetRuleDocPathHandler)d;
				}
			}
		}

		/// <summary>
		/// With several subscribers, invoking the multicast delegate returns the last one's value;
		/// with none the path is empty.
		/// </summary>
		public string GetRuleDocPath()
		{
			if (GetRuleDocPathEvent != null)
			{
				return GetRuleDocPathEvent();
			}
			else
			{
				return "";
			}
		}

		public delegate bool IsFlowchartHandler();
		public event IsFlowchartHandler IsFlowchartEvent;

		public void RegisterIsFlowchart(IsFlowchartHandler handler)
		{
			if (IsFlowchartEvent == null)
			{
				IsFlowchartEvent += handler;
			}
			else
			{
				UnregisterIsFlowchart(handler);
				IsFlowchartEvent += handler;
			}
		}

		public void UnregisterIsFlowchart(IsFlowchartHandler handler)
		{
			if (IsFlowchartEvent == null) return;

			Delegate[] t = IsFlowchartEvent.GetInvocationList();
			for (int i = 0; i < t.Length; i++)
			{
				Delegate d = t[i];
				if (d.Method == handler.Method)
				{
					IsFlowchartEvent -= (IsFlowchartHandler)d;
				}
			}
		}

		/// <summary>
		/// Defaults to false when no host callback is registered, which UpdateRuleStatus reads as a
		/// non-flowchart node.
		/// </summary>
		public bool IsFlowchart()
		{
			if (IsFlowchartEvent != null)
			{
				return IsFlowchartEvent();
			}
			else
			{
				return false;
			}
		}

		#endregion

		#region Constructor

		/// <summary>
		/// DatabasePrefix is left null so it is derived from the document path on first read;
		/// Priority and ModeView start at 0.
		/// </summary>
		public RulesConfig()
			: base()
		{
			mRules = new PHIObservableCollection<Rule>();
			mActions = new PHIObservableCollection<Action>();
			mLogicalOperators = new PHIObservableCollection<LogicalOperator>();
			mFlowchartRules = new PHIObservableCollection<FlowchartRule>();
			mGoals = new PHIObservableCollection<Goal>();
			mRuleStatus = (Int32)LogicResult.WAITING;
			mIsEnabled = true;
			mDescription = "";
			mFrequency = 1000;
			mTrigger = "";
		}

		#endregion

		#region Properties
		
		public PHIObservableCollection<Rule> Rules
		{
			get { return mRules; }
			set { mRules = value; }
		}

		public PHIObservableCollection<Action> Actions
		{
			get { return mActions; }
			set { mActions = value; }
		}

		public PHIObservableCollection<LogicalOperator> LogicalOperators
		{
			get
			{
				// DataContractSerializer does not run the constructor, so a member missing from
				// the stream is null; this getter creates an empty collection on demand.
				if (mLogicalOperators == null)
				{
					mLogicalOperators = new PHIObservableCollection<LogicalOperator>();
				}
				return mLogicalOperators;
			}
			set { mLogicalOperators = value; }
		}

		public PHIObservableCollection<FlowchartRule> FlowchartRules
		{
			get
			{
				if (mFlowchartRules == null)
				{
					mFlowchartRules = new PHIObservableCollection<FlowchartRule>();
				}
				return mFlowchartRules;
			}
			set { mFlowchartRules = value; }
		}

		public PHIObservableCollection<Goal> Goals
		{
			get
			{
				if (mGoals == null)
				{
					mGoals = new PHIObservableCollection<Goal>();
				}
				return mGoals;
			}
			set { mGoals = value; }
		}

		/// <summary>
		/// Indica se la regola è abilitata o no.
		/// </summary>
		public Boolean IsEnabled
		{
			get
			{
				return mIsEnabled;
			}
			set
			{
				// Recomputes the status only on a real change; IsEnabled itself raises no change
				// event.
				if (mIsEnabled != value)
				{
					mIsEnabled = value;
					UpdateRuleStatus();
				}
			}
		}

		/// <summary>
		/// Descrizione
		/// </summary>
		public String Description
		{
			get { return mDescription; }
			set { mDescription = value; }
		}

		/// <summary>
		/// Frequenza di esecuzione
		/// </summary>
		public Int32 Frequency
		{
			get { return mFrequency; }
			set { mFrequency = value; }
		}

		/// <summary>
		/// trigger di equazione per l'esecuzione
		/// (sempre eseguibile se vuoto)
		/// </summary>
		public String Trigger
		{
			get { return mTrigger; }
			set { mTrigger = value; }
		}

		/// <summary>
		/// Prefisso del path del file
		/// </summary>
		public string DatabasePrefix
		{
			get
			{
				// Derived once: strip the rule-system root and ".rbs" from the document path, turn
				// separators into '_', and wrap it as "rbs_" + ProjectFile + "_" + path + "_";
				// e.g. a relative path "A" + separator + "B.rbs" yields "rbs_<ProjectFile>_A_B_".
				if (mDatabasePrefix == null)
				{
					mDatabasePrefix = GetRuleDocPath();
					mDatabasePrefix = mDatabasePrefix.Replace(Paths.RuleBasedSystemPath, "");
					mDatabasePrefix = mDatabasePrefix.Replace(".rbs", "");
					mDatabasePrefix = "rbs_" +
						Paths.ProjectFile + "_" +
						mDatabasePrefix.Replace(System.IO.Path.DirectorySeparatorChar, '_') + "_";
				}
				// Verificarsi se è troppo lungo e, in tal caso, accorciare il path, ma non
				// troppo in quanto serve per composizioni con file esterni (PDF, principalmente)
				if (mDatabasePrefix.Length > 63 - (Math.Max(Math.Max("Goals".Length, "GoalHistory".Length), "GoalPath".Length) + 1))
				{
					// The limit is 63 minus (longest suffix, "GoalHistory" = 11, plus 1) = 51
					// characters. This check runs on every read, so values assigned through the
					// setter are cut as well.
					mDatabasePrefix = mDatabasePrefix.Substring(0, 63 - (Math.Max(Math.Max("Goals".Length, "GoalHistory".Length), "GoalPath".Length) + 1));
				}
				return mDatabasePrefix;
			}
			set { mDatabasePrefix = value; }
		}

		/// <summary>
		/// Ordine (es. ordine azioni dell'albero di regole).
		/// </summary>
		public Int32 Priority
		{
			get { return mPriority; }
			// Changes raise no notification.
			set
			{
				if (mPriority == value) return;
				mPriority = value;
			}
		}

		/// <summary>
		/// Modo di visualizzazione.
		/// </summary>
		public Int32 ModeView
		{
			get { return mModeView; }
			// Raises change events but does not call UpdateRuleStatus, so the ModeView 1 checks
			// apply only on the next update.
			set
			{
				if (mModeView == value) return;
				SetChanging("ModeView");
				mModeView = value;
				SetChanged("ModeView");
			}
		}

        public Int32 RuleStatus
        {
            get { return mRuleStatus; }
            // Setting an equal value raises nothing; a real change raises PropertyChanging, then
            // PropertyChanged.
            set
            {
                if (mRuleStatus == value) return;
                SetChanging("RuleStatus");
                mRuleStatus = value;
                SetChanged("RuleStatus");
            }
        }

        #endregion

        #region Methods

        public bool ReachedGoal {
			get { return mReachedGoal; }
			set {
				if (mReachedGoal == value) return;
				mReachedGoal = value;
			}
		}

        /// <summary>
        /// Evaluates in order: disabled, flowchart, empty node, rules, fallback to actions, then
        /// wiring checks. Only the final assignment through RuleStatus publishes the result.
        /// </summary>
        public void UpdateRuleStatus()
		{
			int status;
            // Rules is null after Dispose, and the status is then left untouched.
            if (Rules == null)
            {
                return;
            }
			// A disabled node reports ERROR in flowchart mode, otherwise INDETERMINATE.
			if (!IsEnabled)
			{
				if (IsFlowchart())
				{
					RuleStatus = (Int32)LogicResult.ERROR;
				}
				else
				{
					RuleStatus = (Int32)LogicResult.INDETERMINATE;
				}
				return;
			}
            if (IsFlowchart())
            {
                RuleStatus = (Int32)LogicResult.LOOP;
                return;
            }
			// A node with neither rules nor actions stays WAITING.
			if (Rules.Count == 0 && Actions.Count == 0)
			{
                RuleStatus = (Int32)LogicResult.WAITING;
                return;
            }

			status = (Int32)LogicResult.WAITING;
			// Rules are empty while actions exist, so FALSE is passed on to the action fallback
			// below.
			if (Rules.Count == 0)
			{
				status = (Int32)LogicResult.FALSE;
			}
			else
			{
				// Adopts each rule's status until it reaches FALSE or TRUE; after FALSE only TRUE
				// replaces it, and TRUE ends the scan. Rule statuses DEFAULT, FALSE, WAITING, TRUE
				// give DEFAULT, FALSE, FALSE, TRUE.
				foreach (Rule rule in Rules)
				{
					int ruleStatus = rule.GetRuleStatus();
					switch (status)
					{
						case (Int32)LogicResult.TRUE:
							break;
						case (Int32)LogicResult.FALSE:
							if (ruleStatus == (Int32)LogicResult.TRUE)
							{
								status = ruleStatus;
							}
							break;
						default:
							status = ruleStatus;
							break;
					}
					if (status == (Int32)LogicResult.TRUE)
					{
						break;
					}
				}
			}

			// Actions decide only when the rules gave DEFAULT or FALSE; a node with no actions
			// ends FALSE.
			if (status == (Int32)LogicResult.DEFAULT || status == (Int32)LogicResult.FALSE)
			{
				if (Actions.Count > 0)
				{
					foreach (Action action in Actions)
					{
						// Actions whose Status is numerically below WAITING are ignored.
						if (action.Status < (Int32)LogicResult.WAITING)
						{
							continue;
						}
						if (status == (Int32)LogicResult.DEFAULT)
						{
							status = action.Status;
						}
						else if (action.Status == (Int32)LogicResult.TRUE)
						{
							status = action.Status;
						}
						// Starting from FALSE, the scan stops at the first eligible action, which
						// can only lift the result to TRUE. Starting from DEFAULT, it takes the
						// first eligible action's status and keeps scanning only while that status
						// is DEFAULT.
						if (status != (Int32)LogicResult.DEFAULT)
						{
							break;
						}
					}
				}
				else
				{
					status = (Int32)LogicResult.FALSE;
				}
			}

			// In ModeView 1 a DEFAULT result must also pass the wiring checks, which collect
			// connector targets as they go; any failure makes it FALSE.
			if (ModeView == 1)
			{
				List<SvConnectorInfo> neededActions = new List<SvConnectorInfo>();
				if (status == (Int32)LogicResult.DEFAULT)
				{
					foreach (Rule rule in Rules)
					{
						foreach (RuleExpression expression in rule.Expressions)
						{
							// Each rule expression needs exactly one outgoing connector. The break
							// leaves only this rule's loop, and the later checks then see FALSE
							// and are skipped.
							if (expression.ConnectorsTo.Count != 1)
							{
								status = (Int32)LogicResult.FALSE;
								break;
							}
							neededActions.AddRange(expression.ConnectorsTo);
						}
					}
				}
				if (status == (Int32)LogicResult.DEFAULT)
				{
					foreach (LogicalOperator logicalOparator in LogicalOperators)
					{
						bool isLogicalOperatorUsed = (
							from info in neededActions
							where info.Id == logicalOparator.Id
							select info).FirstOrDefault() != null;

						// An operator passes only if it has outgoing connectors and is already
						// targeted by a collected connector. Its own targets are added after the
						// check, so an operator fed only by one later in the list fails.
						if (logicalOparator.ConnectorsTo.Count == 0 || isLogicalOperatorUsed == false)
						{
							status = (Int32)LogicResult.FALSE;
							break;
						}

						neededActions.AddRange(logicalOparator.ConnectorsTo);
					}
				}
				if (status == (Int32)LogicResult.DEFAULT)
				{
					// All action targets are gathered before any action is checked, so an action
					// fed by another action passes whatever their order; every unreferenced action
					// sets FALSE.
					foreach (Action action in Actions)
					{
						neededActions.AddRange(action.ConnectorsTo);
					}
					foreach (Action action in Actions)
					{
						bool isActionUsed = (
							from info in neededActions
							where info.Id == action.Id
							select info).FirstOrDefault() != null;

						if (isActionUsed == false)
						{
							status = (Int32)LogicResult.FALSE;
						}
					}
				}
			}
			RuleStatus = status;
		}

		/// <summary>
		/// Creates a fresh compiler, adds a unit per Script action whose class name is name + "_" +
		/// action name with spaces removed, and keeps each unit on its action.
		/// </summary>
		public void LoadActionDll(string name, String folder)
		{
			LogicalFactory logicalFactory = new LogicalFactory();
			mLogicalCompiler = logicalFactory.CreateCompiler(true);
			mLogicalCompiler.Name = name;
			mLogicalCompiler.Path = folder;

			bool isActionScript = false;
			foreach (Action action in Actions)
			{
				if (action.Type != "Script")
				{
					continue;
				}
				isActionScript = true;

				ILogicalCompiler actionCompiler = logicalFactory.CreateCompiler(true);
				string actionClass = name + "_" + action.Name;
				actionClass = actionClass.Replace(" ", "");
				action.ScriptLogicalUnit = logicalFactory.CreateUnit(actionClass, false);
				action.ScriptLogicalUnit.SourceCode = action.Script;
				actionCompiler.Units.Add(action.ScriptLogicalUnit);
				// A non-empty ScriptError, which Build clears when an action compiles alone,
				// replaces the action's code with a single Error-level log call.
				if (!string.IsNullOrEmpty(action.ScriptError))
				{
					string error = String.Format(StringTable.Rbs_Action_Script_Error, action.Name, name);
					action.ScriptLogicalUnit.SourceCode = "Kernel.Helpers.RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, Kernel.Messages.RuntimeSource.RuleBasedSystemBasic, \"" + error + "\");";
				}

				mLogicalCompiler.Units.Add(action.ScriptLogicalUnit);
			}
			// Load runs only when at least one Script action was added.
			if (!isActionScript)
			{
				return;
			}
			mLogicalCompiler.Load();
		}
		/// <summary>
		/// At runtime an existing "ValroVo.CustomLogic.&lt;name&gt;.dll" in the folder is taken
		/// as already built, and nothing is compiled.
		/// </summary>
		public bool Build(bool isRuntime, String name, String folder)
		{
			// Outside runtime, or when the DLL is absent, everything is rebuilt.
			if (isRuntime)
			{
				if (File.Exists(Path.Combine(folder, "ValroVo.CustomLogic." + name) + ".dll"))
				{
					return true;
				}
			}
			LogicalFactory logicalFactory = new LogicalFactory();

			ILogicalCompiler logicalCompiler = logicalFactory.CreateCompiler(true);
			logicalCompiler.EditorType = "Rule Based System";
			logicalCompiler.Name = name;
			logicalCompiler.Path = folder;
			foreach (Action action in Actions)
			{
				if (action.Type != "Script")
				{
					continue;
				}

				ILogicalCompiler actionCompiler = logicalFactory.CreateCompiler(true);
				// Each Script action is first compiled alone without producing a DLL, only to test
				// its code.
				actionCompiler.GenerateDll = false;
				String actionClass = name + "_" + (!String.IsNullOrEmpty(action.Name) ? action.Name : "");
				actionClass = actionClass.Replace(" ", "");
				ILogicalUnit logicalUnit = logicalFactory.CreateRbsUnit(actionClass, false);
				logicalUnit.IsServiceLogic = true;
				logicalUnit.SourceCode = action.Script;
				actionCompiler.Units.Add(logicalUnit);

				// Success clears ScriptError. On failure the unit's source becomes a Warning-level
				// log call, so one bad script does not stop the combined build.
				if (actionCompiler.Compile(true))
				{
					action.ScriptError = "";
				}
				else
				{
					String error = String.Format(StringTable.Rbs_Action_Script_Error, action.Name, name);
					logicalUnit.SourceCode = "Kernel.Helpers.RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Warning, Kernel.Messages.RuntimeSource.RuleBasedSystemBasic, \"" + error + "\");";
				}

				logicalCompiler.Units.Add(logicalUnit);
			}
			// Unlike LoadActionDll, this compiles and loads even when there are no Script actions;
			// a failed combined compile returns false without loading.
			if (!logicalCompiler.Compile(false))
			{
				return false;
			}
			return logicalCompiler.Load();
		}

		#endregion

		#region Implementazione INotifyPropertyChanged

		/// <summary>
		/// Evento scatenato quando una proprietà viene cambiata.
		/// </summary>
		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Invia l'evento che informa una proprietà di essere stata cambiata.
		/// </summary>
		/// <param name="prop">Nome della proprietà.</param>
		protected void SetChanged(String prop)
		{
			// Raises nothing when there are no subscribers.
			if (PropertyChanged == null) return;
			PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(prop));
		}

		/// <summary>
		/// Registra un evento per la notifica in caso di cambio di stato
		/// di una proprietà.
		/// </summary>
		/// <param name="handler">Handler dell'evento.</param>
		public void RegisterOnPropertyChanged(PropertyChangedEventHandler handler)
		{
			// While ValidatingApplication is set, the handler is not attached at all, so no change
			// events reach it.
			if (!LogicalCompiler.ValidatingApplication) {
				if (PropertyChanged == null)
				{
					PropertyChanged += handler;
				}
				else
				{
					UnregisterOnPropertyChanged(handler);
					PropertyChanged += handler;
				}
            }
		}

		/// <summary>
		/// Rimuove la registrazione dell'evento di notifica in caso di cambio di stato
		/// di una proprietà.
		/// </summary>
		/// <param name="handler">Handler dell'evento.</param>
		public void UnregisterOnPropertyChanged(PropertyChangedEventHandler handler)
		{
			if (PropertyChanged == null) return;

			Delegate[] t = PropertyChanged.GetInvocationList();
			for (int i = 0; i < t.Length; i++)
			{
				Delegate d = t[i];
				if (d.Method == handler.Method)
				{
					PropertyChanged -= (PropertyChangedEventHandler)d;
				}
			}
		}

		#endregion

		#region Implementazione INotifyPropertyChanging

		/// <summary>
		/// Evento scatenato quando una proprietà sta per essere cambiata.
		/// </summary>
		public event System.ComponentModel.PropertyChangingEventHandler PropertyChanging;

		/// <summary>
		/// Invia l'evento che informa una proprietà che sta per essere cambiata.
		/// </summary>
		protected void SetChanging(String name)
		{
			if (PropertyChanging == null) return;
			PropertyChanging(this, new System.ComponentModel.PropertyChangingEventArgs(name));
		}

		/// <summary>
		/// Passes collection-change arguments through the same PropertyChanging event as a property
		/// name.
		/// </summary>
		protected void SetChanging(PHINotifyCollectionChangingEventArgs args)
		{
			if (PropertyChanging == null) return;
			PropertyChanging(this, args);
		}

		/// <summary>
		/// Registra un evento per la notifica in caso di cambio di stato
		/// di una proprietà.
		/// </summary>
		/// <param name="handler">Handler dell'evento.</param>
		public void RegisterOnPropertyChanging(PropertyChangingEventHandler handler)
		{
			if (!LogicalCompiler.ValidatingApplication)
			{
				if (PropertyChanging == null)
				{
					PropertyChanging += handler;
				}
				else
				{
					UnregisterOnPropertyChanging(handler);
					PropertyChanging += handler;
				}
			}
		}

		/// <summary>
		/// Rimuove la registrazione dell'evento di notifica in caso di cambio di stato
		/// di una proprietà.
		/// </summary>
		/// <param name="handler">Handler dell'evento.</param>
		public void UnregisterOnPropertyChanging(PropertyChangingEventHandler handler)
		{
			if (PropertyChanging == null) return;

			Delegate[] t = PropertyChanging.GetInvocationList();
			for (int i = 0; i < t.Length; i++)
			{
				Delegate d = t[i];
				if (d.Method == handler.Method)
				{
					PropertyChanging -= (PropertyChangingEventHandler)d;
				}
			}
		}

		#endregion

		#region Interfaccia IDisposable

		public void Dispose(Boolean disposing)
		{
			// A second call does nothing once disposed is set.
			if (disposed) return;
			if (mDoNotSaveTmp) return;
			if (disposing)
			{
				// Each non-null child is disposed, then the collection is cleared and dropped.
				// Afterwards Rules and Actions return null, while the other three getters hand
				// back new empty collections.
				if (mRules != null)
				{
					foreach (Rule rule in mRules)
					{
						if (rule != null)
							rule.Dispose(disposing);
					}
					mRules.Clear();
					mRules = null;
				}
				if (mActions != null)
				{
					foreach (Action action in mActions)
					{
						if (action != null)
							action.Dispose(disposing);
					}
					mActions.Clear();
					mActions = null;
				}
				if (mLogicalOperators != null)
				{
					foreach (LogicalOperator logicalOperator in mLogicalOperators)
					{
						if (logicalOperator != null)
							logicalOperator.Dispose(disposing);
					}
					mLogicalOperators.Clear();
					mLogicalOperators = null;
				}
				if (mFlowchartRules != null)
				{
					foreach (FlowchartRule flowchartRule in mFlowchartRules)
					{
						if (flowchartRule != null)
							flowchartRule.Dispose(disposing);
					}
					mFlowchartRules.Clear();
					mFlowchartRules = null;
				}
				if (mGoals != null)
				{
					foreach (Goal goal in mGoals)
					{
						if (goal != null)
							goal.Dispose(disposing);
					}
					mGoals.Clear();
					mGoals = null;
				}
			}
			// Set even when disposing is false, so a later call with true no longer disposes the
			// children.
			disposed = true;
			mDoNotSaveTmp = false;
        }

        #endregion
    }
}
