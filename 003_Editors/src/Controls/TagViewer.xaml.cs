using ConfigSuite;
using ConfigSuite.AttributeHelper;
using ConfigSuite.Configuration;
using ConfigSuite.Internationalization;
using Kernel;
using Kernel.Alarm;
using Kernel.Helpers;
using Kernel.Tag;
using System;
using System.CodeDom.Compiler;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using WPFHelpers;
using WPFHelpers.Controls;
using WPFHelpers.Dialogs;
using TextBox = System.Windows.Controls.TextBox;
using CheckBox = System.Windows.Controls.CheckBox;
using System.Collections.ObjectModel;
using System.Windows.Data;
#pragma warning disable CS0169, IDE0060, IDE0519

namespace Editors.Controls
{
    public partial class TagViewer : Window, System.Windows.Markup.IComponentConnector, System.Windows.Markup.IStyleConnector
    {
        /// <summary>
        /// Tells the open tag views which properties of the tag were changed in the viewer.
        /// </summary>
        public delegate void UpdateView(ITag oTag, IEnumerable oChangedItems);

        public static event UpdateView UpdateViewEvent;

        public static void RegisterUpdateView(UpdateView handler)
        {
            if (UpdateViewEvent != null)
                UnregisterUpdateView(handler);
            UpdateViewEvent += handler;
        }

        public static void UnregisterUpdateView(UpdateView handler)
        {
            if (UpdateViewEvent == null)
                return;

            Delegate[] delegates = UpdateViewEvent.GetInvocationList();
            for (int i = 0; i < delegates.Length; i++)
            {
                Delegate _delegate = delegates[i];
                if (_delegate.Method == handler.Method && _delegate.Target == handler.Target)
                {
                    UpdateViewEvent -= _delegate as UpdateView;
                }
            }
        }

        private string m_sTagName;
        private ITag m_oTag;
        private ITag m_oTagAux;
        private List<string> m_oPropertiesToShow;
        private List<TagViewerItem> m_oProperties;
        private TagManager m_oTagsManager;
        private ObservableCollection<string> m_oServerTypes;
        internal DataGridFix m_oTGrid;
        private bool _contentLoaded;

        public TagViewer(ITag oTag)
        {
            InitializeComponent();
            m_sTagName = "";
            m_oPropertiesToShow = new List<string>();
            m_oProperties = new List<TagViewerItem>();
            m_oServerTypes = new ObservableCollection<string>();

            try
            {
                m_oPropertiesToShow = new List<string>();
                foreach (PropertyInfo oProp in oTag.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
                {
                    ShowOnTagViewerAttribute oAtt = AttibuteHelpers.GetCustomAttribute<ShowOnTagViewerAttribute>(oTag.GetType(), oProp, true);
                    if (oAtt != null && oAtt.Show)
                        m_oPropertiesToShow.Add(oProp.Name);
                }
                m_oTag = oTag;
                m_sTagName = m_oTag.Name.ValueString;
                m_oTagAux = (ITag) m_oTag.Clone();
                InitializeTagViewer();
                base.DataContext = m_oProperties;
                foreach (var sProperty in CommURI.Servers)
                    m_oServerTypes.Add(sProperty);
            }
            catch (Exception e)
            {
                throw;
            }
            ConfigurationHelper.SetWindowImage(this, "Suite");
        }

        public void OpenTagViewer(TagManager tm)
        {
            if (tm == null)
                return;
            this.m_oTagsManager = tm;
            IView oView = (base.Owner as IViewContainer).IsViewOpened(Kernel.Helpers.Paths.AppendTagsPath(tm.Name + ".tg"));
            if (oView != null)
                // isDirty | Check if the view was modified
                if (oView.Document.IsDirty)
                {
                    CustomMessageBox.Show(string.Format(StringTable.TagsGrid_TagsModifiedError, tm.Name));
                    return;
                }
            MockHelper.Mock.notification.genericWindow = this;
            MockHelper.Mock.notification.GenericShowDialog();
        }

        public void InitializeTagViewer()
        {
            try
            {
                ObjectReflector oTagInstance = new ObjectReflector(m_oTagAux);
                List<string> oTagProperties = oTagInstance.GetPropertyNames();
                oTagProperties.RemoveAt(oTagProperties.IndexOf("AtomicName"));
                oTagProperties.Insert(0, "AtomicName");
                oTagProperties.RemoveAt(oTagProperties.IndexOf("Name"));
                oTagProperties.Insert(0, "Name");

                foreach (string sProperty in oTagProperties)
                {
                    TagViewerItem oRow = new TagViewerItem(sProperty);
                    try
                    {
                        oRow.Value = oTagInstance.GetPropertyValue<object>(sProperty);
                        if ((m_oTagAux is ITagNumeric && sProperty.Equals("InitialValue")) ||
                            sProperty.Equals("MinEng") || sProperty.Equals("MaxEng") ||
                            sProperty.Equals("MinValue") || sProperty.Equals("MaxValue"))
                            oRow.AcceptValueEvent += ValidateNumericPropertiesRange;
                    }
                    catch (Exception e) {}
                    if (this.m_oPropertiesToShow.Contains(sProperty))
                        this.m_oProperties.Add(oRow);
                }
            }
            catch (Exception e) {}
        }
        /// <summary>
        /// Applies the value edited in a grid cell to the working copy of the tag
        /// and refreshes the displayed values.
        /// </summary>
        /// <param name="sender">sender of the SourceUpdated event</param>
        /// <param name="e">args of the SourceUpdated event</param>
        private void TagViewewItem_SourceUpdated(object sender, DataTransferEventArgs e)
        {
            DataGridCell? oParent = WPFHelper.GetVisualParent<DataGridCell>(sender as Visual);
            // datagrid cell
            if (oParent is null)
            {
                return;
            }
            var oItem = oParent.DataContext as TagViewerItem;
            if (oItem.Value is TagProperty tp)
            {
                oItem.ValidateValue(tp.ValueScript);
            }
            // changes property value based on oItem.Property, and oItem.Value
            if (oItem.AcceptValue)
            {
                ChangePropertyValue(oItem, m_oTagAux);
                oItem.HasChanged = true;
            }
            UpdateViewerValues();
        }

        private void UpdateViewerValues()
        {
            try
            {
                ObjectReflector oTag = new ObjectReflector(m_oTagAux);
                oTag.GetPropertyNames();
                foreach (TagViewerItem oItem in m_oProperties)
                {
                    try
                    {
                        oItem.Value = oTag.GetPropertyValue<object>(oItem.Property);
                    }
                    catch (Exception e)
                    {
                        
                    }
                }

                base.DataContext = null;
                base.DataContext = m_oProperties;            
                
            }
            catch (Exception e)
            {
                
            }
        }
        /// <summary>
        /// Changes the value set on the tag based on the oItem data.
        ///
        /// Alarm, tag property and communication values are copied onto the existing
        /// objects of the tag; any other value is set through the reflector.
        /// </summary>
        public static void ChangePropertyValue(TagViewerItem oItem, ITag oTag)
        {
            ObjectReflector oTagReflector = new ObjectReflector(oTag);
            if (oItem.Value is TagProperty)
            {
                oTagReflector.GetPropertyValue<TagProperty>(oItem.Property).ValueScript =
                    (oItem.Value as TagProperty).ValueScript;
                return;
            }

            if (oItem.Value is AbstractAlarm)
            {
                oTagReflector.GetPropertyValue<AbstractAlarm>(oItem.Property).Message.ValueString =
                    (oItem.Value as AbstractAlarm).Message.ValueString;
                oTagReflector.GetPropertyValue<AbstractAlarm>(oItem.Property).Priority.ValueInt =
                    (oItem.Value as AbstractAlarm).Priority.ValueInt;
                if (oItem.Value is LimitAlarm)
                {
                    oTagReflector.GetPropertyValue<LimitAlarm>(oItem.Property).Limit.ValueScript =
                        (oItem.Value as LimitAlarm).Limit.ValueScript;
                    return;
                }
                if (oItem.Value is FreezeAlarm)
                {
                    oTagReflector.GetPropertyValue<FreezeAlarm>(oItem.Property).DeadBand.ValueScript =
                        (oItem.Value as FreezeAlarm).DeadBand.ValueScript;
                    oTagReflector.GetPropertyValue<FreezeAlarm>(oItem.Property).Time.ValueScript =
                        (oItem.Value as FreezeAlarm).Time.ValueScript;
                    return;
                }
                if (oItem.Value is DeviationAlarm)
                {
                    oTagReflector.GetPropertyValue<DeviationAlarm>(oItem.Property).Variance.ValueScript =
                        (oItem.Value as DeviationAlarm).Variance.ValueScript;
                    oTagReflector.GetPropertyValue<DeviationAlarm>(oItem.Property).TimeToLevelUp.ValueScript =
                        (oItem.Value as DeviationAlarm).TimeToLevelUp.ValueScript;
                    return;
                }
                if (oItem.Value is WatchDogAlarm)
                {
                    oTagReflector.GetPropertyValue<WatchDogAlarm>(oItem.Property).Time.ValueScript =
                        (oItem.Value as WatchDogAlarm).Time.ValueScript;
                }
                return;
            }
            if (oItem.Value is CommURI)
            {
                oTagReflector.GetPropertyValue<CommURI>(oItem.Property).Uri =
                    (oItem.Value as CommURI).Uri;
                return;
            }
            else
            {
                typeof(ObjectReflector).GetMethod("SetPropertyValue").MakeGenericMethod(oItem.Value.GetType())
                    .Invoke(oTagReflector, new object[] {oItem.Property, oItem.Value});
                return;
            }
        }
        /// <summary>
        /// Applies the changed values to the tag, saves the tags manager and closes the window.
        /// </summary>
        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            var oModifiedProperties = from errorItem in m_oProperties.Cast<TagViewerItem>()
                where !errorItem.AcceptValue
                select errorItem;
            if (oModifiedProperties.Count() > 0)
            {
                CustomMessageBox.Show(this, oModifiedProperties.First().ErrorMessage); 
                return;
            }
            IEnumerable<TagViewerItem> oHasChanged = from oItem in m_oProperties.Cast<TagViewerItem>()
                where oItem.HasChanged
                select oItem;
            if (m_oTag.Name == null)
            {
                GeneralTagEnumerator oTagEnumerator =
                    new GeneralTagEnumerator(m_sTagName.Replace("@", ""), null);
                if (oTagEnumerator.MoveNext() && oTagEnumerator.Current.ErrorCode.Key == EnumTagStringErrors.NoError)
                {
                    m_oTag = oTagEnumerator.FindTag(oTagEnumerator.Current) as ITag;
                }
                oTagEnumerator.Dispose();
                oTagEnumerator = null;
            }
            if (m_oTag == null)
                return;
            TagEnumerator oTagEnumerator2 = new TagEnumerator("@" + (m_oTag.Name == null ? m_sTagName : m_oTag.Name.ValueString).Replace("@", ""), null);
            if (oTagEnumerator2.MoveNext() && 
                oTagEnumerator2.Current.ErrorCode.Key == EnumTagStringErrors.NoError)
            {
                new ObjectReflector(m_oTag);
                foreach (TagViewerItem oItem in oHasChanged)
                    ChangePropertyValue(oItem, m_oTag);

                if (m_oTagsManager != null)
                {
                    m_oTagsManager.Save();
                }

                RaiseUpdateView(oHasChanged);
            }
            oTagEnumerator2.Dispose();
            oTagEnumerator2 = null;
            base.Close();
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            base.Close();
        }

        public ObservableCollection<string> ValidServerTypes
        {
            get
            {
                ICommURI oCommURICopy = new CommURI("");
                oCommURICopy.Server = m_oTagAux.CommUri.Server;
                oCommURICopy.Group = m_oTagAux.CommUri.Group;
                oCommURICopy.Item = m_oTagAux.CommUri.Item;
                if (m_oTagAux is ITagNumeric)
                {
                    if (m_oServerTypes.Count != Enum.GetValues(typeof(ServerType)).Length)
                        m_oServerTypes.Add(ServerType.Simulation.ToString());
                }
                else if (m_oServerTypes.Count != Enum.GetValues(typeof(ServerType)).Length - 1)
                {
                    m_oServerTypes.RemoveAt(m_oServerTypes.IndexOf(ServerType.Simulation.ToString()));
                    if (oCommURICopy.Server == ServerType.Simulation.ToString())
                    {
                        ICommURI oCommuri = new CommURI("");
                        m_oTagAux.Comm.Value = oCommuri.Uri;
                        oCommuri.Dispose();
                        oCommuri = null;
                    }
                }
                if (m_oServerTypes.Contains(ServerType.PI.ToString()) && !ConfigHelper.HasPIInstalled)
                    m_oServerTypes.RemoveAt(m_oServerTypes.IndexOf(ServerType.PI.ToString()));
                oCommURICopy.Dispose();
                oCommURICopy = null;
                return m_oServerTypes;
            }
            set { m_oServerTypes = value; }
        }

        public Dictionary<string, List<string>> Groups
        {
            get
            {
                Dictionary<string, List<string>> oGroups = new Dictionary<string, List<string>>();
                foreach (IEditor oServer in AbstractEditor.SupportedServers)
                    oGroups.Add(oServer.ComboName, oServer.Groups.ToList());
                return oGroups;
            }
            set { }
        }

        public Visibility TagSettingsVisibility => Visibility.Visible;

        /// <summary>
        /// Notifies the registered views that the tag has been changed.
        /// </summary>
        /// <param name="oChanged">the items that were changed</param>
        private void RaiseUpdateView(IEnumerable oChanged)
        {
            if (UpdateViewEvent == null)
                return;
            UpdateViewEvent(m_oTag, oChanged);
        }
        /// <summary>
        /// Checks that a numeric limit or initial value lies within the range allowed by the tag.
        /// </summary>
        private bool ValidateNumericPropertiesRange(TagViewerItem oItem, object oValue)
        {
            bool isInRange = true;
            TagProperty oProp = (TagProperty) oItem.Value; 
            ITagNumeric oTag = (ITagNumeric) m_oTagAux; 
            ScriptVar value = (ScriptVar) oValue;
            ScriptVar MinRange;
            ScriptVar MaxRange;

            if (ReferenceEquals(oProp, oTag.InitialValue))
            {
                MaxRange = (ScriptVar)oTag.MaxValue.ValueReal;
                MinRange = (ScriptVar)oTag.MinValue.ValueReal;
            }
            else if (ReferenceEquals(oProp, oTag.MaxValue))
            {
                MaxRange = oTag.MAX_VALUE;
                MinRange = (ScriptVar)oTag.MinValue.ValueReal;
            }
            else
            {
                MinRange = oTag.MIN_VALUE;
                MaxRange = (ScriptVar)oTag.MaxValue.ValueReal;
            }

            if (value > MaxRange || value < MinRange)
            {
                isInRange = false;
                oItem.ErrorMessage = string.Format(StringTable.ValidationRules_ValidInterval, oItem.Property, MinRange, MaxRange);
            }
            return isInRange;
        }

        [DebuggerNonUserCode]
        [GeneratedCode("PresentationBuildTasks", "9.0.1.0")]
        public void InitializeComponent()
        {
    
            if (this._contentLoaded)
            {
                return;
            }
            this._contentLoaded = true;
            Uri resourceLocater = new Uri("/Editors;V4.1.3.0;component/controls/tagviewer.xaml", UriKind.Relative);
            Application.LoadComponent(this, resourceLocater);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("PresentationBuildTasks", "9.0.1.0")]
        internal Delegate _CreateDelegate(Type delegateType, string handler)
        {
            return Delegate.CreateDelegate(delegateType, this, handler);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("PresentationBuildTasks", "9.0.1.0")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target)
        {
            switch (connectionId)
            {
                case 22:
                    this.m_oTGrid = (DataGridFix) target;
                    return;
                case 23:
                ((System.Windows.Controls.Primitives.ButtonBase)target).Click += new RoutedEventHandler(this.OkButton_Click);
                    return;
                case 24:
                ((System.Windows.Controls.Primitives.ButtonBase)target).Click += new RoutedEventHandler(this.CancelButton_Click);
                    return;
            }
            this._contentLoaded = true;
        }

        [DebuggerNonUserCode]
        [GeneratedCode("PresentationBuildTasks", "9.0.1.0")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        void System.Windows.Markup.IStyleConnector.Connect(int connectionId, object target)
        {
            switch (connectionId)
            {
                case 1:               
                    ((PhiTextBox)target).SourceUpdated += TagViewewItem_SourceUpdated;
                    return;
                case 2:
                    ((CheckBox)target).SourceUpdated += TagViewewItem_SourceUpdated;
                    return;
                case 3:
                    ((PhiTextBox)target).SourceUpdated += TagViewewItem_SourceUpdated;
                    return;
                case 4:               
                    ((PhiTextBox)target).SourceUpdated += TagViewewItem_SourceUpdated;
                    return;
                case 5:
                    ((PhiTextBox)target).SourceUpdated += TagViewewItem_SourceUpdated;
                    return;
                case 6:
                    ((PhiTextBox)target).SourceUpdated += TagViewewItem_SourceUpdated;
                    return;
                case 7:
                    ((PhiTextBox)target).SourceUpdated += TagViewewItem_SourceUpdated;
                    return;
                case 8:               
                    ((PhiTextBox)target).SourceUpdated += TagViewewItem_SourceUpdated;
                    return;
                case 9:
                    ((PhiTextBox)target).SourceUpdated += TagViewewItem_SourceUpdated;
                    return;
                case 10:               
                    ((PhiTextBox)target).SourceUpdated += TagViewewItem_SourceUpdated;
                    return;
                case 11:
                    ((PhiTextBox)target).SourceUpdated += TagViewewItem_SourceUpdated;
                    return;
                case 12:
                    ((PhiTextBox)target).SourceUpdated += TagViewewItem_SourceUpdated;
                    return;
                case 13:
                    ((PhiTextBox)target).SourceUpdated += TagViewewItem_SourceUpdated;
                    return;
                case 14:
                    ((PhiTextBox)target).SourceUpdated += TagViewewItem_SourceUpdated;
                    return;
                case 15:
                    ((PhiTextBox)target).SourceUpdated += TagViewewItem_SourceUpdated;
                    return;
                case 16:
                    ((PhiTextBox)target).SourceUpdated += TagViewewItem_SourceUpdated;
                    return;
                case 17:
                    ((PhiTextBox)target).SourceUpdated += TagViewewItem_SourceUpdated;
                    return;
                case 18:
                    ((PhiTextBox)target).SourceUpdated += TagViewewItem_SourceUpdated;
                    return;
                case 19:
                    ((PhiTextBox)target).SourceUpdated += TagViewewItem_SourceUpdated;
                    return;
                case 20:
                    ((CheckBox)target).SourceUpdated += TagViewewItem_SourceUpdated;
                    return;
                case 21:
                    ((PhiTextBox)target).SourceUpdated += TagViewewItem_SourceUpdated;
                    return;
                default:
                    return;
            }
        }
    }
}
