/*
 * Exposes a browser control to scripts, reading its address on the component's dispatcher thread
 * and routing writes by subscription state.
 */
using System;
using System.Windows;

namespace Graphics.Objects.ScriptObjects
{
	public class ScriptBrowser : ScriptAbstracGObject, IBrowser
	{
		GBrowserCtrl browser;

		public ScriptBrowser(GBrowserCtrl gObject)
			: base(gObject)
		{
			this.browser = gObject;
		}

		/// <summary>
		/// Сайт
		/// </summary>
		public string Url
		{
			get
			{
				string url = "";

				// Invoke waits for the lambda to finish, so url holds the read value on return; an
				// exception leaves it as the empty string.
				browser.Component.Dispatcher.Invoke(() =>
				{
					try
					{
						url = browser.Url?.Expression;
					}
					catch (Exception ex)
					{
					}
				});

				return url;
			}
			set
			{
				if (this.browser == null)
					return;

				if (!browser.IsSubscribed)
				{
					// Before subscription the value is only stored as the on-open value, not
					// applied as the expression.
					browser.Url.OnOpenValue = value;
					return;
				}

				// The progress bar appears only when a non-empty address replaces an empty one.
				if (string.IsNullOrEmpty(browser.Url.Expression) && !string.IsNullOrEmpty(value))
					browser.ShowProgressBar();

				browser.Url.Expression = value;
			}
		}

		/// <summary>
		/// Обновить браузер
		/// </summary>
		public void Reload()
		{
			browser.Reload();
		}
	}
}
