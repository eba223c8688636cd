using System;

namespace Kernel
{
    /// <summary>
    /// Property names for a command object. Values follow declaration order; the System import is
    /// not used by this enum.
    /// </summary>
    public enum eDriverBacnetCommandProperties
    {
        Action,
        Action_Text,
        All_Writes_Successful,
        Description,
        In_Process,
        Object_Identifier,         
        Object_Name,
        Object_Type,
        Present_Value,
        Profile_Name
    }
}
