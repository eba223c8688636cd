/*
 * Lets hashed collections compare ImagesItem objects using the item's own Equals and GetHashCode;
 * a null argument to either method throws.
 */
using System.Collections.Generic;

namespace WPFHelpers.Controls.Images
{
    public class ImagesItemComparer : IEqualityComparer<ImagesItem>
    {
        public bool Equals(ImagesItem imageA, ImagesItem imageB)
        {
            return imageA.Equals(imageB);
        }

        public int GetHashCode(ImagesItem obj)
        {
            return obj.GetHashCode();
        }
    }
}
