/*
 * Part of the alarm viewer object: it decides whether an alarm's state matches one or more
 * requested state names, and it keeps the grid's size, grid lines and row background in step with
 * the object. It also supplies the default size and the scripting wrapper. The selected-grid-index
 * expression shares the object's container lifecycle: LoadContainer attaches it and CleanContainer
 * detaches it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

using ConfigSuite.AttributeHelper;
using Graphics.Objects.Properties;
using Graphics.Objects.ViewModel;
using Kernel;
using Kernel.Alarm;
using Kernel.Tag;
using Graphics.Objects.ScriptObjects;
using WPFHelpers.Controls;

using System.Windows.Controls.Primitives;
using AlarmViewers;

namespace Graphics.Objects
{
    /// <summary>
    /// Class represents an alarm.
    /// </summary>
    public partial class GAlarm : AbstractGObjectWithoutAction, ICloneable, IEventHandler
    {
        /// <summary>
        /// Returns true at the first requested name the alarm's state satisfies. For example, a
        /// request of "Active" is lowercased to "active" and matches ActiveUnack, while a request
        /// of {"acked", "active"} against ReturnedUnack returns false.
        /// </summary>
        private Boolean MatchesAlarmState(VMAlarm alarm, Object stateObject)
        {
            if (alarm == null)
                return false;
            if (stateObject == null)
                return false;
            // A single value is wrapped in a one-item list, so the same loop handles both a lone
            // state and a list of states.
            IList<Object> states = stateObject as IList<Object>;
            if (states == null)
                states = new List<Object> { stateObject };
            foreach(Object st in states)
            {
                EnumAlarmState state = alarm.AlarmStateEnum;
                // Null entries are skipped instead of failing on ToString.
                if (st == null)
                    continue;
                // Lowercasing makes the comparison case-insensitive. Names other than acked,
                // active and normalized never match.
                String sstate = st.ToString().ToLower();
                // ActiveAck counts as both acknowledged and active, and ReturnedAck counts as both
                // acknowledged and normalized, so one alarm can satisfy several requested states.
                if (sstate == "acked")
                {
                    if (state == EnumAlarmState.ReturnedAck)
                        return true;
                    if (state == EnumAlarmState.ActiveAck)
                        return true;
                }
                if (sstate == "active")
                {
                    if (state == EnumAlarmState.ActiveUnack)
                        return true;
                    if (state == EnumAlarmState.ActiveAck)
                        return true;
                }
                if (sstate == "normalized")
                {
                    if (state == EnumAlarmState.ReturnedAck)
                        return true;
                    if (state == EnumAlarmState.ReturnedUnack)
                        return true;
                }
            }
            // Reached when no entry matched, which includes an empty list.
            return false;
        }

        /// <summary>
        /// Updates both the stored size and the grid, so the saved dimensions and the rendered
        /// control stay equal.
        /// </summary>
        public void Resize(int width, int height)
        {
            Size._Width = width;
            Size._Height = height;
            alarmGrid.Width = width;
            alarmGrid.Height = height;
        }

        /// <summary>
        /// Its Container is set in LoadContainer and cleared in CleanContainer.
        /// </summary>
        [AttributeTooltip("PropertyGrid_Config_SelectedGridIndex")]
        [AttributeCategory("Category_Configuration")]
        [AttributeDescription("Description_SelectedGridIndex")]
        [OrderCategory(2)]
        [AttributeDisplayName("DisplayName_SelectedGridIndex")]
        public GExpr SelectedGridIndex
        {
            get
            {
                return selectedGridIndex;
            }
            set
            {
                selectedGridIndex = value;
            }
        }

        public void Sort()
        {
        }

        public void SetLineStyle(DataGridGridLinesVisibility oDataGridGridLinesVisibility)
        {
            alarmGrid.GridLinesVisibility = oDataGridGridLinesVisibility;
        }

        void ApplyColumnStyle(DataGridColumn column, GAlarmPropItem item)
        {
            // A new style is built on every call and replaces any header style the column already
            // had, so only the alignment from the item survives.
            var myHeaderStyle = new System.Windows.Style();
            myHeaderStyle.Setters.Add(new System.Windows.Setter(Control.HorizontalContentAlignmentProperty, item.HorizontalAlign));
            column.HeaderStyle = myHeaderStyle;
        }

        public void SetLineBackgroundColor(Brush oBrush)
        {
            alarmGrid.RowBackground = oBrush;
        }

        /// <summary>
        /// Default size of current object.
        /// </summary>
        public override Size getDefaultSize()
        {
            return new Size(250, 250);
        }

        /// <summary>
        /// Type of scriptwrapper.
        /// </summary>
        public override Type getScriptWrapper()
        {
            return typeof(IGAlarmViewer);
        }

        /// <summary>
        /// Wrapper object for scripting.
        /// </summary>
        public override ScriptObjects.IAbstractGObject getScriptWrapperObject()
        {
            // Each call creates a new wrapper around this object.
            return new AlarmViewer(this);
        }

        public override void LoadContainer()
        {
            // On the thread named SaveHTMLThread, loading is skipped entirely, so the
            // selected-grid-index expression gets no container there.
            if (System.Threading.Thread.CurrentThread.Name == "SaveHTMLThread")
                return;
            base.LoadContainer();
            selectedGridIndex.Container = this;
        }

        public override void CleanContainer()
        {
            // The base cleanup runs first, and then the expression is detached from this object.
            base.CleanContainer();
            selectedGridIndex.Container = null;
        }

    }
}
