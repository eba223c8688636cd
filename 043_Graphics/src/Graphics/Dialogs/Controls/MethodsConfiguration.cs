using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.IO;
using Kernel.Tag;
using Kernel.Engine;
using ServiceCommonTypes.Tags;
using Kernel.Clients;
using Kernel.Messages;
using Kernel.Helpers;
using Kernel.Logic;
using Kernel.AppClient;

namespace Graphics.Dialogs.Controls
{
    [DataContract(Name = "MethodsConfiguration", Namespace = "Graphics.Dialogs.Controls")]
    public class MethodsConfiguration : ICloneable, INotifyPropertyChanged, IComparable, IDisposable
    {
        #region Atributos
        private MethodInfo methodInfoA;
        private Type TipoObjetoNecesario;
        [DataMember(Name = "AssemblyName")]
        private string AssemblyNameA;
        [DataMember(Name = "AssemblyPath")]
        private string AssemblyPathA;
        [DataMember(Name = "IsBrowseable")]
        private bool isBrowseableA;
        [DataMember(Name = "TypeName")]
        private string TypeNameA;
        [DataMember(Name = "MethodName")]
        private string MethodNameA;
        [DataMember(Name = "ParamTypes")]
        private List<KeyValuePair<string, string>> ParamTypesA;
        [DataMember(Name = "TriggerTag")]
        private string TriggerTagA;
        [DataMember(Name = "ReturnTag")]
        private string ReturnTagA;
        private IEvent TriggerEvent;
        private bool selectedA;
        private PropertyChangedEventHandler propertyChanged;
        [DataMember(Name = "HasError")]
        private bool hasError;
        private bool disposed;
        #endregion
        #region Constructores
        public MethodsConfiguration()
        {
            ParamTypesA = new List<KeyValuePair<string, string>>();
        }

        public MethodsConfiguration(Type tipo, MethodInfo info, bool isbrowseable, string assemblyPath)
        {
            ParamTypesA = new List<KeyValuePair<string, string>>();
            TypeName = tipo.FullName;
            TypeObj = tipo;
            AssemblyName = tipo.Assembly.FullName;
            AssemblyPath = assemblyPath;
            MethodInfo = info;
            MethodName = info.Name;
            IsBrowseable = isbrowseable;
            var param = info.GetParameters();
            for (int i = 0; i < param.Length; i++)
            {//Recorro a todos los parámetros
                ParameterInfo p = param[i];
                // Each parameter is stored as its assembly full name and type full name, the pair
                // OnDeserialized needs to load the type again.
                ParamTypes.Add(new KeyValuePair<string, string>(p.ParameterType.Assembly.FullName, p.ParameterType.FullName));

            }

        }
        #endregion
        #region Propiedades
        public string MethodName
        {
            get { return this.MethodNameA; }
            private set { this.MethodNameA = value; }
        }

        List<KeyValuePair<string, string>> ParamTypes
        {
            get { return ParamTypesA; }
            set { ParamTypesA = value; }
        }

        /// <summary>
        /// Retorna el tipo que retorna el método asociado a esta configuración
        /// </summary>
        public string MethodReturn
        {
            get
            {
                if (methodInfoA != null)
                {
                    return this.methodInfoA.ReturnType.Name;
                }
                return "";
            }
        }

        /// <summary>
        /// Retorna la descripción de los parámetros con los que se invoca al método asociado a esta configuración
        /// </summary>
        public List<string> MethodParams
        {
            get
            {
                if (this.methodInfoA != null)
                {
                    ParameterInfo[] param = methodInfoA.GetParameters();
                    if (param != null)
                    {
                        return param.Select((p) => p.Name).ToList();
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Retorna la descripción completa del metodo registrado
        /// </summary>
        public MethodInfo MethodInfo
        {
            get { return methodInfoA; }
            private set { methodInfoA = value; }
        }

        public bool IsSelected
        {
            get { return selectedA; }
            set
            {
                selectedA = value;
                SetChanged("IsSelected");
            }
        }

        /// <summary>
        /// Retorna el nombre completo del método registrado
        /// </summary>
        public string QualifiedName
        {
            get
            {
                // Builds a text such as "Int32 Sum(Int32 a, Int32 b)". Every parameter adds a
                // trailing ", ", and the last comma is cut off below. With no parameters the text
                // is "Int32 Sum()".
                string value = string.Format("{0} {1}(", MethodReturn, MethodName);
                ParameterInfo[] param = methodInfoA != null ? methodInfoA.GetParameters() : new ParameterInfo[0];
                foreach (ParameterInfo p in param)
                {
                    value += string.Format("{0} {1}, ", p.ParameterType.Name, p.Name);
                }
                // Only a comma that comes after the opening text is trimmed; with no parameters
                // LastIndexOf finds nothing and the value stays as built.
                int ltrim = value.LastIndexOf(',');
                if (ltrim > 0)
                {
                    value = value.Substring(0, ltrim);
                }
                value += ")";
                return value;
            }
        }

        /// <summary>
        /// Ruta con la dirección de la clase donde reside el método
        /// </summary>
        string TypeName
        {
            get { return TypeNameA; }
            set { TypeNameA = value; }
        }
        /// <summary>
        /// Ruta de la clase donde reside el método
        /// </summary>
        string AssemblyName
        {
            get { return AssemblyNameA; }
            set { AssemblyNameA = value; }
        }

        /// <summary>
        /// Retorna la ruta del ensamblado donde es definida la clase asociada a esta configuración
        /// </summary>
        public string AssemblyPath
        {
            get
            {
                // An empty path or one that still exists is returned unchanged. Otherwise the file
                // name alone is looked for under Paths.NetControlPath; when it is found there, the
                // stored path is rewritten to that location, so this getter can change the saved
                // field.
                if (File.Exists(AssemblyPathA) || string.IsNullOrEmpty(AssemblyPathA))
                    return AssemblyPathA;
                string path = Path.Combine(Paths.NetControlPath, Path.GetFileName(AssemblyPathA));
                if (File.Exists(path))
                    AssemblyPathA = path;
                return AssemblyPathA;
            }
            set { AssemblyPathA = value; }
        }

        private bool IsBrowseable
        {
            get { return isBrowseableA; }
            set { isBrowseableA = value; }
        }

        Type TypeObj { get => TipoObjetoNecesario; set => TipoObjetoNecesario = value; }
        /// <summary>
        /// Tag cuya escritura o lectura dispara la ejecución del método
        /// </summary>
        public string TriggerTag
        {
            get { return TriggerTagA; }
            set { TriggerTagA = value; }
        }
        /// <summary>
        /// Para métodos que retornan valores, este es el tag que tendra asociado el valor retornado
        /// </summary>
        public string ReturnTag
        {
            get { return ReturnTagA; }
            set { ReturnTagA = value; }
        }
        #endregion
        #region Métodos
        /// <summary>
        /// Only the method name and the two tags are compared; the assembly, type and signature are
        /// not, so overloads with the same tags count as equal.
        /// </summary>
        public bool IsEqual(MethodsConfiguration m)
        {
            if (MethodName != m.MethodName)
                return false;
            if (TriggerTag != m.TriggerTag)
                return false;
            if (ReturnTag != m.ReturnTag)
                return false;
            return true;
        }

        /// <summary>
        /// Evento que se ejecuta al momento de serializar la clase
        /// </summary>
        /// <param name="context">contexto</param>
        [OnSerializing()]
        void OnSerializing(StreamingContext context)
        {
            // A configuration that already failed validation is checked again before saving, so
            // the saved HasError value reflects the current trigger tag. The messages themselves
            // are thrown away.
            if (hasError)
            {
                var err = new List<MessageData>();
                this.Validate("", ref err);
            }
        }

        /// <summary>
        /// Evento que se ejecuta al momento de deserializar la clase
        /// </summary>
        /// <param name="context">contexto</param>
        [OnDeserialized()]
        void OnDeserialized(StreamingContext context)
        {
            // Nothing to reload when neither the path nor the name was saved, so MethodInfo and
            // TypeObj stay null for an empty configuration.
            if (string.IsNullOrEmpty(AssemblyPathA) && string.IsNullOrEmpty(AssemblyNameA))
                return;
            Assembly ass = null;
            Type tipo;
            //Tomo el ensamblado de la ruta de los tipos
            if (!IsBrowseable)
            {
                ass = Assembly.Load(AssemblyName);
            }
            else if (LogicalHelper.IsAssemblyLoaded(AssemblyName))
            {
                if (!string.IsNullOrEmpty(AssemblyName))
                    ass = LogicalHelper.GetLoadedAssembly(AssemblyName);
            }
            else if (string.IsNullOrEmpty(AssemblyPath))
            {
                ass = Assembly.Load(AssemblyName);
            }
            else if (Paths.Exists(AssemblyPath))
            {
                byte[] file = null;
                // In remote mode the file lives on the file service, so its bytes are read through
                // RStream; locally they are read straight from disk. Both cases then load from the
                // byte array, not from the path.
                if (ConfigSuite.RuntimeConfiguration.Program.IsRemote)
                {
                    Stream fs = new RStream(AssemblyPath, null, false);
                    file = new byte[fs.Length];
                    fs.Read(file, 0, (int)fs.Length);

                    fs.Close();
                    fs = null;
                }
                else
                {
                    file = File.ReadAllBytes(AssemblyPath);
                }
                ass = Assembly.Load(file);
                file = null;
            }
            // A missing assembly or type leaves MethodInfo null instead of throwing, so callers
            // must handle a configuration whose method could not be resolved.
            if (ass == null)
                return;
            tipo = ass.GetType(TypeName);
            if (tipo == null)
                return;
            //Agrego la definición de la clase, generada por el constructor del método.
            TypeObj = tipo;
            if (ParamTypes.Count > 0)
            {
                var types = new List<Type>();
                foreach (KeyValuePair<string, string> par in this.ParamTypes)
                {
                    types.Add((par.Key == ass.FullName ? ass : Assembly.Load(par.Key)).GetType(par.Value));
                }
                // Looks up the exact overload by the parameter types saved at construction, so a
                // same-named method with a different signature is not picked. Each parameter type
                // comes from the method's assembly when defined there, otherwise from its own
                // assembly name, so a type defined outside the method's assembly still resolves.
                MethodInfo = tipo.GetMethod(MethodName, types.ToArray());
            }
            else
            {
                // With no saved parameter types, only the parameterless overload is matched; an
                // overload that takes arguments is never chosen here.
                MethodInfo = tipo.GetMethod(MethodName, Type.EmptyTypes);
            }
        }
        /// <summary>
        /// Genera un objeto identificar de tags para registrar el evento de escritura o lectura que dispara la ejecución del método (en el caso que ocurra)
        /// </summary>
        /// <param name="eng">Engine</param>
        /// <param name="activate">Activar o desactivar el registro </param>
        /// <param name="index">Índice dentro de la colección del método</param>
        /// <param name="handler">Manejador de los eventos de escritura o lectura</param>
        public void Subscribe(IEngine eng, bool activate, int index, IEventHandler handler)
        {
            if (!string.IsNullOrEmpty(TriggerTag))
            {
                string tagname = TriggerTag;
                // A leading '@' is dropped before formatting, so "@Tag" and "Tag" register against
                // the same tag.
                if (tagname.StartsWith('@'.ToString()))
                {
                    tagname = tagname.Substring(1);
                }
                tagname = TagKey.FormatTagName(tagname);
                ITagProperty tprop = ViewerTagManager.GetTagProperty(tagname, 0, true);//Obtengo el objeto de Tag para realizar el registro del evento
                if (tprop != null)
                {
                    // A new event is created only when activating. Deactivating passes the event
                    // kept from the last activation, so Subscribe(true) must come before
                    // Subscribe(false) for the same instance.
                    if (activate)
                    {
                        TriggerEvent = eng.CreateEvent(EngEventType.Simple, TagEventType.Asynchronous);

                        // Id holds the method's index in its collection, so the shared handler can
                        // tell which method the event belongs to.
                        TriggerEvent.Id = index;
                        TriggerEvent.Info = tprop;
                        TriggerEvent.Handler = handler;
                        TriggerEvent.Aux = "Meth";
                    }

                    // When the tag cannot be found, nothing is subscribed or unsubscribed and no
                    // error is raised.
                    tprop.Subscribe(this.TriggerEvent, activate, false);//Realizo el registro
                }
            }
        }
        /// <summary>
        /// Obtiene la comparación entre dos objetos MethodsConfiguration
        /// </summary>
        /// <param name="obj">MethodsConfiguration del tipo objeto a comparar</param>
        /// <returns>0 si los objetos son iguales, 1 en caso contrario</returns>
        public int CompareTo(object obj)
        {//Compara que tan igual es un metodo del otro y lo retorna
            var ot = obj as MethodsConfiguration;
            if (ot != null)
            {
                if (this.ParamTypes != null)
                {
                    if (ot.ParamTypes == null) return 1;
                    if (this.ParamTypes.Count != ot.ParamTypes.Count)
                        return 1;
                    if (ot.ParamTypes != null)
                    {
                        for (int i = 0; i < this.ParamTypes.Count; i++)
                        {
                            var pt = this.ParamTypes[i];
                            var bt = ot.ParamTypes[i];
                            if (pt.Key != bt.Key)
                                return 1;
                            if (pt.Value != bt.Value)
                                return 1;
                        }
                    }
                }
                else
                {
                    if (ot.ParamTypes != null)
                        return 1;
                }
                if (this.AssemblyName != ot.AssemblyName)
                    return 1;
                if (this.AssemblyPath != ot.AssemblyPath)
                    return 1;
                if (this.IsBrowseable != ot.IsBrowseable)
                    return 1;
                if (this.TypeName != ot.TypeName)
                    return 1;
                if (this.MethodName != ot.MethodName)
                    return 1;
                if (this.TriggerTag != ot.TriggerTag)
                    return 1;
                if (this.ReturnTag != ot.ReturnTag)
                    return 1;
                return 0;
            }
            return 1;
        }
        /// <summary>
        /// Evento que se dispara cuando cambia el estado del método
        /// </summary>
        /// <param name="name">Nombre de la propiedad que cambio de estado</param>
        protected void SetChanged(string name)
        {
            if (propertyChanged != null)
                propertyChanged(this, new PropertyChangedEventArgs(name));
        }
        /// <summary>
        /// Evento que se dispara cuando cambia el estado del método
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                PropertyChangedEventHandler snapshot;
                PropertyChangedEventHandler current = this.propertyChanged;
                // The handler is added without a lock: CompareExchange only replaces the delegate
                // if no other thread changed it meanwhile; otherwise it retries with the newer
                // value.
                do
                {
                    snapshot = current;
                    PropertyChangedEventHandler combined = (PropertyChangedEventHandler)Delegate.Combine(snapshot, value);
                    current = System.Threading.Interlocked.CompareExchange(ref this.propertyChanged, combined, snapshot);
                }
                while ((object)current != snapshot);
            }
            remove
            {
                PropertyChangedEventHandler snapshot;
                PropertyChangedEventHandler current = this.propertyChanged;
                // Same lock-free retry as add, using Delegate.Remove.
                do
                {
                    snapshot = current;
                    PropertyChangedEventHandler remaining = (PropertyChangedEventHandler)Delegate.Remove(snapshot, value);
                    current = System.Threading.Interlocked.CompareExchange(ref this.propertyChanged, remaining, snapshot);
                }
                while ((object)current != snapshot);
            }
        }

        public object Clone()
        {
            // Clone rebuilds the object from the resolved Type and MethodInfo; when either is null,
            // the saved names are copied instead. HasError and IsSelected are not copied.
            if (TypeObj == null || MethodInfo == null)
                return new MethodsConfiguration { TypeName = TypeName, AssemblyName = AssemblyName, AssemblyPath = AssemblyPath, MethodName = MethodName, IsBrowseable = IsBrowseable, ParamTypes = ParamTypes?.ToList(), TriggerTag = TriggerTag, ReturnTag = ReturnTag };
            return new MethodsConfiguration(TypeObj, MethodInfo, IsBrowseable, AssemblyPath) { TriggerTag = TriggerTag, ReturnTag = ReturnTag };
        }

        public bool HasError
        {
            get { return hasError; }
        }
        /// <summary>
        /// Retorna si no hay problemas de compatibilidad para usar este método
        /// </summary>
        public virtual bool Validate(string text, ref List<MessageData> errors, string propertyName = "", string objectName = "", string fileName = "", string filePath = "")
        {
            hasError = false;
            if (!string.IsNullOrEmpty(TriggerTag))
            {
                // Any '@' inside the tag name is removed and exactly one is put back in front, so
                // the enumerator always receives the "@Name" form.
                TagEnumerator e = new TagEnumerator("@" + TriggerTag.Replace("@", ""), null);
                if (e != null)
                {
                    while (e.MoveNext())
                    {
                        if (e.Current != null)
                        {
                            // Only the first invalid tag is reported; the loop stops after adding
                            // one message and setting hasError.
                            if (e.Current.ErrorCode.Key != EnumTagStringErrors.NoError)
                            {
                                errors.Add(new MessageData(string.Format(ConfigSuite.Internationalization.StringTable.GeneralValidation_Error, String.Format("{0} - {1}", e.Current.ErrorCode.Key, e.Current.ErrorCode.Value), objectName, propertyName), fileName, null, filePath));
                                hasError = true;
                                break;
                            }
                        }
                    }
                    e.Dispose();
                }
            }
            return !hasError;
        }
        #endregion
        #region IDisposable Members
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Repeated calls do nothing after the first. The trigger event is only dropped here,
            // not unsubscribed from its tag.
            if (!disposed)
            {
                if (disposing)
                {
                    methodInfoA = null;
                    TipoObjetoNecesario = null;
                    AssemblyNameA = null;
                    TypeNameA = null;
                    MethodNameA = null;
                    TriggerTagA = null;
                    ReturnTagA = null;
                    if (ParamTypesA != null)
                    {
                        ParamTypesA.Clear();
                        ParamTypesA = null;
                    }
                    if (TriggerEvent != null)
                    {
                        TriggerEvent = null;
                    }
                }
                disposed = true;
            }
        }
        #endregion

    }
}
