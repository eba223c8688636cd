using System;
using System.ComponentModel;
using System.Linq;
using Kernel.Tag;
using Kernel;
using Kernel.Logic;
using Kernel.Messages;

namespace RecipeEditor
{
	public class RcpItem : INotifyPropertyChanged, ICloneable, IReferencedObject, IDisposable
	{
		#region Private item propertys
		private bool _hasError;
		private string _tagName;
		private bool _canPop = true;
		private bool _disposed;
		#endregion //Private item propertys

		/// <summary>
		/// Creates a new item
		/// </summary>
		public RcpItem()
		{
			// Set item tag to an empty string
			_tagName = "";
		}

		/// <summary>
		/// Sets hasError
		/// </summary>
		/// <value></value>
		public bool hasError
		{
			get
			{
				// if TagName is empty, no error
				if (string.IsNullOrEmpty(TagName))
					_hasError = false;

				return _hasError;
			}
			set
			{
				_hasError = value;
			}
		}

		/// <summary>
		/// Creates a new item with the given tag name
		/// </summary>
		/// <param name="name">name of the tag</param>
		public RcpItem(string name)
		{
			// Set item tag to name
			_tagName = name;
		}

		/// <summary>
		/// Returns Name of Tag
		/// </summary>
		/// <value></value>
		public string TagName
		{
			get { return _tagName; }
			set
			{
				// First character must not be '@'
				if (value.StartsWith("@"))
				{
					// '@' removed from the string to provide a style hint to the user
					value = value.Substring(1);
				}

				_tagName = value;

				// Report the new value
				OnPropertyChanged("TagName");
			}
		}

		/// <summary>
		/// Returns true if the item can be popped from the recipe
		/// </summary>
		/// <value></value>
		public bool CanPop
		{
			get { return _canPop; }
			set
			{
				_canPop = value;
			}
		}

		public event PropertyChangedEventHandler PropertyChanged;

		private void OnPropertyChanged(string median)
		{
			var PropertyEventArgs = new PropertyChangedEventArgs(median);

			if (PropertyChanged != null)
				PropertyChanged(this, PropertyEventArgs);
		}

		#region DApp object extensions

		public object Clone()
		{
			// Only the tag name is copied. The copy starts with CanPop true, hasError false and no
			// PropertyChanged subscribers.
			return new RcpItem()
			{
				_tagName = _tagName
			};
		}

		/// <summary>
		/// Compares if two RcpItems have the same content
		/// </summary>
		/// <param name="obj">Item that is being compared</param>
		/// <returns></returns>
		public override bool Equals(object obj)
		{
			// Any object that is not an RcpItem falls back to reference equality, so it never
			// equals an item.
			if (obj != null && obj is RcpItem)
			{
				RcpItem item = (RcpItem)obj;
				bool popable = this.CanPop;
				// Read through the getter, so an item with an empty tag always reports no error
				// here.
				bool error = this.hasError;

				// A null TagName on this item, as left after Dispose, skips the tag check, so only
				// CanPop and hasError decide the result.
				if (this.TagName == null || this.TagName.Equals(item.TagName))
				{
					if (popable.Equals(item.CanPop))
					{
						if (error.Equals(item.hasError))
						{
							return true;
						}
						else
						{
							return false;
						}
					}
					else
						return false;
				}
				else
				{
					return false;
				}
			}
			else
			{
				return base.Equals(obj);
			}
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public delegate int GetItemIndexHandler(RcpItem item);

		public static event GetItemIndexHandler GetItemIndex = null;

		public string RecipeTagPickerAutomationID
		{
			get
			{
				if (GetItemIndex != null)
				{
					// On a multicast delegate only the last handler's return value is used. Index
					// 3 gives "3TpRecipe".
					int index = GetItemIndex.Invoke(this);
					return index.ToString() + "TpRecipe";
				}
				else
				{
					// With no handler registered, every item gets the same ID.
					return "TpRecipe";
				}
			}
		}


		public string DeleteButtonAutomationID
		{
			get
			{
				if (GetItemIndex != null)
				{
					int index = GetItemIndex.Invoke(this);
					// Index 3 gives "3BtnDelete".
					return index.ToString() + "BtnDelete";
				}
				else
				{
					return "BtnDelete";
				}
			}

		}
        #endregion //DApp object extensions

        #region Helper Methods

		// This method should only be called in cases where validation is being performed
		public static void RegisterGetItemIndex(GetItemIndexHandler handler)
		{
			// If the event is subscribing then it cannot be being called before the exe has finished loading
			// To support this scenario subscription to the event unsubscribes on the event in the event that the handler method being registered is the same handle
			if (LogicalCompiler.ValidatingApplication)
				UnregisterGetItemIndex(handler);

			// While validating, any handler with the same method was removed first, so repeated
			// registration leaves one subscription.
			GetItemIndex += handler;
		}

		// This method should only be called in cases where validation is being performed
		public static void UnregisterGetItemIndex(GetItemIndexHandler handler)
		{
			if (GetItemIndex != null)
			{
				// Loops over a snapshot of the invocation list, so removing handlers while looping
				// does not disturb it.
				Delegate[] handlers = GetItemIndex.GetInvocationList();

				for (int i = 0; i < handlers.Length; i++)
				{
					Delegate unsubscribingHandler = handlers[i];

					// Handlers are matched by method only, not by target, so every subscription of
					// that method is removed, whichever instance it was bound to.
					if (unsubscribingHandler.Method == handler.Method)
					{
						GetItemIndex -= (GetItemIndexHandler)unsubscribingHandler;
					}
				}
			}
		}


        #endregion Helper Methods

        #region IReferencedObject Members

        public EditorReference GetEditorReference()
        {
            return new RecipeEditorReference(TagName, "RcpItem");
        }

        #endregion
		#region IDisposable Member

        public void Dispose() 
        { 
            Dispose(true);

            // Take yourself off the Finalization queue  
            // to prevent finalization code for this object 
            // from executing a second time. 
            GC.SuppressFinalize(this); 
        } 

        /// <summary> 
        /// Dispose(bool disposing) executes in two distinct scenarios. 
        /// If disposing equals true, the method has been called directly 
        /// or indirectly by a user's code. Managed and unmanaged resources 
        /// can be disposed. 
        /// If disposing equals false, the method has been called by the  
        /// runtime from inside the finalizer and you should not reference  
        /// other objects. Only unmanaged resources can be disposed.  
        /// </summary> 
        /// <param name="disposing"></param> 
        protected virtual void Dispose(bool disposing) 
        { 
            // If you need thread safety, use a lock around these  
            // operations, as well as in your methods that use the resource. 
            if (!_disposed)  
            { 
                if (disposing)  
                { 
                	// Later TagName reads return null, and GetEditorReference passes null on.
                	_tagName = null;
                } 
            } 

            // Set outside the check, so repeated calls leave the item disposed and do nothing
            // more.
            _disposed = true; 
        } 

        #endregion 
    }
}
