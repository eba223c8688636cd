/*
 * A two-dimensional tag array that keeps its elements row by row in the inherited flat list
 * m_oTagVector, with each dimension length held in an integer TagProperty. The sizing constructor
 * fills that list with null slots through InitElements, and the indexer turns a pair (i, j) into
 * the flat position i * Size2 + j. After deserialization, any positive plain integer sizes are
 * copied into the property objects. Clone copies both sizes, rebuilds the slots and deep-clones
 * each element into the new instance.
 */
namespace Kernel.Tag
{
	using System;
	using System.Collections.Generic;
	using System.Runtime.Serialization;

	[DataContract(Name = "Vector2Dim", Namespace = "Kernel.Tag")]
	public class Vector2Dim : AbstractVector
	{
		[DataMember(Name = "Size1", Order = 26)] 
		private int _nSize1;

		[DataMember(Name = "Size2", Order = 27)] 
		private int _nSize2;

		[DataMember(Name = "Size1novo", Order = 28)]
		private TagProperty _oSize1;

		[DataMember(Name = "Size2novo", Order = 29)]
		private TagProperty _oSize2;
		
		/// <summary>
		/// Dimension 0 is the row count (Size1) and dimension 1 is the column count (Size2).
		/// </summary>
		public override int GetLength(int dimension)
		{
			return dimension switch
			{
				0 => Size1.ValueInt,
				1 => Size2.ValueInt,
				_ => throw new IndexOutOfRangeException()
			};
		}

		public override int Rank => 2;

		public TagProperty Size1
		{
			get => _oSize1;

			private set => _oSize1 = value;
		}

		public TagProperty Size2
		{
			get => _oSize2;

			private set
			{
				_oSize2 = value;
			}
		}

		public AbstractTypeString this[int nIndex1, int nIndex2]
		{
			get
			{
				// Reads outside the bounds return DummyMember instead of throwing, while writes
				// outside the bounds throw.
				if (nIndex1 >= 0 && nIndex1 < Size1.ValueInt && nIndex2 >= 0 && nIndex2 < Size2.ValueInt)
				{
					var nIndex = GetFlatIndex(nIndex1, nIndex2);
					return m_oTagVector[nIndex];
				}

				return DummyMember;
			}

			set
			{
				if (nIndex1 >= 0 && nIndex1 < Size1.ValueInt && nIndex2 >= 0 && nIndex2 < Size2.ValueInt)
				{
					var nIndex = GetFlatIndex(nIndex1, nIndex2);
					m_oTagVector[nIndex] = value;
				}
				else
				{
					throw new IndexOutOfRangeException();
				}
			}
		}

		/// <summary>
		/// Row-major layout: with Size2 = 3, the pair (1, 2) maps to 1 * 3 + 2 = 5.
		/// </summary>
		private int GetFlatIndex(int nIndex1, int nIndex2)
		{
			return nIndex1 * Size2.ValueInt + nIndex2;
		}

		protected override void Deserialized(StreamingContext context)
		{
			// A positive plain integer size from the stream is moved into the TagProperty,
			// creating and initializing that property first if the stream did not supply one.
			if (_nSize1 > 0)
			{
				if (_oSize1 == null)
				{
					_oSize1 = new TagProperty();
					_oSize1.Init(EnumTagType.Integer, 0);
				}
				_oSize1.ValueInt = _nSize1;
				// Setting the field to -1 keeps a later pass from copying the integer into the
				// property again.
				_nSize1 = -1;
			}

			if (_nSize2 > 0)
			{
				if (_oSize2 == null)
				{
					_oSize2 = new TagProperty();
					_oSize2.Init(EnumTagType.Integer, 1);
				}
				_oSize2.ValueInt = _nSize2;
				_nSize2 = -1;
			}

			base.Deserialized(context);
		}

		public Vector2Dim()
		{
			Size1 = new TagProperty();
			Size1.Init(EnumTagType.Integer, 0);
			Size2 = new TagProperty();
			Size2.Init(EnumTagType.Integer, 1);
		}

		public Vector2Dim(string sType, int nSize1, int nSize2)
		{
			if (Size1 == null) Size1 = new TagProperty();
			if (Size2 == null) Size2 = new TagProperty();
            Size1.Init(EnumTagType.Integer, 0);
            Size1.Value = nSize1;
            Size2.Init(EnumTagType.Integer, 1);
            Size2.ValueInt = nSize2;
            _type = sType;
			InitElements();
		}

		private void InitElements()
		{
			// Both sizes must be at least 1. The list then gets Size1 * Size2 null slots, so that
			// the indexer setter can assign any slot.
			if (Size1.ValueInt <= 0)
			{
				throw new ArgumentOutOfRangeException("Size1");
			}
			if (Size2.ValueInt <= 0)
			{
				throw new ArgumentOutOfRangeException("Size2");
			}
			int nCount = Size1.ValueInt * Size2.ValueInt;
			m_oTagVector = new List<AbstractTypeString>(nCount);
			for (int nIndex = 0; nIndex < nCount; nIndex++)
			{
				m_oTagVector.Add(null);
			}
		}

		protected override void SetElementsName()
		{
			for (int nIndex1 = 0; nIndex1 < Size1.ValueInt; nIndex1++)
			{
				for (int nIndex2 = 0; nIndex2 < Size2.ValueInt; nIndex2++)
				{
					// Slots that are still null are skipped and get no name.
					var oTag = this[nIndex1, nIndex2];
					if (oTag != null)
					{
						oTag.SetName(_parent, $"{_name}[{nIndex1}, {nIndex2}]");
					}
				}
			}
		}

		public override object Clone()
		{
			var oNew = base.Clone() as Vector2Dim;
            oNew._type = StringType;
            oNew._oSize1 = Size1.Clone() as TagProperty;
			oNew._oSize2 = Size2.Clone() as TagProperty;
			// Replaces the list from the base clone with fresh null slots that match the copied
			// sizes, before the slots are filled.
			oNew.InitElements();
			for (int nIndex1 = 0; nIndex1 < Size1.ValueInt; nIndex1++)
			{
				for (int nIndex2 = 0; nIndex2 < Size2.ValueInt; nIndex2++)
				{
					var oTag = this[nIndex1, nIndex2];
					// Each non-null element is cloned through ICloneable, and null slots stay
					// null.
					oNew[nIndex1, nIndex2] = oTag == null ? null : (AbstractTypeString)((ICloneable)oTag).Clone();
				}
			}

			oNew.SetName(_parent, AtomicName);

			return oNew;
		}

        private bool _bDisposed;
        public override void Dispose(bool disposing)
        {
            // Once disposed, further calls do nothing. The size properties are released only when
            // disposing is true.
            if (_bDisposed) return;
            if (disposing)
            {
                if (_oSize1 != null)
                {
                    _oSize1.Dispose();
                    _oSize1 = null;
                }
                if (_oSize2 != null)
                {
                    _oSize2.Dispose();
                    _oSize2 = null;
                }
            }
            base.Dispose(disposing);
            _bDisposed = true;
        }
    }
}
