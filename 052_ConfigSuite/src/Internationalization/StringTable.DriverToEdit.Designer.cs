namespace ConfigSuite.Internationalization {
    public partial class StringTable {
        
        public static string Driver_Bacnet_Object {
            get {
                return ResourceManager.GetString("Driver_Bacnet_Object", resourceCulture);
            }
        }
        
        public static string Driver_Bacnet_Property {
            get {
                return ResourceManager.GetString("Driver_Bacnet_Property", resourceCulture);
            }
        }
        
        public static string Driver_Configuration {
            get {
                return ResourceManager.GetString("Driver_Configuration", resourceCulture);
            }
        }
        
        public static string Driver_Configuration_ABDefault {
            get {
                return ResourceManager.GetString("Driver_Configuration_ABDefault", resourceCulture);
            }
        }
        
        public static string Driver_Configuration_ABLegacy {
            get {
                return ResourceManager.GetString("Driver_Configuration_ABLegacy", resourceCulture);
            }
        }
        
        public static string Driver_Configuration_ABLogix {
            get {
                return ResourceManager.GetString("Driver_Configuration_ABLogix", resourceCulture);
            }
        }
        
        public static string Driver_Configuration_GESrtp {
            get {
                return ResourceManager.GetString("Driver_Configuration_GESrtp", resourceCulture);
            }
        }
        
        public static string Driver_Configuration_Siemens {
            get {
                return ResourceManager.GetString("Driver_Configuration_Siemens", resourceCulture);
            }
        }
        
        public static string Driver_Data_Changed {
            get {
                return ResourceManager.GetString("Driver_Data_Changed", resourceCulture);
            }
        }
        
        public static string Driver_Div_InvalidParam {
            get {
                return ResourceManager.GetString("Driver_Div_InvalidParam", resourceCulture);
            }
        }
        
        public static string Driver_Div_InvalidParam_0 {
            get {
                return ResourceManager.GetString("Driver_Div_InvalidParam_0", resourceCulture);
            }
        }
        
        public static string Driver_ErrorConfiguration {
            get {
                return ResourceManager.GetString("Driver_ErrorConfiguration", resourceCulture);
            }
        }
        
        public static string Driver_GESrtp_DataFormat {
            get {
                return ResourceManager.GetString("Driver_GESrtp_DataFormat", resourceCulture);
            }
        }
        
        public static string Driver_GESrtp_TagName {
            get {
                return ResourceManager.GetString("Driver_GESrtp_TagName", resourceCulture);
            }
        }
        
        public static string Driver_Information {
            get {
                return ResourceManager.GetString("Driver_Information", resourceCulture);
            }
        }
        
        public static string Driver_Label_Address {
            get {
                return ResourceManager.GetString("Driver_Label_Address", resourceCulture);
            }
        }
        
        public static string Driver_Label_FirstReadDelay {
            get {
                return ResourceManager.GetString("Driver_Label_FirstReadDelay", resourceCulture);
            }
        }
        
        public static string Driver_Label_IO {
            get {
                return ResourceManager.GetString("Driver_Label_IO", resourceCulture);
            }
        }
        
        public static string Driver_Label_IP {
            get {
                return ResourceManager.GetString("Driver_Label_IP", resourceCulture);
            }
        }
        
        public static string Driver_Label_Length {
            get {
                return ResourceManager.GetString("Driver_Label_Length", resourceCulture);
            }
        }
        
        public static string Driver_Label_Port {
            get {
                return ResourceManager.GetString("Driver_Label_Port", resourceCulture);
            }
        }
        
        public static string Driver_Label_RefreshTime {
            get {
                return ResourceManager.GetString("Driver_Label_RefreshTime", resourceCulture);
            }
        }
        
        public static string Driver_Label_Status {
            get {
                return ResourceManager.GetString("Driver_Label_Status", resourceCulture);
            }
        }
        
        public static string Driver_Label_TagChanged {
            get {
                return ResourceManager.GetString("Driver_Label_TagChanged", resourceCulture);
            }
        }
        
        public static string Driver_Label_Trigger {
            get {
                return ResourceManager.GetString("Driver_Label_Trigger", resourceCulture);
            }
        }
        
        public static string Driver_Label_Type {
            get {
                return ResourceManager.GetString("Driver_Label_Type", resourceCulture);
            }
        }
        
        public static string Driver_Mqtt_Id {
            get {
                return ResourceManager.GetString("Driver_Mqtt_Id", resourceCulture);
            }
        }
        
        public static string Driver_Mqtt_Password {
            get {
                return ResourceManager.GetString("Driver_Mqtt_Password", resourceCulture);
            }
        }
        
        public static string Driver_Mqtt_User {
            get {
                return ResourceManager.GetString("Driver_Mqtt_User", resourceCulture);
            }
        }
        
        public static string Driver_NewWorksheet_DefaultName {
            get {
                return ResourceManager.GetString("Driver_NewWorksheet_DefaultName", resourceCulture);
            }
        }
        
        public static string Driver_NodeAddress {
            get {
                return ResourceManager.GetString("Driver_NodeAddress", resourceCulture);
            }
        }
        
        public static string Driver_OldVersion {
            get {
                return ResourceManager.GetString("Driver_OldVersion", resourceCulture);
            }
        }
        
        public static string Driver_Read_Error_Writing {
            get {
                return ResourceManager.GetString("Driver_Read_Error_Writing", resourceCulture);
            }
        }
        
        public static string Driver_ReadOnlyOnScreen {
            get {
                return ResourceManager.GetString("Driver_ReadOnlyOnScreen", resourceCulture);
            }
        }
        
        public static string Driver_ReadOnlyOnScreen_ToolTip {
            get {
                return ResourceManager.GetString("Driver_ReadOnlyOnScreen_ToolTip", resourceCulture);
            }
        }
        
        public static string Driver_ReadSubscription {
            get {
                return ResourceManager.GetString("Driver_ReadSubscription", resourceCulture);
            }
        }
        
        public static string Driver_ReadTag_Msg {
            get {
                return ResourceManager.GetString("Driver_ReadTag_Msg", resourceCulture);
            }
        }
        
        public static string Driver_RoutePath {
            get {
                return ResourceManager.GetString("Driver_RoutePath", resourceCulture);
            }
        }
        
        public static string Driver_Siemenes_Error_Connect {
            get {
                return ResourceManager.GetString("Driver_Siemenes_Error_Connect", resourceCulture);
            }
        }
        
        public static string Driver_Siemenes_Error_NotConnected {
            get {
                return ResourceManager.GetString("Driver_Siemenes_Error_NotConnected", resourceCulture);
            }
        }
        
        public static string Driver_Siemenes_Error_Read {
            get {
                return ResourceManager.GetString("Driver_Siemenes_Error_Read", resourceCulture);
            }
        }
        
        public static string Driver_Siemenes_Error_Read_Address {
            get {
                return ResourceManager.GetString("Driver_Siemenes_Error_Read_Address", resourceCulture);
            }
        }
        
        public static string Driver_Siemenes_Error_Write {
            get {
                return ResourceManager.GetString("Driver_Siemenes_Error_Write", resourceCulture);
            }
        }
        
        public static string Driver_Siemenes_Error_Write_Doc {
            get {
                return ResourceManager.GetString("Driver_Siemenes_Error_Write_Doc", resourceCulture);
            }
        }
        
        public static string Driver_Siemenes_Read_Timeout {
            get {
                return ResourceManager.GetString("Driver_Siemenes_Read_Timeout", resourceCulture);
            }
        }
        
        public static string Driver_Siemenes_Write_Timeout {
            get {
                return ResourceManager.GetString("Driver_Siemenes_Write_Timeout", resourceCulture);
            }
        }
        
        public static string Driver_Siemens_Machine_Builder {
            get {
                return ResourceManager.GetString("Driver_Siemens_Machine_Builder", resourceCulture);
            }
        }
        
        public static string Driver_Siemens_Normal {
            get {
                return ResourceManager.GetString("Driver_Siemens_Normal", resourceCulture);
            }
        }
        
        public static string Driver_Siemens_Type {
            get {
                return ResourceManager.GetString("Driver_Siemens_Type", resourceCulture);
            }
        }
        
        public static string Driver_Snmp_AgentResponse {
            get {
                return ResourceManager.GetString("Driver_Snmp_AgentResponse", resourceCulture);
            }
        }
        
        public static string Driver_Snmp_Error_ExceptionTrap {
            get {
                return ResourceManager.GetString("Driver_Snmp_Error_ExceptionTrap", resourceCulture);
            }
        }
        
        public static string Driver_Snmp_Error_NotV2 {
            get {
                return ResourceManager.GetString("Driver_Snmp_Error_NotV2", resourceCulture);
            }
        }
        
        public static string Driver_Snmp_Error_PacketEmpty {
            get {
                return ResourceManager.GetString("Driver_Snmp_Error_PacketEmpty", resourceCulture);
            }
        }
        
        public static string Driver_Snmp_Error_Read {
            get {
                return ResourceManager.GetString("Driver_Snmp_Error_Read", resourceCulture);
            }
        }
        
        public static string Driver_Snmp_Error_ReadTrap {
            get {
                return ResourceManager.GetString("Driver_Snmp_Error_ReadTrap", resourceCulture);
            }
        }
        
        public static string Driver_Snmp_Error_Request {
            get {
                return ResourceManager.GetString("Driver_Snmp_Error_Request", resourceCulture);
            }
        }
        
        public static string Driver_Snmp_Error_Write {
            get {
                return ResourceManager.GetString("Driver_Snmp_Error_Write", resourceCulture);
            }
        }
        
        public static string Driver_Snmp_Label_Oid {
            get {
                return ResourceManager.GetString("Driver_Snmp_Label_Oid", resourceCulture);
            }
        }
        
        public static string Driver_Snmp_Label_Trap {
            get {
                return ResourceManager.GetString("Driver_Snmp_Label_Trap", resourceCulture);
            }
        }
        
        public static string Driver_Snmp_Label_TrapType {
            get {
                return ResourceManager.GetString("Driver_Snmp_Label_TrapType", resourceCulture);
            }
        }
        
        public static string Driver_Snmp_Label_Type {
            get {
                return ResourceManager.GetString("Driver_Snmp_Label_Type", resourceCulture);
            }
        }
        
        public static string Driver_Snmp_Label_Version {
            get {
                return ResourceManager.GetString("Driver_Snmp_Label_Version", resourceCulture);
            }
        }
        
        public static string Driver_Snmp_Oid {
            get {
                return ResourceManager.GetString("Driver_Snmp_Oid", resourceCulture);
            }
        }
        
        public static string Driver_Snmp_Trap {
            get {
                return ResourceManager.GetString("Driver_Snmp_Trap", resourceCulture);
            }
        }
        
        public static string Driver_Snmp_Trap_Received {
            get {
                return ResourceManager.GetString("Driver_Snmp_Trap_Received", resourceCulture);
            }
        }
        
        public static string Driver_Snmp_TrapType {
            get {
                return ResourceManager.GetString("Driver_Snmp_TrapType", resourceCulture);
            }
        }
        
        public static string Driver_Snmp_Type {
            get {
                return ResourceManager.GetString("Driver_Snmp_Type", resourceCulture);
            }
        }
        
        public static string Driver_Snmp_v3_Report {
            get {
                return ResourceManager.GetString("Driver_Snmp_v3_Report", resourceCulture);
            }
        }
        
        public static string Driver_Snmp_Version {
            get {
                return ResourceManager.GetString("Driver_Snmp_Version", resourceCulture);
            }
        }
        
        public static string Driver_Snmp_WriteInfo {
            get {
                return ResourceManager.GetString("Driver_Snmp_WriteInfo", resourceCulture);
            }
        }
        
        public static string Driver_Status {
            get {
                return ResourceManager.GetString("Driver_Status", resourceCulture);
            }
        }
        
        public static string Driver_StatusRead {
            get {
                return ResourceManager.GetString("Driver_StatusRead", resourceCulture);
            }
        }
        
        public static string Driver_StatusWrite {
            get {
                return ResourceManager.GetString("Driver_StatusWrite", resourceCulture);
            }
        }
        
        public static string Driver_TagChanged_InBlock {
            get {
                return ResourceManager.GetString("Driver_TagChanged_InBlock", resourceCulture);
            }
        }
        
        public static string Driver_TagChanged_Single {
            get {
                return ResourceManager.GetString("Driver_TagChanged_Single", resourceCulture);
            }
        }
        
        public static string Driver_Timeout {
            get {
                return ResourceManager.GetString("Driver_Timeout", resourceCulture);
            }
        }
        
        public static string Driver_WriteTag_Msg {
            get {
                return ResourceManager.GetString("Driver_WriteTag_Msg", resourceCulture);
            }
        }
        
        public static string DriverAB_TagType {
            get {
                return ResourceManager.GetString("DriverAB_TagType", resourceCulture);
            }
        }
        
        public static string DriverAsDevice_Migration_Error {
            get {
                return ResourceManager.GetString("DriverAsDevice_Migration_Error", resourceCulture);
            }
        }
        
        public static string DriverBiggerLength {
            get {
                return ResourceManager.GetString("DriverBiggerLength", resourceCulture);
            }
        }
        
        public static string DriverEditor_Name {
            get {
                return ResourceManager.GetString("DriverEditor_Name", resourceCulture);
            }
        }
        
        public static string DriverEditor_PastingItems_Progress_Caption {
            get {
                return ResourceManager.GetString("DriverEditor_PastingItems_Progress_Caption", resourceCulture);
            }
        }
        
        public static string DriverEditor_PastingItems_Progress_Message {
            get {
                return ResourceManager.GetString("DriverEditor_PastingItems_Progress_Message", resourceCulture);
            }
        }
        
        public static string DriverException_ReadTag {
            get {
                return ResourceManager.GetString("DriverException_ReadTag", resourceCulture);
            }
        }
        
        public static string DriverException_WriteTag {
            get {
                return ResourceManager.GetString("DriverException_WriteTag", resourceCulture);
            }
        }
        
        public static string DriverExternDll_Connect_Error {
            get {
                return ResourceManager.GetString("DriverExternDll_Connect_Error", resourceCulture);
            }
        }
        
        public static string DriverExternDll_Connected {
            get {
                return ResourceManager.GetString("DriverExternDll_Connected", resourceCulture);
            }
        }
        
        public static string DriverExternDll_Disconnect_Error {
            get {
                return ResourceManager.GetString("DriverExternDll_Disconnect_Error", resourceCulture);
            }
        }
        
        public static string DriverExternDll_Disconnected {
            get {
                return ResourceManager.GetString("DriverExternDll_Disconnected", resourceCulture);
            }
        }
        
        public static string DriverExternDll_Read {
            get {
                return ResourceManager.GetString("DriverExternDll_Read", resourceCulture);
            }
        }
        
        public static string DriverExternDll_Read_Error {
            get {
                return ResourceManager.GetString("DriverExternDll_Read_Error", resourceCulture);
            }
        }
        
        public static string DriverExternDll_ReadFinish_Error {
            get {
                return ResourceManager.GetString("DriverExternDll_ReadFinish_Error", resourceCulture);
            }
        }
        
        public static string DriverExternDll_ReadFinished {
            get {
                return ResourceManager.GetString("DriverExternDll_ReadFinished", resourceCulture);
            }
        }
        
        public static string DriverExternDll_ReadWrite {
            get {
                return ResourceManager.GetString("DriverExternDll_ReadWrite", resourceCulture);
            }
        }
        
        public static string DriverExternDll_Write {
            get {
                return ResourceManager.GetString("DriverExternDll_Write", resourceCulture);
            }
        }
        
        public static string DriverExternDll_Write_Error {
            get {
                return ResourceManager.GetString("DriverExternDll_Write_Error", resourceCulture);
            }
        }
        
        public static string DriverExternDll_WriteFinish_Error {
            get {
                return ResourceManager.GetString("DriverExternDll_WriteFinish_Error", resourceCulture);
            }
        }
        
        public static string DriverExternDll_WriteFinished {
            get {
                return ResourceManager.GetString("DriverExternDll_WriteFinished", resourceCulture);
            }
        }
        
        public static string DriverFilterDlg_Driver {
            get {
                return ResourceManager.GetString("DriverFilterDlg_Driver", resourceCulture);
            }
        }
        
        public static string DriverFilterDlg_DriverRead {
            get {
                return ResourceManager.GetString("DriverFilterDlg_DriverRead", resourceCulture);
            }
        }
        
        public static string DriverFilterDlg_DriverWrite {
            get {
                return ResourceManager.GetString("DriverFilterDlg_DriverWrite", resourceCulture);
            }
        }
        
        public static string DriverFilterDlg_Label1 {
            get {
                return ResourceManager.GetString("DriverFilterDlg_Label1", resourceCulture);
            }
        }
        
        public static string DriverFilterDlg_Label2 {
            get {
                return ResourceManager.GetString("DriverFilterDlg_Label2", resourceCulture);
            }
        }
        
        public static string DriverFilterDlg_Title {
            get {
                return ResourceManager.GetString("DriverFilterDlg_Title", resourceCulture);
            }
        }
        
        public static string DriverMachineBuilderEditor_Name {
            get {
                return ResourceManager.GetString("DriverMachineBuilderEditor_Name", resourceCulture);
            }
        }
        
        public static string DriverModbusAddressValidationRules_CannotBeEmpty {
            get {
                return ResourceManager.GetString("DriverModbusAddressValidationRules_CannotBeEmpty", resourceCulture);
            }
        }
        
        public static string DriverModbusAddressValidationRules_InvalidNumber {
            get {
                return ResourceManager.GetString("DriverModbusAddressValidationRules_InvalidNumber", resourceCulture);
            }
        }
        
        public static string DriverModbusAddressValidationRules_UShort {
            get {
                return ResourceManager.GetString("DriverModbusAddressValidationRules_UShort", resourceCulture);
            }
        }
        
        public static string DriverModbusAddressValidationRules_Wrong {
            get {
                return ResourceManager.GetString("DriverModbusAddressValidationRules_Wrong", resourceCulture);
            }
        }
        
        public static string DriverModbusAddressValidationRules_Zero {
            get {
                return ResourceManager.GetString("DriverModbusAddressValidationRules_Zero", resourceCulture);
            }
        }
        
        public static string DriverModbusRead {
            get {
                return ResourceManager.GetString("DriverModbusRead", resourceCulture);
            }
        }
        
        public static string DriverModbusWrite {
            get {
                return ResourceManager.GetString("DriverModbusWrite", resourceCulture);
            }
        }
        
        public static string DriverReadException_DeviceNotFound {
            get {
                return ResourceManager.GetString("DriverReadException_DeviceNotFound", resourceCulture);
            }
        }
        
        public static string DriverReadException_FailedToReadProperty {
            get {
                return ResourceManager.GetString("DriverReadException_FailedToReadProperty", resourceCulture);
            }
        }
        
        public static string DriverReadException_NoDeviceFound {
            get {
                return ResourceManager.GetString("DriverReadException_NoDeviceFound", resourceCulture);
            }
        }
        
        public static string DriverSiemens_Address {
            get {
                return ResourceManager.GetString("DriverSiemens_Address", resourceCulture);
            }
        }
        
        public static string DriverSiemens_DataType {
            get {
                return ResourceManager.GetString("DriverSiemens_DataType", resourceCulture);
            }
        }
        
        public static string DriverSiemens_Model {
            get {
                return ResourceManager.GetString("DriverSiemens_Model", resourceCulture);
            }
        }
        
        public static string DriverSiemens_Rack {
            get {
                return ResourceManager.GetString("DriverSiemens_Rack", resourceCulture);
            }
        }
        
        public static string DriverSiemens_Slot {
            get {
                return ResourceManager.GetString("DriverSiemens_Slot", resourceCulture);
            }
        }
        
        public static string DriverSiemens_TypeConnection {
            get {
                return ResourceManager.GetString("DriverSiemens_TypeConnection", resourceCulture);
            }
        }
        
        public static string DriverStructure_Dlg_ExportError {
            get {
                return ResourceManager.GetString("DriverStructure_Dlg_ExportError", resourceCulture);
            }
        }
        
        public static string DriverStructure_Dlg_ExportSuccess {
            get {
                return ResourceManager.GetString("DriverStructure_Dlg_ExportSuccess", resourceCulture);
            }
        }
        
        public static string DriverStructure_Dlg_ExportTooltip {
            get {
                return ResourceManager.GetString("DriverStructure_Dlg_ExportTooltip", resourceCulture);
            }
        }
        
        public static string DriverStructure_Dlg_Import_SameName {
            get {
                return ResourceManager.GetString("DriverStructure_Dlg_Import_SameName", resourceCulture);
            }
        }
        
        public static string DriverStructure_Dlg_ImportError {
            get {
                return ResourceManager.GetString("DriverStructure_Dlg_ImportError", resourceCulture);
            }
        }
        
        public static string DriverStructure_Dlg_ImportSuccess {
            get {
                return ResourceManager.GetString("DriverStructure_Dlg_ImportSuccess", resourceCulture);
            }
        }
        
        public static string DriverStructure_Dlg_ImportTooltip {
            get {
                return ResourceManager.GetString("DriverStructure_Dlg_ImportTooltip", resourceCulture);
            }
        }
        
        public static string DriverStructureConfig_Add_Error {
            get {
                return ResourceManager.GetString("DriverStructureConfig_Add_Error", resourceCulture);
            }
        }
        
        public static string DriverStructureConfig_ChangeType_Question {
            get {
                return ResourceManager.GetString("DriverStructureConfig_ChangeType_Question", resourceCulture);
            }
        }
        
        public static string DriverStructureConfig_DataType {
            get {
                return ResourceManager.GetString("DriverStructureConfig_DataType", resourceCulture);
            }
        }
        
        public static string DriverStructureConfig_Length {
            get {
                return ResourceManager.GetString("DriverStructureConfig_Length", resourceCulture);
            }
        }
        
        public static string DriverStructureConfig_Member {
            get {
                return ResourceManager.GetString("DriverStructureConfig_Member", resourceCulture);
            }
        }
        
        public static string DriverStructureConfig_Name {
            get {
                return ResourceManager.GetString("DriverStructureConfig_Name", resourceCulture);
            }
        }
        
        public static string DriverStructureConfig_Offset {
            get {
                return ResourceManager.GetString("DriverStructureConfig_Offset", resourceCulture);
            }
        }
        
        public static string DriverStructureConfig_PlcType {
            get {
                return ResourceManager.GetString("DriverStructureConfig_PlcType", resourceCulture);
            }
        }
        
        public static string DriverStructureConfig_Size {
            get {
                return ResourceManager.GetString("DriverStructureConfig_Size", resourceCulture);
            }
        }
        
        public static string DriverStructureConfig_Title {
            get {
                return ResourceManager.GetString("DriverStructureConfig_Title", resourceCulture);
            }
        }
        
        public static string DriverStructureConfig_Type {
            get {
                return ResourceManager.GetString("DriverStructureConfig_Type", resourceCulture);
            }
        }
        
        public static string DriverStructuresConfigDialog_Members {
            get {
                return ResourceManager.GetString("DriverStructuresConfigDialog_Members", resourceCulture);
            }
        }
        
        public static string DriverStructuresConfigDialog_StructuresInfo {
            get {
                return ResourceManager.GetString("DriverStructuresConfigDialog_StructuresInfo", resourceCulture);
            }
        }
        
        public static string DriverStructuresConfigDialog_Title {
            get {
                return ResourceManager.GetString("DriverStructuresConfigDialog_Title", resourceCulture);
            }
        }
        
        public static string DriverTagConfigTwice {
            get {
                return ResourceManager.GetString("DriverTagConfigTwice", resourceCulture);
            }
        }
        
        public static string DriverView_AuthPassword {
            get {
                return ResourceManager.GetString("DriverView_AuthPassword", resourceCulture);
            }
        }
        
        public static string DriverView_GeneralSettings {
            get {
                return ResourceManager.GetString("DriverView_GeneralSettings", resourceCulture);
            }
        }
        
        public static string DriverView_PrivPassword {
            get {
                return ResourceManager.GetString("DriverView_PrivPassword", resourceCulture);
            }
        }
        
        public static string DriverView_Read {
            get {
                return ResourceManager.GetString("DriverView_Read", resourceCulture);
            }
        }
        
        public static string DriverView_ReadCommunity {
            get {
                return ResourceManager.GetString("DriverView_ReadCommunity", resourceCulture);
            }
        }
        
        public static string DriverView_TagHasBeenRemoved {
            get {
                return ResourceManager.GetString("DriverView_TagHasBeenRemoved", resourceCulture);
            }
        }
        
        public static string DriverView_TrapPortReceiver {
            get {
                return ResourceManager.GetString("DriverView_TrapPortReceiver", resourceCulture);
            }
        }
        
        public static string DriverView_TrapPortSender {
            get {
                return ResourceManager.GetString("DriverView_TrapPortSender", resourceCulture);
            }
        }
        
        public static string DriverView_Write {
            get {
                return ResourceManager.GetString("DriverView_Write", resourceCulture);
            }
        }
        
        public static string DriverView_WriteCommunity {
            get {
                return ResourceManager.GetString("DriverView_WriteCommunity", resourceCulture);
            }
        }
        
        public static string DropNode_CloseDocuments {
            get {
                return ResourceManager.GetString("DropNode_CloseDocuments", resourceCulture);
            }
        }
        
        public static string DropNode_IsDirty {
            get {
                return ResourceManager.GetString("DropNode_IsDirty", resourceCulture);
            }
        }
        
        public static string DropNode_UnableToSaveDocument {
            get {
                return ResourceManager.GetString("DropNode_UnableToSaveDocument", resourceCulture);
            }
        }
        
        public static string DumpFiles_DaysToKeep {
            get {
                return ResourceManager.GetString("DumpFiles_DaysToKeep", resourceCulture);
            }
        }
        
        public static string Duplicate_Name {
            get {
                return ResourceManager.GetString("Duplicate_Name", resourceCulture);
            }
        }
        
        public static string DuplicateRecipe {
            get {
                return ResourceManager.GetString("DuplicateRecipe", resourceCulture);
            }
        }
        
        public static string DynamicColError {
            get {
                return ResourceManager.GetString("DynamicColError", resourceCulture);
            }
        }
        
        public static string DynamicColor {
            get {
                return ResourceManager.GetString("DynamicColor", resourceCulture);
            }
        }
        
        public static string DynamicColor_SelectColor {
            get {
                return ResourceManager.GetString("DynamicColor_SelectColor", resourceCulture);
            }
        }
        
        public static string DynamicColorDlg {
            get {
                return ResourceManager.GetString("DynamicColorDlg", resourceCulture);
            }
        }
        
        public static string DynamicColorHeaderColor {
            get {
                return ResourceManager.GetString("DynamicColorHeaderColor", resourceCulture);
            }
        }
        
        public static string DynamicColorHeaderConfig {
            get {
                return ResourceManager.GetString("DynamicColorHeaderConfig", resourceCulture);
            }
        }
        
        public static string DynamicColorHeaderValue {
            get {
                return ResourceManager.GetString("DynamicColorHeaderValue", resourceCulture);
            }
        }
        
        public static string DynamicColorPicker_Color {
            get {
                return ResourceManager.GetString("DynamicColorPicker_Color", resourceCulture);
            }
        }
        
        public static string DynamicColorPicker_DefaultColor {
            get {
                return ResourceManager.GetString("DynamicColorPicker_DefaultColor", resourceCulture);
            }
        }
        
        public static string DynamicColorPicker_Expression {
            get {
                return ResourceManager.GetString("DynamicColorPicker_Expression", resourceCulture);
            }
        }
        
        public static string DynamicColorPicker_Remove {
            get {
                return ResourceManager.GetString("DynamicColorPicker_Remove", resourceCulture);
            }
        }
        
        public static string DynamicColorPicker_Value {
            get {
                return ResourceManager.GetString("DynamicColorPicker_Value", resourceCulture);
            }
        }
        
        public static string DynamicFill {
            get {
                return ResourceManager.GetString("DynamicFill", resourceCulture);
            }
        }
        
        public static string DynamicFill_Background {
            get {
                return ResourceManager.GetString("DynamicFill_Background", resourceCulture);
            }
        }
        
        public static string DynamicFill_Fill {
            get {
                return ResourceManager.GetString("DynamicFill_Fill", resourceCulture);
            }
        }
        
        public static string DynamicFill_Flip {
            get {
                return ResourceManager.GetString("DynamicFill_Flip", resourceCulture);
            }
        }
        
        public static string DynamicFill_MaxValue {
            get {
                return ResourceManager.GetString("DynamicFill_MaxValue", resourceCulture);
            }
        }
        
        public static string DynamicFill_MinValue {
            get {
                return ResourceManager.GetString("DynamicFill_MinValue", resourceCulture);
            }
        }
        
        public static string DynamicFill_Orientation {
            get {
                return ResourceManager.GetString("DynamicFill_Orientation", resourceCulture);
            }
        }
        
        public static string DynamicFill_Orientation_Angular {
            get {
                return ResourceManager.GetString("DynamicFill_Orientation_Angular", resourceCulture);
            }
        }
        
        public static string DynamicFill_Orientation_Horizontal {
            get {
                return ResourceManager.GetString("DynamicFill_Orientation_Horizontal", resourceCulture);
            }
        }
        
        public static string DynamicFill_Orientation_Vertical {
            get {
                return ResourceManager.GetString("DynamicFill_Orientation_Vertical", resourceCulture);
            }
        }
        
        public static string DynamicFill_Tag {
            get {
                return ResourceManager.GetString("DynamicFill_Tag", resourceCulture);
            }
        }
        
        public static string DynamicFill_UseTagLimit {
            get {
                return ResourceManager.GetString("DynamicFill_UseTagLimit", resourceCulture);
            }
        }
        
        public static string DynamicImageHeaderConfig {
            get {
                return ResourceManager.GetString("DynamicImageHeaderConfig", resourceCulture);
            }
        }
        
        public static string DynamicImagesHeader {
            get {
                return ResourceManager.GetString("DynamicImagesHeader", resourceCulture);
            }
        }
        
        public static string DynamicItemColor_DefaultColor {
            get {
                return ResourceManager.GetString("DynamicItemColor_DefaultColor", resourceCulture);
            }
        }
        
        public static string DynamicVectorAddError {
            get {
                return ResourceManager.GetString("DynamicVectorAddError", resourceCulture);
            }
        }
        
        public static string DynamicVectorRemoveError {
            get {
                return ResourceManager.GetString("DynamicVectorRemoveError", resourceCulture);
            }
        }
        
        public static string DynImageConfig_DefaultImage {
            get {
                return ResourceManager.GetString("DynImageConfig_DefaultImage", resourceCulture);
            }
        }
        
        public static string DynImageConfig_HeaderImage {
            get {
                return ResourceManager.GetString("DynImageConfig_HeaderImage", resourceCulture);
            }
        }
        
        public static string DynImageConfig_HeaderValue {
            get {
                return ResourceManager.GetString("DynImageConfig_HeaderValue", resourceCulture);
            }
        }
        
        public static string Edit_InvalidFrom_Message {
            get {
                return ResourceManager.GetString("Edit_InvalidFrom_Message", resourceCulture);
            }
        }
    }
}
