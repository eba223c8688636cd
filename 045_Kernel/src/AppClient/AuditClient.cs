using System;
using System.Collections.Generic;
using System.Linq;
using ConfigSuite;
using Grpc.Core;
using GrpcProto.Protos;
using Kernel.Helpers;
using Kernel.Messages;

namespace Kernel.AppClient
{
    /// <summary>
    /// gRPC client for Audit service
    /// </summary>
    public class AuditClient
    {
        private static Audit.AuditClient _auditClient;

        /// <summary>
        /// A singleton instance of the Audit service client
        /// </summary>
        public static Audit.AuditClient Client
        {
            get
            {
                // Created on first use and reused for every call until a failed Read clears it.
                if (_auditClient != null) return _auditClient;
                _auditClient = new Audit.AuditClient(GrpcCertificateHelper.CreateGrpcChannel(false));
                return _auditClient;
            }
        }

        /// <summary>
        /// Read audit records from Audit table base on id and filter 
        /// </summary>
        /// <param name="columns">Currently should be "*"</param>
        /// <param name="filter">Should give Plc names filter like " WHERE [PlcName] IN ('PLC1','PLC2')</param>
        /// <returns>Audit records</returns>
        public static List<List<object>> Read(string columns, string filter)
        {
            try
            {
                var content = Client.ReadAudit(new ReadAuditRequest()
                {
                    Columns = columns,
                    Filter = filter,
                }).Items.ToList();

                return ProtobufConverter.ConvertAuditValues(content);
            }
            catch (Exception ex)
            {
                // Dropping the cached client makes the next Client access build a fresh channel,
                // so a failed connection is not reused.
                _auditClient = null;
                RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, RuntimeSource.Audit, "AuditClient.Read exception:" + ex.Message);
                // On any failure callers get an empty list, the same as a query that matched no
                // records.
                return new List<List<object>>();
            }
        }
    }
}
