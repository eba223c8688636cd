/*
 * Holds per-object security state as plain read-write properties: a parent IGraphicSecurity
 * reference, two LocalSecurityConfig values and an audit message string.
 */
namespace ConfigSuite.Security
{
    public class ObjectSecurity : IObjectSecurity
    {
        #region FIELDS
        IGraphicSecurity fParentSecurity;
        LocalSecurityConfig canEdit_DoAction;
        LocalSecurityConfig canEsign;
        string auditMessage;
        #endregion

        #region PROPERTIES
        public IGraphicSecurity ParentSecurity { get => fParentSecurity; set => fParentSecurity = value; }
        public LocalSecurityConfig CanEditDoAction { get => canEdit_DoAction; set => canEdit_DoAction = value; }
        public LocalSecurityConfig CanEsign { get => canEsign; set => canEsign = value; }
        public string AuditMessage { get => auditMessage; set => auditMessage = value; }
        #endregion

        /// <summary>
        /// Returns the AuditMessage property unchanged, so it is null until something assigns it.
        /// </summary>
        public string GetAuditMessage()
        {
            return AuditMessage;
        }

        #region CONSTRUCTORS
        /// <summary>
        /// Sets nothing, so every field stays null until assigned through its property.
        /// </summary>
        public ObjectSecurity()
        {
            
        }
        #endregion

    }
}
