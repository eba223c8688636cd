/*
 * Exports the editor's event items to a delimited CSV file that the user picks in a save dialog.
 * After the user confirms a file, it writes a version line and the document's enable flag, then a
 * twelve-column header, then one row per entry in Items. Each row's calendar columns depend on
 * which calendar and monthly subtype the item's wrapper holds, and its deadband comes from the
 * selected trigger tag. Any failure is caught and logged as an error with the document's name
 * rather than thrown.
 */
using System.Windows;

using System.Windows.Controls;
using Editors;
using System;
using EventsEditor.Controls;
using WPFHelpers.DataVirtualization;
using Kernel.Messages;
using Kernel.Helpers;
using ConfigSuite.ProjectSettings;
using ConfigSuite.Internationalization;
using Kernel;
using Microsoft.Win32;
using System.IO;

namespace EventsEditor
{
    public partial class EventsView : ScrollViewer, IView, ISelectable, IDisposable
    {
        //Export CSV
        void ExportTrigger()
        {
            // An exception from the dialog, the file creation, a cast or a write ends the export
            // at that point and goes to the catch below.
            try
            {
                // The project-wide separator is placed between every column on every line. Only
                // the calendar list columns pass through StringLine.ExportWithQuotes and the
                // action column through StringLine.FormatExportTrigger; all other values are
                // written as they are.
                string separator = ConfigSuite.ProjectSettings.ProjectSettingsHandler.ExportSeparator;

                Microsoft.Win32.SaveFileDialog saveFileDialog = new Microsoft.Win32.SaveFileDialog();
                // The filter pairs the localized description with the *.csv pattern, so the dialog
                // offers one file type.
                saveFileDialog.Filter = String.Format(StringTable.ImportExport_BrowseFilter + @"|*.csv", new object[] { });
                saveFileDialog.InitialDirectory = Paths.EventsPath;

                // ShowDialog returns a nullable bool, and only true (the user confirmed a file)
                // leads to writing; false or null leaves the disk untouched.
                bool? result = saveFileDialog.ShowDialog();

                if (result == true)
                {
                    // FileMode.Create truncates an existing file of the chosen name, so exporting
                    // again to the same path replaces its contents.
                    StreamWriter writer = new StreamWriter(new FileStream(saveFileDialog.FileName, FileMode.Create, FileAccess.Write));

                    // Two metadata lines come before the header, so the column table starts on the
                    // third line of the file.
                    writer.WriteLine("Fabrikam Valrovo version" + separator + ConfigSuite.Configuration.Version.PhiSuiteVersion);
                    
                    // The cast requires Document to be an EventsDocument; anything else raises
                    // InvalidCastException, which is logged by the catch.
                    writer.WriteLine("Enable Document" + separator + ((EventsDocument)Document).Enable);
                    
                    //header of export
                    writer.WriteLine("Event Type" + separator + "Action Type" + separator + "Trigger/Condition/Interval/Calendar" + separator + "Action" + separator +
                        "Alias" + separator + "Calendar Type" + separator + "Calendar Recur Every" + separator + "Calendar Selected" + separator +
                        "Calendar Monthly Type" + separator + "Calendar Monthly Days" + separator + "Calendar Monthly Occurence On" + separator + "DeadBand");


                    // Each row must keep the header's twelve-column order, so any new column has
                    // to be added in both places at the same position.
                    foreach (var item in Items)
                    {
                        // Starts at 0, so an item whose selected trigger is null or not an
                        // AbstractEvent exports a deadband of "0".
                        double deadband = 0;
                        // These six strings have no initial value, and every branch below assigns
                        // all six, which the compiler needs before they are used in the row.
                        string e_Calendar_Type;
                        string e_Calendar_Recur;
                        string e_Calendar_Selected;
                        string e_MonthType;
                        string e_Monthly_DayOn;
                        string e_Monthly_Occurence_their;
                        string deadband_str;


                        // The "as" cast yields null instead of throwing when the trigger tag is
                        // some other type.
                        AbstractEvent temp_eventtarget = (item.Data.SelectedTagTrg as AbstractEvent);

                        if (temp_eventtarget != null)
                        {
                            deadband = temp_eventtarget.DeadBand;
                        }

                        //check which calendar type is active and what needs to be exported
                        if (item.Data.Wrapper is EventCalendarWrapper)
                        {
                            // A daily calendar fills only the type and recurrence columns; the
                            // other four stay empty.
                            if (((EventCalendarWrapper)item.Data.Wrapper).typeWrapper is CalendarDaily)
                            {
                                e_Calendar_Type = "Daily";
                                e_Calendar_Recur = ((CalendarDaily)((EventCalendarWrapper)item.Data.Wrapper).typeWrapper).recurEvery_Days.ToString();
                                e_Calendar_Selected = "";
                                e_MonthType = "";
                                e_Monthly_DayOn = "";
                                e_Monthly_Occurence_their = "";


                            }
                            else
                            {
                                if (((EventCalendarWrapper)item.Data.Wrapper).typeWrapper is CalendarWeekly)
                                {
                                    e_Calendar_Type = "Weekly";
                                    // A weekly calendar adds its week recurrence and the quoted
                                    // list of selected days.
                                    e_Calendar_Recur = ((CalendarWeekly)((EventCalendarWrapper)item.Data.Wrapper).typeWrapper).recurEvery_Weeks.ToString();
                                    e_Calendar_Selected = StringLine.ExportWithQuotes(((CalendarWeekly)((EventCalendarWrapper)item.Data.Wrapper).typeWrapper).SelectedDays);
                                    e_MonthType = "";
                                    e_Monthly_DayOn = "";
                                    e_Monthly_Occurence_their = "";

                                }
                                else
                                {
                                    if (((EventCalendarWrapper)item.Data.Wrapper).typeWrapper is CalendarMonthly)
                                    {
                                        e_Calendar_Type = "Monthly";
                                        // A monthly calendar has no recurrence value here, so that
                                        // column stays empty while the selected months are quoted.
                                        e_Calendar_Recur = "";
                                        e_Calendar_Selected = StringLine.ExportWithQuotes(((CalendarMonthly)((EventCalendarWrapper)item.Data.Wrapper).typeWrapper).SelectedMonths);

                                        // The monthly subtype fills the last three calendar
                                        // columns. "Days" gives the selected days, "On" gives the
                                        // occurrence days and positions, and any other subtype
                                        // leaves them empty.
                                        if (((CalendarMonthly)((EventCalendarWrapper)item.Data.Wrapper).typeWrapper).MthlyTypeWrapper is CalendarMonthlyDays)
                                        {
                                            e_MonthType = "Days";
                                            e_Monthly_DayOn = StringLine.ExportWithQuotes(((CalendarMonthlyDays)((CalendarMonthly)((EventCalendarWrapper)item.Data.Wrapper).typeWrapper).MthlyTypeWrapper).SelectedDays);
                                            e_Monthly_Occurence_their = "";
                                        }
                                        else
                                        {

                                            if (((CalendarMonthly)((EventCalendarWrapper)item.Data.Wrapper).typeWrapper).MthlyTypeWrapper is CalendarMonthlyOn)
                                            {
                                                e_MonthType = "On";
                                                e_Monthly_DayOn = StringLine.ExportWithQuotes(((CalendarMonthlyOn)((CalendarMonthly)((EventCalendarWrapper)item.Data.Wrapper).typeWrapper).MthlyTypeWrapper).Occurence_Days);
                                                e_Monthly_Occurence_their = StringLine.ExportWithQuotes(((CalendarMonthlyOn)((CalendarMonthly)((EventCalendarWrapper)item.Data.Wrapper).typeWrapper).MthlyTypeWrapper).Occurence_On);


                                            }
                                            else
                                            {
                                                e_MonthType = "";
                                                e_Monthly_DayOn = "";
                                                e_Monthly_Occurence_their = "";


                                            }
                                        }
                                    }
                                    else
                                    {

                                        // A calendar wrapper whose type is none of the three known
                                        // kinds exports the same empty columns as a non-calendar
                                        // event.
                                        e_Calendar_Type = "";
                                        e_Calendar_Recur = "";
                                        e_Calendar_Selected = "";
                                        e_MonthType = "";
                                        e_Monthly_DayOn = "";
                                        e_Monthly_Occurence_their = "";

                                    }
                                }
                            }
                        }//calendar check
                        else
                        {
                            // For non-calendar events, all six calendar columns are empty strings,
                            // so the row still has twelve fields.
                            e_Calendar_Type = "";
                            e_Calendar_Recur = "";
                            e_Calendar_Selected = "";
                            e_MonthType = "";
                            e_Monthly_DayOn = "";
                            e_Monthly_Occurence_their = "";
                        }

                        // double.ToString uses the current culture, so a value of 2.5 may come out
                        // as "2,5" on some systems.
                        deadband_str = deadband.ToString();


                        //write it all to file.
                        writer.WriteLine(item.Data.EventType + separator + item.Data.EventActionTypeIndex + separator +
                            item.Data.EventTrgTxtBlck + separator + StringLine.FormatExportTrigger(item.Data.EventActionTxtBlck) + separator +
                            item.Data.EventAlias + separator + e_Calendar_Type + separator + e_Calendar_Recur + separator + e_Calendar_Selected + separator +
                            e_MonthType + separator + e_Monthly_DayOn + separator + e_Monthly_Occurence_their + separator + deadband_str);
                    }




                    // Close flushes the buffered text and releases the file; until it runs, the
                    // file on disk may be incomplete.
                    writer.Close();
                }
            }
            catch (Exception ex)
            {

                // The localized export message is filled with the exception text, and the document
                // name and the exception are attached for the log entry.
                MessageData message = new MessageData(String.Format(StringTable.Export_Message, ex.Message), Document.Name, ex);
                Logger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, message);

            }


        }

    }

}
