using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Kernel.Tag;

namespace RecipeEditor
{
    /// <summary>
    /// The values of a recipe's tags, as RecipeDocument writes them to the recipe data file (one
    /// item a line, .rpf) or to its XML form, and reads them back.
    /// </summary>
    public class Recipe
    {
        public List<RecipeItem> Items { get; set; } = new List<RecipeItem>();

        /// <summary>
        /// Adds an item with the current value of a tag, or of every tag of a vector.
        /// </summary>
        public void AddItems(ITypeString typeString)
        {
            if (typeString is ITag tag)
            {
                Items.Add(new RecipeItem(tag));
            }
            else if (typeString is AbstractVector vector)
            {
                vector.Reset();
                while (vector.MoveNext())
                    AddItems(vector.Current);
            }
        }
    }

    /// <summary>
    /// One tag of a recipe and its value. DateTime values are kept as their tick count.
    /// </summary>
    public class RecipeItem
    {
        private const char Separator = '\t';

        public RecipeItem()
        {
        }

        public RecipeItem(ITag tag)
        {
            TagName = tag.Name.ValueString;
            if (tag.Type == EnumTagType.DateTime && tag.Value.Value is DateTime date)
                Value = date.Ticks.ToString();
            else
                Value = tag.Value.ValueString;
        }

        public string TagName { get; set; }

        public object Value { get; set; }

        /// <summary> The tag name without its manager (the part after the first '/'). </summary>
        [XmlIgnore]
        public string Name
        {
            get { return TagName != null && TagName.Contains('/') ? TagName.Split('/')[1] : TagName; }
        }

        /// <summary> Set when the tag is not found at run time. </summary>
        [XmlIgnore]
        public bool IsErrorInRuntime { get; set; }

        public string WriteToFile()
        {
            return TagName + Separator + Convert.ToString(Value);
        }

        /// <summary> The item of a line written by WriteToFile; null for an empty or foreign line. </summary>
        public static RecipeItem ReadFromFile(string line)
        {
            if (string.IsNullOrEmpty(line))
                return null;
            int index = line.IndexOf(Separator);
            if (index <= 0)
                return null;
            return new RecipeItem { TagName = line.Substring(0, index), Value = line.Substring(index + 1) };
        }
    }
}
