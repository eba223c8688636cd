using MibSharp.Value;

namespace MibSharp.Type
{
    ///	<summary>
    /// MIB "NULL" 型を表わすクラスです。
    /// </summary>
    public class NullType : MibType
    {
        ///	<summary>
		///	初期化します。
		/// </summary>
        public NullType() : this(true)
        {
        }

        ///	<summary>
		///	プリミティブかどうかを指定して初期化します。
		/// </summary>
		/// <param name="primitive">プリミティブ型かどうか</param>
        private NullType(bool primitive) : base("NULL", primitive)
        {
        }

        ///	<summary>
		///	Mibシンボルにより初期化します。
		/// </summary>
		/// <param name="symbol">Mibシンボル</param>
        public override MibType Initialize(MibSymbol symbol, MibLoaderLog log)
        {
            // A null symbol leaves the tag unset and still returns this same instance.
            if (symbol == null)
                return this;

            SetTag(true, MibTypeTag.Null);

            return this;
        }

        ///	<summary>
        /// 参照タイプのインスタンスを取得します。
        /// </summary>
        /// <returns>参照タイプのインスタンス</returns>
        public override MibType CreateReference()
        {
            // The reference copy is non-primitive but keeps this type's current tag.
            NullType type = new NullType(false);
            type.SetTag(true, Tag);

            return type;
        }

        ///	<summary>
		///	指定値型がこの型と互換性があるかを判定します。
		/// </summary>
		/// <param name="value">判定する値型</param>
		/// <returns>判定結果 (true:互換性有り、false:互換性なし)</returns>
        public override bool IsCompatible(MibValue value)
        {
            // Only a NullValue instance is compatible; a null argument yields false.
            return value is NullValue;
        }
    }
}
