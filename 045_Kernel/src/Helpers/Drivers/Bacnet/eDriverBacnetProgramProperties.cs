namespace Kernel
{
    /// <summary>
    /// Property names for a program object. Values follow declaration order, so reordering
    /// renumbers members.
    /// </summary>
    public enum eDriverBacnetProgramProperties
    {
        Description,            
        Description_Of_Halt,
        Instance_Of,
        Object_Identifier,
        Object_Name,
        Object_Type,
        Out_Of_Service,                      
        Present_Value,
        Profile_Name,
        Program_Change,
        Program_Location,
        Program_State,            
        Reason_For_Halt,
        Reliability,
        Status_Flags
    }
}
