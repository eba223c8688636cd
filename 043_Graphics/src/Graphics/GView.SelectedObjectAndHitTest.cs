/*
 * Selects a single graphic object in the view and finds which top-canvas element lies under a
 * point. SetSelectedObject resets the selection list and common properties, wires rename and
 * property-change handlers, marks the object's component as selected or shows its decorator's
 * adorner, and hides helper rectangles. It then tells the script view about the selection, with
 * ScriptView.CanFireSelectionChanged acting as a shared re-entry flag. HitTest and
 * GraphicObjectFromFrameworkElement map canvas children back to document items.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Shapes;
using Graphics.Objects;
using System.ComponentModel;
using Graphics.Dialogs;
using Kernel;

namespace Graphics
{
    public partial class GView
    {
		/// <summary>
		/// Operazioni da effettuare quando viene selezionato un oggetto Grafico.
		/// </summary>
		/// <param name="oGraphicObject">L'oggetto selezionato</param>
		public void SetSelectedObject(IGraphicObject oGraphicObject)
		{
			try
			{
                // Leaves the selection untouched while the combo drop-down is open, unless the
                // selection came from the combo view itself.
                if (!isSelectionComboView && oComboView.IsDropDownOpen && this.ScriptView.CanChangeSelectedLogics)
                    return;
                if (!ScriptView.CanFireSelectionChanged)
                    return;

                m_oSelectedObjects.Clear();
				m_oCommonProperties.Clear();
				HideMarkers();

				if (oGraphicObject != null)
				{
					AbstractGObject oAbstractGObject = oGraphicObject as AbstractGObject;
					if (oAbstractGObject != null)
						oAbstractGObject.RegisterRenameScriptViewGraphicObjectItem(obj_RenameScriptViewGraphicObjectItem);

					m_oSelectedObjects.Add(oGraphicObject);
					if (m_oSelectedObjects.Count > 1)
						m_oCommonProperties.SelectedItems.Add(oGraphicObject);

					m_oCommonProperties.RegisterBeginPropertiesChanged(GViewSelectedItems_BeginPropertiesChangedEvent);
					m_oCommonProperties.RegisterEndPropertiesChanged(GViewSelectedItems_EndPropertiesChangedEvent);
					FrameworkElement component = oGraphicObject.Component;
					// A null or already-selected component falls through to the decorator, whose
					// adorner is shown instead.
					if (component != null && !Selector.GetIsSelected(component))
						Selector.SetIsSelected(component, true);
					else if (oGraphicObject.GetDecorator() != null)
						oGraphicObject.GetDecorator().ShowAdorner();

					if (this.ObjectMouseDown != null)
						this.ObjectMouseDown(oGraphicObject, null);

					// Rectangles that belong to no document item are hidden, except the ones named
					// SelectionRectangle and RectangleBounding.
					foreach (UIElement oUIElement in topCanvas.Children)
					{
						if (GraphicObjectFromFrameworkElement(oUIElement as FrameworkElement) == null)
						{
							Rectangle oRectangle = oUIElement as Rectangle;
							if (oRectangle != null && oRectangle.Name != "SelectionRectangle" && oRectangle.Name != "RectangleBounding")
								oUIElement.Visibility = Visibility.Hidden;
						}
					}

					if (oAbstractGObject != null)
						oAbstractGObject.StartSecurity();
				}

				// A null argument leaves the list empty, so the view itself is reported as the
				// selected object.
				if (m_oSelectedObjects.Count == 0)
				{
					if (this.ScriptView.CanChangeSelectedLogics)
					{
						// The flag is restored right after the call so later selections are
						// handled again.
						ScriptView.CanFireSelectionChanged = false;
						GView_OnSelectedGraphicObject(this, true);
						ScriptView.CanFireSelectionChanged = true;
					}
				}
				else if (m_oSelectedObjects.Count == 1 && this.ScriptView.CanChangeSelectedLogics)
				{
					ScriptView.CanFireSelectionChanged = false;
					GView_OnSelectedGraphicObject(m_oSelectedObjects[0], ChangeFocusToCombobox);
					ScriptView.CanFireSelectionChanged = true;
				}
			}
			catch { }
        }
		
        /// <summary>
        /// Raised by a renamed object: the new name text goes to the selected item, and a
        /// GNetControl also refreshes its changed state.
        /// </summary>
        void obj_RenameScriptViewGraphicObjectItem(object sender, EventArgs e)
        {
            SelectedGraphicItemRename(((AbstractGObject)sender).Name.Text);
            if (sender is GNetControl)
            {
                ((GNetControl)sender).RefreshHasChanged();
            }
        }

        /// <summary>
        /// Linear search by reference over the document items; returns null when no item's
        /// Component is this element.
        /// </summary>
        private IGraphicObject GraphicObjectFromFrameworkElement(FrameworkElement frameworkElement)
        {
            foreach (IGraphicObject graphicObject in _document.Items)
            {
                if (frameworkElement == graphicObject.Component)
                    return graphicObject;
            }
            return null;
        }

        /// <summary>
        /// Checks every canvas child in order, so a later match replaces an earlier one and the
        /// last match wins. The grid is skipped. A moused-over element counts regardless of the
        /// point. Wrapper and chart elements count when the point is inside them, charts only while
        /// no object is being created.
        /// </summary>
        private FrameworkElement HitTest(Point hitpoint)
        {
            FrameworkElement frameworkElement = null;
            FrameworkElement hitElement = null;
            foreach (UIElement uiElement in topCanvas.Children)
            {
                frameworkElement = uiElement as FrameworkElement;
                if (uiElement == null)
                    continue;
                if (uiElement.Equals(grid))
                    continue;

                if (frameworkElement.IsMouseOver)
                    hitElement = frameworkElement;

                if (frameworkElement is Graphics.Dialogs.NetControlWrapper
                    || (frameworkElement is ContentControl && (frameworkElement as ContentControl).Content is Graphics.Dialogs.NetControlWrapper))
                {
                    if (inArea(frameworkElement, hitpoint))
                    {
                        hitElement = frameworkElement;
                        // Skips the chart test, which cannot apply to a wrapper.
                        continue;
                    }
                }

                if (frameworkElement is System.Windows.Controls.DataVisualization.Charting.Chart
                    || (frameworkElement is ContentControl && (frameworkElement as ContentControl).Content is System.Windows.Controls.DataVisualization.Charting.Chart))
                {
                    if (inArea(frameworkElement, hitpoint) && !m_oGOCreateTool.IsCreatingAnObject())
                        hitElement = frameworkElement;
                }
            }
            return hitElement;
        }
    }
}
