/*
 * Holds one serializable fact for a rule base: a statement text plus a type tag that defaults to
 * "Text". It raises changing and changed notifications around each actual value change. Property
 * setters call SetChanging before the write and SetChanged after it, and only when the new value
 * differs. Handler lists live in private delegate fields that are updated with compare-and-swap
 * loops. Clone and Copy go through the setters, so copying into an instance that has subscribers
 * notifies them.
 */
using System;
using Kernel.Collections;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace RuleBasedSystemEditor.Properties
{
    /// <summary>
    /// Serialized under the contract name "Fact". The member names "Statement" and "Type" are part
    /// of the stored format.
    /// </summary>
    [DataContract(Namespace="RuleBasedSystemEditor.Properties", Name="Fact")]
    public class Assertion : INotifyPropertyChanging, INotifyPropertyChanged
    {
        [DataMember(Name="Statement")]
        private string statement;
        [DataMember(Name="Type")]
        private string type;

        public string Statement 
        { 
            get { return statement ; }
            set
            { 
                // The equality guard keeps an assignment of the same value from firing either
                // event.
                if(statement != value)
                {
                    // Changing is raised before the field is written and Changed after it, so
                    // handlers see the old value first and then the new one.
                    SetChanging("Assertion");
                    statement = value;              
                    SetChanged("Statement");
                }
            }
        }

        public string Type 
        { 
            get { return type ; }
            set
            { 
                if(type != value)
                {
                    SetChanging("Assertion");
                    type = value;              
                    SetChanged("Type");
                }
            }
        }        

        #region Operators

        /// <summary>
        /// The new instance has no subscribers yet, so its setters raise no events. The "Text"
        /// default from the constructor is overwritten by this instance's type.
        /// </summary>
        public Assertion Clone()
        {
            Assertion assertion = new Assertion();
            assertion.Statement = statement;
            assertion.Type = type;
            return assertion;
        }

        /// <summary>
        /// A null source is ignored. Each setter raises events only for a field whose value
        /// actually differs.
        /// </summary>
        public void Copy( Assertion assertion )
        {
            if( assertion != null )
            {
                Statement = assertion.Statement;
                Type = assertion.Type;
            }
        }

        #endregion
        
        #region IPHINotify
        #region IPHINotifyPropertyChanged
        private PropertyChangedEventHandler propertyChanged;
        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                PropertyChangedEventHandler lastHandler, newHandler, tmpHandler;
                // Lock-free add: the combined list is stored only if the field still holds the
                // list that was read. Otherwise the loop rereads and retries, so a concurrent add
                // or remove is not lost.
                do
                {
                    lastHandler = this.propertyChanged;
                    newHandler = (PropertyChangedEventHandler)System.Delegate.Combine(lastHandler, value);
                    tmpHandler = System.Threading.Interlocked.CompareExchange(ref propertyChanged, newHandler, lastHandler);
                } 
                while( tmpHandler != lastHandler );
            }
            remove
            {
                PropertyChangedEventHandler lastHandler, newHandler, tmpHandler;
                do
                {
                    lastHandler = this.propertyChanged;
                    newHandler = (PropertyChangedEventHandler)System.Delegate.Remove(lastHandler, value);
                    tmpHandler = System.Threading.Interlocked.CompareExchange(ref propertyChanged, newHandler, lastHandler);
                } 
                while( tmpHandler != lastHandler );
            }
        }

        protected void SetChanged(string prop)
        {
            // Reading the field directly means a null list, meaning no subscribers, is skipped
            // instead of invoked.
            if(propertyChanged != null)
            {
                propertyChanged(this, new PropertyChangedEventArgs(prop));
            }
        }

        public void RegisterOnPropertyChanged(PropertyChangedEventHandler handler)
        {
            // While ValidatingApplication is true, registration is skipped entirely.
            if( Kernel.Logic.LogicalCompiler.ValidatingApplication == false )
            {
                // Removing entries with the same method first means repeated registration of one
                // handler leaves a single entry, not duplicates.
                if(propertyChanged != null)
                {
                    UnregisterOnPropertyChanged(handler);
                }

                PropertyChanged += handler;
            }
        }

        public void UnregisterOnPropertyChanged(PropertyChangedEventHandler handler)
        {
            if(propertyChanged == null) return;

            // Each entry is compared by Method only, so every entry with that method is removed
            // whatever its target. The removal goes through the CAS-based remove accessor.
            Delegate[] delegates = propertyChanged.GetInvocationList();
            for(int i = 0; i < delegates.Length; i++)
            {
                Delegate del = delegates[i];
                if(del.Method == handler.Method)
                {
                    PropertyChanged -= (PropertyChangedEventHandler)del;
                }
            }
        }
        #endregion
        
        #region IPHINotifyPropertyChanging
        private PropertyChangingEventHandler propertyChanging;
        public event PropertyChangingEventHandler PropertyChanging
        {
            add
            {
                PropertyChangingEventHandler lastHandler, newHandler, tmpHandler;
                do
                {
                    lastHandler = this.propertyChanging;
                    newHandler = (PropertyChangingEventHandler)System.Delegate.Combine(lastHandler, value);
                    tmpHandler = System.Threading.Interlocked.CompareExchange(ref propertyChanging, newHandler, lastHandler);
                } 
                while( tmpHandler != lastHandler );
            }
            remove
            {
                PropertyChangingEventHandler lastHandler, newHandler, tmpHandler;
                do
                {
                    lastHandler = this.propertyChanging;
                    newHandler = (PropertyChangingEventHandler)System.Delegate.Remove(lastHandler, value);
                    tmpHandler = System.Threading.Interlocked.CompareExchange(ref propertyChanging, newHandler, lastHandler);
                } 
                while( tmpHandler != lastHandler );
            }
        }

        protected void SetChanging(string name)
        {
            if(propertyChanging != null)
            {                
                PropertyChangingEventArgs args = new PropertyChangingEventArgs(name);
                propertyChanging(this, args);                              
            }
        }

        /// <summary>
        /// This overload forwards collection-changing arguments unchanged on the same
        /// PropertyChanging event.
        /// </summary>
        protected void SetChanging(Kernel.Collections.PHINotifyCollectionChangingEventArgs args)
        {
            if(propertyChanging != null)
            {                                
                propertyChanging(this, args);                              
            }
        }

        public void RegisterOnPropertyChanging(PropertyChangingEventHandler handler)
        {
            if (Kernel.Logic.LogicalCompiler.ValidatingApplication == false)
            {
                if (propertyChanging != null)
                {
                    UnregisterOnPropertyChanging(handler);
                }

                PropertyChanging += handler;
            }
        }

        public void UnregisterOnPropertyChanging(PropertyChangingEventHandler handler)
        {
            if(propertyChanging == null) return;

            Delegate[] delegates = propertyChanging.GetInvocationList();
            for(int i = 0; i < delegates.Length; i++)
            {
                Delegate del = delegates[i];
                if(del.Method == handler.Method)
                {
                    PropertyChanging -= (PropertyChangingEventHandler)del;
                }
            }
        }
        #endregion
        #endregion


        #region IDisposable implementation
        private bool disposed = false;
        private bool isDisposing = false;
        public void Dispose(bool disposing)
        {
            // Repeat calls return at once. Calling with disposing set to false only marks the
            // instance disposed.
            if(disposed) return;
            if(isDisposing) return;
            if(disposing)
            {                                
                // Clearing the fields bypasses the setters, so no notifications are raised.
                statement = null;

                type = null;
            }

            disposed = true;
            isDisposing = false;
        }
        #endregion
        
        #region Constructors
        public Assertion()
        {
            // DataContractSerializer does not run constructors, so a deserialized Fact without a
            // Type element keeps null here, not "Text".
            type = "Text";
        }
        #endregion      
    }
}
