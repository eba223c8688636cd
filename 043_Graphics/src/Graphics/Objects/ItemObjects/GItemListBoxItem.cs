/*
 * Represents a list box item that holds one string value and an editing flag, and raises
 * property-changing and property-changed notifications so a bound view can update. Setting
 * ItemValue raises PropertyChanging before the field changes and PropertyChanged after it.
 * Toggling IsEditing raises PropertyChanged for both visibility properties, which are computed
 * from the flag so that exactly one of them is Visible. The Register methods first remove any
 * matching subscription, so registering the same handler again leaves it subscribed once.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Windows;

namespace Graphics.Objects.ItemObjects
{
    public class GItemListBoxItem : INotifyPropertyChanged, INotifyPropertyChanging, IDisposable, ICloneable
    {
        [DataMember(Name = "ItemValue")] private string _itemValue;
		bool _isEditing = false;

        public GItemListBoxItem()
        {
            _itemValue = "";
        }

        public GItemListBoxItem(string itemValue)
        {
            _itemValue = itemValue;
        }

        public string ItemValue
        {
            get { return _itemValue; }
            set
            {
                // Assigning an equal string raises no events, so setting the same text twice
                // notifies nothing.
                if (_itemValue != value)
                {
                    SetChanging("ItemValue");
                    _itemValue = value;

                    SetChanged("ItemValue");
                }
            }
        }

	    public bool IsEditing
	    {
		    get => _isEditing;
		    set
		    {
			    // Returning early on an unchanged flag keeps the two visibility notifications from
			    // firing when nothing changed.
			    if (_isEditing == value)
				    return;

			    _isEditing = value;
				// Only the two derived visibilities are announced, not IsEditing itself.
				SetChanged("TextBlockVisibility");
				SetChanged("TextBoxVisibility");
			}
	    }
	    /// <summary>
	    /// Visible while not editing and collapsed while editing, the inverse of TextBoxVisibility.
	    /// </summary>
	    public Visibility TextBlockVisibility
	    {
		    get
		    {
			    if (_isEditing)
			    {
				   return Visibility.Collapsed;
			    }
			    return Visibility.Visible;
		    }
	    }
	    public Visibility TextBoxVisibility
	    {
		    get
		    {
			    if (_isEditing)
			    {
				    return Visibility.Visible;
			    }
			    return Visibility.Collapsed;
		    }
	    }


		/// <summary>
		/// Returns the raw value, so a list box without an item template displays the text; after
		/// Dispose it returns null.
		/// </summary>
		public override string ToString()
		{
			return _itemValue;
		}


		#region INotifyPropertyChanged

		public event PropertyChangedEventHandler PropertyChanged = null;

		protected void SetChanged(string prop)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(prop));
            }
        }

        /// <summary>
        /// If the event already has subscribers, any entry matching this handler is removed before
        /// it is added, so it is not subscribed twice.
        /// </summary>
        public void RegisterOnPropertyChanged(PropertyChangedEventHandler handler)
        {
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

        public void UnregisterOnPropertyChanged(PropertyChangedEventHandler handler)
        {
            if (PropertyChanged == null) return;

            // Entries are matched by target and method rather than by delegate identity, so a new
            // delegate wrapping the same instance method still matches.
            Delegate[] arr = PropertyChanged.GetInvocationList();
            for (int i = 0; i < arr.Length; i++)
            {
                Delegate d = arr[i];
                if (d.Target == handler.Target && d.Method == handler.Method)
                {
                    PropertyChanged -= handler;
                }
            }
        }
        #endregion INotifyPropertyChanged


        #region INotifyPropertyChanging

        public event PropertyChangingEventHandler PropertyChanging = null;

        protected void SetChanging(string prop)
        {
            if (PropertyChanging != null)
            {
                PropertyChanging(this, new PropertyChangingEventArgs(prop));
            }
        }

        public void RegisterOnPropertyChanging(PropertyChangingEventHandler handler)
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

        public void UnregisterOnPropertyChanging(PropertyChangingEventHandler handler)
        {
            if (PropertyChanging == null) return;

            var arr = PropertyChanging.GetInvocationList();
            for (int i = 0; i < arr.Length; i++)
            {
                var d = arr[i];
                if (d.Target == handler.Target && d.Method == handler.Method)
                {
                    PropertyChanging -= handler;
                }
            }
        }
        #endregion INotifyPropertyChanging

        public void Dispose()
        {
            Dispose(true);
        }

        private bool bIsDisposed = false;

        /// <summary>
        /// Clears the stored value, so ItemValue and ToString return null afterwards.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (bIsDisposed) return;

            _itemValue = null;
        }

        public object Clone()
        {
            // Only the value is copied: the clone starts with IsEditing false and has no event
            // subscribers.
            return new GItemListBoxItem(ItemValue);
        }
    }
}
