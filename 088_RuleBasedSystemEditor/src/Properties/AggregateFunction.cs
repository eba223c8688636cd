/*
 * Holds a database query that the rule engine can run against a named connection, returning the
 * query's result as a string. The Id, Description, ConnectionItem and Query fields are persisted
 * through data-contract serialization. Each setter raises a changing notification before a real
 * change and a changed notification after it. Callers may hand over the current assertions with
 * SetCurrentAssertions before Execute, which then prefers them over the per-call parameters when
 * filling fact placeholders. Subscriptions go through the Register and Unregister methods, which
 * match handlers by their method.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Kernel.Logic;
using Kernel.Collections;
using System.Runtime.Serialization;
using Kernel.Messages;
using System.ComponentModel;
using Kernel.Tag;
using RuleBasedSystemEditor.Properties;
using Kernel.DataBaseHelper;

namespace RuleBasedSystemEditor.Properties
{
    [DataContract(Namespace = "RuleBasedSystemEditor.Properties", Name = "AggregateFunction")]
    public class AggregateFunction : INotifyPropertyChanging, INotifyPropertyChanged
    {
        #region Constructors

        public AggregateFunction()
        {
            Id = Guid.NewGuid();
            // Empty strings keep a fresh instance's setters and Execute checks from meeting null;
            // data-contract deserialization does not run this constructor, so persisted values
            // come only from the data members.
            _Description = "";
            _ConnectionItem = "";
            _Query = "";
        }

        #endregion

        #region Events

        public event PropertyChangedEventHandler PropertyChanged;
        public event PropertyChangingEventHandler PropertyChanging;

        #endregion

        #region Internal state

        [DataMember(Name = "Id")]
        private Guid _Id;

        [DataMember(Name = "Description")]
        private string _Description;

        [DataMember(Name = "ConnectionItem")]
        private string _ConnectionItem;

        [DataMember(Name = "Query")]
        string _Query;
        /// <summary>
        /// Not a data member, so it is not persisted; it stays null until SetCurrentAssertions is
        /// called and is released by Dispose.
        /// </summary>
        List<object> listAssertions;

        private bool _disposed;
        private bool _disposing;

        #endregion

        #region Public properties

        public Guid Id
        {
            get { return _Id; }
            private set { _Id = value; }
        }

        public string Description
        {
            get { return _Description; }
            set
            {
                // Assigning an equal value raises no notifications.
                if (_Description != value)
                {
                    // The changing notification carries the class name, while the changed
                    // notification after the assignment carries the property name; ConnectionItem
                    // and Query use the same pairing.
                    SetChanging("AggregateFunction");
                    _Description = value;
                    SetChanged("Description");
                }
            }
        }

        public string ConnectionItem
        {
            get { return _ConnectionItem; }
            set
            {
                if (_ConnectionItem != value)
                {
                    SetChanging("AggregateFunction");
                    _ConnectionItem = value;
                    SetChanged("ConnectionItem");
                }
            }
        }

        public string Query
        {
            get { return _Query; }
            set
            {
                if (_Query != value)
                {
                    SetChanging("AggregateFunction");
                    _Query = value;
                    SetChanged("Query");
                }
            }
        }

        #endregion

        #region Public methods

        public void SetCurrentAssertions(List<Object> listAssertions)
        {
            // Stores the caller's reference, so later changes to that list are seen by Execute,
            // and Dispose empties the caller's list.
            this.listAssertions = listAssertions;
        }

        public string Execute(object[] oParam, RuntimeSource runtimeSource)
        {
            var result = "";
            string evalStr = "";
            // Returns "" when there is no query, and also when ConnectionItem is empty, because
            // the database branch is then skipped.
            if (string.IsNullOrEmpty(Query))
                return result;

            if (!string.IsNullOrEmpty(ConnectionItem))
            {
                evalStr = Query;
                // "@" tags are resolved first, then "#" fact placeholders. The fact step runs only
                // when oParam is non-null, even if stored assertions exist, and it then uses the
                // stored assertions in place of oParam.
                if (evalStr.Contains("@"))
                    evalStr = TagManager.ChangeTagsNameToValue(evalStr);
                if (evalStr.Contains("#") && oParam != null)
                    evalStr = TagManager.ThreatRbsFact(listAssertions != null ? listAssertions : oParam, evalStr);
                // A new manager is built for each call from ConnectionItem and closed after the
                // query, so no connection is kept between executions.
                var databaseManager = new DatabaseManager(ConnectionItem);
                result = databaseManager.ExecuteQuery(evalStr, runtimeSource);
                databaseManager.Close();
            }

            return result;
        }

        #endregion

        #region Change management (INotifyPropertyChanged, INotifyPropertyChanging implementations)

        public void RegisterOnPropertyChanged(PropertyChangedEventHandler handler)
        {
            // While the application is being validated, no handler is attached at all.
            if (LogicalCompiler.ValidatingApplication) return;

            if (PropertyChanged != null)
            {
                // Any existing subscription with the same method is removed first, so registering
                // the same handler twice leaves one subscription.
                UnregisterOnPropertyChanged(handler);
            }
            PropertyChanged += handler;
        }

        public void UnregisterOnPropertyChanged(PropertyChangedEventHandler handler)
        {
            int count = 0;
            var invocationList = PropertyChanged == null ? new Delegate[] { } : PropertyChanged.GetInvocationList();
            while (count < invocationList.Length)
            {
                Delegate subscriber = invocationList[count];
                // Matching is by method only, not by target, so handlers with the same method on
                // other instances are removed too.
                if (subscriber.Method == handler.Method)
                {
                    PropertyChanged -= (PropertyChangedEventHandler)subscriber;
                }
                count++;
            }
        }

        public void RegisterOnPropertyChanging(PropertyChangingEventHandler handler)
        {
            if (LogicalCompiler.ValidatingApplication) return;

            if (PropertyChanging != null)
            {
                UnregisterOnPropertyChanging(handler);
            }
            PropertyChanging += handler;
        }

        public void UnregisterOnPropertyChanging(PropertyChangingEventHandler handler)
        {
            int count = 0;
            var invocationList = PropertyChanging == null ? new Delegate[] { } : PropertyChanging.GetInvocationList();
            while (count < invocationList.Length)
            {
                Delegate subscriber = invocationList[count];
                if (subscriber.Method == handler.Method)
                {
                    PropertyChanging -= (PropertyChangingEventHandler)subscriber;
                }
                count++;
            }
        }

        protected void SetChanged(string prop)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(prop));
            }
        }

        protected void SetChanging(string name)
        {
            if (PropertyChanging != null)
            {
                var e = new PropertyChangingEventArgs(name);
                PropertyChanging(this, e);
            }
        }

        /// <summary>
        /// This overload lets collection-change arguments travel through the PropertyChanging
        /// event.
        /// </summary>
        protected void SetChanging(PHINotifyCollectionChangingEventArgs args)
        {
            if (PropertyChanging != null)
            {
                PropertyChanging(this, args);
            }
        }

        #endregion

        #region IDisposable Members

        public void Dispose(bool disposing)
        {
            // Once _disposed is set, later calls do nothing.
            if (_disposed) return;
            if (_disposing) return;
            // With disposing false only the flags change; with true the strings are nulled and the
            // stored assertion list is emptied and released.
            if (disposing)
            {
                _Description = null;
                _ConnectionItem = null;
                _Query = null;
                if (listAssertions != null)
                {
                    listAssertions.Clear();
                    listAssertions = null;
                }
            }
            _disposed = true;
            _disposing = false;
        }

        #endregion
    }


}
