/*
 * View factory that cannot create views: both Create and ViewType throw NotSupportedException.
 */
using System;

namespace TunnelingEditor.ViewFactories {
	internal class TunnelingViewFactory : Editors.IViewFactory {
		public Editors.IView Create( ref Editors.IDocument m ) {
			throw new NotSupportedException();
		}

		public Type ViewType => throw new NotSupportedException();
	}
}
