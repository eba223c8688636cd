using ConfigSuite;
using Editors;
using WPFHelpers.Converters;
using Kernel.Engine;
using System;
using Kernel.Tag;
using System.Runtime.Serialization;
using System.ComponentModel;
using Graphics.Objects.ItemObjects;
using Kernel.Logic;
using Graphics.Objects;
using Graphics.Objects.Properties;
using System.Collections.Generic;
using Editors.Controls.Validation;
using Kernel.Helpers;

namespace Graphics
{
    /// <summary>
    /// Representa una propiedad que es una expresión.
    /// </summary>
    [DataContract(Name = "GExpr", Namespace = "Graphics")]
    public partial class GExpr :
        INotifyPropertyChanged,
        INotifyPropertyChanging,
        System.ICloneable,
        IComparable,
        IGraphicProperty,
        ICommonProperty,
        IDataErrorInfo,
        IDisposable,
        IEventHandler
    {

        #region Miembros

        [DataMember(Name = "ID", Order = 0)]
        protected string _id;

        [DataMember(Name = "Expression", Order = 2)]
        protected string _expr;

        /// <summary>
        /// Valor inicial de la expresión
        /// </summary>
        private string initialValue;

        /// <summary>
        /// El controlador padre de la expresión.
        /// </summary>
        protected IPropertyContainer _container;

        // Indica si estoy realizando una carga diferida
        protected bool _isLoading = false;

        /// <summary>
        /// Expresión lógica asociada a este objeto
        /// </summary>
        [DataMember(Name = "LogicalExpression")]
        protected ILogicalExpr _lexpr;

        // Nombre de la función a la que pertenece esta expresión
        [DataMember(Name = "FunctionName")]
        protected string m_sFunctionName = "";

        /// <summary>
        /// Información del engine que se entrega a las tags al asignarles un valor
        /// </summary>
        private EngineInfo engineInfo;

        /// <summary>
        /// Indica si estoy en medio de un Undo o un Redo
        /// </summary>
        protected bool inUndoRedo = false;

        protected bool acceptDoubleTagIdentifier = true;

        /// <summary>
        /// determina si esta en proceso de clonar la expresion.
        /// </summary>
        protected bool m_bIsClonning = false;

        /// <summary>
        /// Indica si este objeto tiene su parte referida al lenguaje insertada
        /// </summary>
        private bool hasLanguage = false;

        /// <summary>
        /// Indica si asigna el valor a la primera tag qeu encuentra.
        /// </summary>
        [DataMember(Name = "AssignValueToFirstTag", Order = 3)]
        protected bool _assignValueToFirstTag;

        [DataMember(Name = "IsExpression", Order = 4)]
        protected bool m_bIsExpression = true;

        // Indica si tiene un error
        [DataMember(Name = "HasError")]
        protected bool m_bHasError = false;

        // Error asociado a los datos
        [DataMember(Name = "Error")]
        private string errorMessage;

        // Indica si se le hizo la validacion de datos por parte del backend
        [DataMember(Name = "Validated")]
        protected bool m_bValidated = false;

        // Engine en el que está el aviso asociado a esta expresión
        private IEngine engine;

        // Evento interno del tag
        private IEvent tagEvent;

        /// <summary>
        /// indica si se muestra el autocompletar de la propiedad
        /// </summary>
        private bool isActive;

        /// <summary>
        /// Indica si esta habilitado
        /// </summary>
        private bool isEnabled = true;

        private bool acceptStringConstants;

        private bool acceptNumericConstants;

        private bool canAddressVectors;

        /// <summary>
        /// indica si la instruccion acepta palabras reservadas.
        /// </summary>
        private bool acceptReservedWords;

        private string cachedText;

        /// <summary>
        /// idica si se puede asignar el valor al GTextBox al cual esta enlazado
        /// </summary>
        [DataMember(Name = "AssignToGTextBox")]
        private bool assignToGTextBox = false;

        // Validador de tags
        private TagsValidationRules tagsValidationRules;

        private bool ValidationPending = false;

        // Compilador lógico (visión del usuario)
        protected ILogicalCompiler s_oLogicalCompiler;

        [Browsable(false)]
        private bool disabledExpressionFlag = false;

        private string onOpenValue;

        #endregion

        #region Eventos

        // Notifica cambio en los miembros de la clase
        private PropertyChangedEventHandler propertyChanged;

        private PropertyChangingEventHandler propertyChanging;

        private bool commonPropertyEqual;

        private AcceptExpressionValueHandler acceptExpressionValueHandler;

        private bool canValidate;

        /// <summary>
        /// Indica si puede obtener algun valor de las tags por medio de getValueOfTag o que este en un If.
        /// </summary>
        private bool addressesITag;

        /// <summary>
        /// representa la lista de tags que tiene una expresión.
        /// </summary>
        private Dictionary<ITagProperty, int> tagIndexes;

        /// <summary>
        /// lista de eventos a las tag properties
        /// </summary>
        private Dictionary<ITagProperty, IEvent> tagEvents;

        private bool isDisposed;

        #endregion

        #region Propiedades de la clase

        [Browsable(false)]
        public bool AcceptStringConstants
        {
            get
            {
                return acceptStringConstants;
            }
            set
            {
                acceptStringConstants = value;

                // The option is kept in the field so a logical unit created later receives it when
                // the container is set.
                if (_lexpr != null)
                {
                    _lexpr.AcceptStringConstants = value;
                }
            }
        }

        [Browsable(false)]
        public bool AcceptNumericConstants
        {
            get
            {
                return acceptNumericConstants;
            }
            set
            {
                // Same rule as string constants: the field is copied into a logical unit created
                // later.
                if (_lexpr != null)
                {
                    _lexpr.AcceptNumericConstants = value;
                }

                acceptNumericConstants = value;
            }
        }

        public bool HasLanguage
        {
            get
            {
                return hasLanguage;
            }
            set
            {
                hasLanguage = value;
            }
        }

        [Browsable(false)]
        public bool CanAddressVectors
        {
            get
            {
                return canAddressVectors;
            }
            set
            {
                canAddressVectors = value;
            }
        }

        public bool InUndoRedo
        {
            get
            {
                return inUndoRedo;
            }
            set
            {
                inUndoRedo = value;
            }
        }

        public bool IsClonning
        {
            get { return m_bIsClonning; }
            set { m_bIsClonning = value; }
        }

        public bool AcceptDoubleTagIdentifier
        {
            get
            {
                return acceptDoubleTagIdentifier;
            }
            set
            {
                acceptDoubleTagIdentifier = value;
            }
        }

        public bool ShowAutoComplete
        {
            get
            {
                return isActive;
            }
            set
            {
                isActive = value;
            }
        }

        [Browsable(false)]
        public bool AcceptReservedWords
        {
            get
            {
                return acceptReservedWords;
            }
            set
            {
                // Change notification is raised only when the value actually differs.
                if (acceptReservedWords != value)
                {
                    acceptReservedWords = value;

                    SetChanged("AcceptReservedWords");
                }
            }
        }

        public string Expr
        {
            get { return _expr; }
        }

        /// <summary>
        /// Obtiene el valor inicial de la expresión
        /// </summary>
        [Browsable(false)]
        public string InitialValue
        {
            get
            {
                return initialValue;
            }
        }

        public IPropertyContainer Container
        {
            get
            {
                return _container;
            }
            set
            {
                if (_container != value)
                {
                    // Se remueve de la colección
                    if (_container != null && _lexpr != null) _container.RemoveExpr(_lexpr);

                    _container = value;

                    // Se agrega a la colección del contenedor
                    if (_container != null && IsExpression(_expr))
                    {
                        // A new logical unit is built only on first attachment; moving to another
                        // container reuses the existing one, so its source code and
                        // string-constant flag are not reset here.
                        if (_lexpr == null)
                        {
                            _lexpr = createExpr();
                            _lexpr.SourceCode = _expr;

                            if (ConfigSuite.RuntimeConfiguration.Program.IsRuntime)
                            {
                                _lexpr.IsStringConstant = !m_bIsExpression;
                            }
                        }

                        // Registration happens before the flags below are copied, so the container
                        // holds the same instance that later receives the current options.
                        _container.AddExpr(_lexpr);

                        // Both the stored field and the logical unit get the result of
                        // CanAssingValueToTag, so the serialized value follows the expression on
                        // every reattachment rather than the loaded one.
                        _lexpr.AssignValueToFirstTag = _assignValueToFirstTag = CanAssingValueToTag(_expr, this);
                        _lexpr.AcceptStringConstants = acceptStringConstants;
                        _lexpr.AcceptNumericConstants = acceptNumericConstants;
                        _lexpr.AddressesITag = AddressesITag;

                        GLogicalUnit logicalUnit = _lexpr as GLogicalUnit;

                        if (logicalUnit != null)
                        {
                            // Nombre del objeto al que pertenece la expresión
                            string parentName = "";

                            // The parent name comes from the container itself when it is a graphic
                            // object, or from the owning object when it is an item; otherwise it
                            // stays empty.
                            if (_container is AbstractGObject)
                                parentName = (_container as AbstractGObject).Name.Text;
                            else if (_container is IGraphicObject)
                                parentName = (_container as IGraphicObject).Name.Text;
                            else if (_container is IItemGraphicObject && (_container as IItemGraphicObject).ParentObject != null)
                                parentName = (_container as IItemGraphicObject).ParentObject.Name.Text;

                            // The parent name is only written when it differs, avoiding a
                            // redundant set on each reattachment.
                            if (string.IsNullOrEmpty(logicalUnit.ParentObjectName) || !logicalUnit.ParentObjectName.Equals(parentName))
                                logicalUnit.ParentObjectName = parentName;

                            // Screen-tag lookups are registered only in the editor, not at
                            // runtime.
                            if (!ConfigSuite.RuntimeConfiguration.Program.IsRuntime)
                            {
                                logicalUnit.RegisterScreenTagExprCall(GetScreenTagEnumerators);
                                logicalUnit.RegisterIsScreenTagExprCall(MatchesScreenTag);
                            }
                        }
                    }
                }

                // The loading flag is cleared on every assignment, even when the container is
                // unchanged or the expression is not valid.
                _isLoading = false;
            }
        }

        /// <summary>
        /// Indica si se encuentrea habilitado.
        /// </summary>
        public bool IsEnabled
        {
            get
            {
                return isEnabled;
            }
            set
            {
                // Change notification is raised only when the value actually differs.
                if (isEnabled != value)
                {
                    isEnabled = value;

                    SetChanged("IsEnabled");
                }
            }
        }

        [Browsable(false)]
        public ILogicalExpr LogicalExpr
        {
            get { return _lexpr; }
        }

        #endregion

        /// <summary>
        /// Obtiene la información del engine asociado al objeto
        /// que contiene la expresión.
        /// </summary>
        private Kernel.Engine.EngineInfo GetEngineName()
        {
            // The engine information is built once and cached; later container changes do not
            // refresh it.
            if (engineInfo != null)
                return engineInfo;

            IEngine engine = null;

            string sEngineName;

            // Obtengo el objeto
            AbstractGObject opObject = Container as AbstractGObject;

            if (opObject != null)
            {
                engine = opObject.Engine;

                // The name is the document name and object name joined by an underscore, for
                // example "Doc1_Button1", or just the object name when there is no document.
                if (opObject.ParentDocument != null)
                    sEngineName = opObject.ParentDocument.Name + "_" + opObject.Name.Text;
                else
                    sEngineName = opObject.Name.Text;
            }
            else
            {
                // Containers that are not graphic objects get a null engine and the text of this
                // expression as the name.
                sEngineName = this.ToString();
            }

            engineInfo = new Kernel.Engine.EngineInfo(engine);

            engineInfo.Info = sEngineName;

            return engineInfo;
        }

        /// <summary>
        /// Método que se encarga de asignar un valor a una tag
        /// recibida como parámetro.
        /// </summary>
        /// <param name="value"></param>
        protected void SetTagValue(string value)
        {
            if (_lexpr == null)
                return;

            // The handler is attached only for the duration of the write so tags can ask which
            // engine is assigning them a value; it is removed again at the end of the method.
            TagProperty.GetEngineNameEvent += new TagProperty.GetEngineName(GetEngineName);

            // Si la tag es decimal y el valor viene en notación
            // exponencial, lo convierto a un valor numérico
            if (IsDecimal && (value.Contains('E') || value.Contains('e')))
            {
                ExponentialToDoubleConverter converter = new ExponentialToDoubleConverter();
                this._lexpr.Write(converter.ConvertBack(value, typeof(double), null, System.Threading.Thread.CurrentThread.CurrentCulture).ToString());
            }
            else if (ExpressionGeneric is ScriptVar)
            {
                ScriptVar pScriptNames = (ScriptVar)ExpressionGeneric;

                // For date script variables the text is parsed first; on failure the raw string is
                // written instead, so the initial DateTime.Now is never used.
                if (pScriptNames.ScriptVarValue is DateTime)
                {
                    DateTime date = DateTime.Now;
                    if (DateTime.TryParse(value, out date))
                    {
                        this._lexpr.Write(date);
                    }
                    else
                    {
                        this._lexpr.Write(value);
                    }
                }
                else
                {
                    this._lexpr.Write(value);
                }
            }
            else
            {
                this._lexpr.Write(value);
            }

            _lexpr.Execute(new object[0]);

            // A new delegate over the same method compares equal, so this removes the handler
            // added above; if Write or Execute throws, this line is never reached and the handler
            // remains attached.
            TagProperty.GetEngineNameEvent -= new TagProperty.GetEngineName(GetEngineName);
        }
    }
}
