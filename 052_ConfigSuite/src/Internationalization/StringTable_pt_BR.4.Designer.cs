namespace ConfigSuite.Internationalization {
    public partial class StringTable_pt_BR {
        
        public static string DotNetTag {
            get {
                return ResourceManager.GetString("DotNetTag", Hvh4ynG8va8);
            }
        }
        
        public static string DotNetTrigger {
            get {
                return ResourceManager.GetString("DotNetTrigger", Hvh4ynG8va8);
            }
        }
        
        public static string DotNumerics_Description {
            get {
                return ResourceManager.GetString("DotNumerics_Description", Hvh4ynG8va8);
            }
        }
        
        public static string DotNumerics_DifferentSizes {
            get {
                return ResourceManager.GetString("DotNumerics_DifferentSizes", Hvh4ynG8va8);
            }
        }
        
        public static string DotNumerics_DoestExist {
            get {
                return ResourceManager.GetString("DotNumerics_DoestExist", Hvh4ynG8va8);
            }
        }
        
        public static string DotNumerics_NotNumeric {
            get {
                return ResourceManager.GetString("DotNumerics_NotNumeric", Hvh4ynG8va8);
            }
        }
        
        public static string DotNumerics_OneDimension {
            get {
                return ResourceManager.GetString("DotNumerics_OneDimension", Hvh4ynG8va8);
            }
        }
        
        public static string DotNumerics_Tooltip {
            get {
                return ResourceManager.GetString("DotNumerics_Tooltip", Hvh4ynG8va8);
            }
        }
        
        public static string DotNumerics_TwoDimensions {
            get {
                return ResourceManager.GetString("DotNumerics_TwoDimensions", Hvh4ynG8va8);
            }
        }
        
        public static string DotNumerics_UseDll {
            get {
                return ResourceManager.GetString("DotNumerics_UseDll", Hvh4ynG8va8);
            }
        }
        
        public static string DoubleValidationRules_InvalidDouble {
            get {
                return ResourceManager.GetString("DoubleValidationRules_InvalidDouble", Hvh4ynG8va8);
            }
        }
        
        public static string Driver_AB_Error_Connection {
            get {
                return ResourceManager.GetString("Driver_AB_Error_Connection", Hvh4ynG8va8);
            }
        }
        
        public static string Driver_AB_Error_Read {
            get {
                return ResourceManager.GetString("Driver_AB_Error_Read", Hvh4ynG8va8);
            }
        }
        
        public static string Driver_AB_Error_Read_NotInitiliazed {
            get {
                return ResourceManager.GetString("Driver_AB_Error_Read_NotInitiliazed", Hvh4ynG8va8);
            }
        }
        
        public static string Driver_AB_Error_Write {
            get {
                return ResourceManager.GetString("Driver_AB_Error_Write", Hvh4ynG8va8);
            }
        }
        
        public static string Driver_AB_Error_Write_NotInitiliazed {
            get {
                return ResourceManager.GetString("Driver_AB_Error_Write_NotInitiliazed", Hvh4ynG8va8);
            }
        }
        
        public static string Driver_AB_Invalid_Address {
            get {
                return ResourceManager.GetString("Driver_AB_Invalid_Address", Hvh4ynG8va8);
            }
        }
        
        public static string Driver_AB_Invalid_Address_Read {
            get {
                return ResourceManager.GetString("Driver_AB_Invalid_Address_Read", Hvh4ynG8va8);
            }
        }
        
        public static string Driver_AB_Invalid_Address_Write {
            get {
                return ResourceManager.GetString("Driver_AB_Invalid_Address_Write", Hvh4ynG8va8);
            }
        }
        
        public static string Driver_ABLegacy_Driver {
            get {
                return ResourceManager.GetString("Driver_ABLegacy_Driver", Hvh4ynG8va8);
            }
        }
        
        public static string Driver_BacNet_Id {
            get {
                return ResourceManager.GetString("Driver_BacNet_Id", Hvh4ynG8va8);
            }
        }
        
        public static string Driver_Bacnet_Instance {
            get {
                return ResourceManager.GetString("Driver_Bacnet_Instance", Hvh4ynG8va8);
            }
        }
        
        public static string Driver_Bacnet_Label_Instance {
            get {
                return ResourceManager.GetString("Driver_Bacnet_Label_Instance", Hvh4ynG8va8);
            }
        }
        
        public static string Driver_Bacnet_Label_Object {
            get {
                return ResourceManager.GetString("Driver_Bacnet_Label_Object", Hvh4ynG8va8);
            }
        }
        
        public static string Driver_Bacnet_Label_Property {
            get {
                return ResourceManager.GetString("Driver_Bacnet_Label_Property", Hvh4ynG8va8);
            }
        }
        
        public static string Driver_Bacnet_Object {
            get {
                return ResourceManager.GetString("Driver_Bacnet_Object", Hvh4ynG8va8);
            }
        }
        
        public static string Driver_Bacnet_Property {
            get {
                return ResourceManager.GetString("Driver_Bacnet_Property", Hvh4ynG8va8);
            }
        }
        
        public static string Driver_Configuration {
            get {
                return ResourceManager.GetString("Driver_Configuration", Hvh4ynG8va8);
            }
        }
        
        public static string Driver_Configuration_ABDefault {
            get {
                return ResourceManager.GetString("Driver_Configuration_ABDefault", Hvh4ynG8va8);
            }
        }
        
        public static string Driver_Configuration_ABLegacy {
            get {
                return ResourceManager.GetString("Driver_Configuration_ABLegacy", Hvh4ynG8va8);
            }
        }
        
        public static string Driver_Configuration_ABLogix {
            get {
                return ResourceManager.GetString("Driver_Configuration_ABLogix", Hvh4ynG8va8);
            }
        }
        
        public static string Driver_Configuration_GESrtp {
            get {
                return ResourceManager.GetString("Driver_Configuration_GESrtp", Hvh4ynG8va8);
            }
        }
        
        public static string Driver_Configuration_Siemens {
            get {
                return ResourceManager.GetString("Driver_Configuration_Siemens", Hvh4ynG8va8);
            }
        }
        
        public static string Driver_Data_Changed {
            get {
                return ResourceManager.GetString("Driver_Data_Changed", Hvh4ynG8va8);
            }
        }
        
        public static string Driver_ErrorConfiguration {
            get {
                return ResourceManager.GetString("Driver_ErrorConfiguration", Hvh4ynG8va8);
            }
        }
        
        public static string Driver_GESrtp_DataFormat {
            get {
                return ResourceManager.GetString("Driver_GESrtp_DataFormat", Hvh4ynG8va8);
            }
        }
        
        public static string Driver_GESrtp_TagName {
            get {
                return ResourceManager.GetString("Driver_GESrtp_TagName", Hvh4ynG8va8);
            }
        }
        
        public static string Driver_Label_Address {
            get {
                return ResourceManager.GetString("Driver_Label_Address", Hvh4ynG8va8);
            }
        }
        
        public static string Driver_Label_IO {
            get {
                return ResourceManager.GetString("Driver_Label_IO", Hvh4ynG8va8);
            }
        }
        
        public static string Driver_Label_IP {
            get {
                return ResourceManager.GetString("Driver_Label_IP", Hvh4ynG8va8);
            }
        }
        
        public static string Driver_Label_Length {
            get {
                return ResourceManager.GetString("Driver_Label_Length", Hvh4ynG8va8);
            }
        }
        
        public static string Driver_Label_Port {
            get {
                return ResourceManager.GetString("Driver_Label_Port", Hvh4ynG8va8);
            }
        }
        
        public static string Driver_Label_RefreshTime {
            get {
                return ResourceManager.GetString("Driver_Label_RefreshTime", Hvh4ynG8va8);
            }
        }
        
        public static string Driver_Label_Status {
            get {
                return ResourceManager.GetString("Driver_Label_Status", Hvh4ynG8va8);
            }
        }
        
        public static string Driver_Label_TagChanged {
            get {
                return ResourceManager.GetString("Driver_Label_TagChanged", Hvh4ynG8va8);
            }
        }
        
        public static string Driver_Label_Trigger {
            get {
                return ResourceManager.GetString("Driver_Label_Trigger", Hvh4ynG8va8);
            }
        }
        
        public static string Driver_Label_Type {
            get {
                return ResourceManager.GetString("Driver_Label_Type", Hvh4ynG8va8);
            }
        }
        
        public static string Driver_Mqtt_Id {
            get {
                return ResourceManager.GetString("Driver_Mqtt_Id", Hvh4ynG8va8);
            }
        }
        
        public static string Driver_Mqtt_Password {
            get {
                return ResourceManager.GetString("Driver_Mqtt_Password", Hvh4ynG8va8);
            }
        }
        
        public static string Driver_Mqtt_User {
            get {
                return ResourceManager.GetString("Driver_Mqtt_User", Hvh4ynG8va8);
            }
        }
        
        public static string Driver_NodeAddress {
            get {
                return ResourceManager.GetString("Driver_NodeAddress", Hvh4ynG8va8);
            }
        }
        
        public static string Driver_OldVersion {
            get {
                return ResourceManager.GetString("Driver_OldVersion", Hvh4ynG8va8);
            }
        }
        
        public static string Driver_ReadSubscription {
            get {
                return ResourceManager.GetString("Driver_ReadSubscription", Hvh4ynG8va8);
            }
        }
        
        public static string Driver_ReadTag_Msg {
            get {
                return ResourceManager.GetString("Driver_ReadTag_Msg", Hvh4ynG8va8);
            }
        }
        
        public static string Driver_RoutePath {
            get {
                return ResourceManager.GetString("Driver_RoutePath", Hvh4ynG8va8);
            }
        }
        
        public static string Driver_Siemenes_Error_NotConnected {
            get {
                return ResourceManager.GetString("Driver_Siemenes_Error_NotConnected", Hvh4ynG8va8);
            }
        }
        
        public static string Driver_Snmp_AgentResponse {
            get {
                return ResourceManager.GetString("Driver_Snmp_AgentResponse", Hvh4ynG8va8);
            }
        }
        
        public static string Driver_Snmp_Error_ExceptionTrap {
            get {
                return ResourceManager.GetString("Driver_Snmp_Error_ExceptionTrap", Hvh4ynG8va8);
            }
        }
        
        public static string Driver_Snmp_Error_NotV2 {
            get {
                return ResourceManager.GetString("Driver_Snmp_Error_NotV2", Hvh4ynG8va8);
            }
        }
        
        public static string Driver_Snmp_Error_PacketEmpty {
            get {
                return ResourceManager.GetString("Driver_Snmp_Error_PacketEmpty", Hvh4ynG8va8);
            }
        }
        
        public static string Driver_Snmp_Error_Read {
            get {
                return ResourceManager.GetString("Driver_Snmp_Error_Read", Hvh4ynG8va8);
            }
        }
        
        public static string Driver_Snmp_Error_ReadTrap {
            get {
                return ResourceManager.GetString("Driver_Snmp_Error_ReadTrap", Hvh4ynG8va8);
            }
        }
        
        public static string Driver_Snmp_Error_Request {
            get {
                return ResourceManager.GetString("Driver_Snmp_Error_Request", Hvh4ynG8va8);
            }
        }
        
        public static string Driver_Snmp_Error_Write {
            get {
                return ResourceManager.GetString("Driver_Snmp_Error_Write", Hvh4ynG8va8);
            }
        }
        
        public static string Driver_Snmp_Label_Oid {
            get {
                return ResourceManager.GetString("Driver_Snmp_Label_Oid", Hvh4ynG8va8);
            }
        }
        
        public static string Driver_Snmp_Label_Trap {
            get {
                return ResourceManager.GetString("Driver_Snmp_Label_Trap", Hvh4ynG8va8);
            }
        }
        
        public static string Driver_Snmp_Label_TrapType {
            get {
                return ResourceManager.GetString("Driver_Snmp_Label_TrapType", Hvh4ynG8va8);
            }
        }
        
        public static string Driver_Snmp_Label_Type {
            get {
                return ResourceManager.GetString("Driver_Snmp_Label_Type", Hvh4ynG8va8);
            }
        }
        
        public static string Driver_Snmp_Label_Version {
            get {
                return ResourceManager.GetString("Driver_Snmp_Label_Version", Hvh4ynG8va8);
            }
        }
        
        public static string Driver_Snmp_Oid {
            get {
                return ResourceManager.GetString("Driver_Snmp_Oid", Hvh4ynG8va8);
            }
        }
        
        public static string Driver_Snmp_Trap {
            get {
                return ResourceManager.GetString("Driver_Snmp_Trap", Hvh4ynG8va8);
            }
        }
        
        public static string Driver_Snmp_Trap_Received {
            get {
                return ResourceManager.GetString("Driver_Snmp_Trap_Received", Hvh4ynG8va8);
            }
        }
        
        public static string Driver_Snmp_TrapType {
            get {
                return ResourceManager.GetString("Driver_Snmp_TrapType", Hvh4ynG8va8);
            }
        }
        
        public static string Driver_Snmp_Type {
            get {
                return ResourceManager.GetString("Driver_Snmp_Type", Hvh4ynG8va8);
            }
        }
        
        public static string Driver_Snmp_v3_Report {
            get {
                return ResourceManager.GetString("Driver_Snmp_v3_Report", Hvh4ynG8va8);
            }
        }
        
        public static string Driver_Snmp_Version {
            get {
                return ResourceManager.GetString("Driver_Snmp_Version", Hvh4ynG8va8);
            }
        }
        
        public static string Driver_Snmp_WriteInfo {
            get {
                return ResourceManager.GetString("Driver_Snmp_WriteInfo", Hvh4ynG8va8);
            }
        }
        
        public static string Driver_Timeout {
            get {
                return ResourceManager.GetString("Driver_Timeout", Hvh4ynG8va8);
            }
        }
        
        public static string Driver_WriteTag_Msg {
            get {
                return ResourceManager.GetString("Driver_WriteTag_Msg", Hvh4ynG8va8);
            }
        }
        
        public static string DriverAB_TagType {
            get {
                return ResourceManager.GetString("DriverAB_TagType", Hvh4ynG8va8);
            }
        }
        
        public static string DriverBiggerLength {
            get {
                return ResourceManager.GetString("DriverBiggerLength", Hvh4ynG8va8);
            }
        }
        
        public static string DriverEditor_Name {
            get {
                return ResourceManager.GetString("DriverEditor_Name", Hvh4ynG8va8);
            }
        }
        
        public static string DriverException_ReadTag {
            get {
                return ResourceManager.GetString("DriverException_ReadTag", Hvh4ynG8va8);
            }
        }
        
        public static string DriverException_WriteTag {
            get {
                return ResourceManager.GetString("DriverException_WriteTag", Hvh4ynG8va8);
            }
        }
        
        public static string DriverExternDll_Connect_Error {
            get {
                return ResourceManager.GetString("DriverExternDll_Connect_Error", Hvh4ynG8va8);
            }
        }
        
        public static string DriverExternDll_Connected {
            get {
                return ResourceManager.GetString("DriverExternDll_Connected", Hvh4ynG8va8);
            }
        }
        
        public static string DriverExternDll_Disconnect_Error {
            get {
                return ResourceManager.GetString("DriverExternDll_Disconnect_Error", Hvh4ynG8va8);
            }
        }
        
        public static string DriverExternDll_Disconnected {
            get {
                return ResourceManager.GetString("DriverExternDll_Disconnected", Hvh4ynG8va8);
            }
        }
        
        public static string DriverExternDll_Read {
            get {
                return ResourceManager.GetString("DriverExternDll_Read", Hvh4ynG8va8);
            }
        }
        
        public static string DriverExternDll_Read_Error {
            get {
                return ResourceManager.GetString("DriverExternDll_Read_Error", Hvh4ynG8va8);
            }
        }
        
        public static string DriverExternDll_ReadFinish_Error {
            get {
                return ResourceManager.GetString("DriverExternDll_ReadFinish_Error", Hvh4ynG8va8);
            }
        }
        
        public static string DriverExternDll_ReadFinished {
            get {
                return ResourceManager.GetString("DriverExternDll_ReadFinished", Hvh4ynG8va8);
            }
        }
        
        public static string DriverExternDll_Write {
            get {
                return ResourceManager.GetString("DriverExternDll_Write", Hvh4ynG8va8);
            }
        }
        
        public static string DriverExternDll_Write_Error {
            get {
                return ResourceManager.GetString("DriverExternDll_Write_Error", Hvh4ynG8va8);
            }
        }
        
        public static string DriverExternDll_WriteFinish_Error {
            get {
                return ResourceManager.GetString("DriverExternDll_WriteFinish_Error", Hvh4ynG8va8);
            }
        }
        
        public static string DriverExternDll_WriteFinished {
            get {
                return ResourceManager.GetString("DriverExternDll_WriteFinished", Hvh4ynG8va8);
            }
        }
        
        public static string DriverModbusAddressValidationRules_CannotBeEmpty {
            get {
                return ResourceManager.GetString("DriverModbusAddressValidationRules_CannotBeEmpty", Hvh4ynG8va8);
            }
        }
        
        public static string DriverModbusAddressValidationRules_InvalidNumber {
            get {
                return ResourceManager.GetString("DriverModbusAddressValidationRules_InvalidNumber", Hvh4ynG8va8);
            }
        }
        
        public static string DriverModbusAddressValidationRules_UShort {
            get {
                return ResourceManager.GetString("DriverModbusAddressValidationRules_UShort", Hvh4ynG8va8);
            }
        }
        
        public static string DriverModbusAddressValidationRules_Wrong {
            get {
                return ResourceManager.GetString("DriverModbusAddressValidationRules_Wrong", Hvh4ynG8va8);
            }
        }
        
        public static string DriverModbusAddressValidationRules_Zero {
            get {
                return ResourceManager.GetString("DriverModbusAddressValidationRules_Zero", Hvh4ynG8va8);
            }
        }
        
        public static string DriverModbusRead {
            get {
                return ResourceManager.GetString("DriverModbusRead", Hvh4ynG8va8);
            }
        }
        
        public static string DriverModbusWrite {
            get {
                return ResourceManager.GetString("DriverModbusWrite", Hvh4ynG8va8);
            }
        }
        
        public static string DriverReadException_DeviceNotFound {
            get {
                return ResourceManager.GetString("DriverReadException_DeviceNotFound", Hvh4ynG8va8);
            }
        }
        
        public static string DriverReadException_FailedToReadProperty {
            get {
                return ResourceManager.GetString("DriverReadException_FailedToReadProperty", Hvh4ynG8va8);
            }
        }
        
        public static string DriverReadException_NoDeviceFound {
            get {
                return ResourceManager.GetString("DriverReadException_NoDeviceFound", Hvh4ynG8va8);
            }
        }
        
        public static string DriverSiemens_Address {
            get {
                return ResourceManager.GetString("DriverSiemens_Address", Hvh4ynG8va8);
            }
        }
        
        public static string DriverSiemens_DataType {
            get {
                return ResourceManager.GetString("DriverSiemens_DataType", Hvh4ynG8va8);
            }
        }
        
        public static string DriverSiemens_Model {
            get {
                return ResourceManager.GetString("DriverSiemens_Model", Hvh4ynG8va8);
            }
        }
        
        public static string DriverSiemens_Rack {
            get {
                return ResourceManager.GetString("DriverSiemens_Rack", Hvh4ynG8va8);
            }
        }
        
        public static string DriverSiemens_Slot {
            get {
                return ResourceManager.GetString("DriverSiemens_Slot", Hvh4ynG8va8);
            }
        }
        
        public static string DriverTagConfigTwice {
            get {
                return ResourceManager.GetString("DriverTagConfigTwice", Hvh4ynG8va8);
            }
        }
        
        public static string DriverView_AuthPassword {
            get {
                return ResourceManager.GetString("DriverView_AuthPassword", Hvh4ynG8va8);
            }
        }
        
        public static string DriverView_GeneralSettings {
            get {
                return ResourceManager.GetString("DriverView_GeneralSettings", Hvh4ynG8va8);
            }
        }
        
        public static string DriverView_PrivPassword {
            get {
                return ResourceManager.GetString("DriverView_PrivPassword", Hvh4ynG8va8);
            }
        }
        
        public static string DriverView_Read {
            get {
                return ResourceManager.GetString("DriverView_Read", Hvh4ynG8va8);
            }
        }
        
        public static string DriverView_ReadCommunity {
            get {
                return ResourceManager.GetString("DriverView_ReadCommunity", Hvh4ynG8va8);
            }
        }
        
        public static string DriverView_TagHasBeenRemoved {
            get {
                return ResourceManager.GetString("DriverView_TagHasBeenRemoved", Hvh4ynG8va8);
            }
        }
        
        public static string DriverView_TrapPortReceiver {
            get {
                return ResourceManager.GetString("DriverView_TrapPortReceiver", Hvh4ynG8va8);
            }
        }
        
        public static string DriverView_TrapPortSender {
            get {
                return ResourceManager.GetString("DriverView_TrapPortSender", Hvh4ynG8va8);
            }
        }
        
        public static string DriverView_Write {
            get {
                return ResourceManager.GetString("DriverView_Write", Hvh4ynG8va8);
            }
        }
        
        public static string DriverView_WriteCommunity {
            get {
                return ResourceManager.GetString("DriverView_WriteCommunity", Hvh4ynG8va8);
            }
        }
        
        public static string Duplicate_Name {
            get {
                return ResourceManager.GetString("Duplicate_Name", Hvh4ynG8va8);
            }
        }
        
        public static string DuplicateRecipe {
            get {
                return ResourceManager.GetString("DuplicateRecipe", Hvh4ynG8va8);
            }
        }
        
        public static string DynamicColError {
            get {
                return ResourceManager.GetString("DynamicColError", Hvh4ynG8va8);
            }
        }
        
        public static string DynamicColor {
            get {
                return ResourceManager.GetString("DynamicColor", Hvh4ynG8va8);
            }
        }
        
        public static string DynamicColor_SelectColor {
            get {
                return ResourceManager.GetString("DynamicColor_SelectColor", Hvh4ynG8va8);
            }
        }
        
        public static string DynamicColorDlg {
            get {
                return ResourceManager.GetString("DynamicColorDlg", Hvh4ynG8va8);
            }
        }
        
        public static string DynamicColorHeaderColor {
            get {
                return ResourceManager.GetString("DynamicColorHeaderColor", Hvh4ynG8va8);
            }
        }
        
        public static string DynamicColorHeaderConfig {
            get {
                return ResourceManager.GetString("DynamicColorHeaderConfig", Hvh4ynG8va8);
            }
        }
        
        public static string DynamicColorHeaderValue {
            get {
                return ResourceManager.GetString("DynamicColorHeaderValue", Hvh4ynG8va8);
            }
        }
        
        public static string DynamicColorPicker_Color {
            get {
                return ResourceManager.GetString("DynamicColorPicker_Color", Hvh4ynG8va8);
            }
        }
        
        public static string DynamicColorPicker_DefaultColor {
            get {
                return ResourceManager.GetString("DynamicColorPicker_DefaultColor", Hvh4ynG8va8);
            }
        }
        
        public static string DynamicColorPicker_Expression {
            get {
                return ResourceManager.GetString("DynamicColorPicker_Expression", Hvh4ynG8va8);
            }
        }
        
        public static string DynamicColorPicker_Remove {
            get {
                return ResourceManager.GetString("DynamicColorPicker_Remove", Hvh4ynG8va8);
            }
        }
        
        public static string DynamicColorPicker_Value {
            get {
                return ResourceManager.GetString("DynamicColorPicker_Value", Hvh4ynG8va8);
            }
        }
        
        public static string DynamicFill {
            get {
                return ResourceManager.GetString("DynamicFill", Hvh4ynG8va8);
            }
        }
        
        public static string DynamicFill_Background {
            get {
                return ResourceManager.GetString("DynamicFill_Background", Hvh4ynG8va8);
            }
        }
        
        public static string DynamicFill_Fill {
            get {
                return ResourceManager.GetString("DynamicFill_Fill", Hvh4ynG8va8);
            }
        }
        
        public static string DynamicFill_Flip {
            get {
                return ResourceManager.GetString("DynamicFill_Flip", Hvh4ynG8va8);
            }
        }
        
        public static string DynamicFill_Orientation {
            get {
                return ResourceManager.GetString("DynamicFill_Orientation", Hvh4ynG8va8);
            }
        }
        
        public static string DynamicFill_Orientation_Horizontal {
            get {
                return ResourceManager.GetString("DynamicFill_Orientation_Horizontal", Hvh4ynG8va8);
            }
        }
        
        public static string DynamicFill_Orientation_Vertical {
            get {
                return ResourceManager.GetString("DynamicFill_Orientation_Vertical", Hvh4ynG8va8);
            }
        }
        
        public static string DynamicFill_Tag {
            get {
                return ResourceManager.GetString("DynamicFill_Tag", Hvh4ynG8va8);
            }
        }
        
        public static string DynamicImageHeaderConfig {
            get {
                return ResourceManager.GetString("DynamicImageHeaderConfig", Hvh4ynG8va8);
            }
        }
        
        public static string DynamicImagesHeader {
            get {
                return ResourceManager.GetString("DynamicImagesHeader", Hvh4ynG8va8);
            }
        }
        
        public static string DynamicItemColor_DefaultColor {
            get {
                return ResourceManager.GetString("DynamicItemColor_DefaultColor", Hvh4ynG8va8);
            }
        }
        
        public static string DynamicVectorAddError {
            get {
                return ResourceManager.GetString("DynamicVectorAddError", Hvh4ynG8va8);
            }
        }
        
        public static string DynamicVectorRemoveError {
            get {
                return ResourceManager.GetString("DynamicVectorRemoveError", Hvh4ynG8va8);
            }
        }
        
        public static string DynImageConfig_DefaultImage {
            get {
                return ResourceManager.GetString("DynImageConfig_DefaultImage", Hvh4ynG8va8);
            }
        }
        
        public static string DynImageConfig_HeaderImage {
            get {
                return ResourceManager.GetString("DynImageConfig_HeaderImage", Hvh4ynG8va8);
            }
        }
        
        public static string DynImageConfig_HeaderValue {
            get {
                return ResourceManager.GetString("DynImageConfig_HeaderValue", Hvh4ynG8va8);
            }
        }
        
        public static string Edit_InvalidFrom_Message {
            get {
                return ResourceManager.GetString("Edit_InvalidFrom_Message", Hvh4ynG8va8);
            }
        }
        
        public static string Edit_InvalidTo_Message {
            get {
                return ResourceManager.GetString("Edit_InvalidTo_Message", Hvh4ynG8va8);
            }
        }
        
        public static string Editor_RelativePath {
            get {
                return ResourceManager.GetString("Editor_RelativePath", Hvh4ynG8va8);
            }
        }
        
        public static string Editor_RelativePathDifferentDriver {
            get {
                return ResourceManager.GetString("Editor_RelativePathDifferentDriver", Hvh4ynG8va8);
            }
        }
        
        public static string EducationalLicense {
            get {
                return ResourceManager.GetString("EducationalLicense", Hvh4ynG8va8);
            }
        }
        
        public static string EndCompoundDo_Exception {
            get {
                return ResourceManager.GetString("EndCompoundDo_Exception", Hvh4ynG8va8);
            }
        }
        
        public static string EngineeringAccess_Error_login {
            get {
                return ResourceManager.GetString("EngineeringAccess_Error_login", Hvh4ynG8va8);
            }
        }
        
        public static string EngineeringAccess_Login_Cancel {
            get {
                return ResourceManager.GetString("EngineeringAccess_Login_Cancel", Hvh4ynG8va8);
            }
        }
        
        public static string EngineeringAccess_Login_Header {
            get {
                return ResourceManager.GetString("EngineeringAccess_Login_Header", Hvh4ynG8va8);
            }
        }
        
        public static string EngineeringAccess_Login_Login {
            get {
                return ResourceManager.GetString("EngineeringAccess_Login_Login", Hvh4ynG8va8);
            }
        }
        
        public static string EngineeringAccess_Login_Password {
            get {
                return ResourceManager.GetString("EngineeringAccess_Login_Password", Hvh4ynG8va8);
            }
        }
        
        public static string EngineeringAccess_Login_Title {
            get {
                return ResourceManager.GetString("EngineeringAccess_Login_Title", Hvh4ynG8va8);
            }
        }
        
        public static string EngineeringAccess_Login_User {
            get {
                return ResourceManager.GetString("EngineeringAccess_Login_User", Hvh4ynG8va8);
            }
        }
        
        public static string EngineeringNumberOfTags_CantCreateMoreTags {
            get {
                return ResourceManager.GetString("EngineeringNumberOfTags_CantCreateMoreTags", Hvh4ynG8va8);
            }
        }
        
        public static string EngineService_EnginesExecutionPaused {
            get {
                return ResourceManager.GetString("EngineService_EnginesExecutionPaused", Hvh4ynG8va8);
            }
        }
        
        public static string EngineService_EnginesExecutionUnpaused {
            get {
                return ResourceManager.GetString("EngineService_EnginesExecutionUnpaused", Hvh4ynG8va8);
            }
        }
        
        public static string Error {
            get {
                return ResourceManager.GetString("Error", Hvh4ynG8va8);
            }
        }
        
        public static string Error_DocumentHashDoesntMatch_DlgMsg {
            get {
                return ResourceManager.GetString("Error_DocumentHashDoesntMatch_DlgMsg", Hvh4ynG8va8);
            }
        }
        
        public static string Error_DocumentHashDoesntMatch_DlgTitle {
            get {
                return ResourceManager.GetString("Error_DocumentHashDoesntMatch_DlgTitle", Hvh4ynG8va8);
            }
        }
        
        public static string Error_HashDoesntMatch_DlgChangeEngPassMsg {
            get {
                return ResourceManager.GetString("Error_HashDoesntMatch_DlgChangeEngPassMsg", Hvh4ynG8va8);
            }
        }
        
        public static string Error_HashDoesntMatch_DlgMsg {
            get {
                return ResourceManager.GetString("Error_HashDoesntMatch_DlgMsg", Hvh4ynG8va8);
            }
        }
        
        public static string Error_HashDoesntMatch_DlgTitle {
            get {
                return ResourceManager.GetString("Error_HashDoesntMatch_DlgTitle", Hvh4ynG8va8);
            }
        }
        
        public static string Error_DW_IpOrPort {
            get {
                return ResourceManager.GetString("Error_DW_IpOrPort", Hvh4ynG8va8);
            }
        }
        
        public static string Error_DW_IpOrPort_Title {
            get {
                return ResourceManager.GetString("Error_DW_IpOrPort_Title", Hvh4ynG8va8);
            }
        }
        
        public static string Error_IncorrectEngineeringPassword {
            get {
                return ResourceManager.GetString("Error_IncorrectEngineeringPassword", Hvh4ynG8va8);
            }
        }
        
        public static string Error_InitialValueOutOfRange {
            get {
                return ResourceManager.GetString("Error_InitialValueOutOfRange", Hvh4ynG8va8);
            }
        }
        
        public static string Error_MaxValueLessThanInitialValue {
            get {
                return ResourceManager.GetString("Error_MaxValueLessThanInitialValue", Hvh4ynG8va8);
            }
        }
        
        public static string Error_MaxValueLessThanMinValue {
            get {
                return ResourceManager.GetString("Error_MaxValueLessThanMinValue", Hvh4ynG8va8);
            }
        }
        
        public static string Error_MinValueGreaterThanInitialValue {
            get {
                return ResourceManager.GetString("Error_MinValueGreaterThanInitialValue", Hvh4ynG8va8);
            }
        }
        
        public static string Error_MinValueGreaterThanMaxValue {
            get {
                return ResourceManager.GetString("Error_MinValueGreaterThanMaxValue", Hvh4ynG8va8);
            }
        }
        
        public static string Error_Open_Document {
            get {
                return ResourceManager.GetString("Error_Open_Document", Hvh4ynG8va8);
            }
        }
        
        public static string Error_Open_Document_Restore_Backup {
            get {
                return ResourceManager.GetString("Error_Open_Document_Restore_Backup", Hvh4ynG8va8);
            }
        }
        
        public static string Error_ValueLessThanMinValue {
            get {
                return ResourceManager.GetString("Error_ValueLessThanMinValue", Hvh4ynG8va8);
            }
        }
        
        public static string ErrorEmptyName {
            get {
                return ResourceManager.GetString("ErrorEmptyName", Hvh4ynG8va8);
            }
        }
        
        public static string ErrorHTMLProcess {
            get {
                return ResourceManager.GetString("ErrorHTMLProcess", Hvh4ynG8va8);
            }
        }
        
        public static string ErrorObjWithPointsSize {
            get {
                return ResourceManager.GetString("ErrorObjWithPointsSize", Hvh4ynG8va8);
            }
        }
        
        public static string ErrorSaveListMTV {
            get {
                return ResourceManager.GetString("ErrorSaveListMTV", Hvh4ynG8va8);
            }
        }
        
        public static string ErrorTag {
            get {
                return ResourceManager.GetString("ErrorTag", Hvh4ynG8va8);
            }
        }
    }
}
