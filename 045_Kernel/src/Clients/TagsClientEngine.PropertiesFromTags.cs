/*
 * Fetches tag property data from the tags server over gRPC and turns it into
 * ChangedItemWithTypeServer objects. The direct calls convert each returned proto item with
 * ProtobufConverter. The buffered call opens a server-side session, pulls length-prefixed chunks
 * into one memory stream and deserializes the joined bytes with protobuf-net. Each public method
 * checks IsServerUnavailable before any remote call. Failures are logged and replaced by a
 * fallback value instead of being thrown.
 */
using System;
using System.Linq;
using System.IO;
using ConfigSuite.ProjectSettings;
using GrpcProto.Protos;
using ProtoBuf;
using ServiceCommonTypes.Tags;

namespace Kernel.Clients
{
	public partial class TagsClientEngine : Engine.AbstractEngine
	{
		#region Public API

		/// <summary>
		/// Fetches properties of many tags through a server-side session: open it, read chunks
		/// until one comes back empty, then close it. Returns changedItemsWithType when the settings check
		/// fails. Otherwise it returns null if nothing was read or anything failed.
		/// </summary>
		public ChangedItemWithTypeServer[] GetPropertiesFromTagsBuffer(string[] tagNames)
		{
			// This default is only kept when IsServerUnavailable is true. Once the server is
			// reachable, the result starts as null and is set only after a full deserialization
			// succeeds.
			ChangedItemWithTypeServer[] result = changedItemsWithType;
			if(!IsServerUnavailable())
			{
				result = null;
				long timerId = -1;
				ReadGetPropertiesFromTagsReply reply;
				MemoryStream memoryStream = null;
				byte[] event_arrayBytes;
				int event_length;
				try
				{
					// Each remote call gets its own deadline 60 seconds ahead, so the whole read
					// loop has no overall time limit. The returned Id names the session that every
					// later Read and Finalize call must pass.
					timerId = tagsServer.InitializeGetPropertiesFromTags(
						new InitializeGetPropertiesFromTagsRequest { TagNames = { tagNames } },
						null, DateTime.UtcNow.AddMilliseconds(60000)).Id;
					// A negative Id means no session was opened, so neither a read nor a finalize
					// is sent.
					if(timerId >= 0)
					{
						try
						{
							memoryStream = new MemoryStream();
							event_arrayBytes = null;
							reply = tagsServer.ReadGetPropertiesFromTags(new ReadGetPropertiesFromTagsRequest { Id = timerId },
								null, DateTime.UtcNow.AddMilliseconds(60000));
							// An empty first chunk means there is nothing to read. The result then
							// stays null.
							if(reply.FileBytes != null && reply.FileBytes.Length > 0)
							{
								event_arrayBytes = reply.FileBytes.ToByteArray();
								while(event_arrayBytes != null && event_arrayBytes.Length > 0)
								{
									// The first four bytes of a chunk give the payload length, and
									// the payload starts at offset 4. For example, header bytes
									// 0,0,1,0 give 1 << 8 = 256, so 256 bytes are appended.
									event_length = event_arrayBytes[0];
									event_length |= event_arrayBytes[1] << 16;
									event_length |= event_arrayBytes[2] << 8;
									event_length |= event_arrayBytes[3];
									memoryStream.Write(event_arrayBytes, 4, event_length);
									// The loop ends when a reply has null or empty FileBytes.
									event_arrayBytes = null;
									reply = tagsServer.ReadGetPropertiesFromTags(new ReadGetPropertiesFromTagsRequest { Id = timerId },
										null, DateTime.UtcNow.AddMilliseconds(60000));
									if(reply.FileBytes != null)
									{
										event_arrayBytes = reply.FileBytes.ToByteArray();
									}
								}
								// Writing leaves the position at the end of the stream. It must be
								// rewound, or Deserialize would read nothing.
								memoryStream.Seek(0, SeekOrigin.Begin);
								result = ProtoBuf.Serializer.Deserialize<ChangedItemWithTypeServer[]>(memoryStream);
							}
							else
							{
								memoryStream = null;
							}
						}
						catch(Exception ex)
						{
							Helpers.Logger.Log(LogLevel.MessageSeverity.Warning, ex, "TagsClientEngine.GetPropertiesFromTagBuffer - Internal");
						}
						finally
						{
							// Running this in finally closes the server session even when a read
							// or the deserialization throws. If Finalize itself throws, the outer
							// catch logs it.
							tagsServer.FinalizeGetPropertiesFromTags(new FinalizeGetPropertiesFromTagsRequest { Id = timerId },
								null, DateTime.UtcNow.AddMilliseconds(60000));
							if (memoryStream != null)
							{
								memoryStream.Close();
								memoryStream.Dispose();
							}
							memoryStream = null;
						}
					}
				}
				catch(Exception ex2)
				{
					Helpers.Logger.Log(LogLevel.MessageSeverity.Warning, ex2, "TagsClientEngine.GetPropertiesFromTagBuffer");
				}
			}
			return result;
		}
		/// <summary>
		/// Returns null when the server is unavailable or the call fails. A failure also writes a
		/// dump file and calls RestartServers.
		/// </summary>
		public ChangedItemWithTypeServer GetPropertyFromTag(string tagName, byte property)
		{
			ChangedItemWithTypeServer result = null;
			try
			{
				if(!IsServerUnavailable())
				{
					result = Helpers.ProtobufConverter.CovertToChangedItemWithTypeServer(tagsServer.GetPropertyFromTag(
						new GetPropertyFromTagRequest { TagName = tagName, Property = property },
						null, DateTime.UtcNow.AddMilliseconds(60000)).Item);
				}
			}
			catch(Exception ex)
			{
				Helpers.Logger.LogDumpFile(ex, "GetPropertieFromTag");
				RestartServers();
				result = null;
			}
			return result;
		}
		public ChangedItemWithTypeServer[] GetPropertiesFromTags(string[] tagNames)
		{
			// On error this yields changedItemsWithType, never a partly filled array.
			ChangedItemWithTypeServer[] result = changedItemsWithType;
			try
			{
				if(!IsServerUnavailable())
				{
					ChangedItemWithTypeServerProto[] changedItemWithTypeServerProtoItems = tagsServer.GetPropertiesFromTags(
						new GetPropertiesFromTagsRequest { TagNames = { tagNames } },
						null, DateTime.UtcNow.AddMilliseconds(60000)).Items.ToArray();
					// The result has one converted entry for each proto item, kept in the server's
					// order.
					result = new ChangedItemWithTypeServer[changedItemWithTypeServerProtoItems.Length];
					for(int i = 0; i < changedItemWithTypeServerProtoItems.Length; i++)
					{
						result[i] = Helpers.ProtobufConverter.CovertToChangedItemWithTypeServer(changedItemWithTypeServerProtoItems[i]);
					}
				}
			}
			catch(Exception ex)
			{
				Helpers.Logger.Log(LogLevel.MessageSeverity.Warning, ex, "TagsClientEngine.GetPropertiesFromTag");
				result = changedItemsWithType;
			}
			return result;
		}
		/// <summary>
		/// Works like GetPropertiesFromTags, but asks for several property codes of a single tag.
		/// The codes are sent as one byte string.
		/// </summary>
		public ChangedItemWithTypeServer[] GetPropertiesFromTag(string tagName, byte[] properties)
		{
			ChangedItemWithTypeServer[] result = changedItemsWithType;
			try
			{
				if(!IsServerUnavailable())
				{
					// ByteString.CopyFrom throws on a null properties array. That exception is
					// caught below and yields changedItemsWithType.
					ChangedItemWithTypeServerProto[] changedItemWithTypeServerProtoItems = tagsServer.GetPropertiesFromTag(
						new GetPropertiesFromTagRequest { TagName = tagName, Properties = Google.Protobuf.ByteString.CopyFrom(properties) },
						null, DateTime.UtcNow.AddMilliseconds(60000)).Items.ToArray();
					result = new ChangedItemWithTypeServer[changedItemWithTypeServerProtoItems.Length];
					for(int i = 0; i < changedItemWithTypeServerProtoItems.Length; i++)
					{
						result[i] = Helpers.ProtobufConverter.CovertToChangedItemWithTypeServer(changedItemWithTypeServerProtoItems[i]);
					}
				}
			}
			catch(Exception ex)
			{
				Helpers.Logger.Log(LogLevel.MessageSeverity.Warning, ex, "TagsClientEngine.GetPropertiesFromTag");
				result = changedItemsWithType;
			}
			return result;
		}
		#endregion
	}
}
