namespace ConfigSuite.Internationalization {
    using System;
    
    
    public partial class StringTable {
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Trim(2) ähnelt.
        /// </summary>
        public static string PHIFunctionLibrary_PHIString_Trim2 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIString_Trim2", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die TrimEnd ähnelt.
        /// </summary>
        public static string PHIFunctionLibrary_PHIString_TrimEnd {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIString_TrimEnd", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die TrimStart ähnelt.
        /// </summary>
        public static string PHIFunctionLibrary_PHIString_TrimStart {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIString_TrimStart", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die AddDynamicTag1 ähnelt.
        /// </summary>
        public static string PHIFunctionLibrary_PHITag_AddDynamicTag1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHITag_AddDynamicTag1", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die AddDynamicTag2 ähnelt.
        /// </summary>
        public static string PHIFunctionLibrary_PHITag_AddDynamicTag2 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHITag_AddDynamicTag2", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die AddDynamicTag3 ähnelt.
        /// </summary>
        public static string PHIFunctionLibrary_PHITag_AddDynamicTag3 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHITag_AddDynamicTag3", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die AddDynamicTagUserFunction ähnelt.
        /// </summary>
        public static string PHIFunctionLibrary_PHITag_AddDynamicTagUserFunction {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHITag_AddDynamicTagUserFunction", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ChangeTagProperty1 ähnelt.
        /// </summary>
        public static string PHIFunctionLibrary_PHITag_ChangeTagProperty1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHITag_ChangeTagProperty1", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ChangeTagProperty2 ähnelt.
        /// </summary>
        public static string PHIFunctionLibrary_PHITag_ChangeTagProperty2 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHITag_ChangeTagProperty2", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ChangeTagPropertyUserFunction1 ähnelt.
        /// </summary>
        public static string PHIFunctionLibrary_PHITag_ChangeTagPropertyUserFunction1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHITag_ChangeTagPropertyUserFunction1", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ChangeTagPropertyUserFunction2 ähnelt.
        /// </summary>
        public static string PHIFunctionLibrary_PHITag_ChangeTagPropertyUserFunction2 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHITag_ChangeTagPropertyUserFunction2", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ClearDynamicTag ähnelt.
        /// </summary>
        public static string PHIFunctionLibrary_PHITag_ClearDynamicTag {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHITag_ClearDynamicTag", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Copy ähnelt.
        /// </summary>
        public static string PHIFunctionLibrary_PHITag_Copy {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHITag_Copy", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Copy2 ähnelt.
        /// </summary>
        public static string PHIFunctionLibrary_PHITag_Copy2 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHITag_Copy2", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Create ähnelt.
        /// </summary>
        public static string PHIFunctionLibrary_PHITag_Create {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHITag_Create", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die CreateArray ähnelt.
        /// </summary>
        public static string PHIFunctionLibrary_PHITag_CreateArray {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHITag_CreateArray", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die CreateDynamicTag ähnelt.
        /// </summary>
        public static string PHIFunctionLibrary_PHITag_CreateDynamicTag {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHITag_CreateDynamicTag", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die CreateTag ähnelt.
        /// </summary>
        public static string PHIFunctionLibrary_PHITag_CreateTag {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHITag_CreateTag", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die DeleteTag ähnelt.
        /// </summary>
        public static string PHIFunctionLibrary_PHITag_DeleteTag {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHITag_DeleteTag", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die DisableBooleanFalse ähnelt.
        /// </summary>
        public static string PHIFunctionLibrary_PHITag_DisableBooleanFalse {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHITag_DisableBooleanFalse", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die DisableBooleanTrue ähnelt.
        /// </summary>
        public static string PHIFunctionLibrary_PHITag_DisableBooleanTrue {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHITag_DisableBooleanTrue", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die DisableDeviation ähnelt.
        /// </summary>
        public static string PHIFunctionLibrary_PHITag_DisableDeviation {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHITag_DisableDeviation", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die DisableFreeze ähnelt.
        /// </summary>
        public static string PHIFunctionLibrary_PHITag_DisableFreeze {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHITag_DisableFreeze", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die DisableHi ähnelt.
        /// </summary>
        public static string PHIFunctionLibrary_PHITag_DisableHi {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHITag_DisableHi", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die DisableHiHi ähnelt.
        /// </summary>
        public static string PHIFunctionLibrary_PHITag_DisableHiHi {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHITag_DisableHiHi", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die DisableLo ähnelt.
        /// </summary>
        public static string PHIFunctionLibrary_PHITag_DisableLo {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHITag_DisableLo", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die DisableLoLo ähnelt.
        /// </summary>
        public static string PHIFunctionLibrary_PHITag_DisableLoLo {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHITag_DisableLoLo", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die DisableWatchDog ähnelt.
        /// </summary>
        public static string PHIFunctionLibrary_PHITag_DisableWatchDog {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHITag_DisableWatchDog", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die DynamicLength ähnelt.
        /// </summary>
        public static string PHIFunctionLibrary_PHITag_DynamicLength {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHITag_DynamicLength", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die EnableBooleanFalse1 ähnelt.
        /// </summary>
        public static string PHIFunctionLibrary_PHITag_EnableBooleanFalse1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHITag_EnableBooleanFalse1", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die EnableBooleanFalse2 ähnelt.
        /// </summary>
        public static string PHIFunctionLibrary_PHITag_EnableBooleanFalse2 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHITag_EnableBooleanFalse2", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die EnableBooleanTrue1 ähnelt.
        /// </summary>
        public static string PHIFunctionLibrary_PHITag_EnableBooleanTrue1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHITag_EnableBooleanTrue1", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die EnableBooleanTrue2 ähnelt.
        /// </summary>
        public static string PHIFunctionLibrary_PHITag_EnableBooleanTrue2 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHITag_EnableBooleanTrue2", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die EnableDeviation1 ähnelt.
        /// </summary>
        public static string PHIFunctionLibrary_PHITag_EnableDeviation1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHITag_EnableDeviation1", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die EnableDeviation2 ähnelt.
        /// </summary>
        public static string PHIFunctionLibrary_PHITag_EnableDeviation2 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHITag_EnableDeviation2", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die EnableFreeze1 ähnelt.
        /// </summary>
        public static string PHIFunctionLibrary_PHITag_EnableFreeze1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHITag_EnableFreeze1", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die EnableFreeze2 ähnelt.
        /// </summary>
        public static string PHIFunctionLibrary_PHITag_EnableFreeze2 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHITag_EnableFreeze2", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die EnableHi1 ähnelt.
        /// </summary>
        public static string PHIFunctionLibrary_PHITag_EnableHi1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHITag_EnableHi1", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die EnableHi2 ähnelt.
        /// </summary>
        public static string PHIFunctionLibrary_PHITag_EnableHi2 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHITag_EnableHi2", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die EnableHiHi1 ähnelt.
        /// </summary>
        public static string PHIFunctionLibrary_PHITag_EnableHiHi1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHITag_EnableHiHi1", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die EnableHiHi2 ähnelt.
        /// </summary>
        public static string PHIFunctionLibrary_PHITag_EnableHiHi2 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHITag_EnableHiHi2", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die EnableLo1 ähnelt.
        /// </summary>
        public static string PHIFunctionLibrary_PHITag_EnableLo1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHITag_EnableLo1", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die EnableLo2 ähnelt.
        /// </summary>
        public static string PHIFunctionLibrary_PHITag_EnableLo2 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHITag_EnableLo2", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die EnableLoLo1 ähnelt.
        /// </summary>
        public static string PHIFunctionLibrary_PHITag_EnableLoLo1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHITag_EnableLoLo1", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die EnableLoLo2 ähnelt.
        /// </summary>
        public static string PHIFunctionLibrary_PHITag_EnableLoLo2 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHITag_EnableLoLo2", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die EnableWatchDog1 ähnelt.
        /// </summary>
        public static string PHIFunctionLibrary_PHITag_EnableWatchDog1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHITag_EnableWatchDog1", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die EnableWatchDog2 ähnelt.
        /// </summary>
        public static string PHIFunctionLibrary_PHITag_EnableWatchDog2 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHITag_EnableWatchDog2", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Filter ähnelt.
        /// </summary>
        public static string PHIFunctionLibrary_PHITag_Filter {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHITag_Filter", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Filter ähnelt.
        /// </summary>
        public static string PHIFunctionLibrary_PHITag_Filter1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHITag_Filter1", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Filter2 ähnelt.
        /// </summary>
        public static string PHIFunctionLibrary_PHITag_Filter2 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHITag_Filter2", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Filter3 ähnelt.
        /// </summary>
        public static string PHIFunctionLibrary_PHITag_Filter3 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHITag_Filter3", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die GetAlarmHistoryInfo ähnelt.
        /// </summary>
        public static string PHIFunctionLibrary_PHITag_GetAlarmHistoryInfo {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHITag_GetAlarmHistoryInfo", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die GetAlarmHistoryInfoDocumentsForTag ähnelt.
        /// </summary>
        public static string PHIFunctionLibrary_PHITag_GetAlarmHistoryInfoDocumentsForTag {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHITag_GetAlarmHistoryInfoDocumentsForTag", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die GetAlarmInfo ähnelt.
        /// </summary>
        public static string PHIFunctionLibrary_PHITag_GetAlarmInfo {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHITag_GetAlarmInfo", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die GetCommunicationInfo ähnelt.
        /// </summary>
        public static string PHIFunctionLibrary_PHITag_GetCommunicationInfo {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHITag_GetCommunicationInfo", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die GetHistoryInfo ähnelt.
        /// </summary>
        public static string PHIFunctionLibrary_PHITag_GetHistoryInfo {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHITag_GetHistoryInfo", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die GetHistoryInfoDocumentsForTag ähnelt.
        /// </summary>
        public static string PHIFunctionLibrary_PHITag_GetHistoryInfoDocumentsForTag {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHITag_GetHistoryInfoDocumentsForTag", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die GetListOfTags ähnelt.
        /// </summary>
        public static string PHIFunctionLibrary_PHITag_GetListOfTags {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHITag_GetListOfTags", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die GetSimulationInfo ähnelt.
        /// </summary>
        public static string PHIFunctionLibrary_PHITag_GetSimulationInfo {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHITag_GetSimulationInfo", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die GetTriggersInfo ähnelt.
        /// </summary>
        public static string PHIFunctionLibrary_PHITag_GetTriggersInfo {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHITag_GetTriggersInfo", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die GetTriggersInfoDocumentsForTag ähnelt.
        /// </summary>
        public static string PHIFunctionLibrary_PHITag_GetTriggersInfoDocumentsForTag {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHITag_GetTriggersInfoDocumentsForTag", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die GetValue ähnelt.
        /// </summary>
        public static string PHIFunctionLibrary_PHITag_GetValue {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHITag_GetValue", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die RemoveDynamicTag2 ähnelt.
        /// </summary>
        public static string PHIFunctionLibrary_PHITag_RemoveDynamicTag2 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHITag_RemoveDynamicTag2", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die RemoveTagCommunication ähnelt.
        /// </summary>
        public static string PHIFunctionLibrary_PHITag_RemoveTagCommunication {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHITag_RemoveTagCommunication", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die StartTagSimulation ähnelt.
        /// </summary>
        public static string PHIFunctionLibrary_PHITag_StartTagSimulation {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHITag_StartTagSimulation", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die StopTagSimulation ähnelt.
        /// </summary>
        public static string PHIFunctionLibrary_PHITag_StopTagSimulation {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHITag_StopTagSimulation", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die RemoveTagsFromGroup ähnelt.
        /// </summary>
        public static string PHIFunctionLibrary_RemoveTagsFromGroup {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_RemoveTagsFromGroup", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die RemoveTagsFromGroup1 ähnelt.
        /// </summary>
        public static string PHIFunctionLibrary_RemoveTagsFromGroup1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_RemoveTagsFromGroup1", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die SetEventProperties ähnelt.
        /// </summary>
        public static string PHIFunctionLibrary_SetEventProperties {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_SetEventProperties", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ShutdownWindows ähnelt.
        /// </summary>
        public static string PHIFunctionLibrary_ShutdownWindows {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_ShutdownWindows", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Sleep ähnelt.
        /// </summary>
        public static string PHIFunctionLibrary_Sleep {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_Sleep", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die OpenTagIntegration ähnelt.
        /// </summary>
        public static string PHIFunctionLibrary_DorvaRex_OpenTagIntegration {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_DorvaRex_OpenTagIntegration", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die CreateNotification ähnelt.
        /// </summary>
        public static string PHIFunctionLibrary_SVTag_CreateNotification {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_SVTag_CreateNotification", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die DeleteNotification ähnelt.
        /// </summary>
        public static string PHIFunctionLibrary_SVTag_DeleteNotification {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_SVTag_DeleteNotification", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die GetAlarmConfig ähnelt.
        /// </summary>
        public static string PHIFunctionLibrary_SVTag_GetAlarmConfig {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_SVTag_GetAlarmConfig", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die GetNotificationInfo ähnelt.
        /// </summary>
        public static string PHIFunctionLibrary_SVTag_GetNotificationInfo {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_SVTag_GetNotificationInfo", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die GetNotificationInfo1 ähnelt.
        /// </summary>
        public static string PHIFunctionLibrary_SVTag_GetNotificationInfo1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_SVTag_GetNotificationInfo1", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die GetSaveHist ähnelt.
        /// </summary>
        public static string PHIFunctionLibrary_SVTag_GetSaveHist {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_SVTag_GetSaveHist", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die SetAlarmConfig ähnelt.
        /// </summary>
        public static string PHIFunctionLibrary_SVTag_SetAlarmConfig {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_SVTag_SetAlarmConfig", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die SetSaveHist ähnelt.
        /// </summary>
        public static string PHIFunctionLibrary_SVTag_SetSaveHist {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_SVTag_SetSaveHist", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die GetBit1 ähnelt.
        /// </summary>
        public static string PHIFunctionLibrary_SVTags_GetBit1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_SVTags_GetBit1", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die GetBit2 ähnelt.
        /// </summary>
        public static string PHIFunctionLibrary_SVTags_GetBit2 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_SVTags_GetBit2", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die SetBit1 ähnelt.
        /// </summary>
        public static string PHIFunctionLibrary_SVTags_SetBit1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_SVTags_SetBit1", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die SetBit2 ähnelt.
        /// </summary>
        public static string PHIFunctionLibrary_SVTags_SetBit2 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_SVTags_SetBit2", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Function library ähnelt.
        /// </summary>
        public static string PHIFunctionLibraryEditor_Name {
            get {
                return ResourceManager.GetString("PHIFunctionLibraryEditor_Name", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die 
        ///
        ///The format name in the XML file is empty.
        ///
        ///Error in {0}, line {1}, column {2} ähnelt.
        /// </summary>
        public static string PHIReport_Error_ChangeFormat_EmptyFormat {
            get {
                return ResourceManager.GetString("PHIReport_Error_ChangeFormat_EmptyFormat", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die 
        ///
        ///The path to the report template file is empty.
        ///
        ///Error in {0}, line {1}, column {2} ähnelt.
        /// </summary>
        public static string PHIReport_Error_ChangeFormat_EmptyPath {
            get {
                return ResourceManager.GetString("PHIReport_Error_ChangeFormat_EmptyPath", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die 
        ///
        ///The format of the report can not be changed:
        ///
        ///{0}
        ///
        ///Error in {1}, line {2}, column {3} ähnelt.
        /// </summary>
        public static string PHIReport_Error_ChangeFormat_Exception {
            get {
                return ResourceManager.GetString("PHIReport_Error_ChangeFormat_Exception", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die 
        ///
        ///The following report template file is not available:
        ///
        ///{0}
        ///
        ///Error in {1}, line {2}, column {3} ähnelt.
        /// </summary>
        public static string PHIReport_Error_ChangeFormat_NotFound {
            get {
                return ResourceManager.GetString("PHIReport_Error_ChangeFormat_NotFound", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die 
        ///
        ///The format does not fit to the report:
        ///
        ///{0}
        ///
        ///Error in {1}, line {2}, column {3} ähnelt.
        /// </summary>
        public static string PHIReport_Error_ChangeFormat_WrongFormat {
            get {
                return ResourceManager.GetString("PHIReport_Error_ChangeFormat_WrongFormat", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die 
        ///
        ///The report template file {0} could not be opened:
        ///
        ///{1}
        ///
        ///Error in {2}, line {3}, column {4} ähnelt.
        /// </summary>
        public static string PHIReport_Error_Print_Exception {
            get {
                return ResourceManager.GetString("PHIReport_Error_Print_Exception", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die 
        ///
        ///The following report template file is not available:
        ///
        ///{0}
        ///
        ///Error in {1}, line {2}, column {3} ähnelt.
        /// </summary>
        public static string PHIReport_Error_Print_NotFound {
            get {
                return ResourceManager.GetString("PHIReport_Error_Print_NotFound", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Version {0} ähnelt.
        /// </summary>
        public static string PhiSuite_Version {
            get {
                return ResourceManager.GetString("PhiSuite_Version", eD54ywBtt6v);
            }
        }
        
        public static string PhiSuiteRights {
            get {
                return ResourceManager.GetString("PhiSuiteRights", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die The Ending Time is not value ähnelt.
        /// </summary>
        public static string PI_EndDate_InvalidDate {
            get {
                return ResourceManager.GetString("PI_EndDate_InvalidDate", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die An error is occured when loading Item. ähnelt.
        /// </summary>
        public static string PI_Error_Item {
            get {
                return ResourceManager.GetString("PI_Error_Item", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die An error is occurred when loading Server. ähnelt.
        /// </summary>
        public static string PI_Error_Server {
            get {
                return ResourceManager.GetString("PI_Error_Server", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die An error is occured when loading Blank Server. ähnelt.
        /// </summary>
        public static string PI_Error_Server_Blank {
            get {
                return ResourceManager.GetString("PI_Error_Server_Blank", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Connection Error ähnelt.
        /// </summary>
        public static string PI_ErrorConnection {
            get {
                return ResourceManager.GetString("PI_ErrorConnection", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Error ähnelt.
        /// </summary>
        public static string PI_MessageBoxError {
            get {
                return ResourceManager.GetString("PI_MessageBoxError", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die PI SDK is not installled. Please install PI SDK on your system and make sure the env variable PISDK is set correctly. ähnelt.
        /// </summary>
        public static string PI_NotInstalled {
            get {
                return ResourceManager.GetString("PI_NotInstalled", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die The Password ähnelt.
        /// </summary>
        public static string PI_Password {
            get {
                return ResourceManager.GetString("PI_Password", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die The Refresh Time (ms) ähnelt.
        /// </summary>
        public static string PI_RefreshTime {
            get {
                return ResourceManager.GetString("PI_RefreshTime", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die PI SDK is not installed. Please install the PI SDK 1.3.3.48 (or higher) on your PC and make sure the env variable PISDK is set correctly. ähnelt.
        /// </summary>
        public static string PI_SDK_NotInstalled {
            get {
                return ResourceManager.GetString("PI_SDK_NotInstalled", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die The Starting Time is not Valid ähnelt.
        /// </summary>
        public static string PI_StartDate_InvalidDate {
            get {
                return ResourceManager.GetString("PI_StartDate_InvalidDate", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die The User ähnelt.
        /// </summary>
        public static string PI_User {
            get {
                return ResourceManager.GetString("PI_User", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die PI ähnelt.
        /// </summary>
        public static string PIArchive {
            get {
                return ResourceManager.GetString("PIArchive", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die PI ähnelt.
        /// </summary>
        public static string PIEditor_Name {
            get {
                return ResourceManager.GetString("PIEditor_Name", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Abort ähnelt.
        /// </summary>
        public static string PISearchPoints_Abort {
            get {
                return ResourceManager.GetString("PISearchPoints_Abort", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Alarm ähnelt.
        /// </summary>
        public static string PISearchPoints_Alarm {
            get {
                return ResourceManager.GetString("PISearchPoints_Alarm", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die All connected servers ähnelt.
        /// </summary>
        public static string PISearchPoints_AllConnectedServers {
            get {
                return ResourceManager.GetString("PISearchPoints_AllConnectedServers", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Any float ähnelt.
        /// </summary>
        public static string PISearchPoints_AnyFloat {
            get {
                return ResourceManager.GetString("PISearchPoints_AnyFloat", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Any integer ähnelt.
        /// </summary>
        public static string PISearchPoints_AnyInteger {
            get {
                return ResourceManager.GetString("PISearchPoints_AnyInteger", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Base ähnelt.
        /// </summary>
        public static string PISearchPoints_Base {
            get {
                return ResourceManager.GetString("PISearchPoints_Base", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Blob ähnelt.
        /// </summary>
        public static string PISearchPoints_Blob {
            get {
                return ResourceManager.GetString("PISearchPoints_Blob", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Cancel ähnelt.
        /// </summary>
        public static string PISearchPoints_Cancel {
            get {
                return ResourceManager.GetString("PISearchPoints_Cancel", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Classic ähnelt.
        /// </summary>
        public static string PISearchPoints_Classic {
            get {
                return ResourceManager.GetString("PISearchPoints_Classic", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Connections ähnelt.
        /// </summary>
        public static string PISearchPoints_Connection {
            get {
                return ResourceManager.GetString("PISearchPoints_Connection", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Default Server ähnelt.
        /// </summary>
        public static string PISearchPoints_DefaultServer {
            get {
                return ResourceManager.GetString("PISearchPoints_DefaultServer", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Descriptor Like ähnelt.
        /// </summary>
        public static string PISearchPoints_Descriptor {
            get {
                return ResourceManager.GetString("PISearchPoints_Descriptor", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Descriptor ähnelt.
        /// </summary>
        public static string PISearchPoints_DG_Descriptor {
            get {
                return ResourceManager.GetString("PISearchPoints_DG_Descriptor", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Server ähnelt.
        /// </summary>
        public static string PISearchPoints_DG_Server {
            get {
                return ResourceManager.GetString("PISearchPoints_DG_Server", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Tag ähnelt.
        /// </summary>
        public static string PISearchPoints_DG_Tag {
            get {
                return ResourceManager.GetString("PISearchPoints_DG_Tag", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Digital ähnelt.
        /// </summary>
        public static string PISearchPoints_Digital {
            get {
                return ResourceManager.GetString("PISearchPoints_Digital", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Engineering Units Like ähnelt.
        /// </summary>
        public static string PISearchPoints_EngUnits {
            get {
                return ResourceManager.GetString("PISearchPoints_EngUnits", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die PI Server error that the function cannot be performed, attempt to search for points aborted ähnelt.
        /// </summary>
        public static string PISearchPoints_error {
            get {
                return ResourceManager.GetString("PISearchPoints_error", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Export ähnelt.
        /// </summary>
        public static string PISearchPoints_Export {
            get {
                return ResourceManager.GetString("PISearchPoints_Export", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Float16 ähnelt.
        /// </summary>
        public static string PISearchPoints_Float16 {
            get {
                return ResourceManager.GetString("PISearchPoints_Float16", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Float32 ähnelt.
        /// </summary>
        public static string PISearchPoints_Float32 {
            get {
                return ResourceManager.GetString("PISearchPoints_Float32", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Float64 ähnelt.
        /// </summary>
        public static string PISearchPoints_Float64 {
            get {
                return ResourceManager.GetString("PISearchPoints_Float64", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Import ähnelt.
        /// </summary>
        public static string PISearchPoints_Import {
            get {
                return ResourceManager.GetString("PISearchPoints_Import", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Integer16 ähnelt.
        /// </summary>
        public static string PISearchPoints_Integer16 {
            get {
                return ResourceManager.GetString("PISearchPoints_Integer16", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Integer32 ähnelt.
        /// </summary>
        public static string PISearchPoints_Integer32 {
            get {
                return ResourceManager.GetString("PISearchPoints_Integer32", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die OK ähnelt.
        /// </summary>
        public static string PISearchPoints_OK {
            get {
                return ResourceManager.GetString("PISearchPoints_OK", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Open ähnelt.
        /// </summary>
        public static string PISearchPoints_OpenPIPoints {
            get {
                return ResourceManager.GetString("PISearchPoints_OpenPIPoints", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Point Class ähnelt.
        /// </summary>
        public static string PISearchPoints_PointClass {
            get {
                return ResourceManager.GetString("PISearchPoints_PointClass", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Point Source ähnelt.
        /// </summary>
        public static string PISearchPoints_PointSource {
            get {
                return ResourceManager.GetString("PISearchPoints_PointSource", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Point Type ähnelt.
        /// </summary>
        public static string PISearchPoints_PointType {
            get {
                return ResourceManager.GetString("PISearchPoints_PointType", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Reset ähnelt.
        /// </summary>
        public static string PISearchPoints_Reset {
            get {
                return ResourceManager.GetString("PISearchPoints_Reset", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Save ähnelt.
        /// </summary>
        public static string PISearchPoints_SavePIPoints {
            get {
                return ResourceManager.GetString("PISearchPoints_SavePIPoints", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Search ähnelt.
        /// </summary>
        public static string PISearchPoints_Search {
            get {
                return ResourceManager.GetString("PISearchPoints_Search", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Select All ähnelt.
        /// </summary>
        public static string PISearchPoints_SelectAll {
            get {
                return ResourceManager.GetString("PISearchPoints_SelectAll", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Server ähnelt.
        /// </summary>
        public static string PISearchPoints_Server {
            get {
                return ResourceManager.GetString("PISearchPoints_Server", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die String ähnelt.
        /// </summary>
        public static string PISearchPoints_String {
            get {
                return ResourceManager.GetString("PISearchPoints_String", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Tag Mask ähnelt.
        /// </summary>
        public static string PISearchPoints_TagMask {
            get {
                return ResourceManager.GetString("PISearchPoints_TagMask", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Timestamp ähnelt.
        /// </summary>
        public static string PISearchPoints_Timestamp {
            get {
                return ResourceManager.GetString("PISearchPoints_Timestamp", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Search for Points ähnelt.
        /// </summary>
        public static string PISearchPoints_Title {
            get {
                return ResourceManager.GetString("PISearchPoints_Title", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Totalizer ähnelt.
        /// </summary>
        public static string PISearchPoints_Totalizer {
            get {
                return ResourceManager.GetString("PISearchPoints_Totalizer", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Confirm to delete the Server ? ähnelt.
        /// </summary>
        public static string PIServer_Confirm {
            get {
                return ResourceManager.GetString("PIServer_Confirm", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Connection Type ähnelt.
        /// </summary>
        public static string PIServer_ConnectionType {
            get {
                return ResourceManager.GetString("PIServer_ConnectionType", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die DefaultUser ähnelt.
        /// </summary>
        public static string PIServer_DefaultUserName {
            get {
                return ResourceManager.GetString("PIServer_DefaultUserName", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die IP Address ähnelt.
        /// </summary>
        public static string PIServer_NetworkNode {
            get {
                return ResourceManager.GetString("PIServer_NetworkNode", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die The server is not connected. ähnelt.
        /// </summary>
        public static string PIServer_NotConnected {
            get {
                return ResourceManager.GetString("PIServer_NotConnected", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die The Password ähnelt.
        /// </summary>
        public static string PIServer_Password {
            get {
                return ResourceManager.GetString("PIServer_Password", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Point ähnelt.
        /// </summary>
        public static string PIServer_PointError {
            get {
                return ResourceManager.GetString("PIServer_PointError", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die The Port ähnelt.
        /// </summary>
        public static string PIServer_PortNumber {
            get {
                return ResourceManager.GetString("PIServer_PortNumber", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die PI Snapshot Read ähnelt.
        /// </summary>
        public static string PISnapshotRead {
            get {
                return ResourceManager.GetString("PISnapshotRead", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die PI Write ähnelt.
        /// </summary>
        public static string PISnapshotWrite {
            get {
                return ResourceManager.GetString("PISnapshotWrite", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Error when Write Value ähnelt.
        /// </summary>
        public static string PISnapshotWriteError {
            get {
                return ResourceManager.GetString("PISnapshotWriteError", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die PI Summary ähnelt.
        /// </summary>
        public static string PISummary {
            get {
                return ResourceManager.GetString("PISummary", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Error when PI Summary ähnelt.
        /// </summary>
        public static string PISummaryError {
            get {
                return ResourceManager.GetString("PISummaryError", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Action ähnelt.
        /// </summary>
        public static string PIView_Action {
            get {
                return ResourceManager.GetString("PIView_Action", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Error when try to get server from ServersCollection ähnelt.
        /// </summary>
        public static string PIView_AddServerError {
            get {
                return ResourceManager.GetString("PIView_AddServerError", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Calculation Basis ähnelt.
        /// </summary>
        public static string PIView_CalculationBasis {
            get {
                return ResourceManager.GetString("PIView_CalculationBasis", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Clear ähnelt.
        /// </summary>
        public static string PIView_Clear {
            get {
                return ResourceManager.GetString("PIView_Clear", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die End Date ähnelt.
        /// </summary>
        public static string PIView_EndDate {
            get {
                return ResourceManager.GetString("PIView_EndDate", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Interval ähnelt.
        /// </summary>
        public static string PIView_Interval {
            get {
                return ResourceManager.GetString("PIView_Interval", eD54ywBtt6v);
            }
        }
    }
}
