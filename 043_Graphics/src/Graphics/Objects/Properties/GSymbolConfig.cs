/*
 * Holds the chosen symbol's title, file path and library category for a graphic object, and
 * derives a library-relative XAML location from path and category, cached until either changes.
 * Property setters raise PropertyChanging before the write (unless InUndoRedo is set) and
 * PropertyChanged after it. SetValue copies values from another instance and raises only
 * PropertyChanged. Handler lists are swapped with compare-and-exchange loops. The Register methods
 * first drop any handler with the same method, then add the new one. UpdateInvalidCharacterName
 * rewrites the strings through the setters, so it raises the same notifications as ordinary edits.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using System.Runtime.Serialization;
using Kernel.Helpers;
using Kernel.Messages;
using Kernel.Logic;

namespace Graphics.Objects.Properties
{
    [DataContract(Namespace = "Graphics.Objects.Properties", Name = "GSymbolConfig")]
    public class GSymbolConfig : INotifyPropertyChanged, INotifyPropertyChanging, ICloneable, IComparable, IGraphicProperty, ICommonProperty, IDisposable
    {
		#region Fields

        /// <summary>
        /// Only the three DataMember fields are written by the data-contract serializer; the parent
        /// link, the XAML cache and the event state exist only at runtime.
        /// </summary>
        [DataMember(EmitDefaultValue = true, Name = "SelectedSymbolTitle")]
        private string _selectedSymbolTitle;               
        [DataMember(EmitDefaultValue = true, Name = "SelectedSymbolPath")]
        private string _selectedSymbolPath;               
        [DataMember(EmitDefaultValue = true, Name = "SelectedSymbolCategory")]
        private string _selectedSymbolCategory;                

        private IGraphicObject _parent; 
        /// <summary>
        /// The derived XAML location is cached together with the path and category it was built
        /// from, and SelectedSymbolXamlName compares all three to decide whether to rebuild.
        /// </summary>
        private string _SelectedSymbolXamlName; // Not going to be serialized
        private string _SelectedSymbolPathOld; // Not going to be serialized
        private string _SelectedSymbolCategoryOld; // Not going to be serialized

        /// <summary>
        /// While true, the setters skip PropertyChanging but still raise PropertyChanged, so
        /// PropertyChanging listeners see nothing for values applied in that mode.
        /// </summary>
        private bool _InUndoRedo = false;
        private PropertyChangedEventHandler m_propertyChanged;
        private PropertyChangingEventHandler m_propertyChanging;
        /// <summary>
        /// Field initializers do not run when DataContractSerializer creates an instance, so a
        /// deserialized object starts with false here rather than true.
        /// </summary>
        private bool _isCommonPropertyEqual = true;
        /// <summary>
        /// True only inside Dispose(true) while fields are cleared, and exposed as
        /// InGarbageCollect.
        /// </summary>
        private bool _isDisposing;
        private bool _disposed = false;
       
		#endregion

		#region Properties

        public string SelectedSymbolTitle
        {
            get { return _selectedSymbolTitle; }
            set
            {
                // Assigning an equal value raises nothing. PropertyChanging fires before the field
                // changes, so its handlers can still read the old value.
                if (_selectedSymbolTitle != value)
                {
                    if (!this.InUndoRedo)
                    {
                        this.SetChanging("SelectedSymbolTitle");
                    }
                    _selectedSymbolTitle = value;
                    this.SetChanged("SelectedSymbolTitle");
                }
            }
        }

        public string SelectedSymbolXamlName
        {
            get
            {
                // The cached location is reused only while the path and category match the ones it
                // was built from. Changing either forces a rebuild on the next read.
                if (!string.IsNullOrEmpty(_SelectedSymbolXamlName) && _SelectedSymbolPathOld == _selectedSymbolPath && _SelectedSymbolCategoryOld == _selectedSymbolCategory)
                    return _SelectedSymbolXamlName;

                // An empty path returns an empty string and leaves the cache keys as they were, so
                // a later non-empty path always builds a fresh value.
                if (string.IsNullOrEmpty(_selectedSymbolPath))                
                    return "";

                // The keys are stored before the value is built, so the next read can tell whether
                // path or category have changed since.
                _SelectedSymbolPathOld = _selectedSymbolPath;
                _SelectedSymbolCategoryOld = _selectedSymbolCategory;

                // Only the file name of the stored path is kept. For example, path
                // "D:\old\Pumps\P1.xaml" with category "Pumps" gives
                // Paths.FormPath(Paths.FormPath(SymbolLibraryPath, "Pumps"), "P1.xaml"), whatever
                // folder the stored path pointed to.
                var fileName = Path.GetFileName(_selectedSymbolPath);
                _SelectedSymbolXamlName =
                    Paths.FormPath(Paths.FormPath(Paths.SymbolLibraryPath, _selectedSymbolCategory),
                        fileName);

                return _SelectedSymbolXamlName;
            }
        }

        public string SelectedSymbolPath
        {
            get { return _selectedSymbolPath; }
            set
            {                
                if (_selectedSymbolPath != value)
                {
                    if (!this.InUndoRedo)
                    {
                        this.SetChanging("SelectedSymbolPath");
                    }
                    _selectedSymbolPath = value;
                    this.SetChanged("SelectedSymbolPath");                    
                }
            }
        }

        public string SelectedSymbolCategory
        {
            get { return _selectedSymbolCategory; }
            set
            {
                if (_selectedSymbolCategory != value)
                {
                    if (!this.InUndoRedo)
                    {
                        this.SetChanging("SelectedSymbolCategory");
                    }
                    _selectedSymbolCategory = value;
                    this.SetChanged("SelectedSymbolCategory");
                }
            }
        }
        public IGraphicObject Parent
        {
            get { return _parent; }
            set
            {                
                _parent = value;
            }
        }      
        #endregion

		#region Accessors

        public bool InUndoRedo
        {
            get
            {
                return _InUndoRedo;
            }
            set
            {
                _InUndoRedo = value;
            }
        }

        #endregion        

        #region Methods       

        public void UpdateInvalidCharacterName()
        {
            var oldSymbol = SelectedSymbolPath;
            if (string.IsNullOrEmpty(oldSymbol)) return;
            // "\Symbol Library\" is 16 characters, so +15 lands on its trailing backslash, and
            // symName keeps that separator. For "C:\X\Symbol Library\Pipes &
            // Valves\Gate-Valve.xaml", symName is "\Pipes & Valves\Gate-Valve.xaml".
            var symName = oldSymbol.Substring(oldSymbol.LastIndexOf("\\Symbol Library\\") + 15);
            // The replacements run in order in a single pass each. The example becomes "\Pipes and
            // Valves\GateValve.xaml". Because the double-space step is not repeated, three spaces
            // end as two.
            var newSymName = symName.Replace("&", "and").Replace("'", "").Replace(",", "").Replace("-", "").Replace("(", "").Replace(")", "").Replace("  ", " ");
            // String.Replace swaps every occurrence of symName in the path. The setter then raises
            // the usual notifications, and the changed path makes the cached XAML name rebuild on
            // its next read.
            SelectedSymbolPath = oldSymbol.Replace(symName, newSymName);
            // The category gets the same replacement chain but is taken whole, with no
            // library-folder cut.
            if (!string.IsNullOrEmpty(SelectedSymbolCategory))
                SelectedSymbolCategory = SelectedSymbolCategory.Replace("&", "and").Replace("'", "").Replace(",", "").Replace("-", "").Replace("(", "").Replace(")", "").Replace("  ", " ");
            // An empty title ends the method here, after the path and category have already been
            // rewritten.
            if (string.IsNullOrEmpty(SelectedSymbolTitle)) return;
            SelectedSymbolTitle = SelectedSymbolTitle.Replace("&", "and").Replace("'", "").Replace(",", "").Replace("-", "").Replace("(", "").Replace(")", "").Replace("  ", " ");
        }

        protected void SetChanged(string name)
        {
            // With no subscribers the field is null and nothing is raised.
            if (m_propertyChanged != null)
            {
                m_propertyChanged.Invoke(this, new PropertyChangedEventArgs(name));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                PropertyChangedEventHandler handler;
                PropertyChangedEventHandler newhandler;
                // The subscriber list is read, combined and then swapped in only if no other
                // thread replaced it in between; otherwise the loop retries with the newer list.
                do
                {
                    handler = m_propertyChanged;
                    newhandler = (PropertyChangedEventHandler)System.Delegate.Combine(handler, value);
                }
                while (Interlocked.CompareExchange(ref m_propertyChanged, newhandler, handler) != handler);
            }
            remove
            {
                PropertyChangedEventHandler handler;
                PropertyChangedEventHandler newhandler;
                do
                {
                    handler = m_propertyChanged;
                    newhandler = (PropertyChangedEventHandler)System.Delegate.Remove(handler, value);
                }
                while (Interlocked.CompareExchange(ref m_propertyChanged, newhandler, handler) != handler);
            }
        }

        public void RegisterOnPropertyChanged(PropertyChangedEventHandler handler)
        {
            // While LogicalCompiler.ValidatingApplication is set, the handler is not subscribed at
            // all.
            if (LogicalCompiler.ValidatingApplication)
                return;

            // With no existing list there is nothing to match, so the handler is simply added.
            if (m_propertyChanged == null)
            {
                this.PropertyChanged += handler;
                return;
            }

            // Subscribers are matched by Method alone, not by target. A handler bound to another
            // object but using the same method is therefore removed, and after the add only the
            // new one remains for that method.
            Delegate[] dlgts = m_propertyChanged.GetInvocationList();

            for (int ii = 0; ii < dlgts.Length; ii++)
            {
                Delegate del = dlgts[ii];
                if (del.Method == handler.Method)
                {
                    this.PropertyChanged -= (PropertyChangedEventHandler)del;
                }
            }
            this.PropertyChanged += handler;
        }

        /// <summary>
        /// Removes every subscriber whose method matches the handler's method, whatever object it
        /// is bound to; a null list means nothing to remove.
        /// </summary>
        public void UnregisterOnPropertyChanged(PropertyChangedEventHandler handler)
        {
            if (m_propertyChanged == null)
                return;

            Delegate[] dlgts = m_propertyChanged.GetInvocationList();

            for (int ii = 0; ii < dlgts.Length; ii++)
            {
                Delegate del = dlgts[ii];
                if (del.Method == handler.Method)
                {
                    this.PropertyChanged -= (PropertyChangedEventHandler)del;
                }
            }
        }


        #endregion

		#region INotifyPropertyChanging Members

        /// <summary>
        /// Called by the setters before a write, and skipped by them while InUndoRedo is true.
        /// </summary>
        protected void SetChanging(string name)
        {
            if (m_propertyChanging != null)
            {
                m_propertyChanging.Invoke(this, new PropertyChangingEventArgs(name));
            }
        }


        public event PropertyChangingEventHandler PropertyChanging
        {
            // Same lock-free compare-and-exchange swap as PropertyChanged, applied to the changing
            // list.
            add
            {
                PropertyChangingEventHandler handler;
                PropertyChangingEventHandler newhandler;
                do
                {
                    handler = m_propertyChanging;
                    newhandler = (PropertyChangingEventHandler)System.Delegate.Combine(handler, value);
                }
                while (Interlocked.CompareExchange(ref m_propertyChanging, newhandler, handler) != handler);
            }
            remove
            {
                PropertyChangingEventHandler handler;
                PropertyChangingEventHandler newhandler;
                do
                {
                    handler = m_propertyChanging;
                    newhandler = (PropertyChangingEventHandler)System.Delegate.Remove(handler, value);
                }
                while (Interlocked.CompareExchange(ref m_propertyChanging, newhandler, handler) != handler);
            }
        }

        /// <summary>
        /// Mirrors RegisterOnPropertyChanged: it returns without subscribing during validation,
        /// strips subscribers with the same method, then adds the handler.
        /// </summary>
        public void RegisterOnPropertyChanging(PropertyChangingEventHandler handler)
        {
            if (LogicalCompiler.ValidatingApplication)
                return;

            if (m_propertyChanging != null)
            {
                Delegate[] dlgts = m_propertyChanging.GetInvocationList();

                for (int ii = 0; ii < dlgts.Length; ii++)
                {
                    Delegate del = dlgts[ii];
                    if (del.Method == handler.Method)
                    {
                        this.PropertyChanging -= (PropertyChangingEventHandler)del;
                    }
                }
            }
            this.PropertyChanging += handler;
        }

        /// <summary>
        /// Same method-only matching as UnregisterOnPropertyChanged, applied to the changing list.
        /// </summary>
        public void UnregisterOnPropertyChanging(PropertyChangingEventHandler handler)
        {
            if (m_propertyChanging != null)
            {
                Delegate[] dlgts = m_propertyChanging.GetInvocationList();

                for (int ii = 0; ii < dlgts.Length; ii++)
                {
                    Delegate del = dlgts[ii];
                    if (del.Method == handler.Method)
                    {
                        this.PropertyChanging -= (PropertyChangingEventHandler)del;
                    }
                }
            }
        }


		#endregion

        #region ICloneable Members

        /// <summary>
        /// The copy is filled through its setters on a fresh instance, which has no subscribers
        /// yet, so no one is notified. Parent, InUndoRedo and the XAML cache are not copied.
        /// </summary>
        public object Clone()
        {
            GSymbolConfig reObj = new GSymbolConfig();
            reObj.SelectedSymbolTitle = _selectedSymbolTitle;
            reObj.SelectedSymbolPath = _selectedSymbolPath;
            reObj.SelectedSymbolCategory = _selectedSymbolCategory;
          
            return reObj;
        }
        #endregion

        #region IComparable Members

        /// <summary>
        /// Every call returns 1, whatever the argument.
        /// </summary>
        public int CompareTo(object obj)
        {           
            return (1);
        }

        #endregion
            
        #region ICloneValidation

        public virtual void CloneValidationEvents(object oTargetObject)
        {
        }

        #endregion

        #region ICommonProperty

        /// <summary>
        /// Writes fields directly, bypassing the setters. Only PropertyChanged is raised, never
        /// PropertyChanging, and equal values still raise it. Any value that is not a GSymbolConfig
        /// is ignored.
        /// </summary>
        public void SetValue(object newValue, string propertyName)
        {
            GSymbolConfig objContainingData = newValue as GSymbolConfig;
            if (objContainingData == null)
                return;

            // A named property copies just that field and returns. A non-empty name matching none
            // of the three falls through and changes nothing, since the block below needs an empty
            // name.
            if (propertyName != null && propertyName.Length > 0)
            {
                if (propertyName == "SelectedSymbolTitle")
                {
                    _selectedSymbolTitle = objContainingData.SelectedSymbolTitle;
                    this.SetChanged("SelectedSymbolTitle");
                    return;
                }

                if (propertyName == "SelectedSymbolPath")
                {
                    _selectedSymbolPath = objContainingData.SelectedSymbolPath;
                    this.SetChanged("SelectedSymbolPath");
                    return;
                }

                if (propertyName == "SelectedSymbolCategory")
                {
                    _selectedSymbolCategory = objContainingData.SelectedSymbolCategory;
                    this.SetChanged("SelectedSymbolCategory");
                    return;
                }
            }

            // A null or empty name copies all three fields before any notification, so every
            // handler sees the complete new state; path is announced first, then title, then
            // category.
            if (string.IsNullOrEmpty(propertyName))
            {
                _selectedSymbolTitle = objContainingData.SelectedSymbolTitle;
                _selectedSymbolPath = objContainingData.SelectedSymbolPath;
                _selectedSymbolCategory = objContainingData.SelectedSymbolCategory;
                this.SetChanged("SelectedSymbolPath");
                this.SetChanged("SelectedSymbolTitle");               
                this.SetChanged("SelectedSymbolCategory");
            }
        }

        [Browsable(false)]
        public bool IsCommonPropertyEqual
        {
            get
            {
                return _isCommonPropertyEqual;
            }
            set
            {
                // Raises PropertyChanged only on an actual change; this property never raises
                // PropertyChanging.
                if (_isCommonPropertyEqual != value)
                {
                    _isCommonPropertyEqual = value;
                    this.SetChanged("IsCommonPropertyEqual");
                }
            }
        }

        #endregion

        #region ICommonData Members
        [Browsable(false)]
        public bool HasError
        {
            // Reported as false regardless of state, and Validate below returns true without
            // touching the errors list.
            get { return false; }
        }

        public bool Validate(string text, ref List<MessageData> errors, string propertyName = "", string objectName = "", string fileName = "", string filePath = "")
        {         
            return true;
        }

        public bool InGarbageCollect
        {
            get { return _isDisposing; }
        }

        #endregion

		#region IDisposable Members

		/// <summary>
		/// Implement dispose pattern; This function can only be run once.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Dispose internal data.
		/// </summary>
		/// <param name="disposing"></param>
		protected virtual void Dispose(bool disposing)
		{
			// The _disposed flag makes a second call do nothing.
			if (!_disposed)
			{
                if (disposing)
                {
                    // InGarbageCollect reads true only for the duration of this block. The path
                    // and category fields are left as they are.
                    _isDisposing = true;
                    _selectedSymbolTitle = null;
                    _SelectedSymbolXamlName = null;
                    _isDisposing = false;           
                }

				_disposed = true;
			}
		}

		#endregion
    }
}
