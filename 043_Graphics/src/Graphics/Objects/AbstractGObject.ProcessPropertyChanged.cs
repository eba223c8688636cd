/*
 * Keeps the object's WPF element (_component, plus _contentControlComponent where present) in step
 * with its property objects when they raise change notifications, then re-raises the change
 * through SetChanged under a name such as "Size", "Location" or "IsEnabled". The handler runs in
 * two stages. The first stage matches on the property name alone (Width, Height, SizeTag,
 * LocationTag). The second matches on which property object sent the notification. A Width or
 * Height notification from size therefore passes through both stages.
 */
using ConfigSuite;
using ConfigSuite.Security;
using Editors;
using Graphics.Objects;
using Graphics.Objects.Properties;
using Kernel;
using Kernel.Helpers;
using Kernel.Logic;
using Memento;
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Text.Json.Serialization;
using System.Windows;
using System.Windows.Controls;

namespace Graphics.Objects
{
	public abstract partial class AbstractGObject : AbstractPropertyContainer, IGraphicObject, ISelectable, ICloneable, IPropertyContainer, INotifyPropertyChanged, INotifyPropertyChanging, IHelpIndex, IDisposable, Kernel.Tag.IReferencedObject, IObjectSecurity, IPropertyGridHelper, IRuntimeLoggerHelp, IPropertyGridActions, ICommomProperties, IPGUserObject
	{
		protected virtual void ProcessPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// These notification names are ignored. Nothing is done at all until _component
			// exists.
			if (e.PropertyName == "IsCommonPropertyEqual") return;
			if (e.PropertyName == "Error") return;
			if (_component == null) return;

			string propertyName = e.PropertyName;
			// This branch checks only the property name, whatever the sender. A Width change from
			// size sets the component width here and again in the size branch below, and raises
			// "Size" twice.
			if (propertyName == "Width")
			{
				// A GTrend narrower than 145 is widened to 145, and the handler returns at once.
				// For example, a width of 120 leaves the component untouched for this
				// notification, and the sender dispatch is skipped.
				if (this is GTrend && size._Width < 145)
				{
					Size._Width = 145;
					return;
				}

				_component.Width = size._Width;
				if (_contentControlComponent != null)
					_contentControlComponent.Width = size._Width;

				SetChanged("Size");
			}
			else if (propertyName == "Height")
			{
				_component.Height = size._Height;
				if (_contentControlComponent != null)
					_contentControlComponent.Height = size._Height;

				SetChanged("Size");
			}
			else if (propertyName == "SizeTag")
				SetChanged("Size");
			else if (propertyName == "LocationTag")
				SetChanged("Location");

			if (sender == isEnabled)
			{
				// Without edit/do-action permission the enabled state is not applied, and no
				// "IsEnabled" change is raised.
				if (!Kernel.Security.PermissionHandler.CanEditDoAction(this))
					return;

				// An object that is not subscribed is always enabled. Only a subscribed object
				// follows the expression's boolean value.
				_component.IsEnabled = !base.IsSubscribed || isEnabled.ExpressionBool;

				Grid grid = _component as Grid;
				// For a Grid, the first child mirrors the enabled state. A second child is shown
				// when the object is disabled. It is collapsed when the object is enabled, or
				// always for a GComboBox, but only if it is a Label and the first child is not a
				// TextBlock.
				if (grid != null && grid.Children.Count > 0 && grid.Children[0] is FrameworkElement)
				{
					grid.Children[0].IsEnabled = _component.IsEnabled;

					if (grid.Children.Count > 1)
					{
						if (isEnabled.ExpressionBool || this is GComboBox)
						{
							if (!(grid.Children[0] is TextBlock) && grid.Children[1] is Label)
								grid.Children[1].Visibility = Visibility.Collapsed;
						}
						else
							grid.Children[1].Visibility = Visibility.Visible;
					}
				}
				SetChanged("IsEnabled");
			}
			else if (sender == isVisible)
			{
				// The computed visibility applies only when subscribed. Otherwise the element
				// stays visible.
				if (base.IsSubscribed)
					_component.Visibility = VisibilityValue;
				else
					_component.Visibility = Visibility.Visible;

				SetChanged("IsVisible");
			}
			else if (sender == size)
			{
				// When the height tag holds no tag expression and no undo/redo is in progress, the
				// tag text is rewritten as a whole number. For example, 120.6 becomes "121".
				if (e.PropertyName == "Height")
				{
					// on doit forcer le change de HeightTag si changement de Height par animatedtag.start
					// le followshape était ainsi mal positionné lors de l'exécution
					if (size._HeightTag.LogicalExpr != null && size._HeightTag.LogicalExpr.HasTagExpression)
						size.Height.Value = ((GSize)sender).Height.Value;
					else if (!size.InUndoRedo)
						size._HeightTag.Expression = size._Height.ToString("F0");

					_component.Height = size._Height;
					SetChanged("Height");
				}
				else if (e.PropertyName == "Width")
				{
					if (size._WidthTag.LogicalExpr != null && size._WidthTag.LogicalExpr.HasTagExpression)
						size.Width.Value = ((GSize)sender).Width.Value;
					else if (!size.InUndoRedo)
						size._WidthTag.Expression = size._Width.ToString("F0");

					_component.Width = size._Width;
					SetChanged("Width");
				}

				// Markers are repositioned after any size notification, even one that is neither
				// Height nor Width.
				MoveMarkers(0d, 0d);
				SetChanged("Size");
			}
			else if (sender == location)
			{
				// The tag is rewritten only when its text differs from the rounded value. This
				// avoids a needless assignment.
				if (e.PropertyName == "Left")
				{
					// obligé pour que l'affichage se fasse correctement (flowdocument)
					if (location._LeftTag.LogicalExpr != null && location._LeftTag.LogicalExpr.HasTagExpression)
						location.Left.Value = ((GLocation)sender).Left.Value;
					else if (!location._LeftTag.InUndoRedo && location._LeftTag.Expression != location._Left.ToString("F0"))
						location._LeftTag.Expression = location._Left.ToString("F0");

					System.Windows.Controls.Canvas.SetLeft(this._component, location._Left);
					SetChanged("Left");
				}
				// This is a separate if rather than an else-if, so Left and Top are tested
				// independently.
				if (e.PropertyName == "Top")
				{
					// obligé pour que l'affichage se fasse correctement (flowdocument)
					if (location._TopTag.LogicalExpr != null && location._TopTag.LogicalExpr.HasTagExpression)
						location.Top.Value = ((GLocation)sender).Top.Value;
					else if (!location._TopTag.InUndoRedo && location._TopTag.Expression != location._Top.ToString("F0"))
						location._TopTag.Expression = location._Top.ToString("F0");

					System.Windows.Controls.Canvas.SetTop(this._component, location._Top);
					SetChanged("Top");
				}

				MoveMarkers(0d, 0d);
				SetChanged("Location");

				// Rotation-centre readjustment happens only at runtime.
				if (!ConfigSuite.RuntimeConfiguration.Program.IsRuntime)
					return;

				if (this is AbstractGObjectWithActionRotatable && ((AbstractGObjectWithActionRotatable)this).GAngle.RelativeTo.SelectedIndex == 1)
				{
					double x = 0, y = 0;
					// Short-circuit evaluation parses the Top tag only if the Left tag parsed. If
					// either fails, nothing is readjusted.
					bool isDouble = double.TryParse(Location.DisplayLeftTag.Expression, out x) && double.TryParse(Location.DisplayTopTag.Expression, out y);
					if (!isDouble)
						return;

					// The argument order decides which pair counts as the new position. If Left
					// really moved (OldLeft differs), the current Left/Top come first. Otherwise
					// the parsed display values come first.
					if (Location.DisplayLeftTag.Expression != Location._Left.ToString())
					{
						if (Location.OldLeft != Location._Left)
							((AbstractGObjectWithActionRotatable)this).ReajustLeftTopRuntimeCenterMarker(Location._Left, Location._Top, x, y);
						else
							((AbstractGObjectWithActionRotatable)this).ReajustLeftTopRuntimeCenterMarker(x, y, Location._Left, Location._Top);
					}
					else if (Location.DisplayTopTag.Expression != Location._Top.ToString())
					{
						// This mirrors the Left case with the comparison inverted. An unchanged
						// Top puts the parsed values first.
						if (Location.OldTop == Location._Top)
							((AbstractGObjectWithActionRotatable)this).ReajustLeftTopRuntimeCenterMarker(x, y, Location._Left, Location._Top);
						else
							((AbstractGObjectWithActionRotatable)this).ReajustLeftTopRuntimeCenterMarker(Location._Left, Location._Top, x, y);
					}
				}
			}
			else if (sender == draggable)
				SetChanged("Draggable");
			else if (sender == name)
			{
				SetChanged("Name");
				// Listeners that show the object's name are told it was renamed.
				renameViewItemHandler?.Invoke(this, new EventArgs());
			}
			else if (sender == tooltipExpression)
			{
				if (base.IsSubscribed)
				{
					// The tooltip text goes through the language lookup only when the expression
					// is flagged as language text and languages are enabled.
					string h = tooltipExpression.IsLanguage && LanguageHelper.IsLanguageEnabled ? LanguageHelper.GetLanguageValue(tooltipExpression.Expression) : tooltipExpression.Expression;

					// For Line, Polyline and Polygon contents, the tooltip is placed on the inner
					// shape rather than on the outer component.
					if (_contentControlComponent is System.Windows.Shapes.Line || _contentControlComponent is System.Windows.Shapes.Polyline || _contentControlComponent is System.Windows.Shapes.Polygon)
						_contentControlComponent.ToolTip = h;
					else
						_component.ToolTip = h;
				}

				SetChanged("Tooltip");
			}
			else if (sender is GHotKeys)
			{
				// Changes to the displayed key text alone do not count as a hot-key change.
				if (e.PropertyName != "DisplayHKKey")
					SetChanged("HotKey");
			}
			else if (sender == m_oCanEditDoActionPermissions)
			{
				// A notification carrying a different permission type is ignored.
				// "CanEditDoAction" is raised only when setPermissions reports a change.
				if (((GLocalSecurityConfig)sender).Type != EPermissionType.CanEditDoAction)
					return;

				if (m_oCanEditDoActionPermissions.setPermissions(((GLocalSecurityConfig)sender).NotDefaultPermissions, true))
					SetChanged("CanEditDoAction");
			}
			else if (sender == m_oCanEsignPermissions)
			{
				// This works the same way as the edit/do-action case, for e-sign permissions.
				if (((GLocalSecurityConfig)sender).Type != EPermissionType.CanEsign)
					return;

				if (m_oCanEsignPermissions.setPermissions(((GLocalSecurityConfig)sender).NotDefaultPermissions, true))
					SetChanged("CanEsign");
			}
		}

	}
}
