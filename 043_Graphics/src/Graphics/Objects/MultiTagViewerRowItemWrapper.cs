/*
 * Wraps one row of a multi-tag viewer grid. It pairs a MultiTagViewerItem, which holds the column
 * template and its graphic object, with one tag property and a row index, and the grid reads and
 * writes cells through the string indexer. A read runs the graphic object's expression with the
 * row's tag type, property and index. A write stores the value into the tag and the expression,
 * usually after an e-sign check passes. Changes in the item's expressions and incoming tag events
 * raise PropertyChanged for "Item[]", so every bound cell of the row is read again; Dispose undoes
 * the listeners, stops the repeat timer and disposes the engine info and the item.
 */
using Graphics.Objects.ItemObjects;
using ServiceCommonTypes.Tags;
using System;

namespace Graphics.Objects
{
    /// <summary>
    /// Classe per ogni singola riga
    /// </summary>
    public class MultiTagViewerRowItemWrapper : Kernel.Tag.IEventHandler, System.ComponentModel.INotifyPropertyChanged
    {
        #region Public delegates

        /// <summary>
        /// Raised by a Text_Text write when the tag value read back after the write no longer
        /// matches the written text, ignoring case, so the owner can refresh this row's text box.
        /// </summary>
        public delegate void UpdateTextBox(MultiTagViewerRowItemWrapper rowItem);

        /// <summary>
        /// Lets the owner return the DataGridCell that shows this row; a Combo_Item read uses it to
        /// find the live ComboBox inside that cell, and a null cell counts as no match.
        /// </summary>
        public delegate System.Windows.Controls.DataGridCell GetGridCellHandler(MultiTagViewerRowItemWrapper rowItem);


        #endregion

        #region Public events

        /// <summary>
        /// Private multicast field changed only through the Register/Unregister methods below, so
        /// each handler method is kept once.
        /// </summary>
        private event UpdateTextBox _UpdateTextBoxEvent;

        /// <summary>
        /// Same handling as the text box event; with no handler attached, every Combo_Item read
        /// returns null.
        /// </summary>
        private event GetGridCellHandler _GetGridCellEvent;

        /// <summary>
        /// Any entry with the same method is removed before the handler is added, so registering
        /// the same method twice still leaves a single entry in the list.
        /// </summary>
        public virtual void RegisterOnUpdateTextBoxEvent(UpdateTextBox handler)
        {
            if (_UpdateTextBoxEvent == null || _UpdateTextBoxEvent != null)
            {
                UnregisterOnUpdateTextBoxEvent(handler);
                _UpdateTextBoxEvent = (UpdateTextBox)Delegate.Combine(_UpdateTextBoxEvent, handler);
            }
        }

        /// <summary>
        /// Handlers are matched by their MethodInfo only, not by their target, so the same method
        /// bound to another instance is removed too.
        /// </summary>
        public virtual void UnregisterOnUpdateTextBoxEvent(UpdateTextBox handler)
        {
            Delegate[] eventDelegates;
            if (_UpdateTextBoxEvent != null)
            {
                eventDelegates = _UpdateTextBoxEvent.GetInvocationList();
            }
            else
            {
                return;
            }

            // The loop runs over a snapshot of the invocation list, so removing entries from the
            // field inside it does not shift the elements still to be visited.
            for (int i = 0; i < eventDelegates.Length; i++)
            {
                Delegate existingHandler = eventDelegates[i];
                if (existingHandler.Method == handler.Method)
                {
                    _UpdateTextBoxEvent = (UpdateTextBox)Delegate.Remove(_UpdateTextBoxEvent, (UpdateTextBox)existingHandler);
                }
            }
        }


        /// <summary>
        /// Same de-duplicating registration as the text box event: the old entry for this method is
        /// dropped, then the handler is appended.
        /// </summary>
        public virtual void RegisterOnGetGridCellEvent(GetGridCellHandler handler)
        {
            if (_GetGridCellEvent == null || _GetGridCellEvent != null)
            {
                UnregisterOnGetGridCellEvent(handler);
                _GetGridCellEvent = (GetGridCellHandler)Delegate.Combine(_GetGridCellEvent, handler);
            }
        }

        /// <summary>
        /// Matches on MethodInfo only, exactly as UnregisterOnUpdateTextBoxEvent does.
        /// </summary>
        public virtual void UnregisterOnGetGridCellEvent(GetGridCellHandler handler)
        {
            Delegate[] eventDelegates;
            if (_GetGridCellEvent != null)
            {
                eventDelegates = _GetGridCellEvent.GetInvocationList();
            }
            else
            {
                return;
            }

            for (int i = 0; i < eventDelegates.Length; i++)
            {
                Delegate existingHandler = eventDelegates[i];
                if (existingHandler.Method == handler.Method)
                {
                    _GetGridCellEvent = (GetGridCellHandler)Delegate.Remove(_GetGridCellEvent, (GetGridCellHandler)existingHandler);
                }
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Prop may be null; the mouse and selection handlers test for that before touching it, and
        /// index is the row position passed to every expression.
        /// </summary>
        public MultiTagViewerRowItemWrapper(MultiTagViewerItem item, Kernel.Tag.ITagProperty prop, int index)
        {

            this.MultiTagItem = item;

            // Dynamic background and foreground sources get the graphic object as their container
            // before any listener is hooked, except on the thread named "SaveHTMLThread".
            if (MultiTagItem.Background.IsDynamic && System.Threading.Thread.CurrentThread.Name != "SaveHTMLThread")
                MultiTagItem.BackgroundDynamicSource.Container = MultiTagItem.GraphicObject;

            if (MultiTagItem.Foreground.IsDynamic && System.Threading.Thread.CurrentThread.Name != "SaveHTMLThread")
                MultiTagItem.ForegroundDynamicSource.Container = MultiTagItem.GraphicObject;

            // Both values are stored before the hooks so the row is complete by the time a change
            // notification can arrive.
            this.Prop = prop; this.Index = index;

            // Hooking comes last so the dynamic sources already have their container set.
            hookOnPropertyChanged();
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Picks the expressions to listen to from the runtime type of the graphic object; with no
        /// graphic object it listens only to the background and foreground sources, and every
        /// listener ends in HandlePropertyChanged.
        /// </summary>
        private void hookOnPropertyChanged()
        {
            if (MultiTagItem.GraphicObject == null)
            {
                MultiTagItem.BackgroundDynamicSource.RegisterOnPropertyChanged(HandlePropertyChanged);
                MultiTagItem.ForegroundDynamicSource.RegisterOnPropertyChanged(HandlePropertyChanged);
                return;
            }

            // The type tests are chained, so only the first matching type is hooked; a graphic
            // object of none of these types gets no listener at all.
            if (MultiTagItem.GraphicObject is Graphics.Objects.ItemObjects.GItemButton)
            {
                if (((Graphics.Objects.ItemObjects.GItemButton)MultiTagItem.GraphicObject).Text != null)
                    ((Graphics.Objects.ItemObjects.GItemButton)MultiTagItem.GraphicObject).Text.RegisterOnPropertyChanged(HandlePropertyChanged, false);
            }
            else if (MultiTagItem.GraphicObject is Graphics.Objects.ItemObjects.GItemCheckBox)
            {
                if (((Graphics.Objects.ItemObjects.GItemCheckBox)MultiTagItem.GraphicObject).Text != null)
                {
                    ((Graphics.Objects.ItemObjects.GItemCheckBox)MultiTagItem.GraphicObject).Text.RegisterOnPropertyChanged(HandlePropertyChanged, false);
                }

                if (((Graphics.Objects.ItemObjects.GItemCheckBox)MultiTagItem.GraphicObject).Value != null)
                    ((Graphics.Objects.ItemObjects.GItemCheckBox)MultiTagItem.GraphicObject).Value.RegisterOnPropertyChanged(HandlePropertyChanged);
            }
            else if (MultiTagItem.GraphicObject is Graphics.Objects.ItemObjects.GItemComboBox)
            {
                if (((Graphics.Objects.ItemObjects.GItemComboBox)MultiTagItem.GraphicObject).SelectedItem != null)
                {
                    ((Graphics.Objects.ItemObjects.GItemComboBox)MultiTagItem.GraphicObject).SelectedItem.RegisterOnPropertyChanged(HandlePropertyChanged, false);
                }
            }
            else if (MultiTagItem.GraphicObject is Graphics.Objects.ItemObjects.GItemText)
            {
                // Among the item types, only text items also follow the background and foreground
                // sources, which drive the cell colours.
                MultiTagItem.BackgroundDynamicSource.RegisterOnPropertyChanged(HandlePropertyChanged, false);
                MultiTagItem.ForegroundDynamicSource.RegisterOnPropertyChanged(HandlePropertyChanged, false);

                if (((Graphics.Objects.ItemObjects.GItemText)MultiTagItem.GraphicObject).Text != null)
                {
                    ((Graphics.Objects.ItemObjects.GItemText)MultiTagItem.GraphicObject).Text.RegisterOnPropertyChanged(HandlePropertyChanged, false);
                }
            }
            else if (MultiTagItem.GraphicObject is Graphics.Objects.ItemObjects.GItemImage)
                ((Graphics.Objects.ItemObjects.GItemImage)MultiTagItem.GraphicObject).DynamicImages.DynamicExpression.RegisterOnPropertyChanged(HandlePropertyChanged);
        }

        /// <summary>
        /// Mirror of hookOnPropertyChanged with the same type order; both must be changed together
        /// so every registration made there is undone here.
        /// </summary>
        public void unhookOnPropertyChanged()
        {
            if (MultiTagItem.GraphicObject != null)
            {
                if (MultiTagItem.GraphicObject is Graphics.Objects.ItemObjects.GItemButton)
                {
                    if (((Graphics.Objects.ItemObjects.GItemButton)MultiTagItem.GraphicObject).Text != null)
                        ((Graphics.Objects.ItemObjects.GItemButton)MultiTagItem.GraphicObject).Text.UnregisterOnPropertyChanged(HandlePropertyChanged);
                }
                else if (MultiTagItem.GraphicObject is Graphics.Objects.ItemObjects.GItemCheckBox)
                {
                    if (((Graphics.Objects.ItemObjects.GItemCheckBox)MultiTagItem.GraphicObject).Text != null)
                    {
                        ((Graphics.Objects.ItemObjects.GItemCheckBox)MultiTagItem.GraphicObject).Text.UnregisterOnPropertyChanged(HandlePropertyChanged);
                    }

                    if (((Graphics.Objects.ItemObjects.GItemCheckBox)MultiTagItem.GraphicObject).Value != null)
                        ((Graphics.Objects.ItemObjects.GItemCheckBox)MultiTagItem.GraphicObject).Value.UnregisterOnPropertyChanged(HandlePropertyChanged);
                }
                else if (MultiTagItem.GraphicObject is Graphics.Objects.ItemObjects.GItemComboBox)
                {
                    if (((Graphics.Objects.ItemObjects.GItemComboBox)MultiTagItem.GraphicObject).SelectedItem != null)
                    {
                        ((Graphics.Objects.ItemObjects.GItemComboBox)MultiTagItem.GraphicObject).SelectedItem.UnregisterOnPropertyChanged(HandlePropertyChanged);
                    }
                }
                else if (MultiTagItem.GraphicObject is Graphics.Objects.ItemObjects.GItemText)
                {
                    MultiTagItem.BackgroundDynamicSource.UnregisterOnPropertyChanged(HandlePropertyChanged);
                    MultiTagItem.ForegroundDynamicSource.UnregisterOnPropertyChanged(HandlePropertyChanged);

                    if (((Graphics.Objects.ItemObjects.GItemText)MultiTagItem.GraphicObject).Text != null)
                    {
                        ((Graphics.Objects.ItemObjects.GItemText)MultiTagItem.GraphicObject).Text.UnregisterOnPropertyChanged(HandlePropertyChanged);
                    }
                }
                else if (MultiTagItem.GraphicObject is Graphics.Objects.ItemObjects.GItemImage)
                    ((Graphics.Objects.ItemObjects.GItemImage)MultiTagItem.GraphicObject).DynamicImages.DynamicExpression.UnregisterOnPropertyChanged(HandlePropertyChanged);
            }
            else
            {
                // Without a graphic object the sources are null-checked before unregistering,
                // since this also runs from Dispose.
                if (MultiTagItem.BackgroundDynamicSource != null)
                    MultiTagItem.BackgroundDynamicSource.UnregisterOnPropertyChanged(HandlePropertyChanged);

                if (MultiTagItem.ForegroundDynamicSource != null)
                    MultiTagItem.ForegroundDynamicSource.UnregisterOnPropertyChanged(HandlePropertyChanged);
            }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Se lo sfondo è dinamico restituisce il valore dinamico calcolato.
        /// </summary>
        public System.Windows.Media.Brush GetBackgroundBrush()
        {
            // A null result means no dynamic colour was found; unlike the foreground, the
            // background falls back to SelectedBrush only when an exception is thrown.
            System.Windows.Media.Brush retVal = null;

            try
            {
                // Utilizzo la formula del compare item se disponibile
                if (MultiTagItem.DynamicSource != null && MultiTagItem.DynamicSource.LogicalExpr != null)
                {
                    // Expressions receive an array of the tag type, the tag value and the row
                    // index.
                    object dynExpr = MultiTagItem.DynamicSource.ExecuteExpression(new object[] { Prop.Type, Prop.Value, Index });

                    // A null from the compare formula ends the lookup with null, without trying
                    // BackgroundDynamicSource.
                    if (dynExpr == null)
                        return retVal;

                    retVal = Graphics.Objects.ItemObjects.DynamicColorMultiConverter.GetColor(dynExpr, MultiTagItem.Background.DynamicColors);

                    // A colour found here wins; a null colour falls through to the background
                    // source below.
                    if (retVal != null)
                        return retVal;
                }

                if (MultiTagItem.BackgroundDynamicSource.LogicalExpr != null)
                {
                    object expr = MultiTagItem.BackgroundDynamicSource.ExecuteExpression(new object[] { Prop.Type, Prop.Value, Index });

                    if (expr == null)
                        return null;

                    // The expression may return a tag property instead of a plain value, so it is
                    // unwrapped to its Value before colour matching.
                    if (expr is Kernel.Tag.ITagProperty)
                    {
                        expr = ((Kernel.Tag.ITagProperty)expr).Value;
                    }

                    retVal = Graphics.Objects.ItemObjects.DynamicColorMultiConverter.GetColor(expr, MultiTagItem.Background.DynamicColors);

                    // For Operation tags with no colour matched from the expression result, the
                    // tag's own value is matched against the same colour table.
                    if (retVal == null && Prop.Type == Kernel.Tag.EnumTagType.Operation && Prop.Value != null)
                        retVal = Graphics.Objects.ItemObjects.DynamicColorMultiConverter.GetColor(Prop.Value, MultiTagItem.Background.DynamicColors);
                }
            }
            catch (Exception)
            {

                // Any failure during evaluation or conversion shows the statically selected
                // background brush.
                retVal = MultiTagItem.Background.SelectedBrush;
            }

            return retVal;
        }


        /// <summary>
        /// Se il colore del testo è dinamico restituisce il valore dinamico calcolato,
        /// altrimenti il pennello selezionato.
        /// </summary>
        public System.Windows.Media.Brush GetForegroundBrush()
        {
            // Same lookup as the background, but through ForegroundDynamicSource only; it always
            // ends in a brush because a missing colour falls back to SelectedBrush.
            System.Windows.Media.Brush retVal = null;

            try
            {


                if (MultiTagItem.ForegroundDynamicSource.LogicalExpr != null)
                {
                    object dynExpr = MultiTagItem.ForegroundDynamicSource.ExecuteExpression(new object[] { Prop.Type, Prop.Value, Index });

                    if (dynExpr != null)
                    {
                        // A tag property returned by the expression is matched by its Value, as in
                        // the background lookup.
                        if (dynExpr is Kernel.Tag.ITagProperty)
                        {
                            retVal = Graphics.Objects.ItemObjects.DynamicColorMultiConverter.GetColor(((Kernel.Tag.ITagProperty)dynExpr).Value, MultiTagItem.Foreground.DynamicColors);
                        }
                        else
                        {
                            retVal = Graphics.Objects.ItemObjects.DynamicColorMultiConverter.GetColor(dynExpr, MultiTagItem.Foreground.DynamicColors);
                        }

                        // For Operation tags, the tag's own value is tried when the expression
                        // result matched no colour.
                        if (retVal == null && Prop.Type == Kernel.Tag.EnumTagType.Operation && Prop.Value != null)
                            retVal = Graphics.Objects.ItemObjects.DynamicColorMultiConverter.GetColor(Prop.Value, MultiTagItem.Foreground.DynamicColors);
                    }
                }

                // Covers a null expression result, no matching colour and no logical expression
                // alike.
                if (retVal == null)
                    retVal = MultiTagItem.Foreground.SelectedBrush;
            }
            catch (Exception)
            {
                retVal = MultiTagItem.Foreground.SelectedBrush;
            }

            return retVal;
        }

        /// <summary>
        /// Returns null unless the graphic object is an image with dynamic images enabled.
        /// </summary>
        public System.Windows.Media.Imaging.BitmapImage ConvertToImageSource()
        {
            if (MultiTagItem.GraphicObject is GItemImage && ((GItemImage)MultiTagItem.GraphicObject).DynamicImages.IsDynamic)
            {
                // Unlike the brush lookups, the expression gets the tag property itself as its
                // second argument, not its Value; the result is mapped to a bitmap through the
                // dynamic image table.
                return Graphics.Objects.ItemObjects.DynamicImageMultiConverter.GetImage(((GItemExpr)((GItemImage)MultiTagItem.GraphicObject).DynamicImages.DynamicExpression).ExecuteExpression(new object[] { Prop.Type, Prop, Index }), ((GItemImage)MultiTagItem.GraphicObject).DynamicImages.DynamicImage);
            }

            return null;
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Raises "Item[]", which tells WPF that every indexer value changed, so all cells of the
        /// row call GetOrSetProperty again.
        /// </summary>
        private void HandlePropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Reacts to an executed expression, to an expression text change and to any
            // notification from the background or foreground source; other property names from
            // other senders are ignored.
            if (e.PropertyName == "ExecutedExpression" || sender == MultiTagItem.BackgroundDynamicSource || sender == MultiTagItem.ForegroundDynamicSource || e.PropertyName == "Expression")
            {
                this.SetChanged("Item[]");

            }
        }
        #endregion

        #region Public properties

        /// <summary>
        /// Set to null by Dispose, after which the members that dereference it can no longer be
        /// used.
        /// </summary>
        public MultiTagViewerItem MultiTagItem { get; private set; }

        public Kernel.Tag.ITagProperty Prop { get; private set; }

        /// <summary>
        /// Passed to every expression as the row index and changed by RefreshIndex.
        /// </summary>
        public int Index { get; private set; }

        #endregion

        #region Public methods

        /// <summary>
        /// Aggiorna l'indice della riga
        /// </summary>
        /// <param name="newIndex">nuovo indice della riga</param>
        public void RefreshIndex(int newIndex)
        {
            // No change notification is raised here, so cells keep their old values until
            // something calls SetChanged.
            Index = newIndex;
        }

        #endregion

        #region Indexer

        /// <summary>
        /// Legge o scrive il valore associato alla colonna
        /// </summary>
        /// <param name="key">nome della colonna</param>
        public object this[string key]
        {
            // A read evaluates expressions; a write calls with execExpr false, which is the write
            // path of GetOrSetProperty.
            get { return GetOrSetProperty(key); }
            set { GetOrSetProperty(key, value, false); }
        }

        #endregion

        #region Mouse events

        public void MouseDown(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // Non-item graphic objects are ignored by all mouse handlers.
            Graphics.Objects.ItemObjects.AbstractItemGraphicObject obj = MultiTagItem.GraphicObject as Graphics.Objects.ItemObjects.AbstractItemGraphicObject;
            
            if (obj != null)
            {
                // A button needs CheckEsign("") to pass before any mouse-down action, including
                // the repeat timer.
                if (obj is Graphics.Objects.ItemObjects.GItemButton && !obj.CheckEsign(""))
                    return;

                // Objects with a mouse-while action start a timer that fires at once and then
                // every 100 ms until MouseUp disposes it.
                if (obj.IsMouseWhileSetted)
                {
                    TimerThreadingTimerCreateImages(100, sender, e);
                }

                // Without a tag property there is no value to pass to the graphic object.
                if (Prop == null)
                    return;

                object value;
                bool handled = false;
                value = Prop.Value;

                // The value goes by reference; it is written back to the tag only when the graphic
                // object sets handled.
                obj.ExecuteMouseDown(ref value, ref handled, Index);

                if (handled)
                    Prop.Value = value;
            }
        }

        public void MouseUp(object sender, System.Windows.Input.MouseEventArgs e)
        {
            Graphics.Objects.ItemObjects.AbstractItemGraphicObject obj = MultiTagItem.GraphicObject as Graphics.Objects.ItemObjects.AbstractItemGraphicObject;

            if (obj != null)
            {

                // The repeat timer is stopped before the mouse-up action, so no tick can run after
                // release.
                if (obj.IsMouseWhileSetted && _mouseWhileTimer != null)
                {
                    _mouseWhileTimer.Dispose();
                    _mouseWhileTimer = null;
                }

                if (Prop == null)
                    return;

                object value = Prop.Value;
                bool handled = false;

                obj.ExecuteMouseUp(ref value, ref handled, Index);

                if (handled)
                    Prop.Value = value;
            }
        }

        /// <summary>
        /// Called by the grid and by the repeat timer through the dispatcher; nothing happens
        /// unless the left button is still held.
        /// </summary>
        public void MouseWhile(object sender, System.Windows.Input.MouseEventArgs e)
        {
            Graphics.Objects.ItemObjects.AbstractItemGraphicObject obj = MultiTagItem.GraphicObject as Graphics.Objects.ItemObjects.AbstractItemGraphicObject;

            if (obj != null)
            {
                if (e == null)
                    return;

                if (e.LeftButton != System.Windows.Input.MouseButtonState.Pressed)
                    return;


                if (Prop == null)
                    return;

                object value = Prop.Value;
                bool handled = false;

                obj.ExecuteMouseWhile(ref value, ref handled, Index);

                // As with the other mouse actions, the tag is written only when the graphic object
                // reports the value handled.
                if (handled)
                    Prop.Value = value;
            }
        }

        /// <summary>
        /// Same flow as MouseWhile but runs the double-click action; it also requires the left
        /// button to be pressed.
        /// </summary>
        public void MouseDoubleClick(object sender, System.Windows.Input.MouseEventArgs e)
        {
            Graphics.Objects.ItemObjects.AbstractItemGraphicObject obj = MultiTagItem.GraphicObject as Graphics.Objects.ItemObjects.AbstractItemGraphicObject;

            if (obj != null)
            {
                if (e == null)
                    return;

                if (e.LeftButton != System.Windows.Input.MouseButtonState.Pressed)
                    return;

                if (Prop == null)
                    return;

                object value = null;
                bool handled = false;

                value = Prop.Value;

                obj.ExecuteMouseDoubleClick(ref value, ref handled, Index);

                if (handled)
                    Prop.Value = value;
            }
        }

        /// <summary>
        /// Only combo box items react; the selection action gets the tag value and the row index
        /// and may replace the value.
        /// </summary>
        public void SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            Graphics.Objects.ItemObjects.GItemComboBox cb = MultiTagItem.GraphicObject as Graphics.Objects.ItemObjects.GItemComboBox;

            if (cb != null)
            {
                if (e == null)
                    return;

                if (Prop == null)
                    return;

                object value = Prop.Value;
                bool handled = false;

                cb.ExecuteSelectionChanged(ref value, ref handled, Index);

                if (handled)
                    Prop.Value = value;
            }
        }

        /// <summary>
        /// Crea un timer per l'esecuzione del mouse while event
        /// </summary>
        /// <param name="timerTimeout">timeout del timer</param>
        private void TimerThreadingTimerCreateImages(int timerTimeout, object sender, System.Windows.Input.MouseEventArgs e)
        {
            // The dispatcher of the calling thread is captured so the ticks, which run on
            // thread-pool threads, can run MouseWhile back on the thread that started the timer.
            object[] parameters = new object[] { sender, e, System.Windows.Threading.Dispatcher.CurrentDispatcher };

            // Due time 0 makes the first tick immediate; the period is timerTimeout milliseconds,
            // 100 when started from MouseDown.
            _mouseWhileTimer = new System.Threading.Timer(TimerThreadingTimerCreateImages_OnTick, parameters, 0, timerTimeout);
        }

        /// <summary>
        /// Esegue il mouse while event con i parametri del timer
        /// </summary>
        /// <param name="distributorLogic">mittente e argomenti dell'evento mouse</param>
        private void TimerThreadingTimerCreateImages_OnTick(object distributorLogic)
        {
            // Dispatcher.Invoke is synchronous, so each tick's thread waits until MouseWhile has
            // finished on the captured dispatcher.
            object[] logics = distributorLogic as object[];

            if (logics == null)
                return;

            // Expects the sender, arguments and dispatcher packed by TimerThreadingTimerCreateImages;
            // anything shorter is ignored.
            if (logics.Length <= 2)
                return;

            ((System.Windows.Threading.Dispatcher)logics[2]).Invoke(new System.Windows.Input.MouseButtonEventHandler(this.MouseWhile), logics[0], logics[1]);
        }

        #endregion

        #region Private methods

        /// <summary>
        /// With execExpr true it reads the column named by columnName and returns the value for the
        /// cell; with execExpr false it writes value and returns null. Unknown column names return
        /// null.
        /// </summary>
        private object GetOrSetProperty(string columnName, object value = null, bool execExpr = true)
        {
            // Outside runtime a write changes nothing and returns null.
            if (!ConfigSuite.RuntimeConfiguration.Program.IsRuntime && !execExpr)
                return null;

            object result = null;

            // While a write runs, GetEngineInfo is attached to the static
            // TagProperty.GetEngineNameEvent; every case leaves through break, so the removal at
            // the end always follows.
            if (!execExpr)
                Kernel.Tag.TagProperty.GetEngineNameEvent += GetEngineInfo;

            switch (columnName)
            {
                // Raw tag value with no expression, quality check or translation.
                case "Value":
                    if (execExpr)
                        result = Prop.Value;
                    else
                        Prop.Value = value;
                    break;

                case "Text_Text":
                {
                    GItemText text = MultiTagItem.GraphicObject as GItemText;
                    if (text == null)
                        break;

                    if (execExpr)
                    {
                        if (Prop == null)
                            break;

                        // A default column shows the raw tag value and skips the quality check,
                        // but the result is still translated below.
                        if (text.WasDefaulColumn)
                        {
                            result = Prop.Value;
                        }
                        else if (IsQualityNotGood())
                        {
                            // A tag of bad quality shows "----"; the break also skips translation.
                            result = "----";
                            break;
                        }
                        else
                        {
                            // decimal_flag is false for tag property indexes 9 and 10 and true for
                            // all others, and it is set before the expression runs.
                            text.Text.decimal_flag = Prop.Index != 10 && Prop.Index != 9;
                            result = text.Text.ExecuteExpression(new object[] { Prop.Type, Prop, Index });
                        }

                        // Translation uses the result's text, so the result must be non-null here.
                        if (Kernel.Helpers.LanguageHelper.IsLanguageEnabled)
                            result = Kernel.Helpers.LanguageHelper.GetLanguageValue(result.ToString());
                    }
                    else if (value != null && text.CheckEsign(value.ToString()))
                    {
                        // A written text is applied only when the e-sign check on the new text
                        // passes; the expression text is set first, then the tag.
                        text.Text.Expression = value.ToString();
                        Prop.Value = value;

                        // The tag value is read back after the write; for example, writing "abc"
                        // to a tag that reads back "0" differs and notifies the owner through
                        // _UpdateTextBoxEvent.
                        if (Prop.Value != null && Prop.Value.ToString().ToUpper() != value.ToString().ToUpper() && _UpdateTextBoxEvent != null)
                            _UpdateTextBoxEvent(this);
                    }
                    break;
                }

                case "Button_Text":
                {
                    GItemButton button = MultiTagItem.GraphicObject as GItemButton;
                    if (button == null)
                        break;

                    if (execExpr)
                    {
                        // Unlike text columns, button text has no default-column shortcut; bad
                        // quality always shows "----".
                        if (IsQualityNotGood())
                        {
                            result = "----";
                            break;
                        }

                        button.Text.decimal_flag = Prop.Index != 10 && Prop.Index != 9;
                        result = button.Text.ExecuteExpression(new object[] { Prop.Type, Prop, Index });

                        if (Kernel.Helpers.LanguageHelper.IsLanguageEnabled)
                            result = Kernel.Helpers.LanguageHelper.GetLanguageValue(result.ToString());
                    }
                    else
                    {
                        // A button write stores the value in the tag without an e-sign check, even
                        // when the value is null.
                        Prop.Value = value;
                    }
                    break;
                }

                case "CheckBox_Text":
                {
                    GItemCheckBox checkBox = MultiTagItem.GraphicObject as GItemCheckBox;
                    if (checkBox == null)
                        break;

                    if (execExpr)
                    {
                        // Same quality rule and decimal_flag rule as the text and button columns.
                        if (IsQualityNotGood())
                        {
                            result = "----";
                            break;
                        }

                        checkBox.Text.decimal_flag = Prop.Index != 10 && Prop.Index != 9;
                        result = checkBox.Text.ExecuteExpression(new object[] { Prop.Type, Prop, Index });

                        if (Kernel.Helpers.LanguageHelper.IsLanguageEnabled)
                            result = Kernel.Helpers.LanguageHelper.GetLanguageValue(result.ToString());
                    }
                    else if (value != null)
                    {
                        // The tag is written only when the value expression is exactly "val"; the
                        // text expression is updated in either case.
                        if (checkBox.Value.Expr == "val")
                            Prop.Value = value;

                        checkBox.Text.Expression = value.ToString();
                    }
                    break;
                }

                case "CheckBox_IsChecked":
                {
                    GItemCheckBox checkBox = MultiTagItem.GraphicObject as GItemCheckBox;
                    if (checkBox == null)
                        break;

                    // Reading turns the expression result into a bool for the check box, depending
                    // on the expression and the tag type.
                    if (execExpr)
                    {
                        checkBox.Value.decimal_flag = Prop.Index != 10 && Prop.Index != 9;
                        result = checkBox.Value.ExecuteExpression(new object[] { Prop.Type, Prop, Index });

                        bool isChecked;
                        if (checkBox.Value.Expr == "val" && Prop.Type == Kernel.Tag.EnumTagType.Boolean)
                        {
                            // Boolean tags read through "val" count as checked for any text other
                            // than "0".
                            isChecked = result.ToString() != "0";
                        }
                        else if (checkBox.Value.Expr == "val" && Prop.Type == Kernel.Tag.EnumTagType.Float)
                        {
                            // Float tags compare against zero formatted with the viewer's
                            // NumberOfDecimals when the parent is a MultiTagViewer, otherwise with
                            // the project decimals; checked means the result text differs from
                            // that formatted zero.
                            WPFHelpers.Converters.ExponentialToDoubleConverter converter = new WPFHelpers.Converters.ExponentialToDoubleConverter();
                            int decimals = ConfigSuite.ProjectSettings.ProjectSettingsHandler.Decimals;
                            if (checkBox.ParentObject is MultiTagViewer)
                                decimals = ((MultiTagViewer)checkBox.ParentObject).NumberOfDecimals.Value;

                            string zero = converter.Convert(0, typeof(double), decimals, System.Threading.Thread.CurrentThread.CurrentCulture).ToString();
                            isChecked = result.ToString() != zero;
                        }
                        else
                        {
                            // For other cases the result must parse as a bool; any text that does
                            // not parse counts as unchecked.
                            bool.TryParse(result.ToString(), out isChecked);
                        }

                        result = isChecked;
                    }
                    else if (value != null && checkBox.CheckEsign(value.ToString()))
                    {
                        // Boolean and Float tags read through "val" store 1 or 0 rather than a
                        // bool; for example "True" stores 1 and sets the expression to "1", while
                        // any text that does not parse stores 0.
                        if (checkBox.Value.Expr == "val" && (Prop.Type == Kernel.Tag.EnumTagType.Boolean || Prop.Type == Kernel.Tag.EnumTagType.Float))
                        {
                            bool isChecked;
                            bool.TryParse(value.ToString(), out isChecked);

                            if (isChecked)
                            {
                                Prop.Value = 1;
                                checkBox.Value.Expression = "1";
                            }
                            else
                            {
                                Prop.Value = 0;
                                checkBox.Value.Expression = "0";
                            }
                        }
                        else
                        {
                            // Otherwise the raw value reaches the tag only through a "val"
                            // expression, and the expression text is always replaced.
                            if (checkBox.Value.Expr == "val")
                                Prop.Value = value;

                            checkBox.Value.Expression = value.ToString();
                        }
                    }
                    break;
                }

                case "Combo_Source":
                {
                    GItemComboBox comboBox = MultiTagItem.GraphicObject as GItemComboBox;
                    if (comboBox != null && execExpr)
                    {
                        // CurrentIndex is set to this row before the source is read, so the items
                        // the combo box returns belong to this row; writes are ignored.
                        comboBox.CurrentIndex = Index;
                        result = comboBox.ComboItemsSource;
                    }
                    break;
                }

                case "Combo_Index":
                {
                    GItemComboBox comboBox = MultiTagItem.GraphicObject as GItemComboBox;
                    if (comboBox == null)
                        break;

                    // When SelectedIndex has a real expression, other than null or "val", its
                    // first referenced tag property for this row is used in place of Prop for both
                    // read and write.
                    Kernel.Tag.ITagProperty indexProp = Prop;
                    if (comboBox.SelectedIndex.Expr != null && comboBox.SelectedIndex.Expr != "val" && comboBox.SelectedIndex.LogicalExpr != null)
                    {
                        Kernel.Tag.ITagProperty[] tagProperties = comboBox.SelectedIndex.LogicalExpr.GetTagProperties(new object[] { Index });
                        if (tagProperties.Length != 0)
                            indexProp = tagProperties[0];
                    }

                    if (execExpr)
                    {
                        result = comboBox.SelectedIndex.ExecuteExpression(new object[] { indexProp.Type, indexProp, Index });

                        int selectedIndex;
                        // A parsed index at or above the item count becomes -1; for example, with
                        // 3 items a result of "5" gives "-1". A result that does not parse leaves
                        // 0, and the value is returned as text.
                        if (int.TryParse(result.ToString(), out selectedIndex) && selectedIndex >= comboBox.ItemsForComboBox.Count)
                            selectedIndex = -1;

                        result = selectedIndex.ToString();
                    }
                    else if (value != null)
                    {
                        // A GItemComboBoxItem is compared and stored by its ItemValue; an
                        // unchanged value is skipped, and a failed e-sign check only sets
                        // ChangedCanceledByEsign.
                        if (value is Graphics.Objects.ItemObjects.GItemComboBoxItem)
                        {
                            string itemValue = ((Graphics.Objects.ItemObjects.GItemComboBoxItem)value).ItemValue;
                            if (indexProp.ValueString != itemValue)
                            {
                                if (comboBox.CheckEsign(itemValue))
                                {
                                    indexProp.Value = itemValue;
                                    comboBox.SelectedIndex.Expression = itemValue;
                                }
                                else
                                {
                                    comboBox.ChangedCanceledByEsign = true;
                                }
                            }
                        }
                        else if (indexProp.ValueString != value.ToString())
                        {
                            // Any other value is compared and stored as text, with the same e-sign
                            // rule as the item case.
                            if (comboBox.CheckEsign(value.ToString()))
                            {
                                indexProp.Value = value;
                                comboBox.SelectedIndex.Expression = value.ToString();
                            }
                            else
                            {
                                comboBox.ChangedCanceledByEsign = true;
                            }
                        }
                    }
                    break;
                }

                case "Combo_Item":
                {
                    GItemComboBox comboBox = MultiTagItem.GraphicObject as GItemComboBox;
                    if (comboBox == null)
                        break;

                    // Same choice of target tag property as Combo_Index, taken from the
                    // SelectedItem expression.
                    Kernel.Tag.ITagProperty itemProp = Prop;
                    if (comboBox.SelectedItem.Expr != null && comboBox.SelectedItem.Expr != "val" && comboBox.SelectedItem.LogicalExpr != null)
                    {
                        Kernel.Tag.ITagProperty[] tagProperties = comboBox.SelectedItem.LogicalExpr.GetTagProperties(new object[] { Index });
                        if (tagProperties.Length != 0)
                            itemProp = tagProperties[0];
                    }

                    if (execExpr)
                    {
                        // The result text is then matched against the combo box items by their
                        // Content text.
                        result = comboBox.SelectedItem.ExecuteExpression(new object[] { itemProp.Type, itemProp, Index });

                        bool found = false;

                        if (_GetGridCellEvent != null)
                        {
                            System.Windows.Controls.DataGridCell cell = _GetGridCellEvent(this);
                            System.Windows.Controls.ComboBox cb = cell != null ? WPFHelpers.WPFHelper.FindVisualChild<System.Windows.Controls.ComboBox>(cell) : null;

                            if (cb != null)
                            {
                                // A populated ComboBox returns its matching ComboBoxItem,
                                // preferring the current selection when its text already matches.
                                if (cb.Items.Count > 0)
                                {
                                    System.Windows.Controls.ComboBoxItem selected = cb.SelectedItem as System.Windows.Controls.ComboBoxItem;

                                    if (selected != null && selected.Content.ToString() == result.ToString())
                                    {
                                        result = cb.SelectedItem;
                                        found = true;
                                    }
                                    else
                                    {
                                        foreach (System.Windows.Controls.ComboBoxItem item in cb.Items)
                                        {
                                            if (item.Content.ToString() == result.ToString())
                                            {
                                                result = item;
                                                found = true;
                                                break;
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // An empty ComboBox is checked against the item's source
                                    // instead; on a match the result text is kept and set as
                                    // SelectedValue.
                                    foreach (System.Windows.Controls.ComboBoxItem item in comboBox.ComboItemsSource)
                                    {
                                        if (item.Content.ToString() == result.ToString())
                                        {
                                            found = true;
                                            break;
                                        }
                                    }

                                    if (found)
                                        cb.SelectedValue = result.ToString();
                                }
                            }
                        }

                        // No handler, no cell, no ComboBox or no match all yield null.
                        if (!found)
                            result = null;
                    }
                    else if (value != null)
                    {
                        // A ComboBoxItem is unwrapped to its Content, which may itself be a
                        // GItemComboBoxItem handled next.
                        if (value is System.Windows.Controls.ComboBoxItem)
                            value = ((System.Windows.Controls.ComboBoxItem)value).Content;

                        // From here the write follows the same compare, e-sign and store steps as
                        // Combo_Index.
                        if (value is Graphics.Objects.ItemObjects.GItemComboBoxItem)
                        {
                            string itemValue = ((Graphics.Objects.ItemObjects.GItemComboBoxItem)value).ItemValue;
                            if (itemProp.ValueString != itemValue)
                            {
                                if (comboBox.CheckEsign(itemValue))
                                {
                                    itemProp.Value = itemValue;
                                    comboBox.SelectedItem.Expression = itemValue;
                                }
                                else
                                {
                                    comboBox.ChangedCanceledByEsign = true;
                                }
                            }
                        }
                        else if (itemProp.ValueString != value.ToString())
                        {
                            if (comboBox.CheckEsign(value.ToString()))
                            {
                                itemProp.Value = value;
                                comboBox.SelectedItem.Expression = value.ToString();
                            }
                            else
                            {
                                comboBox.ChangedCanceledByEsign = true;
                            }
                        }
                    }
                    break;
                }

                case "Image_DynSrc":
                {
                    GItemImage image = MultiTagItem.GraphicObject as GItemImage;
                    if (image == null)
                        break;

                    // Reading gives the dynamic-image expression result; writing sets the static
                    // source file, as Image_SrcFile does.
                    if (execExpr)
                        result = ((GItemExpr)image.DynamicImages.DynamicExpression).ExecuteExpression(new object[] { Prop.Type, Prop, Index });
                    else if (value != null)
                        image.SrcFile.SourceFile = value.ToString();
                    break;
                }

                case "Image_SrcFile":
                {
                    GItemImage image = MultiTagItem.GraphicObject as GItemImage;
                    if (image == null)
                        break;

                    if (execExpr)
                    {
                        // An empty source file gives null; otherwise the file is opened for
                        // reading through the Paths helper.
                        if (!string.IsNullOrEmpty(image.SrcFile.SourceFile))
                            result = Kernel.Helpers.Paths.GetStream(image.SrcFile.Path, System.IO.FileMode.Open, System.IO.FileAccess.Read, true, true);
                    }
                    else if (value != null)
                    {
                        image.SrcFile.SourceFile = value.ToString();
                    }
                    break;
                }

                case "Image_DynImages":
                    // Read-only: returns the dynamic image table of the graphic object cast to an
                    // image item.
                    result = ((GItemImage)MultiTagItem.GraphicObject).DynamicImages.DynamicImage;
                    break;

                case "Text_Background":
                {
                    GItemExpr expr;
                    string source;

                    // With a background expression of "val", as expression text or compiled
                    // source, the text item's own expression is run on the tag's string value;
                    // otherwise the background source runs with its expression text as the second
                    // argument.
                    if (MultiTagItem.BackgroundDynamicSource.Expression.Equals("val")
                        || (MultiTagItem.BackgroundDynamicSource.LogicalExpr != null && MultiTagItem.BackgroundDynamicSource.LogicalExpr.SourceCode.Equals("val")))
                    {
                        expr = ((GItemText)MultiTagItem.GraphicObject).Text;
                        source = Prop.ValueString;
                    }
                    else
                    {
                        expr = MultiTagItem.BackgroundDynamicSource;
                        source = MultiTagItem.BackgroundDynamicSource.Expression;
                    }

                    if (expr == null)
                        break;

                    // A write ignores the chosen expression and stores the value in the tag.
                    if (execExpr)
                        result = expr.ExecuteExpression(new object[] { Prop.Type, source, Index });
                    else
                        Prop.Value = value;
                    break;
                }

                case "Text_DynamicColors":
                    // Read-only colour table used by the background brush lookup.
                    result = MultiTagItem.Background.DynamicColors;
                    break;

                case "Button_StringFormat":
                    // Date and time formats from the project settings joined by a space, given
                    // only for buttons; other graphic objects get null.
                    if (MultiTagItem.GraphicObject is GItemButton)
                        result = string.Concat(ConfigSuite.ProjectSettings.ProjectSettingsHandler.DateFormat, " ", ConfigSuite.ProjectSettings.ProjectSettingsHandler.TimeFormat);
                    break;

                case "CheckBox_StringFormat":
                    if (MultiTagItem.GraphicObject is GItemCheckBox)
                        result = string.Concat(ConfigSuite.ProjectSettings.ProjectSettingsHandler.DateFormat, " ", ConfigSuite.ProjectSettings.ProjectSettingsHandler.TimeFormat);
                    break;

                default:

                    break;
            }

            // Detaches the handler attached for the write, so the static event does not keep this
            // row referenced.
            if (!execExpr)
                Kernel.Tag.TagProperty.GetEngineNameEvent -= GetEngineInfo;

            return result;
        }

        /// <summary>
        /// Indica se la qualità del tag della riga non è buona e il valore va mostrato come "----"
        /// </summary>
        private bool IsQualityNotGood()
        {
            // Only property index 0 of a tag identified by a TagKey is checked; any other
            // property, or a tag that is not a TagKey, counts as good.
            if (Prop.Index != 0)
                return false;

            TagKey tagKey = Prop.Tag as TagKey;
            if (tagKey == null)
                return false;

            // A true value at property index 116 of the same tag turns the check off.
            Kernel.Tag.ITagProperty overrideProp = Kernel.Tag.ViewerTagManager.GetTagProperty(new TagKey(tagKey.Name, 116), false);
            if (overrideProp != null && overrideProp.ValueBool)
                return false;

            Kernel.Tag.ITagProperty qualityProp = Kernel.Tag.ViewerTagManager.GetTagProperty(new TagKey(tagKey.Name, 4), false);
            // A quality property at index 4 with any value other than 192 makes this return true;
            // a missing quality property counts as good.
            return qualityProp != null && qualityProp.ValueInt != 192;
        }

        #endregion

        #region Fields

        /// <summary>
        /// Engine info built once by GetEngineInfo and disposed in Dispose.
        /// </summary>
        private Kernel.Engine.EngineInfo _eng;

        /// <summary>
        /// Repeat timer for the mouse-while action; it exists only between MouseDown and MouseUp or
        /// Dispose.
        /// </summary>
        private System.Threading.Timer _mouseWhileTimer;

        /// <summary>
        /// Makes a second Dispose call do nothing.
        /// </summary>
        private bool _disposed;

        #endregion

        /// <summary>
        /// Restituisce le informazioni dell'engine
        /// </summary>
        private Kernel.Engine.EngineInfo GetEngineInfo()
        {
            // The first call builds and caches the info; later calls return the same instance
            // until Dispose clears it.
            if (_eng != null)
                return _eng;

            // Default id when no parent object can be found; the engine then stays null.
            string engineID = "MultiTagViewer";

            Kernel.Engine.IEngine engine = null;

            MultiTagViewerItem item = MultiTagItem;
            IGraphicObject graphicObject;

            if (item != null)
            {
                Graphics.Objects.ItemObjects.IItemGraphicObject itemGraphicObject = item.GraphicObject;
                if (itemGraphicObject != null)
                    graphicObject = itemGraphicObject.ParentObject;
                else
                    graphicObject = null;
            }
            else
                graphicObject = null;

            AbstractGObject agObject = graphicObject as AbstractGObject;
            if (agObject != null)
            {
                engine = agObject.Engine;

                // Id is the document name, an underscore and the object's name; for example
                // document "Main" with object "MTV1" gives "Main_MTV1", and without a document
                // just "MTV1".
                string prefix = agObject.ParentDocument != null ? agObject.ParentDocument.Name + "_" : "";
                engineID = prefix + agObject.Name.Text;
            }

            _eng = new Kernel.Engine.EngineInfo(engine);
            _eng.Info = engineID;

            return _eng;
        }

        public void ProcessEvent(Kernel.Tag.IEvent ev)
        {
            // Only events carrying a non-empty string in Info refresh the row; any other Info is
            // ignored.
            if (!string.IsNullOrEmpty(ev.Info as string))
            {
                SetChanged("Item[]");
            }
        }

        #region Implementazione INotifyPropertyChanged

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Called with "Item[]" so bindings through the indexer are refreshed.
        /// </summary>
        public void SetChanged(string prop)
        {
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(prop));
        }
        #endregion

        #region INotifyPropertyChanged Members

        public virtual void RegisterOnPropertyChanged(System.ComponentModel.PropertyChangedEventHandler handler)
        {
            // Same de-duplicating registration as the row's other events: the old entry for this
            // method is removed, then the handler is added.
            if (PropertyChanged == null || PropertyChanged != null)
            {
                UnregisterOnPropertyChanged(handler);
                PropertyChanged += handler;
            }
        }

        /// <summary>
        /// Handlers are matched by MethodInfo only, so every handler using the same method is
        /// removed whatever its target.
        /// </summary>
        public virtual void UnregisterOnPropertyChanged(System.ComponentModel.PropertyChangedEventHandler handler)
        {
            Delegate[] eventDelegates;
            if (PropertyChanged != null)
            {
                eventDelegates = PropertyChanged.GetInvocationList();
            }
            else
            {
                return;
            }

            for (int i = 0; i < eventDelegates.Length; i++)
            {
                Delegate existingHandler = eventDelegates[i];
                if (existingHandler.Method == handler.Method)
                {
                    PropertyChanged -= (System.ComponentModel.PropertyChangedEventHandler)existingHandler;
                }
            }
        }

        #endregion

        #region Subscribe

        public void Subscribe(Kernel.Engine.IEngine eng, bool activate)
        {
            if (MultiTagItem != null)
            {
                if (MultiTagItem.GraphicObject != null)
                {
                    // The graphic object subscribes to the engine itself; this row only adds the
                    // quality subscription and the combo box selection.
                    MultiTagItem.GraphicObject.Subscribe(eng, activate);

                    // Quality is subscribed for this row's tag property only when the column path
                    // is "Value" or ends with ".Value".
                    if (MultiTagItem.InternalPath == "Value" || MultiTagItem.InternalPath.EndsWith(".Value"))
                    {
                        MultiTagItem.GraphicObject.SubscribeQuality(eng, activate, Prop);
                    }

                    // On activation the WPF ComboBox selection is set to the current SelectedItem
                    // expression.
                    if (activate && MultiTagItem.GraphicObject is GItemComboBox)
                    {
                        GItemComboBox gicb = MultiTagItem.GraphicObject as GItemComboBox;
                        (MultiTagItem.GraphicObject.Component as System.Windows.Controls.ComboBox).SelectedItem = gicb.SelectedItem.Expression;
                    }
                }
            }
        }

        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            // Cleanup runs through Dispose(true) and finalization is then suppressed.
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    // Must run first, since unhooking reads MultiTagItem, which is set to null
                    // further down.
                    unhookOnPropertyChanged();

                    // A running repeat timer is stopped so no tick calls MouseWhile after
                    // disposal.
                    if (_mouseWhileTimer != null)
                    {
                        _mouseWhileTimer.Dispose();
                        _mouseWhileTimer = null;
                    }

                    if (_eng != null)
                    {
                        _eng.Dispose();
                        _eng = null;
                    }

                    if (MultiTagItem != null)
                    {
                        // The row owns its item and disposes it; after this the indexer and the
                        // mouse handlers no longer work.
                        MultiTagItem.Dispose();
                        MultiTagItem = null;
                    }

                    Prop = null;
                }

                // Indicate that the instance has been disposed.
                _disposed = true;
            }
        }
        #endregion

    }
}
