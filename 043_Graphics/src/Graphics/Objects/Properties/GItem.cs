/*
 * A serializable list item that holds a header expression, display text, an index and visibility
 * flags, and raises change notifications when most of its properties are set. Change handlers and
 * a screen-tag callback are registered through methods that first drop any handler with the same
 * method, so registering again replaces rather than stacks. After data-contract deserialization, a
 * hook moves a legacy string header into the expression object, fills missing defaults and copies
 * the expression into Text. Clone builds a new instance of the runtime type, which gets a fresh
 * ItemID, and copies most fields into it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Windows;

namespace Graphics.Objects.Properties
{
	[DataContract(Name = "GItem")]
	public class GItem : INotifyPropertyChanged, INotifyPropertyChanging, IIndexableItem, ICloneable, IComparable
	{
		[DataMember(Name = "Header")]
		private string _header;
		/// <summary>
		/// Backs the Header property; the legacy string in _header is only read by the
		/// deserialization hook, which moves it here.
		/// </summary>
		[DataMember(Name = "HeaderNew")]
		private GExpr _headerNew = new GExpr();
		[DataMember(Name = "ShowTextBox")]
		private Visibility _showTextBox = Visibility.Collapsed;

		/// <summary>
		/// Data-contract deserialization skips field initializers, so an item read without this
		/// member keeps Guid.Empty until OnDeserializedMethod replaces it.
		/// </summary>
		[DataMember(Name = "ItemID")]
		private Guid _itemID = Guid.NewGuid();

		[DataMember(Name = "Text")]
		private string _text;
		[DataMember(Name = "LastValidItem")]
		private string _lastValidItem;
		[DataMember(Name = "ShowImage")]
		private Visibility _showImage = Visibility.Collapsed;

		public string LastValidItem
		{
			get
			{
				return _lastValidItem;

			}
			set
			{
				_lastValidItem = value;
			}
		}


		public Guid ItemID
		{
			get => _itemID;
		}
		public delegate Dictionary<string, string> ScreenTags();
		private ScreenTags _screenTags;
		/// <summary>
		/// Each accessor reads the current delegate, builds the combined or reduced one, and
		/// retries if another thread swapped the field in between, so concurrent subscriptions are
		/// not lost.
		/// </summary>
		public event ScreenTags getScreenTag
		{
			add
			{
				ScreenTags oldHandler, newHandler;

				do
				{
					oldHandler = _screenTags;
					newHandler = (ScreenTags)Delegate.Combine(oldHandler, value);
				} while (oldHandler != System.Threading.Interlocked.CompareExchange(ref _screenTags,
					newHandler, oldHandler));
			}
			remove
			{
				ScreenTags oldHandler, newHandler;

				do
				{
					oldHandler = _screenTags;
					newHandler = (ScreenTags)Delegate.Remove(oldHandler, value);
				} while (oldHandler != System.Threading.Interlocked.CompareExchange(ref _screenTags,
					newHandler, oldHandler));
			}
		}

		private Dictionary<string, string> _screenTagsStrings;
		/// <summary>
		/// The callback is invoked on every read; with several handlers only the last one's
		/// dictionary is kept. With no handler, the last fetched dictionary is returned, or null if
		/// none was ever fetched.
		/// </summary>
		public Dictionary<string, string> ScreenTagDic
		{
			get
			{
				if (_screenTags != null)
					_screenTagsStrings = _screenTags();
				return _screenTagsStrings;
			}
		}
		/// <summary>
		/// Handlers are matched by method only, so an earlier subscription of the same method on
		/// any target is removed before this one is added.
		/// </summary>
		public void RegisterGetScreenTag(ScreenTags handler)
		{
			if (_screenTags != null)
				UnregisterGetScreenTag(handler);
			getScreenTag += handler;

		}
		public void UnregisterGetScreenTag(ScreenTags handler)
		{
			if (_screenTags == null)
				return;

			Delegate[] invList = _screenTags.GetInvocationList();
			foreach (ScreenTags del in invList)
			{
				if (del.Method == handler.Method)
				{
					getScreenTag -= del;
				}
			}
		}


		/// <summary>
		/// Deserialization does not run this constructor, so OnDeserializedMethod applies the same
		/// header settings again.
		/// </summary>
		public GItem() : base()
		{
			Header.AddressesITag = false;
			Header.HasLanguage = true;
			Header.DisabledLanguageAlwaysExpression = true;
		}

		public GExpr Header
		{
			get
			{
				return _headerNew;
			}
			set
			{
				if (_headerNew == value) return;
				SetChanging("Header");
				_headerNew = value;
				SetChanged("Header");
			}
		}

		public string HeaderOld
		{
			get
			{
				return _header;
			}
			set
			{
				if (_header == value) return;
				// Raises notifications under "Header", so listeners cannot tell a legacy header
				// change from an expression change.
				SetChanging("Header");
				_header = value;
				SetChanged("Header");
			}
		}

		public Visibility ShowTextBox
		{
			get
			{
				return _showTextBox;
			}
			set
			{
				_showTextBox = value;
				SetChanged("ShowTextBox");
			}
		}

		public string Text
		{
			get
			{
				return _text;
			}
			set
			{
				if (_text != value)
				{
					SetChanging("Text");
					_text = value;
					SetChanged("Text");
				}
			}
		}

		public Visibility ShowImage
		{
			get
			{
				return _showImage;
			}
			set
			{
				_showImage = value;
				SetChanged("ShowImage");
			}
		}

		/// <summary>
		/// ItemID and LastValidItem are not compared, so two items with different IDs can be equal.
		/// </summary>
		public bool IsEquals(GItem item)
		{
			return (Header.CompareTo(item.Header) == 0
			 && Index == item.Index
			 && Text == item.Text
			 && ShowTextBox == item.ShowTextBox
			 && ShowImage == item.ShowImage);
		}

		public event PropertyChangedEventHandler PropertyChanged;
		protected void SetChanged(string name)
		{
			if (PropertyChanged != null)
				PropertyChanged(this, new PropertyChangedEventArgs(name));
		}
		public void RegisterOnPropertyChanged(PropertyChangedEventHandler handler)
		{
			// While this flag is set, no handler is registered at all.
			if (Kernel.Logic.LogicalCompiler.ValidatingApplication)
				return;

			if (PropertyChanged != null)
				UnregisterOnPropertyChanged(handler);
			PropertyChanged += handler;
		}
		public void UnregisterOnPropertyChanged(PropertyChangedEventHandler handler)
		{
			if (PropertyChanged == null)
				return;

			Delegate[] invList = PropertyChanged.GetInvocationList();
			for (int i = 0; i < invList.Length; i++)
			{
				var del = invList[i];
				if (del.Method == handler.Method)
				{
					PropertyChanged -= (PropertyChangedEventHandler)del;
				}
			}
		}

		public event PropertyChangingEventHandler PropertyChanging;
		protected void SetChanging(string name)
		{
			if (PropertyChanging != null)
				PropertyChanging(this, new PropertyChangingEventArgs(name));
		}

		public void RegisterOnPropertyChanging(PropertyChangingEventHandler handler)
		{
			if (Kernel.Logic.LogicalCompiler.ValidatingApplication)
				return;

			if (PropertyChanging != null)
				UnregisterOnPropertyChanging(handler);
			PropertyChanging += handler;
		}
		public void UnregisterOnPropertyChanging(PropertyChangingEventHandler handler)
		{
			if (PropertyChanging == null)
				return;

			Delegate[] invList = PropertyChanging.GetInvocationList();
			for (int i = 0; i < invList.Length; i++)
			{
				var del = invList[i];
				if (del.Method == handler.Method)
				{
					PropertyChanging -= (PropertyChangingEventHandler)del;
				}
			}
		}

		/// <summary>
		/// -1 marks an item with no assigned position; setting it raises no notification.
		/// </summary>
		private int _index = -1;
		public int Index
		{
			get
			{
				return _index;
			}
			set
			{
				if (_index == value) return;
				_index = value;
			}
		}

		public object Clone()
		{
			var result = Activator.CreateInstance(GetType());


			((GItem)result).Header = Header.Clone() as GExpr;
			((GItem)result).Text = Text;
			((GItem)result).Index = Index;
			((GItem)result).ShowTextBox = ShowTextBox;
			((GItem)result).LastValidItem = LastValidItem;

			return result;
		}

		/// <summary>
		/// Returns only 0 or 1 and never a negative value: an equal GItem gives 0, while any other
		/// object, null or a differing item gives 1. So it tests equality rather than defining an
		/// order.
		/// </summary>
		public int CompareTo(object obj)
		{
			var p = obj as GItem;
			if (p == null)
				return 1;
			if (p.IsEquals(this))
				return 0;

			return 1;
		}

		[OnDeserialized]
		private void OnDeserializedMethod(StreamingContext context)
		{
			if (_itemID == Guid.Empty)
				_itemID = Guid.NewGuid();
			if (_headerNew == null)
				_headerNew = new GExpr();

			// Applied before the legacy header is copied in, as the constructor would have done.
			_headerNew.DisabledLanguageAlwaysExpression = true;
			if (_header != null)
			{
				_headerNew.Expression = _header;
				_header = null;
			}
			_headerNew.AddressesITag = false;
			// Language support is enabled outside runtime mode only, both on the expression and on
			// its logical expression when that exists.
			if (!ConfigSuite.RuntimeConfiguration.Program.IsRuntime)
			{
				_headerNew.HasLanguage = true;
				if ((_headerNew).LogicalExpr != null)
					_headerNew.LogicalExpr.HasLanguage = true;
			}
			// Text is always reset to the header expression. For example, a stored Text of "A"
			// with expression "B" is read back as "B".
			if (_text == null || _text != _headerNew.Expression)
				_text = _headerNew.Expression;

			if (_lastValidItem == null)
				_lastValidItem = "";
			// An image shown when the item was saved is hidden again after loading.
			if (ShowImage == Visibility.Visible)
				ShowImage = Visibility.Collapsed;
		}

		public void Dispose()
		{
			Dispose(true);
			// Suppress finalization.
			GC.SuppressFinalize(this);
		}
		bool _disposedValue = false; // To detect redundant calls

		/// <summary>
		/// The disposed flag makes repeat calls no-ops; the header reference is released only when
		/// disposing is true.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (_disposedValue)
			{
				return;
			}
			if (disposing)
			{
				_headerNew = null;
			}

			_disposedValue = true;
		}
	}
}
