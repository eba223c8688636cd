/*
 * Hosts an inner trend control (trendObject) inside a WPF user control and feeds its pens with
 * live values from an engine. Pens added through the pen dialog are subscribed to the engine,
 * added to the trend and tracked by tag. StartThread then runs a background loop that every 500 ms
 * queues a UI-thread pass. That pass moves each tracked pen's pending points into its plot source
 * and into a per-tag, per-day cache, and recomputes the pen's SPC lines (min, max, average and a
 * standard-deviation band). A second loop trims, every 60 seconds on the UI thread, points outside
 * the trend's visible window. The tracked-pen list is shared between threads under a lock and
 * exists only once the first loop has created it; StopThread, FinalizeThread and Dispose end the
 * loops through their cancellation sources.
 */
using ConfigSuite;
using ConfigSuite.Configuration.Environment;
using ConfigSuite.ProjectSettings;
using ConfigSuite.RuntimeConfiguration;
using Editors;
using Graphics.Dialogs;
using Graphics.Objects.Properties;
using Kernel.Engine;
using Microsoft.Research.DynamicDataDisplay;
using Microsoft.Research.DynamicDataDisplay.DataSources;
using Microsoft.Research.DynamicDataDisplay.DataSources.OneDimensional;
using Microsoft.Research.DynamicDataDisplay.TrendObject;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using WPFHelpers;
using WPFHelpers.Controls;

namespace Graphics.Objects.Trend
{
    /// <summary>
    /// Lógica interna para SuiteTrendObject.xaml
    /// </summary>
    public partial class SuiteTrendObject : UserControl
    {
        #region Private Vars

        /// <summary>
        /// Signature of the provider that ScreenTagDic calls to get the current screen tag
        /// dictionary; providers are attached through RegisterOnGetScreenTag.
        /// </summary>
        public delegate DictionaryOfScreenTags ScreenTags();

        /// <summary>
        /// Hidden from property grids by Browsable(false); AddPena_Click copies it onto every pen
        /// created from the dialog.
        /// </summary>
        [Browsable(false)]
        public IDocumentLogic CompiledObject { get; set; }

        /// <summary>
        /// When set and it has a ParentDocument, that document's screen tags are copied onto a pen
        /// before it subscribes to or unsubscribes from the engine.
        /// </summary>
        public GTrend gTrendRef;

        /// <summary>
        /// Engine returned by GetEngine; pens subscribe to it in AddPena_Click and unsubscribe in
        /// OnRemovePen, so SetEngine has to be called before either runs. Dispose clears it.
        /// </summary>
        private IEngine engine;

        /// <summary>
        /// Last dictionary returned by the getScreenTag provider; the ScreenTagDic getter refreshes
        /// it on each read while a provider is attached, and Dispose disposes it.
        /// </summary>
        private DictionaryOfScreenTags _screenTagDic;

        private List<String> _additionalPens;

        /// <summary>
        /// Controls the ProcessPenaPoints loop and is checked by every ProcessPoints pass; a null
        /// value stops both. The loop sets it to null itself once it observes cancellation.
        /// </summary>
        private CancellationTokenSource cancellationSource;

        /// <summary>
        /// Controls the RemovePointsAsync loop and its 60 second wait; that loop ends when this is
        /// cancelled or becomes null.
        /// </summary>
        private CancellationTokenSource removeSource;

        /// <summary>
        /// Online points per tag, then per day key formatted yyyyMMdd from the time the UI pass
        /// ran. Filled by TryAddOnlinePoint, read by GetTagOnlineValues, released by
        /// FinalizeOnlinePoints.
        /// </summary>
        private Dictionary<String, Dictionary<String, List<ITimedDataPoint>>> validDataValuesDic = new Dictionary<String, Dictionary<String, List<ITimedDataPoint>>>();

        /// <summary>
        /// Stop flag checked by both background loops and by RemovePoints and ProcessPoints;
        /// StartThread resets it to false.
        /// </summary>
        private bool _syncRemove = false;

        /// <summary>
        /// Pens whose pending points ProcessPoints moves into the plot, at most one per tag
        /// compared ignoring case. Stays null until ProcessPenaPoints creates it; until then
        /// StartPenaThread and StopPenaThread do nothing. Access to it is taken under a lock on the
        /// list.
        /// </summary>
        private List<Pena> penas = null;

        /// <summary>
        /// Makes Dispose(bool) run its cleanup only once; ProcessPoints also stops its pass when
        /// this is set.
        /// </summary>
        private bool disposed = false;

        #endregion


        #region SuiteTrendObject

        /// <summary>
        /// Does not call InitializeComponent, so none of the setup done by the other constructor
        /// takes place.
        /// </summary>
        public SuiteTrendObject()
        {
        }

        /// <summary>
        /// Each show flag is passed on to trendObject.CustomizeTrend to choose which parts of the
        /// trend are displayed; startPaused goes to Initialize.
        /// </summary>
        public SuiteTrendObject(List<string> additionalPens, bool showPenaArea, bool startPaused, bool showPlay, bool showPause, bool showAddPen, bool showSingleMultiScale, bool showAdjustScale, bool showPensDatagrid, bool showZoomPositive, bool showZoomNegative, bool showCursorColor, bool showTag, bool showDescription, bool showSample, bool showLineStyle, bool showThickness, bool showPenColor, bool showInterpolated, bool showMin, bool showCursorValue, bool showMax, bool showReset, bool showMarker, bool showShowLegend, bool showHide, bool showSPC, bool showRemove, bool showTagValue) // v4.1.3
        {
            RenderOptions.SetCachingHint(this, CachingHint.Cache);
            InitializeComponent();
            AdditionalPens = additionalPens;

            trendObject.Initialize(startPaused);
            trendObject.CustomizeTrend(showPenaArea, showPlay, showPause, showAddPen, showSingleMultiScale, showAdjustScale, showPensDatagrid, showZoomPositive, showZoomNegative, showCursorColor, showTag, showDescription, showSample, showLineStyle, showThickness, showPenColor, showInterpolated, showMin, showCursorValue, showMax, showReset, showMarker, showShowLegend, showHide, showSPC, showRemove, showTagValue);

            // Outside runtime mode the trend's pens grid is disabled.
            if (Program.IsRuntime == false)
            {
                trendObject.GridPenas_Enable(false);
            }

            // The plotter's own default context menu is kept from populating; menus are added and
            // removed through LoadContextMenu and RemoveContextMenu.
            trendObject.Plotter.DefaultContextMenu.CanPopulate = false;

            // When the trend removes a pen, OnRemovePen unsubscribes it from the engine and stops
            // tracking its tag.
            trendObject.RegisterOnRemovePen(OnRemovePen);

            // Keeps the inner trend the same size as this control and recomputes its interval on
            // each resize.
            this.SizeChanged += SuiteTrendObject_SizeChanged;
        }
        #endregion


        #region Methods

        /// <summary>
        /// Both context menu methods forward to trendObject.
        /// </summary>
        public void LoadContextMenu()
        {
            trendObject.LoadContextMenu();
        }

        public void RemoveContextMenu()
        {
            trendObject.RemoveContextMenu();
        }

        internal IEngine GetEngine()
        {
            return engine;
        }

        internal void SetEngine(IEngine engine)
        {
            this.engine = engine;
        }

        /// <summary>
        /// Handler for the inner trend's StartPenaThread event; a sender that isn't a Pena is
        /// ignored.
        /// </summary>
        private void TrendObject_StartPenaThread(object sender, RoutedEventArgs e)
        {
            var pena = sender as Pena;

            if (pena != null)
            {
                StartPenaThread(ref pena);
            }
        }

        /// <summary>
        /// Opens the pen dialog with a new Pena, the current screen tags and AdditionalPens. On
        /// confirmation it sets the pen up in this order: plot source, colour index, compiled
        /// object and screen tags, engine subscription, adding to the trend, tracking, history,
        /// scales, SPC pens. Dispatcher.Invoke runs all of it synchronously on the control's
        /// thread.
        /// </summary>
        public void AddPena_Click(object sender, RoutedEventArgs e)
        {
            Dispatcher.Invoke(() =>
            {
                Dialogs.TrendPenaDlg lPenDlg = new Graphics.Dialogs.TrendPenaDlg(new Pena(null), ScreenTagDic.Dic, true, AdditionalPens, false);
                bool? dialogResult;
                try
                {
                    // The owner window is looked up from the clicked visual; when none is found
                    // the dialog opens without an owner and isn't centred on one.
                    lPenDlg.Owner = WPFHelper.GetVisualParent<Window>(sender as Visual);

                    if (lPenDlg.Owner != null)
                        lPenDlg.WindowStartupLocation = WindowStartupLocation.CenterOwner;

                    lPenDlg.ShowDialog();
                }
                catch { }

                dialogResult = lPenDlg.DialogResult;

                if (dialogResult == true)
                {
                    var pen = lPenDlg.Edited;
                    // Keeps the tag as chosen in the dialog in OriginalTag.
                    pen.OriginalTag = pen.Tag;

                    pen.InitializeSource(trendObject.Plotter, trendObject.Duration, System.DateTime.Now);

                    // Each entry of pen.Colors is read with GetValue on this control and compared
                    // as text with PenColor; the index of the first match is stored, or -1 when
                    // none matches.
                    pen.PenColorValue = pen.Colors.ToList().FindIndex(oItem => oItem.GetValue(this, null).ToString().Equals(pen.PenColor.ToString()));

                    pen.CompiledObject = CompiledObject;

                    if (gTrendRef != null && gTrendRef.ParentDocument != null)
                        pen.ScreenTags = gTrendRef.ParentDocument.ScreenTags.Dic;

                    // Subscribes the pen to the engine; OnRemovePen makes the matching call with
                    // false.
                    pen.Subscribe(GetEngine(), true);

                    trendObject.AddPena(pen, true);

                    pen.NumberOfDecimals = trendObject.NumberOfDecimals;

                    // Registers the pen for ProcessPoints; this has no effect until
                    // ProcessPenaPoints has created the tracked list.
                    StartPenaThread(ref pen);

                    // Requests the pen's history for the trend's current window and interval,
                    // passing the trend's dispatcher.
                    pen.GetHistory(trendObject.InitialDate, trendObject.EndDate, trendObject.Interval, trendObject.Dispatcher);

                    trendObject.Plotter.Viewport.UpdateMultipleScales();

                    // SPC companion pens are created last, once the main pen is already in the
                    // trend.
                    AddPenWithSpc(pen);
                }
            });
        }

        /// <summary>
        /// Creates the SPC pens selected on pena, then looks them up in the trend's DicPenasSpc and
        /// tracks each one that is a Pena with a non-empty tag; entries of another type are
        /// skipped.
        /// </summary>
        public void AddPenWithSpc(IPena pena)
        {
            InitializeSpcPens(pena);

            if (trendObject.DicPenasSpc.ContainsKey(pena))
            {
                var lpena = trendObject.DicPenasSpc[pena];
                for (int i = 0; i < lpena.Count; i++)
                {
                    Pena item = lpena[i] as Pena;

                    if (item == null)
                        continue;

                    if (!String.IsNullOrEmpty(item.Tag))
                    {
                        StartPenaThread(ref item);
                    }
                }
            }
        }

        /// <summary>
        /// Provider consulted by ScreenTagDic; when several handlers are attached, invoking the
        /// event returns only the value of the last one in the invocation list.
        /// </summary>
        public event ScreenTags getScreenTag;

        /// <summary>
        /// Any attached handler with the same method as handler is removed before handler is added,
        /// so registering one method twice leaves a single copy.
        /// </summary>
        public void RegisterOnGetScreenTag(ScreenTags handler)
        {
            if (getScreenTag != null)
                UnregisterOnGetScreenTag(handler);

            getScreenTag += handler;
        }

        public void UnregisterOnGetScreenTag(ScreenTags handler)
        {
            if (getScreenTag == null)
                return;

            // Matching is by Method only, so a handler for the same method on a different target
            // instance is removed as well.
            Delegate[] list = getScreenTag.GetInvocationList();

            for (int i = 0; i < list.Length; i++)
            {
                Delegate subscriber = list[i];
                if (subscriber.Method == handler.Method)
                    getScreenTag -= (ScreenTags)subscriber;
            }

        }

        /// <summary>
        /// Called by the trend when a pen is removed: refreshes the pen's screen tags from the
        /// parent document, unsubscribes it from the engine and drops its tag from the tracked
        /// list.
        /// </summary>
        private void OnRemovePen(IPena pena)
        {
            var tmpPena = (Pena)pena;

            if (tmpPena != null)
            {
                if (gTrendRef != null && gTrendRef.ParentDocument != null)
                    tmpPena.ScreenTags = gTrendRef.ParentDocument.ScreenTags.Dic;

                tmpPena.Subscribe(GetEngine(), false);

                StopPenaThread(ref tmpPena);
            }
        }

        /// <summary>
        /// Calls the attached provider on every read and caches its result; without a provider it
        /// returns the last cached value, which is null if no provider has answered yet.
        /// </summary>
        public DictionaryOfScreenTags ScreenTagDic
        {
            get
            {
                if (getScreenTag != null)
                    _screenTagDic = getScreenTag();

                return _screenTagDic;
            }
        }

        /// <summary>
        /// Forwards to trendObject; the setter does nothing once trendObject is null, as after
        /// Dispose.
        /// </summary>
        public bool IsSubscribed
        {
            get
            {
                return trendObject.IsSubscribed;
            }
            set
            {
                if (trendObject != null)
                    trendObject.IsSubscribed = value;
            }
        }

        /// <summary>
        /// Extra pen entries passed to the pen dialog in AddPena_Click.
        /// </summary>
        public List<string> AdditionalPens
        {
            get { return _additionalPens; }
            set { _additionalPens = value; }
        }

        /// <summary>
        /// Starts both background loops: ProcessPenaPoints on a copy of the trend's current pens,
        /// and RemovePointsAsync. Each cancellation source is created only when absent, so one left
        /// from an earlier start is reused.
        /// </summary>
        public void StartThread()
        {
            _syncRemove = false;

            if (cancellationSource == null)
                cancellationSource = new CancellationTokenSource();

            // The pens are copied on the calling thread, so the task works on a snapshot rather
            // than the trend's live collection.
            List<Pena> lPenas = new List<Pena>();

            foreach (Pena item in trendObject.Penas)
            {
                lPenas.Add(item);
            }

            // The token given to Task.Run only keeps the task from starting when it is already
            // cancelled; once running, the loop checks cancellationSource itself.
            Task.Run(() =>
            {
                ProcessPenaPoints(lPenas);
            }, cancellationSource.Token);

            if (removeSource == null)
                removeSource = new CancellationTokenSource();

            Task.Run(() =>
            {
                RemovePointsAsync();
            }, removeSource.Token);
        }

        /// <summary>
        /// Cancels both loops and clears both sources, so the next StartThread creates fresh ones;
        /// each loop also stops when it sees its source null.
        /// </summary>
        public void FinalizeThread()
        {
            if (cancellationSource != null)
            {
                cancellationSource.Cancel();
                cancellationSource = null;
            }

            if (removeSource != null)
            {
                removeSource.Cancel();
                removeSource = null;
            }
        }

        /// <summary>
        /// Adds pen to the tracked list. Does nothing for a null pen, an empty tag, or before
        /// ProcessPenaPoints has created the list.
        /// </summary>
        public void StartPenaThread(ref Pena pen)
        {
            if (pen == null)
                return;

            if (String.IsNullOrEmpty(pen.Tag))
                return;

            if (penas == null)
                return;

            // The list is held in a local first, so the lock is taken on the same list that was
            // just checked for null.
            var pens = penas;

            lock (pens)
            {
                string upperTag = pen.Tag.ToUpper();

                Pena listValue = penas.FirstOrDefault(p => (p.Tag != null && p.Tag.ToUpper() == upperTag));

                // An unknown tag is added; a tag that is already listed has its pen replaced by
                // this one, so tracking for that tag continues.
                if (listValue == null)
                {
                    penas.Add(pen);
                }
                else
                {
                    penas[penas.IndexOf(listValue)] = pen;
                }
            }
        }

        /// <summary>
        /// Removes the tracked pen whose tag matches pen's tag ignoring case, which may be another
        /// instance than pen; same early exits as StartPenaThread.
        /// </summary>
        public void StopPenaThread(ref Pena pen)
        {
            if (pen == null)
                return;

            if (String.IsNullOrEmpty(pen.Tag))
                return;

            if (penas == null)
                return;

            var pens = penas;

            lock (pens)
            {
                string upperTag = pen.Tag.ToUpper();

                Pena listValue = penas.FirstOrDefault(p => (p.Tag != null && p.Tag.ToUpper() == upperTag));

                if (listValue != null)
                {
                    penas.Remove(listValue);
                }
            }
        }

        /// <summary>
        /// Returns cached online points of tagName with timestamps from start to end, both
        /// inclusive. The tag lookup here is case-sensitive, unlike the tracked pen list.
        /// </summary>
        public List<ITimedDataPoint> GetTagOnlineValues(string tagName, DateTime start, DateTime end)
        {
            List<ITimedDataPoint> dpToBeReturned = new List<ITimedDataPoint>();

            if (validDataValuesDic.ContainsKey(tagName))
            {
                var tag = validDataValuesDic[tagName];

                // Day keys are visited from start in one-day steps up to the last tick of the day
                // after end. With start at 10:00 on day D and end at 08:00 on day D+1, dt is D
                // 10:00, then D+1 10:00 (still before D+2 07:59:59.9999999), then D+2 10:00 stops,
                // so keys D and D+1 are read.
                DateTime lastDay = end.AddDays(1).AddTicks(-1);

                for (DateTime dt = start; dt <= lastDay; dt = dt.AddDays(1))
                {
                    String key = String.Format("{0:yyyyMMdd}", dt);

                    if (tag.ContainsKey(key))
                    {
                        var values = tag[key];

                        foreach (var item in values)
                        {
                            if (item.getDateTime() >= start && item.getDateTime() <= end)
                                dpToBeReturned.Add(item);
                        }
                    }
                }
            }

            return dpToBeReturned;
        }

        /// <summary>
        /// Every 60 seconds runs RemovePoints synchronously on the UI thread. Ends on cancellation,
        /// when removeSource is null, on either stop flag, or on any exception, all of which are
        /// caught here.
        /// </summary>
        public async void RemovePointsAsync()
        {
            try
            {
                while (true)
                {
                    if (removeSource != null && removeSource.Token.IsCancellationRequested)
                    {
                        removeSource.Token.ThrowIfCancellationRequested();
                    }

                    if (_syncRemove || Program.AbortAllGraphicsThreads)
                        break;

                    // Invoke blocks this loop until the trimming pass has finished on the UI
                    // thread.
                    Dispatcher.Invoke(new Action(RemovePoints));

                    if (removeSource == null)
                        break;

                    // Cancelling removeSource during the wait throws OperationCanceledException,
                    // which ends the loop through the catch below.
                    await Task.Delay(60 * 1000, removeSource.Token);
                }
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// For each pen in the trend, trims its plot source at both ends, keeping VirtualDatePoint
        /// entries and disposing every point it removes.
        /// </summary>
        private void RemovePoints()
        {
            if (trendObject == null)
                return;

            foreach (Pena pena in trendObject.Penas)
            {
                if (removeSource != null && removeSource.Token.IsCancellationRequested)
                {
                    removeSource.Token.ThrowIfCancellationRequested();
                }

                if (_syncRemove || Program.AbortAllGraphicsThreads)
                    return;

                // Each pen's Source is cast to ObservableDataSource of ITimedDataPoint; the front
                // loop relies on the oldest points being first.
                var source = (ObservableDataSource<ITimedDataPoint>)pena.Source;

                if (source.Collection.Count <= 0)
                    continue;

                // Points older than the visible window
                try
                {
                    // Removes from the front while the first point is older than InitialDate
                    // shifted by getOffsetToRemovePoints(true) milliseconds; a VirtualDatePoint at
                    // the front ends the loop. An exception, such as indexing an emptied
                    // collection, ends only this part and the pen goes on to the second part.
                    while (source != null && source.Collection[0].getDateTime() < trendObject.InitialDate.AddMilliseconds(trendObject.getOffsetToRemovePoints(true)))
                    {
                        ITimedDataPoint point = source.Collection[0];

                        if (point is VirtualDatePoint)
                            break;

                        source.Collection.RemoveAt(0);

                        point.Dispose();

                        // DoEvents lets the UI process pending work between removals, since this
                        // pass runs on the UI thread.
                        WPFHelper.DoEvents();
                    }
                }
                catch { }

                // Points beyond the visible window
                List<ITimedDataPoint> lRemove = new List<ITimedDataPoint>();

                // The scan starts at the third point from the end, so the last two points are
                // never examined; with fewer than three points nothing is scanned.
                int i = source.Collection.Count - 3;

                while (i >= 0)
                {
                    ITimedDataPoint point = source.Collection[i];

                    // Only DatePoints in the past count. Walking backwards, points later than
                    // EndDate plus getOffsetToRemovePoints(false) milliseconds are collected, and
                    // the first past DatePoint at or before that limit ends the scan, keeping
                    // everything before it.
                    if (point is DatePoint && point.getDateTime() < DateTime.Now)
                    {
                        if (!(point.getDateTime() > trendObject.EndDate.AddMilliseconds(trendObject.getOffsetToRemovePoints(false))))
                            break;

                        lRemove.Add(point);
                    }

                    i--;
                }

                for (int j = 0; j < lRemove.Count; j++)
                {
                    ITimedDataPoint point = lRemove[j];

                    if (!(point is VirtualDatePoint))
                    {
                        source.Collection.Remove(point);

                        point.Dispose();
                    }

                    WPFHelper.DoEvents();
                }
            }
        }

        /// <summary>
        /// Background loop started by StartThread. It merges penas into the tracked list, creating
        /// the list if needed and skipping empty tags and tags already present ignoring case. It
        /// then queues ProcessPoints on the UI thread every 500 ms until the source is null, a stop
        /// flag is set or cancellation is requested.
        /// </summary>
        public void ProcessPenaPoints(List<Pena> penas)
        {
            // Consistency checks for the list of penas
            if (penas == null)
                return;

            if (this.penas == null)
                this.penas = new List<Pena>();

            lock (this.penas)
            {
                foreach (Pena item in penas)
                {
                    if (String.IsNullOrEmpty(item.Tag))
                        continue;

                    if (this.penas.FirstOrDefault(p => (p.Tag != null && p.Tag.ToUpper() == item.Tag.ToUpper())) == null)
                    {
                        this.penas.Add(item);
                    }
                }
            }

            if (this.penas != null)
            {
                try
                {
                    while (true)
                    {
                        if (cancellationSource == null || _syncRemove || Program.AbortAllGraphicsThreads)
                            break;

                        if (cancellationSource.Token.IsCancellationRequested)
                        {
                            cancellationSource.Token.ThrowIfCancellationRequested();
                        }

                        if (validDataValuesDic == null)
                            validDataValuesDic = new Dictionary<String, Dictionary<String, List<ITimedDataPoint>>>();

                        // BeginInvoke doesn't wait, so when a pass takes longer than 500 ms on the
                        // UI thread, later passes queue up behind it.
                        Dispatcher.BeginInvoke(new Action(ProcessPoints));

                        Thread.Sleep(500);
                    }
                }
                catch (OperationCanceledException e)
                {
                    // Observing cancellation clears the source, which lets a later StartThread
                    // create a new one.
                    cancellationSource = null;
                }
            }
        }

        /// <summary>
        /// Runs on the UI thread under the tracked-list lock. For each tracked pen it finds or
        /// creates today's cache list for the pen's tag. While the trend isn't paused it moves
        /// points held during the pause, then newly received ones, into that list and the plot. SPC
        /// lines are recalculated even while paused.
        /// </summary>
        private void ProcessPoints()
        {
            if (penas == null)
                return;

            lock (penas)
            {
                foreach (Pena pena in penas)
                {
                    // Any of these conditions ends the whole pass, not only the current pen; a
                    // tracked pen with a null tag does the same.
                    if (cancellationSource == null || _syncRemove || Program.AbortAllGraphicsThreads || disposed)
                        return;

                    if (pena.Tag == null)
                        return;

                    if (cancellationSource.Token.IsCancellationRequested)
                        return;

                    // The day key comes from the current time, not from the points' own
                    // timestamps.
                    string dictionaryKey = String.Format("{0:yyyyMMdd}", DateTime.Now);

                    List<ITimedDataPoint> pointsList = null;

                    Dictionary<string, List<ITimedDataPoint>> dataPointDic = null;

                    if (validDataValuesDic.ContainsKey(pena.Tag))
                    {
                        dataPointDic = validDataValuesDic[pena.Tag];

                        if (dataPointDic.ContainsKey(dictionaryKey))
                        {
                            pointsList = dataPointDic[dictionaryKey];
                        }
                        else
                        {
                            pointsList = new List<ITimedDataPoint>();
                            dataPointDic.Add(dictionaryKey, pointsList);
                        }
                    }
                    else // If the key doesn't exist for this pen, we must create it and add a blank datapoint lists to the tag
                    {
                        pointsList = new List<ITimedDataPoint>();
                        dataPointDic = new Dictionary<string, List<ITimedDataPoint>>();
                        dataPointDic.Add(dictionaryKey, pointsList);
                        validDataValuesDic.Add(pena.Tag, dataPointDic);
                    }

                    if (!trendObject.IsPaused)
                    {
                        // Points held while paused are added before newer ones, so they reach the
                        // plot first.
                        if (pena.ReceivedPointsOnPaused != null && pena.ReceivedPointsOnPaused.Count > 0)
                            TryAddOnlinePoint(pena, pena.ReceivedPointsOnPaused, pointsList);

                        TryAddOnlinePoint(pena, pena.PointsToAdd, pointsList);
                    }

                    CalculateSpcValues(pena);
                }
            }
        }

        /// <summary>
        /// Runs only for an initialized pen with pending points. All of them go into the day cache;
        /// those at least Interval ms after the source's LastRealPoint are appended to the plot in
        /// one AppendMany call. The pending list is then cleared, skipped points included. With
        /// Interval 1000 and a last real point at time T, points at T+400 ms and T+1200 ms plot
        /// only the second.
        /// </summary>
        public void TryAddOnlinePoint(Pena pena, List<ITimedDataPoint> pointToAdd, List<ITimedDataPoint> lTagValues)
        {
            if ((pointToAdd != null && pointToAdd.Count > 0) && pena.Initialized)
            {
                lTagValues.AddRange(pointToAdd);

                List<ITimedDataPoint> tmpValues = new List<ITimedDataPoint>();

                //Reintroducing into the pen correct source
                foreach (ITimedDataPoint point in pointToAdd)
                {
                    // LastRealPoint is read before anything from this batch is appended, so every
                    // point of the batch is compared against the same earlier point.
                    if (pena.Source.LastRealPoint != null)
                    {
                        var lastConsideredPoint = pena.Source.LastRealPoint.getDateTime();

                        if ((point.getDateTime() - lastConsideredPoint).TotalMilliseconds < trendObject.Interval)
                            continue;
                    }

                    tmpValues.Add(point);
                }

                if (tmpValues.Count > 0)
                    pena.Source.AppendMany(tmpValues);

                pointToAdd.Clear();
            }
        }

        /// <summary>
        /// Creates one SPC pen per enabled statistic and two for standard deviation (positive and
        /// negative band), each with the trend's SPC thickness, line style and duration and the
        /// current time.
        /// </summary>
        public void InitializeSpcPens(IPena pena)
        {
            if (pena.SPC_Min)
                AddSpcPen(pena, "Min", trendObject.SpcThickness, trendObject.SpcLineInxexStyle, this.trendObject.Duration, DateTime.Now);

            if (pena.SPC_Max)
                AddSpcPen(pena, "Max", trendObject.SpcThickness, trendObject.SpcLineInxexStyle, this.trendObject.Duration, DateTime.Now);

            if (pena.SPC_Average)
                AddSpcPen(pena, "Average", trendObject.SpcThickness, trendObject.SpcLineInxexStyle, this.trendObject.Duration, DateTime.Now);

            if (pena.SPC_StandardDeviation)
            {
                AddSpcPen(pena, "StandardDeviationPositive", trendObject.SpcThickness, trendObject.SpcLineInxexStyle, this.trendObject.Duration, DateTime.Now);
                AddSpcPen(pena, "StandardDeviationNegative", trendObject.SpcThickness, trendObject.SpcLineInxexStyle, this.trendObject.Duration, DateTime.Now);
            }
        }

        /// <summary>
        /// Creates the SPC pen on the plotter, records it under pena in the trend's SPC dictionary,
        /// then adds it to the trend.
        /// </summary>
        private void AddSpcPen(IPena pena, string spcName, double thickness, int lineStyle, TimeSpan duration, DateTime startDate)
        {
            var createdPena = pena.CreateSpcPen(spcName, thickness, lineStyle, trendObject.Plotter, duration, startDate);

            trendObject.UpdateDicPenasSpc(pena, createdPena);

            trendObject.AddPena(createdPena, true);
        }

        /// <summary>
        /// Does nothing for a pen without an entry in DicPenasSpc. Otherwise it reads the seven
        /// statistics from GetSpcValues by position, redraws each enabled SPC line through
        /// CalculateValue and stores the values on the pen. A null statistic leaves the pen's
        /// stored value unchanged.
        /// </summary>
        private void CalculateSpcValues(Pena pena)
        {
            double?[] lArrayOfValues;
            double? lMinVale = null;
            double? lMaxValue = null;
            double? lAvgValue = null;
            double? lStdDeviationValue = null;
            double? lStdDeviationPosValue = null;
            double? lStdDeviationNegValue = null;
            double? lCounterValue = null;

            if (!trendObject.DicPenasSpc.ContainsKey(pena))
                return;

            lArrayOfValues = GetSpcValues(pena);

            if (lArrayOfValues.Length > 0)
                lMinVale = lArrayOfValues[0];

            if (lArrayOfValues.Length > 1)
                lMaxValue = lArrayOfValues[1];

            if (lArrayOfValues.Length > 2)
                lAvgValue = lArrayOfValues[2];

            if (lArrayOfValues.Length > 3)
                lStdDeviationValue = lArrayOfValues[3];

            if (lArrayOfValues.Length > 4)
                lStdDeviationPosValue = lArrayOfValues[4];

            if (lArrayOfValues.Length > 5)
                lStdDeviationNegValue = lArrayOfValues[5];

            if (lArrayOfValues.Length > 6)
                lCounterValue = lArrayOfValues[6];

            if (pena.SPC_Min)
            {
                CalculateValue(pena.Tag + "_Min", pena, lMinVale);

                if (lMinVale.HasValue)
                    pena.SpcMinValue = lMinVale.Value;
            }

            if (pena.SPC_Max)
            {
                CalculateValue(pena.Tag + "_Max", pena, lMaxValue);

                if (lMaxValue.HasValue)
                    pena.SpcMaxValue = lMaxValue.Value;
            }

            if (pena.SPC_Average)
            {
                CalculateValue(pena.Tag + "_Average", pena, lAvgValue);

                if (lAvgValue.HasValue)
                    pena.SpcAvgValue = lAvgValue.Value;
            }

            if (pena.SPC_StandardDeviation)
            {
                CalculateValue(pena.Tag + "_StandardDeviationPositive", pena, lStdDeviationPosValue);
                CalculateValue(pena.Tag + "_StandardDeviationNegative", pena, lStdDeviationNegValue);

                if (lStdDeviationValue.HasValue)
                    pena.SpcDevValue = lStdDeviationValue.Value;

                if (lStdDeviationPosValue.HasValue)
                    pena.SpcDevPosValue = lStdDeviationPosValue.Value;

                if (lStdDeviationNegValue.HasValue)
                    pena.SpcDevNegValue = lStdDeviationNegValue.Value;
            }

            // The count is never null in the array, so SpcCount is set even when it is 0.
            if (lCounterValue.HasValue)
                pena.SpcCount = lCounterValue.Value;
        }

        //v4.0.5    New method created
        private void CalculateValue(string p, IPena pena, double? vMinVale)
        {
            // Draws the SPC line named p for pena as a flat line at vMinVale across the visible
            // window, or hides and empties it when the value is null; nothing happens when the SPC
            // pen or its LineGraph can't be found.
            var graph = trendObject.GetSpcPen(pena, p);

            if (graph == null)
                return;

            var source = (ObservableDataSource<ITimedDataPoint>)graph.Source;

            // The LineGraph on the plotter is matched by sharing the SPC pen's data source.
            var targetGraph = trendObject.Plotter.Children.FirstOrDefault(elem => elem is LineGraph && (elem as LineGraph).DataSource == graph.Source) as LineGraph;
            if (targetGraph != null)
            {
                if (vMinVale.HasValue)
                {
                    if (targetGraph.Stroke != pena.PenColor)
                        targetGraph.Stroke = pena.PenColor;

                    // Line Points 
                    foreach (ITimedDataPoint item in source.Collection)
                    {
                        // Every existing DatePoint gets the new value, so the whole line moves to
                        // it at once.
                        if (item is DatePoint)
                        {
                            if ((item as DatePoint).Value != vMinVale.Value)
                            {
                                (item as DatePoint).Value = vMinVale.Value;
                            }
                        }
                    }

                    // With exactly two points, two more carrying the value are appended at
                    // InitialDate and EndDate so the line spans the visible window; otherwise only
                    // the first point's timestamp moves to InitialDate.
                    if (source.Collection.Count == 2)
                    {
                        List<ITimedDataPoint> lValues = new List<ITimedDataPoint>();

                        DatePoint itemMin = new DatePoint();
                        itemMin.Value = vMinVale.Value;
                        itemMin.Timestamp = trendObject.InitialDate;

                        DatePoint itemMax = new DatePoint();
                        itemMax.Value = vMinVale.Value;
                        itemMax.Timestamp = trendObject.EndDate;

                        lValues.Add(itemMin);
                        lValues.Add(itemMax);

                        source.AppendMany(lValues);

                        graph.Source.UpdateFirstVirtualPoint(trendObject.Dispatcher);
                    }
                    else
                    {
                        DatePoint nPoint = source.Collection.Count > 0 ? source.Collection[0] as DatePoint : null;

                        if (nPoint != null)
                        {
                            nPoint.Timestamp = trendObject.InitialDate;

                            graph.Source.UpdateFirstVirtualPoint(trendObject.Dispatcher);
                        }
                    }
                }
                else
                {
                    // A null value hides the line with a transparent stroke and drops its points.
                    if (targetGraph.Stroke != Brushes.Transparent)
                        targetGraph.Stroke = Brushes.Transparent;

                    source.Collection.Clear();
                }
            }
        }

        /// <summary>
        /// Computes min, max, average, population standard deviation, average plus and minus
        /// Spc_StandardDeviationSigma times the deviation, and count, over the non-virtual points
        /// inside [InitialDate, EndDate]. Values 2, 4, 6 give sum 12, sum of squares 56, count 3,
        /// average 4 and deviation √(56/3 − 16) ≈ 1.633; with sigma 2 the band runs from about
        /// 0.734 to 7.266.
        /// </summary>
        private double?[] GetSpcValues(IPena pena)
        {
            double? lAverage = null;
            double? lMin = null;
            double? lMax = null;
            double? lStandardDeviation = null;
            double? lStandardDeviationPos = null;
            double? lStandardDeviationNeg = null;
            double lCount = 0;

            var source = (ObservableDataSource<ITimedDataPoint>)pena.Source;

            if (source.Collection.Count > 0)
            {
                // Min and max start at opposite extremes, so the first point in range replaces
                // both.
                lMin = double.MaxValue;

                lMax = double.MinValue;

                double lSum = 0;
                double lSumMult = 0;

                foreach (var dataValue in source.Collection)
                {
                    DateTime date = dataValue.getDateTime();

                    if (trendObject.InitialDate > date)
                        continue;

                    // The loop stops at the first point after EndDate, relying on the points being
                    // in time order.
                    if (trendObject.EndDate < date)
                        break;

                    if (dataValue is VirtualDatePoint)
                        continue;

                    var tmp = (dataValue as DatePoint).Value;

                    if (tmp > lMax)
                        lMax = tmp;

                    if (tmp < lMin)
                        lMin = tmp;

                    lSumMult = lSumMult + (tmp * tmp);

                    lSum += tmp;

                    lCount = lCount + 1;
                }

                if (lCount > 0)
                {
                    lAverage = lSum / lCount;
                    // Uses the mean of squares minus the squared mean, so a single pass over the
                    // points is enough.
                    lStandardDeviation = Math.Sqrt(((lSumMult / lCount) - (lAverage * lAverage)).Value);

                    lStandardDeviationPos = lAverage + pena.Spc_StandardDeviationSigma * lStandardDeviation.Value;
                    lStandardDeviationNeg = lAverage - pena.Spc_StandardDeviationSigma * lStandardDeviation.Value;
                }
                else
                {
                    // Points exist but none lie in the window: min and max return to null, average
                    // and deviation stay null and the count stays 0.
                    lMin = null;
                    lMax = null;
                }
            }

            // CalculateSpcValues reads this array by position, so the order of its entries must
            // stay as it is.
            return new double?[] { lMin, lMax, lAverage, lStandardDeviation, lStandardDeviationPos, lStandardDeviationNeg, lCount };
        }

        /// <summary>
        /// Cancels only the point-processing loop; the trimming loop keeps running, and the source
        /// is cleared by the loop once it observes the cancellation.
        /// </summary>
        public void StopThread()
        {
            if (cancellationSource != null)
                cancellationSource.Cancel();
        }

        private void SuiteTrendObject_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            this.trendObject.Width = e.NewSize.Width;
            this.trendObject.Height = e.NewSize.Height;

            trendObject.CalculateInterval(null);
        }

        /// <summary>
        /// Forwards the font and size scaling factors to the inner trend.
        /// </summary>
        public void ReScale(double fontDifference, double heightModifier, double widthModifier)
        {
            this.trendObject.ReScaleObjects(fontDifference, heightModifier, widthModifier);
        }

        /// <summary>
        /// Disposes every cached online point, nulls its slot and empties the day lists, the
        /// per-tag dictionaries and the outer dictionary; the outer dictionary object itself is
        /// kept.
        /// </summary>
        public void FinalizeOnlinePoints()
        {
            if (validDataValuesDic != null)
            {
                foreach (var item in validDataValuesDic)
                {
                    foreach (var dateString in item.Value)
                    {
                        for (int i = 0; i < dateString.Value.Count; i++)
                        {
                            (dateString.Value[i] as IDisposable).Dispose();

                            dateString.Value[i] = null;
                        }

                        dateString.Value.Clear();
                    }

                    item.Value.Clear();
                }

                validDataValuesDic.Clear();
            }
        }

        /// <summary>
        /// Runs the full cleanup and suppresses finalization.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);

            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Cleanup runs once. With disposing true it detaches handlers from the inner trend and
        /// this control, drops the engine, and disposes the tracked pens, screen tag cache and
        /// cached online points. It also cancels both loops and detaches the content and the inner
        /// trend.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (this.disposed)
                return;

            if (disposing)
            {
                this.SizeChanged -= SuiteTrendObject_SizeChanged;

                // Detaches AddPena_Click and TrendObject_StartPenaThread from the inner trend's
                // events, and the pen-removal callback registered in the constructor.
                trendObject.AddPenaClick -= AddPena_Click;

                trendObject.StartPenaThread -= TrendObject_StartPenaThread;

                trendObject.UnregisterOnRemovePen(OnRemovePen);

                engine = null;

                // The tracked list is set to null after its pens are disposed, so ProcessPoints,
                // StartPenaThread and StopPenaThread return immediately from then on.
                if (penas != null)
                {
                    for (int i = 0; i < penas.Count; i++)
                    {
                        penas[i].Dispose();
                        penas[i] = null;
                    }

                    penas.Clear();

                    penas = null;
                }

                if (_screenTagDic != null)
                {
                    _screenTagDic.Dispose();
                    _screenTagDic = null;
                }

                FinalizeOnlinePoints();

                validDataValuesDic = null;

                // Clearing both sources also ends each loop at its next null check, even if it
                // hasn't observed the cancellation.
                if (cancellationSource != null)
                {
                    cancellationSource.Cancel();
                    cancellationSource = null;
                }

                if (removeSource != null)
                {
                    removeSource.Cancel();
                    removeSource = null;
                }

                this.Template = null;
                this.Content = null;

                this.trendObject = null;
            }

            this.disposed = true;
        }


        #endregion

        #region Events


        private void TrendObject_Loaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// 	Opens the On-Screen Keyboard
        /// </summary>   
        /// 
        /// <returns>void</returns>                     

        private void OpenOnScreenKeyboard()
        {
            // Starts the Windows on-screen keyboard (osk) unless a process with that name is
            // already running. Before each start, the layout for the current culture is loaded
            // when it is among the installed input languages. After starting, the process list is
            // polled up to 100000 times, and the start is repeated if osk still isn't found.
            if (Process.GetProcessesByName("osk").Count() != 0)
                return;

            while (true)
            {
                var lInstalledKeyboardLayouts = System.Windows.Forms.InputLanguage.InstalledInputLanguages.Cast<System.Windows.Forms.InputLanguage>().Select(c => c.Culture.Name).ToList();

                // Load the current culture
                if (lInstalledKeyboardLayouts.Contains(LanguageSetting.Culture.ToString()))
                    KeyboardLayout.Load(LanguageSetting.Culture);

                new Process { StartInfo = new ProcessStartInfo("osk.exe") { UseShellExecute = true, CreateNoWindow = true } }.Start();

                // Wait for the keyboard to come up
                for (int i = 0; i < 100000; i++)
                {
                    if (Process.GetProcessesByName("osk").Count() != 0)
                        return;
                }
            }
        }

        /// <summary>
        /// Only in kiosk mode, attaches the keyboard handler to text boxes, password boxes,
        /// PhiTextBox and text blocks.
        /// </summary>
        private void RegisterKeyboardHandlers()
        {
            if (ProjectSettingsHandler.KioskMode)
            {
                RegisterPreviewMouseDown(typeof(TextBox));
                RegisterPreviewMouseDown(typeof(PasswordBox));
                RegisterPreviewMouseDown(typeof(PhiTextBox));
                RegisterPreviewMouseDown(typeof(TextBlock));
            }
        }

        /// <summary>
        /// Registers, asynchronously on the current dispatcher, a class handler for
        /// PreviewMouseDown on elementType. A class handler applies to every element of that type
        /// in the application, not just to this control. Each press opens the on-screen keyboard
        /// and captures the mouse on the pressed element.
        /// </summary>
        private void RegisterPreviewMouseDown(Type elementType)
        {
            Dispatcher.CurrentDispatcher.BeginInvoke(new ThreadStart(() =>
            {
                EventManager.RegisterClassHandler(elementType, UIElement.PreviewMouseDownEvent,
                    new RoutedEventHandler(async (o, e) =>
                    {
                        OpenOnScreenKeyboard();

                        if (o is TextBox)
                        {
                            var textbox = o as TextBox;
                            textbox.CaptureMouse();
                        }

                        if (o is PasswordBox)
                        {
                            var passwordBox = o as PasswordBox;
                            passwordBox.CaptureMouse();
                        }

                        if (o is TextBlock)
                        {
                            var textBlock = o as TextBlock;
                            textBlock.CaptureMouse();
                        }

                        if (o is PhiTextBox)
                        {
                            var phiTextBox = o as PhiTextBox;
                            phiTextBox.CaptureMouse();
                        }
                    }));
            }), null);
        }
        #endregion
    }
}
