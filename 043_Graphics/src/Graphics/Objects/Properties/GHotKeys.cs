/*
 * Holds a keyboard shortcut as a key name plus Alt, Ctrl and Shift flags, kept in two layers:
 * committed values that are serialized and reported through SetChanging/SetChanged, and display
 * copies edited from the UI. Writing a display value validates the whole display combination with
 * HotKeysValidationRules. A valid combination is pushed into the committed setters; an invalid one
 * is kept only as an error message exposed through IDataErrorInfo. InitializeDisplays seeds the
 * display copies, and its _init flag suppresses validation and notifications while it runs.
 * SetValue and CompareTo serve undo/redo and common-property comparison.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using WPFHelpers.Validation;
using System.Windows.Controls;
using System.Threading;
using System.Runtime.Serialization;
using Editors;
using ConfigSuite.ProjectSettings;
using ConfigSuite.Internationalization;
using System.Windows.Input;
using Kernel.Helpers;
using Kernel.Messages;

namespace Graphics.Objects.Properties
{
  /// <summary>
  /// Only the four committed fields and _hasError are data members; display copies, _init, _error
  /// and _displayedFile stay at their defaults after deserialization until InitializeDisplays runs.
  /// </summary>
  [DataContract(Name= "GHotKeys", Namespace = "Graphics.Objects.Properties")]
	public class GHotKeys : AbstractPropertyContainer, ICloneable, IComparable, IGraphicProperty, ICommonProperty, IDataErrorInfo, ITooltip
	{
		[DataMember(Name="HKKey")]
		string _hkKey;
		[DataMember(Name="HasAltMod")]
		bool _hasAltMod;
		[DataMember(Name="HasCtrlMod")]
		bool _hasCtrlMod;
		[DataMember(Name="HasShiftMod")]
		bool _hasShiftMod;
		/// <summary>
		/// True only inside InitializeDisplays; while set, display setters skip validation and
		/// change notifications.
		/// </summary>
		bool _init;
  	string _diplayHkKey;

		/// <summary>
		/// Display copies of the modifier flags; besides UI edits, the committed setters overwrite
		/// them so they match the committed values.
		/// </summary>
		bool _tempDisplayHasAltMod;
		bool _tempDisplayHasCtrlMod;
		bool _tempDisplayHasShiftMod;
		/// <summary>
		/// Used only to tag log messages from UpdateUndoRedoInformation as "HotKey_" plus this
		/// value.
		/// </summary>
		string _displayedFile;
		
		[Browsable(false)]
		public string TooltipHotKey
		{
      get
			{
				// Returns the localized hint only when tooltips are enabled in project settings,
				// null otherwise.
				if(ProjectSettingsHandler.ShowTooltip)
					return StringTable.PropertyGrid_HotKey;
				
				return null;
			}
		}
		
		bool _isCommonPropertyEqual;

		public GHotKeys()
		{
			_isCommonPropertyEqual = true;
		}
		
		public GHotKeys(KeyEventArgs e)
	  {
			_isCommonPropertyEqual = true;
	
			// When Alt is held, WPF reports Key.System and puts the real key in SystemKey, so the
			// name is taken from there.
			if (e.Key == System.Windows.Input.Key.System)
				_hkKey = e.SystemKey.ToString();
			else
				_hkKey = e.Key.ToString();
			
			// Key.PageDown shares its enum value with Key.Next, so ToString may not yield
			// "PageDown"; the name is set explicitly.
			if (e.Key == Key.PageDown)
				_hkKey = "PageDown";
				
			// Each flag is a bit test on the ModifierKeys flags; e.g. Ctrl+Shift gives
			// Control|Shift, so Ctrl and Shift are true and Alt false.
			_hasAltMod   = (e.KeyboardDevice.Modifiers & ModifierKeys.Alt) == ModifierKeys.Alt;
			_hasCtrlMod  = (e.KeyboardDevice.Modifiers & ModifierKeys.Control) == ModifierKeys.Control;
			_hasShiftMod = (e.KeyboardDevice.Modifiers & ModifierKeys.Shift) == ModifierKeys.Shift;
		}
		
		[Browsable(false)]
		[Editors.HideProperty]
		public bool HasAltMod
		{
			get {  return _hasAltMod; }
			set 
			{ 
				if(_hasAltMod != value)
				{
				  if(!InUndoRedo)
				  {
      		  // Outside undo/redo the display copy is rolled back to the old committed value so
      		  // both match when SetChanging runs. The field is written directly, so
      		  // UpdateUndoRedoInformation is not re-entered. Example: DisplayHasAltMod set true
      		  // while HasAltMod is false: validation passes, this setter resets the display to
      		  // false, raises SetChanging, stores true, and the check below brings the display
      		  // back to true.
      		  _tempDisplayHasAltMod = _hasAltMod;
						SetChanging("HasAltMod");
				  }
					
					_hasAltMod = value;
					
					// After the assignment the display copy always equals the committed value.
					if(_tempDisplayHasAltMod !=_hasAltMod)
						_tempDisplayHasAltMod = _hasAltMod;
					
					SetChanged("HasAltMod");
				}      			
			}
		}
		
		public bool DisplayHasAltMod
		{
			get {  return _tempDisplayHasAltMod; }
			set 
			{ 
				if(_tempDisplayHasAltMod != value)
				{
					_tempDisplayHasAltMod = value;
					// Validates the whole display combination, not just this flag; an invalid
					// combination leaves HasAltMod unchanged and only records the error.
					UpdateUndoRedoInformation();
					// DisplayHKKey is also notified because the indexer reports the combination's
					// error on that column.
					if(!_init)
					{
						SetChanged("DisplayHasAltMod");
						SetChanged("DisplayHKKey");
					}						
				}      		
			}
		}
		
		[Browsable(false)]
		[Editors.HideProperty]
		public bool HasCtrlMod
		{
			get {  return _hasCtrlMod; }
			set 
			{ 
				if(_hasCtrlMod != value)
				{
				  if(!InUndoRedo)
				  {
      			// Same rollback-then-sync pattern as HasAltMod.
      			_tempDisplayHasCtrlMod = _hasCtrlMod;
						SetChanging("HasCtrlMod");
				  }
					
					_hasCtrlMod = value;
					
					if(_tempDisplayHasCtrlMod !=_hasCtrlMod)
						_tempDisplayHasCtrlMod = _hasCtrlMod;
					
					SetChanged("HasCtrlMod");
				}      			
			}
		}
		
		public bool DisplayHasCtrlMod
		{
			get {  return _tempDisplayHasCtrlMod; }
			set 
			{ 
				if(_tempDisplayHasCtrlMod != value)
				{
					_tempDisplayHasCtrlMod = value;
					// Validates and, if valid, commits the full display combination.
					UpdateUndoRedoInformation();
					
					if(!_init)
					{
			      SetChanged("DisplayHasCtrlMod");
			      SetChanged("DisplayHKKey");
					}
				}      		
			}
		}

		[Browsable(false)]
		[Editors.HideProperty]
		public bool HasShiftMod
		{
			get {  return _hasShiftMod; }
			set 
			{ 
				if(_hasShiftMod != value)
				{
				 if(!InUndoRedo)
				 {
      		// Same rollback-then-sync pattern as HasAltMod.
      		_tempDisplayHasShiftMod = _hasShiftMod;
						SetChanging("HasShiftMod");
				 }
					
					_hasShiftMod = value;
					
					if(_tempDisplayHasShiftMod !=_hasShiftMod)
						_tempDisplayHasShiftMod = _hasShiftMod;
					
					SetChanged("HasShiftMod");
				}      			
			}
		}
		
		public bool DisplayHasShiftMod
		{
			get {  return _tempDisplayHasShiftMod; }
			set 
			{ 
				if(_tempDisplayHasShiftMod != value)
				{
					_tempDisplayHasShiftMod = value;
					UpdateUndoRedoInformation();
					
					if(!_init)
					{
			      SetChanged("DisplayHasShiftMod");
			      SetChanged("DisplayHKKey");
					}
				}      		
			}
		}

		[Browsable(false)]
		[Editors.HideProperty]
		public string HKKey
		{
			get 
			{  
				return _hkKey;
			}
			set 
			{ 
				if(_hkKey != value)
				{
					if(!InUndoRedo)
					{
      		  // Same rollback-then-sync pattern, applied to the key name.
      		  _diplayHkKey = _hkKey;
						SetChanging("HKKey");
					}
					
					_hkKey = value;
					
					if(_diplayHkKey !=_hkKey)
						_diplayHkKey = _hkKey;
					
					SetChanged("HKKey");

				}      			
			}
		}
		
		public string DisplayHKKey
		{
			get 
			{ 
	      return _diplayHkKey;
			}
			set 
			{ 
				if(_diplayHkKey != value)
				{
					_diplayHkKey = value;
					// The string comparison above means re-entering the same text triggers no
					// validation.
					UpdateUndoRedoInformation();
					if(!_init)
					{
	          SetChanged("DisplayHKKey");
					}
				}      			
			}
		}
		
		/// <summary>
		/// On failure stores and logs the message and returns without touching committed values; on
		/// success pushes each display value through its committed setter and clears the error.
		/// </summary>
		void UpdateUndoRedoInformation()
		{
			// Seeding from committed values needs no validation.
			if(_init)
				return;
			
			ValidationResult vr = new HotKeysValidationRules(DisplayHasAltMod, DisplayHasShiftMod, DisplayHasCtrlMod).Validate(DisplayHKKey, Thread.CurrentThread.CurrentCulture);
				
			if(!vr.IsValid)
			{
				_error = vr.ErrorContent.ToString();
				Logger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, new MessageData(_error, "HotKey_" + _displayedFile));
				return;
			}
			
			// Key first, then modifiers; each setter acts only when its value differs, so one
			// display edit can raise several committed changes.
			HKKey = _diplayHkKey;
			
			HasAltMod = _tempDisplayHasAltMod;
			HasCtrlMod = _tempDisplayHasCtrlMod;
			HasShiftMod = _tempDisplayHasShiftMod;
			
			_error = null;
		}
		
		public void InitializeDisplays(string file)
		{
			// Copies committed values into the display layer; _init suppresses validation and
			// notifications for these four assignments.
			_init = true;
			
			_displayedFile = file;
			
			DisplayHKKey = HKKey;
			DisplayHasAltMod = HasAltMod;
			DisplayHasCtrlMod = HasCtrlMod;
			DisplayHasShiftMod = HasShiftMod;
			
			_init = false;
		}

		/// <summary>
		/// Gets an error message indicating what is wrong with this object.
		/// </summary>
		public string Error
		{
			get { return _error; }
		}
		
		/// <summary>
		/// Only the DisplayHKKey column carries the error, so the key field shows the message for
		/// any invalid combination, including one caused by a modifier edit.
		/// </summary>
		public string this[string columnName]
		{
			get 
			{ 
				if(columnName == "DisplayHKKey" )
				{
					return _error;
				}
				
				return null;
			}
		}
		
		#region IGraphicProperty Membres R

		/// <summary>
		/// Copies only committed values; the clone's display copies follow through the committed
		/// setters.
		/// </summary>
		public object Clone()
		{
			GHotKeys currentHotKeys = new GHotKeys();
			currentHotKeys.HKKey = HKKey;
			currentHotKeys.HasAltMod = HasAltMod;
			currentHotKeys.HasCtrlMod = HasCtrlMod;
			currentHotKeys.HasShiftMod = HasShiftMod;
			
			return currentHotKeys;
		}
		
		/// <summary>
		/// An equality test rather than an ordering: 0 when key and all three flags match, 1
		/// otherwise, including for null or another type; never negative.
		/// </summary>
		public int CompareTo(Object obj)
		{
			GHotKeys currentProperty = obj as GHotKeys;
			
			if(currentProperty == null)
				return 1;
			
			if(currentProperty.HKKey != HKKey)
				return 1;

			if(currentProperty.HasAltMod != HasAltMod)
				return 1;

			if(currentProperty.HasCtrlMod != HasCtrlMod)
				return 1;
			
			if(currentProperty.HasShiftMod != HasShiftMod)
				return 1;
			
			return 0;
		}

		/// <summary>
		/// Undo & Redo: set the property with an old value
		/// Call its own Engine to raise event
		/// </summary>
		public void SetValue(object  newValue, string propertyName )
		{
			// Anything that is not a GHotKeys is ignored.
			GHotKeys currentValue = newValue as GHotKeys;
			
			if(currentValue == null)
				return;
			
			// A null or empty name restores every value, committed before display, then raises all
			// eight names again.
			if(propertyName == null || propertyName.Length == 0)
			{
				HKKey = currentValue.HKKey;
				DisplayHKKey = currentValue.DisplayHKKey;
				HasAltMod = currentValue.HasAltMod;
				DisplayHasAltMod = currentValue.DisplayHasAltMod;
				HasCtrlMod = currentValue.HasCtrlMod;
				DisplayHasCtrlMod = currentValue.DisplayHasCtrlMod;
				HasShiftMod = currentValue.HasShiftMod;
				DisplayHasShiftMod = currentValue.DisplayHasShiftMod;
				
				SetChanged("HKKey");
				SetChanged("DisplayHKKey");
				SetChanged("HasAltMod");
				SetChanged("DisplayHasAltMod");
				SetChanged("HasCtrlMod");
				SetChanged("DisplayHasCtrlMod");
				SetChanged("HasShiftMod");
				SetChanged("DisplayHasShiftMod");
			}
			else if(propertyName == "HKKey")
			{
				// Each named branch restores one committed/display pair; any other name changes
				// nothing.
				HKKey = currentValue.HKKey;
				DisplayHKKey = currentValue.DisplayHKKey;
				SetChanged("HKKey");
			}
			else if(propertyName == "HasAltMod")
			{
				HasAltMod = currentValue.HasAltMod;
				
				DisplayHasAltMod = currentValue.DisplayHasAltMod;
				
				SetChanged("HasAltMod");
				SetChanged("DisplayHasAltMod");
			}
			else if(propertyName == "HasCtrlMod")
			{
				HasCtrlMod = currentValue.HasCtrlMod;
								
				DisplayHasCtrlMod = currentValue.DisplayHasCtrlMod;
				
				SetChanged("HasCtrlMod");
				SetChanged("DisplayHasCtrlMod");
			}
			else if(propertyName == "HasShiftMod")
			{
				HasShiftMod = currentValue.HasShiftMod;
				
				DisplayHasShiftMod = currentValue.DisplayHasShiftMod;
				
				SetChanged("HasShiftMod");
				SetChanged("DisplayHasShiftMod");
			}
	    
		}
		
		#endregion

		#region ICommonProperty implementation
		[Browsable(false)]
		public bool IsCommonPropertyEqual
		{
			get {  return _isCommonPropertyEqual; }
			set 
			{ 
				if(_isCommonPropertyEqual != value)
				{
					// Notifies only on an actual change.
					_isCommonPropertyEqual = value;
					SetChanged("IsCommonPropertyEqual");
				}				
			}
		}
		
		public virtual void CloneValidationEvents(Object oTargetObject)
		{
		}
		#endregion
		
		public void UpdateTooltip()
		{
			// Raises a change for the name "TooltipName" so bindings re-read it.
			SetChanged("TooltipName");
		}
		
		/// <summary>
		/// Serialized, and set only by Validate.
		/// </summary>
		[DataMember(Name="HasError")]
		bool _hasError;
		[Browsable(false)]
		public bool HasError 
		{
			get { return _hasError; }
		}
		
		string _error;
		
	    /// <summary>
	    /// OnSerializing Method, called before serialization
	    /// </summary>
	    /// <param name="Context">Streaming context</param>
		  [OnSerializing()]
	    private void OnSerializing(StreamingContext Context)
		  {
				// Only an object flagged by Validate is re-validated before saving; the message
				// list is discarded, so the effect is refreshing _hasError and committing the
				// display values if they are now valid.
				if(!_hasError)
					return;
				
				List<MessageData> errors = new List<MessageData>();
				Validate("", ref errors, "", "", "", "");
				errors.Clear();
				errors = null;
	    }

			/// <summary>
			/// Same check as UpdateUndoRedoInformation but reports into the caller's list,
			/// formatted with object and property names and tagged with fileName, and sets
			/// _hasError. Returns true when invalid, and returns true at once while _init is set.
			/// </summary>
			public bool Validate(string text, ref List<MessageData> errors, string propertyName = "", string objectName = "", string fileName = "", string filePath = "")
			{
				if(_init)
					return true;
				
				ValidationResult vr;

				#region Key
					// Checks the display values; _error is not updated here.
					vr = new HotKeysValidationRules(DisplayHasAltMod, DisplayHasShiftMod, DisplayHasCtrlMod).Validate(DisplayHKKey, Thread.CurrentThread.CurrentCulture);
					
					if(vr.IsValid)
					{
						HKKey = _diplayHkKey;
						
						HasAltMod = _tempDisplayHasAltMod;
						HasCtrlMod = _tempDisplayHasCtrlMod;
						HasShiftMod = _tempDisplayHasShiftMod;
						_hasError = false;
					}
					else
					{
						errors.Add(new MessageData(string.Format(StringTable.GeneralValidation_Error, vr.ErrorContent.ToString(), objectName, propertyName), fileName));
						_hasError = true;
					}
					
				#endregion
				return HasError;
			}
			
			bool disposed;
			protected override void Dispose(bool disposing)
		  {
		  	// Repeated calls do nothing; the strings are cleared only when disposing, and the base
		  	// is reached once.
		  	if(disposed)
		  		return;
		  	
				if (disposing)
				{
				  _hkKey = null;
				  _diplayHkKey = null;
				}
		  	base.Dispose(disposing);
  			disposed = true;
		  }
	}
}
