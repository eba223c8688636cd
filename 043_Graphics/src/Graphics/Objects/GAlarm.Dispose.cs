/*
 * Tears down a GAlarm using the standard dispose pattern. With disposing true, it first detaches
 * this object's changed, changing and expression handlers from its configuration, brushes and
 * other property objects, then disposes those objects and clears their fields. It also cancels the
 * poll and refresh sources and releases alarm events, grid handlers, tag event entries, criteria,
 * the subscription and the alarm service connection. base.Dispose runs whether or not disposing is
 * true. The disposed flag makes every later call do nothing.
 */
using Kernel.Tag;
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Input;

namespace Graphics.Objects
{
    public partial class GAlarm : AbstractGObjectWithoutAction, ICloneable, IEventHandler
    {
        protected override void Dispose(bool disposing)
        {
            // Guard so that a second Dispose call, whether from user code or the finalizer path,
            // skips all cleanup and the base call.
            if (!disposed)
            {
                // With disposing false, only base.Dispose and the flag updates below run, and none
                // of the managed fields are touched.
                if (disposing)
                {
                    // isDisposing stays true through the whole cleanup and through base.Dispose,
                    // and is reset just before disposed is set. Code reached during teardown can
                    // therefore tell a dispose in progress from normal operation.
                    isDisposing = true;

                    // The configuration's handlers are removed before it is disposed. Any
                    // collection, property or screen-tag callback it raises while being disposed
                    // then no longer reaches this instance.
                    if (alarmConfiguration != null)
                    {
                        alarmConfiguration.GridConfig.ColumnsFields.UnregisterOnCollectionChanged(OnAlarmsCollectionChanged);
                        alarmConfiguration.TagConfig.UnregisterOnGetScreenTag(GetParentScreenTags);
                        alarmConfiguration.UnregisterOnPropertyChanged(ProcessPropertyChanged);
                        alarmConfiguration.UnregisterOnPropertyChanging(ProcessPropertyChanging);
                        alarmConfiguration.Dispose();
                        alarmConfiguration = null;
                    }

                    // Both sources are only cancelled here; they are neither disposed nor cleared,
                    // so the fields still hold them afterwards.
                    if (pollSource != null)
                    {
                        pollSource.Cancel();
                    }

                    if (refreshSource != null)
                    {
                        refreshSource.Cancel();
                    }

                    // All ten brush blocks from here on follow one order. Unregister both
                    // handlers, dispose the brush's Expression and set it to null, then dispose
                    // the brush and clear the field. A brush without an Expression skips only the
                    // middle step.
                    if (backgroundBrush != null)
                    {
                        backgroundBrush.UnregisterOnPropertyChanged(ProcessPropertyChanged);
                        backgroundBrush.UnregisterOnPropertyChanging(ProcessPropertyChanging);
                        if (backgroundBrush.Expression != null)
                        {
                            backgroundBrush.Expression.Dispose();
                            backgroundBrush.Expression = null;
                        }
                        backgroundBrush.Dispose();
                        backgroundBrush = null;
                    }

                    // Same sequence as the background brush, applied to the header background
                    // brush.
                    if (headerBackgroundBrush != null)
                    {
                        headerBackgroundBrush.UnregisterOnPropertyChanged(ProcessPropertyChanged);
                        headerBackgroundBrush.UnregisterOnPropertyChanging(ProcessPropertyChanging);
                        if (headerBackgroundBrush.Expression != null)
                        {
                            headerBackgroundBrush.Expression.Dispose();
                            headerBackgroundBrush.Expression = null;
                        }
                        headerBackgroundBrush.Dispose();
                        headerBackgroundBrush = null;
                    }

                    if (headerForegroundBrush != null)
                    {
                        headerForegroundBrush.UnregisterOnPropertyChanged(ProcessPropertyChanged);
                        headerForegroundBrush.UnregisterOnPropertyChanging(ProcessPropertyChanging);
                        if (headerForegroundBrush.Expression != null)
                        {
                            headerForegroundBrush.Expression.Dispose();
                            headerForegroundBrush.Expression = null;
                        }
                        headerForegroundBrush.Dispose();
                        headerForegroundBrush = null;
                    }

                    if (foregroundBrush != null)
                    {
                        foregroundBrush.UnregisterOnPropertyChanged(ProcessPropertyChanged);
                        foregroundBrush.UnregisterOnPropertyChanging(ProcessPropertyChanging);
                        if (foregroundBrush.Expression != null)
                        {
                            foregroundBrush.Expression.Dispose();
                            foregroundBrush.Expression = null;
                        }
                        foregroundBrush.Dispose();
                        foregroundBrush = null;
                    }

                    // Same sequence for the alternated and selected line-style brushes.
                    if (alternatedLineStyleBrush != null)
                    {
                        alternatedLineStyleBrush.UnregisterOnPropertyChanged(ProcessPropertyChanged);
                        alternatedLineStyleBrush.UnregisterOnPropertyChanging(ProcessPropertyChanging);
                        if (alternatedLineStyleBrush.Expression != null)
                        {
                            alternatedLineStyleBrush.Expression.Dispose();
                            alternatedLineStyleBrush.Expression = null;
                        }
                        alternatedLineStyleBrush.Dispose();
                        alternatedLineStyleBrush = null;
                    }

                    if (selectedLineStyleBrush != null)
                    {
                        selectedLineStyleBrush.UnregisterOnPropertyChanged(ProcessPropertyChanged);
                        selectedLineStyleBrush.UnregisterOnPropertyChanging(ProcessPropertyChanging);
                        if (selectedLineStyleBrush.Expression != null)
                        {
                            selectedLineStyleBrush.Expression.Dispose();
                            selectedLineStyleBrush.Expression = null;
                        }
                        selectedLineStyleBrush.Dispose();
                        selectedLineStyleBrush = null;
                    }

                    // Same sequence for the event brush and the three state brushes that follow.
                    if (eventBrush != null)
                    {
                        eventBrush.UnregisterOnPropertyChanged(ProcessPropertyChanged);
                        eventBrush.UnregisterOnPropertyChanging(ProcessPropertyChanging);
                        if (eventBrush.Expression != null)
                        {
                            eventBrush.Expression.Dispose();
                            eventBrush.Expression = null;
                        }
                        eventBrush.Dispose();
                        eventBrush = null;
                    }

                    if (activeAckBrush != null)
                    {
                        activeAckBrush.UnregisterOnPropertyChanged(ProcessPropertyChanged);
                        activeAckBrush.UnregisterOnPropertyChanging(ProcessPropertyChanging);
                        if (activeAckBrush.Expression != null)
                        {
                            activeAckBrush.Expression.Dispose();
                            activeAckBrush.Expression = null;
                        }
                        activeAckBrush.Dispose();
                        activeAckBrush = null;
                    }

                    if (activeUnackBrush != null)
                    {
                        activeUnackBrush.UnregisterOnPropertyChanged(ProcessPropertyChanged);
                        activeUnackBrush.UnregisterOnPropertyChanging(ProcessPropertyChanging);
                        if (activeUnackBrush.Expression != null)
                        {
                            activeUnackBrush.Expression.Dispose();
                            activeUnackBrush.Expression = null;
                        }
                        activeUnackBrush.Dispose();
                        activeUnackBrush = null;
                    }

                    if (returnedUnackBrush != null)
                    {
                        returnedUnackBrush.UnregisterOnPropertyChanged(ProcessPropertyChanged);
                        returnedUnackBrush.UnregisterOnPropertyChanging(ProcessPropertyChanging);
                        if (returnedUnackBrush.Expression != null)
                        {
                            returnedUnackBrush.Expression.Dispose();
                            returnedUnackBrush.Expression = null;
                        }
                        returnedUnackBrush.Dispose();
                        returnedUnackBrush = null;
                    }

                    // Unlike the brushes, this property also has an accept-expression handler,
                    // AcceptExpression. All three handlers are detached before it is disposed.
                    if (selectedGridIndex != null)
                    {
                        selectedGridIndex.UnregisterOnPropertyChanged(ProcessPropertyChanged);
                        selectedGridIndex.UnregisterOnPropertyChanging(ProcessPropertyChanging);
                        selectedGridIndex.UnregisterOnAcceptExpressionValueEvent(AcceptExpression);
                        selectedGridIndex.Dispose();
                        selectedGridIndex = null;
                    }

                    // The grid-lines, font, esign and order-combo properties have no Expression
                    // step. Each one just has its two handlers detached, is disposed, and is
                    // cleared.
                    if (ShowGridLines2 != null)
                    {
                        ShowGridLines2.UnregisterOnPropertyChanged(ProcessPropertyChanged);
                        ShowGridLines2.UnregisterOnPropertyChanging(ProcessPropertyChanging);
                        ShowGridLines2.Dispose();
                        ShowGridLines2 = null;
                    }

                    if (fontProp != null)
                    {
                        fontProp.UnregisterOnPropertyChanged(ProcessPropertyChanged);
                        fontProp.UnregisterOnPropertyChanging(ProcessPropertyChanging);
                        fontProp.Dispose();
                        fontProp = null;
                    }

                    // The view is only released; nothing is unregistered from it or disposed.
                    if (collectionView != null)
                    {
                        collectionView = null;
                    }

                    if (esignConfig != null)
                    {
                        esignConfig.UnregisterOnPropertyChanged(ProcessPropertyChanged);
                        esignConfig.UnregisterOnPropertyChanging(ProcessPropertyChanging);
                        esignConfig.Dispose();
                        esignConfig = null;
                    }

                    if (orderCombo != null)
                    {
                        orderCombo.UnregisterOnPropertyChanged(ProcessPropertyChanged);
                        orderCombo.UnregisterOnPropertyChanging(ProcessPropertyChanging);
                        orderCombo.Dispose();
                        orderCombo = null;
                    }

                    // Entries are disposed only if they implement IDisposable; others are simply
                    // dropped by Clear. With an empty list the loop does nothing, and the list is
                    // still cleared and nulled.
                    if (alarmEvents != null)
                    {
                        for (int i = 0; i < alarmEvents.Count; i++)
                        {
                            if (alarmEvents[i] is IDisposable disposable)
                                disposable.Dispose();
                        }
                        alarmEvents.Clear();
                        alarmEvents = null;
                    }

                    if (alarmGrid != null)
                    {
                        // Each handler is removed with a new delegate instance. Delegate removal
                        // matches on target and method, so this still detaches the handlers that
                        // were attached the same way. The grid itself is not disposed, only
                        // released.
                        alarmGrid.SelectionChanged -= new SelectionChangedEventHandler(OnGridSelectionChanged);
                        alarmGrid.MouseDoubleClick -= new MouseButtonEventHandler(HandleRowClick);
                        alarmGrid.MouseDown -= new MouseButtonEventHandler(OnGridBackgroundClick);
                        alarmGrid = null;
                    }

                    if (tagEventMap != null)
                    {
                        // Subscribe is called with both flags false for every entry whose key and
                        // value are both non-null. Entries with either part null are skipped, and
                        // the whole map is then cleared and dropped.
                        foreach (KeyValuePair<ITagProperty, IEvent> pair in tagEventMap)
                        {
                            if (pair.Key != null && pair.Value != null)
                                pair.Key.Subscribe(pair.Value, false, false);
                        }
                        tagEventMap.Clear();
                        tagEventMap = null;
                    }

                    if (Criteria != null)
                    {
                        // Clearing before nulling empties the collection itself, so any other
                        // holder of the same Criteria reference also sees it empty.
                        Criteria.Clear();
                        Criteria = null;
                    }

                    if (alarmSubscription != null)
                    {
                        alarmSubscription.Dispose();
                        alarmSubscription = null;
                    }

                    // DisconnectAlarmService is only called when a service is present. This block
                    // does not clear the alarmService field itself.
                    if (alarmService != null)
                    {
                        DisconnectAlarmService();
                    }

                    if (LastAlarmTime != null)
                    {
                        LastAlarmTime = null;
                    }

                    // Cleared without a null check, since assigning null is harmless whether or
                    // not a queue exists.
                    alarmQueue = null;
                }
                // The base class gets its own Dispose(disposing) call on both the disposing and
                // finalizer paths, after this class's fields have been released.
                base.Dispose(disposing);
                isDisposing = false;
                disposed = true;
            }
        }
    }
}
