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
                return ResourceManager.GetString("DescriptionSaveHTMLProgressBar", Hvh4ynG8va8);
            }
        }
        
        public static string DescriptionSaveHTMLProgressBarStartDocument {
            get {
                return ResourceManager.GetString("DescriptionSaveHTMLProgressBarStartDocument", Hvh4ynG8va8);
            }
        }
        
        public static string DescriptionSearchTagProgressBar {
            get {
                return ResourceManager.GetString("DescriptionSearchTagProgressBar", Hvh4ynG8va8);
            }
        }
        
        public static string DescriptionStartHTML {
            get {
                return ResourceManager.GetString("DescriptionStartHTML", Hvh4ynG8va8);
            }
        }
        
        public static string DescriptionStartSearchTag {
            get {
                return ResourceManager.GetString("DescriptionStartSearchTag", Hvh4ynG8va8);
            }
        }
        
        public static string DescriptionValidatingProgressBar {
            get {
                return ResourceManager.GetString("DescriptionValidatingProgressBar", Hvh4ynG8va8);
            }
        }
        
        public static string Deviation {
            get {
                return ResourceManager.GetString("Deviation", Hvh4ynG8va8);
            }
        }
        
        public static string DeviationAlarm_Deviation {
            get {
                return ResourceManager.GetString("DeviationAlarm_Deviation", Hvh4ynG8va8);
            }
        }
        
        public static string DeviationAlarm_Header_Enable {
            get {
                return ResourceManager.GetString("DeviationAlarm_Header_Enable", Hvh4ynG8va8);
            }
        }
        
        public static string DeviationAlarm_Header_Time {
            get {
                return ResourceManager.GetString("DeviationAlarm_Header_Time", Hvh4ynG8va8);
            }
        }
        
        public static string DeviationAlarm_Header_Variance {
            get {
                return ResourceManager.GetString("DeviationAlarm_Header_Variance", Hvh4ynG8va8);
            }
        }
        
        public static string DeviationAlarm_Major {
            get {
                return ResourceManager.GetString("DeviationAlarm_Major", Hvh4ynG8va8);
            }
        }
        
        public static string DeviationAlarm_Minor {
            get {
                return ResourceManager.GetString("DeviationAlarm_Minor", Hvh4ynG8va8);
            }
        }
        
        public static string DeviationAlarm_SetPoint {
            get {
                return ResourceManager.GetString("DeviationAlarm_SetPoint", Hvh4ynG8va8);
            }
        }
        
        public static string Device_Exception {
            get {
                return ResourceManager.GetString("Device_Exception", Hvh4ynG8va8);
            }
        }
        
        public static string DGrid_Item {
            get {
                return ResourceManager.GetString("DGrid_Item", Hvh4ynG8va8);
            }
        }
        
        public static string DGrid_Tag {
            get {
                return ResourceManager.GetString("DGrid_Tag", Hvh4ynG8va8);
            }
        }
        
        public static string DialogMsg_ResizeWindow {
            get {
                return ResourceManager.GetString("DialogMsg_ResizeWindow", Hvh4ynG8va8);
            }
        }
        
        public static string Dimension_Confirm_Caption {
            get {
                return ResourceManager.GetString("Dimension_Confirm_Caption", Hvh4ynG8va8);
            }
        }
        
        public static string Dimension_Confirm_Text {
            get {
                return ResourceManager.GetString("Dimension_Confirm_Text", Hvh4ynG8va8);
            }
        }
        
        public static string DimensionTag {
            get {
                return ResourceManager.GetString("DimensionTag", Hvh4ynG8va8);
            }
        }
        
        public static string Directory_Error {
            get {
                return ResourceManager.GetString("Directory_Error", Hvh4ynG8va8);
            }
        }
        
        public static string DislplayName_IsVisible {
            get {
                return ResourceManager.GetString("DislplayName_IsVisible", Hvh4ynG8va8);
            }
        }
        
        public static string DisplayCrossReference_GGroupScreen {
            get {
                return ResourceManager.GetString("DisplayCrossReference_GGroupScreen", Hvh4ynG8va8);
            }
        }
        
        public static string DisplayName_ActionTarget {
            get {
                return ResourceManager.GetString("DisplayName_ActionTarget", Hvh4ynG8va8);
            }
        }
        
        public static string DisplayName_ActiveAckBrush {
            get {
                return ResourceManager.GetString("DisplayName_ActiveAckBrush", Hvh4ynG8va8);
            }
        }
        
        public static string DisplayName_ActiveUnackBrush {
            get {
                return ResourceManager.GetString("DisplayName_ActiveUnackBrush", Hvh4ynG8va8);
            }
        }
        
        public static string DisplayName_ADocument {
            get {
                return ResourceManager.GetString("DisplayName_ADocument", Hvh4ynG8va8);
            }
        }
        
        public static string DisplayName_AlarmAckTime {
            get {
                return ResourceManager.GetString("DisplayName_AlarmAckTime", Hvh4ynG8va8);
            }
        }
        
        public static string DisplayName_AlarmConfiguration {
            get {
                return ResourceManager.GetString("DisplayName_AlarmConfiguration", Hvh4ynG8va8);
            }
        }
        
        public static string DisplayName_AlarmDateRange {
            get {
                return ResourceManager.GetString("DisplayName_AlarmDateRange", Hvh4ynG8va8);
            }
        }
        
        public static string DisplayName_AlarmEventTime {
            get {
                return ResourceManager.GetString("DisplayName_AlarmEventTime", Hvh4ynG8va8);
            }
        }
        
        public static string DisplayName_AlarmFalse {
            get {
                return ResourceManager.GetString("DisplayName_AlarmFalse", Hvh4ynG8va8);
            }
        }
        
        public static string DisplayName_AlarmGroup {
            get {
                return ResourceManager.GetString("DisplayName_AlarmGroup", Hvh4ynG8va8);
            }
        }
        
        public static string DisplayName_AlarmMessage {
            get {
                return ResourceManager.GetString("DisplayName_AlarmMessage", Hvh4ynG8va8);
            }
        }
        
        public static string DisplayName_AlarmPriority {
            get {
                return ResourceManager.GetString("DisplayName_AlarmPriority", Hvh4ynG8va8);
            }
        }
        
        public static string DisplayName_AlarmReturnTime {
            get {
                return ResourceManager.GetString("DisplayName_AlarmReturnTime", Hvh4ynG8va8);
            }
        }
        
        public static string DisplayName_AlarmStartTime {
            get {
                return ResourceManager.GetString("DisplayName_AlarmStartTime", Hvh4ynG8va8);
            }
        }
        
        public static string DisplayName_AlarmTagName {
            get {
                return ResourceManager.GetString("DisplayName_AlarmTagName", Hvh4ynG8va8);
            }
        }
        
        public static string DisplayName_AlarmTrue {
            get {
                return ResourceManager.GetString("DisplayName_AlarmTrue", Hvh4ynG8va8);
            }
        }
        
        public static string DisplayName_AlarmType {
            get {
                return ResourceManager.GetString("DisplayName_AlarmType", Hvh4ynG8va8);
            }
        }
        
        public static string DisplayName_AlarmType1 {
            get {
                return ResourceManager.GetString("DisplayName_AlarmType1", Hvh4ynG8va8);
            }
        }
        
        public static string DisplayName_AlternatedLineColor {
            get {
                return ResourceManager.GetString("DisplayName_AlternatedLineColor", Hvh4ynG8va8);
            }
        }
        
        public static string DisplayName_AlternatedLineStyle {
            get {
                return ResourceManager.GetString("DisplayName_AlternatedLineStyle", Hvh4ynG8va8);
            }
        }

        public static string DisplayName_AlternatedrowColor
        {
            get
            {
                return ResourceManager.GetString("DisplayName_AlternatedrowColor", Hvh4ynG8va8);
            }
        }

        public static string DisplayName_Angle
        {
            get
            {
                return ResourceManager.GetString("DisplayName_Angle", Hvh4ynG8va8);
            }
        }

        public static string DisplayName_ApplyToAllMembers
        {
            get
            {
                return ResourceManager.GetString("DisplayName_ApplyToAllMembers", Hvh4ynG8va8);
            }
        }

        public static string DisplayName_Background
        {
            get
            {
                return ResourceManager.GetString("DisplayName_Background", Hvh4ynG8va8);
            }
        }

        public static string DisplayName_Background1
        {
            get
            {
                return ResourceManager.GetString("DisplayName_Background1", Hvh4ynG8va8);
            }
        }

        public static string DisplayName_BackgroundColor
        {
            get
            {
                return ResourceManager.GetString("DisplayName_BackgroundColor", Hvh4ynG8va8);
            }
        }

        public static string DisplayName_BorderColor
        {
            get
            {
                return ResourceManager.GetString("DisplayName_BorderColor", Hvh4ynG8va8);
            }
        }

        public static string DisplayName_BorderThickness
        {
            get
            {
                return ResourceManager.GetString("DisplayName_BorderThickness", Hvh4ynG8va8);
            }
        }

        public static string DisplayName_Bottom
        {
            get
            {
                return ResourceManager.GetString("DisplayName_Bottom", Hvh4ynG8va8);
            }
        }

        public static string DisplayName_BtnSrcFile
        {
            get
            {
                return ResourceManager.GetString("DisplayName_BtnSrcFile", Hvh4ynG8va8);
            }
        }

        public static string DisplayName_ButtonAction
        {
            get
            {
                return ResourceManager.GetString("DisplayName_ButtonAction", Hvh4ynG8va8);
            }
        }

        public static string DisplayName_ButtonContentStyle
        {
            get
            {
                return ResourceManager.GetString("DisplayName_ButtonContentStyle", Hvh4ynG8va8);
            }
        }

        public static string DisplayName_ButtonCornerRadius
        {
            get
            {
                return ResourceManager.GetString("DisplayName_ButtonCornerRadius", Hvh4ynG8va8);
            }
        }

        public static string DisplayName_ButtonToggleButton
        {
            get
            {
                return ResourceManager.GetString("DisplayName_ButtonToggleButton", Hvh4ynG8va8);
            }
        }

        public static string DisplayName_ButtonType
        {
            get
            {
                return ResourceManager.GetString("DisplayName_ButtonType", Hvh4ynG8va8);
            }
        }

        public static string DisplayName_CanCloseThisGraphic
        {
            get
            {
                return ResourceManager.GetString("DisplayName_CanCloseThisGraphic", Hvh4ynG8va8);
            }
        }

        public static string DisplayName_CanDoAction
        {
            get
            {
                return ResourceManager.GetString("DisplayName_CanDoAction", Hvh4ynG8va8);
            }
        }

        public static string DisplayName_CanDoMove
        {
            get
            {
                return ResourceManager.GetString("DisplayName_CanDoMove", Hvh4ynG8va8);
            }
        }

        public static string DisplayName_CanEdit
        {
            get
            {
                return ResourceManager.GetString("DisplayName_CanEdit", Hvh4ynG8va8);
            }
        }

        public static string DisplayName_CanEsign
        {
            get
            {
                return ResourceManager.GetString("DisplayName_CanEsign", Hvh4ynG8va8);
            }
        }

        public static string DisplayName_CanOpenThisGraphic
        {
            get
            {
                return ResourceManager.GetString("DisplayName_CanOpenThisGraphic", Hvh4ynG8va8);
            }
        }

        public static string DisplayName_CanResize
        {
            get
            {
                return ResourceManager.GetString("DisplayName_CanResize", Hvh4ynG8va8);
            }
        }

        public static string DisplayName_Caption
        {
            get
            {
                return ResourceManager.GetString("DisplayName_Caption", Hvh4ynG8va8);
            }
        }

        public static string DisplayName_CellAutoSize
        {
            get
            {
                return ResourceManager.GetString("DisplayName_CellAutoSize", Hvh4ynG8va8);
            }
        }

        public static string DisplayName_ColorMode
        {
            get
            {
                return ResourceManager.GetString("DisplayName_ColorMode", Hvh4ynG8va8);
            }
        }

        public static string DisplayName_ColumnHeaderBgd
        {
            get
            {
                return ResourceManager.GetString("DisplayName_ColumnHeaderBgd", Hvh4ynG8va8);
            }
        }

        public static string DisplayName_ColumnHeaderFgd
        {
            get
            {
                return ResourceManager.GetString("DisplayName_ColumnHeaderFgd", Hvh4ynG8va8);
            }
        }

        public static string DisplayName_ColumnIndex
        {
            get
            {
                return ResourceManager.GetString("DisplayName_ColumnIndex", Hvh4ynG8va8);
            }
        }

        public static string DisplayName_ColumnName
        {
            get
            {
                return ResourceManager.GetString("DisplayName_ColumnName", Hvh4ynG8va8);
            }
        }

        public static string DisplayName_ColumnWidth
        {
            get
            {
                return ResourceManager.GetString("DisplayName_ColumnWidth", Hvh4ynG8va8);
            }
        }

        public static string DisplayName_Communication
        {
            get
            {
                return ResourceManager.GetString("DisplayName_Communication", Hvh4ynG8va8);
            }
        }

        public static string DisplayName_CompletePath
        {
            get
            {
                return ResourceManager.GetString("DisplayName_CompletePath", Hvh4ynG8va8);
            }
        }

        public static string DisplayName_Configuration
        {
            get
            {
                return ResourceManager.GetString("DisplayName_Configuration", Hvh4ynG8va8);
            }
        }

        public static string DisplayName_ContentStyle
        {
            get
            {
                return ResourceManager.GetString("DisplayName_ContentStyle", Hvh4ynG8va8);
            }
        }

        public static string DisplayName_DataGridConfig
        {
            get
            {
                return ResourceManager.GetString("DisplayName_DataGridConfig", Hvh4ynG8va8);
            }
        }

        public static string DisplayName_DataSource
        {
            get
            {
                return ResourceManager.GetString("DisplayName_DataSource", Hvh4ynG8va8);
            }
        }

        public static string DisplayName_DBDocument
        {
            get
            {
                return ResourceManager.GetString("DisplayName_DBDocument", Hvh4ynG8va8);
            }
        }

        public static string DisplayName_DeadBand
        {
            get
            {
                return ResourceManager.GetString("DisplayName_DeadBand", Hvh4ynG8va8);
            }
        }

        public static string DisplayName_DepthIndex
        {
            get
            {
                return ResourceManager.GetString("DisplayName_DepthIndex", Hvh4ynG8va8);
            }
        }

        public static string DisplayName_Description
        {
            get
            {
                return ResourceManager.GetString("DisplayName_Description", Hvh4ynG8va8);
            }
        }

        public static string DisplayName_Deviation
        {
            get
            {
                return ResourceManager.GetString("DisplayName_Deviation", Hvh4ynG8va8);
            }
        }

        public static string DisplayName_DHorizontalScroll
        {
            get
            {
                return ResourceManager.GetString("DisplayName_DHorizontalScroll", Hvh4ynG8va8);
            }
        }

        public static string DisplayName_Dialog
        {
            get
            {
                return ResourceManager.GetString("DisplayName_Dialog", Hvh4ynG8va8);
            }
        }

        public static string DisplayName_DisplayAngle
        {
            get
            {
                return ResourceManager.GetString("DisplayName_DisplayAngle", Hvh4ynG8va8);
            }
        }

        public static string DisplayName_Draggable
        {
            get
            {
                return ResourceManager.GetString("DisplayName_Draggable", Hvh4ynG8va8);
            }
        }

        public static string DisplayName_DriverDocument
        {
            get
            {
                return ResourceManager.GetString("DisplayName_DriverDocument", Hvh4ynG8va8);
            }
        }

        public static string DisplayName_DTDocument
        {
            get
            {
                return ResourceManager.GetString("DisplayName_DTDocument", Hvh4ynG8va8);
            }
        }

        public static string DisplayName_DummyObject
        {
            get
            {
                return ResourceManager.GetString("DisplayName_DummyObject", Hvh4ynG8va8);
            }
        }

        public static string DisplayName_DVerticalScroll
        {
            get
            {
                return ResourceManager.GetString("DisplayName_DVerticalScroll", Hvh4ynG8va8);
            }
        }

        public static string DisplayName_Esign
        {
            get
            {
                return ResourceManager.GetString("DisplayName_Esign", Hvh4ynG8va8);
            }
        }

        public static string DisplayName_EventBrush
        {
            get
            {
                return ResourceManager.GetString("DisplayName_EventBrush", Hvh4ynG8va8);
            }
        }

        public static string DisplayName_EventsDocument
        {
            get
            {
                return ResourceManager.GetString("DisplayName_EventsDocument", Hvh4ynG8va8);
            }
        }

        public static string DisplayName_EventsFilter
        {
            get
            {
                return ResourceManager.GetString("DisplayName_EventsFilter", Hvh4ynG8va8);
            }
        }

        public static string DisplayName_Expression
        {
            get
            {
                return ResourceManager.GetString("DisplayName_Expression", Hvh4ynG8va8);
            }
        }

        public static string DisplayName_False
        {
            get
            {
                return ResourceManager.GetString("DisplayName_False", Hvh4ynG8va8);
            }
        }

        public static string DisplayName_FillColor
        {
            get
            {
                return ResourceManager.GetString("DisplayName_FillColor", Hvh4ynG8va8);
            }
        }

        public static string DisplayName_Flip
        {
            get
            {
                return ResourceManager.GetString("DisplayName_Flip", Hvh4ynG8va8);
            }
        }

        public static string DisplayName_Font
        {
            get
            {
                return ResourceManager.GetString("DisplayName_Font", Hvh4ynG8va8);
            }
        }

        public static string DisplayName_Foreground
        {
            get
            {
                return ResourceManager.GetString("DisplayName_Foreground", Hvh4ynG8va8);
            }
        }

        public static string DisplayName_ForegroundColor
        {
            get
            {
                return ResourceManager.GetString("DisplayName_ForegroundColor", Hvh4ynG8va8);
            }
        }

        public static string DisplayName_Freeze
        {
            get
            {
                return ResourceManager.GetString("DisplayName_Freeze", Hvh4ynG8va8);
            }
        }

        public static string DisplayName_FunctionLibDocument
        {
            get
            {
                return ResourceManager.GetString("DisplayName_FunctionLibDocument", Hvh4ynG8va8);
            }
        }

        public static string DisplayName_GAlarm
        {
            get
            {
                return ResourceManager.GetString("DisplayName_GAlarm", Hvh4ynG8va8);
            }
        }

        public static string DisplayName_GAlarmGridConfig
        {
            get
            {
                return ResourceManager.GetString("DisplayName_GAlarmGridConfig", Hvh4ynG8va8);
            }
        }

        public static string DisplayName_GBarGraph
        {
            get
            {
                return ResourceManager.GetString("DisplayName_GBarGraph", Hvh4ynG8va8);
            }
        }

        public static string DisplayName_GBitmap
        {
            get
            {
                return ResourceManager.GetString("DisplayName_GBitmap", Hvh4ynG8va8);
            }
        }

        public static string DisplayName_GBrushes
        {
            get
            {
                return ResourceManager.GetString("DisplayName_GBrushes", Hvh4ynG8va8);
            }
        }

        public static string DisplayName_GButton
        {
            get
            {
                return ResourceManager.GetString("DisplayName_GButton", Hvh4ynG8va8);
            }
        }

        public static string DisplayName_GSlider
        {
            get
            {
                return ResourceManager.GetString("DisplayName_GSlider", Hvh4ynG8va8);
            }
        }

        public static string DisplayName_GChartConfig
        {
            get
            {
                return ResourceManager.GetString("DisplayName_GChartConfig", Hvh4ynG8va8);
            }
        }

        public static string DisplayName_GCheckBox
        {
            get
            {
                return ResourceManager.GetString("DisplayName_GCheckBox", Hvh4ynG8va8);
            }
        }

        public static string DisplayName_GComboBox
        {
            get
            {
                return ResourceManager.GetString("DisplayName_GComboBox", Hvh4ynG8va8);
            }
        }

        public static string DisplayName_GDocument
        {
            get
            {
                return ResourceManager.GetString("DisplayName_GDocument", Hvh4ynG8va8);
            }
        }

        public static string DisplayName_GEllipse
        {
            get
            {
                return ResourceManager.GetString("DisplayName_GEllipse", Hvh4ynG8va8);
            }
        }

        public static string DisplayName_GGroupbox
        {
            get
            {
                return ResourceManager.GetString("DisplayName_GGroupbox", Hvh4ynG8va8);
            }
        }

        public static string DisplayName_GGrouping
        {
            get
            {
                return ResourceManager.GetString("DisplayName_GGrouping", Hvh4ynG8va8);
            }
        }

        public static string DisplayName_GGroupScreen
        {
            get
            {
                return ResourceManager.GetString("DisplayName_GGroupScreen", Hvh4ynG8va8);
            }
        }

        public static string DisplayName_GifAutoPlay
        {
            get
            {
                return ResourceManager.GetString("DisplayName_GifAutoPlay", Hvh4ynG8va8);
            }
        }

        public static string DisplayName_GifRepeatBehavior
        {
            get
            {
                return ResourceManager.GetString("DisplayName_GifRepeatBehavior", Hvh4ynG8va8);
            }
        }

        public static string DisplayName_GLabel
        {
            get
            {
                return ResourceManager.GetString("DisplayName_GLabel", Hvh4ynG8va8);
            }
        }

        public static string DisplayName_GLine
        {
            get
            {
                return ResourceManager.GetString("DisplayName_GLine", Hvh4ynG8va8);
            }
        }

        public static string DisplayName_GMatrixGrid
        {
            get
            {
                return ResourceManager.GetString("DisplayName_GMatrixGrid", Hvh4ynG8va8);
            }
        }

        public static string DisplayName_GMenu
        {
            get
            {
                return ResourceManager.GetString("DisplayName_GMenu", Hvh4ynG8va8);
            }
        }

        public static string DisplayName_GMenuOrientation
        {
            get
            {
                return ResourceManager.GetString("DisplayName_GMenuOrientation", Hvh4ynG8va8);
            }
        }

        public static string DisplayName_GMTVConfig
        {
            get
            {
                return ResourceManager.GetString("DisplayName_GMTVConfig", Hvh4ynG8va8);
            }
        }

        public static string DisplayName_GNetConfig
        {
            get
            {
                return ResourceManager.GetString("DisplayName_GNetConfig", Hvh4ynG8va8);
            }
        }

        public static string DisplayName_GNetControl
        {
            get
            {
                return ResourceManager.GetString("DisplayName_GNetControl", Hvh4ynG8va8);
            }
        }

        public static string DisplayName_GPieGraph
        {
            get
            {
                return ResourceManager.GetString("DisplayName_GPieGraph", Hvh4ynG8va8);
            }
        }

        public static string DisplayName_GPolygon
        {
            get
            {
                return ResourceManager.GetString("DisplayName_GPolygon", Hvh4ynG8va8);
            }
        }

        public static string DisplayName_GPolyline
        {
            get
            {
                return ResourceManager.GetString("DisplayName_GPolyline", Hvh4ynG8va8);
            }
        }

        public static string DisplayName_GRadioButton
        {
            get
            {
                return ResourceManager.GetString("DisplayName_GRadioButton", Hvh4ynG8va8);
            }
        }

        public static string DisplayName_GRectangle
        {
            get
            {
                return ResourceManager.GetString("DisplayName_GRectangle", Hvh4ynG8va8);
            }
        }

        public static string DisplayName_GScatterGraph
        {
            get
            {
                return ResourceManager.GetString("DisplayName_GScatterGraph", Hvh4ynG8va8);
            }
        }

        public static string DisplayName_GSymbol
        {
            get
            {
                return ResourceManager.GetString("DisplayName_GSymbol", Hvh4ynG8va8);
            }
        }

        public static string DisplayName_GTab
        {
            get
            {
                return ResourceManager.GetString("DisplayName_GTab", Hvh4ynG8va8);
            }
        }

        public static string DisplayName_GTextBox
        {
            get
            {
                return ResourceManager.GetString("DisplayName_GTextBox", Hvh4ynG8va8);
            }
        }

        public static string DisplayName_GTrend
        {
            get
            {
                return ResourceManager.GetString("DisplayName_GTrend", Hvh4ynG8va8);
            }
        }

        public static string DisplayName_GUserObject
        {
            get
            {
                return ResourceManager.GetString("DisplayName_GUserObject", Hvh4ynG8va8);
            }
        }

        public static string DisplayName_GViewSelectedItems
        {
            get
            {
                return ResourceManager.GetString("DisplayName_GViewSelectedItems", Hvh4ynG8va8);
            }
        }

        public static string DisplayName_HeaderBackground
        {
            get
            {
                return ResourceManager.GetString("DisplayName_HeaderBackground", Hvh4ynG8va8);
            }
        }

        public static string DisplayName_HeaderForeground
        {
            get
            {
                return ResourceManager.GetString("DisplayName_HeaderForeground", Hvh4ynG8va8);
            }
        }

        public static string DisplayName_Height
        {
            get
            {
                return ResourceManager.GetString("DisplayName_Height", Hvh4ynG8va8);
            }
        }

        public static string DisplayName_Hi
        {
            get
            {
                return ResourceManager.GetString("DisplayName_Hi", Hvh4ynG8va8);
            }
        }

        public static string DisplayName_HighlightComboBoxItem
        {
            get
            {
                return ResourceManager.GetString("DisplayName_HighlightComboBoxItem", Hvh4ynG8va8);
            }
        }

        public static string DisplayName_HiHi
        {
            get
            {
                return ResourceManager.GetString("DisplayName_HiHi", Hvh4ynG8va8);
            }
        }

        public static string DisplayName_HistoryDocument
        {
            get
            {
                return ResourceManager.GetString("DisplayName_HistoryDocument", Hvh4ynG8va8);
            }
        }

        public static string DisplayName_HotKey
        {
            get
            {
                return ResourceManager.GetString("DisplayName_HotKey", Hvh4ynG8va8);
            }
        }

        public static string DisplayName_IAlarm_AckTime
        {
            get
            {
                return ResourceManager.GetString("DisplayName_IAlarm_AckTime", Hvh4ynG8va8);
            }
        }

        public static string DisplayName_IAlarm_Group
        {
            get
            {
                return ResourceManager.GetString("DisplayName_IAlarm_Group", Hvh4ynG8va8);
            }
        }

        public static string DisplayName_IAlarm_ReturnTime
        {
            get
            {
                return ResourceManager.GetString("DisplayName_IAlarm_ReturnTime", Hvh4ynG8va8);
            }
        }

        public static string DisplayName_IAlarm_StartTime
        {
            get
            {
                return ResourceManager.GetString("DisplayName_IAlarm_StartTime", Hvh4ynG8va8);
            }
        }

        public static string DisplayName_IAlarm_TagDescription
        {
            get
            {
                return ResourceManager.GetString("DisplayName_IAlarm_TagDescription", Hvh4ynG8va8);
            }
        }

        public static string DisplayName_IAlarm_TagName
        {
            get
            {
                return ResourceManager.GetString("DisplayName_IAlarm_TagName", Hvh4ynG8va8);
            }
        }

        public static string DisplayName_IAlarm_TagValue
        {
            get
            {
                return ResourceManager.GetString("DisplayName_IAlarm_TagValue", Hvh4ynG8va8);
            }
        }

        public static string DisplayName_IAlarm_Type
        {
            get
            {
                return ResourceManager.GetString("DisplayName_IAlarm_Type", Hvh4ynG8va8);
            }
        }

        public static string DisplayName_ImagesDocument
        {
            get
            {
                return ResourceManager.GetString("DisplayName_ImagesDocument", Hvh4ynG8va8);
            }
        }

        public static string DisplayName_IncludeBackground
        {
            get
            {
                return ResourceManager.GetString("DisplayName_IncludeBackground", Hvh4ynG8va8);
            }
        }

        public static string DisplayName_Index
        {
            get
            {
                return ResourceManager.GetString("DisplayName_Index", Hvh4ynG8va8);
            }
        }

        public static string DisplayName_Index1
        {
            get
            {
                return ResourceManager.GetString("DisplayName_Index1", Hvh4ynG8va8);
            }
        }

        public static string DisplayName_Index2
        {
            get
            {
                return ResourceManager.GetString("DisplayName_Index2", Hvh4ynG8va8);
            }
        }

        public static string DisplayName_Index3
        {
            get
            {
                return ResourceManager.GetString("DisplayName_Index3", Hvh4ynG8va8);
            }
        }

        public static string DisplayName_InitialScreen
        {
            get
            {
                return ResourceManager.GetString("DisplayName_InitialScreen", Hvh4ynG8va8);
            }
        }

        public static string DisplayName_InitialValue
        {
            get
            {
                return ResourceManager.GetString("DisplayName_InitialValue", Hvh4ynG8va8);
            }
        }

        public static string DisplayName_InputEnabled
        {
            get
            {
                return ResourceManager.GetString("DisplayName_InputEnabled", Hvh4ynG8va8);
            }
        }

        public static string DisplayName_IsEnabled
        {
            get
            {
                return ResourceManager.GetString("DisplayName_IsEnabled", Hvh4ynG8va8);
            }
        }

        public static string DisplayName_IsGrouped
        {
            get
            {
                return ResourceManager.GetString("DisplayName_IsGrouped", Hvh4ynG8va8);
            }
        }

        public static string DisplayName_IsLocked
        {
            get
            {
                return ResourceManager.GetString("DisplayName_IsLocked", Hvh4ynG8va8);
            }
        }

        public static string DisplayName_IsThreeState
        {
            get
            {
                return ResourceManager.GetString("DisplayName_IsThreeState", Hvh4ynG8va8);
            }
        }

        public static string DisplayName_IsVisible
        {
            get
            {
                return ResourceManager.GetString("DisplayName_IsVisible", Hvh4ynG8va8);
            }
        }

        public static string DisplayName_IsWrapping
        {
            get
            {
                return ResourceManager.GetString("DisplayName_IsWrapping", Hvh4ynG8va8);
            }
        }

        public static string DisplayName_ItemList
        {
            get
            {
                return ResourceManager.GetString("DisplayName_ItemList", Hvh4ynG8va8);
            }
        }

        public static string DisplayName_IUserEvent_EventTime
        {
            get
            {
                return ResourceManager.GetString("DisplayName_IUserEvent_EventTime", Hvh4ynG8va8);
            }
        }

        public static string DisplayName_Language
        {
            get
            {
                return ResourceManager.GetString("DisplayName_Language", Hvh4ynG8va8);
            }
        }

        public static string DisplayName_Left
        {
            get
            {
                return ResourceManager.GetString("DisplayName_Left", Hvh4ynG8va8);
            }
        }

        public static string DisplayName_LegendFormat
        {
            get
            {
                return ResourceManager.GetString("DisplayName_LegendFormat", Hvh4ynG8va8);
            }
        }

        public static string DisplayName_LegendSize
        {
            get
            {
                return ResourceManager.GetString("DisplayName_LegendSize", Hvh4ynG8va8);
            }
        }

        public static string DisplayName_Limit
        {
            get
            {
                return ResourceManager.GetString("DisplayName_Limit", Hvh4ynG8va8);
            }
        }

        public static string DisplayName_LineColor
        {
            get
            {
                return ResourceManager.GetString("DisplayName_LineColor", Hvh4ynG8va8);
            }
        }

        public static string DisplayName_LinePosition
        {
            get
            {
                return ResourceManager.GetString("DisplayName_LinePosition", Hvh4ynG8va8);
            }
        }

        public static string DisplayName_LineStyle
        {
            get
            {
                return ResourceManager.GetString("DisplayName_LineStyle", Hvh4ynG8va8);
            }
        }

        public static string DisplayName_Lo
        {
            get
            {
                return ResourceManager.GetString("DisplayName_Lo", Hvh4ynG8va8);
            }
        }

        public static string DisplayName_Location
        {
            get
            {
                return ResourceManager.GetString("DisplayName_Location", Hvh4ynG8va8);
            }
        }

        public static string DisplayName_LocationValue
        {
            get
            {
                return ResourceManager.GetString("DisplayName_LocationValue", Hvh4ynG8va8);
            }
        }

        public static string DisplayName_LoLo
        {
            get
            {
                return ResourceManager.GetString("DisplayName_LoLo", Hvh4ynG8va8);
            }
        }

        public static string DisplayName_Maximum
        {
            get
            {
                return ResourceManager.GetString("DisplayName_Maximum", Hvh4ynG8va8);
            }
        }

        public static string DisplayName_MaxValue
        {
            get
            {
                return ResourceManager.GetString("DisplayName_MaxValue", Hvh4ynG8va8);
            }
        }

        public static string DisplayName_Member
        {
            get
            {
                return ResourceManager.GetString("DisplayName_Member", Hvh4ynG8va8);
            }
        }

        public static string DisplayName_MenuConfig
        {
            get
            {
                return ResourceManager.GetString("DisplayName_MenuConfig", Hvh4ynG8va8);
            }
        }

        public static string DisplayName_Message
        {
            get
            {
                return ResourceManager.GetString("DisplayName_Message", Hvh4ynG8va8);
            }
        }

        public static string DisplayName_MG_AlternatedLineColor
        {
            get
            {
                return ResourceManager.GetString("DisplayName_MG_AlternatedLineColor", Hvh4ynG8va8);
            }
        }

        public static string DisplayName_MG_ColumnWidth
        {
            get
            {
                return ResourceManager.GetString("DisplayName_MG_ColumnWidth", Hvh4ynG8va8);
            }
        }

        public static string DisplayName_MG_GFont
        {
            get
            {
                return ResourceManager.GetString("DisplayName_MG_GFont", Hvh4ynG8va8);
            }
        }
    }
}
