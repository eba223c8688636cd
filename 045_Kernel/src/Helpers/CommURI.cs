/*
 * Holds an address made of server, group and item, joined by tabs, and keeps it in step with those
 * three parts. Setting Uri splits the text and passes each part through the property setters.
 * Those setters raise PropertyChanged for the part and then for Uri. Changing Server clears Group
 * and Item, so the server must be set before the other two. Dispose drops the listeners and the
 * parts.
 */
using System;
using System.ComponentModel;

namespace Kernel.Helpers
{
	public class CommURI : ICommURI, IDisposable, ICloneable, INotifyPropertyChanged
	{
		public const char COMM_SEP = '\t';

		private string _Server;
		private string _Group;
		protected string _Item;

		private bool disposedValue = false;

		public CommURI()
		{
			
		}

		public CommURI(string uri)
		{
			this.Uri = uri;
		}

		public static string[] Servers
		{
			get
			{
				// Each server once, under its own name (the other spellings share its value).
				return Enum.GetValues(typeof(ServerType)).Cast<ServerType>().Distinct().Select(s => s.ToString()).ToArray();
			}
		}

		public virtual string Server
		{
			get
			{
				return _Server;
			}
			set
			{
				// A real change of server empties Group and Item without raising events for them.
				if (_Server != value)
				{
					_Server = value;
					_Group = "";
					_Item = "";
					SetChanged("Server");
				}
			}
		}
		public virtual string Group
		{
			get
			{
				return _Group;
			}
			set
			{
				// A null current value always takes the new one, and CompareTo(null) on text is
				// nonzero, so setting null also fires.
				if (_Group == null || _Group.CompareTo(value) != 0)
				{
					_Group = value;
					SetChanged("Group");
				}
			}
		}
		public virtual string Item
		{
			get
			{
				return _Item;
			}
			set
			{
				if (_Item == null || _Item.CompareTo(value) != 0)
				{
					_Item = value;
					SetChanged("Item");
				}
			}
		}
		public string Uri
		{
			get
			{
				// Server "PI", Group "g", Item "x" gives "PI\tg\tx"; a null server leaves the text
				// starting with a tab.
				if (_Server == null)
					return "\t" + _Group + "\t" + _Item;
				else
					return _Server.ToString() + "\t" + _Group + "\t" + _Item;
			}
			set
			{
				try
				{
					string e = StringLine.GetElement(value, 0, '\t');
					if (string.IsNullOrEmpty(e))
					{
						this.Server = ServerType.None.ToString();
						this.Group = "";
						this.Item = "";
					}
					else
					{
						// The first element is matched to ServerType ignoring case and stored
						// under the enum's own name. Server goes first because its setter would
						// clear the group and item set after it.
						Server = ((ServerType)Enum.Parse(typeof(ServerType), e, true)).ToString();
						Group = StringLine.GetElement(value, 1, '\t');
						Item = StringLine.GetElement(value, 2, '\t');
					}
				}
				catch(Exception exc)
				{
					this.Server = ServerType.None.ToString();
					this.Group = "";
					this.Item = "";
				}
			}
		}

		public void SetServerFromEditorName(string name)
		{
			// Names match exactly and case-sensitively; any other name throws.
			if (string.Compare(name, "Database") == 0)
			{
				this.Server = ServerType.Database.ToString();
				return;
			}
			if (string.Compare(name, "Driver") == 0)
			{
				this.Server = ServerType.Driver.ToString();
				return;
			}
			if (string.Compare(name, "PI") == 0)
			{
				this.Server = ServerType.PI.ToString();
				return;
			}

			if (string.Compare(name, "OPC Client") == 0)
			{
				this.Server = ServerType.OpcDA.ToString();
				return;
			}
			if (string.Compare(name, "OPC HDA Client") == 0)
			{
				this.Server = ServerType.OpcHDA.ToString();
				return;
			}
			if (string.Compare(name, "None") == 0)
			{
				this.Server = ServerType.None.ToString();
				return;
			}
			throw new InvalidCastException();
		}
				

		public event PropertyChangedEventHandler PropertyChanged;

		protected void SetChanged(string p)
		{
			if (PropertyChanged != null)
			{
				PropertyChanged(this, new PropertyChangedEventArgs(p));
				// Every change except "EndDateVisibility" also reports Uri, since the joined text
				// depends on each part.
				if (p != "EndDateVisibility")
					PropertyChanged(this, new PropertyChangedEventArgs("Uri"));
			}
		}

		public void RegisterOnPropertyChanged(PropertyChangedEventHandler handler)
		{
			// Handlers whose method equals this one's are removed first, so registering twice
			// leaves one copy.
			if (PropertyChanged != null)
				UnregisterOnPropertyChanged(handler);
			this.PropertyChanged += handler;
		}

		public void UnregisterOnPropertyChanged(PropertyChangedEventHandler handler)
		{
			if (PropertyChanged == null)
				return;
			Delegate[] list = PropertyChanged.GetInvocationList();
			for(int i = 0; i < list.Length; i++)
			{
				Delegate d = list[i];
				if(d.Method == handler.Method)
				{
					PropertyChanged -= (PropertyChangedEventHandler)d;
				}
			}
		}

		#region IDisposable Support

		public void Dispose()
		{
		  Dispose(true);	
		  GC.SuppressFinalize(this);
		}

		public virtual void Dispose(bool disposing)
		{
			// A second call does nothing.
			if (disposedValue)
				return;
			if (disposing)
			{
				PropertyChanged = null;
				_Server = null;
				_Group = null;
				_Item = null;
			}
			disposedValue = true;
		}
		#endregion IDisposable Support

		public object Clone()
		{
			// Creates the runtime type through its public parameterless constructor, or else its
			// string constructor; listeners are not copied.
			CommURI res = (GetType().GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(GetType()) : Activator.CreateInstance(GetType(), this.Uri)) as CommURI;
			// Fields are copied directly, so no events fire and the server assignment cannot clear
			// group and item.
			res._Server = this._Server;
			res._Group = this._Group;
			res._Item = this._Item;
			return res;
		}
	}
}
