/*
 * Wraps one tag object as a bindable row for a WPF tag grid. The object can be a plain tag, a tag
 * manager, or a vector of either, and the wrapper exposes its name, type, rank, sizes and dynamic
 * flag with change notification and per-column error text. Each setter follows the same steps:
 * validate, confirm with the user when data may be lost, push an undo memento on the owning TView,
 * and mark the document dirty. It then rebuilds the tag through the shared static TagItemAllocator
 * in ReAllocTag. That rebuild ends in setMembers, which recomputes the cached VectorTag, ectTag
 * and pTag fields and raises notifications. The wrapped object is cloned the first time TagObject
 * or a valid rename touches it, so edits act on a copy, and OnCloneTag subscribers receive the
 * original.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.ComponentModel;
using System.Windows;
using Kernel.Tag;
using Kernel.Helpers;
using WPFHelpers;
using WPFHelpers.Dialogs;

namespace TagsEditor.Controls.TagsList
{
    #region Tag´s helper Class
    /// <summary>
    /// IDataErrorInfo lets the grid mark the Name column while a rejected name is pending; Error
    /// itself always reports nothing.
    /// </summary>
    public class TagWrapper : System.ComponentModel.INotifyPropertyChanged, IDataErrorInfo
    {
        #region Events
        /// <summary>
        /// Raised by CloneTag with this wrapper and the object that existed before cloning.
        /// </summary>
        public event CloneTagDelegate OnCloneTag;
        
        /// <summary>
        /// Subtracts the same delegate before adding it, so registering an equal delegate twice
        /// leaves a single subscription.
        /// </summary>
        public void RegisterOnCloneTag(CloneTagDelegate handler)
        {
            if (OnCloneTag != null)
                UnregisterOnCloneTag(handler);
            OnCloneTag += handler;
        }
        /// <summary>
        /// For each subscribed delegate whose method matches, subtracts handler once; a delegate
        /// with the same method but a different target is not removed by that subtraction.
        /// </summary>
        public void UnregisterOnCloneTag(CloneTagDelegate handler)
        {
            if (OnCloneTag == null) return;

            foreach (Delegate d in OnCloneTag.GetInvocationList())
            {
               if (d.Method == handler.Method)
               {
                    OnCloneTag -= handler;
               }
            }
        }
        public static event SelectTagTypeDelegate SelectTagType
        {
            add { }
            remove { }
        }
        #endregion

        /// <summary>
        /// Checks if this is a System Tags TView
        /// </summary>
        public bool IsSystemTags { get => View == null ? false : View.Document == null ? false : View.Document.Name == null ? false : View.Document.Name.Equals("SystemTags"); }
        #region Original Name
        /// <summary>
        /// Name the tag had before its first valid rename. The Name setter fills it and clears it
        /// when the name returns to it, and CheckInvalidTagName passes it to SwapPendingName.
        /// </summary>
        private string msOriginalName;
        public string OriginalName { get => msOriginalName; 
                                     set 
                                     {
                                            if (msOriginalName != value)
                                            {
                                                  msOriginalName = value;
                                            }
                                     } }
        #endregion

        #region Name
        /// <summary>
        /// While false, the Dimension and Size setters skip the confirmation before shrinking. The
        /// Size setters set it back to true after a shrink goes ahead, and GetTagFromTagObject sets
        /// it to true.
        /// </summary>
        public bool m_sMessageEnabled =true;
        /// <summary>
        /// Text of a rejected name. While it is non-null, Name returns it and HasErrors is true;
        /// the tag keeps its real name.
        /// </summary>
        private string msInvalidName;
        public string Name 
        {
            get 
            {
                // A pending rejected name wins, so the grid keeps showing what the user typed
                // until it is corrected.
                if (msInvalidName != null) return msInvalidName;

                ITypeString oTag;

                // Only one cache is set by setMembers: a vector is read first, then ectTag, then
                // pTag.
                if (VectorTag != null) oTag = VectorTag;
                else if (ectTag != null) oTag = ectTag;
                else oTag = pTag;

                string tagName = oTag.AtomicName;
                // Index brackets are cut away, e.g. "Motor[3]" gives "Motor". A name that starts
                // with '[' (index 0) or has no bracket is returned whole.
                int i = string.IsNullOrEmpty(tagName) ? -1 : tagName.IndexOf('[');
                if (i > 0) tagName = tagName.Substring(0, i);
                return tagName;               
            }
            set 
            {
                if (value == Name) return;

                // Cleared before the checks, so Name below reads the tag's real name rather than
                // the previous rejected text.
                msInvalidName = null;

                // Short-circuit order matters: SwapPendingName runs only after both syntax checks
                // pass, and its refusal is treated like an invalid name.
                if (!TagManager.IsValidTagName(value, false)
                    || !RegularExpressions.ValidTagSintax.IsMatch(value)
                    || (mView != null && !mView.SwapPendingName(Name, value)))
                {
                      // A rejected name still records a memento and marks the document dirty.
                      if (mView != null)
                      {
                            mView.SetSelectedItem(this, false);
                            mView.PushTagNameMemento(mView.TagList.SelectedItem);
                            mView.Document.IsDirty = true;
                      }

                      // Keeps the real name as the original and stores the typed text; the tag
                      // object itself is not renamed.
                      msOriginalName = Name;
                      msInvalidName = value;

                      // Error, HasErrors and Name are all raised, so the grid re-reads the indexer
                      // and shows the error on the Name cell.
                      SetChanged("Error");
                      SetChanged("HasErrors");
                      SetChanged("Name");
                      return;
                }

                // Cloning before renaming makes the rename land on the copy; CloneTag also
                // refreshes the cached tag fields through setMembers.
                if (!IsCloned) CloneTag(moTag);

                // The memento and CheckTagErrorsName run while Name still returns the old name,
                // because SetName happens only below.
                if (mView != null)
                {
                      mView.SetSelectedItem(this, false);
                      mView.PushTagNameMemento(mView.TagList.SelectedItem);
                      mView.Document.IsDirty = true;
                      mView.CheckTagErrorsName(Name);
                }

                // Trace: a tag "A" renamed to "B" stores "A"; renaming "B" back to "A" clears it;
                // renaming "B" to "C" keeps "A".
                if (msOriginalName == null) msOriginalName = Name;
                else if (msOriginalName == value) msOriginalName = null;

                ITypeString oTag;

                if (VectorTag != null) oTag = VectorTag;
                else if(ectTag != null) oTag = ectTag;
                else oTag = pTag;

                if(oTag != null) oTag.SetName(oTag.GetParent(), value);

                msInvalidName = null;

                SetChanged("Error");
                SetChanged("HasErrors");
                SetChanged("Name");

                if(mView != null) mView.SetSelectedProperty(this, true);
            }
        }
        #endregion
        #region Dimension

        /// <summary>
        /// 0 for a scalar, otherwise the vector's rank (1 to 3).
        /// </summary>
        public int Dimension
        {
            get 
            {
                if(VectorTag == null) return 0;
       
                return VectorTag.Rank;
            }
            set
            {
                // Only a decrease asks first. GetCellChild puts the dimension cell (column 2) into
                // edit mode, and its current index is kept in nIndex.
                if (value < Dimension && m_sMessageEnabled)
                {
                     System.Windows.Controls.ComboBox cmbDim = GetCellChild<System.Windows.Controls.ComboBox>(2);

                     if (cmbDim != null) nIndex = cmbDim.SelectedIndex;

                     if (WPFHelpers.Dialogs.CustomMessageBox.Show(System.Windows.Application.Current.MainWindow, ConfigSuite.Internationalization.StringTable.Lower_Dimension_Confirm_Text + "\n" + ConfigSuite.Internationalization.StringTable.Config_Can_Be_Lost, ConfigSuite.Internationalization.StringTable.Dimension_Confirm_Caption, System.Windows.MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.No)
                     {
                            // On No, the Dimension notification is posted to run after the current
                            // binding update, so the grid reads the unchanged rank again.
                            if (System.Windows.Threading.Dispatcher.CurrentDispatcher != null)
                                System.Windows.Threading.Dispatcher.CurrentDispatcher.BeginInvoke(new ThreadStart(RefreshDimension));
                            return;
                     }
                }

                // Without a view only DimensionChange is set; the reallocation happens only inside
                // the view branch.
                if (value != Dimension)
                {
                       DimensionChange = true;
                       if (mView != null)
                       {
                            mView.SetSelectedItem(this, false);
                            mView.PushTagDimensionMemento(mView.TagList.SelectedItem);
                            mView.Document.IsDirty = true;
	                    ReAllocTagDimension(value);
                            mView.SetSelectedProperty(this, true);
                       }
		       }
            }
        }

        /// <summary>
        /// Raises the Dimension notification with IsCloning set, the same flag CloneTag sets around
        /// its rebuild.
        /// </summary>
        private void RefreshDimension()
        {
            IsCloning = true;
            SetChanged("Dimension");
            IsCloning = false;
        }
        int nIndex;
        /// <summary>
        /// Set by the Dimension setter; nothing in this class resets it.
        /// </summary>
        public bool DimensionChange { get => mbDimensionChange; set => mbDimensionChange = value; }
        bool mbDimensionChange;

        #endregion

        #region Size 1
        /// <summary>
        /// Size1c, Size2c and Size3c are set to true by the matching Size setter just before it
        /// reallocates; nothing in this class clears them.
        /// </summary>
        public bool Size1c
        {
            get => mbSize1c; set => mbSize1c = value;
        }
        bool mbSize1c;


        public bool Size2c
        {
            get => mbSize2c; set => mbSize2c = value;
        }
        bool mbSize2c;

        public bool Size3c
        {
            get => mbSize3c; set => mbSize3c = value;
        }
        bool mbSize3c;

        /// <summary>
        /// 1 when there is no vector or the rank is too low, so scalars count as 1x1x1 in the
        /// size-product checks.
        /// </summary>
        public int Size1 
        {
            get 
            {
                if((VectorTag != null) && (VectorTag.Rank >= 1)) return VectorTag.GetLength(0);
                return 1;
            }
            set 
            {
                if(value == Size1) return;

                // Column 3 holds the first size; its KeepOldName is set whenever the new value is
                // refused.
                WPFHelpers.Controls.PhiTextBox txtSize1 = GetCellChild<WPFHelpers.Controls.PhiTextBox>(3);

                // Total elements must stay at most 10000: with Size2 = 100 and Size3 = 1, a value
                // of 100 gives 10000 and passes, while 101 gives 10100 and is refused.
                int i = value * Size2 * Size3;

                if(i > 10000)
                {            
                     CustomMessageBox.Show(Application.Current.MainWindow, string.Format(ConfigSuite.Internationalization.StringTable.ExpressionArraySizeInvalid, Dimension == 1 ? "array" : "matriz", "10000"), ConfigSuite.Internationalization.StringTable.Dimension_Confirm_Caption, MessageBoxButton.OK, MessageBoxImage.Warning);
                     if (txtSize1 != null) txtSize1.KeepOldName = true;
                     return;
                }

                // Only shrinking asks first. Entering 0 over a size of 5 still shows this prompt,
                // then stops at the non-positive check even after Yes.
                if (value < Size1)
                {
                    if (m_sMessageEnabled && WPFHelpers.Dialogs.CustomMessageBox.Show(System.Windows.Application.Current.MainWindow, ConfigSuite.Internationalization.StringTable.Lower_Size_Confirm_Text + "\n" + ConfigSuite.Internationalization.StringTable.Config_Can_Be_Lost, ConfigSuite.Internationalization.StringTable.Dimension_Confirm_Caption, System.Windows.MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.No)
                    {
                         if (txtSize1 != null) txtSize1.KeepOldName = true;
                         return;
                    }
                    m_sMessageEnabled=true;
                }

                // Non-positive sizes are dropped silently, without setting KeepOldName.
                if (value <= 0) return;

                Size1c = true;

                // The memento is pushed before ReAllocTagSize1, so undo captures the previous
                // size.
                if (mView != null)
                {
                    mView.SetSelectedItem(this, false);
                    mView.PushTagSize1Memento(mView.TagList.SelectedItem);
                    mView.Document.IsDirty = true;
                }

                ReAllocTagSize1(value);
                
                if (mView != null) mView.SetSelectedProperty(this, true);
            }
        }

        /// <summary>
        /// Finds the grid cell at row Index and column nColumnIndex, and switches it into edit mode
        /// so its editing template exists. It then applies that template and layout and returns the
        /// first visual child of type T, or null when the cell or its presenter is missing. It
        /// reads mView directly and leaves the cell in edit mode.
        /// </summary>
        private T GetCellChild<T>(int nColumnIndex) where T : System.Windows.Media.Visual
        {
           System.Windows.Controls.DataGridCell c;

           c = WPFHelpers.DataGridHelper.GetCell(mView.TagList.dgTags, Index, nColumnIndex);

           if(c==null) return default(T);

           c.IsEditing = true;

           System.Windows.Controls.ContentPresenter cp;

           cp = c.Content as System.Windows.Controls.ContentPresenter;

           if(cp==null) return default(T);

           cp.ApplyTemplate();
           cp.UpdateLayout();
           return WPFHelpers.DataGridHelper.GetVisualChild<T>(cp);
        }

        /// <summary>
        /// Length of the second dimension when the rank is at least 2, otherwise 1.
        /// </summary>
        public int Size2 
        {
            get 
            {
                if((VectorTag != null) && (VectorTag.Rank >= 2)) return VectorTag.GetLength(1);
                return 1;
            }
            set
            {
                if(value == Size2) return;

                // Column 4 holds the second size. The checks below mirror Size1: a 10000-element
                // cap, a confirmation before shrinking, and non-positive values ignored.
                WPFHelpers.Controls.PhiTextBox txtSize2 = GetCellChild<WPFHelpers.Controls.PhiTextBox>(4);
                
                int l = Size1 * value * Size3;


                if(l > 10000)
                {  
                     CustomMessageBox.Show(Application.Current.MainWindow, string.Format(ConfigSuite.Internationalization.StringTable.ExpressionArraySizeInvalid, "matriz", "10000"), ConfigSuite.Internationalization.StringTable.Dimension_Confirm_Caption, MessageBoxButton.OK, MessageBoxImage.Warning);
                     if (txtSize2 != null) txtSize2.KeepOldName = true;
                     return;
                }


                if (value < Size2)
                {
                    if(m_sMessageEnabled && WPFHelpers.Dialogs.CustomMessageBox.Show(Application.Current.MainWindow, ConfigSuite.Internationalization.StringTable.Lower_Size_Confirm_Text + "\n" + ConfigSuite.Internationalization.StringTable.Config_Can_Be_Lost, ConfigSuite.Internationalization.StringTable.Dimension_Confirm_Caption, MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.No )
                    {
                        if (txtSize2 != null) txtSize2.KeepOldName = true;
                        return;
                    }
                    m_sMessageEnabled=true;
                }

                if (value <= 0) return;

                Size2c = true;

                if (mView != null)
                {
                    mView.SetSelectedItem(this, false);
                    mView.PushTagSize2Memento(mView.TagList.SelectedItem);
                    mView.Document.IsDirty = true;
                }

        	 ReAllocTagSize2(value);
                
                if(mView!=null)mView.SetSelectedProperty(this, true);
            }
        }

               
        #endregion

        #region Size 3

        /// <summary>
        /// Length of the third dimension when the rank is 3, otherwise 1.
        /// </summary>
        public int Size3 
        {
            get 
            {                          
                if((VectorTag != null) && (VectorTag.Rank >= 3)) return VectorTag.GetLength(2);

                return 1;
            }
            set
            {

                if(value == Size3) return;

                // Column 5 holds the third size; Size1 * Size2 * value must not exceed 10000.
                WPFHelpers.Controls.PhiTextBox txtSize3 = GetCellChild<WPFHelpers.Controls.PhiTextBox>(5);
                 
                int m = Size1 * Size2 * value;

                if (m > 10000)
                {
                    CustomMessageBox.Show(Application.Current.MainWindow, string.Format(ConfigSuite.Internationalization.StringTable.ExpressionArraySizeInvalid, "matriz", "10000"), ConfigSuite.Internationalization.StringTable.Dimension_Confirm_Caption, MessageBoxButton.OK, MessageBoxImage.Warning);            
                    if (txtSize3 != null) txtSize3.KeepOldName = true;
                    return;
                }

                if (value < Size3)
                {
                       if(m_sMessageEnabled && CustomMessageBox.Show(Application.Current.MainWindow, ConfigSuite.Internationalization.StringTable.Lower_Size_Confirm_Text + "\n" + ConfigSuite.Internationalization.StringTable.Config_Can_Be_Lost, ConfigSuite.Internationalization.StringTable.Dimension_Confirm_Caption, MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.No)
                       {
                            if (txtSize3 != null) txtSize3.KeepOldName = true;
                            return;
				       }
                       m_sMessageEnabled=true;
                }
            
                if (value <= 0) return;

                Size3c = true;

                if (mView!=null)
                {
                    mView.SetSelectedItem(this, false);
                    mView.PushTagSize3Memento(mView.TagList.SelectedItem);
                    mView.Document.IsDirty = true;
                }

                ReAllocTagSize3(value);

                if (mView != null) mView.SetSelectedProperty(this, true);
            }       
        }

        #endregion
       
        #region Dynamic
        /// <summary>
        /// Both confirmation texts are built once per wrapper from the string table.
        /// </summary>
        private readonly string msToFixedMessage = ConfigSuite.Internationalization.StringTable.ChangeDynamicTag_toFixed_ConfirmText + "\n" + ConfigSuite.Internationalization.StringTable.Config_Can_Be_Lost;
        private readonly string msToDynamicMessage = ConfigSuite.Internationalization.StringTable.ChangeDynamicTag_toDynamic_ConfirmText + "\n" + ConfigSuite.Internationalization.StringTable.Config_Can_Be_Lost;

        /// <summary>
        /// True only when the wrapped vector is a DynamicVector; scalars and fixed vectors give
        /// false.
        /// </summary>
        public bool Dynamic 
        { 
            get 
            { 
                return VectorTag is DynamicVector;
            }
            set
            {
                if(value == Dynamic) return;

                string sMessage;

                if(value == true)
                   sMessage = msToDynamicMessage;
                else
                   sMessage = msToFixedMessage;


                // This prompt is not gated by m_sMessageEnabled, and any answer but Yes cancels.
                if(CustomMessageBox.Show(System.Windows.Application.Current.MainWindow, sMessage, ConfigSuite.Internationalization.StringTable.ChangeDynamicTag_Title, MessageBoxButton.YesNo, MessageBoxImage.Warning) != MessageBoxResult.Yes)
                {
                     return;
                }

                if (mView != null)
                {
                    mView.SetSelectedItem(this, false);
                    // The dimension memento is reused for the dynamic flag.
                    mView.PushTagDimensionMemento(mView.TagList.SelectedItem);
                    mView.Document.IsDirty = true;
                }
                
                // Both paths reallocate only a one-dimensional vector. For other ranks the memento
                // and dirty flag above are still set.
                if (value) MakeDynamicVector();
                else MakeStaticVector();

                if(mView!=null) mView.SetSelectedProperty(this, true);
            }
        }
        #endregion

        #region Type
        public string Type
        {
            get 
            {
                // pTag is tried before ectTag; an object with neither cached gives "".
                if(pTag != null) return pTag.StringType;
                else if(ectTag != null) return ectTag.StringType;
                else return "";
            }
            set 
            {
                if (value == Type) return;

                bool bCrossReference = false;

                // The cross-reference check runs only inside an IsDTE TDocument and tests the new
                // type against this document's full name.
                if (View != null)
                {
                    TDocument oDocument = View.Document as TDocument;

                    if (oDocument != null && oDocument.IsDTE)
                        bCrossReference = TagManager.VerifyUDTCrossReference(Paths.GetDocumentFullNameFromPath(View.Document.Path, View.Document.Editor.Path, View.Document.Editor.Extention), value);
                }

                if (bCrossReference)
                {
                    CustomMessageBox.Show(Application.Current.MainWindow, "You can´t have a reference to a DataType that references this DataType." );

                    // Resyncs the type combo (column 1): its index becomes the position of its
                    // current text in TagTypes, or -1, and its text is then taken back from the
                    // selected item.
                    System.Windows.Controls.ComboBox cmbType = GetCellChild<System.Windows.Controls.ComboBox>(1);

                    if (cmbType != null)
                    {
                        cmbType.SelectedIndex = TagTypes == null ? -1 : TagTypes.IndexOf(cmbType.Text);

                        cmbType.Text = cmbType.SelectedItem == null ? "" : cmbType.SelectedItem.ToString();
                    }

                    if (mView != null) mView.SetSelectedProperty(this, true);
                    return;
                }

                // Only types that create a TagManager are size-checked. E.g. 50 flat tags in a
                // 10x20x1 array give 1 + 50 * 200 = 10001 and are refused.
                TagManager oUserType = TagFactory.CreateTag(value) as TagManager;

                if (oUserType != null && 1 + oUserType.FlatTags.Count * Size1 * Size2 * Size3 > 10000)
                {
                    CustomMessageBox.Show(Application.Current.MainWindow, string.Format(ConfigSuite.Internationalization.StringTable.TagView_LimitSizeExceded, Name));

                    System.Windows.Controls.ComboBox cmbType = GetCellChild<System.Windows.Controls.ComboBox>(1);

                    if (cmbType != null)
                    {
                        cmbType.SelectedIndex = TagTypes == null ? - 1 : TagTypes.IndexOf(cmbType.Text);

                        cmbType.Text = cmbType.SelectedItem == null ? "" : cmbType.SelectedItem.ToString();
                    }
                    // The method returns whether or not the combo box cell was found, so the
                    // oversized type is never applied.
                    return;
                }

                if (mView != null)
                {
                    // A composed memento groups the mementos below. Outside pasting it is opened
                    // here, and ReAllocTag closes it.
                    if (!mView.IsPastingCells)
                        mView.BeginComposedMemento();

                    mView.SetSelectedItem(this, false);

                    // Numeric tags also save their initial, minimum and maximum values, because
                    // ReAllocTag may clamp the limits for the new type.
                    if (TagObject is TagNumeric)
                    {
                        mView.PushTagInitialValueMemento(mView.TagList.SelectedIndex, (ITag)TagObject);
                        mView.PushTagMinValueMemento(mView.TagList.SelectedIndex, (TagNumeric)TagObject);
                        mView.PushTagMaxValueMemento(mView.TagList.SelectedIndex, (TagNumeric)TagObject);
                    }

                    // The type memento needs the grid's DataWrapper item, so it is skipped when
                    // Index is out of range.
                    if (Index >= 0 && mView.TagList.Items.Count > Index)
                    {
                        WPFHelpers.DataVirtualization.DataWrapper<TagWrapper> oItem = mView.TagList.Items[Index] as WPFHelpers.DataVirtualization.DataWrapper<TagWrapper>;

                        if (oItem != null) mView.PushTagTypeMemento(oItem);
                    }

                    mView.Document.IsDirty = true;
                }

                ReAllocTagType(value);

                SetChanged("Type");

                if (mView != null) mView.SetSelectedProperty(this, true);
            }
        }
        #endregion

        #region Tag object

        /// <summary>
        /// moTag is the wrapped object, which is the caller's own until cloned. VectorTag is set
        /// when it is a vector, and ectTag or pTag is set from the vector's sample element or from
        /// moTag itself.
        /// </summary>
        private object moTag;
        private object moTagWrapperObject;
        private AbstractVector VectorTag;
        private ITag ectTag;
        private TagManager pTag;

        /// <summary>
        /// Reading it clones first if needed, so callers always get the private copy. If the object
        /// is not ICloneable, IsCloned stays false and each read tries again.
        /// </summary>
        public object TagObject
        {
            get
            {
                if (!IsCloned)
                {
                    CloneTag(moTag);
                }

                return moTag;
            }
        }

        public object TagWrapperObject
        {
            get
            {
                return moTagWrapperObject;
            }
        }
        #endregion

        #region Is new tag
        public bool IsNew
        {
            get => mbIsNew; set => mbIsNew = value;
        }
        bool mbIsNew;
        #endregion

        #region Tag Types

        /// <summary>
        /// Starts from TagFactory.TagTypes. In an IsDTE document it removes the first entry equal,
        /// ignoring case, to the document's own full name, so a data type is not offered as its own
        /// member type.
        /// </summary>
        public IList<string> TagTypes
        {
            get
            {
                IList < string> oltypes = TagFactory.TagTypes;
                if (View != null && View.Document != null && ((TDocument)View.Document).IsDTE)
                {
                    for(int i = 0; i <oltypes.Count;i++)
                    {
                         if (string.Compare(oltypes[i], Paths.GetDocumentFullNameFromPath(View.Document.Path, View.Document.Editor.Path, View.Document.Editor.Extention), true) == 0)
                         {
                            oltypes.RemoveAt(i);
                             break;
                         }
                    }
                }
                return oltypes;
            }
        }

        #endregion

        #region IsCloned

        /// <summary>
        /// True after a clone or reallocation. The three-argument constructor can preset it so the
        /// first access does not clone.
        /// </summary>
        public bool IsCloned
        {
            get => mbIsCloned;
            set => mbIsCloned = value;
        }
        bool mbIsCloned;
        public bool IsCloning
        {
            get => mbIsCloning;
            private set => mbIsCloning = value;
        }
        bool mbIsCloning;

        #endregion

        #region Index
        /// <summary>
        /// Grid row, -1 from every constructor. GetCellChild, the Type setter and SetSelectedItem
        /// use it, and setting it refreshes the name automation id.
        /// </summary>
        public int Index
        {
            get=>mnIndex;
            set
            {
                mnIndex = value;
                SetChanged("TagNameEditableAutomationId");
            }
        }
        int mnIndex;
        #endregion
        
        #region Error
        public bool HasErrors
        {
            get => msInvalidName != null;
        }

        /// <summary>
        /// Retries a pending rejected name. Only when newName passes both syntax checks and the
        /// view swaps it in for msOriginalName is the error cleared and the tag renamed. This path
        /// does not clone and pushes no memento, and any failed check returns with the error still
        /// in place.
        /// </summary>
        public void CheckInvalidTagName(string newName)
        {
               if (!TagManager.IsValidTagName(newName, false)) return;

               if (!RegularExpressions.ValidTagSintax.IsMatch(newName)) return;

               if (mView == null) return;

               if (!mView.SwapPendingName(msOriginalName, newName)) return;

               msInvalidName = null;

               ITypeString oTag;

               if (VectorTag != null) oTag = VectorTag;
               else if (ectTag != null) oTag = ectTag;
               else oTag = pTag;
 
               if (oTag != null) oTag.SetName(oTag.GetParent(), newName);
     
               SetChanged("Error");
               SetChanged("HasErrors");
               SetChanged("Name");
        }

        #endregion
        #region Tag Allocator

        /// <summary>
        /// One allocator is shared by every wrapper.
        /// </summary>
        public static TagItemAllocator Allocator { get => mAllocator; }
        static TagItemAllocator mAllocator= new TagItemAllocator();

        #endregion

        #region constructors

        /// <summary>
        /// Null when built with the single-argument constructor; most view work is then skipped.
        /// </summary>
        private TView mView;

        internal TView View{ get => mView;  }
        
        /// <summary>
        /// Both arguments are required; a null gives ArgumentException.
        /// </summary>
        public TagWrapper(TView view, object tag)
        {
            if(view == null) throw new System.ArgumentException();

            if (tag == null) throw new System.ArgumentException();
                                   
            mView = view;
            Index = -1;
            setMembers(tag);
        }

        /// <summary>
        /// Without a view there are no mementos or dirty flags, and a Dimension change does not
        /// reallocate.
        /// </summary>
        public TagWrapper(object tag)
        {
            if (tag == null) throw new System.ArgumentException();

            Index = -1;
            setMembers(tag);
        }

        /// <summary>
        /// bCloned true means the given object is treated as already private and is not cloned on
        /// first access.
        /// </summary>
        public TagWrapper(TView view, object tag, bool bCloned) : this(view, tag)
        {

            IsCloned = bCloned;
        }

        #endregion

        #region set / get

        /// <summary>
        /// Clears all three caches first, so a rebuild never keeps a stale view of the previous
        /// object. For a vector, its sample element decides between ectTag and pTag.
        /// </summary>
        protected void setMembers(object tag)
        {
            object oTagValue;

            moTag = tag;

            VectorTag = null;
            ectTag = null;
            pTag = null;

            if (moTag is AbstractVector oVTag)
            {
                VectorTag = oVTag;
                oTagValue = oVTag.getSample();
            }
            else
                oTagValue = tag;

            if(oTagValue is ITag)
            {
                  ectTag = (ITag)oTagValue;
            }
            else if (oTagValue is TagManager)
            {
                  pTag = (TagManager)oTagValue;
            }

            moTagWrapperObject = this;
            // moTagWrapperObject is this, so OnTagPropertyChanged listens to this wrapper's own
            // notifications.
            if (moTagWrapperObject is INotifyPropertyChanged oTag)
            {
                   oTag.PropertyChanged += new PropertyChangedEventHandler(OnTagPropertyChanged);
            }

            // Refreshes every bound column, because a clone or reallocation can change all of them
            // at once.
            SetChanged("Dimension");
            SetChanged("Name");
            SetChanged("Size1");
            SetChanged("Size2");
            SetChanged("Size3");           
            SetChanged("Type");
            SetChanged("Dynamic");
            SetChanged("TagWrapperObject");
        }
        #endregion

        #region Tag´s change

       void OnTagPropertyChanged(object sender, PropertyChangedEventArgs e)
       {

              // A "Tag" notification is forwarded as "TagObject".
              if (e.PropertyName == "Tag")
                    SetChanged("TagObject");
       }
      
        protected void ReAllocTagDimension( int nDimension )
        {
            // For a dynamic vector an empty first size is passed as 1, e.g. a Size1 of 0 becomes 1
            // and a Size1 of 4 stays 4.
            ReAllocTag( nDimension, Type, Dynamic == true ? ( Size1 == 0 ? 1 : Size1 ): Size1, Size2, Size3 );
        }

        protected void ReAllocTagType( string sType )
        {
            ReAllocTag( Dimension, sType, Size1, Size2, Size3 );
        }

        protected void ReAllocTagSize1( int nSize1 )
        {
            ReAllocTag( Dimension, Type, nSize1, Size2, Size3 );
        }
        
        protected void ReAllocTagSize2( int nSize2 )
        {
            ReAllocTag( Dimension, Type, Size1, nSize2, Size3 );
        }

        protected void ReAllocTagSize3( int nSize3 )
        {
            ReAllocTag( Dimension, Type, Size1, Size2, nSize3 );
        }

        /// <summary>
        /// Rebuilds the cloned tag with the given rank, type and sizes. The allocator's result
        /// replaces the wrapped object, and a null result leaves it unchanged.
        /// </summary>
        protected void ReAllocTag( int nDimension, string sType, int nSize1, int nSize2, int nSize3 )
        {
            object oTagObject = null;

            switch (nDimension)
            {
                case 0:
                    // TagObject clones on first use, so the allocator always works from the
                    // private copy.
                    oTagObject = mAllocator.realloc( TagObject, sType );
                    break;
                case 1:
                    // A dynamic one-dimensional vector stays dynamic and nSize1 is not used.
                    if (Dynamic)
                        oTagObject = mAllocator.realloc( TagObject, sType, Dynamic );
                    else
                        oTagObject = mAllocator.realloc( TagObject, sType, nSize1 );
                    break;
                case 2:
                    oTagObject = mAllocator.realloc( TagObject, sType, nSize1, nSize2 );
                    break;
                case 3:
                    oTagObject = mAllocator.realloc( TagObject, sType, nSize1, nSize2, nSize3 );
                    break;
            }

            // Integer limits are clamped to the int range, on a scalar numeric tag or on each
            // element of a vector.
            if (sType == "Integer")
            {
                if (oTagObject is ITagNumeric oTagNum)
                {
                    if (oTagNum.MaxValue.ValueReal > int.MaxValue)
                        oTagNum.MaxValue.Value = int.MaxValue;

                    if (oTagNum.MinValue.ValueReal < int.MinValue)
                        oTagNum.MinValue.Value = int.MinValue;
                }
                else if (oTagObject is AbstractVector av)
                {
                    av.Reset();
                    while (av.MoveNext())
                    {
                        ITag oTagVec = av.Current as Kernel.Tag.ITag;

                        if (oTagVec is Kernel.Tag.ITagNumeric oTagNum1)
                        {
                            if (oTagNum1.MaxValue.ValueReal > int.MaxValue)
                                oTagNum1.MaxValue.Value = int.MaxValue;

                            if (oTagNum1.MinValue.ValueReal < int.MinValue)
                                oTagNum1.MinValue.Value = int.MinValue;
                        }
                    }
                }
            }
            else if (sType == "Float")
            {
                if (oTagObject is ITagNumeric oTagNum)
                {
                    // Besides clamping to the float range, limits exactly at int.MaxValue or
                    // int.MinValue are widened. E.g. an Integer tag's maximum of 2147483647
                    // becomes float.MaxValue; float.MinValue is the most negative float.
                    if (oTagNum.MaxValue.ValueReal > float.MaxValue || oTagNum.MaxValue.ValueReal == int.MaxValue)
                        oTagNum.MaxValue.Value = float.MaxValue;

                    if (oTagNum.MinValue.ValueReal < float.MinValue || oTagNum.MinValue.ValueReal == int.MinValue)
                        oTagNum.MinValue.Value = float.MinValue;
                }
                else if (oTagObject is AbstractVector av)
                {
                    av.Reset();
                    while (av.MoveNext())
                    {
                        ITag oTagVec = av.Current as Kernel.Tag.ITag;

                        if (oTagVec is Kernel.Tag.ITagNumeric oTagNum1)
                        {
                            if (oTagNum1.MaxValue.ValueReal > float.MaxValue || oTagNum1.MaxValue.ValueReal == int.MaxValue)
                                oTagNum1.MaxValue.Value = float.MaxValue;

                            if (oTagNum1.MinValue.ValueReal < float.MinValue || oTagNum1.MinValue.ValueReal == int.MinValue)
                                oTagNum1.MinValue.Value = float.MinValue;
                        }
                    }
                }
            }
            else if (oTagObject is ITag oTag && oTag.CommUri.Server == ServerType.OpcHDA.ToString())
            {
                mView?.PushTagCommMemento(oTag, mView.TagList.SelectedIndex);

                ICommURI oCommUri = new CommURI("");
                oTag.Comm.Value = oCommUri.Uri;
                oCommUri.Dispose();
            }

            // Closes the composed memento the Type setter opened. The same not-pasting condition
            // keeps the open and close calls paired.
            if (mView != null && mView.IsCompoundindDo && !mView.IsPastingCells)
                mView.EndComposedMemento();

            // A null result, including a rank outside 0 to 3, swaps nothing.
            if(oTagObject == null) return;

            // The allocator's result is treated as the private copy, so later reads do not clone
            // it again.
            IsCloned = true;

            setMembers(oTagObject);
        }

        #endregion

        #region Change static dynamic vector

        protected void MakeDynamicVector()
        {
            ChangeStaticToDynamic(true);
        }
        
        protected void MakeStaticVector()
        {
            ChangeStaticToDynamic(false);
        }

        protected void ChangeStaticToDynamic( bool bDynamic )
        {
            object oTagObject;

            // Only rank-1 vectors can switch between fixed and dynamic; other ranks return without
            // change.
            if(Dimension != 1) return;

            oTagObject = mAllocator.realloc( TagObject, Type, bDynamic );

            if(oTagObject == null) return;

            IsCloned = true;
            setMembers( oTagObject);
        }
        #endregion
        
        #region Clone Tag
        /// <summary>
        /// Only ICloneable objects are cloned. IsCloning is true throughout, and OnCloneTag
        /// receives the original even when Clone returns null.
        /// </summary>
        protected void CloneTag( object tag )
        {
            object originalTag, newTag;

            if (tag is System.ICloneable)
            {
                IsCloning = true;
                originalTag = tag;
                newTag = ((System.ICloneable)tag).Clone();
                if (newTag != null)
                {
                    IsCloned = true;
                    setMembers( newTag );
                }
                if(OnCloneTag != null) OnCloneTag(this, originalTag);
                IsCloning= false;
            }
        }

        #endregion
     
        #region ListViewItem

        /// <summary>
        /// Returns the wrapped object as it is, without the clone that TagObject triggers.
        /// </summary>
        internal object RawTagObject()
        {
            
            return moTag;

        }

        #endregion
        
        /// <summary>
        /// Selects row mnIndex and scrolls to a new DataWrapper built for that index. Without a
        /// view it does nothing.
        /// </summary>
        public void SetSelectedItem()
        {
            WPFHelpers.DataVirtualization.DataWrapper<TagWrapper> dt;
 
                dt = new WPFHelpers.DataVirtualization.DataWrapper<TagWrapper>(mnIndex);
           
            if (mView != null)
                mView.TagList.SelectedIndex = mnIndex;
            else return;

            mView.TagList.ScrollIntoView(dt);
        }

        #region INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Registers a event handler when change TagWrapper
        /// </summary>
        public void RegisterOnPropertyChanged(System.ComponentModel.PropertyChangedEventHandler handler)
        {        
            // Same replace-rather-than-stack registration as RegisterOnCloneTag.
            if (PropertyChanged != null)
                UnregisterOnPropertyChanged(handler);
            PropertyChanged += handler;
        }

        /// <summary>
        /// Remove a handler when change TagWrapper
        /// </summary>
        public void UnregisterOnPropertyChanged(System.ComponentModel.PropertyChangedEventHandler handler)
        {
            if (PropertyChanged == null) return;

            foreach(var j in PropertyChanged.GetInvocationList())
             {
                if (j.Method == handler.Method)
                {
                    PropertyChanged -= handler;
                }
             }
        }
        
        /// <summary>
        /// Execute event acording a property that has been changed
        /// </summary>
        public bool SetChanged(string sProp)
        {
            // Does nothing when no one listens and always returns true.
            if (this.PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(sProp));
            }
            return true;
        }

        public void TryUnsubscribeEvent(PropertyChangedEventHandler handler)
        {
            // Subtracts handler directly, without the method comparison used by
            // UnregisterOnPropertyChanged.
            if (PropertyChanged != null) PropertyChanged -= handler;
        }
        #endregion

        /// <summary>
        /// Resolves a path of name segments whose head names oTagObject itself, and consumes the
        /// caller's list as it goes. Trace with ["Pump","Motors[2]","Speed"] on the Pump manager:
        /// "Pump" is dropped and "Motors" is fetched. The vector is indexed at 2 and the same list
        /// is passed on. The element manager then drops "Motors[2]" and fetches "Speed", an ITag
        /// that is returned. Anything else that is neither a tag nor a known vector gives null.
        /// </summary>
        public Kernel.Tag.ITypeString GetTagFromTagObject(object oTagObject, List<string> tagName)
        {
            m_sMessageEnabled = true;

            if (!(oTagObject is Kernel.Tag.ITag))
            {

                //If it is a TagManager => get the next part
                if (oTagObject is Kernel.Tag.TagManager)
                {
                    tagName.RemoveAt(0);

                    if (tagName.Count > 0)
                    {
                        // The bracket part is cut before the lookup, since members are fetched by
                        // plain name.
                        string sPartName = tagName[0].Substring(0, tagName[0].Contains('[') ? tagName[0].IndexOf('[') : tagName[0].Length);

                        return GetTagFromTagObject(((Kernel.Tag.TagManager)oTagObject).Get(sPartName), tagName);
                    }
                    else
                    {
                        return oTagObject as Kernel.Tag.ITypeString;
                    }
                }

                // Indices come from the head segment, e.g. "M[1, 2]" gives {1, 2, 0}; a segment
                // without '[' gives all zeros.
                string[] sIndexarr = tagName[0].IndexOf('[') < 0 ? new string[0] : tagName[0].Substring(tagName[0].IndexOf('[') + 1, tagName[0].IndexOf(']') - (tagName[0].IndexOf('[') + 1)).Split(',');
                int[] nIndex = new int[3];

                nIndex[0] = sIndexarr.Length > 0 ? Convert.ToInt32(sIndexarr[0].Trim(), 10) : 0;
                nIndex[1] = sIndexarr.Length > 1 ? Convert.ToInt32(sIndexarr[1].Trim(), 10) : 0;
                nIndex[2] = sIndexarr.Length > 2 ? Convert.ToInt32(sIndexarr[2].Trim(), 10) : 0;

                if (oTagObject is Kernel.Tag.DynamicVector)
                    return GetTagFromTagObject(((Kernel.Tag.DynamicVector)oTagObject)[nIndex[0]], tagName);

                //If it is a vector
                if (oTagObject is Kernel.Tag.Vector1Dim)
                    return GetTagFromTagObject(((Kernel.Tag.Vector1Dim)oTagObject)[nIndex[0]], tagName);

                //If it is a matrix
                if (oTagObject is Kernel.Tag.Vector2Dim)
                    return GetTagFromTagObject(((Kernel.Tag.Vector2Dim)oTagObject)[nIndex[0], nIndex[1]], tagName);

                //If it is a 3dim matrix
                if (oTagObject is Kernel.Tag.Vector3Dim)
                    return GetTagFromTagObject(((Kernel.Tag.Vector3Dim)oTagObject)[nIndex[0], nIndex[1], nIndex[2]], tagName);
            }

            return oTagObject as Kernel.Tag.ITag;
        }

        /// <summary>
        /// Replaces the wrapped object when its type is a key in dChangedTypes, which uses forward
        /// slashes, so the type's backslashes are converted first. The mapped new type and any
        /// changedTags go to Reallocator. It always returns true, whether or not anything changed.
        /// </summary>
        public bool UpdateTagWrapperObject(Dictionary<string, string> dChangedTypes, Dictionary<string, string> changedTags = null)
        {
            //If Type is in the dictionary
            if (dChangedTypes.Keys.Contains(Type.Replace(@"\", "/")))
            {
                object oTagObject = null;

                //Find the new Type
                if (changedTags != null)
                    oTagObject = Kernel.Tag.Reallocator.reallocDataTypeObject(TagObject, dChangedTypes[Type.Replace(@"\", "/")], changedTags);
                else
                    oTagObject = Kernel.Tag.Reallocator.reallocDataTypeObject(TagObject, dChangedTypes[Type.Replace(@"\", "/")], null);

                //If reallocDataTypeObject is executed => Update allcation
                if (oTagObject != null)
                {
                     // The reallocated object is treated as private, and setMembers rebinds the
                     // caches and notifies the grid.
                     this.IsCloned = true;
                     setMembers(oTagObject);
                }
            }

            return true;
        }

        #region IDataErrorInfo

        public string Error
        {
            get { return null; }
        }

        /// <summary>
        /// Gives the string-table error text for Name only while a rejected name is pending. A
        /// failure reading that text yields the exception message instead.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                string sErrorInfo = null;

                if ((this.HasErrors) && (columnName == "Name"))
                {
                    try
                    {
                        sErrorInfo = ConfigSuite.Internationalization.StringTable.ListTagItem_Error;
                    }
                    catch (Exception e)
                    {
                        sErrorInfo = e.Message;
                    }
                }
                return sErrorInfo;
            }
        }
        #endregion

        #region GetItemIndex

        /// <summary>
        /// Lets the owner supply the row's live position; ItemIndex falls back to mnIndex when no
        /// handler is registered.
        /// </summary>
        public delegate int GetItemIndexHandler(TagWrapper wrapper);
        public event GetItemIndexHandler GetItemIndex;

        public void RegisterGetItemIndex(GetItemIndexHandler handler)
        {
             if (GetItemIndex != null)
                 UnregisterGetItemIndex(handler);
            GetItemIndex += handler;
        }

        /// <summary>
        /// Unlike the other unregister methods, this one removes each listed delegate with the same
        /// method, whatever its target.
        /// </summary>
        public void UnregisterGetItemIndex(GetItemIndexHandler handler)
        {
            if (GetItemIndex == null) return;

            Delegate[] allDels = GetItemIndex.GetInvocationList();

            for (int i = 0; i < allDels.Length; i++)
            {
                Delegate handlerDel = allDels[i];

                if (handlerDel.Method == handler.Method)
                {
                    GetItemIndex -= (GetItemIndexHandler)handlerDel;
                }
            }
        }

        public int ItemIndex
        {
            get
            {
                int nItemIndex;

                if (GetItemIndex == null)
                    nItemIndex = mnIndex;
                else
                    nItemIndex = GetItemIndex(this);

                return nItemIndex;
            }
        }


        #endregion

        #region AutomationIds

        /// <summary>
        /// Automation ids prefix the item index, e.g. index 4 gives "4TagNameEditable". Only this
        /// id is re-notified when Index changes.
        /// </summary>
        public string TagNameEditableAutomationId
        {
            get 
            {
                int nIndex = ItemIndex;

                string sAutomationId = nIndex.ToString() + "TagNameEditable";

                return sAutomationId;
            }
        }

        public string CmbTypeAutomationId
        {
            get
            {
                int nIndex = ItemIndex;

                string sAutomationId = nIndex.ToString() + "CmbType";

                return sAutomationId;
            }
        }

        public string CmbDimAutomationId
        {
            get
            {
                int nIndex = ItemIndex;

                string sAutomationId = nIndex.ToString() + "CmbDim";

                return sAutomationId;
            }
        }

        public string TxtSize1AutomationId
        {
            get
            {
                int nIndex = ItemIndex;

                string sAutomationId = nIndex.ToString() + "TxtSize1";

                return sAutomationId;
            }
        }

        public string TxtSize2AutomationId
        {
            get
            {
                int nIndex = ItemIndex;

                string sAutomationId = nIndex.ToString() + "TxtSize2";

                return sAutomationId;
            }
        }

        public string TxtSize3AutomationId
        {
            get
            {
                int nIndex = ItemIndex;

                string sAutomationId = nIndex.ToString() + "TxtSize3";

                return sAutomationId;
            }
        }

        public string ChkDynamicAutomationId
        {
            get 
            {
                int nIndex = ItemIndex;

                string sAutomationId = nIndex.ToString() + "ChkDynamic";

                return sAutomationId;
            }
        }

        #endregion
    }
    #endregion
}
