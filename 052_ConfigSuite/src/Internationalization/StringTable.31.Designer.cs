namespace ConfigSuite.Internationalization {
    public partial class StringTable {
        
        public static string Warning_NotAuthorizedAcess {
            get {
                return ResourceManager.GetString("Warning_NotAuthorizedAcess", eD54ywBtt6v);
            }
        }
        
        public static string Warning_SaveAllDocuments {
            get {
                return ResourceManager.GetString("Warning_SaveAllDocuments", eD54ywBtt6v);
            }
        }
        
        public static string WatchDog {
            get {
                return ResourceManager.GetString("WatchDog", eD54ywBtt6v);
            }
        }
        
        public static string WatchDog_IsEnabled {
            get {
                return ResourceManager.GetString("WatchDog_IsEnabled", eD54ywBtt6v);
            }
        }
        
        public static string WatchDog_Message {
            get {
                return ResourceManager.GetString("WatchDog_Message", eD54ywBtt6v);
            }
        }
        
        public static string WatchDog_Priority {
            get {
                return ResourceManager.GetString("WatchDog_Priority", eD54ywBtt6v);
            }
        }
        
        public static string WatchDog_Time {
            get {
                return ResourceManager.GetString("WatchDog_Time", eD54ywBtt6v);
            }
        }
        
        public static string Web_User_Without_Permission {
            get {
                return ResourceManager.GetString("Web_User_Without_Permission", eD54ywBtt6v);
            }
        }
        
        public static string WebClose {
            get {
                return ResourceManager.GetString("WebClose", eD54ywBtt6v);
            }
        }
        
        public static string WebFunction_NotSupported {
            get {
                return ResourceManager.GetString("WebFunction_NotSupported", eD54ywBtt6v);
            }
        }
        
        public static string WebLogError {
            get {
                return ResourceManager.GetString("WebLogError", eD54ywBtt6v);
            }
        }
        
        public static string WebOpen {
            get {
                return ResourceManager.GetString("WebOpen", eD54ywBtt6v);
            }
        }
        
        public static string WebPath_FolderNonExist {
            get {
                return ResourceManager.GetString("WebPath_FolderNonExist", eD54ywBtt6v);
            }
        }
        
        public static string WebPath_FolderView {
            get {
                return ResourceManager.GetString("WebPath_FolderView", eD54ywBtt6v);
            }
        }
        
        public static string WebPort_Changed {
            get {
                return ResourceManager.GetString("WebPort_Changed", eD54ywBtt6v);
            }
        }
        
        public static string WebPort_PortAreadyInUse {
            get {
                return ResourceManager.GetString("WebPort_PortAreadyInUse", eD54ywBtt6v);
            }
        }
        
        public static string WebStarting {
            get {
                return ResourceManager.GetString("WebStarting", eD54ywBtt6v);
            }
        }
        
        public static string WebStopping {
            get {
                return ResourceManager.GetString("WebStopping", eD54ywBtt6v);
            }
        }
        
        public static string WhatsApp_ConfirmDelete {
            get {
                return ResourceManager.GetString("WhatsApp_ConfirmDelete", eD54ywBtt6v);
            }
        }
        
        public static string WhatsApp_PhoneNumber {
            get {
                return ResourceManager.GetString("WhatsApp_PhoneNumber", eD54ywBtt6v);
            }
        }
        
        public static string WhatsApp_TwilioAccountSID {
            get {
                return ResourceManager.GetString("WhatsApp_TwilioAccountSID", eD54ywBtt6v);
            }
        }
        
        public static string WhatsApp_TwilioAuthToken {
            get {
                return ResourceManager.GetString("WhatsApp_TwilioAuthToken", eD54ywBtt6v);
            }
        }
        
        public static string XmlFilesFilter {
            get {
                return ResourceManager.GetString("XmlFilesFilter", eD54ywBtt6v);
            }
        }
        
        public static string Yes {
            get {
                return ResourceManager.GetString("Yes", eD54ywBtt6v);
            }
        }
        
        public static string ZipProjectError {
            get {
                return ResourceManager.GetString("ZipProjectError", eD54ywBtt6v);
            }
        }
        
        public static string ZoomControler_FitToWindow {
            get {
                return ResourceManager.GetString("ZoomControler_FitToWindow", eD54ywBtt6v);
            }
        }
        
        public static string ZoomIn {
            get {
                return ResourceManager.GetString("ZoomIn", eD54ywBtt6v);
            }
        }
        
        public static string ZoomOut {
            get {
                return ResourceManager.GetString("ZoomOut", eD54ywBtt6v);
            }
        }
        
        public static string ZoomSelectLevel {
            get {
                return ResourceManager.GetString("ZoomSelectLevel", eD54ywBtt6v);
            }
        }
        
        private static StringTable I196Px4cK3beujG0XH4B;

        internal static bool IsInstanceMissing() {
            return I196Px4cK3beujG0XH4B == null;
        }
        
        internal static StringTable GetInstance() {
            return I196Px4cK3beujG0XH4B;
        }
    }
}
