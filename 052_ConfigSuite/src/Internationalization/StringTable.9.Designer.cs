namespace ConfigSuite.Internationalization {
    public partial class StringTable {
        
        public static string Driver_Bacnet_Object {
            get {
                return ResourceManager.GetString("Driver_Bacnet_Object", eD54ywBtt6v);
            }
        }
        
        public static string Driver_Bacnet_Property {
            get {
                return ResourceManager.GetString("Driver_Bacnet_Property", eD54ywBtt6v);
            }
        }
        
        public static string Driver_Configuration {
            get {
                return ResourceManager.GetString("Driver_Configuration", eD54ywBtt6v);
            }
        }
        
        public static string Driver_Configuration_ABDefault {
            get {
                return ResourceManager.GetString("Driver_Configuration_ABDefault", eD54ywBtt6v);
            }
        }
        
        public static string Driver_Configuration_ABLegacy {
            get {
                return ResourceManager.GetString("Driver_Configuration_ABLegacy", eD54ywBtt6v);
            }
        }
        
        public static string Driver_Configuration_ABLogix {
            get {
                return ResourceManager.GetString("Driver_Configuration_ABLogix", eD54ywBtt6v);
            }
        }
        
        public static string Driver_Configuration_GESrtp {
            get {
                return ResourceManager.GetString("Driver_Configuration_GESrtp", eD54ywBtt6v);
            }
        }
        
        public static string Driver_Configuration_Siemens {
            get {
                return ResourceManager.GetString("Driver_Configuration_Siemens", eD54ywBtt6v);
            }
        }
        
        public static string Driver_Data_Changed {
            get {
                return ResourceManager.GetString("Driver_Data_Changed", eD54ywBtt6v);
            }
        }
        
        public static string Driver_Div_InvalidParam {
            get {
                return ResourceManager.GetString("Driver_Div_InvalidParam", eD54ywBtt6v);
            }
        }
        
        public static string Driver_Div_InvalidParam_0 {
            get {
                return ResourceManager.GetString("Driver_Div_InvalidParam_0", eD54ywBtt6v);
            }
        }
        
        public static string Driver_ErrorConfiguration {
            get {
                return ResourceManager.GetString("Driver_ErrorConfiguration", eD54ywBtt6v);
            }
        }
        
        public static string Driver_GESrtp_DataFormat {
            get {
                return ResourceManager.GetString("Driver_GESrtp_DataFormat", eD54ywBtt6v);
            }
        }
        
        public static string Driver_GESrtp_TagName {
            get {
                return ResourceManager.GetString("Driver_GESrtp_TagName", eD54ywBtt6v);
            }
        }
        
        public static string Driver_Information {
            get {
                return ResourceManager.GetString("Driver_Information", eD54ywBtt6v);
            }
        }
        
        public static string Driver_Label_Address {
            get {
                return ResourceManager.GetString("Driver_Label_Address", eD54ywBtt6v);
            }
        }
        
        public static string Driver_Label_FirstReadDelay {
            get {
                return ResourceManager.GetString("Driver_Label_FirstReadDelay", eD54ywBtt6v);
            }
        }
        
        public static string Driver_Label_IO {
            get {
                return ResourceManager.GetString("Driver_Label_IO", eD54ywBtt6v);
            }
        }
        
        public static string Driver_Label_IP {
            get {
                return ResourceManager.GetString("Driver_Label_IP", eD54ywBtt6v);
            }
        }
        
        public static string Driver_Label_Length {
            get {
                return ResourceManager.GetString("Driver_Label_Length", eD54ywBtt6v);
            }
        }
        
        public static string Driver_Label_Port {
            get {
                return ResourceManager.GetString("Driver_Label_Port", eD54ywBtt6v);
            }
        }
        
        public static string Driver_Label_RefreshTime {
            get {
                return ResourceManager.GetString("Driver_Label_RefreshTime", eD54ywBtt6v);
            }
        }
        
        public static string Driver_Label_Status {
            get {
                return ResourceManager.GetString("Driver_Label_Status", eD54ywBtt6v);
            }
        }
        
        public static string Driver_Label_TagChanged {
            get {
                return ResourceManager.GetString("Driver_Label_TagChanged", eD54ywBtt6v);
            }
        }
        
        public static string Driver_Label_Trigger {
            get {
                return ResourceManager.GetString("Driver_Label_Trigger", eD54ywBtt6v);
            }
        }
        
        public static string Driver_Label_Type {
            get {
                return ResourceManager.GetString("Driver_Label_Type", eD54ywBtt6v);
            }
        }
        
        public static string Driver_Mqtt_Id {
            get {
                return ResourceManager.GetString("Driver_Mqtt_Id", eD54ywBtt6v);
            }
        }
        
        public static string Driver_Mqtt_Password {
            get {
                return ResourceManager.GetString("Driver_Mqtt_Password", eD54ywBtt6v);
            }
        }
        
        public static string Driver_Mqtt_User {
            get {
                return ResourceManager.GetString("Driver_Mqtt_User", eD54ywBtt6v);
            }
        }
        
        public static string Driver_NewWorksheet_DefaultName {
            get {
                return ResourceManager.GetString("Driver_NewWorksheet_DefaultName", eD54ywBtt6v);
            }
        }
        
        public static string Driver_NodeAddress {
            get {
                return ResourceManager.GetString("Driver_NodeAddress", eD54ywBtt6v);
            }
        }
        
        public static string Driver_OldVersion {
            get {
                return ResourceManager.GetString("Driver_OldVersion", eD54ywBtt6v);
            }
        }
        
        public static string Driver_Read_Error_Writing {
            get {
                return ResourceManager.GetString("Driver_Read_Error_Writing", eD54ywBtt6v);
            }
        }
        
        public static string Driver_ReadOnlyOnScreen {
            get {
                return ResourceManager.GetString("Driver_ReadOnlyOnScreen", eD54ywBtt6v);
            }
        }
        
        public static string Driver_ReadOnlyOnScreen_ToolTip {
            get {
                return ResourceManager.GetString("Driver_ReadOnlyOnScreen_ToolTip", eD54ywBtt6v);
            }
        }
        
        public static string Driver_ReadSubscription {
            get {
                return ResourceManager.GetString("Driver_ReadSubscription", eD54ywBtt6v);
            }
        }
        
        public static string Driver_ReadTag_Msg {
            get {
                return ResourceManager.GetString("Driver_ReadTag_Msg", eD54ywBtt6v);
            }
        }
        
        public static string Driver_RoutePath {
            get {
                return ResourceManager.GetString("Driver_RoutePath", eD54ywBtt6v);
            }
        }
        
        public static string Driver_Siemenes_Error_Connect {
            get {
                return ResourceManager.GetString("Driver_Siemenes_Error_Connect", eD54ywBtt6v);
            }
        }
        
        public static string Driver_Siemenes_Error_NotConnected {
            get {
                return ResourceManager.GetString("Driver_Siemenes_Error_NotConnected", eD54ywBtt6v);
            }
        }
        
        public static string Driver_Siemenes_Error_Read {
            get {
                return ResourceManager.GetString("Driver_Siemenes_Error_Read", eD54ywBtt6v);
            }
        }
        
        public static string Driver_Siemenes_Error_Read_Address {
            get {
                return ResourceManager.GetString("Driver_Siemenes_Error_Read_Address", eD54ywBtt6v);
            }
        }
        
        public static string Driver_Siemenes_Error_Write {
            get {
                return ResourceManager.GetString("Driver_Siemenes_Error_Write", eD54ywBtt6v);
            }
        }
        
        public static string Driver_Siemenes_Error_Write_Doc {
            get {
                return ResourceManager.GetString("Driver_Siemenes_Error_Write_Doc", eD54ywBtt6v);
            }
        }
        
        public static string Driver_Siemenes_Read_Timeout {
            get {
                return ResourceManager.GetString("Driver_Siemenes_Read_Timeout", eD54ywBtt6v);
            }
        }
        
        public static string Driver_Siemenes_Write_Timeout {
            get {
                return ResourceManager.GetString("Driver_Siemenes_Write_Timeout", eD54ywBtt6v);
            }
        }
        
        public static string Driver_Siemens_Machine_Builder {
            get {
                return ResourceManager.GetString("Driver_Siemens_Machine_Builder", eD54ywBtt6v);
            }
        }
        
        public static string Driver_Siemens_Normal {
            get {
                return ResourceManager.GetString("Driver_Siemens_Normal", eD54ywBtt6v);
            }
        }
        
        public static string Driver_Siemens_Type {
            get {
                return ResourceManager.GetString("Driver_Siemens_Type", eD54ywBtt6v);
            }
        }
        
        public static string Driver_Snmp_AgentResponse {
            get {
                return ResourceManager.GetString("Driver_Snmp_AgentResponse", eD54ywBtt6v);
            }
        }
        
        public static string Driver_Snmp_Error_ExceptionTrap {
            get {
                return ResourceManager.GetString("Driver_Snmp_Error_ExceptionTrap", eD54ywBtt6v);
            }
        }
        
        public static string Driver_Snmp_Error_NotV2 {
            get {
                return ResourceManager.GetString("Driver_Snmp_Error_NotV2", eD54ywBtt6v);
            }
        }
        
        public static string Driver_Snmp_Error_PacketEmpty {
            get {
                return ResourceManager.GetString("Driver_Snmp_Error_PacketEmpty", eD54ywBtt6v);
            }
        }
        
        public static string Driver_Snmp_Error_Read {
            get {
                return ResourceManager.GetString("Driver_Snmp_Error_Read", eD54ywBtt6v);
            }
        }
        
        public static string Driver_Snmp_Error_ReadTrap {
            get {
                return ResourceManager.GetString("Driver_Snmp_Error_ReadTrap", eD54ywBtt6v);
            }
        }
        
        public static string Driver_Snmp_Error_Request {
            get {
                return ResourceManager.GetString("Driver_Snmp_Error_Request", eD54ywBtt6v);
            }
        }
        
        public static string Driver_Snmp_Error_Write {
            get {
                return ResourceManager.GetString("Driver_Snmp_Error_Write", eD54ywBtt6v);
            }
        }
        
        public static string Driver_Snmp_Label_Oid {
            get {
                return ResourceManager.GetString("Driver_Snmp_Label_Oid", eD54ywBtt6v);
            }
        }
        
        public static string Driver_Snmp_Label_Trap {
            get {
                return ResourceManager.GetString("Driver_Snmp_Label_Trap", eD54ywBtt6v);
            }
        }
        
        public static string Driver_Snmp_Label_TrapType {
            get {
                return ResourceManager.GetString("Driver_Snmp_Label_TrapType", eD54ywBtt6v);
            }
        }
        
        public static string Driver_Snmp_Label_Type {
            get {
                return ResourceManager.GetString("Driver_Snmp_Label_Type", eD54ywBtt6v);
            }
        }
        
        public static string Driver_Snmp_Label_Version {
            get {
                return ResourceManager.GetString("Driver_Snmp_Label_Version", eD54ywBtt6v);
            }
        }
        
        public static string Driver_Snmp_Oid {
            get {
                return ResourceManager.GetString("Driver_Snmp_Oid", eD54ywBtt6v);
            }
        }
        
        public static string Driver_Snmp_Trap {
            get {
                return ResourceManager.GetString("Driver_Snmp_Trap", eD54ywBtt6v);
            }
        }
        
        public static string Driver_Snmp_Trap_Received {
            get {
                return ResourceManager.GetString("Driver_Snmp_Trap_Received", eD54ywBtt6v);
            }
        }
        
        public static string Driver_Snmp_TrapType {
            get {
                return ResourceManager.GetString("Driver_Snmp_TrapType", eD54ywBtt6v);
            }
        }
        
        public static string Driver_Snmp_Type {
            get {
                return ResourceManager.GetString("Driver_Snmp_Type", eD54ywBtt6v);
            }
        }
        
        public static string Driver_Snmp_v3_Report {
            get {
                return ResourceManager.GetString("Driver_Snmp_v3_Report", eD54ywBtt6v);
            }
        }
        
        public static string Driver_Snmp_Version {
            get {
                return ResourceManager.GetString("Driver_Snmp_Version", eD54ywBtt6v);
            }
        }
        
        public static string Driver_Snmp_WriteInfo {
            get {
                return ResourceManager.GetString("Driver_Snmp_WriteInfo", eD54ywBtt6v);
            }
        }
        
        public static string Driver_Status {
            get {
                return ResourceManager.GetString("Driver_Status", eD54ywBtt6v);
            }
        }
        
        public static string Driver_StatusRead {
            get {
                return ResourceManager.GetString("Driver_StatusRead", eD54ywBtt6v);
            }
        }
        
        public static string Driver_StatusWrite {
            get {
                return ResourceManager.GetString("Driver_StatusWrite", eD54ywBtt6v);
            }
        }
        
        public static string Driver_TagChanged_InBlock {
            get {
                return ResourceManager.GetString("Driver_TagChanged_InBlock", eD54ywBtt6v);
            }
        }
        
        public static string Driver_TagChanged_Single {
            get {
                return ResourceManager.GetString("Driver_TagChanged_Single", eD54ywBtt6v);
            }
        }
        
        public static string Driver_Timeout {
            get {
                return ResourceManager.GetString("Driver_Timeout", eD54ywBtt6v);
            }
        }
        
        public static string Driver_WriteTag_Msg {
            get {
                return ResourceManager.GetString("Driver_WriteTag_Msg", eD54ywBtt6v);
            }
        }
        
        public static string DriverAB_TagType {
            get {
                return ResourceManager.GetString("DriverAB_TagType", eD54ywBtt6v);
            }
        }
        
        public static string DriverAsDevice_Migration_Error {
            get {
                return ResourceManager.GetString("DriverAsDevice_Migration_Error", eD54ywBtt6v);
            }
        }
        
        public static string DriverBiggerLength {
            get {
                return ResourceManager.GetString("DriverBiggerLength", eD54ywBtt6v);
            }
        }
        
        public static string DriverEditor_Name {
            get {
                return ResourceManager.GetString("DriverEditor_Name", eD54ywBtt6v);
            }
        }
        
        public static string DriverEditor_PastingItems_Progress_Caption {
            get {
                return ResourceManager.GetString("DriverEditor_PastingItems_Progress_Caption", eD54ywBtt6v);
            }
        }
        
        public static string DriverEditor_PastingItems_Progress_Message {
            get {
                return ResourceManager.GetString("DriverEditor_PastingItems_Progress_Message", eD54ywBtt6v);
            }
        }
        
        public static string DriverException_ReadTag {
            get {
                return ResourceManager.GetString("DriverException_ReadTag", eD54ywBtt6v);
            }
        }
        
        public static string DriverException_WriteTag {
            get {
                return ResourceManager.GetString("DriverException_WriteTag", eD54ywBtt6v);
            }
        }
        
        public static string DriverExternDll_Connect_Error {
            get {
                return ResourceManager.GetString("DriverExternDll_Connect_Error", eD54ywBtt6v);
            }
        }
        
        public static string DriverExternDll_Connected {
            get {
                return ResourceManager.GetString("DriverExternDll_Connected", eD54ywBtt6v);
            }
        }
        
        public static string DriverExternDll_Disconnect_Error {
            get {
                return ResourceManager.GetString("DriverExternDll_Disconnect_Error", eD54ywBtt6v);
            }
        }
        
        public static string DriverExternDll_Disconnected {
            get {
                return ResourceManager.GetString("DriverExternDll_Disconnected", eD54ywBtt6v);
            }
        }
        
        public static string DriverExternDll_Read {
            get {
                return ResourceManager.GetString("DriverExternDll_Read", eD54ywBtt6v);
            }
        }
        
        public static string DriverExternDll_Read_Error {
            get {
                return ResourceManager.GetString("DriverExternDll_Read_Error", eD54ywBtt6v);
            }
        }
        
        public static string DriverExternDll_ReadFinish_Error {
            get {
                return ResourceManager.GetString("DriverExternDll_ReadFinish_Error", eD54ywBtt6v);
            }
        }
        
        public static string DriverExternDll_ReadFinished {
            get {
                return ResourceManager.GetString("DriverExternDll_ReadFinished", eD54ywBtt6v);
            }
        }
        
        public static string DriverExternDll_ReadWrite {
            get {
                return ResourceManager.GetString("DriverExternDll_ReadWrite", eD54ywBtt6v);
            }
        }
        
        public static string DriverExternDll_Write {
            get {
                return ResourceManager.GetString("DriverExternDll_Write", eD54ywBtt6v);
            }
        }
        
        public static string DriverExternDll_Write_Error {
            get {
                return ResourceManager.GetString("DriverExternDll_Write_Error", eD54ywBtt6v);
            }
        }
        
        public static string DriverExternDll_WriteFinish_Error {
            get {
                return ResourceManager.GetString("DriverExternDll_WriteFinish_Error", eD54ywBtt6v);
            }
        }
        
        public static string DriverExternDll_WriteFinished {
            get {
                return ResourceManager.GetString("DriverExternDll_WriteFinished", eD54ywBtt6v);
            }
        }
        
        public static string DriverFilterDlg_Driver {
            get {
                return ResourceManager.GetString("DriverFilterDlg_Driver", eD54ywBtt6v);
            }
        }
        
        public static string DriverFilterDlg_DriverRead {
            get {
                return ResourceManager.GetString("DriverFilterDlg_DriverRead", eD54ywBtt6v);
            }
        }
        
        public static string DriverFilterDlg_DriverWrite {
            get {
                return ResourceManager.GetString("DriverFilterDlg_DriverWrite", eD54ywBtt6v);
            }
        }
        
        public static string DriverFilterDlg_Label1 {
            get {
                return ResourceManager.GetString("DriverFilterDlg_Label1", eD54ywBtt6v);
            }
        }
        
        public static string DriverFilterDlg_Label2 {
            get {
                return ResourceManager.GetString("DriverFilterDlg_Label2", eD54ywBtt6v);
            }
        }
        
        public static string DriverFilterDlg_Title {
            get {
                return ResourceManager.GetString("DriverFilterDlg_Title", eD54ywBtt6v);
            }
        }
        
        public static string DriverMachineBuilderEditor_Name {
            get {
                return ResourceManager.GetString("DriverMachineBuilderEditor_Name", eD54ywBtt6v);
            }
        }
        
        public static string DriverModbusAddressValidationRules_CannotBeEmpty {
            get {
                return ResourceManager.GetString("DriverModbusAddressValidationRules_CannotBeEmpty", eD54ywBtt6v);
            }
        }
        
        public static string DriverModbusAddressValidationRules_InvalidNumber {
            get {
                return ResourceManager.GetString("DriverModbusAddressValidationRules_InvalidNumber", eD54ywBtt6v);
            }
        }
        
        public static string DriverModbusAddressValidationRules_UShort {
            get {
                return ResourceManager.GetString("DriverModbusAddressValidationRules_UShort", eD54ywBtt6v);
            }
        }
        
        public static string DriverModbusAddressValidationRules_Wrong {
            get {
                return ResourceManager.GetString("DriverModbusAddressValidationRules_Wrong", eD54ywBtt6v);
            }
        }
        
        public static string DriverModbusAddressValidationRules_Zero {
            get {
                return ResourceManager.GetString("DriverModbusAddressValidationRules_Zero", eD54ywBtt6v);
            }
        }
        
        public static string DriverModbusRead {
            get {
                return ResourceManager.GetString("DriverModbusRead", eD54ywBtt6v);
            }
        }
        
        public static string DriverModbusWrite {
            get {
                return ResourceManager.GetString("DriverModbusWrite", eD54ywBtt6v);
            }
        }
        
        public static string DriverReadException_DeviceNotFound {
            get {
                return ResourceManager.GetString("DriverReadException_DeviceNotFound", eD54ywBtt6v);
            }
        }
        
        public static string DriverReadException_FailedToReadProperty {
            get {
                return ResourceManager.GetString("DriverReadException_FailedToReadProperty", eD54ywBtt6v);
            }
        }
        
        public static string DriverReadException_NoDeviceFound {
            get {
                return ResourceManager.GetString("DriverReadException_NoDeviceFound", eD54ywBtt6v);
            }
        }
        
        public static string DriverSiemens_Address {
            get {
                return ResourceManager.GetString("DriverSiemens_Address", eD54ywBtt6v);
            }
        }
        
        public static string DriverSiemens_DataType {
            get {
                return ResourceManager.GetString("DriverSiemens_DataType", eD54ywBtt6v);
            }
        }
        
        public static string DriverSiemens_Model {
            get {
                return ResourceManager.GetString("DriverSiemens_Model", eD54ywBtt6v);
            }
        }
        
        public static string DriverSiemens_Rack {
            get {
                return ResourceManager.GetString("DriverSiemens_Rack", eD54ywBtt6v);
            }
        }
        
        public static string DriverSiemens_Slot {
            get {
                return ResourceManager.GetString("DriverSiemens_Slot", eD54ywBtt6v);
            }
        }
        
        public static string DriverSiemens_TypeConnection {
            get {
                return ResourceManager.GetString("DriverSiemens_TypeConnection", eD54ywBtt6v);
            }
        }
        
        public static string DriverStructure_Dlg_ExportError {
            get {
                return ResourceManager.GetString("DriverStructure_Dlg_ExportError", eD54ywBtt6v);
            }
        }
        
        public static string DriverStructure_Dlg_ExportSuccess {
            get {
                return ResourceManager.GetString("DriverStructure_Dlg_ExportSuccess", eD54ywBtt6v);
            }
        }
        
        public static string DriverStructure_Dlg_ExportTooltip {
            get {
                return ResourceManager.GetString("DriverStructure_Dlg_ExportTooltip", eD54ywBtt6v);
            }
        }
        
        public static string DriverStructure_Dlg_Import_SameName {
            get {
                return ResourceManager.GetString("DriverStructure_Dlg_Import_SameName", eD54ywBtt6v);
            }
        }
        
        public static string DriverStructure_Dlg_ImportError {
            get {
                return ResourceManager.GetString("DriverStructure_Dlg_ImportError", eD54ywBtt6v);
            }
        }
        
        public static string DriverStructure_Dlg_ImportSuccess {
            get {
                return ResourceManager.GetString("DriverStructure_Dlg_ImportSuccess", eD54ywBtt6v);
            }
        }
        
        public static string DriverStructure_Dlg_ImportTooltip {
            get {
                return ResourceManager.GetString("DriverStructure_Dlg_ImportTooltip", eD54ywBtt6v);
            }
        }
        
        public static string DriverStructureConfig_Add_Error {
            get {
                return ResourceManager.GetString("DriverStructureConfig_Add_Error", eD54ywBtt6v);
            }
        }
        
        public static string DriverStructureConfig_ChangeType_Question {
            get {
                return ResourceManager.GetString("DriverStructureConfig_ChangeType_Question", eD54ywBtt6v);
            }
        }
        
        public static string DriverStructureConfig_DataType {
            get {
                return ResourceManager.GetString("DriverStructureConfig_DataType", eD54ywBtt6v);
            }
        }
        
        public static string DriverStructureConfig_Length {
            get {
                return ResourceManager.GetString("DriverStructureConfig_Length", eD54ywBtt6v);
            }
        }
        
        public static string DriverStructureConfig_Member {
            get {
                return ResourceManager.GetString("DriverStructureConfig_Member", eD54ywBtt6v);
            }
        }
        
        public static string DriverStructureConfig_Name {
            get {
                return ResourceManager.GetString("DriverStructureConfig_Name", eD54ywBtt6v);
            }
        }
        
        public static string DriverStructureConfig_Offset {
            get {
                return ResourceManager.GetString("DriverStructureConfig_Offset", eD54ywBtt6v);
            }
        }
        
        public static string DriverStructureConfig_PlcType {
            get {
                return ResourceManager.GetString("DriverStructureConfig_PlcType", eD54ywBtt6v);
            }
        }
        
        public static string DriverStructureConfig_Size {
            get {
                return ResourceManager.GetString("DriverStructureConfig_Size", eD54ywBtt6v);
            }
        }
        
        public static string DriverStructureConfig_Title {
            get {
                return ResourceManager.GetString("DriverStructureConfig_Title", eD54ywBtt6v);
            }
        }
        
        public static string DriverStructureConfig_Type {
            get {
                return ResourceManager.GetString("DriverStructureConfig_Type", eD54ywBtt6v);
            }
        }
        
        public static string DriverStructuresConfigDialog_Members {
            get {
                return ResourceManager.GetString("DriverStructuresConfigDialog_Members", eD54ywBtt6v);
            }
        }
        
        public static string DriverStructuresConfigDialog_StructuresInfo {
            get {
                return ResourceManager.GetString("DriverStructuresConfigDialog_StructuresInfo", eD54ywBtt6v);
            }
        }
        
        public static string DriverStructuresConfigDialog_Title {
            get {
                return ResourceManager.GetString("DriverStructuresConfigDialog_Title", eD54ywBtt6v);
            }
        }
        
        public static string DriverTagConfigTwice {
            get {
                return ResourceManager.GetString("DriverTagConfigTwice", eD54ywBtt6v);
            }
        }
        
        public static string DriverView_AuthPassword {
            get {
                return ResourceManager.GetString("DriverView_AuthPassword", eD54ywBtt6v);
            }
        }
        
        public static string DriverView_GeneralSettings {
            get {
                return ResourceManager.GetString("DriverView_GeneralSettings", eD54ywBtt6v);
            }
        }
        
        public static string DriverView_PrivPassword {
            get {
                return ResourceManager.GetString("DriverView_PrivPassword", eD54ywBtt6v);
            }
        }
        
        public static string DriverView_Read {
            get {
                return ResourceManager.GetString("DriverView_Read", eD54ywBtt6v);
            }
        }
        
        public static string DriverView_ReadCommunity {
            get {
                return ResourceManager.GetString("DriverView_ReadCommunity", eD54ywBtt6v);
            }
        }
        
        public static string DriverView_TagHasBeenRemoved {
            get {
                return ResourceManager.GetString("DriverView_TagHasBeenRemoved", eD54ywBtt6v);
            }
        }
        
        public static string DriverView_TrapPortReceiver {
            get {
                return ResourceManager.GetString("DriverView_TrapPortReceiver", eD54ywBtt6v);
            }
        }
        
        public static string DriverView_TrapPortSender {
            get {
                return ResourceManager.GetString("DriverView_TrapPortSender", eD54ywBtt6v);
            }
        }
        
        public static string DriverView_Write {
            get {
                return ResourceManager.GetString("DriverView_Write", eD54ywBtt6v);
            }
        }
        
        public static string DriverView_WriteCommunity {
            get {
                return ResourceManager.GetString("DriverView_WriteCommunity", eD54ywBtt6v);
            }
        }
        
        public static string DropNode_CloseDocuments {
            get {
                return ResourceManager.GetString("DropNode_CloseDocuments", eD54ywBtt6v);
            }
        }
        
        public static string DropNode_IsDirty {
            get {
                return ResourceManager.GetString("DropNode_IsDirty", eD54ywBtt6v);
            }
        }
        
        public static string DropNode_UnableToSaveDocument {
            get {
                return ResourceManager.GetString("DropNode_UnableToSaveDocument", eD54ywBtt6v);
            }
        }
        
        public static string DumpFiles_DaysToKeep {
            get {
                return ResourceManager.GetString("DumpFiles_DaysToKeep", eD54ywBtt6v);
            }
        }
        
        public static string Duplicate_Name {
            get {
                return ResourceManager.GetString("Duplicate_Name", eD54ywBtt6v);
            }
        }
        
        public static string DuplicateRecipe {
            get {
                return ResourceManager.GetString("DuplicateRecipe", eD54ywBtt6v);
            }
        }
        
        public static string DynamicColError {
            get {
                return ResourceManager.GetString("DynamicColError", eD54ywBtt6v);
            }
        }
        
        public static string DynamicColor {
            get {
                return ResourceManager.GetString("DynamicColor", eD54ywBtt6v);
            }
        }
        
        public static string DynamicColor_SelectColor {
            get {
                return ResourceManager.GetString("DynamicColor_SelectColor", eD54ywBtt6v);
            }
        }
        
        public static string DynamicColorDlg {
            get {
                return ResourceManager.GetString("DynamicColorDlg", eD54ywBtt6v);
            }
        }
        
        public static string DynamicColorHeaderColor {
            get {
                return ResourceManager.GetString("DynamicColorHeaderColor", eD54ywBtt6v);
            }
        }
        
        public static string DynamicColorHeaderConfig {
            get {
                return ResourceManager.GetString("DynamicColorHeaderConfig", eD54ywBtt6v);
            }
        }
        
        public static string DynamicColorHeaderValue {
            get {
                return ResourceManager.GetString("DynamicColorHeaderValue", eD54ywBtt6v);
            }
        }
        
        public static string DynamicColorPicker_Color {
            get {
                return ResourceManager.GetString("DynamicColorPicker_Color", eD54ywBtt6v);
            }
        }
        
        public static string DynamicColorPicker_DefaultColor {
            get {
                return ResourceManager.GetString("DynamicColorPicker_DefaultColor", eD54ywBtt6v);
            }
        }
        
        public static string DynamicColorPicker_Expression {
            get {
                return ResourceManager.GetString("DynamicColorPicker_Expression", eD54ywBtt6v);
            }
        }
        
        public static string DynamicColorPicker_Remove {
            get {
                return ResourceManager.GetString("DynamicColorPicker_Remove", eD54ywBtt6v);
            }
        }
        
        public static string DynamicColorPicker_Value {
            get {
                return ResourceManager.GetString("DynamicColorPicker_Value", eD54ywBtt6v);
            }
        }
        
        public static string DynamicFill {
            get {
                return ResourceManager.GetString("DynamicFill", eD54ywBtt6v);
            }
        }
        
        public static string DynamicFill_Background {
            get {
                return ResourceManager.GetString("DynamicFill_Background", eD54ywBtt6v);
            }
        }
        
        public static string DynamicFill_Fill {
            get {
                return ResourceManager.GetString("DynamicFill_Fill", eD54ywBtt6v);
            }
        }
        
        public static string DynamicFill_Flip {
            get {
                return ResourceManager.GetString("DynamicFill_Flip", eD54ywBtt6v);
            }
        }
        
        public static string DynamicFill_MaxValue {
            get {
                return ResourceManager.GetString("DynamicFill_MaxValue", eD54ywBtt6v);
            }
        }
        
        public static string DynamicFill_MinValue {
            get {
                return ResourceManager.GetString("DynamicFill_MinValue", eD54ywBtt6v);
            }
        }
        
        public static string DynamicFill_Orientation {
            get {
                return ResourceManager.GetString("DynamicFill_Orientation", eD54ywBtt6v);
            }
        }
        
        public static string DynamicFill_Orientation_Angular {
            get {
                return ResourceManager.GetString("DynamicFill_Orientation_Angular", eD54ywBtt6v);
            }
        }
        
        public static string DynamicFill_Orientation_Horizontal {
            get {
                return ResourceManager.GetString("DynamicFill_Orientation_Horizontal", eD54ywBtt6v);
            }
        }
        
        public static string DynamicFill_Orientation_Vertical {
            get {
                return ResourceManager.GetString("DynamicFill_Orientation_Vertical", eD54ywBtt6v);
            }
        }
        
        public static string DynamicFill_Tag {
            get {
                return ResourceManager.GetString("DynamicFill_Tag", eD54ywBtt6v);
            }
        }
        
        public static string DynamicFill_UseTagLimit {
            get {
                return ResourceManager.GetString("DynamicFill_UseTagLimit", eD54ywBtt6v);
            }
        }
        
        public static string DynamicImageHeaderConfig {
            get {
                return ResourceManager.GetString("DynamicImageHeaderConfig", eD54ywBtt6v);
            }
        }
        
        public static string DynamicImagesHeader {
            get {
                return ResourceManager.GetString("DynamicImagesHeader", eD54ywBtt6v);
            }
        }
        
        public static string DynamicItemColor_DefaultColor {
            get {
                return ResourceManager.GetString("DynamicItemColor_DefaultColor", eD54ywBtt6v);
            }
        }
        
        public static string DynamicVectorAddError {
            get {
                return ResourceManager.GetString("DynamicVectorAddError", eD54ywBtt6v);
            }
        }
        
        public static string DynamicVectorRemoveError {
            get {
                return ResourceManager.GetString("DynamicVectorRemoveError", eD54ywBtt6v);
            }
        }
        
        public static string DynImageConfig_DefaultImage {
            get {
                return ResourceManager.GetString("DynImageConfig_DefaultImage", eD54ywBtt6v);
            }
        }
        
        public static string DynImageConfig_HeaderImage {
            get {
                return ResourceManager.GetString("DynImageConfig_HeaderImage", eD54ywBtt6v);
            }
        }
        
        public static string DynImageConfig_HeaderValue {
            get {
                return ResourceManager.GetString("DynImageConfig_HeaderValue", eD54ywBtt6v);
            }
        }
        
        public static string Edit_InvalidFrom_Message {
            get {
                return ResourceManager.GetString("Edit_InvalidFrom_Message", eD54ywBtt6v);
            }
        }
    }
}
