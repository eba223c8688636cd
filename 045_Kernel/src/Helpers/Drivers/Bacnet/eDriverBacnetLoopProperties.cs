using System;

namespace Kernel
{
    /// <summary>
    /// Property names for a loop object. Values are implicit and positional, so inserting a member
    /// renumbers every one after it.
    /// </summary>
    public enum eDriverBacnetLoopProperties
    {
        Acked_Transitions,           
        Action,           
        Bias,            
        Controlled_Variable_Reference,            
        Controlled_Variable_Units,            
        Controlled_Variable_Value,           
        Cov_Increment,
        Deadband,        
        Derivate_Constant,            
        Derivate_Constant_Units,            
        Description,
        Error_Limit,
        Event_Detection_Enable,            
        Event_Enable,
        Event_Message_Texts,
        Event_Message_Texts_Config,
        Event_State,
        Event_Time_Stamps,        
        Integral_Constant,           
        Integral_Constant_Units,           
        Manipulated_Variable_Reference,           
        Maximum_Output,           
        Minimum_Output,
        Notification_Class,
        Notify_Type,
        Object_Identifier,
        Object_Name,
        Object_Type,
        Output_Units,           
        Out_Of_Service,                      
        Present_Value,
        Priority_For_Writing,
        Profile_Name,
        Proportional_Constant,         
        Proportional_Constant_Units,
        Reliability,       
        Setpoint,
        Status_Flags,            
        Time_Delay,   
        Time_Delay_Normal,
        Update_Interval,
        /// <summary>
        /// Setpoint_Reference is appended after the alphabetical list, so earlier members keep
        /// their numbers.
        /// </summary>
        Setpoint_Reference,        
    }
}
