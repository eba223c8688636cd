using WPFHelpers.Dialogs;

namespace FunctionLibrary.Dialogs
{
    public class ImportClassViewModel : ClassViewModel
    {
        /// <summary>
        /// Starts empty so FunctionCode never returns null for the root namespace, whose
        /// constructor takes no code.
        /// </summary>
        private string _code = string.Empty;
        private bool _hasConflict = false;

        ///<summary>
        ///Constructor for root namespace only
        ///</summary>
        public ImportClassViewModel(string name, bool isClass, bool hasConflict) : base(name, isClass)
        {
            // The root namespace carries no code, so only the conflict flag is stored.
            _hasConflict = hasConflict;
        }

        ///<summary>
        ///A method/class constructor that allows for a code string
        ///</summary>
        public ImportClassViewModel(string name, bool isClass, ImportClassViewModel oParent, bool hasConflict, string code, string summary) : base(name, isClass, oParent, summary)
        {
            _code = code;
            _hasConflict = hasConflict;
        }

        ///<summary>
        ///A Using namespace directive constructor that allows for a code string
        ///</summary>
        public ImportClassViewModel(string name, string importDiretive, bool isClass, ImportClassViewModel oParent, bool hasConflict, string code, string summary) : base(name, importDiretive, isClass, oParent, summary)
        {
            _code = code;
            _hasConflict = hasConflict;
        }


        public string FunctionCode { get { return _code; } }

        public bool HasConflict { get { return _hasConflict; } }

        /// <summary>
        /// Returns a brush or color name string; conflicting entries render in red and all others
        /// in black, so callers binding this in XAML rely on these exact names.
        /// </summary>
        public string DisplayColor { get { if (_hasConflict) { return "Red"; } else { return "Black"; } } }
    }
}
