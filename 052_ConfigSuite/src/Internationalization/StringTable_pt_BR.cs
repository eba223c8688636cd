/*
 * Serves user-interface texts for application commands as static read-only string properties, one
 * per resource key. Every getter makes a single ResourceManager.GetString call with a key literal
 * identical to its property name and with resourceCulture, and returns the result unchanged. Keys
 * share the AppCommands_ prefix, then a command name, sometimes under a Graphics_ segment. They
 * end in _Title, _TooltipTitle or _TooltipDescription, and most commands carry all three. The
 * getters keep no state of their own, so they may be read in any order and any number of times.
 */
namespace ConfigSuite.Internationalization {
    public partial class StringTable_pt_BR {
        
        /// <summary>
        /// First of the InsertTrend trio. The three properties of a trio differ only in the key
        /// suffix, and the suffix sits inside the literal key. A caller that picks the wrong
        /// property therefore gets a different resource entry with no error or warning.
        /// </summary>
        public static string AppCommands_Graphics_InsertTrend_Title {
            get {
                // GetString looks the key up for the culture in resourceCulture. If that value is
                // null, ResourceManager uses the thread's CurrentUICulture. A key missing from the
                // requested culture falls back through parent cultures to the neutral resources.
                // If no level has the key, the result is null, not an exception, so callers that
                // concatenate or measure the text must handle null.
                return ResourceManager.GetString("AppCommands_Graphics_InsertTrend_Title", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key string repeats the property name character for character, and the compiler never
        /// checks that match. If the key changes, either here or in the stored resource data, this
        /// getter still compiles. The mismatch shows up only at run time, when the lookup stops
        /// finding its entry.
        /// </summary>
        public static string AppCommands_Graphics_InsertTrend_TooltipDescription {
            get {
                // Unless the manager's IgnoreCase flag is set, GetString matches keys
                // case-sensitively. The stored entry must therefore use exactly the casing in
                // "AppCommands_Graphics_InsertTrend_TooltipDescription". A stored key that differs
                // by the case of a single letter is not found.
                return ResourceManager.GetString("AppCommands_Graphics_InsertTrend_TooltipDescription", resourceCulture);
            }
        }
        
        /// <summary>
        /// TooltipTitle and Title are separate entries even for the same command, so their texts
        /// can differ. Code that fills a tooltip header should read this property rather than reuse
        /// the _Title one.
        /// </summary>
        public static string AppCommands_Graphics_InsertTrend_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertTrend_TooltipTitle", resourceCulture);
            }
        }
        
        /// <summary>
        /// InsertUserObject follows the same three-key pattern as InsertTrend above it. Each of its
        /// three properties performs its own independent lookup.
        /// </summary>
        public static string AppCommands_Graphics_InsertUserObject_Title {
            get {
                // When the entry under this key exists but is not a string, for example an
                // embedded image, GetString throws InvalidOperationException. Such an error
                // surfaces on the first read of this property, not when the class is first
                // touched.
                return ResourceManager.GetString("AppCommands_Graphics_InsertUserObject_Title", resourceCulture);
            }
        }
        
        public static string AppCommands_Graphics_InsertUserObject_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertUserObject_TooltipDescription", resourceCulture);
            }
        }
        
        public static string AppCommands_Graphics_InsertUserObject_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertUserObject_TooltipTitle", resourceCulture);
            }
        }
        
        /// <summary>
        /// MoveBackmost, MoveToBack, MoveToFront and MoveTopmost are four separate command groups,
        /// each with its own three keys. Nothing in these getters ties the groups together. Another
        /// ordering command would need its own three properties and its own three resource entries.
        /// </summary>
        public static string AppCommands_Graphics_MoveBackmost_Title {
            get {
                // If no resource set can be found even for the neutral culture, GetString throws
                // MissingManifestResourceException instead of returning a value. That failure hits
                // whichever getter runs first, this one included.
                return ResourceManager.GetString("AppCommands_Graphics_MoveBackmost_Title", resourceCulture);
            }
        }
        
        public static string AppCommands_Graphics_MoveBackmost_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_MoveBackmost_TooltipDescription", resourceCulture);
            }
        }
        
        public static string AppCommands_Graphics_MoveBackmost_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_MoveBackmost_TooltipTitle", resourceCulture);
            }
        }
        
        /// <summary>
        /// MoveToBack and MoveBackmost have similar key names, but each literal is an exact,
        /// separate key. Swapping the two literals would swap the texts the two commands display,
        /// and nothing would flag it.
        /// </summary>
        public static string AppCommands_Graphics_MoveToBack_Title {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_MoveToBack_Title", resourceCulture);
            }
        }
        
        public static string AppCommands_Graphics_MoveToBack_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_MoveToBack_TooltipDescription", resourceCulture);
            }
        }
        
        public static string AppCommands_Graphics_MoveToBack_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_MoveToBack_TooltipTitle", resourceCulture);
            }
        }
        
        /// <summary>
        /// Each getter yields exactly the stored text for its key. No formatting, trimming or
        /// substitution happens here, so any placeholders inside the text reach the caller
        /// untouched.
        /// </summary>
        public static string AppCommands_Graphics_MoveToFront_Title {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_MoveToFront_Title", resourceCulture);
            }
        }
        
        public static string AppCommands_Graphics_MoveToFront_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_MoveToFront_TooltipDescription", resourceCulture);
            }
        }
        
        public static string AppCommands_Graphics_MoveToFront_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_MoveToFront_TooltipTitle", resourceCulture);
            }
        }
        
        /// <summary>
        /// MoveTopmost completes the four ordering groups. Each of its keys is read independently
        /// of the MoveBackmost, MoveToBack and MoveToFront keys above.
        /// </summary>
        public static string AppCommands_Graphics_MoveTopmost_Title {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_MoveTopmost_Title", resourceCulture);
            }
        }
        
        public static string AppCommands_Graphics_MoveTopmost_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_MoveTopmost_TooltipDescription", resourceCulture);
            }
        }
        
        public static string AppCommands_Graphics_MoveTopmost_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_MoveTopmost_TooltipTitle", resourceCulture);
            }
        }
        
        /// <summary>
        /// ResizeHeight, ResizeWidth and ResizeWidthHeight each own a full set of three keys. The
        /// getters do no concatenation, so the ResizeWidthHeight texts come only from their own
        /// entries and never from joining the width and height texts.
        /// </summary>
        public static string AppCommands_Graphics_ResizeHeight_Title {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_ResizeHeight_Title", resourceCulture);
            }
        }
        
        public static string AppCommands_Graphics_ResizeHeight_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_ResizeHeight_TooltipDescription", resourceCulture);
            }
        }
        
        public static string AppCommands_Graphics_ResizeHeight_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_ResizeHeight_TooltipTitle", resourceCulture);
            }
        }
        
        public static string AppCommands_Graphics_ResizeWidth_Title {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_ResizeWidth_Title", resourceCulture);
            }
        }
        
        public static string AppCommands_Graphics_ResizeWidth_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_ResizeWidth_TooltipDescription", resourceCulture);
            }
        }
        
        public static string AppCommands_Graphics_ResizeWidth_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_ResizeWidth_TooltipTitle", resourceCulture);
            }
        }
        
        /// <summary>
        /// ResizeWidthHeight_Title is an independent key. Changing the ResizeWidth or ResizeHeight
        /// entries leaves the text returned here as it was.
        /// </summary>
        public static string AppCommands_Graphics_ResizeWidthHeight_Title {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_ResizeWidthHeight_Title", resourceCulture);
            }
        }
        
        public static string AppCommands_Graphics_ResizeWidthHeight_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_ResizeWidthHeight_TooltipDescription", resourceCulture);
            }
        }
        
        public static string AppCommands_Graphics_ResizeWidthHeight_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_ResizeWidthHeight_TooltipTitle", resourceCulture);
            }
        }
        
        /// <summary>
        /// Only a Title and a TooltipDescription accessor sit here for HasEngineeringAccess,
        /// without the TooltipTitle that most commands carry. Code written to read three properties
        /// per command has to treat this command differently.
        /// </summary>
        public static string AppCommands_HasEngineeringAccess_Title {
            get {
                return ResourceManager.GetString("AppCommands_HasEngineeringAccess_Title", resourceCulture);
            }
        }
        
        /// <summary>
        /// Even when the Title lookup for this command finds an entry, this lookup can still come
        /// back empty. The two keys are looked up separately, and one resource being present says
        /// nothing about the other.
        /// </summary>
        public static string AppCommands_HasEngineeringAccess_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_HasEngineeringAccess_TooltipDescription", resourceCulture);
            }
        }
        
        /// <summary>
        /// There is no caching in these getters. Every read performs a fresh ResourceManager lookup
        /// with the current value of resourceCulture, so a culture change takes effect on the next read
        /// without reloading anything.
        /// </summary>
        public static string AppCommands_Help_Title {
            // Worked example: resourceCulture is a specific culture such as fr-CA, and only the
            // neutral resources hold "AppCommands_Help_Title". The lookup then tries fr-CA, then
            // fr, then the neutral set, and returns the neutral text. The manager keeps each
            // culture's resource set once it has loaded it, so later reads for the same culture do
            // not load it again.
            get {
                return ResourceManager.GetString("AppCommands_Help_Title", resourceCulture);
            }
        }
        
        public static string AppCommands_Help_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Help_TooltipDescription", resourceCulture);
            }
        }
        
        public static string AppCommands_Help_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Help_TooltipTitle", resourceCulture);
            }
        }
        
        /// <summary>
        /// The Import trio is distinct from ImportLanguage, ImportRecipe and ImportTunneling, which
        /// share the prefix but have their own keys. A missing Import entry does not fall back to
        /// any of them.
        /// </summary>
        public static string AppCommands_Import_Title {
            get {
                return ResourceManager.GetString("AppCommands_Import_Title", resourceCulture);
            }
        }
        
        public static string AppCommands_Import_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Import_TooltipDescription", resourceCulture);
            }
        }
        
        public static string AppCommands_Import_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Import_TooltipTitle", resourceCulture);
            }
        }
        
        /// <summary>
        /// ImportLanguage appears here only with a TooltipDescription accessor. A description is
        /// therefore read on its own even where no Title property sits beside it.
        /// </summary>
        public static string AppCommands_ImportLanguage_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_ImportLanguage_TooltipDescription", resourceCulture);
            }
        }
        
        /// <summary>
        /// The RemoveTags block sits among the Import keys rather than with the other Remove keys
        /// further down. Placement has no effect, because each getter finds its text by key string
        /// and never by position. RemoveTags differs from RemoveTag lower in the table by a single
        /// letter, so the two are separate entries.
        /// </summary>
        public static string AppCommands_RemoveTags_Title {
            get {
                return ResourceManager.GetString("AppCommands_RemoveTags_Title", resourceCulture);
            }
        }
        
        public static string AppCommands_RemoveTags_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_RemoveTags_TooltipDescription", resourceCulture);
            }
        }
        
        public static string AppCommands_RemoveTags_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_RemoveTags_TooltipTitle", resourceCulture);
            }
        }
        
        /// <summary>
        /// ImportRecipe's three keys follow the RemoveTags block. Reading them does not depend on
        /// anything read before.
        /// </summary>
        public static string AppCommands_ImportRecipe_Title {
            get {
                return ResourceManager.GetString("AppCommands_ImportRecipe_Title", resourceCulture);
            }
        }
        
        public static string AppCommands_ImportRecipe_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_ImportRecipe_TooltipDescription", resourceCulture);
            }
        }
        
        public static string AppCommands_ImportRecipe_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_ImportRecipe_TooltipTitle", resourceCulture);
            }
        }
        
        /// <summary>
        /// ImportTunneling, like ImportLanguage, appears here with only a TooltipDescription
        /// accessor.
        /// </summary>
        public static string AppCommands_ImportTunneling_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_ImportTunneling_TooltipDescription", resourceCulture);
            }
        }
        
        /// <summary>
        /// All accessors are static and read-only, and they share whatever ResourceManager and
        /// resourceCulture the class holds. Changing either one affects every text in this table at
        /// once.
        /// </summary>
        public static string AppCommands_InitialUser_Title {
            // InitialUser's Title, TooltipTitle and TooltipDescription are three unrelated
            // lookups. A translation can exist for one of them and be absent for the other two in
            // the same culture.
            get {
                return ResourceManager.GetString("AppCommands_InitialUser_Title", resourceCulture);
            }
        }
        
        public static string AppCommands_InitialUser_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_InitialUser_TooltipDescription", resourceCulture);
            }
        }
        
        public static string AppCommands_InitialUser_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_InitialUser_TooltipTitle", resourceCulture);
            }
        }
        
        /// <summary>
        /// Insert and Remove commands come in parallel pairs, such as InsertAlarm and RemoveAlarm,
        /// with matching key shapes. Each key is still looked up on its own, so the text for one
        /// side of a pair implies nothing about the other.
        /// </summary>
        public static string AppCommands_InsertAlarm_Title {
            get {
                return ResourceManager.GetString("AppCommands_InsertAlarm_Title", resourceCulture);
            }
        }
        
        public static string AppCommands_InsertAlarm_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_InsertAlarm_TooltipDescription", resourceCulture);
            }
        }
        
        public static string AppCommands_InsertAlarm_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_InsertAlarm_TooltipTitle", resourceCulture);
            }
        }
        
        /// <summary>
        /// InsertChart follows the standard three-key pattern. The same holds for each Insert group
        /// down to InsertTag.
        /// </summary>
        public static string AppCommands_InsertChart_Title {
            get {
                return ResourceManager.GetString("AppCommands_InsertChart_Title", resourceCulture);
            }
        }
        
        public static string AppCommands_InsertChart_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_InsertChart_TooltipDescription", resourceCulture);
            }
        }
        
        public static string AppCommands_InsertChart_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_InsertChart_TooltipTitle", resourceCulture);
            }
        }
        
        public static string AppCommands_InsertDataGrid_Title {
            get {
                return ResourceManager.GetString("AppCommands_InsertDataGrid_Title", resourceCulture);
            }
        }
        
        public static string AppCommands_InsertDataGrid_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_InsertDataGrid_TooltipDescription", resourceCulture);
            }
        }
        
        public static string AppCommands_InsertDataGrid_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_InsertDataGrid_TooltipTitle", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key segments InsertDriverItem, InsertOPCItem and InsertPIItem must be kept exactly
        /// as written. GetString compares the whole key string, so any change to one of these
        /// segments breaks its lookup.
        /// </summary>
        public static string AppCommands_InsertDriverItem_Title {
            get {
                return ResourceManager.GetString("AppCommands_InsertDriverItem_Title", resourceCulture);
            }
        }
        
        public static string AppCommands_InsertDriverItem_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_InsertDriverItem_TooltipDescription", resourceCulture);
            }
        }
        
        public static string AppCommands_InsertDriverItem_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_InsertDriverItem_TooltipTitle", resourceCulture);
            }
        }
        
        public static string AppCommands_InsertEvent_Title {
            get {
                return ResourceManager.GetString("AppCommands_InsertEvent_Title", resourceCulture);
            }
        }
        
        public static string AppCommands_InsertEvent_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_InsertEvent_TooltipDescription", resourceCulture);
            }
        }
        
        public static string AppCommands_InsertEvent_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_InsertEvent_TooltipTitle", resourceCulture);
            }
        }
        
        public static string AppCommands_InsertHistory_Title {
            get {
                return ResourceManager.GetString("AppCommands_InsertHistory_Title", resourceCulture);
            }
        }
        
        public static string AppCommands_InsertHistory_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_InsertHistory_TooltipDescription", resourceCulture);
            }
        }
        
        public static string AppCommands_InsertHistory_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_InsertHistory_TooltipTitle", resourceCulture);
            }
        }
        
        public static string AppCommands_InsertImage_Title {
            get {
                return ResourceManager.GetString("AppCommands_InsertImage_Title", resourceCulture);
            }
        }
        
        public static string AppCommands_InsertImage_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_InsertImage_TooltipDescription", resourceCulture);
            }
        }
        
        public static string AppCommands_InsertImage_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_InsertImage_TooltipTitle", resourceCulture);
            }
        }
        
        /// <summary>
        /// The OPCItem keys are matched as exact strings, so the casing of each letter in the
        /// literal has to agree with the stored entry.
        /// </summary>
        public static string AppCommands_InsertOPCItem_Title {
            get {
                return ResourceManager.GetString("AppCommands_InsertOPCItem_Title", resourceCulture);
            }
        }
        
        public static string AppCommands_InsertOPCItem_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_InsertOPCItem_TooltipDescription", resourceCulture);
            }
        }
        
        public static string AppCommands_InsertOPCItem_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_InsertOPCItem_TooltipTitle", resourceCulture);
            }
        }
        
        public static string AppCommands_InsertPIItem_Title {
            get {
                return ResourceManager.GetString("AppCommands_InsertPIItem_Title", resourceCulture);
            }
        }
        
        public static string AppCommands_InsertPIItem_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_InsertPIItem_TooltipDescription", resourceCulture);
            }
        }
        
        public static string AppCommands_InsertPIItem_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_InsertPIItem_TooltipTitle", resourceCulture);
            }
        }
        
        /// <summary>
        /// InsertTag and RemoveTag form a pair, and RemoveTags is a separate group again. Three
        /// nearly identical key families exist, and each resolves only its own entries.
        /// </summary>
        public static string AppCommands_InsertTag_Title {
            get {
                return ResourceManager.GetString("AppCommands_InsertTag_Title", resourceCulture);
            }
        }
        
        public static string AppCommands_InsertTag_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_InsertTag_TooltipDescription", resourceCulture);
            }
        }
        
        public static string AppCommands_InsertTag_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_InsertTag_TooltipTitle", resourceCulture);
            }
        }
        
        /// <summary>
        /// Only Title and TooltipDescription accessors sit here for IsFullScreen, the same two-key
        /// shape as HasEngineeringAccess and KeepEvents.
        /// </summary>
        public static string AppCommands_IsFullScreen_Title {
            get {
                return ResourceManager.GetString("AppCommands_IsFullScreen_Title", resourceCulture);
            }
        }
        
        public static string AppCommands_IsFullScreen_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_IsFullScreen_TooltipDescription", resourceCulture);
            }
        }
        
        /// <summary>
        /// KeepEvents shares the two-key shape of IsFullScreen. A caller reading a tooltip header
        /// for it has no TooltipTitle property to use here.
        /// </summary>
        public static string AppCommands_KeepEvents_Title {
            get {
                return ResourceManager.GetString("AppCommands_KeepEvents_Title", resourceCulture);
            }
        }
        
        public static string AppCommands_KeepEvents_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_KeepEvents_TooltipDescription", resourceCulture);
            }
        }
        
        /// <summary>
        /// LogicalTree and NavigationTree below use separate keys, so the texts of the two tree
        /// commands can be translated independently.
        /// </summary>
        public static string AppCommands_LogicalTree_Title {
            get {
                return ResourceManager.GetString("AppCommands_LogicalTree_Title", resourceCulture);
            }
        }
        
        public static string AppCommands_LogicalTree_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_LogicalTree_TooltipDescription", resourceCulture);
            }
        }
        
        public static string AppCommands_LogicalTree_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_LogicalTree_TooltipTitle", resourceCulture);
            }
        }
        
        /// <summary>
        /// LogLevel, LogWindow and OutputWindow each have their own three keys. The getters keep no
        /// link between them beyond the shared prefix.
        /// </summary>
        public static string AppCommands_LogLevel_Title {
            get {
                return ResourceManager.GetString("AppCommands_LogLevel_Title", resourceCulture);
            }
        }
        
        public static string AppCommands_LogLevel_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_LogLevel_TooltipDescription", resourceCulture);
            }
        }
        
        public static string AppCommands_LogLevel_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_LogLevel_TooltipTitle", resourceCulture);
            }
        }
        
        public static string AppCommands_LogWindow_Title {
            get {
                return ResourceManager.GetString("AppCommands_LogWindow_Title", resourceCulture);
            }
        }
        
        public static string AppCommands_LogWindow_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_LogWindow_TooltipDescription", resourceCulture);
            }
        }
        
        public static string AppCommands_LogWindow_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_LogWindow_TooltipTitle", resourceCulture);
            }
        }
        
        /// <summary>
        /// The ManageDBConn segment is part of the literal key and must stay exactly as written for
        /// the lookup to find its entry.
        /// </summary>
        public static string AppCommands_ManageDBConn_Title {
            get {
                return ResourceManager.GetString("AppCommands_ManageDBConn_Title", resourceCulture);
            }
        }
        
        public static string AppCommands_ManageDBConn_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_ManageDBConn_TooltipDescription", resourceCulture);
            }
        }
        
        public static string AppCommands_ManageDBConn_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_ManageDBConn_TooltipTitle", resourceCulture);
            }
        }
        
        public static string AppCommands_NavigationTree_Title {
            get {
                return ResourceManager.GetString("AppCommands_NavigationTree_Title", resourceCulture);
            }
        }
        
        public static string AppCommands_NavigationTree_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_NavigationTree_TooltipDescription", resourceCulture);
            }
        }
        
        public static string AppCommands_NavigationTree_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_NavigationTree_TooltipTitle", resourceCulture);
            }
        }
        
        /// <summary>
        /// NewTunneling belongs to the tunneling family together with ImportTunneling,
        /// RemoveTunneling and RemoveAllTunneling, but each key resolves on its own.
        /// </summary>
        public static string AppCommands_NewTunneling_Title {
            get {
                return ResourceManager.GetString("AppCommands_NewTunneling_Title", resourceCulture);
            }
        }
        
        public static string AppCommands_NewTunneling_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_NewTunneling_TooltipDescription", resourceCulture);
            }
        }
        
        public static string AppCommands_NewTunneling_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_NewTunneling_TooltipTitle", resourceCulture);
            }
        }
        
        /// <summary>
        /// Number_Title appears here with no tooltip accessors. NumberChck_Title below is a
        /// separate key, not a variant derived from this one.
        /// </summary>
        public static string AppCommands_Number_Title {
            get {
                return ResourceManager.GetString("AppCommands_Number_Title", resourceCulture);
            }
        }
        
        /// <summary>
        /// The literal must keep the Chck segment exactly as written, because GetString matches the
        /// complete string. Any edit to that segment alone would make the getter miss its stored
        /// entry.
        /// </summary>
        public static string AppCommands_NumberChck_Title {
            get {
                return ResourceManager.GetString("AppCommands_NumberChck_Title", resourceCulture);
            }
        }
        
        /// <summary>
        /// The NumberOfDecimals keys appear only as a tooltip pair, with no Title accessor. The
        /// same holds for the NumberOfDecimalsChck pair below.
        /// </summary>
        public static string AppCommands_NumberOfDecimals_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_NumberOfDecimals_TooltipDescription", resourceCulture);
            }
        }
        
        public static string AppCommands_NumberOfDecimals_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_NumberOfDecimals_TooltipTitle", resourceCulture);
            }
        }
        
        /// <summary>
        /// NumberOfDecimalsChck and NumberOfDecimals differ only by the Chck segment, yet they are
        /// separate entries. Reading one never returns the other's text.
        /// </summary>
        public static string AppCommands_NumberOfDecimalsChck_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_NumberOfDecimalsChck_TooltipDescription", resourceCulture);
            }
        }
        
        public static string AppCommands_NumberOfDecimalsChck_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_NumberOfDecimalsChck_TooltipTitle", resourceCulture);
            }
        }
        
        /// <summary>
        /// OPCServer is a separate group from InsertOPCItem and RemoveOPCItem, despite the shared
        /// OPC segment in the key.
        /// </summary>
        public static string AppCommands_OPCServer_Title {
            get {
                return ResourceManager.GetString("AppCommands_OPCServer_Title", resourceCulture);
            }
        }
        
        public static string AppCommands_OPCServer_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_OPCServer_TooltipDescription", resourceCulture);
            }
        }
        
        public static string AppCommands_OPCServer_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_OPCServer_TooltipTitle", resourceCulture);
            }
        }
        
        public static string AppCommands_OutputWindow_Title {
            get {
                return ResourceManager.GetString("AppCommands_OutputWindow_Title", resourceCulture);
            }
        }
        
        public static string AppCommands_OutputWindow_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_OutputWindow_TooltipDescription", resourceCulture);
            }
        }
        
        public static string AppCommands_OutputWindow_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_OutputWindow_TooltipTitle", resourceCulture);
            }
        }
        
        /// <summary>
        /// Profile and PropertyWindow both follow the three-key pattern. Each lookup again passes
        /// resourceCulture as read at the moment of the call.
        /// </summary>
        public static string AppCommands_Profile_Title {
            get {
                return ResourceManager.GetString("AppCommands_Profile_Title", resourceCulture);
            }
        }
        
        public static string AppCommands_Profile_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Profile_TooltipDescription", resourceCulture);
            }
        }
        
        public static string AppCommands_Profile_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Profile_TooltipTitle", resourceCulture);
            }
        }
        
        public static string AppCommands_PropertyWindow_Title {
            get {
                return ResourceManager.GetString("AppCommands_PropertyWindow_Title", resourceCulture);
            }
        }
        
        public static string AppCommands_PropertyWindow_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_PropertyWindow_TooltipDescription", resourceCulture);
            }
        }
        
        public static string AppCommands_PropertyWindow_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_PropertyWindow_TooltipTitle", resourceCulture);
            }
        }
        
        /// <summary>
        /// Redo's three keys resolve like all the others, and this getter adds no logic of its own.
        /// </summary>
        public static string AppCommands_Redo_Title {
            get {
                return ResourceManager.GetString("AppCommands_Redo_Title", resourceCulture);
            }
        }
        
        public static string AppCommands_Redo_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Redo_TooltipDescription", resourceCulture);
            }
        }
        
        public static string AppCommands_Redo_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Redo_TooltipTitle", resourceCulture);
            }
        }
        
        public static string AppCommands_RemoveAlarm_Title {
            get {
                return ResourceManager.GetString("AppCommands_RemoveAlarm_Title", resourceCulture);
            }
        }
        
        public static string AppCommands_RemoveAlarm_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_RemoveAlarm_TooltipDescription", resourceCulture);
            }
        }
        
        public static string AppCommands_RemoveAlarm_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_RemoveAlarm_TooltipTitle", resourceCulture);
            }
        }
        
        /// <summary>
        /// RemoveAllTunneling and RemoveTunneling are separate key groups. Reading one never falls
        /// back to the other when its entry is absent.
        /// </summary>
        public static string AppCommands_RemoveAllTunneling_Title {
            get {
                return ResourceManager.GetString("AppCommands_RemoveAllTunneling_Title", resourceCulture);
            }
        }
        
        public static string AppCommands_RemoveAllTunneling_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_RemoveAllTunneling_TooltipDescription", resourceCulture);
            }
        }
        
        public static string AppCommands_RemoveAllTunneling_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_RemoveAllTunneling_TooltipTitle", resourceCulture);
            }
        }
        
        /// <summary>
        /// RemoveChart through RemovePIItem mirror the Insert groups key for key. Each Remove
        /// getter is still a lookup independent of its Insert counterpart.
        /// </summary>
        public static string AppCommands_RemoveChart_Title {
            get {
                return ResourceManager.GetString("AppCommands_RemoveChart_Title", resourceCulture);
            }
        }
        
        public static string AppCommands_RemoveChart_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_RemoveChart_TooltipDescription", resourceCulture);
            }
        }
        
        public static string AppCommands_RemoveChart_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_RemoveChart_TooltipTitle", resourceCulture);
            }
        }
        
        public static string AppCommands_RemoveDataGrid_Title {
            get {
                return ResourceManager.GetString("AppCommands_RemoveDataGrid_Title", resourceCulture);
            }
        }
        
        public static string AppCommands_RemoveDataGrid_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_RemoveDataGrid_TooltipDescription", resourceCulture);
            }
        }
        
        public static string AppCommands_RemoveDataGrid_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_RemoveDataGrid_TooltipTitle", resourceCulture);
            }
        }
        
        public static string AppCommands_RemoveDriverItem_Title {
            get {
                return ResourceManager.GetString("AppCommands_RemoveDriverItem_Title", resourceCulture);
            }
        }
        
        public static string AppCommands_RemoveDriverItem_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_RemoveDriverItem_TooltipDescription", resourceCulture);
            }
        }
        
        public static string AppCommands_RemoveDriverItem_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_RemoveDriverItem_TooltipTitle", resourceCulture);
            }
        }
        
        public static string AppCommands_RemoveEvent_Title {
            get {
                return ResourceManager.GetString("AppCommands_RemoveEvent_Title", resourceCulture);
            }
        }
        
        public static string AppCommands_RemoveEvent_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_RemoveEvent_TooltipDescription", resourceCulture);
            }
        }
        
        public static string AppCommands_RemoveEvent_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_RemoveEvent_TooltipTitle", resourceCulture);
            }
        }
        
        public static string AppCommands_RemoveHistory_Title {
            get {
                return ResourceManager.GetString("AppCommands_RemoveHistory_Title", resourceCulture);
            }
        }
        
        public static string AppCommands_RemoveHistory_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_RemoveHistory_TooltipDescription", resourceCulture);
            }
        }
        
        public static string AppCommands_RemoveHistory_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_RemoveHistory_TooltipTitle", resourceCulture);
            }
        }
        
        public static string AppCommands_RemoveImage_Title {
            get {
                return ResourceManager.GetString("AppCommands_RemoveImage_Title", resourceCulture);
            }
        }
        
        public static string AppCommands_RemoveImage_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_RemoveImage_TooltipDescription", resourceCulture);
            }
        }
        
        public static string AppCommands_RemoveImage_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_RemoveImage_TooltipTitle", resourceCulture);
            }
        }
        
        public static string AppCommands_RemoveOPCItem_Title {
            get {
                return ResourceManager.GetString("AppCommands_RemoveOPCItem_Title", resourceCulture);
            }
        }
        
        public static string AppCommands_RemoveOPCItem_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_RemoveOPCItem_TooltipDescription", resourceCulture);
            }
        }
        
        public static string AppCommands_RemoveOPCItem_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_RemoveOPCItem_TooltipTitle", resourceCulture);
            }
        }
        
        public static string AppCommands_RemovePIItem_Title {
            get {
                return ResourceManager.GetString("AppCommands_RemovePIItem_Title", resourceCulture);
            }
        }
        
        public static string AppCommands_RemovePIItem_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_RemovePIItem_TooltipDescription", resourceCulture);
            }
        }
        
        public static string AppCommands_RemovePIItem_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_RemovePIItem_TooltipTitle", resourceCulture);
            }
        }
        
        /// <summary>
        /// RemoveTag (singular) is distinct from the RemoveTags group near the Import keys. The
        /// literal differs by one trailing letter, so using the wrong property returns the other
        /// group's text.
        /// </summary>
        public static string AppCommands_RemoveTag_Title {
            get {
                return ResourceManager.GetString("AppCommands_RemoveTag_Title", resourceCulture);
            }
        }
        
        public static string AppCommands_RemoveTag_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_RemoveTag_TooltipDescription", resourceCulture);
            }
        }
        
        public static string AppCommands_RemoveTag_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_RemoveTag_TooltipTitle", resourceCulture);
            }
        }
        
        /// <summary>
        /// RemoveTunneling_Title is the single-item counterpart of RemoveAllTunneling_Title, and
        /// the two are looked up separately.
        /// </summary>
        public static string AppCommands_RemoveTunneling_Title {
            get {
                return ResourceManager.GetString("AppCommands_RemoveTunneling_Title", resourceCulture);
            }
        }
        
        public static string AppCommands_RemoveTunneling_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_RemoveTunneling_TooltipDescription", resourceCulture);
            }
        }
        
        public static string AppCommands_RemoveTunneling_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_RemoveTunneling_TooltipTitle", resourceCulture);
            }
        }
        
        /// <summary>
        /// Restart has the standard three keys, each read the same way as every other getter in the
        /// table.
        /// </summary>
        public static string AppCommands_Restart_Title {
            get {
                return ResourceManager.GetString("AppCommands_Restart_Title", resourceCulture);
            }
        }
        
        public static string AppCommands_Restart_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Restart_TooltipDescription", resourceCulture);
            }
        }
        
        public static string AppCommands_Restart_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Restart_TooltipTitle", resourceCulture);
            }
        }
        
        /// <summary>
        /// Run appears here with Title and TooltipDescription accessors.
        /// </summary>
        public static string AppCommands_Run_Title {
            get {
                return ResourceManager.GetString("AppCommands_Run_Title", resourceCulture);
            }
        }
        
        public static string AppCommands_Run_TooltipDescription {
            get {
                // The string comes back directly from GetString. Because .NET strings are
                // immutable, a caller cannot change the stored resource text through the returned
                // value.
                return ResourceManager.GetString("AppCommands_Run_TooltipDescription", resourceCulture);
            }
        }
    }
}
