/*
 * Binds one dashboard document's window, a rectangle, two bitmaps and two labels, plus four screen
 * tags, and provides the generated functions the runtime calls on them. The Document setter must
 * run first, because it caches the named graphic objects and the window that everything else uses.
 * Tags arrive through setScreenTag, which raises changing and changed events around each
 * replacement. The main function reads fValue and sUnit, rewrites Label2 and the title, and writes
 * a gauge angle into fAngle. The smaller functions return single tag values together with the tag
 * properties they subscribe to.
 */
using System;
using Graphics;
using Graphics.Objects.ScriptObjects;
using Kernel.Logic;
using Kernel.Tag;
using System.Linq;
using Kernel.AppClient;

#pragma warning disable
#pragma warning disable

namespace ValroVo.CustomLogic
{
	public class Dash05 : IDocumentLogic, IDisposable
	{
		/// <summary>
		/// Each tag field starts as ScriptTagWrapper.Default until setScreenTag replaces it, so
		/// reads before binding see the default wrapper rather than null.
		/// </summary>
		private ScriptTagWrapper m_sTitle = ScriptTagWrapper.Default;

		private ScriptTagWrapper m_fValue = ScriptTagWrapper.Default;

		private ScriptTagWrapper m_fAngle = ScriptTagWrapper.Default;

		private ScriptTagWrapper m_sUnit = ScriptTagWrapper.Default;

		#region BindingProperty
		/// <summary>
		/// Static, so it is shared by every Dash05 instance: the most recent Document assignment
		/// wins, and Dispose on any instance clears it for all of them.
		/// </summary>
		private static IGWindow m_oWindow;

		private static bool IsRunningWeb;
		#endregion


		private IRectangle m_Rectangle1;

		private IBitmap m_Bitmap24;

		private IBitmap m_Bitmap25;

		private ILabel m_Label2;

		private ILabel m_Label1;

		#region Reference Port
		// For Reference, Other Port Binding Fuctions
		#region Port Binding static Function

		#region public Port Binding

		public IGDocumentWrapper Document
		{
			set
			{
				// Each cast throws InvalidCastException if the named object exists but has a
				// different type.
				m_oWindow = value.getWindow();
				m_Rectangle1 = (IRectangle)value.getScriptGraphicObjectByName("Rectangle1");
				m_Bitmap24 = (IBitmap)value.getScriptGraphicObjectByName("Bitmap24");
				m_Bitmap25 = (IBitmap)value.getScriptGraphicObjectByName("Bitmap25");
				m_Label2 = (ILabel)value.getScriptGraphicObjectByName("Label2");
				m_Label1 = (ILabel)value.getScriptGraphicObjectByName("Label1");
			}
		}
		#endregion

		#region Window Function

		/// <summary>
		/// These static window helpers dereference m_oWindow directly, so they throw
		/// NullReferenceException before Document is set or after Dispose.
		/// </summary>
		private static IGWindow Window
		{
			get { return m_oWindow; }
		}
		private static Double Width
		{
			get { return m_oWindow.Width; }
			set { m_oWindow.Width = value; }
		}

		private static Double Height
		{
			get { return m_oWindow.Height; }
			set { m_oWindow.Height = value; }
		}

		private static Double Left
		{
			get { return m_oWindow.Left; }
			set { m_oWindow.Left = value; }
		}

		private static Double Top
		{
			get { return m_oWindow.Top; }
			set { m_oWindow.Top = value; }
		}

		private static String Title
		{
			get { return m_oWindow.Title; }
			set { m_oWindow.Title = value; }
		}
		#endregion

		#region Window Operating Funciton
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

		private static void Print(String title)
		{
			m_oWindow.Print(title);
		}
		#endregion

		#endregion

		#region Rectangle1 Function

		private IRectangle Rectangle1
		{
			get { return m_Rectangle1; }
		}
		#endregion

		#region Bitmap24 Function

		private IBitmap Bitmap24
		{
			get { return m_Bitmap24; }
		}
		#endregion

		#region Bitmap25 Function

		private IBitmap Bitmap25
		{
			get { return m_Bitmap25; }
		}
		#endregion

		#region Label2 Function

		private ILabel Label2
		{
			get { return m_Label2; }
		}
		#endregion

		#region Label1 Function

		private ILabel Label1
		{
			get { return m_Label1; }
		}
		#endregion
		#endregion

		#region ScreenTags

		private ScriptTagWrapper sTitle
		{
			get { return m_sTitle; }

			set
			{
				// Replacement is decided by _Name alone, so a different wrapper carrying the same
				// name is ignored and no events fire. When names differ, ScreenTagChanging fires
				// before the field changes and ScreenTagChanged fires after it.
				if (m_sTitle._Name != value._Name)
				{
					OnScreenTagChanging("sTitle");
					m_sTitle = value;
					OnScreenTagChanged("sTitle");
				}
			}
		}

		private ScriptTagWrapper fValue
		{
			get { return m_fValue; }

			set
			{
				if (m_fValue._Name != value._Name)
				{
					OnScreenTagChanging("fValue");
					m_fValue = value;
					OnScreenTagChanged("fValue");
				}
			}
		}

		private ScriptTagWrapper fAngle
		{
			get { return m_fAngle; }

			set
			{
				if (m_fAngle._Name != value._Name)
				{
					OnScreenTagChanging("fAngle");
					m_fAngle = value;
					OnScreenTagChanged("fAngle");
				}
			}
		}

		private ScriptTagWrapper sUnit
		{
			get { return m_sUnit; }

			set
			{
				if (m_sUnit._Name != value._Name)
				{
					OnScreenTagChanging("sUnit");
					m_sUnit = value;
					OnScreenTagChanged("sUnit");
				}
			}
		}

		#region Interface
		public void setScreenTag(string varName, ScriptTagWrapper tag)
		{
			// Matching is case-insensitive through ToUpper, and unknown names are ignored without
			// error.
			switch (varName.ToUpper())
			{
				case "STITLE": sTitle = tag; break;

				case "FVALUE": fValue = tag; break;

				case "FANGLE": fAngle = tag; break;

				case "SUNIT": sUnit = tag; break;

			}
		}

		public ScriptTagWrapper getScreenTag(string varName)
		{
			switch (varName.ToUpper())
			{
				case "STITLE": return sTitle;

				case "FVALUE": return fValue;

				case "FANGLE": return fAngle;

				case "SUNIT": return sUnit;

				// Unknown names yield null, which getScreenTagValue relies on to fail into its
				// catch.
				default: return null;
			}
		}

		/// <summary>
		/// An expression such as "#fValue.Quality" is split on dots, and every '#' is stripped from
		/// the first part. That part selects a tag, and only the segment after the tag name's last
		/// '/' is kept. If the tag's _Name is "A/B/Tank1", the result is "Tank1.Quality", which
		/// goes to NormalizeRuntimeCall. Any exception, including an unknown tag name, returns
		/// null.
		/// </summary>
		public object getScreenTagValue(string screenTagExpr)
		{
			try
			{
				var fields = new string[] { screenTagExpr };
				if (screenTagExpr.Contains('.'))
					fields = screenTagExpr.Split('.');

				var varNameString = getScreenTag(fields[0].Replace('#'.ToString(), ""))._Name.Split('/').Last();
				if (fields.Length > 1)
				{
					for (var i = 1; i < fields.Length; ++i)
						varNameString += '.' + fields[i];
				}

				return ScreenTagItem.NormalizeRuntimeCall(varNameString);
			}
			catch
			{
				return null;
			}
		}

		public event ScreenTagChangingHandler ScreenTagChanging;
		/// <summary>
		/// If the same method and target are already subscribed, they are removed first, so
		/// re-registering never leaves a handler attached twice.
		/// </summary>
		public void RegisterOnScreenTagChanging(ScreenTagChangingHandler handler)
		{
			if (ScreenTagChanging == null)
				ScreenTagChanging += handler;
			else
			{
				UnregisterOnScreenTagChanging(handler);
				ScreenTagChanging += handler;
			}
		}
		public void UnregisterOnScreenTagChanging(ScreenTagChangingHandler handler)
		{
			if (ScreenTagChanging != null)
			{
				// Matching compares Method and Target rather than delegate identity, so an
				// equivalent handler created elsewhere is still removed. Iterating a snapshot from
				// GetInvocationList allows removal during the loop.
				foreach (Delegate d in ScreenTagChanging.GetInvocationList())
				{
					if (d.Method == handler.Method && d.Target == handler.Target)
					{
						ScreenTagChanging -= (ScreenTagChangingHandler)d;
					}
				}
			}
		}
		private void OnScreenTagChanging(string screenTag)
		{
			if (ScreenTagChanging != null)
			{
				ScreenTagChanging(screenTag);
			}
		}

		public event ScreenTagChangedHandler ScreenTagChanged;
		public void RegisterOnScreenTagChanged(ScreenTagChangedHandler handler)
		{
			if (ScreenTagChanged == null)
				ScreenTagChanged += handler;
			else
			{
				UnregisterOnScreenTagChanged(handler);
				ScreenTagChanged += handler;
			}
		}
		public void UnregisterOnScreenTagChanged(ScreenTagChangedHandler handler)
		{
			if (ScreenTagChanged != null)
			{
				foreach (Delegate d in ScreenTagChanged.GetInvocationList())
				{
					if (d.Method == handler.Method && d.Target == handler.Target)
					{
						ScreenTagChanged -= (ScreenTagChangedHandler)d;
					}
				}
			}
		}
		private void OnScreenTagChanged(string screenTag)
		{
			if (ScreenTagChanged != null)
			{
				ScreenTagChanged(screenTag);
			}
		}
		#endregion
		#endregion
		#region IDisposable

		/// <summary>
		/// Each cached graphic object is disposed once and then nulled, so a repeated call skips
		/// them. The shared window is only dropped, not closed.
		/// </summary>
		public void Dispose()
		{
			if (m_Rectangle1 != null)
			{
				m_Rectangle1.Dispose();
				m_Rectangle1 = null;
			}
			if (m_Bitmap24 != null)
			{
				m_Bitmap24.Dispose();
				m_Bitmap24 = null;
			}
			if (m_Bitmap25 != null)
			{
				m_Bitmap25.Dispose();
				m_Bitmap25 = null;
			}
			if (m_Label2 != null)
			{
				m_Label2.Dispose();
				m_Label2 = null;
			}
			if (m_Label1 != null)
			{
				m_Label1.Dispose();
				m_Label1 = null;
			}
			if (m_oWindow != null)
			{
				m_oWindow = null;
			}
		}
		#endregion

		#region Reference Function

		#region Func____157b9a8d_ddc6_4719_8043_51f3f013b272

		/// <summary>
		/// Worked example: fValue "50 kPa" gives first word "50", so value is 50, Label2 shows "50
		/// kPa" and the angle is 50 × 1.8 − 90 = 0. Value 0 gives −90 and value 100 gives 90, so 0
		/// to 100 maps onto a 180-degree sweep.
		/// </summary>
		public void Func____157b9a8d_ddc6_4719_8043_51f3f013b272(ILogicalUnit sender)
		{
			// The string cast throws if the tag value is not a string. Double.Parse throws if the
			// first space-separated word is not a number under the current culture, and neither
			// exception is caught here.
			Label2.Text = (string)fValue.Value;
			double value = Double.Parse((Label2.Text).Split(' ')[0]);
			string unit = (string)sUnit.Value;
			Label2.Text = value.ToString() + "  " + unit;
			// Writing fAngle lets functions bound to fAngle, such as the one returning
			// fAngle.Value, pick up the new angle.
			double angle = value * 1.8 - 90;
			fAngle.Value = angle;
			this.Label1.Text = (string)sTitle.Value;
		}

		public ITagProperty[] GetTags157b9a8d_ddc6_4719_8043_51f3f013b272()
		{
			return new ITagProperty[0];
		}

		public ITagProperty[] GetScreenTags157b9a8d_ddc6_4719_8043_51f3f013b272()
		{
			// Slots follow a fixed order: fValue, sUnit, fAngle, sTitle. If any
			// GetSubscribedProperty call throws, the remaining slots stay null and the partly
			// filled array is still returned.
			var tagRefArray = new ITagProperty[4];
			try
			{
				tagRefArray[0] = fValue.GetSubscribedProperty();
				tagRefArray[1] = sUnit.GetSubscribedProperty();
				tagRefArray[2] = fAngle.GetSubscribedProperty();
				tagRefArray[3] = sTitle.GetSubscribedProperty();
			}
			catch (Exception) { }
			return tagRefArray;
		}
		#endregion

		#region Func____54f0e934_f8f8_40e5_a507_2c5563c45076

		/// <summary>
		/// The parameter is unused; the result is whatever fAngle currently holds, typically the
		/// angle last written by the main function.
		/// </summary>
		public object Func____54f0e934_f8f8_40e5_a507_2c5563c45076(ITagProperty[] Dynamic_Tag_Var_For_Script)
		{
			return fAngle.Value;
		}

		public ITagProperty[] GetTags54f0e934_f8f8_40e5_a507_2c5563c45076()
		{
			return new ITagProperty[0];
		}

		public ITagProperty[] GetScreenTags54f0e934_f8f8_40e5_a507_2c5563c45076()
		{
			return new ITagProperty[]{ 
				fAngle.GetSubscribedProperty()
			};
		}
		#endregion

		#region Func____a3060ebd_0094_4132_af46_1fe508075cea

		public object Func____a3060ebd_0094_4132_af46_1fe508075cea(ITagProperty[] Dynamic_Tag_Var_For_Script)
		{
			return fValue.Value;
		}

		public ITagProperty[] GetTagsa3060ebd_0094_4132_af46_1fe508075cea()
		{
			return new ITagProperty[0];
		}

		public ITagProperty[] GetScreenTagsa3060ebd_0094_4132_af46_1fe508075cea()
		{
			return new ITagProperty[]{ 
				fValue.GetSubscribedProperty()
			};
		}
		#endregion

		#region Func____5bbb03b8_a846_4fa1_b0aa_061de24f93fb

		public object Func____5bbb03b8_a846_4fa1_b0aa_061de24f93fb(ITagProperty[] Dynamic_Tag_Var_For_Script)
		{
			return sTitle.Value;
		}

		public ITagProperty[] GetTags5bbb03b8_a846_4fa1_b0aa_061de24f93fb()
		{
			return new ITagProperty[0];
		}

		public ITagProperty[] GetScreenTags5bbb03b8_a846_4fa1_b0aa_061de24f93fb()
		{
			return new ITagProperty[]{ 
				sTitle.GetSubscribedProperty()
			};
		}
		#endregion

		#region Func____Startup
		#region Public Function

		public void Startup(ILogicalUnit sender)
		{
			#region Service.RunClient serviceClient

			// The only startup action is this helper call with the "Startup" key; nothing else on
			// the document is initialised here.
			RunServiceClientHelper.RunServiceClient("Startup");
			#endregion

		}
		#endregion

		#endregion
		#endregion
	}
}
