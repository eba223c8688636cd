/*
 * Prepares the alarm graphic when its component data loads and builds the list of alarm items it
 * shows. LoadComponentData restores image brushes, applies fonts, localizes the alarm type options
 * and shows or hides the date, tag and erase settings for the chosen type. It then either
 * refreshes and filters through the alarm service or, outside runtime, only refreshes, and finally
 * puts the absolute date range in order. BuildAlarmItems expands tag groups into single tags
 * without duplicates, asks the alarm service for each tag's configuration, pairs the two lists by
 * position and hands the pairs to FillAlarmItems.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Media;
using WPFHelpers.Controls;
using Graphics.Objects.Properties;
using WPFHelpers;
using Kernel.Logic;
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using ConfigSuite.RuntimeConfiguration;
using System.Windows.Media.Imaging;
using ConfigSuite.AttributeHelper;
using Kernel.Helpers;
using Kernel.Messages;
using Kernel.Alarm;
using Kernel.Tag;
using TagsGroupEditor.Util;
using WPFHelpers.Collections;
using Kernel.Clients;

namespace Graphics.Objects
{
    /// <summary>
    /// Class that represents the alarm graphic.
    /// </summary>
    public partial class GAlarm : AbstractGObjectWithoutAction, ICloneable, IEventHandler
    {
        #region Public Methods

        protected override void LoadComponentData()
        {
            // If the viability check fails the method returns before the base load, so no brushes,
            // handlers or options are set up and the date range is left untouched.
            if (!CheckViability())
            {
                return;
            }

            try
            {
                // The base load runs first, before the brush and grid settings below are applied.
                base.LoadComponentData();

                #region Color Setting

                //Set properties configuration
                if (eventBrush != null && eventBrush.SelectedBrush != null)
                {
                    // Set brush property
                    if (eventBrush.SelectedBrush is ImageBrush eventImageBrush && eventImageBrush.ImageSource is BitmapImage bitmapImage1 && bitmapImage1.UriSource == null)
                    {                        
                        // An image brush whose bitmap has no UriSource is rebuilt from
                        // PathPicture; new Uri throws on a null or relative path, and the outer
                        // catch then skips every remaining step of the try block. The next five
                        // blocks do the same for the other brushes.
                        eventImageBrush.ImageSource = new BitmapImage(new Uri(eventBrush.PathPicture));
                    }
                }

                //Set properties configuration
                if (selectedLineStyleBrush != null && selectedLineStyleBrush.SelectedBrush != null)
                {
                    // Set brush property
                    if (selectedLineStyleBrush.SelectedBrush is ImageBrush selectedImageBrush && selectedImageBrush.ImageSource is BitmapImage bitmapImage2 && bitmapImage2.UriSource == null)
                    {
                        selectedImageBrush.ImageSource = new BitmapImage(new Uri(selectedLineStyleBrush.PathPicture));                        
                    }
                }
                //Set properties configuration
                if (lineStyleBrush != null && lineStyleBrush.SelectedBrush != null)
                {
                    // Set brush property
                    if (lineStyleBrush.SelectedBrush is ImageBrush lineImageBrush && lineImageBrush.ImageSource is BitmapImage bitmapImage3 && bitmapImage3.UriSource == null)
                    {
                        lineImageBrush.ImageSource = new BitmapImage(new Uri(lineStyleBrush.PathPicture));                        
                    }
                }

                //Set properties configuration
                if (alternatedLineStyleBrush != null && alternatedLineStyleBrush.SelectedBrush != null)
                {
                    // Set brush property
                    if (alternatedLineStyleBrush.SelectedBrush is ImageBrush alternatedImageBrush && alternatedImageBrush.ImageSource is BitmapImage bitmapImage5 && bitmapImage5.UriSource == null)
                    {
                        alternatedImageBrush.ImageSource = new BitmapImage(new Uri(alternatedLineStyleBrush.PathPicture));                       
                    }
                }
                
                //Set properties configuration
                if (backgroundBrush != null && backgroundBrush.SelectedBrush != null)
                {
                    // Set brush property
                    if (backgroundBrush.SelectedBrush is ImageBrush backgroundImageBrush && backgroundImageBrush.ImageSource is BitmapImage bitmapImage6 && bitmapImage6.UriSource == null)
                    {
                        backgroundImageBrush.ImageSource = new BitmapImage(new Uri(backgroundBrush.PathPicture));                        
                    }
                }

                //Set properties configuration
                if (headerBackgroundBrush != null && headerBackgroundBrush.SelectedBrush != null)
                {
                    // Set brush property
                    if (headerBackgroundBrush.SelectedBrush is ImageBrush headerImageBrush && headerImageBrush.ImageSource is BitmapImage bitmapImage4 && bitmapImage4.UriSource == null)
                    {
                        headerImageBrush.ImageSource = new BitmapImage(new Uri(headerBackgroundBrush.PathPicture));                        
                    }
                }

                #endregion

                ApplyFontSettings();

                // Each run of this method attaches the selection handler to the grid.
                alarmGrid.SelectionChanged += OnGridSelectionChanged;

                // The first four option slots are overwritten with localized texts, so Options
                // must already hold at least four entries or the indexer throws.
                alarmConfiguration.AlarmType.Options[0] = StringTable.GAlarmType_OptionOnline;
                alarmConfiguration.AlarmType.Options[1] = StringTable.GAlarmType_OptionHistory;
                alarmConfiguration.AlarmType.Options[2] = StringTable.GAlarmType_OptionEvent;
                alarmConfiguration.AlarmType.Options[3] = StringTable.GAlarmType_OptionEventAndHistory;

                // The selected index is cast straight to AlarmTypes, so index 2 becomes the enum
                // value 2; option order must match the enum order.
                alarmConfiguration.GridConfig.Type = (AlarmTypes)alarmConfiguration.AlarmType.SelectedIndex;

                // Index 0 (online) hides the date range; any other type shows it, and index 2
                // (event) also hides the tag settings. Nothing in this method makes the tag
                // settings visible again.
                if (alarmConfiguration.AlarmType.SelectedIndex == 0)
                {                        
                    alarmConfiguration.AlarmDates.IsVisible = System.Windows.Visibility.Collapsed;
                }
                else
                {
                    alarmConfiguration.AlarmDates.IsVisible = System.Windows.Visibility.Visible;

                    if (alarmConfiguration.AlarmType.SelectedIndex == 2)
                    {
                        // Hide tag
                        alarmConfiguration.TagConfig.IsVisible = System.Windows.Visibility.Collapsed;
                    }
                }

                // Erasing is allowed only for the online type, index 0.
                alarmConfiguration.GridConfig.CanErase = alarmConfiguration.AlarmType.SelectedIndex == 0;
                alarmConfiguration.GridConfig.IsLoaded = true;

                // Subscribe data event(s) at Alarm Service
                if (IsSubscribed)
                {
                    // isRunning tells the date settings that live data is being read; the
                    // design-time branch below sets it to false.
                    alarmConfiguration.AlarmDates.isRunning = true;

                    #region Data Table

                    // Single full-row selection means one click selects one whole alarm row.
                    alarmGrid.SelectionMode = DataGridSelectionMode.Single;
                    alarmGrid.SelectionUnit = DataGridSelectionUnit.FullRow;

                    #endregion

                    RefreshAlarms();

                    // Load the data at dictionary of alarms events
                    Dictionary<string, object> filter = AlarmConfiguration.EventsFilter.GetDicFilter();

                    // Filter
                    Filter(filter, false);

                    // A value given for when the screen opens is applied once and then cleared, so
                    // later loads do not reapply it.
                    if (SelectedGridIndex.OnOpenValue != null)
                    {
                        SelectedGridIndex.Expression = SelectedGridIndex.OnOpenValue;
                        SelectedGridIndex.OnOpenValue = null;
                    }

                    alarmGrid.CanUserSortColumns = true;
                }
                else if (!ConfigSuite.RuntimeConfiguration.Program.IsRuntime)
                {
                    // Outside runtime the grid is still refreshed, but not while the application
                    // is being validated.
                    alarmConfiguration.AlarmDates.isRunning = false;

                    if (!Kernel.Logic.LogicalCompiler.ValidatingApplication)
                    {
                        RefreshAlarms();
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure in the steps above is logged at debug level only; the date check
                // below is outside the try and still runs.
                RuntimeLogger.Log(LogLevel.MessageSeverity.Debug, RuntimeSource.System, ex.Message, ex);
            }

            // Only in runtime with absolute dates, and only when neither combo index is 1, is the
            // range checked.
            if (ConfigSuite.RuntimeConfiguration.Program.IsRuntime && alarmDates != null)
            {
                if (alarmDates.IsAbsolut && alarmDates.IndexCBStart != 1 && alarmDates.IndexCBEnd != 1)
                {
                    DateTime m_sDtStart;
                    DateTime m_sDtEnd;

                    // Index 0 with a stored date uses that date; any other index, or a missing
                    // date, uses the current time. The end date below follows the same rule.
                    if (alarmDates.IndexCBStart != 0 || alarmDates.StartDate == null)
                    {
                        m_sDtStart = DateTime.Now;
                    }
                    else
                    {
                        m_sDtStart = (DateTime)alarmDates.StartDate;
                    }

                    if (alarmDates.IndexCBEnd != 0 || alarmDates.EndDate == null)
                    {
                        m_sDtEnd = DateTime.Now;
                    }
                    else
                    {
                        m_sDtEnd = (DateTime)alarmDates.EndDate;
                    }

                    // Match start date is greater than end date
                    if (m_sDtStart > m_sDtEnd)
                    {
                        alarmDates.StartDate = m_sDtEnd;
                        alarmDates.EndDate = m_sDtStart;
                    }
                }
            }
        }

        /// <summary>
        /// IsFilter picks InitialTags instead of Items as the source. If alarmConfiguration is null
        /// the returned collection is empty.
        /// </summary>
        private WPFHelpers.Collections.PHIObservableCollectionWpf<GAlarmItem> BuildAlarmItems(bool IsFilter)
        {                                    
            WPFHelpers.Collections.PHIObservableCollectionWpf<GAlarmItem> tags = new WPFHelpers.Collections.PHIObservableCollectionWpf<GAlarmItem>();

            // List of string used to filter
            List<string> lstTagFilter = new List<string>();

            // Grows in step with lstTagFilter, one entry per name, so index i of both lists refers
            // to the same tag; the pairing below depends on this.
            List<GAlarmItem> _lstTagTotal = new List<GAlarmItem>();

            if (alarmConfiguration != null)
            {
                IEnumerable<GAlarmItem> listItems = !IsFilter ? alarmConfiguration.TagConfig.Items : alarmConfiguration.TagConfig.InitialTags;

                foreach (var tag in listItems)
                {
                    try
                    {
                        // If the item is group
                        if (tag.IsGroup)
                        {
                            //get the tags from the selected group           
                            List<string> lstTag = new List<string>();

                            // A group with no GroupId is resolved by its name, otherwise by its
                            // id; the viewer tag manager is used while it runs, otherwise
                            // TagsGroupUtil.
                            if (String.IsNullOrEmpty(tag.GroupId))
                            {
                                lstTag = ViewerTagManager.IsRunning == true ? ViewerTagManager.GetTagsFromGroup(tag.TagName) : TagsGroupUtil.GetTagsFromGroup(tag.TagName, false);
                            }
                            else
                            {
                                lstTag = ViewerTagManager.IsRunning == true ? ViewerTagManager.GetTagsFromGroupId(tag.GroupId) : TagsGroupUtil.GetTagsFromGroupId(tag.GroupId);
                            }

                            foreach (string s in lstTag)
                            {
                                // A tag already taken, directly or from an earlier group, is
                                // skipped, so each name appears once.
                                if (!lstTagFilter.Contains(s))
                                {
                                    GAlarmItem gAlarmItem = new GAlarmItem(s);
                                    
                                    // The description comes from the ValueString of the returned
                                    // property, and stays unset when none is found.
                                    ITagProperty itagproperty = ViewerTagManager.GetTagProperty(gAlarmItem.TagName, 2, false);

                                    if (itagproperty != null)
                                    {
                                        gAlarmItem.TagDescription = itagproperty.ValueString;
                                    }

                                    _lstTagTotal.Add(gAlarmItem);

                                    lstTagFilter.Add(s);
                                }
                            }
                        }
                        else
                        {
                            // A directly listed tag keeps its existing item object rather than a
                            // new one; its alarm properties are cleared later in FillAlarmItems.
                            if (!lstTagFilter.Contains(tag.TagName))
                            {
                                lstTagFilter.Add(tag.TagName);

                                _lstTagTotal.Add(tag);
                            }                            
                        }
                    }
                    catch { }
                }

                // The service is connected on first use, before the configuration is requested.
                if (alarmService == null)
                {
                    ConnectAlarmService();                                        
                }

                List<AlarmSyviTixem> configuration = alarmService.GetAlarmsConfiguration(lstTagFilter);

                // Remount on final list, using values of db configuration
                Dictionary<GAlarmItem, AlarmSyviTixem> dicTag = new Dictionary<GAlarmItem, AlarmSyviTixem>();

                // Items and configurations are paired by position only when the counts match.
                // Example: three tags but two configurations, or a null result, leave the
                // dictionary empty and the returned collection empty.
                if (configuration != null && _lstTagTotal.Count == configuration.Count)                
                {   
                    for (int i = 0; i < configuration.Count; i++)
                    {
                        dicTag.Add(_lstTagTotal[i], configuration[i]);
                    }
                }

                FillAlarmItems(dicTag, tags);
            }

            return tags;
        }

        /// <summary>
        /// Each item gets its properties cleared and then merged from its configuration, so a
        /// rebuild does not stack old values, and is added to the output collection.
        /// </summary>
        private void FillAlarmItems(Dictionary<GAlarmItem, AlarmSyviTixem> dicTag, WPFHelpers.Collections.PHIObservableCollectionWpf<GAlarmItem> tags)
        {
            foreach (var tag in dicTag)
            {
                GAlarmItem gAlarmItem = tag.Key;

                gAlarmItem.AlarmProperties.Clear();

                MergeAlarmFields(gAlarmItem, tag.Value);

                tags.Add(gAlarmItem);
            }
        }
        #endregion
    }
}
