#region Using Directives
using System;
using System.ComponentModel;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Runtime.Serialization;
using System.Text.RegularExpressions;
using System.Collections.Generic;

using Kernel.Logic;
using Kernel.Tag;
using Kernel.Helpers;
using Kernel.Messages;

using ConfigSuite.Configuration;
using ConfigSuite.Internationalization;

using Editors.Controls.Validation;

#endregion

namespace TunnelingEditor
{
    [DataContract(Name = "TunItem", Namespace = "TunnelingEditor")]
    public class TunItem : INotifyPropertyChanged, INotifyPropertyChanging, ICloneable, IReferencedObject, IComparable, IDisposable
    {
        #region
        public CanConfigureDirectionHandler CanConfigureDirectionEvent;
        #endregion

        #region Members
        [DataMember(Name = "HasError")]
        private bool _hasError = false;
        [DataMember(Name = "TagLeft")]
        private string _tagLeft = "";
        [DataMember(Name = "TagRight")]
        private string _tagRight = "";
        [DataMember(Name = "Direction")]
        private TunDirection _Direction = TunDirection.Both;
        [DataMember(Name = "IsWarning")]
        private bool _IsWarning;
        [DataMember(Name = "Warning")]
        private string _Warning = "";
        [DataMember(Name = "WarningVisibility")]
        private Visibility _WarningVisibility = Visibility.Collapsed;
        [DataMember(Name = "ErrorLeft")]
        private string _ErrorLeft = "";
        [DataMember(Name = "ErrorRight")]
        private string _ErrorRight = "";
        [DataMember(Name = "TagExpressionLeft")]
        private ILogicalExpr _tagExpressionLeft;
        [DataMember(Name = "TagExpressionRight")]
        private ILogicalExpr _tagExpressionRight;
        private int _itemColumn = 0;     //when selected in grid, the column of the last mouse selected cell
        private bool _inUndoRedo = false; //If true don't generate a UndoRedo Action (Multiple configuration is not undo/redo action on single configuration
        private bool _inReplaceAction = false; //If true don't generate a UndoRedo Action for basic RTC configuration
        /// <summary>
        /// The value is -1 until the item is placed in a list, and it becomes part of the generated
        /// expression names.
        /// </summary>
        private int _itemRow = -1;   //ItemRow inside the TunellingList
        private bool _canValidate = true;  //Most of the times is clearly necesary to validate the item, so true by default
        private bool _forceValidation = false; //Allow force validation of an updated item
        private System.ComponentModel.PropertyChangedEventHandler _propertyChanged;
        private System.ComponentModel.PropertyChangingEventHandler _propertyChanging;
        private bool _disposed;  // To detect redundant dispose calls
        private static LogicalFactory _lFactory = new LogicalFactory();
        #endregion

        #region TunnelingItem Implementation

        #region Methods

        /// <summary>
        /// Registers any action to be performed if the actual direction is about to be altered
        /// </summary>
        /// <param name="handler"></param>
        public void RegisterOnCanConfigureDirection(CanConfigureDirectionHandler handler)
        {
            // Removing a matching handler first keeps the same method from being registered more
            // than once.
            UnregisterOnCanConfigureDirection(handler);

            CanConfigureDirectionEvent += handler;
        }

        /// <summary>
        /// Removes the handler for apprpriate action if the direction of a TunItem is about to be alterer
        /// </summary>
        /// <param name="handler"></param>
        public void UnregisterOnCanConfigureDirection(CanConfigureDirectionHandler handler)
        {
            // Matching is done by method only, not by target. A handler from another instance that
            // uses the same method can be removed in place of this one. At most one entry is
            // removed per call.
            if (CanConfigureDirectionEvent != null)
            {
                Delegate[] dgs = CanConfigureDirectionEvent.GetInvocationList();
                for (int i = 0; i < dgs.Length; i++)
                {
                    if (dgs[i].Method == handler.Method)
                    {
                        CanConfigureDirectionEvent -= handler;
                        return;
                    }
                }
            }
        }


        /// <summary>
        /// Method raised to examine if the actual direction stored in the TunItem is allowed to alter
        /// </summary>
        /// <param name="newDirection">The new direction we are requesting to set</param>
        /// <returns></returns>
        public bool OnCanConfigureDirection(TunDirection newDirection)
        {
            // When several handlers are registered, the multicast delegate returns only the result
            // of the last one.
            if (CanConfigureDirectionEvent != null)
                return CanConfigureDirectionEvent(this, newDirection);
            else
                return true; //if nobody controls it, we alter it
        }

        /// <summary>
        ///  Examines if anybody is checkig an attempt to change a Direction stored in a TunItem
        /// </summary>
        /// <param name="prospectiveHandler">The potential handler we are wanting to connect to</param>
        /// <returns></returns>
        public bool IsCanConfigureDirectionRegistered(CanConfigureDirectionHandler prospectiveHandler)
        {
            if (CanConfigureDirectionEvent != null)
            {
                Delegate[] dgs = CanConfigureDirectionEvent.GetInvocationList();
                for (int i = 0; i < dgs.Length; i++)
                {
                    // The match is by method name only, so different methods that share a name
                    // count as the same registration.
                    if (((CanConfigureDirectionHandler)dgs[i]).Method.Name == prospectiveHandler.Method.Name)
                    {
                        return true;
                    }
                }
            }

            return false;
       }

        /// <summary>
        /// Get or sets the internal left component as an ILogicalUnit expression
        /// </summary>
        /// <remarks>
        /// This should allow the creation of a legacy CFC like representation as it is 
        /// currently implemented as a text TagLeft property
        /// </remarks>
        public ILogicalExpr TagExpressionLeft
        {
            get { return _tagExpressionLeft; }
            set { _tagExpressionLeft = value; }
        }

        /// <summary>
        /// Get or sets the internal left component as an ILogicalUnit expression
        /// </summary>
        /// <remarks>
        /// This should allow the creation of a legacy CFC like representation as it is 
        /// currently implemented as a text TagRight property
        /// </remarks>
        public ILogicalExpr TagExpressionRight
        {
            get { return _tagExpressionRight; }
            set { _tagExpressionRight = value; }
        }
        #endregion     
   
        #region Properties

        public bool InReplaceAction
        {
            get { return _inReplaceAction; }
            set { if (_inReplaceAction != value) _inReplaceAction = value; }
        }


        ///<summary>
        ///If true not generate undo Action 
        ///Undo-Redo is not present
        ///<summary>
        public bool InUndoRedo
        {
            get { return _inUndoRedo; }
            set { if (_inUndoRedo != value) _inUndoRedo = value; }
        }


        /// <summary>
        /// If true, the TunItem has an error
        /// </summary>
        public bool HasError
        { 
            get { return _hasError; }
            set
            {
                if (_hasError != value)
                {
                    _hasError = value;
                }
            }
        }



        public bool CanValidate 
        { 
            get { return _canValidate; } 
            set 
            { 
                if (_canValidate != value)
                {
                    _canValidate = value;
                    OnPropertyChanged("CanValidate");
                } 
            } 
        }


        public string TagLeft
        {
            get { return _tagLeft; }
            set
            {
                // Null is ignored, so TagLeft is never set to null through this setter.
                // Surrounding whitespace is trimmed before the comparison, so "A " and "A" count
                // as the same value and no change is raised.
                if (value == null) return;

                value = value.Trim();

                if (value != _tagLeft)
                {
                    // PropertyChanging is raised for undo recording, but not during an undo/redo
                    // or a replace action. During a replace action PropertyChanged is suppressed
                    // as well.
                    if (!InUndoRedo && !this.InReplaceAction) OnPropertyChanging("TagLeft");
                                
                        // The cached expression was built from the old text, so it is disposed and
                        // set to null here. GenerateExpression then builds a new one from the new
                        // text.
                        if (_tagExpressionLeft != null)
                        {
                            ((IDisposable)_tagExpressionLeft).Dispose();
                            _tagExpressionLeft = null; //It forces the Expression to be recreated on next request.
                        }

                    _tagLeft = value;

                    if (InReplaceAction == false) OnPropertyChanged("TagLeft");
  
                    // Any real change to the text switches validation back on, including when it
                    // was turned off after deserialization.
                    CanValidate = true;
                }
            }
        }

        /// <summary>
        /// Gets or sets the Right TAG of a TunnellingItem
        /// </summary>
        public string TagRight
        {
            get
            {
                return _tagRight;
            }
            set
            {
                if (value == null) return;
                value = value.Trim();
                if (value != _tagRight)
                {
                    if (!InUndoRedo && !this.InReplaceAction) OnPropertyChanging("TagRight");

                    if (_tagExpressionRight != null)
                    {
                        ((IDisposable)_tagExpressionRight).Dispose();
                        _tagExpressionRight = null; //It Forces the Expression to be recreated on next request.
                    }

                    _tagRight = value;


                    if (InReplaceAction == false) OnPropertyChanged("TagRight");

                    CanValidate = true;
                }
            }
        }

        /// <summary>
        /// Gets or sets the Column Which Last Cell was selected when opening a context menu
        /// </summary>
        /// <remarks>
        /// It is used for editing the last Grid cell configured with the context menu shown 
        /// after mouse selection
        /// </remarks>
        public int selectedColumn
        {
            get { return _itemColumn; }
            set { if (_itemColumn != value) _itemColumn = value; }
        }

        /// <summary>
        /// Gets or Sets the Item Row Within the TuningList
        /// </summary>
        public int ItemRow
        {
            get { return _itemRow; }
            set
            {
                if (_itemRow != value)
                {
                    _itemRow = value;
                }
            }
        }

        /// <summary>
        /// Gets the ordered list of  an expression TAG expression syntax in the Left term
        /// </summary>
        public List<string> ParseLeftTagList
        {
            get
            {
                return ParseTagList(TagLeft);
            }
        }

        /// <summary>
        /// Gets the ordered list of an expression TAG expression syntax in the Right term
        /// </summary>
        public List<string> ParseRightTagList
        {
            get
            {
                return ParseTagList(TagRight);
            }
        }

        /// <summary>
        /// Removes an @ at the start of TAG if any
        /// </summary>
        /// <param name="tag"></param>
        private string CleanTag(string tag)
        {
            try
            {
                string clean_tag = tag;

                if (String.IsNullOrEmpty(clean_tag))
                {
                    return "";
                }

                // All leading '@' characters are removed, but a lone "@" is kept. For example,
                // "@@x" becomes "x" and "@" stays "@".
                if (clean_tag[0] == '@')
                    clean_tag = clean_tag.Substring(1);

                while (clean_tag.Length > 1)
                {
                    if (clean_tag[0] == '@')
                    {
                        clean_tag = clean_tag.Substring(1);
                    }
                    else
                    {
                        break;
                    }
                }

                return clean_tag;
            }
            catch (Exception)
            {
                return tag;
            }
        }


        /// <summary>
        /// Make an ordered list of external expressions presents in an expression Text representation
        /// </summary>
        /// <param name="strExpr">Text to be evaluted</param>
        /// <returns>A list of external expression found</returns>
        private List<string> ParseTagList(string strExpr)
        {
            List<string> list = new List<string>();

            foreach (Match m in RegularExpressions.TagListExternSintax.Matches(strExpr))
            {
                // Only the text between the first and second '@' of each match is kept. For
                // example, a match "@A@B" yields "A".
                if (m.Value.Split('@').Length > 1)
                    list.Add(m.Value.Split('@')[1]);
            }

            return list;
        }

        /// <summary>
        /// Gets or sets the Tag Direction  .
        /// </summary>
        public TunDirection Direction
        {
            get
            {
                return _Direction;
            }
            set
            {
                if (value != _Direction)
                {
                    if (!InUndoRedo)
                    {
                        this.OnPropertyChanging("Direction");
                    }

                    // The new direction is stored and announced before the CanConfigureDirection
                    // handlers are asked. Handlers therefore see the new value on this item, and
                    // bound views have already received one Direction change by the time the
                    // answer comes back. The direction held before is kept to restore on refusal.
                    TunDirection direction = _Direction;
                    _Direction = value;
                    this.OnPropertyChanged("Direction");

                    if (OnCanConfigureDirection(value))
                    {
                        _Direction = value;
                        ValidateTunnellingItem();
                        this.OnPropertyChanged("Direction");
                    }
                    else
                    {
                        // When the change is refused, the new value is set so that ToString() puts
                        // the rejected direction into the warning text, and then the direction held
                        // before is restored and announced.
                        _Direction = value;
                        this.Warning = string.Format(StringTable.TunView_ItemAlreadyConfigured, this.ToString());
                        this.WarningVisibility = Visibility.Visible;
                        _Direction = direction;
                        this.OnPropertyChanged("Direction");
                    }

                    return;
                }

                // This is reached only when the assigned value equals the current direction. If a
                // warning is showing and the handlers now allow this direction, the warning is
                // cleared, so assigning the same direction again can dismiss an earlier refusal.
                if (!String.IsNullOrEmpty(Warning) && OnCanConfigureDirection(value))
                {
                    this.Warning = "";
                    this.WarningVisibility = Visibility.Collapsed;
                }
            }
        }
        #endregion

        #region Items Grid

        /// <summary>
        /// Returns true if the item is Empty
        /// </summary>
        public bool IsBlankItem
        {
            get
            {
                if (string.IsNullOrEmpty(TagLeft))
                {
                    return (string.IsNullOrEmpty(TagRight));
                }
                return false;
            }
        }

        #endregion

        /// <summary>
        /// Returns the TAG name without @ before in case it is a TAG
        /// </summary>
        public string tagIsAString(string tag)
        {
            if (string.IsNullOrEmpty(tag)) return "";
            if (Kernel.Tag.TagManager.GetITag(tag.Trim()) != null)
            {
                return Kernel.Tag.TagManager.GetITag(tag.Trim()).ToString();
            }
            return "";
        }


        /// <summary>
        /// Validates the Direction of Tunnelling Inconsistences
        /// </summary>
        public void ValidateTunnellingItem()
        {
            string sError = string.Empty;
            string tagType = string.Empty;
            TagEnumerator tagEnumerator = null;

            // An item with both sides empty is treated as a blank row: it has no error and no
            // warning.
            if (string.IsNullOrEmpty(TagLeft) && string.IsNullOrEmpty(TagRight))
            {
                HasError = false;
                Warning = string.Empty;
                WarningVisibility = Visibility.Collapsed;
                return;
            }

            // The checks run in priority order and only the first failing one reports. Empty left,
            // then empty right, then invalid right with the default direction, then invalid left
            // for ToFrom or Both, then invalid right for Both. When all of these pass, the tag
            // types are compared.
            try
            {
                HasError = false;
                bool validateLeft = TagsValidationRules.ValidateTag(TagLeft.Trim(), true);
                bool validateRight = TagsValidationRules.ValidateTag(TagRight.Trim(), true);

                if (string.IsNullOrEmpty(TagLeft))
                {
                    sError = string.Format(StringTable.TunnError_Empty, StringTable.Left);
                    WarningVisibility = Visibility.Visible;
                    HasError = true;
                    IsWarning = false;
                }
                else if (string.IsNullOrEmpty(TagRight))
                {
                    sError = string.Format(StringTable.TunnError_Empty, StringTable.Right);
                    WarningVisibility = Visibility.Visible;
                    HasError = true;
                    IsWarning = false;
                }
                else if (!validateRight && Direction == default(TunDirection))
                {
                    if (!string.IsNullOrEmpty(tagIsAString(TagRight)))
                    {
                        sError = StringTable.TunItemView_NotValidRight;
                    }
                    else
                    {
                        sError = String.Format(StringTable.TunItemView_NotATag, TagRight);
                        IsWarning = false;
                    }
                    WarningVisibility = Visibility.Visible;
                    HasError = true;
                }
                else if (!validateLeft && (Direction == TunDirection.ToFrom || Direction == TunDirection.Both))
                {
                    if (!string.IsNullOrEmpty(tagIsAString(TagLeft)))
                    {
                        sError = StringTable.TunItemView_NotValidLeft;
                    }
                    else
                    {
                        sError = String.Format(StringTable.TunItemView_NotATag, TagLeft);
                        IsWarning = false;
                    }
                    WarningVisibility = Visibility.Visible;
                    HasError = true;
                }
                else if (!validateRight && Direction == TunDirection.Both)
                {
                    if (!string.IsNullOrEmpty(tagIsAString(TagRight)))
                    {
                        sError = StringTable.TunItemView_NotValidRight;
                    }
                    else
                    {
                        sError = String.Format(StringTable.TunItemView_NotATag, TagRight.ToString());
                        IsWarning = false;
                    }
                    WarningVisibility = Visibility.Visible;
                    HasError = true;
                }
                else
                {
                    // The type of the last resolved left tag becomes the reference. Each right tag
                    // must then have the same type, and a different type produces a warning
                    // (IsWarning is true) rather than an error.
                    foreach (string tag in ParseLeftTagList)
                    {
                        tagEnumerator = new TagEnumerator("@" + tag, (Dictionary<string, string>)null);
                        if (tagEnumerator.MoveNext())
                        {
                            if (tagEnumerator.Current.ErrorCode.Key != default(EnumTagStringErrors))
                            {
                                sError = string.Format(StringTable.ErrorTag);
                                WarningVisibility = Visibility.Visible;
                                break;
                            }

                            GeneralTagEnumerator generalEnumerator = new GeneralTagEnumerator("@" + tag, (Dictionary<string, string>)null);
                            tagType = (generalEnumerator.FindTag(tagEnumerator.Current) as ITag).Type.ToString();
                            ((TagEnumerator)generalEnumerator).Dispose();
                        }
                        tagEnumerator.Dispose();
                        tagEnumerator = null;
                    }

                    foreach (string tag in ParseRightTagList)
                    {
                        tagEnumerator = new TagEnumerator("@" + tag, (Dictionary<string, string>)null);
                        if (tagEnumerator.MoveNext())
                        {
                            if (tagEnumerator.Current.ErrorCode.Key != default(EnumTagStringErrors))
                            {
                                sError = string.Format(StringTable.ErrorTag);
                                WarningVisibility = Visibility.Visible;
                                break;
                            }

                            GeneralTagEnumerator generalEnumerator = new GeneralTagEnumerator("@" + tag, (Dictionary<string, string>)null);
                            ITag foundTag = generalEnumerator.FindTag(tagEnumerator.Current) as ITag;
                            ((TagEnumerator)generalEnumerator).Dispose();

                            // When the left side resolved no type, the first right tag sets the
                            // reference type.
                            if (tagType.Equals(""))
                            {
                                tagType = foundTag.Type.ToString();
                            }
                            else if (!tagType.Equals(foundTag.Type.ToString()))
                            {
                                sError = String.Format(StringTable.TunItem_DifferentTagType, tagType, foundTag.Type.ToString());
                                WarningVisibility = Visibility.Visible;
                                IsWarning = true;
                                break;
                            }
                        }
                        tagEnumerator.Dispose();
                        tagEnumerator = null;
                    }
                }
            }
            catch (Exception)
            {
                return;
            }
            finally
            {
                if (tagEnumerator != null)
                {
                    tagEnumerator.Dispose();
                    tagEnumerator = null;
                }
            }

            // An empty error text hides the box. A non-empty one leaves the visibility that was
            // set earlier in this method.
            if (string.IsNullOrEmpty(sError))
            {
                WarningVisibility = Visibility.Collapsed;
            }
            Warning = sError;
        }
        /// <summary>
        /// Sets or Gets a value indicating the item has a potential error
        /// </summary>
        public bool IsWarning
        {
            get
            {
                return _IsWarning;
            }
            set
            {
                if (value != _IsWarning)
                {
                    _IsWarning = value;
                    this.OnPropertyChanged("IsWarning");
                    return;
                }
                else
                    return;
            }
        }

        /// <summary>
        /// Sets or gets the warning text of
        /// </summary>
        public string Warning
        {
            get
            {
                return _Warning;
            }
            set
            {
                if( value != _Warning  )
                {
                    this._Warning = value;
                    this.OnPropertyChanged("Warning");
                }
            }
        }

        /// <summary>
        /// Sets or gets the visibilty state of the warning box
        /// </summary>
        public Visibility WarningVisibility
        {
            get
            {
                return _WarningVisibility;
            }
            set
            {
                if (_WarningVisibility != value)
                {
                    _WarningVisibility = value;
                    OnPropertyChanged("WarningVisibility");
                }
                else
                    return;
            }

        }

        /// <summary>
        /// get or set the left Error component
        /// </summary>
        public string ErrorLeft
        {
            get
            {
                return _ErrorLeft;
            }
            set
            {
                if (value != _ErrorLeft )
                {
                    _ErrorLeft = value;
                    OnPropertyChanged("ErrorLeft");
                }
                else
                    return;
            }

        }

        /// <summary>
        /// get or set the right Error component
        /// </summary>
        public string ErrorRight
        {
            get
            {
                 
                return _ErrorRight;
            }
            set
            {
                if (value != _ErrorRight)
                {
                    _ErrorRight = value;
                    OnPropertyChanged("ErrorRight");
                }
                else
                    return;
            }
        }

        /// <summary>
        /// Forces validation
        /// </summary>
        public bool ForceValidation
        {
            get
            {
                return _forceValidation;
            }
            set
            {
                if (_forceValidation != value)
                {
                    _forceValidation = value;
                    OnPropertyChanged("ForceValidation");
                }
                else
                    return;
            }

        }

        /// <summary>
        /// Determines if the TunnelingItem has equal Tag and Direction Members
        /// </summary> 
        public override bool Equals(object obj)
        {
            TunItem equalsTarget = obj as TunItem;
            if (equalsTarget == null)
                return false;
            // Equality compares both tag texts and the direction. GetHashCode still uses reference
            // identity, so two items that are equal under this method can hash differently, and
            // hash-based collections will not treat them as the same key.
            if (this.TagLeft != equalsTarget.TagLeft || this.TagRight != equalsTarget.TagRight || this._Direction != equalsTarget._Direction) return false;
            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Get a new editor reference
        /// </summary>
        /// <returns></returns>
        public EditorReference GetEditorReference()
        {
            return new TunnelingEditorReference();
        }

        public EditorReference GetEditorReference(string info, int length, int line)
        {
            return new TunnelingEditorReference(info, 0, length, line, true);
        }

        /// <summary>
        /// Returns the text of the TunnelingItem Tag and Direction Members
        /// </summary> 
        public override string ToString()
        {
            // Empty sides are shown as "Empty". For example: "Empty -> B".
            return string.Format("{0} {1} {2}", (string.IsNullOrEmpty(this._tagLeft)) ? "Empty" : this._tagLeft, CopyDirectionValue(this._Direction), (string.IsNullOrEmpty(this._tagRight)) ? "Empty" : this._tagRight);
       
        }
        #endregion

        #region INotifyPropertyChanged Members
        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                PropertyChangedEventHandler pch = null;
                while (true)
                {
                    pch = this._propertyChanged;
                    PropertyChangedEventHandler pch2 = (PropertyChangedEventHandler)Delegate.Combine(pch, value);

                    // This is a lock-free update: the combined delegate is published only if no
                    // other thread has replaced the field in the meantime; otherwise the loop
                    // tries again with the fresh value.
                    if (Interlocked.CompareExchange<PropertyChangedEventHandler>(ref this._propertyChanged, pch2, pch) == pch)
                        return;
                }
            }
            remove
            {
                PropertyChangedEventHandler pch = null;
                while (true)
                {
                    pch = this._propertyChanged;

                    PropertyChangedEventHandler pch2 = (PropertyChangedEventHandler)Delegate.Remove(pch, value);
                    if (Interlocked.CompareExchange<PropertyChangedEventHandler>(ref this._propertyChanged, pch2, pch) == pch)
                        return;
                }
            }
        }

     
          public void RegisterOnPropertyChanged(PropertyChangedEventHandler handler)
          {
              // Nothing is registered while the application is being validated, so items built
              // then raise no notifications.
              if (Kernel.Logic.LogicalCompiler.ValidatingApplication)
              {
                  return;
              }

              if (_propertyChanged == null)
              {
                  PropertyChanged += handler;
              }
              else
              {
                  UnregisterOnPropertyChanged(handler);
                  PropertyChanged += handler;
              }
          }

          /// <summary>
          /// Removes a Handler for PropertyChanged events
          /// </summary>
          /// <param name="handler"></param>
          /// <returns></returns>        
          public void UnregisterOnPropertyChanged(PropertyChangedEventHandler handler)
          {
              if (_propertyChanged != null)
              {
                  Delegate[] dgs = _propertyChanged.GetInvocationList();
                  for (int i = 0; i < dgs.Length; i++)
                  {
                      Delegate d = dgs[i];
                      // Matching is by method, as in UnregisterOnCanConfigureDirection, and the
                      // delegate actually found in the list is the one removed.
                      if (d.Method == handler.Method)
                      {
                          PropertyChanged -= (PropertyChangedEventHandler)d;
                          return;
                      }
                  }
              }
          }

        private void OnPropertyChanged(string propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        ///  Examines if anybody is checkig attempts to alter properties value
        /// </summary>
        /// <param name="prospectiveHandler"></param>
        /// <returns></returns>
        public bool IsPropertyChangedRegistered(System.ComponentModel.PropertyChangedEventHandler prospectiveHandler)
        {
            if (_propertyChanged != null)
            {
                Delegate[] dgs = _propertyChanged.GetInvocationList();
                for (int i = 0; i < dgs.Length; i++)
                {
                    if (((System.ComponentModel.PropertyChangedEventHandler)dgs[i]).Method.Name == prospectiveHandler.Method.Name)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

     


        #endregion

        #region INotifyPropertyChanging Members
        public event PropertyChangingEventHandler PropertyChanging
        {
            add
            {
                PropertyChangingEventHandler pch = null;
                while (true)
                {
                    pch = this._propertyChanging;
                    PropertyChangingEventHandler pch2 = (PropertyChangingEventHandler)Delegate.Combine(pch, value);

                    if (Interlocked.CompareExchange<PropertyChangingEventHandler>(ref this._propertyChanging, pch2, pch) == pch)
                        return;
                }
            }
            remove
            {
                PropertyChangingEventHandler pch = null;
                while (true)
                {
                    pch = this._propertyChanging;

                    PropertyChangingEventHandler pch2 = (PropertyChangingEventHandler)Delegate.Remove(pch, value);
                    if (Interlocked.CompareExchange<PropertyChangingEventHandler>(ref this._propertyChanging, pch2, pch) == pch)
                        return;
                }

            }
        }

       
         /// <summary>
          /// Registers any action to be performed if any Property alterations is about to be done by the TunItem
         /// </summary>
         /// <param name="handler"></param>
         /// <returns></returns>
          public void RegisterOnPropertyChanging(PropertyChangingEventHandler handler)
          {
              if (Kernel.Logic.LogicalCompiler.ValidatingApplication)
              {
                  return;
              }

              if (_propertyChanging == null)
              {
                      PropertyChanging += handler;
              }
              else
              {
                  UnregisterOnPropertyChanging(handler);
                  PropertyChanging += handler;
              }
          }
        
          /// <summary>
          /// Removes a Handler for PropertyChanging events
          /// </summary>
          /// <param name="handler"></param>
          /// <returns></returns>
          public void UnregisterOnPropertyChanging(PropertyChangingEventHandler handler)
          {
              if (_propertyChanging != null)
              {
                  Delegate[] dgs = _propertyChanging.GetInvocationList();
                  for (int i = 0; i < dgs.Length; i++)
                  {
                      Delegate d = dgs[i];
                      if (d.Method == handler.Method)
                      {
                          PropertyChanging -= (PropertyChangingEventHandler)d;
                          return;
                      }
                  }
              }
          }

          void OnPropertyChanging(string propertyName)
          {
              if (_propertyChanging != null)
              {
                  _propertyChanging(this, new PropertyChangingEventArgs(propertyName));
              }
          }

     

          /// <summary>
          /// Examines if anybody is checking attempts to alter properties values
          /// </summary>
          /// <param name="prospectiveHandler"></param>
          /// <returns></returns>
          public bool IsPropertyChangingRegistered(System.ComponentModel.PropertyChangingEventHandler prospectiveHandler)
          {
              if (_propertyChanging != null)
              {
                  Delegate[] dgs = _propertyChanging.GetInvocationList();
                  for (int i = 0; i < dgs.Length; i++)
                  {
                      if (((System.ComponentModel.PropertyChangingEventHandler)dgs[i]).Method.Name == prospectiveHandler.Method.Name)
                      {
                          return true;
                      }
                  }
              }

              return false;
          }


        #endregion

        #region ICloneable Members
        /// <summary>
        /// Creates a new object that is a copy of the current instance.
        /// </summary>
        public object Clone()
        {
            // The initializer sets Direction first. The clone has no handlers, so that setter
            // allows the change and runs validation. The tags are assigned after it, which sets
            // CanValidate to true, and the warning fields are copied last, overwriting what
            // validation produced. ItemRow, the error texts and the expressions are not copied.
            return new TunItem
            {
                Direction = Direction,
                TagLeft = TagLeft,
                TagRight = TagRight,
                selectedColumn = selectedColumn,
                IsWarning = IsWarning,
                Warning = Warning,
                WarningVisibility = WarningVisibility
               
            };
        }

        /// <summary>
        /// Returns the Direction value for copy (XML/CSV)
        /// </summary>
        /// <param name="direction"></param>
        /// <returns></returns>
        public static string CopyDirectionValue(TunDirection direction)
        {
            string strDirection = "";

            switch (direction)
            {
                case TunDirection.FromTo:
                    strDirection = "->";
                    break;
                case TunDirection.ToFrom:
                    strDirection = "<-";
                    break;
                case TunDirection.Both:
                    strDirection = "<->";
                    break;
                // Unknown values, including None, map to an empty string.
                default:
                    break;
            }

            return strDirection;
        }


        /// <summary>
        /// Returns the TunDirection corresponding to the direction if found one matches
        /// TunDirection.none if direction not valid *
        /// </summary>
        /// <param name="direction"></param>
        /// <returns></returns>
        public static TunDirection PasteDirectionValue(string direction)
        {
            // Matching is exact and case-sensitive, with no trimming. For example, " ->" returns
            // None.
            TunDirection strDirection = TunDirection.None;

            if (direction == "->")
            {
                strDirection = TunDirection.FromTo;
            }
            else
                if (direction == "<-")
                {
                    strDirection = TunDirection.ToFrom;
                }
                else
                    if (direction == "<->")
                    {
                        strDirection = TunDirection.Both;
                    }

            return strDirection;
        }
        #endregion

        #region Deserialized

        /// <summary>
        /// Runs after DataContract deserialization, which skips field initializers and
        /// constructors, so fields missing from older files arrive as null. Error texts are
        /// normalised to empty strings here. If a warning text was stored, validation is switched
        /// off and the stored state is kept; if none was stored, the item is validated now.
        /// ForceValidation is then set in both cases.
        /// </summary>
        [OnDeserialized]
        protected void Deserialized(StreamingContext context)
        {
            //This fields must not be nullable, the first version's files could have this nullable fields
           
            if (_ErrorRight == null)
            {
                _ErrorRight = string.Empty;
            }

            if (_ErrorLeft == null)
            { 
                _ErrorLeft = string.Empty; 
            }

            if (_Warning != null)
            {
                CanValidate = false; 
            }
            else
            {
                ValidateTunnellingItem();
            }

            ForceValidation = true; 
          

        }

        #endregion
        #region IComparable

        /// <summary>
        /// To allow sorted Lists
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public int CompareTo(object obj)
        {
            // This method never returns a negative value. It gives 0 only when both tags and the
            // direction are equal and 1 otherwise, so it can tell equal from unequal but does not
            // define an ordering for sorting.
            TunItem ti = obj as TunItem;

            if (ti == null) return 1;

            if (TagLeft == null) return 1;
            if (TagRight == null) return 1;


            if (TagRight != null && ti.TagRight == null) return 1;
            if (TagLeft != null && ti.TagLeft == null) return 1;

            if (TagRight != null && TagRight.Equals(ti.TagRight))
            {

            }
            else
                return 1;        

            if (TagLeft != null && TagLeft.Equals(ti.TagLeft))
            {
            }
            else
                return 1;

            TunDirection s1 = this.Direction;

            if (s1.Equals(ti.Direction))
            {
                return 0;
            }

            return 1;



        }
        #endregion

        #region Disposable

        public void Dispose() 
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        // Protected implementation of Dispose pattern. 
        protected virtual void Dispose(bool disposing)
        {
            if (this._disposed)
            {
                return;
            }

            // Only the string fields are released. The tag expressions are not disposed here.
            // After this runs, TagLeft and TagRight return null, and IsBlankItem and ToString
            // treat them as empty.
            if (disposing)
            {
                // Set large fields to null.
                _ErrorLeft = null;
                _ErrorRight = null;
                _tagLeft = null;
                _tagRight = null;
                _Warning = null;
            }
            _disposed = true;
        }
        #endregion

        #region Convert to new sintax-sugar
        /// <summary>
        /// Generates  LogicalExpresion and FullyQualify names for handling this Tunelling Item
        /// </summary>
        /// <param name="oFactory"></param>
        /// <param name="docName"></param>
        public void GenerateExpression(Kernel.Logic.LogicalFactory oFactory, string docName)
        {
            // Assigning the current direction to itself runs the same-value branch of the
            // Direction setter. That branch clears a stale warning if the handlers now accept the
            // direction, and it does not raise PropertyChanging.
            Direction = Direction;

            // An expression is created when none exists or when its SourceCode is empty. The name
            // is docName + "_ItemLeft" + ItemRow, so with docName "Doc" and ItemRow 3 it becomes
            // "Doc_ItemLeft3". With the default ItemRow of -1 it becomes "Doc_ItemLeft-1".
            if (this.TagExpressionLeft == null)
            {
                _tagExpressionLeft = oFactory.CreateExpr(docName + "_ItemLeft" + ItemRow.ToString(), false);
            }
            else
            {
                if (string.IsNullOrEmpty(((ILogicalUnit)TagExpressionLeft).SourceCode))
                {
                    _tagExpressionLeft = oFactory.CreateExpr(docName + "_ItemLeft" + ItemRow.ToString(), false);
                }
            }

            // SourceCode is copied from the text tag only while it is null. An existing expression
            // whose source is non-empty is kept as it is.
            if (((ILogicalUnit)TagExpressionLeft).SourceCode == null)
            {
                ((ILogicalUnit)TagExpressionLeft).SourceCode = TagLeft;
            }

            if (TagExpressionRight == null)
            {
                _tagExpressionRight = oFactory.CreateExpr(docName + "_ItemRight" + ItemRow.ToString(), false);
            }
            else
            {
                if (string.IsNullOrEmpty(((ILogicalUnit)TagExpressionRight).SourceCode))
                {
                    _tagExpressionRight = oFactory.CreateExpr(docName + "_ItemRight" + ItemRow.ToString(), false);
                }
            }

            if (((ILogicalUnit)TagExpressionRight).SourceCode == null)
            {
                ((ILogicalUnit)TagExpressionRight).SourceCode = TagRight;
            }
        }
        #endregion

  
        } //Class Ends
    } //Namespace Ends
