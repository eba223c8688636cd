/*
 * Reacts to property-change notifications from the objects the document listens to, choosing a
 * branch by sender and property name. Permission configs are applied between change notifications
 * and then mark the document dirty. Window size and location either update the open window or are
 * copied into the view element. Title, cache, script events and some object properties raise the
 * document's own notifications, while most other changes set IsDirty.
 */
using System;
using System.ComponentModel;
using System.Windows;

using Editors;
using Kernel.Tag;
using ConfigSuite.Security;

using Graphics.Objects;
using Graphics.Objects.ScriptObjects;


namespace Graphics
{
    public partial class GDocument : AbstractDocument, IGDocumentWrapper, IGraphicSecurity, IEventHandler
	{
		private void OnSubordinatePropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			bool 			l_bChanged 	= false;

			// Returning here skips every branch below, including the Validated reset at the end.
			if (e.PropertyName == "IsCommonPropertyEqual")
				return;

			if (sender == m_oCanCloseThisGraphicPermissions || sender == m_oCanEditDoActionPermissions || sender == m_oCanOpenThisGraphicPermissions) //laPermissionsChanged fa il dirty con BeginEdit perché ERRORE, lo fa solo con endEdit quindi devo settarlo io manualmente
			{
				// The sender's Type picks which permission field is updated; any other Type leaves
				// l_bChanged false, so nothing fires and IsDirty is untouched.
				switch(((LocalSecurityConfig)sender).Type)
				{
					case EPermissionType.OpenGraphics:
						// The result of the call with false decides whether SetChanging and
						// SetChanged fire; they bracket the later call with true, and the other
						// two cases follow the same pattern.
						l_bChanged = m_oCanOpenThisGraphicPermissions.setPermissions(((LocalSecurityConfig)sender).NotDefaultPermissions, false);
						if (l_bChanged)
							SetChanging("DCanOpenThisGraphic");
						m_oCanOpenThisGraphicPermissions.setPermissions(((LocalSecurityConfig)sender).NotDefaultPermissions, true);
						if (l_bChanged)
							SetChanged("CanOpenThisGraphic");
						break;
					case EPermissionType.CloseGraphics:
						l_bChanged = m_oCanCloseThisGraphicPermissions.setPermissions(((LocalSecurityConfig)sender).NotDefaultPermissions, false);
						if (l_bChanged)
							SetChanging("DCanCloseThisGraphic");
						m_oCanCloseThisGraphicPermissions.setPermissions(((LocalSecurityConfig)sender).NotDefaultPermissions, true);
						if (l_bChanged)
							SetChanged("CanCloseThisGraphic");
						break;
					case EPermissionType.CanEditDoAction:
						l_bChanged = m_oCanEditDoActionPermissions.setPermissions(((LocalSecurityConfig)sender).NotDefaultPermissions, false);
						if (l_bChanged)
							SetChanging("DCanEditDoAction");
						m_oCanEditDoActionPermissions.setPermissions(((LocalSecurityConfig)sender).NotDefaultPermissions, true);
						if (l_bChanged)
							SetChanged("CanEditDoAction");
						break;
					default: break;
				}

				if (l_bChanged)
					IsDirty = true;
			}
			else if(sender == WindowSize)
			{
				// While IsSubscribed the live window is resized; otherwise the value and its tag
				// expression go into viewElement.
				if (IsSubscribed)
				{
					if(e.PropertyName == "Height")
					{
						// A GRuntimeView receives the whole WindowSize through UpdateSize, while
						// any other window gets only the changed dimension.
						if (Window is GRuntimeView gRuntimeView)
							gRuntimeView.UpdateSize(WindowSize);
						else
							Window.Height = WindowSize._Height;
					}
					else if(e.PropertyName == "Width")
					{
						if (Window is GRuntimeView gRuntimeView)
							gRuntimeView.UpdateSize(WindowSize);
						else
							Window.Width = WindowSize._Width;
					}
				}
				else
				{
					if(e.PropertyName == "Height")
					{
						viewElement.Size._HeightTag.Expression = WindowSize._HeightTag.Expression;
						viewElement.Size._Height = WindowSize._Height;
					}
					else if(e.PropertyName == "Width")
					{
						viewElement.Size._WidthTag.Expression = WindowSize._WidthTag.Expression;
						viewElement.Size._Width = WindowSize._Width;
					}
					// Raised after any WindowSize notification while not subscribed, even when
					// neither Height nor Width was copied.
					WindowResizeEvent?.Invoke();
				}
			}
			else if(sender == WindowLocation)
			{
				// Same split as for size, but no event is raised for location.
				if (IsSubscribed)
				{
					if(e.PropertyName == "Left")
					{
						Window.Left = WindowLocation._Left;
					}
					else if(e.PropertyName == "Top")
					{
						Window.Top = WindowLocation._Top;
					}
				}
				else
				{
					if(e.PropertyName == "Left")
					{
						viewElement.Location._LeftTag.Expression = WindowLocation._LeftTag.Expression;
						viewElement.Location._Left = WindowLocation._Left;
					}
					else if(e.PropertyName == "Top")
					{
						viewElement.Location._TopTag.Expression = WindowLocation._TopTag.Expression;
						viewElement.Location._Top = WindowLocation._Top;
					}
				}
			}
			else if (sender == Cache)
			{
				SetChanged("Cache");
			}
			else if(sender == Title)
			{
				if(e.PropertyName != "Expression")
				{
					SetChanged("Title");
				}
				else
				{
					Title.Expression = Title.Expression;
					// The runtime view's title follows the expression only while subscribed.
					if (IsSubscribed && Window is GRuntimeView)
						((GRuntimeView)Window).Title = Title.Expression;
					SetChanged("Title");
				}
			}
			else if (e.PropertyName == "OnOpen" || e.PropertyName == "OnWhile" || e.PropertyName == "OnClose")
			{
				// Script event names are passed on unchanged for any sender not matched above.
				SetChanged(e.PropertyName);
			}
			else if(sender is AbstractGObject && e.PropertyName == "Top")
			{
				SetChanged("Top");
			}
			else if(sender is AbstractGObject && e.PropertyName == "Left")
			{
				SetChanged("Left");
			}
			else if(sender is AbstractGObject && e.PropertyName == "Tooltip")
			{
				SetChanged("Tooltip");
			}
			else if (e.PropertyName != "ZIndex" && e.PropertyName != "ScriptVisibility")
			{
				// Any remaining change except ZIndex and ScriptVisibility counts as an edit.
				IsDirty = true;
			}

			// Runs after whichever branch was taken, so any graphic-object sender is marked for
			// validation again.
			if (sender is IGraphicObject)
				((IGraphicObject)sender).Validated = false;
		}
    }
}
