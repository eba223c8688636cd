/*
 * Keeps a script's source text and a logical unit in step, and registers that unit with the
 * graphic object, view or item that owns the script. Setting Container or Code creates the unit
 * through a shared LogicalFactory when needed, copies the id and function name onto it, and moves
 * it between containers' unit lists. Validate loads the document unit, object names, member lists
 * and .NET control sources into a lazily built compiler, compiles, records HasError and turns
 * compiler errors into messages. The Container setter ends the loading state that ValidateCode
 * waits for. Code changes raise PropertyChanging, except during undo/redo, and PropertyChanged.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Linq;
using System.IO;
using X = Kernel.Messages;
using System.ComponentModel;
using System.CodeDom;
using Graphics.Objects.Properties;
using Graphics.Objects;
using System.Runtime.Serialization;
using Kernel.Logic;
using Graphics.Objects.ItemObjects;
using Editors;
using Editors.Controls.Validation;
using ConfigSuite.Internationalization;
using Editors.Dialogs;

namespace Graphics
{
    #region GLogic

    /// <summary>
    /// The KnownType entry lets a GItemLogic be read back where a GLogic is declared. Only
    /// DataMember fields are written, so container, compiler and display name are not persisted.
    /// </summary>
    [KnownType(typeof(GItemLogic))]
    [DataContract(Namespace = "Graphics", Name = "GLogic")]
    public class GLogic : INotifyPropertyChanged, INotifyPropertyChanging, ICloneable, IComparable, IGraphicProperty, Kernel.Helpers.ICommonProperty, IDisposable
    {
        #region Propriedades

        /// <summary>
        /// Holds the unit id across save and load. The Container and Code setters copy it onto a
        /// new unit, or adopt the unit's own id while this is still null.
        /// </summary>
        [DataMember(Name = "ID", Order = 0)]
        protected string _id;

        [DataMember(Name = "FunctionName", Order = 1)]
        protected string m_sFunctionName;

        [DataMember(Name = "HasError", Order = 2)]
        protected bool m_bHasError;

        [BrowsableAttribute(false)]
        public string FunctionName
        {
            get { return m_sFunctionName; }
            set
            {
                m_sFunctionName = value;
            }
        }

        /// <summary>
        /// Not serialized. When it is unset, DisplayFunctionName falls back to FunctionName.
        /// </summary>
        private string m_sDisplayFunctionName;

        [BrowsableAttribute(false)]
        public string DisplayFunctionName
        {
            get { return m_sDisplayFunctionName ?? m_sFunctionName; }
            set
            {
                m_sDisplayFunctionName = value;
            }
        }

        /// <summary>
        /// The stored source. Once a unit exists, the unit's SourceCode is set from this field, and
        /// the Code setter compares against SourceCode to detect changes.
        /// </summary>
        [DataMember(Name = "Code", Order = 1)]
        private string m_sCode;

        /// <summary>
        /// Because the unit is serialized, it can already exist after loading before any Container
        /// is set. In that case the Container setter only registers it and does not create a new
        /// one.
        /// </summary>
        [DataMember(Name = "LogicalUnit")]
        protected ILogicalUnit _lunit;

        [BrowsableAttribute(false)]
        public ILogicalUnit LogicalUnit
        {
            get { return _lunit; }
        }

        /// <summary>
        /// Not a DataMember, so it stays null after deserialization until the owner assigns it.
        /// </summary>
        protected IPropertyContainer _container;

        [BrowsableAttribute(false)]
        public IPropertyContainer Container
        {
            get { return _container; }
            set
            {
                // Assigning the same container skips all registration work but still clears
                // _isLoading below.
                if (_container != value)
                {
                    // The unit is removed from the old container first, so it is never listed by
                    // two containers at once.
                    if (_container != null && _lunit != null)
                    {
                        _container.RemoveUnit(_lunit);
                    }

                    // Creates the unit lazily when code exists but no unit does. _container still
                    // holds the old value here, so createLogicalUnit takes the old parent name,
                    // and that name is corrected further down.
                    if (!string.IsNullOrEmpty(m_sCode) && _lunit == null)
                    {
                        createLogicalUnit();
                        // If an id was loaded, it wins over the freshly generated one. Otherwise
                        // the new unit's id is kept so later units reuse it.
                        if (_id != null)
                            _lunit.Id = _id;
                        else
                            _id = _lunit.Id;
                        if (!string.IsNullOrEmpty(m_sFunctionName))
                            _lunit.FunctionName = m_sFunctionName;
                        _lunit.SourceCode = m_sCode;
                    }

                    _container = value;

                    if (!string.IsNullOrEmpty(m_sFunctionName) && _lunit != null)
                    {
                        _lunit.FunctionName = m_sFunctionName;
                    }

                    // Items take their parent object's name. A container of another type, or an
                    // item without a parent, leaves the name empty.
                    string objectName = "";
                    if (_container is AbstractGObject)
                    {
                        objectName = ((AbstractGObject)_container).Name.Text;
                    }
                    else if (_container is IGraphicObject)
                    {
                        objectName = ((IGraphicObject)_container).Name.Text;
                    }
                    else if (_container is IItemGraphicObject)
                    {
                        if (((IItemGraphicObject)_container).ParentObject != null)
                        {
                            objectName = ((IItemGraphicObject)_container).ParentObject.Name.Text;
                        }
                    }

                    if (_lunit != null)
                    {
                        // The unit is cast here without a check, so any unit held while a
                        // container is assigned must be a GLogicalUnit.
                        GLogicalUnit logicalUnit = (GLogicalUnit)_lunit;
                        if (string.IsNullOrEmpty(logicalUnit.ParentObjectName) || !logicalUnit.ParentObjectName.Equals(objectName))
                        {
                            logicalUnit.ParentObjectName = objectName;
                        }
                    }

                    // Registration happens last, after the function name and parent name are
                    // settled.
                    if (_container != null && _lunit != null)
                    {
                        _container.AddUnit(_lunit);
                    }
                }

                // Cleared on every assignment, including the same container, which ends the
                // loading state that makes ValidateCode return early.
                _isLoading = false;
            }
        }

        /// <summary>
        /// True from construction until Container is first set.
        /// </summary>
        protected bool _isLoading;

        /// <summary>
        /// While set, the Code setter skips the PropertyChanging event but still raises
        /// PropertyChanged.
        /// </summary>
        protected bool inUndoRedo;

        /// <summary>
        /// Marks whether the compiler's unit list has been loaded. Resetting it to false makes the
        /// next Compiler read clear and reload that list.
        /// </summary>
        protected bool hasLoadLcUnits;

        public bool InUndoRedo
        {
            get { return inUndoRedo; }
            set { inUndoRedo = value; }
        }

        /// <summary>
        /// Serialized, so a loaded script keeps its compiled state. The Code setter clears it on
        /// every real change.
        /// </summary>
        [DataMember(Name = "Compiled")]
        private bool m_bCompiled;

        public virtual string Code
        {
            get { return m_sCode; }
            set
            {
                // Returns early when the text is unchanged and either already compiled or empty.
                // For example, setting "" over "" returns here, while re-setting the same
                // non-empty text on an uncompiled script continues and resyncs the unit.
                if (m_sCode == value && (Compiled || string.IsNullOrEmpty(value)))
                    return;

                try
                {
                    // Cleared before any work, so a later Validate compiles again even if the
                    // steps below fail.
                    Compiled = false;

                    // Empty code removes the unit from its container and drops it, so HasCode
                    // turns false and HasError reads false.
                    if (value == "")
                    {
                        if (m_sCode != value)
                        {
                            if (!InUndoRedo)
                                SetChanging("Code");

                            if (Container != null)
                            {
                                Container.RemoveUnit(_lunit);
                            }

                            m_sCode = value;
                            _lunit = null;

                            SetChanged("Code");
                        }

                        return;
                    }

                    // A new unit is registered at once when a container is already known.
                    // Otherwise the Container setter registers it later.
                    if (_lunit == null)
                    {
                        createLogicalUnit();

                        if (_container != null)
                        {
                            _container.AddUnit(_lunit);
                        }
                    }

                    if (_id != null)
                        _lunit.Id = _id;
                    else
                        _id = _lunit.Id;

                    if (!string.IsNullOrEmpty(m_sFunctionName))
                        _lunit.FunctionName = m_sFunctionName;

                    // The comparison is against the unit's source, not m_sCode. A freshly created
                    // unit with no source therefore always takes the value and raises both events.
                    if (_lunit.SourceCode != value)
                    {
                        if (!inUndoRedo)
                            SetChanging("Code");

                        m_sCode = value;
                        _lunit.SourceCode = m_sCode;

                        SetChanged("Code");
                    }
                }
                catch (Exception e)
                {
                    // On failure, the error is logged with the editor reference and the document
                    // path found for whichever container type is present. The unit is then
                    // dropped, so the next non-empty set creates a new one.
                    X::EditorReference oReference = null;
                    string fileName = "";

                    if (_container is AbstractGObject)
                    {
                        oReference = ((AbstractGObject)_container).GetEditorReference();
                        fileName = ((AbstractGObject)_container).ParentDocument.FullNameDocument;
                    }
                    else if (_container is GViewElement)
                    {
                        oReference = ((GViewElement)_container).GetEditorReference();
                        fileName = ((GViewElement)_container).ParentDocument.FullNameDocument;
                    }
                    else if (_container is AbstractItemGraphicObject)
                    {
                        IGraphicObject parentObject = ((AbstractItemGraphicObject)_container).ParentObject;
                        oReference = parentObject?.GetEditorReference();

                        var parentDocument = ((AbstractItemGraphicObject)_container).ParentDocument;
                        fileName = parentDocument?.FullNameDocument;
                    }
                    else if (_container is IGraphicObject)
                    {
                        oReference = ((IGraphicObject)_container).GetEditorReference();
                    }

                    Kernel.Helpers.Logger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, new X::MessageData(e, fileName, oReference));

                    _lunit = null;
                }
            }
        }

        /// <summary>
        /// SetValue sets this to true only for the duration of its Code assignment.
        /// </summary>
        public bool m_bCanStartTimerLogic;

        public bool CanStartTimerLogic
        {
            get { return m_bCanStartTimerLogic; }
            set
            {
                m_bCanStartTimerLogic = value;
            }
        }

        /// <summary>
        /// One compiler per instance, built on the first Compiler read and disposed in Dispose.
        /// </summary>
        protected Kernel.Logic.ILogicalCompiler s_oLogicalCompiler;

        /// <summary>
        /// Pega o objeto que pode ser compilado
        /// para um formulário, pode ser o próprio formulário, 
        /// ou um item do formulário
        /// </summary>
        /// <returns></returns>
        protected Kernel.Logic.ILogicalCompiler Compiler
        {
            get
            {
                // A newly created compiler always needs its units loaded, so the flag is reset
                // together with its creation.
                if (s_oLogicalCompiler == null && !m_bDisposed)
                {
                    s_oLogicalCompiler = GDocument.CreateDocumentCompiler();
                    hasLoadLcUnits = false;
                }

                // Once the units are loaded, the cached compiler is returned without touching its
                // unit list.
                if (hasLoadLcUnits || m_bDisposed)
                {
                    return s_oLogicalCompiler;
                }

                // The flag is set before the document unit is looked up. When a null is returned
                // below, later reads still return the compiler, without units, until something
                // resets the flag.
                hasLoadLcUnits = true;

                AbstractGObject oObject = Container as AbstractGObject;
                GViewElement doc = Container as GViewElement;
                AbstractItemGraphicObject oItem = Container as AbstractItemGraphicObject;

                // After clearing, the list holds only the document unit. Validate then adds this
                // script's own unit.
                s_oLogicalCompiler.Units.Clear();

                ILogicalUnit documentUnit;

                // The document unit comes from the object, from the view itself, or from an item's
                // parent document, checked in that order.
                if (oObject != null)
                {
                    documentUnit = oObject.DocumentUnit;
                }
                else if (doc != null)
                {
                    documentUnit = doc.GetDocumentUnit();
                }
                else if (oItem != null)
                {
                    documentUnit = oItem.ParentDocument != null ? oItem.ParentDocument.getDocumentUnit() : null;
                }
                else
                {
                    return null;
                }

                if (documentUnit == null)
                {
                    return null;
                }

                s_oLogicalCompiler.Units.Add(documentUnit);
                return s_oLogicalCompiler;
            }
            private set
            {
                s_oLogicalCompiler = value;
            }
        }

        /// <summary>
        /// Maps FunctionName to a GraphicFunction value. Mouse events are matched on the text after
        /// the last '_', and other events are matched on the whole name. Unmatched names give None.
        /// </summary>
        protected X::GraphicFunction getGraphicFunctionType()
        {
            // For example, "Button1_MouseDown" has its last '_' at index 7, so the suffix starts
            // at 8 and is "MouseDown". A name with no '_' gives -1 + 1 = 0, so the whole name is
            // tested as a suffix.
            int indexComma = this.FunctionName.LastIndexOf('_') + 1;

            string sFunction;
            // A name ending in '_' gives an index equal to Length. The suffix test is then
            // skipped, and only the whole-name checks below run.
            if (indexComma >= 0 && indexComma < this.FunctionName.Length)
            {
                sFunction = this.FunctionName.Substring(indexComma);

                if (sFunction == "MouseDoubleClick")
                {
                    return X::GraphicFunction.MouseDoubleClick;
                }
                else if (sFunction == "MouseDown")
                {
                    return X::GraphicFunction.MouseDown;
                }
                else if (sFunction == "MouseRightDown")
                {
                    return X::GraphicFunction.MouseRigthDown;
                }
                else if (sFunction == "MouseRightUp")
                {
                    return X::GraphicFunction.MouseRigthUp;
                }
                else if (sFunction == "MouseUp")
                {
                    return X::GraphicFunction.MouseUp;
                }
                else if (sFunction == "MouseWhile")
                {
                    return X::GraphicFunction.MouseWhile;
                }
            }

            // A name that is no mouse event, such as the document's "OnOpen", is checked whole.
            sFunction = this.FunctionName;

            if (sFunction == "OnClose")
            {
                return X::GraphicFunction.OnClose;
            }
            else if (sFunction == "OnOpen")
            {
                return X::GraphicFunction.OnOpen;
            }
            else if (sFunction == "OnWhile")
            {
                return X::GraphicFunction.OnWhile;
            }

            return X::GraphicFunction.None;
        }

        /// <summary>
        /// Unlike the FunctionName setter, this method also renames the existing unit, so the two
        /// names stay equal.
        /// </summary>
        public void ResetFunctionName(string sFunctionName)
        {
            FunctionName = sFunctionName;
            if (_lunit != null)
            {
                _lunit.FunctionName = sFunctionName;
            }
        }

        /// <summary>
        /// Static, so all instances share one factory. Dispose disposes it and sets it to null, and
        /// createLogicalUnit builds a new one when it finds it null.
        /// </summary>
        protected static LogicalFactory _fact = new LogicalFactory();

        /// <summary>
        /// Builds the unit from the factory using the current container's name as parent name. It
        /// then adopts the unit's function name, so a factory-chosen name becomes this script's
        /// name.
        /// </summary>
        protected virtual void createLogicalUnit()
        {
            if (_fact == null)
            {
                _fact = new LogicalFactory();
            }

            string parentObjectName = "";
            if (_container != null)
            {
                // AbstractGObject is tested before IGraphicObject. Items use their parent object's
                // name, which is null when they have no parent.
                if (_container is AbstractGObject)
                {
                    parentObjectName = ((AbstractGObject)_container).Name.Text;
                }
                else if (_container is IGraphicObject)
                {
                    parentObjectName = ((IGraphicObject)_container).Name.Text;
                }
                else if (_container is AbstractItemGraphicObject)
                {
                    parentObjectName = ((AbstractItemGraphicObject)_container).ParentObject?.Name.Text;
                }
            }

            // Without a function name, the factory is called with only the parent name. The name
            // it assigns is read back below.
            if (string.IsNullOrEmpty(m_sFunctionName))
            {
                _lunit = _fact.CreateGUnit(parentObjectName);
            }
            else
            {
                _lunit = _fact.CreateGUnit(parentObjectName, m_sFunctionName, true);
            }

            m_sFunctionName = _lunit.FunctionName;
        }

        #endregion

        #region Métodos

        /// <summary>
        /// Returns 0 only when the other value is a GLogic with equal Code text. Every other case
        /// returns 1, so this gives equality only, not an ordering.
        /// </summary>
        public int CompareTo(Object obj)
        {
            GLogic oTempLogic = obj as GLogic;

            if (oTempLogic == null)
            {
                return 1;
            }
            else if (oTempLogic.Code.Equals(this.Code))
            {
                return 0;
            }

            return 1;
        }

        /// <summary>
        /// Copies only the code of another GLogic. PropertyChanged for "Code" is raised here even
        /// when the setter has already raised it, or has returned early for identical text.
        /// </summary>
        public void SetValue(object newValue, string propertyName)
        {
            var value = newValue as GLogic;

            if (value != null)
            {
                CanStartTimerLogic = true;
                this.Code = value.Code;
                CanStartTimerLogic = false;

                SetChanged("Code");
            }
        }

        /// <summary>
        /// The copy has no container, so the Code setter creates its unit without registering it.
        /// HasError is copied after Code, because the setter leaves it untouched.
        /// </summary>
        public object Clone()
        {
            GLogic obj = new GLogic();

            obj.Code = this.Code;
            obj.HasError = m_bHasError;
            obj.Compiled = m_bCompiled;

            return obj;
        }

        /// <summary>
        /// InitLogic runs before the code is assigned, so whatever the object sets up on the new
        /// instance is in place when the Code setter creates the unit.
        /// </summary>
        public object Clone(Graphics.Objects.AbstractGObject obj)
        {
            var oldLogic = new GLogic();

            obj.InitLogic(oldLogic);

            oldLogic.Code = this.Code;
            oldLogic.HasError = m_bHasError;
            oldLogic.Compiled = m_bCompiled;

            return oldLogic;
        }

        /// <summary>
        /// Compiles only to report errors. It does nothing at runtime or while still loading,
        /// unless a migration is in progress. forceInit makes the compiler reload its document unit
        /// first.
        /// </summary>
        public void ValidateCode(bool forceInit)
        {
            if ((ConfigSuite.RuntimeConfiguration.Program.IsRuntime || _isLoading) && !GEditor.IsMigrating)
            {
                return;
            }

            List<X.MessageData> errors = new List<X.MessageData>();

            if (forceInit)
            {
                hasLoadLcUnits = false;
            }

            // DLL generation is off only around Validate, then switched back on.
            Compiler.GenerateDll = false;

            Validate(Code, ref errors);

            Compiler.GenerateDll = true;

            // The messages are discarded; callers see the result through HasError.
            errors.Clear();
        }

        /// <summary>
        /// Static, so one handler set serves every instance. With no handler, any non-empty code
        /// counts as an error.
        /// </summary>
        public static event ValidateCodeHandler ValidateCodeEvent;
        private bool m_bCanCompile;

        /// <summary>
        /// Checks the code through the external handler instead of the compiler. It tells the
        /// handler whether the script belongs to a MultiTagViewer, directly or through an item, and
        /// which document holds it.
        /// </summary>
        public void ValidateCodeByEvent()
        {
            // This flag is static and is left false after the call.
            TagsValidationRules.ValidateScriptTag = false;

            new TagsValidationRules().ValidateScript(Code);

            bool isMultiTagViewerContainer;
            var itemContainer = Container as Graphics.Objects.ItemObjects.AbstractItemGraphicObject;
            if (itemContainer != null && itemContainer.ParentObject != null && itemContainer.ParentObject is Graphics.Objects.MultiTagViewer)
            {
                isMultiTagViewerContainer = true;
            }
            else
            {
                isMultiTagViewerContainer = Container is Graphics.Objects.MultiTagViewer;
            }

            // Items give their parent document. Otherwise an AbstractGObject container's document
            // is used, and any other container passes null.
            GDocument document = itemContainer != null ? itemContainer.ParentDocument : null;
            if (document == null && Container is AbstractGObject && ((AbstractGObject)Container).ParentDocument != null)
            {
                document = ((AbstractGObject)Container).ParentDocument;
            }

            // A non-empty string from the handler means an error. Empty code is never an error.
            bool error;
            if (!string.IsNullOrEmpty(Code))
            {
                if (ValidateCodeEvent != null)
                {
                    error = !string.IsNullOrEmpty(ValidateCodeEvent(Code, "Logic", isMultiTagViewerContainer, false, false, document));
                }
                else
                {
                    error = true;
                }
            }
            else
            {
                error = false;
            }
            HasError = error;
        }

        /// <summary>
        /// Starts true in the constructor. Only real changes raise PropertyChanged.
        /// </summary>
        private bool m_bIsCommonPropertyEqual;

        [BrowsableAttribute(false)]
        public bool IsCommonPropertyEqual
        {
            get { return m_bIsCommonPropertyEqual; }
            set
            {
                if (m_bIsCommonPropertyEqual == value)
                    return;
                m_bIsCommonPropertyEqual = value;
                SetChanged("IsCommonPropertyEqual");
            }
        }

        public virtual void CloneValidationEvents(Object oTargetObject)
        {
        }

        /// <summary>
        /// Returns true when the text compiles without errors, and appends one message per compiler
        /// error to errors. At runtime it returns true without checking. Empty text is marked
        /// compiled and error-free.
        /// </summary>
        public virtual bool Validate(string text, ref List<X.MessageData> errors, string propertyName = "", string objectName = "", string fileName = "", string filePath = "")
        {
            if (ConfigSuite.RuntimeConfiguration.Program.IsRuntime)
            {
                return true;
            }

            if (string.IsNullOrEmpty(text))
            {
                Compiled = true;
                HasError = false;
                return true;
            }

            try
            {
                if (m_oValidationRules == null)
                {
                    m_oValidationRules = new TagsValidationRules();
                }

                // Runs the tag rules before compiling. The compile flag passed in comes from
                // CanCompile.
                m_oValidationRules.ValidateScript(text, false, m_bCanCompile, true);

                // Compiler is null when the container gives no document unit. In that case the
                // first compile block is skipped.
                if (Compiler != null)
                {
                    // The script's own unit joins the document unit. It stays in the list until
                    // the next reload clears it.
                    if (!Compiler.Units.Contains(_lunit))
                    {
                        Compiler.Units.Add(_lunit);
                    }

                    if (_lunit != null)
                    {
                        // Clears the unit's parsed form so it is parsed again from the current
                        // source.
                        _lunit.resetParsedCode();
                    }

                    bool hasNetControls = false;
                    GDocument oDocument = null;

                    if (Container is GViewElement)
                    {
                        oDocument = ((GViewElement)Container).ParentDocument;
                    }
                    else if (Container is AbstractGObject)
                    {
                        oDocument = ((AbstractGObject)Container).ParentDocument;
                    }
                    else if (Container is Graphics.Objects.ItemObjects.AbstractItemGraphicObject)
                    {
                        oDocument = ((Graphics.Objects.ItemObjects.AbstractItemGraphicObject)Container).ParentDocument;
                    }

                    if (oDocument != null)
                    {
                        Compiler.Objects = oDocument.ObjectsName();
                    }

                    List<string> lstrFunctionsName = new List<string>();

                    // Function names are merged across all types into one list, and that list is
                    // stored for each type key not yet present.
                    foreach (KeyValuePair<Type, List<string>> pair in GDocument.m_dTypeMembers)
                    {
                        foreach (string strFunctionName in pair.Value)
                        {
                            if (!lstrFunctionsName.Contains(strFunctionName))
                            {
                                lstrFunctionsName.Add(strFunctionName);
                            }
                        }

                        if (!Compiler.PropAndMethods.ContainsKey(pair.Key))
                        {
                            Compiler.PropAndMethods.Add(pair.Key, lstrFunctionsName);
                        }
                    }

                    lstrFunctionsName.Clear();

                    if (Container != null && oDocument != null)
                    {
                        // Previous control sources are cleared before the document's items are
                        // added again, so removed controls do not remain. The control assembly is
                        // loaded only when at least one item added a source.
                        oDocument.CleanSourceNetControl((LogicalCompilerScript)Compiler);

                        foreach (IGraphicObject item in oDocument.Items)
                        {
                            if (oDocument.addSourceNetControl(item, (LogicalCompilerScript)Compiler))
                            {
                                hasNetControls = true;
                            }
                        }

                        if (hasNetControls)
                        {
                            oDocument.loadAssemblyNetControl(Compiler);
                        }

                        // Screen tags are passed to the compiler only for scripts owned by a
                        // graphic object.
                        if (_container is IGraphicObject)
                        {
                            Compiler.ScreenTagsDic = oDocument.ScreenTags.Dic;
                        }
                    }

                    try
                    {
                        m_bIsCompiling = true;

                        Compiler.Name = oDocument.Name;
                        Compiler.GenerateDll = false;

                        if (Container is AbstractGObject && ((AbstractGObject)Container).ParentDocument != null)
                        {
                            Compiler.Path = ((AbstractGObject)Container).ParentDocument.Folder;
                        }
                        else if (Container is GViewElement && ((GViewElement)Container).ParentDocument != null)
                        {
                            Compiler.Path = ((GViewElement)Container).ParentDocument.Folder;
                        }
                        else if (Container is Graphics.Objects.ItemObjects.AbstractItemGraphicObject && ((Graphics.Objects.ItemObjects.AbstractItemGraphicObject)Container).ParentDocument != null)
                        {
                            Compiler.Path = ((Graphics.Objects.ItemObjects.AbstractItemGraphicObject)Container).ParentDocument.Folder;
                        }

                        // Compile's boolean result becomes HasError. Setting Compiled afterwards
                        // makes the second block below skip a repeat compile.
                        HasError = !Compiler.Compile(true);

                        m_bIsCompiling = false;

                        Compiled = true;
                    }
                    catch (System.Threading.ThreadAbortException)
                    {
                        /* Thread doing this operation is terminating */
                        throw;
                    }
                    catch
                    {
                        // A failure in this block other than thread abort leaves the script marked
                        // error-free.
                        HasError = false;
                    }
                }

                try
                {
                    // This second pass compiles only when the first block did not reach Compiled.
                    // Its failures mark the script as erroneous.
                    if (!Compiled)
                    {
                        if (Compiler != null)
                        {
                            m_bIsCompiling = true;
                            HasError = !Compiler.Compile(true);
                            m_bIsCompiling = false;
                        }

                        Compiled = true;
                    }
                }
                catch (System.Threading.ThreadAbortException)
                {
                    /* Thread doing this operation is terminating */
                    throw;
                }
                catch
                {
                    /* exception in compiling or validating */
                    HasError = true;
                }
            }
            catch (System.Threading.ThreadAbortException)
            {
                /* Thread doing this operation is terminating */
                throw;
            }
            catch (Exception x)
            {
                // Unexpected failures are logged with the editor reference and document path of
                // the container. HasError keeps whatever value it had reached.
                X::EditorReference oReference = null;

                if (_container is AbstractGObject)
                {
                    oReference = ((AbstractGObject)_container).GetEditorReference();
                    fileName = ((AbstractGObject)_container).ParentDocument.FullNameDocument;
                }
                else if (_container is GViewElement)
                {
                    oReference = ((GViewElement)_container).GetEditorReference();
                    fileName = ((GViewElement)_container).ParentDocument.FullNameDocument;
                }
                else if (_container is AbstractItemGraphicObject)
                {
                    IGraphicObject parentObject = ((AbstractItemGraphicObject)_container).ParentObject;
                    oReference = parentObject?.GetEditorReference();

                    var parentDocument = ((AbstractItemGraphicObject)_container).ParentDocument;
                    fileName = parentDocument?.FullNameDocument;
                }
                else if (_container is IGraphicObject)
                {
                    oReference = ((IGraphicObject)_container).GetEditorReference();
                }

                Kernel.Helpers.Logger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, new X.MessageData(x, fileName,
                                                                                        oReference));
            }

            // Each compiler error becomes a message carrying the object name, property name, file
            // and line. The unit list is then marked for reload, so the next compile starts fresh.
            if (HasError)
            {
                if (s_oLogicalCompiler != null)
                {
                    foreach (var e in s_oLogicalCompiler.Errors)
                    {
                        errors.Add(new X.MessageData(string.Format(StringTable.GeneralValidation_Error, e.Error, objectName, propertyName), fileName, e.Line.ToString(), filePath));
                    }

                    hasLoadLcUnits = false;
                }

                m_bHasError = true;

                return !m_bHasError;
            }

            // On success the units are also reloaded next time, so this script's unit does not
            // linger in the compiler.
            hasLoadLcUnits = false;

            m_bHasError = false;

            return !m_bHasError;
        }

        private Editors.Controls.Validation.TagsValidationRules m_oValidationRules;

        #endregion
        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases the compiler, the unit and the shared factory, then clears identity and
        /// container. m_bDisposed stops the Compiler getter from creating a new compiler
        /// afterwards.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!m_bDisposed)
            {
                if (disposing)
                {
                    if (s_oLogicalCompiler != null)
                    {
                        s_oLogicalCompiler.Clear();

                        s_oLogicalCompiler.Dispose();
                        s_oLogicalCompiler = null;
                    }

                    if (_lunit != null)
                    {
                        _lunit.Dispose();
                        _lunit = null;
                    }

                    if (_fact != null)
                    {
                        _fact.Dispose();
                        _fact = null;
                    }

                    _id = null;
                    m_sFunctionName = null;

                    _container = null;
                }

                m_bDisposed = true;
            }
        }

        #endregion

        /// <summary>
        /// Sets the defaults a new script needs: empty code, loading state on, enabled, compilable
        /// and common-property-equal. DataContract deserialization does not run this constructor.
        /// </summary>
        public GLogic()
        {
            m_sCode = "";
            _isLoading = true;
            m_bIsEnabled = true;
            m_bCanCompile = true;
            m_bIsCommonPropertyEqual = true;
        }

        private bool m_bDisposed;

        public bool IsCompiling
        {
            get { return m_bIsCompiling; }
        }

        public Boolean IsEnabled
        {
            set
            {
                if (m_bIsEnabled == value)
                    return;

                m_bIsEnabled = value;

                SetChanged("IsEnabled");
            }
            get
            {
                return m_bIsEnabled;
            }
        }

        public Boolean HasCode
        {
            get
            {
                return !String.IsNullOrEmpty(Code);
            }
        }

        [BrowsableAttribute(false)]
        public bool HasError
        {
            // With no unit, reading resets the stored flag to false without raising
            // PropertyChanged, so a script without code never reports an error.
            get
            {
                if (_lunit == null)
                {
                    m_bHasError = false;
                    return m_bHasError;
                }

                return m_bHasError;
            }
            set
            {
                if (m_bHasError == value)
                    return;
                m_bHasError = value;
                SetChanged("HasError");
            }
        }

        [OnSerializing]
        void OnSerializingLogic(StreamingContext context)
        {
        }

        /// <summary>
        /// The constructor does not run during DataContract deserialization, so the validation
        /// rules are created here. The function name is restored from the loaded unit when it was
        /// not stored.
        /// </summary>
        [OnDeserialized]
        public void Deserialized(StreamingContext context)
        {
            if(_lunit != null)
            {
                if (string.IsNullOrEmpty(m_sFunctionName))
                {
                    m_sFunctionName = _lunit.FunctionName;
                }
            }

            m_oValidationRules = (new TagsValidationRules());
        }
        public bool m_bIsCompiling;
        public bool m_bIsEnabled;

        public bool CanCompile
        {
            get { return m_bCanCompile; }
            set
            {
                m_bCanCompile = value;
            }
        }

        public bool Compiled
        {
            get { return m_bCompiled; }
            set
            {
                m_bCompiled = value;
            }
        }
        #region INotifyPropertyChanging Members
        public event PropertyChangingEventHandler PropertyChanging;

        /// <summary>
        /// Raised before a Code change so listeners can record the old value.
        /// </summary>
        protected void SetChanging(string prop)
        {
            if (PropertyChanging != null)
                PropertyChanging.Invoke(this, new PropertyChangingEventArgs(prop));
        }


        /// <summary>
        /// Ignored while the application is being validated. Any existing handler with the same
        /// method is removed first, so that method is subscribed at most once.
        /// </summary>
        public void RegisterOnPropertyChanging(PropertyChangingEventHandler handler)
        {
            if (Kernel.Logic.LogicalCompiler.ValidatingApplication)
            {
                return;
            }

            if (PropertyChanging != null)
                UnregisterOnPropertyChanging(handler);
            PropertyChanging += handler;
        }

        /// <summary>
        /// Candidates are matched by method only. The removal itself uses the given delegate, which
        /// also compares the target.
        /// </summary>
        public void UnregisterOnPropertyChanging(PropertyChangingEventHandler handler)
        {
            if (PropertyChanging == null)
                return;

            foreach (Delegate del in PropertyChanging.GetInvocationList())
            {
                if (del.Method == handler.Method)
                {
                    PropertyChanging -= handler;
                }
            }
        }
        #endregion
        #region INotifyPropertyChanged Members
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raised after Code, HasError, IsEnabled and IsCommonPropertyEqual change.
        /// </summary>
        protected void SetChanged(string prop)
        {
            if (PropertyChanged != null)
                PropertyChanged.Invoke(this, new PropertyChangedEventArgs(prop));
        }

        public void RegisterOnPropertyChanged(PropertyChangedEventHandler handler)
        {
            if (Kernel.Logic.LogicalCompiler.ValidatingApplication)
            {
                return;
            }

            if (PropertyChanged != null)
                UnregisterOnPropertyChanged(handler);
            PropertyChanged += handler;
        }

        public void UnregisterOnPropertyChanged(PropertyChangedEventHandler handler)
        {
            if (PropertyChanged == null)
                return;

            foreach (Delegate del in PropertyChanged.GetInvocationList())
            {
                if (del.Method == handler.Method)
                {
                    PropertyChanged -= handler;
                }
            }
        }

        /// <summary>
        /// Compares method names only, so a same-named method on another type counts as registered.
        /// </summary>
        public bool IsPropertyChangingEventHandlerRegistered(PropertyChangingEventHandler prospectiveHandler)
        {
            if (PropertyChanging != null)
            {
                foreach (PropertyChangingEventHandler existingHandler in PropertyChanging.GetInvocationList())
                {
                    if (existingHandler.Method.Name == prospectiveHandler.Method.Name)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        public bool IsPropertyChangedEventHandlerRegistered(PropertyChangedEventHandler prospectiveHandler)
        {
            if (PropertyChanged != null)
            {
                foreach (PropertyChangedEventHandler existingHandler in PropertyChanged.GetInvocationList())
                {
                    if (existingHandler.Method.Name == prospectiveHandler.Method.Name)
                    {
                        return true;
                    }
                }
            }

            return false;
        }
        #endregion
    }
    #endregion
}
