/*
 * Releases everything a GMenu owns: three brushes (background, foreground, pressed) with their
 * optional expressions, the menu config and the font format. Each is detached from the menu's
 * property-change handlers, disposed and set to null. The WPF menu in m_oMenu is torn down on its
 * own dispatcher thread when that thread is running; otherwise the reference is simply dropped.
 */
using Editors;
using Kernel;
using System;
using System.Windows;
using System.Windows.Controls;

namespace Graphics.Objects
{
	public partial class GMenu:AbstractObjectWithItems, ICloneable
	{
		public enum MenuLineStyle
		{
			Solid,
			Dashed,
			Dotted
		}

		protected override void Dispose(bool disposing)
		{
			// Repeated calls do nothing, because the flag is set once base disposal has finished.
			if (this.disposed) return;

			if (disposing)
			{
				if (this.backgroundBrush != null)
				{
					// The handlers are removed before Dispose, so changes raised while the brush
					// or its expression is torn down are not routed back to this menu.
					this.backgroundBrush.UnregisterOnPropertyChanging(this.ProcessPropertyChanging);
					this.backgroundBrush.UnregisterOnPropertyChanged(this.ProcessPropertyChanged);
					// A brush's expression is detached and disposed first, and only then the brush
					// itself.
					if (this.backgroundBrush.Expression != null)
					{
						this.backgroundBrush.Expression.UnregisterOnPropertyChanging(this.ProcessPropertyChanging);
						this.backgroundBrush.Expression.UnregisterOnPropertyChanged(this.ProcessPropertyChanged);

						this.backgroundBrush.Expression.Dispose();
						this.backgroundBrush.Expression = null;
					}
					this.backgroundBrush.Dispose();
					this.backgroundBrush = null;
				}
				if (this.foregroundBrush != null)
				{
					this.foregroundBrush.UnregisterOnPropertyChanging(this.ProcessPropertyChanging);
					this.foregroundBrush.UnregisterOnPropertyChanged(this.ProcessPropertyChanged);
					if (this.foregroundBrush.Expression != null)
					{
						this.foregroundBrush.Expression.UnregisterOnPropertyChanging(this.ProcessPropertyChanging);
						this.foregroundBrush.Expression.UnregisterOnPropertyChanged(this.ProcessPropertyChanged);

						this.foregroundBrush.Expression.Dispose();
						this.foregroundBrush.Expression = null;
					}
					this.foregroundBrush.Dispose();
					this.foregroundBrush = null;
				}
				if (this.pressedBrush != null)
				{
					this.pressedBrush.UnregisterOnPropertyChanging(this.ProcessPropertyChanging);
					this.pressedBrush.UnregisterOnPropertyChanged(this.ProcessPropertyChanged);
					if (this.pressedBrush.Expression != null)
					{
						this.pressedBrush.Expression.UnregisterOnPropertyChanging(this.ProcessPropertyChanging);
						this.pressedBrush.Expression.UnregisterOnPropertyChanged(this.ProcessPropertyChanged);

						this.pressedBrush.Expression.Dispose();
						this.pressedBrush.Expression = null;
					}
					this.pressedBrush.Dispose();
					this.pressedBrush = null;
				}
				if (this.menuConfig != null)
				{
					this.menuConfig.UnregisterOnPropertyChanging(this.ProcessPropertyChanging);
					this.menuConfig.UnregisterOnPropertyChanged(this.ProcessPropertyChanged);

					this.menuConfig.Dispose();
					this.menuConfig = null;
				}
				if (this.fontFormat != null)
				{
					this.fontFormat.UnregisterOnPropertyChanging(this.ProcessPropertyChanging);
					this.fontFormat.UnregisterOnPropertyChanged(this.ProcessPropertyChanged);

					this.fontFormat.Dispose();
					this.fontFormat = null;
				}

				if (this.m_oMenu != null)
				{
					// BeginInvoke queues RebuildItems and returns at once, so m_oMenu stays set
					// until the dispatcher runs that call, which happens after disposed is already
					// true.
					if (this.m_oMenu.Dispatcher.Thread.IsAlive &&
						this.m_oMenu.Dispatcher.Thread.ThreadState == System.Threading.ThreadState.Running)
					{
						this.m_oMenu.Dispatcher.BeginInvoke(new Action(this.RebuildItems));
					}
					else
					{
						// With no running dispatcher thread, the items are left as they are and
						// only the reference is released.
						this.m_oMenu = null;
					}
				}
			}
			// Base disposal runs whether disposing is true or false.
			base.Dispose(disposing);
			this.disposed = true;
		}
		/// <summary>
		/// Uses reference equality with this instance.
		/// </summary>
		bool IsSelf(IGraphicObject obj) => obj == this;
		private void RebuildItems()
		{
			// Returns early when the menu was already released.
			if (this.m_oMenu == null) return;

			foreach (MenuItem item in this.m_oMenu.Items)
				item.Click += this.OnMenuItemLoaded;

			// Clearing and then nulling makes any later queued call return at the null check.
			this.m_oMenu.Items.Clear();
			this.m_oMenu = null;
		}
	}
}
