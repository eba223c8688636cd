/*
 * Fetches redundancy license details from the master listener over gRPC and streams alarm files
 * from it, passing each received batch of alarm items to subscribers of
 * OnProcessAlarmItemRedundancyEvent. Both methods swallow every exception and set _client to null
 * instead of throwing.
 */
using System;
using System.Collections.Generic;
using Grpc.Core;
using GrpcProto.Protos;
using Kernel.Alarm;
using Kernel.Helpers;
using static GrpcProto.Protos.MasterListener;

namespace Kernel.AppClient
{
    public partial class MasterListenerClientHelper
    {
        #region Public Functions
        public RedundancyLicenseInfo GetRedundancyLicenseInfo()
        {
            RedundancyLicenseInfo result = null;

            try
            {
                // The 10-second UTC deadline makes a stalled server raise an exception here, so
                // the method returns null rather than hanging.
                var reply = Client.GetRedundancyLicenseInfo(new GetRedundancyLicenseInfoRequest() { }, null, DateTime.UtcNow.AddMilliseconds(10000));
                result = new RedundancyLicenseInfo()
                {
                    NumberOfTags = reply.NumberOfTags,
                    NumberOfClients = reply.NumberOfClients,
                    LicenseType = reply.LicenseType,
                    LicenseVersion = reply.LicenseVersion
                };
            }
            catch (Exception)
            {
                // Clearing _client on any failure lets the connection be re-established on the
                // next use.
                _client = null;
                result = null;
            }

            return result;
        }

        #endregion Public Functions

        #region private Functions
        /// <summary>
        /// The caller cannot await this async void method, so errors never reach it.
        /// </summary>
        public async void DownloadAlarmFiles(Dictionary<string, long> dic)
        {
            try
            {
                // No deadline is given, so the stream stays open as long as the server keeps
                // sending.
                AsyncServerStreamingCall<DownloadAlarmFilesReply> alarmFilesStream = Client.DownloadAlarmFilesStream(new DownloadAlarmFilesRequest() { AlarmFilesNames = { dic } }, null, null);
                try
                {
                    await foreach (var item in alarmFilesStream.ResponseStream.ReadAllAsync())
                    {
                        var itemsDic = ProtobufConverter.ConvertToDicAlarmItems(item.Items);
                        // Copying the delegate to a local keeps an unsubscribe between the null
                        // check and the call from causing a NullReferenceException.
                        var handler = OnProcessAlarmItemRedundancyEvent;
                        if (handler != null)
                        {
                            handler(itemsDic);
                        }
                    }
                }
                catch (Exception)
                {
                    _client = null;
                }
                finally
                {
                    // Disposal runs whether reading finished or failed, releasing the call.
                    if (alarmFilesStream != null)
                        alarmFilesStream.Dispose();
                }
            }
            catch (Exception)
            {
                _client = null;
            }
        }

        #endregion private Functions
    }
}
