using System;
using System.Collections.Generic;

using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;


using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;





namespace Editors
{
	namespace PropertyObjects
	{
		#region PropEdit
		/// <summary>
		/// A string value
		/// </summary>
		[DataContract(Name="PropEdit", Namespace="Editors.PropertyObjects")]
		public partial class PropEdit : AbstractPropertyContainer, ICloneable, IComparable, ICommonTagProperty, IDataErrorInfo
		{
			/// <summary>
			/// Stays null until Text is first assigned. The indexer checks it only when a
			/// handler is registered.
			/// </summary>
			bool ?_isAccepted;

			[DataMember(Name = "Text")]
			string _value;
			/// <summary>
			/// Gets or sets value
			/// Notify on set - Text
			/// </summary>
			[HideProperty]
			public virtual string Text
			{
				get
				{
					return _value;
				}
				// The accept handler runs on every set, even when the value is unchanged. A
				// rejected value leaves _value as it was, but _isAccepted stays false so the Text
				// indexer can report the error.
				set
				{
					// AcceptValueEvent event should be handled to true
					if(_acceptValueHandler == null)
						_isAccepted = true;
					else
						_isAccepted = _acceptValueHandler(this, value, ref _error);
					if (_isAccepted.Value == false)
						return;

					if(_value==null || !_value.Equals(value))
					{
						// Only outside undo/redo is SetChanging raised before the change.
						// SetChanged below is raised in both cases.
						if ( !InUndoRedo )
							SetChanging("Text");
						_value = value;
						SetChanged("Text");
					}
				}
			}

			public override string ToString()
			{
				return _value;
			}

			bool _showAcPopup;
			/// <summary>
			/// Gets or sets showAcPopup
			/// </summary>
			[Browsable(false)]
			public bool ShowAcPopup
			{
				get
				{
					return _showAcPopup;
				}
				set
				{
					if(_showAcPopup == value)
						return;

					_showAcPopup = value;

					SetChanged("ShowAcPopup");
				}
			}


			/// <summary>
			/// Text starts as "", not null, so ToString returns "" on a new instance.
			/// </summary>
			public PropEdit()
			{
				_value              = "";
				_showAcPopup        = true;
				_propertyName       = "";
				_error              = "";
				_isCommonPropertyEqual = true;
			}


			string _propertyName;

			public string PropertyName
			{
				get { return _propertyName; }
				set
				{
					_propertyName = value;
				}
			}

			//
			// Accept/Reject event (Must be Registeted duaring the controll set up)
			//
			AcceptValueHandler _acceptValueHandler;
			string _error;

			public event AcceptValueHandler AcceptValueEvent
			{
				add
				{
					// Lock-free add: if another thread swapped the delegate between the read and
					// CompareExchange, the loop retries with the newer value.
					AcceptValueHandler prev;
					AcceptValueHandler curr = _acceptValueHandler;
					do
					{
						prev = curr;
						AcceptValueHandler next = (AcceptValueHandler)System.Delegate.Combine(prev, value);
						curr = System.Threading.Interlocked.CompareExchange(ref _acceptValueHandler, next, prev);
					} while (curr != prev);
				}
				remove
				{
					// Same compare-and-swap retry as add, using Remove instead of Combine.
					AcceptValueHandler prev;
					AcceptValueHandler curr = _acceptValueHandler;
					do
					{
						prev = curr;
						AcceptValueHandler next = (AcceptValueHandler)System.Delegate.Remove(prev, value);
						curr = System.Threading.Interlocked.CompareExchange(ref _acceptValueHandler, next, prev);
					} while (curr != prev);
				}
			}

			/// <summary>
			/// Any handler with the same Method is removed first, so registering again never stacks
			/// duplicates of that method.
			/// </summary>
			public virtual void RegisteAcceptValueEvent(AcceptValueHandler handler)
			{
				if(_acceptValueHandler==null)
				{
					AcceptValueEvent += handler;
					return;
				}

				UnregisterAcceptValueEvent(handler);
				AcceptValueEvent += handler;
			}

			public virtual void UnregisterAcceptValueEvent(AcceptValueHandler handler)
			{
				if(_acceptValueHandler != null)
				{
					Delegate[] dels = _acceptValueHandler.GetInvocationList();
					for(int i = 0; i < dels.Length; i++)
					{
						Delegate d = dels[i];
						// Matching is by Method only, so a handler bound to a different target but
						// the same method is removed too.
						if(d.Method == handler.Method)
						{
							AcceptValueEvent -= (AcceptValueHandler)d;
						}
					}
				}
			}

			/// <summary>
			/// Gets an error message indicating what is wrong with this object.
			/// </summary>
			/// <returns>
			/// Always null.
			/// </returns>
			[Browsable(false)]
			public string Error
			{
				get { return null; }
			}

			/// <summary>
			/// Gets the error message for the property with the given name.
			/// </summary>
			/// <param name="columnName">The name of the property whose error message to get. </param>
			/// <returns>
			/// The error message for the property, or null if there is none.
			/// </returns>
			public string this[string columnName]
			{
				get
				{
					// Only "Text" can carry an error. With no handler registered, every column
					// reports no error.
					if(columnName == "Text" && _acceptValueHandler != null)
					{
						try
						{
							if(_isAccepted == false)
							{
								if(!string.IsNullOrEmpty(_error))
								{
									return _error;
								}
								// Used when the handler rejected the value without supplying a
								// message.
								return ConfigSuite.Internationalization.StringTable.InvalidTagRagerException_Number;
							}
						}
						catch(Exception ex)
						{
							return ex.Message;
						}
					}

					return null;
				}
			}

			/// <summary>
			/// Creates a new object that is a copy of the current instance.
			/// </summary>
			/// <returns>A new object that is a copy of this instance.</returns>
			public virtual object Clone()
			{
				// Uses the runtime type, so subclasses clone as themselves; they need a
				// parameterless constructor. Only Text and ShowAcPopup are copied; handlers and
				// flags are not.
				object objClone = Activator.CreateInstance(GetType());
				(objClone as PropEdit).Text = this.Text;

				(objClone as PropEdit).ShowAcPopup = this.ShowAcPopup;

				return objClone;
			}


			//
			// IComparable interface

			/// <summary>
			/// Compares the current instance with another object of the same type.
			/// </summary>
			/// <param name="obj">An object to compare with this instance.</param>
			/// <returns>
			/// Zero if obj is a PropEdit with an equal text; otherwise one.
			/// </returns>
			public virtual int CompareTo(object obj)
			{
				PropEdit target = obj as PropEdit;

				if (target == null)
					return 1;

				// Returns only 0 or 1, so this gives equality, not an ordering usable for sorting.
				if(Equal(target.Text)==true)
					return 0;

				return 1;
			}

			private bool Equal(string targetVal)
			{
				if(this.Text == null && targetVal == null)
					return true;

				if(this.Text != null && targetVal == null)
					return false;

				if(this.Text == null && targetVal != null)
					return false;

				// string.CompareTo is culture-sensitive, not ordinal.
				if(this.Text.CompareTo(targetVal)==0)
					return true;

				return false;
			}

			/// <summary>
			/// Sets the property value of the given object to
			/// the value represented by this object.
			/// </summary>
			/// <param name="newValue">The new property value for this object.</param>
			public virtual void SetValue(object newValue, string propertyName)
			{
				// Non-PropEdit values are ignored. Text goes through the accept handler and change
				// notification; propertyName is unused.
				PropEdit prop = newValue as PropEdit;

				if (prop == null)
					return;

				Text = prop.Text;
			}




			private bool _isCommonPropertyEqual;
			/// <summary>
			/// Gets isCommonPropertyEqual.
			/// </summary>
			[Browsable(false)]
			public virtual bool IsCommonPropertyEqual
			{
				get { return _isCommonPropertyEqual; }
				set
				{
					// No notification is raised when the value is unchanged.
					if ( _isCommonPropertyEqual == value )
						return;
					_isCommonPropertyEqual = value;

					SetChanged("IsCommonPropertyEqual");
				}
			}


			bool _isSampleProperty;
			/// <summary>
			/// Gets isSampleProperty.
			/// </summary>
			[Browsable(false)]
			public virtual bool IsSampleProperty
			{
				get { return _isSampleProperty; }
				set
				{
					if(_isSampleProperty == value)
						return;

					// Unlike the other flags, this raises no change notification.
					_isSampleProperty = value;
				}
			}



			/// <summary>
			/// Overridder method of AbstractPropertyContainer
			/// </summary>
			/// <param name="disposing"></param>
			protected override void Dispose(bool disposing)
			{
				// Makes repeated Dispose calls no-ops.
				if ( _disposed )
					return;

				if ( disposing )
				{
					//
					// Dispose managed resources.
					_value				= null;
				}

				// Note disposing has been done.
				base.Dispose(disposing);
				_disposed = true;
			}


		}
		#endregion
	}
}
