/*
 * Holds twenty-six on/off flags, each a GPropBool that starts true, which decide which trend
 * toolbar buttons and pen-area columns are shown, and relays their change events as its own.
 * Nothing is relayed until SetNotificationChanges(true) subscribes ProcessPropertyChanged and
 * ProcessPropertyChanging to the current flag objects; those handlers then raise this object's
 * PropertyChanged and PropertyChanging. ShowToolbar, ShowPenArea and HtmlPenAreaParam are
 * recomputed from the flags on every read. Clone, CompareTo and SetValue work flag by flag, and
 * AfterDeserialized puts a true flag back wherever deserialization left a field null.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using Kernel.Helpers;
using Kernel.Logic;
using Kernel.Messages;
using System.Collections.Generic;
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;

namespace Graphics.Objects.Properties
{
    /// <summary>
    /// DataMember sits on the private fields, not on the properties, so the Name strings on those
    /// fields are what serialized data is matched against. Renaming a field is harmless. Changing a
    /// Name makes data written under the old name leave that field null, and AfterDeserialized then
    /// resets it to true.
    /// </summary>
    [DataContract(Name = "GTrendShownSettings", Namespace = "Graphics.Objects")]
    public class GTrendShownSettings : ICloneable, INotifyPropertyChanged, INotifyPropertyChanging, IComparable, IGraphicProperty, ICommonProperty, ITooltip
    {
        #region Data Members

        /// <summary>
        /// Each flag defaults to true through its initializer. The data contract serializer does
        /// not run field initializers or constructors, which is why AfterDeserialized restores the
        /// same default for members absent from the data.
        /// </summary>
        [DataMember(Name = "ShowPlay")]
        private GPropBool showPlay = new GPropBool() { Value = true };

        [DataMember(Name = "ShowPause")]
        private GPropBool showPause = new GPropBool() { Value = true };

        /// <summary>
        /// The contract name is spelled ShowAddpen, with a lower-case p unlike the ShowAddPen
        /// property. Data is matched by this exact string, so it has to stay as written for stored
        /// settings to load into this field.
        /// </summary>
        [DataMember(Name = "ShowAddpen")]
        private GPropBool showAddPen = new GPropBool() { Value = true };

        [DataMember(Name = "ShowSingleMultiScale")]
        private GPropBool showSingleMultiScale = new GPropBool() { Value = true };

        [DataMember(Name = "ShowAdjustScale")]
        private GPropBool showAdjustScale = new GPropBool() { Value = true };

        [DataMember(Name = "ShowPensDatagrid")]
        private GPropBool showPensDatagrid = new GPropBool() { Value = true };

        [DataMember(Name = "ShowZoomPositive")]
        private GPropBool showZoomPositive = new GPropBool() { Value = true };

        [DataMember(Name = "ShowZoomNegative")]
        private GPropBool showZoomNegative = new GPropBool() { Value = true };

        [DataMember(Name = "ShowCursorColor")]
        private GPropBool showCursorColor = new GPropBool() { Value = true };

        [DataMember(Name = "ShowTag")]
        private GPropBool showTag = new GPropBool() { Value = true };

        [DataMember(Name = "ShowDescription")]
        private GPropBool showDescription = new GPropBool() { Value = true };

        [DataMember(Name = "ShowSample")]
        private GPropBool showSample = new GPropBool() { Value = true };

        [DataMember(Name = "ShowLineStyle")]
        private GPropBool showLineStyle = new GPropBool() { Value = true };

        [DataMember(Name = "ShowThickness")]
        private GPropBool showThickness = new GPropBool() { Value = true };

        [DataMember(Name = "ShowPenColor")]
        private GPropBool showPenColor = new GPropBool() { Value = true };

        [DataMember(Name = "ShowInterpolated")]
        private GPropBool showInterpolated = new GPropBool() { Value = true };

        [DataMember(Name = "ShowMin")]
        private GPropBool showMin = new GPropBool() { Value = true };

        [DataMember(Name = "ShowCursorValue")]
        private GPropBool showCursorValue = new GPropBool() { Value = true };

        [DataMember(Name = "ShowTagValue")]
        private GPropBool showTagValue = new GPropBool() { Value = true };

        [DataMember(Name = "ShowMax")]
        private GPropBool showMax = new GPropBool() { Value = true };

        [DataMember(Name = "ShowReset")]
        private GPropBool showReset = new GPropBool() { Value = true };

        [DataMember(Name = "ShowMarker")]
        private GPropBool showMarker = new GPropBool() { Value = true };

        /// <summary>
        /// The doubled word is part of the contract name as well as the field name; per the
        /// property summary this flag governs the pen-area show-legend column itself.
        /// </summary>
        [DataMember(Name = "ShowShowLegend")]
        private GPropBool showShowLegend = new GPropBool() { Value = true };

        /// <summary>
        /// The contract name Showhide has a lower-case h, unlike the ShowHide property; serialized
        /// data is matched by this exact string.
        /// </summary>
        [DataMember(Name = "Showhide")]
        private GPropBool showHide = new GPropBool() { Value = true };

        [DataMember(Name = "ShowSPC")]
        private GPropBool showSPC = new GPropBool() { Value = true };

        [DataMember(Name = "ShowRemove")]
        private GPropBool showRemove = new GPropBool() { Value = true };

        #endregion

        #region Tooltip

        /// <summary>
        /// Hidden from the property grid. It is a read-only, computed tooltip that is evaluated
        /// fresh on every get, so it holds no cached state and nothing needs resetting when project
        /// settings change.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public String TooltipTrendCustomizeArea
        {
            get
            {
                // When project tooltips are switched off the getter returns null rather than an
                // empty string.
                if (!ProjectSettingsHandler.ShowTooltip)
                    return null;

                // Otherwise the localized text for the trend customize area is returned from the
                // string table.
                return StringTable.PropertyGrid_Config_TrendCustomizeArea;
            }
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Show button play
        /// </summary>
        public GPropBool ShowPlay
        {
            get => showPlay;
            // The setter only replaces the field. It raises no event and moves no subscriptions,
            // so handlers hooked by SetNotificationChanges stay on the previous object until that
            // method runs again for the new one. The same holds for every flag property below.
            set
            {
                showPlay = value;
            }
        }

        /// <summary>
        /// Show button pause
        /// </summary>
        public GPropBool ShowPause
        {
            get => showPause;
            set
            {
                showPause = value;
            }
        }

        /// <summary>
        /// Show button add pen
        /// </summary>
        public GPropBool ShowAddPen
        {
            get => showAddPen;
            set
            {
                showAddPen = value;
            }
        }

        /// <summary>
        /// Show button single or multi-scale
        /// </summary>
        public GPropBool ShowSingleMultiScale
        {
            get => showSingleMultiScale;
            set
            {
                showSingleMultiScale = value;
            }
        }

        /// <summary>
        /// Show button adjust scale
        /// </summary>
        public GPropBool ShowAdjustScale
        {
            get => showAdjustScale;
            set
            {
                showAdjustScale = value;
            }
        }

        /// <summary>
        /// Show show button penarea toggle
        /// </summary>
        public GPropBool ShowPensDatagrid
        {
            get => showPensDatagrid;
            set
            {
                showPensDatagrid = value;
            }
        }

        /// <summary>
        /// Show button zoom positive
        /// </summary>
        public GPropBool ShowZoomPositive
        {
            get => showZoomPositive;
            set
            {
                showZoomPositive = value;
            }
        }

        /// <summary>
        /// Show button zoom negative
        /// </summary>
        public GPropBool ShowZoomNegative
        {
            get => showZoomNegative;
            set
            {
                showZoomNegative = value;
            }
        }

        /// <summary>
        /// Show button cursor color
        /// </summary>
        public GPropBool ShowCursorColor
        {
            get => showCursorColor;
            set
            {
                showCursorColor = value;
            }
        }

        /// <summary>
        /// Show column tag in Pen area
        /// </summary>
        public GPropBool ShowTag
        {
            get => showTag;
            set
            {
                showTag = value;
            }
        }

        /// <summary>
        /// Show column description in Pen area
        /// </summary>
        public GPropBool ShowDescription
        {
            get => showDescription;
            set
            {
                showDescription = value;
            }
        }

        /// <summary>
        /// Show column sample in Pen area
        /// </summary>
        public GPropBool ShowSample
        {
            get => showSample;
            set
            {
                showSample = value;
            }
        }

        /// <summary>
        /// Show column line style in Pen area
        /// </summary>
        public GPropBool ShowLineStyle
        {
            get => showLineStyle;
            set
            {
                showLineStyle = value;
            }
        }

        /// <summary>
        /// Show column Thickness in Pen area
        /// </summary>
        public GPropBool ShowThickness
        {
            get => showThickness;
            set
            {
                showThickness = value;
            }
        }

        /// <summary>
        /// Show column pen color in Pen area
        /// </summary>
        public GPropBool ShowPenColor
        {
            get => showPenColor;
            set
            {
                showPenColor = value;
            }
        }

        /// <summary>
        /// Show column interpolated in Pen area
        /// </summary>
        public GPropBool ShowInterpolated
        {
            get => showInterpolated;
            set
            {
                showInterpolated = value;
            }
        }

        /// <summary>
        /// Show column min in Pen area
        /// </summary>
        public GPropBool ShowMin
        {
            get => showMin;
            set
            {
                showMin = value;
            }
        }

        /// <summary>
        /// Show column cursor value in Pen area
        /// </summary>
        public GPropBool ShowCursorValue
        {
            get => showCursorValue;
            set
            {
                showCursorValue = value;
            }
        }

        /// <summary>
        /// Show column tag value in Pen area
        /// </summary>
        public GPropBool ShowTagValue
        {
            get => showTagValue;
            set
            {
                showTagValue = value;
            }
        }

        /// <summary>
        /// Show column max in Pen area
        /// </summary>
        public GPropBool ShowMax
        {
            get => showMax;
            set
            {
                showMax = value;
            }
        }

        /// <summary>
        /// Show column reset in Pen area
        /// </summary>
        public GPropBool ShowReset
        {
            get => showReset;
            set
            {
                showReset = value;
            }
        }

        /// <summary>
        /// Show column marker in Pen area
        /// </summary>
        public GPropBool ShowMarker
        {
            get => showMarker;
            set
            {
                showMarker = value;
            }
        }
        
        /// <summary>
        /// Show column show legend in Pen area
        /// </summary>
        public GPropBool ShowShowLegend
        {
            get => showShowLegend;
            set
            {
                showShowLegend = value;
            }
        }

        /// <summary>
        /// Show column hide in Pen area
        /// </summary>
        public GPropBool ShowHide
        {
            get => showHide;
            set
            {
                showHide = value;
            }
        }
        
        /// <summary>
        /// Show column SPC in Pen area
        /// </summary>
        public GPropBool ShowSPC
        {
            get => showSPC;
            set
            {
                showSPC = value;
            }
        }

        /// <summary>
        /// Show column remove in Pen area
        /// </summary>
        public GPropBool ShowRemove
        {
            get => showRemove;
            set
            {
                showRemove = value;
            }
        }
        
        /// <summary>
        /// True when at least one of the nine toolbar-button flags is on. For example, with every
        /// button flag false except ShowZoomNegative the result is still true; only all nine being
        /// false yields false. Pen-area flags play no part. Being computed, it raises no change
        /// notification of its own; listeners see only the individual flag's name from
        /// ProcessPropertyChanged.
        /// </summary>
        public bool ShowToolbar
        {
            get
            {
                if (ShowPlay.Value || 
                    ShowPause.Value || 
                    ShowAddPen.Value || 
                    ShowSingleMultiScale.Value || 
                    ShowAdjustScale.Value || 
                    ShowPensDatagrid.Value || 
                    ShowZoomPositive.Value || 
                    ShowZoomNegative.Value ||
                    ShowCursorColor.Value)
                    return true;

                return false;
            }
        }
        
        /// <summary>
        /// True when at least one of the seventeen pen-area column flags, Tag through Remove, is
        /// on, and false only when all seventeen are off. Toolbar flags play no part. Like
        /// ShowToolbar, it is never announced through PropertyChanged, so a listener has to re-read
        /// it when any single pen-area flag reports a change.
        /// </summary>
        public bool ShowPenArea
        {
            get
            {
                if (ShowTag.Value ||
                    ShowDescription.Value ||
                    ShowSample.Value ||
                    ShowLineStyle.Value ||
                    ShowThickness.Value ||
                    ShowPenColor.Value ||
                    ShowInterpolated.Value ||
                    ShowMin.Value ||
                    ShowCursorValue.Value ||
                    ShowTagValue.Value ||
                    ShowMax.Value ||
                    ShowReset.Value ||
                    ShowMarker.Value ||
                    ShowShowLegend.Value || 
                    ShowHide.Value ||
                    ShowSPC.Value ||
                    ShowRemove.Value)
                    return true;
                
                return false;
            }
        }
        
        /// <summary>
        /// Builds brace-wrapped text of the seventeen pen-area flags as unquoted key:value pairs,
        /// each value the literal true or false, rebuilt on every read. With all flags at their
        /// default it starts {showTag:true, showDescription:true, and ends showRemove:true}. Where
        /// the format literal is split across lines there is no space after the comma, so
        /// showThickness is followed directly by showPenColor and showMarker by showShowLegend.
        /// Keys and placeholder indexes have to be kept in step when a flag is added.
        /// </summary>
        public string HtmlPenAreaParam => "{" + string.Format("showTag:{0}, showDescription:{1}, showSample:{2}, showLineStyle:{3}, showThickness:{4}," +
"showPenColor:{5}, showInterpolated:{6}, showMin:{7}, showCursorValue:{8}, showTagValue:{9}, showMax:{10}, showReset:{11}, showMarker:{12}," +
"showShowLegend:{13}, showHide:{14}, showSPC:{15}, showRemove:{16}",ShowTag.Value ? "true" : "false", ShowDescription.Value ? "true" : "false", ShowSample.Value ? "true" : "false",
ShowLineStyle.Value ? "true" : "false", ShowThickness.Value ? "true" : "false", ShowPenColor.Value ? "true" : "false", ShowInterpolated.Value ? "true" : "false", ShowMin.Value ? "true" : "false", 
ShowCursorValue.Value ? "true" : "false", ShowTagValue.Value ? "true" : "false", ShowMax.Value ? "true" : "false", ShowReset.Value ? "true" : "false",
ShowMarker.Value ? "true" : "false", ShowShowLegend.Value ? "true" : "false", ShowHide.Value ? "true" : "false", ShowSPC.Value ? "true" : "false", ShowRemove.Value ? "true" : "false") + "}";

        #endregion

        #region Notification Changes

        /// <summary>
        /// Attaches (true) or detaches (false) this object's relay handlers on each of the
        /// twenty-six current flag objects. Subscriptions live on those instances, so after a flag
        /// property is given a new object this method has to run again for it to be relayed.
        /// Changed-handlers are processed in both directions first; the changing-handlers follow
        /// only when validation is not running.
        /// </summary>
        public void SetNotificationChanges(bool register)
        {
            if (register)
            {
                ShowPlay.RegisterOnPropertyChanged(ProcessPropertyChanged);
                ShowPause.RegisterOnPropertyChanged(ProcessPropertyChanged);
                ShowAddPen.RegisterOnPropertyChanged(ProcessPropertyChanged);
                ShowSingleMultiScale.RegisterOnPropertyChanged(ProcessPropertyChanged);
                ShowAdjustScale.RegisterOnPropertyChanged(ProcessPropertyChanged);
                ShowPensDatagrid.RegisterOnPropertyChanged(ProcessPropertyChanged);
                ShowZoomPositive.RegisterOnPropertyChanged(ProcessPropertyChanged);
                ShowZoomNegative.RegisterOnPropertyChanged(ProcessPropertyChanged);
                ShowCursorColor.RegisterOnPropertyChanged(ProcessPropertyChanged);
                ShowTag.RegisterOnPropertyChanged(ProcessPropertyChanged);
                ShowDescription.RegisterOnPropertyChanged(ProcessPropertyChanged);
                ShowSample.RegisterOnPropertyChanged(ProcessPropertyChanged);
                ShowLineStyle.RegisterOnPropertyChanged(ProcessPropertyChanged);
                ShowThickness.RegisterOnPropertyChanged(ProcessPropertyChanged);
                ShowPenColor.RegisterOnPropertyChanged(ProcessPropertyChanged);
                ShowInterpolated.RegisterOnPropertyChanged(ProcessPropertyChanged);
                ShowMin.RegisterOnPropertyChanged(ProcessPropertyChanged);
                ShowCursorValue.RegisterOnPropertyChanged(ProcessPropertyChanged);
                ShowTagValue.RegisterOnPropertyChanged(ProcessPropertyChanged);
                ShowMax.RegisterOnPropertyChanged(ProcessPropertyChanged);
                ShowReset.RegisterOnPropertyChanged(ProcessPropertyChanged);
                ShowMarker.RegisterOnPropertyChanged(ProcessPropertyChanged);
                ShowShowLegend.RegisterOnPropertyChanged(ProcessPropertyChanged);
                ShowHide.RegisterOnPropertyChanged(ProcessPropertyChanged);
                ShowSPC.RegisterOnPropertyChanged(ProcessPropertyChanged);
                ShowRemove.RegisterOnPropertyChanged(ProcessPropertyChanged);
            }
            else
            {
                ShowPlay.UnregisterOnPropertyChanged(ProcessPropertyChanged);
                ShowPause.UnregisterOnPropertyChanged(ProcessPropertyChanged);
                ShowAddPen.UnregisterOnPropertyChanged(ProcessPropertyChanged);
                ShowSingleMultiScale.UnregisterOnPropertyChanged(ProcessPropertyChanged);
                ShowAdjustScale.UnregisterOnPropertyChanged(ProcessPropertyChanged);
                ShowPensDatagrid.UnregisterOnPropertyChanged(ProcessPropertyChanged);
                ShowZoomPositive.UnregisterOnPropertyChanged(ProcessPropertyChanged);
                ShowZoomNegative.UnregisterOnPropertyChanged(ProcessPropertyChanged);
                ShowCursorColor.UnregisterOnPropertyChanged(ProcessPropertyChanged);
                ShowTag.UnregisterOnPropertyChanged(ProcessPropertyChanged);
                ShowDescription.UnregisterOnPropertyChanged(ProcessPropertyChanged);
                ShowSample.UnregisterOnPropertyChanged(ProcessPropertyChanged);
                ShowLineStyle.UnregisterOnPropertyChanged(ProcessPropertyChanged);
                ShowThickness.UnregisterOnPropertyChanged(ProcessPropertyChanged);
                ShowPenColor.UnregisterOnPropertyChanged(ProcessPropertyChanged);
                ShowInterpolated.UnregisterOnPropertyChanged(ProcessPropertyChanged);
                ShowMin.UnregisterOnPropertyChanged(ProcessPropertyChanged);
                ShowCursorValue.UnregisterOnPropertyChanged(ProcessPropertyChanged);
                ShowTagValue.UnregisterOnPropertyChanged(ProcessPropertyChanged);
                ShowMax.UnregisterOnPropertyChanged(ProcessPropertyChanged);
                ShowReset.UnregisterOnPropertyChanged(ProcessPropertyChanged);
                ShowMarker.UnregisterOnPropertyChanged(ProcessPropertyChanged);
                ShowShowLegend.UnregisterOnPropertyChanged(ProcessPropertyChanged);
                ShowHide.UnregisterOnPropertyChanged(ProcessPropertyChanged);
                ShowSPC.UnregisterOnPropertyChanged(ProcessPropertyChanged);
                ShowRemove.UnregisterOnPropertyChanged(ProcessPropertyChanged);
            }

            // Returning here skips the PropertyChanging subscriptions entirely. During validation
            // only PropertyChanged is relayed, and a detach call leaves any existing
            // changing-handlers attached.
            if (LogicalCompiler.ValidatingApplication)
                return;

            // Detaching the changing-handlers runs only for register false, and the next block
            // only for register true; exactly one of the two runs.
            if (!register)
            {
                ShowPlay.UnregisterOnPropertyChanging(ProcessPropertyChanging);
                ShowPause.UnregisterOnPropertyChanging(ProcessPropertyChanging);
                ShowAddPen.UnregisterOnPropertyChanging(ProcessPropertyChanging);
                ShowSingleMultiScale.UnregisterOnPropertyChanging(ProcessPropertyChanging);
                ShowAdjustScale.UnregisterOnPropertyChanging(ProcessPropertyChanging);
                ShowPensDatagrid.UnregisterOnPropertyChanging(ProcessPropertyChanging);
                ShowZoomPositive.UnregisterOnPropertyChanging(ProcessPropertyChanging);
                ShowZoomNegative.UnregisterOnPropertyChanging(ProcessPropertyChanging);
                ShowCursorColor.UnregisterOnPropertyChanging(ProcessPropertyChanging);
                ShowTag.UnregisterOnPropertyChanging(ProcessPropertyChanging);
                ShowDescription.UnregisterOnPropertyChanging(ProcessPropertyChanging);
                ShowSample.UnregisterOnPropertyChanging(ProcessPropertyChanging);
                ShowLineStyle.UnregisterOnPropertyChanging(ProcessPropertyChanging);
                ShowThickness.UnregisterOnPropertyChanging(ProcessPropertyChanging);
                ShowPenColor.UnregisterOnPropertyChanging(ProcessPropertyChanging);
                ShowInterpolated.UnregisterOnPropertyChanging(ProcessPropertyChanging);
                ShowMin.UnregisterOnPropertyChanging(ProcessPropertyChanging);
                ShowCursorValue.UnregisterOnPropertyChanging(ProcessPropertyChanging);
                ShowTagValue.UnregisterOnPropertyChanging(ProcessPropertyChanging);
                ShowMax.UnregisterOnPropertyChanging(ProcessPropertyChanging);
                ShowReset.UnregisterOnPropertyChanging(ProcessPropertyChanging);
                ShowMarker.UnregisterOnPropertyChanging(ProcessPropertyChanging);
                ShowShowLegend.UnregisterOnPropertyChanging(ProcessPropertyChanging);
                ShowHide.UnregisterOnPropertyChanging(ProcessPropertyChanging);
                ShowSPC.UnregisterOnPropertyChanging(ProcessPropertyChanging);
                ShowRemove.UnregisterOnPropertyChanging(ProcessPropertyChanging);
            }

            if (register)
            {
                ShowPlay.RegisterOnPropertyChanging(ProcessPropertyChanging);
                ShowPause.RegisterOnPropertyChanging(ProcessPropertyChanging);
                ShowAddPen.RegisterOnPropertyChanging(ProcessPropertyChanging);
                ShowSingleMultiScale.RegisterOnPropertyChanging(ProcessPropertyChanging);
                ShowAdjustScale.RegisterOnPropertyChanging(ProcessPropertyChanging);
                ShowPensDatagrid.RegisterOnPropertyChanging(ProcessPropertyChanging);
                ShowZoomPositive.RegisterOnPropertyChanging(ProcessPropertyChanging);
                ShowZoomNegative.RegisterOnPropertyChanging(ProcessPropertyChanging);
                ShowCursorColor.RegisterOnPropertyChanging(ProcessPropertyChanging);
                ShowTag.RegisterOnPropertyChanging(ProcessPropertyChanging);
                ShowDescription.RegisterOnPropertyChanging(ProcessPropertyChanging);
                ShowSample.RegisterOnPropertyChanging(ProcessPropertyChanging);
                ShowLineStyle.RegisterOnPropertyChanging(ProcessPropertyChanging);
                ShowThickness.RegisterOnPropertyChanging(ProcessPropertyChanging);
                ShowPenColor.RegisterOnPropertyChanging(ProcessPropertyChanging);
                ShowInterpolated.RegisterOnPropertyChanging(ProcessPropertyChanging);
                ShowMin.RegisterOnPropertyChanging(ProcessPropertyChanging);
                ShowCursorValue.RegisterOnPropertyChanging(ProcessPropertyChanging);
                ShowTagValue.RegisterOnPropertyChanging(ProcessPropertyChanging);
                ShowMax.RegisterOnPropertyChanging(ProcessPropertyChanging);
                ShowReset.RegisterOnPropertyChanging(ProcessPropertyChanging);
                ShowMarker.RegisterOnPropertyChanging(ProcessPropertyChanging);
                ShowShowLegend.RegisterOnPropertyChanging(ProcessPropertyChanging);
                ShowHide.RegisterOnPropertyChanging(ProcessPropertyChanging);
                ShowSPC.RegisterOnPropertyChanging(ProcessPropertyChanging);
                ShowRemove.RegisterOnPropertyChanging(ProcessPropertyChanging);
            }
        }

        /// <summary>
        /// Maps the sender back to the outer property name by comparing it by reference with each
        /// field, then raises PropertyChanged under that name; the flag's own event args are
        /// ignored. A sender that matches no current field, such as a flag object replaced through
        /// a setter after it was subscribed, raises nothing. Example: a change reported by showSPC
        /// arrives here and listeners of this object see ShowSPC.
        /// </summary>
        protected void ProcessPropertyChanged(object obj, PropertyChangedEventArgs e)
        {
            if (obj == showPlay)
                OnPropertyChanged("ShowPlay");
            else if (obj == showPause)
                OnPropertyChanged("ShowPause");
            else if (obj == showAddPen)
                OnPropertyChanged("ShowAddPen");
            else if (obj == showSingleMultiScale)
                OnPropertyChanged("ShowSingleMultiScale");
            else if (obj == showAdjustScale)
                OnPropertyChanged("ShowAdjustScale");
            else if (obj == showPensDatagrid)
                OnPropertyChanged("ShowPensDatagrid");
            else if (obj == showZoomPositive)
                OnPropertyChanged("ShowZoomPositive");
            else if (obj == showZoomNegative)
                OnPropertyChanged("ShowZoomNegative");
            else if (obj == showCursorColor)
                OnPropertyChanged("ShowCursorColor");
            else if (obj == showTag)
                OnPropertyChanged("ShowTag");
            else if (obj == showDescription)
                OnPropertyChanged("ShowDescription");
            else if (obj == showSample)
                OnPropertyChanged("ShowSample");
            else if (obj == showLineStyle)
                OnPropertyChanged("ShowLineStyle");
            else if (obj == showThickness)
                OnPropertyChanged("ShowThickness");
            else if (obj == showPenColor)
                OnPropertyChanged("ShowPenColor");
            else if (obj == showInterpolated)
                OnPropertyChanged("ShowInterpolated");
            else if (obj == showMin)
                OnPropertyChanged("ShowMin");
            else if (obj == showCursorValue)
                OnPropertyChanged("ShowCursorValue");
            else if (obj == showTagValue)
                OnPropertyChanged("ShowTagValue");
            else if (obj == showMax)
                OnPropertyChanged("ShowMax");
            else if (obj == showReset)
                OnPropertyChanged("ShowReset");
            else if (obj == showMarker)
                OnPropertyChanged("ShowMarker");
            else if (obj == showShowLegend)
                OnPropertyChanged("ShowShowLegend");
            else if (obj == showHide)
                OnPropertyChanged("ShowHide");
            else if (obj == showSPC)
                OnPropertyChanged("ShowSPC");
            else if (obj == showRemove)
                OnPropertyChanged("ShowRemove");
        }

        /// <summary>
        /// Unlike the changed path it does not look at the sender: it forwards the PropertyName the
        /// flag object reported, so listeners get that inner name rather than an outer name such as
        /// ShowPlay.
        /// </summary>
        protected void ProcessPropertyChanging(object obj, PropertyChangingEventArgs e)
        {
            OnPropertyChanging(e.PropertyName);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Checks for subscribers first, because invoking a null event delegate would throw
        /// NullReferenceException.
        /// </summary>
        private void OnPropertyChanged(String name)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(name));
        }

        /// <summary>
        /// Does nothing while LogicalCompiler.ValidatingApplication is set, so no listener is
        /// attached during validation.
        /// </summary>
        public void RegisterOnPropertyChanged(PropertyChangedEventHandler handler)
        {
            if (LogicalCompiler.ValidatingApplication)
                return;

            // Removing any delegate with the same method before adding means registering the same
            // handler twice leaves one subscription, not two calls per change.
            if (PropertyChanged != null)
                UnregisterOnPropertyChanged(handler);

            PropertyChanged += handler;
        }

        /// <summary>
        /// Walks the invocation list and removes every delegate whose Method equals the handler's,
        /// ignoring the delegate's target object. Because matching uses the method only, the same
        /// method bound to another instance is removed too; together with RegisterOnPropertyChanged
        /// this keeps at most one subscriber per handler method.
        /// </summary>
        public void UnregisterOnPropertyChanged(PropertyChangedEventHandler handler)
        {
            Delegate[] delegates;
            Delegate d;
            if (PropertyChanged != null)
            {
                // GetInvocationList returns a new array, so removing delegates from the event
                // inside the loop does not disturb the iteration.
                delegates = PropertyChanged.GetInvocationList();
                for (int i = 0; i < delegates.Length; i++)
                {
                    d = delegates[i];
                    if (d.Method == handler.Method)
                        PropertyChanged -= (PropertyChangedEventHandler)d;
                }
            }
        }

        public event PropertyChangingEventHandler PropertyChanging;

        /// <summary>
        /// Returns early when nobody listens, for the same null-delegate reason as
        /// OnPropertyChanged.
        /// </summary>
        private void OnPropertyChanging(String name)
        {
            if (PropertyChanging == null)
                return;
            PropertyChanging(this, new PropertyChangingEventArgs(name));
        }

        /// <summary>
        /// Same rules as RegisterOnPropertyChanged: nothing during validation, and an existing
        /// delegate with the same method is removed before the handler is added.
        /// </summary>
        public void RegisterOnPropertyChanging(PropertyChangingEventHandler handler)
        {
            if (LogicalCompiler.ValidatingApplication)
                return;

            if (PropertyChanging != null)
                UnregisterOnPropertyChanging(handler);

            PropertyChanging += handler;
        }

        /// <summary>
        /// Removes every delegate whose Method matches the handler's, whatever its target, working
        /// over a copied invocation list just as UnregisterOnPropertyChanged does.
        /// </summary>
        public void UnregisterOnPropertyChanging(PropertyChangingEventHandler handler)
        {
            Delegate[] delegates;
            if (PropertyChanging != null)
            {
                delegates = PropertyChanging.GetInvocationList();
                Delegate d;
                for (int i = 0; i < delegates.Length; i++)
                {
                    d = delegates[i];
                    if (d.Method == handler.Method)
                        PropertyChanging -= (PropertyChangingEventHandler)d;
                }
            }
        }

        /// <summary>
        /// Builds a new instance and assigns each flag's own Clone result through the property
        /// setters; the new instance's initializer flags are created and then replaced. Event
        /// subscribers, InUndoRedo and IsCommonPropertyEqual are not carried over, so the copy
        /// starts with no listeners and relays nothing until SetNotificationChanges(true) is called
        /// on it.
        /// </summary>
        public object Clone()
        {
            // The as cast yields null for any flag whose Clone returns something other than a
            // GPropBool, and that null is stored as is.
            return new GTrendShownSettings()
            {
                ShowPlay = ShowPlay.Clone() as GPropBool,
                ShowPause = ShowPause.Clone() as GPropBool,
                ShowAddPen = ShowAddPen.Clone() as GPropBool,
                ShowSingleMultiScale = ShowSingleMultiScale.Clone() as GPropBool,
                ShowAdjustScale = ShowAdjustScale.Clone() as GPropBool,
                ShowPensDatagrid = ShowPensDatagrid.Clone() as GPropBool,
                ShowZoomPositive = ShowZoomPositive.Clone() as GPropBool,
                ShowZoomNegative = ShowZoomNegative.Clone() as GPropBool,
                ShowCursorColor = ShowCursorColor.Clone() as GPropBool,
                ShowTag = ShowTag.Clone() as GPropBool,
                ShowDescription = ShowDescription.Clone() as GPropBool,
                ShowSample = ShowSample.Clone() as GPropBool,
                ShowThickness = ShowThickness.Clone() as GPropBool,
                ShowPenColor = ShowPenColor.Clone() as GPropBool,
                ShowInterpolated = ShowInterpolated.Clone() as GPropBool,
                ShowMin = ShowMin.Clone() as GPropBool,
                ShowCursorValue = ShowCursorValue.Clone() as GPropBool,
                ShowTagValue = ShowTagValue.Clone() as GPropBool,
                ShowMax = ShowMax.Clone() as GPropBool,
                ShowReset = ShowReset.Clone() as GPropBool,
                ShowMarker = ShowMarker.Clone() as GPropBool,
                ShowShowLegend = ShowShowLegend.Clone() as GPropBool,
                ShowHide = ShowHide.Clone() as GPropBool,
                ShowSPC = ShowSPC.Clone() as GPropBool,
                ShowRemove = ShowRemove.Clone() as GPropBool,
                ShowLineStyle = ShowLineStyle.Clone() as GPropBool,
            };
        }

        /// <summary>
        /// Works as an equality test, not an ordering. It returns 1 when obj is null, is not a
        /// GTrendShownSettings, or differs in any flag by GPropBool.Equals, and 0 only when all
        /// twenty-six agree; it never returns a negative value.
        /// </summary>
        public int CompareTo(object obj)
        {
            GTrendShownSettings other = obj as GTrendShownSettings;
            // The or-chain stops at the first differing flag, so later flags are not compared once
            // one mismatch is found.
            if (other == null || 
                (!other.ShowPlay.Equals(ShowPlay)) || 
                (!other.ShowPause.Equals(ShowPause)) || 
                (!other.ShowAddPen.Equals(ShowAddPen)) || 
                (!other.ShowSingleMultiScale.Equals(ShowSingleMultiScale)) || 
                (!other.ShowAdjustScale.Equals(ShowAdjustScale)) || 
                (!other.ShowPensDatagrid.Equals(ShowPensDatagrid)) ||
                (!other.ShowZoomPositive.Equals(ShowZoomPositive)) ||
                (!other.ShowZoomNegative.Equals(ShowZoomNegative)) ||
                (!other.ShowCursorColor.Equals(ShowCursorColor)) ||
                (!other.ShowTag.Equals(ShowTag)) || 
                (!other.ShowDescription.Equals(ShowDescription)) || 
                (!other.ShowSample.Equals(ShowSample)) || 
                (!other.ShowLineStyle.Equals(ShowLineStyle)) || 
                (!other.ShowThickness.Equals(ShowThickness)) ||
                (!other.ShowPenColor.Equals(ShowPenColor)) || 
                (!other.ShowInterpolated.Equals(ShowInterpolated)) || 
                (!other.ShowMin.Equals(ShowMin)) || 
                (!other.ShowCursorValue.Equals(ShowCursorValue)) ||
                (!other.ShowTagValue.Equals(ShowTagValue)) || 
                (!other.ShowMax.Equals(ShowMax)) || 
                (!other.ShowReset.Equals(ShowReset)) || 
                (!other.ShowMarker.Equals(ShowMarker)) || 
                (!other.ShowShowLegend.Equals(ShowShowLegend)) || 
                (!other.ShowHide.Equals(ShowHide)) || 
                (!other.ShowSPC.Equals(ShowSPC)) || 
                (!other.ShowRemove.Equals(ShowRemove)))
                return 1;

            return 0;
        }

        /// <summary>
        /// Copies one flag's Value, chosen by propertyName, from another settings object into the
        /// existing flag object here, so the instance that handlers were attached to stays in
        /// place. Example: SetValue(other, "ShowMin") with other.ShowMin.Value false sets only
        /// ShowMin.Value to false and leaves the other twenty-five flags untouched.
        /// </summary>
        public void SetValue(object newValue, string propertyName)
        {
            GTrendShownSettings settings = newValue as GTrendShownSettings;
            // A null newValue, or one that is not a GTrendShownSettings, leaves everything
            // unchanged.
            if (settings == null)
                return;

            // Names are matched case-sensitively against the outer property names; a name with no
            // case, including TooltipTrendCustomizeArea or a lower-case key from HtmlPenAreaParam,
            // does nothing.
            switch (propertyName)
            {
                case "ShowPlay":
                    ShowPlay.Value = settings.ShowPlay.Value;
                    break;
                case "ShowPause":
                    ShowPause.Value = settings.ShowPause.Value;
                    break;
                case "ShowAddPen":
                    ShowAddPen.Value = settings.ShowAddPen.Value;
                    break;
                case "ShowSingleMultiScale":
                    ShowSingleMultiScale.Value = settings.ShowSingleMultiScale.Value;
                    break;
                case "ShowAdjustScale":
                    ShowAdjustScale.Value = settings.ShowAdjustScale.Value;
                    break;
                case "ShowPensDatagrid":
                    ShowPensDatagrid.Value = settings.ShowPensDatagrid.Value;
                    break;
                case "ShowZoomPositive":
                    ShowZoomPositive.Value = settings.ShowZoomPositive.Value;
                    break;
                case "ShowZoomNegative":
                    ShowZoomNegative.Value = settings.ShowZoomNegative.Value;
                    break;
                case "ShowCursorColor":
                    ShowCursorColor.Value = settings.ShowCursorColor.Value;
                    break;
                case "ShowTag":
                    ShowTag.Value = settings.ShowTag.Value;
                    break;
                case "ShowDescription":
                    ShowDescription.Value = settings.ShowDescription.Value;
                    break;
                case "ShowSample":
                    ShowSample.Value = settings.ShowSample.Value;
                    break;
                case "ShowLineStyle":
                    ShowLineStyle.Value = settings.ShowLineStyle.Value;
                    break;
                case "ShowThickness":
                    ShowThickness.Value = settings.ShowThickness.Value;
                    break;
                case "ShowPenColor":
                    ShowPenColor.Value = settings.ShowPenColor.Value;
                    break;
                case "ShowInterpolated":
                    ShowInterpolated.Value = settings.ShowInterpolated.Value;
                    break;
                case "ShowMin":
                    ShowMin.Value = settings.ShowMin.Value;
                    break;
                case "ShowCursorValue":
                    ShowCursorValue.Value = settings.ShowCursorValue.Value;
                    break;
                case "ShowTagValue":
                    ShowTagValue.Value = settings.ShowTagValue.Value;
                    break;
                case "ShowMax":
                    ShowMax.Value = settings.ShowMax.Value;
                    break;
                case "ShowReset":
                    ShowReset.Value = settings.ShowReset.Value;
                    break;
                case "ShowMarker":
                    ShowMarker.Value = settings.ShowMarker.Value;
                    break;
                case "ShowShowLegend":
                    ShowShowLegend.Value = settings.ShowShowLegend.Value;
                    break;
                case "ShowHide":
                    ShowHide.Value = settings.ShowHide.Value;
                    break;
                case "ShowSPC":
                    ShowSPC.Value = settings.ShowSPC.Value;
                    break;
                case "ShowRemove":
                    ShowRemove.Value = settings.ShowRemove.Value;
                    break;
            }
        }

        /// <summary>
        /// Has no body in this class; a derived class can override it.
        /// </summary>
        public virtual void CloneValidationEvents(object oTargetObject)
        {
        }

        #endregion

        #region Undo/Redo

        /// <summary>
        /// Plain backing flag: setting InUndoRedo raises no notification, unlike
        /// IsCommonPropertyEqual.
        /// </summary>
        private bool inUndoRedo;
        /// <summary>
        /// Hidden from the property grid and always false here, matching Validate, which always
        /// succeeds.
        /// </summary>
        [Browsable(false)]
        public bool HasError => false;

        public bool InUndoRedo
        {
            get => inUndoRedo;
            set => inUndoRedo = value;
        }

        /// <summary>
        /// Accepts any input: it returns true and never adds to errors. It is virtual, so a derived
        /// class can add checks.
        /// </summary>
        public virtual bool Validate(string text, ref List<MessageData> errors, String propertyName = "", String objectName = "", String fileName = "", String filePath = "") => true;

        #endregion

        #region OnSerializing/OnDeserialized

        /// <summary>
        /// Has no body; it is kept only as the OnSerializing hook.
        /// </summary>
        [OnSerializing()]
        void BeforeSerializing(StreamingContext context)
        {
        }

        /// <summary>
        /// Runs after the serializer has filled the fields. A flag missing from the data stays
        /// null, because initializers do not run, so each null is replaced with a new true flag.
        /// Without this, ShowToolbar, ShowPenArea, HtmlPenAreaParam or SetNotificationChanges would
        /// throw NullReferenceException on data lacking a member. No handlers are attached here, so
        /// SetNotificationChanges(true) is still needed after loading.
        /// </summary>
        [OnDeserialized()]
        void AfterDeserialized(StreamingContext context)
        {
            // Each check is independent; flags present in the data keep their stored value, so
            // only absent members become true.
            if (showPlay == null)
                showPlay = new GPropBool() { Value = true };

            if (showPause == null)
                showPause = new GPropBool() { Value = true };

            if (showAddPen == null)
                showAddPen = new GPropBool() { Value = true };

            if (showSingleMultiScale == null)
                showSingleMultiScale = new GPropBool() { Value = true };

            if (showAdjustScale == null)
                showAdjustScale = new GPropBool() { Value = true };

            if (showPensDatagrid == null)
                showPensDatagrid = new GPropBool() { Value = true };

            if (showZoomPositive == null)
                showZoomPositive = new GPropBool() { Value = true };

            if (showZoomNegative == null)
                showZoomNegative = new GPropBool() { Value = true };

            if (showCursorColor == null)
                showCursorColor = new GPropBool() { Value = true };

            if (showTag == null)
                showTag = new GPropBool() { Value = true };

            if (showDescription == null)
                showDescription = new GPropBool() { Value = true };
            
            if (showSample == null)
                showSample = new GPropBool() { Value = true };

            if (showLineStyle == null)
                showLineStyle = new GPropBool() { Value = true };

            if (showThickness == null)
                showThickness = new GPropBool() { Value = true };

            if (showPenColor == null)
                showPenColor = new GPropBool() { Value = true };

            if (showInterpolated == null)
                showInterpolated = new GPropBool() { Value = true };

            if (showMin == null)
                showMin = new GPropBool() { Value = true };

            if (showCursorValue == null)
                showCursorValue = new GPropBool() { Value = true };

            if (showTagValue == null)
                showTagValue = new GPropBool() { Value = true };

            if (showMax == null)
                showMax = new GPropBool() { Value = true };

            if (showReset == null)
                showReset = new GPropBool() { Value = true };

            if (showMarker == null)
                showMarker = new GPropBool() { Value = true };

            if (showShowLegend == null)
                showShowLegend = new GPropBool() { Value = true };

            if (showHide == null)
                showHide = new GPropBool() { Value = true };

            if (showSPC == null)
                showSPC = new GPropBool() { Value = true };

            if (showRemove == null)
                showRemove = new GPropBool() { Value = true };
            
        }

        #endregion

        #region Update Tooltip

        /// <summary>
        /// Raises PropertyChanged for the name TooltipName only; it changes no flag and raises
        /// nothing for the individual flag properties.
        /// </summary>
        public void UpdateTooltip()
        {
            OnPropertyChanged("TooltipName");
        }

        #endregion
        
        #region Equality Property

        /// <summary>
        /// Starts true and is changed only through the property below.
        /// </summary>
        private Boolean isCommonPropertyEqual = true;

        [Browsable(false)]
        public Boolean IsCommonPropertyEqual
        {
            get => isCommonPropertyEqual;

            set
            {
                // Returning early on an unchanged value means PropertyChanged fires only on a real
                // transition, such as true to false; repeated sets of the same value stay silent.
                if (isCommonPropertyEqual == value)
                    return;

                isCommonPropertyEqual = value;
                OnPropertyChanged("IsCommonPropertyEqual");
            }
        }
        #endregion
    }
}
