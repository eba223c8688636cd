using System.Collections.Generic;
using System.ComponentModel;
using ConfigSuite.Internationalization;
using Kernel.Engine;
using WPFHelpers.Compilers;

namespace Graphics.Objects
{
    public abstract partial class AbstractGObject
    {
        private List<string> m_ExpandedPropertiesCategories;

        /// <summary>
        /// The engine the object was subscribed with (null before Subscribe).
        /// </summary>
        [Browsable(false)]
        public IEngine Engine => _engine;

        /// <summary>
        /// The C# functions of this object that need JavaScript versions when the screen is saved
        /// as HTML. A plain object has none; objects with logic (selection changed, ...) add theirs
        /// to this list in their overrides.
        /// </summary>
        [Browsable(false)]
        public virtual IList<CsToJsObject> CsToJsObjectsList => new List<CsToJsObject>();

        /// <summary>
        /// The JavaScript name of one of the object's functions: the same name its document gives
        /// it, so that the document finds the code by that name.
        /// </summary>
        public virtual string GenerateCsToJsFunctionName(string sFunctionName)
        {
            return ParentDocument != null ? ParentDocument.GenerateCsToJsFunctionName(sFunctionName) : sFunctionName;
        }

        /// <summary>
        /// The property grid categories opened when the object is edited: Info by default.
        /// </summary>
        [Browsable(false)]
        public List<string> ExpandedPropertiesCategories
        {
            get
            {
                if (m_ExpandedPropertiesCategories == null)
                {
                    m_ExpandedPropertiesCategories = new List<string> { StringTable.Category_Info };
                }
                return m_ExpandedPropertiesCategories;
            }
        }
    }
}
