/*
 * Gives the rest of the program one shared set of Regex objects for checking tag names, query
 * identifiers, network names, phone numbers and script text. The static constructor builds each
 * pattern once and stores it in a private static field. The matching public property hands back
 * that same instance on every read. ValidTagSintax, ValidExternTagSintax and ValidPathSintax are
 * not built here; they forward to objects owned by TagManager and Paths.
 */
using Kernel.Tag;
using System.Text.RegularExpressions;

namespace Kernel.Helpers
{
    /// <summary>
    /// This class contains regular expressions used to validate
    /// some kind of data. Creating the regular expressions once at system startup
    /// enhances system performance.
    /// </summary>
    public class RegularExpressions
    {
        // Regular expressions
        private static Regex _IPSintaxName;
        /// <summary>
        /// Each field here is assigned only in the static constructor, so reading any property
        /// after type initialization never returns null.
        /// </summary>
        private static Regex _ScreenTagSintax;
        private static Regex _ScreenTagListValidSintax;
        private static Regex _QueryValidSintax;
        private static Regex _IPNumberSintax;
        private static Regex _TagListSintax;
        private static Regex _TagListExternSintax;
        private static Regex _TagPickerWithTagInIndexSintax;
        private static Regex _QueryColumnPrefixValidSintax;
        private static Regex _QueryColumnlSuffixValidSintax;
        private static Regex _QueryVarNameSintax;
        private static Regex _OnOffSintax;
        private static Regex _CaptionSintax;
        private static Regex _RbsPropertySintax;
        private static Regex _ScriptTagRegex;
        private static Regex _ScriptTagAssignOperation;
        private static Regex _ScriptTagGetKeyRegex;
        private static Regex _VariableSintax;
        private static Regex _MethodSintax;
        private static Regex _VariableNameSintax;
        private static Regex _StringConstantSintax;
        private static Regex _MultilineStringConstantSintax;
        private static Regex _WhiteSpacesConstantSintax;
        private static Regex _CharConstantSintax;
        private static Regex _BooleanStringSintax;
        private static Regex _NumericConstantSintax;
        private static Regex _NumericSintax;
        private static Regex _IsNumericOnlySintax;
        private static Regex _ScriptTagSintax;
        private static Regex _TagExprSintax;
        private static Regex _CompleteRightSideSintax;
        private static Regex _RightSideSintax;
        private static Regex _IsStringSintax;
        private static Regex _TwilioPhoneNumber;

        // Sintax for IP domain names
        public static Regex IPSintaxName => _IPSintaxName;

        //Sintax for Tag (simple & advanced tag)
        public static Regex ValidTagSintax => TagManager.ValidSintax;

        /// <summary>
        /// Forwards to TagManager, so this pattern changes whenever TagManager's does.
        /// </summary>
        public static Regex ValidExternTagSintax => TagManager.ValidExternSintax;

        public static Regex ValidPathSintax => Paths.ValidPath;

        // Sintax for Tag Screen (#screen) advanced tag
        public static Regex ValidScreenTagSintax => _ScreenTagSintax;

        public static Regex ScreenTagListSintax => _ScreenTagListValidSintax;

        // Sintax for Query tables and columns
        public static Regex QueryValidSintax => _QueryValidSintax;

        public static Regex IPNumberSintax => _IPNumberSintax;

        public static Regex TagListSintax => _TagListSintax;

        public static Regex TagListExternSintax => _TagListExternSintax;

        public static Regex TagPickerWithTagInIndexSintax => _TagPickerWithTagInIndexSintax;

        public static Regex QueryColumnPreffixValidSintax => _QueryColumnPrefixValidSintax;

        public static Regex QueryColumnSuffixValidSintax => _QueryColumnlSuffixValidSintax;

        public static Regex QueryVarNameValidSintax => _QueryVarNameSintax;

        public static Regex OnOffMessage => _OnOffSintax;

        public static Regex Caption => _CaptionSintax;

        public static Regex RbsPropertyNaame => _RbsPropertySintax;

        public static Regex ScriptTagRegex => _ScriptTagRegex;

        public static Regex ScriptTagAssignOperation => _ScriptTagAssignOperation;

        public static Regex ScriptTagGetKeyRegex => _ScriptTagGetKeyRegex;

        public static Regex VariableSintax => _VariableSintax;

        public static Regex MethodSintax => _MethodSintax;

        public static Regex VariableNameSintax => _VariableNameSintax;

        public static Regex StringConstantSintax => _StringConstantSintax;

        public static Regex MultilineStringConstantSintax => _MultilineStringConstantSintax;

        public static Regex WhiteSpacesConstantSintax => _WhiteSpacesConstantSintax;

        public static Regex CharConstantSintax => _CharConstantSintax;

        public static Regex BooleanStringSintax => _BooleanStringSintax;

        public static Regex NumericConstantSintax => _NumericConstantSintax;

        public static Regex NumericSintax => _NumericSintax;

        /// <summary>
        /// The pattern uses *, so an empty string also counts as numeric-only.
        /// </summary>
        public static Regex IsNumericOnly => _IsNumericOnlySintax;

        public static Regex ScriptTagSintax => _ScriptTagSintax;

        public static Regex TagExprSintax => _TagExprSintax;

        public static Regex CompleteRightSideSintax => _CompleteRightSideSintax;

        public static Regex RightSideSintax => _RightSideSintax;

        public static Regex IsStringSintax => _IsStringSintax;

        public static Regex TwilioPhoneNumber => _TwilioPhoneNumber;

        /// <summary>
        /// The runtime runs this once, before the first access to any static member of the class,
        /// so every caller shares the same Regex objects.
        /// </summary>
        static RegularExpressions()
        {
            // General Kernel regular expressions
            _OnOffSintax = new Regex(@"^(On|on|Off|off)$");

            // Accepts 1 to 100 characters, none of them a newline; an empty caption fails.
            _CaptionSintax = new Regex(@"^.{1,100}$");

            // Matches a single host label such as "plc-01"; dots are not allowed, and the first
            // character cannot be a hyphen.
            _IPSintaxName = new Regex(@"^[A-Za-z0-9][A-Za-z0-9-]*$");

            _IPNumberSintax = new Regex(@"^([1-9]|[1-9][0-9]|1[0-9][0-9]|2[0-4][0-9]|25[0-5])(\.([0-9]|[1-9][0-9]|1[0-9][0-9]|2[0-4][0-9]|25[0-5])){3}$");

            // Unanchored, so IsMatch finds "#name" anywhere inside a longer string.
            _ScreenTagSintax = new Regex(@"[#][_A-Za-z][_A-Za-z0-9]*");

            // Like TagListSintax but unanchored and with an optional leading '#', so it can locate
            // tag paths inside larger text.
            _ScreenTagListValidSintax = new Regex(@"#?[_A-Za-z]([_A-Za-z0-9]*(\[[0-9]+(,\s?[0-9]+){0,2}\])?)(\.[_A-Za-z]([_A-Za-z0-9]*(\[[0-9]+(,\s?[0-9]+){0,2}\])?))*");

            // Query sintax
            _QueryValidSintax = new Regex(@"^[A-Za-z0-9_][A-Za-z0-9-_]*$");

            // Accepts either a plain identifier or a lone "[" that opens a bracketed column name;
            // the suffix pattern below pairs it with "]".
            _QueryColumnPrefixValidSintax = new Regex(@"^(([A-Za-z0-9_][A-Za-z0-9-_]*)|\[)$");

            _QueryColumnlSuffixValidSintax = new Regex(@"^(([A-Za-z0-9_][A-Za-z0-9-_]*)|\])$");

            // A lone "?" is accepted as well as a plain identifier.
            _QueryVarNameSintax = new Regex(@"^(([A-Za-z0-9_][A-Za-z0-9-_]*)|\?)$");

            // Extern tag sintax
            _TagListSintax= new Regex(@"^[_A-Za-z]([_A-Za-z0-9]*(\[[0-9]+(,\s?[0-9]+){0,2}\])?)(\.[_A-Za-z]([_A-Za-z0-9]*(\[[0-9]+(,\s?[0-9]+){0,2}\])?))*$");
            // Same as TagListSintax but allows a leading '@', so "@Tank[1, 2].Level" matches.
            _TagListExternSintax= new Regex(@"^@?[_A-Za-z]([_A-Za-z0-9]*(\[[0-9]+(,\s?[0-9]+){0,2}\])?)(\.[_A-Za-z]([_A-Za-z0-9]*(\[[0-9]+(,\s?[0-9]+){0,2}\])?))*$");
            // Only the first segment's index may hold names or @names, for example "Pump[@Idx]";
            // later segments still need integer indexes.
            _TagPickerWithTagInIndexSintax= new Regex(@"^@?[_A-Za-z]([_A-Za-z0-9]*(\[@?[_A-Za-z0-9]+(,\s?@?[_A-Za-z0-9]+){0,2}\])?)(\.[_A-Za-z]([_A-Za-z0-9]*(\[[0-9]+(,\s?[0-9]+){0,2}\])?))*$");


            // Dot-separated identifiers, each of which may carry its own leading '@'.
            _RbsPropertySintax= new Regex(@"^@?[a-zA-Z_]\w*(\.@?[a-zA-Z_]\w*)*$");

            // ScripTag
            _ScriptTagRegex = new Regex(@"(ScriptTagValues\[[\w(\""\/\;\)\]]+)");
            _ScriptTagAssignOperation = new Regex(@"ScriptTagValues[^=\n]*((=)|(\+=)|(\-=)|(\*=)|(\=)|(%=)|(\+\+)|(\-\-))[^=\n]*;");
            // Stops at the first ')', so "GetKey(abc)" matches whole.
            _ScriptTagGetKeyRegex = new Regex(@"GetKey\([^\)]+\)");
            _VariableSintax = new Regex(@"([ +-=(]+)([\w.]+)");
            // Group 2 is the dotted method name and group 3 the text between the outermost
            // parentheses on the line.
            _MethodSintax = new Regex(@"([ +-=(]+)([\w.]+)\((.*)\)");
            _VariableNameSintax = new Regex(@"[\w.]+");
            _StringConstantSintax = new Regex(@"^(.*)$");
            // The whole input must be quoted; since '.' does not match '\n', a line break is only
            // accepted as an "\r\n" pair.
            _MultilineStringConstantSintax = new Regex(@"^\""(.|(\r\n))*\""$");
            _WhiteSpacesConstantSintax = new Regex(@"^[\s]+$");
            // Greedy, so the match runs from the first quote to the last on the line.
            _CharConstantSintax = new Regex(@"\'(.*)\'");
            _BooleanStringSintax = new Regex(@"\""true|false\""", RegexOptions.IgnoreCase);
            _NumericConstantSintax = new Regex(@"([\s+-=(]+)(\d+)([\s+-=;))]+)");
            // A whole integer with an optional leading minus; "-42" matches, "4.2" and "+4" do
            // not.
            _NumericSintax = new Regex(@"^[-]?\d+$");
            _IsNumericOnlySintax = new Regex(@"^[0-9]*$");
            // Group 1 is the tag reference without the '@': "@Tank.Level[2]" yields
            // "Tank.Level[2]".
            _ScriptTagSintax = new Regex(@"@([\w.\[\]\,]+)");
            _TagExprSintax = new Regex(@"( *@\w([\.\w]|[\.\w\[\]]|[^.( |;)])*($|; *$| *$))");
            // Group 1 captures the text after '=' up to the next ';', '|' or ')': in "x += a + b;"
            // it is " a + b".
            _CompleteRightSideSintax = new Regex(@"[+-]?=([^;|\)]+)[;|\)]");
            // Unlike the complete form, this stops at ',' or ';' and needs no closing character.
            _RightSideSintax = new Regex(@"[+-]?=([^,;]+)");
            // Group 1 holds the text between the first pair of double quotes.
            _IsStringSintax = new Regex(@"\""([^""]*)""");

            // Twilio Service
            _TwilioPhoneNumber = new Regex(@"^\+[1-9]\d{1,14}$");
        }
    }
}
