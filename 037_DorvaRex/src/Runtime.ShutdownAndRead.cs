/*
 * Tears down the driver's Allen Bradley tags and runs their asynchronous read cycle through
 * libplctag. Read checks that the runtime is set up, logs, and hands the items to ReadStart.
 * ReadStart skips items read too recently, creates missing tags through RefreshItem and starts an
 * asynchronous read on each tag. Completion arrives in HandleReadCompleted, which finds every item
 * sharing the tag's name and either reads values into it or finishes it with status 3. Shutdown
 * sets allowInit, which makes both read paths return early, then unhooks and disposes every tag
 * and drops the shared dictionaries.
 */
using libplctag;
using libplctag.DataTypes;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;


namespace DorvaRex
{
    /// <summary>
    /// Runtime component for driver
    /// </summary>
    public partial class Runtime
    {
        #region Methods

        /// <summary>
        /// Clear the driver data, call before its shut down
        /// </summary>
        private void Shutdown()
        {
            // Setting allowInit first makes Read and ReadStart return early while the collections
            // are being torn down.
            allowInit = true;
            try
            {
                if (tagsByItem != null)
                {
                    lock (tagsByItem)
                    {
                        foreach (var tag in tagsByItem)
                        {
                            // The handler is removed before Dispose, so events the tag raises
                            // afterwards no longer reach HandleReadCompleted.
                            tag.Value.ReadCompleted -= HandleReadCompleted;
                            tag.Value.Dispose();
                        }
                        tagsByItem.Clear();
                    }
                    // Nulling the fields after clearing them makes the null checks in Read and
                    // HandleReadCompleted treat the runtime as shut down.
                    tagsByItem = null;
                }

                if (pendingTags != null)
                {
                    lock (pendingTags)
                    {
                        foreach (var tagdisp in pendingTags)
                        {
                            tagdisp.Value.WriteCompleted -= OnTagWriteCompleted;
                            tagdisp.Value.Dispose();
                        }
                        pendingTags.Clear();
                    }
                    pendingTags = null;
                }

                if (itemsByTagName != null)
                {
                    itemsByTagName.Clear();
                    itemsByTagName = null;
                }

                if (lastReadTimes != null)
                {
                    lastReadTimes.Clear();
                    lastReadTimes = null;
                }
            }
            catch { }
        }

        /// <summary>
        /// Get error information
        /// </summary>
        /// <param name="error">Error code</param>
        /// <returns>Error information - if purpose not founded function return null</returns>
        public string? GetErrorInfo(int error)
        {
            // An error code missing from Errors.TableOfErrors yields null rather than an
            // exception.
            if (Errors.TableOfErrors.ContainsKey(error))
                return Errors.TableOfErrors[error];
            return null;
        }

        /// <summary>
        /// Reading of exchange items
        /// </summary>
        /// <param name="config">Driver configuration</param>
        /// <param name="items">Exchange items</param>
        /// <returns>0-the process have started successfully, >0 -driver errors</returns>
        public int Read(Configuration config, List<DriverItem> items)
        {
            // Missing state or a pending shutdown makes the call a no-op that still returns 0.
            if (configuration == null || tagsByItem == null || items == null || allowInit)
                return 0;

            sendLogCallback?.Invoke(4, String.Format("Start reading Allen Bradley items from document '{0}'", configuration.Ip));
            sendLogCallback?.Invoke(4, String.Format("Start reading Allen Bradley connNr: " + curTRIG.ToString()));
            sendLogCallback?.Invoke(4, String.Format("Start reading Allen Bradley tagCount: " + tagsByItem.Count.ToString()));

            try{ReadStart(items);}
            catch(Exception ex){
                sendLogCallback?.Invoke(4, String.Format("Exception ReadStart ex: {0}", ex.Message));
                // Code 10 is returned only for exceptions outside ReadStart's per-item try block,
                // such as those from the lastReadTimes lock, because failures inside that block
                // are caught per item.
                return 10;
                }

            sendLogCallback?.Invoke(4, String.Format("Finish reading Allen Bradley connNr: " + curTRIG.ToString()));
            return 0;
        }

        /// <summary>
        /// Sends tags for reading
        /// </summary>
        /// <param name="items">Items to read</param>
        private void ReadStart(List<DriverItem> items)
        {

            if(allowInit)
                return;

            foreach (DriverItem item in items)
            {
                // allowInit is checked again for each item, so a Shutdown that starts during the
                // loop stops it before the next item.
                if(allowInit)
                    return;

                lock (lastReadTimes)
                {
                    if (lastReadTimes.TryGetValue((item.Address), out DateTime start))
                    {
                        // With Timeout 1000 and an entry stamped 10:00:00.000, the item is skipped
                        // at 10:00:00.600. At 10:00:01.200 the entry is removed and the read goes
                        // ahead.
                        if(
                            start.AddMilliseconds(configuration.Timeout) > DateTime.Now
                           ) 
                            continue;
                        lastReadTimes.Remove(item.Address);
                    }
                }

                try
                {
                    item.TagType = ResolveDataTypeName(item.TagType);
                    int read;
                    if (!int.TryParse(item.Quantity, out read))
                        read = 1;

                    if (
                        tagsByItem != null
                        && !tagsByItem.ContainsKey(item)
                        )
                    {
                        // RefreshItem is asked to create the item's tag. If tagsByItem still lacks
                        // the item afterwards, the item is finished with status 3 and skipped.
                        RefreshItem(item, true);

                        if (!tagsByItem.ContainsKey(item))
                        {
                            NotifyFinished(item, 3, true);
                            continue;
                        }
                    }

                    // The read is started while holding the item's lock, which serialises it with
                    // other code that locks the same item.
                    lock (item)
                        tagsByItem[item].ReadAsync();
                }
                catch (Exception ex)
                {
                    NotifyFinished(item, 3, true);
                    sendLogCallback?.Invoke(1, String.Format("Requesting tags - Exception on: {0} Ex:{1}", item.Address, ex.Message));
                }
            }
        }

        

        private void HandleReadCompleted(object? sender, libplctag.TagEventArgs e)
        {
            // Senders that are not a libplctag Tag are ignored.
            var Tag = sender as Tag;

            if (Tag == null)
                return;

            try
            {
                // One tag name can map to several items, so a single completion finishes all of
                // them. With Ok status each item gets values through ReadTagValues; otherwise each
                // is notified with status 3.
                if (itemsByTagName != null)
                    if (itemsByTagName.TryGetValue(Tag.Name, out List<DriverItem>? items))
                        foreach (var item in items)
                        {
                            if (e.Status == Status.Ok)
                            {
                                ReadTagValues(Tag, item);
                            }
                            else
                                NotifyFinished(item, 3, true);
                        }
            }
            catch { }
        }
        #endregion
    }
}
