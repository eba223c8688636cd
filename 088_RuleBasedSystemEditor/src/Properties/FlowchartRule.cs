/*
 * Represents one rule node in a flowchart diagram. Its identity, name and outgoing connectors are
 * the data-contract members that get persisted. The selection flag, description and run-time
 * results (last result, executed flag, assertion variables, parameters and results) are kept only
 * in memory. Name changes raise PropertyChanging before the assignment and PropertyChanged after
 * it, through handler lists updated without locks. Copy and Clone give the target its own clones
 * of every connector, so editing the copy's connector list leaves the source's list unchanged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using RuleBasedSystemEditor.Helper;
using RuleBasedSystemEditor.Objects;
using RuleBasedSystemAdvancedEngine.Classes;
using Kernel.Collections;
using Kernel.Logic;

namespace RuleBasedSystemEditor.Properties
{
    /// <summary>
    /// Only fields marked DataMember (Id, RuleName, ConnectorsTo) are part of the data contract, so
    /// everything else starts at its default when an instance is read back.
    /// </summary>
    [DataContract(Name = "FlowchartRule", Namespace = "RuleBasedSystemEditor.Properties")]    
    public class FlowchartRule : INotifyPropertyChanging, System.ComponentModel.INotifyPropertyChanged, IDiagramItem
    { 
        #region Constructor

        /// <summary>
        /// A fresh rule gets a new random Id; Clone overwrites it afterwards so a clone keeps the
        /// source's identity.
        /// </summary>
        public FlowchartRule()
        {            
            ConnectorsTo = new PHIObservableCollection<SvConnectorInfo>();
            Id = Guid.NewGuid();
        }

        #endregion

        #region Attributes

        [DataMember(Name = "Id")]
        private Guid m_id;

        [DataMember(Name = "RuleName")]
        private string m_ruleName;  

        [DataMember(Name = "ConnectorsTo")]
        private PHIObservableCollection<SvConnectorInfo> m_connectorsTo;
        
        /// <summary>
        /// Selection and description are not DataMember fields, so they are not persisted with the
        /// contract.
        /// </summary>
        private bool m_IsSelected;
             
        private string m_ruleDescription;        

        private bool m_lastResult;

        private bool m_alreadyExecuted;

        /// <summary>
        /// Unlike the two assertion lists below, this dictionary is not created lazily and stays
        /// null until assigned.
        /// </summary>
        private Dictionary<string, List<object>> m_AssertionVariables;

        private List<AssertionParam> m_AssertionsResult;

        private List<AssertionParam> m_AssertionsParams;

        private PropertyChangedEventHandler m_propertyChangedHandlers;
        private PropertyChangingEventHandler m_PropertyChangingHandlers;
        private bool disposed;
        private bool isDisposing;
        #endregion

        #region Properties

        public string RuleName
        {
            get
            {
                return m_ruleName;
            }
            set
            {                

                // Assigning the same name again raises no notifications; a new name notifies
                // Changing before and Changed after the field is updated.
                if (m_ruleName != value)
                {                    
                    SetChanging("FlowchartRule"); //$NON-NLS-1$
                    m_ruleName = value;
                    SetChanged("RuleName"); //$NON-NLS-1$
                }
                
            }
        }

        public string RuleDescription
        {
            get
            {
                return m_ruleDescription;
            }
            set
            {              
                // Description changes raise no PropertyChanging or PropertyChanged notification,
                // even though the value is used as the block label.
                if (m_ruleDescription != value)
                {
                    m_ruleDescription = value;                    
                }
               
            }
        }

        public Guid Id
        {
            get
            {
                
                return m_id;
            }
            set
            {
                
                m_id = value;
                
            }
        }

        public PHIObservableCollection<SvConnectorInfo> ConnectorsTo
        {
            get
            {
                
                // The list is recreated on demand because Dispose sets the field to null, so
                // callers never see a null connector list from this getter.
                if (m_connectorsTo == null)
                {
                    m_connectorsTo = new PHIObservableCollection<SvConnectorInfo>();
                }
              
                return m_connectorsTo;
            }

            set
            {
                m_connectorsTo = value;

               
            }

        }

     
        public bool IsSelected
        {
            get
            {
                return m_IsSelected;
            }
            set
            {
                m_IsSelected = value;
             
            }
        }

        public bool LastResult
        {
            get { return m_lastResult; }
            set
            {
                if (m_lastResult != value)
                {
                    m_lastResult = value;                    
                }               
            }
        }

        public bool AlreadyExecuted
        {
            get { return m_alreadyExecuted; }
            set
            {
                if (m_alreadyExecuted != value)
                {
                    m_alreadyExecuted = value;               
                }
            }
        }

        /// <summary>
        /// Callers must assign this dictionary before reading from it, because the getter returns
        /// null until then.
        /// </summary>
        public Dictionary<string, List<object>> AssertionVariables
        {
            get { return m_AssertionVariables; }
            set
            {                
                m_AssertionVariables = value;               
            }
        }

        /// <summary>
        /// Created empty on first read, with no setter, so callers fill it in place.
        /// </summary>
        public List<AssertionParam> AssertionsResult
        {
            get
            {
                if (m_AssertionsResult == null)
                    m_AssertionsResult = new List<AssertionParam>();
                return m_AssertionsResult;
            }
        }

        public List<AssertionParam> AssertionParams
        {
            get
            {
                if (m_AssertionsParams == null)
                    m_AssertionsParams = new List<AssertionParam>();

                return m_AssertionsParams;
            }
        }

        /// <summary>
        /// Passes this rule and the caller's argument to RuntimeHelper, which does the actual
        /// evaluation.
        /// </summary>
        public void ExecuteAssertionsExpressions(object oParam)
        {
            RuntimeHelper.ExecuteAssertionsExpressions(this, oParam);
        }


        /// <summary>
        /// Constant type tag the diagram uses to tell rule items apart from other IDiagramItem
        /// kinds.
        /// </summary>
        public string ItemType
        {
            get
            {
                return "Rule";
            }
        }

        #endregion

        #region Busines Methodes

        /// <summary>
        /// Prefers the description and falls back to the name; for example, a description of ""
        /// with the name "R1" gives "R1".
        /// </summary>
        public string GetBlockLabel()
        {
            if (string.IsNullOrEmpty(m_ruleDescription))
            {
                return m_ruleName;
            }
            else
            {
                return m_ruleDescription;
            }
        }


        /// <summary>
        /// A null source leaves this rule unchanged. Otherwise the existing connectors are cleared
        /// first, then the name and a clone of every source connector are taken. Id and description
        /// are not copied.
        /// </summary>
        public void Copy(FlowchartRule flowchartRule)
        {
            if (flowchartRule == null)
            {
                return;
            }

            if (ConnectorsTo != null)
            {
                if (ConnectorsTo.Count > 0)
                {
                    ConnectorsTo.Clear();
                }
            }
            else
            {
                ConnectorsTo = new PHIObservableCollection<SvConnectorInfo>();
            }

            RuleName = flowchartRule.RuleName;

            foreach (var itemConnector in flowchartRule.ConnectorsTo)
            {
                ConnectorsTo.Add(itemConnector.Clone());
            }
        }

        /// <summary>
        /// Copies the Id, so the clone and the original compare equal by Id. Description and
        /// run-time state are not carried over. Setting RuleName on the new object notifies nobody,
        /// because it has no handlers yet.
        /// </summary>
        public FlowchartRule Clone()
        {
            FlowchartRule myNewItem = new FlowchartRule
            {
                m_id = this.m_id,
                RuleName = this.m_ruleName,
                ConnectorsTo = new PHIObservableCollection<SvConnectorInfo>()
            };

            foreach (var itemConnector in this.ConnectorsTo)
            {
                myNewItem.ConnectorsTo.Add(itemConnector.Clone());
            }
         
            return myNewItem;
        }


        #endregion
        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                // Lock-free add: build the combined list from a snapshot and swap it in only if
                // the field still holds that snapshot. If another thread changed it meanwhile,
                // CompareExchange returns the newer list and the loop retries with it, so no
                // subscription is lost.
                var handlers = m_propertyChangedHandlers;
                PropertyChangedEventHandler comparedHandlers;
                do
                {
                    comparedHandlers = handlers;
                    handlers = System.Threading.Interlocked.CompareExchange(
                        ref m_propertyChangedHandlers,
                        (PropertyChangedEventHandler)Delegate.Combine(comparedHandlers, value),
                        comparedHandlers);
                }
                while (handlers != comparedHandlers);
            }
            remove
            {
                var handlers = m_propertyChangedHandlers;
                PropertyChangedEventHandler comparedHandlers;
                do
                {
                    comparedHandlers = handlers;
                    handlers = System.Threading.Interlocked.CompareExchange(
                        ref m_propertyChangedHandlers,
                        (PropertyChangedEventHandler)Delegate.Remove(comparedHandlers, value),
                        comparedHandlers);
                }
                while (handlers != comparedHandlers);
            }
        }

        /// <summary>
        /// Raises PropertyChanged with the given name, and does nothing when no one is subscribed.
        /// </summary>
        protected void SetChanged(string prop)
        {
            if (m_propertyChangedHandlers != null)
                m_propertyChangedHandlers(this, new PropertyChangedEventArgs(prop));
        }

        /// <summary>
        /// While LogicalCompiler.ValidatingApplication is set, this registers nothing. Otherwise it
        /// first removes any handler with the same method, so registering twice leaves a single
        /// subscription.
        /// </summary>
        public void RegisterOnPropertyChanged(PropertyChangedEventHandler handler)
        {
            if (LogicalCompiler.ValidatingApplication)
                return;

            if (m_propertyChangedHandlers != null)
            {
                UnregisterOnPropertyChanged(handler);
            }

            PropertyChanged += handler;
        }

        public void UnregisterOnPropertyChanged(PropertyChangedEventHandler handler)
        {
            if (m_propertyChangedHandlers == null)
                return;//not much we can do without any handlers

            // The list is a snapshot, so removing entries through the event inside the loop does
            // not disturb the iteration.
            var methods = m_propertyChangedHandlers.GetInvocationList();

            Delegate d;

            for (int i = 0; i < methods.Length; i++)
            {
                d = methods[i];
                // Matching is by method only, so a handler bound to a different target instance
                // but the same method is removed as well.
                if (d.Method == handler.Method)
                {
                    PropertyChanged -= (PropertyChangedEventHandler)d;
                }

            }
        }

        public event PropertyChangingEventHandler PropertyChanging
        {
            add
            {
                var handlers = m_PropertyChangingHandlers;
                PropertyChangingEventHandler comparedHandlers;
                do
                {
                    comparedHandlers = handlers;
                    handlers = System.Threading.Interlocked.CompareExchange(
                        ref m_PropertyChangingHandlers,
                        (PropertyChangingEventHandler)Delegate.Combine(comparedHandlers, value),
                        comparedHandlers);
                }
                while (handlers != comparedHandlers);
            }
            remove
            {
                var handlers = m_PropertyChangingHandlers;
                PropertyChangingEventHandler comparedHandlers;
                do
                {
                    comparedHandlers = handlers;
                    handlers = System.Threading.Interlocked.CompareExchange(
                        ref m_PropertyChangingHandlers,
                        (PropertyChangingEventHandler)Delegate.Remove(comparedHandlers, value),
                        comparedHandlers);
                }
                while (handlers != comparedHandlers);
            }
        }

        protected void SetChanging(string name)
        {
            var e = new PropertyChangingEventArgs(name);
            if (m_PropertyChangingHandlers != null)
            {
                m_PropertyChangingHandlers(this, e);
            }
        }

        /// <summary>
        /// Collection-changing arguments go to the same PropertyChanging subscribers as plain
        /// property names, so handlers receive both kinds of argument.
        /// </summary>
        protected void SetChanging(PHINotifyCollectionChangingEventArgs args)
        {
            if (m_PropertyChangingHandlers != null)
            {
                m_PropertyChangingHandlers(this, args);
            }
        }

        /// <summary>
        /// Works the same way as RegisterOnPropertyChanged, but for the PropertyChanging list.
        /// </summary>
        public void RegisterOnPropertyChanging(PropertyChangingEventHandler handler)
        {
            if (LogicalCompiler.ValidatingApplication)
                return;

            if (m_PropertyChangingHandlers != null)
            {
                this.UnregisterOnPropertyChanging(handler);
            }
            PropertyChanging += handler;
        }

        public void UnregisterOnPropertyChanging(PropertyChangingEventHandler handler)
        {
            if (m_PropertyChangingHandlers != null)
            {
                // A snapshot of the invocation list is taken here, and every entry whose method
                // equals the handler's method is removed.
                var methods = m_PropertyChangingHandlers.GetInvocationList();
                Delegate d;
                for (int i = 0; i < methods.Length; i++)
                {
                    d = methods[i];
                    if (d.Method == handler.Method)
                    {
                        PropertyChanging -= (PropertyChangingEventHandler)d;
                    }
                }
                return;
            }
        }

        /// <summary>
        /// The first call marks the rule disposed, and later calls do nothing. Connectors are
        /// cleared and dropped only when disposing is true. The ConnectorsTo getter will still hand
        /// out a new empty list afterwards.
        /// </summary>
        public void Dispose(bool disposing)
        {
            if (!(disposed || this.isDisposing))
            {
                if (disposing)
                {
                    if (m_connectorsTo != null)
                    {
                        m_connectorsTo.Clear();
                        m_connectorsTo = null;
                    }
                }

                this.disposed = true;
                this.isDisposing = false;
                return;
            }
            return;
        }


    }
}
