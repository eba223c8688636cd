using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Threading;
using ConfigSuite.Internationalization;
using Editors;
using Kernel.Helpers;
using Kernel.Messages;

namespace Graphics.Objects.Properties
{

/// <summary>
/// An editable property with optional validation capability. Data validation is automatically performed after every property change.
/// </summary>
[DataContract(Name = "GValidatedPropEdit", Namespace = "Graphics.Objects.Properties")]
public class GValidatedPropEdit : AbstractPropertyContainer, IDataErrorInfo, ICloneable, IComparable, IGraphicProperty, ICommonProperty
	{
	/// <summary>
	/// The new value, used only when validating.
	/// </summary>
	public string NewValue = "";

	/// <summary>
	/// The value of the property.
	/// </summary>
	private string valueText;

	/// <summary>
	/// Flags if the setting is new.
	/// </summary>
	private bool isNew;

	/// <summary>
	/// If data has been accepted.
	/// </summary>
	private  bool acceptValue;

	/// <summary>
	/// The value of the property.
	/// </summary>
	[DataMember(Name = "Text")]
	private string text;

	/// <summary>
	/// Delegate to validate the property.
	/// <para>Return false when value is invalid</para>
	/// </summary>
	private event AcceptValueHandler onAcceptValueHandler;

	/// <summary>
	/// Property is used to identify identical properties.
	/// </summary>
	private bool commonPropertyEqual = true;

	/// <summary>
	/// Flags the error status for this object. Won't display any properties if set to false
	/// </summary>
	[DataMember(Name = "HasError")]
	private  bool hasError;

	/// <summary>
	/// Flags if the object has been disposed.
	/// </summary>
	private bool isDisposed;

	/// <summary>
	/// Gets the text of the property.
	/// </summary>
	/// <returns>The property's text.</returns>
	[HidePropertyAttribute]
	public virtual string Text
		{
		get
			{
			return text;
			}

		set
			{
			// While IsNew is true no validator runs and acceptValue keeps its previous state;
			// Clone relies on this to copy text without triggering validation.
			if(IsNew == false)
				{
				try
					{
					NewValue = value;

					// Validators read NewValue rather than Text, because the new value is not yet
					// stored in text while they run.
					if(OnAcceptValue(this))
						{
						acceptValue = true;
						}
					else
						{
						acceptValue = false;
						}
					}
				catch(InvalidGraphicObjectNameException)
					{
					// A rejecting validator may throw instead of returning false; the value is
					// then not applied at all, whereas a false return still stores it below.
					acceptValue = false;
					return;
					}
				}

			// Raised before the equality check so a change notice is sent even when the later code
			// path differs; null text (first assignment) sends none here.
			if(this.text != null && this.text != value)
				{
				SetChanged("Text");
				}

			//setting the same value?
			if(this.text != null && this.text.Equals(value))
				{
                // Same value: nothing further is raised and LastValue is left untouched.
                return;
                }

			// Only the first assigned value seeds LastValue; later values are recorded as last
			// good only when the indexer finds no error.
			if(valueText == null)
				{
				valueText = value;
				}

			// During undo or redo no changing notice is raised, so the undo history is not
			// extended by replayed values.
			if(InUndoRedo == false)
				{
				SetChanging("Name");
				}

			this.text = value;
			SetChanged("Text");
			}
		}

    /// <summary>
	/// This method will re-accept the current value, also if that value is invalid.
	/// </summary>
	public void Refresh()
		{
		acceptValue = true;
        }

	/// <summary>
	/// Gets if the property's value has been accepted.
	/// </summary>
	public bool AcceptValue
		{
		get
			{
			return acceptValue;
			}
		}

	/// <summary>
	/// Gets/Sets if the property is new.
	/// </summary>
	public bool IsNew
		{
		get
			{
			return isNew;
			}
		set
			{
			//setting the same value?
			if(isNew == value)
				return;

			isNew = value;
			SetChanged("IsNew");
			}
		}

	/// <summary>
	/// This method will be called from the container when validating the value.
	/// </summary>
	public bool OnAcceptValue(GValidatedPropEdit property)
		{
		if(onAcceptValueHandler != null)
			{
			return onAcceptValueHandler(property);
			}

		return true;
        }

	/// <summary>
	/// Registers a method to accept value.
	/// </summary>
	/// <param name="handler">Method.</param>
	public void RegisterOnAcceptValue(AcceptValueHandler handler)
		{
		// Any existing entry with the same method is removed first, so registering the same method
		// twice leaves it in the list only once.
		if(onAcceptValueHandler != null)
			UnregisterOnAcceptValue(handler);

		onAcceptValueHandler += handler;
		}

	/// <summary>
	/// Unregisters a method to accept value.
	/// </summary>
	/// <param name="handler">Method.</param>
	public void UnregisterOnAcceptValue(AcceptValueHandler handler)
		{
		if(onAcceptValueHandler == null)
			{
			return;
        	}

		//NOTE: When unregistering compares the methods of the delegates
		//instead of the delegates directly.
		Delegate[] invocationList = onAcceptValueHandler.GetInvocationList();
		for(int i = 0; i < invocationList.Length; ++i)
			{
			Delegate d = invocationList[i];
			// Matching by Method ignores the target, so this removes that method for every
			// instance it was registered with.
			if(d.Method == handler.Method)
				{
				onAcceptValueHandler -= (AcceptValueHandler)d;
				}
			}
		}

	/// <summary>
	/// Checks if a method for accepting value is already registered.
	/// </summary>
	/// <param name="handler"></param>
	/// <returns>True if method for accepting value is registered, otherwise false.</returns>
	public bool IsOnAcceptValueRegistered(AcceptValueHandler handler)
		{
		if(onAcceptValueHandler == null)
			{
			return false;
        	}

		//NOTE: When checking compares the names of the methods instead
		//of the delegates directly. This enables to detect if a method is
		//already registered even if the method has been overriden.
		Delegate[] invocationList = onAcceptValueHandler.GetInvocationList();
		for(int i = 0; i < invocationList.Length; ++i)
			{
			// Matching by name only means any registered method with the same name counts,
			// including overloads from other types.
			if(((AcceptValueHandler)invocationList[i]).Method.Name == handler.Method.Name)
				{
				return true;
				}
			}

		return false;
		}

	/// <summary>
	/// The stored text as it is, read without the virtual Text (compares names, as GLocation._Left).
	/// </summary>
	[Browsable(false)]
	[HidePropertyAttribute]
	public string _Text
		{
		get
			{
			return text;
			}
		}

	/// <summary>
	/// Gets the lastly successfully applied value.
	/// </summary>
	[Browsable(false)]
	public string LastValue
		{
		get
			{
			return valueText;
			}
		}

	/// <summary>
	/// Gets the current error message.
	/// </summary>
	[Browsable(false)]
	public string Error
		{
		get
			{
			return null;
			}
		}

	/// <summary>
	/// Indexer for setting the value for this property.
	/// </summary>
	public string this[string columnName]
		{
		get
			{
			string result = null;

			if(columnName == "Text")
				{
				if(onAcceptValueHandler != null)
					{
					try
						{
						//since validation is done after the value is applied, there might be
						//the need to set back the value. The last valid value is stored in 'valueText'
						if(acceptValue == false)
							{
							result = StringTable.InvalidGraphicObjectNameException_Text;
							}
						}
					catch(InvalidGraphicObjectNameException e)
						{
						result = e.Message;
						}
					}
				else
					{
					// With no validator registered the text is accepted, as OnAcceptValue and
					// Validate do, so LastValue is updated here.
					result = null;
					}

				if(result == null)
					{
					// Only a value the UI sees as error-free becomes the new LastValue, which
					// callers can use to restore it.
					valueText = Text;
					}
				}

			return result;
			}
		}

	/// <summary>
	/// Compares two instances.
	/// </summary>
	/// <param name="obj"></param>
	/// <returns></returns>
	public int CompareTo(object obj)
		{
		GValidatedPropEdit p = obj as GValidatedPropEdit;

		if(p == null)
			return 1;

		// Returns 1 for any difference, so this supports equality checks only, not ordering; a
		// null Text on the argument throws.
		if(p.Text.Equals(Text) == false)
			return 1;

		return 0;
		}

	/// <summary>
	/// Clones the current object.
	/// NOTE: registered delegates are not cloned!
	/// </summary>
	/// <returns>A cloned object.</returns>
	public object Clone()
		{
		// Needs a public parameterless constructor on the runtime type; validators are not copied.
		object c = Activator.CreateInstance(GetType());
		((GValidatedPropEdit)c).IsNew = true;
		((GValidatedPropEdit)c).Text = this.Text;
		((GValidatedPropEdit)c).IsNew = false;
		return c;
		}

	/// <summary>
	/// Set value of object.
	/// </summary>
	/// <param name="newValue">New value.</param>
	/// <param name="propertyName">Not used.</param>
	public void SetValue(object newValue, string propertyName)
		{
		GValidatedPropEdit temp = newValue as GValidatedPropEdit;
		if(temp != null)
			{
			Text = temp.Text;
			// The Text setter already raised this notice when the text changed; this also raises
			// it when the text is equal.
			SetChanged("Text");
			}
		}

	/// <summary>
	/// Flags if this is a double value.
	/// </summary>
	[Browsable(false)]
	public bool IsCommonPropertyEqual
		{
		get
			{
			return commonPropertyEqual;
			}

		set
			{
			if(commonPropertyEqual == value)
				return;

			commonPropertyEqual = value;
			SetChanged("IsCommonPropertyEqual");
			}
		}

	/// <summary>
	/// Clones the validation events of this instance to another instance.
	/// </summary>
    /// <param name="oTargetObject">The object to clone the validation events.</param>
	public virtual void CloneValidationEvents(object oTargetObject)
		{
		GValidatedPropEdit p = oTargetObject as GValidatedPropEdit;
		if(p == null) return;

		if(onAcceptValueHandler != null)
			foreach(Delegate d in onAcceptValueHandler.GetInvocationList())
				if(d is AcceptValueHandler)
					p.RegisterOnAcceptValue((AcceptValueHandler)d);
		}

    /// <summary>
    /// Get if this property signalizes an error because of an invalid input or conversion.
    /// </summary>
    [Browsable(false)]
    public bool HasError => hasError;

    /// <summary>
    /// Called when user saves the presentation file.
    /// Modifications to properties shold be done in here only.
    /// </summary>
    [OnSerializing()]
	void BeforeSerializing(StreamingContext context)
		{
		if(hasError == true)
			{
			List<MessageData> errors = new List<MessageData>();
			Validate(text,ref errors);
			// The list is local and discarded; this call matters only for its side effect of
			// refreshing hasError before the HasError field is written out.
			errors.Clear();
			}
		}
/// <summary>
/// Validates the editable's text.
/// </summary>
/// <param name="text">Text to validate.</param>
/// <param name="errors">Other errors.</param>
/// <param name="propertyName">Property name associated with the error.</param>
/// <param name="objectName">Object name associated with the error.</param>
/// <param name="fileName">File name associated with the error.</param>
/// <param name="filePath">File path associated with the error.</param>
/// <returns>True of no errors have been found.</returns>
	public virtual bool Validate(string text, ref List<MessageData> errors, string propertyName = "", string objectName = "", string fileName = "", string filePath = "")
		{
		string errorString = "";

		try
			{
			//trigger validation delegate? Will be triggered by OnAcceptValue.
			if(OnAcceptValue(this) == false)
			{
				errorString = StringTable.InvalidGraphicObjectNameException_Text;
			}
		}
		catch(ThreadAbortException)
			{
			// Rethrown explicitly so the general catch structure never swallows a thread abort.
			throw;
			}
		catch(InvalidGraphicObjectNameException e)
			{
			errorString = e.Message;
			}

		if(string.IsNullOrEmpty(errorString) == false)
			{
			errors.Add(new MessageData(string.Format(StringTable.GeneralValidation_Error, errorString, objectName, propertyName), fileName));
			// Sets hasError so that the error is kept when the object is saved.
			hasError = true;
			return false;
	        }

		hasError = false;
		return true;
		}

	/// <summary>
	/// Disposes the object.
	/// </summary>
	protected override void Dispose( bool disposing )
		{
		// Guards against releasing twice and calling the base disposal more than once.
		if(isDisposed == true)
			return;

		if( disposing )
			{
			text = null;
			valueText = null;
			NewValue = null;
			}

		base.Dispose(disposing);
		isDisposed = true;
		}
	}
}
