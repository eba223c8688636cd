namespace MibSharp.Type
{
    /// <summary>
    /// An ASN.1 type tag: a category (UNIVERSAL, APPLICATION, context, PRIVATE) and a number.
    /// </summary>
    public class MibTypeTag
    {
        public const int UniversalCategory = 0;

        public static readonly MibTypeTag Null = new MibTypeTag(UniversalCategory, 5);

        public static readonly MibTypeTag ObjectIdentifier = new MibTypeTag(UniversalCategory, 6);

        private static readonly string[] categories = { "UNIVERSAL ", "APPLICATION ", "", "PRIVATE " };

        public MibTypeTag(int category, int value)
        {
            Category = category;
            Value = value;
        }

        public int Category { get; }

        public int Value { get; }

        public override string ToString()
        {
            return "[" + categories[Category] + Value + "]";
        }
    }
}
