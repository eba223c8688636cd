/*
 * Marks the engine's current document values for writing and, when reconnection is requested, runs
 * a reconnect attempt. Its logging and state-change events depend on whether the document is
 * selected, uses the database edit data manager, or has an empty dispatcher. When DynamicExternDll
 * is set, it then requests the server time and passes along the auto-read change flag.
 */
using System;
using System.Runtime.Loader;
using System.Threading.Tasks;
using DriverEditor;
using Editors;
using Kernel;
using Kernel.Engine;
using FAT = Kernel.FAT;
using Kernel;
using ConfigSuite;
using Newtonsoft.Json;

namespace DriverEngine
{
    public partial class DriverEngine : AbstractEngine
    {
        /// <summary>
        /// Performs all write operations associated with the specified document, asynchronously
        /// </summary>
        /// <param name="doc">The document whose layer should be written to the driver</param>
        /// <param name="tryReconnect">Specifies whether the driver should attempt to reconnect if a connection is not established</param>
        /// <returns>A Task</returns>
        public async Task WriteAll(DriverDocument doc, bool tryReconnect, bool isAutoReadEnabledChanged)
        {
            // All work runs on a thread-pool thread. The returned task completes when the delegate
            // ends, and an exception thrown inside it surfaces at the await.
            await Task.Run(() =>
            {
                (AbstractDocument as DriverDocument).MakeValuesSentToRuntimeToBeWritten();
                if (tryReconnect)
                {
                    if (doc.Selected)
                    {
                        // The request state is captured before CheckPreferredConnect, but the
                        // communication type is read after it. So the WAITING test sees the
                        // earlier state, while the offline test sees the later type.
                        byte state = doc._requestHandler._highCommLayer._midCommLayer.AutoConnParam
                            .AutoConnRequestState;

                        doc._requestHandler._highCommLayer._midCommLayer.AutoConnParam.CheckPreferredConnect();

                        string commu = doc._requestHandler._highCommLayer._midCommLayer.AutoConnParam
                            .AutoConnCommunicationType;

                        // Events fire only when the earlier state was WAITING and the type is
                        // anything but the literal "OFFLINE"; otherwise the selected path does
                        // nothing visible.
                        if (state == AutoConnectParamDTO.WAITING && commu != "OFFLINE")
                        {
                            doc.Driver.Log("Reconnect try");
                            DriverStateChangedEvent();
                            DriverEngineEvents.DriverStateChangedEvent();
                        }
                    }
                    else if (doc.Driver.EditFIO != null && doc.Driver.EditFIO.DataManager == OptionConstants.EDIT_DB)
                        doc.Driver.Log("Reconnect try : " + doc.Driver.ChannelIndex);
                    else
                    {
                        // In this branch the static state event is raised whatever the dispatcher
                        // count, but the log line is written only when the dispatcher is empty.
                        if (doc.Dispatcher.Count == 0)
                            doc.Driver.Log("Reconnect try : " + doc.Driver.ChannelIndex);
                        DriverEngineEvents.DriverStateChangedEvent();
                    }
                }

                // isAutoReadEnabledChanged is used in this method only here, forwarded to
                // GetServerTime; without DynamicExternDll it has no effect.
                if (this.DynamicExternDll != null)
                {
                    GetServerTime(doc, isAutoReadEnabledChanged);
                }
            });
        }
    }
}
