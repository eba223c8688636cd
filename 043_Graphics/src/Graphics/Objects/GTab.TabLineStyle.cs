using System;

namespace Graphics.Objects
{
   /// <summary>
   /// A graphics object providing a Tab view
   /// </summary>
	public partial class GTab : AbstractGObjectWithoutAction, ICloneable
	{
      #region public types

      /// <summary>Line style of a tab</summary>
      public enum TabLineStyle
      {
         /// <summary>
         /// Values are explicit so each style keeps its integer value even if members are
         /// reordered.
         /// </summary>
         Solid = 0,
         Dashed = 1,
         Dotted = 2,
      }

      #endregion

      #region private methods

      /// <summary>
      /// Stops listening to selection changes of the given tab control.
      /// </summary>
      private void UnhookSelectionChanged(TabControlSV tab)
		{
			// Removing a handler that is not attached does nothing, so calling this twice is
			// harmless.
			tab.SelectionChanged -= OnSelectionChanged;
		}

      #endregion
   }
}
