/*
 * Starts the history engine and keeps its history settings in step with runtime changes. Starting
 * logs, registers handlers, watches "*.hist" files, subscribes seven HistoryUtil callbacks, starts
 * a timer for each pending document and starts a timed tag remover. The callbacks either reload a
 * named HistoryDocument or pass tag lists to the shared historyManager, which
 * InitializeCollections creates along with the engine's dictionaries. LoadHistoryItems reads
 * stored and unsaved items for a source, sorts them and writes them into a single tag, a vector or
 * a growing dynamic vector.
 */
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using Kernel.Engine;
using Kernel.Helpers;
using Kernel.History;
using HistoryItem = HistoryEditor.HistoryItem;
using Kernel.Messages;
using Kernel.Tag;
using HistoryEditor;
using HistoryEditor.Utils;
using System;
using System.Collections.Generic;
using System.Linq;


namespace HistoryEngine
{
    /// <summary>
    /// Engine for history file type.
    /// </summary>
    public partial class HistoryEngine : AbstractEngine
    {
        #region Methods
        /// <summary>
        /// Loads the history items of a date range and writes them into the chosen tag.
        /// </summary>
        /// <param name="startDate">First date of the range.</param>
        /// <param name="dayCount">Number of days following the first date.</param>
        /// <param name="historyName">Name of the history source.</param>
        /// <param name="count">Maximum number of items to write.</param>
        /// <param name="target">Tag receiving the history items.</param>
        private void LoadHistoryItems(DateTime startDate, int dayCount, string historyName, long count, ITypeString target)
        {            
            // Gathers stored items for every day of the range, then unsaved ones, before any
            // sorting or writing.
            List<HistoryEngItem> items = new List<HistoryEngItem>();
            
            // The bound is inclusive, so dayCount + 1 days are read: dayCount 2 reads startDate,
            // startDate + 1 and startDate + 2.
            for (int a = 0; a <= dayCount; a++)
            {
                DateTime date = startDate.AddDays(a);

                items.AddRange(historyManager.GetHistoryDataFromFile(historyName, date));                               
            }

            // Adds items that historyManager holds for the source but has not yet written to file,
            // so they compete with the stored items in the sort.
            items.AddRange(historyManager.GetUnsavedHistories(historyName));
                      
            // After this sort, items[0] holds the greatest TimeFormatted value, and each target is
            // filled from that end.
            items = items.OrderByDescending(x => x.TimeFormatted).ToList();
            // An exception anywhere below drops the rest of the writes with no error raised, and
            // tags already assigned keep their new values.
            try
            {
                // A single tag receives only items[0], and count is not used here; an empty list
                // leaves the tag unchanged.
                if (target is ITag property)
                {
                    if (items.Count > 0)
                    {
                        AssignHistoryValues(property, items[0]);
                    }
                    return;
                }

                // Targets that are neither a tag nor a Vector1Dim receive nothing.
                if (!(target is Vector1Dim vector))
                {
                    return;
                }

                int j = 0;
                // Reset places the enumerator before the first element, so filling always starts
                // at index 0.
                vector.Reset();
                // Filling stops at the smallest of vector length, item count and count; with 3
                // elements, 5 items and count 10, three elements are filled and j ends at 3.
                while (vector.MoveNext() && j < items.Count && j < count)
                {
                    ITag current = vector.Current as ITag;
                    if (current != null)
                    {
                        AssignHistoryValues(current, items[j]);
                    }
                    // j also advances for elements that are not ITag, so such an element uses up
                    // one item without receiving it.
                    j++;
                }

                // Only a DynamicVector goes on past its current length; continuing the example, j
                // starts at 3 and two more elements are added for items 3 and 4.
                if (!(target is DynamicVector dynamicVector))
                {
                    return;
                }

                while (j < items.Count && j < count)
                {
                    // If Add returns something that is not an ITag, that item is skipped but still
                    // counted against count.
                    ITag tag = dynamicVector.Add(false, true) as ITag;
                    if (tag != null)
                    {
                        AssignHistoryValues(tag, items[j]);
                    }
                    j++;
                }

            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Hydrates the property tag passed in parameter with the item tag.
        /// </summary>
        /// <param name="tag">Tag to hydrate.</param>
        /// <param name="item">Tag containing the timestamp, quality anf value to write into the tag to hydrate.</param>
        private void AssignHistoryValues(ITag tag, HistoryEngItem item)
        {
            // A null tag or item leaves everything untouched.
            if (tag == null || item == null)
            {
                return;
            }
            // Value, quality and timestamp are each converted to ScriptVar and written through the
            // tag's ValueScript members.
            tag.Value.ValueScript = (ScriptVar)item.Value;
            tag.Quality.ValueScript = (ScriptVar)item.Quality;
            tag.Timestamp.ValueScript = (ScriptVar)item.TimeFormatted;
        }

        /// <summary>
        /// Gets a string containing the .hist file name from a complete file path.
        /// </summary>
        /// <param name="path">File path.</param>
        /// <returns>.hist file name.</returns>
        private static string GetLastPathSegment(object path)
        {
            // Returns the text after the last '/', so "a/b/c.hist" gives "c.hist"; text with no
            // '/' is returned whole, and a path that is not a string throws on the cast.
            return ((string)path).Contains('/') ? ((string)path).Split('/').Last() : (string)path;
        }

        /// <summary>
        /// Initializes the variables.
        /// </summary>
        private void InitializeCollections()
        {
            // Creates new, empty collections and a new HistoryManager, replacing any held before.
            documentEvents = new Dictionary<HistoryDocument, ITagEvent>();
            fileTimestamps = new Dictionary<string, List<DateTime>>();
            cachedHistoryItems = new Dictionary<string, List<HistoryEngItem>>();
            propertyEventMap = new Dictionary<ITagProperty, ITagEvent>();
            historyManager = new HistoryManager();
            pendingDocuments = new List<HistoryDocument>();
            
        }

        /// <summary>
        /// Handles the start phase (first call before launching the engine).
        /// </summary>
        protected override void Starting()
        {
            RuntimeLogger.Log(LogLevel.MessageSeverity.Info, RuntimeSource.System, string.Format(StringTable.StartingEngine, "History"));

            RegisterHistoryHandlers();
            // The watched extension is assigned before base.Starting runs.
            m_sWatchedExtension = "*.hist";
            base.Starting( );
            // Subscribes the HistoryUtil update callbacks only after the base start has finished.
            UpdateHistoryEventRegistration( true );

            StartFrequencyTimer();

            // The remover is created only on the first start and is reused on later starts.
            if (m_remover == null)
                m_remover = new TimedTagRemover();

            m_remover.Start();

            RuntimeLogger.Log(LogLevel.MessageSeverity.Info, RuntimeSource.System, string.Format(StringTable.StartedEngine, "History"));
        }

        /// <summary>
        /// Asks historyManager to create a frequency timer for each pending document; an exception
        /// stops the loop for the remaining documents and is discarded.
        /// </summary>
        public void StartFrequencyTimer()
        {
            try
            {
                if (pendingDocuments == null)
                    return;

                foreach (HistoryDocument document in pendingDocuments)
                {
                    historyManager.timerCreateByTagFrequency(document, this);
                }
            } catch { }
        }

        /// <summary>
        /// true subscribes and false unsubscribes the same seven handlers, so changes to one branch
        /// must be mirrored in the other.
        /// </summary>
        private void UpdateHistoryEventRegistration( bool pRegister )
        {
            if( pRegister )
            {
                HistoryUtil.RegisterUpdateSaveModeEvent( new HistoryUtil.UpdateSaveMode(ApplyHistoryTags));
                HistoryUtil.RegisterUpdateTableTypeEvent( new HistoryUtil.UpdateTableType(UpdateHistoryDocument));
                HistoryUtil.RegisterUpdateTagsHistoryEvent( new HistoryUtil.UpdateTagsHistory( HandleTagsHistoryUpdate ) );
                HistoryUtil.RegisterUpdateTagsDeadbandEvent( new HistoryUtil.UpdateHistTagsDeadband( HandleTagsDeadbandUpdate ) );
                HistoryUtil.RegisterUpdateHistTypeEvent( new HistoryUtil.UpdateHistType( HandleHistTypeUpdate ) );
                HistoryUtil.RegisterUpdateHistSettingsEvent( new HistoryUtil.UpdateHistSettings( HandleHistSettingsUpdate ) );
                HistoryUtil.RegisterUpdateHistoryRuntimeEvent( new HistoryUtil.UpdateHistoryRuntime( UpdateHistory ) );
            }
            else
            {
                HistoryUtil.UnregisterUpdateSaveModeEvent(new HistoryUtil.UpdateSaveMode(ApplyHistoryTags));
                HistoryUtil.UnregisterUpdateTableTypeEvent( new HistoryUtil.UpdateTableType( UpdateHistoryDocument ) );
                HistoryUtil.UnregisterUpdateTagsHistoryEvent(new HistoryUtil.UpdateTagsHistory(HandleTagsHistoryUpdate));
                HistoryUtil.UnregisterUpdateTagsDeadbandEvent( new HistoryUtil.UpdateHistTagsDeadband(HandleTagsDeadbandUpdate));
                HistoryUtil.UnregisterUpdateHistTypeEvent( new HistoryUtil.UpdateHistType( HandleHistTypeUpdate ) );
                HistoryUtil.UnregisterUpdateHistSettingsEvent(new HistoryUtil.UpdateHistSettings(HandleHistSettingsUpdate));
                HistoryUtil.UnregisterUpdateHistoryRuntimeEvent( new HistoryUtil.UpdateHistoryRuntime( UpdateHistory ) );
            }
        }

        /// <summary>
        /// Reloads a named document and then its save expression; an unknown name does nothing.
        /// </summary>
        private void UpdateHistory( string documentName )
        {
            HistoryDocument historyDocument = HistoryUtil.GetHistoryDocument( documentName );
            if( historyDocument == null )
            {
                return;
            }

            LoadDocument( historyDocument, true );

            historyDocument.LoadSaveExpression( this );
        }
         
        /// <summary>
        /// Applies the historized flag to each item whose ToString text matches an entry in tags;
        /// the save expression is reloaded only when historizing is turned on.
        /// </summary>
        private void HandleTagsHistoryUpdate(string documentName, bool isHistorized, List<string> tags)
        {
            HistoryDocument historyDocument = HistoryUtil.GetHistoryDocument( documentName );
            if( historyDocument == null )
            {
                return;
            }

            foreach( HistoryItem historyItem in historyDocument.Items )
            {
                if( tags.FirstOrDefault( match => match == historyItem.ToString( ) ) != null )
                {
                    ApplyTagHistory( historyDocument, historyItem, isHistorized );
                }
            }

            if( isHistorized )
            {
                historyDocument.LoadSaveExpression( this );
            }
        }

        /// <summary>
        /// Passes per-tag deadbands to historyManager, or does nothing while historyManager is
        /// null.
        /// </summary>
        private void HandleTagsDeadbandUpdate( Dictionary<string,double> pTagsDB)
        {
            if (historyManager != null)
            {
                historyManager.UpdateTagsDeadband(pTagsDB);
            }
        }

        /// <summary>
        /// Passes the tag list and history type to historyManager when one exists.
        /// </summary>
        private void HandleHistTypeUpdate( List<string> tags, bool update, string historyType ) 
        {
            if( historyManager != null )
            {
                historyManager.UpdateHistoryType( tags, update, historyType );
            }
        }

        /// <summary>
        /// Passes the tag list and setting value to historyManager when one exists.
        /// </summary>
        private void HandleHistSettingsUpdate(List<string> tags, bool update, int setting)
        {
            if (historyManager != null)
            {
                historyManager.UpdateHistorySettings(tags, update, setting);
            }
        }

        #endregion
    }
}
