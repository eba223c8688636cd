/*
 * Represents a combo-box style property: a list of option strings, a selected index, size limits,
 * margin and an enable checkbox with its label, all raising change notifications through the base
 * container's SetChanging and SetChanged. The SelectedIndex, IsEnabledChecked and Margin setters
 * call SetChanging before writing unless InUndoRedo is set, while the other setters only call
 * SetChanged after writing. Clone copies the values into a new instance of the runtime type, and
 * Clone(object) does the same but keeps the selection only when both combos agree. SetValue copies
 * one named property, or every one of them, from another combo. Serialization hooks record the
 * loaded index as InitialValue and rerun Validate before saving when the error flag is set.
 */
using System;
using System.Linq;
using System.Windows;
using System.ComponentModel;
using Kernel.Helpers;
using Editors;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Kernel.Messages;

namespace Graphics.Objects.Properties
{
    public class GPropCombo : AbstractPropertyContainer, ICloneable, IComparable, IGraphicProperty, ICommonProperty
    {
        #region Field
        /// <summary>
        /// The constructor creates an empty list and Dispose sets it to null, so readers such as
        /// SelectedValue must handle null.
        /// </summary>
        protected List<string> m_lsOptions;       // Tập hợp các giá trị lựa chọn

		/// <summary>
		/// Index into m_lsOptions, where -1 means no selection; nothing checks it against the list
		/// size, and SelectedValue handles out-of-range values instead.
		/// </summary>
		protected int m_nSelectedIndex;           // Giá trị của phần tử đang chọn
		
        /// <summary>
        /// Neither Clone nor SetValue copies this flag, so copies keep the constructor's default of
        /// true.
        /// </summary>
        [DataMember(Name = "PropComboEnabled")]
        private bool enabled;			  // Tình trạng cho chọn của đối tượng

		/// <summary>
		/// The constructor sets 10 for width and 20 for height.
		/// </summary>
		protected double m_dMinWidth;             // Độ rộng tối thiểu	
		protected double m_dMinHeight;             // Độ cao tối thiểu
		
        /// <summary>
        /// Set only in OnDeserialized and not touched by the SelectedIndex setter, so it keeps the
        /// index as it was loaded.
        /// </summary>
        private int initValue;
        private Visibility grBoxVisibility;
		
        private string isEnabledtext;

		private bool isEnabledchecked;
        /// <summary>
        /// Starts as zero on all four sides.
        /// </summary>
        private Thickness m_Margin = new Thickness(0);

        protected bool m_bIsCommonPropertyEqual;
        #endregion
        #region Properties
        [HideProperty]
        public virtual List<string> Options
        {
            get { return m_lsOptions; }
            // The setter has no equality check and stores the caller's list reference rather than
            // a copy.
            set
            {
                m_lsOptions = value;

                SetChanged("Options");
            }
        }
        [HideProperty]
        public virtual int SelectedIndex
        {
            get { return m_nSelectedIndex; }

            set
            {
                if (m_nSelectedIndex != value)
                {
                    // SetChanging runs before the field is written, so the base still sees the old
                    // value; it is skipped when the old index is -1 and during undo/redo replay.
                    if (m_nSelectedIndex != -1 && !InUndoRedo)
                        SetChanging("SelectedIndex");
                    m_nSelectedIndex = value;
                    SetChanged("SelectedIndex");
                    // SelectedValue is derived from the index, so it is notified too.
                    SetChanged("SelectedValue");
                }
            }
        }

        public bool PropComboEnabled
        {
            get { return enabled; }

            set
            {
                // Unlike SelectedIndex, this setter never calls SetChanging.
                if (enabled != value)
                {
                    enabled = value;
                    SetChanged("PropComboEnabled");
                }
            }

        }

        [HideProperty]
        public virtual double MinWidth
        {
            get { return m_dMinWidth; }
            set
            {
                m_dMinWidth = value;
                SetChanged("MinWidth");
            }
        }

        [HideProperty]
        public virtual double MinHeight
        {
            get { return m_dMinHeight; }
            set
            {
                m_dMinHeight = value;
                SetChanged("MinHeight");
            }
        }

        [Browsable(false)]
        public int InitialValue
        {
            get { return initValue; }
        }
        
        public Visibility GroupBoxVisibility
        {
            set
            {
                if (grBoxVisibility != value)
                {
                    grBoxVisibility = value;
                    SetChanged("GroupBoxVisibility");
                }
            }
            
            get
            { return grBoxVisibility; }
        }
        
        public string IsEnabledText
        {
            set
            {
                if (isEnabledtext != value)
                {
                    isEnabledtext = value;
                    SetChanged("IsEnabledText");
                }
            }
            
            get
            { return isEnabledtext; }
        }

        public bool IsEnabledChecked
        {
            get { return isEnabledchecked; }

            set
            {
                if (isEnabledchecked != value)
                {
                    // Same pattern as SelectedIndex: during undo/redo replay the value is written
                    // without SetChanging, but SetChanged is still raised.
                    if (InUndoRedo)
                        isEnabledchecked = value;
                    else
                    {
                        SetChanging("IsEnabledChecked");
                        isEnabledchecked = value;
                    }

                    SetChanged("IsEnabledChecked");
                }
            }
        }

        public Thickness Margin
        {
            get { return m_Margin; }

            set
            {
                // Thickness compares by value, so an equal margin raises no notification.
                if (m_Margin == value)
                    return;

                if (!InUndoRedo)
                    SetChanging("Margin");

                m_Margin = value;

                SetChanged("Margin");
            }
        }

        public string SelectedValue
        {
            // Example: with Options {"A","B"}, index 1 gives "B", while index 2, index -1 or a
            // null list gives an empty string.
            get { return m_lsOptions == null || m_nSelectedIndex <= -1 || m_nSelectedIndex >= m_lsOptions.Count ? string.Empty : m_lsOptions[m_nSelectedIndex]; }
        }
        #endregion
        #region Constructor
        /// <summary>
        /// Sets the defaults; the checkbox label starts as an empty string rather than null.
        /// </summary>
        public GPropCombo()
		{
			m_lsOptions			= new List<string> ();
			
            enabled				= true;
			
            m_dMinWidth			= 10;
			m_dMinHeight		= 20;

            grBoxVisibility = Visibility.Collapsed;
            isEnabledtext = "";

            isEnabledchecked = true;
			m_bIsCommonPropertyEqual = true;
		}
        #endregion
        #region Method
        public virtual object Clone()
        {
            // CreateInstance on GetType() builds the runtime subtype through its parameterless
            // constructor, but only the fields listed below are copied.
            GPropCombo newComboProp = (GPropCombo)Activator.CreateInstance(GetType());

            // A fresh list is built so the clone and the source do not share the same options.
            newComboProp.Options = new List<string>();

			foreach (String item in Options)
                newComboProp.Options.Add(item);
			
            newComboProp.SelectedIndex			= SelectedIndex;
			
            newComboProp.MinWidth				= MinWidth;
			newComboProp.MinHeight				= MinHeight;
            newComboProp.GroupBoxVisibility = GroupBoxVisibility;
            newComboProp.IsEnabledText                  = IsEnabledText;
            newComboProp.IsEnabledChecked				= IsEnabledChecked;
			newComboProp.Margin					= Margin;
			
            return newComboProp;
        }

        public virtual object Clone(object obj)
        {
            // Any object that is not a GPropCombo gives null.
            if (!(obj is GPropCombo))
                return null;

            GPropCombo combo = (GPropCombo)Activator.CreateInstance(GetType());

            combo.Options = new List<string>();

            foreach (String item in Options)
                combo.Options.Add(item);

            // Example: this index 2 and the other's index 2 give 2, while the other's index 3
            // gives -1. The options always come from this instance.
            if (SelectedIndex == ((GPropCombo)obj).SelectedIndex)
                combo.SelectedIndex = SelectedIndex;
            else
                combo.SelectedIndex = -1;

            combo.MinWidth = MinWidth;
            combo.MinHeight = MinHeight;
            combo.GroupBoxVisibility = GroupBoxVisibility;
            combo.IsEnabledText = IsEnabledText;
            combo.IsEnabledChecked = IsEnabledChecked;
            combo.Margin = Margin;
            return combo;
        }

        /// <summary>
        /// Returns only 0 or 1: 0 when both SelectedIndex values match, with options and other
        /// fields ignored, and 1 otherwise, including for null or non-combo input.
        /// </summary>
        public int CompareTo(object obj)
        {
            GPropCombo comp = obj as GPropCombo;

            if (comp == null)
                return 1;

            if (comp.SelectedIndex == SelectedIndex)
                return 0;

            return 1;
        }

        /// <summary>
        /// A null or empty propertyName copies every property; a known name copies just that one;
        /// unknown names and non-GPropCombo values do nothing.
        /// </summary>
        public void SetValue(object newValue, string propertyName)
        {
            GPropCombo objectToDuplicate = newValue as GPropCombo;

            if (objectToDuplicate == null)
                return;

            switch (propertyName)
            {
                case null:
                case "":
                    if (objectToDuplicate.Options != null)
                    {
                        // The list is replaced only when the contents differ in order or value.
                        // The old list is cleared in place first, so anyone else holding that
                        // reference sees it emptied.
                        if (Options == null || !Enumerable.SequenceEqual<string>(Options, objectToDuplicate.Options))
                        {
                            if (Options != null)
                                Options.Clear();

                            Options = new List<string>();
                            foreach (String item in objectToDuplicate.Options)
                                Options.Add(item);
                            SetChanged("Options");
                        }
                    }

                    // Each setter is followed by an explicit SetChanged, so a notification is
                    // raised even when the setter skipped an equal value.
                    SelectedIndex = objectToDuplicate.SelectedIndex;
                    SetChanged("SelectedIndex");
                    MinWidth = objectToDuplicate.MinWidth;
                    SetChanged("MinWidth");
                    MinHeight = objectToDuplicate.MinHeight;
                    SetChanged("MinHeight");
                    GroupBoxVisibility = objectToDuplicate.GroupBoxVisibility;
                    SetChanged("GroupBoxVisibility");
                    IsEnabledChecked = objectToDuplicate.IsEnabledChecked;
                    SetChanged("IsEnabledChecked");
                    IsEnabledText = objectToDuplicate.IsEnabledText;
                    SetChanged("IsEnabledText");
                    Margin = objectToDuplicate.Margin;
                    SetChanged("Margin");
                    break;
                case "Margin":
                    Margin = objectToDuplicate.Margin;
                    SetChanged("Margin");
                    break;
                case "Options":
                    // Unlike the copy-all path, this fills the existing list in place, so a null
                    // list here means nothing is copied.
                    if (Options == null)
                        return;
                    if (objectToDuplicate.Options != null)
                    {
                        Options.Clear();
                        foreach (String item in objectToDuplicate.Options)
                            Options.Add(item);
                        SetChanged("Options");
                    }
                    break;
                case "MinWidth":
                    MinWidth = objectToDuplicate.MinWidth;
                    SetChanged("MinWidth");
                    break;
                case "MinHeight":
                    MinHeight = objectToDuplicate.MinHeight;
                    SetChanged("MinHeight");
                    break;
                case "IsEnabledText":
                    IsEnabledText = objectToDuplicate.IsEnabledText;
                    SetChanged("IsEnabledText");
                    break;
                case "SelectedIndex":
                    SelectedIndex = objectToDuplicate.SelectedIndex;
                    SetChanged("SelectedIndex");
                    break;
                case "GroupBoxVisibility":
                    GroupBoxVisibility = objectToDuplicate.GroupBoxVisibility;
                    SetChanged("GroupBoxVisibility");
                    break;
                case "IsEnabledChecked":
                    IsEnabledChecked = objectToDuplicate.IsEnabledChecked;
                    SetChanged("IsEnabledChecked");
                    break;
                default:
                    break;
            }
        }
        #endregion
        #region " Property "
        /// <summary>
        /// The constructor sets it to true; the setter notifies only on a real change.
        /// </summary>
        [Browsable(false)]
        public virtual bool IsCommonPropertyEqual
        {
            get { return m_bIsCommonPropertyEqual; }

            set
            {
                if (m_bIsCommonPropertyEqual == value) return;

                m_bIsCommonPropertyEqual = value;
                SetChanged("IsCommonPropertyEqual");
            }
        }
        /// <summary>
        /// Empty in this class; subclasses may override it.
        /// </summary>
        public virtual void CloneValidationEvents(object oTargetObject) { }
        /// <summary>
        /// When the error flag is set, runs Validate with a throwaway list just before
        /// serialization and discards the messages; here Validate does nothing, so any effect comes
        /// from overrides.
        /// </summary>
        [OnSerializing]
        void WhenSerializing(StreamingContext context)
        {

            List<MessageData> errorMessages;
            if (m_bHasError)
            {
                errorMessages = new List<MessageData>();
                Validate("", ref errorMessages);
                errorMessages.Clear();
            }
        }
        [Browsable(false)]
        public bool HasError
        {
            get { return m_bHasError; }
        }
        /// <summary>
        /// Serialized under the name HasError and read through the HasError property; nothing in
        /// this class sets it.
        /// </summary>
        [DataMember(Name = "HasError")]
        protected bool m_bHasError;
        /// <summary>
        /// Always returns true and adds no errors here; all parameters are ignored.
        /// </summary>
        public virtual bool Validate(string text, ref List<MessageData> errors, string propertyName = "", string objectName = "", string fileName = "", string filePath = "")
        {
            return true;

        }

        /// <summary>
        /// Copies whatever m_nSelectedIndex holds after deserialization into the value exposed by
        /// InitialValue.
        /// </summary>
        [OnDeserialized]
        private void OnDeserialized(StreamingContext context)
        {
            initValue = m_nSelectedIndex;
        }
        #endregion

        #region IDisposable
        private bool disposed = false;
        /// <summary>
        /// The disposed flag makes repeated calls do nothing. Managed cleanup runs only when
        /// disposing is true, and base.Dispose runs once either way.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                if (disposing)
                {
                    // Clear list options
                    if (m_lsOptions != null)
                    {
                        // Nulls each element before clearing; afterwards Options is null and
                        // SelectedValue returns an empty string.
                        for (int i = 0; i < m_lsOptions.Count; ++i)
                        {
                            m_lsOptions[i] = null;
                        }

                        m_lsOptions.Clear();
                        m_lsOptions = null;
                    }

                    isEnabledtext = null;
                }

                base.Dispose(disposing);

                disposed = true;
            }
        }
        #endregion
    }
}
