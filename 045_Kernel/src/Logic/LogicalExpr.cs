/*
 * Evaluates one compiled expression over tag properties and reports when its result changes. Parse
 * wraps the code as a return statement. ParsedCode replaces each event tag with an element of the
 * Dynamic_Tag_Var_For_Script array and appends a method, named by RetrieveTagsName, that builds
 * the matching tag property array in the same order. After compilation, UpdateRegisteredEvents
 * calls that method and moves the _ev event subscription onto the returned properties.
 * Subscribe(activate true) must come first, because no tag is subscribed while _isSubscribed is
 * false. Execute passes those properties to the compiled code and raises PropertyChanged on a
 * changed result; Write pushes a value into the first subscribed tag.
 */
namespace Kernel.Logic
{
  using Kernel.Engine;
  using Kernel.Exceptions;
  using Kernel.Tag;
  using System;
  using System.Collections.Generic;
  using System.ComponentModel;
  using System.Runtime.Serialization;

  using System.Text;

  /// <summary>
  /// Expresion Logica
  /// </summary>
  [DataContract(Namespace = "Kernel.Logic", Name = "LogicalExpr", IsReference = false)]
  public class LogicalExpr : LogicalUnit, ILogicalExpr
  {
    #region Variables

    #region Estáticas
    #endregion

    #region Miembros
    #region Privados
    /// <summary>
    /// Stays true until SourceCode is given text containing "@" or accepted by checkParameters;
    /// while true, Execute returns the source text itself instead of running compiled code.
    /// </summary>
    [DataMember(Name = "IsStringConstant")]
    protected bool _isStringConstant = true;
    /// <summary>
    /// Holds the last result that Execute treated as a change; it is what new results are compared
    /// against and what LastResult and LastResultBool read.
    /// </summary>
    private object _lastResultLg;

    /// <summary>
    /// Indica si se debe actualizar la primera subscripción o no .
    /// </summary>
    protected bool _assignValueToFirstTag = false;

    /// <summary>
    /// Indica si la expresión acepta caracteres constantes .
    /// </summary>
    private bool m_bAcceptStringConstants = true;

    /// <summary>
    /// Indica si la expresión acepta constantes numéricas .
    /// </summary>
    private bool m_bAcceptNumericConstants = true;
    #endregion
    #endregion

    #endregion

    #region Constructores/Destructor
    /// <devdoc>
    /// Constructor vacío
    /// </devdoc>
    public LogicalExpr()
      : base()
    {
      // Created here because Parse and ParsedCode clear and read this list without checking for
      // null.
      _eventTags = new System.Collections.Generic.List<string>();
    }

    /// <devdoc>
    /// Constructor con descripción de nodo
    /// </devdoc>
    public LogicalExpr(string serviceName, bool isGuid = true)
      : base(serviceName, isGuid)
    {
      _eventTags = new System.Collections.Generic.List<string>();
    }
    #endregion

    #region "Metodos"

    #region Protegido/Privado

    /// <summary>
    /// Fetches the current tag properties from the compiled expression and, only when that array
    /// differs from _subscribedProperties, unsubscribes the old properties from _ev and subscribes
    /// the new ones.
    /// </summary>
    public override void UpdateRegisteredEvents(object[] lst, bool forceSendProperties)
    {
      // No event tags means the expression reads no tags, so there is nothing to subscribe.
      if ((_eventTags == null) || (_eventTags.Count == 0))
      {
        return;
      }

      ITagProperty[] aTags = null;
      bool bChanged = false;

      try
      {
        // The method only exists once the code generated by ParsedCode has been compiled.
        if ((Methods == null) || (!Methods.ContainsKey(RetrieveTagsName)) || (Methods[RetrieveTagsName] == null))
        {
          return;
        }

        // The array follows the order of _eventTags after ParseTags sorted it, so index i here
        // matches Dynamic_Tag_Var_For_Script[i] in the compiled code.
        aTags = (ITagProperty[])Methods[RetrieveTagsName].Invoke(CompiledObject, null);

        if (aTags.Length == 0)
        {
          return;
        }

        // While inactive, the tags are read but no subscription is touched; Subscribe(activate
        // true) enables this path.
        if (!_isSubscribed)
        {
          return;
        }

        if (_subscribedProperties != null)
        {
          // Elements are compared by reference. For example, old [A, B] and new [A, B] returns
          // without any change, while new [A, C] or a different length counts as a change.
          if (aTags.Length == _subscribedProperties.Length)
          {
            for (int i = 0; i < aTags.Length; i++)
            {
              if (_subscribedProperties[i] != aTags[i])
              {
                bChanged = true;
                break;
              }
            }
          }
          else
          {
            bChanged = true;
          }

          if (!bChanged)
          {
            return;
          }

          // Every old property is detached from _ev before the new array replaces it, so no stale
          // tag keeps raising the event.
          for (int i = 0; i < _subscribedProperties.Length; i++)
          {
            ITagProperty tagProperty = _subscribedProperties[i];

            if (tagProperty != null)
            {
              tagProperty.Subscribe(_ev, false, false);
            }
          }
        }

        _subscribedProperties = aTags;

        // A property already attached to _ev is skipped, so it is not subscribed a second time.
        for (int i = 0; i < _subscribedProperties.Length; i++)
        {
          ITagProperty tagProperty = _subscribedProperties[i];
          if ((tagProperty != null) && (!tagProperty.IsSubscribed(_ev)))
          {
            tagProperty.Subscribe(_ev, true, forceSendProperties);
          }
        }
      }
      catch (Exception ex)
      {
        // Failures are logged at Debug severity and not rethrown, so the caller, such as Execute,
        // carries on with whatever subscriptions exist.
        Kernel.Helpers.RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Debug, Messages.RuntimeSource.System, 
                                         string.Format(ConfigSuite.Internationalization.StringTable.LogicalUnit_ErrorTagScubscription, ex.InnerException != null ? " { " + ex.InnerException.Message + " }" : string.Empty), ex);
      }
    }

    public override void AddTag(string tagExpr)
    {
      base.AddTag(tagExpr);
    }
     
    protected override string Parse(string code)
    {
      // Almacenamos si existía con la tabulación el final de línea.
      bool bEndLineTabIncluded = false;

      // Parseamos cualquier funcionalidad añadida a la expresión.
      string newCode = LogicalUnit.ProcessLineComments(code, ref bEndLineTabIncluded);

      _eventTags.Clear();
      _screenTags.Clear();

      // The screen-tag call list may not exist yet, so it is created on first use and cleared
      // afterwards.
      if (_screenTagsPropCall != null)
      {
        _screenTagsPropCall.Clear();
      }
      else
      {
        _screenTagsPropCall = new List<string>();
      }

      // Si tenemos código que añadimos el return automático.
      if (!string.IsNullOrEmpty(newCode))
      {
        // Añadimos el return.
        return base.Parse("return " + newCode + ";");
      }

      // Si llegamos aquí es porque no existe código
      // cadena vacía para que no compile y salte la excepción que corresponde.
      return string.Empty;
    }

    /// <devdoc>
    /// Código Fuente
    /// </devdoc>
    public override string SourceCode
    {
      get
      {
        return base.SourceCode;
      }
      set
      {
        // Empty source is treated as a constant, so Execute returns it unchanged.
        if (string.IsNullOrEmpty(value))
        {
          _isStringConstant = true;  
        }
        else
        {
          // For example, "@Tank.Level > 5" is not a constant, while "Ready" is one (unless
          // checkParameters accepts it) and Execute returns "Ready".
          _isStringConstant = (!value.Contains("@") && (!checkParameters(value)));
        }

        base.SourceCode = value;
      }
    }

    /// <devdoc>
    /// Indica si se aceptan constantes de caracteres como códigos correctos en la expresión.
    /// </devdoc>
    [System.ComponentModel.Browsable(false)]
    public bool AcceptStringConstants
    {
      get
      {
        return m_bAcceptStringConstants;
      }
      set
      {
        m_bAcceptStringConstants = value;
      }
    }

    /// <devdoc>
    /// Indica si se aceptan constantes numéricas .
    /// </devdoc>
    [System.ComponentModel.Browsable(false)]
    public bool AcceptNumericConstants
    {
      get
      {
        return m_bAcceptNumericConstants;
      }
      set
      {
        if (m_bAcceptNumericConstants == value) { return; }

        m_bAcceptNumericConstants = value;
      }
    }

    /// <summary>
    /// Indica si la expresión tiene lenguaje o no.
    /// </summary>
    [System.ComponentModel.Browsable(false)]
    public bool HasLanguage
    {
      get
      {
        return false;
      }
      set { }
    }

    /// <summary>
    /// Default hook used by SourceCode; returning true makes source without "@" count as a real
    /// expression.
    /// </summary>
    protected virtual bool checkParameters(string code)
    {
      return false;
    }
    #endregion

    #region Públicos

    public override string ParsedCode
    {
      get
      {
        // Fresh collections on each read, so reading ParsedCode twice does not pile up parameters
        // or lines from the previous read.
        m_dLinesToUpdateEvents = new Dictionary<int, KeyValuePair<bool, List<string>>>();
        m_lParametersNames = new List<string>();
        m_lParametersTypes = new List<string>();
        m_lParametersLines = new List<int>();

        SetReturnType("object");
        SetExprParams();

        string code = Parse(_code);
        
        // Tag replacement runs on the wrapped function code. The appended method below still uses
        // the original tag texts, because it is built after the replacement.
        code = GetFunctionFromCode(code, false);
        
        code = ParseTags(code);
        code = ParseScreenTags(code);

        StringBuilder sb = new StringBuilder(code);
        sb.AppendLine("");
        // For two event tags T0 and T1, this emits a method that creates a two-element array,
        // assigns props[0] = T0 and props[1] = T1, and returns it.
        sb.AppendLine("public ITagProperty[] " + RetrieveTagsName + "()");
        sb.AppendLine("{");

        int iCount = _eventTags.Count;
        sb.AppendLine(string.Format("\tITagProperty[] props = new ITagProperty[{0}];", iCount));

        for (int i = 0; i < iCount; i++)
        {
          sb.AppendLine(string.Format("\tprops[{0}] = {1};", i, _eventTags[i]));
        }

        sb.AppendLine("return props;");
        sb.AppendLine("}");
        sb.AppendLine("");

        return sb.ToString();
      }
    }

    protected string ParseScreenTags(string code)
    {
      return code;
    }

    protected string ParseTags(string code)
    {
      // Sorting first fixes the index each tag gets. That index must be the same in the replaced
      // code and in the generated retrieval method, and both use this sorted list.
      _eventTags.Sort(new EventTagComparer());

      int iSize = _eventTags.Count;

      for (int i = 0; i < iSize; i++)
      {
        // A plain string replace, so every occurrence of the tag text in the code gets the same
        // array index.
        code = code.Replace(_eventTags[i], string.Format("Dynamic_Tag_Var_For_Script[{0}]", i));
      }

      return code;
    }

    /// <summary>
    /// Makes sure a parameter named Dynamic_Tag_Var_For_Script of type ITagProperty[] exists. When
    /// it is missing it is inserted at position 0; when it is already present, only its type is set
    /// and its position is kept.
    /// </summary>
    protected override void SetExprParams()
    {
      if (m_lParametersNames == null) { m_lParametersNames = new List<string>(); }
      if (m_lParametersTypes == null) { m_lParametersTypes = new List<string>(); }

      if (!m_lParametersNames.Contains("Dynamic_Tag_Var_For_Script"))
      {
        m_lParametersNames.Insert(0, "Dynamic_Tag_Var_For_Script");
        m_lParametersTypes.Insert(0, "ITagProperty[]");
      }
      else
      {
        m_lParametersTypes[m_lParametersNames.IndexOf("Dynamic_Tag_Var_For_Script")] = "ITagProperty[]";
      }

      SetParams();
    }

    /// <summary>
    /// Ejecuta la expresión lógica dependiendo de una lista de parámetros.
    /// La lista de parámetros siempre viene dada por el información necesaria para evaluar la expresión en sí.
    /// El primer parámetro es siempre el array de tags .
    /// </summary>
    /// <param name="lst">Instancia de Parámetros</param>
    public override object Execute(object[] lst)
    {
      IComparable oCompare = null;
      TypeConverter oConverter = null;
      bool bChanged = false;

      // Constants and expressions without a compiled object skip evaluation and change tracking.
      if (_isStringConstant || (CompiledObject == null))
      {
        return SourceCode;
      }

      // A null or empty argument list keeps the previously stored parameters, so later calls
      // without arguments reuse them.
      if ((lst != null) && (lst.Length > 0))
      {
        m_lastExecutionParams = lst;
      }

      UpdateRegisteredEvents(m_lastExecutionParams != null ? m_lastExecutionParams : lst, false);

      object[] propArray = getExecutionParameters(m_lastExecutionParams != null ? m_lastExecutionParams : lst);
      object oReturn = base.Execute(propArray);

      // A null result is returned as an empty string. PropertyChanged is raised only if an earlier
      // result exists, and _lastResultLg is left as it was.
      if (oReturn == null)
      {
        if ((_lastResultLg != null) && (PropertyChanged != null))
        {
          PropertyChanged(this, null);
        }

        return string.Empty;
      }

      oCompare = oReturn as IComparable; // Getting result

      // Results that are not IComparable are returned without change tracking or notification.
      if (oCompare == null)
      {
        return oReturn;
      }

      try
      {
        // A result whose text equals InvalidResult always counts as a change, even if it equals
        // the previous one.
        bChanged = (oReturn.ToString() == InvalidResult) || (oCompare.CompareTo(_lastResultLg) != 0);
      }
      catch (Exception)
      {
        // En algunos casos no se puede hacer la comparación con los mismos tipos de datos ejemplo: "public int 0 == System.DBNull.Value;"
        // En estos casos se utiliza el type converter del tipo de datos para poder llegar a comparar ambas variables.
        oConverter = TypeDescriptor.GetConverter(oCompare.GetType());

        try
        {
          // For example, a new int 0 against a previous string "5": the direct comparison throws,
          // the Int32 converter turns "5" into 5, and 0 versus 5 marks a change.
          bChanged = (oReturn.ToString() == InvalidResult) ||
                     (_lastResultLg == null) ||
                     (oCompare.CompareTo(oConverter.ConvertFromString(_lastResultLg.ToString())) != 0);
        }
        catch (Exception)
        {
          // A previous result that cannot be converted to the new result's type counts as a change.
          bChanged = true;
        }
      }

      if (bChanged)
      {
        // The result is stored before listeners are notified, so a handler reading LastResult sees
        // the new value. The event args are null.
        _lastResultLg = oReturn;

        if (PropertyChanged != null)
        {
          PropertyChanged(this, null);
        }
      }

      return oReturn;
    }
    
    /// <summary>
    /// Builds the single argument of the compiled method. It holds the subscribed tag properties
    /// only when the source contains "@" and subscriptions exist, and otherwise stays null.
    /// </summary>
    protected virtual object[] getExecutionParameters(object[] lst)
    {
      object[] oTemp = new object[1];

      if (SourceCode.Contains("@") && (_subscribedProperties != null))
      {
        oTemp[0] = _subscribedProperties;
      }
      
      return oTemp;
    }

    public override void Subscribe(IEngine eng, object obj, int id, bool activate)
    {
      // The engine is stored on every call, even when the activation state does not change.
      _engine = eng;

      if (activate == _isSubscribed) return;

      _isSubscribed = activate;

      if (activate)
      {
        if (_ev == null)
        {
          // The event is created only once and reused across reactivations until deactivation
          // disposes it. Its Info and Id are set only at creation.
          _ev = _engine.CreateEvent(EngEventType.Simple, TagEventType.Asynchronous);

          _ev.Info = obj;
          _ev.Id = id;
        }

        // Si es una constante, no hace falta suscribir eventos.
        if (HasTagExpression)
        {
          UpdateRegisteredEvents(m_lastExecutionParams != null ? m_lastExecutionParams : new object[1], false);
        }
      }
      else
      {
        // Deactivation detaches every subscribed property, forgets the array and disposes the
        // event. A later activation therefore creates a new event with the obj and id then
        // supplied.
        if (_subscribedProperties != null)
        {
          for (int i = 0; i < _subscribedProperties.Length; i++)
          {
            ITagProperty aux = _subscribedProperties[i];

            if (aux != null)
            {
              aux.Subscribe(_ev, false, false);
            }
          }
        }

        _subscribedProperties = null;

        if (_ev != null)
        {
          _ev.Dispose();
          _ev = null;
        }
      }
    }

    public ITagProperty[] GetTagProperties(object[] lst)
    {
      return null;
    }

    /// <summary>
    /// En el caso de expresiones destino esta función escribe el resultado de la expresión en la propiedad del tag asociado a ella.
    /// Sólo es válido para expresiones destino.
    /// </summary>
    public bool Write(object newValue)
    {
      int iTemp;
      double dTemp;
      bool bResult;
      DateTime dt;

      if (!_assignValueToFirstTag)
      {
        return false;
      }

      if ((_subscribedProperties == null) || (_subscribedProperties.Length == 0))
      {
        return false;
      }

      // The tag class picks the parsing rule, and the property's Type must agree with it or
      // nothing is written.
      if (_subscribedProperties[0].Tag is TagInteger)
      {
        if (_subscribedProperties[0].Type != EnumTagType.Integer) { return true; }

        // Unparsable text is silently dropped; for example, "abc" leaves the integer tag
        // unchanged.
        if (int.TryParse(newValue.ToString(), out iTemp))
        { 
          _subscribedProperties[0].ValueScript = (ScriptVar)newValue.ToString();
        }

        return true;
      }

      if (_subscribedProperties[0].Tag is TagFloat)
      {
        if (_subscribedProperties[0].Type != EnumTagType.Float) { return true; }

        if (double.TryParse(newValue.ToString(), out dTemp))
        {
          _subscribedProperties[0].ValueScript = (ScriptVar)newValue.ToString();
        }

        return true;
      }

      if (_subscribedProperties[0].Tag is TagBool)
      {
        if (_subscribedProperties[0].Type != EnumTagType.Boolean) { return true; }

        if (bool.TryParse(newValue.ToString(), out bResult))
        {
          _subscribedProperties[0].ValueScript = (ScriptVar)newValue.ToString();
          return true;
        }

        // For boolean tags numbers are accepted too. For example, "1" gives true, "0" gives false,
        // and "0.5" falls through to the double parse and gives true.
        if (int.TryParse(newValue.ToString(), out iTemp))
        {
          _subscribedProperties[0].ValueScript = (ScriptVar)(iTemp != 0);
          return true;
        }

        if (double.TryParse(newValue.ToString(), out dTemp))
        {
          _subscribedProperties[0].ValueScript = (ScriptVar)(dTemp != 0d);
        }

        return true;
      }

      if (_subscribedProperties[0].Tag is TagDateTime)
      {
        if (_subscribedProperties[0].Type != EnumTagType.DateTime) { return true; }

        // A DateTime is written as is; anything else must parse as a date or nothing is written.
        if (newValue is DateTime)
        {
          _subscribedProperties[0].ValueDateTime = (DateTime)newValue;
        }
        else if (DateTime.TryParse(newValue.ToString(), out dt))
        {
          _subscribedProperties[0].ValueDateTime = dt;
        }

        return true;
      }

      // Tags of any other class receive the value's text.
      _subscribedProperties[0].ValueScript = (ScriptVar)newValue.ToString();

      return true;
    }

    public object LastResult
    {
      get
      {
        return _lastResultLg;
      }
    }

    public bool LastResultBool
    {
      get
      {
        // Reading this before any result has been stored throws ExprNotExecutedExpection.
        if (_lastResultLg == null) { throw new ExprNotExecutedExpection(); }

        if (_lastResultLg is ScriptVar)
        {
          return Convert.ToBoolean(_lastResultLg);
        }

        // The InvalidResult text reads as false instead of failing the conversion.
        if (_lastResultLg.ToString() == InvalidResult) { return false; }

        return (bool)Convert.ChangeType(_lastResultLg, typeof(bool));
      }
    }

    /// <summary>
    /// Indica si la expresión es una constante en la que no hay que sacar ningún dato.
    /// </summary>
    public bool IsStringConstant
    {
      get 
      { 
        return _isStringConstant; 
      }
      set 
      {
        _isStringConstant = value;
      }
    }

    /// <summary>
    /// Indica si se debe actualizar la primera subscripción o no .
    /// </summary>
    public bool AssignValueToFirstTag
    {
      get 
      { 
        return _assignValueToFirstTag; 
      }
      set 
      {
        _assignValueToFirstTag = value;
      }
    }

    public event PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// Removes any existing registration first, so registering the same handler twice leaves it
    /// registered once.
    /// </summary>
    public void RegisterOnPropertyChanged(PropertyChangedEventHandler handler)
    {
      if (PropertyChanged != null)
      {
        UnregisterOnPropertyChanged(handler);

        PropertyChanged += handler;
      }
      else
      {
        PropertyChanged += handler;
      }
    }

    /// <summary>
    /// The Method comparison only decides how many removals are attempted. Each `-=` removes a
    /// delegate equal to handler, meaning the same target and method.
    /// </summary>
    public void UnregisterOnPropertyChanged(PropertyChangedEventHandler handler)
    {
      if (PropertyChanged == null) { return; }

      Delegate[] oDelegates = PropertyChanged.GetInvocationList();

      for (int i = 0; i < oDelegates.Length; i++)
      {
        if (oDelegates[i].Method == handler.Method)
        {
          PropertyChanged -= handler;
        }
      }

      return;
    }

    public bool FirstExecution
    {
      get
      {
        return false;
      }
    }

    #endregion

    #endregion
  }
}
