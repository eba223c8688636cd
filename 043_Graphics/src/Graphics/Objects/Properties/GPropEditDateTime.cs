using ConfigSuite;
using ConfigSuite.Internationalization;
using Editors;
using Kernel;
using Kernel.Helpers;
using Kernel.Messages;
using Kernel.Properties;
using Kernel.Tag;
using Memento;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace Graphics.Objects.Properties
{
	/// <summary>
	/// Proprierty date and time to edit.
	/// </summary>
	public class GPropEditDateTime : AbstractPropertyContainer, ICloneable, IComparable, IGraphicProperty, ICommonProperty
	{
		#region Enums

		/// <summary>
		/// Possible states for start date and end date
		/// </summary>
		public enum Index
		{
			/// <summary>
			/// Fixed. Value from dialogbox
			/// </summary>
			Fixed,

			/// <summary>
			/// Value from tag
			/// </summary>
			Tag,

			/// <summary>
			/// Value from time now
			/// </summary>
			Now
		}

		#endregion Enums

		#region Fields

		private TimeSpan dateRelative;
		private bool isAbsolut;
		private bool isEnabled;


		/// <summary>
		/// Bool indicate wether dates are calculated during run time or not
		/// </summary>
		public bool isRunning;

		private DateTime? t1;
		private DateTime? t2;
		private Visibility isVisible;
		private bool isForward;
		private bool isForwardEnabled;
		private bool isBackward;
		private int indexStart;
		private string tagNameStartDate;
		private int indexEnd;
		private string tagNameEndDate;
		private bool isCommonPropertyEqual;

		[System.Runtime.Serialization.DataMember(Name = "HasError")]
		private bool hasError;

		#endregion Fields

		#region Properties

		/// <summary>
		/// Relative time between start and end date
		/// </summary>
		public TimeSpan DateRelative
		{
			get
			{
				return dateRelative;
			}
			set
			{
				if (dateRelative == value)
					return;

				// During undo/redo SetChanging is skipped, so replaying a value records no new
				// undo step; SetChanged still notifies.
				if (!InUndoRedo)
					SetChanging("DateRelative");
				dateRelative = value;
				SetChanged("DateRelative");
			}
		}

		/// <summary>
		/// True if date is calcuated with absolut value
		/// </summary>
		public bool IsAbsolut
		{
			get
			{
				return isAbsolut;
			}
			set
			{
				// There is no equality check here, so assigning the same value still records an
				// undo step and raises a change.
				if (!InUndoRedo)
					SetChanging("IsAbsolut");
				isAbsolut = value;
				SetChanged("IsAbsolut");
			}
		}

		/// <summary>
		/// True if prorperty is enables
		/// </summary>
		public bool IsEnabled
		{
			get
			{
				return isEnabled;
			}
			set
			{
				if (isEnabled == value)
					return;

				// This setter records no undo step and raises no change notification.
				isEnabled = value;
			}
		}

		/// <summary>
		/// Visibility of property
		/// </summary>
		public Visibility IsVisible
		{
			get
			{
				return isVisible;
			}
			set
			{
				if (isVisible == value)
					return;

				isVisible = value;
				SetChanged("IsVisible");
			}
		}

		/// <summary>
		/// Start date of event (only for history graphic elements)
		/// </summary>
		public virtual DateTime? StartDate
		{
			get
			{
				// Runtime values are computed only while isRunning; in the editor every getter
				// returns the stored fields unchanged.
				if (isRunning)
				{
					// In absolute mode with start set to Now, each read returns a fresh
					// DateTime.Now, so two reads rarely match. Fixed and Tag fall through to the
					// stored t1.
					if (isAbsolut == true)
					{
						if (indexStart == (int)Index.Now)
							return DateTime.Now;
					}
					else
					{
						if (isBackward)
						{
							// With a relative backward span and start set to Now, every read
							// overwrites t1 with the current time and forces forward off and
							// disabled. A read of StartDate therefore changes state and raises
							// change notifications.
							if (indexStart == (int)Index.Now)
							{
								t1 = DateTime.Now;
								IsForward = false;
								ForwardEnabled = false;
							}

							// The span runs backward from t1. Example: t1 10:00 and dateRelative
							// 2h give a start of 08:00.
							if (t1 == null)
								return null;
							else
								return t1.Value - dateRelative;
						}
					}
				}
				return t1;
			}
			set
			{
				if (t1 == value)
					return;

				if (!InUndoRedo)
					SetChanging("StartDate");
				t1 = value;
				SetChanged("StartDate");
			}
		}

		/// <summary>
		/// End date of event (only for history graphic elements)
		/// </summary>
		public virtual DateTime? EndDate
		{
			get
			{
				// In relative mode t1 is the anchor for both ends.
				if (isRunning && !isAbsolut)
				{
					// Forward span example: t1 10:00 plus 2h gives an end of 12:00. When not
					// forward, t1 itself is the end and StartDate supplies the earlier bound.
					if (isForward)
					{
						if (t1 == null)
							return null;
						else
							return t1.Value + dateRelative;
					}
					return t1;
				}
				else if (isRunning && isAbsolut && indexEnd == (int)Index.Now)
					return DateTime.Now;
				else
					return t2;
			}
			set
			{
				if (t2 == value)
					return;

				if (!InUndoRedo)
					SetChanging("EndDate");
				t2 = value;
				SetChanged("EndDate");
			}
		}

		/// <summary>
		/// True if date and time forward
		/// </summary>
		public bool IsForward
		{
			get
			{
				return isForward;
			}
			set
			{
				if (!InUndoRedo)
					SetChanging("IsForward");
				isForward = value;

				SetChanged("IsForward");
			}
		}

		/// <summary>
		/// Enabled property forward
		/// </summary>
		public bool ForwardEnabled
		{
			get
			{
				return isForwardEnabled;
			}
			set
			{
				// This raises a change on every assignment and never records undo.
				isForwardEnabled = value;
				SetChanged("ForwardEnabled");
			}
		}

		/// <summary>
		/// True if date and time backward
		/// </summary>
		public bool IsBackward
		{
			get
			{
				return isBackward;
			}
			set
			{
				if (!InUndoRedo)
					SetChanging("IsBackward");
				isBackward = value;
				SetChanged("IsBackward");
			}
		}

		/// <summary>
		/// Index combobox used for calculation of start date
		/// 0: Fixed date
		/// 1: From tag
		/// 2: Now
		/// </summary>
		public int IndexCBStart
		{
			get
			{
				return indexStart;
			}
			set
			{
				if (indexStart == value)
					return;

				if (!InUndoRedo)
					SetChanging("IndexCBStart");

				// A start of Now disables the forward option. This runs before indexStart is
				// stored and only when the index actually changes.
				ForwardEnabled = !(value == (int)Index.Now);

				indexStart = value;

				SetChanged("IndexCBStart");
			}
		}

		/// <summary>
		/// Tag name of start date
		/// </summary>
		public string TagNameStartDate
		{
			get
			{
				return tagNameStartDate;
			}
			set
			{
				if (tagNameStartDate == value)
					return;

				if (!InUndoRedo)
					SetChanging("TagNameStartDate");

				tagNameStartDate = value;

				SetChanged("TagNameStartDate");
			}
		}

		/// <summary>
		/// Index combobox used for calculation of end date
		/// 0: Fixed date
		/// 1: From tag
		/// 2: Now
		/// </summary>
		public int IndexCBEnd
		{
			get
			{
				return indexEnd;
			}
			set
			{
				if (indexEnd == value)
					return;

				if (!InUndoRedo)
					SetChanging("IndexCBEnd");

				indexEnd = value;

				SetChanged("IndexCBEnd");
			}
		}

		/// <summary>
		/// Tag name of end date
		/// </summary>
		public string TagNameEndDate
		{
			get
			{
				return tagNameEndDate;
			}
			set
			{
				if (tagNameEndDate == value)
					return;

				if (!InUndoRedo)
					SetChanging("TagNameEndDate");
				tagNameEndDate = value;

				SetChanged("TagNameEndDate");
			}
		}
		#endregion Properties

		#region Methods
		/// <summary>
		/// Clone the object
		/// </summary>
		/// <returns></returns>
		public object Clone()
		{
			// A new instance starts absolute, enabled, with index 0 and both dates set to the
			// creation time.
			GPropEditDateTime prop = new GPropEditDateTime();

			prop.IsAbsolut = IsAbsolut;
			prop.IsBackward = IsBackward;
			prop.IsForward = IsForward;
			prop.IsEnabled = IsEnabled;

			// Dates are read through the getters, so cloning a running instance copies the
			// computed dates rather than t1 and t2.
			prop.StartDate = StartDate;
			prop.EndDate = EndDate;

			prop.DateRelative = DateRelative;

			// Copying a start index of Now goes through the setter, which also clears
			// ForwardEnabled on the clone.
			prop.IndexCBStart = IndexCBStart;
			prop.IndexCBEnd = IndexCBEnd;

			prop.TagNameStartDate = TagNameStartDate;
			prop.TagNameEndDate = TagNameEndDate;

			prop.IsEnabled = IsEnabled;

			return prop;
		}

		/// <summary>
		/// CompareTo interface
		/// </summary>
		/// <param name="obj"></param>
		/// <returns></returns>
		public int CompareTo(object obj)
		{
			// The result is only 0 (equal) or 1 (different or not this type); it is not an
			// ordering.
			GPropEditDateTime prop = obj as GPropEditDateTime;

			if (prop == null)
				return 1;
			else
			{
				if (IsAbsolut != prop.IsAbsolut ||
				    IsBackward != prop.IsBackward ||
				    IsForward != prop.IsForward ||
				    IsEnabled != prop.IsEnabled)
					return 1;

				// The dates compared come from the getters, so running instances using Now can
				// compare unequal between calls.
				DateTime? startdate2 = prop.StartDate;
				DateTime? startdate = StartDate;

				// Two null dates count as equal; null against a value counts as different.
				if ((startdate.HasValue != startdate2.HasValue) ||
				    (startdate.HasValue && (startdate.GetValueOrDefault() != startdate2.GetValueOrDefault())))
				{
					return 1;
				}

				DateTime? enddat2 = prop.EndDate;
				DateTime? enddate = EndDate;

				if ((enddate.HasValue != enddat2.HasValue) ||
				    (enddate.HasValue && (enddate.GetValueOrDefault() != enddat2.GetValueOrDefault())))
				{
					return 1;
				}

				if (prop.DateRelative != DateRelative)
					return 1;

				if (IndexCBStart != prop.IndexCBStart ||
				    IndexCBEnd != prop.IndexCBEnd ||
				    TagNameStartDate != prop.TagNameStartDate ||
				    TagNameEndDate != prop.TagNameEndDate)
					return 1;
			}
			return 0;
		}

		/// <summary>
		/// SetValue interface
		/// </summary>
		/// <param name="newValue"></param>
		/// <param name="propertyName"></param>
		public void SetValue(object newValue, string propertyName)
		{
			GPropEditDateTime prop = newValue as GPropEditDateTime;

			// A null or wrong-type source leaves this instance unchanged.
			if (prop == null)
				return;

			switch (propertyName)
			{
				// A null or empty name copies the whole group of listed properties. Names not
				// listed are ignored.
				case null:
				case "":
					IsAbsolut = prop.IsAbsolut;
					IsBackward = prop.IsBackward;
					IsForward = prop.IsForward;
					IsEnabled = prop.IsEnabled;
					StartDate = prop.StartDate;
					EndDate = prop.EndDate;
					DateRelative = prop.DateRelative;
					IndexCBStart = prop.IndexCBStart;
					IndexCBEnd = prop.IndexCBEnd;
					TagNameStartDate = prop.TagNameStartDate;
					TagNameEndDate = prop.TagNameEndDate;
					break;

				case "EndDate":
					EndDate = prop.EndDate;
					break;

				case "DateRelative":
					DateRelative = prop.DateRelative;
					break;

				case "StartDate":
					StartDate = prop.StartDate;
					break;

				case "IsForward":
					IsForward = prop.IsForward;
					break;

				case "IsAbsolut":
					IsAbsolut = prop.IsAbsolut;
					break;

				case "IsEnabled":
					IsEnabled = prop.IsEnabled;
					break;

				case "IsBackward":
					IsBackward = prop.IsBackward;
					break;

				case "IndexCBEnd":
					IndexCBEnd = prop.IndexCBEnd;
					break;

				case "IndexCBStart":
					IndexCBStart = prop.IndexCBStart;
					break;

				case "ForwardEnabled":
					ForwardEnabled = prop.ForwardEnabled;
					break;

				case "TagNameEndDate":
					TagNameEndDate = prop.TagNameEndDate;
					break;

				case "TagNameStartDate":
					TagNameStartDate = prop.TagNameStartDate;
					break;
			}
		}

		/// <summary>
		/// True if common properties equal
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public bool IsCommonPropertyEqual
		{
			get
			{
				return isCommonPropertyEqual;
			}
			set
			{
				if (isCommonPropertyEqual == value)
					return;

				isCommonPropertyEqual = value;
				SetChanged("IsCommonPropertyEqual");
			}
		}

		/// <summary>
		/// Override for special event handling when cloning properties
		/// </summary>
		/// <param name="oTargetObject"></param>
		public virtual void CloneValidationEvents(object oTargetObject)
		{
		}

		#endregion Methods

		#region Serialization

		[System.Runtime.Serialization.OnSerializing]
		private void OnSerializing(System.Runtime.Serialization.StreamingContext ctx)
		{
			// The check re-runs only when an error was flagged before. The messages are discarded;
			// only the hasError side effect matters here.
			if (!hasError)
				return;

			var errorBefore = new List<MessageData>();
			Validate("", ref errorBefore, "", "");
			errorBefore.Clear();
		}

		#endregion Serialization


		/// <summary>
		/// True if items has a error
		/// </summary>
		[System.ComponentModel.Browsable(false)] public bool HasError => hasError;

		/// <summary>
		/// Called by framework
		/// </summary>
		/// <param name="text">Valeur</param>
		/// <param name="errors">Liste des erreurs</param>
		/// <param name="propertyName">Nom de la propriété</param>
		/// <param name="objectName">Nom de l'objet</param>
		/// <param name="fileName">Nom du fichier</param>
		/// <param name="filePath">Chemin du fichier</param>
		public virtual bool Validate(string text, ref List<MessageData> errors, string propertyName = "",
			string objectName = "",
			string fileName = "",
			string filePath = "")
		{
			TagEnumerator te = null;
			hasError = false;

			if (IndexCBEnd == 1 && !string.IsNullOrEmpty(TagNameEndDate))
			{
				// All '@' characters are stripped and a single one is prefixed, so "@@A" and "A"
				// are both checked as "@A".
				te = new TagEnumerator("@" + TagNameEndDate.Replace("@", ""));

				while (te.MoveNext())
				{
					// Stops at the first tag string whose error code is not A_L_OK, so at most one
					// message is added per call.
					if (te.Current != null && te.Current.ErrorCode.Key != EnumTagStringErrors.NoError)
					{
						errors.Add(new MessageData(
							string.Format(StringTable.GeneralValidation_Error,
								string.Format("{0} - {1}", te.Current.ErrorCode.Key, te.Current.ErrorCode.Value),
								objectName, propertyName),
							fileName));
						// hasError is set here and cleared at the start of the next Validate call.
						hasError = true;
						te.Dispose();
						return !hasError;
					}
				}

				te.Dispose();
				te = null;
			}

			// The start tag is checked only when a name is present.
			if (IndexCBStart == 1 && !string.IsNullOrEmpty(TagNameStartDate))
			{
				te = new TagEnumerator("@" + TagNameStartDate.Replace("@", ""));
				while (te.MoveNext())
				{
					if (te.Current != null && te.Current.ErrorCode.Key != EnumTagStringErrors.NoError)
					{
						errors.Add(new MessageData(
							string.Format(StringTable.GeneralValidation_Error,
								string.Format("{0} - {1}", te.Current.ErrorCode.Key, te.Current.ErrorCode.Value),
								objectName, propertyName),
							fileName));
						hasError = true;
						te.Dispose();
						return !hasError;
					}
				}

				te.Dispose();
				te = null;
			}

			// Returns true when both tags are valid in this call.
			return !hasError;
		}


		/// <summary>
		/// Overriden for dispose elements
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Fields are cleared only on the first call; later calls still reach the base Dispose.
			if (!disposed)
			{
				if (disposing)
				{
					// Dispose managed resources.
					t1 = null;
					t2 = null;
				}
				tagNameEndDate = null;
				tagNameStartDate = null;
			}

			// Call base class implementation.
			base.Dispose(disposing);
			// disposed is set after the base call, so the base Dispose runs before this flag
			// changes.
			disposed = true;
		}

		#region Constructor
		/// <summary>
		/// Constructor for the class 
		/// </summary>
		public GPropEditDateTime()
		{
			// Defaults are absolute mode, enabled, both ends Fixed (index 0) and both dates set to
			// the construction time.
			isAbsolut = true;
			isEnabled = true;

			t1 = DateTime.Now;
			t2 = DateTime.Now;
			isForwardEnabled = true;
			isCommonPropertyEqual = true;
		}

		#region dispose properties

		private bool disposed;


		#endregion
		#endregion
	}
}
