namespace Graphics.Objects.ScriptObjects
{
	/// <summary>
	/// The ScriptGWindow class is a wrapper for the GWindow class to return 
	/// a copy of the Visual object that can't be modified by script code.
	/// </summary>
	public class ScriptGWindow : IGWindow
	{
		/// <summary>
		/// Null after Dispose; every member except Container assumes it is set.
		/// </summary>
		private GRuntimeView _window;
		private bool _disposed;
		/// <summary>
		/// Initializes a new instance of the ScriptGWindow class.
		/// </summary>
		/// <param name="view">
		/// 	<para>The GWindow to be wrapped..</para>
		/// </param>
		public ScriptGWindow(GRuntimeView view)
		{
			_window = view;
		}

		/// <summary>
		/// Get the value of the specified window variable.
		/// </summary>
		/// <param name="sVar">
		/// 	<para>The name of the variable.</para>
		/// </param>
		/// <returns>The value of the variable.</returns>
		public string this[string sVar]
		{
			get
			{
				return _window[sVar];
			}
		}

		/// <summary>
		/// Gets the owner of the window.
		/// </summary>
		public IGWindow Owner
		{
			get
			{
				// The cast reaches the explicit IGWindow implementation of the wrapped view.
				return ((IGWindow)_window).Owner;
			}
		}

		/// <summary>
		/// Gets the window container that acts as container of the window.
		/// </summary>
		public System.Windows.FrameworkElement Container
		{
			get
			{
				// Container is the only member that tolerates a disposed wrapper and returns null
				// instead of throwing.
				if (_window != null)
				{
					return _window.Container;
				}

				return null;
			}
		}

		/// <summary>
		/// Showing is a no-op for scripts; the wrapped view decides its own visibility.
		/// </summary>
		void IGWindow.ShowWindow()
		{
		}

		void IGWindow.Maximize()
		{
			// Maximize requires manual sizing; if SizeToContent stays on, the window would keep
			// resizing itself to its content instead of filling the screen.
			if (_window.SizeToContent != System.Windows.SizeToContent.Manual)
			{
				_window.SizeToContent = System.Windows.SizeToContent.Manual;
			}

			_window.Maximize();
		}

		void IGWindow.Minimize()
		{
			_window.Minimize();
		}

		void IGWindow.Restore()
		{
			_window.Restore();
		}

		void IGWindow.Close()
		{
			((GDocument)_window.Document).ShowHeaderButtons = true; // otherwise the buttons are not shown again.

			_window.Close();
		}

		/// <summary>
		/// Width and Height are explicit interface members, so script code sees them only through
		/// IGWindow; writes go through SetWidth and SetHeight rather than the plain property.
		/// </summary>
		double IGWindow.Width
		{
			get
			{
				return _window.Width;
			}
			set
			{
				_window.SetWidth(value);
			}
		}

		/// <summary>
		/// Printing renders the panel container, not the outer window, with the given title.
		/// </summary>
		void IGWindow.Print(string title)
		{
			_window.Print(title);
		}

		void IGWindow.PrintTo(string printerName)
		{
			_window.PrintTo(printerName);
		}

		double IGWindow.Height
		{
			get
			{
				return _window.Height;
			}
			set
			{
				_window.SetHeight(value);
			}
		}

		/// <summary>
		/// Gets or sets the logical Top of the window.
		/// </summary>
		public double Top
		{
			get
			{
				return _window.Top;
			}
			set
			{

				// Some attributes can be logical expressions, 
				// which can only be affected with the setter of Document.
				if ((_window.Document as GDocument).WindowLocation._TopTag.LogicalExpr != null)
				{
					(_window.Document as GDocument).WindowLocation._TopTag.Expression = value.ToString();
				}
				else
				{
					// Only a location without a logical expression is written straight to the
					// window; one backed by an expression is set through the document tag so that
					// expression owns the value.
					_window.Top = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets the logical Left of the window.
		/// </summary>
		public double Left
		{
			get
			{
				return _window.Left;
			}
			set
			{
				// Same rule as Top: a logical expression on the left tag takes the new value as
				// its expression text, otherwise the window is moved directly.
				if ((_window.Document as GDocument).WindowLocation._LeftTag.LogicalExpr != null)
				{
					(_window.Document as GDocument).WindowLocation._LeftTag.Expression = value.ToString();
				}
				else
				{
					_window.Left = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets the title of the window.
		/// </summary>
		public string Title
		{
			get
			{
				return _window.Title;
			}
			set
			{
				_window.Title = value;
			}
		}

		/// <summary>
		/// Opens the specified graphic file in the window.
		/// </summary>
		/// <param name="graphic">The file path of the graph file that need to be opened.</param>
		public void OpenGraphic(string graphic)
		{
			_window.OpenGraphic(graphic);
		}

		/// <summary>
		/// Opens the specified graphic file in the window.
		/// </summary>
		/// <param name="graphic">The file path of the graph file that need to be opened.</param>
		/// <param name="tag">The graphic display tags separated by a comma(,).</param>
		public void OpenGraphic(string graphic, string tag)
		{
			_window.OpenGraphic(graphic, tag);
		}

		/// <summary>
		/// Opens the specified graphic file in the window.
		/// </summary>
		/// <param name="graphic">The file path of the graph file that needs to bee opened.</param>
		/// <param name="tags">The tags with their respective value in the form of a dictionary.</param>
		public void OpenGraphic(string graphic, System.Collections.Generic.Dictionary<string, string> tags)
		{
			_window.OpenGraphic(graphic, tags);
		}

		/// <summary>
		/// Opens the specified graphic file in the window.
		/// </summary>
		/// <param name="graphic">The file path of the graph file that need to be opened.</param>
		/// <param name="tag">The graphic display tags separated by a comma(,).</param>
		public void OpenGraphic(string graphic, Kernel.Tag.ScriptTagWrapper tag)
		{
			_window.OpenGraphic(graphic, tag);
		}

		/// <summary>
		/// Opens the specified graphic file in the window.
		/// </summary>
		/// <param name="graphic">The file path of the graph file that needs to bee opened.</param>
		/// <param name="tags">The tags with their respective value in the form of a dictionary.</param>
		public void OpenGraphic(string graphic, System.Collections.Generic.Dictionary<string, Kernel.Tag.ScriptTagWrapper> tags)
		{
			_window.OpenGraphic(graphic, tags);
		}

		/// <summary>
		/// Gets or sets whether the owner of the window should always be null.
		/// </summary>
		public bool KeepOwnerNull
		{
			get
			{
				return _window.KeepOwnerNull;
			}
			set
			{
				_window.KeepOwnerNull = value;
			}
		}

		/// <summary>
		/// Gets if the window is cached or visible on the screen.
		/// </summary>
		public bool IsCached
		{
			get
			{
				return _window.IsCached;
			}
		}

		/// <summary>
		/// Releases all resources used by the current instance of ScriptGWindow.
		/// </summary>
		public virtual void Dispose()
		{
			if (_window != null)
			{
				_window.Dispose();
			}

			// The reference is cleared even on a repeated call, so a second Dispose never reaches
			// the wrapped view again; members used after disposal other than Container will throw
			// on the null field.
			_window = null;

			if (_disposed == true)
			{
				return;
			}

			_disposed = true;
		}
	}
}
