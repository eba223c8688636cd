namespace ConfigSuite.Internationalization {
    /// <summary>
    ///   Uma classe de recurso fortemente tipada, para pesquisar cadeias de caracteres localizadas etc.
    /// </summary>
    // Essa classe foi gerada automaticamente pela classe StronglyTypedResourceBuilder
    // através de uma ferramenta como ResGen ou Visual Studio.
    // Para adicionar ou remover um associado, edite o arquivo .ResX e execute ResGen novamente
    // com a opção /str, ou recrie o projeto do VS.
    public partial class StringTable_pt_BR {
        
        public static string DescriptionSaveHTMLProgressBar {
            get {
                return ResourceManager.GetString("DescriptionSaveHTMLProgressBar", resourceCulture);
            }
        }
        
        public static string DescriptionSaveHTMLProgressBarStartDocument {
            get {
                return ResourceManager.GetString("DescriptionSaveHTMLProgressBarStartDocument", resourceCulture);
            }
        }
        
        public static string DescriptionSearchTagProgressBar {
            get {
                return ResourceManager.GetString("DescriptionSearchTagProgressBar", resourceCulture);
            }
        }
        
        public static string DescriptionStartHTML {
            get {
                return ResourceManager.GetString("DescriptionStartHTML", resourceCulture);
            }
        }
        
        public static string DescriptionStartSearchTag {
            get {
                return ResourceManager.GetString("DescriptionStartSearchTag", resourceCulture);
            }
        }
        
        public static string DescriptionValidatingProgressBar {
            get {
                return ResourceManager.GetString("DescriptionValidatingProgressBar", resourceCulture);
            }
        }
        
        public static string Deviation {
            get {
                return ResourceManager.GetString("Deviation", resourceCulture);
            }
        }
        
        public static string DeviationAlarm_Deviation {
            get {
                return ResourceManager.GetString("DeviationAlarm_Deviation", resourceCulture);
            }
        }
        
        public static string DeviationAlarm_Header_Enable {
            get {
                return ResourceManager.GetString("DeviationAlarm_Header_Enable", resourceCulture);
            }
        }
        
        public static string DeviationAlarm_Header_Time {
            get {
                return ResourceManager.GetString("DeviationAlarm_Header_Time", resourceCulture);
            }
        }
        
        public static string DeviationAlarm_Header_Variance {
            get {
                return ResourceManager.GetString("DeviationAlarm_Header_Variance", resourceCulture);
            }
        }
        
        public static string DeviationAlarm_Major {
            get {
                return ResourceManager.GetString("DeviationAlarm_Major", resourceCulture);
            }
        }
        
        public static string DeviationAlarm_Minor {
            get {
                return ResourceManager.GetString("DeviationAlarm_Minor", resourceCulture);
            }
        }
        
        public static string DeviationAlarm_SetPoint {
            get {
                return ResourceManager.GetString("DeviationAlarm_SetPoint", resourceCulture);
            }
        }
        
        public static string Device_Exception {
            get {
                return ResourceManager.GetString("Device_Exception", resourceCulture);
            }
        }
        
        public static string DGrid_Item {
            get {
                return ResourceManager.GetString("DGrid_Item", resourceCulture);
            }
        }
        
        public static string DGrid_Tag {
            get {
                return ResourceManager.GetString("DGrid_Tag", resourceCulture);
            }
        }
        
        public static string DialogMsg_ResizeWindow {
            get {
                return ResourceManager.GetString("DialogMsg_ResizeWindow", resourceCulture);
            }
        }
        
        public static string Dimension_Confirm_Caption {
            get {
                return ResourceManager.GetString("Dimension_Confirm_Caption", resourceCulture);
            }
        }
        
        public static string Dimension_Confirm_Text {
            get {
                return ResourceManager.GetString("Dimension_Confirm_Text", resourceCulture);
            }
        }
        
        public static string DimensionTag {
            get {
                return ResourceManager.GetString("DimensionTag", resourceCulture);
            }
        }
        
        public static string Directory_Error {
            get {
                return ResourceManager.GetString("Directory_Error", resourceCulture);
            }
        }
        
        public static string DislplayName_IsVisible {
            get {
                return ResourceManager.GetString("DislplayName_IsVisible", resourceCulture);
            }
        }
        
        public static string DisplayCrossReference_GGroupScreen {
            get {
                return ResourceManager.GetString("DisplayCrossReference_GGroupScreen", resourceCulture);
            }
        }
        
        public static string DisplayName_ActionTarget {
            get {
                return ResourceManager.GetString("DisplayName_ActionTarget", resourceCulture);
            }
        }
        
        public static string DisplayName_ActiveAckBrush {
            get {
                return ResourceManager.GetString("DisplayName_ActiveAckBrush", resourceCulture);
            }
        }
        
        public static string DisplayName_ActiveUnackBrush {
            get {
                return ResourceManager.GetString("DisplayName_ActiveUnackBrush", resourceCulture);
            }
        }
        
        public static string DisplayName_ADocument {
            get {
                return ResourceManager.GetString("DisplayName_ADocument", resourceCulture);
            }
        }
        
        public static string DisplayName_AlarmAckTime {
            get {
                return ResourceManager.GetString("DisplayName_AlarmAckTime", resourceCulture);
            }
        }
        
        public static string DisplayName_AlarmConfiguration {
            get {
                return ResourceManager.GetString("DisplayName_AlarmConfiguration", resourceCulture);
            }
        }
        
        public static string DisplayName_AlarmDateRange {
            get {
                return ResourceManager.GetString("DisplayName_AlarmDateRange", resourceCulture);
            }
        }
        
        public static string DisplayName_AlarmEventTime {
            get {
                return ResourceManager.GetString("DisplayName_AlarmEventTime", resourceCulture);
            }
        }
        
        public static string DisplayName_AlarmFalse {
            get {
                return ResourceManager.GetString("DisplayName_AlarmFalse", resourceCulture);
            }
        }
        
        public static string DisplayName_AlarmGroup {
            get {
                return ResourceManager.GetString("DisplayName_AlarmGroup", resourceCulture);
            }
        }
        
        public static string DisplayName_AlarmMessage {
            get {
                return ResourceManager.GetString("DisplayName_AlarmMessage", resourceCulture);
            }
        }
        
        public static string DisplayName_AlarmPriority {
            get {
                return ResourceManager.GetString("DisplayName_AlarmPriority", resourceCulture);
            }
        }
        
        public static string DisplayName_AlarmReturnTime {
            get {
                return ResourceManager.GetString("DisplayName_AlarmReturnTime", resourceCulture);
            }
        }
        
        public static string DisplayName_AlarmStartTime {
            get {
                return ResourceManager.GetString("DisplayName_AlarmStartTime", resourceCulture);
            }
        }
        
        public static string DisplayName_AlarmTagName {
            get {
                return ResourceManager.GetString("DisplayName_AlarmTagName", resourceCulture);
            }
        }
        
        public static string DisplayName_AlarmTrue {
            get {
                return ResourceManager.GetString("DisplayName_AlarmTrue", resourceCulture);
            }
        }
        
        public static string DisplayName_AlarmType {
            get {
                return ResourceManager.GetString("DisplayName_AlarmType", resourceCulture);
            }
        }
        
        public static string DisplayName_AlarmType1 {
            get {
                return ResourceManager.GetString("DisplayName_AlarmType1", resourceCulture);
            }
        }
        
        public static string DisplayName_AlternatedLineColor {
            get {
                return ResourceManager.GetString("DisplayName_AlternatedLineColor", resourceCulture);
            }
        }
        
        public static string DisplayName_AlternatedLineStyle {
            get {
                return ResourceManager.GetString("DisplayName_AlternatedLineStyle", resourceCulture);
            }
        }

        public static string DisplayName_AlternatedrowColor
        {
            get
            {
                return ResourceManager.GetString("DisplayName_AlternatedrowColor", resourceCulture);
            }
        }

        public static string DisplayName_Angle
        {
            get
            {
                return ResourceManager.GetString("DisplayName_Angle", resourceCulture);
            }
        }

        public static string DisplayName_ApplyToAllMembers
        {
            get
            {
                return ResourceManager.GetString("DisplayName_ApplyToAllMembers", resourceCulture);
            }
        }

        public static string DisplayName_Background
        {
            get
            {
                return ResourceManager.GetString("DisplayName_Background", resourceCulture);
            }
        }

        public static string DisplayName_Background1
        {
            get
            {
                return ResourceManager.GetString("DisplayName_Background1", resourceCulture);
            }
        }

        public static string DisplayName_BackgroundColor
        {
            get
            {
                return ResourceManager.GetString("DisplayName_BackgroundColor", resourceCulture);
            }
        }

        public static string DisplayName_BorderColor
        {
            get
            {
                return ResourceManager.GetString("DisplayName_BorderColor", resourceCulture);
            }
        }

        public static string DisplayName_BorderThickness
        {
            get
            {
                return ResourceManager.GetString("DisplayName_BorderThickness", resourceCulture);
            }
        }

        public static string DisplayName_Bottom
        {
            get
            {
                return ResourceManager.GetString("DisplayName_Bottom", resourceCulture);
            }
        }

        public static string DisplayName_BtnSrcFile
        {
            get
            {
                return ResourceManager.GetString("DisplayName_BtnSrcFile", resourceCulture);
            }
        }

        public static string DisplayName_ButtonAction
        {
            get
            {
                return ResourceManager.GetString("DisplayName_ButtonAction", resourceCulture);
            }
        }

        public static string DisplayName_ButtonContentStyle
        {
            get
            {
                return ResourceManager.GetString("DisplayName_ButtonContentStyle", resourceCulture);
            }
        }

        public static string DisplayName_ButtonCornerRadius
        {
            get
            {
                return ResourceManager.GetString("DisplayName_ButtonCornerRadius", resourceCulture);
            }
        }

        public static string DisplayName_ButtonToggleButton
        {
            get
            {
                return ResourceManager.GetString("DisplayName_ButtonToggleButton", resourceCulture);
            }
        }

        public static string DisplayName_ButtonType
        {
            get
            {
                return ResourceManager.GetString("DisplayName_ButtonType", resourceCulture);
            }
        }

        public static string DisplayName_CanCloseThisGraphic
        {
            get
            {
                return ResourceManager.GetString("DisplayName_CanCloseThisGraphic", resourceCulture);
            }
        }

        public static string DisplayName_CanDoAction
        {
            get
            {
                return ResourceManager.GetString("DisplayName_CanDoAction", resourceCulture);
            }
        }

        public static string DisplayName_CanDoMove
        {
            get
            {
                return ResourceManager.GetString("DisplayName_CanDoMove", resourceCulture);
            }
        }

        public static string DisplayName_CanEdit
        {
            get
            {
                return ResourceManager.GetString("DisplayName_CanEdit", resourceCulture);
            }
        }

        public static string DisplayName_CanEsign
        {
            get
            {
                return ResourceManager.GetString("DisplayName_CanEsign", resourceCulture);
            }
        }

        public static string DisplayName_CanOpenThisGraphic
        {
            get
            {
                return ResourceManager.GetString("DisplayName_CanOpenThisGraphic", resourceCulture);
            }
        }

        public static string DisplayName_CanResize
        {
            get
            {
                return ResourceManager.GetString("DisplayName_CanResize", resourceCulture);
            }
        }

        public static string DisplayName_Caption
        {
            get
            {
                return ResourceManager.GetString("DisplayName_Caption", resourceCulture);
            }
        }

        public static string DisplayName_CellAutoSize
        {
            get
            {
                return ResourceManager.GetString("DisplayName_CellAutoSize", resourceCulture);
            }
        }

        public static string DisplayName_ColorMode
        {
            get
            {
                return ResourceManager.GetString("DisplayName_ColorMode", resourceCulture);
            }
        }

        public static string DisplayName_ColumnHeaderBgd
        {
            get
            {
                return ResourceManager.GetString("DisplayName_ColumnHeaderBgd", resourceCulture);
            }
        }

        public static string DisplayName_ColumnHeaderFgd
        {
            get
            {
                return ResourceManager.GetString("DisplayName_ColumnHeaderFgd", resourceCulture);
            }
        }

        public static string DisplayName_ColumnIndex
        {
            get
            {
                return ResourceManager.GetString("DisplayName_ColumnIndex", resourceCulture);
            }
        }

        public static string DisplayName_ColumnName
        {
            get
            {
                return ResourceManager.GetString("DisplayName_ColumnName", resourceCulture);
            }
        }

        public static string DisplayName_ColumnWidth
        {
            get
            {
                return ResourceManager.GetString("DisplayName_ColumnWidth", resourceCulture);
            }
        }

        public static string DisplayName_Communication
        {
            get
            {
                return ResourceManager.GetString("DisplayName_Communication", resourceCulture);
            }
        }

        public static string DisplayName_CompletePath
        {
            get
            {
                return ResourceManager.GetString("DisplayName_CompletePath", resourceCulture);
            }
        }

        public static string DisplayName_Configuration
        {
            get
            {
                return ResourceManager.GetString("DisplayName_Configuration", resourceCulture);
            }
        }

        public static string DisplayName_ContentStyle
        {
            get
            {
                return ResourceManager.GetString("DisplayName_ContentStyle", resourceCulture);
            }
        }

        public static string DisplayName_DataGridConfig
        {
            get
            {
                return ResourceManager.GetString("DisplayName_DataGridConfig", resourceCulture);
            }
        }

        public static string DisplayName_DataSource
        {
            get
            {
                return ResourceManager.GetString("DisplayName_DataSource", resourceCulture);
            }
        }

        public static string DisplayName_DBDocument
        {
            get
            {
                return ResourceManager.GetString("DisplayName_DBDocument", resourceCulture);
            }
        }

        public static string DisplayName_DeadBand
        {
            get
            {
                return ResourceManager.GetString("DisplayName_DeadBand", resourceCulture);
            }
        }

        public static string DisplayName_DepthIndex
        {
            get
            {
                return ResourceManager.GetString("DisplayName_DepthIndex", resourceCulture);
            }
        }

        public static string DisplayName_Description
        {
            get
            {
                return ResourceManager.GetString("DisplayName_Description", resourceCulture);
            }
        }

        public static string DisplayName_Deviation
        {
            get
            {
                return ResourceManager.GetString("DisplayName_Deviation", resourceCulture);
            }
        }

        public static string DisplayName_DHorizontalScroll
        {
            get
            {
                return ResourceManager.GetString("DisplayName_DHorizontalScroll", resourceCulture);
            }
        }

        public static string DisplayName_Dialog
        {
            get
            {
                return ResourceManager.GetString("DisplayName_Dialog", resourceCulture);
            }
        }

        public static string DisplayName_DisplayAngle
        {
            get
            {
                return ResourceManager.GetString("DisplayName_DisplayAngle", resourceCulture);
            }
        }

        public static string DisplayName_Draggable
        {
            get
            {
                return ResourceManager.GetString("DisplayName_Draggable", resourceCulture);
            }
        }

        public static string DisplayName_DriverDocument
        {
            get
            {
                return ResourceManager.GetString("DisplayName_DriverDocument", resourceCulture);
            }
        }

        public static string DisplayName_DTDocument
        {
            get
            {
                return ResourceManager.GetString("DisplayName_DTDocument", resourceCulture);
            }
        }

        public static string DisplayName_DummyObject
        {
            get
            {
                return ResourceManager.GetString("DisplayName_DummyObject", resourceCulture);
            }
        }

        public static string DisplayName_DVerticalScroll
        {
            get
            {
                return ResourceManager.GetString("DisplayName_DVerticalScroll", resourceCulture);
            }
        }

        public static string DisplayName_Esign
        {
            get
            {
                return ResourceManager.GetString("DisplayName_Esign", resourceCulture);
            }
        }

        public static string DisplayName_EventBrush
        {
            get
            {
                return ResourceManager.GetString("DisplayName_EventBrush", resourceCulture);
            }
        }

        public static string DisplayName_EventsDocument
        {
            get
            {
                return ResourceManager.GetString("DisplayName_EventsDocument", resourceCulture);
            }
        }

        public static string DisplayName_EventsFilter
        {
            get
            {
                return ResourceManager.GetString("DisplayName_EventsFilter", resourceCulture);
            }
        }

        public static string DisplayName_Expression
        {
            get
            {
                return ResourceManager.GetString("DisplayName_Expression", resourceCulture);
            }
        }

        public static string DisplayName_False
        {
            get
            {
                return ResourceManager.GetString("DisplayName_False", resourceCulture);
            }
        }

        public static string DisplayName_FillColor
        {
            get
            {
                return ResourceManager.GetString("DisplayName_FillColor", resourceCulture);
            }
        }

        public static string DisplayName_Flip
        {
            get
            {
                return ResourceManager.GetString("DisplayName_Flip", resourceCulture);
            }
        }

        public static string DisplayName_Font
        {
            get
            {
                return ResourceManager.GetString("DisplayName_Font", resourceCulture);
            }
        }

        public static string DisplayName_Foreground
        {
            get
            {
                return ResourceManager.GetString("DisplayName_Foreground", resourceCulture);
            }
        }

        public static string DisplayName_ForegroundColor
        {
            get
            {
                return ResourceManager.GetString("DisplayName_ForegroundColor", resourceCulture);
            }
        }

        public static string DisplayName_Freeze
        {
            get
            {
                return ResourceManager.GetString("DisplayName_Freeze", resourceCulture);
            }
        }

        public static string DisplayName_FunctionLibDocument
        {
            get
            {
                return ResourceManager.GetString("DisplayName_FunctionLibDocument", resourceCulture);
            }
        }

        public static string DisplayName_GAlarm
        {
            get
            {
                return ResourceManager.GetString("DisplayName_GAlarm", resourceCulture);
            }
        }

        public static string DisplayName_GAlarmGridConfig
        {
            get
            {
                return ResourceManager.GetString("DisplayName_GAlarmGridConfig", resourceCulture);
            }
        }

        public static string DisplayName_GBarGraph
        {
            get
            {
                return ResourceManager.GetString("DisplayName_GBarGraph", resourceCulture);
            }
        }

        public static string DisplayName_GBitmap
        {
            get
            {
                return ResourceManager.GetString("DisplayName_GBitmap", resourceCulture);
            }
        }

        public static string DisplayName_GBrushes
        {
            get
            {
                return ResourceManager.GetString("DisplayName_GBrushes", resourceCulture);
            }
        }

        public static string DisplayName_GButton
        {
            get
            {
                return ResourceManager.GetString("DisplayName_GButton", resourceCulture);
            }
        }

        public static string DisplayName_GSlider
        {
            get
            {
                return ResourceManager.GetString("DisplayName_GSlider", resourceCulture);
            }
        }

        public static string DisplayName_GChartConfig
        {
            get
            {
                return ResourceManager.GetString("DisplayName_GChartConfig", resourceCulture);
            }
        }

        public static string DisplayName_GCheckBox
        {
            get
            {
                return ResourceManager.GetString("DisplayName_GCheckBox", resourceCulture);
            }
        }

        public static string DisplayName_GComboBox
        {
            get
            {
                return ResourceManager.GetString("DisplayName_GComboBox", resourceCulture);
            }
        }

        public static string DisplayName_GDocument
        {
            get
            {
                return ResourceManager.GetString("DisplayName_GDocument", resourceCulture);
            }
        }

        public static string DisplayName_GEllipse
        {
            get
            {
                return ResourceManager.GetString("DisplayName_GEllipse", resourceCulture);
            }
        }

        public static string DisplayName_GGroupbox
        {
            get
            {
                return ResourceManager.GetString("DisplayName_GGroupbox", resourceCulture);
            }
        }

        public static string DisplayName_GGrouping
        {
            get
            {
                return ResourceManager.GetString("DisplayName_GGrouping", resourceCulture);
            }
        }

        public static string DisplayName_GGroupScreen
        {
            get
            {
                return ResourceManager.GetString("DisplayName_GGroupScreen", resourceCulture);
            }
        }

        public static string DisplayName_GifAutoPlay
        {
            get
            {
                return ResourceManager.GetString("DisplayName_GifAutoPlay", resourceCulture);
            }
        }

        public static string DisplayName_GifRepeatBehavior
        {
            get
            {
                return ResourceManager.GetString("DisplayName_GifRepeatBehavior", resourceCulture);
            }
        }

        public static string DisplayName_GLabel
        {
            get
            {
                return ResourceManager.GetString("DisplayName_GLabel", resourceCulture);
            }
        }

        public static string DisplayName_GLine
        {
            get
            {
                return ResourceManager.GetString("DisplayName_GLine", resourceCulture);
            }
        }

        public static string DisplayName_GMatrixGrid
        {
            get
            {
                return ResourceManager.GetString("DisplayName_GMatrixGrid", resourceCulture);
            }
        }

        public static string DisplayName_GMenu
        {
            get
            {
                return ResourceManager.GetString("DisplayName_GMenu", resourceCulture);
            }
        }

        public static string DisplayName_GMenuOrientation
        {
            get
            {
                return ResourceManager.GetString("DisplayName_GMenuOrientation", resourceCulture);
            }
        }

        public static string DisplayName_GMTVConfig
        {
            get
            {
                return ResourceManager.GetString("DisplayName_GMTVConfig", resourceCulture);
            }
        }

        public static string DisplayName_GNetConfig
        {
            get
            {
                return ResourceManager.GetString("DisplayName_GNetConfig", resourceCulture);
            }
        }

        public static string DisplayName_GNetControl
        {
            get
            {
                return ResourceManager.GetString("DisplayName_GNetControl", resourceCulture);
            }
        }

        public static string DisplayName_GPieGraph
        {
            get
            {
                return ResourceManager.GetString("DisplayName_GPieGraph", resourceCulture);
            }
        }

        public static string DisplayName_GPolygon
        {
            get
            {
                return ResourceManager.GetString("DisplayName_GPolygon", resourceCulture);
            }
        }

        public static string DisplayName_GPolyline
        {
            get
            {
                return ResourceManager.GetString("DisplayName_GPolyline", resourceCulture);
            }
        }

        public static string DisplayName_GRadioButton
        {
            get
            {
                return ResourceManager.GetString("DisplayName_GRadioButton", resourceCulture);
            }
        }

        public static string DisplayName_GRectangle
        {
            get
            {
                return ResourceManager.GetString("DisplayName_GRectangle", resourceCulture);
            }
        }

        public static string DisplayName_GScatterGraph
        {
            get
            {
                return ResourceManager.GetString("DisplayName_GScatterGraph", resourceCulture);
            }
        }

        public static string DisplayName_GSymbol
        {
            get
            {
                return ResourceManager.GetString("DisplayName_GSymbol", resourceCulture);
            }
        }

        public static string DisplayName_GTab
        {
            get
            {
                return ResourceManager.GetString("DisplayName_GTab", resourceCulture);
            }
        }

        public static string DisplayName_GTextBox
        {
            get
            {
                return ResourceManager.GetString("DisplayName_GTextBox", resourceCulture);
            }
        }

        public static string DisplayName_GTrend
        {
            get
            {
                return ResourceManager.GetString("DisplayName_GTrend", resourceCulture);
            }
        }

        public static string DisplayName_GUserObject
        {
            get
            {
                return ResourceManager.GetString("DisplayName_GUserObject", resourceCulture);
            }
        }

        public static string DisplayName_GViewSelectedItems
        {
            get
            {
                return ResourceManager.GetString("DisplayName_GViewSelectedItems", resourceCulture);
            }
        }

        public static string DisplayName_HeaderBackground
        {
            get
            {
                return ResourceManager.GetString("DisplayName_HeaderBackground", resourceCulture);
            }
        }

        public static string DisplayName_HeaderForeground
        {
            get
            {
                return ResourceManager.GetString("DisplayName_HeaderForeground", resourceCulture);
            }
        }

        public static string DisplayName_Height
        {
            get
            {
                return ResourceManager.GetString("DisplayName_Height", resourceCulture);
            }
        }

        public static string DisplayName_Hi
        {
            get
            {
                return ResourceManager.GetString("DisplayName_Hi", resourceCulture);
            }
        }

        public static string DisplayName_HighlightComboBoxItem
        {
            get
            {
                return ResourceManager.GetString("DisplayName_HighlightComboBoxItem", resourceCulture);
            }
        }

        public static string DisplayName_HiHi
        {
            get
            {
                return ResourceManager.GetString("DisplayName_HiHi", resourceCulture);
            }
        }

        public static string DisplayName_HistoryDocument
        {
            get
            {
                return ResourceManager.GetString("DisplayName_HistoryDocument", resourceCulture);
            }
        }

        public static string DisplayName_HotKey
        {
            get
            {
                return ResourceManager.GetString("DisplayName_HotKey", resourceCulture);
            }
        }

        public static string DisplayName_IAlarm_AckTime
        {
            get
            {
                return ResourceManager.GetString("DisplayName_IAlarm_AckTime", resourceCulture);
            }
        }

        public static string DisplayName_IAlarm_Group
        {
            get
            {
                return ResourceManager.GetString("DisplayName_IAlarm_Group", resourceCulture);
            }
        }

        public static string DisplayName_IAlarm_ReturnTime
        {
            get
            {
                return ResourceManager.GetString("DisplayName_IAlarm_ReturnTime", resourceCulture);
            }
        }

        public static string DisplayName_IAlarm_StartTime
        {
            get
            {
                return ResourceManager.GetString("DisplayName_IAlarm_StartTime", resourceCulture);
            }
        }

        public static string DisplayName_IAlarm_TagDescription
        {
            get
            {
                return ResourceManager.GetString("DisplayName_IAlarm_TagDescription", resourceCulture);
            }
        }

        public static string DisplayName_IAlarm_TagName
        {
            get
            {
                return ResourceManager.GetString("DisplayName_IAlarm_TagName", resourceCulture);
            }
        }

        public static string DisplayName_IAlarm_TagValue
        {
            get
            {
                return ResourceManager.GetString("DisplayName_IAlarm_TagValue", resourceCulture);
            }
        }

        public static string DisplayName_IAlarm_Type
        {
            get
            {
                return ResourceManager.GetString("DisplayName_IAlarm_Type", resourceCulture);
            }
        }

        public static string DisplayName_ImagesDocument
        {
            get
            {
                return ResourceManager.GetString("DisplayName_ImagesDocument", resourceCulture);
            }
        }

        public static string DisplayName_IncludeBackground
        {
            get
            {
                return ResourceManager.GetString("DisplayName_IncludeBackground", resourceCulture);
            }
        }

        public static string DisplayName_Index
        {
            get
            {
                return ResourceManager.GetString("DisplayName_Index", resourceCulture);
            }
        }

        public static string DisplayName_Index1
        {
            get
            {
                return ResourceManager.GetString("DisplayName_Index1", resourceCulture);
            }
        }

        public static string DisplayName_Index2
        {
            get
            {
                return ResourceManager.GetString("DisplayName_Index2", resourceCulture);
            }
        }

        public static string DisplayName_Index3
        {
            get
            {
                return ResourceManager.GetString("DisplayName_Index3", resourceCulture);
            }
        }

        public static string DisplayName_InitialScreen
        {
            get
            {
                return ResourceManager.GetString("DisplayName_InitialScreen", resourceCulture);
            }
        }

        public static string DisplayName_InitialValue
        {
            get
            {
                return ResourceManager.GetString("DisplayName_InitialValue", resourceCulture);
            }
        }

        public static string DisplayName_InputEnabled
        {
            get
            {
                return ResourceManager.GetString("DisplayName_InputEnabled", resourceCulture);
            }
        }

        public static string DisplayName_IsEnabled
        {
            get
            {
                return ResourceManager.GetString("DisplayName_IsEnabled", resourceCulture);
            }
        }

        public static string DisplayName_IsGrouped
        {
            get
            {
                return ResourceManager.GetString("DisplayName_IsGrouped", resourceCulture);
            }
        }

        public static string DisplayName_IsLocked
        {
            get
            {
                return ResourceManager.GetString("DisplayName_IsLocked", resourceCulture);
            }
        }

        public static string DisplayName_IsThreeState
        {
            get
            {
                return ResourceManager.GetString("DisplayName_IsThreeState", resourceCulture);
            }
        }

        public static string DisplayName_IsVisible
        {
            get
            {
                return ResourceManager.GetString("DisplayName_IsVisible", resourceCulture);
            }
        }

        public static string DisplayName_IsWrapping
        {
            get
            {
                return ResourceManager.GetString("DisplayName_IsWrapping", resourceCulture);
            }
        }

        public static string DisplayName_ItemList
        {
            get
            {
                return ResourceManager.GetString("DisplayName_ItemList", resourceCulture);
            }
        }

        public static string DisplayName_IUserEvent_EventTime
        {
            get
            {
                return ResourceManager.GetString("DisplayName_IUserEvent_EventTime", resourceCulture);
            }
        }

        public static string DisplayName_Language
        {
            get
            {
                return ResourceManager.GetString("DisplayName_Language", resourceCulture);
            }
        }

        public static string DisplayName_Left
        {
            get
            {
                return ResourceManager.GetString("DisplayName_Left", resourceCulture);
            }
        }

        public static string DisplayName_LegendFormat
        {
            get
            {
                return ResourceManager.GetString("DisplayName_LegendFormat", resourceCulture);
            }
        }

        public static string DisplayName_LegendSize
        {
            get
            {
                return ResourceManager.GetString("DisplayName_LegendSize", resourceCulture);
            }
        }

        public static string DisplayName_Limit
        {
            get
            {
                return ResourceManager.GetString("DisplayName_Limit", resourceCulture);
            }
        }

        public static string DisplayName_LineColor
        {
            get
            {
                return ResourceManager.GetString("DisplayName_LineColor", resourceCulture);
            }
        }

        public static string DisplayName_LinePosition
        {
            get
            {
                return ResourceManager.GetString("DisplayName_LinePosition", resourceCulture);
            }
        }

        public static string DisplayName_LineStyle
        {
            get
            {
                return ResourceManager.GetString("DisplayName_LineStyle", resourceCulture);
            }
        }

        public static string DisplayName_Lo
        {
            get
            {
                return ResourceManager.GetString("DisplayName_Lo", resourceCulture);
            }
        }

        public static string DisplayName_Location
        {
            get
            {
                return ResourceManager.GetString("DisplayName_Location", resourceCulture);
            }
        }

        public static string DisplayName_LocationValue
        {
            get
            {
                return ResourceManager.GetString("DisplayName_LocationValue", resourceCulture);
            }
        }

        public static string DisplayName_LoLo
        {
            get
            {
                return ResourceManager.GetString("DisplayName_LoLo", resourceCulture);
            }
        }

        public static string DisplayName_Maximum
        {
            get
            {
                return ResourceManager.GetString("DisplayName_Maximum", resourceCulture);
            }
        }

        public static string DisplayName_MaxValue
        {
            get
            {
                return ResourceManager.GetString("DisplayName_MaxValue", resourceCulture);
            }
        }

        public static string DisplayName_Member
        {
            get
            {
                return ResourceManager.GetString("DisplayName_Member", resourceCulture);
            }
        }

        public static string DisplayName_MenuConfig
        {
            get
            {
                return ResourceManager.GetString("DisplayName_MenuConfig", resourceCulture);
            }
        }

        public static string DisplayName_Message
        {
            get
            {
                return ResourceManager.GetString("DisplayName_Message", resourceCulture);
            }
        }

        public static string DisplayName_MG_AlternatedLineColor
        {
            get
            {
                return ResourceManager.GetString("DisplayName_MG_AlternatedLineColor", resourceCulture);
            }
        }

        public static string DisplayName_MG_ColumnWidth
        {
            get
            {
                return ResourceManager.GetString("DisplayName_MG_ColumnWidth", resourceCulture);
            }
        }

        public static string DisplayName_MG_GFont
        {
            get
            {
                return ResourceManager.GetString("DisplayName_MG_GFont", resourceCulture);
            }
        }
    }
}
