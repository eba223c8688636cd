/*
 * Links one property of a control type, found by reflection, to a tag name, and persists that link
 * through data contract serialization. The constructor records the type, assembly and property
 * names as strings. After deserialization those strings are used to load the assembly again and
 * recover the Type and PropertyInfo. Validate checks the tag through TagEnumerator and sets the
 * error flag, which the serializing hook re-checks. Subscribe looks up the tag's property and
 * attaches an engine event to it.
 */
using ConfigSuite.Internationalization;
using Kernel.Engine;
using Kernel.Logic;
using Kernel.Messages;
using Kernel.Tag;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;

namespace Graphics.Dialogs.Controls
{
	/// <summary>
	/// Only fields marked DataMember are persisted, so _propertyInfo, _type, _event and _isSelected
	/// are empty after deserialization until DataMemberDeserialize rebuilds the reflection fields.
	/// </summary>
	[DataContract(Name = "PropertiesConfiguration", Namespace = "Graphics.Dialogs.Controls")]
	public class PropertiesConfiguration : ICloneable,
	System.ComponentModel.INotifyPropertyChanged, IComparable, IDisposable
	{
		private PropertyInfo _propertyInfo;

		private Type _type;

		[DataMember(Name="AssemblyName")]
		private string _assemblyName;

		[DataMember(Name="AssemblyPath")]
		private string _assemblyPath;

		[DataMember(Name="IsBrowseable")]
		private bool _isBrowseable;

		[DataMember(Name="TypeName")]
		private string _typeName;

		[DataMember(Name="PropertyName")]
		private string _propertyName;

		[DataMember(Name="PropTag")]
		private string _propTag;

		[DataMember(Name="PropertyType")]
		private string _propertyType;

		/// <summary>
		/// Holds the event made by Subscribe when activating, so a later call with activate false
		/// passes the same event back to the tag property.
		/// </summary>
		private IEvent _event;

		private bool _isSelected;

		/// <summary>
		/// Property changed event.
		/// </summary>
		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

		[DataMember(Name="HasError")]
		private bool _hasError;

		/// <summary>
		/// Used to detect redundant calls.
		/// </summary>
		private bool _disposed = false;

		public PropertiesConfiguration()
		{
		}

		/// <summary>
		/// Both tipo and info are dereferenced at once, so neither may be null.
		/// </summary>
		public PropertiesConfiguration(Type tipo, PropertyInfo info,
			bool isbrowseable, string assemblyPath)
		{
			this.PropertyInfo = info;
			this.Type = tipo;

			this.TypeName = tipo.FullName;
			this.AssemblyName = tipo.Assembly.FullName;
			this.PropertyName = info.Name;
			// Only the short type name is kept, for example "Int32" rather than "System.Int32".
			this.PropertyType = info.PropertyType.Name;
			this.IsBrowseable = isbrowseable;
			this.AssemblyPath = assemblyPath;
		}

		public PropertyInfo PropertyInfo
		{
			get { return this._propertyInfo; }
			private set { this._propertyInfo = value; }
		}

		public string PropertyName
		{
			get { return this._propertyName; }
			private set { this._propertyName = value; }
		}

		public string PropertyType
		{
			get { return this._propertyType; }
			set
			{
				if (this._propertyType == value) return;
				this._propertyType = value;
			}
		}

		public string PropertyTag
		{
			get { return this._propTag; }
			set
			{
				if (this._propTag == value) return;
				this._propTag = value;
			}
		}

		private string TypeName
		{
			get { return this._typeName; }
			set { this._typeName = value; }
		}

		private string AssemblyName
		{
			get { return this._assemblyName; }
			set { this._assemblyName = value; }
		}

		public string AssemblyPath
		{
			get
			{
				string newPath = null;

				// When the stored path is empty, or the file exists, it is returned as is.
				// Otherwise the same file name is tried under NetControlPath, and if found there
				// the stored path is overwritten. For example, a missing "C:\old\Ctl.dll" becomes
				// NetControlPath\Ctl.dll when that file exists.
				return string.IsNullOrEmpty(this._assemblyPath) ? this._assemblyPath :
					((System.IO.File.Exists(this._assemblyPath) ? this._assemblyPath : ((System.IO.File.Exists(newPath = System.IO.Path.Combine(Kernel.Helpers.Paths.NetControlPath, System.IO.Path.GetFileName(this._assemblyPath)))) ? (this._assemblyPath = newPath) : this._assemblyPath)));
			}
			set
			{
				if (this._assemblyPath == value) return;
				this._assemblyPath = value;
			}
		}

		private Type Type
		{
			get { return this._type; }
			set { this._type = value; }
		}

		public bool IsSelected
		{
			get { return this._isSelected; }
			set
			{
				this._isSelected = value;
				// Raises PropertyChanged on every assignment, even when the value is unchanged.
				this.SetChanged(@"IsSelected");
			}
		}

		public bool IsConstant
		{
			get
			{
				if (this.PropertyTag == null) return false;

				// The tag is upper-cased and loses one leading '@' before lookup, so "@Tank1" is
				// looked up as "TANK1". A tag the tag manager cannot find counts as constant.
				string tagName = this.PropertyTag.ToUpper();

				if (tagName.StartsWith('@'.ToString()))
				{
					tagName = tagName.Substring(1);
				}

				return (Kernel.Tag.ViewerTagManager.GetTagProperty(tagName, 0, true) == null) ? true : false;
			}
		}

		private bool IsBrowseable
		{
			get { return this._isBrowseable; }
			set
			{
				if (this._isBrowseable == value) return;
				this._isBrowseable = value;
			}
		}

		[OnSerializing()]
		private void DataMemberSerialize(StreamingContext c)
		{
			// Validation runs again only if the last result was an error, so the serialized
			// HasError reflects the tag's current state. The collected messages are thrown away.
			if (!this._hasError) return;

			List<MessageData> dt = new List<MessageData>();
			this.Validate(@"", ref dt, @"", @"", @"");

			dt.Clear();

			dt = null;
		}

		[OnDeserialized()]
		private void DataMemberDeserialize(StreamingContext c)
		{
			Assembly assembly = null;
			Type tipo = null;
			byte[] assemblyCode = null;

			// With neither a path nor a name there is nothing to load, and Type and PropertyInfo
			// stay null.
			if (string.IsNullOrEmpty(this._assemblyPath) && string.IsNullOrEmpty(this._assemblyName)) return;

			// Non-browseable types are loaded by assembly display name. Browseable ones first
			// reuse an assembly that is already loaded, then load by name when there is no path,
			// and otherwise load the raw bytes of the file.
			if (!this.IsBrowseable)
			{
				assembly = Assembly.Load(this._assemblyName);
			}
			else if (LogicalHelper.IsAssemblyLoaded(this._assemblyName))
			{
				if (!string.IsNullOrEmpty(this._assemblyName))
				{
					assembly = LogicalHelper.GetLoadedAssembly(this._assemblyName);
				}
			}
			else if (string.IsNullOrEmpty(this.AssemblyPath))
			{
				assembly = Assembly.Load(this._assemblyName);
			}
			else if (Kernel.Helpers.Paths.Exists(this.AssemblyPath))
			{
				// In remote mode the file is read through the application client stream rather
				// than the local file system.
				if (ConfigSuite.RuntimeConfiguration.Program.IsRemote)
				{
					Stream stream = new Kernel.AppClient.RStream(this.AssemblyPath, null, false);
					assemblyCode = new byte[stream.Length];
					stream.Read(assemblyCode, 0, (int)stream.Length);
					stream.Close();
				}
				else
				{
					assemblyCode = File.ReadAllBytes(this.AssemblyPath);
				}

				// Loading from a byte array does not tie the assembly to the file on disk.
				assembly = Assembly.Load(assemblyCode);

				assemblyCode = null;
			}

			if (assembly == null) return;

			tipo = assembly.GetType(this.TypeName);

			if (tipo == null) return;

			Type = tipo;
			// PropertyInfo stays null if the type no longer has a property with this name.
			PropertyInfo = Type.GetProperty(PropertyName);
		}

		public bool IsEqual(PropertiesConfiguration p)
		{
			// Only the tag and the property name are compared, and p must not be null.
			return this.PropertyTag == p.PropertyTag && this.PropertyName == p.PropertyName;
		}

		public int CompareTo(object obj)
		{
			PropertiesConfiguration p = obj as PropertiesConfiguration;

			// Not an ordering: returns 0 when every identifying field matches and 1 otherwise, so
			// it works only as an equality test. PropertyTag is not compared.
			return (p != null && this.AssemblyName == p.AssemblyName && this.TypeName == p.TypeName &&
				this.PropertyName == p.PropertyName && this.PropertyType == p.PropertyType &&
				this.AssemblyPath == p.AssemblyPath && this.IsBrowseable == p.IsBrowseable) ? 0 : 1;
		}

		public object Clone()
		{
			PropertiesConfiguration copy;
			// If reflection was never resolved, the stored strings are copied directly. Otherwise
			// the constructor derives them again from Type and PropertyInfo.
			if (this.Type == null || this.PropertyInfo == null)
			{
				copy = new PropertiesConfiguration();
				copy.TypeName = this.TypeName;
				copy.AssemblyName = this.AssemblyName;
				copy.PropertyName = this.PropertyName;
				copy.IsBrowseable = this.IsBrowseable;
				copy.AssemblyPath = this.AssemblyPath;
			}
			else
			{
				copy = new PropertiesConfiguration(this.Type, this.PropertyInfo,
					this.IsBrowseable, this.AssemblyPath);
			}
			copy.PropertyTag = this.PropertyTag;
			// Copied after construction in both branches, so this value replaces the one the
			// constructor derived.
			copy.PropertyType = this.PropertyType;

			return copy;
		}

		protected void SetChanged(string name)
		{
			PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(name));
		}

		public void Subscribe(Kernel.Engine.IEngine eng, bool activate, int index, Kernel.Tag.IEventHandler handler)
		{
			if (string.IsNullOrEmpty(this.PropertyTag))
				return;

			string pname = this.PropertyTag;

			// Removes the leading '@' and formats the name the same way the tag manager keys it.
			// The method does nothing if the tag is empty or unknown.
			if (pname.StartsWith('@'.ToString()))
			{
				pname = pname.Substring(1);
			}

			pname = ServiceCommonTypes.Tags.TagKey.FormatTagName(pname);

			ITagProperty property = Kernel.Tag.ViewerTagManager.GetTagProperty(pname, 0, true);

			if (property == null)
				return;

			if (activate)
			{
				// A new asynchronous event is made on each activation and carries the index and
				// handler back to the caller's callbacks.
				this._event = eng.CreateEvent(EngEventType.Simple, TagEventType.Asynchronous);
				this._event.Id = index;
				this._event.Info = property;
				this._event.Handler = handler;
				this._event.Aux = "Prop";
				this._event.Set();
			}

			property.Subscribe(this._event, activate, false);
		}

		public bool HasError
		{
			get { return this._hasError; }
		}

		public virtual bool Validate(string text, ref List<MessageData> errors, string propertyName = @"", string objectName = @"", string fileName = @"")
		{
			TagEnumerator enumerator = null;

			if (string.IsNullOrEmpty(this.PropertyTag))
			{
				this._hasError = false;

				return !this._hasError;
			}

			// All '@' characters are removed and one is put at the front, so "@@A" and "A" are
			// both checked as "@A".
			enumerator = new TagEnumerator(@"@" + this.PropertyTag.Replace('@'.ToString(), ""), null);
			// Only the first enumerated entry is checked, and an error code key of 0 means the tag
			// is valid. If the enumerator yields nothing, _hasError keeps its previous value.
			if (enumerator.MoveNext())
			{
				if (enumerator.Current == null || enumerator.Current.ErrorCode.Key == 0)
				{
					this._hasError = false;
				}
				else
				{
					var errorCode = enumerator.Current.ErrorCode;

					// The message combines the code and its text, such as "5 - text", with the
					// object and property names from the caller.
					errors.Add(new MessageData(string.Format(StringTable.GeneralValidation_Error, string.Format(@"{0} - {1}", errorCode.Key, errorCode.Value), objectName, propertyName), fileName, null, @""));

					this._hasError = true;
				}
			}

			enumerator.Dispose();

			return !this._hasError;
		}

		public void Dispose()
		{
			Dispose(true);

			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			// Runs only once. It releases references to the reflection objects and strings;
			// _assemblyPath and the flags are kept.
			if (!this._disposed)
			{
				if (disposing)
				{
					this._propertyInfo = null;
					this._type = null;
					this._assemblyName = null;
					this._typeName = null;
					this._propertyName = null;
					this._propTag = null;
					this._propertyType = null;

					if (this._event != null)
					{
						this._event = null;
					}
				}

				this._disposed = true;
			}
		}
	}
}
