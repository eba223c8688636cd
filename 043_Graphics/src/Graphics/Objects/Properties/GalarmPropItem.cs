using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Runtime.Serialization;
using System.Text;
using System.Windows;
using System.IO;
using Kernel;
using Kernel.Alarm;
using ConfigSuite.Internationalization;

namespace Graphics.Objects.Properties
{
	#region Class GAlarmPropItem
	/// <summary>
	/// One column of the alarm list. path_item is the key into GAlarmPropEdit.AlarmTypesPaths and
	/// is kept upper case with no spaces so that lookups and the switch in GetWebPath match.
	/// </summary>
	[DataContract(Name = "GAlarmPropItem")]
	public class GAlarmPropItem : ICloneable, IComparable, INotifyPropertyChanged, INotifyPropertyChanging, IDisposable
	{
		/// <summary>
		/// This field is used to store the Path of the Current Alarm Property Item.
		/// It is a unique identifier;
		/// </summary>
		[DataMember(Name = "Path")]
		private string path_item;
		/// <summary>
		/// This field is used to store the Header of the Current Alarm Property Item,
		/// that is the opposite of the Path field. The Path should indetify the unique instance on the system.
		/// This field can be edited by the used. This is the text that will be visualized on the Displays.
		/// </summary>
		[DataMember(Name = "Header")]
		private string header_item;
		/// <summary>
		/// This field is used to store the Width of the Current Alarm Property Item,
		/// that is the visible size on the Alarm Show.
		/// </summary>
		[DataMember(Name = "Width")]
		private int width_item = 40;
		/// <summary>
		/// This field is used to store the HorizontalAlignment of the Current Alarm Property Item,
		/// that is the text align on the grid cell of AlarmShow.
		/// It could to be: Left = 0, Center = 1 or Right = 2.
		/// </summary>
		[DataMember(Name = "Alignment")]
		private int align_item;
		/// <summary>
		/// This value indicates the type of alarm currently selected by the User.
		/// Four possible values:
		/// Online, History, Event or EventAndHistory.
		/// </summary>
		[DataMember(Name = "Type")]
		private AlarmTypes type_item;
		/// <summary>
		/// Flag that indicates if the current instance is in Undoing or Redoing Process.
		/// </summary>
		private bool inundoredo;
		/// <summary>
		/// This event is used to detect changes on GObject or GObject collection.
		/// </summary>
		private PropertyChangedEventHandler propertyChanged;
		/// <summary>
		/// This event is used to detect changing on GObject or GObject collection.
		/// </summary>
		private PropertyChangingEventHandler propertyChanging;
		/// <summary>
		/// Flag that indicates if the current instance was disposed.
		/// </summary>
		private bool disposed;
		/// <summary>
		/// Property Descriptor of the Current Alarm Property Item.
		/// </summary>
		public PropertyDescriptor Prop
		{
			// Looks up the descriptor by upper-casing each property name and comparing it with
			// path_item. Only Browsable properties of the interface for the current Type are
			// searched.
			get
			{
				PropertyDescriptorCollection col = new PropertyDescriptorCollection(null);
				// Any Type outside the four cases leaves the collection empty, so the getter
				// returns null.
				switch (Type)
				{
					
					case AlarmTypes.Online:
					case AlarmTypes.History:
						col = TypeDescriptor.GetProperties(typeof(IAlarm), new Attribute[] { BrowsableAttribute.Yes }); //limiting only the intelligent access properties, not the full object
						break;
					case AlarmTypes.Event:
						col = TypeDescriptor.GetProperties(typeof(IUserEvent), new Attribute[] { BrowsableAttribute.Yes }); //limiting only the intelligent access properties, not the full object
						break;
					case AlarmTypes.EventAndHistory:
						col = TypeDescriptor.GetProperties(typeof(IAlarmEvent), new Attribute[] { BrowsableAttribute.Yes }); //limiting only the intelligent access properties, not the full object
						break;
					
				}

				for (int i = 0; i < col.Count; i++)
					if (col[i].Name.ToUpper() == path_item)
						return col[i];

				// Also reached when no property name matches path_item.
				return null;
			}
		}

		public GAlarmPropItem()
		{
			path_item = "";
			header_item = "";
		}

		/// <summary>
		/// Constructor that initialize all internal variables with values.
		/// </summary>
		/// <param name="path">The specific path of the property</param>
		/// <param name="type">The type of alarm of the property</param>
		public GAlarmPropItem(string path, AlarmTypes type)
		{
		    // These defaults are set first so the fields have values even if a later step throws.
		    path_item = "";
		    header_item = "";
		    width_item = 40; 
  
			// Normalises the key: " Tag Name " becomes "TAGNAME". A null path throws here.
			path_item = path.Replace(" ", "").ToUpper();

			// A known key takes its header from the table. Otherwise the resource is looked up
			// with the raw, unnormalised path, and the header is null if no resource exists.
			if (GAlarmPropEdit.AlarmTypesPaths.ContainsKey(path_item))
				header_item = GAlarmPropEdit.AlarmTypesPaths[path_item];
			else
				header_item = StringTable.ResourceManager.GetString("DisplayName_Alarm" + path);
		    
			align_item = 0;
			
			type_item = type;
		}

		/// <summary>
		/// This property indicates if the object was changed by undo or redo operations.
		/// Undo or redo operations shouldn't be recorded on the undo and redo list.
		/// </summary>
		public bool InUndoRedo
		{
			get { return inundoredo; }
			set { inundoredo = value; }
		}

		/// <summary>
		/// This property store the pathname of the clicked item.
		/// This property is the unique instance identifier.
		/// </summary>
		public string Path
		{
			// Returns the display name from the table, not the stored key. A key missing from the
			// table throws KeyNotFoundException.
			get { return GAlarmPropEdit.AlarmTypesPaths[path_item]; }

			// Stores the value exactly as given, with no normalisation and no notification. Clone
			// passes an already normalised key.
			set
			{
				path_item = value;
			}
		}

		/// <summary>
		/// Whether the column shows the commentary typed when the alarm is acknowledged.
		/// </summary>
		public bool HasCommentary
		{
			get { return path_item == "COMMENTARY"; }
		}

		/// <summary>
		/// Whether the column shows the time the alarm was acknowledged (the commentary's time).
		/// </summary>
		public bool HasTimestamp
		{
			get { return path_item == "ACKTIME"; }
		}

		/// <summary>
		/// This property store the header of the clicked item in the property dialog.
		/// </summary>
		public string Header
		{
			get
			{
				// A header that is empty or equal to the table's display name is treated as "not
				// customised", so the current table text is returned. Only a header the user
				// changed is returned as stored.
				if (GAlarmPropEdit.AlarmTypesPaths.ContainsKey(path_item) &&
					(GAlarmPropEdit.AlarmTypesPaths[path_item].Equals(header_item) || string.IsNullOrEmpty(header_item)))
					return GAlarmPropEdit.AlarmTypesPaths[path_item];

				return header_item ?? "";
			}

			set
			{
				// Assigning the same value raises no events, so no undo step is recorded.
				if (header_item != value)
				{
					// PropertyChanging is what records the undo step, so it is skipped while
					// undoing or redoing. PropertyChanged is always raised so that displays still
					// refresh.
					if (!InUndoRedo)
						this.SetChanging("Header");
					header_item = value;
					this.SetChanged("Header");
				}
			}
		}
		
		/// <summary>
		/// This property store the width of the current item.
		/// </summary>
		public int Width
		{
			get { return width_item; }

			set
			{
				if (width_item != value)
				{
					if (!InUndoRedo)
						this.SetChanging("Width");
					width_item = value;
					this.SetChanged("Width");
				}
			}
		}

		/// <summary>
		/// This property stores the type of the current alarm.
		/// </summary>
		public AlarmTypes Type
		{
			// Type has no change events and no undo step, unlike Header, Width and AlignIndex.
			get { return type_item; }
			set { type_item = value; }
		}

		/// <summary>
		/// This property store the horizontal align of the current item.
		/// </summary>
		public HorizontalAlignment HorizontalAlign
		{
			get
			{
				AlignTypes a;

				// Enum.ToObject accepts indexes that are not defined in AlignTypes. Those fall
				// through to Left.
				a = (AlignTypes)Enum.ToObject(typeof(AlignTypes), this.align_item);

				// Matches on either of two names per alignment, so both spellings of the enum
				// member names map the same way.
				if ((a.ToString() == "Right") || (a.ToString() == "Direita"))
					return HorizontalAlignment.Right;

				if ((a.ToString() == "Center") || (a.ToString() == "Centralizado"))
					return HorizontalAlignment.Center;

				return HorizontalAlignment.Left;
			}
		}

		/// <summary>
		/// Alignment as a lower-case HTML/CSS value. Any index outside Left, Center and Right gives
		/// "left".
		/// </summary>
		public string GetHtmlHorizontalAlign()
		{
			AlignTypes a = (AlignTypes)Enum.ToObject(typeof(AlignTypes), this.align_item);
			switch (a)
			{
				case AlignTypes.Left:
					return "left";
				case AlignTypes.Center:
					return "center";
				case AlignTypes.Right:
					return "right";
			}
			return "left";
		}


		/// <summary>
		/// This property return the horizontal align of the current object.
		/// </summary>
		public int AlignIndex
		{
			get { return align_item; }
			set
			{
				if (align_item != value)
				{
					if (!InUndoRedo)
						this.SetChanging("AlignIndex");
					align_item = value;
					this.SetChanged("AlignIndex");
				}
			}
		}
		
		#region Methods

		#region Object Members

		/// <summary>
		/// Compares only what the user can edit: Header, HorizontalAlign and Width. Path and Type
		/// are ignored. A null item throws.
		/// </summary>
		public bool IsEqual(GAlarmPropItem item)
		{
			if (this.Header != item.Header)
				return false;
			// Compares the resolved alignment, so two indexes that both resolve to Left count as
			// equal.
			if (this.HorizontalAlign != item.HorizontalAlign)
				return false;
			if (this.Width != item.Width)
				return false;

			return true;
		}
		
		/// <summary>
		/// This method translates the display name of the alarm path back to the alarm property name.
		/// </summary>
		/// <returns></returns>
		public string ParseAlarmProp()
		{
			// Path yields the display name, so it is mapped back here to the alarm property name.
			string parsedPath = this.Path;

			#region System.Runtime.Alarm
			if (parsedPath == StringTable.DisplayName_IAlarm_TagName)
				parsedPath = "Name";
			else if (parsedPath == StringTable.DisplayName_IAlarm_TagDescription)
				parsedPath = "Description";
			else if (parsedPath == StringTable.DisplayName_IAlarm_TagValue)
				parsedPath = "TagValue";
			else if (parsedPath == StringTable.DisplayName_Priority)
				parsedPath = "Priority";
			else if (parsedPath == StringTable.DisplayName_Message)
				parsedPath = "Message";
			else if (parsedPath == StringTable.DisplayName_IAlarm_StartTime)
				parsedPath = "StartTime";
			else if (parsedPath == StringTable.DisplayName_IAlarm_ReturnTime)
				parsedPath = "ReturnTime";
			else if (parsedPath == StringTable.DisplayName_IAlarm_AckTime)
				parsedPath = "AckTime";
			else if (parsedPath == StringTable.DisplayName_IAlarm_Type)
				parsedPath = "Type";
			else if (parsedPath == StringTable.DisplayName_IAlarm_Group)
				parsedPath = "Group";
			#endregion

			#region Kernel.Alarm.IUserEvent
			else if (parsedPath == StringTable.DisplayName_IUserEvent_EventTime)
				parsedPath = "EventTime";
			#endregion

			else if (parsedPath == StringTable.DisplayName_IAlarm_Commentary)
				parsedPath = "Commentary";

			// A display name with no match is returned unchanged.
			return parsedPath;
		}


		/// <summary>
		/// This method parses or translate the alarm path to a full word.
		/// </summary>
		/// <returns></returns>
		public string GetWebPath()
		{
			// Keys are the normalised upper-case form. An unknown key gives an empty string.
			switch (this.path_item)
			{
                case "TAGNAME":
                    return "Tag Name";
                case "TAGDESCRIPTION":
                    return "Tag Description";
                case "TAGVALUE":
                    return "Tag Value";
                case "STARTTIME":
                    return "Start Time";
                case "GROUP":
                    return "Group";
                case "MESSAGE":
                    return "Message";
                case "COMMENTARY":
                    return "Commentary";
                case "PRIORITY":
                    return "Priority";
                case "TYPE":
                    return "Type";
                case "RETURNTIME":
                    return "Return Time";
                case "ACKTIME":
                    return "Ack Time";
                case "EVENTTIME":
                    return "Event Time";
                default:
                    return "";
            }
		}

		/// <summary>
		/// Makes a clone of the current GAlarmPropItem.
		/// </summary>
		/// <returns>Returns a new GAlarmPropItem</returns>
		public object Clone()
		{
			// Activator keeps the runtime type, so a subclass clones as that subclass.
			var res = (GAlarmPropItem)Activator.CreateInstance(this.GetType());
			res.Path = this.path_item.Replace(" ", "").ToUpper();
			// Copies through the Header getter, so an uncustomised header is stored as the current
			// display text. The new instance has no subscribers, so no undo events fire.
			res.Header = this.Header;
			res.AlignIndex = this.AlignIndex;
			res.Width = this.Width;
			res.Type = this.Type;
			return res;
		}

		/// <summary>
		/// Compares two GAlarmPropItem, returning 1 for different, and "0" for equal.
		/// </summary>
		/// <param name="obj">Object to be compared.</param>
		/// <returns>Returns 1 if different and "0" if equal.</returns>
		public int CompareTo(object obj)
		{
			// Acts as an equality test, not an ordering: the result is only 0 (all fields equal)
			// or 1. Do not use it for sorting.
			GAlarmPropItem temp = obj as GAlarmPropItem;

			if (temp == null)
				return 1;
			// Path goes through the table lookup, so either item with an unknown key throws.
			if (temp.Path != this.Path)
				return 1;
			if (temp.Header != this.Header)
				return 1;
			if (temp.AlignIndex != this.AlignIndex)
				return 1;
			if (temp.Width != this.Width)
				return 1;
			if (temp.Type != this.Type)
				return 1;
			return 0;
		}

		#endregion

		#region INotifyPropertyChanged implementation

		/// <summary>
		/// Variable that stores a reference to the event that should be triggered when the status of objects must be updated.
		/// This is the default event manager...
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged
		{
			add
			{
				PropertyChangedEventHandler handler = this.propertyChanged;
				PropertyChangedEventHandler obj;

				// Lock-free add: the loop retries the compare-and-swap until no other thread has
				// replaced the delegate in between.
				do
				{
					obj = handler;
					handler = System.Threading.Interlocked.CompareExchange(ref this.propertyChanged, (PropertyChangedEventHandler)System.Delegate.Combine(obj, value), handler);
				}
				while (handler != obj);
			}

			remove
			{
				PropertyChangedEventHandler handler = this.propertyChanged;
				PropertyChangedEventHandler obj;

				// Same retry loop as in add, but it removes the handler.
				do
				{
					obj = handler;
					handler = System.Threading.Interlocked.CompareExchange(ref this.propertyChanged, (PropertyChangedEventHandler)System.Delegate.Remove(obj, value), handler);
				}
				while (handler != obj);
			}
		}

		protected void SetChanged(string name)
		{
			// Does nothing when there are no subscribers.
			if (this.propertyChanged != null)
				this.propertyChanged(this, new PropertyChangedEventArgs(name));
		}

		/// <summary>
		/// Register a handler to this Changed Event in a safely manner. This involves the checking down
		/// the method list to avoid the same method be included twice (or more) at the PropertyChanged Event.
		/// </summary>
		/// <param name="handler">The PropertyChangedEventHandler to be attached</param>
		public void RegisterOnPropertyChanged(PropertyChangedEventHandler handler)
		{

		    // While the application is being validated, no handler is attached at all.
		    if (Kernel.Logic.LogicalCompiler.ValidatingApplication)
		    {
                return;
		    } // end of if

		    if (this.propertyChanged != null)
		    {
				System.Delegate[] array = this.propertyChanged.GetInvocationList();
				for (int i = 0; i < array.Length; i++)
				{
					System.Delegate v = array[i];

					// Matches on Method and Target, so re-registering leaves exactly one entry for
					// that method on that object.
					if (v.Method == handler.Method && ReferenceEquals(v.Target, handler.Target))
					{
						this.propertyChanged -= (PropertyChangedEventHandler)v;
					}
				}
			} // end of if

		    // Added after the matching entries are removed, so calling this twice never doubles
		    // notifications.
		    this.propertyChanged += handler;
		} // end of method RegisterOnPropertyChanged

		/// <summary>
		/// Unregister a handler to this Changed Event in a safely manner. This involves the checking down the method
		/// list to be detached event if the method isn't the same that the handler passed but even points to it.
		/// </summary>
		/// <param name="handler">The PropertyChangedEvent to be detached.</param>
		public void UnregisterOnPropertyChanged(PropertyChangedEventHandler handler)
		{
			if (this.propertyChanged == null)
				return;

			System.Delegate[] array = this.propertyChanged.GetInvocationList();
			for (int i = 0; i < array.Length; i++)
			{
				System.Delegate v = array[i];

				// Removes every entry whose method and target match.
				if (v.Method == handler.Method && ReferenceEquals(v.Target, handler.Target))
				{
					this.propertyChanged -= (PropertyChangedEventHandler)v;
				}
			}
		}
		#endregion
		#region INotifyPropertyChanging implementation
		public event PropertyChangingEventHandler PropertyChanging
		{
			add
			{
				PropertyChangingEventHandler handler = this.propertyChanging;
				PropertyChangingEventHandler obj;

				do
				{
					obj = handler;
					// Same compare-and-swap retry as the PropertyChanged add.
					handler = System.Threading.Interlocked.CompareExchange(ref this.propertyChanging, (PropertyChangingEventHandler)System.Delegate.Combine(obj, value), handler);
				}
				while (handler != obj);
			}

			remove
			{
				PropertyChangingEventHandler handler = this.propertyChanging;
				PropertyChangingEventHandler obj;

				do
				{
					obj = handler;
					handler = System.Threading.Interlocked.CompareExchange(ref this.propertyChanging, (PropertyChangingEventHandler)System.Delegate.Remove(obj, value), handler);
				}
				while (handler != obj);
			}
		}

		/// <summary>
		/// Raised before a field changes, so a listener can capture the old value for undo.
		/// </summary>
		private void SetChanging(string name)
		{
			if (this.propertyChanging != null)
				this.propertyChanging(this, new PropertyChangingEventArgs(name));
		}

		/// <summary>
		/// Register a handler to this Changing Event in a safely manner. This involves the checking down
		/// the method list to avoid the same method be included twice (or more) at the PropertyChanging Event.
		/// </summary>
		/// <param name="handler">The PropertyChangingEventHandler to be attached</param>
		public void RegisterOnPropertyChanging(PropertyChangingEventHandler handler)
		{

		    // As with RegisterOnPropertyChanged, nothing is attached while the application is
		    // being validated.
		    if (Kernel.Logic.LogicalCompiler.ValidatingApplication)
		    {
                return;
		    } // end of if

		    if (this.propertyChanging != null)
		    {
				System.Delegate[] array = this.propertyChanging.GetInvocationList();
				for (int i = 0; i < array.Length; i++)
				{
					System.Delegate v = array[i];

					// Removes entries by method and target before the handler is added again.
					if (v.Method == handler.Method && ReferenceEquals(v.Target, handler.Target))
					{
						this.propertyChanging -= (PropertyChangingEventHandler)v;
					}
				}
			} // end of if

		    this.propertyChanging += handler;
		} // end of RegisterOnPropertyChanging

		/// <summary>
		/// Unregister a handler to this Changing Event in a safely manner. This involves the checking down the method
		/// list to be detached event if the method isn't the same that the handler passed but even points to it.
		/// </summary>
		/// <param name="handler">The PropertyChangingEvent to be detached.</param>
		public void UnregisterOnPropertyChanging(PropertyChangingEventHandler handler)
		{
			if (this.propertyChanging == null)
				return;

			System.Delegate[] array = this.propertyChanging.GetInvocationList();
			for (int i = 0; i < array.Length; i++)
			{
				System.Delegate v = array[i];

				// Removes every entry whose method and target match.
				if (v.Method == handler.Method && ReferenceEquals(v.Target, handler.Target))
				{
					this.propertyChanging -= (PropertyChangingEventHandler)v;
				}
			}
		}
		#endregion
		#region Serialization

		/// <summary>
		/// Data contract deserialization skips constructors, so the key is normalised here. A
		/// missing Path member leaves it null and this line throws.
		/// </summary>
		[OnDeserialized]
		public void Deserialized (StreamingContext context)
		{
			path_item = path_item.Replace(" ", "").ToUpper();
		}
		#endregion
		#region System.IDisposable Methods

		/// <summary>
		/// Releases unmanaged and - optionally - managed resources
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			// No finalizer is declared, so this only stops finalization a subclass might add.
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Releases unmanaged and - optionally - managed resources
		/// </summary>
		/// <param name="disposing"><c>true</c> to release both managed and unmanaged resources;
		/// <c>false</c> to release only unmanaged resources.</param>
		protected virtual void Dispose(bool disposing)
		{
			// A second call does nothing.
			if (!disposed)
			{
				if (disposing)
				{
					// After disposal Header returns "", and Path and Prop no longer find a key.
					path_item = null;
					header_item = null;
				}

				disposed = true;
			}
		}
		#endregion
		#endregion
	}
	#endregion
}
