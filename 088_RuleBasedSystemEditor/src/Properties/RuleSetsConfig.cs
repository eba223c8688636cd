/*
 * Holds one rule set's settings: description, frequency, trigger, type, an enable expression and
 * aggregate functions. It is persisted through DataContract serialization and raises a changing
 * event before and a changed event after each setter update. The Enable text is mirrored into a
 * logical expression built by a shared static factory. Build compiles that expression into a
 * library, or at runtime loads one already on disk, and Subscribe attaches it to an engine.
 * EnableChanged evaluates it into a cached state, which IsEnable returns unless Enable is a
 * literal true or false.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

using Kernel.Engine;
using Kernel.Logic;
using Kernel.Collections;
using System.IO;
using System.ComponentModel;
using System.Web;



namespace RuleBasedSystemEditor.Properties
{
    /// <summary>
    /// The KnownType entry lets the serializer handle the concrete LogicalExpr stored behind the
    /// ILogicalExpr field.
    /// </summary>
    [DataContract(Namespace="RuleBasedSystemEditor.Properties", Name="RuleSetsConfig")]
    [KnownType(typeof(Kernel.Logic.LogicalExpr))]
    public class RuleSetsConfig : INotifyPropertyChanged, INotifyPropertyChanging
    {        
        [DataMember(Name = "Description")]
        private string description;

        [DataMember(Name = "Frequency")]
        private int frequency;

        [DataMember(Name = "Trigger")]
        private string trigger;

        [DataMember(Name = "Type")]
        private int type;

        [DataMember(Name = "Enable")]
        private string enable;

        [DataMember(Name = "EnableLogic")]
        private ILogicalExpr enableLogic;

        [DataMember(Name = "AggregateFunctions")]
        private List<AggregateFunction> aggregateFunctions;

        /// <summary>
        /// Holds the result of the last EnableChanged call. It is not serialized, so it reads false
        /// after deserialization until EnableChanged runs again.
        /// </summary>
        private bool enableState;

        /// <summary>
        /// Static, so every instance shares one factory for its expressions and compilers.
        /// </summary>
        private static LogicalFactory logicalFactory = new LogicalFactory();

        /// <summary>
        /// Set by Build and released by Dispose.
        /// </summary>
        private ILogicalCompiler compiler;

        public String Description
        {
            get
            {
                return description;
            }
            set
            {
                // Assigning an equal value raises no events.
                if (description != value)
                {
                    SetChanging("RuleSetsDescription");
                    description = value;
                    SetChanged("Description");
                }
            }
        }

        public int Frequency
        {
            get
            {
                return frequency;
            }
            set
            {
                if (frequency != value)
                {
                    SetChanging("Frequency");
                    frequency = value;
                    SetChanged("Frequency");
                }
            }
        }

        public String Trigger
        {
            get
            {
                return trigger;
            }
            set
            {
                if (trigger != value)
                {
                    SetChanging("Trigger");
                    trigger = value;
                    SetChanged("Trigger");
                }
            }
        }

        /// <summary>
        /// There is no setter, so the value comes only from deserialization and is otherwise 0.
        /// </summary>
        public int Type
        {
            get
            {
                return type;
            }
        }

        public String Enable
        {
            get
            {
                // A null field reads as "", so IsEnable and SetEnableLogic can call string methods
                // on the result.
                if (enable != null)
                    return enable;
                else
                    return "";
            }
            set
            {
                if (enable != value)
                {
                    SetChanging("Enable");
                    enable = value;

                    // The expression source is updated before the changed event, so handlers
                    // already see the new expression.
                    SetEnableLogic();
                    SetChanged("Enable");
                }
            }
        }

        public List<AggregateFunction> AggregateFunctions
        {
            get
            {
                // Created on first read, so callers never get null, even after deserialization,
                // which does not run the constructor.
                if (aggregateFunctions == null)
                    aggregateFunctions = new List<AggregateFunction>();
                
                return aggregateFunctions;
            }
        }

        /// <summary>
        /// Called when Enable changes, at the start of Build and after deserialization, so the
        /// expression source always follows the current Enable text.
        /// </summary>
        private void SetEnableLogic()
        {
            bool result;

            if (disposed)
                return;

            // Create the logic when it doesn't exist yet.
            if (enableLogic == null)
                enableLogic = logicalFactory.CreateExpr();

            // Constant boolean values are stored in lower case.
            if (bool.TryParse(Enable, out result))
                enableLogic.SourceCode = Enable.ToLower();
            else
                enableLogic.SourceCode = Enable;
        }

        /// <summary>
        /// Needs enableLogic to exist; it is created by setting Enable, by Build or by
        /// deserialization, but not by the constructor.
        /// </summary>
        public void EnableChanged()
        {
            enableState = enableLogic.Execute<Boolean>(null);
        }

        public bool IsEnable
        {
            get
            {
                // When the enable expression is just a boolean, return it directly.
                if (Enable.ToUpper().Equals("TRUE"))
                    return true;
                if (Enable.ToUpper().Equals("FALSE"))
                    return false;

                // Otherwise use the logic.
                return enableState;
            }
        }

        /// <summary>
        /// The expression is refreshed and added as the compiler's only unit before naming. The
        /// method returns whatever compiler.Load returns.
        /// </summary>
        public bool Build(bool isRuntime, string name, string folder)
        {
            compiler = logicalFactory.CreateCompiler(true);
            compiler.GenerateDll = true;

            SetEnableLogic();
            compiler.Units.Add(enableLogic);

            // For example, "My Rules" becomes "MyRules"; that form is used for the compiler name
            // and for the file check.
            name = name.Replace(" ", "");

            compiler.Name = name;
            compiler.Path = folder;

            // At runtime an existing library is loaded instead of rebuilt; the file checked is
            // folder plus "ValroVo.CustomLogic." plus name plus ".dll". Outside runtime the
            // expression is always compiled again.
            if (isRuntime)
            {
                if (File.Exists(Path.Combine(folder, "ValroVo.CustomLogic." + name) + ".dll"))
                    return compiler.Load();
            }

            compiler.Compile(false);

            return compiler.Load();
        }

        /// <summary>
        /// Does nothing when no expression has been created yet.
        /// </summary>
        public void Subscribe(IEngine eng, object data, int id, bool activate)
        {
            if (enableLogic != null)
                enableLogic.Subscribe(eng, data, id, activate);
        }

        /// <summary>
        /// Returns a new compiler on each call, separate from the one Build keeps, so the caller
        /// owns it.
        /// </summary>
        public ILogicalCompiler CreateCompiler()
        {
            if (logicalFactory != null)
                return logicalFactory.CreateCompiler(true);
            else
                return null;
        }

        /// <summary>
        /// Runs after the serializer has filled the fields. It reapplies the Enable text to the
        /// deserialized expression, which lowercases boolean constants, but only when an expression
        /// was serialized.
        /// </summary>
        [OnDeserialized]
        public void Deserialized(StreamingContext context)
        {
            if (enableLogic != null)
                SetEnableLogic();
        }
        /// <summary>
        /// Defaults apply only to newly built instances: frequency 1000 and Enable "TRUE", so
        /// IsEnable starts true.
        /// </summary>
        public RuleSetsConfig()
        {

            description = "";

            frequency = 1000;

            trigger = "";

            enable = "TRUE";
        }
        #region INotifyPropertyChanged Members
        public event PropertyChangedEventHandler PropertyChanged;
        protected void SetChanged(string prop)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(prop));
        }

        public void RegisterOnPropertyChanged(PropertyChangedEventHandler handler)
        {
            // Registration is skipped entirely while LogicalCompiler.ValidatingApplication is set.
            if (LogicalCompiler.ValidatingApplication)
                return;
            
            // Removing first leaves at most one subscription per handler method.
            UnregisterOnPropertyChanged(handler);
            PropertyChanged += handler;
        }

        public void UnregisterOnPropertyChanged(PropertyChangedEventHandler handler)
        {
            if (this.PropertyChanged != null)
            {
                // Works on a snapshot array, so removing handlers inside the loop is fine.
                // Handlers match by method only, so the same method bound to another target is
                // removed too.
                var d = this.PropertyChanged.GetInvocationList();
                for (int i = 0; i < d.Length; i++)
                {
                    var e = d[i];
                    if (e.Method == handler.Method)
                        PropertyChanged -= (PropertyChangedEventHandler)e;
                }
            }
        }
        #endregion INotifyPropertyChanged Members

        #region INotifyPropertyChanging Members
        public event PropertyChangingEventHandler PropertyChanging;
        protected void SetChanging(string name)
        {
            var args = new PropertyChangingEventArgs(name);
            if (this.PropertyChanging == null)
                return;
            
            PropertyChanging(this, args);
        }

        /// <summary>
        /// Forwards collection-changing arguments through the PropertyChanging event, which
        /// requires them to derive from PropertyChangingEventArgs.
        /// </summary>
        protected void SetChanging(PHINotifyCollectionChangingEventArgs args)
        {
            if (this.PropertyChanging == null)
                return;
            
            PropertyChanging(this, args);
        }

        public void RegisterOnPropertyChanging(PropertyChangingEventHandler handler)
        {
            if (LogicalCompiler.ValidatingApplication)
                return;
            
            // Removing first leaves at most one subscription per handler method, as for
            // PropertyChanged.
            UnregisterOnPropertyChanging(handler);
            PropertyChanging += handler;
        }

        public void UnregisterOnPropertyChanging(PropertyChangingEventHandler handler)
        {
            if (this.PropertyChanging != null)
            {
                var d = this.PropertyChanging.GetInvocationList();
                for (int i = 0; i < d.Length; i++)
                {
                    var e = d[i];
                    if (e.Method == handler.Method)
                        PropertyChanging -= (PropertyChangingEventHandler)e;
                }
            }
        }
        #endregion INotifyPropertyChanging Members

        /// <summary>
        /// A suspended dispose returns without marking the object disposed. With disposing false,
        /// the object is only marked disposed and nothing is released.
        /// </summary>
        public void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposeSuspended)
                    return;

                if (disposing)
                {
                    trigger = null;
                    enable = null;
                    description = null;

                    if (aggregateFunctions != null)
                    {
                        // Each aggregate function is disposed before the list is cleared and
                        // dropped.
                        foreach (var function in aggregateFunctions)
                            function.Dispose(disposing);

                        aggregateFunctions.Clear();
                        aggregateFunctions = null;
                    }

                    if (enableLogic != null)
                        enableLogic.Dispose();
                    enableLogic = null;

                    if (compiler != null)
                        compiler.Dispose();
                    compiler = null;
                }
                // From here on, SetEnableLogic returns at once.
                disposed = true;
                disposeSuspended = false;
            }
        }
        private bool disposed;

        private bool disposeSuspended;
    }
}
