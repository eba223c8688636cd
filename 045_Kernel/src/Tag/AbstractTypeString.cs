using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Diagnostics;
using PB = ProtoBuf;

namespace Kernel.Tag
{
    /// <summary>
    /// Clase base para todas las clases Tag valor
    /// </summary>
    [DataContract(Name = "AbstractTypeString", Namespace = "Kernel.Tag")]
    [PB::ProtoInclude(1002, typeof(TagManager)), PB::ProtoInclude(1011, typeof(AbstractVector)), PB::ProtoInclude(1001, typeof(AbstractTag))]
    public abstract class AbstractTypeString : ITypeString, IDisposable, ICloneable
    {
        #region Miembros

        /// <summary>
        /// Nombre del Tag
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        [DataMember(Name = "TagName", Order = 1)]
        protected string _name;
        /// <summary>
        /// Ultimo nombre válido del tag. Si el nombre no cumple CheckName, toma el válido anterior
        /// </summary>
        protected string _lastName;
        /// <summary>
        /// Referencia a su TagManager
        /// </summary>
        protected TagManager _parent;  //Puntero auxiliar a su TagManager
        #endregion
        #region Metodos
        /// <summary>
        /// Keeps the previous name in _lastName before overwriting, so a subclass can fall back to
        /// it. The parent is replaced on every call, including with null.
        /// </summary>
        public virtual void SetName(TagManager parent, string name)
        {
            _lastName = _name;
            _name = name;
            _parent = parent;
        }

        public virtual TagManager GetParent() => _parent;


        /// <summary>
        /// Nombre de show y mostrable en entornos gráficos
        /// </summary>
        public virtual string AtomicName => _name;

        #region Eventos
        /// <summary>
        /// Invocado por el deserializador despues de que el tag es deserializado
        /// </summary>
        /// <param name="context">Contexto de la transferencia</param>
        [OnDeserialized]
        protected virtual void Deserialized(StreamingContext context)
        {
        }

        /// <summary>
        /// Método que se llama antes de serializar
        /// </summary>
        /// <param name="context">Contexto de la transferencia</param>
        [OnSerializing]
        protected virtual void Serializing(StreamingContext context)
        {
        }
        /// <summary>
        /// Añade recursivamente en la listas de retentividad listValue y listParam el Value y el Param
        /// </summary>
        /// <param name="listValue"></param>
        /// <param name="listParam"></param>
        public virtual void feedRetentiveLists(List<ITagProperty> listValue, List<ITagProperty> listParam)
        { }
        #region IDispossable Members

        /// <summary>
        /// Standard dispose pattern. Dispose(true) releases the name and parent references, then
        /// finalization is suppressed.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public virtual void Dispose(bool disposing)
        {
            // A second call returns without effect, so Dispose is idempotent.
            if (_disposed)
                return;

            if (disposing)
            {
                _name = null;
                _lastName = null;
                _parent = null;
            }

            _disposed = true;
        }

        private bool _disposed = false;
        #endregion
        #region ICloneable Members
        /// <summary>
        /// Clonacion de un tag
        /// </summary>
        /// <returns>Referencia de un objeto copia identico</returns>
        public virtual object Clone()
        {
            // Clone creates a new default instance of the runtime type through its parameterless
            // constructor. No field is copied here, so the name and parent start unset and
            // subclasses copy what they need.
            return Activator.CreateInstance(GetType());
        }
        #endregion
        #endregion
        #endregion

        protected AbstractTypeString()
        {
            // Starts as empty rather than null, so the first SetName stores this empty string over
            // a null _lastName path.
            _lastName = "";
        }

        public abstract string StringType { get; }
    }
}
