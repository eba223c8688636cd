/*
 * Serves as the base for array tags: it keeps the element type name and a flat list of element
 * tags, and subclasses supply the dimensions and the naming of elements. Renaming the array
 * through SetName also renames its elements, and getSample builds or reuses one sample element
 * named after the first index. The vector acts as its own cursor, so GetEnumerator, Current,
 * MoveNext, SetIndex and Reset all share one index. Dispose releases the sample and every element
 * before the base clears the name and parent.
 */
using System;
using System.Collections.Generic;
using Messages = Kernel.Messages;
using System.Runtime.Serialization;
using PB = ProtoBuf;

namespace Kernel.Tag
{
    /// <summary>
    /// Clase base de los array
    /// </summary>
    [DataContract(Name = "AbstractVector", Namespace = "Kernel.Tag")]
    [PB::ProtoInclude(1013, typeof(Vector2Dim)), PB::ProtoInclude(1014, typeof(Vector3Dim)), PB::ProtoInclude(1012, typeof(Vector1Dim))]
    public abstract class AbstractVector : AbstractTypeString, IReferencedObject
    {
        /// <summary>
        /// Tipo de datos del array
        /// </summary>
        [DataMember(Name = "Type", Order = 23)]
        protected string _type;
        /// <summary>
        /// Container de elementos
        /// </summary>
        [DataMember(Name = "TagVector", Order = 24)]
        protected List<AbstractTypeString> m_oTagVector;

        /// <summary>
        /// Método de acceso a dimensiones del array
        /// </summary>
        /// <param name="dimension">numero de dimensión</param>
        /// <returns>Tamaño de la dimensión</returns>
        public abstract int GetLength(int dimension);
        /// <summary>
        /// Número de dimensiones del array
        /// </summary>
        public abstract int Rank { get; }

        /// <summary>
        /// Called after every SetName, so subclasses can rebuild each element's name from the
        /// array's new name and parent.
        /// </summary>
        protected abstract void SetElementsName();
        /// <summary>
        /// Tipo base de los datos del array
        /// </summary>
        public override string StringType
        {
            get
            {
                return _type;
            }
        }

        public List<AbstractTypeString> GetTags()
        {
            return m_oTagVector;
        }

        public override void SetName(TagManager parent, string name)
        {
            base.SetName(parent, name);
            // Runs after base.SetName so that AtomicName and _parent already hold the new values
            // when the elements are named.
            SetElementsName();
        }
        /// <summary>
        /// Cursor shared by Current, MoveNext, SetIndex and Reset; it is -1 after Reset, before the
        /// first MoveNext.
        /// </summary>
        private int _currentIndex;
        /// <summary>
        /// Muestra el tag almacenado donde se guarda el valor correspondiente a forzado, valor inicial o defecto de fabricante
        /// </summary>
        /// <returns>Tag muestra</returns>
        protected AbstractTypeString m_oSample;
        /// <summary>
        /// Builds the sample from StringType on the first call and reuses it afterwards, renaming
        /// it on every call so it follows later renames of the array. For example, a Vector2Dim
        /// named "Speed" gives the sample the name "Speed[0, 0]".
        /// </summary>
        public virtual AbstractTypeString getSample()
        {
            if (m_oSample != null)
            {
                if(this is Vector3Dim)
                    m_oSample.SetName(_parent, string.Format("{0}[0, 0, 0]", AtomicName));
                else if (this is Vector2Dim)
                    m_oSample.SetName(_parent, string.Format("{0}[0, 0]", AtomicName));
                else
                    m_oSample.SetName(_parent, string.Format("{0}[0]", AtomicName));
            }
            else
            {
                // The as cast yields null when the factory result is not an AbstractTypeString;
                // nothing is cached then, so the next call tries again and this call returns null.
                m_oSample = TagFactory.CreateTag(StringType) as AbstractTypeString;

                if (m_oSample != null)
                    if (this is Vector3Dim)
                        m_oSample.SetName(_parent, string.Format("{0}[0, 0, 0]", AtomicName));
                    else if (this is Vector2Dim)
                        m_oSample.SetName(_parent, string.Format("{0}[0, 0]", AtomicName));
                    else
                        m_oSample.SetName(_parent, string.Format("{0}[0]", AtomicName));
            }
            return m_oSample;
        }

        #region Properties
        /// <summary>
        /// Número de elementos del array
        /// </summary>
        public int Count
        {
            get
            {
                // A vector with no list yet reports zero elements instead of throwing.
                if (m_oTagVector == null)
                    return 0;

                return m_oTagVector.Count;
            }
        }
        #endregion
        #region ICloneable Members

        public override object Clone()
        {
            // The base clone is a fresh instance of the runtime type made with its parameterless
            // constructor; only the element type is copied here, not the elements or the sample.
            AbstractVector clone = base.Clone() as AbstractVector;
            clone._type = _type;

            return clone;
        }

        #endregion

        #region IEnumerable,IEnumerator Members

        public IEnumerator<AbstractTypeString> GetEnumerator()
        {
            // Resets the shared cursor and returns the instance itself, so two enumerations
            // running at the same time move the same index.
            Reset();
            return (IEnumerator<AbstractTypeString>)this;
        }

        public AbstractTypeString Current
        {
            get
            {
                // Any failure, such as index -1 after Reset, an index past the end, or a missing
                // list, is caught and reported as null.
                try
                {
                    return m_oTagVector[_currentIndex];
                }
                catch (Exception)
                {
                    return null;
                }
            }
        }
        #endregion

        #region IDispossable Members

        private bool _disposed = false;

        public override void Dispose(bool disposing)
        {
            if (_disposed)
                return;

            if (disposing)
            {
                // Disposes the sample first, then every element, and finally lets the base clear
                // the name and parent; this class keeps its own _disposed flag.
                if (m_oSample != null)
                {
                    m_oSample.Dispose();
                    m_oSample = null;
                }

                foreach (AbstractTypeString _tag in m_oTagVector)
                    _tag.Dispose();

                m_oTagVector.Clear();
                m_oTagVector = null;
            }

            base.Dispose(disposing);

            _disposed = true;
        }
        #endregion
        #region IMoveableArray Members
        /// <summary>
        /// Comprueba si existe el elemento siguiente.
        /// </summary>
        public bool MoveNext()
        {
            // Advances only while another element exists. With three elements the index goes from
            // -1 to 0, 1 and 2, then the call returns false and the index stays at 2.
            if (_currentIndex < m_oTagVector.Count - 1)
            {
                _currentIndex++;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Establece el indice en la posicion indicada
        /// </summary>
        /// <param name="index">indice</param>
        public void SetIndex(int index)
        {
            // No bounds check is made here; an index outside the list makes Current return null.
            _currentIndex = index;
        }

        public void Reset()
        {
            _currentIndex = -1;
        }

        /// <summary>
        /// Numero del elemento dentro del vector
        /// </summary>
        /// <param name="tag">Objeto a comprobar</param>
        /// <returns>Numero del elemento dentro del vector</returns>
        public int GetIndex(AbstractTypeString tag)
        {
            // Returns -1 for null or for a tag not in the list; matching uses the element's
            // Equals.
            if (tag != null)
                if (m_oTagVector.Contains(tag))
                    return m_oTagVector.IndexOf(tag);

            return -1;
        }
        #endregion
        #region IReferencedObject Members
        public Messages.EditorReference GetEditorReference()
        {
            // Without a parent the reference uses an empty manager name; the last argument tells
            // whether the element type is a UDT according to TagFactory.
            if (GetParent() == null)
                return new Messages.TagEditorReference("", this.AtomicName, TagFactory.IsUDT(StringType));

            return new Messages.TagEditorReference(GetParent().Name, this.AtomicName, TagFactory.IsUDT(StringType));
        }
        #endregion

        protected override void Deserialized(StreamingContext context)
        {
            base.Deserialized(context);

            if (StringType == null)
                return;

            // Changes every forward slash in the element type into a backslash, so "A/B" becomes
            // "A\B".
            if (StringType.Contains("/"))
                _type = _type.Replace("/", "\\"); //dependiente del compilador usado, cuidado
        }

        public override void feedRetentiveLists(List<ITagProperty> listValue, List<ITagProperty> listParam)
        {
            // Passes both lists to each element in order, so the retentive entries of every
            // element are gathered.
            for (int index = 0; index < m_oTagVector.Count; index++)
                m_oTagVector[index].feedRetentiveLists(listValue, listParam);
        }

        #region Miembros 
        protected AbstractTypeString DummyMember
        {
            get
            {
                // Builds a new placeholder string tag on every read, named with the invalid-tag
                // text, with value "?????" and quality 0.
                TagFactory oFactory = new TagFactory();
                AbstractTypeString oTag = oFactory.Create(EnumTagType.String) as AbstractTypeString;
                oTag.SetName(null, ConfigSuite.Internationalization.StringTable.TagManager_InvalidTag);
                (oTag as ITag).Value.Value = "?????";
                (oTag as ITag).Quality.Value = 0;

                return oTag;
            }
        }
        #endregion
        protected AbstractVector()
        {
        }
    }
}
