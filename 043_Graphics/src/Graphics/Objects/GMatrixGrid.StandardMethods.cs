/*
 * Wires a matrix grid object's properties to its change notifications and resets the object to its
 * starting state. SetNotificationChange runs the base wiring first, then attaches
 * ProcessPropertyChanging and ProcessPropertyChanged to each property, plus AcceptExpression on
 * the expression-bearing ones while the application is being validated. At runtime it also gives
 * the data source GetScreenTags as its screen tag provider. SetObjectInitValues clears grid
 * selection and returns the tag name and depth to their initial values, calling UpdateZIndex after
 * each value that actually changed. InitializeCacheFunctions refreshes the preview after the base
 * cache setup.
 */
using Graphics.Objects.Properties;
using Kernel.Tag;
using ConfigSuite;
using Kernel;
using Kernel.Logic;
using System;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Graphics.Objects
{       

    public partial class GMatrixGrid : AbstractObjectWithItems, ICloneable, IEventHandler, INumberOfDecimals
    {
        /// <summary>
        /// Returns false when a subscribed object runs at runtime, in which case only dataSource
        /// gets handlers; otherwise it wires every property and returns true.
        /// </summary>
        public override bool SetNotificationChange()
        {
            base.SetNotificationChange();

            if (Kernel.Logic.LogicalCompiler.ValidatingApplication) { dataSource.RegisterOnAcceptExpressionValueEvent(AcceptExpression); dataSource.RegisterOnPropertyChanging(ProcessPropertyChanging); }
            dataSource.RegisterOnPropertyChanged(ProcessPropertyChanged);
            if (RuntimeConfiguration.Program.IsRuntime) dataSource.RegisterScreenTag(GetScreenTags);

            // For a subscribed object the AcceptExpression handler added just above is taken off
            // again, so only the changing and changed handlers stay on dataSource.
            if (IsSubscribed)
            {
                if (Kernel.Logic.LogicalCompiler.ValidatingApplication) dataSource.UnregisterOnAcceptExpressionValueEvent(AcceptExpression);
            }

            // A subscribed object at runtime stops here, so none of the properties below are
            // wired.
            if (IsSubscribed) if (RuntimeConfiguration.Program.IsRuntime) return false;

            // The index and selected-value properties follow the dataSource pattern: accept and
            // changing handlers only while validating, the changed handler in every case, and
            // accept removed again when subscribed.
            if (Kernel.Logic.LogicalCompiler.ValidatingApplication) { columnIndex.RegisterOnAcceptExpressionValueEvent(AcceptExpression); columnIndex.RegisterOnPropertyChanging(ProcessPropertyChanging); }
            columnIndex.RegisterOnPropertyChanged(ProcessPropertyChanged);
            if (IsSubscribed) if (Kernel.Logic.LogicalCompiler.ValidatingApplication) columnIndex.UnregisterOnAcceptExpressionValueEvent(AcceptExpression);

            if (Kernel.Logic.LogicalCompiler.ValidatingApplication) { rowIndex.RegisterOnAcceptExpressionValueEvent(AcceptExpression); rowIndex.RegisterOnPropertyChanging(ProcessPropertyChanging); }
            rowIndex.RegisterOnPropertyChanged(ProcessPropertyChanged);
            if (IsSubscribed) if (Kernel.Logic.LogicalCompiler.ValidatingApplication) rowIndex.UnregisterOnAcceptExpressionValueEvent(AcceptExpression);

            if (Kernel.Logic.LogicalCompiler.ValidatingApplication) { depthIndex.RegisterOnAcceptExpressionValueEvent(AcceptExpression); depthIndex.RegisterOnPropertyChanging(ProcessPropertyChanging); }
            depthIndex.RegisterOnPropertyChanged(ProcessPropertyChanged);
            if (IsSubscribed) if (Kernel.Logic.LogicalCompiler.ValidatingApplication) depthIndex.UnregisterOnAcceptExpressionValueEvent(AcceptExpression);

            if (Kernel.Logic.LogicalCompiler.ValidatingApplication) { selectedValue.RegisterOnAcceptExpressionValueEvent(AcceptExpression); selectedValue.RegisterOnPropertyChanging(ProcessPropertyChanging); }
            selectedValue.RegisterOnPropertyChanged(ProcessPropertyChanged);
            if (IsSubscribed) if (Kernel.Logic.LogicalCompiler.ValidatingApplication) selectedValue.UnregisterOnAcceptExpressionValueEvent(AcceptExpression);

            // These properties take no expression handler, so both notifications are registered in
            // every mode that reaches this point.
            inputEnable.RegisterOnPropertyChanging(ProcessPropertyChanging); inputEnable.RegisterOnPropertyChanged(ProcessPropertyChanged);
            cellAutoSize.RegisterOnPropertyChanging(ProcessPropertyChanging); cellAutoSize.RegisterOnPropertyChanged(ProcessPropertyChanged);

            // For the colour properties SetNotificationChanges(true) is called only when
            // subscribed, between the changing and changed registrations; unsubscribed objects
            // leave each property's own notification setting as it was.
            columnHeaderBackground.RegisterOnPropertyChanging(ProcessPropertyChanging); if (IsSubscribed) columnHeaderBackground.SetNotificationChanges(IsSubscribed); columnHeaderBackground.RegisterOnPropertyChanged(ProcessPropertyChanged);
            columnHeaderFgd.RegisterOnPropertyChanging(ProcessPropertyChanging); if (IsSubscribed) columnHeaderFgd.SetNotificationChanges(IsSubscribed); columnHeaderFgd.RegisterOnPropertyChanged(ProcessPropertyChanged);
            rowHeaderBackground.RegisterOnPropertyChanging(ProcessPropertyChanging); if (IsSubscribed) rowHeaderBackground.SetNotificationChanges(IsSubscribed); rowHeaderBackground.RegisterOnPropertyChanged(ProcessPropertyChanged);
            _rowFgd.RegisterOnPropertyChanging(ProcessPropertyChanging); if (IsSubscribed) _rowFgd.SetNotificationChanges(IsSubscribed); _rowFgd.RegisterOnPropertyChanged(ProcessPropertyChanged);

            background.RegisterOnPropertyChanging(ProcessPropertyChanging); if (IsSubscribed) background.SetNotificationChanges(IsSubscribed); background.RegisterOnPropertyChanged(ProcessPropertyChanged);
            foreground.RegisterOnPropertyChanging(ProcessPropertyChanging); if (IsSubscribed) foreground.SetNotificationChanges(IsSubscribed); foreground.RegisterOnPropertyChanged(ProcessPropertyChanged);
            lineColor.RegisterOnPropertyChanging(ProcessPropertyChanging); if (IsSubscribed) lineColor.SetNotificationChanges(IsSubscribed); lineColor.RegisterOnPropertyChanged(ProcessPropertyChanged);
            alternatedLineColor.RegisterOnPropertyChanging(ProcessPropertyChanging); if (IsSubscribed) alternatedLineColor.SetNotificationChanges(IsSubscribed); alternatedLineColor.RegisterOnPropertyChanged(ProcessPropertyChanged);
            selectedLine.RegisterOnPropertyChanging(ProcessPropertyChanging); if (IsSubscribed) selectedLine.SetNotificationChanges(IsSubscribed); selectedLine.RegisterOnPropertyChanged(ProcessPropertyChanged);

            // The remaining size, line, font, decimals and signature properties get plain changing
            // and changed pairs with no mode checks.
            rowHeight.RegisterOnPropertyChanging(ProcessPropertyChanging);
            rowHeight.RegisterOnPropertyChanged(ProcessPropertyChanged);
            _columnWidth.RegisterOnPropertyChanging(ProcessPropertyChanging);
            _columnWidth.RegisterOnPropertyChanged(ProcessPropertyChanged);
            showGridLines.RegisterOnPropertyChanging(ProcessPropertyChanging); showGridLines.RegisterOnPropertyChanged(ProcessPropertyChanged);
            _font.RegisterOnPropertyChanging(ProcessPropertyChanging); _font.RegisterOnPropertyChanged(ProcessPropertyChanged);
            numberOfDecimals.RegisterOnPropertyChanging(ProcessPropertyChanging); numberOfDecimals.RegisterOnPropertyChanged(ProcessPropertyChanged);

            esignConfig.RegisterOnPropertyChanging(ProcessPropertyChanging); esignConfig.RegisterOnPropertyChanged(ProcessPropertyChanged);
            
            // True tells the caller that every property was wired.
            return true;
        }

        /// <summary>
        /// Falls back to a new empty dictionary when there is no parent document, so the data
        /// source gets a collection, not null.
        /// </summary>
        private DictionaryOfScreenTags GetScreenTags()
        {
            if (ParentDocument != null) return ParentDocument.ScreenTags;
            return new DictionaryOfScreenTags();
        }

        public override void InitializeCacheFunctions()
         {
             base.InitializeCacheFunctions();
             // The preview refresh follows the base call, so it sees whatever the base
             // initialisation has set up.
             RefreshPreview();
         }

#region Object Standard Methods

public override void SetObjectInitValues()
{
 base.SetObjectInitValues();
 // Both cell selection and row selection are cleared; the null checks skip this when no grid
 // control exists.
 if (dataGrid != null) dataGrid.UnselectAllCells();
 if (dataGrid != null) dataGrid.UnselectAll();
 // The tag name is written and the z-order updated only when it differs from the initial value,
 // which avoids a needless update.
 if (CurrentTagName != dataSource.InitialValue)
 {
  CurrentTagName = dataSource.InitialValue;
  UpdateZIndex();
 }
 // Depth resets to 0 independently; if the tag name was "A" with initial value "B" and depth was
 // 3, both branches run and UpdateZIndex is called twice.
 if (DepthValue != 0)
 {
  DepthValue = 0;
  UpdateZIndex();
 }
}
#endregion
	}
}
