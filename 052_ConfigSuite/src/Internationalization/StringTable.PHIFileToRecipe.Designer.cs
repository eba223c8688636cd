namespace ConfigSuite.Internationalization {
    public partial class StringTable {
        
        public static string PHIFunctionLibrary_PHIFile_DeleteDirectory3 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIFile_DeleteDirectory3", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIFile_DeleteDirectory4 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIFile_DeleteDirectory4", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIFile_DirectoryExists {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIFile_DirectoryExists", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIFile_EnumerateDirectories {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIFile_EnumerateDirectories", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIFile_EnumerateFiles {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIFile_EnumerateFiles", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIFile_fileExists1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIFile_fileExists1", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIFile_GetDirectories {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIFile_GetDirectories", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIFile_GetDirectoryRoot {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIFile_GetDirectoryRoot", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIFile_GetFileName {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIFile_GetFileName", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIFile_GetFileNameWithoutExtension {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIFile_GetFileNameWithoutExtension", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIFile_GetFiles {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIFile_GetFiles", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIFile_linecount1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIFile_linecount1", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIFile_Move1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIFile_Move1", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIFile_Move2 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIFile_Move2", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIFile_Move3 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIFile_Move3", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIFile_MoveDirectory {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIFile_MoveDirectory", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIFile_open1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIFile_open1", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIFile_readbuffer1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIFile_readbuffer1", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIFile_readline1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIFile_readline1", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIFile_write1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIFile_write1", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIFile_writeLine1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIFile_writeLine1", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIFindFile {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIFindFile", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIGraphics_SaveAllGraphicsAsHTML {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIGraphics_SaveAllGraphicsAsHTML", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIGraphics_SaveAllTemplatesAsHTML {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIGraphics_SaveAllTemplatesAsHTML", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIGraphics_SaveGraphicAsHTML {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIGraphics_SaveGraphicAsHTML", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIGraphics_SaveTemplateAsHTML {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIGraphics_SaveTemplateAsHTML", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIHistory_AddSaveMode {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIHistory_AddSaveMode", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIHistory_AppendTags {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIHistory_AppendTags", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIHistory_AppendTags1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIHistory_AppendTags1", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIHistory_ChangeSettings {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIHistory_ChangeSettings", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIHistory_ChangeType {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIHistory_ChangeType", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIHistory_Create {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIHistory_Create", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIHistory_Create1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIHistory_Create1", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIHistory_Delete {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIHistory_Delete", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIHistory_LoadHistoryToTag1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIHistory_LoadHistoryToTag1", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIHistory_LoadHistoryToTag1_DateError {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIHistory_LoadHistoryToTag1_DateError", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIHistory_LoadHistoryToTag1_ParamError {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIHistory_LoadHistoryToTag1_ParamError", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIHistory_LoadHistoryToTag1_TagError {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIHistory_LoadHistoryToTag1_TagError", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIHistory_LoadHistoryToTag1_TagTypeError {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIHistory_LoadHistoryToTag1_TagTypeError", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIHistory_LoadHistoryToTag1_ValuesError {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIHistory_LoadHistoryToTag1_ValuesError", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIHistory_RemoveSaveMode {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIHistory_RemoveSaveMode", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIHistory_RemoveTags {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIHistory_RemoveTags", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIHistory_RemoveTags1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIHistory_RemoveTags1", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIHistory_UpdateTagsDeadband {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIHistory_UpdateTagsDeadband", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIHistory_UpdateTagsDeadband1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIHistory_UpdateTagsDeadband1", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_Abs {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_Abs", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_Abs1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_Abs1", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_Abs2 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_Abs2", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_Abs3 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_Abs3", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_Abs4 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_Abs4", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_Abs5 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_Abs5", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_Abs6 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_Abs6", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_Acos {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_Acos", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_Asin {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_Asin", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_Atan {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_Atan", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_Atan2 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_Atan2", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_BigMul {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_BigMul", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_Ceiling {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_Ceiling", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_Ceiling1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_Ceiling1", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_CircleArea {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_CircleArea", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_CircleSectorArea {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_CircleSectorArea", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_ConvertMatrixToTag {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_ConvertMatrixToTag", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_ConvertTagToBandMatrix {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_ConvertTagToBandMatrix", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_ConvertTagToMatrix {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_ConvertTagToMatrix", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_ConvertTagToSymmetricBandMatrix {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_ConvertTagToSymmetricBandMatrix", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_ConvertTagToSymmetricMatrix {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_ConvertTagToSymmetricMatrix", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_ConvertTagToTridiagonalMatrix {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_ConvertTagToTridiagonalMatrix", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_ConvertTagToVector {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_ConvertTagToVector", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_ConvertVectorToTag {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_ConvertVectorToTag", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_Cos {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_Cos", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_Cosh {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_Cosh", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_CylinderVolume {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_CylinderVolume", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_DivRem {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_DivRem", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_DivRem1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_DivRem1", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_Exp {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_Exp", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_Floor {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_Floor", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_Floor1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_Floor1", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_GetE {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_GetE", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_GetPI {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_GetPI", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_IEEERemainder {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_IEEERemainder", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_Log {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_Log", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_Log1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_Log1", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_Log10 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_Log10", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_Max {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_Max", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_Max1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_Max1", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_Max10 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_Max10", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_Max2 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_Max2", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_Max3 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_Max3", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_Max4 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_Max4", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_Max5 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_Max5", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_Max6 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_Max6", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_Max7 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_Max7", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_Max8 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_Max8", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_Max9 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_Max9", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_Min {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_Min", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_Min1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_Min1", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_Min10 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_Min10", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_Min2 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_Min2", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_Min3 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_Min3", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_Min4 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_Min4", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_Min5 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_Min5", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_Min6 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_Min6", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_Min7 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_Min7", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_Min8 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_Min8", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_Min9 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_Min9", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_Pow {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_Pow", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_PyramidVolume {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_PyramidVolume", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_RectangleArea {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_RectangleArea", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_Round {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_Round", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_Round1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_Round1", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_Round2 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_Round2", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_Round3 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_Round3", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_Round4 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_Round4", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_Round5 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_Round5", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_Round6 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_Round6", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_Round7 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_Round7", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_Sign {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_Sign", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_Sign1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_Sign1", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_Sign2 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_Sign2", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_Sign3 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_Sign3", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_Sign4 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_Sign4", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_Sign5 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_Sign5", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_Sign6 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_Sign6", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_Sin {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_Sin", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_Sinh {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_Sinh", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_SphereArea {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_SphereArea", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_SphereVolume {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_SphereVolume", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_Sqrt {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_Sqrt", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_SquareArea {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_SquareArea", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_SquareAreaDiagonal {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_SquareAreaDiagonal", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_Sum {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_Sum", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_Sum2 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_Sum2", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_Tan {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_Tan", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_Tanh {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_Tanh", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_TrapezoidArea {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_TrapezoidArea", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_TriangleArea {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_TriangleArea", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_Truncate {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_Truncate", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_Truncate1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_Truncate1", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIMath_TubeCylinderVolume {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_TubeCylinderVolume", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIRecipe_AppendTagsToRecipes {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIRecipe_AppendTagsToRecipes", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIRecipe_AppendTagsToRecipes1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIRecipe_AppendTagsToRecipes1", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIRecipe_CreateRecipe {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIRecipe_CreateRecipe", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIRecipe_CreateRecipe1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIRecipe_CreateRecipe1", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIRecipe_CreateRecipe2 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIRecipe_CreateRecipe2", resourceCulture);
            }
        }
    }
}
