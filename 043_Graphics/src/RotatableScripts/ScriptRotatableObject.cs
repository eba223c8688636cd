/*
 * Lets scripts read and set an object's rotation angle. Reading returns the angle the rotate
 * transform currently applies. Setting rewrites the angle property's expression as the tag's
 * numeric offset plus the gap between the requested and current angle.
 */
using System;
using System.Threading;
using Graphics.Objects;
using Graphics.Objects.Properties;
using Graphics.Objects.ScriptObjects;

namespace RotatableScripts
{
	internal class ScriptRotatableObject : ScriptAbstracGObject, IAbstractGObjectRotatable, IAbstractGObject
	{
		AbstractGObjectWithActionRotatable rotatable;

		public ScriptRotatableObject(AbstractGObjectWithActionRotatable gObject)
			: base(gObject)
		{
			this.rotatable = gObject;
		}

		/// <summary>
		/// Угол поворота
		/// </summary>
		public double Angle
		{
			get
			{
				return rotatable.GAngle.AngleRotateTransform.Angle;
			}
			set
			{
				string tag;
				// The tag's separator is switched to the current culture's so TryParse, which uses
				// that culture, can read it; an unparsable tag counts as zero.
				if (Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator == ",")
					tag = rotatable.GAngle.Angle.Tag.Replace(".", ",");
				else
					tag = rotatable.GAngle.Angle.Tag.Replace(",", ".");

				double offset;
				if (!double.TryParse(tag, out offset))
					offset = 0d;

				GPropEditTag angle = rotatable.GAngle.Angle;
				// Example: tag 10, current angle 30 and requested 45 give 10 + (45 - 30) = 25.
				double result = offset + (value - rotatable.GAngle.DoubleAngle);
				angle.Expression = result.ToString();
			}
		}

		public override void Dispose()
		{
			base.Dispose();

			// Clearing the field makes a repeated Dispose skip the wrapped object.
			if (rotatable != null)
			{
				rotatable.Dispose();
				rotatable = null;
			}
		}
	}
}
