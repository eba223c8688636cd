/*
 * Lets script code read and change a line's two end points through the X1, Y1, X2 and Y2 of the
 * WPF Line shape held as the wrapped GLine's content component. Each accessor casts that component
 * on every call and swallows any exception, so a getter then yields 0 and a setter changes
 * nothing.
 */
using Kernel.Tag;
using RotatableScripts;

namespace Graphics.Objects.ScriptObjects
{
	/// <summary>
	/// Represents a line graphic object in script visibility mode.
	/// </summary>
	internal class ScriptLine : ScriptRotatableObject, ILine
	{
		/// <summary>
		/// Hides the base _object with a GLine-typed reference to the same line given to the base
		/// constructor.
		/// </summary>
		private new GLine _object;

		public ScriptLine(GLine line)
			: base(line)
		{
			_object = line;
		}

		public double X1
		{
			get
			{
				try
				{
					System.Windows.Shapes.Line compShape = (System.Windows.Shapes.Line)_object.ContentControlComponent;
					return compShape.X1;
				}
				catch (System.Exception) { }

				// Fallback for a failed read: a null component makes the X1 access throw, which is
				// caught, so script sees 0.
				return 0;
			}
			set
			{
				try
				{
					System.Windows.Shapes.Line compShape = (System.Windows.Shapes.Line)_object.ContentControlComponent;
					// A failed write is dropped silently, so the caller cannot tell the value was
					// not applied.
					compShape.X1 = value;
				}
				catch (System.Exception) { }
			}
		}

		public double Y1
		{
			get
			{
				try
				{
					System.Windows.Shapes.Line compShape = (System.Windows.Shapes.Line)_object.ContentControlComponent;
					return compShape.Y1;
				}
				catch (System.Exception) { }

				return 0;
			}
			set
			{
				try
				{
					System.Windows.Shapes.Line compShape = (System.Windows.Shapes.Line)_object.ContentControlComponent;
					compShape.Y1 = value;
				}
				catch (System.Exception) { }
			}
		}

		public double X2
		{
			get
			{
				try
				{
					System.Windows.Shapes.Line compShape = (System.Windows.Shapes.Line)_object.ContentControlComponent;
					return compShape.X2;
				}
				catch (System.Exception) { }

				return 0;
			}
			set
			{
				try
				{
					System.Windows.Shapes.Line compShape = (System.Windows.Shapes.Line)_object.ContentControlComponent;
					compShape.X2 = value;
				}
				catch (System.Exception) { }
			}
		}

		/// <summary>
		/// Same cast-and-catch pattern as X1, for the end point's Y.
		/// </summary>
		public double Y2
		{
			get
			{
				try
				{
					System.Windows.Shapes.Line compShape = (System.Windows.Shapes.Line)_object.ContentControlComponent;
					return compShape.Y2;
				}
				catch (System.Exception) { }

				return 0;
			}
			set
			{
				try
				{
					System.Windows.Shapes.Line compShape = (System.Windows.Shapes.Line)_object.ContentControlComponent;
					compShape.Y2 = value;
				}
				catch (System.Exception) { }
			}
		}
	}
}
