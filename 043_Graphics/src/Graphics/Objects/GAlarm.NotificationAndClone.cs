/*
 * Connects a GAlarm's sub-properties (brushes, font, grid-index expression, grid-lines flag, order
 * combo, e-sign and alarm configuration) to its change notification, copies them on clone, and
 * subscribes its alarm items to an engine. SetNotificationChange chooses which handlers to attach.
 * PropertyChanged handlers are attached whenever the application is not being validated.
 * PropertyChanging, column-collection and expression-acceptance handlers are attached only when
 * the object is neither subscribed nor running in runtime. ProcessPropertyChanging receives the
 * pre-change events from those sub-objects and renames them to the alarm's own property names
 * before reporting them through the base class. Clone builds on the base copy and replaces each
 * sub-property with the result of that sub-property's Clone.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using Graphics.Objects.Properties;
using Kernel.Engine;
using Kernel.Tag;

namespace Graphics.Objects
{
    public partial class GAlarm : AbstractGObjectWithoutAction, ICloneable, IEventHandler
    {
        /// <summary>
        /// Notificar cambio pre-acción.
        /// </summary>
        /// <param name="obj">objeto lanzador del evento pasado.</param>
        /// <param name="e">Argumentos de evento PropertyChangingEventArgs</param>
        protected override void ProcessPropertyChanging(object obj, PropertyChangingEventArgs e)
        {
            // The sender is typed object, so each test is a reference comparison against a
            // sub-property field. The tests run in a fixed order and the first match wins. A
            // sender that matches none of them falls through to the base handler.
            if (obj == this.alarmConfiguration)
            {
                // Unlike the other branches, this one passes the inner PropertyName through
                // unchanged, so each configuration setting is reported under its own name.
                base.SetChanging(e.PropertyName);
            }
            else if (obj == this.fontProp)
            {
                // Every other sub-object maps to one fixed name, whichever of its own properties
                // changed. For example, any change inside fontProp is reported as AFont.
                base.SetChanging("AFont");
            }
            else if (obj == this.headerForegroundBrush)
            {
                base.SetChanging("AHeaderForeground");
            }
            else if (obj == this.returnedUnackBrush)
            {
                base.SetChanging("AReturnedUnackBrush");
            }
            else if (obj == this.eventBrush)
            {
                base.SetChanging("AEventBrush");
            }
            else if (obj == this.backgroundBrush)
            {
                base.SetChanging("ABackground");
            }
            else if (obj == this.headerBackgroundBrush)
            {
                base.SetChanging("AHeaderBackground");
            }
            else if (obj == this.selectedGridIndex)
            {
                base.SetChanging("ASelectedGridIndex");
            }
            else if (obj == this.selectedLineStyleBrush)
            {
                base.SetChanging("ASelectedLineStyle");
            }
            else if (obj == this.alternatedLineStyleBrush)
            {
                base.SetChanging("AAlternatedLineStyle");
            }
            else if (obj == this.activeUnackBrush)
            {
                base.SetChanging("AActiveUnackBrush");
            }
            else if (obj == this.ShowGridLines2)
            {
                base.SetChanging("AShowGridLines");
            }
            else if (obj == this.orderCombo)
            {
                base.SetChanging("AOrder");
            }
            else if (obj == this.esignConfig)
            {
                base.SetChanging("AEsign");
            }
            else if (obj == this.lineStyleBrush)
            {
                base.SetChanging("ALineStyle");
            }
            else if (obj == this.activeAckBrush)
            {
                base.SetChanging("AActiveAckBrush");
            }
            else
            {
                // Senders that are not among the sub-properties above are handled by the base
                // class.
                base.ProcessPropertyChanging(obj, e);
            }
        }

        #region Notificacion de cambios y operaciones

        /// <summary>
        /// Actualiza el nivel de suscripcion del objeto
        /// </summary>
        /// <returns>False</returns>
        public override bool SetNotificationChange()
        {
            // base.IsSubscribed is read only after this call, so the sub-properties get the
            // subscription state as it stands once the base has run.
            base.SetNotificationChange();
            // Each of the ten brushes and the alarm configuration is told whether this object is
            // subscribed.
            this.backgroundBrush.SetNotificationChanges(base.IsSubscribed);
            this.headerBackgroundBrush.SetNotificationChanges(base.IsSubscribed);
            this.headerForegroundBrush.SetNotificationChanges(base.IsSubscribed);
            this.lineStyleBrush.SetNotificationChanges(base.IsSubscribed);
            this.alternatedLineStyleBrush.SetNotificationChanges(base.IsSubscribed);
            this.selectedLineStyleBrush.SetNotificationChanges(base.IsSubscribed);
            this.eventBrush.SetNotificationChanges(base.IsSubscribed);
            this.activeAckBrush.SetNotificationChanges(base.IsSubscribed);
            this.activeUnackBrush.SetNotificationChanges(base.IsSubscribed);
            this.returnedUnackBrush.SetNotificationChanges(base.IsSubscribed);
            this.alarmConfiguration.SetNotificationChanges(base.IsSubscribed);

            // While the application is being validated, no PropertyChanged handlers are attached,
            // so sub-property changes made then are not forwarded to ProcessPropertyChanged.
            if (!Kernel.Logic.LogicalCompiler.ValidatingApplication)
            {
                this.backgroundBrush.RegisterOnPropertyChanged(new PropertyChangedEventHandler(this.ProcessPropertyChanged));
                this.headerBackgroundBrush.RegisterOnPropertyChanged(new PropertyChangedEventHandler(this.ProcessPropertyChanged));
                this.headerForegroundBrush.RegisterOnPropertyChanged(new PropertyChangedEventHandler(this.ProcessPropertyChanged));
                this.eventBrush.RegisterOnPropertyChanged(new PropertyChangedEventHandler(this.ProcessPropertyChanged));
                this.lineStyleBrush.RegisterOnPropertyChanged(new PropertyChangedEventHandler(this.ProcessPropertyChanged));
                this.alternatedLineStyleBrush.RegisterOnPropertyChanged(new PropertyChangedEventHandler(this.ProcessPropertyChanged));
                this.selectedLineStyleBrush.RegisterOnPropertyChanged(new PropertyChangedEventHandler(this.ProcessPropertyChanged));
                this.eventBrush.RegisterOnPropertyChanged(new PropertyChangedEventHandler(this.ProcessPropertyChanged));
                this.activeAckBrush.RegisterOnPropertyChanged(new PropertyChangedEventHandler(this.ProcessPropertyChanged));
                this.activeUnackBrush.RegisterOnPropertyChanged(new PropertyChangedEventHandler(this.ProcessPropertyChanged));
                this.returnedUnackBrush.RegisterOnPropertyChanged(new PropertyChangedEventHandler(this.ProcessPropertyChanged));
                this.esignConfig.RegisterOnPropertyChanged(new PropertyChangedEventHandler(this.ProcessPropertyChanged));
                this.alarmConfiguration.RegisterOnPropertyChanged(new PropertyChangedEventHandler(this.ProcessPropertyChanged));
                this.selectedGridIndex.RegisterOnPropertyChanged(new PropertyChangedEventHandler(this.ProcessPropertyChanged));
                this.ShowGridLines2.RegisterOnPropertyChanged(new PropertyChangedEventHandler(this.ProcessPropertyChanged));
                this.fontProp.RegisterOnPropertyChanged(new PropertyChangedEventHandler(this.ProcessPropertyChanged));
                this.orderCombo.RegisterOnPropertyChanged(new PropertyChangedEventHandler(this.ProcessPropertyChanged));
            }

            // Subscribed or runtime objects get no pre-change tracking. This branch only removes
            // the AcceptExpression handler from the grid-index expression, which is the
            // counterpart of the registration in the else branch.
            if (base.IsSubscribed || ConfigSuite.RuntimeConfiguration.Program.IsRuntime)
            {
                this.selectedGridIndex.UnregisterOnAcceptExpressionValueEvent(new AcceptExpressionValueHandler(this.AcceptExpression));
            }
            else
            {
                // When the object is neither subscribed nor in runtime, pre-change events from the
                // sub-objects are routed into ProcessPropertyChanging above, which renames them
                // before calling SetChanging.
                if (!Kernel.Logic.LogicalCompiler.ValidatingApplication)
                {
                    this.backgroundBrush.RegisterOnPropertyChanging(new PropertyChangingEventHandler(this.ProcessPropertyChanging));
                    this.headerBackgroundBrush.RegisterOnPropertyChanging(new PropertyChangingEventHandler(this.ProcessPropertyChanging));
                    this.headerForegroundBrush.RegisterOnPropertyChanging(new PropertyChangingEventHandler(this.ProcessPropertyChanging));
                    this.lineStyleBrush.RegisterOnPropertyChanging(new PropertyChangingEventHandler(this.ProcessPropertyChanging));
                    this.alternatedLineStyleBrush.RegisterOnPropertyChanging(new PropertyChangingEventHandler(this.ProcessPropertyChanging));
                    this.selectedLineStyleBrush.RegisterOnPropertyChanging(new PropertyChangingEventHandler(this.ProcessPropertyChanging));
                    this.eventBrush.RegisterOnPropertyChanging(new PropertyChangingEventHandler(this.ProcessPropertyChanging));
                    this.activeAckBrush.RegisterOnPropertyChanging(new PropertyChangingEventHandler(this.ProcessPropertyChanging));
                    this.activeUnackBrush.RegisterOnPropertyChanging(new PropertyChangingEventHandler(this.ProcessPropertyChanging));
                    this.returnedUnackBrush.RegisterOnPropertyChanging(new PropertyChangingEventHandler(this.ProcessPropertyChanging));
                    this.esignConfig.RegisterOnPropertyChanging(new PropertyChangingEventHandler(this.ProcessPropertyChanging));
                    this.alarmConfiguration.RegisterOnPropertyChanging(new PropertyChangingEventHandler(this.ProcessPropertyChanging));
                    this.selectedGridIndex.RegisterOnPropertyChanging(new PropertyChangingEventHandler(this.ProcessPropertyChanging));
                    this.ShowGridLines2.RegisterOnPropertyChanging(new PropertyChangingEventHandler(this.ProcessPropertyChanging));
                    this.fontProp.RegisterOnPropertyChanging(new PropertyChangingEventHandler(this.ProcessPropertyChanging));
                    this.orderCombo.RegisterOnPropertyChanging(new PropertyChangingEventHandler(this.ProcessPropertyChanging));
                }
                // The column-collection and expression-acceptance handlers sit outside the
                // ValidatingApplication check, so they are hooked even during validation.
                this.alarmConfiguration.GridConfig.ColumnsFields.RegisterOnCollectionChanged(new NotifyCollectionChangedEventHandler(this.OnAlarmsCollectionChanged));
                this.selectedGridIndex.RegisterOnAcceptExpressionValueEvent(new AcceptExpressionValueHandler(this.AcceptExpression));
            }

            // This runs on every call, whichever branch was taken. The tag configuration receives
            // a delegate it can call to read the parent document's screen tags.
            this.alarmConfiguration.TagConfig.RegisterOnGetScreenTag(new GAlarmTagEdit.ScreenTags(this.GetParentScreenTags));
            // The result is always false, whatever the subscription state.
            return false;
        }

        private DictionaryOfScreenTags GetParentScreenTags()
        {
            // ParentDocument is read when the delegate is invoked, not when it is registered, so a
            // null parent document at that moment raises a NullReferenceException.
            return this.ParentDocument.ScreenTags;
        }

        #endregion

        #region ICloneable Members

        /// <summary>
        /// Realiza una copia clonada del objecto
        /// </summary>
        /// <returns>GAlarm nuevo</returns>
        public override object Clone()
        {
            // The base copy is taken first. Every sub-property of the copy is then replaced by the
            // object returned from cloning the source's matching sub-property, so the copy does
            // not keep the source's references.
            GAlarm clone = (GAlarm)base.Clone();

            // The configuration is assigned through its field and the rest through their property
            // setters. Each 'as' cast yields null if a Clone returns an object of another type.
            clone.alarmConfiguration = this.alarmConfiguration.Clone() as GAlarmPropertiesConfiguration;
            clone.Background = this.Background.Clone() as GPropBrush;
            clone.HeaderBackground = this.HeaderBackground.Clone() as GPropBrush;
            clone.HeaderForeground = this.HeaderForeground.Clone() as GPropBrush;
            clone.LineStyle = this.LineStyle.Clone() as GPropBrush;
            clone.AlternatedLineStyle = this.AlternatedLineStyle.Clone() as GPropBrush;
            clone.SelectedLineStyle = this.SelectedLineStyle.Clone() as GPropBrush;
            clone.SelectedGridIndex = this.SelectedGridIndex.Clone() as GExpr;
            clone.ReturnedUnackBrush = this.ReturnedUnackBrush.Clone() as GPropBrush;
            clone.ActiveAckBrush = this.ActiveAckBrush.Clone() as GPropBrush;
            clone.ActiveUnackBrush = this.ActiveUnackBrush.Clone() as GPropBrush;
            clone.EventBrush = this.EventBrush.Clone() as GPropBrush;
            clone.ShowGridLines = this.ShowGridLines.Clone() as GPropBool;
            clone.Font = this.Font.Clone() as GFont;
            clone.Esign = this.Esign.Clone() as GEsignConfig;
            clone.Order = this.Order.Clone() as GPropCombo;
            // This method itself attaches no notification handlers to the cloned sub-properties.
            return clone;
        }

        #endregion

        private void SubscribeAlarmItems(IEngine engine, bool subscribe)
        {
            // Polling is restarted with the same flag before the items are walked, so polling and
            // the item subscriptions follow one subscribe or unsubscribe request together.
            this.RestartPolling(subscribe);
            foreach (GAlarmItem item in this.alarmConfiguration.TagConfig.Items)
            {
                // Each item receives this alarm, the engine and the flag. HasDescriptionGroup is
                // evaluated again for every item, so it is never called when the item list is
                // empty.
                item.Subscribe(this, engine, subscribe, this.HasDescriptionGroup());
            }
        }
    }
}
