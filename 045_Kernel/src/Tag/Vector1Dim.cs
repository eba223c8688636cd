/*
 * Holds a one-dimensional vector of AbstractTypeString elements in m_oTagVector, with its length
 * kept in the integer TagProperty Size1. Constructors set Size1 and then call buildVector, which
 * fills the list with null slots that the indexer setter can assign. Deserialization moves a
 * legacy plain-int size into Size1. Clone, element naming and disposal all walk the same
 * Size1-bounded range.
 */
using System;
using System.Drawing.Design;
using System.Runtime.Serialization;
using ProtoBuf;

namespace Kernel.Tag
{
    [DataContract(Name = "Vector1Dim", Namespace = "Kernel.Tag")]
    [ProtoInclude (1015, typeof(DynamicVector))]
    public class Vector1Dim : AbstractVector
    {
        #region Propriedades

        /// <summary>
        /// Size1 is persisted in two forms: this TagProperty, and the older plain integer below,
        /// which Deserialized folds into it.
        /// </summary>
        [DataMember (Name="Size1novo", Order=26)]
        private TagProperty size1 = null;
        [DataMember (Name="Size1", Order=25)]
        private int _Size1;
        private bool disposed = false;

        public virtual TagProperty Size1
        {
            get { return size1; }
            protected set { size1 = value; }
        }

        #endregion

        /// <summary>
        /// Only dimension 0 is valid, and a null Size1 counts as length 0.
        /// </summary>
        public override int GetLength (int dimension)
        {
            switch (dimension) {
            case 0:
                if (this.Size1 == null)
                    return 0;
                else
                    return this.Size1.ValueInt;
            default:
                throw new IndexOutOfRangeException ();
            }
        }

        public override int Rank
        {
            get { return 1; }
        }

        public virtual AbstractTypeString this [int nIndex1]
        {
            get
            {
                // The order of the checks matters: index 0 on an empty list returns a sample
                // element rather than DummyMember, and any other out-of-range index returns
                // DummyMember instead of throwing.
                if (nIndex1 >= 0 && nIndex1 < m_oTagVector.Count)
                {
                    return m_oTagVector[nIndex1];
                }
                else if (nIndex1 == 0)
                {
                    return getSample();
                }
                else
                    return DummyMember;
            }
            set
            {
                if (nIndex1 >= 0 && nIndex1 < m_oTagVector.Count)
                    m_oTagVector[nIndex1] = value;
                else
                    throw new IndexOutOfRangeException();
            }
        }

        protected override void Deserialized(StreamingContext context)
        {
            // A positive legacy size overwrites Size1, creating the property if it is missing.
            // _Size1 is then set to -1 so the value is not applied again.
            if (_Size1 > 0)
            {
                if (size1 == null)
                {
                    size1 = new TagProperty();
                    size1.Init(EnumTagType.Integer, 0);
                }
                size1.ValueInt = _Size1;
                _Size1 = -1;
            }
            base.Deserialized(context);
        }

        public Vector1Dim()
        {
            Size1 = new TagProperty();
            Size1.Init(EnumTagType.Integer, 0);
        }

        public Vector1Dim(string sType, int nSize1) : base()
        {
            _type = sType;
            Size1 = new TagProperty();
            Size1.Init(EnumTagType.Integer, 0);
            Size1.ValueInt = nSize1;
            buildVector();
        }

        public Vector1Dim(DynamicVector oldTag)
        {
            if (oldTag == null)
                throw new ArgumentException();

            // An empty source first gets one sample element appended.
            if (oldTag.Size1.ValueInt == 0)
            {
                oldTag.Add(oldTag.getSample());
            }

            _type = oldTag.StringType;
            // Size1 is the same property object as the source's, so raising it to 1 below also
            // changes the source tag.
            Size1 = oldTag.Size1;

            if (Size1.ValueInt <= 0)
            {
                Size1.ValueInt = 1;
            }
            buildVector();

            for (int i1 = 0; i1 < Size1.ValueInt; i1++)
            {
                // Elements are copied by reference, not cloned.
                this[i1] = oldTag[i1];
            }
            SetName(oldTag.GetParent(), oldTag.AtomicName);
        }

        /// <summary>
        /// Size1 must be positive. For example, a Size1 of 3 gives the list [null, null, null], so
        /// that indices 0 to 2 pass the setter's bounds check.
        /// </summary>
        protected virtual void buildVector()
        {
            if (Size1.ValueInt <= 0)
                throw new ArgumentOutOfRangeException("Size1");

            m_oTagVector = new System.Collections.Generic.List<AbstractTypeString>(Size1.ValueInt);

            for (int i = 0; i < Size1.ValueInt; i++)
            {
                m_oTagVector.Add(null);
            }
        }

        protected override void SetElementsName()
        {
            AbstractTypeString oAtomicTag;
            for (int i = 0; i < Size1.ValueInt; i++)
            {
                // Non-null elements are named after the vector and their position, so element 2 of
                // a vector named V becomes "V[2]".
                oAtomicTag = this[i];

                if (oAtomicTag != null)
                    oAtomicTag.SetName(_parent, String.Format("{0}[{1}]", _name, i));
            }
        }

        public override object Clone()
        {
            Vector1Dim oRet = base.Clone() as Vector1Dim;

            oRet._type = StringType;

            // Size1 is cloned so that the copy and the original do not share one size property.
            oRet.size1 = size1.Clone() as TagProperty;

            oRet.buildVector();
            for (int i = 0; i < oRet.Size1.ValueInt; i++)
            {
                // Each non-null element is deep-copied through ICloneable, while null slots stay
                // null.
                oRet[i] = this[i] == null ? null : (AbstractTypeString)((ICloneable)this[i]).Clone();
            }
            oRet.SetName(_parent, AtomicName);

            return oRet;
        }

        #region IDisposable

        public override void Dispose(bool disposing)
        {
            // The flag makes repeated calls do nothing. Size1 is released only when disposing is
            // true, and the base class always runs before the flag is set.
            if (disposed)
                return;

            if (disposing)
            {
                if (size1 != null) 
                {
                    size1.Dispose();
                    size1 = null;
                }
            }

            base.Dispose(disposing);
            disposed = true;
        }

        #endregion


    }
}
