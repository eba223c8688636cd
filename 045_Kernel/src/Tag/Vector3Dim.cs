/*
 * A three-dimensional array of tag values, stored as one flat row-major list in m_oTagVector, with
 * the size of each dimension held in a TagProperty. The sized constructor sets the three sizes,
 * and Init then checks them and fills the list with null slots. The indexer turns three indices
 * into one slot through One. On deserialization, sizes kept in the integer fields are copied into
 * the size properties before the base hook runs. Naming, cloning and disposal all walk the same
 * three sizes.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
#pragma warning disable IDE0079
#pragma warning disable CA1834
namespace Kernel.Tag
{
    [DataContract(Name = "Vector3Dim", Namespace = "Kernel.Tag")]
    public class Vector3Dim : AbstractVector
    {
        /// <summary>
        /// Size properties serialized under their own member names, next to the plain integer size
        /// fields below.
        /// </summary>
        [DataMember(Name = "Size1novo", Order = 31)]TagProperty m_oSize1;
        [DataMember(Name = "Size2novo", Order = 32)]TagProperty m_oSize2;
        [DataMember(Name = "Size3novo", Order = 33)]TagProperty m_oSize3;
        /// <summary>
        /// Integer sizes read back by Deserialized. A positive value is copied into the matching
        /// size property and then set to -1, so a later pass does not copy it again.
        /// </summary>
        [DataMember(Name = "Size1", Order = 28)]int m_nSize1;
        [DataMember(Name = "Size2", Order = 29)]int m_nSize2;
        [DataMember(Name = "Size3", Order = 30)]int m_nSize3;
        #region Property
        public override int GetLength(int dimension)
        {
            // Only dimensions 0, 1 and 2 exist; any other value throws.
            if ((dimension < 0) || (dimension > 2)) throw new IndexOutOfRangeException();
            if (dimension == 0) return Size1.ValueInt;
            else if (dimension == 1) return Size2.ValueInt;
            return Size3.ValueInt;
        }
        /// <summary> 数组的秩 </summary>
        public override int Rank => 3;
        /// <summary> 大小1 </summary>
        public TagProperty Size1 { get => m_oSize1; private set { m_oSize1 = value; } }
        /// <summary> 大小2 </summary>
        public TagProperty Size2 { get => m_oSize2; private set { m_oSize2 = value; } }
        /// <summary> 大小3 </summary>
        public TagProperty Size3 { get => m_oSize3; private set { m_oSize3 = value; } }
        /// <summary> 按三维下标访问元素 </summary>
        public AbstractTypeString this[int nIndex1, int nIndex2, int nIndex3]
        {
            // Reading an out-of-range index returns DummyMember instead of throwing, while the
            // setter below throws for the same indices.
            get
            {
                if (nIndex1 < 0 || nIndex1 >= Size1.ValueInt) return DummyMember;
                if (nIndex2 < 0 || nIndex2 >= Size2.ValueInt) return DummyMember;
                if (nIndex3 < 0 || nIndex3 >= Size3.ValueInt) return DummyMember;
                int nIndex = One(nIndex1, nIndex2, nIndex3);
                return m_oTagVector[nIndex];
            }

            set
            {
                if (nIndex1 < 0 || nIndex1 >= Size1.ValueInt) throw new IndexOutOfRangeException();
                if (nIndex2 < 0 || nIndex2 >= Size2.ValueInt) throw new IndexOutOfRangeException();
                if (nIndex3 < 0 || nIndex3 >= Size3.ValueInt) throw new IndexOutOfRangeException();
                int nIndex = One(nIndex1, nIndex2, nIndex3);
                m_oTagVector[nIndex] = value;
            }
        }
        /// <summary>
        /// Row-major offset into the flat list. With sizes 2, 3 and 4, the indices (1, 2, 3) give
        /// 1*3*4 + 2*4 + 3 = 23, the last of 24 slots.
        /// </summary>
        private int One(int n1, int n2, int n3) => n1 * Size2.ValueInt * Size3.ValueInt + n2 * Size3.ValueInt + n3;
        #endregion
        #region 反序列化、构造、初始化
        /// <summary>
        /// Creates a missing size property with the same type and ordinal (0, 1 or 2) as the
        /// constructors, so the sizes are in place before base.Deserialized runs. Non-positive
        /// integer fields leave the size properties as they were.
        /// </summary>
        protected override void Deserialized(StreamingContext context)
        {
            //反序列化直接读回Size1、Size2跟Size3，避免直接读初始化导致foreach崩溃
            if (m_nSize1 > 0) { if (Size1 == null) { Size1 = new TagProperty(); Size1.Init(EnumTagType.Integer, 0); } Size1.ValueInt = m_nSize1; m_nSize1 = -1; }
            if (m_nSize2 > 0) { if (Size2 == null) { Size2 = new TagProperty(); Size2.Init(EnumTagType.Integer, 1); } Size2.ValueInt = m_nSize2; m_nSize2 = -1; }
            if (m_nSize3 > 0) { if (Size3 == null) { Size3 = new TagProperty(); Size3.Init(EnumTagType.Integer, 2); } Size3.ValueInt = m_nSize3; m_nSize3 = -1; }
            base.Deserialized(context);
        }
        /// <summary> 构造函数 </summary>
        public Vector3Dim() 
        {
            Size1 = new TagProperty(); Size1.Init(EnumTagType.Integer, 0);
            Size2 = new TagProperty(); Size2.Init(EnumTagType.Integer, 1);
            Size3 = new TagProperty(); Size3.Init(EnumTagType.Integer, 2);
        }
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="sType">类型</param>
        /// <param name="nSize1">维度1大小</param>
        /// <param name="nSize2">维度2大小</param>
        /// <param name="nSize3">维度3大小</param>
        public Vector3Dim(string sType, int nSize1, int nSize2, int nSize3)
        {
            _type = sType;
            if (Size1 == null)
            {
                Size1 = new TagProperty();
            }
            Size1.Init(EnumTagType.Integer, 0);
            if (Size2 == null)
            {
                Size2 = new TagProperty();
            }
            Size2.Init(EnumTagType.Integer, 1);
            if (Size3 == null)
            {
                Size3 = new TagProperty();
            }
            Size3.Init(EnumTagType.Integer, 2);
            // The sizes are assigned after each TagProperty.Init call, then Init checks them and
            // builds the element list.
            Size1.ValueInt = nSize1; Size2.ValueInt = nSize2; Size3.ValueInt = nSize3;
            Init();
        }
        /// <summary>
        /// Throws ArgumentOutOfRangeException if any size is zero or negative. Otherwise it
        /// replaces m_oTagVector with n1*n2*n3 null slots, for example 24 slots for sizes 2, 3 and
        /// 4.
        /// </summary>
        private void Init()
        {
            if (Size1.ValueInt <= 0) throw new ArgumentOutOfRangeException("Size1");
            if (Size2.ValueInt <= 0) throw new ArgumentOutOfRangeException("Size2");
            if (Size3.ValueInt <= 0) throw new ArgumentOutOfRangeException("Size3");
            int n1 = Size1.ValueInt;
            int n2 = Size2.ValueInt;
            int n3 = Size3.ValueInt;
            int valueCount = n1 * n2 * n3;
            m_oTagVector = new List<AbstractTypeString>(valueCount);
            for (int n = 0; n < valueCount; n++)
            {
                m_oTagVector.Add(null);
            }
        }
        #endregion
        #region 扩展功能
        /// <summary>
        /// Gives each non-null element a name of the form name[i, j, k] under the same parent. Null
        /// slots are skipped.
        /// </summary>
        protected override void SetElementsName()
        {
            AbstractTypeString oTag;
            for(int n1=0;n1<Size1.ValueInt;n1++)
            {
                for(int n2=0;n2<Size2.ValueInt;n2++)
                {
                    for (int n3 = 0; n3 < Size3.ValueInt; n3++) 
                    {
                        oTag = this[n1, n2, n3];
                        if (oTag != null) oTag.SetName(_parent, string.Format("{0}[{1}, {2}, {3}]", _name, n1, n2, n3));
                    }
                }
            }
        }
        public override object Clone()
        {
            // The base clone supplies the object; type and sizes are then set on it here, with
            // each size property cloned rather than shared.
            Vector3Dim o3dim = base.Clone() as Vector3Dim;
            o3dim._type = StringType;
            o3dim.Size1 = Size1.Clone() as TagProperty;
            o3dim.Size2 = Size2.Clone() as TagProperty;
            o3dim.Size3 = Size3.Clone() as TagProperty;
            // Init replaces the element list, so the clone never shares the list with the
            // original. Every non-null element is then deep-copied by index, and null slots stay
            // null.
            o3dim.Init();
            for (int n1 = 0; n1 < o3dim.Size1.ValueInt; n1++)
            {
                for (int n2 = 0; n2 < o3dim.Size2.ValueInt; n2++)
                {
                    for (int n3 = 0; n3 < o3dim.Size3.ValueInt; n3++)
                    {
                        o3dim[n1, n2,n3] = this[n1, n2,n3] == null ? null : (AbstractTypeString)((ICloneable)this[n1, n2,n3]).Clone();
                    }
                }
            }
            // The clone takes the same parent and AtomicName, which also renames its elements
            // through SetElementsName if the base SetName calls it.
            o3dim.SetName(_parent, AtomicName);
            return o3dim;
        }
        #endregion
        #region IDisposable Support
        /// <summary>
        /// Set once disposal has finished, so later calls to Dispose return at once.
        /// </summary>
        private bool m_bIsDisposed = false;

        public override void Dispose(bool disposing)
        {
            if (m_bIsDisposed)
            {
                return;
            }
            if (disposing)
            {
                // Each size property is disposed and cleared only on the disposing path; the base
                // class handles the rest in both cases.
                if (m_oSize1 != null) { m_oSize1.Dispose(); m_oSize1 = null; }
                if (m_oSize2 != null) { m_oSize2.Dispose(); m_oSize2 = null; }
                if (m_oSize3 != null) { m_oSize3.Dispose(); m_oSize3 = null; }
            }
            base.Dispose(disposing);
            m_bIsDisposed = true;
        }
        #endregion
    }
}
