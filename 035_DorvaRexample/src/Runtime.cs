using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net.NetworkInformation;

namespace DorvaRex
{
    /// <summary>
    /// Your driver implementation mechanism.
    /// This class must always be implemented, it mainly manages the driver operations.
    /// To indicate an error, return a nonzero, that should represent one of your error codes.
    /// </summary>
    public class Runtime
    {
        /// <summary>
        /// Handler to be called when data is read from PLC.
        /// </summary>
        /// <param name="item">The updated information of the read item.</param>
        public delegate void ReadFinishHandler(DriverItem item);

        /// <summary>
        /// Handler to be called when data is written to PLC.
        /// </summary>
        /// <param name="item">The updated information of the written item.</param>
        public delegate void WriteFinishHandler(DriverItem item);

        /// <summary>
        /// Handler to be called when sending a log to user.
        /// </summary>
        /// <param name="severity">Severity level.</param>
        /// <param name="message">Actual message.</param>
        public delegate void SendLogHandler(int severity, String  message);


        /// <summary>
        /// Needed but not used in UZ OPC.
        /// </summary>
        private enum Severity
        {
            /// <summary>
            /// The numeric value is what SendLogEvent receives as severity, so renumbering changes
            /// what listeners see.
            /// </summary>
            Error = 1,
            /// <summary>
            /// Declared but never raised by this class.
            /// </summary>
            Debug = 4,
        }

        /// <summary>
        /// Initialize a connection to a device.
        /// This method is called when 'Save & Start' is pressed or if the communication stops working for any reason.
        /// Use it to setup and initialize variables and objects. Make sure to destroy those same variables on Disconnect method.
        /// </summary>
        /// <param name="config">The driver communication configuration class (defined on Configuration.cs and configured on UI. See ui-schema on manifest.json</param>
        /// <returns>Nonzero if fail, zero if success.</returns>
        public int Connect(Configuration config)
        {
            // Always reports success; any state created here should be released again in
            // Disconnect, since Connect runs again after communication is lost.
            connected = true;
            return 0;
        }

        /// <summary>
        /// Set by Connect and cleared by Disconnect.
        /// </summary>
        private bool connected;

        /// <summary>
        /// Checks if a driver is connected or not.
        /// It will be called periodically from UZ OPC.
        /// Change the return to false if you loose communication and it will be called the method 'Connect' automatically.
        /// </summary>
        /// <returns></returns>
        public bool IsConnected()
        {
            // True from Connect until Disconnect; while false, UZ OPC calls Connect again.
            return connected;
        }

        /// <summary>
        /// Disconnect from driver.
        /// </summary>
        /// <returns>Nonzero if fail, zero if success.</returns>
        public int Disconnect()
        {
            // Always reports success.
            connected = false;
            return 0;
        }

        /// <summary>
        /// Event that UZ OPC will listen to, in order to receive details of tags read.
        /// Note: UZ OPC always read all tags defined and configured on UI.
        /// If you need a custom communication to only ask a single value, change the method 'Read' 
        /// but still call this method with the required parameters.
        /// </summary>
        public event ReadFinishHandler ReadFinishEvent;

        /// <summary>
        /// Event that UZ OPC will listen to, in order to receive that a write was done or not.
        /// </summary>
        public event WriteFinishHandler WriteFinishEvent;

        /// <summary>
        /// Event that UZ OPC will listen to, in order to receive log from driver and save on the Jallelix.log file
        /// </summary>
        public event SendLogHandler SendLogEvent;

        /// <summary>
        /// This method must translate an error code to a human readable text message if the error code is a nonzero value.
        /// In this method, UZ OPC exaustively read the table of errors we defined on Errors.cs file.
        /// </summary>
        /// <param name="error">The nonzero error code.</param>
        /// <returns>The human readable text message translated from error code.</returns>
        public string GetErrorInfo(Int32 error)
        {
            // Unknown codes, including zero, give null rather than text, so callers must handle a
            // null message.
            if (Errors.TableOfErrors.ContainsKey(error))
                return Errors.TableOfErrors[error];
            else
                return null;
        }

        /// <summary>
        /// Read list of values from the driver.
        /// All the tags here were instantiated by the Configurator, it defined the tags according to what you configured on the manifest.json --> driverTags section.
        /// Remarks: if you need to configure some tags as readable and others no, you can edit the aspectRuntime on manifest or change this method.
        /// </summary>
        /// <param name="config">The driver communication configuration class (defined on Configuration.cs and configured on UI. See ui-schema on manifest.json</param>
        /// <param name="items">List of Tags retrieved from GetPLCTags, only updated with values of each tag.</param>
        /// <returns>Nonzero if fail, zero if success.</returns>
        public int Read(Configuration config, List<DriverItem> items)
        {
            // The not-connected check comes before any device access, so an unconnected read
            // returns 2 without touching items or raising ReadFinishEvent.
            if (!IsConnected())
            {
                // The same code as a read exception, so callers cannot tell a lost connection from
                // a failed read by the code alone.
                return 2;
            }

            // An exception stops the loop partway, so items already handled have raised
            // ReadFinishEvent while the rest have not.
            try
            {
                // ReadFinishEvent is raised once per item, in list order, with the same object
                // that was passed in; an empty list raises nothing and returns 0.
                foreach (var item in items)
                {
                    // Here you will call your device API to read from memory addr defined on driver
                    // Simulating a reading
                    item.Values[0] = 0;

                    // After reading all data from addr 'DB5.DBW390%2'
                    // Always return a result to UZ OPC with updated values (the same list sent as parameter)
                    ReadFinishEvent?.Invoke(item);
                }

                // Zero only when every item was read without an exception.
                return 0;
            }
            catch (Exception e)
            {
                // Only the exception message is logged; the stack trace is dropped.
                SendLogEvent?.Invoke((int)Severity.Error, "Exception on read: " + e.Message);
                // Uses the same code as the not-connected case.
                return 2;
            }
            
        }

        /// <summary>
        /// Write list of values on PLC.
        /// Always return a result with the Status attribute of respective DriverItem class with value 0 (success) or anything else (failed)
        /// </summary>
        /// <param name="config">The driver communication configuration class (defined on Configuration.cs and configured on UI. See ui-schema on manifest.json</param>
        /// <param name="items">List of Tags retrieved from GetPLCTags and with values changed by COMPONENT RUNTIME in UZ Studio, 
        /// see 'Values'attribute on DriverItem class.</param>
        /// <returns></returns>
        public int Write(Configuration config, List<DriverItem> items)
        {
            // Unlike Read, there is no connection check before writing.
            try
            {
                // Each item's Status is set before WriteFinishEvent is raised for it, so listeners
                // always see the updated status; an empty list raises nothing and returns 0.
                foreach (var item in items)
                {
                    // Assuming the writing was success for example
                    item.Status = 0;

                    // After write all data for example at addr 'DB5.DBW390%0'
                    // Always return a result to UZ OPC with updated status values according to success or errorof reading (the same list sent as parameter)
                    // if a write fails, the value on screen  will keep unchanged as before.
                    WriteFinishEvent?.Invoke(item);
                }

                // Zero even if some items carry a nonzero Status; the per-item result lives only
                // in Status.
                return 0;
            }
            catch (Exception e)
            {
                // An exception also stops the loop, leaving later items without a
                // WriteFinishEvent.
                SendLogEvent?.Invoke((int)Severity.Error, "Exception on write: " + e.Message);
                // Code 3 marks a write exception, apart from the read failures' 2.
                return 3;
            }
           
        }

        /// <summary>
        /// Called when UZ OPC needs to resolve the tags and then populate the list of DriverItems with rigth values according to the driverTags in the manifest.json configured by user.
        /// This optional method must maps tags names from Studio UI project to actual bind on the driver memory.
        /// </summary>
        /// <returns>Populated list of DriverItems with rigth values according to the driverTags in the manifest.json configured by user.</returns>
        public List<DriverItem> GetPLCTags()
        {
            // Return of this method will populate the list of DriverItems that will be used on read and write methods
            // In other words, the DriverTags that the Studio user see in UI after configured it.
            List<DriverItem> list = new List<DriverItem>();
            // Exceptions are swallowed, so a failure returns whatever was added before it,
            // possibly an empty list.
            try
            {
                // Create the representation of the tag
                DriverItem T1 = new DriverItem();
                // One value slot, which Read fills
                T1.Values = new List<object> { null };

                // Add to items list
                list.Add(T1);

            }
            catch (Exception)
            {
            }

            // Items come back with a one-element Values list, so Read's Values[0] assignment
            // can fill it.
            return list;
        }
    }
}
