/*
 * Editor that passes null to its base constructor and supplies only a localized name. Its
 * extension and document directory are empty strings, and its icon URI is null.
 */
using ConfigSuite.Internationalization;
using Editors;
using System;

namespace TunnelingEditor.FakeEditors {
	public class AllEditor : AbstractEditor {
		public AllEditor() : base( null, null ) {
		}

		public override string Name {
			get {
				return StringTable.AllEditor_Name;
			}
		}

		public override string Extention {
			get {
				return "";
			}
		}

		public override string DocDirectory {
			get {
				return "";
			}
		}

		public override Uri DocumentIconUri {
			get {
				return null;
			}
		}
	}
}
