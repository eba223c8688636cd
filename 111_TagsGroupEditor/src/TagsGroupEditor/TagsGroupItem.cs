/*
 * Holds one entry of a tag group list: a tag name stored without its leading "@", plus values
 * derived from it, namely whether it validates as a tag and the name of the topmost parent found
 * through TagManager. Renaming first asks the owner's validation callback. On rejection it shows a
 * duplicate warning and keeps the old name. An empty name asks the owner to remove the item
 * instead. Change notifications cover the name and both derived properties, and each Register
 * method first drops any existing handler with the same method before adding the new one.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using Editors.Controls.Validation;
using Kernel.Messages;
using Kernel.Tag;

namespace TagsGroupEditor
{
	public class TagsGroupItem : INotifyPropertyChanged, INotifyPropertyChanging, ICloneable, IReferencedObject, IDisposable
	{
		private bool hasError;
		private String tagName;
		private int index = -1;
		private bool canPop = true;
		public event PropertyChangedEventHandler PropertyChanged;

		public TagsGroupItem()
		{
			tagName = "";
		}

		public TagsGroupItem(string name)
		{
			tagName = name;
		}

		public bool HasError
		{
			get
			{
				// Recomputed only for a non-empty name, with "@" put back in front because the
				// stored name lacks it; for an empty name the last stored flag is returned
				// unchanged.
				if (!string.IsNullOrEmpty(TagName))
					hasError = !Editors.Controls.Validation.TagsValidationRules.ValidateTag("@" + TagName, true);
				return hasError;
			}
			set { hasError = value; }
		}

		public String TagName
		{
			get { return tagName; }
			set {
				// Only one leading "@" is stripped, so "@Pump" and "Pump" set the same stored
				// name.
				if (value.StartsWith("@"))
					value = value.Substring(1);
				if (tagName == value)
					return;

				// The owner's validator runs before the empty check, so an empty value is offered
				// to it too; a false result leaves the name unchanged and raises no events.
				if (ValidateTagNameEvent != null && !ValidateTagNameEvent(value))
				{
					WPFHelpers.Dialogs.CustomMessageBox.Show(
						string.Format(ConfigSuite.Internationalization.StringTable.TagsGroup_Error_TagDuplicate, value),
						ConfigSuite.Internationalization.StringTable.TagsGroup_Caption_TagDuplicate,
						MessageBoxButton.OK,
						MessageBoxImage.Warning);
					return;
				}
				if (string.IsNullOrEmpty(value))
				{
					// The old name is kept and no change events fire; taking the item out of its
					// list is left to the handler.
					RemoveItemEvent?.Invoke(this);
					return;
				}
				// Changing fires before the field is set, then Changed fires for TagName and for
				// the derived TagDocument and HasError so bound views refresh them too.
				OnPropertyChanging("TagName");
				tagName = value;
				OnPropertyChanged("TagName");
				OnPropertyChanged("TagDocument");
				OnPropertyChanged("HasError");
			}
		}

		public string TagDocument
		{
			get
			{
				ITag tag;
				TagManager root;

				if (string.IsNullOrEmpty(tagName))
					return "";

				tag = TagManager.GetITag(tagName);
				if (tag == null)
					return "";

				// Walks up to the node whose parent is null, with an empty loop body; for a tag
				// under B under A, where A has no parent, this yields A, while a tag with no
				// parent yields "".
				for (root = ((ITypeString) tag).GetParent(); root != null && ((AbstractTypeString) root).GetParent() != null; root = ((AbstractTypeString) root).GetParent())
					;

				if (root == null) return "";

				return root.Name;
			}
		}

		public int Index
		{
			get { return index; }
			set { index = value; }
		}

		public bool CanPop
		{
			get { return canPop; }
			set { canPop = value; }
		}

		private void OnPropertyChanged(String info)
		{
			this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(info));
		}

		public void RegisterOnPropertyChanged(PropertyChangedEventHandler handler)
		{
			// Matching in the unregister methods is by Method only, so a handler with the same
			// method but another target is removed as well.
			if (PropertyChanged != null)
				UnregisterOnPropertyChanged(handler);
			PropertyChanged += handler;
		}

		public void UnregisterOnPropertyChanged(PropertyChangedEventHandler handler)
		{
			if (PropertyChanged == null)
				return;

			foreach (Delegate d in PropertyChanged.GetInvocationList())
				if (d.Method == handler.Method)
					PropertyChanged -= (PropertyChangedEventHandler) d;
		}

		public event PropertyChangingEventHandler PropertyChanging;

		private void OnPropertyChanging(String info)
		{
			this.PropertyChanging?.Invoke(this, new PropertyChangingEventArgs(info));
		}

		public void RegisterOnPropertyChanging(PropertyChangingEventHandler handler)
		{
			if (PropertyChanging != null)
				UnregisterOnPropertyChanging(handler);
			PropertyChanging += handler;
		}

		public void UnregisterOnPropertyChanging(PropertyChangingEventHandler handler)
		{
			if (PropertyChanging == null)
				return;

			foreach (Delegate d in PropertyChanging.GetInvocationList())
				if (d.Method == handler.Method)
					PropertyChanging -= (PropertyChangingEventHandler) d;
		}

		public EditorReference GetEditorReference()
		{
			return new TagsGroupEditorReference(TagName);
		}

		public delegate void RemoveItemHandler(TagsGroupItem target);

		public event RemoveItemHandler RemoveItemEvent;

		public void RegisterRemoveItem(RemoveItemHandler handler)
		{
			if (RemoveItemEvent != null)
				UnregisterRemoveItem(handler);
			RemoveItemEvent += handler;
		}

		public void UnregisterRemoveItem(RemoveItemHandler handler)
		{
			if (RemoveItemEvent == null)
				return;

			foreach (Delegate d in RemoveItemEvent.GetInvocationList())
				if (d.Method == handler.Method)
					RemoveItemEvent -= (RemoveItemHandler) d;
		}

		public delegate bool ValidateTagNameHandler(string tagName);

		public event ValidateTagNameHandler ValidateTagNameEvent;

		public void RegisterValidateTagName(ValidateTagNameHandler handler)
		{
			if (ValidateTagNameEvent != null)
				UnregisterValidateTagName(handler);
			ValidateTagNameEvent += handler;
		}

		public void UnregisterValidateTagName(ValidateTagNameHandler handler)
		{
			if (ValidateTagNameEvent == null)
				return;

			foreach (Delegate d in ValidateTagNameEvent.GetInvocationList())
				if (d.Method == handler.Method)
					ValidateTagNameEvent -= (ValidateTagNameHandler)d;
		}

		public object Clone()
		{
			// Only the name and index are copied; handlers, the stored error flag and CanPop start
			// fresh, with CanPop true.
			return new TagsGroupItem { tagName = tagName, Index = Index };
		}

		public override bool Equals(object obj)
		{
			// Anything that is not a TagsGroupItem falls back to the base comparison.
			if (obj == null || !(obj is TagsGroupItem))
				return base.Equals(obj);

			TagsGroupItem t = (TagsGroupItem)obj;
			// Items match when name, index, error state and CanPop all match; reading HasError
			// here may rerun tag validation.
			if (TagName != null && t.TagName != null && !TagName.Equals(t.TagName) ||
				TagName == null && t.TagName != null ||
				TagName != null && t.TagName == null)
				return false;
			if (Index != null && t.Index != null && !Index.Equals(t.Index) ||
				Index == null && t.Index != null ||
				Index != null && t.Index == null)
				return false;
			if (HasError != null && t.HasError != null && !HasError.Equals(t.HasError) ||
				HasError == null && t.HasError != null ||
				HasError != null && t.HasError == null)
				return false;
			if (CanPop != null && t.CanPop != null && !CanPop.Equals(t.CanPop) ||
				CanPop == null && t.CanPop != null ||
				CanPop != null && t.CanPop == null)
				return false;
			return true;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		private bool disposed = false;

		/// <summary>
		/// Only the tag name is cleared, and the flag makes repeated calls do nothing.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (disposed)
				return;
			if (disposing)
			{
				tagName = null;
			}
			disposed = true;
		}
	}
}
