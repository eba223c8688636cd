/*
 * Presents one ITag as a set of property-grid editors and keeps the tag and those editors in step.
 * The constructor reads each tag setting into an editor wrapper, and then SetNotificationChanges
 * subscribes in both directions. Edits on a wrapper reach ProcessPropertyChanging and
 * ProcessPropertyChanged, which raise grid notifications and write the value into m_Tag. Changes
 * on the tag's own properties reach Tag_Description_OnChanging, which copies them back into the
 * wrappers. The m_bNotifyPropertyChanges flag mutes the wrapper-to-tag path while copiaDados
 * copies another instance. Dispose releases the wrappers and removes the tag subscriptions, and
 * _disposed makes later tag callbacks return at once.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Editors;
using Kernel.Tag;
using Editors.PropertyObjects;
using System.Windows;
using Color = System.Windows.Media.Color;

using ConfigSuite.Internationalization;
using ConfigSuite.AttributeHelper;
using Kernel.Messages;
using Kernel.Helpers;
using Kernel;

namespace TagsEditor.PropertyObjects
{
	/// <summary>
	/// Property-grid object for a single tag. The attributed wrapper properties are the editable
	/// rows, sorted by their OrderAttribute values, and the Browsable(false) members are left out
	/// of the grid.
	/// </summary>
	public class TPropertyTag : TProperty,ITagsSettings
	{
		#region BrowsableProperties

		#region TagName
		protected PropReadOnly m_sTagName;
		[AttributeCategory("Category_Tag"), AttributeDescription("Description_TagName"), AttributeDisplayName("DisplayName_TagName"), AttributeTooltip("PropertyGrid_Tag_Name"), OrderAttribute(10), OrderCategory(CategoryIndex.Category_3)]
		public virtual PropReadOnly TagName
		{
			get
			{
				return m_sTagName;
			}
			// Only the wrapper is replaced here; unlike most setters below, nothing is written
			// into m_Tag.
			set
			{
				m_sTagName = value;
				SetChanged("TagName");
			}
		}
		#endregion

		#region InitialValue
		/// <summary>
		/// Holds one of five wrapper types, chosen in the constructor from the runtime type of the
		/// tag's initial value, so it is typed object and every reader tests its type before
		/// casting.
		/// </summary>
		protected object m_InitialValue;
		[AttributeCategory("Category_Tag"), OrderCategory(CategoryIndex.Category_3), AttributeDisplayName("DisplayName_InitialValue"), OrderAttribute(20), AttributeTooltip("PropertyGrid_Tag_InitialValue"), AttributeDescription("Description_InitialValue")]
		public virtual object InitialValue
		{
			get
			{
				return m_InitialValue;
			}
			set
			{
				m_InitialValue = value;
				// Pushes the new wrapper's value into the tag, trying the types in this order. A
				// value of none of these types is stored without touching the tag, yet SetChanged
				// still runs.
				if ((m_InitialValue is PropDateTime))
				{
					m_Tag.InitialValue.Value = ((PropDateTime)m_InitialValue).Value;
				}
				else if ((m_InitialValue is PropBool))
				{
					m_Tag.InitialValue.Value = ((PropBool)m_InitialValue).Value;
				}
				else if ((m_InitialValue is ValidatedPropEditInt))
				{
					m_Tag.InitialValue.Value = (object)((PropEditInt)((ValidatedPropEditInt)m_InitialValue)).Value;
				}
				else if ((m_InitialValue is ValidatedPropEditDouble))
				{
					m_Tag.InitialValue.Value = (object)((PropEditDouble)((ValidatedPropEditDouble)m_InitialValue)).Value;
				}
				else if ((m_InitialValue is PropEdit))
				{
					m_Tag.InitialValue.Value = ((PropEdit)m_InitialValue).Text;
				}
				SetChanged("InitialValue");
			}
		}
		#endregion

		#region Description
		protected PropEdit m_Description;
		[AttributeCategory("Category_Tag"), AttributeDescription("Description_Description"), AttributeDisplayName("DisplayName_Description"), AttributeTooltip("PropertyGrid_Tag_Description"), OrderAttribute(25), OrderCategory(CategoryIndex.Category_3)]
		public virtual PropEdit Description
		{
			get
			{
				return m_Description;
			}
			set
			{
				m_Description = value;
                // The text is copied into the tag at once, so the tag and the grid agree before
                // any change event fires.
                m_Tag.Description.ValueString = m_Description.Text;
				SetChanged("Description");
			}
		}

		#endregion

		#region RetentiveValue
		protected PropBool m_bRetentiveValue;
		[AttributeCategory("Category_Tag"), OrderCategory(CategoryIndex.Category_3),AttributeDisplayName("DisplayName_RetentiveValue"), AttributeDescription("Description_RetentiveValue"), AttributeTooltip("PropertyGrid_Tag_RetentiveValue"), OrderAttribute(70)]
		public virtual PropBool RetentiveValue
		{
			get
			{
				return m_bRetentiveValue;
			}
			set
			{
				m_bRetentiveValue = value;
				m_Tag.RetentiveValue.ValueBool = m_bRetentiveValue.Value;
				SetChanged("RetentiveValue");
			}
		}
		#endregion

		#region OpcAccess
		protected PropCombo m_pcOpcAccess;
        [AttributeCategory("Category_Tag"), OrderCategory(CategoryIndex.Category_3),AttributeDisplayName("DisplayName_OpcAccess"), AttributeDescription("Description_OpcAccess"), AttributeTooltip("PropertyGrid_Tag_OPCAccess"), OrderAttribute(50)]
		public virtual PropCombo OpcAccess
		{
			get
			{
				return m_pcOpcAccess;
			}
			set
			{
				m_pcOpcAccess = value;
				// The combo index is written straight into the tag's integer access value, so the
				// option order built in the constructor is the encoding.
				m_Tag.OPCAccess.ValueInt = m_pcOpcAccess.SelectedIndex;
				SetChanged("OpcAccess");
			}
		}
		#endregion

		#region Comm
		protected PropComm m_Comm;
        [AttributeCategory("Category_Tag"), AttributeDescription("Description_Communication"), AttributeDisplayName("DisplayName_Communication"), AttributeTooltip("PropertyGrid_Tag_Communication"), OrderAttribute(80), OrderCategory(CategoryIndex.Category_3)]
		public virtual PropComm Comm
		{
			get
			{
				return m_Comm;
			}
			set
			{
				// Only the wrapper is replaced; the communication string reaches the tag through
				// ProcessPropertyChanged when the wrapper reports a change.
				m_Comm = value;
				SetChanged("Comm");
			}
		}
		#endregion

		#region IsViewerTag
		protected PropBool m_bIsViewerTag;
		[AttributeCategory("Category_Tag"), OrderCategory(CategoryIndex.Category_3), AttributeDisplayName("DisplayName_IsViewerTag"), AttributeDescription("Description_IsViewerTag"), AttributeTooltip("PropertyGrid_Tag_ViewerTagScope"), OrderAttribute(70)]
		public virtual PropBool IsViewerTag
		{
			get
			{
				return m_bIsViewerTag;
			}
			set
			{
				m_bIsViewerTag = value;
				// IsViewerTag is a plain bool on the tag, unlike the other settings, which go
				// through tag property objects.
				m_Tag.IsViewerTag = m_bIsViewerTag.Value;
				SetChanged("IsViewerTag");
			}
		}
		#endregion

		#region ValueOnBadQuality
		protected PropBool m_bValueOnBadQuality;
		[AttributeCategory("Category_Tag"), OrderCategory(CategoryIndex.Category_3), AttributeDisplayName("DisplayName_ValueOnBadQuality"), AttributeDescription("Description_ValueOnBadQuality"), AttributeTooltip("PropertyGrid_Tag_ValueOnBadQuality"), OrderAttribute(70)]
		public virtual PropBool ValueOnBadQuality
		{
			get
			{
				return m_bValueOnBadQuality;
			}
			set
			{
				m_bValueOnBadQuality = value;
				m_Tag.ValueOnBadQuality.Value = m_bValueOnBadQuality.Value;
				SetChanged("ValueOnBadQuality");
			}
		}
		#endregion

		#endregion

		/// <summary>
		/// The tag being edited, shared by every sync path. Dispose sets it to null, after which
		/// Tag and TagObject return null.
		/// </summary>
		protected ITag m_Tag;
		/// <summary>
		/// Set once SetNotificationChanges has subscribed, so a second call returns without adding
		/// duplicate handlers.
		/// </summary>
		private bool m_bNotificationsRegistered;
		/// <summary>
		/// While false, ProcessPropertyChanged ignores wrapper changes; copiaDados clears it during
		/// a copy.
		/// </summary>
		protected bool m_bNotifyPropertyChanges;

		#region Construtor
		/// <summary>
		/// Builds every wrapper from the tag's current settings and then subscribes to both sides.
		/// Registration comes last because SetNotificationChanges reads every wrapper field. IsUDT
		/// only hides the communication row.
		/// </summary>
		public TPropertyTag(string sTagName, ITag tag, bool IsUDT)
		{
			m_Tag = tag;

			#region ValueOfProperties
			object oValue = tag.InitialValue.Value;

			// The runtime type of the stored initial value picks the editor. For example, an int 5
			// gives a ValidatedPropEditInt holding 5 and true gives a PropBool, while a string or
			// null falls to the PropEdit branch, with null becoming empty text.
			if ((oValue is int))
			{
				m_InitialValue = new ValidatedPropEditInt();
				((ValidatedPropEditInt)m_InitialValue).Value = (int)oValue;
			}
			else if ((oValue is double))
			{
				m_InitialValue = new ValidatedPropEditDouble();
				((ValidatedPropEditDouble)m_InitialValue).Value = (double?)oValue;
			}
			else if ((oValue is DateTime))
			{
				m_InitialValue = new PropDateTime();
				((PropDateTime)m_InitialValue).Value = (DateTime)oValue;
			}
			else if ((oValue is bool))
			{
				m_InitialValue = new PropBool();
				((PropBool)m_InitialValue).Value = (bool)oValue;
			}
			else
			{
				m_InitialValue = new PropEdit();
				((PropEdit)m_InitialValue).ShowAcPopup = false;
				//Seta o property name das propriedades para que cada uma tenha seu nome, ex:Initial value, Reference
				((PropEdit)m_InitialValue).PropertyName = "InitialValue";
				((PropEdit)m_InitialValue).Text = (oValue == null ? "" : oValue.ToString());
			}
			#endregion

			// The name comes from the caller rather than from the tag, and it is kept only in this
			// read-only editor.
			m_sTagName = new PropReadOnly();
			m_sTagName.Text = sTagName;

			m_bRetentiveValue = new PropBool();
			m_bRetentiveValue.Value = tag.RetentiveValue.ValueBool;

			m_pcOpcAccess = new PropCombo();
			m_pcOpcAccess.Options = new List<string>();
			// Options are added as read, write, read-write, none, so a tag whose
			// OPCAccess.ValueInt is 2 opens with read-write selected; the index and the tag value
			// stay interchangeable in both directions.
			m_pcOpcAccess.Options.Add(StringTable.OpcAccess_Read);
			m_pcOpcAccess.Options.Add(StringTable.OpcAccess_Write);
			m_pcOpcAccess.Options.Add(StringTable.OpcAccess_ReadWrite);
			m_pcOpcAccess.Options.Add(StringTable.OpcAccess_None);
			m_pcOpcAccess.SelectedIndex = tag.OPCAccess.ValueInt;

			m_bValueOnBadQuality = new PropBool();
			m_bValueOnBadQuality.Value = tag.ValueOnBadQuality.ValueBool;
            //Viewer tags synchronization beetwen applications

            m_bIsViewerTag = new PropBool();
            m_bIsViewerTag.Value = tag.IsViewerTag;

            m_Comm = new PropComm(m_Tag);
			// For a user data type member the communication row is collapsed rather than left out,
			// so registration and disposal still treat m_Comm like every other field.
			if (IsUDT)
			{
				m_Comm.IsVisible = System.Windows.Visibility.Collapsed;
			}
			else
			{
				m_Comm.IsVisible = System.Windows.Visibility.Visible;
			}

			m_Description = new PropEdit();
			m_Description.ShowAcPopup = false;

			// Set values by tag
			m_Description.Text = m_Tag.Description.ValueString;

			m_Description.PropertyName = "Description";

			// Enabled before registration so the first wrapper change is already forwarded to the
			// tag.
			m_bNotifyPropertyChanges = true;

			SetNotificationChanges();
		}
		#endregion

		#region Overrides

		#region ProcessPropertyChanging

		/// <summary>
		/// Maps the wrapper that is about to change to its grid property name and raises the
		/// changing notification. The communication wrapper is reported as CommUri, not Comm, and a
		/// sender that matches no field is ignored.
		/// </summary>
		public virtual void ProcessPropertyChanging(object sender, System.ComponentModel.PropertyChangingEventArgs e)
		{
			if (sender == m_sTagName)
			{
				SetChanging("TagName");
			}
			else if (sender == m_InitialValue)
			{
				SetChanging("InitialValue");
			}
			else if (sender == m_Description)
			{
				SetChanging("Description");
			}
			else if (sender == m_bRetentiveValue)
			{
				SetChanging("RetentiveValue");
			}
			else if (sender == m_pcOpcAccess)
			{
				SetChanging("OpcAccess");
			}
			else if (sender == m_Comm)
			{
				SetChanging("CommUri");
			}
			else if (sender == m_bIsViewerTag)
			{
				SetChanging("IsViewerTag");
			}
			else if (sender == m_bValueOnBadQuality)
			{
				SetChanging("ValueOnBadQuality");
			}
		}

        #endregion

        #region ProcessPropertyChanged

        public virtual void ProcessPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			// IsCommonPropertyEqual changes carry no setting for the tag, so they stop here before
			// the sender is checked.
			if (e.PropertyName == "IsCommonPropertyEqual")
			{
				return;
			}
			else if (!m_bNotifyPropertyChanges)
			{
				return;
			}

			// Each branch raises the grid notification first and then mirrors the wrapper's value
			// into the matching tag property.
			if (sender == m_sTagName)
			{
				SetChanged("TagName");
			}
			else if (sender == m_bRetentiveValue)
			{
				SetChanged("RetentiveValue");
				m_Tag.RetentiveValue.ValueBool = m_bRetentiveValue.Value;
			}
            else if (sender == m_bIsViewerTag)
            {
				SetChanged("IsViewerTag");
                m_Tag.IsViewerTag = m_bIsViewerTag.Value;
            }
			else if (sender == m_bValueOnBadQuality)
			{
				SetChanged("ValueOnBadQuality");
				m_Tag.ValueOnBadQuality.ValueBool = m_bValueOnBadQuality.Value;
			}
			else if (sender == m_InitialValue)
			{
                SetChanged("InitialValue");

				// Typed setters are used here, not the plain Value used by the InitialValue
				// setter. The sender's runtime type, fixed in the constructor, decides which one
				// runs.
				if (sender is PropEdit)
				{
					m_Tag.InitialValue.Value = ((PropEdit)m_InitialValue).Text;
				}
				else if (sender is PropBool)
				{
					m_Tag.InitialValue.ValueBool = ((PropBool)m_InitialValue).Value;
				}
				else if (sender is PropDateTime)
				{
					m_Tag.InitialValue.ValueDateTime = ((PropDateTime)m_InitialValue).Value;
				}
				else if (sender is ValidatedPropEditInt)
				{
					m_Tag.InitialValue.ValueInt = ((ValidatedPropEditInt)m_InitialValue).Value;
				}
				else if (sender is ValidatedPropEditDouble)
				{
					m_Tag.InitialValue.ValueReal = ((ValidatedPropEditDouble)m_InitialValue).Value.Value;
				}
			}
			else if (sender == m_Description)
			{
				SetChanged("Description");
				m_Tag.Description.Value = m_Description.Text;
			}
			else if (sender == m_pcOpcAccess)
			{
				SetChanged("OpcAccess");
				m_Tag.OPCAccess.ValueInt = m_pcOpcAccess.SelectedIndex;
			}
			else if (sender == m_Comm)
			{
				SetChanged("CommUri");
				// The raw Comm string and the parsed CommUri are both set from the same text, so
				// the tag's two views of the address agree.
				m_Tag.Comm.ValueString = m_Comm.CommUri;
				m_Tag.CommUri.Uri = m_Comm.CommUri;
			}
		}
		#endregion

		#region SetNotificationChanges

		/// <summary>
		/// Subscribes the grid-to-tag direction on each wrapper and the tag-to-grid direction on
		/// the tag's properties. Every tag-side subscription shares the single
		/// Tag_Description_OnChanging handler, which tells them apart by property ID.
		/// </summary>
		public virtual void SetNotificationChanges()
		{
			if (m_bNotificationsRegistered)
			{
				return;
			}

			m_sTagName.RegisterOnPropertyChanging(new PropertyChangingEventHandler(ProcessPropertyChanging));
			m_sTagName.RegisterOnPropertyChanged(new PropertyChangedEventHandler(ProcessPropertyChanged));

			m_Description.RegisterOnPropertyChanging(new PropertyChangingEventHandler(ProcessPropertyChanging));
			m_Description.RegisterOnPropertyChanged(new PropertyChangedEventHandler(ProcessPropertyChanged));
			m_Tag.Description.RegisterOnChanging(new PropertyChangingHandler(Tag_Description_OnChanging));

			// Only the branch for the wrapper type created in the constructor runs, so exactly one
			// InitialValue wrapper is wired.
			if (m_InitialValue is ValidatedPropEditInt)
			{
				((ValidatedPropEditInt)m_InitialValue).RegisterOnPropertyChanged(new PropertyChangedEventHandler(ProcessPropertyChanged));
				((ValidatedPropEditInt)m_InitialValue).RegisterOnPropertyChanging(new PropertyChangingEventHandler(ProcessPropertyChanging));
			}
			else if (m_InitialValue is ValidatedPropEditDouble)
			{
				((ValidatedPropEditDouble)m_InitialValue).RegisterOnPropertyChanged(new PropertyChangedEventHandler(ProcessPropertyChanged));
				((ValidatedPropEditDouble)m_InitialValue).RegisterOnPropertyChanging(new PropertyChangingEventHandler(ProcessPropertyChanging));
			}
			else if (m_InitialValue is PropDateTime)
			{
				((PropDateTime)m_InitialValue).RegisterOnPropertyChanged(new PropertyChangedEventHandler(ProcessPropertyChanged));
				((PropDateTime)m_InitialValue).RegisterOnPropertyChanging(new PropertyChangingEventHandler(ProcessPropertyChanging));

			}
			else if (m_InitialValue is PropBool)
			{
				((PropBool)m_InitialValue).RegisterOnPropertyChanged(new PropertyChangedEventHandler(ProcessPropertyChanged));
				((PropBool)m_InitialValue).RegisterOnPropertyChanging(new PropertyChangingEventHandler(ProcessPropertyChanging));
			}
			else if (m_InitialValue is PropEdit)
			{
				((PropEdit)m_InitialValue).RegisterOnPropertyChanged(new PropertyChangedEventHandler(ProcessPropertyChanged));
				((PropEdit)m_InitialValue).RegisterOnPropertyChanging(new PropertyChangingEventHandler(ProcessPropertyChanging));
			}

			m_Tag.Name.RegisterOnChanging(new PropertyChangingHandler(Tag_Description_OnChanging));
			m_Tag.InitialValue.RegisterOnChanging(new PropertyChangingHandler(Tag_Description_OnChanging));
			m_bRetentiveValue.RegisterOnPropertyChanged(new PropertyChangedEventHandler(ProcessPropertyChanged));
			m_bRetentiveValue.RegisterOnPropertyChanging(new PropertyChangingEventHandler(ProcessPropertyChanging));
			m_Tag.RetentiveValue.RegisterOnChanging(new PropertyChangingHandler(Tag_Description_OnChanging));
			m_bValueOnBadQuality.RegisterOnPropertyChanged(new PropertyChangedEventHandler(ProcessPropertyChanged));
			m_bValueOnBadQuality.RegisterOnPropertyChanging(new PropertyChangingEventHandler(ProcessPropertyChanging));
			m_Tag.ValueOnBadQuality.RegisterOnChanging(new PropertyChangingHandler(Tag_Description_OnChanging));

			m_pcOpcAccess.RegisterOnPropertyChanged(new PropertyChangedEventHandler(ProcessPropertyChanged));
			m_pcOpcAccess.RegisterOnPropertyChanging(new PropertyChangingEventHandler(ProcessPropertyChanging));

			m_Tag.OPCAccess.RegisterOnChanging(new PropertyChangingHandler(Tag_Description_OnChanging));
			m_Comm.RegisterOnPropertyChanged(new PropertyChangedEventHandler(ProcessPropertyChanged));
			m_Comm.RegisterOnPropertyChanging(new PropertyChangingEventHandler(ProcessPropertyChanging));
			// The communication property is reached through the PropComm wrapper's Tag, the same
			// path Dispose uses to remove this subscription.
			m_Comm.Tag.Comm.RegisterOnChanging(new PropertyChangingHandler(Tag_Description_OnChanging));

            m_bIsViewerTag.RegisterOnPropertyChanged(new PropertyChangedEventHandler(ProcessPropertyChanged));
            m_bIsViewerTag.RegisterOnPropertyChanging(new PropertyChangingEventHandler(ProcessPropertyChanging));

			m_bNotificationsRegistered = true;
        }

        #endregion
		
		[HidePropertyAttribute]
		[Browsable(false)]
		public virtual ITag Tag
		{
			get { return m_Tag; }			
		}
		#region IsDataType
		/// <summary>
		/// Checks if tag instanced is a Udt.
		/// </summary>
		[Browsable(false)]
		public bool IsDataType
		{
			get
			{
				// Returns false when there is no tag, when no root manager is found, when the root
				// has no name, or when UDTs is missing.
				if (m_Tag == null)
				{
					return false;
				}
				// Walks up to the topmost TagManager. For a chain Valve, then Motor, then no
				// parent, the walk stops at Motor.
				TagManager tagCheck = m_Tag.GetParent();
				while (tagCheck != null && tagCheck.GetParent() != null)
				{
					tagCheck = tagCheck.GetParent();
				}
				if (tagCheck == null)
				{
					return false;
				}
				// A root with Version 0 answers from its IsCreatingUdt flag instead of the UDT
				// table.
				if (tagCheck.Version == 0)
				{
					return tagCheck.IsCreatingUdt;
				}
				if (tagCheck.Name == null)
				{
					return false;
				}
				if (Kernel.Tag.TagManager.UDTs == null)
				{
					return false;
				}
				// The name is upper-cased before the lookup, so a root named motor is found only
				// under the key MOTOR.
				return Kernel.Tag.TagManager.UDTs.ContainsKey(tagCheck.Name.ToUpper());
			}
		} 
		#endregion

		#region AlarmsSettings
		public void SelectAlarmsSettings()
		{
			// Only raises a change notification named AlarmsSettings; no tag value is touched.
			SetChanged("AlarmsSettings");
		}
		#endregion

		#region Tag_Description_OnChanging
		/// <summary>
		/// Tag-to-grid callback for every subscribed tag property. It resolves the property ID to a
		/// name and copies newValue into the matching wrapper, and it returns true on every path,
		/// including after disposal and for unknown names.
		/// </summary>
		bool Tag_Description_OnChanging(ITagProperty tagProperty, int lPropertyID, object newValue)
		{
			if (_disposed)
			{
				return true;
			}

			// The tag turns the ID into a name, and the branches below compare that name against
			// upper-case constants.
			string name = m_Tag.GetPropertyName(lPropertyID);

			if (name == null)
			{
				return true;
			}
			if (name == "NAME")
			{
				if (m_sTagName == newValue)
				{
					return true;
				}
				m_sTagName.Text = newValue.ToString();				
			}
			else if (name == "INITIALVALUE")
			{
				if (m_InitialValue == newValue)
				{
					return true;
				}
				// Each typed branch also requires newValue to have the wrapper's type and to
				// differ from the current value. A value that already matches is therefore not set
				// again, which would otherwise send another change from the wrapper through
				// ProcessPropertyChanged.
				if ((m_InitialValue is PropEdit) && ((PropEdit)m_InitialValue).Text != newValue.ToString())
				{
					((PropEdit)m_InitialValue).Text = newValue.ToString();
				}
				else if (m_InitialValue is PropBool && newValue is bool && ((PropBool)m_InitialValue).Value != (bool)newValue)
				{
					((PropBool)m_InitialValue).Value = (bool)newValue;
				}
				else if ((m_InitialValue is ValidatedPropEditDouble) && newValue is double && ((ValidatedPropEditDouble)m_InitialValue).Value != (double)newValue)
				{
                    ((ValidatedPropEditDouble)m_InitialValue).Value = (double?)newValue;
				}
				else if ((m_InitialValue is ValidatedPropEditInt) && newValue is int)
				{
					if (((ValidatedPropEditInt)m_InitialValue).Value != (int)newValue)
					{
						((ValidatedPropEditInt)m_InitialValue).Value = (int)newValue;
					}					
				}

				else if (m_InitialValue is PropDateTime && newValue is DateTime && ((PropDateTime)m_InitialValue).Value != (DateTime)newValue)
				{
					((PropDateTime)m_InitialValue).Value = (DateTime)(newValue);
				}
			}
			else if (name == "DESCRIPTION")
			{
				if (m_Description == newValue)
				{
					return true;
				}
				m_Description.Text = newValue.ToString();
			}
			else if (name == "RETENTIVEVALUE")
			{
				if (m_bRetentiveValue == newValue)
				{
					return true;
				}

				m_bRetentiveValue.Value = (bool)newValue;
			}
			else if (name == "VALUEONBADQUALITY")
			{
				if (m_bValueOnBadQuality == newValue)
				{
					return true;
				}
				m_bValueOnBadQuality.Value = (bool)newValue;
			}
			else if (name == "OPCACCESS")
			{
				// Only the selected index is compared, and the cast requires newValue to be an int
				// here.
				if (m_pcOpcAccess.SelectedIndex == (int)newValue)
				{
					return true;
				}
				m_pcOpcAccess.SelectedIndex = (int)newValue;
			}
			else if (name == "COMM")
			{
				if (m_Comm.CommUri != newValue.ToString())
				{
					m_Comm.CommUri = newValue.ToString();

					// ChangedTypeName compares the tag's current Comm string with the incoming
					// one. An empty result, or a change named IsRead or IsEnabled, raises no
					// Communication notification, while any other named change does.
					string changedType = HdaURI.ChangedTypeName(m_Comm.Tag.Comm.ValueString, newValue.ToString());
					if (!string.IsNullOrEmpty(changedType) && !changedType.Equals("IsRead") && !changedType.Equals("IsEnabled"))
					{
						SetChanged("Communication");
					}
				}
			}
			else if (name == "ISVIWERTAG")
			{
				if (m_bIsViewerTag == newValue)
				{
					return true;
				}
				m_bIsViewerTag.Value = (bool)newValue;
			}
			
			return true;
		}
		#endregion

		#region CopiaDados
		/// <summary>
		/// Copies the retentive, viewer, bad-quality, initial value and description settings and
		/// the changed flag from another TPropertyTag. Name, OPC access and communication stay as
		/// they are, and an argument of any other type is ignored.
		/// </summary>
		public override void copiaDados(TProperty tProp)
		{
			if (!(tProp is TPropertyTag))
			{
				return;
			}

			// Mutes ProcessPropertyChanged, so the copied values are neither flagged as new
			// changes nor written into this instance's tag.
			m_bNotifyPropertyChanges = false;

			TPropertyTag tagCop = (TPropertyTag)tProp;

			m_bChanged = tagCop.m_bChanged;
			m_bRetentiveValue.Value = tagCop.m_bRetentiveValue.Value;
            m_bIsViewerTag.Value = tagCop.m_bIsViewerTag.Value;
            m_bValueOnBadQuality.Value = tagCop.m_bValueOnBadQuality.Value;
			#region InitialValue
			// The initial value is copied only when both instances hold the same wrapper type. For
			// example, an int wrapper copying from a double wrapper keeps its own value.
			if (m_InitialValue is PropEdit && tagCop.m_InitialValue is PropEdit)
			{
				((PropEdit)m_InitialValue).Text = ((PropEdit)tagCop.m_InitialValue).Text;
			}
			else if (m_InitialValue is PropBool && tagCop.m_InitialValue is PropBool)
			{
				((PropBool)m_InitialValue).Value = ((PropBool)tagCop.m_InitialValue).Value;
			}
			else if (m_InitialValue is PropDateTime && tagCop.m_InitialValue is PropDateTime)
			{
				((PropDateTime)m_InitialValue).Value = ((PropDateTime)tagCop.m_InitialValue).Value;
			}
			else if (m_InitialValue is ValidatedPropEditInt && tagCop.m_InitialValue is ValidatedPropEditInt)
			{
				((PropEditInt)((ValidatedPropEditInt)m_InitialValue)).Value = ((PropEditInt)((ValidatedPropEditInt)tagCop.m_InitialValue)).Value;
			}
			else if (m_InitialValue is ValidatedPropEditDouble && tagCop.m_InitialValue is ValidatedPropEditDouble)
			{
				((PropEditDouble)((ValidatedPropEditDouble)m_InitialValue)).Value = ((PropEditDouble)((ValidatedPropEditDouble)tagCop.m_InitialValue)).Value;
			}
			#endregion
			m_Description.Text = tagCop.m_Description.Text;
			
			m_bNotifyPropertyChanges = true;			
		}
		#endregion

		#region Dispose

		/// <summary>
		/// Releases the wrappers and removes the tag subscriptions. When _disposed is already set,
		/// this returns at once, and Tag_Description_OnChanging also returns at once.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (_disposed)
			{
				return;
			}

			if (disposing)
			{
				#region Communication
				// The Comm callback is unregistered here through m_Comm, before m_Comm is disposed
				// and set to null.
				if (m_Comm != null)
				{
					if (m_Comm.Tag != null && m_Comm.Tag.Comm != null)
					{
						m_Comm.Tag.Comm.UnregisterOnChanging(new PropertyChangingHandler(Tag_Description_OnChanging));
					}
					m_Comm.Dispose();
					m_Comm = null;
				}
				#endregion

				if (m_Description != null)
				{
					m_Description.Dispose();
					m_Description = null;
				}

				#region Changing Value
				#region InitialValue
				// The InitialValue wrapper is disposed through whichever concrete type the
				// constructor created.
				if (m_InitialValue != null)
				{
					if (m_InitialValue is PropEdit)
					{
						((PropEdit)m_InitialValue).Dispose();
					}
					else if (m_InitialValue is PropBool)
					{
						((PropBool)m_InitialValue).Dispose();
					}
					else if (m_InitialValue is ValidatedPropEditDouble)
					{
						((ValidatedPropEditDouble)m_InitialValue).Dispose();
					}
					else if (m_InitialValue is ValidatedPropEditInt)
					{
						((ValidatedPropEditInt)m_InitialValue).Dispose();
					}
					else if (m_InitialValue is PropDateTime)
					{
						((PropDateTime)m_InitialValue).Dispose();
					}
					m_InitialValue = null;
				}
				#endregion
				#endregion

				#region OpcAccess
				if (m_pcOpcAccess != null)
				{
					m_pcOpcAccess.Dispose();
					m_pcOpcAccess = null;
				}
				#endregion

				if (m_sTagName != null)
				{
					m_sTagName.Dispose();
					m_sTagName = null;
				}

				if (m_bRetentiveValue != null)
				{
					m_bRetentiveValue.Dispose();
					m_bRetentiveValue = null;
				}

	            #region IsViewerTag
	            if (m_bIsViewerTag != null)
	            {
	                m_bIsViewerTag.Dispose();
	                m_bIsViewerTag = null;
	            }            
	            #endregion

				if (m_bValueOnBadQuality != null)
				{
					m_bValueOnBadQuality.Dispose();
					m_bValueOnBadQuality = null;
				}

	            // The tag-side handlers are removed before m_Tag is cleared, because the tag
	            // properties can only be reached through it.
	            if (m_Tag != null)
				{
					if (m_Tag.Description != null)
					{
						m_Tag.Description.UnregisterOnChanging(new PropertyChangingHandler(Tag_Description_OnChanging));
					}

					if (m_Tag.InitialValue != null)
					{
						m_Tag.InitialValue.UnregisterOnChanging(new PropertyChangingHandler(Tag_Description_OnChanging));
					}

					if (m_Tag.OPCAccess != null)
					{
						m_Tag.OPCAccess.UnregisterOnChanging(new PropertyChangingHandler(Tag_Description_OnChanging));
					}

					if (m_Tag.Name != null)
					{
						m_Tag.Name.UnregisterOnChanging(new PropertyChangingHandler(Tag_Description_OnChanging));
					}

					if (m_Tag.RetentiveValue != null)
					{
						m_Tag.RetentiveValue.UnregisterOnChanging(new PropertyChangingHandler(Tag_Description_OnChanging));
					}

					if (m_Tag.ValueOnBadQuality != null)
					{
						m_Tag.ValueOnBadQuality.UnregisterOnChanging(new PropertyChangingHandler(Tag_Description_OnChanging));
					}

					m_Tag = null;
				}
			}

			// The base call runs whether or not disposing is true.
			base.Dispose(disposing);
		}
		#endregion

		#region TagObject
		[Browsable(false)]
		public override object TagObject
		{
			// Returns the same tag as Tag, for callers that work with the base type.
			get { return m_Tag; }
		}

		#endregion
				
		#region LayoutValue

		[Browsable(false)]
		public string LayoutValue
		{
			get
			{
				// Always null, and any value assigned is discarded.
				return null;
			}
			set
			{
				//Does not have option
			}
		}
		#endregion		

		/// <summary>
		/// Get the getIndex of current tag
		/// </summary>
		/// <returns> Returns the format type date-time or string</returns>
		public override string getIndex()
		{
			// Reports the kind of initial value editor: a text editor gives string, a date editor
			// gives date-time, and any other wrapper gives an empty string.
			if (this.InitialValue is PropEdit)
			{
				return "string";
			}
			else if (this.InitialValue is PropDateTime)
			{
				return "date-time";
			}
			return "";
		}
		#endregion

		#region EventHandlers

		#region AlarmSettings_Click
		/// <summary>
		/// Raises a change notification named AlarmSettings, which differs from the AlarmsSettings
		/// name raised by SelectAlarmsSettings.
		/// </summary>
		public void AlarmSettings_Click(object sender, RoutedEventArgs e)
		{
			SetChanged("AlarmSettings");
		}
        #endregion

        #region GetEditorReference
        /// <summary>
        /// Gets the parent name and the atomic name of the tag
        /// </summary>
        public override EditorReference GetEditorReference()
        {
            // A missing tag or parent yields empty strings instead of failing, and the last
            // argument is always false here.
            return new Kernel.Messages.TagEditorReference((m_Tag == null || m_Tag.GetParent() == null) ? "" : m_Tag.GetParent().Name, m_Tag == null ? "" : m_Tag.AtomicName, false);
        }
        #endregion

        #endregion
    }
}
