namespace Kernel
{
    /// <summary>
    /// Property names for a calendar object. Values follow declaration order.
    /// </summary>
    public enum eDriverBacnetCalendarProperties
    {
        Date_List,
        Description,
        Object_Identifier,
        Object_Name,
        Object_Type,
        Present_Value,
        Profile_Name,
        WeekNDay,
    }
}
