/*
 * Holds a tag name, an integer type code and an untyped value, all set through the constructor and
 * still publicly settable.
 */
using System;

namespace WebAppServerApi.Classes
{
    public class ViewerTagItem
	{
        public string TagName { get; set; }
        public int Type { get; set; }
        public object Value { get; set; }

        public ViewerTagItem(string tagName, int type, object value)
        {
            TagName = tagName;
            Type = type;
            Value = value;
        }
    }
}
