/*
 * Wraps a Kernel.Tag.TagManager as a property-grid object with a read-only tag name, a combo of
 * member names built from the manager's tags, and a selected member whose own property object is
 * built on demand. Member choice flows from the TagViewModel tree made by UpdateComboViewItems
 * into SelectedMember. SelectedMember builds a child TProperty through
 * TView.getPropertyForTagObject and caches it under the item's display name. Change events from
 * the name field, the member view items and the cached child are passed upward through SetChanged,
 * SetChanging and OnUpdateProperty. Dispose detaches those handlers and disposes the owned parts.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Controls;
using ConfigSuite;
using Kernel.Tag;
using Microsoft.Windows.Controls.PropertyGrid.Attributes;

namespace TagsEditor.PropertyObjects
{
    public class TPropertyTagManager : TProperty, ITPropertyWithMembers, ITagsSettings
	{
		/// <summary>
		/// Tree of member view items built at the end of the constructor. OnMyPropertyChanged uses
		/// it to recognise member events, and SelectedMember reads its SelectedItem.
		/// </summary>
		private TagViewModel m_Members = null;
		protected PropReadOnly m_sTagName;
		protected TCombo m_Member;
		protected Kernel.Tag.TagManager m_TagManager;

 		/// <summary>
 		/// Passed to every getPropertyForTagObject call, both for the selected member and in
 		/// copiaDados.
 		/// </summary>
 		private bool m_IsUDTTag;

		[Browsable(false)]
		public TagViewModel Members
		{
			get { return m_Members; }
		}

		
		[AttributeHelper.AttributeDisplayName("DisplayName_TagName")]
	    [AttributeHelper.OrderAttribute(0)]
	    [AttributeHelper.AttributeTooltip("PropertyGrid_Tag_Name")]
	    [AttributeHelper.AttributeDescription("Description_TagName")]
	    [AttributeHelper.AttributeCategory("Category_Tag")]
	    [AttributeHelper.OrderCategory(AttributeHelper.CategoryIndex.Tag)]
		public virtual PropReadOnly TagName
		{
			set 
			{
                m_sTagName = value;
				SetChanged("TagName");
            }
			get { return m_sTagName; }
		}

		[AttributeHelper.AttributeTooltip("PropertyGrid_Tag_SelectedMember")]
		[TypeConverter(typeof(ExpandableObjectConverter))]
        [AttributeHelper.AttributeDisplayName("DisplayName_SelectedMember")]
        [ExpandableObject]
		[AttributeHelper.AttributeDescription("Description_SelectedMember")]
		[AttributeHelper.AttributeCategory("Category_Tag")]
		[AttributeHelper.OrderCategory(AttributeHelper.CategoryIndex.Tag)]
		public TProperty SelectedMember
		{
			get 
			{
				// With no selection, a view item named after the tag itself is used, so the lookup
				// falls back to the whole tag name.
				TagViewModel item = Members.SelectedItem;
				if (item == null)
					item = new TagViewModel(TagName.Text);
				Object selectedItem = this.GetSelectedItem(item.DisplayName, this.TagObject);

				// A cache hit on the same display name returns the existing child without rewiring
				// any handlers.
				if (m_oldProp != null && m_nOldSelectedItem == item.DisplayName)
					return m_oldProp;

				// When nothing matches, null is returned and the previous child, its handlers and
				// the cached name are left in place.
				if (selectedItem == null)
					return null;

				// The previous child is detached before a new one is built, so its events stop
				// reaching this object.
				if (m_oldProp != null)
				{
					m_oldProp.UnregisterOnPropertyChanging(this.OnChildPropertyChanging);
					m_oldProp.UnregisterOnPropertyChanged(this.OnChildPropertyChanged);
					m_oldProp.UnregisterOnUpdateProperty(this.OnChildUpdateProperty);
				}

				TProperty retVal = TView.getPropertyForTagObject(selectedItem, m_IsUDTTag);
				if (retVal != null)
				{
					retVal.RegisterOnPropertyChanging(this.OnChildPropertyChanging);
					retVal.RegisterOnPropertyChanged(this.OnChildPropertyChanged);
					retVal.RegisterOnUpdateProperty(this.OnChildUpdateProperty);
				}
				// Cached even when null. A null child never counts as a hit in the check above, so
				// the next read builds again.
				this.m_oldProp = retVal;
				m_nOldSelectedItem = item.DisplayName;
				return retVal;
			}
		}

		[Browsable(false)]
		public bool IsDataType
		{
			get
			{
				if (m_TagManager != null)
				{
					// Starts from the parent and walks up to the root manager. A manager with no
					// parent is never a data type.
					Kernel.Tag.TagManager type = m_TagManager.GetParent();
					if (type == null)
						return false;

					while (type.GetParent() != null)
					{
						type = type.GetParent();
					}

					// A root of version 0 answers from IsCreatingUdt. Any other root counts when
					// its upper-cased name is a key of the shared UDTs dictionary.
					if (type.Version == 0)
						return type.IsCreatingUdt;

					if (type.Name != null && Kernel.Tag.TagManager.UDTs != null)
					{
						return Kernel.Tag.TagManager.UDTs.ContainsKey(type.Name.ToUpper());
					}
				}
			    return false;
			}
		}

        public void SelectAlarmsSettings()
        {
            SetChanged("AlarmsSettings");
        }

		public TPropertyTagManager(string sTagName, Kernel.Tag.TagManager tagManager, bool IsUDT)
			: base()
		{
		    // Starts empty, and m_oldProp is still null, so the first SelectedMember read always
		    // builds a child.
		    m_nOldSelectedItem = "";
			m_TagManager = tagManager;
			m_sTagName = new PropReadOnly();
		    m_Member = new TCombo();

            m_sTagName.Text = sTagName;

            m_IsUDTTag = IsUDT;

			List<string> options = new List<string>();
			// Each tag gives one option: its AtomicName when it implements ITypeString, otherwise
			// its ToString text.
			foreach (object obj in m_TagManager.Tags)
			{
				if (obj is Kernel.Tag.ITypeString)
                    options.Add(((Kernel.Tag.ITypeString)obj).AtomicName);
				else
					options.Add(obj.ToString());
			}
			m_Member.Options = options;
			m_Member.SelectedIndex = 0;
			m_sTagName.RegisterOnPropertyChanging(new PropertyChangingEventHandler(OnChildPropertyChanging));
            m_sTagName.RegisterOnPropertyChanged(new PropertyChangedEventHandler(this.OnMyPropertyChanged));
            m_Member.RegisterOnPropertyChanged(new PropertyChangedEventHandler(this.OnMyPropertyChanged));
            // Built after the name and combo handlers are attached, and given OnMyPropertyChanged
            // so member view items report through it.
            m_Members = this.UpdateComboViewItems(TagObject, this.OnMyPropertyChanged);
		}


		/// <summary>
		/// Any update from the selected child marks this object changed and re-raises the update
		/// with this object as source.
		/// </summary>
		private void OnChildUpdateProperty(TProperty prop)
		{
			Changed = true;
			OnUpdateProperty(this);
		}
		protected string m_nOldSelectedItem;
		protected TProperty m_oldProp;

		private void OnChildPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
		    // update to display confict in the SubProperties
		    SetChanged("SelectedMember");
		    SetChanged(e.PropertyName);
		}

		private void OnChildPropertyChanging(object sender, PropertyChangingEventArgs e)
		{
		    SetChanging(e.PropertyName);
		}
	
		/// <summary>
		/// A change to the name field re-raises as TagName. A change from a member view item marks
		/// the object changed, raises an update, and refreshes SelectedMember. Other senders cause
		/// no action.
		/// </summary>
		private void OnMyPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
            if (sender == this.m_sTagName)
            {
                SetChanged("TagName");
            }
            else if (Members.Contains(sender))
            {
                Changed = true;
                OnUpdateProperty(this);
                // update to display confict in the SubProperties
                SetChanged("SelectedMember");
            }
        }

		public override void copiaDados( TProperty tProp )
			{
			if (tProp is TPropertyTagManager)
			{
				TPropertyTagManager source = (TPropertyTagManager) tProp;
				// Copies pairwise by index, and each pair goes through fresh property objects.
				// When the source has fewer tags, the extra targets are left untouched; for
				// example, 5 target tags and 3 source tags copy indexes 0 to 2 only.
				for (int i = 0; i < m_TagManager.Count; i++)
				{
					if (i < source.m_TagManager.Count)
					{
						TProperty target = TView.getPropertyForTagObject(m_TagManager.Tags[i], m_IsUDTTag);
						TProperty origin = TView.getPropertyForTagObject(source.m_TagManager.Tags[i], m_IsUDTTag);
						target.copiaDados(origin);
					}
				}
			}
		}

		[Browsable(false)]
		public override object TagObject
		{
			get
			{
				return this.m_TagManager;
			}
		}
		
		[Browsable(false)]
		public string LayoutValue
		{
			// Always null, and assigned values are discarded.
			get { return null; }
			set { }
		}

		public string GetAlarmsSettingsName()
		{
			if (m_TagManager != null)
			{
				// Uses the first flattened tag's name. With a slash, the part after the first
				// slash is returned, so "A/B/C" gives "B". With no manager or no tags, the result
				// is null.
				IList<ITag> list = m_TagManager.FlatTags;
				if (list.Count > 0)
				{
					string name = list[0].Name.ValueString;
					if (name.Contains('/'))
					{
						return name.Split('/')[1];
					}
					return name;
				}
			}
			return null;
		}

		
		public override Kernel.Messages.EditorReference GetEditorReference()
		{
            string project;

            // With no parent manager the project part of the reference is empty; otherwise it is
            // the parent's name.
            if (m_TagManager.GetParent() == null)
				project = "";
            else
                project = m_TagManager.GetParent().Name;

            return new Kernel.Messages.TagEditorReference(project, m_TagManager.AtomicName, false);
		}
		
		public override string getIndex()
		{
			return "DataType";
		}

	    protected override void Dispose(bool disposing)
	    {
            // Each owned part has its handlers removed, is disposed, and has its field nulled.
            // base.Dispose runs whether or not disposing is true.
            if (!_disposed)
            {
                if (disposing)
                {
                    // Dispose all managed resources.
                    if (m_sTagName!=null)
                    {
                         m_sTagName.UnregisterOnPropertyChanging(new PropertyChangingEventHandler(this.OnChildPropertyChanging));
                         m_sTagName.UnregisterOnPropertyChanged(new PropertyChangedEventHandler(this.OnMyPropertyChanged));

                         m_sTagName.Dispose();
                         m_sTagName = null;
                     }
                     if (m_Member != null)
                     {
                         m_Member.UnregisterOnPropertyChanged(new PropertyChangedEventHandler(this.OnMyPropertyChanged));

                         m_Member.Dispose();
                         m_Member = null;
                    }

                    if (m_oldProp != null)
                    {
                        m_oldProp.UnregisterOnPropertyChanging(this.OnChildPropertyChanging);
                        m_oldProp.UnregisterOnPropertyChanged(this.OnChildPropertyChanged);
                        m_oldProp.UnregisterOnUpdateProperty(this.OnChildUpdateProperty);

                        m_oldProp.Dispose();
                        m_oldProp = null;
                    }

                    if (m_Members != null)
                    {
                        m_Members.Dispose();
                        m_Members = null;
                    }
                }

                base.Dispose(disposing);
            }
        }
	}
}
