namespace ConfigSuite.Internationalization {
    public partial class StringTable {
        
        public static string PHIFunctionLibrary_PHIFile_DeleteDirectory3 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIFile_DeleteDirectory3", eD54ywBtt6v);
            }
        }
        
        public static string PHIFunctionLibrary_PHIFile_DeleteDirectory4 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIFile_DeleteDirectory4", eD54ywBtt6v);
            }
        }
        
        public static string PHIFunctionLibrary_PHIFile_DirectoryExists {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIFile_DirectoryExists", eD54ywBtt6v);
            }
        }
        
        public static string PHIFunctionLibrary_PHIFile_EnumerateDirectories {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIFile_EnumerateDirectories", eD54ywBtt6v);
            }
        }
        
        public static string PHIFunctionLibrary_PHIFile_EnumerateFiles {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIFile_EnumerateFiles", eD54ywBtt6v);
            }
        }
        
        public static string PHIFunctionLibrary_PHIFile_fileExists1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIFile_fileExists1", eD54ywBtt6v);
            }
        }
        
        public static string PHIFunctionLibrary_PHIFile_GetDirectories {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIFile_GetDirectories", eD54ywBtt6v);
            }
        }
        
        public static string PHIFunctionLibrary_PHIFile_GetDirectoryRoot {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIFile_GetDirectoryRoot", eD54ywBtt6v);
            }
        }
        
        public static string PHIFunctionLibrary_PHIFile_GetFileName {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIFile_GetFileName", eD54ywBtt6v);
            }
        }
        
        public static string PHIFunctionLibrary_PHIFile_GetFileNameWithoutExtension {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIFile_GetFileNameWithoutExtension", eD54ywBtt6v);
            }
        }
        
        public static string PHIFunctionLibrary_PHIFile_GetFiles {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIFile_GetFiles", eD54ywBtt6v);
            }
        }
        
        public static string PHIFunctionLibrary_PHIFile_linecount1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIFile_linecount1", eD54ywBtt6v);
            }
        }
        
        public static string PHIFunctionLibrary_PHIFile_Move1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIFile_Move1", eD54ywBtt6v);
            }
        }
        
        public static string PHIFunctionLibrary_PHIFile_Move2 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIFile_Move2", eD54ywBtt6v);
            }
        }
        
        public static string PHIFunctionLibrary_PHIFile_Move3 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIFile_Move3", eD54ywBtt6v);
            }
        }
        
        public static string PHIFunctionLibrary_PHIFile_MoveDirectory {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIFile_MoveDirectory", eD54ywBtt6v);
            }
        }
        
        public static string PHIFunctionLibrary_PHIFile_open1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIFile_open1", eD54ywBtt6v);
            }
        }
        
        public static string PHIFunctionLibrary_PHIFile_readbuffer1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIFile_readbuffer1", eD54ywBtt6v);
            }
        }
        
        public static string PHIFunctionLibrary_PHIFile_readline1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIFile_readline1", eD54ywBtt6v);
            }
        }
        
        public static string PHIFunctionLibrary_PHIFile_write1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIFile_write1", eD54ywBtt6v);
            }
        }
        
        public static string PHIFunctionLibrary_PHIFile_writeLine1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIFile_writeLine1", eD54ywBtt6v);
            }
        }
        
        public static string PHIFunctionLibrary_PHIFindFile {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIFindFile", eD54ywBtt6v);
            }
        }
        
        public static string PHIFunctionLibrary_PHIGraphics_SaveAllGraphicsAsHTML {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIGraphics_SaveAllGraphicsAsHTML", eD54ywBtt6v);
            }
        }
        
        public static string PHIFunctionLibrary_PHIGraphics_SaveAllTemplatesAsHTML {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIGraphics_SaveAllTemplatesAsHTML", eD54ywBtt6v);
            }
        }
        
        public static string PHIFunctionLibrary_PHIGraphics_SaveGraphicAsHTML {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIGraphics_SaveGraphicAsHTML", eD54ywBtt6v);
            }
        }
        
        public static string PHIFunctionLibrary_PHIGraphics_SaveTemplateAsHTML {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIGraphics_SaveTemplateAsHTML", eD54ywBtt6v);
            }
        }
        
        public static string PHIFunctionLibrary_PHIHistory_AddSaveMode {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIHistory_AddSaveMode", eD54ywBtt6v);
            }
        }
        
        public static string PHIFunctionLibrary_PHIHistory_AppendTags {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIHistory_AppendTags", eD54ywBtt6v);
            }
        }
        
        public static string PHIFunctionLibrary_PHIHistory_AppendTags1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIHistory_AppendTags1", eD54ywBtt6v);
            }
        }
        
        public static string PHIFunctionLibrary_PHIHistory_ChangeSettings {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIHistory_ChangeSettings", eD54ywBtt6v);
            }
        }
        
        public static string PHIFunctionLibrary_PHIHistory_ChangeType {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIHistory_ChangeType", eD54ywBtt6v);
            }
        }
        
        public static string PHIFunctionLibrary_PHIHistory_Create {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIHistory_Create", eD54ywBtt6v);
            }
        }
        
        public static string PHIFunctionLibrary_PHIHistory_Create1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIHistory_Create1", eD54ywBtt6v);
            }
        }
        
        public static string PHIFunctionLibrary_PHIHistory_Delete {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIHistory_Delete", eD54ywBtt6v);
            }
        }
        
        public static string PHIFunctionLibrary_PHIHistory_LoadHistoryToTag1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIHistory_LoadHistoryToTag1", eD54ywBtt6v);
            }
        }
        
        public static string PHIFunctionLibrary_PHIHistory_LoadHistoryToTag1_DateError {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIHistory_LoadHistoryToTag1_DateError", eD54ywBtt6v);
            }
        }
        
        public static string PHIFunctionLibrary_PHIHistory_LoadHistoryToTag1_ParamError {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIHistory_LoadHistoryToTag1_ParamError", eD54ywBtt6v);
            }
        }
        
        public static string PHIFunctionLibrary_PHIHistory_LoadHistoryToTag1_TagError {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIHistory_LoadHistoryToTag1_TagError", eD54ywBtt6v);
            }
        }
        
        public static string PHIFunctionLibrary_PHIHistory_LoadHistoryToTag1_TagTypeError {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIHistory_LoadHistoryToTag1_TagTypeError", eD54ywBtt6v);
            }
        }
        
        public static string PHIFunctionLibrary_PHIHistory_LoadHistoryToTag1_ValuesError {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIHistory_LoadHistoryToTag1_ValuesError", eD54ywBtt6v);
            }
        }
        
        public static string PHIFunctionLibrary_PHIHistory_RemoveSaveMode {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIHistory_RemoveSaveMode", eD54ywBtt6v);
            }
        }
        
        public static string PHIFunctionLibrary_PHIHistory_RemoveTags {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIHistory_RemoveTags", eD54ywBtt6v);
            }
        }
        
        public static string PHIFunctionLibrary_PHIHistory_RemoveTags1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIHistory_RemoveTags1", eD54ywBtt6v);
            }
        }
        
        public static string PHIFunctionLibrary_PHIHistory_UpdateTagsDeadband {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIHistory_UpdateTagsDeadband", eD54ywBtt6v);
            }
        }
        
        public static string PHIFunctionLibrary_PHIHistory_UpdateTagsDeadband1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIHistory_UpdateTagsDeadband1", eD54ywBtt6v);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_Abs {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_Abs", eD54ywBtt6v);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_Abs1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_Abs1", eD54ywBtt6v);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_Abs2 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_Abs2", eD54ywBtt6v);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_Abs3 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_Abs3", eD54ywBtt6v);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_Abs4 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_Abs4", eD54ywBtt6v);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_Abs5 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_Abs5", eD54ywBtt6v);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_Abs6 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_Abs6", eD54ywBtt6v);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_Acos {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_Acos", eD54ywBtt6v);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_Asin {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_Asin", eD54ywBtt6v);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_Atan {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_Atan", eD54ywBtt6v);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_Atan2 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_Atan2", eD54ywBtt6v);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_BigMul {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_BigMul", eD54ywBtt6v);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_Ceiling {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_Ceiling", eD54ywBtt6v);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_Ceiling1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_Ceiling1", eD54ywBtt6v);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_CircleArea {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_CircleArea", eD54ywBtt6v);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_CircleSectorArea {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_CircleSectorArea", eD54ywBtt6v);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_ConvertMatrixToTag {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_ConvertMatrixToTag", eD54ywBtt6v);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_ConvertTagToBandMatrix {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_ConvertTagToBandMatrix", eD54ywBtt6v);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_ConvertTagToMatrix {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_ConvertTagToMatrix", eD54ywBtt6v);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_ConvertTagToSymmetricBandMatrix {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_ConvertTagToSymmetricBandMatrix", eD54ywBtt6v);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_ConvertTagToSymmetricMatrix {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_ConvertTagToSymmetricMatrix", eD54ywBtt6v);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_ConvertTagToTridiagonalMatrix {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_ConvertTagToTridiagonalMatrix", eD54ywBtt6v);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_ConvertTagToVector {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_ConvertTagToVector", eD54ywBtt6v);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_ConvertVectorToTag {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_ConvertVectorToTag", eD54ywBtt6v);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_Cos {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_Cos", eD54ywBtt6v);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_Cosh {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_Cosh", eD54ywBtt6v);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_CylinderVolume {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_CylinderVolume", eD54ywBtt6v);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_DivRem {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_DivRem", eD54ywBtt6v);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_DivRem1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_DivRem1", eD54ywBtt6v);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_Exp {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_Exp", eD54ywBtt6v);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_Floor {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_Floor", eD54ywBtt6v);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_Floor1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_Floor1", eD54ywBtt6v);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_GetE {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_GetE", eD54ywBtt6v);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_GetPI {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_GetPI", eD54ywBtt6v);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_IEEERemainder {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_IEEERemainder", eD54ywBtt6v);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_Log {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_Log", eD54ywBtt6v);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_Log1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_Log1", eD54ywBtt6v);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_Log10 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_Log10", eD54ywBtt6v);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_Max {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_Max", eD54ywBtt6v);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_Max1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_Max1", eD54ywBtt6v);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_Max10 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_Max10", eD54ywBtt6v);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_Max2 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_Max2", eD54ywBtt6v);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_Max3 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_Max3", eD54ywBtt6v);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_Max4 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_Max4", eD54ywBtt6v);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_Max5 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_Max5", eD54ywBtt6v);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_Max6 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_Max6", eD54ywBtt6v);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_Max7 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_Max7", eD54ywBtt6v);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_Max8 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_Max8", eD54ywBtt6v);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_Max9 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_Max9", eD54ywBtt6v);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_Min {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_Min", eD54ywBtt6v);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_Min1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_Min1", eD54ywBtt6v);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_Min10 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_Min10", eD54ywBtt6v);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_Min2 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_Min2", eD54ywBtt6v);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_Min3 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_Min3", eD54ywBtt6v);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_Min4 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_Min4", eD54ywBtt6v);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_Min5 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_Min5", eD54ywBtt6v);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_Min6 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_Min6", eD54ywBtt6v);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_Min7 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_Min7", eD54ywBtt6v);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_Min8 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_Min8", eD54ywBtt6v);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_Min9 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_Min9", eD54ywBtt6v);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_Pow {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_Pow", eD54ywBtt6v);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_PyramidVolume {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_PyramidVolume", eD54ywBtt6v);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_RectangleArea {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_RectangleArea", eD54ywBtt6v);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_Round {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_Round", eD54ywBtt6v);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_Round1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_Round1", eD54ywBtt6v);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_Round2 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_Round2", eD54ywBtt6v);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_Round3 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_Round3", eD54ywBtt6v);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_Round4 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_Round4", eD54ywBtt6v);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_Round5 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_Round5", eD54ywBtt6v);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_Round6 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_Round6", eD54ywBtt6v);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_Round7 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_Round7", eD54ywBtt6v);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_Sign {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_Sign", eD54ywBtt6v);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_Sign1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_Sign1", eD54ywBtt6v);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_Sign2 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_Sign2", eD54ywBtt6v);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_Sign3 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_Sign3", eD54ywBtt6v);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_Sign4 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_Sign4", eD54ywBtt6v);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_Sign5 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_Sign5", eD54ywBtt6v);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_Sign6 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_Sign6", eD54ywBtt6v);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_Sin {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_Sin", eD54ywBtt6v);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_Sinh {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_Sinh", eD54ywBtt6v);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_SphereArea {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_SphereArea", eD54ywBtt6v);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_SphereVolume {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_SphereVolume", eD54ywBtt6v);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_Sqrt {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_Sqrt", eD54ywBtt6v);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_SquareArea {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_SquareArea", eD54ywBtt6v);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_SquareAreaDiagonal {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_SquareAreaDiagonal", eD54ywBtt6v);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_Sum {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_Sum", eD54ywBtt6v);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_Sum2 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_Sum2", eD54ywBtt6v);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_Tan {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_Tan", eD54ywBtt6v);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_Tanh {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_Tanh", eD54ywBtt6v);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_TrapezoidArea {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_TrapezoidArea", eD54ywBtt6v);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_TriangleArea {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_TriangleArea", eD54ywBtt6v);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_Truncate {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_Truncate", eD54ywBtt6v);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_Truncate1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_Truncate1", eD54ywBtt6v);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_TubeCylinderVolume {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_TubeCylinderVolume", eD54ywBtt6v);
            }
        }
        
        public static string PHIFunctionLibrary_PHIRecipe_AppendTagsToRecipes {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIRecipe_AppendTagsToRecipes", eD54ywBtt6v);
            }
        }
        
        public static string PHIFunctionLibrary_PHIRecipe_AppendTagsToRecipes1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIRecipe_AppendTagsToRecipes1", eD54ywBtt6v);
            }
        }
        
        public static string PHIFunctionLibrary_PHIRecipe_CreateRecipe {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIRecipe_CreateRecipe", eD54ywBtt6v);
            }
        }
        
        public static string PHIFunctionLibrary_PHIRecipe_CreateRecipe1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIRecipe_CreateRecipe1", eD54ywBtt6v);
            }
        }
        
        public static string PHIFunctionLibrary_PHIRecipe_CreateRecipe2 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIRecipe_CreateRecipe2", eD54ywBtt6v);
            }
        }
    }
}
