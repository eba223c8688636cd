/*
 * Holds one serializable alarm-event filter entry, a header and a filter type string, and raises
 * change notifications for binding and undo. The Header and Type setters raise PropertyChanging
 * before the field is written, unless InUndoRedo is set, and raise PropertyChanged after it.
 * ShowTextBlock raises only PropertyChanged. iType converts Type to and from the AlarmFilter enum,
 * and deserialization replaces null fields with defaults. The register methods remove any handler
 * that has the same method before they add the new one.
 */
using System;
using System.Runtime.Serialization;
using System.ComponentModel;
using System.Printing;
using System.Windows;
using System.Windows.Media.Animation;
using System.Windows.Ink;
using System.Windows.Controls;
using System.Xaml;
using Kernel.Helpers;

namespace Graphics.Objects.Properties
{
	[DataContract(Name = "GAlarmEventFilterItem", Namespace = "Graphics.Objects.Properties")]
	public class GAlarmEventFilterItem : INotifyPropertyChanged, INotifyPropertyChanging, ICloneable, IDisposable, System.IComparable, Kernel.Helpers.ITooltip
	{
		[DataMember(Name = "Header")]
		string header = null;

		[DataMember(Name = "Type")]		
        string type = null;

        /// <summary>
        /// When true, the setters skip PropertyChanging but still raise PropertyChanged.
        /// </summary>
        bool inUndoRedo = false;

        System.Windows.Visibility showTextBlock = Visibility.Collapsed;
        [field: NonSerialized]
		public event PropertyChangedEventHandler PropertyChanged;
		[field: NonSerialized]
		public event PropertyChangingEventHandler PropertyChanging;

		private bool disposed = false;

        [Browsable(false)]
        public string TooltipGAlarmEventsFilter
        {
            get
            {
                return ConfigSuite.ProjectSettings.ProjectSettingsHandler.ShowTooltip
                    ? ConfigSuite.Internationalization.StringTable.PropertyGrid_Config_AlarmConfig_Filters
                    : null;
            }
        }

        public string Header
		{
			get { return header; }
			set
			{
				if (header != value)
				{
					if (!InUndoRedo)
						OnPropertyChanging("Header");

					header = value;
					OnPropertyChanged("Header");
				}
			}
		}

		public string Type
		{
			get { return type; }
			set
			{
				if (type != value)
				{
					if (!InUndoRedo)
						OnPropertyChanging("Type");
					type = value;
					OnPropertyChanged("Type");
				}
			}
		}

		public int iType
		{
			get
			{
				object type = null;
				// A Type that TryParse cannot read, such as null after Dispose, gives 0.
				if (!Enum.TryParse(typeof(Kernel.Helpers.AlarmFilter), Type, out type))
					return 0;

				return (int)type;
			}
			set
			{
				// Stores the member name, or the number as text when the value has no named
				// member, which the getter can parse back.
				Type = ((Kernel.Helpers.AlarmFilter)value).ToString();
			}
		}

		public System.Windows.Visibility ShowTextBlock
        {
            get { return showTextBlock; }
            set
            {
                if (showTextBlock != value)
                {                    
                    showTextBlock = value;                    
                    OnPropertyChanged("ShowTextBlock");
                }
            }
        }

        public void UpdateTooltip()
        {
            OnPropertyChanged("TooltipName");
        }

		public bool InUndoRedo
		{
			get { return inUndoRedo; }
			set
			{
				inUndoRedo = value;
			}
		}

		/// <summary>
		/// The data contract serializer does not run field initializers, so only the fields set
		/// here get non-default values.
		/// </summary>
		[OnDeserialized]
		void OnDeserialized(StreamingContext c)
		{
			if (null == header)
				header = "";

			if (null == type)
				type = "Group";
		}

		public void RegisterOnPropertyChanged(PropertyChangedEventHandler handler)
		{
			if (null == PropertyChanged)
			{
				PropertyChanged += handler;
				return;
			}

			// Matching is by Method alone, not by Target, so a handler with the same method bound
			// to a different object is also replaced. Registering the same handler twice therefore
			// leaves one subscription.
			Delegate[] ds = PropertyChanged.GetInvocationList();
			for (int i = 0; i < ds.Length; i++)
			{
				Delegate d = ds[i];
				if (d.Method == handler.Method)
					PropertyChanged -= (PropertyChangedEventHandler)d;
			}

			PropertyChanged += handler;
		}

		public void UnregisterOnPropertyChanged(PropertyChangedEventHandler handler)
		{
			if (null == PropertyChanged)
				return;

			// Every subscription with the same method is removed, not only the last one added.
			Delegate[] ds = PropertyChanged.GetInvocationList();
			for (int i = 0; i < ds.Length; i++)
			{
				Delegate d = ds[i];
				if (d.Method != handler.Method)
					continue;

				PropertyChanged -= (PropertyChangedEventHandler)d;
			}
		}

		public void RegisterOnPropertyChanging(PropertyChangingEventHandler handler)
		{
			if (null == PropertyChanging)
			{
				PropertyChanging += handler;
				return;
			}

			Delegate[] ds = PropertyChanging.GetInvocationList();
			for (int i = 0; i < ds.Length; i++)
			{
				Delegate d = ds[i];
				if (d.Method == handler.Method)
					PropertyChanging -= (PropertyChangingEventHandler)d;
			}

			PropertyChanging += handler;
		}

		public void UnregisterOnPropertyChanging(PropertyChangingEventHandler handler)
		{
			if (null == PropertyChanging)
				return;

			Delegate[] ds = PropertyChanging.GetInvocationList();
			for (int i = 0; i < ds.Length; i++)
			{
				Delegate d = ds[i];
				if (d.Method != handler.Method)
					continue;

				PropertyChanging -= (PropertyChangingEventHandler)d;
			}
		}

		public object Clone()
		{
			// Only Header and Type are copied. The new object has no subscribers yet, so its
			// setters raise events that reach no listener.
			GAlarmEventFilterItem gParam = new GAlarmEventFilterItem();
			gParam.Header = Header.Clone() as string;
			gParam.Type = Type.Clone() as string;

			return gParam;
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			// Guards against a second call, so Dispose can be called more than once.
			if (this.disposed)
				return;

			if (disposing)
			{
				header = null;
				type = null;
			}

			this.disposed = true;
		}

		public int CompareTo(object obj)
		{
			// Returns 0 only when Header and Type both match by string value. Any other case,
			// including null or another type, returns 1, so this tests equality and gives no
			// ordering.
			GAlarmEventFilterItem gOther = obj as GAlarmEventFilterItem;

			if (null != gOther)
			{
				if (gOther.Header == Header)
				{
					if (gOther.Type == Type)
						return 0;
				}
			}

			return 1;
		}

		private void OnPropertyChanging(string name)
		{
			// Copying the delegate to a local first means a handler removed between the null check
			// and the call cannot cause a null invocation.
			PropertyChangingEventHandler h = PropertyChanging;
			if (null != h)
				h(this, new PropertyChangingEventArgs(name));
		}

		private void OnPropertyChanged(string name)
		{
			PropertyChangedEventHandler h = PropertyChanged;
			if (null != h)
				h(this, new PropertyChangedEventArgs(name));
		}
	}
}
