/*
 * Code for a clock document. The Document setter captures the window and six named graphic
 * objects, and the custom function reads the HOUR, MINUTE and SECOND tags to set the rotation
 * angle of three of those bitmaps. A single screen-tag slot, iSecTrg, can be rebound by name
 * through setScreenTag, which raises the Changing event before the swap and the Changed event
 * after it. Dispose releases the graphic objects and clears the shared window reference.
 */
using System;
using System.Linq;
using Kernel.Tag;
using Kernel.Logic;
using Kernel.AppClient;
using Graphics;
using Graphics.Objects.ScriptObjects;

namespace ValroVo.CustomLogic
{
	/// <summary>
	/// Document logic of document Clock05.
	/// </summary>
	public class Clock05 : IDocumentLogic, IDisposable
	{
#pragma warning disable 1591
		/// <summary>
		/// Static, so every instance shares one window and the last Document assignment wins.
		/// Dispose on any instance clears it for all of them, and the static window helpers below
		/// all dereference it.
		/// </summary>
		private static IGWindow m_oWindow;

		public IGDocumentWrapper Document
		{
			set
			{
				// The graphic objects are looked up by their names in the document. A direct cast
				// throws if an object with that name has a different type.
				m_oWindow = value.getWindow();
				m_imHour = (IBitmap)value.getScriptGraphicObjectByName("imHour");
				m_Image1 = (IBitmap)value.getScriptGraphicObjectByName("Image1");
				m_imMin = (IBitmap)value.getScriptGraphicObjectByName("imMin");
				m_imSec = (IBitmap)value.getScriptGraphicObjectByName("imSec");
				m_Ellipse1 = (IEllipse)value.getScriptGraphicObjectByName("Ellipse1");
				m_Ellipse2 = (IEllipse)value.getScriptGraphicObjectByName("Ellipse2");
			}
		}

		private static IGWindow Window => m_oWindow;

		private static double Width
		{
			get { return m_oWindow.Width; }
			set { m_oWindow.Width = value; }
		}

		private static double Height
		{
			get { return m_oWindow.Height; }
			set { m_oWindow.Height = value; }
		}

		private static double Left
		{
			get { return m_oWindow.Left; }
			set { m_oWindow.Left = value; }
		}

		private static double Top
		{
			get { return m_oWindow.Top; }
			set { m_oWindow.Top = value; }
		}

		private static string Title
		{
			get { return m_oWindow.Title; }
			set { m_oWindow.Title = value; }
		}

		private static void Maximize()
		{
			m_oWindow.Maximize();
		}
		private static void Minimize()
		{
			m_oWindow.Minimize();
		}
		private static void Restore()
		{
			m_oWindow.Restore();
		}
		private static void Close()
		{
			m_oWindow.Close();
		}
		private static void Print(string title)
		{
			m_oWindow.Print(title);
		}
		#region Class members

		private IBitmap m_imHour;
		private IBitmap m_Image1;
		private IBitmap m_imMin;
		private IBitmap m_imSec;
		private IEllipse m_Ellipse1;
		private IEllipse m_Ellipse2;

		private IBitmap imHour
		{
			get
			{
				return m_imHour;
			}
		}

		private IBitmap Image1
		{
			get
			{
				return m_Image1;
			}
		}

		private IBitmap imMin
		{
			get
			{
				return m_imMin;
			}
		}

		private IBitmap imSec
		{
			get
			{
				return m_imSec;
			}
		}

		private IEllipse Ellipse1
		{
			get
			{
				return m_Ellipse1;
			}
		}

		private IEllipse Ellipse2
		{
			get
			{
				return m_Ellipse2;
			}
		}
		private ScriptTagWrapper m_iSecTrg = ScriptTagWrapper.Default;
		private ScriptTagWrapper iSecTrg
		{
			get { return m_iSecTrg; }
			set
			{
				// Only a different _Name counts as a change. A tag with the same name is not
				// stored and raises no events.
				if (m_iSecTrg._Name != value._Name)
				{
					OnScreenTagChanging("iSecTrg");
					m_iSecTrg = value;
					OnScreenTagChanged("iSecTrg");
				}
			}
		}
		public void setScreenTag(string varName, ScriptTagWrapper tag)
		{
			// Names are matched case-insensitively through ToUpper. Any name other than iSecTrg is
			// silently ignored.
			switch (varName.ToUpper())
			{
				case "ISECTRG": iSecTrg = tag; break;
			}
		}
		public ScriptTagWrapper getScreenTag(string varName)
		{
			switch (varName.ToUpper())
			{
				case "ISECTRG": return iSecTrg;
			}
			return null;
		}
		/// <summary>
		/// Example: "#iSecTrg.Value" splits into ["#iSecTrg", "Value"]. The '#' is removed and the
		/// bound tag is looked up. The last '/' segment of its name is taken, so "A/Sec" gives
		/// "Sec". Then ".Value" is appended, giving "Sec.Value", which is normalized. Any
		/// exception, such as an unknown name whose null tag is dereferenced, returns null.
		/// </summary>
		public object getScreenTagValue(string screenTagExpr)
		{
			try
			{
				var parts = new string[] { screenTagExpr };
				if (screenTagExpr.Contains('.')) parts = screenTagExpr.Split('.');
				var tag = getScreenTag(parts[0].Replace("#", ""))._Name.Split('/').Last();
				if (parts.Length > 1)
				{
					for (var i = 1; i < parts.Length; i++)
						tag += "." + parts[i];
				}
				return ScreenTagItem.NormalizeRuntimeCall(tag);
			}
			catch { return null; }
		}


		/// <summary>
		/// This event is fired when the screen tag binded is about to change.
		/// </summary>
		public event ScreenTagChangingHandler ScreenTagChanging;
		/// <summary>
		/// Any existing subscription with the same method and target is removed before adding, so a
		/// handler is subscribed at most once.
		/// </summary>
		public void RegisterOnScreenTagChanging(ScreenTagChangingHandler handler)
		{
			if (this.ScreenTagChanging == null)
			{
				this.ScreenTagChanging += handler;
			}
			else
			{
				UnregisterOnScreenTagChanging(handler);
				this.ScreenTagChanging += handler;
			}
		}
		public void UnregisterOnScreenTagChanging(ScreenTagChangingHandler handler)
		{
			if (this.ScreenTagChanging != null)
			{
				foreach (var del in ScreenTagChanging.GetInvocationList())
				{
					// Handlers are compared by method and target, not by delegate reference, so an
					// equivalent new delegate still matches.
					if (del.Method == handler.Method && del.Target == handler.Target)
					{
						this.ScreenTagChanging -= (ScreenTagChangingHandler)del;
					}
				}

			}

		}
		private void OnScreenTagChanging(string screenTag)
		{
			if (this.ScreenTagChanging != null)
			{
				ScreenTagChanging(screenTag);
			}
		}

		/// <summary>
		/// This event is fired when the screen tag binded has changed.
		/// </summary>
		public event ScreenTagChangedHandler ScreenTagChanged;
		public void RegisterOnScreenTagChanged(ScreenTagChangedHandler handler)
		{
			if (this.ScreenTagChanged == null)
			{
				this.ScreenTagChanged += handler;
			}
			else
			{
				UnregisterOnScreenTagChanged(handler);
				this.ScreenTagChanged += handler;
			}
		}
		public void UnregisterOnScreenTagChanged(ScreenTagChangedHandler handler)
		{
			if (this.ScreenTagChanged != null)
			{
				foreach (var del in ScreenTagChanged.GetInvocationList())
				{
					if (del.Method == handler.Method && del.Target == handler.Target)
					{
						this.ScreenTagChanged -= (ScreenTagChangedHandler)del;
					}
				}
			}
		}
		private void OnScreenTagChanged(string screenTag)
		{
			if (this.ScreenTagChanged != null)
			{
				ScreenTagChanged(screenTag);
			}
		}

		#endregion

		#region Dispose
		/// <summary>
		/// Each non-null graphic object is disposed and its field is set to null, so a second call
		/// does nothing to them. The window is only dereferenced, never closed.
		/// </summary>
		public void Dispose()
		{
			if (m_imHour != null)
			{
				if (m_imHour != null)
				{
					m_imHour.Dispose();
					m_imHour = null;
				}
			}

			if (m_Image1 != null)
			{
				if (m_Image1 != null)
				{
					m_Image1.Dispose();
					m_Image1 = null;
				}
			}

			if (m_imMin != null)
			{
				if (m_imMin != null)
				{
					m_imMin.Dispose();
					m_imMin = null;
				}
			}

			if (m_imSec != null)
			{
				if (m_imSec != null)
				{
					m_imSec.Dispose();
					m_imSec = null;
				}
			}

			if (m_Ellipse1 != null)
			{
				if (m_Ellipse1 != null)
				{
					m_Ellipse1.Dispose();
					m_Ellipse1 = null;
				}
			}

			if (m_Ellipse2 != null)
			{
				if (m_Ellipse2 != null)
				{
					m_Ellipse2.Dispose();
					m_Ellipse2 = null;
				}
			}


			if (m_oWindow != null)
			{
				m_oWindow = null;
			}
		}
		#endregion
#pragma warning restore 1591

		#region Custom Logic
		#region Functions

		/// <summary>
		/// Turns the second, minute and hour hands to the angles given by the SECOND, MINUTE and HOUR tags.
		/// The hour hand also advances by 0.5 degree per minute.
		/// </summary>
		/// <param name="sender">Reference to ILogicalUnit, which declared this function.</param>
		public void Func____e3656fe0_8960_4844_863e_1ac1249b49ec(Kernel.Logic.ILogicalUnit sender)
		{
			// Each minute is 6 degrees and each hour is 30 degrees, plus 0.5 degrees per minute.
			// Example: HOUR 3, MINUTE 15, SECOND 10 gives minute 90, hour 90 + 7.5 = 97.5, and
			// second 60 - 36 = 24. The 36-degree offset is applied to the second angle only.
			double minuteAngle = (double)(ViewerTagManager.GetTagProperty("MINUTE;0", true).ValueScript * (ScriptVar)6d);
			double hourAngle = (double)(ViewerTagManager.GetTagProperty("HOUR;0", true).ValueScript * (ScriptVar)30d);
			hourAngle = (double)((ScriptVar)hourAngle + ViewerTagManager.GetTagProperty("MINUTE;0", true).ValueScript * (ScriptVar)0.5);
			double secondAngle = (double)(ViewerTagManager.GetTagProperty("SECOND;0", true).ValueScript * (ScriptVar)6d) - 36d;
			imSec.Angle = secondAngle;
			imMin.Angle = minuteAngle;
			imHour.Angle = hourAngle;
		}
		/// <summary>
		/// Returns the tags the function reads, in the order MINUTE, HOUR, SECOND. If a lookup
		/// throws, that slot and the later ones stay null, and the array is still returned.
		/// </summary>
		public Kernel.Tag.ITagProperty[] GetTagse3656fe0_8960_4844_863e_1ac1249b49ec()
		{
			Kernel.Tag.ITagProperty[] properties = new Kernel.Tag.ITagProperty[3];
			try
			{
				properties[0] = ViewerTagManager.GetTagProperty("MINUTE;0", true);
				properties[1] = ViewerTagManager.GetTagProperty("HOUR;0", true);
				properties[2] = ViewerTagManager.GetTagProperty("SECOND;0", true);
			}
			catch (System.Exception)
			{

			}
			return properties;
		}

		/// <summary>
		/// The function uses no screen tags, so an empty array is returned.
		/// </summary>
		public Kernel.Tag.ITagProperty[] GetScreenTagse3656fe0_8960_4844_863e_1ac1249b49ec()
		{
			return new Kernel.Tag.ITagProperty[0];		}

		/// <summary>
		/// Executes at runtime, at the moment when the document is starting.
		/// </summary>
		/// <param name="sender">Reference to ILogicalUnit, which declared this function.</param>
		public void Startup(Kernel.Logic.ILogicalUnit sender)
		{
			// At document start, the work is passed to the run-service helper with the "Startup"
			// label.
			RunServiceClientHelper.RunServiceClient("Startup");
		}

		#endregion //functions

		#endregion //Custom Logic
	}
}
