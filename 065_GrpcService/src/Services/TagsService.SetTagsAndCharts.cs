/*
 * Serves gRPC calls that write client tag values and that supply name lists for charts.
 * CreateChangedItems reads current values for requested tag properties and registers one shared
 * event per tag key in eventsByTagKey, counting subscribers in countsById. SetTags later finds
 * those events by the same key, writes client values into the tag properties and queues one state
 * snapshot into every session list in stateInfoByTag. Chart value names travel in three calls over
 * the shared fileStream field: InitGetChartValuesNameVector serializes them into it,
 * ReadChartValuesNameVector returns bytes from ReadFileChunk, and FinalizeGetChartValuesNameVector
 * disposes it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;

namespace GrpcService.Services;

public partial class TagsService : GrpcProto.Protos.Tags.TagsBase
{
    /// <summary>
    /// The reply carries no data, so clients see the results only through the snapshot queued for
    /// their session.
    /// </summary>
    public override Task<GrpcProto.Protos.SetTagsReply> SetTags(GrpcProto.Protos.SetTagsRequest request, Grpc.Core.ServerCallContext context)
    {
      ServiceCommonTypes.Tags.ChangedItem[] changedItems = HelpersGrpc.ConvertProtobuf.CovertToChangedItems(request.Items.ToArray());

      bool valueChanged = false;

      // A null or empty conversion result skips all work and still returns an empty reply.
      if (changedItems != null && changedItems.Length > 0)
      {
        ServiceCommonTypes.Tags.StateInfoWithTypeServer newState = new ServiceCommonTypes.Tags.StateInfoWithTypeServer();
        // TagsData lines up with the request by index; slot h is filled only when item h changed a
        // value, so skipped items leave null slots.
        newState.TagsData = new ServiceCommonTypes.Tags.ChangedItemWithTypeServer[changedItems.Length];

        // NeedsReload is true only on the first call after SavedVersion moves; pollCount then
        // catches up, so later calls report false until the next change.
        if (pollCount != Kernel.Tag.TagManager.SavedVersion)
        {
          newState.NeedsReload = true;
          pollCount = Kernel.Tag.TagManager.SavedVersion;
        }
        else
        {
          newState.NeedsReload = false;
        }

        for (int h = 0; h < changedItems.Length; h++)
        {
          var changedItem = changedItems[h];
          if (changedItem == null || changedItem.Key == null)
            continue;

          var key = new ServiceCommonTypes.Tags.TagKey(changedItem);

          Kernel.Tag.IEvent ev = null;
          // Only keys registered earlier by CreateChangedItems have an event; any other key is
          // skipped without error.
          if (eventsByTagKey != null)
          {
            lock (eventsByTagKey)
            {
              if (eventsByTagKey.Count > 0 && eventsByTagKey.ContainsKey(key))
                ev = eventsByTagKey[key];
            }
          }
          if (ev != null)
          {
            if (ev.Info is Kernel.Tag.ITagProperty)
            {
              var tagProperty = ev.Info as Kernel.Tag.ITagProperty;
              var tag = tagProperty.Tag as Kernel.Tag.ITag;
              // Viewer tags are never written through this call.
              if (tag != null && tag.IsViewerTag)
              {
                continue;
              }

              if (tagProperty.Tag is Kernel.Tag.ITagNumeric)
              {
                // Because && binds tighter than ||, this reads as (index 9 or 10 and
                // MinMaxValueChanging refuses) or (index 0 and ValueChanging refuses); on refusal
                // the property sends its events and the item gets no snapshot entry.
                if ((tagProperty.Index.Equals((byte)9) || tagProperty.Index.Equals((byte)10)) && !((Kernel.Tag.TagNumeric)tagProperty.Tag).MinMaxValueChanging(tagProperty, 0, changedItem.Value)
                    || tagProperty.Index.Equals((byte)0) && !((Kernel.Tag.TagNumeric)tagProperty.Tag).ValueChanging(tagProperty, 0, changedItem.Value))
                {
                  tagProperty.SendEvents();
                  tagProperty = null;
                  continue;
                }
              }

              if (tagProperty != null && tagProperty.Tag is Kernel.Tag.ITag)
              {
                // The test uses runtime type and text, so an int 5 against a double 5 counts as a
                // change even though both print as "5".
                if (tagProperty.Value.GetType() != changedItem.Value.GetType() || tagProperty.Value.ToString() != changedItem.Value.ToString())
                {
                  valueChanged = true;

                  if (Kernel.Security.PermissionHandler.ServerUpdateLocker == null)
                  {
                    Kernel.Security.PermissionHandler.ServerUpdateLocker = new object();
                  }

                  // IsServerUpdate is true only while this write runs; the finally block clears it
                  // even if SetValueFromClient throws.
                  lock (Kernel.Security.PermissionHandler.ServerUpdateLocker)
                  {
                    Kernel.Security.PermissionHandler.IsServerUpdate = true;
                    try
                    {
                    object newValue = null;
                    // DateTime values are parsed from the client text and other types are compared
                    // as strings; newValue stays null, and nothing is written, when the stored
                    // value already matches.
                    if (tagProperty.Type == Kernel.Tag.EnumTagType.DateTime)
                    {
                      DateTime dt = Kernel.Helpers.ProtobufConverter.ConvertToDatetime(changedItem.Value.ToString());
                      if (tagProperty.ValueDateTime != dt)
                        newValue = dt;
                    }
                    else
                    {
                      string newString = Convert.ToString(changedItem.Value);
                      if (tagProperty.ValueString != newString)
                        newValue = newString;
                    }

                    if (newValue != null)
                    {
                      tagProperty.SetValueFromClient(newValue, changedItem.ViewerId.ToString());
                    }
                    }
                    finally
                    {
                      Kernel.Security.PermissionHandler.IsServerUpdate = false;
                    }
                  }

                  // The event fires only if the property still differs from the client value after
                  // the write, as judged by CompareTo.
                  if (tagProperty.CompareTo(changedItem.Value) != 0)
                  {
                    ev.Set();
                  }

                  // The entry records the client's value as sent, together with the property's own
                  // type as an int.
                  newState.TagsData[h] = new ServiceCommonTypes.Tags.ChangedItemWithTypeServer();
                  newState.TagsData[h].Key = changedItem.Key;
                  newState.TagsData[h].PropertyIndex = changedItem.PropertyIndex;
                  newState.TagsData[h].Type = (int)tagProperty.Type;
                  newState.TagsData[h].ViewerId = changedItem.ViewerId;
                  newState.TagsData[h].Value = changedItems[h].Value;
                }
              }
              tagProperty = null;

            }
          }
          key = null;
        }

        // The snapshot is added to each session once per call, not once per item.
        if (valueChanged)
        {
          lock (stateInfoByTag)
          {
            foreach (var session in stateInfoByTag)
            {
              session.Value.Add(newState);
            }
          }
        }

      }
      return Task.FromResult(new GrpcProto.Protos.SetTagsReply());
    }

    /// <summary>
    /// Builds one item per (tag name, property index) pair in the dictionary's enumeration order,
    /// writing a Key of "" for unusable pairs so positions still match the request. It empties the
    /// caller's dictionary and lists as a side effect.
    /// </summary>
    private ServiceCommonTypes.Tags.ChangedItem[] CreateChangedItems(Dictionary<string, List<byte>> projectTagNames, string viewerId
        )
    {
      List<ServiceCommonTypes.Tags.ChangedItem> resultArray = new List<ServiceCommonTypes.Tags.ChangedItem>();
      try
      {
        Kernel.Tag.ITypeString tag = null;
        int count = 0;
        foreach (var tagName in projectTagNames.Keys)
        {
          tag = Kernel.Tag.TagManager.GetRuntimeTagFromTagName(tagName);
          // A missing tag or a dummy ITag turns every requested property of that name into a
          // placeholder.
          bool isDummy = tag == null || (tag is Kernel.Tag.ITag && Kernel.Tag.TagManager.IsDummyTag(tag as Kernel.Tag.ITag));
          var properties = projectTagNames[tagName];
          foreach (byte property in properties)
          {
            resultArray.Add(new ServiceCommonTypes.Tags.ChangedItem());
            if (isDummy)
            {
              resultArray[count].Key = "";
              ++count;
              continue;
            }
            Kernel.Tag.ITagProperty tagProperty = null;
            // An ITag can yield any property by index, while a DynamicVector yields only Size1 and
            // only when the index matches; anything else falls through as null.
            if (tag is Kernel.Tag.ITag)
            {
              tagProperty = (tag as Kernel.Tag.ITag).GetProperty(property);
            }
            else if (tag is Kernel.Tag.DynamicVector && property == (tag as Kernel.Tag.DynamicVector).Size1.Index)
            {
              tagProperty = (tag as Kernel.Tag.DynamicVector).Size1;
            }

            if (tagProperty == null || Kernel.Tag.TagManager.IsDummyTag(tagProperty.Tag as Kernel.Tag.ITag))
            {
              resultArray[count].Key = "";
              ++count;
              tagProperty = null;
              continue;
            }

            var itemKey = new ServiceCommonTypes.Tags.TagKey(tagName, tagProperty.Index);

            Kernel.Tag.IEvent ev = null;

            // The first request for a key creates the event, takes its id from nextEventId,
            // subscribes the property and sets the count to 1. Later requests reuse it: two
            // viewers asking for the same key share one event with a count of 2 and both viewer
            // ids.
            lock (eventsByTagKey)
            {
              if (!eventsByTagKey.ContainsKey(itemKey))
              {
                ev = engine.CreateEvent(Kernel.Engine.EngEventType.None, Kernel.Tag.TagEventType.Data);
                ev.Id = System.Threading.Interlocked.Increment(ref nextEventId);
                ev.Info = tagProperty;

                if (ev.ViewerIds == null)
                  ev.ViewerIds = new List<string>();
                ev.ViewerIds.Add(viewerId);

                tagProperty.Subscribe(ev, true, false);
                eventsByTagKey.Add(itemKey, ev);

                countsById.Add(ev.Id, 1);
              }
              else
              {
                ev = eventsByTagKey[itemKey];

                countsById[ev.Id]++;

                if (ev.ViewerIds == null)
                  ev.ViewerIds = new List<string>();
                ev.ViewerIds.Add(viewerId);
              }
            }

            resultArray[count].Key = itemKey.Name;
            resultArray[count].PropertyIndex = itemKey.PropertyIndex;

            // DateTime values are formatted with the project format under the invariant culture,
            // so the text does not depend on the server's culture.
            if (tagProperty.Type == Kernel.Tag.EnumTagType.DateTime)
            {
              resultArray[count].Value =
                  tagProperty.ValueDateTime.ToString(ConfigSuite.ProjectSettings.ProjectSettingsHandler.DateTimeFormatWithSeparator, CultureInfo.InvariantCulture);
            }
            else
            {
              resultArray[count].Value = tagProperty.Value;
            }
            // The event id lets the client match later updates to this item.
            resultArray[count].EventHashCode = ev.Id;

            tagProperty = null;
            itemKey = null;
            ev = null;
            ++count;
          }
          tag = null;
          properties = null;
        }

        // The caller's lists and dictionary are cleared once the items are built, so they cannot
        // be reused after this call.
        foreach (var kv in projectTagNames)
        {
          kv.Value.Clear();
        }
        projectTagNames.Clear();
        projectTagNames = null;
        return resultArray.ToArray();

      }
      catch (Exception ex)
      {
        // Any exception returns an empty array and discards the partial items, but events
        // registered before the failure stay in eventsByTagKey.
        Kernel.Helpers.Logger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, ex);
        return new ServiceCommonTypes.Tags.ChangedItem[0];
      }
      finally
      {
        // This runs after ToArray has already copied the items, so the returned array is
        // unaffected.
        resultArray.Clear();
        resultArray = null;
      }
    }


    /// <summary>
    /// An unknown tag name yields an empty category list.
    /// </summary>
    public override Task<GrpcProto.Protos.GetChartCategoryTagNamesReply> GetChartCategoryTagNames(GrpcProto.Protos.GetChartCategoryTagNamesRequest request, Grpc.Core.ServerCallContext context)
    {
      string[] categoryNames = new string[0];
      var tag = Kernel.Tag.TagManager.GetRuntimeTagFromTagName(request.TagName);
      if (tag != null)
      {
        // A DynamicVector, and any tag that is not an ITag, expands to the names of all ITags that
        // GetAllITags collects; a single ITag returns the requested name as its only category.
        if (tag is Kernel.Tag.DynamicVector)
        {
          List<Kernel.Tag.ITag> vectorItems = new List<Kernel.Tag.ITag>();
          Kernel.Tag.TagManager.GetAllITags(tag, vectorItems);
          categoryNames = new string[vectorItems.Count];
          int count = 0;
          foreach (var vector in vectorItems)
          {
            categoryNames[count] = vector.Name.ValueString;
            ++count;
          }
        }
        else if (tag is Kernel.Tag.ITag)
        {
          categoryNames = new string[] { request.TagName };
        }
        else
        {
          List<Kernel.Tag.ITag> vectorItems = new List<Kernel.Tag.ITag>();
          Kernel.Tag.TagManager.GetAllITags(tag, vectorItems);
          categoryNames = new string[vectorItems.Count];
          int count = 0;
          foreach (var vector in vectorItems)
          {
            categoryNames[count] = vector.Name.ValueString;
            ++count;
          }
        }
      }
      return Task.FromResult(new GrpcProto.Protos.GetChartCategoryTagNamesReply { Categories = { categoryNames } });
    }

    public override Task<GrpcProto.Protos.GetChartValuesNameReply> GetChartValuesName(GrpcProto.Protos.GetChartValuesNameRequest request, Grpc.Core.ServerCallContext context)
    {
      string[] values = ResolveTagNames(request.TagName, request.SerieName);
      // A null result from ResolveTagNames becomes a reply with an empty Values list.
      GrpcProto.Protos.GetChartValuesNameReply reply = values == null ? new GrpcProto.Protos.GetChartValuesNameReply() : new GrpcProto.Protos.GetChartValuesNameReply { Values = { values } };
      return Task.FromResult(reply);
    }

    public override Task<GrpcProto.Protos.InitGetChartValuesNameVectorReply> InitGetChartValuesNameVector(GrpcProto.Protos.InitGetChartValuesNameVectorRequest request, Grpc.Core.ServerCallContext context)
    {
      string[] tagNames = request.TagNames.ToArray();
      List<string[]> allvalues = new List<string[]>();
      string[] values = null;
      int countValue = 0;
      bool created = false;
      // Names that parse as numbers under the current culture pass through unchanged, and names
      // that resolve to nothing become "0". For example, ["2.5","X"] with X resolving to ["a","b"]
      // flattens to ["2.5","a","b"].
      for (int i = 0; i < tagNames.Length; i++)
      {
        string[] valuesByName = null;
        string tagName = tagNames[i];
        double v = 0;
        if (double.TryParse(tagName, out v))
        {
          valuesByName = new string[] { tagName };
        }
        else
        {
          valuesByName = ResolveTagNames(tagName, request.SerieName);
          if (valuesByName == null)
            valuesByName = new string[] { "0" };
        }
        allvalues.Add(valuesByName);
        countValue += valuesByName.Length;
      }
      values = new string[countValue];

      int k = 0;
      foreach (string[] vs in allvalues)
      {
        foreach (var v in vs)
        {
          values[k] = v;
          ++k;
        }
      }
      try
      {
        // The serialized stream replaces the shared field and is rewound, so reads start at the
        // first byte; any failure reports HasInitialized as false.
        fileStream = new System.IO.MemoryStream();
        ProtoBuf.Serializer.Serialize(fileStream, values);

        fileStream.Seek(0, System.IO.SeekOrigin.Begin);
        created = true;
      }
      catch
      {
        created = false;
      }
      return Task.FromResult(new GrpcProto.Protos.InitGetChartValuesNameVectorReply { HasInitialized = created });
    }

    public override Task<GrpcProto.Protos.ReadChartValuesNameVectorReply> ReadChartValuesNameVector(GrpcProto.Protos.ReadChartValuesNameVectorRequest request, Grpc.Core.ServerCallContext context)
    {
      // A null chunk gives a reply with no bytes; otherwise CopyFrom copies the chunk into the
      // reply.
      byte[] bytes = ReadFileChunk();
      GrpcProto.Protos.ReadChartValuesNameVectorReply reply = bytes == null ? new GrpcProto.Protos.ReadChartValuesNameVectorReply() : new GrpcProto.Protos.ReadChartValuesNameVectorReply { FileBytes = Google.Protobuf.ByteString.CopyFrom(bytes) };
      return Task.FromResult(reply);
    }

    public override Task<GrpcProto.Protos.FinalizeGetChartValuesNameVectorReply> FinalizeGetChartValuesNameVector(GrpcProto.Protos.FinalizeGetChartValuesNameVectorRequest request, Grpc.Core.ServerCallContext context)
    {
      // This does nothing if no stream exists; otherwise pendingBuffer is cleared along with the
      // stream, so the next Init starts fresh.
      if (fileStream != null)
      {
        fileStream.Flush();
        fileStream.Close();
        fileStream.Dispose();
        fileStream = null;
        pendingBuffer = null;
      }
      return Task.FromResult(new GrpcProto.Protos.FinalizeGetChartValuesNameVectorReply { });
    }
}
