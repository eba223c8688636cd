namespace ConfigSuite.Internationalization {
    public partial class StringTable_pt_BR {
        
        public static string DotNetTag {
            get {
                return ResourceManager.GetString("DotNetTag", resourceCulture);
            }
        }
        
        public static string DotNetTrigger {
            get {
                return ResourceManager.GetString("DotNetTrigger", resourceCulture);
            }
        }
        
        public static string DotNumerics_Description {
            get {
                return ResourceManager.GetString("DotNumerics_Description", resourceCulture);
            }
        }
        
        public static string DotNumerics_DifferentSizes {
            get {
                return ResourceManager.GetString("DotNumerics_DifferentSizes", resourceCulture);
            }
        }
        
        public static string DotNumerics_DoestExist {
            get {
                return ResourceManager.GetString("DotNumerics_DoestExist", resourceCulture);
            }
        }
        
        public static string DotNumerics_NotNumeric {
            get {
                return ResourceManager.GetString("DotNumerics_NotNumeric", resourceCulture);
            }
        }
        
        public static string DotNumerics_OneDimension {
            get {
                return ResourceManager.GetString("DotNumerics_OneDimension", resourceCulture);
            }
        }
        
        public static string DotNumerics_Tooltip {
            get {
                return ResourceManager.GetString("DotNumerics_Tooltip", resourceCulture);
            }
        }
        
        public static string DotNumerics_TwoDimensions {
            get {
                return ResourceManager.GetString("DotNumerics_TwoDimensions", resourceCulture);
            }
        }
        
        public static string DotNumerics_UseDll {
            get {
                return ResourceManager.GetString("DotNumerics_UseDll", resourceCulture);
            }
        }
        
        public static string DoubleValidationRules_InvalidDouble {
            get {
                return ResourceManager.GetString("DoubleValidationRules_InvalidDouble", resourceCulture);
            }
        }
        
        public static string Driver_AB_Error_Connection {
            get {
                return ResourceManager.GetString("Driver_AB_Error_Connection", resourceCulture);
            }
        }
        
        public static string Driver_AB_Error_Read {
            get {
                return ResourceManager.GetString("Driver_AB_Error_Read", resourceCulture);
            }
        }
        
        public static string Driver_AB_Error_Read_NotInitiliazed {
            get {
                return ResourceManager.GetString("Driver_AB_Error_Read_NotInitiliazed", resourceCulture);
            }
        }
        
        public static string Driver_AB_Error_Write {
            get {
                return ResourceManager.GetString("Driver_AB_Error_Write", resourceCulture);
            }
        }
        
        public static string Driver_AB_Error_Write_NotInitiliazed {
            get {
                return ResourceManager.GetString("Driver_AB_Error_Write_NotInitiliazed", resourceCulture);
            }
        }
        
        public static string Driver_AB_Invalid_Address {
            get {
                return ResourceManager.GetString("Driver_AB_Invalid_Address", resourceCulture);
            }
        }
        
        public static string Driver_AB_Invalid_Address_Read {
            get {
                return ResourceManager.GetString("Driver_AB_Invalid_Address_Read", resourceCulture);
            }
        }
        
        public static string Driver_AB_Invalid_Address_Write {
            get {
                return ResourceManager.GetString("Driver_AB_Invalid_Address_Write", resourceCulture);
            }
        }
        
        public static string Driver_ABLegacy_Driver {
            get {
                return ResourceManager.GetString("Driver_ABLegacy_Driver", resourceCulture);
            }
        }
        
        public static string Driver_BacNet_Id {
            get {
                return ResourceManager.GetString("Driver_BacNet_Id", resourceCulture);
            }
        }
        
        public static string Driver_Bacnet_Instance {
            get {
                return ResourceManager.GetString("Driver_Bacnet_Instance", resourceCulture);
            }
        }
        
        public static string Driver_Bacnet_Label_Instance {
            get {
                return ResourceManager.GetString("Driver_Bacnet_Label_Instance", resourceCulture);
            }
        }
        
        public static string Driver_Bacnet_Label_Object {
            get {
                return ResourceManager.GetString("Driver_Bacnet_Label_Object", resourceCulture);
            }
        }
        
        public static string Driver_Bacnet_Label_Property {
            get {
                return ResourceManager.GetString("Driver_Bacnet_Label_Property", resourceCulture);
            }
        }
        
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
        
        public static string Driver_Label_Address {
            get {
                return ResourceManager.GetString("Driver_Label_Address", resourceCulture);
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
        
        public static string Driver_Siemenes_Error_NotConnected {
            get {
                return ResourceManager.GetString("Driver_Siemenes_Error_NotConnected", resourceCulture);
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
        
        public static string DynamicFill_Orientation {
            get {
                return ResourceManager.GetString("DynamicFill_Orientation", resourceCulture);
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
        
        public static string Edit_InvalidTo_Message {
            get {
                return ResourceManager.GetString("Edit_InvalidTo_Message", resourceCulture);
            }
        }
        
        public static string Editor_RelativePath {
            get {
                return ResourceManager.GetString("Editor_RelativePath", resourceCulture);
            }
        }
        
        public static string Editor_RelativePathDifferentDriver {
            get {
                return ResourceManager.GetString("Editor_RelativePathDifferentDriver", resourceCulture);
            }
        }
        
        public static string EducationalLicense {
            get {
                return ResourceManager.GetString("EducationalLicense", resourceCulture);
            }
        }
        
        public static string EndCompoundDo_Exception {
            get {
                return ResourceManager.GetString("EndCompoundDo_Exception", resourceCulture);
            }
        }
        
        public static string EngineeringAccess_Error_login {
            get {
                return ResourceManager.GetString("EngineeringAccess_Error_login", resourceCulture);
            }
        }
        
        public static string EngineeringAccess_Login_Cancel {
            get {
                return ResourceManager.GetString("EngineeringAccess_Login_Cancel", resourceCulture);
            }
        }
        
        public static string EngineeringAccess_Login_Header {
            get {
                return ResourceManager.GetString("EngineeringAccess_Login_Header", resourceCulture);
            }
        }
        
        public static string EngineeringAccess_Login_Login {
            get {
                return ResourceManager.GetString("EngineeringAccess_Login_Login", resourceCulture);
            }
        }
        
        public static string EngineeringAccess_Login_Password {
            get {
                return ResourceManager.GetString("EngineeringAccess_Login_Password", resourceCulture);
            }
        }
        
        public static string EngineeringAccess_Login_Title {
            get {
                return ResourceManager.GetString("EngineeringAccess_Login_Title", resourceCulture);
            }
        }
        
        public static string EngineeringAccess_Login_User {
            get {
                return ResourceManager.GetString("EngineeringAccess_Login_User", resourceCulture);
            }
        }
        
        public static string EngineeringNumberOfTags_CantCreateMoreTags {
            get {
                return ResourceManager.GetString("EngineeringNumberOfTags_CantCreateMoreTags", resourceCulture);
            }
        }
        
        public static string EngineService_EnginesExecutionPaused {
            get {
                return ResourceManager.GetString("EngineService_EnginesExecutionPaused", resourceCulture);
            }
        }
        
        public static string EngineService_EnginesExecutionUnpaused {
            get {
                return ResourceManager.GetString("EngineService_EnginesExecutionUnpaused", resourceCulture);
            }
        }
        
        public static string Error {
            get {
                return ResourceManager.GetString("Error", resourceCulture);
            }
        }
        
        public static string Error_DocumentHashDoesntMatch_DlgMsg {
            get {
                return ResourceManager.GetString("Error_DocumentHashDoesntMatch_DlgMsg", resourceCulture);
            }
        }
        
        public static string Error_DocumentHashDoesntMatch_DlgTitle {
            get {
                return ResourceManager.GetString("Error_DocumentHashDoesntMatch_DlgTitle", resourceCulture);
            }
        }
        
        public static string Error_HashDoesntMatch_DlgChangeEngPassMsg {
            get {
                return ResourceManager.GetString("Error_HashDoesntMatch_DlgChangeEngPassMsg", resourceCulture);
            }
        }
        
        public static string Error_HashDoesntMatch_DlgMsg {
            get {
                return ResourceManager.GetString("Error_HashDoesntMatch_DlgMsg", resourceCulture);
            }
        }
        
        public static string Error_HashDoesntMatch_DlgTitle {
            get {
                return ResourceManager.GetString("Error_HashDoesntMatch_DlgTitle", resourceCulture);
            }
        }
        
        public static string Error_DW_IpOrPort {
            get {
                return ResourceManager.GetString("Error_DW_IpOrPort", resourceCulture);
            }
        }
        
        public static string Error_DW_IpOrPort_Title {
            get {
                return ResourceManager.GetString("Error_DW_IpOrPort_Title", resourceCulture);
            }
        }
        
        public static string Error_IncorrectEngineeringPassword {
            get {
                return ResourceManager.GetString("Error_IncorrectEngineeringPassword", resourceCulture);
            }
        }
        
        public static string Error_InitialValueOutOfRange {
            get {
                return ResourceManager.GetString("Error_InitialValueOutOfRange", resourceCulture);
            }
        }
        
        public static string Error_MaxValueLessThanInitialValue {
            get {
                return ResourceManager.GetString("Error_MaxValueLessThanInitialValue", resourceCulture);
            }
        }
        
        public static string Error_MaxValueLessThanMinValue {
            get {
                return ResourceManager.GetString("Error_MaxValueLessThanMinValue", resourceCulture);
            }
        }
        
        public static string Error_MinValueGreaterThanInitialValue {
            get {
                return ResourceManager.GetString("Error_MinValueGreaterThanInitialValue", resourceCulture);
            }
        }
        
        public static string Error_MinValueGreaterThanMaxValue {
            get {
                return ResourceManager.GetString("Error_MinValueGreaterThanMaxValue", resourceCulture);
            }
        }
        
        public static string Error_Open_Document {
            get {
                return ResourceManager.GetString("Error_Open_Document", resourceCulture);
            }
        }
        
        public static string Error_Open_Document_Restore_Backup {
            get {
                return ResourceManager.GetString("Error_Open_Document_Restore_Backup", resourceCulture);
            }
        }
        
        public static string Error_ValueLessThanMinValue {
            get {
                return ResourceManager.GetString("Error_ValueLessThanMinValue", resourceCulture);
            }
        }
        
        public static string ErrorEmptyName {
            get {
                return ResourceManager.GetString("ErrorEmptyName", resourceCulture);
            }
        }
        
        public static string ErrorHTMLProcess {
            get {
                return ResourceManager.GetString("ErrorHTMLProcess", resourceCulture);
            }
        }
        
        public static string ErrorObjWithPointsSize {
            get {
                return ResourceManager.GetString("ErrorObjWithPointsSize", resourceCulture);
            }
        }
        
        public static string ErrorSaveListMTV {
            get {
                return ResourceManager.GetString("ErrorSaveListMTV", resourceCulture);
            }
        }
        
        public static string ErrorTag {
            get {
                return ResourceManager.GetString("ErrorTag", resourceCulture);
            }
        }
    }
}
