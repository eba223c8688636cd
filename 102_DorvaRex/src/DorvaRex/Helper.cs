using System;

namespace DorvaRex
{
    public abstract class Helper
    {
        /// <summary>
        /// This function process tagName to return a integer walue of bit position.
        /// </summary>
        /// <param name="tagName"> Complet name of tag. </param>
        /// <returns> bitPosition </returns>
        public static int GetBitPosition(string tagName)
        {
            // A null name or a name without a dot yields bit 0, not an error.
            int bitPosition = 0;

            if (tagName != null)
            {
                if (tagName.Contains("."))
                {
                    var keyword = tagName.Split('.');

                    // Only "Tag.Bit" form is accepted; more than one dot returns int.MinValue,
                    // e.g. "A.B.3".
                    if (keyword.Length > 2) return int.MinValue;

                    // The last segment must be an integer, so "Tag.5" gives 5 and "Tag.X" gives
                    // int.MinValue; no range check is made here.
                    if (int.TryParse(keyword[(keyword.Length - 1)], out bitPosition)) { }

                    else return int.MinValue;
                }
                else { return bitPosition; }
            }

            return bitPosition;
        }

        public static string GetTagType(string tagTypeIndex)
        {
            return tagTypeIndex switch
            {
                "0" => "BOOL",
                "1" => "SINT",
                "2" => "INT",
                "3" => "DINT",
                "4" => "REAL",
                "5" => "STRING",
                "6" => "LINT",
                "7" => "USINT",
                "8" => "UINT",
                "9" => "UDINT",
                "10" => "ULINT",
                "11" => "LREAL",
                "12" => "DWORD",
                _ => tagTypeIndex
            };

        }
        
        /// <summary>
        /// Method to calculate the quantity of bytes to transfer.
        /// </summary>
        /// <param name="tagType"> Tag type index or name used to get the size </param>
        public static int GetTagSize(string tagType)
        {
            // Both an index like "3" and a name like "dint" are accepted, since unknown codes pass
            // through unchanged and are upper-cased.
            string model = GetTagType(tagType)?.ToUpper();

            // Unknown types and null fall back to 2 bytes.
            if (model == null) return 2;

            return model switch
            {
                "BOOL" => 1,
                "SINT" => 1,
                "USINT" => 1,
                "INT" => 2,
                "UINT" => 2,
                "DINT" => 4,
                "UDINT" => 4,
                "DWORD" => 4,
                "REAL" => 4,
                "LINT" => 8,
                "ULINT" => 8,
                "LREAL" => 8,
                "STRING" => 250,
                _ => 2
            };
        }
    }
}
