using System.Text;

using MibSharp.Value;

namespace MibSharp.Type
{
    ///	<summary>
    /// 要素型変数型を表わすクラスです。
    /// </summary>
    public class ElementType : MibType
    {
        private MibType    _type;

        ///	<summary>
        /// 型を取得します。
        /// </summary>
        public MibType Type
        {
            get { return _type; }
        }

        ///	<summary>
        /// MIB シンボルにより初期化します。
        /// </summary>
        /// <param name="symbol">MIB シンボル</param>
        /// <param name="log">MIBロード時のログオブジェクト</param>
        /// <returns>このインスタンスの参照 (参照渡し)</returns>
        public override MibType Initialize(MibSymbol symbol, MibLoaderLog log)
        {
            // The wrapped type's Initialize may return a different instance, so its result
            // replaces the field, while this wrapper itself is returned.
            _type = _type.Initialize(symbol, log);
            return this;
        }

        ///	<summary>
        /// 指定型が本 MIB値と互換性があるかを判定します。
        /// </summary>
        /// <param name="value">判定を行う MIB値</param>
        /// <returns>判定結果 (true:互換性有り、false:互換性なし)</returns>
        public override bool IsCompatible(MibValue value)
        {
            // Value compatibility is decided entirely by the wrapped type.
            return _type.IsCompatible(value);
        }

        /// <summary>
        ///	プリントのための内容を返します。
        /// </summary>
        public override string ToString()
        {
            StringBuilder buf = new StringBuilder();

            buf.Append(base.ToString());

            // Without a name, the base text is followed directly by the space and the wrapped
            // type.
            if (Name != null)
                buf.Append(Name);

            buf.Append(" ");
            buf.Append(_type.ToString());

            return buf.ToString();
        }
    }
}
