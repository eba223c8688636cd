namespace Kernel
{
    /// <summary>
    /// Property names for a file object. The last three names are appended after the alphabetical
    /// part, so they keep the highest values.
    /// </summary>
    public enum eDriverBacnetFileProperties
    {
        Archive,
        Description,
        File_Access_Method,
        File_Type,
        Object_Identifier,
        Object_Name,
        Object_Type,        
        Profile_Name,
        Read_Only,
        File_Size,
        Modification_Date,
        Record_Count
    }
}
