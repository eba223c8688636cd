/*
 * Carries the results of permission checks on a project to a web client. These are a project check
 * flag, an integer for opening graphics, per-object string lists, the current user, an activation
 * time as text, and logoff and disconnect flags. It has no behavior of its own; all members are
 * public data contract fields set directly.
 */
using System.Runtime.Serialization;
using System.Collections.Generic;

namespace ServiceCommonTypes.Tags
{
    /// <summary>
    /// Проверяет наличие прав на действия над проектом.
    /// </summary>
    [DataContract(Name = "CheckSecurityWeb", Namespace = "ServiceCommonTypes.Tags")]
    public class CheckSecurityWeb
    {
        public CheckSecurityWeb()
        {
        }

        #region Собственные свойства

        [DataMember(Name = "CheckProject")]
        public bool CheckProject;

        [DataMember(Name = "CanOpenGraphic")]
        public int CanOpenGraphic;

        [DataMember(Name = "ObjectsIsEnabled")]
        public Dictionary<string, string[]> ObjectsIsEnabled;

        [DataMember(Name = "CurrentUser")]
        public string CurrentUser;

        [DataMember(Name = "ActivatedTime")]
        public string ActivatedTime;

        [DataMember(Name = "CanLogoff")]
        public bool CanLogoff;

        [DataMember(Name = "IsDisconnected")]
        public bool IsDisconnected;

        #endregion Собственные свойства
    }
}
