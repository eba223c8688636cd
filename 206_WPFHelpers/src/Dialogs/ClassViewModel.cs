using System.Collections.Generic;
using System.Collections.ObjectModel;
using WPFHelpers.ViewModels;

namespace WPFHelpers.Dialogs
{
    /// <summary>
    /// ViewModel for classes and their children
    /// </summary>
    public class ClassViewModel : ViewModelBase
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="name">name of the class</param>
        /// <param name="isClass">class or function</param>
        public ClassViewModel(string name, bool isClass)
        {
            // These defaults are overwritten just below; they keep every field non-null apart from
            // _parent and _summary, which this constructor leaves null.
            _name = "";
            _importDiretive = "";
            _isClass = true;
            _children = new ObservableCollection<ClassViewModel>();
            _methodNames = new List<string>();

            _name = name;
            _isClass = isClass;
        }

        /// <summary>
        /// Constructor with parent function
        /// </summary>
        /// <param name="name">name of the class</param>
        /// <param name="isClass">type of class (class or function)</param>
        /// <param name="oParent">parent of this class</param>
        /// <param name="oSummary">comment summary</param>
        public ClassViewModel(string name, bool isClass, ClassViewModel oParent, string oSummary)
        {
            _name = "";
            _importDiretive = "";
            _isClass = true;
            _children = new ObservableCollection<ClassViewModel>();
            _methodNames = new List<string>();

            _name = name;
            _isClass = isClass;
            _parent = oParent;
            _summary = oSummary;
        }

        /// <summary>
        /// Constructor with parent class
        /// </summary>
        /// <param name="name">class name</param>
        /// <param name="importDiretive">using directive</param>
        /// <param name="isClass">class or function</param>
        /// <param name="oParent">parent class</param>
        /// <param name="oSummary">xml comment summary</param>
        public ClassViewModel(string name, string importDiretive, bool isClass, ClassViewModel oParent, string oSummary)
        {
            _name = "";
            _importDiretive = "";
            _isClass = true;
            _children = new ObservableCollection<ClassViewModel>();
            _methodNames = new List<string>();

            _name = name;
            _importDiretive = importDiretive;
            // IsImported is fixed here from the directive passed in; the other constructors leave
            // it false. Setting ImportDiretive later never changes IsImported, DisplayName or
            // ItemTooltip's imported branch.
            _isImported = !string.IsNullOrEmpty(_importDiretive);
            _isClass = isClass;
            _parent = oParent;
            _summary = oSummary;
        }

        /// <summary>
        /// class name
        /// </summary>
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                // Name has no change notification, so a bound DisplayName or ItemTooltip is not
                // refreshed when Name is set after binding.
                _name = value;
            }
        }

        /// <summary>
        /// using directive
        /// </summary>
        public string ImportDiretive
        {
            get
            {
                return _importDiretive;
            }
            set
            {
                // Changes here only affect the second line of ItemTooltip, and only for a node
                // that was built as imported.
                _importDiretive = value;
            }
        }

        /// <summary>
        /// imported or not
        /// </summary>
        public bool IsImported
        {
            get
            {
                return _isImported;
            }
        }

        /// <summary>
        /// class or function
        /// </summary>
        public bool IsClass
        {
            get
            {
                return _isClass;
            }
        }

        /// <summary>
        /// parent class
        /// </summary>
        public ClassViewModel Parent
        {
            get
            {
                return _parent;
            }
        }

        /// <summary>
        /// code document summary
        /// </summary>
        public string Summary
        {
            get
            {
                return _summary;
            }
            set
            {
                _summary = value;
            }
        }

        /// <summary>
        /// collection of children members within class
        /// </summary>
        public ObservableCollection<ClassViewModel> Children
        {
            get
            {
                // Every constructor fills _children, so this only matters if the field were
                // cleared elsewhere; the getter then hands back a new empty collection.
                if (_children == null)
                {
                    _children = new ObservableCollection<ClassViewModel>();
                }
                return _children;
            }
        }

        /// <summary>
        /// comparison for containment checks
        /// </summary>
        /// <param name="obj">comparison item</param>
        /// <returns>true if match exists</returns>
        public override bool Equals(object obj)
        {
            if (obj == null || GetType() != obj.GetType())
            {
                return false;
            }
            // Names are compared with string.Equals, so the match is ordinal and case-sensitive;
            // an exact subclass of ClassViewModel never equals a base instance because GetType
            // must match first. A null Name on this node throws here.
            return Name.Equals(((ClassViewModel)obj).Name);
        }

        /// <summary>
        /// override for warning suppression
        /// </summary>
        /// <returns>base hash code</returns>
        public override int GetHashCode()
        {
            // Hash codes stay per-instance while Equals compares by name, so two nodes with the
            // same name can hash differently. Contains and IndexOf on the Children collection use
            // Equals and still match by name, but a HashSet or Dictionary key will treat such
            // nodes as distinct.
            return base.GetHashCode();
        }

        /// <summary>
        /// string representation of the item
        /// </summary>
        /// <returns>name followed by a marker</returns>
        public override string ToString()
        {
            // The marker makes a ToString fallback easy to spot when a binding shows the object
            // itself instead of DisplayName.
            return Name + " (ToString)";
        }

        /// <summary>
        /// class or function name (friendly)
        /// </summary>
        public string DisplayName
        {
            get
            {
                // The class flag wins over the import flag, so an imported class still shows
                // "(Class)". For example, a function "Load" with a directive shows "Load (Function
                // - Imported)".
                if (_isClass)
                {
                    return string.Format("{0} {1}", Name, "(Class)");
                }
                else
                {
                    if (_isImported)
                    {
                        return string.Format("{0} {1}", Name, "(Function - Imported)");
                    }
                    else
                    {
                        return string.Format("{0} {1}", Name, "(Function)"); 
                    }
                }
            }
        }

        /// <summary>
        /// summary of item (designed for tooltip usage)
        /// </summary>
        public string ItemTooltip
        {
            get
            {
                if (_isClass)
                {
                    return string.Format("Class: {0}", Name);
                }
                else
                {
                    if (_isImported)
                    {
                        // The directive goes on a second line via CRLF, for example "Imported
                        // Function: Load" followed by the directive text.
                        return string.Format("Imported Function: {0}\r\n{1}", Name, ImportDiretive);
                    }
                    else
                    {
                        return string.Format("Function: {0}", Name);
                    }                    
                }
            }
        }

        private string _name;
        private string _importDiretive;
        private bool _isImported;
        private bool _isClass;
        private string _summary;
        private ClassViewModel _parent;
        private ObservableCollection<ClassViewModel> _children;
        private List<string> _methodNames;
    }
}
