/*
 * Two enums: where a permission is set (global, screen or object) and which permission it is.
 */
namespace ConfigSuite.Security
{
    public enum EPermissionLocation
    {
        Global = 0,
        Screen,
        Object
    }

    public enum EPermissionType
    {
        OpenGraphics = 0,
        CloseGraphics,
        CanEditDoAction,
        StartApp,
        ShutdownApp,
        SwitchTask,
        OpenTaskManager,
        IsReadOnly,
        /// <summary>
        /// IGlobalSecurity has no CanEsign flag; IObjectSecurity exposes it.
        /// </summary>
        CanEsign
    }
}
