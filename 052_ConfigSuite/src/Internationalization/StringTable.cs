/*
 * Serves localized text as static string properties, each reading a resource key with the same
 * name through one shared ResourceManager. The manager is created on first use from the resources
 * named ConfigSuite.Internationalization.StringTable in this class's assembly, then kept in a
 * static field for the rest of the process. A second static field holds the culture passed to
 * every lookup. While it is null, lookups follow the reading thread's current UI culture, and
 * setting Culture redirects all later reads at once. No property caches its text, so each read
 * goes back to the manager, which falls back from a specific culture toward the neutral resources
 * when a culture or key is absent.
 */
namespace ConfigSuite.Internationalization {
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    public partial class StringTable {
        
        /// <summary>
        /// Holds the single ResourceManager that every property reads through. It stays null until
        /// the ResourceManager getter first runs and is assigned only while null. All later lookups
        /// therefore reuse one instance, along with the resource sets it has already loaded and
        /// cached per culture.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;
        
        /// <summary>
        /// Culture passed to every GetString call. Null is a valid value here: ResourceManager then
        /// uses CultureInfo.CurrentUICulture of the thread doing the read. Until something assigns
        /// Culture, the text follows each thread's UI culture.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        /// <summary>
        /// Internal and empty. Every member is static, so callers need no instance, and code
        /// outside this assembly cannot create one.
        /// </summary>
        internal StringTable() {
        }
        
        /// <summary>
        /// Advanced browsability keeps this member out of default completion lists in editors that
        /// honor the attribute. It stays public so callers can reach the manager directly, for
        /// example to call GetString with a key held in a variable.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            // Builds the manager lazily, on the first read of this property. That happens on the
            // first read of any string property, because each one goes through this getter.
            get {
                // ReferenceEquals compares the reference itself, with no operator overload
                // involved. The branch runs only while the field is still null, which means the
                // first access.
                if (object.ReferenceEquals(resourceMan, null)) {
                    // The base name must match the embedded neutral resources, which
                    // ResourceManager loads as
                    // ConfigSuite.Internationalization.StringTable.resources from this class's
                    // assembly. For a culture such as de-AT it probes satellite assemblies for
                    // de-AT, then de, and then uses the neutral set. If the neutral resources are
                    // not embedded under this name, a lookup that falls back to them throws
                    // MissingManifestResourceException instead of returning text.
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ConfigSuite.Internationalization.StringTable", typeof(StringTable).Assembly);
                    // The manager is built in a local variable and stored only after construction
                    // finishes, so the field goes directly from null to a complete instance.
                    resourceMan = temp;
                }
                // On every access after the first, this returns the cached manager without
                // building another.
                return resourceMan;
            }
        }
        
        /// <summary>
        /// Setting this changes the culture for all string properties in the process at once. It is
        /// one static field, not a per-thread or per-caller setting.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                // Returns null until some caller assigns a culture, meaning lookups still follow
                // each thread's UI culture.
                return resourceCulture;
            }
            set {
                // No validation happens here. Assigning null restores the CurrentUICulture
                // behavior. A specific culture such as fr-FR makes every later read look in fr-FR,
                // then fr, then the neutral resources, whatever the reading thread's own culture
                // is. Strings already handed out are unaffected, since the getters return text and
                // keep no reference to it.
                resourceCulture = value;
            }
        }
        /// <summary>
        /// Every string property below follows one pattern: the key passed to GetString is the
        /// property's own name, spelled exactly. Renaming either the property or the resource entry
        /// without the other compiles cleanly, but the getter then returns null for that key.
        /// </summary>
        public static string AB_Quantity {
            get {
                // Worked trace with Culture null and a thread UI culture of es-MX. GetString looks
                // for AB_Quantity in the es-MX resources, then es, then the neutral resources in
                // this assembly, and returns the first value found. If none of them has the key,
                // the result is null.
                return ResourceManager.GetString("AB_Quantity", resourceCulture);
            }
        }
        
        /// <summary>
        /// Nothing is cached per property. Reading AB_Type twice with a Culture change in between
        /// can return two different strings, because each read calls GetString again with the
        /// current resourceCulture.
        /// </summary>
        public static string AB_Type {
            get {
                return ResourceManager.GetString("AB_Type", resourceCulture);
            }
        }
        
        /// <summary>
        /// The About_ keys are separate entries looked up one by one. The numeric suffix is only
        /// part of the key text, and no code here loops over the numbers. Properties are ordered by
        /// name, compared character by character and without regard to case, so About_10 through
        /// About_17 come before About_2.
        /// </summary>
        public static string About_1 {
            get {
                return ResourceManager.GetString("About_1", resourceCulture);
            }
        }
        
        public static string About_10 {
            get {
                return ResourceManager.GetString("About_10", resourceCulture);
            }
        }
        
        public static string About_11 {
            get {
                return ResourceManager.GetString("About_11", resourceCulture);
            }
        }
        
        public static string About_12 {
            get {
                return ResourceManager.GetString("About_12", resourceCulture);
            }
        }
        
        public static string About_13 {
            get {
                return ResourceManager.GetString("About_13", resourceCulture);
            }
        }
        
        public static string About_14 {
            get {
                return ResourceManager.GetString("About_14", resourceCulture);
            }
        }
        
        public static string About_15 {
            get {
                return ResourceManager.GetString("About_15", resourceCulture);
            }
        }
        
        public static string About_16 {
            get {
                return ResourceManager.GetString("About_16", resourceCulture);
            }
        }
        
        public static string About_17 {
            get {
                return ResourceManager.GetString("About_17", resourceCulture);
            }
        }
        
        /// <summary>
        /// About_2 sits after About_17 only because of the character-by-character name order, since
        /// 1 sorts before 2. About_18 would land between About_17 and About_2 by the same rule.
        /// </summary>
        public static string About_2 {
            get {
                return ResourceManager.GetString("About_2", resourceCulture);
            }
        }
        
        public static string About_3 {
            get {
                return ResourceManager.GetString("About_3", resourceCulture);
            }
        }
        
        public static string About_4 {
            get {
                return ResourceManager.GetString("About_4", resourceCulture);
            }
        }
        
        public static string About_5 {
            get {
                return ResourceManager.GetString("About_5", resourceCulture);
            }
        }
        
        public static string About_7 {
            get {
                return ResourceManager.GetString("About_7", resourceCulture);
            }
        }
        
        public static string About_8 {
            get {
                return ResourceManager.GetString("About_8", resourceCulture);
            }
        }
        
        public static string About_9 {
            get {
                return ResourceManager.GetString("About_9", resourceCulture);
            }
        }
        
        /// <summary>
        /// The value is returned as plain text. This getter does no parsing or checking, so a
        /// caller that needs a Uri must build and validate one itself.
        /// </summary>
        public static string AboutSiteUrl {
            get {
                return ResourceManager.GetString("AboutSiteUrl", resourceCulture);
            }
        }
        
        public static string AboutTitle {
            get {
                return ResourceManager.GetString("AboutTitle", resourceCulture);
            }
        }
        
        /// <summary>
        /// This key has no prefix. Prefixes such as AbstractTag_ below are only part of the key
        /// text and create no grouping the ResourceManager knows about, so all keys share one flat
        /// namespace within the resources.
        /// </summary>
        public static string Absolute {
            get {
                return ResourceManager.GetString("Absolute", resourceCulture);
            }
        }
        
        /// <summary>
        /// Each AbstractAlarm_ key resolves on its own. A translation may supply one of the pair
        /// but not the other, and the absent one falls back to the parent or neutral culture
        /// independently.
        /// </summary>
        public static string AbstractAlarm_Header_Message {
            get {
                return ResourceManager.GetString("AbstractAlarm_Header_Message", resourceCulture);
            }
        }
        
        public static string AbstractAlarm_Header_Priority {
            get {
                return ResourceManager.GetString("AbstractAlarm_Header_Priority", resourceCulture);
            }
        }
        
        /// <summary>
        /// The getter returns the raw resource text. Any combining with other details happens in
        /// the caller, not here.
        /// </summary>
        public static string AbstractDocument_Save_Exception_Alert {
            get {
                return ResourceManager.GetString("AbstractDocument_Save_Exception_Alert", resourceCulture);
            }
        }
        
        /// <summary>
        /// Caption and text are separate keys read by separate getters. A caller that shows both
        /// makes two lookups, each resolved against resourceCulture as it stands at that moment.
        /// </summary>
        public static string AbstractDocument_SaveAs_Confirm_Caption {
            get {
                return ResourceManager.GetString("AbstractDocument_SaveAs_Confirm_Caption", resourceCulture);
            }
        }
        
        public static string AbstractDocument_SaveAs_Confirm_Text {
            get {
                return ResourceManager.GetString("AbstractDocument_SaveAs_Confirm_Text", resourceCulture);
            }
        }
        
        public static string AbstractGObject_ConcurrencyFields {
            get {
                return ResourceManager.GetString("AbstractGObject_ConcurrencyFields", resourceCulture);
            }
        }
        
        public static string AbstractGObject_NamePrefix {
            get {
                return ResourceManager.GetString("AbstractGObject_NamePrefix", resourceCulture);
            }
        }
        
        /// <summary>
        /// The AbstractTag_Header_ group runs from here to AbstractTag_Header_Type. Each is an
        /// independent lookup; the shared prefix only decides where the properties fall in the name
        /// order.
        /// </summary>
        public static string AbstractTag_Header_Description {
            get {
                return ResourceManager.GetString("AbstractTag_Header_Description", resourceCulture);
            }
        }
        
        public static string AbstractTag_Header_EventMessage {
            get {
                return ResourceManager.GetString("AbstractTag_Header_EventMessage", resourceCulture);
            }
        }
        
        public static string AbstractTag_Header_Group {
            get {
                return ResourceManager.GetString("AbstractTag_Header_Group", resourceCulture);
            }
        }
        
        public static string AbstractTag_Header_Item {
            get {
                return ResourceManager.GetString("AbstractTag_Header_Item", resourceCulture);
            }
        }
        
        public static string AbstractTag_Header_LogEvents {
            get {
                return ResourceManager.GetString("AbstractTag_Header_LogEvents", resourceCulture);
            }
        }
        
        public static string AbstractTag_Header_RetentiveParam {
            get {
                return ResourceManager.GetString("AbstractTag_Header_RetentiveParam", resourceCulture);
            }
        }
        
        public static string AbstractTag_Header_RetentiveValue {
            get {
                return ResourceManager.GetString("AbstractTag_Header_RetentiveValue", resourceCulture);
            }
        }
        
        public static string AbstractTag_Header_SaveHistory {
            get {
                return ResourceManager.GetString("AbstractTag_Header_SaveHistory", resourceCulture);
            }
        }
        
        public static string AbstractTag_Header_Server {
            get {
                return ResourceManager.GetString("AbstractTag_Header_Server", resourceCulture);
            }
        }
        
        public static string AbstractTag_Header_Type {
            get {
                return ResourceManager.GetString("AbstractTag_Header_Type", resourceCulture);
            }
        }
        
        public static string AccessEngineeringChange {
            get {
                return ResourceManager.GetString("AccessEngineeringChange", resourceCulture);
            }
        }
        
        public static string AccessEngineeringConfigDlgTitle {
            get {
                return ResourceManager.GetString("AccessEngineeringConfigDlgTitle", resourceCulture);
            }
        }
        
        /// <summary>
        /// This is distinct from AccessEngineeringConfigDlgTitle just above, because the _Unprotect
        /// suffix is part of the key. Reading one never yields the other's text, even when this
        /// key's entry is absent; the getter then returns null.
        /// </summary>
        public static string AccessEngineeringConfigDlgTitle_Unprotect {
            get {
                return ResourceManager.GetString("AccessEngineeringConfigDlgTitle_Unprotect", resourceCulture);
            }
        }
        
        /// <summary>
        /// The three Ack_Error_ keys differ only in their last word. GetString matches names
        /// case-sensitively by default, so an entry spelled ack_error_invalidtag would not satisfy
        /// this getter.
        /// </summary>
        public static string Ack_Error_InvalidTag {
            get {
                return ResourceManager.GetString("Ack_Error_InvalidTag", resourceCulture);
            }
        }
        
        public static string Ack_Error_InvalidTagType {
            get {
                return ResourceManager.GetString("Ack_Error_InvalidTagType", resourceCulture);
            }
        }
        
        public static string Ack_Error_InvalidType {
            get {
                return ResourceManager.GetString("Ack_Error_InvalidType", resourceCulture);
            }
        }
        
        /// <summary>
        /// When the current culture's resources lack this key, ResourceManager walks the culture's
        /// parent chain. With a UI culture of nl-BE, that means nl-BE, then nl, then the neutral
        /// resources embedded in this assembly.
        /// </summary>
        public static string AddApplicationError_TypeNotFound {
            get {
                return ResourceManager.GetString("AddApplicationError_TypeNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        /// This begins six AddRefScriptDlg_ keys in a row. Each getter makes a single lookup and no
        /// string.Format call, so the caller receives the resource text exactly as stored.
        /// </summary>
        public static string AddRefScriptDlg_ComponentName {
            get {
                return ResourceManager.GetString("AddRefScriptDlg_ComponentName", resourceCulture);
            }
        }
        
        public static string AddRefScriptDlg_Path {
            get {
                return ResourceManager.GetString("AddRefScriptDlg_Path", resourceCulture);
            }
        }
        
        public static string AddRefScriptDlg_Runtime {
            get {
                return ResourceManager.GetString("AddRefScriptDlg_Runtime", resourceCulture);
            }
        }
        
        public static string AddRefScriptDlg_Title {
            get {
                return ResourceManager.GetString("AddRefScriptDlg_Title", resourceCulture);
            }
        }
        
        public static string AddRefScriptDlg_UsingName {
            get {
                return ResourceManager.GetString("AddRefScriptDlg_UsingName", resourceCulture);
            }
        }
        
        public static string AddRefScriptDlg_Version {
            get {
                return ResourceManager.GetString("AddRefScriptDlg_Version", resourceCulture);
            }
        }
        
        public static string AddTabItemError {
            get {
                return ResourceManager.GetString("AddTabItemError", resourceCulture);
            }
        }
        
        /// <summary>
        /// The AddTag_ keys and AddTagsToGroup_InvalidTag below differ only in prefix text. Nothing
        /// links them apart from their place in the name order.
        /// </summary>
        public static string AddTag_InvalidGroup_Error {
            get {
                return ResourceManager.GetString("AddTag_InvalidGroup_Error", resourceCulture);
            }
        }
        
        public static string AddTag_InvalidKey_Error {
            get {
                return ResourceManager.GetString("AddTag_InvalidKey_Error", resourceCulture);
            }
        }
        
        public static string AddTag_InvalidQuery_Error {
            get {
                return ResourceManager.GetString("AddTag_InvalidQuery_Error", resourceCulture);
            }
        }
        
        public static string AddTagsToGroup_InvalidTag {
            get {
                return ResourceManager.GetString("AddTagsToGroup_InvalidTag", resourceCulture);
            }
        }
        
        /// <summary>
        /// This returns display text only; the getter neither examines a password nor applies any
        /// rule to one.
        /// </summary>
        public static string AddUser_Error_StrongPassword {
            get {
                return ResourceManager.GetString("AddUser_Error_StrongPassword", resourceCulture);
            }
        }
        
        /// <summary>
        /// AEditor_Name follows AddUser_Error_StrongPassword because the name order ignores case.
        /// Comparing add with aed, d sorts before e.
        /// </summary>
        public static string AEditor_Name {
            get {
                return ResourceManager.GetString("AEditor_Name", resourceCulture);
            }
        }
        
        /// <summary>
        /// AlamDatesNow and AlarmDateRTNow further down are unrelated keys as far as
        /// ResourceManager is concerned. Each needs its own entry per culture.
        /// </summary>
        public static string AlamDatesNow {
            get {
                return ResourceManager.GetString("AlamDatesNow", resourceCulture);
            }
        }
        
        /// <summary>
        /// The Alarm_ keys begin here. In this ordering an underscore sorts before letters, which
        /// is why Alarm_TypeFilter_ShowNormalized comes before AlarmConfigDlg_Config.
        /// </summary>
        public static string Alarm_DaysToKeep {
            get {
                return ResourceManager.GetString("Alarm_DaysToKeep", resourceCulture);
            }
        }
        
        /// <summary>
        /// Alarm_Edit_SameName and Alarm_Error_SameName are two keys that translators supply
        /// separately. Fallback for one never borrows the other's text.
        /// </summary>
        public static string Alarm_Edit_SameName {
            get {
                return ResourceManager.GetString("Alarm_Edit_SameName", resourceCulture);
            }
        }
        
        public static string Alarm_Error_SameName {
            get {
                return ResourceManager.GetString("Alarm_Error_SameName", resourceCulture);
            }
        }
        
        public static string Alarm_ErrorOnSubscription {
            get {
                return ResourceManager.GetString("Alarm_ErrorOnSubscription", resourceCulture);
            }
        }
        
        public static string Alarm_ErrorTag {
            get {
                return ResourceManager.GetString("Alarm_ErrorTag", resourceCulture);
            }
        }
        
        /// <summary>
        /// The name mentions Csv, but this getter only fetches text; no file is touched here.
        /// </summary>
        public static string Alarm_ExportToCsvFile_Error {
            get {
                return ResourceManager.GetString("Alarm_ExportToCsvFile_Error", resourceCulture);
            }
        }
        
        public static string Alarm_FilterHeader {
            get {
                return ResourceManager.GetString("Alarm_FilterHeader", resourceCulture);
            }
        }
        
        /// <summary>
        /// This getter cannot itself raise a missing-key error. A resource entry that cannot be
        /// found yields null, not KeyNotFoundException.
        /// </summary>
        public static string Alarm_HashTableKeyNotFound {
            get {
                return ResourceManager.GetString("Alarm_HashTableKeyNotFound", resourceCulture);
            }
        }
        
        public static string Alarm_Import_OverWrite {
            get {
                return ResourceManager.GetString("Alarm_Import_OverWrite", resourceCulture);
            }
        }
        
        public static string Alarm_ImportFail {
            get {
                return ResourceManager.GetString("Alarm_ImportFail", resourceCulture);
            }
        }
        
        /// <summary>
        /// Although the name reads like a flag, the property returns a string, not a bool.
        /// </summary>
        public static string Alarm_IsForwardDisabled {
            get {
                return ResourceManager.GetString("Alarm_IsForwardDisabled", resourceCulture);
            }
        }
        
        public static string Alarm_NoDatabaseItem {
            get {
                return ResourceManager.GetString("Alarm_NoDatabaseItem", resourceCulture);
            }
        }
        
        public static string Alarm_PropertieNotFound {
            get {
                return ResourceManager.GetString("Alarm_PropertieNotFound", resourceCulture);
            }
        }
        
        public static string Alarm_SaveHistory {
            get {
                return ResourceManager.GetString("Alarm_SaveHistory", resourceCulture);
            }
        }
        
        public static string Alarm_SelectOne {
            get {
                return ResourceManager.GetString("Alarm_SelectOne", resourceCulture);
            }
        }
        
        /// <summary>
        /// Alarm_TypeFilter and its three Show variants are four independent keys. The variants are
        /// not built by appending anything to the base text.
        /// </summary>
        public static string Alarm_TypeFilter {
            get {
                return ResourceManager.GetString("Alarm_TypeFilter", resourceCulture);
            }
        }
        
        public static string Alarm_TypeFilter_ShowAcked {
            get {
                return ResourceManager.GetString("Alarm_TypeFilter_ShowAcked", resourceCulture);
            }
        }
        
        public static string Alarm_TypeFilter_ShowActivated {
            get {
                return ResourceManager.GetString("Alarm_TypeFilter_ShowActivated", resourceCulture);
            }
        }
        
        public static string Alarm_TypeFilter_ShowNormalized {
            get {
                return ResourceManager.GetString("Alarm_TypeFilter_ShowNormalized", resourceCulture);
            }
        }
        
        /// <summary>
        /// The AlarmConfigDlg_ group runs through AlarmConfigDlg_Value. With Culture set to it-IT
        /// and only neutral resources present, each of these reads returns the neutral text,
        /// because the it-IT and it lookups find no satellite and fall through.
        /// </summary>
        public static string AlarmConfigDlg_Config {
            get {
                return ResourceManager.GetString("AlarmConfigDlg_Config", resourceCulture);
            }
        }
        
        public static string AlarmConfigDlg_Error_Name {
            get {
                return ResourceManager.GetString("AlarmConfigDlg_Error_Name", resourceCulture);
            }
        }
        
        public static string AlarmConfigDlg_HexCheckBox_Description {
            get {
                return ResourceManager.GetString("AlarmConfigDlg_HexCheckBox_Description", resourceCulture);
            }
        }
        
        /// <summary>
        /// This pairs with the _Title entry below. Reading both under one Culture value keeps them
        /// in the same language, while a Culture change between the two reads can mix languages.
        /// </summary>
        public static string AlarmConfigDlg_InvalidValue_Description {
            get {
                return ResourceManager.GetString("AlarmConfigDlg_InvalidValue_Description", resourceCulture);
            }
        }
        
        public static string AlarmConfigDlg_InvalidValue_Title {
            get {
                return ResourceManager.GetString("AlarmConfigDlg_InvalidValue_Title", resourceCulture);
            }
        }
        
        public static string AlarmConfigDlg_Message {
            get {
                return ResourceManager.GetString("AlarmConfigDlg_Message", resourceCulture);
            }
        }
        
        public static string AlarmConfigDlg_Name {
            get {
                return ResourceManager.GetString("AlarmConfigDlg_Name", resourceCulture);
            }
        }
        
        public static string AlarmConfigDlg_Priority {
            get {
                return ResourceManager.GetString("AlarmConfigDlg_Priority", resourceCulture);
            }
        }
        
        public static string AlarmConfigDlg_State {
            get {
                return ResourceManager.GetString("AlarmConfigDlg_State", resourceCulture);
            }
        }
        
        public static string AlarmConfigDlg_Title {
            get {
                return ResourceManager.GetString("AlarmConfigDlg_Title", resourceCulture);
            }
        }
        
        public static string AlarmConfigDlg_Type {
            get {
                return ResourceManager.GetString("AlarmConfigDlg_Type", resourceCulture);
            }
        }
        
        public static string AlarmConfigDlg_Value {
            get {
                return ResourceManager.GetString("AlarmConfigDlg_Value", resourceCulture);
            }
        }
        
        /// <summary>
        /// Tooltip text is fetched when the getter runs. A control that copies this string once
        /// keeps the old text after Culture changes, because nothing here raises a change
        /// notification.
        /// </summary>
        public static string AlarmConnDlg_EditTooltip {
            get {
                return ResourceManager.GetString("AlarmConnDlg_EditTooltip", resourceCulture);
            }
        }
        
        public static string AlarmConnDlg_ExportTooltip {
            get {
                return ResourceManager.GetString("AlarmConnDlg_ExportTooltip", resourceCulture);
            }
        }
        
        public static string AlarmConnDlg_ImportTooltip {
            get {
                return ResourceManager.GetString("AlarmConnDlg_ImportTooltip", resourceCulture);
            }
        }
        
        public static string AlarmConnDlg_InsertTooltip {
            get {
                return ResourceManager.GetString("AlarmConnDlg_InsertTooltip", resourceCulture);
            }
        }
        
        public static string AlarmConnDlg_RemoveTooltip {
            get {
                return ResourceManager.GetString("AlarmConnDlg_RemoveTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        /// AlarmDateError, AlarmEndDateError and AlarmStartDateError are three separate keys.
        /// Because the order ignores case and compares letter by letter, AlarmStartDateError sits
        /// after AlarmsObject_Filter, far from the other two.
        /// </summary>
        public static string AlarmDateError {
            get {
                return ResourceManager.GetString("AlarmDateError", resourceCulture);
            }
        }
        
        public static string AlarmDateRTNow {
            get {
                return ResourceManager.GetString("AlarmDateRTNow", resourceCulture);
            }
        }
        
        public static string AlarmEndDateError {
            get {
                return ResourceManager.GetString("AlarmEndDateError", resourceCulture);
            }
        }
        
        public static string AlarmEnumeration_Error_TagsIsDirtyOpened {
            get {
                return ResourceManager.GetString("AlarmEnumeration_Error_TagsIsDirtyOpened", resourceCulture);
            }
        }
        
        /// <summary>
        /// Joined forms such as this one and AlarmTagConfigHeaderConfig are different keys from
        /// underscore forms such as AlarmTagConfig_HeaderConfig and
        /// AlarmPropEditConfig_HeaderConfig. A lookup on one never returns another.
        /// </summary>
        public static string AlarmGridConfigHeaderConfig {
            get {
                return ResourceManager.GetString("AlarmGridConfigHeaderConfig", resourceCulture);
            }
        }
        
        /// <summary>
        /// The value is text whatever type word appears in the name. A caller that wants a bool or
        /// a number gets only the stored string.
        /// </summary>
        public static string AlarmItem_Boolean {
            get {
                return ResourceManager.GetString("AlarmItem_Boolean", resourceCulture);
            }
        }
        
        public static string AlarmItem_Numeric {
            get {
                return ResourceManager.GetString("AlarmItem_Numeric", resourceCulture);
            }
        }
        
        /// <summary>
        /// The AlarmManager_ keys go through the same culture fallback as every other key. Their
        /// text depends on resourceCulture as well, since no key here is pinned to the neutral
        /// culture.
        /// </summary>
        public static string AlarmManager_Debug_Save_Database {
            get {
                return ResourceManager.GetString("AlarmManager_Debug_Save_Database", resourceCulture);
            }
        }
        
        public static string AlarmManager_DebugLog_Database {
            get {
                return ResourceManager.GetString("AlarmManager_DebugLog_Database", resourceCulture);
            }
        }
        
        public static string AlarmManager_DebugLog_Database_Error {
            get {
                return ResourceManager.GetString("AlarmManager_DebugLog_Database_Error", resourceCulture);
            }
        }
        
        public static string AlarmManager_DebugLog_Disk {
            get {
                return ResourceManager.GetString("AlarmManager_DebugLog_Disk", resourceCulture);
            }
        }
        
        /// <summary>
        /// Keys from here to AlarmNotificaiton_Whatsapp use the prefix AlarmNotificaiton_, while
        /// the three after them use AlarmNotification_. Resource entries must match each spelling
        /// as written here. The letter difference, i before t, is also why the two runs sort in
        /// this order.
        /// </summary>
        public static string AlarmNotificaiton_Email {
            get {
                return ResourceManager.GetString("AlarmNotificaiton_Email", resourceCulture);
            }
        }
        
        public static string AlarmNotificaiton_EmailWhastApp {
            get {
                return ResourceManager.GetString("AlarmNotificaiton_EmailWhastApp", resourceCulture);
            }
        }
        
        public static string AlarmNotificaiton_TagBool {
            get {
                return ResourceManager.GetString("AlarmNotificaiton_TagBool", resourceCulture);
            }
        }
        
        public static string AlarmNotificaiton_TagInteger {
            get {
                return ResourceManager.GetString("AlarmNotificaiton_TagInteger", resourceCulture);
            }
        }
        
        public static string AlarmNotificaiton_TagName {
            get {
                return ResourceManager.GetString("AlarmNotificaiton_TagName", resourceCulture);
            }
        }
        
        public static string AlarmNotificaiton_TagNumeric {
            get {
                return ResourceManager.GetString("AlarmNotificaiton_TagNumeric", resourceCulture);
            }
        }
        
        public static string AlarmNotificaiton_Whatsapp {
            get {
                return ResourceManager.GetString("AlarmNotificaiton_Whatsapp", resourceCulture);
            }
        }
        
        public static string AlarmNotification_EmailSender {
            get {
                return ResourceManager.GetString("AlarmNotification_EmailSender", resourceCulture);
            }
        }
        
        public static string AlarmNotification_Remove {
            get {
                return ResourceManager.GetString("AlarmNotification_Remove", resourceCulture);
            }
        }
        
        public static string AlarmNotification_WhatsappSender {
            get {
                return ResourceManager.GetString("AlarmNotification_WhatsappSender", resourceCulture);
            }
        }
        
        /// <summary>
        /// Export and Import here return labels only; the getters perform no import or export
        /// themselves.
        /// </summary>
        public static string AlarmObject_Export {
            get {
                return ResourceManager.GetString("AlarmObject_Export", resourceCulture);
            }
        }
        
        public static string AlarmObject_Import {
            get {
                return ResourceManager.GetString("AlarmObject_Import", resourceCulture);
            }
        }
        
        public static string AlarmObject_NewGroup {
            get {
                return ResourceManager.GetString("AlarmObject_NewGroup", resourceCulture);
            }
        }
        
        public static string AlarmObject_TagsGroup {
            get {
                return ResourceManager.GetString("AlarmObject_TagsGroup", resourceCulture);
            }
        }
        
        /// <summary>
        /// Even names like Width and Alignment return text, not numeric or enum values. Any parsing
        /// falls to the caller and depends on the text for the current resourceCulture.
        /// </summary>
        public static string AlarmPropEditConfig_Alignment {
            get {
                return ResourceManager.GetString("AlarmPropEditConfig_Alignment", resourceCulture);
            }
        }
        
        public static string AlarmPropEditConfig_Header {
            get {
                return ResourceManager.GetString("AlarmPropEditConfig_Header", resourceCulture);
            }
        }
        
        public static string AlarmPropEditConfig_HeaderConfig {
            get {
                return ResourceManager.GetString("AlarmPropEditConfig_HeaderConfig", resourceCulture);
            }
        }
        
        public static string AlarmPropEditConfig_HeaderGrid {
            get {
                return ResourceManager.GetString("AlarmPropEditConfig_HeaderGrid", resourceCulture);
            }
        }
        
        public static string AlarmPropEditConfig_SelectedPath {
            get {
                return ResourceManager.GetString("AlarmPropEditConfig_SelectedPath", resourceCulture);
            }
        }
        
        public static string AlarmPropEditConfig_Width {
            get {
                return ResourceManager.GetString("AlarmPropEditConfig_Width", resourceCulture);
            }
        }
        
        /// <summary>
        /// Alarms_Name sorts after AlarmPropEditConfig_Width because p precedes s. It comes before
        /// AlarmsConfigDialog_Title because an underscore precedes letters.
        /// </summary>
        public static string Alarms_Name {
            get {
                return ResourceManager.GetString("Alarms_Name", resourceCulture);
            }
        }
        
        public static string AlarmsConfigDialog_Title {
            get {
                return ResourceManager.GetString("AlarmsConfigDialog_Title", resourceCulture);
            }
        }
        
        /// <summary>
        /// The AlarmsMigration_Log1 to Log7 keys have single-digit suffixes. Here name order and
        /// numeric order agree, unlike the About_ keys.
        /// </summary>
        public static string AlarmsMigration_CheckFile {
            get {
                return ResourceManager.GetString("AlarmsMigration_CheckFile", resourceCulture);
            }
        }
        
        public static string AlarmsMigration_Log1 {
            get {
                return ResourceManager.GetString("AlarmsMigration_Log1", resourceCulture);
            }
        }
        
        public static string AlarmsMigration_Log2 {
            get {
                return ResourceManager.GetString("AlarmsMigration_Log2", resourceCulture);
            }
        }
        
        public static string AlarmsMigration_Log3 {
            get {
                return ResourceManager.GetString("AlarmsMigration_Log3", resourceCulture);
            }
        }
        
        public static string AlarmsMigration_Log4 {
            get {
                return ResourceManager.GetString("AlarmsMigration_Log4", resourceCulture);
            }
        }
        
        public static string AlarmsMigration_Log5 {
            get {
                return ResourceManager.GetString("AlarmsMigration_Log5", resourceCulture);
            }
        }
        
        public static string AlarmsMigration_Log6 {
            get {
                return ResourceManager.GetString("AlarmsMigration_Log6", resourceCulture);
            }
        }
        
        public static string AlarmsMigration_Log7 {
            get {
                return ResourceManager.GetString("AlarmsMigration_Log7", resourceCulture);
            }
        }
        
        /// <summary>
        /// The lowercase tooltip in this key matters because the lookup is case-sensitive. An entry
        /// named AlarmsNotification_Add_Tooltip would not match.
        /// </summary>
        public static string AlarmsNotification_Add_tooltip {
            get {
                return ResourceManager.GetString("AlarmsNotification_Add_tooltip", resourceCulture);
            }
        }
        
        public static string AlarmsNotification_Header {
            get {
                return ResourceManager.GetString("AlarmsNotification_Header", resourceCulture);
            }
        }
        
        public static string AlarmsNotification_InvalidAlias {
            get {
                return ResourceManager.GetString("AlarmsNotification_InvalidAlias", resourceCulture);
            }
        }
        
        public static string AlarmsNotification_IsEnabled {
            get {
                return ResourceManager.GetString("AlarmsNotification_IsEnabled", resourceCulture);
            }
        }
        
        public static string AlarmsNotification_RemoveQuestion {
            get {
                return ResourceManager.GetString("AlarmsNotification_RemoveQuestion", resourceCulture);
            }
        }
        
        public static string AlarmsObject_Filter {
            get {
                return ResourceManager.GetString("AlarmsObject_Filter", resourceCulture);
            }
        }
        
        public static string AlarmStartDateError {
            get {
                return ResourceManager.GetString("AlarmStartDateError", resourceCulture);
            }
        }
        
        /// <summary>
        /// The AlarmTagConfig_ keys run from Deviation to WatchDog. Hi, HiHi, Lo and LoLo are four
        /// distinct keys, and a shorter key is never used as a fallback for a longer one.
        /// </summary>
        public static string AlarmTagConfig_Deviation {
            get {
                return ResourceManager.GetString("AlarmTagConfig_Deviation", resourceCulture);
            }
        }
        
        public static string AlarmTagConfig_False {
            get {
                return ResourceManager.GetString("AlarmTagConfig_False", resourceCulture);
            }
        }
        
        public static string AlarmTagConfig_Freeze {
            get {
                return ResourceManager.GetString("AlarmTagConfig_Freeze", resourceCulture);
            }
        }
        
        public static string AlarmTagConfig_HeaderConfig {
            get {
                return ResourceManager.GetString("AlarmTagConfig_HeaderConfig", resourceCulture);
            }
        }
        
        public static string AlarmTagConfig_HeaderTagDetails {
            get {
                return ResourceManager.GetString("AlarmTagConfig_HeaderTagDetails", resourceCulture);
            }
        }
        
        public static string AlarmTagConfig_HeaderTags {
            get {
                return ResourceManager.GetString("AlarmTagConfig_HeaderTags", resourceCulture);
            }
        }
        
        public static string AlarmTagConfig_Hi {
            get {
                return ResourceManager.GetString("AlarmTagConfig_Hi", resourceCulture);
            }
        }
        
        public static string AlarmTagConfig_HiHi {
            get {
                return ResourceManager.GetString("AlarmTagConfig_HiHi", resourceCulture);
            }
        }
        
        public static string AlarmTagConfig_Lo {
            get {
                return ResourceManager.GetString("AlarmTagConfig_Lo", resourceCulture);
            }
        }
        
        public static string AlarmTagConfig_LoLo {
            get {
                return ResourceManager.GetString("AlarmTagConfig_LoLo", resourceCulture);
            }
        }
        
        public static string AlarmTagConfig_NewTag {
            get {
                return ResourceManager.GetString("AlarmTagConfig_NewTag", resourceCulture);
            }
        }
        
        public static string AlarmTagConfig_SelectedItem {
            get {
                return ResourceManager.GetString("AlarmTagConfig_SelectedItem", resourceCulture);
            }
        }
        
        /// <summary>
        /// True and False here are resource texts whose values can vary by culture. They need not
        /// equal bool.TrueString or bool.FalseString.
        /// </summary>
        public static string AlarmTagConfig_True {
            get {
                return ResourceManager.GetString("AlarmTagConfig_True", resourceCulture);
            }
        }
        
        public static string AlarmTagConfig_WatchDog {
            get {
                return ResourceManager.GetString("AlarmTagConfig_WatchDog", resourceCulture);
            }
        }
        
        /// <summary>
        /// This sorts after AlarmTagConfig_WatchDog because the underscore forms come first in this
        /// ordering.
        /// </summary>
        public static string AlarmTagConfigHeaderConfig {
            get {
                return ResourceManager.GetString("AlarmTagConfigHeaderConfig", resourceCulture);
            }
        }
        
        public static string AlarmTagsDialog_Confirm_Message {
            get {
                return ResourceManager.GetString("AlarmTagsDialog_Confirm_Message", resourceCulture);
            }
        }
        
        public static string AlarmTagsDialog_Confirm_Title {
            get {
                return ResourceManager.GetString("AlarmTagsDialog_Confirm_Title", resourceCulture);
            }
        }
        
        /// <summary>
        /// This shares its last word with Alarm_SelectOne but is a different key. Each culture
        /// needs both entries for both texts to be localized.
        /// </summary>
        public static string AlarmTagsDialog_SelectOne {
            get {
                return ResourceManager.GetString("AlarmTagsDialog_SelectOne", resourceCulture);
            }
        }
        
        public static string AlarmView_Alarm {
            get {
                return ResourceManager.GetString("AlarmView_Alarm", resourceCulture);
            }
        }
        
        public static string AlarmView_Days {
            get {
                return ResourceManager.GetString("AlarmView_Days", resourceCulture);
            }
        }
        
        public static string AlarmView_ImportExport_OkImportMessage {
            get {
                return ResourceManager.GetString("AlarmView_ImportExport_OkImportMessage", resourceCulture);
            }
        }
        
        /// <summary>
        /// This returns text only; the getter decides nothing about keeping or deleting history.
        /// </summary>
        public static string AlarmView_NeverDeleteHistory {
            get {
                return ResourceManager.GetString("AlarmView_NeverDeleteHistory", resourceCulture);
            }
        }
        
        public static string AlarmView_Title {
            get {
                return ResourceManager.GetString("AlarmView_Title", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key is the property name exactly, AlgorithDlg_Algorith included. An entry spelled
        /// any other way leaves this getter returning null.
        /// </summary>
        public static string AlgorithDlg_Algorith {
            get {
                return ResourceManager.GetString("AlgorithDlg_Algorith", resourceCulture);
            }
        }
        
        public static string AlgorithDlg_Info {
            get {
                return ResourceManager.GetString("AlgorithDlg_Info", resourceCulture);
            }
        }
        
        /// <summary>
        /// TipoObjeto1 through TipoObjeto9 are nine separate keys with single-digit suffixes, so
        /// their name order matches their numbers. A caller choosing one by number must map the
        /// number to a property itself, or pass the built key string to ResourceManager.GetString
        /// directly.
        /// </summary>
        public static string AlgorithDlg_TipoObjeto1 {
            get {
                return ResourceManager.GetString("AlgorithDlg_TipoObjeto1", resourceCulture);
            }
        }
        
        public static string AlgorithDlg_TipoObjeto2 {
            get {
                return ResourceManager.GetString("AlgorithDlg_TipoObjeto2", resourceCulture);
            }
        }
        
        public static string AlgorithDlg_TipoObjeto3 {
            get {
                return ResourceManager.GetString("AlgorithDlg_TipoObjeto3", resourceCulture);
            }
        }
        
        public static string AlgorithDlg_TipoObjeto4 {
            get {
                return ResourceManager.GetString("AlgorithDlg_TipoObjeto4", resourceCulture);
            }
        }
        
        public static string AlgorithDlg_TipoObjeto5 {
            get {
                return ResourceManager.GetString("AlgorithDlg_TipoObjeto5", resourceCulture);
            }
        }
        
        public static string AlgorithDlg_TipoObjeto6 {
            get {
                return ResourceManager.GetString("AlgorithDlg_TipoObjeto6", resourceCulture);
            }
        }
        
        public static string AlgorithDlg_TipoObjeto7 {
            get {
                return ResourceManager.GetString("AlgorithDlg_TipoObjeto7", resourceCulture);
            }
        }
        
        public static string AlgorithDlg_TipoObjeto8 {
            get {
                return ResourceManager.GetString("AlgorithDlg_TipoObjeto8", resourceCulture);
            }
        }
        
        /// <summary>
        /// This is the last property in the class. A new key added after it keeps the name order
        /// only if it sorts after AlgorithDlg_TipoObjeto9.
        /// </summary>
        public static string AlgorithDlg_TipoObjeto9 {
            get {
                return ResourceManager.GetString("AlgorithDlg_TipoObjeto9", resourceCulture);
            }
        }
    }
}
