/*
 * Builds the runtime WPF control for a graphic object and hooks its property holders to change
 * handlers. LoadComponentDataEx loads the container and sets the name, tooltip, enabled and
 * visible state on _component. For objects that are not subscribed, it wraps the control in a
 * sized Canvas. It then calls SetNotificationChange, which attaches the changed handlers, and
 * attaches the changing handlers and tooltip acceptance only outside subscribed or runtime mode.
 * RetrieveLogic creates GLogic instances on demand, binds them to this object and attaches the
 * same change handlers.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Threading;
using System.Windows;
using System.Windows.Controls;

namespace Graphics.Objects
{
	public abstract partial class AbstractGObject : Editors.AbstractPropertyContainer, IGraphicObject
	{
		#region Methods
		protected virtual void LoadComponentDataEx(int numberOfMarkers)
		{
			// On the thread named "SaveHTMLThread" this returns before any work, so neither the
			// component nor the event subscriptions are touched there.
			if (Thread.CurrentThread.Name == "SaveHTMLThread")
				return;

			LoadContainer();

			if (_component != null)
			{
				ToolTipService.SetShowOnDisabled(this.Component, true);
				_component.Name = name.Text;

				if (!string.IsNullOrEmpty(tooltipExpression.Expression))
				{
					// The tooltip goes through LanguageHelper only when language support is
					// enabled and either the object is not subscribed or the expression is flagged
					// as language. Otherwise the raw expression text is shown.
					if ((!IsSubscribed || tooltipExpression.IsLanguage) && Kernel.Helpers.LanguageHelper.IsLanguageEnabled)
					{
						_component.ToolTip = Kernel.Helpers.LanguageHelper.GetLanguageValue(tooltipExpression.Expression);
					}
					else
					{
						_component.ToolTip = tooltipExpression.Expression;
					}
				}
				else
				{
					_component.ToolTip = null;
				}
				RegisterEvents();

				if (IsSubscribed)
				{
					// Subscribed objects take enabled and visible state from their expressions.
					// Unsubscribed ones are forced enabled and visible, then wrapped.
					_component.IsEnabled = isEnabled.ExpressionBool;
					_component.Visibility = VisibilityValue;
				}
				else
				{
					_component.IsEnabled = true;
					_component.Visibility = Visibility.Visible;
					// WrapInCanvas runs first because it replaces _component with the canvas and
					// keeps the original control in _contentControlComponent.
					WrapInCanvas();
					WrapInContentControl();
				}
			}

			SetNotificationChange();
		}

		private void WrapInCanvas()
		{
			// A WPF element can have only one logical parent, so a control that already has one is
			// left unwrapped rather than added to the canvas.
			if (_component.Parent != null)
			{
				return;
			}
			_contentControlComponent = _component;

			Canvas cnvContainer = new Canvas();
			cnvContainer.Height = size._Height;
			cnvContainer.Width = size._Width;
			cnvContainer.Children.Add(_component);
			cnvContainer.IsEnabled = true;
			cnvContainer.Visibility = Visibility.Visible;
			cnvContainer.Tag = this;
			_component = cnvContainer;

			if (location != null)
			{
				// The canvas is placed at the object's location and the inner control at the
				// negated location. For location (40, 25), the canvas sits at 40,25 and the
				// control at -40,-25 inside it, which nets to 0,0 in the canvas's parent.
				Canvas.SetLeft(_component, location._Left);
				Canvas.SetTop(_component, location._Top);
				Canvas.SetLeft(_contentControlComponent, -location._Left);
				Canvas.SetTop(_contentControlComponent, -location._Top);
			}
		}

		public virtual bool SetNotificationChange()
		{
			size.SetNotificationChange();
			location.SetNotificationChange();

			// While the application is being validated, no changed or changing handlers are
			// attached.
			if (!Kernel.Logic.LogicalCompiler.ValidatingApplication)
			{
				size.RegisterOnPropertyChanged(new PropertyChangedEventHandler(ProcessPropertyChanged));
				location.RegisterOnPropertyChanged(new PropertyChangedEventHandler(ProcessPropertyChanged));
				draggable.RegisterOnPropertyChanged(new PropertyChangedEventHandler(ProcessPropertyChanged));
				isVisible.RegisterOnPropertyChanged(new PropertyChangedEventHandler(ProcessPropertyChanged));
				isEnabled.RegisterOnPropertyChanged(new PropertyChangedEventHandler(ProcessPropertyChanged));
				name.RegisterOnPropertyChanged(new PropertyChangedEventHandler(ProcessPropertyChanged));
				tooltipExpression.RegisterOnPropertyChanged(new PropertyChangedEventHandler(ProcessPropertyChanged));
				m_oCanEditDoActionPermissions.RegisterOnPropertyChanged(new PropertyChangedEventHandler(ProcessPropertyChanged));
				m_oCanEsignPermissions.RegisterOnPropertyChanged(new PropertyChangedEventHandler(ProcessPropertyChanged));
			}

			// In subscribed or runtime mode the method stops here, after only the changed
			// handlers. It also removes the AcceptExpression handler, so changing notifications
			// and tooltip acceptance are attached only at design time.
			if (IsSubscribed || ConfigSuite.RuntimeConfiguration.Program.IsRuntime)
			{
				tooltipExpression.UnregisterOnAcceptExpressionValueEvent(new AcceptExpressionValueHandler(AcceptExpression));
				return true;
			}

			if (!Kernel.Logic.LogicalCompiler.ValidatingApplication)
			{
				size.RegisterOnPropertyChanging(new PropertyChangingEventHandler(ProcessPropertyChanging));
				location.RegisterOnPropertyChanging(new PropertyChangingEventHandler(ProcessPropertyChanging));
				draggable.RegisterOnPropertyChanging(new PropertyChangingEventHandler(ProcessPropertyChanging));
				isVisible.RegisterOnPropertyChanging(new PropertyChangingEventHandler(ProcessPropertyChanging));
				isEnabled.RegisterOnPropertyChanging(new PropertyChangingEventHandler(ProcessPropertyChanging));
				name.RegisterOnPropertyChanging(new PropertyChangingEventHandler(ProcessPropertyChanging));
				tooltipExpression.RegisterOnPropertyChanging(new PropertyChangingEventHandler(ProcessPropertyChanging));
				m_oCanEditDoActionPermissions.RegisterOnPropertyChanging(new PropertyChangingEventHandler(ProcessPropertyChanging));
				m_oCanEsignPermissions.RegisterOnPropertyChanging(new PropertyChangingEventHandler(ProcessPropertyChanging));
			}

			tooltipExpression.RegisterOnAcceptExpressionValueEvent(new AcceptExpressionValueHandler(AcceptExpression));
			return true;
		}

		protected void CheckSave(ref GLogic l)
		{
			// A logic whose code is empty is replaced by null in the caller's variable.
			if (l != null && l.Code.Length == 0)
				l = null;
		}

		public GLogic RetrieveLogic(ref GLogic l)
		{
			if (l == null)
			{
				l = new GLogic();
				InitLogic(l);
			}
			// The handlers are registered on every call, whether the logic was just created or
			// passed in.
			l.RegisterOnPropertyChanging(new PropertyChangingEventHandler(ProcessPropertyChanging));
			l.RegisterOnPropertyChanged(new PropertyChangedEventHandler(ProcessPropertyChanged));
			return l;
		}

		public GLogic RetrieveLogic(ref GLogic l, string sName)
		{
			if (l == null)
			{
				l = new GLogic();
				InitLogic(l);
			}
			l.RegisterOnPropertyChanging(new PropertyChangingEventHandler(ProcessPropertyChanging));
			l.RegisterOnPropertyChanged(new PropertyChangedEventHandler(ProcessPropertyChanged));
			// Unlike the one-argument overload, this also sets FunctionName, replacing any earlier
			// value.
			l.FunctionName = sName;
			return l;
		}

		public void InitLogic(GLogic l)
		{
			if (l != null)
			{
				l.Container = this;
			}
		}

		public virtual Type getScriptWrapper()
		{
			return typeof(ScriptObjects.IAbstractGObject);
		}

		public virtual ScriptObjects.IAbstractGObject getScriptWrapperObject()
		{
			// The base implementation supplies no wrapper instance. The method is virtual so
			// subclasses can return one.
			return null;
		}

		[OnSerializing]
		void HandleSerializing(StreamingContext context)
		{
		}
		#endregion
	}
}
