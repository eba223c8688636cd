using System;
using System.Collections.Generic;
using System.Threading;
using Google.Protobuf;
using Kernel.Tag;
using ServiceCommonTypes.Tags;
using static GrpcProto.Protos.Tags;

namespace Kernel.Clients
{
    /// <summary>
    /// The names the other parts of this class give its fields and helpers.
    /// </summary>
    public partial class TagsClientEngine
    {
        private bool _isTagsOnline;

        private TagsClient b9jkkvkf5n { get => tagsServer; set => tagsServer = value; }
        private TagsClient _tagsClient { get => tagsServer; set => tagsServer = value; }
        private TagsClient communicationToServer { get => tagsServer; set => tagsServer = value; }
        private FileServiceClients WXTkDw8djv { get => fileServiceClients; set => fileServiceClients = value; }
        private List<object> jf2k3L4HDr { get => pendingItems; set => pendingItems = value; }
        private List<IEvent> A8AkTJCRKn { get => events; set => events = value; }
        private Dictionary<TagKey, IEvent> HK6kcRlwO7 { get => linkedEvents; set => linkedEvents = value; }
        private static Dictionary<long, List<ChangedItem>> MqkkniCAJi { get => changedItemsByVersion; set => changedItemsByVersion = value; }
        private static ChangedItemWithTypeServer[] O65ky7UPmO => changedItemsWithType;
        private static string[] zsOkSDk2ap => emptyResult;
        private TagEventType Q3tkU3toxA => tagEventType;
        private bool B5KkWXyO2y { get => isReloading; set => isReloading = value; }
        private bool MNQkLdoUPi => isClosing;
        private bool IsDisposing => isClosing;
        private Timer Y0nk8pqUY1 { get => reloadTimer; set => reloadTimer = value; }
        private CancellationTokenSource NrxkpW9miy { get => updateCancellation; set => updateCancellation = value; }
        private CancellationTokenSource _tagsCancellationTokenSource { get => updateCancellation; set => updateCancellation = value; }
        private CancellationTokenSource _cancellationTokenSource { get => updateCancellation; set => updateCancellation = value; }
        private CancellationTokenSource S2GkEahpB6 { get => retrieveTagsCancellation; set => retrieveTagsCancellation = value; }
        private CancellationTokenSource streamCancel { get => retrieveTagsCancellation; set => retrieveTagsCancellation = value; }
        private CancellationTokenSource A17kiDRqqf { get => chartValuesCancellation; set => chartValuesCancellation = value; }
        private string gQMko5fPq6 => RetrieveAllTagsMutexName;
        private string oZGkaCxd8G => RetrieveTagsNameByManagerMutexName;
        private string wspkVTtAbc => RetrieveDynamicTagsNamesMutexName;
        private string J9HkN2WHas => GetManagersName;
        private string R1gk9S1S1d => GetUDTsName;

        private void CreateTagsClient() => CreateClient();
        private void StopTagsClient() => ReleaseClients();
        private void ProcessLockingEvents() => SendPropertyChanges();
        private static long NewGuid() => GetNextSequenceNumber();
        private bool IsEventAlive() => isReloading;
        private void WTxpYmPvAN(List<object> objectsToRead, List<KeyValuePair<string[], byte[]>> request) => AddObjectToRequestList(objectsToRead, request);
        private void nbtpm6wJbM(List<ChangedItem> items) => UpdateDataFromServer(items);

        /// <summary>
        /// No call goes to the runtime while there is no stub or the engine is closing.
        /// </summary>
        private bool IsServerUnavailable() => tagsServer == null || isClosing;

        private bool Connect() => IsServerUnavailable();
        private bool IsDisconnected() => IsServerUnavailable();
        private bool IsConnectionFailed() => IsServerUnavailable();
        private bool IsFakeClient() => IsServerUnavailable();
        private bool IsSupervisionDisconnected() => IsServerUnavailable();
        private bool IsSubscriberLocked() => IsServerUnavailable();
        private bool IsCommonProjectSettingsIncorrect() => IsServerUnavailable();
        private bool HasExceptionWithStatusCode() => IsServerUnavailable();
        private bool ExecuteSimulation() => IsServerUnavailable();
        private bool Y76kMOwR7p() => IsServerUnavailable();

        /// <summary>
        /// Stops the communication-state stream RegisterCommunicationChanged opened.
        /// </summary>
        private void UnregisterCommunicationChanged()
        {
            if (retrieveTagsCancellation == null)
                return;
            retrieveTagsCancellation.Cancel();
            retrieveTagsCancellation.Dispose();
            retrieveTagsCancellation = null;
        }

        /// <summary>
        /// The fields of a notification reply by name, as text.
        /// </summary>
        private static Dictionary<string, string> Get(IMessage item)
        {
            var result = new Dictionary<string, string>();
            if (item == null)
                return result;
            foreach (var field in item.Descriptor.Fields.InFieldNumberOrder())
                result[field.Name] = Convert.ToString(field.Accessor.GetValue(item));
            return result;
        }
    }
}
