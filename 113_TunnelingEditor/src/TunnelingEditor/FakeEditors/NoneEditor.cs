/*
 * An editor built with null for both base constructor arguments that overrides only Name,
 * returning a localized StringTable entry.
 */
using ConfigSuite.Internationalization;
using Editors;

namespace TunnelingEditor.FakeEditors
{
    public class NoneEditor : AbstractEditor
    {
        public NoneEditor():base(null,null)
        {
        }

        public override string Name
        {
            get
            {
                return StringTable.NoneEditor_Name;
            }
        }
    }
}
