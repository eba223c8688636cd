/*
 * Updates the view's selection when a graphic object is picked. With only Ctrl or only Shift held,
 * an unselected object joins the current selection; otherwise existing markers are cleared and it
 * becomes the selected object. In both cases the mouse position and the object's selection index
 * are stored.
 */
using Graphics.Objects;
using System.Windows;
using System.Windows.Controls;
using Graphics.Controls;
using System.Windows.Input;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System;
using Editors;

namespace Graphics
{	
	public partial class GView : Grid, IView, ISelectable
	{
		#region Private Selection Routines
		
		private void MakeSelection(IGraphicObject oGraphicObject)
		{
			if (oGraphicObject != null)
			{
				// An already-selected object leaves the selection as it is, so picking one of
				// several selected objects keeps them all.
				if (m_oSelectedObjects.IndexOf(oGraphicObject) < 0)
				{
					// Equality means Ctrl+Shift together falls to the replace branch.
					if ((Keyboard.Modifiers == ModifierKeys.Control) || 
					    (Keyboard.Modifiers == ModifierKeys.Shift))
					{
						AddObjectToSelection(oGraphicObject, false);
						m_oSelectedOnMouseDown = oGraphicObject;
					}
					else
					{
						HideMarkers();
						SetSelectedObject(oGraphicObject);
						oGraphicObject.SetStrokeMarker(Brushes.Black);
					}
				}
				mouseOffset = Mouse.GetPosition(offsetPanel);
				mouseRelativeTo = m_oSelectedObjects.IndexOf(oGraphicObject);
			}
		}

		private void HideMarkers()
		{
			foreach (object oGraphicObject in topCanvas.Children)
				if ((oGraphicObject as Control) != null)
					if (Selector.GetIsSelected((oGraphicObject as Control)))
						Selector.SetIsSelected((oGraphicObject as Control), false);
			
			// Groupings hide their own markers, so each one is told separately.
			foreach(object oGraphicObject in m_oGraphicsArray)
				if (oGraphicObject is Graphics.Objects.GGrouping)
					((Graphics.Objects.GGrouping)oGraphicObject).HideMarkers();
		}

		#endregion
		
	}
}
