using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Windows;
using System.Windows.Controls;
using Graphics.Objects.Properties;

namespace Graphics.Objects.ItemObjects
{
    /// <summary>
    /// A check box cell of a multi-tag viewer column: its caption (Text) and its checked state
    /// (Value, "val" binds it to the row's tag) are item expressions.
    /// </summary>
    [DataContract(Name = "GItemCheckBox", Namespace = "Graphics.Objects.ItemObjects")]
    public class GItemCheckBox : AbstractItemGraphicObject
    {
        [DataMember(Name = "Format")]
        private GFont format = new GFont();

        [DataMember(Name = "Expression")]
        private GItemExpr text = new GItemExpr(true);

        [DataMember(Name = "Value")]
        private GItemExpr value = new GItemExpr { Expression = GLogicalExprItemCode };

        private const string GLogicalExprItemCode = Kernel.Logic.GLogicalExprItem.DEFAULT_ITEM_EXPR_CODE;

        public GFont Format => format;

        public GItemExpr Text
        {
            get
            {
                InitExpr(text);
                return text;
            }
        }

        public GItemExpr Value
        {
            get
            {
                InitExpr(value);
                return value;
            }
        }

        public override string ObjectType => ConfigSuite.Internationalization.StringTable.ItemObject_CheckBox;

        protected override IEnumerable<(string Name, GItemExpr Expr)> ItemExpressions => new[] { ("Expression", text), ("Value", value) };

        protected override FrameworkElement CreateComponent()
        {
            CheckBox checkBox = new CheckBox();
            format.Load(checkBox);
            return checkBox;
        }

        public override object Clone()
        {
            GItemCheckBox clone = (GItemCheckBox)base.Clone();
            clone.format = format.Clone() as GFont;
            clone.text = text.Clone() as GItemExpr;
            clone.value = value.Clone() as GItemExpr;
            return clone;
        }

        public override void UpdateLanguageDictionary()
        {
            text?.UpdateLanguageDictionary();
        }

        [OnDeserialized]
        private void OnDeserialized(StreamingContext context)
        {
            format ??= new GFont();
            text ??= new GItemExpr(true);
            value ??= new GItemExpr { Expression = GLogicalExprItemCode };
        }
    }
}
