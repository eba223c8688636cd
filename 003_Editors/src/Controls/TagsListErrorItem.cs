/*
 * Holds one error shown for a tag list: a message, the tag it concerns and a ReplaceComm flag,
 * with every setter raising PropertyChanged. Two items count as equal when their tags are equal.
 * Disposing the item also disposes the tag it holds.
 */
#pragma warning disable 1591

namespace Editors.Controls
{
	using System;
    using System.ComponentModel;
    
	public class TagsListErrorItem : INotifyPropertyChanged, IEquatable<TagsListErrorItem>	, IDisposable
	{
		/// <summary>
		/// Starts true, so a new item has ReplaceComm set until told otherwise.
		/// </summary>
		protected bool _replaceComm = true;
		
		public bool ReplaceComm
		{
			get { return _replaceComm; }
			set
			{
				_replaceComm = value; OnPropertyChanged("ReplaceComm");
			}
		}

		protected string _message;
		
		public string Message
		{
			get { return _message; }
			set
			{
				_message = value; OnPropertyChanged("Message");
			}
		}

		protected TagsListItem _tag;
		
		public TagsListItem Tag
		{
			get { return _tag; }
			set
			{
				_tag = value; OnPropertyChanged("Tag");
			}
		}

		private PropertyChangedEventHandler _propertyChanged;
		
		private void OnPropertyChanged(string propertyName)
		{
			if (_propertyChanged != null)
			{
				_propertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		
		public event PropertyChangedEventHandler PropertyChanged
		{
			// Combines the handler into a snapshot of the field and retries while another thread
			// changed the field meanwhile, so concurrent subscriptions are not lost.
			add
			{
				PropertyChangedEventHandler expected;
				PropertyChangedEventHandler current = this._propertyChanged;
				do
				{
					expected = current;
					PropertyChangedEventHandler updated = (PropertyChangedEventHandler) Delegate.Combine(expected, value);
					current = System.Threading.Interlocked.CompareExchange<PropertyChangedEventHandler>(ref this._propertyChanged, updated, expected);
				}
				while (current != expected);
			}
			remove
			{
				PropertyChangedEventHandler expected;
				PropertyChangedEventHandler current = this._propertyChanged;
				do
				{
					expected = current;
					PropertyChangedEventHandler updated = (PropertyChangedEventHandler) Delegate.Remove(expected, value);
					current = System.Threading.Interlocked.CompareExchange<PropertyChangedEventHandler>(ref this._propertyChanged, updated, expected);
				}
				while (current != expected);
			}
		}

		public bool Equals(TagsListErrorItem other)
		{
			// Message and ReplaceComm are ignored; an item whose Tag is null equals nothing, not
			// even itself.
			return other != null && Tag != null && Tag.Equals(other.Tag);
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		bool disposed = false;
		/// <summary>
		/// The disposed flag makes repeat calls do nothing; the tag is disposed only on the
		/// disposing path.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (!this.disposed)
			{
				if (disposing)
				{
					if (_tag != null)
					{
						_tag.Dispose();
						_tag = null;
					}
					_message = null;
				}
				disposed = true;
			}
		}
	}
}
#pragma warning restore 1591
