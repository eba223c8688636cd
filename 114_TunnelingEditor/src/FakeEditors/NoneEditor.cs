/*
 * Editor that passes null to its base constructor and supplies only a localized name.
 */
using ConfigSuite.Internationalization;
using Editors;
using System;

namespace TunnelingEditor.FakeEditors {
	public class NoneEditor : AbstractEditor {
		public NoneEditor() : base( null, null ) {
		}

		public override string Name {
			get {
				return StringTable.NoneEditor_Name;
			}
		}

		/// <summary>
		/// Reading the extension, document directory or icon URI throws NotSupportedException, so
		/// callers may rely only on Name.
		/// </summary>
		public override string Extention {
			get {
				throw new NotSupportedException();
			}
		}

		public override string DocDirectory {
			get {
				throw new NotSupportedException();
			}
		}

		public override Uri DocumentIconUri {
			get {
				throw new NotSupportedException();
			}
		}
	}
}
