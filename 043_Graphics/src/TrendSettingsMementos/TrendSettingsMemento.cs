/*
 * Undo/redo record for which controls and columns a trend shows, saved as 26 boolean flags. A
 * constructor records the flags together with the list index and optional grouping child name.
 * Restore resolves the target the same way the brush mementos do and reads its current flags into
 * a new memento. It then writes the stored flags back, so calling Restore on the result reverts
 * the change. Both constructors take the flags positionally, so the order in which arguments are
 * passed at capture must match the parameter order.
 */
using System.Collections.Generic;
using Graphics.Mementos;
using Graphics.Objects;
using Graphics.Objects.Properties;

namespace TrendSettingsMementos
{
    class TrendSettingsMemento : GraphicsMemento
    {
        /// <summary>
        /// Index into the graphics list given to Restore.
        /// </summary>
        int ObjectIndex;
        /// <summary>
        /// Null or empty means no child lookup; set only by the second constructor.
        /// </summary>
        string ObjectName;
        /// <summary>
        /// Each m_ field is the saved state of the matching Show property of GTrendShownSettings;
        /// m_Legend pairs with ShowShowLegend.
        /// </summary>
        bool m_Play;
        bool m_Pause;
        bool m_AddPen;
        bool m_SingleMultiScale;
        bool m_AdjustScale;
        bool m_PensDatagrid;
        bool m_ZoomPositive;
        bool m_ZoomNegative;
        bool m_CursorColor;
        bool m_Tag;
        bool m_Description;
        bool m_Sample;
        bool m_LineStyle;
        bool m_Thickness;
        bool m_PenColor;
        bool m_Interpolated;
        bool m_Min;
        bool m_CursorValue;
        bool m_Max;
        bool m_Reset;
        bool m_Marker;
        bool m_Legend;
        bool m_Hide;
        bool m_SPC;
        bool m_Remove;
        bool m_TagValue;


        /// <summary>
        /// Used when the target sits directly in the list, so ObjectName stays null.
        /// </summary>
        public TrendSettingsMemento(int ObjectIndex,
            bool m_Play,
            bool m_Pause,
            bool m_AddPen,
            bool m_SingleMultiScale,
            bool m_AdjustScale,
            bool m_PensDatagrid,
            bool m_ZoomPositive,
            bool m_ZoomNegative,
            bool m_CursorColor,
            bool m_Tag,
            bool m_Description,
            bool m_Sample,
            bool m_LineStyle,
            bool m_Thickness,
            bool m_PenColor,
            bool m_Interpolated,
            bool m_Min,
            bool m_CursorValue,
            bool m_Max,
            bool m_Reset,
            bool m_Marker,
            bool m_Legend,
            bool m_Hide,
            bool m_SPC,
            bool m_Remove,
            bool m_TagValue)
        {
            this.ObjectIndex = ObjectIndex;
            this.m_Play = m_Play;
            this.m_Pause = m_Pause;
            this.m_AddPen = m_AddPen;
            this.m_SingleMultiScale = m_SingleMultiScale;
            this.m_AdjustScale = m_AdjustScale;
            this.m_PensDatagrid = m_PensDatagrid;
            this.m_ZoomPositive = m_ZoomPositive;
            this.m_ZoomNegative = m_ZoomNegative;
            this.m_CursorColor = m_CursorColor;
            this.m_Tag = m_Tag;
            this.m_Description = m_Description;
            this.m_Sample = m_Sample;
            this.m_LineStyle = m_LineStyle;
            this.m_Thickness = m_Thickness;
            this.m_PenColor = m_PenColor;
            this.m_Interpolated = m_Interpolated;
            this.m_Min = m_Min;
            this.m_CursorValue = m_CursorValue;
            this.m_Max = m_Max;
            this.m_Reset = m_Reset;
            this.m_Marker = m_Marker;
            this.m_Legend = m_Legend;
            this.m_Hide = m_Hide;
            this.m_SPC = m_SPC;
            this.m_Remove = m_Remove;
            this.m_TagValue = m_TagValue;
        }

        /// <summary>
        /// Used when the target is a named child inside a grouping at ObjectIndex; it is identical
        /// to the other constructor except that it also stores the name.
        /// </summary>
        public TrendSettingsMemento(int ObjectIndex, string ObjectName,
            bool m_Play,
            bool m_Pause,
            bool m_AddPen,
            bool m_SingleMultiScale,
            bool m_AdjustScale,
            bool m_PensDatagrid,
            bool m_ZoomPositive,
            bool m_ZoomNegative,
            bool m_CursorColor,
            bool m_Tag,
            bool m_Description,
            bool m_Sample,
            bool m_LineStyle,
            bool m_Thickness,
            bool m_PenColor,
            bool m_Interpolated,
            bool m_Min,
            bool m_CursorValue,
            bool m_Max,
            bool m_Reset,
            bool m_Marker,
            bool m_Legend,
            bool m_Hide,
            bool m_SPC,
            bool m_Remove,
            bool m_TagValue)
        {
            this.ObjectIndex = ObjectIndex;
            this.ObjectName = ObjectName;
            this.m_Play = m_Play;
            this.m_Pause = m_Pause;
            this.m_AddPen = m_AddPen;
            this.m_SingleMultiScale = m_SingleMultiScale;
            this.m_AdjustScale = m_AdjustScale;
            this.m_PensDatagrid = m_PensDatagrid;
            this.m_ZoomPositive = m_ZoomPositive;
            this.m_ZoomNegative = m_ZoomNegative;
            this.m_CursorColor = m_CursorColor;
            this.m_Tag = m_Tag;
            this.m_Description = m_Description;
            this.m_Sample = m_Sample;
            this.m_LineStyle = m_LineStyle;
            this.m_Thickness = m_Thickness;
            this.m_PenColor = m_PenColor;
            this.m_Interpolated = m_Interpolated;
            this.m_Min = m_Min;
            this.m_CursorValue = m_CursorValue;
            this.m_Max = m_Max;
            this.m_Reset = m_Reset;
            this.m_Marker = m_Marker;
            this.m_Legend = m_Legend;
            this.m_Hide = m_Hide;
            this.m_SPC = m_SPC;
            this.m_Remove = m_Remove;
            this.m_TagValue = m_TagValue;
        }
        /// <summary>
        /// Returns the inverse memento before applying the stored flags. A bad index throws from
        /// the list indexer before anything changes.
        /// </summary>
        public override Memento.IMemento<List<object>> Restore(List<object> graphics)
        {
            IGraphicObject wantedObj = graphics[ObjectIndex] as IGraphicObject;

            // For example, with index 2 holding a grouping and the name "Pens", the child named
            // "Pens" becomes the target. Without a name, graphics[2] is used as it is, even if it
            // is a grouping.
            if (wantedObj is GGrouping && (!string.IsNullOrEmpty(this.ObjectName)))
            {
                GGrouping grouping = wantedObj as GGrouping;
                wantedObj = grouping.FindChildByName(this.ObjectName);
            }

            GTrendShownSettings wanted;

            // A target that is neither trend kind, or is null, gets a new settings object not
            // attached to the list. The writes below then have no effect on any graphic.
            GTrend trend = wantedObj as GTrend;
            if (trend != null)
                wanted = trend.TrendShownSettings;
            else
            {
                GTrendScottPlot scottPlotTrend = wantedObj as GTrendScottPlot;
                if (scottPlotTrend != null)
                    wanted = scottPlotTrend.TrendShownSettings;
                else
                    wanted = new GTrendShownSettings();
            }
            // The new memento must be built before any flag is overwritten, otherwise it would
            // record the restored values and undo and redo would stop alternating.
            TrendSettingsMemento memento;
            // Keeps the name form of the record, so the inverse resolves to the same grouping
            // child.
            if (string.IsNullOrEmpty(this.ObjectName))
            {
                // Every argument is a bool, so swapping two positions would compile and silently
                // exchange those two settings. The order here follows the constructor parameters
                // exactly.
                memento = new TrendSettingsMemento(ObjectIndex,
                wanted.ShowPlay.Value,
                wanted.ShowPause.Value,
                wanted.ShowAddPen.Value,
                wanted.ShowSingleMultiScale.Value,
                wanted.ShowAdjustScale.Value,
                wanted.ShowPensDatagrid.Value,
                wanted.ShowZoomPositive.Value,
                wanted.ShowZoomNegative.Value,
                wanted.ShowCursorColor.Value,
                wanted.ShowTag.Value,
                wanted.ShowDescription.Value,
                wanted.ShowSample.Value,
                wanted.ShowLineStyle.Value,
                wanted.ShowThickness.Value,
                wanted.ShowPenColor.Value,
                wanted.ShowInterpolated.Value,
                wanted.ShowMin.Value,
                wanted.ShowCursorValue.Value,
                wanted.ShowMax.Value,
                wanted.ShowReset.Value,
                wanted.ShowMarker.Value,
                wanted.ShowShowLegend.Value,
                wanted.ShowHide.Value,
                wanted.ShowSPC.Value,
                wanted.ShowRemove.Value,
                wanted.ShowTagValue.Value);
            }
            else
            {
                // Same capture as above, with the child name passed on unchanged.
                memento = new TrendSettingsMemento(ObjectIndex, ObjectName,
                wanted.ShowPlay.Value,
                wanted.ShowPause.Value,
                wanted.ShowAddPen.Value,
                wanted.ShowSingleMultiScale.Value,
                wanted.ShowAdjustScale.Value,
                wanted.ShowPensDatagrid.Value,
                wanted.ShowZoomPositive.Value,
                wanted.ShowZoomNegative.Value,
                wanted.ShowCursorColor.Value,
                wanted.ShowTag.Value,
                wanted.ShowDescription.Value,
                wanted.ShowSample.Value,
                wanted.ShowLineStyle.Value,
                wanted.ShowThickness.Value,
                wanted.ShowPenColor.Value,
                wanted.ShowInterpolated.Value,
                wanted.ShowMin.Value,
                wanted.ShowCursorValue.Value,
                wanted.ShowMax.Value,
                wanted.ShowReset.Value,
                wanted.ShowMarker.Value,
                wanted.ShowShowLegend.Value,
                wanted.ShowHide.Value,
                wanted.ShowSPC.Value,
                wanted.ShowRemove.Value,
                wanted.ShowTagValue.Value);
            }

            // The flag is true only while the 26 stored values are written back.
            wanted.InUndoRedo = true;
            wanted.ShowPlay.Value = this.m_Play;
            wanted.ShowPause.Value = this.m_Pause;
            wanted.ShowAddPen.Value = this.m_AddPen;
            wanted.ShowSingleMultiScale.Value = this.m_SingleMultiScale;
            wanted.ShowAdjustScale.Value = this.m_AdjustScale;
            wanted.ShowPensDatagrid.Value = this.m_PensDatagrid;
            wanted.ShowZoomPositive.Value = this.m_ZoomPositive;
            wanted.ShowZoomNegative.Value = this.m_ZoomNegative;
            wanted.ShowCursorColor.Value = this.m_CursorColor;
            wanted.ShowTag.Value = this.m_Tag;
            wanted.ShowDescription.Value = this.m_Description;
            wanted.ShowSample.Value = this.m_Sample;
            wanted.ShowLineStyle.Value = this.m_LineStyle;
            wanted.ShowThickness.Value = this.m_Thickness;
            wanted.ShowPenColor.Value = this.m_PenColor;
            wanted.ShowInterpolated.Value = this.m_Interpolated;
            wanted.ShowMin.Value = this.m_Min;
            wanted.ShowCursorValue.Value = this.m_CursorValue;
            // TagValue is written here rather than last as in the capture. Each Show property is
            // assigned from its own field, so only this write sequence differs, not the resulting
            // values.
            wanted.ShowTagValue.Value = this.m_TagValue;
            wanted.ShowMax.Value = this.m_Max;
            wanted.ShowReset.Value = this.m_Reset;
            wanted.ShowMarker.Value = this.m_Marker;
            // The saved legend flag goes back to ShowShowLegend, the property it was read from.
            wanted.ShowShowLegend.Value = this.m_Legend;
            wanted.ShowHide.Value = this.m_Hide;
            wanted.ShowSPC.Value = this.m_SPC;
            wanted.ShowRemove.Value = this.m_Remove;
            wanted.InUndoRedo = false;

            // Calling Restore on this memento writes back the flags that were in place before this
            // call.
            return memento;
        }
    }
}
