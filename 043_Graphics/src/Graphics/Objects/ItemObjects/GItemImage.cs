using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Windows;
using System.Windows.Controls;

namespace Graphics.Objects.ItemObjects
{
    /// <summary>
    /// An image cell of a multi-tag viewer column: a fixed image file of the image library
    /// (SrcFile) or, when DynamicImages is dynamic, the image its table gives for the value of
    /// its item expression in each row.
    /// </summary>
    [DataContract(Name = "GItemImage", Namespace = "Graphics.Objects.ItemObjects")]
    public class GItemImage : AbstractItemGraphicObject
    {
        [DataMember(Name = "SrcFile")]
        private GBrowser srcFile = new GBrowser();

        [DataMember(Name = "DynamicImages")]
        private GDynamicItemImage dynamicImages = new GDynamicItemImage();

        public GBrowser SrcFile => srcFile;

        public GDynamicItemImage DynamicImages => dynamicImages;

        public override string ObjectType => ConfigSuite.Internationalization.StringTable.ItemObject_Image;

        protected override IEnumerable<(string Name, GItemExpr Expr)> ItemExpressions => dynamicImages == null
            ? System.Array.Empty<(string, GItemExpr)>()
            : new[] { ("DynamicImages", dynamicImages.DynamicExpression as GItemExpr) };

        protected override FrameworkElement CreateComponent()
        {
            return new Image();
        }

        public override bool SetNotificationChange()
        {
            base.SetNotificationChange();
            srcFile.RegisterOnPropertyChanged(PartChanged);
            dynamicImages.RegisterOnPropertyChanged(PartChanged);
            dynamicImages.SetNotificationChanges(IsSubscribed);
            return true;
        }

        public override void SetItemsExprNotificationChanges(AcceptExpressionValueHandler handler)
        {
            dynamicImages.SetItemsExprNotificationChanges(handler);
        }

        private void PartChanged(object sender, PropertyChangedEventArgs e)
        {
            SetChanged(sender == srcFile ? "SrcFile" : "DynamicImages");
        }

        public override object Clone()
        {
            GItemImage clone = (GItemImage)base.Clone();
            clone.srcFile = srcFile.Clone() as GBrowser;
            clone.dynamicImages = dynamicImages.Clone() as GDynamicItemImage;
            return clone;
        }

        public override int CompareTo(object obj)
        {
            return base.CompareTo(obj) == 0 && ((GItemImage)obj).srcFile.CompareTo(srcFile) == 0 && ((GItemImage)obj).dynamicImages.CompareTo(dynamicImages) == 0 ? 0 : 1;
        }

        [OnDeserialized]
        private void OnDeserialized(StreamingContext context)
        {
            srcFile ??= new GBrowser();
            dynamicImages ??= new GDynamicItemImage();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && srcFile != null)
            {
                srcFile.UnregisterOnPropertyChanged(PartChanged);
                dynamicImages.UnregisterOnPropertyChanged(PartChanged);
            }
            base.Dispose(disposing);
            if (disposing)
            {
                srcFile?.Dispose();
                srcFile = null;
                dynamicImages?.Dispose();
                dynamicImages = null;
            }
        }
    }
}
