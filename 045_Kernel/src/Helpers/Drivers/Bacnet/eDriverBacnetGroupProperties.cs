namespace Kernel
{
    /// <summary>
    /// Property names for a group object. List_Of_Group_Members is last, so its value is the
    /// highest.
    /// </summary>
    public enum eDriverBacnetGroupProperties
    {
        Description,        
        Object_Identifier,
        Object_Name,
        Object_Type,
        Present_Value,
        Profile_Name,
        List_Of_Group_Members
    }
}
