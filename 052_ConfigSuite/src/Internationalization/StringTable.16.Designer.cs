namespace ConfigSuite.Internationalization {
    public partial class StringTable {
        
        public static string Migration_Cancel {
            get {
                return ResourceManager.GetString("Migration_Cancel", eD54ywBtt6v);
            }
        }
        
        public static string Migration_Error {
            get {
                return ResourceManager.GetString("Migration_Error", eD54ywBtt6v);
            }
        }
        
        public static string Migration_Success {
            get {
                return ResourceManager.GetString("Migration_Success", eD54ywBtt6v);
            }
        }
        
        public static string MigrationVerson_Question {
            get {
                return ResourceManager.GetString("MigrationVerson_Question", eD54ywBtt6v);
            }
        }
        
        public static string Migrator_MigratingFileDescription {
            get {
                return ResourceManager.GetString("Migrator_MigratingFileDescription", eD54ywBtt6v);
            }
        }
        
        public static string Migrator_Waiting {
            get {
                return ResourceManager.GetString("Migrator_Waiting", eD54ywBtt6v);
            }
        }
        
        public static string MinChangedValueMessage {
            get {
                return ResourceManager.GetString("MinChangedValueMessage", eD54ywBtt6v);
            }
        }
        
        public static string MinValueMessage {
            get {
                return ResourceManager.GetString("MinValueMessage", eD54ywBtt6v);
            }
        }
        
        public static string Misc {
            get {
                return ResourceManager.GetString("Misc", eD54ywBtt6v);
            }
        }
        
        public static string Mqtt_Label_QoS {
            get {
                return ResourceManager.GetString("Mqtt_Label_QoS", eD54ywBtt6v);
            }
        }
        
        public static string Mqtt_Label_Retain {
            get {
                return ResourceManager.GetString("Mqtt_Label_Retain", eD54ywBtt6v);
            }
        }
        
        public static string Mqtt_Label_Topic {
            get {
                return ResourceManager.GetString("Mqtt_Label_Topic", eD54ywBtt6v);
            }
        }
        
        public static string Mqtt_QoS {
            get {
                return ResourceManager.GetString("Mqtt_QoS", eD54ywBtt6v);
            }
        }
        
        public static string MQTT_ReadSubscription {
            get {
                return ResourceManager.GetString("MQTT_ReadSubscription", eD54ywBtt6v);
            }
        }
        
        public static string Mqtt_Retain {
            get {
                return ResourceManager.GetString("Mqtt_Retain", eD54ywBtt6v);
            }
        }
        
        public static string Mqtt_Topic {
            get {
                return ResourceManager.GetString("Mqtt_Topic", eD54ywBtt6v);
            }
        }
        
        public static string MQTT_WritePublish {
            get {
                return ResourceManager.GetString("MQTT_WritePublish", eD54ywBtt6v);
            }
        }
        
        public static string Msg_Version {
            get {
                return ResourceManager.GetString("Msg_Version", eD54ywBtt6v);
            }
        }
        
        public static string MsgError_GraphicDllDoesntExist {
            get {
                return ResourceManager.GetString("MsgError_GraphicDllDoesntExist", eD54ywBtt6v);
            }
        }
        
        public static string MsgError_GraphicDoesntExist {
            get {
                return ResourceManager.GetString("MsgError_GraphicDoesntExist", eD54ywBtt6v);
            }
        }
        
        public static string MsgQddMsg {
            get {
                return ResourceManager.GetString("MsgQddMsg", eD54ywBtt6v);
            }
        }
        
        public static string MsgQtdErro {
            get {
                return ResourceManager.GetString("MsgQtdErro", eD54ywBtt6v);
            }
        }
        
        public static string MsgQtdErroSingle {
            get {
                return ResourceManager.GetString("MsgQtdErroSingle", eD54ywBtt6v);
            }
        }
        
        public static string MsgZeroErro {
            get {
                return ResourceManager.GetString("MsgZeroErro", eD54ywBtt6v);
            }
        }
        
        public static string MTV_AddRowError {
            get {
                return ResourceManager.GetString("MTV_AddRowError", eD54ywBtt6v);
            }
        }
        
        public static string MTV_AddRowErrorPath {
            get {
                return ResourceManager.GetString("MTV_AddRowErrorPath", eD54ywBtt6v);
            }
        }
        
        public static string MTV_AddRowErrorTag {
            get {
                return ResourceManager.GetString("MTV_AddRowErrorTag", eD54ywBtt6v);
            }
        }
        
        public static string MTV_ComboBox_Add {
            get {
                return ResourceManager.GetString("MTV_ComboBox_Add", eD54ywBtt6v);
            }
        }
        
        public static string MTV_ComboBox_DynamicItem {
            get {
                return ResourceManager.GetString("MTV_ComboBox_DynamicItem", eD54ywBtt6v);
            }
        }
        
        public static string MTV_ComboBox_IsDynamicItems {
            get {
                return ResourceManager.GetString("MTV_ComboBox_IsDynamicItems", eD54ywBtt6v);
            }
        }
        
        public static string MTV_ComboBox_Items {
            get {
                return ResourceManager.GetString("MTV_ComboBox_Items", eD54ywBtt6v);
            }
        }
        
        public static string MTV_ComboBox_SelectedIndex {
            get {
                return ResourceManager.GetString("MTV_ComboBox_SelectedIndex", eD54ywBtt6v);
            }
        }
        
        public static string MTV_Config_InputEnable {
            get {
                return ResourceManager.GetString("MTV_Config_InputEnable", eD54ywBtt6v);
            }
        }
        
        public static string MTV_DelTag {
            get {
                return ResourceManager.GetString("MTV_DelTag", eD54ywBtt6v);
            }
        }
        
        public static string MTV_Description_Column {
            get {
                return ResourceManager.GetString("MTV_Description_Column", eD54ywBtt6v);
            }
        }
        
        public static string MTV_Error_DiferrentDimension {
            get {
                return ResourceManager.GetString("MTV_Error_DiferrentDimension", eD54ywBtt6v);
            }
        }
        
        public static string MTV_FillError {
            get {
                return ResourceManager.GetString("MTV_FillError", eD54ywBtt6v);
            }
        }
        
        public static string MTV_Image_IsDynamicImages {
            get {
                return ResourceManager.GetString("MTV_Image_IsDynamicImages", eD54ywBtt6v);
            }
        }
        
        public static string MTV_Info_StartIndexBiggerThanLength {
            get {
                return ResourceManager.GetString("MTV_Info_StartIndexBiggerThanLength", eD54ywBtt6v);
            }
        }
        
        public static string MTV_Info_ZeroCount {
            get {
                return ResourceManager.GetString("MTV_Info_ZeroCount", eD54ywBtt6v);
            }
        }
        
        public static string MTV_Script_Add_Deprecated {
            get {
                return ResourceManager.GetString("MTV_Script_Add_Deprecated", eD54ywBtt6v);
            }
        }
        
        public static string MTV_Script_Remove_Deprecated {
            get {
                return ResourceManager.GetString("MTV_Script_Remove_Deprecated", eD54ywBtt6v);
            }
        }
        
        public static string MTV_TagException_InvalidMember {
            get {
                return ResourceManager.GetString("MTV_TagException_InvalidMember", eD54ywBtt6v);
            }
        }
        
        public static string MTV_WrongStructure {
            get {
                return ResourceManager.GetString("MTV_WrongStructure", eD54ywBtt6v);
            }
        }
        
        public static string MTVConfig_Background {
            get {
                return ResourceManager.GetString("MTVConfig_Background", eD54ywBtt6v);
            }
        }
        
        public static string MTVConfig_Count {
            get {
                return ResourceManager.GetString("MTVConfig_Count", eD54ywBtt6v);
            }
        }
        
        public static string MTVConfig_Foreground {
            get {
                return ResourceManager.GetString("MTVConfig_Foreground", eD54ywBtt6v);
            }
        }
        
        public static string MTVConfig_Header {
            get {
                return ResourceManager.GetString("MTVConfig_Header", eD54ywBtt6v);
            }
        }
        
        public static string MTVConfig_HeaderAppearance {
            get {
                return ResourceManager.GetString("MTVConfig_HeaderAppearance", eD54ywBtt6v);
            }
        }
        
        public static string MTVConfig_HeaderColumns {
            get {
                return ResourceManager.GetString("MTVConfig_HeaderColumns", eD54ywBtt6v);
            }
        }
        
        public static string MTVConfig_HeaderGrid {
            get {
                return ResourceManager.GetString("MTVConfig_HeaderGrid", eD54ywBtt6v);
            }
        }
        
        public static string MTVConfig_HeaderLogic {
            get {
                return ResourceManager.GetString("MTVConfig_HeaderLogic", eD54ywBtt6v);
            }
        }
        
        public static string MTVConfig_Path {
            get {
                return ResourceManager.GetString("MTVConfig_Path", eD54ywBtt6v);
            }
        }
        
        public static string MTVConfig_StartIndex {
            get {
                return ResourceManager.GetString("MTVConfig_StartIndex", eD54ywBtt6v);
            }
        }
        
        public static string MTVConfig_Tag {
            get {
                return ResourceManager.GetString("MTVConfig_Tag", eD54ywBtt6v);
            }
        }
        
        public static string MTVConfig_Type {
            get {
                return ResourceManager.GetString("MTVConfig_Type", eD54ywBtt6v);
            }
        }
        
        public static string MTVConfig_UseCount {
            get {
                return ResourceManager.GetString("MTVConfig_UseCount", eD54ywBtt6v);
            }
        }
        
        public static string MTVConfig_Width {
            get {
                return ResourceManager.GetString("MTVConfig_Width", eD54ywBtt6v);
            }
        }
        
        public static string MTVIsDynamicBackground {
            get {
                return ResourceManager.GetString("MTVIsDynamicBackground", eD54ywBtt6v);
            }
        }
        
        public static string MTVItemInvalidIndex {
            get {
                return ResourceManager.GetString("MTVItemInvalidIndex", eD54ywBtt6v);
            }
        }
        
        public static string MultiServerPickList_Label {
            get {
                return ResourceManager.GetString("MultiServerPickList_Label", eD54ywBtt6v);
            }
        }
        
        public static string MultiServerPickList_Title {
            get {
                return ResourceManager.GetString("MultiServerPickList_Title", eD54ywBtt6v);
            }
        }
        
        public static string MultiTagViewer_AddError {
            get {
                return ResourceManager.GetString("MultiTagViewer_AddError", eD54ywBtt6v);
            }
        }
        
        public static string MultiTagViewer_ConfiguredItemNotFound {
            get {
                return ResourceManager.GetString("MultiTagViewer_ConfiguredItemNotFound", eD54ywBtt6v);
            }
        }
        
        public static string MultiTagViewer_NamePrefix {
            get {
                return ResourceManager.GetString("MultiTagViewer_NamePrefix", eD54ywBtt6v);
            }
        }
        
        public static string NameDialog_Name {
            get {
                return ResourceManager.GetString("NameDialog_Name", eD54ywBtt6v);
            }
        }
        
        public static string NameDialog_NameField {
            get {
                return ResourceManager.GetString("NameDialog_NameField", eD54ywBtt6v);
            }
        }
        
        public static string NameDialog_Title {
            get {
                return ResourceManager.GetString("NameDialog_Title", eD54ywBtt6v);
            }
        }
        
        public static string NavigatorWindow_ActiveFiles {
            get {
                return ResourceManager.GetString("NavigatorWindow_ActiveFiles", eD54ywBtt6v);
            }
        }
        
        public static string NavigatorWindow_ActiveToolWindows {
            get {
                return ResourceManager.GetString("NavigatorWindow_ActiveToolWindows", eD54ywBtt6v);
            }
        }
        
        public static string NetControl_Browse {
            get {
                return ResourceManager.GetString("NetControl_Browse", eD54ywBtt6v);
            }
        }
        
        public static string NetControl_Exception {
            get {
                return ResourceManager.GetString("NetControl_Exception", eD54ywBtt6v);
            }
        }
        
        public static string NetControl_InvalidDll {
            get {
                return ResourceManager.GetString("NetControl_InvalidDll", eD54ywBtt6v);
            }
        }
        
        public static string NetControlError {
            get {
                return ResourceManager.GetString("NetControlError", eD54ywBtt6v);
            }
        }
        
        public static string NewFact_Error_ReservedName {
            get {
                return ResourceManager.GetString("NewFact_Error_ReservedName", eD54ywBtt6v);
            }
        }
        
        public static string NewFolder {
            get {
                return ResourceManager.GetString("NewFolder", eD54ywBtt6v);
            }
        }
        
        public static string NewPen_Required {
            get {
                return ResourceManager.GetString("NewPen_Required", eD54ywBtt6v);
            }
        }
        
        public static string NewPen_Title {
            get {
                return ResourceManager.GetString("NewPen_Title", eD54ywBtt6v);
            }
        }
        
        public static string NewProject_Cancel {
            get {
                return ResourceManager.GetString("NewProject_Cancel", eD54ywBtt6v);
            }
        }
        
        public static string NewProject_Create {
            get {
                return ResourceManager.GetString("NewProject_Create", eD54ywBtt6v);
            }
        }
        
        public static string NewProject_Create_Exception {
            get {
                return ResourceManager.GetString("NewProject_Create_Exception", eD54ywBtt6v);
            }
        }
        
        public static string NewProject_Create_NotEmpty {
            get {
                return ResourceManager.GetString("NewProject_Create_NotEmpty", eD54ywBtt6v);
            }
        }
        
        public static string NewProject_CreateSubfolder {
            get {
                return ResourceManager.GetString("NewProject_CreateSubfolder", eD54ywBtt6v);
            }
        }
        
        public static string NewProject_NewProject {
            get {
                return ResourceManager.GetString("NewProject_NewProject", eD54ywBtt6v);
            }
        }
        
        public static string NewProject_ProjectName {
            get {
                return ResourceManager.GetString("NewProject_ProjectName", eD54ywBtt6v);
            }
        }
        
        public static string NewProject_ProjectPath {
            get {
                return ResourceManager.GetString("NewProject_ProjectPath", eD54ywBtt6v);
            }
        }
        
        public static string NewProject_Title {
            get {
                return ResourceManager.GetString("NewProject_Title", eD54ywBtt6v);
            }
        }
        
        public static string NewTag {
            get {
                return ResourceManager.GetString("NewTag", eD54ywBtt6v);
            }
        }
        
        public static string NewTag_DimColumn {
            get {
                return ResourceManager.GetString("NewTag_DimColumn", eD54ywBtt6v);
            }
        }
        
        public static string NewTag_DimPlain {
            get {
                return ResourceManager.GetString("NewTag_DimPlain", eD54ywBtt6v);
            }
        }
        
        public static string NewTag_DimRow {
            get {
                return ResourceManager.GetString("NewTag_DimRow", eD54ywBtt6v);
            }
        }
        
        public static string NewTag_Doc {
            get {
                return ResourceManager.GetString("NewTag_Doc", eD54ywBtt6v);
            }
        }
        
        public static string NewTag_Member {
            get {
                return ResourceManager.GetString("NewTag_Member", eD54ywBtt6v);
            }
        }
        
        public static string NewTag_NameAlreadyExist {
            get {
                return ResourceManager.GetString("NewTag_NameAlreadyExist", eD54ywBtt6v);
            }
        }
        
        public static string NewTag_Question {
            get {
                return ResourceManager.GetString("NewTag_Question", eD54ywBtt6v);
            }
        }
        
        public static string NewTag_SelectDocument {
            get {
                return ResourceManager.GetString("NewTag_SelectDocument", eD54ywBtt6v);
            }
        }
        
        public static string NewTag_SelectMember {
            get {
                return ResourceManager.GetString("NewTag_SelectMember", eD54ywBtt6v);
            }
        }
        
        public static string NewTag_SelectType {
            get {
                return ResourceManager.GetString("NewTag_SelectType", eD54ywBtt6v);
            }
        }
        
        public static string NewTag_Type {
            get {
                return ResourceManager.GetString("NewTag_Type", eD54ywBtt6v);
            }
        }
        
        public static string No {
            get {
                return ResourceManager.GetString("No", eD54ywBtt6v);
            }
        }
        
        public static string No_Permission_To_Open_Graphics {
            get {
                return ResourceManager.GetString("No_Permission_To_Open_Graphics", eD54ywBtt6v);
            }
        }
        
        public static string No_Support_For_Img_And_Gif {
            get {
                return ResourceManager.GetString("No_Support_For_Img_And_Gif", eD54ywBtt6v);
            }
        }
        
        public static string NoneEditor_Name {
            get {
                return ResourceManager.GetString("NoneEditor_Name", eD54ywBtt6v);
            }
        }
        
        public static string Not_Found_Screen_Error {
            get {
                return ResourceManager.GetString("Not_Found_Screen_Error", eD54ywBtt6v);
            }
        }
        
        public static string Notification {
            get {
                return ResourceManager.GetString("Notification", eD54ywBtt6v);
            }
        }
        
        public static string Notification_Body {
            get {
                return ResourceManager.GetString("Notification_Body", eD54ywBtt6v);
            }
        }
        
        public static string Notification_Constrols {
            get {
                return ResourceManager.GetString("Notification_Constrols", eD54ywBtt6v);
            }
        }
        
        public static string Notification_Email_DuplicatedAlias {
            get {
                return ResourceManager.GetString("Notification_Email_DuplicatedAlias", eD54ywBtt6v);
            }
        }
        
        public static string Notification_Email_EmptyAlias {
            get {
                return ResourceManager.GetString("Notification_Email_EmptyAlias", eD54ywBtt6v);
            }
        }
        
        public static string Notification_Email_EmptyEmail {
            get {
                return ResourceManager.GetString("Notification_Email_EmptyEmail", eD54ywBtt6v);
            }
        }
        
        public static string Notification_Email_InvalidFormat {
            get {
                return ResourceManager.GetString("Notification_Email_InvalidFormat", eD54ywBtt6v);
            }
        }
        
        public static string Notification_Email_InvalidProperty {
            get {
                return ResourceManager.GetString("Notification_Email_InvalidProperty", eD54ywBtt6v);
            }
        }
        
        public static string Notification_Email_InvalidPropertyValue {
            get {
                return ResourceManager.GetString("Notification_Email_InvalidPropertyValue", eD54ywBtt6v);
            }
        }
        
        public static string Notification_Email_MaxEmailLength {
            get {
                return ResourceManager.GetString("Notification_Email_MaxEmailLength", eD54ywBtt6v);
            }
        }
        
        public static string Notification_Email_NotFound {
            get {
                return ResourceManager.GetString("Notification_Email_NotFound", eD54ywBtt6v);
            }
        }
        
        public static string Notification_Email_UndefinedEmail {
            get {
                return ResourceManager.GetString("Notification_Email_UndefinedEmail", eD54ywBtt6v);
            }
        }
        
        public static string Notification_Subject {
            get {
                return ResourceManager.GetString("Notification_Subject", eD54ywBtt6v);
            }
        }
        
        public static string Notification_WhatsApp_DuplicatedAlias {
            get {
                return ResourceManager.GetString("Notification_WhatsApp_DuplicatedAlias", eD54ywBtt6v);
            }
        }
        
        public static string Notification_WhatsApp_EmptyAlias {
            get {
                return ResourceManager.GetString("Notification_WhatsApp_EmptyAlias", eD54ywBtt6v);
            }
        }
        
        public static string Notification_WhatsApp_EmptyNumber {
            get {
                return ResourceManager.GetString("Notification_WhatsApp_EmptyNumber", eD54ywBtt6v);
            }
        }
        
        public static string Notification_WhatsApp_InvalidNumber {
            get {
                return ResourceManager.GetString("Notification_WhatsApp_InvalidNumber", eD54ywBtt6v);
            }
        }
        
        public static string Notification_WhatsApp_InvalidProperty {
            get {
                return ResourceManager.GetString("Notification_WhatsApp_InvalidProperty", eD54ywBtt6v);
            }
        }
        
        public static string Notification_WhatsApp_UndefinedNumber {
            get {
                return ResourceManager.GetString("Notification_WhatsApp_UndefinedNumber", eD54ywBtt6v);
            }
        }
        
        public static string NotificationConnDlg_EditTooltip {
            get {
                return ResourceManager.GetString("NotificationConnDlg_EditTooltip", eD54ywBtt6v);
            }
        }
        
        public static string NotificationConnDlg_ExportTooltip {
            get {
                return ResourceManager.GetString("NotificationConnDlg_ExportTooltip", eD54ywBtt6v);
            }
        }
        
        public static string NotificationConnDlg_ImportTooltip {
            get {
                return ResourceManager.GetString("NotificationConnDlg_ImportTooltip", eD54ywBtt6v);
            }
        }
        
        public static string NotificationConnDlg_InsertTooltip {
            get {
                return ResourceManager.GetString("NotificationConnDlg_InsertTooltip", eD54ywBtt6v);
            }
        }
        
        public static string NotificationConnDlg_RemoveTooltip {
            get {
                return ResourceManager.GetString("NotificationConnDlg_RemoveTooltip", eD54ywBtt6v);
            }
        }
        
        public static string NotImplemented_Linux {
            get {
                return ResourceManager.GetString("NotImplemented_Linux", eD54ywBtt6v);
            }
        }
        
        public static string Number_of_tags {
            get {
                return ResourceManager.GetString("Number_of_tags", eD54ywBtt6v);
            }
        }
        
        public static string NumericParameter_MaxValue {
            get {
                return ResourceManager.GetString("NumericParameter_MaxValue", eD54ywBtt6v);
            }
        }
        
        public static string NumericParameter_MinValue {
            get {
                return ResourceManager.GetString("NumericParameter_MinValue", eD54ywBtt6v);
            }
        }
        
        public static string NumericParameters_MaxValueFieldName {
            get {
                return ResourceManager.GetString("NumericParameters_MaxValueFieldName", eD54ywBtt6v);
            }
        }
        
        public static string NumericParameters_MinValueFieldName {
            get {
                return ResourceManager.GetString("NumericParameters_MinValueFieldName", eD54ywBtt6v);
            }
        }
        
        public static string ObjectBiggerThanWindow_ResizeMessage {
            get {
                return ResourceManager.GetString("ObjectBiggerThanWindow_ResizeMessage", eD54ywBtt6v);
            }
        }
        
        public static string ObjectBiggerThanWindow_UnresizableObjectMessage {
            get {
                return ResourceManager.GetString("ObjectBiggerThanWindow_UnresizableObjectMessage", eD54ywBtt6v);
            }
        }
        
        public static string ObjectName_Error {
            get {
                return ResourceManager.GetString("ObjectName_Error", eD54ywBtt6v);
            }
        }
        
        public static string ObjectTagsDataGrid_CopyError {
            get {
                return ResourceManager.GetString("ObjectTagsDataGrid_CopyError", eD54ywBtt6v);
            }
        }
        
        public static string ObjectTagsDataGrid_PasteError {
            get {
                return ResourceManager.GetString("ObjectTagsDataGrid_PasteError", eD54ywBtt6v);
            }
        }
        
        public static string OPC_Da_Connect {
            get {
                return ResourceManager.GetString("OPC_Da_Connect", eD54ywBtt6v);
            }
        }
        
        public static string OPC_Da_Connect_Error {
            get {
                return ResourceManager.GetString("OPC_Da_Connect_Error", eD54ywBtt6v);
            }
        }
        
        public static string OPC_Da_Connect_Successfully {
            get {
                return ResourceManager.GetString("OPC_Da_Connect_Successfully", eD54ywBtt6v);
            }
        }
        
        public static string OPC_Erro_AdicionarItem {
            get {
                return ResourceManager.GetString("OPC_Erro_AdicionarItem", eD54ywBtt6v);
            }
        }
        
        public static string OPC_UA_Browser_Wait {
            get {
                return ResourceManager.GetString("OPC_UA_Browser_Wait", eD54ywBtt6v);
            }
        }
        
        public static string OPC_UA_Client_ArrayBrowseMode {
            get {
                return ResourceManager.GetString("OPC_UA_Client_ArrayBrowseMode", eD54ywBtt6v);
            }
        }
        
        public static string OPC_UA_Client_NodePerElement {
            get {
                return ResourceManager.GetString("OPC_UA_Client_NodePerElement", eD54ywBtt6v);
            }
        }
        
        public static string OPC_UA_Client_SingleArrayNode {
            get {
                return ResourceManager.GetString("OPC_UA_Client_SingleArrayNode", eD54ywBtt6v);
            }
        }
        
        public static string OpcAccess_None {
            get {
                return ResourceManager.GetString("OpcAccess_None", eD54ywBtt6v);
            }
        }
        
        public static string OpcAccess_Read {
            get {
                return ResourceManager.GetString("OpcAccess_Read", eD54ywBtt6v);
            }
        }
        
        public static string OpcAccess_ReadWrite {
            get {
                return ResourceManager.GetString("OpcAccess_ReadWrite", eD54ywBtt6v);
            }
        }
        
        public static string OpcAccess_Write {
            get {
                return ResourceManager.GetString("OpcAccess_Write", eD54ywBtt6v);
            }
        }
        
        public static string OPCClient_ErrorToConnect {
            get {
                return ResourceManager.GetString("OPCClient_ErrorToConnect", eD54ywBtt6v);
            }
        }
        
        public static string OpcCopied {
            get {
                return ResourceManager.GetString("OpcCopied", eD54ywBtt6v);
            }
        }
        
        public static string OpcDa_Browser_Error {
            get {
                return ResourceManager.GetString("OpcDa_Browser_Error", eD54ywBtt6v);
            }
        }
        
        public static string OpcDa_Browser_Filter {
            get {
                return ResourceManager.GetString("OpcDa_Browser_Filter", eD54ywBtt6v);
            }
        }
        
        public static string OPCDA_Browser_NotImplemented {
            get {
                return ResourceManager.GetString("OPCDA_Browser_NotImplemented", eD54ywBtt6v);
            }
        }
        
        public static string OpcDa_Browser_SelectedItemId {
            get {
                return ResourceManager.GetString("OpcDa_Browser_SelectedItemId", eD54ywBtt6v);
            }
        }
        
        public static string OpcDa_Browser_Server {
            get {
                return ResourceManager.GetString("OpcDa_Browser_Server", eD54ywBtt6v);
            }
        }
        
        public static string OpcDa_Browser_Status {
            get {
                return ResourceManager.GetString("OpcDa_Browser_Status", eD54ywBtt6v);
            }
        }
        
        public static string OpcDa_Browser_Status_OK {
            get {
                return ResourceManager.GetString("OpcDa_Browser_Status_OK", eD54ywBtt6v);
            }
        }
        
        public static string OpcDa_Browser_Status_UnspecifiedError {
            get {
                return ResourceManager.GetString("OpcDa_Browser_Status_UnspecifiedError", eD54ywBtt6v);
            }
        }
        
        public static string OpcDa_Browser_Title {
            get {
                return ResourceManager.GetString("OpcDa_Browser_Title", eD54ywBtt6v);
            }
        }
        
        public static string OPCDA_Editor {
            get {
                return ResourceManager.GetString("OPCDA_Editor", eD54ywBtt6v);
            }
        }
        
        public static string OPCDA_Error_InvalidItem {
            get {
                return ResourceManager.GetString("OPCDA_Error_InvalidItem", eD54ywBtt6v);
            }
        }
        
        public static string OPCDA_ServerException {
            get {
                return ResourceManager.GetString("OPCDA_ServerException", eD54ywBtt6v);
            }
        }
        
        public static string OPCDA_ServerNotRegister {
            get {
                return ResourceManager.GetString("OPCDA_ServerNotRegister", eD54ywBtt6v);
            }
        }
        
        public static string OPCDA_ServerReconnected {
            get {
                return ResourceManager.GetString("OPCDA_ServerReconnected", eD54ywBtt6v);
            }
        }
        
        public static string OPCDA_WriteError_ServerNotAvailable {
            get {
                return ResourceManager.GetString("OPCDA_WriteError_ServerNotAvailable", eD54ywBtt6v);
            }
        }
        
        public static string OpcDaCache_Exception {
            get {
                return ResourceManager.GetString("OpcDaCache_Exception", eD54ywBtt6v);
            }
        }
        
        public static string OPCDAEditor_Name {
            get {
                return ResourceManager.GetString("OPCDAEditor_Name", eD54ywBtt6v);
            }
        }
        
        public static string OPCDAGroup_Exception {
            get {
                return ResourceManager.GetString("OPCDAGroup_Exception", eD54ywBtt6v);
            }
        }
        
        public static string OPCEngine_InvalidDevice_Log {
            get {
                return ResourceManager.GetString("OPCEngine_InvalidDevice_Log", eD54ywBtt6v);
            }
        }
        
        public static string OPCEngine_Name {
            get {
                return ResourceManager.GetString("OPCEngine_Name", eD54ywBtt6v);
            }
        }
        
        public static string OPCGroup_Activated {
            get {
                return ResourceManager.GetString("OPCGroup_Activated", eD54ywBtt6v);
            }
        }
        
        public static string OPCGroup_Deactivated {
            get {
                return ResourceManager.GetString("OPCGroup_Deactivated", eD54ywBtt6v);
            }
        }
        
        public static string OPCGroup_InitialWriteError {
            get {
                return ResourceManager.GetString("OPCGroup_InitialWriteError", eD54ywBtt6v);
            }
        }
        
        public static string OPCGroup_ItemRead {
            get {
                return ResourceManager.GetString("OPCGroup_ItemRead", eD54ywBtt6v);
            }
        }
        
        public static string OPCGroup_ItemReadError {
            get {
                return ResourceManager.GetString("OPCGroup_ItemReadError", eD54ywBtt6v);
            }
        }
        
        public static string OPCGroup_ItemWritten {
            get {
                return ResourceManager.GetString("OPCGroup_ItemWritten", eD54ywBtt6v);
            }
        }
        
        public static string OPCGroup_WriteError {
            get {
                return ResourceManager.GetString("OPCGroup_WriteError", eD54ywBtt6v);
            }
        }
        
        public static string OPCHDA_Bounds {
            get {
                return ResourceManager.GetString("OPCHDA_Bounds", eD54ywBtt6v);
            }
        }
        
        public static string OPCHDA_EndTime {
            get {
                return ResourceManager.GetString("OPCHDA_EndTime", eD54ywBtt6v);
            }
        }
        
        public static string OpcHDA_Error_InsertReplace {
            get {
                return ResourceManager.GetString("OpcHDA_Error_InsertReplace", eD54ywBtt6v);
            }
        }
        
        public static string OpcHDA_Error_Read {
            get {
                return ResourceManager.GetString("OpcHDA_Error_Read", eD54ywBtt6v);
            }
        }
        
        public static string OPCHDA_InsertReplaceOption {
            get {
                return ResourceManager.GetString("OPCHDA_InsertReplaceOption", eD54ywBtt6v);
            }
        }
        
        public static string OPCHDA_Item {
            get {
                return ResourceManager.GetString("OPCHDA_Item", eD54ywBtt6v);
            }
        }
        
        public static string OPCHDA_Items {
            get {
                return ResourceManager.GetString("OPCHDA_Items", eD54ywBtt6v);
            }
        }
        
        public static string OPCHDA_ItemType {
            get {
                return ResourceManager.GetString("OPCHDA_ItemType", eD54ywBtt6v);
            }
        }
        
        public static string OPCHDA_NumValues {
            get {
                return ResourceManager.GetString("OPCHDA_NumValues", eD54ywBtt6v);
            }
        }
        
        public static string OPCHDA_ReadOption {
            get {
                return ResourceManager.GetString("OPCHDA_ReadOption", eD54ywBtt6v);
            }
        }
        
        public static string OPCHDA_ResampleInterval {
            get {
                return ResourceManager.GetString("OPCHDA_ResampleInterval", eD54ywBtt6v);
            }
        }
        
        public static string OPCHDA_StartTime {
            get {
                return ResourceManager.GetString("OPCHDA_StartTime", eD54ywBtt6v);
            }
        }
        
        public static string OPCHDA_Sync {
            get {
                return ResourceManager.GetString("OPCHDA_Sync", eD54ywBtt6v);
            }
        }
        
        public static string OPCHDA_Tag {
            get {
                return ResourceManager.GetString("OPCHDA_Tag", eD54ywBtt6v);
            }
        }
        
        public static string OpcHDACache_Exception {
            get {
                return ResourceManager.GetString("OpcHDACache_Exception", eD54ywBtt6v);
            }
        }
        
        public static string OPCHDAEditor_BrowseItemError {
            get {
                return ResourceManager.GetString("OPCHDAEditor_BrowseItemError", eD54ywBtt6v);
            }
        }
        
        public static string OPCHDAEditor_ItemTypeNotImplemented {
            get {
                return ResourceManager.GetString("OPCHDAEditor_ItemTypeNotImplemented", eD54ywBtt6v);
            }
        }
        
        public static string OPCHDAEngine_ConnectError {
            get {
                return ResourceManager.GetString("OPCHDAEngine_ConnectError", eD54ywBtt6v);
            }
        }
    }
}
