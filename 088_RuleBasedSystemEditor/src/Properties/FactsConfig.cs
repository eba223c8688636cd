/*
 * Holds a serializable collection of facts and raises change notifications for it. The data
 * contract serializer writes the private _Facts field under the element name "Facts". The Register
 * helpers do nothing while LogicalCompiler.ValidatingApplication is true, and otherwise remove any
 * handler built on the same method before adding the new one. Dispose clears the valid-property
 * list, disposes every fact, and then drops the collection.
 */
using Kernel.Collections;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using RuleBasedSystemEditor.Properties;
using Kernel.Logic;

namespace RuleBasedSystemEditor.Properties
{
    /// <summary>
    /// The contract name is "RuleSetsConfig", not the class name, so serialized data must carry
    /// that name to be read back into this type.
    /// </summary>
    [DataContract(Name = "RuleSetsConfig", Namespace = "RuleBasedSystemEditor.Properties")]
    public class FactsConfig : INotifyPropertyChanging, INotifyPropertyChanged
    {
        //////////////////////// Public Properties ////////////////////////
        [DataMember(Name = "Facts")]
        private PHIObservableCollection<Fact> _Facts;
        public PHIObservableCollection<Fact> Facts
        {
            get { return _Facts; }
            set { _Facts = value; }
        }
        //////////////////////// \Public Properties ////////////////////////

        public FactsConfig()
        {
            // A data contract serializer does not run this constructor when it deserializes, so
            // after loading, _Facts holds whatever the data supplied.
            _Facts = new PHIObservableCollection<Fact>();
        }

        //////////////////////// Other Helper Functions ////////////////////////
        bool CheckExists(string str)
        {
            // Returns true when the name is free, and always true while _ValidProperties is null.
            // Matching ignores case: with a fact named "Speed", the input "speed" becomes "SPEED"
            // on both sides, a match is found, and the result is false.
            return _ValidProperties == null || (Facts.FirstOrDefault(f => f.Name.ToUpper() == str.ToUpper()) == null && _ValidProperties.FirstOrDefault(f => f.ToUpper() == str.ToUpper()) == null);
        }
        //////////////////////// \Other Helper Functions ////////////////////////

        //////////////////////// PropertyChanged Subscription ////////////////////////
        public event PropertyChangedEventHandler PropertyChanged;
        protected void SetChanged(string prop)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(prop));
        }

        public void RegisterOnPropertyChanged(PropertyChangedEventHandler handler)
        {
            // Skipping registration during validation means no handlers are attached at all in
            // that mode.
            if (LogicalCompiler.ValidatingApplication)
                return;
            // Removing first keeps one method from being subscribed twice when a caller registers
            // the same handler again.
            if (PropertyChanged != null)
                UnregisterOnPropertyChanged(handler);
            PropertyChanged += handler;
        }

        public void UnregisterOnPropertyChanged(PropertyChangedEventHandler handler)
        {
            if (PropertyChanged == null)
                return;
            // GetInvocationList returns a snapshot, so removing delegates inside the loop is
            // allowed. Matching compares only the method, so delegates of that method bound to
            // other objects are removed too.
            foreach(Delegate d in PropertyChanged.GetInvocationList())
            {
                if(d.Method == handler.Method)
                {
                    PropertyChanged -= (PropertyChangedEventHandler)d;
                }
            }
        }
        //////////////////////// \PropertyChanged Subscription ////////////////////////

        //////////////////////// PropertyChanging Subscription ////////////////////////
        public event PropertyChangingEventHandler PropertyChanging;
        protected void SetChanging(string name)
        {
            if (PropertyChanging == null)
                return;
            PropertyChangingEventArgs args = new PropertyChangingEventArgs(name);
            PropertyChanging(this, args);
        }
        /// <summary>
        /// Sends collection-changing details through the same PropertyChanging event that plain
        /// property names use.
        /// </summary>
        protected void SetChanging(PHINotifyCollectionChangingEventArgs args)
        {
            if (PropertyChanging != null)
                PropertyChanging(this, args);
        }

        public void RegisterOnPropertyChanging(PropertyChangingEventHandler handler)
        {
            if (LogicalCompiler.ValidatingApplication)
                return;
            if (PropertyChanging != null)
                UnregisterOnPropertyChanging(handler);
            PropertyChanging += handler;
        }

        public void UnregisterOnPropertyChanging(PropertyChangingEventHandler handler)
        {
            if (PropertyChanging == null)
                return;
            foreach (Delegate d in PropertyChanging.GetInvocationList())
            {
                if (d.Method == handler.Method)
                {
                    PropertyChanging -= (PropertyChangingEventHandler)d;
                }
            }
        }

        //////////////////////// \PropertyChanging Subscription ////////////////////////
        //////////////////////// Dispose ////////////////////////
        bool _Disposed = false;
        bool _Disposing = false;
        public void Dispose(bool disposing)
        {
            // A second call, or any call with disposing false, returns without doing anything.
            if (_Disposed == true) return;
            if (_Disposing == true) return;
            if (disposing == false) return;
            _Disposing = false;
            if (_ValidProperties != null)
                _ValidProperties.Clear();
            if (_Facts != null)
            {
                foreach (Fact item in _Facts)
                {
                    // Each fact is disposed before the collection is emptied.
                    item.Dispose(disposing);
                }
                Facts.Clear();
                // After disposal, Facts returns null.
                _Facts = null;
            }
            _Disposed = true;
        }
        //////////////////////// \Dispose ////////////////////////

        //////////////////////// Protected Variables ////////////////////////
        List<string> _ValidProperties;
        //////////////////////// \Protected Variables ////////////////////////
    }
}
