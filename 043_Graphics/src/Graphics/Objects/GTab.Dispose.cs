/*
 * Tears down a GTab's resources in its Dispose override. Each owned property object is detached
 * from the ProcessPropertyChanged and ProcessPropertyChanging handlers (and from its Expression,
 * where there is one), then disposed and nulled, so later notifications cannot reach a torn-down
 * tab. The WPF tab control is handled last: the runtime views inside its tab items are disposed,
 * then the selection handler is removed, with a dispatcher-queued removal if that step throws. The
 * base class is disposed afterwards and the disposed flag is set, which turns later calls into
 * no-ops.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using ConfigSuite;
using WPFHelpers;

namespace Graphics.Objects
{
  public partial class GTab : AbstractGObjectWithoutAction, ICloneable
  {
    #region methods

    /// <summary>
    ///   Release used resources.
    /// </summary>
    /// <param name="disposing"></param>
    protected override void Dispose(Boolean disposing)
    {
      // The flag is set only at the very end, so a second call returns here before it can touch
      // fields that were already nulled.
      if (disposed)
      {
        return;
      }
      // With disposing false, none of the managed fields below are touched; only base.Dispose runs
      // and the flag is set.
      if (disposing)
      {
        if (foregroundBrush != null)
        {
          foregroundBrush.UnregisterOnPropertyChanged(ProcessPropertyChanged);
          foregroundBrush.UnregisterOnPropertyChanging(ProcessPropertyChanging);
          // The brush's Expression is a separate notifier, so both handlers are removed from it as
          // well before the brush itself is disposed.
          if (foregroundBrush.Expression != null)
          {
            foregroundBrush.Expression.UnregisterOnPropertyChanged(ProcessPropertyChanged);
            foregroundBrush.Expression.UnregisterOnPropertyChanging(ProcessPropertyChanging);
          }
          foregroundBrush.Dispose();
          foregroundBrush = null;
        }

        if (backgroundBrush != null)
        {
          backgroundBrush.UnregisterOnPropertyChanged(ProcessPropertyChanged);
          backgroundBrush.UnregisterOnPropertyChanging(ProcessPropertyChanging);
          if (backgroundBrush.Expression != null)
          {
            backgroundBrush.Expression.UnregisterOnPropertyChanged(ProcessPropertyChanged);
            backgroundBrush.Expression.UnregisterOnPropertyChanging(ProcessPropertyChanging);
          }
          backgroundBrush.Dispose();
          backgroundBrush = null;
        }

        if (backgroundHeaderBrush != null)
        {
          backgroundHeaderBrush.UnregisterOnPropertyChanged(ProcessPropertyChanged);
          backgroundHeaderBrush.UnregisterOnPropertyChanging(ProcessPropertyChanging);
          if (backgroundHeaderBrush.Expression != null)
          {
            backgroundHeaderBrush.Expression.UnregisterOnPropertyChanged(ProcessPropertyChanged);
            backgroundHeaderBrush.Expression.UnregisterOnPropertyChanging(ProcessPropertyChanging);
          }
          backgroundHeaderBrush.Dispose();
          backgroundHeaderBrush = null;
        }

        if (config != null)
        {
          // Collection changes on ColumnsFields drive OnTabsChanged, so that subscription is
          // removed before config is disposed and nulled.
          if (config.ColumnsFields != null)
          {
            config.ColumnsFields.UnregisterOnCollectionChanged(OnTabsChanged);
          }
          config.UnregisterOnPropertyChanged(ProcessPropertyChanged);
          config.UnregisterOnPropertyChanging(ProcessPropertyChanging);
          config.Dispose();
          config = null;
        }

        if (orientationCombo != null)
        {
          orientationCombo.UnregisterOnPropertyChanged(ProcessPropertyChanged);
          orientationCombo.UnregisterOnPropertyChanging(ProcessPropertyChanging);
          orientationCombo.Dispose();
          orientationCombo = null;
        }

        // The two scroll flags are unregistered and nulled but, unlike the other property objects
        // here, not disposed.
        if (m_bHorizontalScroll != null)
        {
          m_bHorizontalScroll.UnregisterOnPropertyChanged(ProcessPropertyChanged);
          m_bHorizontalScroll.UnregisterOnPropertyChanging(ProcessPropertyChanging);
          m_bHorizontalScroll = null;
        }

        if (m_bVerticalScroll != null)
        {
          m_bVerticalScroll.UnregisterOnPropertyChanged(ProcessPropertyChanged);
          m_bVerticalScroll.UnregisterOnPropertyChanging(ProcessPropertyChanging);
          m_bVerticalScroll = null;
        }

        if (buttonCornerRadius != null)
        {
          buttonCornerRadius.UnregisterOnPropertyChanged(ProcessPropertyChanged);
          buttonCornerRadius.UnregisterOnPropertyChanging(ProcessPropertyChanging);
          buttonCornerRadius.Dispose();
          buttonCornerRadius = null;
        }

        if (spacing != null)
        {
          spacing.UnregisterOnPropertyChanged(ProcessPropertyChanged);
          spacing.UnregisterOnPropertyChanging(ProcessPropertyChanging);
          spacing.Dispose();
          spacing = null;
        }

        if (formatFont != null)
        {
          formatFont.UnregisterOnPropertyChanged(ProcessPropertyChanged);
          formatFont.UnregisterOnPropertyChanging(ProcessPropertyChanging);
          formatFont.Dispose();
          formatFont = null;
        }

        if (documentNames != null)
        {
          documentNames.Clear();
          documentNames = null;
        }

        if (cache != null)
        {
          // Notifications are switched off first, so the cache does not report changes while its
          // handlers are removed and it is disposed.
          cache.SetNotificationChanges(false);
          cache.UnregisterOnPropertyChanged(ProcessPropertyChanged);
          cache.UnregisterOnPropertyChanging(ProcessPropertyChanging);
          cache.Dispose();
          cache = null;
        }

        if (m_oTab != null)
        {
          m_oTab.Loaded -= OnTabLoaded;
          if (tabItems != null)
          {
            try
            {
              // Only items whose content is a ScrollViewer hosting a GTabRuntimeView are handled;
              // any other item is skipped. Each view's Document is disposed before the view
              // itself.
              foreach (TabItem tabItem in tabItems)
              {
                ScrollViewer scrollViewer = tabItem.Content as ScrollViewer;
                if (scrollViewer == null)
                {
                  continue;
                }
                GTabRuntimeView runtimeView = scrollViewer.Content as GTabRuntimeView;
                if (runtimeView == null)
                {
                  continue;
                }
                if (runtimeView.Document != null)
                {
                  runtimeView.Document.Dispose();
                }
                runtimeView.Dispose();
              }
              tabItems.Clear();
              tabItems = null;
              m_oTab.SelectionChanged -= OnSelectionChanged;
              m_oTab = null;
            }
            catch
            {
              // If anything in the try block throws, the SelectionChanged unhook is posted to the
              // control's dispatcher. This happens only when the dispatcher thread is alive and in
              // the Running state; otherwise the unhook is simply skipped.
              if (m_oTab.Dispatcher.Thread.IsAlive && m_oTab.Dispatcher.Thread.ThreadState == ThreadState.Running)
              {
                // A local copy is captured for the lambda, because m_oTab is set to null right
                // after the call is queued.
                var tab = m_oTab;
                tab.Dispatcher.BeginInvoke(new Action(() => UnhookSelectionChanged(tab)));
              }
              // The fields are cleared whether or not the unhook was queued; the queued
              // unhook keeps its own reference to the control rather than reading m_oTab.
              tabItems = null;
              m_oTab = null;
            }
          }
          else
          {
            m_oTab.SelectionChanged -= OnSelectionChanged;
            m_oTab = null;
          }
        }
      }
      // Base disposal runs on both the disposing and non-disposing paths, and it runs before the
      // flag marks this object as disposed.
      base.Dispose(disposing);
      disposed = true;
    }

    /// <summary>
    /// Matches by reference identity, so it returns true only for this exact tab instance.
    /// </summary>
    private Boolean SearchVisual(IGraphicObject graphicObject) { return graphicObject == this; }
    #endregion
  }
}
