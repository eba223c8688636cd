/*
 * Subscribes the grid to, and unsubscribes it from, engine events for the tags behind its depth,
 * column, row and selected-value expressions and for the tag properties of each cell. Subscribe
 * covers the expressions and boundTag, and hands the cells to SubscribeItems, which on activation
 * runs later on the dispatcher. Each event is recorded in eventMap or, for extra cell events on a
 * property already stored, in extraCellEvents, so that deactivation can pass the same event
 * objects back. First, Before and Next move the depth view through ResetWithoutUpdateZIndex.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Collections.Generic;
using Kernel.Engine;
using Kernel.Logic;
using Kernel.Tag;
using ServiceCommonTypes.Tags;
using Graphics.Objects.Properties;

namespace Graphics.Objects
{
    public partial class GMatrixGrid : AbstractObjectWithItems, ICloneable, IEventHandler, INumberOfDecimals
    {
        /// <summary>
        /// Holds cell events whose property already had an entry in eventMap; it is emptied only by
        /// a deactivating SubscribeItems pass that gets past its early returns.
        /// </summary>
        private readonly List<KeyValuePair<ITagProperty, IEvent>> extraCellEvents = new List<KeyValuePair<ITagProperty, IEvent>>();

        /// <summary>
        /// Подписаться на изменения тегов
        /// </summary>
        public override void Subscribe(IEngine e, bool activate)
        {
            // Bundles the owner, engine and flag so the deferred dispatcher call can reach them
            // later.
            var relay = new EngineRelay();
            relay.owner = this;
            relay.engine = e;
            relay.updateFlag = activate;
            // Created on first use; expression, cell and base subscriptions all record their
            // events here, keyed by tag property.
            if (eventMap == null)
                eventMap = new Dictionary<ITagProperty, IEvent>();
            base.Subscribe(relay.engine, relay.updateFlag);

            // On activation each present expression is followed by a refresh: depth sizes for
            // depthIndex, cell selection for columnIndex, expressions from the selection for
            // rowIndex, and a scheduled selection refresh for selectedValue.
            if (depthIndex.LogicalExpr != null)
            {
                SubscribeExpr(relay.engine, depthIndex, relay.updateFlag);
                if (relay.updateFlag)
                    ApplyDepthTagSizes();
            }
            if (columnIndex.LogicalExpr != null)
            {
                SubscribeExpr(relay.engine, columnIndex, relay.updateFlag);
                if (relay.updateFlag)
                    SelectCellFromExpressions();
            }
            if (rowIndex.LogicalExpr != null)
            {
                SubscribeExpr(relay.engine, rowIndex, relay.updateFlag);
                if (relay.updateFlag)
                    UpdateExpressionsFromSelection();
            }
            if (selectedValue.LogicalExpr != null)
            {
                SubscribeExpr(relay.engine, selectedValue, relay.updateFlag);
                if (relay.updateFlag)
                    ScheduleSelectionRefresh();
            }

            // boundTag is only released here, on deactivation, and only when eventMap holds an
            // event for it.
            if (!relay.updateFlag && boundTag != null && eventMap.ContainsKey(boundTag))
            {
                boundTag.Subscribe(eventMap[boundTag], false, false);
                eventMap.Remove(boundTag);
            }

            // Activation queues the cell subscription on the dispatcher without waiting for it;
            // deactivation calls SubscribeItems directly with the same engine and false.
            if (relay.updateFlag)
                ((System.Windows.Threading.Dispatcher)DispatcherObject).BeginInvoke(new Action(relay.Execute));
            else
                SubscribeItems(relay.engine, relay.updateFlag);
        }

        /// <summary>
        /// Walks every cell of every grid row and subscribes or unsubscribes both the cell's own
        /// tag property and, when that tag is a TagKey, the property found for its name with 4.
        /// </summary>
        private void SubscribeItems(IEngine a, bool b)
        {
            if (disposed)
                return;
            if (dataGrid == null)
                return;

            foreach (var it in dataGrid.Items)
                foreach (var el in (it as CellHelper).List)
                {
                    // Only object arrays with a non-null third element carry a cell value; other
                    // elements are skipped.
                    if (!(el is object[] values) || values.Length <= 2 || values[2] == null)
                        continue;

                    var cell = (CellEvents.CellValue)values[2];
                    ITagProperty gp = cell.TagProperty;
                    var key = gp.Tag as TagKey;
                    if (key != null)
                    {
                        ITagProperty engProperty = ViewerTagManager.GetTagProperty(new TagKey(key.Name, 4), false);
                        if (engProperty != null)
                        {
                            if (b)
                            {
                                IEvent engEvent = a.CreateEvent(Kernel.Engine.EngEventType.Simple, TagEventType.Asynchronous);
                                // The element's hash code becomes the event Id, and the cell is
                                // passed as Info so the handler knows which cell changed.
                                engEvent.Id = el.GetHashCode();
                                engEvent.Info = cell;
                                engEvent.Handler = this;
                                engProperty.Subscribe(engEvent, b, false);
                                // If the property is already in eventMap, the first stored event
                                // is kept there and the one just created goes to extraCellEvents,
                                // so both are released on unsubscribe.
                                if (!eventMap.ContainsKey(engProperty))
                                    eventMap.Add(engProperty, engEvent);
                                else
                                    extraCellEvents.Add(new KeyValuePair<ITagProperty, IEvent>(engProperty, engEvent));
                            }
                            else if (eventMap.ContainsKey(engProperty))
                            {
                                // Unsubscribing passes back the stored event rather than a new
                                // one, then drops the entry.
                                engProperty.Subscribe(eventMap[engProperty], b, false);
                                eventMap.Remove(engProperty);
                            }
                        }
                    }

                    if (b)
                    {
                        IEvent ev = a.CreateEvent(Kernel.Engine.EngEventType.Simple, TagEventType.Asynchronous);
                        ev.Id = el.GetHashCode();
                        ev.Info = cell;
                        ev.Handler = this;
                        gp.Subscribe(ev, b, false);
                        if (!eventMap.ContainsKey(gp))
                            eventMap.Add(gp, ev);
                        else
                            extraCellEvents.Add(new KeyValuePair<ITagProperty, IEvent>(gp, ev));
                    }
                    else if (eventMap.ContainsKey(gp))
                    {
                        gp.Subscribe(eventMap[gp], b, false);
                        eventMap.Remove(gp);
                    }
                }

            // Events of further cells bound to an already stored property are released too.
            if (!b)
            {
                // Runs after the row walk so that extra events on shared properties are also
                // released.
                foreach (var pair in extraCellEvents)
                    pair.Key.Subscribe(pair.Value, false, false);
                extraCellEvents.Clear();
            }
        }

        /// <summary>
        /// Subscribes or unsubscribes every tag property named in the expression's source code,
        /// with b passed as Info.
        /// </summary>
        private void SubscribeExpr(IEngine a, GExpr b, bool c)
        {
            // Trim removes '@' only at both ends, so "@Tag1@" becomes "Tag1".
            foreach (var item in ViewerTagManager.GetTagsProperties(ViewerTagManager.GetTagValues(b.LogicalExpr.SourceCode.Trim('@'), "").ToList()))
            {
                if (c)
                {
                    //Привязать новый тег
                    IEvent ev = a.CreateEvent(Kernel.Engine.EngEventType.Simple, TagEventType.Asynchronous);
                    ev.Id = b.GetHashCode();
                    ev.Info = b;
                    ev.Handler = this;
                    item.Value.Subscribe(ev, c, false);
                    // Only the first event per property is stored; unlike cell events, a later
                    // event for the same property is not recorded anywhere.
                    if (!eventMap.ContainsKey(item.Value))
                        eventMap.Add(item.Value, ev);
                }
                else if (eventMap.ContainsKey(item.Value))
                {
                    //Отвязать старый тег
                    item.Value.Subscribe(eventMap[item.Value], c, false);
                    eventMap.Remove(item.Value);
                }
            }
        }

        public override string getIndex()
        {
            // Fixed identifier returned for every instance.
            return "matrix-grid";
        }

        public FrameworkElement GetPreviewObject()
        {
            // The Component getter runs and its result is discarded before dataGrid is returned.
            _ = Component;
            return dataGrid;
        }

        public void First()
        {
            ResetWithoutUpdateZIndex(0, true);
        }

        public void Before()
        {
            // Steps are passed unclamped; at depth 0 Before asks for -1 (UpdateButtons disables
            // the Before button there).
            ResetWithoutUpdateZIndex(DepthValue - 1, true);
        }

        public void Next()
        {
            // With DepthValue 3, Next requests depth 4.
            ResetWithoutUpdateZIndex(DepthValue + 1, true);
        }
    }
}
