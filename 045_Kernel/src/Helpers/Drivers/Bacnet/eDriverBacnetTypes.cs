namespace Kernel
{               
    /// <summary>
    /// Object kinds that a driver can address, one per property list in this folder. Values are
    /// positional starting at zero with Accumulator, so inserting a kind renumbers every later one.
    /// </summary>
    public enum eDriverBacnetTypes
    {
        Accumulator,
        Analog_Input,
        Analog_Output,
        Analog_Value,
        Averaging,
        Binary_Input,
        Binary_Output,
        Binary_Value,
        Calendar,
        Command,
        Device,
        Event_Enrollment,
        File,               
        Group,
        Life_Safety_Point,
        Life_Safety_Zone,
        Loop,
        Multi_State_Input,
        Multi_State_Output,
        Multi_State_Value,
        Notification_Class,
        Program,
        Pulse_Converter,
        Schedule,
        Trend_Log
    }    
}
