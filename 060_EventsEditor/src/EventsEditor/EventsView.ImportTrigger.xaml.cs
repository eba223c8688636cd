/*
 * Imports event triggers from a CSV file that the user picks, and adds them to the events
 * document. Rows are read one at a time through a small state machine in `flags`: a version line,
 * an optional "Enable Document" header, and then data rows that each build one trigger. Each built
 * trigger goes through `Insert`. An undo compound step is opened before reading and closed on
 * every exit path, including the exception handler. Success and failure are reported only through
 * `Logger`.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Controls;
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using Editors;
using EventsEditor.Controls;
using EventsEditor.EventKernel;
using Kernel.Helpers;
using Kernel.Messages;
using Microsoft.Win32;
using Undo.RemoveTail;

namespace EventsEditor
{
  public partial class EventsView : ScrollViewer, IView, ISelectable, IDisposable
  {
    /// <summary>
    /// Runs entirely on the calling thread. It returns nothing, and any exception from file access
    /// or from parsing a field ends the whole import in the catch block below.
    /// </summary>
    void ImportTrigger()
    {
      try
      {
        bool? result;
        StreamReader streamReader;
        int ndx;
        string l;
        bool imported;
        int flags;
        string errmsg;
        bool gotHeader;
        StringLine items;
        StringLine versionItem;
        StringLine headerItem;
        string type;
        int actionType;
        IEvent evTrigger;
        DateTime dt;
        string recurs;
        string recurEvery;
        string monthlyOn;
        string weekDays;
        string selectedOn;
        TimeSpan ts;
        EventsWrapper item;
        string fileName;
        MessageData msgFail;
        string selectedDays;

        // Only the first character of this setting is used as the field delimiter for every
        // `StringLine` split below.
        string separator = ProjectSettingsHandler.ExportSeparator;

        OpenFileDialog importFile = new OpenFileDialog();
        // The filter becomes the localized label followed by "|*.csv", so the dialog lists only
        // CSV files.
        importFile.Filter = String.Format(StringTable.ImportExport_BrowseFilter + "|*.csv");

        importFile.InitialDirectory = Paths.EventsPath;

        result = importFile.ShowDialog();


        // `ShowDialog` returns null or false when the user cancels, and nothing is read or changed
        // in that case.
        if (result.HasValue && result.Value)
        {
          // The compound step is opened before any `Insert` call, and every path below closes it
          // exactly once.
          undoHistory.BeginCompoundDo();
          streamReader = new StreamReader(new FileStream(importFile.FileName, FileMode.Open, FileAccess.Read));
          // A value of -1 means no trigger has been inserted yet. It is later replaced by the list
          // position of the first inserted item.
          ndx = -1;
          l = streamReader.ReadLine();
          imported = false;
          flags = 0;
          errmsg = "";
          gotHeader = false;
          // The loop ends when the file runs out or when a branch sets `l` to null, after a
          // version mismatch or at the first empty data line.
          while (l != null)
          {
            // In state 0 the first line must carry an importable version in field 1. Otherwise no
            // rows are read at all.
            if (flags == 0)
            {
              versionItem = new StringLine(l, separator[0]);
              if (new ConfigSuite.Configuration.Version().CanImportFile(versionItem.GetElement(1)))
              {
                l = streamReader.ReadLine();
                flags++;
              }
              else
              {
                // Setting `l` to null leaves `imported` false, so the failure branch below runs
                // and appends this version message.
                l = null;
                errmsg = ". " + StringTable.ImportFailed_Version;
              }
            }
            else if (flags == 1)
            {
              headerItem = new StringLine(l, separator[0]);
              // The header line is optional. If field 0 is not exactly "Enable Document", the line
              // is still consumed without effect, `gotHeader` stays false, and state 2 then treats
              // the next line as data.
              if (headerItem.GetElement(0) == "Enable Document")
              {
                // The Enable value is copied into the document header and into the "eventWrapper"
                // resource, so both hold the same value.
                gotHeader = true;
                ((EventsDocument) Document).eventsList.EventsHeader.Enable = headerItem.GetElement(1);
                (FindResource("eventWrapper") as EventsHeaderWrapper).Enable = ((EventsDocument) Document).eventsList.EventsHeader.Enable;
                l = streamReader.ReadLine();
                flags++;
              }
              else
              {
                l = streamReader.ReadLine();
                flags++;
              }
            }
            else if (flags == 2 && gotHeader)
            {
              // When a header was found, the line that follows it is skipped unparsed. Data rows
              // therefore start at the fourth line.
              l = streamReader.ReadLine();
              flags++;
            }
            else if (!string.IsNullOrEmpty(l))
            {
              // Rows with fewer than two fields are passed over, and reading continues.
              items = new StringLine(l, separator[0]);
              if (items.Count >= 2)
              {
                type = items.GetElement(0);
                // A non-numeric action field throws here and aborts the whole import through the
                // catch block. An action type of 0 makes field 3 an expression; any other value
                // makes it a service name with double quotes stripped.
                actionType = Convert.ToInt32(items.GetElement(1));
                evTrigger = null;

                // Field layout for each type: 2 is the trigger value, 3 the expression or service,
                // and 4 the alias. A Trigger row also reads its dead band from field 11.
                if (type == "Trigger")
                {
                  if (items.Count >= 3)
                  {
                    evTrigger = new EventTagTrigger();
                    ((EventTagTrigger) evTrigger).ActionTypeIndex = actionType;
                    ((EventTagTrigger) evTrigger).TagTrigger = items.GetElement(2);
                    if (actionType == 0)
                    {
                      ((EventTagTrigger) evTrigger).Expression = StringLine.FormatImportTrigger(items.GetElement(3));
                    }
                    else
                    {
                      ((EventTagTrigger) evTrigger).Service = items.GetElement(3).Replace("\"", "");
                    }
                    ((EventTagTrigger) evTrigger).Alias = items.GetElement(4);
                    ((EventTagTrigger) evTrigger).DeadBand = double.Parse(items.GetElement(11));
                  }
                }
                else if (type == "Condition")
                {
                  if (items.Count >= 3)
                  {
                    evTrigger = new EventCondition();
                    ((EventCondition) evTrigger).ActionTypeIndex = actionType;
                    ((EventCondition) evTrigger).ConditionTrigger = items.GetElement(2);
                    if (actionType == 0)
                    {
                      ((EventCondition) evTrigger).Expression = StringLine.FormatImportTrigger(items.GetElement(3));
                    }
                    else
                    {
                      ((EventCondition) evTrigger).Service = items.GetElement(3).Replace("\"", "");
                    }
                    ((EventCondition) evTrigger).Alias = items.GetElement(4);
                  }
                }
                else if (type == "Calendar")
                {
                  if (items.Count >= 9)
                  {
                    evTrigger = new EventCalendar();
                    // The date-time text must match the project date format and time format joined
                    // by one space, in the current thread culture, or `ParseExact` throws.
                    dt = DateTime.ParseExact(items.GetElement(2), ProjectSettingsHandler.DateFormat + " " + ProjectSettingsHandler.TimeFormat,
                      Thread.CurrentThread.CurrentCulture);
                    ((EventCalendar) evTrigger).ActionTypeIndex = actionType;
                    ((EventCalendar) evTrigger).CalendarTrigger = dt;
                    if (actionType == 0)
                    {
                      ((EventCalendar) evTrigger).Expression = StringLine.FormatImportTrigger(items.GetElement(3));
                    }
                    else
                    {
                      ((EventCalendar) evTrigger).Service = items.GetElement(3).Replace("\"", "");
                    }
                    ((EventCalendar) evTrigger).Alias = items.GetElement(4);
                    recurs = items.GetElement(5);
                    recurEvery = items.GetElement(6);
                    // For Weekly rows, field 7 holds the selected days. For Monthly rows, the same
                    // field is stored as the selected months.
                    selectedDays = items.GetElement(7).Replace("\"", "");
                    // A recurrence other than Daily, Weekly or Monthly leaves `evWrapper`
                    // unassigned by this code.
                    if (recurs == "Daily")
                    {
                      ((EventCalendar) evTrigger).evWrapper = new EventDailyCalendar();
                      ((EventDailyCalendar) ((EventCalendar) evTrigger).evWrapper).RecurEvery_Days = Convert.ToInt32(recurEvery);
                    }
                    else if (recurs == "Weekly")
                    {
                      ((EventCalendar) evTrigger).evWrapper = new EventWeeklyCalendar();
                      ((EventWeeklyCalendar) ((EventCalendar) evTrigger).evWrapper).RecurEvery_Weeks = Convert.ToInt32(recurEvery);
                      ((EventWeeklyCalendar) ((EventCalendar) evTrigger).evWrapper).SelectedDays = selectedDays;
                    }
                    else if (recurs == "Monthly")
                    {
                      ((EventCalendar) evTrigger).evWrapper = new EventMonthlyCalendar();
                      ((EventMonthlyCalendar) ((EventCalendar) evTrigger).evWrapper)._selectedMonths = selectedDays;
                      // Monthly rows use field 8 to choose between "Days" and "On". Fields 9 and
                      // 10 are then read with quotes removed.
                      monthlyOn = items.GetElement(8);
                      weekDays = items.GetElement(9).Replace("\"", "");
                      selectedOn = items.GetElement(10).Replace("\"", "");
                      if (monthlyOn == "Days")
                      {
                        ((EventMonthlyCalendar) ((EventCalendar) evTrigger).evWrapper).evMthWrapper = new EventMonthlyDaysCalendar();
                        ((EventMonthlyDaysCalendar) ((EventMonthlyCalendar) ((EventCalendar) evTrigger).evWrapper).evMthWrapper).SelectedDays = weekDays;
                      }
                      else if (monthlyOn == "On")
                      {
                        ((EventMonthlyCalendar) ((EventCalendar) evTrigger).evWrapper).evMthWrapper = new EventMonthlyOnCalendar();
                        ((EventMonthlyOnCalendar) ((EventMonthlyCalendar) ((EventCalendar) evTrigger).evWrapper).evMthWrapper).SelectedWeekDays = weekDays;
                        ((EventMonthlyOnCalendar) ((EventMonthlyCalendar) ((EventCalendar) evTrigger).evWrapper).evMthWrapper).SelectedOn = selectedOn;
                      }
                    }
                  }
                }
                else if (type == "Interval")
                {
                  if (items.Count >= 3)
                  {
                    evTrigger = new EventInterval();
                    // `TimeSpan.Parse` takes text such as "00:05:00", which yields five minutes.
                    // For example, the row "Interval;1;00:05:00;\"Svc\";A" with ';' as separator
                    // gives action type 1, a five-minute interval, service Svc and alias A.
                    ts = TimeSpan.Parse(items.GetElement(2));
                    ((EventInterval) evTrigger).ActionTypeIndex = actionType;
                    ((EventInterval) evTrigger).IntervalTrigger = ts;
                    if (actionType == 0)
                    {
                      ((EventInterval) evTrigger).Expression = StringLine.FormatImportTrigger(items.GetElement(3));
                    }
                    else
                    {
                      ((EventInterval) evTrigger).Service = items.GetElement(3).Replace("\"", "");
                    }
                    ((EventInterval) evTrigger).Alias = items.GetElement(4);
                  }
                }

                // An unknown type, or a row too short for its type, leaves `evTrigger` null. Such
                // a row adds nothing, but reading continues.
                if (evTrigger != null)
                {
                  item = Insert(evTrigger);
                  if (ndx < 0)
                  {
                    // Only the first inserted item's position is kept, so `ndx` marks where the
                    // imported block begins in `m_lsItems`.
                    ndx = m_lsItems.IndexOf(item);
                  }
                  imported = true;
                }
              }
              // `flags` keeps counting past 2. Once it is above 2 it only keeps the loop in the
              // data-row branch.
              l = streamReader.ReadLine();
              flags++;
            }
            else
            {
              // The first empty line after the header states ends the import, and any rows after
              // it are ignored.
              l = null;
            }
          }
          // The reader is closed here only on the normal path. An exception jumps straight to the
          // catch block.
          streamReader.Close();

          // The dirty flag and undo memento happen only when at least one trigger was added; the
          // compound step is ended either way.
          if (imported)
          {
            Document.IsDirty = true;
            // The memento receives the position of the current `TriggersList` in `triggerItems`
            // and the index of the first imported item. It is recorded inside the still-open
            // compound step.
            undoHistory.Do(new RemoveTailMemento(triggerItems.IndexOf(TriggersList), ndx));
            undoHistory.EndCompoundDo();
            Logger.Log(LogLevel.MessageSeverity.Info, new MessageData(StringTable.Import_FinishMessage, Document.Name));
          }
          else
          {
            undoHistory.EndCompoundDo();
            // The path is split on backslashes, so only the file name part appears in the failure
            // message.
            fileName = importFile.FileName.Split('\\').Last();
            // `errmsg` is empty unless the version check failed. So a file whose rows produced no
            // triggers logs the general failure text alone.
            msgFail = new MessageData(string.Format(StringTable.Triggers_ImportFail, fileName) + errmsg, Document.Name, null, Document.Path);
            Logger.Log(LogLevel.MessageSeverity.Error, msgFail);
          }
        }
      }
      catch (Exception ex)
      {
        // Every exception, whether from opening the file or from a bad number, date or time span,
        // is reported as one error message carrying the exception text.
        MessageData msgErr = new MessageData(string.Format(StringTable.Import_ErrorMessage, ex.Message), Document.Name, ex);

        Logger.Log(LogLevel.MessageSeverity.Error, msgErr);
        // The check avoids ending a compound step that the normal path already closed before the
        // exception was thrown.
        if (undoHistory.IsCompoundindDo)
        {
          undoHistory.EndCompoundDo();
        }
      }
    }
  }
}
