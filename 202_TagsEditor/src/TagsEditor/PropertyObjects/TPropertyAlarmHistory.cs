/*
 * Presents a tag's alarm-history settings as two drop-down properties in a property grid: where
 * history is saved and which database connection to use. The constructor fills both combos,
 * preselects the given values and then subscribes to their change events. The handlers forward
 * each combo's events as SaveType or ConnectionItem notifications on this object. The connection
 * combo is enabled only while the second save option is selected, and that rule is reapplied on
 * every save-type change. Dispose releases both combos.
 */
using ConfigSuite.AttributeHelper;
using ConfigSuite.ProjectSettings;
using Editors;
using Editors.PropertyObjects;
using Kernel.Messages;
using System.Collections.Generic;
using System.ComponentModel;

namespace TagsEditor.PropertyObjects
{
    /// <summary>
    /// editor for the alarm history of a tag
    /// </summary>
    public class TPropertyAlarmHistory : TProperty
    {
        #region Properties and Indexers

        PropCombo psaveType;
        PropCombo pconnectionItem;
        /// <summary>
        /// Optional list of connection names; when it is null or empty, ConnectionItems falls back
        /// to the project's database connections.
        /// </summary>
        List<string> connectionItems;

        [System.ComponentModel.Browsable(false)]
        public override object TagObject
        {
            get
            {
                return null;
            }
        }

        public override EditorReference GetEditorReference() => new TagEditorReference();
        #endregion Properties and Indexers

        #region Constructor
        /// <summary>
        /// constructor to construct TPropertyAlarmHistory
        /// </summary>
        /// <param name="saveType">save type to select</param>
        /// <param name="connectionItem">database connection to select</param>
        public TPropertyAlarmHistory(string saveType, string connectionItem)
        {
            psaveType = new PropCombo();
            pconnectionItem = new PropCombo();

            // build store
            psaveType.Options = new List<string>();
            psaveType.Options.Add(ConfigSuite.Internationalization.StringTable.History_Owner);
            psaveType.Options.Add(ConfigSuite.Internationalization.StringTable.History_Database);
            psaveType.Options.Add(ConfigSuite.Internationalization.StringTable.NoneEditor_Name);

            pconnectionItem.Options = new List<string>();
            // The empty first entry lets an empty connectionItem select index 0 instead of -1, so
            // real connection names start at index 1.
            pconnectionItem.Options.Add("");
            // The setter cannot have run yet inside the constructor, so these names always come
            // from ProjectSettingsHandler.DataBaseConnections keys.
            foreach (string item in ConnectionItems)
            {
                pconnectionItem.Options.Add(item);
            }

            // IndexOf yields -1 when saveType matches none of the three strings; since -1 is not
            // 1, the connection combo then starts disabled.
            int storeIndex = psaveType.Options.IndexOf(saveType);
            pconnectionItem.SelectedIndex = pconnectionItem.Options.IndexOf(connectionItem);
            psaveType.SelectedIndex = storeIndex;
            // Index 1 is History_Database, the second option added above; reordering the options
            // would break this check and the matching one in ProcessPropertyChanged.
            pconnectionItem.IsEnabled = (psaveType.SelectedIndex == 1);

            // Subscribing last keeps the initial SelectedIndex assignments above from reaching
            // these handlers and reporting changes.
            SetNotificationChanges();
        }
        #endregion Constructor


        #region Category_Alarm
        /// <summary>
        /// gets and sets the save type
        /// </summary>
        [ConfigSuite.AttributeHelper.AttributeDisplayName("DisplayName_SaveType")]
        [ConfigSuite.AttributeHelper.AttributeDescription("Description_SaveType")]
        [ConfigSuite.AttributeHelper.OrderCategory(CategoryIndex.Type)]
        [ConfigSuite.AttributeHelper.AttributeCategory("Category_Alarm")]
        [ConfigSuite.AttributeHelper.AttributeTooltip("PropertyGrid_Tag_AlarmConfig_SaveType")]
        [ConfigSuite.AttributeHelper.OrderAttribute(40)]
        public PropCombo SaveType
        {
            get { return psaveType; }
            set
            {
                psaveType = value;
            }
        }

        [ConfigSuite.AttributeHelper.AttributeDisplayName("DisplayName_ConnectionItem")]
        [ConfigSuite.AttributeHelper.AttributeDescription("Description_ConnectionItem")]
        [ConfigSuite.AttributeHelper.OrderCategory(CategoryIndex.Type)]
        [ConfigSuite.AttributeHelper.AttributeCategory("Category_Alarm")]
        [ConfigSuite.AttributeHelper.AttributeTooltip("PropertyGrid_Tag_AlarmConfig_ConnectionItem")]
        [ConfigSuite.AttributeHelper.OrderAttribute(40)]
        public PropCombo ConnectionItem
        {
            get { return pconnectionItem; }
            set
            {
                pconnectionItem = value;
            }
        }

        [System.ComponentModel.Browsable(false)]
        public List<string> ConnectionItems
        {
            get
            {
                // An empty list set through the setter counts as unset, so each get then builds a
                // fresh list from settings and edits to it are not kept.
                if (connectionItems == null || connectionItems.Count == 0)
                {
                    List<string> items = new List<string>();
                    foreach (string item in ProjectSettingsHandler.DataBaseConnections.Keys)
                    {
                        items.Add(item);
                    }
                    return items;
                } else
                {
                    return connectionItems;
                }
            }
            set
            {
                connectionItems = value;
            }
        }

        #endregion Category_Alarm

        /// <summary>
        /// method to get the Relative path of the tags index help file
        /// </summary>
        /// <returns>Relative path of the tags index help file</returns> 
        public override string getIndex()
        {
            return "TagAlarmView.html";
        }

        public void SetNotificationChanges()
        {
            psaveType.RegisterOnPropertyChanged(ProcessPropertyChanged);
            pconnectionItem.RegisterOnPropertyChanged(ProcessPropertyChanged);
            psaveType.RegisterOnPropertyChanging(ProcessPropertyChanging);
            pconnectionItem.RegisterOnPropertyChanging(ProcessPropertyChanging);
        }

        /// <summary>
        /// Routes a change from either combo to SetChanged under this object's property name and
        /// ignores other senders. A save-type change also re-evaluates the connection combo first,
        /// so moving from index 1 to index 2 disables it.
        /// </summary>
        public void ProcessPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (sender == psaveType)
            {
                pconnectionItem.IsEnabled = (psaveType.SelectedIndex == 1);
                SetChanged(nameof(SaveType));
                return;
            }

            if (sender != pconnectionItem)
            {
                return;
            }
            SetChanged(nameof(ConnectionItem));
        }

        /// <summary>
        /// Mirrors ProcessPropertyChanged for the before-change event, without touching IsEnabled.
        /// </summary>
        public void ProcessPropertyChanging(object sender, PropertyChangingEventArgs e)
        {
            if (sender == psaveType)
            {
                SetChanging(nameof(SaveType));
                return;
            }
            if (sender != pconnectionItem)
            {
                return;
            }
            SetChanging(nameof(ConnectionItem));
        }

        /// <summary>
        /// Routed-event handler that only reports a change under the name "TagsSettings".
        /// </summary>
        public void SelectTagsSettings(object sender, System.Windows.RoutedEventArgs e)
        {
            SetChanged("TagsSettings");
        }

        protected override void Dispose(bool disposing)
        {
            // Returns early on repeated calls so the combos are not disposed twice.
            if (_disposed)
            {
                return;
            }

            // The combos are released only on an explicit dispose; nulling them afterwards makes
            // SaveType and ConnectionItem return null rather than disposed objects.
            if (disposing)
            {
                if (psaveType != null)
                {
                    psaveType.Dispose();
                    psaveType = null;
                }

                if (pconnectionItem != null)
                {
                    pconnectionItem.Dispose();
                    pconnectionItem = null;
                }
            }
            // The base class is always called, even when disposing is false, so it can do its own
            // cleanup.
            base.Dispose(disposing);
        }
    }
}
