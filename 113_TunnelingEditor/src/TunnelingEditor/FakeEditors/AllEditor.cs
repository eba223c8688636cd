/*
 * An editor whose only distinct value is a localized name from StringTable; it passes null for
 * both base constructor arguments and supplies no icon, file extension or document directory.
 */
using System;
using System.Windows.Media.Imaging;

using ConfigSuite.Internationalization;
using Editors;

namespace TunnelingEditor.FakeEditors
{
    public class AllEditor : AbstractEditor
    {
        public AllEditor()
            : base(null, null)
        {
        }

        public override object DocumentIcon
        {
            get
            {
                return null;
            }
        }

        public override string Name
        {
            get
            {
                return StringTable.AllEditor_Name;
            }
        }

        /// <summary>
        /// Extension and document directory return empty strings rather than null, while both icon
        /// members return null.
        /// </summary>
        public override string Extention
        {
            get 
            {
                return "";
            }
        }

        public override string DocDirectory
        {
            get
            {
                return "";
            }
        }

        public override Uri DocumentIconUri
        {
            get
            {
                return null;
            }
        }
    }
}
