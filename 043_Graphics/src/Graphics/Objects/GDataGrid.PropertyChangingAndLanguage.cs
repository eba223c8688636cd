/*
 * Routes change notifications from the data grid's setting objects into the graphic object's
 * change tracking, and keeps column headers in step with the language dictionary.
 * SetNotificationChange attaches ProcessPropertyChanged to each setting object; only when not at
 * runtime, not validating and not already subscribed does it also attach ProcessPropertyChanging.
 * That handler reports edits under DG-prefixed names or groups them into a compound step on the
 * parent GView. The language methods read and rewrite the headers in dataGridConfig.Columns.
 */
using Editors;
using Editors.PropertyObjects;
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Web;
using System.Windows;
using System.Windows.Controls;
using WPFHelpers;

namespace Graphics.Objects
{
    public partial class GDataGrid : AbstractGObjectWithoutAction, Kernel.Tag.IEventHandler
    {
        /// <summary>
        /// The two compound-step property names are checked first, whatever the sender. Other
        /// senders are matched by reference against each setting field, so a change from an
        /// unlisted object is ignored. For example, a change raised by cellHeight is reported as
        /// "DGCellHeight".
        /// </summary>
        protected override void ProcessPropertyChanging(object obj, PropertyChangingEventArgs e)
        {
            if (e.PropertyName == "BeginCompoundDo")
            {
                // Looks for the nearest GView ancestor of Component; if none is found, the
                // null-conditional call below does nothing and no compound step is opened.
                var view = WPFHelper.GetVisualParent<GView>(Component);
                view?.BeginCompoundDo();
            }
            else if (e.PropertyName == "EndCompoundDo")
            {
                var view = WPFHelper.GetVisualParent<GView>(Component);
                view?.EndCompoundDo();
            }
            else if (obj == dataGridConfig)
                SetChanging("DGConfig");
            else if (obj == headerFormat)
                SetChanging("DGHeaderFormat");
            else if (obj == cellFormat)
                SetChanging("DGCellFormat");
            else if (obj == headerTextAlignment)
                SetChanging("DGHeaderTextAlignment");
            else if (obj == cellTextAlignment)
                SetChanging("DGCellTextAlignment");
            else if (obj == textWrapping)
                SetChanging("DGTextWrapping");
            else if (obj == headerWrapping)
                SetChanging("DGHeaderWrapping");
            else if (obj == headerHeight)
                SetChanging("DGHeaderHeight");
            else if (obj == cellHeight)
                SetChanging("DGCellHeight");
            else if (obj == loadDataBackground)
                SetChanging("DGLoadDataInBackground");
        }

        /// <summary>
        /// Replaces each column header with its language value. When language support is off, the
        /// method returns before calling base, so the base update is skipped as well.
        /// </summary>
        public override void UpdateLanguageChanged()
        {
            if (!Kernel.Helpers.LanguageHelper.IsLanguageEnabled)
                return;
            foreach (var column in dataGridConfig.Columns)
            {
                var value = Kernel.Helpers.LanguageHelper.GetLanguageValue(column.Header);
                column.Header = value;
            }
            base.UpdateLanguageChanged();
        }

        /// <summary>
        /// Registers header texts with the language dictionary so UpdateLanguageChanged can later
        /// translate them.
        /// </summary>
        public override void UpdateLanguageExpression()
        {
            if (Kernel.Helpers.LanguageHelper.IsLanguageEnabled && dataGridConfig != null)
            {
                foreach (var column in dataGridConfig.Columns)
                {
                    // Empty headers and headers containing '#' or '@' are skipped. For example,
                    // "Price" is registered but "@Price" is not.
                    if (!string.IsNullOrEmpty(column.Header.ToString()) && !(column.Header.ToString().Contains('#')
                        || column.Header.ToString().Contains('@')))
                        Kernel.Helpers.LanguageHelper.UpdateLanguageDictionary(column.Header.ToString());
                }
            }
            // Base runs even when language support is off or dataGridConfig is null.
            base.UpdateLanguageExpression();
        }

        public override bool SetNotificationChange()
        {
            // Base runs before the validating check, so its own work happens even while the
            // application is being validated.
            base.SetNotificationChange();
            if (Kernel.Logic.LogicalCompiler.ValidatingApplication)
                return false;

            // dataGridConfig, headerFormat and cellFormat are dereferenced without a null check, so
            // they must be set before this runs. The other settings may be null.
            dataGridConfig.SetNotificationChanges(true);
            // The changed handlers are registered regardless of IsSubscribed or runtime mode; only
            // the changing handlers further down depend on those guards.
            dataGridConfig.RegisterOnPropertyChanged(new PropertyChangedEventHandler(ProcessPropertyChanged));
            // Gives the config a callback through which it can obtain screen tag bindings.
            dataGridConfig.RegisterGetScreenTag(GetScreenTagBindings);
            headerFormat.RegisterOnPropertyChanged(new PropertyChangedEventHandler(ProcessPropertyChanged));
            cellFormat.RegisterOnPropertyChanged(new PropertyChangedEventHandler(ProcessPropertyChanged));
            headerTextAlignment?.RegisterOnPropertyChanged(new PropertyChangedEventHandler(ProcessPropertyChanged));
            cellTextAlignment?.RegisterOnPropertyChanged(new PropertyChangedEventHandler(ProcessPropertyChanged));
            textWrapping?.RegisterOnPropertyChanged(new PropertyChangedEventHandler(ProcessPropertyChanged));
            headerWrapping?.RegisterOnPropertyChanged(new PropertyChangedEventHandler(ProcessPropertyChanged));
            headerHeight?.RegisterOnPropertyChanged(new PropertyChangedEventHandler(ProcessPropertyChanged));
            cellHeight?.RegisterOnPropertyChanged(new PropertyChangedEventHandler(ProcessPropertyChanged));
            loadDataBackground?.RegisterOnPropertyChanged(new PropertyChangedEventHandler(ProcessPropertyChanged));

            // From here on, the method only adds changing handlers. Each guard below returns early
            // and leaves edits unreported to ProcessPropertyChanging.
            if (this.IsSubscribed)
                return false;
            if (ConfigSuite.RuntimeConfiguration.Program.IsRuntime)
                return false;
            if (Kernel.Logic.LogicalCompiler.ValidatingApplication)
                return false;

            // These handlers feed ProcessPropertyChanging, which maps each sender to its
            // DG-prefixed setting name.
            dataGridConfig.RegisterOnPropertyChanging(new PropertyChangingEventHandler(ProcessPropertyChanging));
            headerFormat.RegisterOnPropertyChanging(new PropertyChangingEventHandler(ProcessPropertyChanging));
            cellFormat.RegisterOnPropertyChanging(new PropertyChangingEventHandler(ProcessPropertyChanging));
            headerTextAlignment?.RegisterOnPropertyChanging(new PropertyChangingEventHandler(ProcessPropertyChanging));
            cellTextAlignment?.RegisterOnPropertyChanging(new PropertyChangingEventHandler(ProcessPropertyChanging));
            textWrapping?.RegisterOnPropertyChanging(new PropertyChangingEventHandler(ProcessPropertyChanging));
            headerWrapping?.RegisterOnPropertyChanging(new PropertyChangingEventHandler(ProcessPropertyChanging));
            headerHeight?.RegisterOnPropertyChanging(new PropertyChangingEventHandler(ProcessPropertyChanging));
            cellHeight?.RegisterOnPropertyChanging(new PropertyChangingEventHandler(ProcessPropertyChanging));
            loadDataBackground?.RegisterOnPropertyChanging(new PropertyChangingEventHandler(ProcessPropertyChanging));
            // Every path through the method returns false, whatever was registered.
            return false;
        }

        /// <summary>
        /// Only the header format (headerFormat) and cell format supply font logic. The other
        /// settings add no logical units.
        /// </summary>
        public override void GetLogics(IList<Kernel.Logic.ILogicalUnit> units)
        {
            // Base units are added first, then the header format's units and then the cell
            // format's, in that order.
            base.GetLogics(units);
            headerFormat.GetLogics(units);
            cellFormat.GetLogics(units);
        }
    }
}
