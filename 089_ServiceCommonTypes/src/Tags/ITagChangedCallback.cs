/*
 * Defines a WCF callback contract for tag updates. The service either pushes changed tag state or
 * asks for a reload of one tag under a manager path. Handler delegates with the matching
 * signatures are added or removed through paired one-way operations. ActionType names three kinds
 * of change: a tag changed, a tag removed or a tag member removed.
 */
using System.ServiceModel;
using ServiceCommonTypes.Tags;

namespace ServiceCommonTypes.Tags
{
    public enum ActionType
    {
        TagChanged,
        TagRemoved,
        TagMemberRemoved
    }

    public delegate void ReloadChangedTagsCallbackHandler(string managerPath, string tagName);
    public delegate void TagChangedCallbackHandler(StateInfoWithTypeServer stateInfo);

    /// <summary>
    /// Callback intefrace za slanje messaga UI-u.
    /// </summary>
    public interface ITagChangedCallback
    {
        /// <summary>
        /// ChangedItemWithTypeServer is declared as a known type, so instances of it reached
        /// through stateInfo can be serialized along with the state.
        /// </summary>
        [OperationContract(Name = "UpdateChangedTags", IsOneWay = true)]
        [ServiceKnownType(typeof(StateInfoWithTypeServer))]
        [ServiceKnownType(typeof(ChangedItemWithTypeServer))]
        void UpdateChangedTags(StateInfoWithTypeServer stateInfo);

        [OperationContract(Name = "RegisterOnTagChangedCallback", IsOneWay = true)]
        void RegisterOnTagChangedCallback(TagChangedCallbackHandler handler);

        [OperationContract(Name = "UnregisterOnTagChangedCallback", IsOneWay = true)]
        void UnregisterOnTagChangedCallback(TagChangedCallbackHandler handler);

        [OperationContract(Name = "ReloadChangedTags", IsOneWay = true)]
        void ReloadChangedTags(string managerPath, string tagName);

        [OperationContract(Name = "RegisterOnReloadChangedTagsCallback", IsOneWay = true)]
        void RegisterOnReloadChangedTagsCallback(ReloadChangedTagsCallbackHandler handler);

        [OperationContract(Name = "UnregisterOnReloadChangedTagsCallback", IsOneWay = true)]
        void UnregisterOnReloadChangedTagsCallback(ReloadChangedTagsCallbackHandler handler);
    }
}
