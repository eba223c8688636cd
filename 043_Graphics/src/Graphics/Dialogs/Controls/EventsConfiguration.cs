/*
 * Binds an event on a type that is found by reflection to a GLogic script, in a form the data
 * contract serializer can save. Only strings are stored: the type's full name, the assembly's full
 * name and path, and the event name. After deserialization, the OnDeserialized hook loads the
 * assembly again and resolves the Type and EventInfo from those strings. IsSelected raises
 * PropertyChanged for binding. Clone, CompareTo and IsEqual work from the stored identity and the
 * script.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using Kernel.AppClient;
using ConfigSuite;
using Kernel;
using Kernel.Helpers;
using Kernel.Logic;
using Kernel.Messages;

namespace Graphics.Dialogs.Controls
{
	[DataContract(Name = "EventsConfiguration", Namespace = "Graphics.Dialogs.Controls")]
	public class EventsConfiguration : ICloneable, INotifyPropertyChanged, IComparable, IDisposable
	{
		/// <summary>
		/// The data contract serializer does not run this constructor when it deserializes, so in
		/// that case the script comes from the stored EventScript member instead.
		/// </summary>
		public EventsConfiguration()
		{
			EventsScript = new GLogic();
		}

		public EventsConfiguration(Type tipo, EventInfo info, bool isbrowseable, string assemblyPath) : this()
		{
			this.tipo = tipo;
			EventInfo = info;
			TypeName = tipo.FullName;
			AssemblyName = tipo.Assembly.FullName;
			EventName = info.Name;
			IsBrowseable = isbrowseable;
			AssemblyPath = assemblyPath;
		}

		/// <summary>
		/// Not a data member: it is resolved again in GetType after deserialization and stays null
		/// if that fails.
		/// </summary>
		EventInfo eventInfo;

		public EventInfo EventInfo
		{
			get => eventInfo;
			private set => eventInfo = value;
		}

		[DataMember(Name = "EventName")]
		string eventName;

		public string EventName
		{
			get => eventName;
			private set => eventName = value;
		}

		[DataMember(Name = "TypeName")]
		string typeName;
		string TypeName
		{
			get => typeName;
			set => typeName = value;
		}

		[DataMember(Name = "AssemblyName")]
		string assemblyName;
		string AssemblyName
		{
			get => assemblyName;
			set => assemblyName = value;
		}

		[DataMember(Name = "AssemblyPath")]
		string assemblyPath;

		public string AssemblyPath
		{
			// If the stored path no longer exists, the getter tries the same file name under
			// Paths.NetControlPath. If that file exists, the stored path is overwritten with it,
			// e.g. a missing "C:\old\Foo.dll" becomes NetControlPath\Foo.dll for this read and all
			// later ones.
			get
			{
				string path = null;
				if(!File.Exists(assemblyPath))
				{
					if(!string.IsNullOrEmpty(assemblyPath))
					{
						path = Path.Combine(Paths.NetControlPath, Path.GetFileName(assemblyPath));
						if(File.Exists(path))
							assemblyPath = path;
					}
				}
				return assemblyPath;
			}
			set => assemblyPath = value;
		}

		[DataMember(Name = "IsBrowseable")]
		bool isBrowseable;

		private bool IsBrowseable
		{
			get => isBrowseable;
			set
			{
				isBrowseable = value;
			}
		}

		Type tipo;

		private Type Type
		{
			get => tipo;
			set => tipo = value;
		}

		[DataMember(Name = "EventScript")]
		GLogic eventScript;

		public GLogic EventsScript
		{
			get => eventScript;
			set => eventScript = value;
		}

		bool isSelected;

		public bool IsSelected
		{
			get => isSelected;
			set
			{
				isSelected = value;
				SetChanged("IsSelected");
			}
		}

		/// <summary>
		/// Only the event name and the script code are compared, and both scripts must be non-null.
		/// </summary>
		public bool IsEqual(EventsConfiguration e)
		{
			if(EventName != e.EventName)
				return false;

			if(EventsScript.Code != e.EventsScript.Code)
				return false;

			return true;
		}

		[OnDeserialized]
		private void GetType(StreamingContext sc)
		{
			// With no identity stored, Type and EventInfo stay null.
			if(string.IsNullOrEmpty(assemblyPath) && string.IsNullOrEmpty(AssemblyName))
				return;

			Assembly assembly = null;

			// A browseable entry first reuses an assembly already loaded under its name. If none
			// is loaded, it reads the file's bytes from AssemblyPath, going through RStream when
			// the program runs remotely. Non-browseable entries load by full name alone.
			if(IsBrowseable)
			{
				if(LogicalHelper.IsAssemblyLoaded(AssemblyName))
				{
					if(!string.IsNullOrEmpty(AssemblyName))
						assembly = LogicalHelper.GetLoadedAssembly(AssemblyName);
				}
				else if(!string.IsNullOrEmpty(AssemblyPath))
				{
					if(Paths.Exists(AssemblyPath))
					{
						byte[] data = null;

						if(RuntimeConfiguration.Program.IsRemote)
						{
							using(var fs = new RStream(AssemblyPath, null, false))
							{
								data = new byte[fs.Length];
								fs.Read(data, 0, (int)fs.Length);
								fs.Close();
							}
						}
						else
							data = File.ReadAllBytes(AssemblyPath);
						assembly = Assembly.Load(data);
					}
				}
				else
					assembly = Assembly.Load(AssemblyName);
			}
			else
				assembly = Assembly.Load(AssemblyName);

			if(assembly == null)
				return;

			// If the type or event is not found, Type or EventInfo is left null.
			Type type = assembly.GetType(TypeName);

			if(type != null)
			{
				Type = type;
				EventInfo = Type.GetEvent(EventName);
			}
		}
		#region INotifyPropertyChanged Members
		protected void SetChanged(string name)
		{
			if(propertyChanged != null)
			{
				propertyChanged(this, new PropertyChangedEventArgs(name));
			}
		}

		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged
		{
			// Lock-free add: if another thread changed the delegate between the read and
			// CompareExchange, the loop recombines from the new value and tries again.
			add
			{
				System.ComponentModel.PropertyChangedEventHandler original;
				System.ComponentModel.PropertyChangedEventHandler combined;
				System.ComponentModel.PropertyChangedEventHandler total = propertyChanged;
				do
				{
					original = total;
					combined = (System.ComponentModel.PropertyChangedEventHandler)System.Delegate.Combine(original, value);
					total = System.Threading.Interlocked.CompareExchange(ref propertyChanged, combined, original);
				} while(total != original);
			}
			// Same retry loop as add, using Delegate.Remove.
			remove
			{
				System.ComponentModel.PropertyChangedEventHandler original;
				System.ComponentModel.PropertyChangedEventHandler remaining;
				System.ComponentModel.PropertyChangedEventHandler total = propertyChanged;
				do
				{
					original = total;
					remaining = (System.ComponentModel.PropertyChangedEventHandler)System.Delegate.Remove(original, value);
					total = System.Threading.Interlocked.CompareExchange(ref propertyChanged, remaining, original);
				} while(total != original);
			}
		}
		private System.ComponentModel.PropertyChangedEventHandler propertyChanged;
		#endregion

		#region ICloneable Members
		public object Clone()
		{
			// A resolved entry goes through the reflecting constructor, which rebuilds the names
			// from Type. An unresolved one copies the stored strings.
			var newLogic = Type != null && EventInfo != null
				? new EventsConfiguration(Type, EventInfo, IsBrowseable, AssemblyPath)
				: new EventsConfiguration { TypeName = TypeName, AssemblyName = AssemblyName, EventName = EventName, IsBrowseable = IsBrowseable, AssemblyPath = AssemblyPath };
			// The script is copied through GLogic.Clone rather than shared.
			newLogic.EventsScript = EventsScript != null ? EventsScript.Clone() as GLogic : null;
			return newLogic;
		}
		#endregion

		#region IComparable Members
		/// <summary>
		/// Returns 0 only when all five identity fields match, and 1 otherwise, including for null
		/// or other types, so it signals equality but gives no ordering.
		/// </summary>
		public int CompareTo(object obj)
		{
			var test = obj as EventsConfiguration;
			if(test != null)
			{
				if(AssemblyName == test.AssemblyName)
				{
					if(AssemblyPath == test.AssemblyPath)
					{
						if(IsBrowseable == test.IsBrowseable)
						{
							if(TypeName == test.TypeName)
							{
								if(EventName == test.EventName)
								{
									return 0;
								}
							}
						}
					}
				}
			}
			return 1;
		}
		#endregion

		#region IValidatable Members
		/// <summary>
		/// An entry with no script reports no error.
		/// </summary>
		public bool HasError => EventsScript != null ? EventsScript.HasError : false;

		public virtual bool Validate(string text, ref List<MessageData> errors, string propertyName = "", string objectName = "", string fileName = "")
		{
			// Checks the script's own Code and adds any messages to errors.
			return EventsScript.Validate(EventsScript.Code, ref errors, propertyName, objectName, fileName, "");
		}
		#endregion

		#region IDisposable Members
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		bool disposed = false;

		/// <summary>
		/// The disposed flag makes repeated calls do nothing. Disposing clears the identity strings
		/// and disposes the script, but keeps Type, EventInfo and AssemblyPath.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if(!disposed)
			{
				if(disposing)
				{
					AssemblyName = null;
					TypeName = null;

					if(EventsScript != null)
					{
						EventsScript.Dispose();
						EventsScript = null;
					}

					EventName = null;
				}
				disposed = true;
			}
		}
		#endregion
	}
}
