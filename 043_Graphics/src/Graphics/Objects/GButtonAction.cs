/*
 * Holds one button's action settings as five child properties: a button-type combo, a self-close
 * flag, a toggle-tag editor, a target combo listing the *.gra documents under Paths.GraphicsPath,
 * and a screen-tag picker. These are shown in a property grid and serialized through their
 * DataMember fields. Once SetNotificationChanges has wired them, child events pass through
 * ProcessPropertyChanged and ProcessPropertyChanging and are raised again as this object's own
 * events. A type change there also enables or disables the target combo and the picker.
 * Deserialized rebuilds display settings after loading, and Refresh rescans the disk with
 * _isRefreshing set so that its own reselection is not reported as an edit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.ComponentModel;
using System.Windows;

using Kernel.Messages;
using Kernel.Helpers;
using Graphics.Objects.Properties;
using Kernel.Logic;
using ConfigSuite.Internationalization;
using ConfigSuite.AttributeHelper;

using WPFHelpers.Collections;
using System.Drawing;
using System.Windows.Media.Effects;
using System.Runtime.CompilerServices;

namespace Graphics.Objects
{
    /// <summary>
    /// The contract name and namespace, together with each DataMember name below, are the keys used
    /// in serialized data, so renaming any of them stops stored values from binding. When
    /// DataContractSerializer reads an instance it does not run the constructor, which is why
    /// Deserialized rebuilds options and layout.
    /// </summary>
    [DataContract(Name = "GButtonAction", Namespace = "Graphics.Objects.Properties")]
    public class GButtonAction : INotifyPropertyChanged, INotifyPropertyChanging, ICloneable, IComparable, IGraphicProperty, ICommonProperty, IDisposable
    {

        /// <summary>
        /// Defines the int value to define current button type/action type
        /// Value 0: Button is script
        /// Value 1: Button is actioner
        /// </summary>
        [DataMember(Name = "ButtonType", IsRequired = false)]
        GPropCombo _buttonType;
        /// <summary>
        /// The OrderAttribute values 0 to 4 give the five grid properties an ascending order. This
        /// setter raises only PropertyChanged, never PropertyChanging.
        /// </summary>
        [OrderAttribute(0)]
        [AttributeTooltip("PropertyGrid_Config_ActionType")]
        [AttributeDescription("Description_ButtonType")]
        [AttributeDisplayName("DisplayName_ButtonType")]
        public GPropCombo ButtonType
        {
            get { return _buttonType; }
            set
            {
                // Assigning the object already held returns early, so no change notification is
                // raised.
                if (_buttonType == value) return;
                _buttonType = value;
                SetChanged("ButtonType");
            }
        }

        /// <summary>
        /// Defines the boolean value to define if the current script has to close itself.
        /// </summary>
        [DataMember(Name = "SelfClose", IsRequired = false)]
        GPropBool _selfClose;
        /// <summary>
        /// A new instance ends up with Value false: the constructor first sets it to true and later
        /// sets it back to false.
        /// </summary>
        [OrderAttribute(1)]
        [AttributeTooltip("PropertyGrid_Config_Actions_SelfClose")]
        [AttributeDescription("Description_SelfClose")]
        [AttributeDisplayName("DisplayName_SelfClose")]
        public GPropBool SelfClose
        {
            get { return _selfClose; }
            set
            {
                if (_selfClose == value) return;
                _selfClose = value;
                SetChanged("SelfClose");
            }
        }

        /// <summary>
        /// The serialized name keeps the "ToogleTag" spelling, so it must not change while stored
        /// data uses it.
        /// </summary>
        [DataMember(Name = "ToogleTag", IsRequired = false)]
        GPropEditTag _toogleTag;
        /// <summary>
        /// Defines the GraphicTag used as a toogle mechanism.
        /// </summary>
        [OrderAttribute(2)]
        [AttributeTooltip("PropertyGrid_Config_Actions_ToggleTag")]
        [AttributeDescription("Description_ToogleTag")]
        [AttributeDisplayName("DisplayName_ToogleTag")]
        public GPropEditTag ToogleTag
        {
            get { return _toogleTag; }
            set
            {
                if (_toogleTag == value) return;
                _toogleTag = value;
                SetChanged("ToogleTag");
            }
        }

        /// <summary>
        /// Defines the storage of the Target selected in the combobox.
        /// Only if ActionType is Action
        /// </summary>
        [DataMember(Name = "ActionTarget", IsRequired = false)]
        GPropCombo _actionsTarget;
        /// <summary>
        /// Choosing an entry here is copied into _screenTagsPicker.Target by
        /// ProcessPropertyChanged, unless a Refresh is running.
        /// </summary>
        [OrderAttribute(3)]
        [AttributeTooltip("PropertyGrid_Config_Actions_ActionsTarget")]
        [AttributeDisplayName("DisplayName_ActionTarget")]
        [AttributeDescription("Description_ActionTarget")]
        public GPropCombo ActionTarget
        {
            get { return _actionsTarget; }
            set
            {
                if (_actionsTarget == value) return;
                _actionsTarget = value;
                SetChanged("ActionTarget");
            }
        }

        /// <summary>
        /// This property defines a varibale used if the action target is a screen.
        /// </summary>
        [DataMember(Name = "ScreenTagsPicker", IsRequired = false)]
        GScreenTagsPicker _screenTagsPicker;
        /// <summary>
        /// This is the only setter that raises PropertyChanging before assigning, and it skips that
        /// while InUndoRedo is true.
        /// </summary>
        [OrderAttribute(4)]
        [AttributeDisplayName("DisplayName_SreenTagsPicker")]
        [AttributeDescription("DisplayName_SreenTagsPicker")]
        [AttributeTooltip("PropertyGrid_Config_Actions_ScreenTagsPicker")]
        public GScreenTagsPicker ScreenTagsPicker
        {
            get { return _screenTagsPicker; }
            set
            {
                if (_screenTagsPicker == value) return;
                // _inUndoRedo starts true, so PropertyChanging fires here only after a caller has
                // set InUndoRedo to false.
                if (!InUndoRedo) SetChanging("ScreenTagsPicker");
                _screenTagsPicker = value;

                SetChanged("ScreenTagsPicker");
            }
        }

        /// <summary>
        /// Returns the selected button-type text. It returns "" when ButtonType is null, which is
        /// the case after Dispose has cleared the field.
        /// </summary>
        public override string ToString()
        {
            if (ButtonType is null) return "";
            return ButtonType.SelectedValue;
        }

        /// <summary>
        /// Default Constructor.
        /// </summary>
        public GButtonAction()
        {
            // All five children are created before any of them is configured, because later lines
            // read one child to set up another.
            _buttonType = new GPropCombo();
            _selfClose = new GPropBool();
            _toogleTag = new GPropEditTag();
            _actionsTarget = new GPropCombo();
            _screenTagsPicker = new GScreenTagsPicker();

            List<string> tmpBtTypes = new List<string>();

            //Fill ButtonTypes combo
            tmpBtTypes.Add(ConfigSuite.Internationalization.StringTable.ButtonTypeScript);
            // This order puts Script at index 0 and Action at index 1, the indexes that
            // ProcessPropertyChanged and Deserialized test.
            tmpBtTypes.Add(ConfigSuite.Internationalization.StringTable.ButtonTypeAction);

            _buttonType.Options = tmpBtTypes;

            //Init SelfClose
            _selfClose.Value = true;
            _selfClose.Margin = new Thickness(11,0,0,0);

            //Init ActionTarget
            List<string> tmpActionsTargets = new List<string>();
            // Fills the list with the documents matching *.gra found from Paths.GraphicsPath, so
            // building an instance reads the disk.
            Paths.GetDocumentsWithSubFolders(Paths.GraphicsPath, tmpActionsTargets, "*.gra", "");
            _actionsTarget.Options = tmpActionsTargets;
            _actionsTarget.MinWidth = 120;
            _actionsTarget.IsEnabledText = ConfigSuite.Internationalization.StringTable.ButtonTypeOpen;
            // The target's open checkbox starts unchecked, and hasCode reads it as the deciding
            // case.
            _actionsTarget.IsEnabledChecked = false;
            _actionsTarget.GroupBoxVisibility = Visibility.Visible;
            _actionsTarget.MinHeight = 25;
            _actionsTarget.Margin = new Thickness(6,17,7,7);

            _selfClose.Margin = new Thickness(11,0,0,0);

            //Init toogle tag path selector
            _toogleTag.IsEnabledText = ConfigSuite.Internationalization.StringTable.ButtonToogle;
            _toogleTag.GroupBoxVisibility = Visibility.Visible;
            // This overrides the true set a few lines earlier, so self-close starts off.
            _selfClose.Value = false;
            _toogleTag.IsEnabledChecked = false;
            _toogleTag.Margin = new Thickness(6,17,6,7);
            // The target combo is enabled unless the type combo already selects index 0, the
            // script type. The picker copies the same enabled state on the next line.
            _actionsTarget.PropComboEnabled = ButtonType.SelectedIndex != 0;

            _screenTagsPicker.Enabled = _actionsTarget.PropComboEnabled;
            // The picker starts with its tag list cleared and a fresh collection holding one empty
            // tag pair.
            _screenTagsPicker.ScreenTags.Clear();
            _screenTagsPicker.ScreenTagsDictionary = new PHIObservableCollectionWpf<Properties.PairTagScreenTag>();
            _screenTagsPicker.ScreenTagsDictionary.Add(new PairTagScreenTag());

        }

        /// <summary>
        /// Defines the validation events registering.
        /// Allows to globally subscribe or unsubscribe the validation events.
        /// </summary>
        /// <param name="subscribed">bool defines wheter it's subscribed or not
        /// and must handle the subscribing event.</param>
        public void SetNotificationChanges(bool subscribed)
        {
            // Changed handlers are registered whatever the argument. The Changing handlers used by
            // undo/redo are registered only when subscribed is false.
            _notificationChanges = subscribed;

            _buttonType.RegisterOnPropertyChanged(ProcessPropertyChanged);
            _actionsTarget.RegisterOnPropertyChanged(ProcessPropertyChanged);
            _screenTagsPicker.RegisterOnPropertyChanged(ProcessPropertyChanged);
            _selfClose.RegisterOnPropertyChanged(ProcessPropertyChanged);
            _toogleTag.RegisterOnPropertyChanged(ProcessPropertyChanged);

            if (_notificationChanges) return;

            //Events used by Undo/Redo System
            _buttonType.RegisterOnPropertyChanging(ProcessPropertyChanging);
            _actionsTarget.RegisterOnPropertyChanging(ProcessPropertyChanging);
            _screenTagsPicker.RegisterOnPropertyChanging(ProcessPropertyChanging);
            _selfClose.RegisterOnPropertyChanging(ProcessPropertyChanging);
            _toogleTag.RegisterOnPropertyChanging(ProcessPropertyChanging);
        }

        /// <summary>
        /// Routes each child notification by sender and raises this object's PropertyChanged under
        /// the matching property name, first updating any dependent child state.
        /// </summary>
        protected void ProcessPropertyChanged(object obj, PropertyChangedEventArgs e)
        {
            // These two names are bookkeeping on the child, not edits, so they are not raised
            // again as changes.
            if (e.PropertyName == "IsCommonPropertyEqual") return;
            if (e.PropertyName == "Error") return;

            if (obj == _selfClose)
            {
                SetChanged("SelfClose");
                return;
            }
            if (obj == _toogleTag)
            {
                if(e.PropertyName == "IsEnabledChecked")
                {
                    // Unchecking the toggle clears its Tag, so a disabled toggle keeps no tag
                    // behind.
                    if(_toogleTag.IsEnabledChecked == false)
                    {
                        _toogleTag.Tag = "";
                    }
                }
                SetChanged("ToogleTag");
                return;
            }
            if (obj == _screenTagsPicker)
            {
                // During Refresh, changes to the picker are not reported, because they come from
                // repopulating, not from the user.
                if (!_isRefreshing) SetChanged("ScreenTagsPicker");
                return;
            }
            // Past this check, only _actionsTarget is handled; notifications from any other sender
            // are dropped.
            if (obj != _buttonType)
            {
                if (obj != _actionsTarget) return;
                // The type branch below sets PropComboEnabled itself, and that change comes back
                // here. Ignoring it keeps an enable or disable from being treated as a new target.
                if (e.PropertyName == "PropComboEnabled") return;
                if (_isRefreshing) return;
                // The picker is pointed at the newly chosen target document before ActionTarget is
                // reported as changed.
                _screenTagsPicker.Target = _actionsTarget.SelectedValue;
                SetChanged("ActionTarget");
                return;
            }
            // This is reached only for _buttonType changes. Self-close and toggle are editable for
            // every type except index 0 (script).
            _selfClose.IsEnable = _buttonType.SelectedIndex != 0;
            _toogleTag.IsEnabled = _buttonType.SelectedIndex != 0;
            // Index 0 or 2 disables the target combo and the picker; any other index enables both.
            // For example, index 1 (Action) enables both, and index 0 (Script) disables them.
            if (_buttonType.SelectedIndex == 0 || _buttonType.SelectedIndex == 2)
            {
                _actionsTarget.PropComboEnabled = false;
                _screenTagsPicker.Enabled = false;
            }
            else
            {
                _actionsTarget.PropComboEnabled = true;
                _screenTagsPicker.Enabled = true;
            }
            // Raised after the dependent enabled states are set, so listeners see a consistent
            // state.
            SetChanged("ButtonType");
        }

        /// <summary>
        /// Any change about to happen in one of the five children is raised once as "ButtonAction",
        /// except while Refresh is running.
        /// </summary>
        protected void ProcessPropertyChanging(object obj, PropertyChangingEventArgs e)
        {
            if ((obj == _buttonType || obj == _actionsTarget || obj == _selfClose || obj == _toogleTag || obj == _screenTagsPicker)
                 && !_isRefreshing) SetChanging("ButtonAction");
        }

        /// <summary>
        /// Defines the validation events registering.
        /// Allows to globally subscribe or unsubscribe the validation events.
        /// </summary>
        private bool _notificationChanges = false;

        /// <summary>
        /// Starts true and is raised only when its setter changes it.
        /// </summary>
        private bool _isCommonPropertyEqual = true;

        /// <summary>
        /// Starts true, which suppresses the PropertyChanging raised by the ScreenTagsPicker
        /// setter.
        /// </summary>
        private bool _inUndoRedo = true;

        /// <summary>
        /// Set by Dispose(bool) so that later Dispose calls do nothing.
        /// </summary>
        private bool _Disposed;

        /// <summary>
        /// True only inside Refresh. It stops ProcessPropertyChanged and ProcessPropertyChanging
        /// from reporting the changes that Refresh itself makes.
        /// </summary>
        private bool _isRefreshing;

        public event PropertyChangedEventHandler PropertyChanged;

        protected void SetChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        /// <summary>
        /// Subscribes nothing while LogicalCompiler.ValidatingApplication is true. Removing the
        /// handler first means registering the same handler twice leaves one subscription.
        /// </summary>
        public void RegisterOnPropertyChanged(PropertyChangedEventHandler handler)
        {
            if (LogicalCompiler.ValidatingApplication) return;

            UnregisterOnPropertyChanged(handler);
            PropertyChanged += handler;
        }

        /// <summary>
        /// Matching is on delegate Method only, so every subscription using the same method is
        /// removed, whatever object it is bound to.
        /// </summary>
        public void UnregisterOnPropertyChanged(PropertyChangedEventHandler handler)
        {
            if (PropertyChanged == null) return;

            Delegate[] delegates = PropertyChanged.GetInvocationList();

            for (int i = 0; i < delegates.Length; i++)
            {
                Delegate del = delegates[i];

                if (del.Method == handler.Method)
                {
                    PropertyChanged -= (PropertyChangedEventHandler)del;
                }
            }
        }

        /// <summary>
        /// Returns true when the toggle is checked or self-close is on. Otherwise the target's open
        /// checkbox decides. For example, toggle unchecked, self-close false and target unchecked
        /// gives false.
        /// </summary>
        public bool hasCode()
        {
            if (!_toogleTag.IsEnabledChecked && !_selfClose.Value)
                return _actionsTarget.IsEnabledChecked;

            return true;
        }

        public event PropertyChangingEventHandler PropertyChanging;

        protected void SetChanging(string name)
        {
            PropertyChanging?.Invoke(this, new PropertyChangingEventArgs(name));
        }

        /// <summary>
        /// Registers an onPropertyChanging.
        /// Warning, it must be unregistered in the same component that registered the
        /// event. Otherwise a memory leak will occur.
        /// </summary>
        /// <param name="handler"></param>
        public void RegisterOnPropertyChanging(PropertyChangingEventHandler handler)
        {
            // Same guard and de-duplication as RegisterOnPropertyChanged.
            if (LogicalCompiler.ValidatingApplication) return;

            UnregisterOnPropertyChanging(handler);
            PropertyChanging += handler;
        }

        public void UnregisterOnPropertyChanging(PropertyChangingEventHandler handler)
        {
            if (PropertyChanging == null) return;

            Delegate[] delegates = PropertyChanging.GetInvocationList();

            for (var i = 0; i < delegates.Length; i++)
            {
                Delegate del = delegates[i];

                if (del.Method == handler.Method)
                {
                    PropertyChanging -= (PropertyChangingEventHandler)del;
                }
            }
        }

        /// <summary>
        /// The copy is built by the constructor, which rescans the disk, and its children are then
        /// replaced by clones. No child handlers are wired on the copy until SetNotificationChanges
        /// is called on it.
        /// </summary>
        public object Clone()
        {
            GButtonAction tmp = new GButtonAction();

            tmp.ButtonType = _buttonType.Clone() as GPropCombo;
            tmp.SelfClose = _selfClose.Clone() as GPropBool;
            tmp.ActionTarget = _actionsTarget.Clone() as GPropCombo;
            tmp.ToogleTag = _toogleTag.Clone() as GPropEditTag;
            tmp.ScreenTagsPicker = _screenTagsPicker.Clone() as GScreenTagsPicker;
            return tmp;
        }

        /// <summary>
        /// Returns 0 only when the argument is a GButtonAction and all five children compare equal.
        /// Any difference, or any other argument type including null, returns 1. It never returns a
        /// negative value, so it works as an equality test, not as an ordering.
        /// </summary>
        public int CompareTo(object obj)
        {
            GButtonAction cBtCmp = obj as GButtonAction;

            if (cBtCmp != null)
            {
                if (_buttonType.CompareTo(cBtCmp._buttonType) != 0) return 1;

                if (_selfClose.CompareTo(cBtCmp._selfClose) != 0) return 1;

                if (_actionsTarget.CompareTo(cBtCmp._actionsTarget) != 0)
                    return 1;

                if (_toogleTag.CompareTo(cBtCmp._toogleTag) != 0) return 1;
                if (_screenTagsPicker.CompareTo(cBtCmp._screenTagsPicker) != 0) return 1;

            }
            else return 1;

            return 0;
        }

        /// <summary>
        /// Defines the global method to set all the possible button action value.
        /// </summary>
        public void SetValue(object newValue, string propertyName)
        {
            // A value that is not a GButtonAction is ignored. A null or empty name copies all five
            // children, a known name copies only that child, and an unknown name copies nothing.
            // The name is passed on to the child unchanged.
            GButtonAction tmpBtAction = newValue as GButtonAction;

            if (tmpBtAction is null) return;

            if (string.IsNullOrEmpty(propertyName))
            {
                _buttonType.SetValue(tmpBtAction._buttonType, propertyName);
                _actionsTarget.SetValue(tmpBtAction._actionsTarget, propertyName);
                _screenTagsPicker.SetValue(tmpBtAction._screenTagsPicker, propertyName);
                _selfClose.SetValue(tmpBtAction._selfClose, propertyName);
                _toogleTag.SetValue(tmpBtAction._toogleTag, propertyName);

                return;
            }

            if (propertyName == "ButtonType")
            {
                _buttonType.SetValue(tmpBtAction._buttonType, propertyName);
                return;
            }
            if (propertyName == "ActionTarget")
            {
                _actionsTarget.SetValue(tmpBtAction._actionsTarget, propertyName);
                return;
            }
            if (propertyName == "ScreenTagsPicker")
            {
                _screenTagsPicker.SetValue(tmpBtAction._screenTagsPicker, propertyName);
                return;
            }
            if (propertyName == "SelfClose")
            {
                _selfClose.SetValue(tmpBtAction._selfClose, propertyName);
                return;
            }
            if (propertyName == "ToogleTag")
            {
                _toogleTag.SetValue(tmpBtAction._toogleTag, propertyName);
                return;
            }
        }

        /// <summary>
        /// When this notification comes from a child, ProcessPropertyChanged drops it.
        /// </summary>
        [BrowsableAttribute(false)]
        public virtual bool IsCommonPropertyEqual
        {
            get { return _isCommonPropertyEqual; }
            set
            {
                // Check the new value against the old. If no change, do nothing
                if (_isCommonPropertyEqual == value) return;

                _isCommonPropertyEqual = value;
                SetChanged("IsCommonPropertyEqual");
            }
        }

        [BrowsableAttribute(false)]
        public bool InUndoRedo
        {
            get { return _inUndoRedo; }
            set
            {
                // Check the new value against the old. If no change, do nothing
                if (_inUndoRedo == value) return;
                _inUndoRedo = value;
            }
        }

        /// <summary>
        /// Defines the actions associated to the current instance in order to make
        /// specific clone of the events associated to this datacontext.
        /// </summary>
        public virtual void CloneValidationEvents(object oTargetObject)
        {
        }

        /// <summary>
        /// Accepts any input: it returns true and adds nothing to errors.
        /// </summary>
        public bool Validate(
            string text,
            ref List<MessageData> errors,
            string propertyName = "",
            string objectName = "",
            string fileName = "",
            string filePath = "")
        {
            return true;
        }

        /// <summary>
        /// Defines the errors object.
        /// This variable is useful in order to know
        /// whether the object is in error or not.
        /// </summary>
        [BrowsableAttribute(false)]
        public bool HasError => false;

        /// <summary>
        /// Children are unhooked before being disposed, and their fields are set to null.
        /// </summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
            Dispose(true);
        }

        /// <summary>
        /// _Disposed is set even when disposing is false, so a later call with true no longer
        /// releases the children.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (_Disposed == true) return;
            if (disposing)
            {
                if (_buttonType != null)
                {
                    _buttonType.UnregisterOnPropertyChanging(ProcessPropertyChanging);
                    _buttonType.UnregisterOnPropertyChanged(ProcessPropertyChanged);
                    _buttonType.Dispose();
                    _buttonType = null;
                }

                if (_selfClose != null)
                {
                    _selfClose.UnregisterOnPropertyChanging(ProcessPropertyChanging);
                    _selfClose.UnregisterOnPropertyChanged(ProcessPropertyChanged);

                    _selfClose.Dispose();
                    _selfClose = null;
                }

                if (_toogleTag != null)
                {
                    _toogleTag.UnregisterOnPropertyChanging(ProcessPropertyChanging);
                    _toogleTag.UnregisterOnPropertyChanged(ProcessPropertyChanged);
                    _toogleTag.Dispose();
                    _toogleTag = null;
                }

                if (_actionsTarget != null)
                {
                    _actionsTarget.UnregisterOnPropertyChanging(ProcessPropertyChanging);
                    _actionsTarget.UnregisterOnPropertyChanged(ProcessPropertyChanged);
                    _actionsTarget.Dispose();
                    _actionsTarget = null;
                }

                if (_screenTagsPicker != null)
                {
                    _screenTagsPicker.UnregisterOnPropertyChanging(ProcessPropertyChanging);
                    _screenTagsPicker.UnregisterOnPropertyChanged(ProcessPropertyChanged);
                    _screenTagsPicker.Dispose();
                    _screenTagsPicker = null;
                }
            }
            _Disposed = true;
        }


        /// <summary>
        /// This method is called after an an action such as Deserialization.
        /// This method allows to instanciate components that cannot be deserialized.
        /// </summary>
        /// <param name="context"></param>
        [OnDeserialized]
        public void Deserialized(StreamingContext context)
        {
            // Type options are rebuilt on every load from the current StringTable texts, in the
            // same Script-then-Action order as the constructor.
            if (_buttonType is null) _buttonType = new GPropCombo();

            _buttonType.Options = new List<string>();
            _buttonType.Options.Add(ConfigSuite.Internationalization.StringTable.ButtonTypeScript);
            _buttonType.Options.Add(ConfigSuite.Internationalization.StringTable.ButtonTypeAction);

            if (_selfClose is null) _selfClose = new GPropBool();

            if (_toogleTag is null) _toogleTag = new GPropEditTag();

            if (_actionsTarget is null) _actionsTarget = new GPropCombo();

            // Targets are scanned from disk only when the loaded options are missing or empty. A
            // loaded list is kept as it is until Refresh.
            if (_actionsTarget.Options == null || _actionsTarget.Options.Count == 0)
            {
                // Gets all graphic target objects
                List<string> diskTargets = new List<string>();
                Paths.GetDocumentsWithSubFolders(Paths.GraphicsPath, diskTargets, "*.gra", "");

                _actionsTarget.Options = diskTargets;
            }

            if (_screenTagsPicker is null)
            {
                _screenTagsPicker = new GScreenTagsPicker();
            }

            _toogleTag.GroupBoxVisibility = Visibility.Visible;
            _actionsTarget.GroupBoxVisibility = Visibility.Visible;

            // A non-empty Expression means a toggle was configured, so its checkbox is set on.
            if (!string.IsNullOrEmpty(_toogleTag.Expression))
            {
                _toogleTag.IsEnabledChecked = true;
            }

            // A stored type index above 1 is folded into index 1 (Action) plus flags. Index 2
            // gives self-close on and the target unchecked; index 3 gives self-close on and the
            // target checked; any higher index gives self-close off. In every case the toggle is
            // checked if Expr is not empty.
            if (_buttonType.SelectedIndex > 1)
            {
                _selfClose.Value = _buttonType.SelectedIndex == 2 || _buttonType.SelectedIndex == 3;
                _toogleTag.IsEnabledChecked = !string.IsNullOrEmpty(_toogleTag.Expr);
                _actionsTarget.IsEnabledChecked = _buttonType.SelectedIndex == 3;
                _buttonType.SelectedIndex = 1;
            }

            //Init toogle tag path selector
            _toogleTag.IsEnabledText = ConfigSuite.Internationalization.StringTable.ButtonToogle;
            // Texts and layout are set to the same values as in the constructor.
            _actionsTarget.IsEnabledText = ConfigSuite.Internationalization.StringTable.ButtonTypeOpen;
            _selfClose.Margin = new Thickness(11, 0, 0, 0);
            _toogleTag.Margin = new Thickness(6, 17, 6, 7);
            _actionsTarget.Margin = new Thickness(6, 17, 7, 7);
            _actionsTarget.MinHeight = 25;
            _actionsTarget.MinWidth = 120;
        }

        /// <summary>
        /// Rescans the target documents and reselects the saved target. _isRefreshing is true for
        /// the whole method, so none of these updates is reported as a change.
        /// </summary>
        public void Refresh()
        {
            _isRefreshing = true;

            // The target is saved from the picker before the options list is replaced.
            string tmpTarget = string.IsNullOrEmpty(ScreenTagsPicker.Target) ? "" : ScreenTagsPicker.Target;

            List<string> diskTargets = new List<string>();
            Paths.GetDocumentsWithSubFolders(Paths.GraphicsPath, diskTargets, "*.gra", "");

            //Remove non allowed targets
            ActionTarget.Options = diskTargets.Union(diskTargets.Where(a => ActionTarget.Options.Contains(a))).ToList();

            // If the saved target still exists on disk, it is selected again at its position in
            // the rescanned list.
            if (diskTargets.Contains(tmpTarget))
            {
                int i = diskTargets.IndexOf(tmpTarget);
                ActionTarget.SelectedIndex = i;
            }
            else if (diskTargets.Count <= 0)
            {
                ActionTarget.PropComboEnabled = false;
                ScreenTagsPicker.Enabled = false;
            }
            else if (!string.IsNullOrWhiteSpace(tmpTarget) && ActionTarget.SelectedIndex != -1)
            {
                ActionTarget.SelectedIndex = -1;
                ScreenTagsPicker.Target = ActionTarget.SelectedValue;
            }

            // The picker's tags are rebuilt for the current target before the refreshing flag is
            // cleared.
            ScreenTagsPicker.PopulateScreenTags();
            _isRefreshing = false;
        }

    }
}
