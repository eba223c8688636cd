/*
 * Implements a document-level graphic object. It holds a caption, a size, a location and three
 * scripts: one run when the view opens, one run repeatedly while it is open, and one run when it
 * closes. In design mode it turns edits of those scripts into named change notifications, and it
 * checks typed widths, heights and expressions against the parent document's other items. At
 * runtime, Subscribe stores the engine and, when activating, builds a 300 ms timer; StartTimer
 * starts it, each tick runs the while-script, and GRuntimeView_OnClose stops the timer and runs
 * the close script. For HTML export the scripts become JavaScript objects plus a page script that
 * share generated function names, and CsToJsObjectsList and HTMLLogics must agree on those names.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Runtime.Serialization;
using ConfigSuite.ProjectSettings;
using Editors;
using Editors.Controls.Validation;
using Graphics.Objects;
using Graphics.Objects.Properties;
using Graphics.Objects.ScriptObjects;
using Kernel.Exceptions;
using Kernel.Tag;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Collections.Generic;
using System.Windows.Input;
using System.Windows.Shapes;
using Graphics.Objects.Adorners;
using ConfigSuite.Internationalization;
using Kernel.Helpers;
using Kernel.Messages;
using System.Windows.Threading;
using ConfigSuite.Security;
using Kernel.Logic;
using Kernel.Engine;

namespace Graphics
{
	/// <summary>
	/// Most of the element's graphic interface members are constants, no-ops or throw
	/// NotSupportedException. The real work sits in the script handling, in value validation and in
	/// HTML export.
	/// </summary>
	[DataContract(Name = "GViewElement", Namespace = "Graphics")]
	public class GViewElement : AbstractPropertyContainer,
                                IGraphicObject
    {
        #region Constructors, Destructors

		/// <summary>
		/// Builds the parts that every other member reads without a null check: caption, size,
		/// location and name. These are recreated here because data-contract deserialization does
		/// not run constructors, which is why OnDeserialized repairs Size and Location itself.
		/// </summary>
		public GViewElement()
		{
            Caption = new GText();
            Size = new GSize();
            Location = new GLocation();
            Name = new GValidatedPropEdit();

            // The info category starts expanded in the property grid. ExpandedPropertiesCategories
            // rebuilds this same list lazily if it has been cleared to null.
            m_ExpandedPropertiesCategories = new List<string> { StringTable.Category_Info };

            #region Add event listeners

            // Caption edits reach ProcessPropertyChanged, which reports them as a "Caption"
            // change. OnDeserialized repeats this registration, because the constructor is skipped
            // when the element is loaded from data.
            Caption.RegisterOnPropertyChanged(new PropertyChangedEventHandler(this.ProcessPropertyChanged));

            #endregion
        }

        #endregion

        #region IGraphicObject Members

		#region Data Members

        /// <summary>
        /// The caption is serialized under the data member name "Caption". LoadContainer,
        /// Subscribe, GetLogics, Validate and HasError all dereference it without a null check, so
        /// it must stay non-null until Dispose.
        /// </summary>
        [DataMember(Name = "Caption")]
        private GText Caption;

        /// <summary>
        /// Backing field of Size. It may be missing after deserialization, and OnDeserialized then
        /// replaces it with a new GSize.
        /// </summary>
        [DataMember(Name = "Size")]
        private GSize _Size;

        /// <summary>
        /// Backing field of Location. OnDeserialized recreates it if the serialized data had none.
        /// </summary>
        [DataMember(Name = "Location")]
        private GLocation _Location;

        /// <summary>
        /// Lazily created label that both Component and ContentControlComponent hand out, so the
        /// two properties always return the same instance.
        /// </summary>
        private Label m_Component;

        /// <summary>
        /// The three script fields stay null until first read through their properties. CheckSave
        /// nulls any of them whose code is empty before serialization, so they may also come back
        /// null after a load.
        /// </summary>
        [DataMember(Name = "OnOpen")]
        private GLogic _OnOpen;
        [DataMember(Name = "OnWhile")]
        private GLogic _OnWhile;
        [DataMember(Name = "OnClose")]
        private GLogic _OnClose;

        /// <summary>
        /// Plain flag with no logic attached. Nothing in this class reads it besides its own
        /// property.
        /// </summary>
        [DataMember(Name = "Validated")]
        private bool _Validated;

        /// <summary>
        /// The while-script timer. It exists only between InitOnWhile and either
        /// GRuntimeView_OnClose or Dispose, and it runs only after StartTimer.
        /// </summary>
        private DispatcherTimer _executeOnWhileTimer;

        private IDocumentLogic _CompiledObject;

        /// <summary>
        /// Set by Subscribe. OnWhileTimer_Tick and GRuntimeView_OnClose pass it on when they
        /// subscribe a script's logical unit on first use.
        /// </summary>
        protected IEngine _engine;

        private List<string> m_ExpandedPropertiesCategories;

        /// <summary>
        /// Guards Dispose, so a second call releases nothing and does not call the base class
        /// again.
        /// </summary>
        private bool _Disposed;
        #endregion

        #region Properties

        #region Validated

        [Browsable(false)]
        public bool Validated
		{
			get { return _Validated; }
			set { _Validated = value; }
        }

        #endregion

        /// <summary>
        /// A single instance is created with the object and exposed read-only. Callers share it and
        /// never replace it.
        /// </summary>
        private readonly Objects.LinkGraphicToCodeError linkGraphicToCodeError = new Objects.LinkGraphicToCodeError();

        [Browsable(false)]
        public Objects.LinkGraphicToCodeError LinkGraphicToCodeError
        {
            get { return linkGraphicToCodeError; }
        }

        #region GValidatedPropEdit Name

        /// <summary>
        /// Not a data member, so it is null after deserialization until the Name getter runs.
        /// </summary>
        private GValidatedPropEdit m_Name;

        /// <summary>
        /// The getter creates the editor on demand, and it also rewrites Text to "GViewElement" on
        /// every read. Any name assigned through the setter or through Text is therefore replaced
        /// the next time Name is read, and the generated JavaScript function names use this fixed
        /// text.
        /// </summary>
        public GValidatedPropEdit Name
        {
            get
            {
                if (m_Name == null)
                {
                    m_Name = new GValidatedPropEdit();
                }
                m_Name.Text = "GViewElement";

                return m_Name;
            }
            set
            {
                m_Name = value;
            }
        }

        /// <summary>
        /// This property can be used by derived lists to show names on the property grid.
        /// </summary>
        [Browsable(false)]
        public string PGName
        {
            // Goes through the Name getter, so the result is always the fixed name text.
            get { return Name.Text; }
        }

        /// <summary>
        /// This property can be used by derived lists to show item names on the property grid.
        /// </summary>
        [Browsable(false)]
        public string ItemName
        {
            // Reads the backing field directly, without the lazy creation of the Name getter. This
            // depends on the field already being set, as the constructor does.
            get { return m_Name.Text; }
        }

        /// <summary>
        /// This property can be used by derived lists to show parent names on the property grid.
        /// </summary>
        [Browsable(false)]
        public string ParentName
        {
            // Follows ParentDocument, which is non-null only when the parent security object is a
            // GDocument.
            get { return this.ParentDocument.FullNameDocument; }
        }

        #endregion

        /// <summary>
        /// The element accepts no name handlers, so both registration methods ignore the handler.
        /// </summary>
        public void RegisterAcceptGraphicObjectNameHandler(AcceptGraphicObjectNameHandler handler)
        {
            //do nothing
        }

        public virtual void UnregisterAcceptGraphicObjectNameHandler(AcceptGraphicObjectNameHandler handler)
        {
            //do nothing
        }

        /// <summary>
        /// Returns the wrapper for the script code.
        /// </summary>
        /// <returns>the wrapper for the script code.</returns>
        public Type getScriptWrapper()
        {
            return typeof(IAbstractGObject);
        }

        ///<summary>
        ///Returns an instance of the wrapper for the script code.
        ///</summary>
        ///<returns>an instance of the wrapper for the script code.</returns>
        public IAbstractGObject getScriptWrapperObject()
        {
            // No wrapper instance is offered, even though getScriptWrapper reports a wrapper type.
            return null;
        }

        /// <summary>
        /// Constructs the EditorReference of this graphic object.
        /// </summary>
        /// <returns>The EditorReference</returns>
        public EditorReference GetEditorReference()
        {
            // The reference carries only the fixed name text and no further detail.
            return new Kernel.Messages.GraphicEditorReference(this.Name.Text, null);
        }

        #region ParentSecurity

        /// <summary>
        /// Holds the parent as a security object. ParentDocument is simply this value cast to
        /// GDocument, so setting ParentSecurity is also how the element is attached to its
        /// document.
        /// </summary>
        protected IGraphicSecurity m_ParentSecurity;

        [HideProperty]
        [Browsable(false)]
        public IGraphicSecurity ParentSecurity
        {
            get
            {
                return m_ParentSecurity;
            }
            set
            {
                m_ParentSecurity = value;
            }
        }

        /// <summary>
        /// Neither security configuration is provided. Both properties return null, and callers
        /// must handle that.
        /// </summary>
        public LocalSecurityConfig CanEditDoAction
        {
            get
            {
                // Do nothing.
                return null;
            }
        }

        public LocalSecurityConfig CanEsign
        {
            get
            {
                return null;
            }
        }
        #endregion

        #region Fill data / Clear data
        /// <summary>
        /// Sets this element as the container of its tags.
        /// </summary>		
        public void LoadContainer()
        {
            // While a thread named "SaveHTMLThread" is running, the tag containers are left
            // untouched, so HTML export does not re-point them.
            if (System.Threading.Thread.CurrentThread.Name == "SaveHTMLThread")
            {
                return;
            }

            // The size and location tags, and the caption, are pointed back at this element as
            // their container. CleanContainer undoes exactly these four tags plus the caption.
            this.Size._HeightTag.Container = this;
            this.Size._WidthTag.Container = this;

            this.Location._LeftTag.Container = this;
            this.Location._TopTag.Container = this;

            Caption.LoadContainer(this);
        }

        /// <summary>
        /// Removes this element as the container of its tags.
        /// </summary>		
        public void CleanContainer()
        {
            // The container references are cleared in the same set that LoadContainer filled.
            this.Size._HeightTag.Container = null;
            this.Size._WidthTag.Container = null;

            this.Location._LeftTag.Container = null;
            this.Location._TopTag.Container = null;

            Caption.CleanContainer();
        }

        #endregion

        #region Event Handlers

        #region GRuntimeView_OnClose

        /// <summary>
        /// The timer is stopped before the close script runs, so no further while-script tick can
        /// run after or during closing.
        /// </summary>
        public void GRuntimeView_OnClose()
        {
            if (_executeOnWhileTimer != null)
            {
                _executeOnWhileTimer.Stop();
                _executeOnWhileTimer = null;
            }
            // Reading OnClose creates an empty GLogic if none exists. If that logic has no logical
            // unit, nothing runs.
            if (OnClose.LogicalUnit != null)
            {
                if (OnClose.LogicalUnit.IsSubscribed)
                {
                    OnClose.LogicalUnit.Execute(new object[] { OnClose.LogicalUnit });
                }
                else
                {
                    // On first use the unit is subscribed with the stored engine and its logic ID,
                    // then executed. Both branches pass the unit itself as the single argument.
                    OnClose.LogicalUnit.Subscribe(_engine, this, this.GetLogicID(OnClose.LogicalUnit), true);
                    OnClose.LogicalUnit.Execute(new object[] { OnClose.LogicalUnit });
                }
            }
        }

        #endregion

        #region Language

        public void UpdateLanguageExpression()
        {
            // Only when language support is enabled is the dictionary updated, and then with the
            // parent document's title expression. This dereferences ParentDocument.
            if (LanguageHelper.IsLanguageEnabled)
            {
                LanguageHelper.UpdateLanguageDictionary(ParentDocument.Title.Expr);
            }
        }

        public void UpdateLanguageChanged()
        {
        }

        #endregion

        #region ProcessPropertyChanged / ProcessPropertyChanging

        /// <summary>
        /// Turns changes from the caption and from the three scripts into named change
        /// notifications on this element. The caption is matched by reference and returns early.
        /// </summary>
        protected virtual void ProcessPropertyChanged(object obj, PropertyChangedEventArgs e)
        {
            if (obj == Caption)
            {
                SetChanged("Caption");
                return;
            }

            // HasError changes are not reported as edits, so a change in error state alone does
            // not mark the element changed.
            if (obj is GLogic && e.PropertyName != "HasError")
            {
                GLogic logic = (GLogic)obj;

                // The script is identified by a substring of its FunctionName, which RetrieveLogic
                // sets to "OnOpen", "OnWhile" or "OnClose". A name matching none of the three is
                // ignored. The order of the checks decides which wins if a name contains more than
                // one of them.
                if (logic.FunctionName.Contains("OnOpen"))
                {
                    SetChanged("OnOpen");
                }
                else if (logic.FunctionName.Contains("OnWhile"))
                {
                    SetChanged("OnWhile");
                }
                else if (logic.FunctionName.Contains("OnClose"))
                {
                    SetChanged("OnClose");
                }
            }
        }

        /// <summary>
        /// Mirrors ProcessPropertyChanged for the changing event, except that HasError is not
        /// filtered out here. The same substring matching maps each script to its notification
        /// name.
        /// </summary>
        protected virtual void ProcessPropertyChanging(object obj, PropertyChangingEventArgs e)
        {
            if (obj is GLogic)
            {
                GLogic logic = (GLogic)obj;

                if (logic.FunctionName.Contains("OnOpen"))
                {
                    SetChanging("OnOpen");
                }
                else if (logic.FunctionName.Contains("OnWhile"))
                {
                    SetChanging("OnWhile");
                }
                else if (logic.FunctionName.Contains("OnClose"))
                {
                    SetChanging("OnClose");
                }
            }
        }

        #endregion
        #endregion

        #region Save/Load

        #region OnSerializing

        /// <summary>
        /// Runs just before the element is written out. Any script with no code is nulled, so it is
        /// left out of the saved data.
        /// </summary>
        [OnSerializing]
        private void OnSerializing(System.Runtime.Serialization.StreamingContext sc)
        {
            CheckSave(ref _OnOpen);
            CheckSave(ref _OnWhile);
            CheckSave(ref _OnClose);
        }

        #endregion

        #region OnDeserialized

        /// <summary>
        /// Runs after loading and repairs the state that a missing constructor call and CheckSave
        /// leave behind.
        /// </summary>
        [OnDeserialized]
        private void OnDeserialized(System.Runtime.Serialization.StreamingContext sc)
        {
            InitLogic(_OnOpen);
            // Each loaded script gets this element as its container, is enabled, and has both its
            // changed and changing handlers re-attached.
            if (_OnOpen != null)
            {
                _OnOpen.IsEnabled = true;
                _OnOpen.RegisterOnPropertyChanged(new PropertyChangedEventHandler(this.ProcessPropertyChanged));
                _OnOpen.RegisterOnPropertyChanging(new PropertyChangingEventHandler(this.ProcessPropertyChanging));
            }

            InitLogic(_OnWhile);
            if (_OnWhile != null)
            {
                _OnWhile.IsEnabled = true;
                _OnWhile.RegisterOnPropertyChanged(new PropertyChangedEventHandler(this.ProcessPropertyChanged));
                _OnWhile.RegisterOnPropertyChanging(new PropertyChangingEventHandler(this.ProcessPropertyChanging));
            }

            InitLogic(_OnClose);
            if (_OnClose != null)
            {
                _OnClose.IsEnabled = true;
                _OnClose.RegisterOnPropertyChanged(new PropertyChangedEventHandler(this.ProcessPropertyChanged));
                _OnClose.RegisterOnPropertyChanging(new PropertyChangingEventHandler(this.ProcessPropertyChanging));
            }

            // Size and Location are rebuilt when the saved data lacked them, because many members
            // dereference them directly.
            if (Size == null)
            {
                Size = new GSize();
            }
            if (Location == null)
            {
                Location = new GLocation();
            }
            // The caption handler is re-registered here because, on deserialization, the one
            // attached in the constructor is never set up.
            if (Caption != null)
            {
                Caption.RegisterOnPropertyChanged(new PropertyChangedEventHandler(this.ProcessPropertyChanged));
            }
        }
        #endregion

        #region CheckSave

        /// <summary>
        /// Check if are needed to save the logic.
        /// </summary>
        /// <param name="l">The logic to check for save.</param>
        protected void CheckSave(ref GLogic l)
        {
            // Nulls the logic when it is missing or has empty code, so it is not serialized. For
            // example, a GLogic whose Code is "" becomes null.
            if (l == null || l.Code.Length == 0)
            {
                l = null;
            }
        }

        #endregion

        #region InitLogic

        /// <summary>
        /// Makes this element the script's container. A null logic is ignored.
        /// </summary>
        public void InitLogic(GLogic l)
        {
            if (l != null)
            {
                l.Container = this;
            }
        }
        #endregion

        #region DisplayTags_AcceptExpressionValueEvent

        /// <summary>
        /// Called when a value is accepted in textboxes (width, height)
        /// </summary>
        /// <param name="property">The tag whose value was accepted.</param>
        /// <param name="propertyName">The name of the property.</param>
        /// <param name="newValue">The new tag value.</param>
        /// <param name="m_sError">If empty the expression is ok, in other case with error.</param>
        /// <param name="showMessageBox">Whether script validation may show a message box.</param>
        /// <returns>True if accepted.</returns>
        public bool DisplayTags_AcceptExpressionValueEvent(
            GExpr property,
            string propertyName,
            string newValue,
            ref string m_sError,
            bool showMessageBox = true)
        {
            // variables
            double m_nDocSize = 0;
            // The result depends on the path taken. If ValidateTag returns true, the method falls
            // through and returns true with an empty error. A number is checked against the
            // document's sizes only when the property is the height or width. Text is checked as
            // plain text, as a screen tag or as a script. A tag syntax exception gives false.
            string sExpression = newValue;

            bool bOK = false;

            double value;

            //VALIDATE the value of the tag
            try
            {
                // Only values that ValidateTag rejects are examined further. Any value it accepts
                // is taken as valid at the end of the method.
                if (!TagsValidationRules.ValidateTag(sExpression, true))
                {
                    //if its a double
                    if (Double.TryParse(sExpression, out value))
                    {
                        // The computed size is collected by the window checks but is not used
                        // after they return.
                        m_nDocSize = 0;

                        // The property is matched either by its tag instance or by its property
                        // name. A number for any other property falls through to the final return
                        // of true.
                        if (property == Size._HeightTag || propertyName == "Height")
                        {
                            bOK = ValidateWindowHeight(Size.Height, ref m_nDocSize, value, ref m_sError);
                            return bOK;
                        }

                        if (property == Size._WidthTag || propertyName == "Width")
                        {
                            bOK = ValidateWindowWidth(Size.Width, ref m_nDocSize, value, ref m_sError);
                            return bOK;
                        }
                    }
                    else
                    {
                        // The error is reset first, so a check that finds nothing wrong leaves an
                        // empty message and the method returns true.
                        m_sError = "";
                        //if the value is pure text
                        if (!sExpression.Contains('#') && !sExpression.Contains('@'))
                        {
                            // Text with neither '#' nor '@' is treated as plain text, which these
                            // fields do not accept. For example, "abc" produces the
                            // expression-or-double error for this property.
                            m_sError = string.Format(StringTable.Expression_or_double_error, propertyName);
                        }
                        // if the value is a screen tag
                        else if (sExpression.StartsWith("#"))
                        {
                            // A value starting with '#' is checked as a screen tag. A value with
                            // '#' or '@' elsewhere, such as "a@b", goes to script validation,
                            // which may show a message box when showMessageBox is true.
                            m_sError = ValidateScreenTag(sExpression);
                        }
                        // if the value is an expression
                        else if (!TagsValidationRules.ValScript(sExpression, true, showMessageBox, true))
                        {
                            m_sError = string.Format(StringTable.TagException_Exception, newValue);
                        }

                        //If there is an error message show it
                        if (!string.IsNullOrEmpty(m_sError))
                        {
                            // The error is logged under the parent document's name, or under the
                            // element name when the element has no parent document.
                            var severity = ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error;
                            var message = new MessageData(m_sError, ParentDocument != null ? ParentDocument.Name : Name.Text);
                            Logger.Log(severity, message);
                        }

                        // The result is valid only when no check set a message. A null from the
                        // screen tag check also counts as valid.
                        return string.IsNullOrEmpty(m_sError);
                    }
                }
            }
            catch (InvalidTagSyntaxException ex)
            {
                // The exception message becomes the error text. The log entry uses the parent
                // document's name, path and editor reference, so this path dereferences
                // ParentDocument.
                m_sError = ex.Message;

                Logger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, new MessageData(m_sError, ParentDocument.FullNameDocument, null, ParentDocument.Path, ex, ParentDocument.GetEditorReference()));
                bOK = false;
                return bOK;
            }

            // Reached when the tag is accepted by ValidateTag, or when a number does not belong to
            // the height or width.
            m_sError = "";
            return true;

        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Rejects a width below one third of the widest item in the document that is wider than
        /// the new value. The item at index 0 is skipped. _value returns that widest width, or 0 if
        /// no item is wider.
        /// </summary>
        private bool ValidateWindowWidth(
            GValidatedPropEditDouble obj,
            ref double _value,
            double? newWidth,
            ref string m_sError)
        {
            _value = 0;

            GDocument doc = this.ParentDocument;
            double valueTest;
            double oneThird;
            // Only items wider than the proposed width are considered, and the maximum of those is
            // kept. For example, widths 100 and 250 with a new width of 50 give a maximum of 250.
            for (int i = 1; i < doc.Items.Count; i++)
            {
                valueTest = doc.Items[i].Size._Width;
                if (valueTest > newWidth && doc.Items[i].Size._Width > _value)
                {
                    _value = doc.Items[i].Size._Width;
                }
            }

            // With a maximum of 250, one third is about 83.33. So 50 fails and 90 passes. With no
            // wider item the threshold is 0, and only a negative width fails.
            oneThird = _value / 3;
            // compare the size with a third of the maximum width of the graphics
            if (newWidth < oneThird)
            {
                int number;
                // The minimum reported is the ceiling of a third for whole numbers. 250 % 3 is 1,
                // so the message shows 250 / 3 + 1 = 84, while 300 shows exactly 100.
                if ((_value % 3) == 0)
                {
                    number = (int)_value / 3;
                }
                else
                {
                    number = ((int)_value) / 3 + 1;
                }

                // The formatted message carries the smallest accepted width, and the caller
                // receives false.
                m_sError = string.Format(StringTable.InvalidGraphicWindowWidthException_Number, number);
                return false;
            }
            else
            {
                m_sError = "";
                return true;
            }
        }

        /// <summary>
        /// Same rule as ValidateWindowWidth, applied to heights. The maximum is taken over the
        /// items taller than the new height, skipping index 0, and a height below a third of it is
        /// rejected with a message.
        /// </summary>
        private bool ValidateWindowHeight(
                    GValidatedPropEditDouble obj,
                    ref double _value,
                    double? newHeight,
                    ref string m_sError)
        {
            _value = 0;

            GDocument doc = this.ParentDocument;
            double valueTest;
            double oneThird;
            // Collects the largest height that exceeds the proposed one. For example, heights 60
            // and 120 with a new height of 30 give 120, a threshold of 40, and the reported
            // minimum 120 / 3 = 40.
            for (int i = 1; i < doc.Items.Count; i++)
            {
                valueTest = doc.Items[i].Size._Height;
                if (valueTest > newHeight && doc.Items[i].Size._Height > _value)
                {
                    _value = doc.Items[i].Size._Height;
                }
            }

            oneThird = _value / 3;
            // compare the size with a third of the maximum height of the graphics
            if (newHeight < oneThird)
            {
                int number;
                if ((_value % 3) == 0)
                {
                    number = (int)_value / 3;
                }
                else
                {
                    number = ((int)_value) / 3 + 1;
                }

                m_sError = string.Format(StringTable.InvalidGraphicWindowHeightException_Number, number);
                return false;
            }
            else
            {
                m_sError = "";
                return true;
            }
        }

        /// <summary>
        /// Checks only the first screen tag in the expression. It returns "" when that tag has no
        /// error, a "value - code" text for a reported error code, and the expression plus an error
        /// suffix when the tag is invalid or none is found.
        /// </summary>
        private string ValidateScreenTag(string expression)
        {
            // Leading whitespace is ignored for this test. An expression that does not start with
            // '#' returns null, which the caller treats the same as no error.
            if (!expression.TrimStart().StartsWith("#"))
                return null;

            string sCatalogName = "";
            string sTagName = expression;

            // Reduces the expression to the bare tag name to look up its catalog. For example,
            // "#Tag1.Value" becomes "Tag1", and "#Arr[2]" becomes "Arr".
            if (sTagName.StartsWith("#"))
            {
                sTagName = sTagName.Remove(0, 1);
            }

            if (sTagName.Contains('.'))
            {
                sTagName = sTagName.Substring(0, sTagName.IndexOf('.'));
            }

            // The '.' cut runs before the '[' cut, so "#A[1].B" first becomes "A[1]" and then "A".
            if (sTagName.Contains('['))
            {
                sTagName = sTagName.Substring(0, sTagName.IndexOf('['));
            }

            // Without a parent document, or for an unknown tag, the catalog name stays empty.
            if (ParentDocument != null)
            {
                if (ParentDocument.ScreenTags.Dic.ContainsKey(sTagName))
                {
                    sCatalogName = ParentDocument.ScreenTags.Dic[sTagName];
                }
            }

            string sExpression = expression;
            // Every trailing semicolon is removed before enumeration, so "#Tag1;;" is read as
            // "#Tag1".
            while (sExpression.EndsWith(";"))
            {
                sExpression = sExpression.Remove(sExpression.Length - 1, 1);
            }

            var enumerator = new ScreenTagEnumerator(sExpression, sCatalogName, false);
            if (enumerator.MoveNext())
            {
                var current = enumerator.Current;

                //Only the first tag is checked, so the enumerator is no longer needed
                enumerator.Dispose();
                enumerator = null;

                // Validity is checked against the parent document's screen tag dictionary. This
                // dereferences ParentDocument even when the earlier catalog lookup was skipped.
                if (!current.IsValid(ParentDocument.ScreenTags.Dic))
                {
                    return string.Concat(expression, StringTable.tpErrorTagScrenTag);
                }

                // The error code pairs an enum key with a text value. Only NoError counts as
                // success.
                var errorCode = current.ErrorCode;
                if (errorCode.Key == EnumTagStringErrors.NoError)
                {
                    return "";
                }

                return string.Format("{0} - {1}", errorCode.Value, errorCode.Key);
            }

            // When the enumerator yields no tag, it is disposed and the expression is reported as
            // an invalid screen tag.
            enumerator.Dispose();
            enumerator = null;

            return string.Concat(expression, StringTable.tpErrorTagScrenTag);
        }
        #endregion

        /// <summary>
        /// Each of the three script properties lazily creates its GLogic through RetrieveLogic,
        /// which also stamps the fixed function name. Reading one of them therefore never returns
        /// null and can add a new empty script to the element.
        /// </summary>
        public GLogic OnOpen
        {
            get { return RetrieveLogic(ref _OnOpen, "OnOpen"); }
            set
            {
                _OnOpen = value;
            }
        }
        public GLogic OnWhile
        {
            get { return RetrieveLogic(ref _OnWhile, "OnWhile"); }
            set
            {
                _OnWhile = value;
            }
        }
        public GLogic OnClose
        {
            get { return RetrieveLogic(ref _OnClose, "OnClose"); }
            set
            {
                _OnClose = value;
            }
        }
        /// <summary>
        /// Checks if the logic exists and if not create it.
        /// </summary>
        /// <param name="l">The logic to check, if null it's created.</param>
        /// <returns>Returns the created or the already there logic.</returns>
        public GLogic RetrieveLogic(ref GLogic l)
        {
            // Creates the logic on first use, with this element as container and the changed
            // handler attached. Unlike the named overload, it neither attaches the changing
            // handler nor sets a function name.
            if (l == null)
            {
                l = new GLogic();
                InitLogic(l);
                l.RegisterOnPropertyChanged(new PropertyChangedEventHandler(this.ProcessPropertyChanged));
            }

            return l;
        }

        /// <summary>
        /// Same lazy creation, but it also attaches the changing handler when the element is not
        /// subscribed. On every call it resets FunctionName, which ProcessPropertyChanged relies on
        /// to tell the scripts apart.
        /// </summary>
        public GLogic RetrieveLogic(ref GLogic l, string sName)
        {
            if (l == null)
            {
                l = new GLogic();
                InitLogic(l);
                l.RegisterOnPropertyChanged(new PropertyChangedEventHandler(this.ProcessPropertyChanged));
                // The changing handler is attached only in design mode, meaning while not
                // subscribed. At runtime only the changed handler is wired.
                if (!this.IsSubscribed)
                {
                    l.RegisterOnPropertyChanging(new PropertyChangingEventHandler(this.ProcessPropertyChanging));
                }
            }
            // The function name is written on every read, not just on creation, so it always
            // matches the property it was fetched through.
            l.FunctionName = sName;
            return l;
        }
        public virtual void UpdateReadOnlyComponents()
        {

        }

        #region IGraphicElement Members

        #region IsGrouped

        /// <summary>
        /// The element is never grouped and has no group ID. Assigning either property throws a
        /// plain Exception.
        /// </summary>
        public bool IsGrouped
        {
            get { return false; }
            set { throw new Exception(); }
        }

        #endregion

        #region GroupId

        public Guid GroupId
        {
            get { return Guid.Empty; }
            set { throw new Exception(); }
        }

        #endregion

        #region Component

        /// <summary>
        /// Both component properties share m_Component. The first one read creates the label, and
        /// the other returns that same object.
        /// </summary>
        public FrameworkElement Component
        {
            get
            {
                if (m_Component == null)
                {
                    m_Component = new Label();
                }
                return m_Component;
            }
        }

        #endregion
        #region ContentControlComponent

        public FrameworkElement ContentControlComponent
        {
            get
            {
                if (m_Component == null)
                {
                    m_Component = new Label();
                }
                return m_Component;
            }
        }

        #endregion

        #region HasOwnMarker

        public bool HasOwnMarker
        {
            get { return false; }
        }

        #endregion

        #region IResizable Members

        /// <summary>
        /// Plain accessors. Nothing is notified when Size or Location is replaced, and
        /// OnDeserialized and Dispose assign through them.
        /// </summary>
        public GSize Size
        {
            get
            {
                return _Size;
            }
            set
            {
                _Size = value;
            }
        }

        #endregion

        #region IMovable Members
        public GLocation Location
        {
            get
            {
                return _Location;
            }
            set
            {
                _Location = value;
            }
        }
        #endregion

        #region Markers

        /// <summary>
        /// Marker queries and size defaults are not supported and throw. The marker creation,
        /// movement and deletion methods do nothing.
        /// </summary>
        public bool HasMarker(IInputElement element)
        {
            throw new NotSupportedException();
        }
        public int GetMarkerIndex(Rectangle rectangle)
        {
            throw new NotSupportedException();
        }
        public void MoveMarkers(double offsetX = 0d, double offsetY = 0d)
        {

        }
        public void CreateMarkers(double offsetX = 0d, double offsetY = 0d)
        {
        }
        public void DeleteMarkers()
        {
        }
        public bool MarkersAdded
        {
            get { return false; }
        }
        /// <summary>
        /// Enables or disables editing of both displayed size tags together.
        /// </summary>
        public void EnableSize(bool enable)
        {
            Size.DisplayWidthTag.IsEnabled = enable;
            Size.DisplayHeightTag.IsEnabled = enable;
        }

        public System.Windows.Size getDefaultSize()
        {
            throw new NotSupportedException();
        }

        public System.Windows.Size getMinimumSize()
        {
            throw new NotSupportedException();
        }

        #endregion

        #region IAuditableItem Members

        public virtual string GetAuditMessage()
        {
            return "";
        }

        #endregion

        #region IGraphicElement Members

        public Brush GetStrokeMarker()
        {
            return Brushes.Black;
        }

        public void SetStrokeMarker(Brush brush)
        {
        }
        public DesignerItemDecorator GetDecorator()
        {
            return null;
        }

        public void DefineDecorator(DesignerItemDecorator decorator)
        {
        }

        /// <summary>
        /// Fixed at -1. Assigned values are ignored.
        /// </summary>
        public int ZIndex
        {
            get
            {
                return -1;
            }
            set
            {
            }
        }

        public void RefreshZIndex()
        {
        }

        public void UpdateEditDoActionComponents()
        {
        }

        public void ResetFunctionNames()
        {
        }

        /// <summary>
        /// Re-assigns each existing script's code to itself, so whatever the Code setter does runs
        /// again. The field checks mean that no script is created for a slot that is empty.
        /// </summary>
        public virtual void InitializeFunctionCode()
        {
            if (_OnClose != null)
            {
                OnClose.Code = OnClose.Code;
            }
            if (_OnOpen != null)
            {
                OnOpen.Code = OnOpen.Code;
            }
            if (_OnWhile != null)
            {
                OnWhile.Code = OnWhile.Code;
            }
        }

        #endregion

        #region IGraphicElement Members

        /// <summary>
        /// The element never raises Selected, and subscriptions to it are ignored.
        /// </summary>
        public event MouseButtonEventHandler Selected
        {
            add { }
            remove { }
        }

        #endregion

        #region ICloneable Members

        /// <summary>
        /// Cloning is not supported.
        /// </summary>
        public object Clone()
        {
            throw new NotSupportedException();
        }

        #endregion
        #endregion
        #endregion
        #endregion
        #endregion

        #region IRuntimeElement Members
        public virtual void InitializeCacheFunctions()
        {
        }

        public virtual void SetObjectInitValues()
        {

        }


        /// <summary>
        /// Subscribes/unsubscribes to events of communication layer. For example: advise for tag change.
        /// </summary>
        /// <param name="activate"></param>
        public override void Subscribe(IEngine e, bool activate)
        {
            // The engine is stored before anything else, so that later tick and close handling can
            // subscribe logical units with it.
            this._engine = e;

            base.Subscribe(e, activate);

            // The while-script timer is built only when activating. It is not started here,
            // because that waits for StartTimer.
            if (activate)
            {
                this.InitOnWhile();
            }

            // The caption follows the same subscription state as the element.
            Caption.Subscribe(e, activate);
        }

        /// <summary>
        /// Rebuilds the while-script timer from scratch, stopping any earlier one so two timers
        /// never tick at once. It does nothing while the parent document is caching.
        /// </summary>
        public void InitOnWhile()
        {
            if (this.ParentDocument != null && ParentDocument.IsCaching)
            {
                return;
            }

            if (this._executeOnWhileTimer != null)
            {
                this._executeOnWhileTimer.Stop();
                this._executeOnWhileTimer = null;
            }
            // The timer runs on the dispatcher at Render priority and is left stopped until
            // StartTimer is called.
            this._executeOnWhileTimer = new DispatcherTimer(DispatcherPriority.Render);
            this._executeOnWhileTimer.Tick += this.OnWhileTimer_Tick;
            // The 300 ms interval matches the setInterval period that HTMLLogics writes into the
            // exported page.
            this._executeOnWhileTimer.Interval = new TimeSpan(0, 0, 0, 0, 300);
        }

        /// <summary>
        /// Has no effect unless InitOnWhile has built a timer and nothing has stopped and cleared
        /// it since.
        /// </summary>
        public void StartTimer()
        {
            if (this._executeOnWhileTimer == null)
            {
                return;
            }
            this._executeOnWhileTimer.Start();
        }
        /// <summary>
        /// Runs the while-script once per tick. Reading OnWhile creates an empty logic if none
        /// exists, and a logic without a logical unit makes the tick return early.
        /// </summary>
        private void OnWhileTimer_Tick(object sender, EventArgs e)
        {
            if (this.OnWhile.LogicalUnit == null)
            {
                return;
            }

            // The unit is subscribed lazily on the first tick that finds it unsubscribed, using
            // the engine stored by Subscribe.
            if (!this.OnWhile.LogicalUnit.IsSubscribed)
            {
                this.OnWhile.LogicalUnit.Subscribe(_engine, this, this.GetLogicID(this.OnWhile.LogicalUnit), true);
            }

            // ParsedCode is read only for the effect of reading it. The value is discarded before
            // Execute runs.
            _ = this.OnWhile.LogicalUnit.ParsedCode;
            this.OnWhile.LogicalUnit.Execute(new object[] { this.OnWhile.LogicalUnit });
        }

        /// <summary>
        /// Collects the logicalunits that are not null in a list.
        /// </summary>
        /// <param name="units">List where all logicalunits are stored.</param>
        public override void GetLogics(IList<ILogicalUnit> units)
        {
            // Adds the caption's logical units after those collected by the base class.
            base.GetLogics(units);
            Caption.GetLogics(units);
        }

        #endregion

        #region IHierarchicalGraphicElement

        #region ParentDocument
        /// <summary>
        /// Returns null when the parent security object is missing or is not a GDocument. Many
        /// members dereference this result without a check.
        /// </summary>
        public GDocument ParentDocument
        {
            get
            {
                return this.m_ParentSecurity as GDocument;
            }
        }

        /// <summary>
        /// Returns null when there is no parent document, and otherwise returns the document's own
        /// logical unit.
        /// </summary>
        internal ILogicalUnit GetDocumentUnit()
        {
            if (ParentDocument == null)
            {
                return null;
            }
            return ParentDocument.getDocumentUnit();
        }
        #endregion

        #region ParentGroup

        [Browsable(false)]
        public GGrouping ParentGroup
        {
            // The element never belongs to a group, and assignments are ignored.
            get { return null; }
            set { }
        }

        #endregion

        #region NamePrefix

        [Browsable(false)]
        public string NamePrefix
        {
            get
            {
                return "";
            }
        }

        #endregion

        #region GetHotKey

        public void GetRegisteredHotKeys(Dictionary<Objects.Properties.GHotKeys, List<IGraphicObject>> registeredHotKeys)
        {
        }

        #endregion

        #region RemoveRegisteredHotKeys

        public void RemoveRegisteredHotKeys(Dictionary<Objects.Properties.GHotKeys, List<IGraphicObject>> registeredHotKeys)
        {
        }

        #endregion

        #region ExecuteHotKey

        public void ExecuteHotKey(Objects.Properties.GHotKeys hotKey, Objects.Properties.HotKeyExecuteAction action)
        {
        }

        #endregion

        #endregion

        #region IHTMLExportable

        /// <summary>
        /// The element contributes no head, body, expression or language HTML. Only HTMLLogics
        /// produces output.
        /// </summary>
        public string HTMLHeadCode => "";

        public string HTMLHeadDyn => "";

        public string HTMLHeadScript => "";

        public string HTMLBodyCode => "";

        [Browsable(false)]
        public string HTMLLogics
        {
            get
            {
                // Builds three JavaScript pieces in order: a mouse-move handler, the open and
                // while blocks, and an OnScreenClose function. The script bodies come from the
                // parent document under the names made by GenerateCsToJsFunctionName.
                string headHtmlLogics = "\tdocument.onmousemove = function(e){\n";
                string bodyHtmlLogics = "";
                string dialogHtmlCode = "";
                string formulaI = "";

                // The mouse-move handler calls UpdateMousePointer only when event fall-through is
                // enabled in the project settings. Otherwise the handler is empty.
                if (ConfigSuite.ProjectSettings.ProjectSettingsHandler.EventFallThroughObjects)
                    headHtmlLogics += "\t\tUpdateMousePointer();\n";

                headHtmlLogics += "\t};\n\n";

                // A script with code but errors is replaced by a console.log of the error text.
                // Its compiled body is not inserted.
                if (!string.IsNullOrEmpty(OnOpen.Code))
                {
                    if (!OnOpen.HasError)
                        formulaI = ParentDocument.GetJsCodeByFunctionName(GenerateCsToJsFunctionName(OnOpen.FunctionName), false, null);
                    else
                        formulaI = "console.log(\"" + StringTable.HtmlScriptError + "\");\n";

                    formulaI = RemovePHIFunctionPolymorphism(formulaI);

                    formulaI = FixObjectCalls(formulaI, ParentDocument.RegexObjects);

                    bodyHtmlLogics += "\t\t//<!--OnOpen-->\n";

                    // When a while-script also exists, a finishOnOpenScript flag is declared so
                    // that the interval loop waits until the open script has finished inside
                    // document.ready.
                    if (!string.IsNullOrEmpty(OnWhile.Code))
                    {
                        bodyHtmlLogics += "\t\tvar finishOnOpenScript = false;\n";
                    }

                    bodyHtmlLogics += "\t\t$(document).ready(function() {\n\t\t\t\n";
                    bodyHtmlLogics += formulaI + "\n";
                    bodyHtmlLogics += !string.IsNullOrEmpty(OnWhile.Code) ? "\t\t\tfinishOnOpenScript = true;\n" : "";
                    bodyHtmlLogics += "\t\t});\n";
                }

                // The while-script runs from setInterval every 300 ms, the same period as the
                // runtime timer.
                if (!string.IsNullOrEmpty(OnWhile.Code))
                {

                    if (!OnWhile.HasError)
                        formulaI = ParentDocument.GetJsCodeByFunctionName(GenerateCsToJsFunctionName(OnWhile.FunctionName), false, null);
                    else
                        formulaI = "console.log(\"" + StringTable.HtmlScriptError + "\");\n";

                    formulaI = RemovePHIFunctionPolymorphism(formulaI);

                    formulaI = FixObjectCalls(formulaI, ParentDocument.RegexObjects);
                    bodyHtmlLogics += "\t\t//<!--OnWhile-->\n";
                    bodyHtmlLogics += "\t\tsetInterval(function () {\n\t\t\t";
                    // The wait on the flag is emitted only when an open script exists, which is
                    // the same condition under which the flag is declared.
                    bodyHtmlLogics += string.IsNullOrEmpty(OnOpen.Code) ? "" : "if (!finishOnOpenScript) return;\n\t\t\t";
                    bodyHtmlLogics += formulaI;
                    bodyHtmlLogics += "\t\t}, " + 300 + ");\n";
                }

                //OnClose call
                dialogHtmlCode += "\tfunction OnScreenClose()\n";
                // OnScreenClose always calls OnCloseChildDialog, adds OnDialogClose for dialog
                // documents, and then appends the close script when one exists.
                dialogHtmlCode += "\t{\n\t";
                dialogHtmlCode += "\tOnCloseChildDialog();\n";

                if (ParentDocument.Dialog)
                {
                    dialogHtmlCode += "\t\tOnDialogClose();\n";
                }

                if (!string.IsNullOrEmpty(OnClose.Code))
                {
                    if (!OnClose.HasError)
                        formulaI = ParentDocument.GetJsCodeByFunctionName(GenerateCsToJsFunctionName(OnClose.FunctionName), false, null);
                    else
                        formulaI = "console.log(\"" + StringTable.HtmlScriptError + "\");\n";

                    formulaI = RemovePHIFunctionPolymorphism(formulaI);
                    formulaI = FixObjectCalls(formulaI, ParentDocument.RegexObjects);

                    dialogHtmlCode += formulaI + "\n\n";
                }

                // Closing the page always clears local storage and removes the onbeforeunload
                // handler, after the close script has run.
                dialogHtmlCode += "\t\twindow.localStorage.clear();\n";
                dialogHtmlCode += "\t\twindow.onbeforeunload = null;\n";
                dialogHtmlCode += "\t}\n";

                // The three pieces are concatenated in the fixed order head, body, close.
                return headHtmlLogics + bodyHtmlLogics + dialogHtmlCode;
            }

        }

        public string HTMLExpressions
        {
            get { return ""; }
        }
        public string HTMLScreenTagChanged
        {
            get { return ""; }
        }
        public string HTMLScreenTagExpressions
        {
            get { return ""; }
        }

        public string HTMLReloadCode => "";

        [Browsable(false)]
        public string HTMLLanguageCode
        {
            get
            {
                return "";
            }
        }

        #endregion

        #region ICompilerProvider Members

        [Browsable(false)]
        public IDocumentLogic CompiledObject
        {
            get
            {
                return _CompiledObject;
            }
            set
            {
                _CompiledObject = value;
            }
        }

        #endregion

        #region IErrorInformationProvider Members

        #region HasError
        public bool HasError
        {
            get
            {
                // The script fields are read directly rather than through the properties, so
                // checking for errors never creates an empty script. Any script or caption error
                // makes the whole element report an error.
                return (_OnOpen != null && _OnOpen.HasError)
                    || (_OnWhile != null && _OnWhile.HasError)
                    || (_OnClose != null && _OnClose.HasError)
                    || Caption.HasError;
            }
        }

        #endregion
        #endregion

        #region IProvideErrors Members

        public bool Validate(ref List<MessageData> errors, string fileName = "", string filePath = "")
        {
            // Each check is combined with &=, so every present script and the caption are
            // validated and add their messages, even after an earlier one fails.
            bool bFlag = true;

            // A missing script, or one with no logical unit, counts as valid. The others are
            // validated against their source code under a readable label and the element name.
            bFlag &= _OnOpen == null || _OnOpen.LogicalUnit == null ? true : _OnOpen.Validate(_OnOpen.LogicalUnit.SourceCode, ref errors, "On Open", Name.Text, fileName, "");
            bFlag &= _OnWhile == null || _OnWhile.LogicalUnit == null ? true : _OnWhile.Validate(_OnWhile.LogicalUnit.SourceCode, ref errors, "On While", Name.Text, fileName, "");
            bFlag &= _OnClose == null || _OnClose.LogicalUnit == null ? true : _OnClose.Validate(_OnClose.LogicalUnit.SourceCode, ref errors, "On Close", Name.Text, fileName, "");

            // The caption is validated with an empty source text under the label "Caption".
            bFlag &= Caption.Validate("", ref errors, "Caption", Name.Text, fileName, "");
            return bFlag;
        }

        #endregion

        #region ISupervisableDynamicObject Members

        /// <summary>
        /// Switches Location and Size to change notification and re-attaches the handlers of each
        /// existing script. Following the same rule as RetrieveLogic, the changing handler is
        /// attached only when the element is not subscribed.
        /// </summary>
        public bool SetNotificationChange()
        {
            this.Location.SetNotificationChange();
            this.Size.SetNotificationChange();

            if (_OnOpen != null)
            {
                _OnOpen.RegisterOnPropertyChanged(new PropertyChangedEventHandler(this.ProcessPropertyChanged));
                if (!this.IsSubscribed)
                {
                    _OnOpen.RegisterOnPropertyChanging(new PropertyChangingEventHandler(this.ProcessPropertyChanging));
                }
            }

            if (_OnWhile != null)
            {
                _OnWhile.RegisterOnPropertyChanged(new PropertyChangedEventHandler(this.ProcessPropertyChanged));
                if (!this.IsSubscribed)
                {
                    _OnWhile.RegisterOnPropertyChanging(new PropertyChangingEventHandler(this.ProcessPropertyChanging));
                }
            }

            if (_OnClose != null)
            {
                _OnClose.RegisterOnPropertyChanged(new PropertyChangedEventHandler(this.ProcessPropertyChanged));
                if (!this.IsSubscribed)
                {
                    _OnClose.RegisterOnPropertyChanging(new PropertyChangingEventHandler(this.ProcessPropertyChanging));
                }
            }

            // Always reports success.
            return true;
        }

        #endregion

        #region IEngineProvider Members

        [Browsable(false)]
        public IEngine Engine
        {
            get { return _engine; }
        }

        #endregion

        #region IRuntimeViewElement Members

        public void RegisterEvents()
        {
        }

        #endregion

        #region IJsStringProvider Members

        public IList<WPFHelpers.Compilers.CsToJsObject> CsToJsObjectsList
        {
            get
            {
                // Makes one JavaScript object per script that has code. The name comes from
                // GenerateCsToJsFunctionName, and the body comes from parsing that code with the
                // parent document's parser.
                IList<WPFHelpers.Compilers.CsToJsObject> csToJsObjectsList = new List<WPFHelpers.Compilers.CsToJsObject>();

                string jsScript = "";
                string errors = "";

                if (!string.IsNullOrEmpty(OnOpen.Code))
                {
                    // A script with errors is logged as an HTML-save syntax error and marks the
                    // parent document as failed, but it is still parsed and added to the list.
                    if (OnOpen.HasError)
                    {
                        AbstractPropertyContainer.GenerateLogMessageOnSaveHTML(
                                new ScriptSyntaxException(
                                    string.Format(StringTable.HTMLSave_ExprException,
                                    this.Name.Text,
                                    OnOpen.DisplayFunctionName,
                                    StringTable.HTMLSave_ScriptSyntaxMessage)),
                                this.ParentDocument);

                        ParentDocument.HasError = true;
                    }
                    // The parser's error output is collected but not used here.
                    jsScript = ParentDocument.Parse(OnOpen.Code, out errors, false, false);
                    csToJsObjectsList.Add(new WPFHelpers.Compilers.CsToJsObject(GenerateCsToJsFunctionName(OnOpen.FunctionName), jsScript, true, "void"));
                }

                if (!string.IsNullOrEmpty(OnWhile.Code))
                {
                    if (OnWhile.HasError)
                    {
                        AbstractPropertyContainer.GenerateLogMessageOnSaveHTML(
                            new ScriptSyntaxException(
                                string.Format(StringTable.HTMLSave_ExprException,
                                this.Name.Text,
                                OnWhile.DisplayFunctionName,
                                StringTable.HTMLSave_ScriptSyntaxMessage)),
                            this.ParentDocument);

                        ParentDocument.HasError = true;
                    }
                    jsScript = ParentDocument.Parse(OnWhile.Code, out errors, false, false);
                    csToJsObjectsList.Add(new WPFHelpers.Compilers.CsToJsObject(GenerateCsToJsFunctionName(OnWhile.FunctionName), jsScript, true, "void"));
                }

                if (!string.IsNullOrEmpty(OnClose.Code))
                {
                    if (OnClose.HasError)
                    {
                        AbstractPropertyContainer.GenerateLogMessageOnSaveHTML(
                            new ScriptSyntaxException(
                                string.Format(StringTable.HTMLSave_ExprException,
                                this.Name.Text,
                                OnClose.DisplayFunctionName,
                                StringTable.HTMLSave_ScriptSyntaxMessage)),
                            this.ParentDocument);

                        ParentDocument.HasError = true;
                    }

                    jsScript = ParentDocument.Parse(OnClose.Code, out errors, false, false);
                    csToJsObjectsList.Add(new WPFHelpers.Compilers.CsToJsObject(GenerateCsToJsFunctionName(OnClose.FunctionName), jsScript, true, "void"));
                }

                jsScript = null;

                return csToJsObjectsList;
            }
        }

        #region GenerateCsToJsFunctionName
        /// <summary>
        /// Joins the document name, element name and script function name with underscores. For
        /// example, document "Main" gives "Main_GViewElement_OnOpen", because the Name getter
        /// always yields "GViewElement".
        /// </summary>
        public string GenerateCsToJsFunctionName(string sFunctionName)
        {
            return string.Format("{0}_{1}_{2}", this.ParentDocument.Name, this.Name.Text, sFunctionName);
        }
        #endregion
        #endregion

        #region IParser Members

        [Browsable(false)]
        public List<string> ExpandedPropertiesCategories
        {
            get
            {
                // Rebuilt with the info category if Dispose or anything else has cleared it to
                // null.
                if (m_ExpandedPropertiesCategories == null)
                {
                    m_ExpandedPropertiesCategories = new List<string> { StringTable.Category_Info };
                }
                return m_ExpandedPropertiesCategories;
            }
        }

        #endregion

        #region ISecurableObject Members

        public void StartSecurity()
        {
            //do nothing
        }

        #endregion

        #region IGetObjectStyle Members

        /// <summary>
        /// No styles are provided, and style handler registration is ignored.
        /// </summary>
        public Style GetObjectStyle(string styleName)
        {
            return null;
        }

        public void RegisterGetObjectStyle(GetObjectStyleHandler handler)
        {
        }

        public void UnregisterGetObjectStyle(GetObjectStyleHandler handler)
        {
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Releases owned parts only on the first call, and only when disposing is true. It
        /// unregisters the script and caption handlers, disposes each part, stops the while timer
        /// and drops references. After that it lets the base class clean up and finally marks the
        /// element as disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!_Disposed)
            {
                if (disposing)
                {
                    if (Caption != null)
                    {
                        // Unregistering with a new delegate works because delegates that point at
                        // the same method on the same target compare equal.
                        Caption.UnregisterOnPropertyChanged(new PropertyChangedEventHandler(this.ProcessPropertyChanged));
                        Caption.Dispose();
                        Caption = null;
                    }

                    if (Size != null)
                    {
                        Size.Dispose();
                        Size = null;
                    }

                    if (Location != null)
                    {
                        Location.Dispose();
                        Location = null;
                    }

                    if (_OnOpen != null)
                    {
                        _OnOpen.UnregisterOnPropertyChanged(new PropertyChangedEventHandler(this.ProcessPropertyChanged));
                        _OnOpen.UnregisterOnPropertyChanging(new PropertyChangingEventHandler(this.ProcessPropertyChanging));
                        _OnOpen.Dispose();
                        _OnOpen = null;
                    }

                    if (_OnWhile != null)
                    {
                        _OnWhile.UnregisterOnPropertyChanged(new PropertyChangedEventHandler(this.ProcessPropertyChanged));
                        _OnWhile.UnregisterOnPropertyChanging(new PropertyChangingEventHandler(this.ProcessPropertyChanging));
                        _OnWhile.Dispose();
                        _OnWhile = null;
                    }

                    if (_OnClose != null)
                    {
                        _OnClose.UnregisterOnPropertyChanged(new PropertyChangedEventHandler(this.ProcessPropertyChanged));
                        _OnClose.UnregisterOnPropertyChanging(new PropertyChangingEventHandler(this.ProcessPropertyChanging));
                        _OnClose.Dispose();
                        _OnClose = null;
                    }

                    if (m_Name != null)
                    {
                        m_Name.Dispose();
                        m_Name = null;
                    }

                    if (m_ExpandedPropertiesCategories != null)
                    {
                        this.m_ExpandedPropertiesCategories.Clear();
                        this.m_ExpandedPropertiesCategories = null;
                    }

                    // Stopping the timer here keeps it from firing OnWhileTimer_Tick on an element
                    // whose scripts were just nulled.
                    if (_executeOnWhileTimer != null)
                    {
                        _executeOnWhileTimer.Stop();
                        _executeOnWhileTimer = null;
                    }

                    // Clearing the parent security also makes ParentDocument return null from now
                    // on.
                    m_ParentSecurity = null;

                    m_Component = null;

                    _CompiledObject = null;

                    _engine = null;
                }

                // The base class is called even when disposing is false, but only once, because of
                // the _Disposed guard.
                base.Dispose(disposing);

                _Disposed = true;
            }
        }

        #endregion
    }
}
