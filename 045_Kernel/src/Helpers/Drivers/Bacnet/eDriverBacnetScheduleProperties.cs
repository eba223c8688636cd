namespace Kernel
{
    /// <summary>
    /// Property names for a schedule object. The last four names come after the alphabetical part,
    /// so their values are the highest.
    /// </summary>
    public enum eDriverBacnetScheduleProperties
    {
        Description,
        Object_Identifier,
        Object_Name,
        Object_Type,
        Out_Of_Service,
        Present_Value,
        Priority_For_Writing,
        Profile_Name,
        Reliability,
        Schedule_Default,
        Status_Flags,
        Weekly_Schedule,
        Exception_Schedule,
        List_Of_Object_Property_References,
        Effective_Period,
    }
}
