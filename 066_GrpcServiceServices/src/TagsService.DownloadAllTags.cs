/*
 * Handles gRPC tag requests: resolving a screen tag expression to a tag name, downloading every
 * tag in chunks, rewriting expressions and subscribing to tags. The download runs in three calls
 * that share the `streams` dictionary under a numeric id. `InitializeDownloadAllTags` serializes
 * all tags into a `MemoryStream` stored under a new id. Each `ConsumeDownloadAllTags` reads the
 * next chunk from that stream's current position. `FinalizeDownloadAllTags` disposes the stream
 * and removes its entry. `Subscribe` groups the requested property bytes under each upper-cased
 * tag name before building the changed items.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Threading.Tasks;
using Google.Protobuf;
using Grpc.Core;
using GrpcProto.Protos;
using GrpcService.HelpersGrpc;
using Kernel;
using Kernel.Tag;
using ProtoBuf;
using ServiceCommonTypes.Tags;

using Tags = ServiceCommonTypes.Tags;

namespace GrpcService.Services
{    
	public partial class TagsService : GrpcProto.Protos.Tags.TagsBase
	{
		/// <summary>
		/// An empty request name returns an empty name. Otherwise the expression is parsed, and any
		/// indexes on the tag or its member are expanded in place. Only a parse without errors that
		/// finds an `ITag` yields that tag's name; every other path replies with an empty string.
		/// </summary>
		public override Task<GetTagNameFromScreenTagNameReply> GetTagNameFromScreenTagName(GetTagNameFromScreenTagNameRequest request, ServerCallContext context)
		{
			string tagName = string.Empty;

			if (!string.IsNullOrEmpty(request.TagName))
			{
				string expr = request.TagName;
				string query_expr = expr;

				object tag = null;
				VectorTagEnumerator ptag_name = new VectorTagEnumerator(query_expr); ptag_name.AllowTagInIndex = true;
				if (ptag_name.MoveNext())
				{
					if (ptag_name.Current.Indexes.Length > 0)
					{
						ExpandTagReferences(ref expr, ptag_name.Current.Indexes);
					}
					if (ptag_name.Current.Member != null && ptag_name.Current.Member.Indexes.Length > 0)
					{
						ExpandTagReferences(ref expr, ptag_name.Current.Member.Indexes);
					}

					// The expression text may have changed during expansion, so it is parsed again
					// before the tag lookup.
					ptag_name = new VectorTagEnumerator(expr); ptag_name.AllowTagInIndex = true;
					if (ptag_name.MoveNext())
					{
						GeneralTagEnumerator tag_pr = new GeneralTagEnumerator(expr);
						if (tag_pr.MoveNext())
						{
							if (tag_pr.Current.ErrorCode.Key == EnumTagStringErrors.NoError)
							{
								tag = tag_pr.FindTag(ptag_name.Current);
							}
						}
						tag_pr.Dispose(); tag_pr = null;
					}
				}

				ITag itag = tag as ITag;
				if (itag != null)
				{
					tagName = itag.Name.ValueString;
				}
			}

			return Task.FromResult(new GetTagNameFromScreenTagNameReply()
			{
				TagName = tagName
			});
		}

		static long GetMaxIndexStreams()
		{
			// Post-increment returns the key's value before it is raised, so each call hands out
			// the next key.
			return lastUsedStreamKey++;
		}

		ServiceCommonTypes.Tags.ChangedItemDownload[] GetAllTags()
		{
			List<ServiceCommonTypes.Tags.ChangedItemDownload> listRetValue = new List<ServiceCommonTypes.Tags.ChangedItemDownload>();

			foreach (var tagManager in TagManager.Managers.Values)
			{
				foreach (var itemTextValue in tagManager.FlatTags)
				{
					// Keeps only the text after the last '/', so "A/B/Level" becomes "Level"; with
					// no '/', LastIndexOf gives -1 and Remove(0, 0) keeps the whole name.
					string tagName = itemTextValue.Name.ValueString.Remove(0, itemTextValue.Name.ValueString.LastIndexOf('/') + 1);

					// The manager name is compared case-insensitively, and viewer system tags of
					// that manager are left out of the download.
					if (tagManager.Name.ToUpper() == "SystemTags".ToUpper() && TagManager.IsViewerSystemTag(tagName))
					{
						continue;
					}

					ServiceCommonTypes.Tags.ChangedItemDownload valueDown;
					// Numeric tags are sent with property code 0 and all other tags with code 4.
					if (itemTextValue is ITagNumeric)
					{
						valueDown = GetPropertyDownload(itemTextValue, 0, tagName);
					}
					else
					{
						valueDown = GetPropertyDownload(itemTextValue, 4, tagName);
					}

					listRetValue.Add(valueDown);
				}
			}

			foreach (var itemVectorValue in TagManager.m_dDynVectors)
			{
				string tagName = itemVectorValue.Key.Remove(0, itemVectorValue.Key.LastIndexOf('/') + 1);
				// The index entry uses the full key, while the value entry uses the short name.
				// The value entry is added only for a non-empty vector, and its code (9 or 3)
				// depends on the first element. The index entry is always added, after the value
				// entry.
				ServiceCommonTypes.Tags.ChangedItemDownload typeIdx = GetPropertyDownload(itemVectorValue.Value, 10, itemVectorValue.Key);


				if (itemVectorValue.Value.Count > 0)
				{
					if (itemVectorValue.Value[0] is ITagNumeric)
					{
						ServiceCommonTypes.Tags.ChangedItemDownload typeValue = GetPropertyDownload(itemVectorValue.Value, 9, tagName);

						listRetValue.Add(typeValue);
					}
					else
					{
						ServiceCommonTypes.Tags.ChangedItemDownload typeValue = GetPropertyDownload(itemVectorValue.Value, 3, tagName);

						listRetValue.Add(typeValue);
					}
				}

				listRetValue.Add(typeIdx);
			}

			return listRetValue.ToArray();
		}

		public override Task<InitializeDownloadAllTagsReply> InitializeDownloadAllTags(InitializeDownloadAllTagsRequest request, ServerCallContext context)
		{
			// The id is taken before the try block. On any exception the reply carries -1 and no
			// stream is stored.
			long idStream = GetMaxIndexStreams();
			try
            {
				ServiceCommonTypes.Tags.ChangedItemDownload[] items = GetAllTags();
				System.IO.MemoryStream mem = new System.IO.MemoryStream();
		
				Serializer.Serialize<ServiceCommonTypes.Tags.ChangedItemDownload[]>(mem, items);
				// The stream is rewound so that the first consume call starts at byte 0.
				mem.Seek(0, System.IO.SeekOrigin.Begin);
				lock (streams)
				{
					streams.Add(idStream, mem);
				}

				// Only the serialized bytes are kept, so the item objects are disposed once
				// serialization is done.
				if (items != null)
				{
					for (int i = 0; i < items.Length; i++)
					{
						if (items[i] != null)
						{
							items[i].Dispose();
							items[i] = null;
						}
					}
					items = null;
				}
			}
			catch (Exception)
            {
				idStream = -1;
            }

			InitializeDownloadAllTagsReply resp = new InitializeDownloadAllTagsReply
			{
				Id = idStream
			};

			return Task.FromResult(resp);
		}

		public override Task<ConsumeDownloadAllTagsReply> ConsumeDownloadAllTags(ConsumeDownloadAllTagsRequest request, ServerCallContext context)
		{
			// Null data, from an unknown id or an exhausted stream, gives a reply with empty
			// FileBytes.
			byte[] data = ReturnByteOfDownloadStream(request.Id);
			ConsumeDownloadAllTagsReply resp = data != null ? new ConsumeDownloadAllTagsReply
			{
				FileBytes = ByteString.CopyFrom(data)
			} : new ConsumeDownloadAllTagsReply();

			return Task.FromResult(resp);
		}

		private byte[] ReturnByteOfDownloadStream(long id)
        {
			System.IO.MemoryStream stream;
			lock (streams)
			{
				if (!streams.TryGetValue(id, out stream)) {
					return null;
				}
			}

			// The chunk holds at most 1,500,000 bytes, including a 4-byte header. For a 10-byte
			// stream the array is 14 bytes long and up to 10 bytes are read at offset 4. The array
			// size uses the full stream length, not the bytes left, and the stream position
			// advances with each call.
			int numBytesToRead = (int)Math.Min(1500000, stream.Length + 4);
			byte[] retValue = new byte[numBytesToRead];
			int count = stream.Read(retValue, 4, retValue.Length - 4);

			if (count <= 0)
            {
				return null;
            }

			// Bytes 0 to 3 hold the read count, most significant byte first; a count of 300 gives
			// 00 00 01 2C. The array is not trimmed, so the reader relies on this prefix.
			retValue[0] = (byte)(((uint)count & 0xFF000000) >> 32);
			retValue[1] = (byte)(((uint)count & 0x00FF0000) >> 16);
			retValue[2] = (byte)(((uint)count & 0x0000FF00) >> 8);
			retValue[3] = (byte)(((uint)count & 0x000000FF));

			return retValue;
		}

		public override Task<FinalizeDownloadAllTagsReply> FinalizeDownloadAllTags(FinalizeDownloadAllTagsRequest request, ServerCallContext context)
		{
			var id = request.Id;
			// The lock covers the whole if statement below. An unknown id is ignored and still
			// gets an empty reply.
			lock (streams)
			if (streams.ContainsKey(id))
			{
				var stream = streams[id];
				stream.Flush();
				stream.Close();
				stream.Dispose();
				stream = null;
				streams.Remove(id);
			}

			return Task.FromResult(new FinalizeDownloadAllTagsReply());
		}

		public override Task<ChangeTagsNameToValueReply> ChangeTagsNameToValue(ChangeTagsNameToValueRequest request, ServerCallContext context)
		{
			string newExpr = TagManager.ChangeTagsNameToValue(request.Expr);
			return Task.FromResult(new ChangeTagsNameToValueReply
			{
				NewExpr = newExpr
			});
		}

		/// <summary>
		/// Lowers the reference count in `dicSubscriptions` for the event's id and removes the
		/// entry when the count was 1. It then drops the first `dicTagSubscriptions` entry whose
		/// value is this event.
		/// </summary>
		public static void RemoveEventReply(Kernel.Tag.IEvent ev)
		{
			if (dicTagSubscriptions != null && dicSubscriptions != null && !(ev is null))
			{
				lock (dicSubscriptions)
				{
					if (dicSubscriptions.ContainsKey(ev.Id))
					{
						if (dicSubscriptions[ev.Id] == 1)
						{
							dicSubscriptions.Remove(ev.Id);
						}
						else
						{
							dicSubscriptions[ev.Id] = dicSubscriptions[ev.Id] - 1;
						}
					}
				}
				var p = dicTagSubscriptions.FirstOrDefault(bv => bv.Value == ev);
				// When nothing matches, FirstOrDefault returns a default pair whose Key is null,
				// so no removal happens.
				if (p.Key != null)
				{
					lock (dicTagSubscriptions)
					{
						dicTagSubscriptions.Remove(p.Key);
					}
				}
            }
		}

		public override Task<SubscribeReply> Subscribe(SubscribeRequest request, ServerCallContext context)
		{
			ServiceCommonTypes.Tags.ChangedItem[] retValue;
			try
			{
				string[] tags = request.Tags.ToArray();
				byte[] properties = request.Properties.ToByteArray();

				// Each tag pairs with the property byte at the same position, so an empty list or
				// mismatched lengths return no items.
				if (tags.Length < 1 ||
					tags.Length != properties.Length)
				{
					retValue = new ServiceCommonTypes.Tags.ChangedItem[0];
				}
				else
				{
					// Names are grouped upper-cased, so duplicates merge; tags ["a", "A"] with
					// properties [1, 2] give "A" → [1, 2].
					Dictionary<string, List<byte>> mapTags = new Dictionary<string, List<byte>>();
					for (int i = 0; i < tags.Length; i++)
					{
						if (!mapTags.ContainsKey(tags[i].ToUpper()))
						{
							mapTags.Add(tags[i].ToUpper(), new List<byte>());
						}
						mapTags[tags[i].ToUpper()].Add(properties[i]);

						tags[i] = null;
					}

					tags = null;
					properties = null;

					retValue = GetChangeItemsFromDict(mapTags, request.ViewerId);
				}
			}
			catch
			{
				// Any failure while building the items yields an empty item list rather than an
				// error.
				retValue = new Tags.ChangedItem[0];
			}

			return Task.FromResult(new SubscribeReply()
			{
				Items = { Kernel.Helpers.ProtobufConverter.CovertToChangedItemsProto(retValue) }
			});
		}
	}
}
