namespace ConfigSuite.Internationalization {
    public partial class StringTable {
        
        public static string Warning_NotAuthorizedAcess {
            get {
                return ResourceManager.GetString("Warning_NotAuthorizedAcess", resourceCulture);
            }
        }
        
        public static string Warning_SaveAllDocuments {
            get {
                return ResourceManager.GetString("Warning_SaveAllDocuments", resourceCulture);
            }
        }
        
        public static string WatchDog {
            get {
                return ResourceManager.GetString("WatchDog", resourceCulture);
            }
        }
        
        public static string WatchDog_IsEnabled {
            get {
                return ResourceManager.GetString("WatchDog_IsEnabled", resourceCulture);
            }
        }
        
        public static string WatchDog_Message {
            get {
                return ResourceManager.GetString("WatchDog_Message", resourceCulture);
            }
        }
        
        public static string WatchDog_Priority {
            get {
                return ResourceManager.GetString("WatchDog_Priority", resourceCulture);
            }
        }
        
        public static string WatchDog_Time {
            get {
                return ResourceManager.GetString("WatchDog_Time", resourceCulture);
            }
        }
        
        public static string Web_User_Without_Permission {
            get {
                return ResourceManager.GetString("Web_User_Without_Permission", resourceCulture);
            }
        }
        
        public static string WebClose {
            get {
                return ResourceManager.GetString("WebClose", resourceCulture);
            }
        }
        
        public static string WebFunction_NotSupported {
            get {
                return ResourceManager.GetString("WebFunction_NotSupported", resourceCulture);
            }
        }
        
        public static string WebLogError {
            get {
                return ResourceManager.GetString("WebLogError", resourceCulture);
            }
        }
        
        public static string WebOpen {
            get {
                return ResourceManager.GetString("WebOpen", resourceCulture);
            }
        }
        
        public static string WebPath_FolderNonExist {
            get {
                return ResourceManager.GetString("WebPath_FolderNonExist", resourceCulture);
            }
        }
        
        public static string WebPath_FolderView {
            get {
                return ResourceManager.GetString("WebPath_FolderView", resourceCulture);
            }
        }
        
        public static string WebPort_Changed {
            get {
                return ResourceManager.GetString("WebPort_Changed", resourceCulture);
            }
        }
        
        public static string WebPort_PortAreadyInUse {
            get {
                return ResourceManager.GetString("WebPort_PortAreadyInUse", resourceCulture);
            }
        }
        
        public static string WebStarting {
            get {
                return ResourceManager.GetString("WebStarting", resourceCulture);
            }
        }
        
        public static string WebStopping {
            get {
                return ResourceManager.GetString("WebStopping", resourceCulture);
            }
        }
        
        public static string WhatsApp_ConfirmDelete {
            get {
                return ResourceManager.GetString("WhatsApp_ConfirmDelete", resourceCulture);
            }
        }
        
        public static string WhatsApp_PhoneNumber {
            get {
                return ResourceManager.GetString("WhatsApp_PhoneNumber", resourceCulture);
            }
        }
        
        public static string WhatsApp_TwilioAccountSID {
            get {
                return ResourceManager.GetString("WhatsApp_TwilioAccountSID", resourceCulture);
            }
        }
        
        public static string WhatsApp_TwilioAuthToken {
            get {
                return ResourceManager.GetString("WhatsApp_TwilioAuthToken", resourceCulture);
            }
        }
        
        public static string XmlFilesFilter {
            get {
                return ResourceManager.GetString("XmlFilesFilter", resourceCulture);
            }
        }
        
        public static string Yes {
            get {
                return ResourceManager.GetString("Yes", resourceCulture);
            }
        }
        
        public static string ZipProjectError {
            get {
                return ResourceManager.GetString("ZipProjectError", resourceCulture);
            }
        }
        
        public static string ZoomControler_FitToWindow {
            get {
                return ResourceManager.GetString("ZoomControler_FitToWindow", resourceCulture);
            }
        }
        
        public static string ZoomIn {
            get {
                return ResourceManager.GetString("ZoomIn", resourceCulture);
            }
        }
        
        public static string ZoomOut {
            get {
                return ResourceManager.GetString("ZoomOut", resourceCulture);
            }
        }
        
        public static string ZoomSelectLevel {
            get {
                return ResourceManager.GetString("ZoomSelectLevel", resourceCulture);
            }
        }
        
        private static StringTable s_instance;

        internal static bool IsInstanceMissing() {
            return s_instance == null;
        }
        
        internal static StringTable GetInstance() {
            return s_instance;
        }
    }
}
