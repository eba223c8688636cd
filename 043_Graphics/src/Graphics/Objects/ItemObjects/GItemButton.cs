using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Windows;
using System.Windows.Controls;
using Graphics.Objects.Properties;

namespace Graphics.Objects.ItemObjects
{
    /// <summary>
    /// A button cell of a multi-tag viewer column: its caption is an item expression (Text); a
    /// click runs the item's mouse logic (AbstractItemGraphicObject) with the row's value.
    /// </summary>
    [DataContract(Name = "GItemButton", Namespace = "Graphics.Objects.ItemObjects")]
    public class GItemButton : AbstractItemGraphicObject
    {
        [DataMember(Name = "Format")]
        private GFont format = new GFont();

        [DataMember(Name = "Expression")]
        private GItemExpr text = new GItemExpr(true);

        public GFont Format => format;

        public GItemExpr Text
        {
            get
            {
                InitExpr(text);
                return text;
            }
        }

        public override string ObjectType => ConfigSuite.Internationalization.StringTable.ItemObject_Button;

        protected override IEnumerable<(string Name, GItemExpr Expr)> ItemExpressions => new[] { ("Expression", text) };

        protected override FrameworkElement CreateComponent()
        {
            Button button = new Button();
            format.Load(button);
            return button;
        }

        public override object Clone()
        {
            GItemButton clone = (GItemButton)base.Clone();
            clone.format = format.Clone() as GFont;
            clone.text = text.Clone() as GItemExpr;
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
        }
    }
}
