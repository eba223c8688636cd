using System;
using System.Runtime.Serialization;

namespace ServiceCommonTypes.Alarm
{
    /// <summary>
    /// Wire form of an alarm/event item sent through IReceiveEventCallback.SendResult.
    /// </summary>
    [DataContract(Name = "EventItemSCT", Namespace = "ServiceCommonTypes.Alarm")]
    [Serializable]
    public class EventItemSCT
    {
        [DataMember(Name = "Group")]
        public string Group;

        [DataMember(Name = "Message")]
        public string Message;

        [DataMember(Name = "Priority")]
        public int Priority;

        [DataMember(Name = "OrderTime")]
        public DateTime OrderTime;
    }
}
