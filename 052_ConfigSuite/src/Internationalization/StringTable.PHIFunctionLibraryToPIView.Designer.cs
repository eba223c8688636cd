namespace ConfigSuite.Internationalization {
    using System;
    
    
    public partial class StringTable {
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Trim(2) ähnelt.
        /// </summary>
        public static string PHIFunctionLibrary_PHIString_Trim2 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIString_Trim2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die TrimEnd ähnelt.
        /// </summary>
        public static string PHIFunctionLibrary_PHIString_TrimEnd {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIString_TrimEnd", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die TrimStart ähnelt.
        /// </summary>
        public static string PHIFunctionLibrary_PHIString_TrimStart {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIString_TrimStart", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die AddDynamicTag1 ähnelt.
        /// </summary>
        public static string PHIFunctionLibrary_PHITag_AddDynamicTag1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHITag_AddDynamicTag1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die AddDynamicTag2 ähnelt.
        /// </summary>
        public static string PHIFunctionLibrary_PHITag_AddDynamicTag2 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHITag_AddDynamicTag2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die AddDynamicTag3 ähnelt.
        /// </summary>
        public static string PHIFunctionLibrary_PHITag_AddDynamicTag3 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHITag_AddDynamicTag3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die AddDynamicTagUserFunction ähnelt.
        /// </summary>
        public static string PHIFunctionLibrary_PHITag_AddDynamicTagUserFunction {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHITag_AddDynamicTagUserFunction", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ChangeTagProperty1 ähnelt.
        /// </summary>
        public static string PHIFunctionLibrary_PHITag_ChangeTagProperty1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHITag_ChangeTagProperty1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ChangeTagProperty2 ähnelt.
        /// </summary>
        public static string PHIFunctionLibrary_PHITag_ChangeTagProperty2 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHITag_ChangeTagProperty2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ChangeTagPropertyUserFunction1 ähnelt.
        /// </summary>
        public static string PHIFunctionLibrary_PHITag_ChangeTagPropertyUserFunction1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHITag_ChangeTagPropertyUserFunction1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ChangeTagPropertyUserFunction2 ähnelt.
        /// </summary>
        public static string PHIFunctionLibrary_PHITag_ChangeTagPropertyUserFunction2 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHITag_ChangeTagPropertyUserFunction2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ClearDynamicTag ähnelt.
        /// </summary>
        public static string PHIFunctionLibrary_PHITag_ClearDynamicTag {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHITag_ClearDynamicTag", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Copy ähnelt.
        /// </summary>
        public static string PHIFunctionLibrary_PHITag_Copy {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHITag_Copy", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Copy2 ähnelt.
        /// </summary>
        public static string PHIFunctionLibrary_PHITag_Copy2 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHITag_Copy2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Create ähnelt.
        /// </summary>
        public static string PHIFunctionLibrary_PHITag_Create {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHITag_Create", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die CreateArray ähnelt.
        /// </summary>
        public static string PHIFunctionLibrary_PHITag_CreateArray {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHITag_CreateArray", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die CreateDynamicTag ähnelt.
        /// </summary>
        public static string PHIFunctionLibrary_PHITag_CreateDynamicTag {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHITag_CreateDynamicTag", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die CreateTag ähnelt.
        /// </summary>
        public static string PHIFunctionLibrary_PHITag_CreateTag {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHITag_CreateTag", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die DeleteTag ähnelt.
        /// </summary>
        public static string PHIFunctionLibrary_PHITag_DeleteTag {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHITag_DeleteTag", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die DisableBooleanFalse ähnelt.
        /// </summary>
        public static string PHIFunctionLibrary_PHITag_DisableBooleanFalse {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHITag_DisableBooleanFalse", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die DisableBooleanTrue ähnelt.
        /// </summary>
        public static string PHIFunctionLibrary_PHITag_DisableBooleanTrue {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHITag_DisableBooleanTrue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die DisableDeviation ähnelt.
        /// </summary>
        public static string PHIFunctionLibrary_PHITag_DisableDeviation {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHITag_DisableDeviation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die DisableFreeze ähnelt.
        /// </summary>
        public static string PHIFunctionLibrary_PHITag_DisableFreeze {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHITag_DisableFreeze", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die DisableHi ähnelt.
        /// </summary>
        public static string PHIFunctionLibrary_PHITag_DisableHi {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHITag_DisableHi", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die DisableHiHi ähnelt.
        /// </summary>
        public static string PHIFunctionLibrary_PHITag_DisableHiHi {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHITag_DisableHiHi", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die DisableLo ähnelt.
        /// </summary>
        public static string PHIFunctionLibrary_PHITag_DisableLo {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHITag_DisableLo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die DisableLoLo ähnelt.
        /// </summary>
        public static string PHIFunctionLibrary_PHITag_DisableLoLo {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHITag_DisableLoLo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die DisableWatchDog ähnelt.
        /// </summary>
        public static string PHIFunctionLibrary_PHITag_DisableWatchDog {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHITag_DisableWatchDog", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die DynamicLength ähnelt.
        /// </summary>
        public static string PHIFunctionLibrary_PHITag_DynamicLength {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHITag_DynamicLength", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die EnableBooleanFalse1 ähnelt.
        /// </summary>
        public static string PHIFunctionLibrary_PHITag_EnableBooleanFalse1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHITag_EnableBooleanFalse1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die EnableBooleanFalse2 ähnelt.
        /// </summary>
        public static string PHIFunctionLibrary_PHITag_EnableBooleanFalse2 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHITag_EnableBooleanFalse2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die EnableBooleanTrue1 ähnelt.
        /// </summary>
        public static string PHIFunctionLibrary_PHITag_EnableBooleanTrue1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHITag_EnableBooleanTrue1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die EnableBooleanTrue2 ähnelt.
        /// </summary>
        public static string PHIFunctionLibrary_PHITag_EnableBooleanTrue2 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHITag_EnableBooleanTrue2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die EnableDeviation1 ähnelt.
        /// </summary>
        public static string PHIFunctionLibrary_PHITag_EnableDeviation1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHITag_EnableDeviation1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die EnableDeviation2 ähnelt.
        /// </summary>
        public static string PHIFunctionLibrary_PHITag_EnableDeviation2 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHITag_EnableDeviation2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die EnableFreeze1 ähnelt.
        /// </summary>
        public static string PHIFunctionLibrary_PHITag_EnableFreeze1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHITag_EnableFreeze1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die EnableFreeze2 ähnelt.
        /// </summary>
        public static string PHIFunctionLibrary_PHITag_EnableFreeze2 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHITag_EnableFreeze2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die EnableHi1 ähnelt.
        /// </summary>
        public static string PHIFunctionLibrary_PHITag_EnableHi1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHITag_EnableHi1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die EnableHi2 ähnelt.
        /// </summary>
        public static string PHIFunctionLibrary_PHITag_EnableHi2 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHITag_EnableHi2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die EnableHiHi1 ähnelt.
        /// </summary>
        public static string PHIFunctionLibrary_PHITag_EnableHiHi1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHITag_EnableHiHi1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die EnableHiHi2 ähnelt.
        /// </summary>
        public static string PHIFunctionLibrary_PHITag_EnableHiHi2 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHITag_EnableHiHi2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die EnableLo1 ähnelt.
        /// </summary>
        public static string PHIFunctionLibrary_PHITag_EnableLo1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHITag_EnableLo1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die EnableLo2 ähnelt.
        /// </summary>
        public static string PHIFunctionLibrary_PHITag_EnableLo2 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHITag_EnableLo2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die EnableLoLo1 ähnelt.
        /// </summary>
        public static string PHIFunctionLibrary_PHITag_EnableLoLo1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHITag_EnableLoLo1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die EnableLoLo2 ähnelt.
        /// </summary>
        public static string PHIFunctionLibrary_PHITag_EnableLoLo2 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHITag_EnableLoLo2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die EnableWatchDog1 ähnelt.
        /// </summary>
        public static string PHIFunctionLibrary_PHITag_EnableWatchDog1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHITag_EnableWatchDog1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die EnableWatchDog2 ähnelt.
        /// </summary>
        public static string PHIFunctionLibrary_PHITag_EnableWatchDog2 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHITag_EnableWatchDog2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Filter ähnelt.
        /// </summary>
        public static string PHIFunctionLibrary_PHITag_Filter {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHITag_Filter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Filter ähnelt.
        /// </summary>
        public static string PHIFunctionLibrary_PHITag_Filter1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHITag_Filter1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Filter2 ähnelt.
        /// </summary>
        public static string PHIFunctionLibrary_PHITag_Filter2 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHITag_Filter2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Filter3 ähnelt.
        /// </summary>
        public static string PHIFunctionLibrary_PHITag_Filter3 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHITag_Filter3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die GetAlarmHistoryInfo ähnelt.
        /// </summary>
        public static string PHIFunctionLibrary_PHITag_GetAlarmHistoryInfo {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHITag_GetAlarmHistoryInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die GetAlarmHistoryInfoDocumentsForTag ähnelt.
        /// </summary>
        public static string PHIFunctionLibrary_PHITag_GetAlarmHistoryInfoDocumentsForTag {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHITag_GetAlarmHistoryInfoDocumentsForTag", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die GetAlarmInfo ähnelt.
        /// </summary>
        public static string PHIFunctionLibrary_PHITag_GetAlarmInfo {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHITag_GetAlarmInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die GetCommunicationInfo ähnelt.
        /// </summary>
        public static string PHIFunctionLibrary_PHITag_GetCommunicationInfo {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHITag_GetCommunicationInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die GetHistoryInfo ähnelt.
        /// </summary>
        public static string PHIFunctionLibrary_PHITag_GetHistoryInfo {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHITag_GetHistoryInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die GetHistoryInfoDocumentsForTag ähnelt.
        /// </summary>
        public static string PHIFunctionLibrary_PHITag_GetHistoryInfoDocumentsForTag {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHITag_GetHistoryInfoDocumentsForTag", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die GetListOfTags ähnelt.
        /// </summary>
        public static string PHIFunctionLibrary_PHITag_GetListOfTags {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHITag_GetListOfTags", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die GetSimulationInfo ähnelt.
        /// </summary>
        public static string PHIFunctionLibrary_PHITag_GetSimulationInfo {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHITag_GetSimulationInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die GetTriggersInfo ähnelt.
        /// </summary>
        public static string PHIFunctionLibrary_PHITag_GetTriggersInfo {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHITag_GetTriggersInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die GetTriggersInfoDocumentsForTag ähnelt.
        /// </summary>
        public static string PHIFunctionLibrary_PHITag_GetTriggersInfoDocumentsForTag {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHITag_GetTriggersInfoDocumentsForTag", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die GetValue ähnelt.
        /// </summary>
        public static string PHIFunctionLibrary_PHITag_GetValue {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHITag_GetValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die RemoveDynamicTag2 ähnelt.
        /// </summary>
        public static string PHIFunctionLibrary_PHITag_RemoveDynamicTag2 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHITag_RemoveDynamicTag2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die RemoveTagCommunication ähnelt.
        /// </summary>
        public static string PHIFunctionLibrary_PHITag_RemoveTagCommunication {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHITag_RemoveTagCommunication", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die StartTagSimulation ähnelt.
        /// </summary>
        public static string PHIFunctionLibrary_PHITag_StartTagSimulation {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHITag_StartTagSimulation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die StopTagSimulation ähnelt.
        /// </summary>
        public static string PHIFunctionLibrary_PHITag_StopTagSimulation {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHITag_StopTagSimulation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die RemoveTagsFromGroup ähnelt.
        /// </summary>
        public static string PHIFunctionLibrary_RemoveTagsFromGroup {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_RemoveTagsFromGroup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die RemoveTagsFromGroup1 ähnelt.
        /// </summary>
        public static string PHIFunctionLibrary_RemoveTagsFromGroup1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_RemoveTagsFromGroup1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die SetEventProperties ähnelt.
        /// </summary>
        public static string PHIFunctionLibrary_SetEventProperties {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_SetEventProperties", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ShutdownWindows ähnelt.
        /// </summary>
        public static string PHIFunctionLibrary_ShutdownWindows {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_ShutdownWindows", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Sleep ähnelt.
        /// </summary>
        public static string PHIFunctionLibrary_Sleep {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_Sleep", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die OpenTagIntegration ähnelt.
        /// </summary>
        public static string PHIFunctionLibrary_DorvaRex_OpenTagIntegration {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_DorvaRex_OpenTagIntegration", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die CreateNotification ähnelt.
        /// </summary>
        public static string PHIFunctionLibrary_SVTag_CreateNotification {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_SVTag_CreateNotification", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die DeleteNotification ähnelt.
        /// </summary>
        public static string PHIFunctionLibrary_SVTag_DeleteNotification {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_SVTag_DeleteNotification", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die GetAlarmConfig ähnelt.
        /// </summary>
        public static string PHIFunctionLibrary_SVTag_GetAlarmConfig {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_SVTag_GetAlarmConfig", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die GetNotificationInfo ähnelt.
        /// </summary>
        public static string PHIFunctionLibrary_SVTag_GetNotificationInfo {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_SVTag_GetNotificationInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die GetNotificationInfo1 ähnelt.
        /// </summary>
        public static string PHIFunctionLibrary_SVTag_GetNotificationInfo1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_SVTag_GetNotificationInfo1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die GetSaveHist ähnelt.
        /// </summary>
        public static string PHIFunctionLibrary_SVTag_GetSaveHist {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_SVTag_GetSaveHist", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die SetAlarmConfig ähnelt.
        /// </summary>
        public static string PHIFunctionLibrary_SVTag_SetAlarmConfig {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_SVTag_SetAlarmConfig", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die SetSaveHist ähnelt.
        /// </summary>
        public static string PHIFunctionLibrary_SVTag_SetSaveHist {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_SVTag_SetSaveHist", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die GetBit1 ähnelt.
        /// </summary>
        public static string PHIFunctionLibrary_SVTags_GetBit1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_SVTags_GetBit1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die GetBit2 ähnelt.
        /// </summary>
        public static string PHIFunctionLibrary_SVTags_GetBit2 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_SVTags_GetBit2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die SetBit1 ähnelt.
        /// </summary>
        public static string PHIFunctionLibrary_SVTags_SetBit1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_SVTags_SetBit1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die SetBit2 ähnelt.
        /// </summary>
        public static string PHIFunctionLibrary_SVTags_SetBit2 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_SVTags_SetBit2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Function library ähnelt.
        /// </summary>
        public static string PHIFunctionLibraryEditor_Name {
            get {
                return ResourceManager.GetString("PHIFunctionLibraryEditor_Name", resourceCulture);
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
                return ResourceManager.GetString("PHIReport_Error_ChangeFormat_EmptyFormat", resourceCulture);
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
                return ResourceManager.GetString("PHIReport_Error_ChangeFormat_EmptyPath", resourceCulture);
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
                return ResourceManager.GetString("PHIReport_Error_ChangeFormat_Exception", resourceCulture);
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
                return ResourceManager.GetString("PHIReport_Error_ChangeFormat_NotFound", resourceCulture);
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
                return ResourceManager.GetString("PHIReport_Error_ChangeFormat_WrongFormat", resourceCulture);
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
                return ResourceManager.GetString("PHIReport_Error_Print_Exception", resourceCulture);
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
                return ResourceManager.GetString("PHIReport_Error_Print_NotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Version {0} ähnelt.
        /// </summary>
        public static string PhiSuite_Version {
            get {
                return ResourceManager.GetString("PhiSuite_Version", resourceCulture);
            }
        }
        
        public static string PhiSuiteRights {
            get {
                return ResourceManager.GetString("PhiSuiteRights", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die The Ending Time is not value ähnelt.
        /// </summary>
        public static string PI_EndDate_InvalidDate {
            get {
                return ResourceManager.GetString("PI_EndDate_InvalidDate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die An error is occured when loading Item. ähnelt.
        /// </summary>
        public static string PI_Error_Item {
            get {
                return ResourceManager.GetString("PI_Error_Item", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die An error is occurred when loading Server. ähnelt.
        /// </summary>
        public static string PI_Error_Server {
            get {
                return ResourceManager.GetString("PI_Error_Server", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die An error is occured when loading Blank Server. ähnelt.
        /// </summary>
        public static string PI_Error_Server_Blank {
            get {
                return ResourceManager.GetString("PI_Error_Server_Blank", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Connection Error ähnelt.
        /// </summary>
        public static string PI_ErrorConnection {
            get {
                return ResourceManager.GetString("PI_ErrorConnection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Error ähnelt.
        /// </summary>
        public static string PI_MessageBoxError {
            get {
                return ResourceManager.GetString("PI_MessageBoxError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die PI SDK is not installled. Please install PI SDK on your system and make sure the env variable PISDK is set correctly. ähnelt.
        /// </summary>
        public static string PI_NotInstalled {
            get {
                return ResourceManager.GetString("PI_NotInstalled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die The Password ähnelt.
        /// </summary>
        public static string PI_Password {
            get {
                return ResourceManager.GetString("PI_Password", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die The Refresh Time (ms) ähnelt.
        /// </summary>
        public static string PI_RefreshTime {
            get {
                return ResourceManager.GetString("PI_RefreshTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die PI SDK is not installed. Please install the PI SDK 1.3.3.48 (or higher) on your PC and make sure the env variable PISDK is set correctly. ähnelt.
        /// </summary>
        public static string PI_SDK_NotInstalled {
            get {
                return ResourceManager.GetString("PI_SDK_NotInstalled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die The Starting Time is not Valid ähnelt.
        /// </summary>
        public static string PI_StartDate_InvalidDate {
            get {
                return ResourceManager.GetString("PI_StartDate_InvalidDate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die The User ähnelt.
        /// </summary>
        public static string PI_User {
            get {
                return ResourceManager.GetString("PI_User", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die PI ähnelt.
        /// </summary>
        public static string PIArchive {
            get {
                return ResourceManager.GetString("PIArchive", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die PI ähnelt.
        /// </summary>
        public static string PIEditor_Name {
            get {
                return ResourceManager.GetString("PIEditor_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Abort ähnelt.
        /// </summary>
        public static string PISearchPoints_Abort {
            get {
                return ResourceManager.GetString("PISearchPoints_Abort", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Alarm ähnelt.
        /// </summary>
        public static string PISearchPoints_Alarm {
            get {
                return ResourceManager.GetString("PISearchPoints_Alarm", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die All connected servers ähnelt.
        /// </summary>
        public static string PISearchPoints_AllConnectedServers {
            get {
                return ResourceManager.GetString("PISearchPoints_AllConnectedServers", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Any float ähnelt.
        /// </summary>
        public static string PISearchPoints_AnyFloat {
            get {
                return ResourceManager.GetString("PISearchPoints_AnyFloat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Any integer ähnelt.
        /// </summary>
        public static string PISearchPoints_AnyInteger {
            get {
                return ResourceManager.GetString("PISearchPoints_AnyInteger", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Base ähnelt.
        /// </summary>
        public static string PISearchPoints_Base {
            get {
                return ResourceManager.GetString("PISearchPoints_Base", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Blob ähnelt.
        /// </summary>
        public static string PISearchPoints_Blob {
            get {
                return ResourceManager.GetString("PISearchPoints_Blob", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Cancel ähnelt.
        /// </summary>
        public static string PISearchPoints_Cancel {
            get {
                return ResourceManager.GetString("PISearchPoints_Cancel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Classic ähnelt.
        /// </summary>
        public static string PISearchPoints_Classic {
            get {
                return ResourceManager.GetString("PISearchPoints_Classic", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Connections ähnelt.
        /// </summary>
        public static string PISearchPoints_Connection {
            get {
                return ResourceManager.GetString("PISearchPoints_Connection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Default Server ähnelt.
        /// </summary>
        public static string PISearchPoints_DefaultServer {
            get {
                return ResourceManager.GetString("PISearchPoints_DefaultServer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Descriptor Like ähnelt.
        /// </summary>
        public static string PISearchPoints_Descriptor {
            get {
                return ResourceManager.GetString("PISearchPoints_Descriptor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Descriptor ähnelt.
        /// </summary>
        public static string PISearchPoints_DG_Descriptor {
            get {
                return ResourceManager.GetString("PISearchPoints_DG_Descriptor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Server ähnelt.
        /// </summary>
        public static string PISearchPoints_DG_Server {
            get {
                return ResourceManager.GetString("PISearchPoints_DG_Server", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Tag ähnelt.
        /// </summary>
        public static string PISearchPoints_DG_Tag {
            get {
                return ResourceManager.GetString("PISearchPoints_DG_Tag", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Digital ähnelt.
        /// </summary>
        public static string PISearchPoints_Digital {
            get {
                return ResourceManager.GetString("PISearchPoints_Digital", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Engineering Units Like ähnelt.
        /// </summary>
        public static string PISearchPoints_EngUnits {
            get {
                return ResourceManager.GetString("PISearchPoints_EngUnits", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die PI Server error that the function cannot be performed, attempt to search for points aborted ähnelt.
        /// </summary>
        public static string PISearchPoints_error {
            get {
                return ResourceManager.GetString("PISearchPoints_error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Export ähnelt.
        /// </summary>
        public static string PISearchPoints_Export {
            get {
                return ResourceManager.GetString("PISearchPoints_Export", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Float16 ähnelt.
        /// </summary>
        public static string PISearchPoints_Float16 {
            get {
                return ResourceManager.GetString("PISearchPoints_Float16", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Float32 ähnelt.
        /// </summary>
        public static string PISearchPoints_Float32 {
            get {
                return ResourceManager.GetString("PISearchPoints_Float32", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Float64 ähnelt.
        /// </summary>
        public static string PISearchPoints_Float64 {
            get {
                return ResourceManager.GetString("PISearchPoints_Float64", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Import ähnelt.
        /// </summary>
        public static string PISearchPoints_Import {
            get {
                return ResourceManager.GetString("PISearchPoints_Import", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Integer16 ähnelt.
        /// </summary>
        public static string PISearchPoints_Integer16 {
            get {
                return ResourceManager.GetString("PISearchPoints_Integer16", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Integer32 ähnelt.
        /// </summary>
        public static string PISearchPoints_Integer32 {
            get {
                return ResourceManager.GetString("PISearchPoints_Integer32", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die OK ähnelt.
        /// </summary>
        public static string PISearchPoints_OK {
            get {
                return ResourceManager.GetString("PISearchPoints_OK", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Open ähnelt.
        /// </summary>
        public static string PISearchPoints_OpenPIPoints {
            get {
                return ResourceManager.GetString("PISearchPoints_OpenPIPoints", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Point Class ähnelt.
        /// </summary>
        public static string PISearchPoints_PointClass {
            get {
                return ResourceManager.GetString("PISearchPoints_PointClass", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Point Source ähnelt.
        /// </summary>
        public static string PISearchPoints_PointSource {
            get {
                return ResourceManager.GetString("PISearchPoints_PointSource", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Point Type ähnelt.
        /// </summary>
        public static string PISearchPoints_PointType {
            get {
                return ResourceManager.GetString("PISearchPoints_PointType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Reset ähnelt.
        /// </summary>
        public static string PISearchPoints_Reset {
            get {
                return ResourceManager.GetString("PISearchPoints_Reset", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Save ähnelt.
        /// </summary>
        public static string PISearchPoints_SavePIPoints {
            get {
                return ResourceManager.GetString("PISearchPoints_SavePIPoints", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Search ähnelt.
        /// </summary>
        public static string PISearchPoints_Search {
            get {
                return ResourceManager.GetString("PISearchPoints_Search", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Select All ähnelt.
        /// </summary>
        public static string PISearchPoints_SelectAll {
            get {
                return ResourceManager.GetString("PISearchPoints_SelectAll", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Server ähnelt.
        /// </summary>
        public static string PISearchPoints_Server {
            get {
                return ResourceManager.GetString("PISearchPoints_Server", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die String ähnelt.
        /// </summary>
        public static string PISearchPoints_String {
            get {
                return ResourceManager.GetString("PISearchPoints_String", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Tag Mask ähnelt.
        /// </summary>
        public static string PISearchPoints_TagMask {
            get {
                return ResourceManager.GetString("PISearchPoints_TagMask", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Timestamp ähnelt.
        /// </summary>
        public static string PISearchPoints_Timestamp {
            get {
                return ResourceManager.GetString("PISearchPoints_Timestamp", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Search for Points ähnelt.
        /// </summary>
        public static string PISearchPoints_Title {
            get {
                return ResourceManager.GetString("PISearchPoints_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Totalizer ähnelt.
        /// </summary>
        public static string PISearchPoints_Totalizer {
            get {
                return ResourceManager.GetString("PISearchPoints_Totalizer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Confirm to delete the Server ? ähnelt.
        /// </summary>
        public static string PIServer_Confirm {
            get {
                return ResourceManager.GetString("PIServer_Confirm", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Connection Type ähnelt.
        /// </summary>
        public static string PIServer_ConnectionType {
            get {
                return ResourceManager.GetString("PIServer_ConnectionType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die DefaultUser ähnelt.
        /// </summary>
        public static string PIServer_DefaultUserName {
            get {
                return ResourceManager.GetString("PIServer_DefaultUserName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die IP Address ähnelt.
        /// </summary>
        public static string PIServer_NetworkNode {
            get {
                return ResourceManager.GetString("PIServer_NetworkNode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die The server is not connected. ähnelt.
        /// </summary>
        public static string PIServer_NotConnected {
            get {
                return ResourceManager.GetString("PIServer_NotConnected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die The Password ähnelt.
        /// </summary>
        public static string PIServer_Password {
            get {
                return ResourceManager.GetString("PIServer_Password", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Point ähnelt.
        /// </summary>
        public static string PIServer_PointError {
            get {
                return ResourceManager.GetString("PIServer_PointError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die The Port ähnelt.
        /// </summary>
        public static string PIServer_PortNumber {
            get {
                return ResourceManager.GetString("PIServer_PortNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die PI Snapshot Read ähnelt.
        /// </summary>
        public static string PISnapshotRead {
            get {
                return ResourceManager.GetString("PISnapshotRead", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die PI Write ähnelt.
        /// </summary>
        public static string PISnapshotWrite {
            get {
                return ResourceManager.GetString("PISnapshotWrite", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Error when Write Value ähnelt.
        /// </summary>
        public static string PISnapshotWriteError {
            get {
                return ResourceManager.GetString("PISnapshotWriteError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die PI Summary ähnelt.
        /// </summary>
        public static string PISummary {
            get {
                return ResourceManager.GetString("PISummary", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Error when PI Summary ähnelt.
        /// </summary>
        public static string PISummaryError {
            get {
                return ResourceManager.GetString("PISummaryError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Action ähnelt.
        /// </summary>
        public static string PIView_Action {
            get {
                return ResourceManager.GetString("PIView_Action", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Error when try to get server from ServersCollection ähnelt.
        /// </summary>
        public static string PIView_AddServerError {
            get {
                return ResourceManager.GetString("PIView_AddServerError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Calculation Basis ähnelt.
        /// </summary>
        public static string PIView_CalculationBasis {
            get {
                return ResourceManager.GetString("PIView_CalculationBasis", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Clear ähnelt.
        /// </summary>
        public static string PIView_Clear {
            get {
                return ResourceManager.GetString("PIView_Clear", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die End Date ähnelt.
        /// </summary>
        public static string PIView_EndDate {
            get {
                return ResourceManager.GetString("PIView_EndDate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Interval ähnelt.
        /// </summary>
        public static string PIView_Interval {
            get {
                return ResourceManager.GetString("PIView_Interval", resourceCulture);
            }
        }
    }
}
