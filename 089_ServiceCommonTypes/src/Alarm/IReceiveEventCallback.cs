/*
 * Defines a WCF callback contract that pushes event items, typed as object, to a client and adds
 * or removes matching handler delegates.
 */
using System.ServiceModel;

namespace ServiceCommonTypes.Alarm
{
    public delegate void ReceiveEventCallbackHandler(object eventItem);

    /// <summary>
    /// Callback interface za prijem Delegata
    /// </summary>
    public interface IReceiveEventCallback
    {
        /// <summary>
        /// The known type lets EventItemSCT pass through the object parameter, and one-way means
        /// the sender gets no reply.
        /// </summary>
        [OperationContract(Name = "SendResult", IsOneWay = true)]
        [ServiceKnownType(typeof(EventItemSCT))]
        void SendResult(object eventItem);

        [OperationContract(Name = "RegisterOnReceiveEventCallback", IsOneWay = true)]
        void RegisterOnReceiveEventCallback(ReceiveEventCallbackHandler handler);

        [OperationContract(Name = "UnregisterOnReceiveEventCallback", IsOneWay = true)]
        void UnregisterOnReceiveEventCallback(ReceiveEventCallbackHandler handler);
    }
}
