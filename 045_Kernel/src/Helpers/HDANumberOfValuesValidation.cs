/*
 * Holds a nullable integer that an optional subscriber vets before it is stored, and reports that
 * subscriber's rejection through IDataErrorInfo for binding validation. Setting Value asks the
 * AcceptNumberOfValuesEvent handler for a verdict and error text, then stores any differing value
 * even if rejected, raising PropertyChanging only when accepted and not in undo/redo, then
 * PropertyChanged. The indexer returns the stored error for "Value" while the last verdict is a
 * rejection.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;

namespace Kernel.Helpers
{
	#region ·     HDA number of values validation           ·

	[DataContract(Name = "HDANumberOfValuesValidation", Namespace = "Kernel.Helpers")]
	public class HDANumberOfValuesValidation : IDataErrorInfo

	{
		#region ·     Delegates and Callback Rules             ·
		public delegate bool AcceptNumberOfValuesHandler(HDANumberOfValuesValidation property, int? newValue, ref string m_sError, string tagName);
		#endregion

		#region ·     Fields                                   ·

		/// <summary>
		/// Verdict of the last check; false until Value is first set, so the first assignment is
		/// always checked.
		/// </summary>
		private bool acceptChanged = false;

		/// <summary>
		/// Error string.
		/// </summary>
		private string m_sError;

		/// <summary>
		/// Only the value is serialized; the verdict, error text and tag name are not.
		/// </summary>
		[DataMember(Name = "Value")]
		private int? nullableIntegerValue = null;

		private bool inUndoRedo = false;

		private string tagName = null;
		#endregion

		#region ·     Events                                   ·

		public event AcceptNumberOfValuesHandler AcceptNumberOfValuesEvent;

		public event PropertyChangedEventHandler PropertyChanged;

		#endregion Events
		#region ·     Construction and Initializing            ·

		public HDANumberOfValuesValidation() : base()
		{

		}

		#endregion

		#region      Properties                              ·
		public string TagName
		{
			get { return tagName; }
			set { tagName = value; }
		}

		public virtual int? Value
		{
			get { return this.nullableIntegerValue; }
			set
			{
				// Runs for a new value, or again for the same value after a rejection, so a
				// retried value is checked once more.
				if (this.nullableIntegerValue != value || !this.acceptChanged)
				{
					// Stays true when there is no handler or when the handler throws.
					this.acceptChanged = true;

					// The user defined accept value check.
					if (AcceptNumberOfValuesEvent != null)
					{
						try
						{
							// The handler may write its error text into m_sError through the ref
							// parameter.
							this.acceptChanged = AcceptNumberOfValuesEvent(this, value, ref this.m_sError, this.TagName);
						}
						catch (Exception)
						{
							// do nothing
						}
					}
				}

				if (this.nullableIntegerValue != value)
				{
					// A rejected value is still stored below, but without PropertyChanging.
					if (this.acceptChanged && !this.InUndoRedo)
					{
						this.SetChanging("Value");
					}

					this.nullableIntegerValue = value;
					this.SetChanged("Value");
				}
			}
		}

		public bool InUndoRedo
		{
			get { return inUndoRedo; }
			set { inUndoRedo = value; }
		}

		public bool AcceptValue
		{
			get
			{
				return this.acceptChanged;
			}
		}

		public string Error
		{
			get { return null; }
		}

		public string this[string columnName]
		{
			get
			{
				string result = null;

				switch (columnName)
				{
					case "Value":
						if (this.AcceptNumberOfValuesEvent != null)
						{
							try
							{
								// Error text is reported only after a rejection.
								if (!this.acceptChanged)
								{
									result = this.m_sError;
								}
							}
							catch (Exception ex)
							{
								result = ex.Message;
							}
						}
						break;
				}
				// An empty string tells the binding there is no error.
				return result ?? "";
			}
		}

		#endregion Properties


		#region ·     protected methods                                            ·

		public void SetChanged(string name)
		{
			if (this.PropertyChanged != null)
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(name));
			}
		}

		public event PropertyChangingEventHandler PropertyChanging;

		protected void SetChanging(string name)
		{
			if (this.PropertyChanging != null)
			{
				this.PropertyChanging(this, new PropertyChangingEventArgs(name));
			}
		}
		#endregion
	}
	#endregion
}
