using System;
using ConfigSuite.ProjectSettings.LogLevel;
using Grpc.Core;
using GrpcProto.Protos;
using Kernel.Helpers;
using Logger = Kernel.Helpers.Logger;
using ServiceCommonTypes.Tags;

namespace Kernel.Clients
{
    /// <summary>
    /// Tag property and dynamic vector calls to the runtime's tag service; each waits at most
    /// 60 s, and a failure is logged only when the deadline passes.
    /// </summary>
    public partial class TagsClientEngine
    {
        public void ChangeTagProperty(string propertyName, object value)
        {
            try
            {
                if (IsServerUnavailable())
                    return;
                tagsServer.ChangeTagProperty(new ChangeTagPropertyRequest { PropertyName = propertyName, Value = Convert.ToString(value) ?? "" },
                    deadline: DateTime.UtcNow.AddMilliseconds(60000));
            }
            catch (RpcException rpce) when (rpce.StatusCode == StatusCode.DeadlineExceeded)
            {
                Logger.Log(MessageSeverity.Error, rpce, "TagsClientEngine.ChangeTagProperty");
            }
            catch (Exception)
            {
            }
        }

        public void RemoveTagFromDynamicVector(string vectorName, int index, bool isRemovingTun, bool canPauseUnpause = true)
        {
            try
            {
                if (IsServerUnavailable())
                    return;
                tagsServer.RemoveTagFromDynamicVector(new RemoveTagFromDynamicVectorRequest
                {
                    VectorName = vectorName,
                    Index = index,
                    IsRemovingTun = isRemovingTun,
                    CanPauseUnpause = canPauseUnpause
                }, deadline: DateTime.UtcNow.AddMilliseconds(60000));
            }
            catch (RpcException rpce) when (rpce.StatusCode == StatusCode.DeadlineExceeded)
            {
                Logger.Log(MessageSeverity.Error, rpce, "TagsClientEngine.RemoveTagFromDynamicVector");
            }
            catch (Exception)
            {
            }
        }

        public void ClearDynamicVector(string vectorName, bool isRemovingTun, bool canPauseUnpause = true)
        {
            try
            {
                if (IsServerUnavailable())
                    return;
                tagsServer.ClearDynamicVector(new ClearDynamicVectorRequest
                {
                    VectorName = vectorName,
                    IsRemovingTun = isRemovingTun,
                    CanPauseUnpause = canPauseUnpause
                }, deadline: DateTime.UtcNow.AddMilliseconds(60000));
            }
            catch (RpcException rpce) when (rpce.StatusCode == StatusCode.DeadlineExceeded)
            {
                Logger.Log(MessageSeverity.Error, rpce, "TagsClientEngine.ClearDynamicVector");
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Current number of members of a dynamic vector; 0 when unknown.
        /// </summary>
        public int DynamicLength(string tagName)
        {
            try
            {
                if (IsServerUnavailable())
                    return 0;
                return tagsServer.DynamicLength(new DynamicLengthRequest { TagName = tagName }, deadline: DateTime.UtcNow.AddMilliseconds(60000)).Length;
            }
            catch (RpcException rpce) when (rpce.StatusCode == StatusCode.DeadlineExceeded)
            {
                Logger.Log(MessageSeverity.Error, rpce, "TagsClientEngine.DynamicLength");
            }
            catch (Exception)
            {
            }
            return 0;
        }

        /// <summary>
        /// Size of dimension dim of a vector tag; 0 when unknown.
        /// </summary>
        public int GetTagSize(string tagName, int dim)
        {
            try
            {
                if (IsServerUnavailable())
                    return 0;
                return tagsServer.GetTagSize(new GetTagSizeRequest { TagName = tagName, Dim = dim }, deadline: DateTime.UtcNow.AddMilliseconds(60000)).TagSize;
            }
            catch (RpcException rpce) when (rpce.StatusCode == StatusCode.DeadlineExceeded)
            {
                Logger.Log(MessageSeverity.Error, rpce, "TagsClientEngine.GetTagSize");
            }
            catch (Exception)
            {
            }
            return 0;
        }

        /// <summary>
        /// Subscribes every property the items name ("tag;index" keys).
        /// </summary>
        public void AddPropertyToSubscribe(ChangedItemWithTypeServer[] items, bool syncSubscription = false)
        {
            if (items == null)
                return;
            foreach (ChangedItemWithTypeServer item in items)
            {
                if (item == null || string.IsNullOrEmpty(item.Key))
                    continue;
                TagKey key = new TagKey(item.Key);
                AddPropertyToSubscribe(key.Name, key.PropertyIndex, syncSubscription);
            }
        }
    }
}
