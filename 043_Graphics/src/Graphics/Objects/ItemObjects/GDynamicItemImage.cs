using System.Runtime.Serialization;
using Graphics.Objects.Properties;

namespace Graphics.Objects.ItemObjects
{
    /// <summary>
    /// The dynamic images of an item (an image cell of a multi-tag viewer column): as
    /// GGenericDynamicImage, with an item expression (evaluated per row with val and index) as
    /// its source.
    /// </summary>
    [DataContract(Name = "GDynamicItemImage", Namespace = "Graphics.Objects.ItemObjects")]
    public class GDynamicItemImage : GGenericDynamicImage
    {
        public GDynamicItemImage()
        {
            DynamicExpression = new GItemExpr { PropertyName = "Dynamic Source" };
        }

        [OnDeserialized]
        private void OnItemDeserialized(StreamingContext context)
        {
            if (!(DynamicExpression is GItemExpr))
                DynamicExpression = new GItemExpr { PropertyName = "Dynamic Source", Expression = DynamicExpression?.Expression };
        }
    }
}
