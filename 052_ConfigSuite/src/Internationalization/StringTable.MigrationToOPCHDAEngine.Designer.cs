namespace ConfigSuite.Internationalization {
    public partial class StringTable {
        
        public static string Migration_Cancel {
            get {
                return ResourceManager.GetString("Migration_Cancel", resourceCulture);
            }
        }
        
        public static string Migration_Error {
            get {
                return ResourceManager.GetString("Migration_Error", resourceCulture);
            }
        }
        
        public static string Migration_Success {
            get {
                return ResourceManager.GetString("Migration_Success", resourceCulture);
            }
        }
        
        public static string MigrationVerson_Question {
            get {
                return ResourceManager.GetString("MigrationVerson_Question", resourceCulture);
            }
        }
        
        public static string Migrator_MigratingFileDescription {
            get {
                return ResourceManager.GetString("Migrator_MigratingFileDescription", resourceCulture);
            }
        }
        
        public static string Migrator_Waiting {
            get {
                return ResourceManager.GetString("Migrator_Waiting", resourceCulture);
            }
        }
        
        public static string MinChangedValueMessage {
            get {
                return ResourceManager.GetString("MinChangedValueMessage", resourceCulture);
            }
        }
        
        public static string MinValueMessage {
            get {
                return ResourceManager.GetString("MinValueMessage", resourceCulture);
            }
        }
        
        public static string Misc {
            get {
                return ResourceManager.GetString("Misc", resourceCulture);
            }
        }
        
        public static string Mqtt_Label_QoS {
            get {
                return ResourceManager.GetString("Mqtt_Label_QoS", resourceCulture);
            }
        }
        
        public static string Mqtt_Label_Retain {
            get {
                return ResourceManager.GetString("Mqtt_Label_Retain", resourceCulture);
            }
        }
        
        public static string Mqtt_Label_Topic {
            get {
                return ResourceManager.GetString("Mqtt_Label_Topic", resourceCulture);
            }
        }
        
        public static string Mqtt_QoS {
            get {
                return ResourceManager.GetString("Mqtt_QoS", resourceCulture);
            }
        }
        
        public static string MQTT_ReadSubscription {
            get {
                return ResourceManager.GetString("MQTT_ReadSubscription", resourceCulture);
            }
        }
        
        public static string Mqtt_Retain {
            get {
                return ResourceManager.GetString("Mqtt_Retain", resourceCulture);
            }
        }
        
        public static string Mqtt_Topic {
            get {
                return ResourceManager.GetString("Mqtt_Topic", resourceCulture);
            }
        }
        
        public static string MQTT_WritePublish {
            get {
                return ResourceManager.GetString("MQTT_WritePublish", resourceCulture);
            }
        }
        
        public static string Msg_Version {
            get {
                return ResourceManager.GetString("Msg_Version", resourceCulture);
            }
        }
        
        public static string MsgError_GraphicDllDoesntExist {
            get {
                return ResourceManager.GetString("MsgError_GraphicDllDoesntExist", resourceCulture);
            }
        }
        
        public static string MsgError_GraphicDoesntExist {
            get {
                return ResourceManager.GetString("MsgError_GraphicDoesntExist", resourceCulture);
            }
        }
        
        public static string MsgQddMsg {
            get {
                return ResourceManager.GetString("MsgQddMsg", resourceCulture);
            }
        }
        
        public static string MsgQtdErro {
            get {
                return ResourceManager.GetString("MsgQtdErro", resourceCulture);
            }
        }
        
        public static string MsgQtdErroSingle {
            get {
                return ResourceManager.GetString("MsgQtdErroSingle", resourceCulture);
            }
        }
        
        public static string MsgZeroErro {
            get {
                return ResourceManager.GetString("MsgZeroErro", resourceCulture);
            }
        }
        
        public static string MTV_AddRowError {
            get {
                return ResourceManager.GetString("MTV_AddRowError", resourceCulture);
            }
        }
        
        public static string MTV_AddRowErrorPath {
            get {
                return ResourceManager.GetString("MTV_AddRowErrorPath", resourceCulture);
            }
        }
        
        public static string MTV_AddRowErrorTag {
            get {
                return ResourceManager.GetString("MTV_AddRowErrorTag", resourceCulture);
            }
        }
        
        public static string MTV_ComboBox_Add {
            get {
                return ResourceManager.GetString("MTV_ComboBox_Add", resourceCulture);
            }
        }
        
        public static string MTV_ComboBox_DynamicItem {
            get {
                return ResourceManager.GetString("MTV_ComboBox_DynamicItem", resourceCulture);
            }
        }
        
        public static string MTV_ComboBox_IsDynamicItems {
            get {
                return ResourceManager.GetString("MTV_ComboBox_IsDynamicItems", resourceCulture);
            }
        }
        
        public static string MTV_ComboBox_Items {
            get {
                return ResourceManager.GetString("MTV_ComboBox_Items", resourceCulture);
            }
        }
        
        public static string MTV_ComboBox_SelectedIndex {
            get {
                return ResourceManager.GetString("MTV_ComboBox_SelectedIndex", resourceCulture);
            }
        }
        
        public static string MTV_Config_InputEnable {
            get {
                return ResourceManager.GetString("MTV_Config_InputEnable", resourceCulture);
            }
        }
        
        public static string MTV_DelTag {
            get {
                return ResourceManager.GetString("MTV_DelTag", resourceCulture);
            }
        }
        
        public static string MTV_Description_Column {
            get {
                return ResourceManager.GetString("MTV_Description_Column", resourceCulture);
            }
        }
        
        public static string MTV_Error_DiferrentDimension {
            get {
                return ResourceManager.GetString("MTV_Error_DiferrentDimension", resourceCulture);
            }
        }
        
        public static string MTV_FillError {
            get {
                return ResourceManager.GetString("MTV_FillError", resourceCulture);
            }
        }
        
        public static string MTV_Image_IsDynamicImages {
            get {
                return ResourceManager.GetString("MTV_Image_IsDynamicImages", resourceCulture);
            }
        }
        
        public static string MTV_Info_StartIndexBiggerThanLength {
            get {
                return ResourceManager.GetString("MTV_Info_StartIndexBiggerThanLength", resourceCulture);
            }
        }
        
        public static string MTV_Info_ZeroCount {
            get {
                return ResourceManager.GetString("MTV_Info_ZeroCount", resourceCulture);
            }
        }
        
        public static string MTV_Script_Add_Deprecated {
            get {
                return ResourceManager.GetString("MTV_Script_Add_Deprecated", resourceCulture);
            }
        }
        
        public static string MTV_Script_Remove_Deprecated {
            get {
                return ResourceManager.GetString("MTV_Script_Remove_Deprecated", resourceCulture);
            }
        }
        
        public static string MTV_TagException_InvalidMember {
            get {
                return ResourceManager.GetString("MTV_TagException_InvalidMember", resourceCulture);
            }
        }
        
        public static string MTV_WrongStructure {
            get {
                return ResourceManager.GetString("MTV_WrongStructure", resourceCulture);
            }
        }
        
        public static string MTVConfig_Background {
            get {
                return ResourceManager.GetString("MTVConfig_Background", resourceCulture);
            }
        }
        
        public static string MTVConfig_Count {
            get {
                return ResourceManager.GetString("MTVConfig_Count", resourceCulture);
            }
        }
        
        public static string MTVConfig_Foreground {
            get {
                return ResourceManager.GetString("MTVConfig_Foreground", resourceCulture);
            }
        }
        
        public static string MTVConfig_Header {
            get {
                return ResourceManager.GetString("MTVConfig_Header", resourceCulture);
            }
        }
        
        public static string MTVConfig_HeaderAppearance {
            get {
                return ResourceManager.GetString("MTVConfig_HeaderAppearance", resourceCulture);
            }
        }
        
        public static string MTVConfig_HeaderColumns {
            get {
                return ResourceManager.GetString("MTVConfig_HeaderColumns", resourceCulture);
            }
        }
        
        public static string MTVConfig_HeaderGrid {
            get {
                return ResourceManager.GetString("MTVConfig_HeaderGrid", resourceCulture);
            }
        }
        
        public static string MTVConfig_HeaderLogic {
            get {
                return ResourceManager.GetString("MTVConfig_HeaderLogic", resourceCulture);
            }
        }
        
        public static string MTVConfig_Path {
            get {
                return ResourceManager.GetString("MTVConfig_Path", resourceCulture);
            }
        }
        
        public static string MTVConfig_StartIndex {
            get {
                return ResourceManager.GetString("MTVConfig_StartIndex", resourceCulture);
            }
        }
        
        public static string MTVConfig_Tag {
            get {
                return ResourceManager.GetString("MTVConfig_Tag", resourceCulture);
            }
        }
        
        public static string MTVConfig_Type {
            get {
                return ResourceManager.GetString("MTVConfig_Type", resourceCulture);
            }
        }
        
        public static string MTVConfig_UseCount {
            get {
                return ResourceManager.GetString("MTVConfig_UseCount", resourceCulture);
            }
        }
        
        public static string MTVConfig_Width {
            get {
                return ResourceManager.GetString("MTVConfig_Width", resourceCulture);
            }
        }
        
        public static string MTVIsDynamicBackground {
            get {
                return ResourceManager.GetString("MTVIsDynamicBackground", resourceCulture);
            }
        }
        
        public static string MTVItemInvalidIndex {
            get {
                return ResourceManager.GetString("MTVItemInvalidIndex", resourceCulture);
            }
        }
        
        public static string MultiServerPickList_Label {
            get {
                return ResourceManager.GetString("MultiServerPickList_Label", resourceCulture);
            }
        }
        
        public static string MultiServerPickList_Title {
            get {
                return ResourceManager.GetString("MultiServerPickList_Title", resourceCulture);
            }
        }
        
        public static string MultiTagViewer_AddError {
            get {
                return ResourceManager.GetString("MultiTagViewer_AddError", resourceCulture);
            }
        }
        
        public static string MultiTagViewer_ConfiguredItemNotFound {
            get {
                return ResourceManager.GetString("MultiTagViewer_ConfiguredItemNotFound", resourceCulture);
            }
        }
        
        public static string MultiTagViewer_NamePrefix {
            get {
                return ResourceManager.GetString("MultiTagViewer_NamePrefix", resourceCulture);
            }
        }
        
        public static string NameDialog_Name {
            get {
                return ResourceManager.GetString("NameDialog_Name", resourceCulture);
            }
        }
        
        public static string NameDialog_NameField {
            get {
                return ResourceManager.GetString("NameDialog_NameField", resourceCulture);
            }
        }
        
        public static string NameDialog_Title {
            get {
                return ResourceManager.GetString("NameDialog_Title", resourceCulture);
            }
        }
        
        public static string NavigatorWindow_ActiveFiles {
            get {
                return ResourceManager.GetString("NavigatorWindow_ActiveFiles", resourceCulture);
            }
        }
        
        public static string NavigatorWindow_ActiveToolWindows {
            get {
                return ResourceManager.GetString("NavigatorWindow_ActiveToolWindows", resourceCulture);
            }
        }
        
        public static string NetControl_Browse {
            get {
                return ResourceManager.GetString("NetControl_Browse", resourceCulture);
            }
        }
        
        public static string NetControl_Exception {
            get {
                return ResourceManager.GetString("NetControl_Exception", resourceCulture);
            }
        }
        
        public static string NetControl_InvalidDll {
            get {
                return ResourceManager.GetString("NetControl_InvalidDll", resourceCulture);
            }
        }
        
        public static string NetControlError {
            get {
                return ResourceManager.GetString("NetControlError", resourceCulture);
            }
        }
        
        public static string NewFact_Error_ReservedName {
            get {
                return ResourceManager.GetString("NewFact_Error_ReservedName", resourceCulture);
            }
        }
        
        public static string NewFolder {
            get {
                return ResourceManager.GetString("NewFolder", resourceCulture);
            }
        }
        
        public static string NewPen_Required {
            get {
                return ResourceManager.GetString("NewPen_Required", resourceCulture);
            }
        }
        
        public static string NewPen_Title {
            get {
                return ResourceManager.GetString("NewPen_Title", resourceCulture);
            }
        }
        
        public static string NewProject_Cancel {
            get {
                return ResourceManager.GetString("NewProject_Cancel", resourceCulture);
            }
        }
        
        public static string NewProject_Create {
            get {
                return ResourceManager.GetString("NewProject_Create", resourceCulture);
            }
        }
        
        public static string NewProject_Create_Exception {
            get {
                return ResourceManager.GetString("NewProject_Create_Exception", resourceCulture);
            }
        }
        
        public static string NewProject_Create_NotEmpty {
            get {
                return ResourceManager.GetString("NewProject_Create_NotEmpty", resourceCulture);
            }
        }
        
        public static string NewProject_CreateSubfolder {
            get {
                return ResourceManager.GetString("NewProject_CreateSubfolder", resourceCulture);
            }
        }
        
        public static string NewProject_NewProject {
            get {
                return ResourceManager.GetString("NewProject_NewProject", resourceCulture);
            }
        }
        
        public static string NewProject_ProjectName {
            get {
                return ResourceManager.GetString("NewProject_ProjectName", resourceCulture);
            }
        }
        
        public static string NewProject_ProjectPath {
            get {
                return ResourceManager.GetString("NewProject_ProjectPath", resourceCulture);
            }
        }
        
        public static string NewProject_Title {
            get {
                return ResourceManager.GetString("NewProject_Title", resourceCulture);
            }
        }
        
        public static string NewTag {
            get {
                return ResourceManager.GetString("NewTag", resourceCulture);
            }
        }
        
        public static string NewTag_DimColumn {
            get {
                return ResourceManager.GetString("NewTag_DimColumn", resourceCulture);
            }
        }
        
        public static string NewTag_DimPlain {
            get {
                return ResourceManager.GetString("NewTag_DimPlain", resourceCulture);
            }
        }
        
        public static string NewTag_DimRow {
            get {
                return ResourceManager.GetString("NewTag_DimRow", resourceCulture);
            }
        }
        
        public static string NewTag_Doc {
            get {
                return ResourceManager.GetString("NewTag_Doc", resourceCulture);
            }
        }
        
        public static string NewTag_Member {
            get {
                return ResourceManager.GetString("NewTag_Member", resourceCulture);
            }
        }
        
        public static string NewTag_NameAlreadyExist {
            get {
                return ResourceManager.GetString("NewTag_NameAlreadyExist", resourceCulture);
            }
        }
        
        public static string NewTag_Question {
            get {
                return ResourceManager.GetString("NewTag_Question", resourceCulture);
            }
        }
        
        public static string NewTag_SelectDocument {
            get {
                return ResourceManager.GetString("NewTag_SelectDocument", resourceCulture);
            }
        }
        
        public static string NewTag_SelectMember {
            get {
                return ResourceManager.GetString("NewTag_SelectMember", resourceCulture);
            }
        }
        
        public static string NewTag_SelectType {
            get {
                return ResourceManager.GetString("NewTag_SelectType", resourceCulture);
            }
        }
        
        public static string NewTag_Type {
            get {
                return ResourceManager.GetString("NewTag_Type", resourceCulture);
            }
        }
        
        public static string No {
            get {
                return ResourceManager.GetString("No", resourceCulture);
            }
        }
        
        public static string No_Permission_To_Open_Graphics {
            get {
                return ResourceManager.GetString("No_Permission_To_Open_Graphics", resourceCulture);
            }
        }
        
        public static string No_Support_For_Img_And_Gif {
            get {
                return ResourceManager.GetString("No_Support_For_Img_And_Gif", resourceCulture);
            }
        }
        
        public static string NoneEditor_Name {
            get {
                return ResourceManager.GetString("NoneEditor_Name", resourceCulture);
            }
        }
        
        public static string Not_Found_Screen_Error {
            get {
                return ResourceManager.GetString("Not_Found_Screen_Error", resourceCulture);
            }
        }
        
        public static string Notification {
            get {
                return ResourceManager.GetString("Notification", resourceCulture);
            }
        }
        
        public static string Notification_Body {
            get {
                return ResourceManager.GetString("Notification_Body", resourceCulture);
            }
        }
        
        public static string Notification_Constrols {
            get {
                return ResourceManager.GetString("Notification_Constrols", resourceCulture);
            }
        }
        
        public static string Notification_Email_DuplicatedAlias {
            get {
                return ResourceManager.GetString("Notification_Email_DuplicatedAlias", resourceCulture);
            }
        }
        
        public static string Notification_Email_EmptyAlias {
            get {
                return ResourceManager.GetString("Notification_Email_EmptyAlias", resourceCulture);
            }
        }
        
        public static string Notification_Email_EmptyEmail {
            get {
                return ResourceManager.GetString("Notification_Email_EmptyEmail", resourceCulture);
            }
        }
        
        public static string Notification_Email_InvalidFormat {
            get {
                return ResourceManager.GetString("Notification_Email_InvalidFormat", resourceCulture);
            }
        }
        
        public static string Notification_Email_InvalidProperty {
            get {
                return ResourceManager.GetString("Notification_Email_InvalidProperty", resourceCulture);
            }
        }
        
        public static string Notification_Email_InvalidPropertyValue {
            get {
                return ResourceManager.GetString("Notification_Email_InvalidPropertyValue", resourceCulture);
            }
        }
        
        public static string Notification_Email_MaxEmailLength {
            get {
                return ResourceManager.GetString("Notification_Email_MaxEmailLength", resourceCulture);
            }
        }
        
        public static string Notification_Email_NotFound {
            get {
                return ResourceManager.GetString("Notification_Email_NotFound", resourceCulture);
            }
        }
        
        public static string Notification_Email_UndefinedEmail {
            get {
                return ResourceManager.GetString("Notification_Email_UndefinedEmail", resourceCulture);
            }
        }
        
        public static string Notification_Subject {
            get {
                return ResourceManager.GetString("Notification_Subject", resourceCulture);
            }
        }
        
        public static string Notification_WhatsApp_DuplicatedAlias {
            get {
                return ResourceManager.GetString("Notification_WhatsApp_DuplicatedAlias", resourceCulture);
            }
        }
        
        public static string Notification_WhatsApp_EmptyAlias {
            get {
                return ResourceManager.GetString("Notification_WhatsApp_EmptyAlias", resourceCulture);
            }
        }
        
        public static string Notification_WhatsApp_EmptyNumber {
            get {
                return ResourceManager.GetString("Notification_WhatsApp_EmptyNumber", resourceCulture);
            }
        }
        
        public static string Notification_WhatsApp_InvalidNumber {
            get {
                return ResourceManager.GetString("Notification_WhatsApp_InvalidNumber", resourceCulture);
            }
        }
        
        public static string Notification_WhatsApp_InvalidProperty {
            get {
                return ResourceManager.GetString("Notification_WhatsApp_InvalidProperty", resourceCulture);
            }
        }
        
        public static string Notification_WhatsApp_UndefinedNumber {
            get {
                return ResourceManager.GetString("Notification_WhatsApp_UndefinedNumber", resourceCulture);
            }
        }
        
        public static string NotificationConnDlg_EditTooltip {
            get {
                return ResourceManager.GetString("NotificationConnDlg_EditTooltip", resourceCulture);
            }
        }
        
        public static string NotificationConnDlg_ExportTooltip {
            get {
                return ResourceManager.GetString("NotificationConnDlg_ExportTooltip", resourceCulture);
            }
        }
        
        public static string NotificationConnDlg_ImportTooltip {
            get {
                return ResourceManager.GetString("NotificationConnDlg_ImportTooltip", resourceCulture);
            }
        }
        
        public static string NotificationConnDlg_InsertTooltip {
            get {
                return ResourceManager.GetString("NotificationConnDlg_InsertTooltip", resourceCulture);
            }
        }
        
        public static string NotificationConnDlg_RemoveTooltip {
            get {
                return ResourceManager.GetString("NotificationConnDlg_RemoveTooltip", resourceCulture);
            }
        }
        
        public static string NotImplemented_Linux {
            get {
                return ResourceManager.GetString("NotImplemented_Linux", resourceCulture);
            }
        }
        
        public static string Number_of_tags {
            get {
                return ResourceManager.GetString("Number_of_tags", resourceCulture);
            }
        }
        
        public static string NumericParameter_MaxValue {
            get {
                return ResourceManager.GetString("NumericParameter_MaxValue", resourceCulture);
            }
        }
        
        public static string NumericParameter_MinValue {
            get {
                return ResourceManager.GetString("NumericParameter_MinValue", resourceCulture);
            }
        }
        
        public static string NumericParameters_MaxValueFieldName {
            get {
                return ResourceManager.GetString("NumericParameters_MaxValueFieldName", resourceCulture);
            }
        }
        
        public static string NumericParameters_MinValueFieldName {
            get {
                return ResourceManager.GetString("NumericParameters_MinValueFieldName", resourceCulture);
            }
        }
        
        public static string ObjectBiggerThanWindow_ResizeMessage {
            get {
                return ResourceManager.GetString("ObjectBiggerThanWindow_ResizeMessage", resourceCulture);
            }
        }
        
        public static string ObjectBiggerThanWindow_UnresizableObjectMessage {
            get {
                return ResourceManager.GetString("ObjectBiggerThanWindow_UnresizableObjectMessage", resourceCulture);
            }
        }
        
        public static string ObjectName_Error {
            get {
                return ResourceManager.GetString("ObjectName_Error", resourceCulture);
            }
        }
        
        public static string ObjectTagsDataGrid_CopyError {
            get {
                return ResourceManager.GetString("ObjectTagsDataGrid_CopyError", resourceCulture);
            }
        }
        
        public static string ObjectTagsDataGrid_PasteError {
            get {
                return ResourceManager.GetString("ObjectTagsDataGrid_PasteError", resourceCulture);
            }
        }
        
        public static string OPC_Da_Connect {
            get {
                return ResourceManager.GetString("OPC_Da_Connect", resourceCulture);
            }
        }
        
        public static string OPC_Da_Connect_Error {
            get {
                return ResourceManager.GetString("OPC_Da_Connect_Error", resourceCulture);
            }
        }
        
        public static string OPC_Da_Connect_Successfully {
            get {
                return ResourceManager.GetString("OPC_Da_Connect_Successfully", resourceCulture);
            }
        }
        
        public static string OPC_Erro_AdicionarItem {
            get {
                return ResourceManager.GetString("OPC_Erro_AdicionarItem", resourceCulture);
            }
        }
        
        public static string OPC_UA_Browser_Wait {
            get {
                return ResourceManager.GetString("OPC_UA_Browser_Wait", resourceCulture);
            }
        }
        
        public static string OPC_UA_Client_ArrayBrowseMode {
            get {
                return ResourceManager.GetString("OPC_UA_Client_ArrayBrowseMode", resourceCulture);
            }
        }
        
        public static string OPC_UA_Client_NodePerElement {
            get {
                return ResourceManager.GetString("OPC_UA_Client_NodePerElement", resourceCulture);
            }
        }
        
        public static string OPC_UA_Client_SingleArrayNode {
            get {
                return ResourceManager.GetString("OPC_UA_Client_SingleArrayNode", resourceCulture);
            }
        }
        
        public static string OpcAccess_None {
            get {
                return ResourceManager.GetString("OpcAccess_None", resourceCulture);
            }
        }
        
        public static string OpcAccess_Read {
            get {
                return ResourceManager.GetString("OpcAccess_Read", resourceCulture);
            }
        }
        
        public static string OpcAccess_ReadWrite {
            get {
                return ResourceManager.GetString("OpcAccess_ReadWrite", resourceCulture);
            }
        }
        
        public static string OpcAccess_Write {
            get {
                return ResourceManager.GetString("OpcAccess_Write", resourceCulture);
            }
        }
        
        public static string OPCClient_ErrorToConnect {
            get {
                return ResourceManager.GetString("OPCClient_ErrorToConnect", resourceCulture);
            }
        }
        
        public static string OpcCopied {
            get {
                return ResourceManager.GetString("OpcCopied", resourceCulture);
            }
        }
        
        public static string OpcDa_Browser_Error {
            get {
                return ResourceManager.GetString("OpcDa_Browser_Error", resourceCulture);
            }
        }
        
        public static string OpcDa_Browser_Filter {
            get {
                return ResourceManager.GetString("OpcDa_Browser_Filter", resourceCulture);
            }
        }
        
        public static string OPCDA_Browser_NotImplemented {
            get {
                return ResourceManager.GetString("OPCDA_Browser_NotImplemented", resourceCulture);
            }
        }
        
        public static string OpcDa_Browser_SelectedItemId {
            get {
                return ResourceManager.GetString("OpcDa_Browser_SelectedItemId", resourceCulture);
            }
        }
        
        public static string OpcDa_Browser_Server {
            get {
                return ResourceManager.GetString("OpcDa_Browser_Server", resourceCulture);
            }
        }
        
        public static string OpcDa_Browser_Status {
            get {
                return ResourceManager.GetString("OpcDa_Browser_Status", resourceCulture);
            }
        }
        
        public static string OpcDa_Browser_Status_OK {
            get {
                return ResourceManager.GetString("OpcDa_Browser_Status_OK", resourceCulture);
            }
        }
        
        public static string OpcDa_Browser_Status_UnspecifiedError {
            get {
                return ResourceManager.GetString("OpcDa_Browser_Status_UnspecifiedError", resourceCulture);
            }
        }
        
        public static string OpcDa_Browser_Title {
            get {
                return ResourceManager.GetString("OpcDa_Browser_Title", resourceCulture);
            }
        }
        
        public static string OPCDA_Editor {
            get {
                return ResourceManager.GetString("OPCDA_Editor", resourceCulture);
            }
        }
        
        public static string OPCDA_Error_InvalidItem {
            get {
                return ResourceManager.GetString("OPCDA_Error_InvalidItem", resourceCulture);
            }
        }
        
        public static string OPCDA_ServerException {
            get {
                return ResourceManager.GetString("OPCDA_ServerException", resourceCulture);
            }
        }
        
        public static string OPCDA_ServerNotRegister {
            get {
                return ResourceManager.GetString("OPCDA_ServerNotRegister", resourceCulture);
            }
        }
        
        public static string OPCDA_ServerReconnected {
            get {
                return ResourceManager.GetString("OPCDA_ServerReconnected", resourceCulture);
            }
        }
        
        public static string OPCDA_WriteError_ServerNotAvailable {
            get {
                return ResourceManager.GetString("OPCDA_WriteError_ServerNotAvailable", resourceCulture);
            }
        }
        
        public static string OpcDaCache_Exception {
            get {
                return ResourceManager.GetString("OpcDaCache_Exception", resourceCulture);
            }
        }
        
        public static string OPCDAEditor_Name {
            get {
                return ResourceManager.GetString("OPCDAEditor_Name", resourceCulture);
            }
        }
        
        public static string OPCDAGroup_Exception {
            get {
                return ResourceManager.GetString("OPCDAGroup_Exception", resourceCulture);
            }
        }
        
        public static string OPCEngine_InvalidDevice_Log {
            get {
                return ResourceManager.GetString("OPCEngine_InvalidDevice_Log", resourceCulture);
            }
        }
        
        public static string OPCEngine_Name {
            get {
                return ResourceManager.GetString("OPCEngine_Name", resourceCulture);
            }
        }
        
        public static string OPCGroup_Activated {
            get {
                return ResourceManager.GetString("OPCGroup_Activated", resourceCulture);
            }
        }
        
        public static string OPCGroup_Deactivated {
            get {
                return ResourceManager.GetString("OPCGroup_Deactivated", resourceCulture);
            }
        }
        
        public static string OPCGroup_InitialWriteError {
            get {
                return ResourceManager.GetString("OPCGroup_InitialWriteError", resourceCulture);
            }
        }
        
        public static string OPCGroup_ItemRead {
            get {
                return ResourceManager.GetString("OPCGroup_ItemRead", resourceCulture);
            }
        }
        
        public static string OPCGroup_ItemReadError {
            get {
                return ResourceManager.GetString("OPCGroup_ItemReadError", resourceCulture);
            }
        }
        
        public static string OPCGroup_ItemWritten {
            get {
                return ResourceManager.GetString("OPCGroup_ItemWritten", resourceCulture);
            }
        }
        
        public static string OPCGroup_WriteError {
            get {
                return ResourceManager.GetString("OPCGroup_WriteError", resourceCulture);
            }
        }
        
        public static string OPCHDA_Bounds {
            get {
                return ResourceManager.GetString("OPCHDA_Bounds", resourceCulture);
            }
        }
        
        public static string OPCHDA_EndTime {
            get {
                return ResourceManager.GetString("OPCHDA_EndTime", resourceCulture);
            }
        }
        
        public static string OpcHDA_Error_InsertReplace {
            get {
                return ResourceManager.GetString("OpcHDA_Error_InsertReplace", resourceCulture);
            }
        }
        
        public static string OpcHDA_Error_Read {
            get {
                return ResourceManager.GetString("OpcHDA_Error_Read", resourceCulture);
            }
        }
        
        public static string OPCHDA_InsertReplaceOption {
            get {
                return ResourceManager.GetString("OPCHDA_InsertReplaceOption", resourceCulture);
            }
        }
        
        public static string OPCHDA_Item {
            get {
                return ResourceManager.GetString("OPCHDA_Item", resourceCulture);
            }
        }
        
        public static string OPCHDA_Items {
            get {
                return ResourceManager.GetString("OPCHDA_Items", resourceCulture);
            }
        }
        
        public static string OPCHDA_ItemType {
            get {
                return ResourceManager.GetString("OPCHDA_ItemType", resourceCulture);
            }
        }
        
        public static string OPCHDA_NumValues {
            get {
                return ResourceManager.GetString("OPCHDA_NumValues", resourceCulture);
            }
        }
        
        public static string OPCHDA_ReadOption {
            get {
                return ResourceManager.GetString("OPCHDA_ReadOption", resourceCulture);
            }
        }
        
        public static string OPCHDA_ResampleInterval {
            get {
                return ResourceManager.GetString("OPCHDA_ResampleInterval", resourceCulture);
            }
        }
        
        public static string OPCHDA_StartTime {
            get {
                return ResourceManager.GetString("OPCHDA_StartTime", resourceCulture);
            }
        }
        
        public static string OPCHDA_Sync {
            get {
                return ResourceManager.GetString("OPCHDA_Sync", resourceCulture);
            }
        }
        
        public static string OPCHDA_Tag {
            get {
                return ResourceManager.GetString("OPCHDA_Tag", resourceCulture);
            }
        }
        
        public static string OpcHDACache_Exception {
            get {
                return ResourceManager.GetString("OpcHDACache_Exception", resourceCulture);
            }
        }
        
        public static string OPCHDAEditor_BrowseItemError {
            get {
                return ResourceManager.GetString("OPCHDAEditor_BrowseItemError", resourceCulture);
            }
        }
        
        public static string OPCHDAEditor_ItemTypeNotImplemented {
            get {
                return ResourceManager.GetString("OPCHDAEditor_ItemTypeNotImplemented", resourceCulture);
            }
        }
        
        public static string OPCHDAEngine_ConnectError {
            get {
                return ResourceManager.GetString("OPCHDAEngine_ConnectError", resourceCulture);
            }
        }
    }
}
