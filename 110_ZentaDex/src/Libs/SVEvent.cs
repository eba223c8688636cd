using System;
using System.Collections.Generic;
using Kernel;
using System.Threading;
using Kernel.Alarm;
using Kernel.Clients;
using Kernel.Tag;
using ZentaDex.Libs;
using System.Runtime.CompilerServices;

namespace ZentaDex.Libs
{
    /// <summary>
    /// Phi functions for events.
    /// </summary>
    [PhiSystemLibrary]
    public abstract class SVEvent
    {
        //--------- Defining global objects ---------
        private static object gobjGlobal = new Object();

        /// <summary>
        /// Creates an event with the specified message.
        /// </summary>
        /// <param name="sMessage">Message</param>   
        [PhiFunctionComments("void Send(string sMessage)", "PHIFunctionLibrary_PHIEvents_Send1")]
        public static void Send(string sMessage)
        {
            // A new alarm service client is created for each message and closed right after
            // sending, so no connection is kept between calls.
            Kernel.Clients.AlarmServiceClients objAlarmServiceClients = new Kernel.Clients.AlarmServiceClients();
            // Only the message and the time are set here. Group and priority keep whatever
            // defaults EventItem gives them.
            EventItem e = new EventItem();
            e.MessageString = sMessage;
            // The event time is taken on this machine in local time at the moment of the call, not
            // when the service receives it.
            e.EventTime = System.DateTime.Now;
            objAlarmServiceClients.setEvent(e);
            // If setEvent throws, Close and Dispose below are skipped, because there is no
            // try/finally around them.
            objAlarmServiceClients.Close();
            // The item is disposed only after setEvent has returned and the client has been
            // closed.
            e.Dispose();
        }
               
        /// <summary>
        /// Creates an event with the specified Group and message.
        /// </summary>
        /// <param name="sGroup">Group</param>   
        /// <param name="sMessage">Message</param>   
        [PhiFunctionComments("void Send(string sGroup, string sMessage)", "PHIFunctionLibrary_PHIEvents_Send2")]
        public static void Send(string sGroup, string sMessage)
        {
            Kernel.Clients.AlarmServiceClients objAlarmServiceClients = new Kernel.Clients.AlarmServiceClients();
            EventItem e = new EventItem();
            e.MessageString = sMessage;
            // The group is passed through as given. An empty or null group is not checked here.
            e.GroupString = sGroup;
            e.EventTime = System.DateTime.Now;
            objAlarmServiceClients.setEvent(e);
            objAlarmServiceClients.Close();
            e.Dispose();
        }
        
        /// <summary>
        /// Creates an event with the specified group, priority and message.
        /// </summary>
        /// <param name="sGroup">Group</param>   
        /// <param name="nPriority">Priority</param>   
        /// <param name="sMessage">Message</param>   
        [PhiFunctionComments("void Send(string sGroup, int nPriority, string sMessage)", "PHIFunctionLibrary_PHIEvents_Send3")]
        public static void Send(string sGroup, int nPriority, string sMessage)
        {
            Kernel.Clients.AlarmServiceClients objAlarmServiceClients = new Kernel.Clients.AlarmServiceClients();
            EventItem e = new EventItem();
            e.MessageString = sMessage;
            e.GroupString = sGroup;
            // The priority is copied as given. No range is enforced in this method.
            e.PriorityInt = nPriority;
            e.EventTime = System.DateTime.Now;
            objAlarmServiceClients.setEvent(e);
            objAlarmServiceClients.Close();
            e.Dispose();
        }

        /// <summary>
        /// Retrieves Events historical data properties.
        /// </summary>
        /// <returns>Returns event historical data properties: storage settings (save to disk, remove event history at specific time, time to inform user of required event history removal) and database connection (server name, username, passwrod and database name).</returns>
        [PhiFunctionComments("List <string> GetEventProperties()", "PHIFunctionLibrary_GetEventProperties")]
        public static List<string> GetEventProperties()
        {
            // When the viewer runs, the settings come from the running alarm service. Otherwise
            // they are read through the local alarms editor.
            if (ViewerTagManager.IsRunning)
            {
                AlarmServiceClients objAlarmServiceClients = new AlarmServiceClients();
                // The client is closed after this call, as in the Send overloads.
                List<string> eventProperties = objAlarmServiceClients.GetEventProperties();
                objAlarmServiceClients.Close();
                return eventProperties;
            }

            return AlarmsEditor.Util.AlarmsUtil.GetEventProperties();
        }

        /// <summary>
        /// Modifies Events historical data properties.
        /// </summary>
        /// <param name="saveEventsToDisk">Save To Disk property.</param>
        /// <param name="neverDeleteEventsHistory">Daily Maintenance Activity Scheduled Time For Deleting Event History property.</param>
        /// <param name="daysToKeepEvents">Time To Inform User Of Required Event History Removal property.</param>
        /// <param name="databaseConnection">Database Connection property: Target Database Name (for example, ServerName|Username|Password|DatabaseName for SQLServer).</param>
        /// <returns>True if modifying events properties succeeded.</returns>
        [PhiFunctionComments("bool SetEventProperties(bool saveEventsToDisk, bool neverDeleteEventsHistory, int daysToKeepEvents, string databaseConnection)", "PHIFunctionLibrary_SetEventProperties")]
        public static bool SetEventProperties(bool saveEventsToDisk, bool neverDeleteEventsHistory, int daysToKeepEvents, string databaseConnection)
        {
            // Monitor.Enter with a lockTaken flag lets the finally block release the lock only if
            // it was actually acquired, so an exception thrown while entering never triggers a
            // Monitor.Exit on a lock this thread does not own.
            bool lockTaken = false;
            try
            {
                // Every SetEventProperties call in the process is serialized on the one static
                // gobjGlobal object, so two scripts never write storage settings at the same time,
                // whether through the service or the editor. None of the other methods take this
                // lock.
                Monitor.Enter(gobjGlobal, ref lockTaken);
                // The service path is used only when the viewer runs and daysToKeepEvents is zero
                // or more. A negative day count always goes to the local editor, even while the
                // viewer is running.
                if (ViewerTagManager.IsRunning && daysToKeepEvents >= 0)
                {
                    AlarmServiceClients objAlarmServiceClients = new AlarmServiceClients();
                    // Returning from inside the try still runs the finally block, so the lock is
                    // released on every return and on every exception.
                    bool setResult = objAlarmServiceClients.SetEventProperties(saveEventsToDisk, neverDeleteEventsHistory, daysToKeepEvents, databaseConnection);
                    objAlarmServiceClients.Close();
                    return setResult;
                }

                // This branch covers both cases: no viewer is running, or daysToKeepEvents is
                // negative.
                return AlarmsEditor.Util.AlarmsUtil.SetEventProperties(saveEventsToDisk, neverDeleteEventsHistory, daysToKeepEvents, databaseConnection);
            }
            finally
            {
                if (lockTaken) Monitor.Exit(gobjGlobal);
            }
        }
        

        /// <summary>
        /// Save an event.
        /// </summary>
        /// <param name="docName">Name of the document with which events are associated.</param>
        /// <param name="alias">Used to identify an event into the document.</param>
        /// <param name="type">Type of event: alarm, tag change, time, period, statistic, mirroring, periodic synchronization, no specific event.</param>
        /// <param name="actionType">Type of action: user defined, switch template, switch document, open document, close document, flip, open mimic, close mimic, beep, write modbus word, show|hide toolbar buttons, resume | pause alarms reception, format, write page.</param>
        /// <param name="actionValue">Action string to perform when the event is occurred.</param>
        /// <param name="parameter">Description of event parameters.</param>
        /// <returns>True if saving the event succeeded.</returns>
        [PhiFunctionComments("bool SaveEvent(string docName, string alias, int type, int actionType , string actionValue, string parameter)", "PHIFunctionLibrary_PHIEvents_SaveEvent")]
        public static bool SaveEvent(string docName, string alias, int type, int actionType, string actionValue, string parameter)
        {
            // When the viewer runs, the save goes to the running events service. Otherwise it goes
            // to the local events editor for docName.
            if (ViewerTagManager.IsRunning)
            {
                EventsServiceClient objEventsServiceClient = new EventsServiceClient();
                return objEventsServiceClient.SaveEvent(docName, alias, type, actionType, actionValue, parameter);
            }

            return EventsEditor.Utils.EventsUtil.SaveEvent(docName, alias, type, actionType, actionValue, parameter);
        }

        /// <summary>
        /// Remove an event.
        /// </summary>
        /// <param name="docName">Name of the document with which events are associated.</param>
        /// <param name="alias">Used to identify an event into the document.</param>
        /// <returns>True if removing the event succeeded.</returns>
        [PhiFunctionComments("bool RemoveEvent(string docName, string alias)", "PHIFunctionLibrary_PHIEvents_RemoveEvent")]
        public static bool RemoveEvent(string docName, string alias)
        {
            // The removal is routed the same way as SaveEvent: to the events service when the
            // viewer runs, and to the local editor otherwise.
            if (ViewerTagManager.IsRunning)
            {
                EventsServiceClient objEventsServiceClient = new EventsServiceClient();
                return objEventsServiceClient.RemoveEvent(docName, alias);
            }

            return EventsEditor.Utils.EventsUtil.RemoveEvent(docName, alias);
        }

        /// <summary>
        /// Get the list of all events from the document.
        /// </summary>
        /// <param name="docName">Name of the document with which events are associated.</param>
        /// <returns>List of all events from the document.</returns>
        /// <remarks>
        /// The list contains: alias of the events, type of event, action type, action value, parameter information.
        /// </remarks>
        [PhiFunctionComments("List<string> GetTriggerHeader(string docName)", "PHIFunctionLibrary_PHIEvents_GetTriggerHeader")]
        public static List<string> GetTriggerHeader(string docName)
        {
            // The viewer's running state is read again on every call, so consecutive calls can
            // reach different back ends if the viewer starts or stops in between.
            if (ViewerTagManager.IsRunning)
            {
                EventsServiceClient objEventsServiceClient = new EventsServiceClient();
                return objEventsServiceClient.GetTriggerHeader(docName);
            }

            return EventsEditor.Utils.EventsUtil.GetTriggerHeader(docName);
        }

        /// <summary>
        /// Get the list of all fields(type, parameter, tag, action type, action value and enabled ) associated with an event from document.
        /// </summary>
        /// <param name="docName">Name of the document with which events are associated.</param>
        /// <param name="alias">Used to identify an event into the document.</param>
        /// <returns>List of all fields of an event from document.</returns>
        [PhiFunctionComments("List<string> GetTriggerInfo(string docName, string alias)", "PHIFunctionLibrary_PHIEvents_GetTriggerInfo")]
        public static List<string> GetTriggerInfo(string docName, string alias)
        {
            // The result comes from the events service only while the viewer runs, and from the
            // local editor otherwise.
            if (ViewerTagManager.IsRunning)
            {
                EventsServiceClient objEventsServiceClient = new EventsServiceClient();
                return objEventsServiceClient.GetTriggerInfo(docName, alias);
            }

            return EventsEditor.Utils.EventsUtil.GetTriggerInfo(docName, alias);
        }

        /// <summary>
        /// Get the status of an event.
        /// </summary>
        /// <param name="docName">Name of the document with which events are associated.</param>
        /// <param name="alias">Used to identify an event into the document.</param>
        /// <returns>True if the event is returned.</returns>
        [PhiFunctionComments("bool GetTriggerStatus(string docName, string alias)", "PHIFunctionLibrary_PHIEvents_GetTriggerStatus")]
        public static bool GetTriggerStatus(string docName, string alias)
        {
            // The status is routed to the service or to the editor by the same viewer check as the
            // other trigger methods.
            if (ViewerTagManager.IsRunning)
            {
                EventsServiceClient objEventsServiceClient = new EventsServiceClient();
                return objEventsServiceClient.GetTriggerStatus(docName, alias);
            }
            return EventsEditor.Utils.EventsUtil.GetTriggerStatus(docName, alias);
        }

        /// <summary>
        /// Creates a new events document.
        /// </summary>
        /// <param name="docName">Name of the document with which events are associated.</param>
        /// <returns>True if events file created.</returns>
        [PhiFunctionComments("bool CreateTrigger(string docName)", "PHIFunctionLibrary_PHIEvents_CreateTrigger")]
        public static bool CreateTrigger(string docName)
        {
            // The events document is created by the running service when the viewer runs, and by
            // the local editor otherwise.
            if (ViewerTagManager.IsRunning)
            {
                EventsServiceClient objEventsServiceClient = new EventsServiceClient();
                return objEventsServiceClient.CreateTrigger(docName);
            }

            return EventsEditor.Utils.EventsUtil.CreateTrigger(docName);
        }
    }
}
