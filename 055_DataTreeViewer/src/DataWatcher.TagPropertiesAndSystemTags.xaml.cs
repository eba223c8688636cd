/*
 * Keeps a watch row's tag subscriptions current and releases them when the tree is cleared.
 * UpdateTagProperty takes the RowStruct stored in a tree row's Tag, unsubscribes and disposes the
 * events from its previous update, then creates fresh events for the value, comm and quality
 * properties with this control as handler. SetSystemTags releases the events of every row the same
 * way before clearing the tree. IsRunTimeRunning keeps a handle to a process named "RunTime" in
 * static state guarded by lockObject.
 */
using Kernel;
using Kernel.Engine;
using Kernel.Helpers;
using Kernel.Tag;
using ServiceCommonTypes.Tags;
using Aga.Controls.Tree;
using Kernel.Messages;
using DataTreeViewer;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System;
using System.Linq;
using System.Collections.Generic;

/*
 * The purpose of this viewer is to provide a data watch-window.
 */
namespace DataTreeViewer
{
  public partial class DataWatcher : UserControl, IEventHandler
  {
    /// <summary>
    /// Force an update of the row's tag events.
    /// </summary>
    public void UpdateTagProperty(int row)
    {
      try
      {
        var rowData = (RowStruct)tree.Rows[row].Tag;

        // system tags have no value to watch
        if (rowData.tagName != null && TagManager.ViewerSystemTags.Any(o => o.ToLower().Equals(rowData.tagName.Replace("@", "").ToLower())))
        {
          // Matching strips every "@" and ignores case, so a row named "@Clock" matches a list
          // entry "clock" and shows an empty value.
          rowData.value = "";
          return;
        }

        ITagProperty value_prop = null;
        ITagProperty comm_prop = null;
        ITagEvent valEvt;

        // release the events of the previous update
        if (rowData.tagEvent != null && rowData.tagEvent.Count > 0)
        {
          int i = 0;
          // Each old event is unsubscribed from the property it was tied to, looked up by its Tag
          // string. Dynamic vector rows use the size property instead. Unsubscribing happens only
          // while RunTime is running, and a failed lookup is logged while the event is still
          // disposed.
          while (i < rowData.tagEvent.Count)
          {
            ITagEvent o = rowData.tagEvent[i];
            try
            {
              ITagProperty dynamicVector = null;
              if (rowData.rowType == RowStructType.DynamicVector)
              {
                dynamicVector = ViewerTagManager.GetDynamicVectorSize(o.Tag.ToString());
              }
              else
              {
                dynamicVector = ViewerTagManager.GetTagProperty(o.Tag.ToString(), false);
              }
              if (dynamicVector != null && IsRunTimeRunning())
              {
                dynamicVector.Subscribe(o, false, false);
              }
            }
            catch(Exception ex)
            {
              RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Warning, RuntimeSource.Database, "Data Watcher Tag Property Update -- ", ex);
            }
            o.Dispose();
            i++;
          }
          // Nulling the list marks the row as released before a new list is created.
          rowData.tagEvent.Clear();
          rowData.tagEvent = null;
        }

        rowData.tagEvent = new List<ITagEvent>();
        // At least five entries are expected; only positions 0, 3 and 4 are read, and a shorter
        // result throws into the outer catch.
        var props = ViewerTagManager.GetTagProperties(TagKey.FormatTagName(rowData.tagName), connectionStateCodes.ToList());
        value_prop = props[0];
        comm_prop = props[3];
        var qual_prop = props[4];

        // Value event
        if (value_prop != null)
        {
          // The row goes in Info and this control in Handler, so a change can be routed back to
          // its row. Subscribe with true pairs with the false used when releasing.
          valEvt = (ITagEvent)eventFactory.CreateEvent(default(EngEventType), default(TagEventType));
          valEvt.Info = rowData;
          valEvt.Handler = this;
          valEvt.Tag = value_prop.Tag;
          value_prop.Subscribe(valEvt, true, false);
          // Keeping the event here lets the next update or SetSystemTags release it.
          rowData.tagEvent.Add(valEvt);
          // The displayed value is filled at once from ValueScript; a non-string result throws and
          // is logged below.
          rowData.value = (string)value_prop.ValueScript;
        }

        if (comm_prop != null)
        {
          var descEvt = (ITagEvent)eventFactory.CreateEvent(default(EngEventType), default(TagEventType));
          descEvt.Info = rowData;
          descEvt.Handler = this;
          descEvt.Tag = comm_prop.Tag;
          comm_prop.Subscribe(descEvt, true, false);
          rowData.tagEvent.Add(descEvt);
        }

        if (qual_prop != null)
        {
          var qualEvt = (ITagEvent)eventFactory.CreateEvent(default(EngEventType), default(TagEventType));
          qualEvt.Info = rowData;
          qualEvt.Handler = this;
          qualEvt.Tag = qual_prop.Tag;
          qual_prop.Subscribe(qualEvt, true, false);
          rowData.tagEvent.Add(qualEvt);
        }
      }
      catch (Exception exp)
      {
        Logger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Warning, exp);
      }
    }

    /// <summary>
    /// Handles a click on the show/hide system tags checkbox.
    /// </summary>
    private void ActivateShowHideSystemTags(object sender, RoutedEventArgs e)
    {
      // The checkbox simply reloads the whole tree.
      ReloadTagTree(sender, e);
    }

    /// <summary>
    /// Release the tag events of all rows and clear the rows.
    /// </summary>
    private void SetSystemTags()
    {
      foreach (var row in tree.Rows)
      {
        var rowData = row.Tag as RowStruct;
        //remove all events
        if (rowData != null)
        {
          if (rowData.tagEvent != null)
          {
            if (rowData.tagEvent.Count > 0)
            {
              for (int i = 0; i < rowData.tagEvent.Count; i++)
              {
                ITagEvent tagEvent = rowData.tagEvent[i];
                // Here hasStarted gates unsubscribing, not the process check. An event without a
                // Tag is not unsubscribed but is still disposed.
                if (hasStarted && tagEvent.Tag != null)
                {
                  try
                  {
                    ITagProperty prop;
                    if (rowData.rowType == RowStructType.DynamicVector)
                      prop = ViewerTagManager.GetDynamicVectorSize(tagEvent.Tag.ToString());
                    else
                      prop = ViewerTagManager.GetTagProperty(tagEvent.Tag.ToString(), false);
                    if (prop != null)
                      prop.Subscribe(tagEvent, false, false);
                  }
                  catch (Exception)
                  {
                    // unsubscribing is best effort
                  }
                }
                tagEvent.Dispose();
              }
              rowData.tagEvent.Clear();
              rowData.tagEvent = null;
            }
          }
        }
      }
      // Rows are cleared only after all their events are released.
      tree.CleanRows();
      // Always unchecks the box, as no system tags are left shown.
      cbShowHideSystemTags.IsChecked = false;
    }

    /// <summary>
    /// Is RunTime running?
    /// </summary>
    /// <returns></returns>
    private static bool IsRunTimeRunning()
    {
      // A live cached handle skips the lock entirely.
      if (connectionProcess == null || connectionProcess.HasExited)
      {
        lock (lockObject)
        {
          // Another thread may have found the process while this one waited for the lock.
          if (connectionProcess != null && !connectionProcess.HasExited)
            return true;

          // The first process with that name is kept; if none is found the cache is reset to null.
          var foundProcesses = Process.GetProcessesByName("RunTime");
          if (foundProcesses != null && foundProcesses.Length > 0)
            connectionProcess = foundProcesses[0];
          else
            connectionProcess = null;
        }
      }
      // not running if no process was found or it has exited
      if (connectionProcess == null)
        return false;
      else
        return !connectionProcess.HasExited;
    }
  }
}
