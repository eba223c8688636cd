/*
 * Wraps a generated gRPC Drivers service client so callers can create and delete drivers, add or
 * remove their tags, switch read and write triggers and refresh time, read driver headers and tag
 * lists, push headers, and integrate tags. Every call goes through one shared static client that
 * is built on first use. Any exception drops that client, so the next call builds a fresh channel.
 * Failures are returned as false, null or -1 instead of thrown, and most methods also log them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GrpcProto.Protos;

namespace Kernel.AppClient
{
    /// <summary>
    /// Clase que permite consumir los servicios del driver.
    /// </summary>
    public abstract class DriversClientHelper
    {
        // Cache client
        private static Drivers.DriversClient client = null;

        /// <summary>
        /// Obtiene el cliente del servicio de drivers.
        /// </summary>
        public static Drivers.DriversClient Client
        {
            // The client is built lazily and then reused by every method. It is rebuilt only after
            // a catch block or Close has reset the field to null.
            get
            {
                // A null field means either first use or a discarded client after a failure. In
                // both cases a new channel comes from
                // GrpcCertificateHelper.CreateGrpcChannel(false).
                if (client == null)
                    client = new Drivers.DriversClient(Kernel.Helpers.GrpcCertificateHelper.CreateGrpcChannel(false));
                return client;
            }
        }

        /// <summary>
        /// Creates a driver for the given channel, document and type. Returns the server's
        /// HasCreated flag, or false if the call throws.
        /// </summary>
        public static bool Create(string channelName, string docName, string type, Dictionary<string, string> configurations)
        {
            try
            {
                // The flat key/value dictionary is turned into the repeated configuration items
                // that the request's Config field takes.
                var configuration = Kernel.Helpers.ProtobufConverter.ConvertDicToConfigurationItem(configurations);

                // The deadline is absolute and taken from UtcNow at call time. A call started at
                // 12:00:00 UTC gives up at 12:00:10 UTC and lands in the catch block.
                var reply = Client.CreateDriver(new CreateDriverRequest
                {
                    ChannelName = channelName,
                    DocName = docName, 
                    Type = type,
                    Config = { configuration }
                }, null, DateTime.UtcNow.AddMilliseconds(10000));
                return reply.HasCreated;
            }
            catch (Exception ex)
            {
                // Dropping the cached client makes the next Client access open a new channel
                // instead of reusing one that may have failed.
                client = null;

                Kernel.Helpers.Logger.Log(LogLevel.MessageSeverity.CriticalError, ex, "DriversClientHelper.Create");
                return false;
            }
        }

        /// <summary>
        /// Deletes the driver for the given document and type. The result stays false unless a
        /// reply arrives and reports HasDeleted.
        /// </summary>
        public static bool Delete(string docName, string type)
        {
            var hasDeleted = false;

            try
            {
                var reply = Client.DeleteDriver(new DeleteDriverRequest
                {
                    DocName = docName, Type = type

                }, null, DateTime.UtcNow.AddMilliseconds(10000));
                // Only a completed reply can set the flag. The catch path keeps false and also
                // drops the client.
                hasDeleted =reply.HasDeleted;
            }
            catch (Exception ex)
            {
                hasDeleted = false;
                client = null;

                Kernel.Helpers.Logger.Log(LogLevel.MessageSeverity.CriticalError, ex, "DriversClientHelper.Delete");
            }

            return hasDeleted;
        }

		/// <summary>
		/// Does the same thing as AppendTags but catches every exception without logging it. Use it
		/// where a failed append is expected and should not reach the critical-error log.
		/// </summary>
		public static bool AppendTagsQuiet(string docName, string type, Dictionary<string, Dictionary<string, string>> configurations, bool overwrite = false)
		{
			try
			{
                // A null map is sent as an empty one, so the request still goes out, just with no
                // tag entries.
                if (configurations == null)
                    configurations = new Dictionary<string, Dictionary<string, string>>();

				// Each outer key maps to its own inner key/value dictionary. The converter turns
				// this nested map into the items for the request's Config field.
				var appendTags = Kernel.Helpers.ProtobufConverter.ConvertDicToAppendTagsDriverProto(configurations);

				// Overwrite is passed through unchanged. Its default of false comes from the
				// optional parameter.
				var reply = Client.AppendTagsDriver(new AppendTagsDriverRequest
				{
					DocName = docName,
					Type = type,
                    Config = { appendTags },
                    Overwrite = overwrite

				}, null, DateTime.UtcNow.AddMilliseconds(10000));
				return reply.HasAppended;
			}
			catch
			{
				// A failure here still discards the cached client, as it does in the logging
				// variants.
				client = null;
				return false;
			}
		}

		/// <summary>
		/// Appends tag configurations to an existing driver. Returns HasAppended, or false after
		/// logging a critical error.
		/// </summary>
		public static bool AppendTags(string docName, string type, Dictionary<string, Dictionary<string, string>> configurations, bool overwrite = false)
        {
            try
            {
                if (configurations == null)
                    configurations = new Dictionary<string, Dictionary<string, string>>();

                var appendTags = Kernel.Helpers.ProtobufConverter.ConvertDicToAppendTagsDriverProto(configurations);

                var reply = Client.AppendTagsDriver(new AppendTagsDriverRequest 
                { 
                    DocName = docName, 
                    Type = type, 
                    Config = { appendTags },
                    Overwrite = overwrite
                   
                }, null, DateTime.UtcNow.AddMilliseconds(10000));
                return reply.HasAppended;
            }
            catch (Exception ex)
            {
                client = null;

                Kernel.Helpers.Logger.Log(LogLevel.MessageSeverity.CriticalError, ex, "DriversClientHelper.AppendTags");
                return false;
            }
        }

        /// <summary>
        /// Removes the named tags from the driver. The list is copied into the request's repeated
        /// Tags field.
        /// </summary>
        public static bool RemoveTags(string docName, string type, List<string> tags)
        {
            try
            {
                var reply = Client.RemoveTagsDriver(new RemoveTagsDriverRequest { 
                    DocName = docName, 
                    Type = type,
                    Tags = { tags }

                }, null, DateTime.UtcNow.AddMilliseconds(10000));
                return reply.HasRemoved;
            }
            catch (Exception ex)
            {
                client = null;

                Kernel.Helpers.Logger.Log(LogLevel.MessageSeverity.CriticalError, ex, "DriversClientHelper.RemoveTags");
                return false;
            }
        }

        /// <summary>
        /// Turns the read trigger for one tag on or off. A null tag is sent as an empty string,
        /// because protobuf string fields cannot hold null.
        /// </summary>
        public static bool SetTriggerOnRead(string docName, string type, bool enable, string tag)
        {
            var hasSetted = false;

            try
            {
                var reply = Client.SetTriggerOnRead(new SetTriggerOnReadRequest() 
                { 
                    DocName = docName, 
                    Type = type, 
                    Enable = enable, 
                    Tag = tag ?? ""

                }, null, DateTime.UtcNow.AddMilliseconds(10000));
                hasSetted = reply.HasSetted;
            }
            catch (Exception ex)
            {
                hasSetted = false;
                client = null;

                Kernel.Helpers.Logger.Log(LogLevel.MessageSeverity.CriticalError, ex, "DriversClientHelper.SetTriggerOnRead");
            }

            return hasSetted;
        }

        /// <summary>
        /// Turns the driver's periodic refresh on reads on or off. Time is sent as given, with no
        /// range check on this side.
        /// </summary>
        public static bool SetRefreshTimeOnRead(string docName, string type, bool enable, int time)
        {
            var hasSetted = false;

            try
            {
                var reply = Client.SetRefreshTimeOnRead(new SetRefreshTimeOnReadRequest
                {
                    DocName = docName,
                    Type = type,
                    Enable = enable,
                    Time = time

                }, null, DateTime.UtcNow.AddMilliseconds(10000));
                hasSetted = reply.HasSetted;
            }
            catch (Exception ex)
            {
                hasSetted = false;
                client = null;

                Kernel.Helpers.Logger.Log(LogLevel.MessageSeverity.CriticalError, ex, "DriversClientHelper.SetRefreshTimeOnRead");
            }

            return hasSetted;
        }

        /// <summary>
        /// Mirrors SetTriggerOnRead but for writes, with the same null-to-empty handling of the
        /// tag.
        /// </summary>
        public static bool SetTriggerOnWrite(string docName, string type, bool enable, string tag)
        {
            var hasSetted = false;

            try
            {
                var reply = Client.SetTriggerOnWrite(new SetTriggerOnWriteRequest()
                {
                    DocName = docName,
                    Type = type,
                    Enable = enable,
                    Tag = tag ?? ""

                }, null, DateTime.UtcNow.AddMilliseconds(10000));
                hasSetted = reply.HasSetted;
            }
            catch (Exception ex)
            {
                hasSetted = false;
                client = null;

                Kernel.Helpers.Logger.Log(LogLevel.MessageSeverity.CriticalError, ex, "DriversClientHelper.SetTriggerOnWrite");
            }

            return hasSetted;
        }

        /// <summary>
        /// Turns the tag-changed notification on writes on or off. No tag is involved.
        /// </summary>
        public static bool SetTagChangedOnWrite(string docName, string type, bool enable)
        {
            var hasSetted = false;

            try
            {
                var reply = Client.SetTagChangedOnWrite(new SetTagChangedOnWriteRequest()
                {
                    DocName = docName,
                    Type = type,
                    Enable = enable

                }, null, DateTime.UtcNow.AddMilliseconds(10000));
                hasSetted = reply.HasSetted;
            }
            catch (Exception ex)
            {
                hasSetted = false;
                client = null;

                Kernel.Helpers.Logger.Log(LogLevel.MessageSeverity.CriticalError, ex, "DriversClientHelper.SetTagChangedOnWrite");
            }

            return hasSetted;
        }

        /// <summary>
        /// Returns the driver's header entries as a new list, or null on failure. Callers must
        /// check for null rather than an empty list.
        /// </summary>
        public static List<string> GetDriverHeader(string docName, string type)
        {
            try
            {
                // The deadline argument is null here, so the call has no time limit and waits as
                // long as the channel allows, unlike the 10 s calls above.
                var reply = Client.GetDriverHeader(new GetDriverHeaderRequest
                {
                    DocName = docName,
                    Type = type

                }, null, null);
                return reply.Header.ToList();
            }
            catch (Exception ex)
            {
                client = null;

                Kernel.Helpers.Logger.Log(LogLevel.MessageSeverity.CriticalError, ex, "DriversClientHelper.GetDriverHeader");
                return null;
            }
        }

        /// <summary>
        /// Returns the driver's tag names, or null on failure. Like GetDriverHeader, it is sent
        /// without a deadline.
        /// </summary>
        public static List<string> GetDriverTagsList(string docName, string type)
        {
            try
            {
                var reply = Client.GetDriverTagsList(new GetDriverTagsListRequest
                {
                    DocName = docName,
                    Type = type

                }, null, null);
                return reply.Tags.ToList();
            }
            catch (Exception ex)
            {
                client = null;

                Kernel.Helpers.Logger.Log(LogLevel.MessageSeverity.CriticalError, ex, "DriversClientHelper.GetDriverTagsList");
                return null;
            }
        }

        /// <summary>
        /// Sends header values built from the dictionary and returns the server's integer status.
        /// -1 is produced only locally, when the call throws.
        /// </summary>
        public static int SetDriverHeaders(string docName, string type, Dictionary<string, string> dic)
        {
            try
            {
                var configuration = Kernel.Helpers.ProtobufConverter.ConvertDicToConfigurationItem(dic);

                var reply = Client.SetDriverHeaders(new SetDriverHeadersRequest
                {
                    DocName = docName,
                    Type = type, 
                    Infos = { configuration }

                }, null, null);
                return reply.Status;
            }
            catch (Exception ex)
            {
                client = null;

                Kernel.Helpers.Logger.Log(LogLevel.MessageSeverity.CriticalError, ex, "DriversClientHelper.SetDriverHeaders");
                return -1;
            }
        }

        /// <summary>
        /// Sends tag items for a tag document together with the driver document path. Returns the
        /// server status, or -1 on an exception.
        /// </summary>
        public static int TagIntegration(string tagDocument, List<Kernel.Helpers.Drivers.TagIntegrationItem> tags, string driverDocument)
        {
            try
            {
                // The Kernel-side TagIntegrationItem list is converted into protobuf items before
                // it is added to the request.
                var items = Kernel.Helpers.ProtobufConverter.ConvertToTagIntegrationItems(tags);
                
                var reply = Client.TagIntegration(new TagIntegrationRequest 
                { 
                    TagDocument = tagDocument, Items = { items }, DriverPath = driverDocument

                }, null, null);
                return reply.Status;
            }
            catch (Exception ex)
            {
                client = null;

                Kernel.Helpers.Logger.Log(LogLevel.MessageSeverity.CriticalError, ex, "DriversClientHelper.TagIntegration");
                return -1;
            }
        }

        /// <summary>
        /// Only clears the cached client reference, so the next Client access creates a new
        /// channel. Nothing is shut down explicitly here.
        /// </summary>
        public static void Close()
        {
            client = null;
        }
    }
}
