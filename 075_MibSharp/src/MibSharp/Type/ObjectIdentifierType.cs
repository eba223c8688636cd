using MibSharp.Value;

namespace MibSharp.Type
{
    ///	<summary>
    /// MIB "OBJECT IDENTIFIER" 型を表わすクラスです。
    /// </summary>
    public class ObjectIdentifierType : MibType
    {
        ///	<summary>
        /// 初期化します。
        /// </summary>
		public ObjectIdentifierType() : this(true)
        {
        }

        /// <summary>
        /// プリミティブかどうかを指定して初期化します。
        /// </summary>
        /// <param name="primitive">プリミティブ型かどうか</param>
        private ObjectIdentifierType(bool primitive) : base("OBJECT IDENTIFIER", primitive)
        {
        }

		///	<summary>
        /// Mibシンボルにより初期化します。
        /// </summary>
        /// <param name="symbol">Mibシンボル</param>
        public override MibType Initialize(MibSymbol symbol, MibLoaderLog log)
        {
            // Without a symbol no tag is set; the same instance is returned either way.
            if (symbol == null)
                return this;

            SetTag(true, MibTypeTag.ObjectIdentifier);

            return this;
        }

		/// <summary>
		/// 参照タイプのインスタンスを取得します。
		/// </summary>
		/// <returns>参照タイプのインスタンス</returns>
        public override MibType CreateReference()
        {
            // A reference is a new non-primitive instance that carries over the current tag, so
            // its tagging matches the referenced type.
            ObjectIdentifierType type = new ObjectIdentifierType(false);
            type.SetTag(true, Tag);

            return type;
        }

		///	<summary>
        /// 指定値型がこの型と互換性があるかを判定します。
        /// </summary>
        /// <param name="value">判定する値型</param>
        /// <returns>判定結果 (true:互換性有り、false:互換性なし)</returns>
        public override bool IsCompatible(MibValue value)
        {
            // Only ObjectIdentifierValue instances pass; a null argument yields false.
            return value is ObjectIdentifierValue;
        }
    }
}
