/*
 * Combines two constraints into one: a value fits if either part accepts it, while a type must
 * satisfy both parts. Initialization and string output go to both parts in order, first then
 * second. Nested combinations are flattened into a single ordered list of their parts.
 */
using MibSharp.Value;
using System;
using System.Collections.Generic;
using System.Text;

namespace MibSharp.Type
{
    /// <summary>
    /// 複合制約を表現します。
    /// このクラスは、<see cref="IConstraint"/>インターフェースを実装しています。
    /// </summary>
    public class CompoundConstraint : IConstraint
    {
        private IConstraint _first;
        private IConstraint _second;

        /// <summary>
        /// 引数で指定された２つの制約を複合させた新しい制約のインスタンスを初期化します。
        /// </summary>
        /// <param name="first">最初の制約</param>
        /// <param name="second">次の制約</param>
        public CompoundConstraint(IConstraint first, IConstraint second)
        {
            _first  = first;
            _second = second;
        }

        /// <summary>
        /// この制約を構成する、MIB値型の制約を順番に列挙したリスト型オブジェクトを取得します。
        /// </summary>
        public IList<IConstraint> ConstraintList
        {
            get
            {
                var list = new List<IConstraint>();

                // Nested compound parts are expanded recursively, so combining (A | B) with C
                // yields the list A, B, C rather than two entries.
                if (_first is CompoundConstraint)
                    list.AddRange(( (CompoundConstraint)_first ).ConstraintList);
                else
                    list.Add(_first);

                if (_second is CompoundConstraint)
                    list.AddRange(( (CompoundConstraint)_second ).ConstraintList);
                else
                    list.Add(_second);

                return list;
            }
        }

        /// <summary>
        /// このインスタンスを初期化します。
        /// </summary>
        /// <param name="type">この制約を適用する MIB値型のインスタンス</param>
        /// <param name="log">ブランチノード構築時の処理を記録するログクラスのオブジェクト</param>
        public void Initialize(MibType type, MibLoaderLog log)
        {
            _first.Initialize(type, log);
            _second.Initialize(type, log);
        }

        /// <summary>
        /// 制約に適合可能な値を内包する MIB値型かどうかを判定します。
        /// </summary>
        /// <param name="type">判定を確認する MIB値型</param>
        /// <returns>判定結果 (true:適合, false:不適合)</returns>
        public bool IsCompatible(MibType type)
        {
            // The type check is a logical AND: the second part is consulted only when the first
            // accepts the type.
            if ( ! _first.IsCompatible(type))
                return false;

            return _second.IsCompatible(type);
        }

        /// <summary>
        /// 指定値がこの制約に適合しているかどうかを調べます。
        /// </summary>
        /// <param name="value">制約に適合しているか確認する MIB値</param>
        /// <returns>確認結果。true=適合している、false=不適合</returns>
        public bool IsCompatible(MibValue value)
        {
            // The value check is a logical OR with short-circuit: the second part is asked only
            // when the first rejects the value.
            if (_first.IsCompatible(value))
                return true;

            return _second.IsCompatible(value);
        }

        /// <summary>
        /// このMIBの値型を文字列に変換します。
        /// </summary>
        /// <returns>このノードの文字列表記</returns>
        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();

            builder.Append(_first.ToString());
            // Nested compounds print without grouping brackets, so (A | B) combined with C prints
            // as "A | B | C".
            builder.Append(" | ");
            builder.Append(_second.ToString());

            return builder.ToString();
        }
    }

}
