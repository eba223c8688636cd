using System.ComponentModel;

namespace Kernel.Helpers
{
  /// <summary>
  /// BACnet item; ObjectIndex and PropertyIndex select the object and property lists.
  /// </summary>
  public interface IDriverBacnetURI : ICommURI
  {
    int ObjectIndex { get; set; }
    string Instance { get; set; }
    int PropertyIndex { get; set; }
    object PropertySource { get; set; }    
  }

  /// <summary>
  /// Properties of an analog input object, kept in alphabetical order, so an index depends on this
  /// order.
  /// </summary>
  public enum eDriverBacnetAnalogInputProperties
  {
      Acked_Transitions                     ,
      Cov_Increment                         ,
      Deadband                              ,
      Description                           ,
      Device_Type                           ,
      Event_Enable                          ,
      Event_State                           ,
      Event_Time_Stamps                     ,
      High_Limit                            ,
      Limit_Enable                          ,
      Low_Limit                             ,
      Max_Pres_Value                        ,
      Min_Pres_Value                        ,
      Notification_Class                    ,
      Notify_Type                           ,
      Object_Identifier                     ,
      Object_Name                           ,
      Object_Type                           ,
      Out_Of_Service                        ,
      Present_Value                         ,
      Profile_Name                          ,
      Reliability                           ,
      Resolution                            ,
      Status_Flags                          ,
      Time_Delay                            ,
      Units                                 ,
      Update_Interval                       ,  
  }

  /// <summary>
  /// Analog output adds Relinquish_Default, so its indexes from there on differ from analog input.
  /// </summary>
  public enum eDriverBacnetAnalogOutputProperties
  {
      Acked_Transitions                     ,
      Cov_Increment                         ,
      Deadband                              ,
      Description                           ,
      Device_Type                           ,
      Event_Enable                          ,
      Event_State                           ,
      Event_Time_Stamps                     ,
      High_Limit                            ,
      Limit_Enable                          ,
      Low_Limit                             ,
      Max_Pres_Value                        ,
      Min_Pres_Value                        ,
      Notification_Class                    ,
      Notify_Type                           ,
      Object_Identifier                     ,
      Object_Name                           ,
      Object_Type                           ,
      Out_Of_Service                        ,
      Present_Value                         ,
      Profile_Name                          ,
      Reliability                           ,
      Relinquish_Default                    ,
      Resolution                            ,
      Status_Flags                          ,
      Time_Delay                            ,
      Units                                 ,               
  }

  /// <summary>
  /// Analog value has no Max/Min_Pres_Value, so its indexes differ from the analog input list.
  /// </summary>
  public enum eDriverBacnetAnalogValueProperties
  {
      Acked_Transitions                     ,
      Cov_Increment                         ,
      Deadband                              ,
      Description                           ,
      Device_Type                           ,
      Event_Enable                          ,
      Event_State                           ,
      Event_Time_Stamps                     ,
      High_Limit                            ,
      Limit_Enable                          ,
      Low_Limit                             ,
      Notification_Class                    ,
      Notify_Type                           ,
      Object_Identifier                     ,
      Object_Name                           ,
      Object_Type                           ,
      Out_Of_Service                        ,
      Present_Value                         ,
      Profile_Name                          ,
      Reliability                           ,
      Relinquish_Default                    ,
      Status_Flags                          ,
      Time_Delay                            ,
      Units                                 ,
  }

  /// <summary>
  /// Accumulator object properties, alphabetical.
  /// </summary>
  public enum eDriverBacnetAccumulatorProperties
  {
      Acked_Transitions                     ,
      Description                           ,
      Device_Type                           ,
      Event_Enable                          ,
      Event_State                           ,
      Event_Time_Stamps                     ,
      High_Limit                            ,
      Limit_Enable                          ,
      Limit_Monitoring_Interval             ,
      Max_Pres_Value                        ,
      Notification_Class                    ,
      Notify_Type                           ,
      Object_Identifier                     ,
      Object_Name                           ,
      Object_Type                           ,
      Out_Of_Service                        ,
      Prescale                              ,
      Present_Value                         ,
      Profile_Name                          ,
      Pulse_Rate                            ,
      Reliability                           ,
      Status_Flags                          ,
      Time_Delay                            ,
      Units                                 ,
      Value_Before_Change                   ,
      Value_Change_Time                     ,
      Value_Set                             ,
  }

  /// <summary>
  /// Averaging object properties, alphabetical.
  /// </summary>
  public enum eDriverBacnetAveragingProperties
  {
      Attempted_Samples                     ,
      Average_Value                         ,
      Maximum_Value                         ,
      Maximum_Value_Timestamp               ,
      Minimum_Value                         ,
      Minimum_Value_Timestamp               ,
      Object_Identifier                     ,
      Object_Name                           ,
      Object_Property_Reference             ,
      Object_Type                           ,
      Profile_Name                          ,
      Valid_Samples                         ,
      Variance_Value                        ,
      Window_Interval                       ,
      Window_Sample                         ,
  }
}
