/*
 * Serves gRPC calls that edit tags and dynamic vectors, run a chunked tag filter, and read tag
 * property values. Each edit calls TagManager.AddPendingReloadChangedTags for the affected name,
 * but AddTag and AddTagToDynamicVector do so only under a condition. Filtering is a three-call
 * sequence that shares static state under sm_oFilterLock. InitializeFilter serializes the filter
 * result into a static stream, ReadFilter returns it in length-prefixed chunks until it returns
 * nothing, and FinalizeFilter releases the stream and buffer. Because the state is static, all
 * service instances and clients share one filter result at a time. Property reads resolve a
 * runtime tag, then return its key, property index, value and type byte, with DateTime values
 * written as invariant-culture strings.
 */
using ConfigSuite.ProjectSettings;
using Grpc.Core;
using GrpcProto.Protos;
using GrpcService.HelpersGrpc;
using Kernel.Helpers;
using Kernel.ProjectInfo;
using Kernel.Tag;
using ZentaDex.Libs;
using ProtoBuf;
using ServiceCommonTypes.Tags;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using ConfigSuite.Internationalization;
using Kernel.Messages;


namespace GrpcService.Services {
	public partial class TagsService : Tags.TagsBase{

		/// <summary>
		/// While true, IsClearDynamicVectorFinalized reports not finalized; AsyncClearDynamicVector
		/// sets it back to false when it finishes.
		/// </summary>
		static bool m_bPendingClearDynVector;
		/// <summary>
		/// Holds the serialized filter result from InitializeFilter until FinalizeFilter; each
		/// ReadFilter call moves its read position forward.
		/// </summary>
		static MemoryStream sm_msFilterSerialized;
		/// <summary>
		/// Chunk buffer, created on first read and dropped by FinalizeFilter; every read returns
		/// this same array, so a caller must copy it before the next read overwrites it.
		/// </summary>
		static byte[] sm_byBuffer;
		static readonly object sm_oFilterLock = new object();

		/// <summary>
		/// Expects param to be an object[] holding the tag name at index 0 and bools at indexes 1 and 2.
		/// </summary>
		void AsyncClearDynamicVector(object param)
		{
			// The casts throw if param is not an object[] of at least three items in the order
			// string, bool, bool.
			string sTagName = (string)((object[])param)[0];
			bool bIsTun = (bool)((object[])param)[1];
			bool bIncluded = (bool)((object[])param)[2];

			// The flag is cleared only after both calls return, so an exception from either leaves
			// it true and polls keep reporting not finalized.
			TagManager.ClearDynamicVector(sTagName, bIsTun, bIncluded, true);
			TagManager.AddPendingReloadChangedTags(sTagName);
			m_bPendingClearDynVector = false;
		}

		/// <summary>
		/// Check if Clear Dynamic Vector function has finalized.
		/// </summary>
		/// <param name="request"></param>
		/// <returns></returns>
		public override Task<IsClearDynamicVectorFinalizedReply> IsClearDynamicVectorFinalized(IsClearDynamicVectorFinalizedRequest request, ServerCallContext context)
		{
			return Task.FromResult(new IsClearDynamicVectorFinalizedReply()
			{
				IsFinalized = !m_bPendingClearDynVector
			});
		}

		/// <summary>
		/// Add new Tag.
		/// </summary>
		/// <param name="request"></param>
		/// <returns></returns>
		public override Task<AddTagReply> AddTag(AddTagRequest request, ServerCallContext context)
		{
			// The reload is queued only when request.File does not exist on disk.
			TagManager.AddTag(request.TagName, request.Type, request.File);
			if (!File.Exists(request.File))
				TagManager.AddPendingReloadChangedTags(request.TagName);
			return Task.FromResult(new AddTagReply());
		}

		/// <summary>
		/// Adds new Tag to a Dynamic Vector.
		/// </summary>
		/// <param name="request"></param>
		/// <param name="context"></param>
		/// <returns></returns>
		public override Task<AddTagToDynamicVectorReply> AddTagToDynamicVector(AddTagToDynamicVectorRequest request, ServerCallContext context)
		{
			// Reply codes: -2 when the license limit is reached, -1 when the name is not a dynamic
			// vector or an exception occurs, otherwise the index that TagManager returns.
			int index = -1;
			// The vector's current sample count is what the license check compares against.
			int nCountTags = TagManager.GetDynamicTagSampleLength(request.VectorName);
			if (!LicenseInfo.CanCreateNewTagRT(nCountTags))
			{
				string message = StringTable.RuntimeNumberOfTags_CantCreateMoreTags;
				RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.System, message);
				index = -2;
			}
			else
			{
				try
				{
					var dProps = HelpersGrpc.ConvertProtobuf.ConvertToDicStringObject(request.Properties);

					int indexTag = -1;
					// m_dDynVectors is looked up with the upper-cased name, so its keys are
					// expected in upper case.
					if (TagManager.m_dDynVectors.ContainsKey(request.VectorName.ToUpper()))
						indexTag = TagManager.AddTagToDynamicVector(request.VectorName, dProps, false, false, request.CanPauseUnpause, request.CanSaveManager, true);
					else
					{
						// A name containing '[' is not in the dictionary form, so it is resolved
						// as a runtime tag and accepted only if that tag is a DynamicVector.
						if (request.VectorName.Contains('['))
						{
							var tag = TagManager.GetRuntimeTagFromTagName(request.VectorName);
							if (tag is DynamicVector)
								indexTag = TagManager.AddTagToDynamicVector(request.VectorName, dProps, false, false, request.CanPauseUnpause, request.CanSaveManager, true);
							else
							{
								string message = string.Format(StringTable.TagsService_TagIsNotDynamicVector, request.VectorName);
								RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Tags, message);
							}
						}
						else
						{
							string message = string.Format(StringTable.TagsService_TagIsNotDynamicVector, request.VectorName);
							RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Tags, message);
						}
					}
					index = indexTag;
				}
				finally
				{
					// Runs on success and on exceptions: the reload is queued only for a
					// non-negative index. On an exception index is still -1, so nothing is queued
					// and the exception propagates.
					if (index >= 0)
						TagManager.AddPendingReloadChangedTags(request.VectorName);
				}
			}
			return Task.FromResult(new AddTagToDynamicVectorReply() { Index = index });
		}

		/// <summary>
		/// Removes a Tag.
		/// </summary>
		/// <param name="request"></param>
		/// <param name="context"></param>
		/// <returns></returns>
		public override Task<RemoveTagReply> RemoveTag(RemoveTagRequest request, ServerCallContext context)
		{
			// Clients are notified and the reload queued before the tag is removed.
			SendActionInfoToClients(new string[] { request.TagName }, ActionType.TagRemoved);
			TagManager.AddPendingReloadChangedTags(request.TagName);
			TagManager.RemoveTag(request.TagName, request.File);
			return Task.FromResult(new RemoveTagReply());
		}

		/// <summary>
		/// Removes an index of a Dynamic Vector or includes a new one.
		/// </summary>
		/// <param name="request"></param>
		/// <param name="context"></param>
		/// <returns></returns>
		public override Task<RemoveTagFromDynamicVectorReply> RemoveTagFromDynamicVector(RemoveTagFromDynamicVectorRequest request, ServerCallContext context)
		{
			TagManager.RemoveTagFromDynamicVector(request.VectorName, request.Index, request.IsRemovingTun, request.CanPauseUnpause, true, true);
			TagManager.AddPendingReloadChangedTags(request.VectorName);
			return Task.FromResult(new RemoveTagFromDynamicVectorReply());
		}



		/// <summary>
		/// Initializes the filter in order to get tags that
		/// satisfies or not a set of conditions
		/// </summary>
		/// <param name="request"></param>
		/// <param name="context"></param>
		/// <returns></returns>
		public override Task<InitializeFilterReply> InitializeFilter(InitializeFilterRequest request, ServerCallContext context)
		{
			bool result = false;
			// The lock covers the whole try/catch; any exception is swallowed and the reply
			// reports HasInitialized = false.
			lock (sm_oFilterLock)
			try
			{
				TagsFilter filters = HelpersGrpc.ConvertProtobuf.ConvertToTagFilterProto(request.Filters);
				if (filters != null)
				{
					// A new stream replaces the field, so reads from an earlier initialization do
					// not carry over.
					sm_msFilterSerialized = new MemoryStream();
					var resultSerialized = SVTags.Filter(request.DocName, filters.Filters, request.Satisfies, request.ExcludeMembers);
					// The filter result is written with protobuf-net into the shared stream.
					Serializer.Serialize(sm_msFilterSerialized, resultSerialized);
					// Rewinds the stream so the first ReadFilter starts at byte 0.
					sm_msFilterSerialized.Seek(0, SeekOrigin.Begin);
					result = true;
				}
			}
			catch { }
			return Task.FromResult(new InitializeFilterReply() { HasInitialized = result});
		}

		/// <summary>
		/// Reads the filtered tags.
		/// </summary>
		/// <param name="request"></param>
		/// <param name="context"></param>
		/// <returns></returns>
		public override Task<ReadFilterReply> ReadFilter(ReadFilterRequest request, ServerCallContext context)
		{
			ReadFilterReply result;
			lock (sm_oFilterLock)
			{
				// Calls the public ReadFilter, which takes the same lock again; Monitor locks
				// allow this nested entry on one thread.
				var bResult = ReadFilter();
				// The bytes are copied while the lock is held because the shared buffer changes on
				// the next read. A null chunk yields a reply with empty FileBytes, which means the
				// data has all been read or no filter is initialized.
				result = bResult == null ? new ReadFilterReply() : new ReadFilterReply() { FileBytes = Google.Protobuf.ByteString.CopyFrom(bResult) };
			}
			return Task.FromResult(result);
		}

		/// <summary>
		/// Finalizes the reading of the filtered tags.
		/// </summary>
		/// <param name="request"></param>
		/// <param name="context"></param>
		/// <returns></returns>
		public override Task<FinalizeFilterReply> FinalizeFilter(FinalizeFilterRequest request, ServerCallContext context)
		{
			// The lock covers only the if statement; a second call finds the stream null and does
			// nothing.
			lock (sm_oFilterLock)
			if (sm_msFilterSerialized != null)
			{
				sm_msFilterSerialized.Flush();
				sm_msFilterSerialized.Close();
				sm_msFilterSerialized.Dispose();
				sm_msFilterSerialized = null;
				// Dropping the buffer makes the next filter session allocate a fresh one.
				sm_byBuffer = null;
			}
			return Task.FromResult(new FinalizeFilterReply());
		}

		/// <summary>
		/// Returns the filtered tags method.
		/// </summary>
		/// <returns></returns>
		public byte[] ReadFilter()
		{
			lock (sm_oFilterLock)
			{
				return ReadFilterLocked();
			}
		}

		private byte[] ReadFilterLocked()
		{
			// Returns null when no filter is initialized or FinalizeFilter has already run.
			if (sm_msFilterSerialized == null)
				return null;
			if (sm_byBuffer == null)
				sm_byBuffer = new byte[16384];
			// Fills the buffer from offset 2, at most 16382 bytes, and keeps the first two bytes
			// for the length.
			int numBytes = sm_msFilterSerialized.Read(sm_byBuffer, 2, sm_byBuffer.Length - 2);
			// At the end of the stream Read returns 0, and this method returns null to mark the
			// end.
			if (numBytes <= 0)
				return null;
			// Writes the valid byte count big-endian in bytes 0 and 1; e.g. 300 bytes gives 0x01,
			// 0x2C. The full 16384-byte array is returned, so the reader relies on this prefix.
			sm_byBuffer[0] = (byte)((numBytes & 0xff00) >> 8);
			sm_byBuffer[1] = (byte)(numBytes & 0xff);
			return sm_byBuffer;
		}

		/// <summary>
		/// Reads the property of a tag
		/// </summary>
		/// <param name="request"></param>
		/// <param name="context"></param>
		/// <returns></returns>
		public override Task<GetPropertyFromTagReply> GetPropertyFromTag(GetPropertyFromTagRequest request, ServerCallContext context)
		{
			var item = GetPropertyFromTag(request.TagName, (byte)request.Property);
			return Task.FromResult(new GetPropertyFromTagReply() { Item = HelpersGrpc.ConvertProtobuf.CovertToChangedItemWithTypeServer(item) });
		}

		/// <summary>
		/// Obtains a tag property from a tag name.
		/// </summary>
		/// <param name="tagName"></param>
		/// <param name="property"></param>
		/// <returns></returns>
		public ChangedItemWithTypeServer GetPropertyFromTag(string tagName, byte property)
		{
			var item = new ChangedItemWithTypeServer();
			if (!string.IsNullOrEmpty(tagName))
			{
				// The result may be null; GetProperty returns an empty key for that case.
				ITypeString tagCurrent = TagManager.GetRuntimeTagFromTagName(tagName);
				if (property >= 0)
				{
					return GetProperty(tagCurrent, property, tagName);
				}
				item.Key = "";
			}
			else
				item.Key = "";
			return item;
		}





		ChangedItemDownload GetPropertyDownload(ITypeString varCurrent, int iProperty, string sVariable)
		{
			ChangedItemWithTypeServer item = GetProperty(varCurrent, iProperty, sVariable);
			var itemResult = new ChangedItemDownload();
			itemResult.Key = item.Key;
			itemResult.PropertyIndex = item.PropertyIndex;
			// A null value becomes an empty string; any other value becomes the result of its
			// ToString().
			itemResult.Value = item.Value == null ? string.Empty : item.Value.ToString();
			itemResult.Type = item.Type;
			return itemResult;
		}

		ChangedItemWithTypeServer GetProperty(ITypeString varCurrent, int iProperty, string sVariable)
		{
			var item = new ChangedItemWithTypeServer();
			// An empty Key in the result means the tag or property does not exist; a null or dummy
			// tag gets this result.
			if (varCurrent == null || TagManager.IsDummyTag(varCurrent))
			{
				item.Key = "";
				return item;
			}
			ITagProperty iTagProp = null;
			ITag iTag = varCurrent as ITag;
			var vector1Dim = varCurrent as Vector1Dim;
			var vector2Dim = varCurrent as Vector2Dim;
			var vector3Dim = varCurrent as Vector3Dim;
			var dVector = varCurrent as DynamicVector;

			varCurrent = null;

			// Any ITag resolves the index through GetProperty. Fixed and dynamic vectors that are
			// not ITag expose only index 0, their Size1, and any other index gives an empty key.
			if (iTag != null)
			{
				iTagProp = iTag.GetProperty(iProperty);
			}
			else
			{
				if (iProperty == 0)
				{
					if (dVector != null)
						iTagProp = dVector.Size1;
					else if (vector1Dim != null)
						iTagProp = vector1Dim.Size1;
					else if (vector2Dim != null)
						iTagProp = vector2Dim.Size1;
					else if (vector3Dim != null)
						iTagProp = vector3Dim.Size1;
					else
						iTagProp = null;
				}
				else
					iTagProp = null;
			}
			if (iTagProp != null) // Si existe la property asociada al tag
			{
				// The key is the requested name in upper case.
				item.Key = sVariable.ToUpper();
				item.PropertyIndex = iTagProp.Index;
				// DateTime properties are sent as text in DateTimeFormatWithSeparator; other types
				// are sent as the raw value object.
				if (iTagProp.Type == Kernel.Tag.EnumTagType.DateTime)
					item.Value = iTagProp.ValueDateTime.ToString(ProjectSettingsHandler.DateTimeFormatWithSeparator, CultureInfo.InvariantCulture);
				else
					item.Value = iTagProp.Value;
				item.Type = (byte)iTagProp.Type;
			}
			else
			{
				item.Key = "";
			}
			return item;
		}

		/// <summary>
		/// Reads the properties of multiples tags.
		/// </summary>
		/// <param name="request"></param>
		/// <param name="context"></param>
		/// <returns></returns>
		public override Task<GetPropertiesFromTagsReply> GetPropertiesFromTags(GetPropertiesFromTagsRequest request, ServerCallContext context)
		{
			// Each result is converted in order, so reply item i belongs to requested tag name i.
			var properties = this.GetPropertiesFromTags(request.TagNames.ToArray());
			var items = new ChangedItemWithTypeServerProto[properties.Length];
			for(int i=0;i<properties.Length;i++)
				items[i] = HelpersGrpc.ConvertProtobuf.CovertToChangedItemWithTypeServer(properties[i]);
			return Task.FromResult(new GetPropertiesFromTagsReply() { Items = { items } });
		}

		/// <summary>
		/// Reads the properties of a list of tags.
		/// </summary>
		/// <param name="request"></param>
		/// <param name="context"></param>
		/// <returns></returns>
		public override Task<GetPropertiesFromTagReply> GetPropertiesFromTag(GetPropertiesFromTagRequest request, ServerCallContext context)
		{
			// Each byte of Properties is a property index; items are returned in the same order.
			var bProperties = request.Properties.ToByteArray();
			var tag = request.TagName;
			// An empty tag name or empty property list gives a reply with no items.
			var items = new ChangedItemWithTypeServerProto[0];
			if (!string.IsNullOrEmpty(tag) && (bProperties != null && bProperties.Length > 0))
			{
				items = new ChangedItemWithTypeServerProto[bProperties.Length];
				// The tag is resolved once, using the full name before any '/' is stripped. A tag
				// that is not an ITag resolves to null, and each of its items gets an empty key.
				var varCurrent = TagManager.GetRuntimeTagFromTagName(tag) as ITag;
				for (int i=0;i< bProperties.Length;i++)
				{
					var bProperty = bProperties[i];
					items[i] = new ChangedItemWithTypeServerProto();
					if (bProperty < 0)
					{
						items[i].Key = "";
					}
					else
					{
						// The key keeps only the text after the first '/'. For "Doc/Tag1" it is
						// "Tag1"; for "a/b/c" it is "b". Because tag is reassigned, the split
						// changes it only once.
						if (tag.Contains('/'))
							tag = tag.Split('/')[1];
						if ((varCurrent == null) || TagManager.IsDummyTag(varCurrent))
						{
							items[i].Key = "";
						}
						else
						{
							var iTagProp = varCurrent.GetProperty(bProperty);
							if (iTagProp == null)
							{
								items[i].Key = "";
							}
							else
							{
								items[i].Key = tag;
								items[i].PropertyIndex = iTagProp.Index;
								// Here dates use DateTimeHistoricsFormatWithSeparator, not the
								// format used in GetProperty. Convert.ToString turns a null value
								// into an empty string.
								if(iTagProp.Type == Kernel.Tag.EnumTagType.DateTime)
									items[i].Value = iTagProp.ValueDateTime.ToString(ProjectSettingsHandler.DateTimeHistoricsFormatWithSeparator, CultureInfo.InvariantCulture);
								else
									items[i].Value = Convert.ToString(iTagProp.Value);

								items[i].Type = (byte)iTagProp.Type;
							}
						}
					}
				}
			}
			return Task.FromResult(new GetPropertiesFromTagReply() { Items = { items } });
		}
	}
}
