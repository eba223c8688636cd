/*
 * A rule-diagram block that stores an operator string and its outgoing connectors, and tracks
 * run-time evaluation state beside them. Only the id, the connectors and the operator carry
 * DataMember attributes, so only they are serialized. ExecuteAssertionsExpressions flattens a
 * dictionary of assertion variables into a list of AssertionParam entries. Copy and Clone
 * duplicate the operator together with a clone of each connector. Change notifications are raised
 * only when Operator actually changes. Handlers subscribe through the Register methods, which
 * replace any earlier handler with the same method and do nothing while
 * LogicalCompiler.ValidatingApplication is set.
 */
using Kernel.Collections;
using Kernel.Logic;
using RuleBasedSystemAdvancedEngine.Classes;
using RuleBasedSystemEditor.Objects;
using System.Collections.Generic;
using System.ComponentModel;

using System.Runtime.Serialization;
using System;
using System.Linq;

namespace RuleBasedSystemEditor.Properties
{
    /// <summary>
    /// Represents a logical operator block of a rule diagram.
    /// </summary>
    [DataContract(Namespace = "RuleBasedSystemEditor.Properties", Name = "LogicalOperator")]
    public class LogicalOperator : INotifyPropertyChanging, INotifyPropertyChanged, IDiagramItem
    {
        #region : Private variables :

        [DataMember(Name = "Id")] private Guid _id;

        [DataMember(Name = "ConnectorsTo")] private PHIObservableCollection<SvConnectorInfo> _connectorsTo;

        [DataMember(Name = "Operator")] private string _operator;
        /// <summary>
        /// The fields from here on have no DataMember attribute, so they are not serialized and
        /// start at their defaults after deserialization.
        /// </summary>
        private bool _isSelected;
        private bool _bresult;
        private Dictionary<string, List<object>> _assertionVariables;
        private bool _BAlreadyExecucted;
        private List<AssertionParam> _assertionsResult;
        private List<AssertionParam> _assertionParams;
        private bool _disposed;
        private bool _isDisposing;
        #endregion

        #region : Constructors and destructors :

        /// <summary>
        /// A new block gets a fresh Guid, an empty operator string and an empty connector list.
        /// </summary>
        public LogicalOperator()
        {
            _connectorsTo = new PHIObservableCollection<SvConnectorInfo>();
            _operator = "";

            _id = Guid.NewGuid();
        }

        #endregion

        #region : Public methods :

        /// <summary>
        /// Gets or sets the Id of the LogicalOperator.
        /// </summary>
        public System.Guid Id
        {
            get
            {
                return _id;
            }
            set
            {
                _id = value;
            }
        }


        /// <summary>
        /// Gets the list of connectors that this operator connects to.
        /// </summary>
        public PHIObservableCollection<SvConnectorInfo> ConnectorsTo
        {
            // DataContract deserialization does not run the constructor, so a missing member can
            // leave the field null; the getter then creates an empty list rather than returning
            // null.
            get
            {
                if (_connectorsTo == null)
                    _connectorsTo = new PHIObservableCollection<SvConnectorInfo>();
                return _connectorsTo;
            }
            set
            {
                _connectorsTo = value;
            }
        }

        /// <summary>
        /// Gets or sets whether the item is selected.
        /// </summary>
        public bool IsSelected
        {
            get
            {
                return _isSelected;
            }
            set
            {
                _isSelected = value;
            }
        }

        /// <summary>
        /// LastResult raises no change events; the guard only skips assigning a value that is
        /// already stored.
        /// </summary>
        public bool LastResult
        {
            get
            {
                return _bresult;
            }
            set
            {
                if (_bresult != value)
                {
                    _bresult = value;
                }
            }
        }

        public bool AlreadyExecuted
        {
            get
            {
                return _BAlreadyExecucted;
            }
            set
            {
                if (_BAlreadyExecucted != value)
                {
                    _BAlreadyExecucted = value;
                }
            }
        }

        /// <summary>
        /// Variables used for assertions.
        /// </summary>
        public Dictionary<string, List<object>> AssertionVariables
        {
            get
            {
                return _assertionVariables;
            }
            set
            {
                _assertionVariables = value;
            }
        }

        /// <summary>
        /// The list is created on first access and never replaced, so callers read and change the
        /// same instance that ExecuteAssertionsExpressions clears and refills.
        /// </summary>
        public List<AssertionParam> AssertionsResult
        {
            get
            {
                if (_assertionsResult == null)
                {
                    _assertionsResult = new List<AssertionParam>();
                }
                return _assertionsResult;
            }
        }

        public List<AssertionParam> AssertionParams
        {
            get
            {
                if (_assertionParams == null)
                {
                    _assertionParams = new List<AssertionParam>();
                }
                return _assertionParams;
            }
        }

        /// <summary>
        /// Work happens only when oParam is null and AssertionVariables has been set; in any other
        /// case AssertionsResult keeps its earlier contents.
        /// </summary>
        public void ExecuteAssertionsExpressions(object oParam)
        {
            if (oParam == null && this._assertionVariables != null)
            {
                AssertionsResult.Clear();

                List<Guid> newids;

                newids = new List<Guid>();

                foreach (var externalassert in _assertionVariables)
                {
                    // iValue is the position of a value within the current key's list, and it
                    // restarts at zero for each key.
                    int iValue = 0;

                    foreach (object o in externalassert.Value)
                    {
                        if (o != null)
                        {
                            AssertionValue assertiondata = o as AssertionValue;

                            if (assertiondata != null)
                            {
                                foreach (var va in assertiondata.Variables)
                                {
                                    AssertionParam param;

                                    // A pair whose name and value already appear in the results,
                                    // whether added from an earlier AssertionValue or from a plain
                                    // value, is not added again.
                                    if (AssertionsResult.FirstOrDefault(x => x.Name == va.Key && x.Value == va.Value) != null)
                                        continue;

                                    // Pairs from an AssertionValue each get a new Guid, not the
                                    // position-based id used for plain values.
                                    param = new AssertionParam(Guid.NewGuid(), va.Key, va.Value, true);

                                    AssertionsResult.Add(param);
                                }
                            }
                            else
                            {
                                AssertionParam nameandValue;
                                Guid id;

                                // newids grows whenever a key has more values than any earlier
                                // key, with new ids filling positions up to iValue.
                                if (newids.Count > iValue)
                                {
                                    id = newids[iValue];
                                }
                                else
                                {
                                    // Padding keeps newids[i] tied to position i even when earlier
                                    // positions held nulls or AssertionValue entries. For example,
                                    // if the first key holds [null, x], position 0 is padded and x
                                    // takes a new id at index 1.
                                    while (newids.Count < iValue)
                                        newids.Add(Guid.NewGuid());

                                    id = Guid.NewGuid();

                                    newids.Add(id);
                                }

                                // Plain values at the same position under different keys share one
                                // id. For {"a": [1, 2], "b": [3]}, a/1 gets G0, a/2 gets G1, and
                                // b/3 reuses G0 because newids already has an entry at index 0.
                                nameandValue = new AssertionParam(id, externalassert.Key, o.ToString(), true);

                                AssertionsResult.Add(nameandValue);

                            }
                        }
                        // The index also advances for null entries, so positions count every slot
                        // in the list.
                        iValue++;
                    }
                }
            }
        }

        /// <summary>
        /// A constant tag that marks this diagram item as an operator block.
        /// </summary>
        public string ItemType
        {
            get
            {
                return "Operator";
            }
        }

        /// <summary>
        /// The operator text itself is used as the block's label.
        /// </summary>
        public string GetBlockLabel()
        {
            return Operator;
        }

        /// <summary>
        /// Gets or sets the operator.
        /// </summary>
        public string Operator
        {
            get
            {
                return _operator;

            }
            set
            {
                // The changing event is raised with the name "LogicalOperator" and the changed
                // event with "Operator", so a handler that filters by property name sees different
                // names for the two events.
                if (_operator != value)
                {
                    SetChanging("LogicalOperator");
                    _operator = value;
                    SetChanged("Operator");
                }
            }
        }

        /// <summary>
        /// A null argument leaves this block unchanged. Otherwise the connectors are replaced with
        /// clones of lo's connectors and Operator is set through its property, which can raise
        /// events. The Id and the run-time state are kept.
        /// </summary>
        public void Copy(LogicalOperator lo)
        {
            if (lo != null)
            {
                if (this.ConnectorsTo.Count > 0)
                {
                    this.ConnectorsTo.Clear();
                }

                this.Operator = lo.Operator;

                foreach (var info in lo.ConnectorsTo)
                {
                    this.ConnectorsTo.Add(info.Clone());
                }
            }
        }

        /// <summary>
        /// Makes a clone of this operator.
        /// </summary>
        /// <returns></returns>
        public LogicalOperator Clone()
        {
            // The clone keeps the same Id and gets its own connector clones. Selection, last
            // result, the executed flag and the assertion data are not copied. Setting Operator
            // raises nothing here because the new object has no subscribers yet.
            LogicalOperator lo = null;

            lo = new LogicalOperator();
            lo._id = this._id;
            lo.ConnectorsTo = new PHIObservableCollection<SvConnectorInfo>();
            lo.Operator = _operator;

            foreach (var info in ConnectorsTo)
            {
                lo.ConnectorsTo.Add(info.Clone());
            }

            return lo;
        }
        #endregion

        #region : Events :

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises the PropertyChanged event with the provided arguments.
        /// </summary>
        /// <param name="prop">Name of the property whose value has changed.</param>
        protected void SetChanged(string prop)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(prop));
        }
        /// <summary>
        /// Registers a handler to the PropertyChanged event.
        /// </summary>
        /// <param name="handler">The event handler that is to be called.</param>
        public void RegisterOnPropertyChanged(PropertyChangedEventHandler handler)
        {
            // While the application is being validated, no handler is attached.
            if (LogicalCompiler.ValidatingApplication) return;
            if (PropertyChanged != null)
            {
                // Removing first means registering the same method twice leaves one subscription.
                // Matching compares only the handler's method and not its target, so a
                // subscription from another object with the same method is removed as well.
                UnregisterOnPropertyChanged(handler);
            }
            PropertyChanged += handler;
        }

        /// <summary>
        /// Unregisters a handler from the PropertyChanged event.
        /// </summary>
        /// <param name="handler">The event handler to unregister.</param>
        public void UnregisterOnPropertyChanged(PropertyChangedEventHandler handler)
        {
            if (PropertyChanged == null)
                return;
            // GetInvocationList returns a copy of the handlers, so removing handlers inside the
            // loop does not disturb the iteration.
            foreach (Delegate d in PropertyChanged.GetInvocationList())
                if (((PropertyChangedEventHandler)d).Method == handler.Method)
                    PropertyChanged -= (PropertyChangedEventHandler)d;
        }


        /// <summary>
        /// Occurs when a property value is changing.
        /// </summary>
        public event PropertyChangingEventHandler PropertyChanging;

        /// <summary>
        /// Raises the PropertyChanging event with the provided arguments.
        /// </summary>
        /// <param name="name">Name of the property whose value is to be changed.</param>
        protected void SetChanging(string name)
        {

            if (PropertyChanging != null)
                PropertyChanging(this, new PropertyChangingEventArgs(name));
        }
        /// <summary>
        /// Raises the PropertyChanging event with the provided arguments.
        /// </summary>
        /// <param name="args">Arguments that are to be sent.</param>
        protected void SetChanging(Kernel.Collections.PHINotifyCollectionChangingEventArgs args)
        {
            // This overload compiles only because PHINotifyCollectionChangingEventArgs can be
            // passed where PropertyChangingEventArgs is expected.
            if (PropertyChanging != null)
                PropertyChanging(this, args);
        }
        /// <summary>
        /// Registers a handler to the PropertyChanging event.
        /// </summary>
        /// <param name="handler">The event handler that is to be called.</param>
        public void RegisterOnPropertyChanging(PropertyChangingEventHandler handler)
        {
            // Follows the same rules as RegisterOnPropertyChanged: nothing is attached during
            // validation, and an existing handler with the same method is replaced.
            if (LogicalCompiler.ValidatingApplication) return;
            if (PropertyChanging != null)
            {
                UnregisterOnPropertyChanging(handler);
            }
            PropertyChanging += handler;
        }

        /// <summary>
        /// Unregisters a handler from the PropertyChanging event.
        /// </summary>
        /// <param name="handler">The event handler to unregister.</param>
        public void UnregisterOnPropertyChanging(PropertyChangingEventHandler handler)
        {
            if (PropertyChanging == null)
                return;
            foreach (Delegate d in PropertyChanging.GetInvocationList())
                if (((PropertyChangingEventHandler)d).Method == handler.Method)
                    PropertyChanging -= (PropertyChangingEventHandler)d;
        }
        #endregion

        #region : Disposing :

        /// <summary>
        /// A second call returns at once. With disposing true, the connectors are cleared and the
        /// operator is set to null. A later read of ConnectorsTo then returns a new empty list
        /// instead of null. With disposing false, the block is only marked as disposed.
        /// </summary>
        public void Dispose(bool disposing)
        {
            if (_disposed || _isDisposing)
                return;

            if (disposing)
            {
                if (_connectorsTo != null)
                {
                    _connectorsTo.Clear();
                    _connectorsTo = null;
                }
                _operator = null;
            }
            _disposed = true;
            _isDisposing = false;
        }

        #endregion
    }
}
