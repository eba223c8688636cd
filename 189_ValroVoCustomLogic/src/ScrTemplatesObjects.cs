/*
 * Binds one screen's named group boxes and user objects to typed fields, exposes the screen's
 * window through static helpers, and answers the host's screen-tag and text queries. The Document
 * setter has to run first: it stores the window in a static field shared by all instances and
 * looks up every object by name, and the window helpers and Dispose depend on that state. The
 * Register methods for the two screen-tag events leave exactly one subscription per handler method
 * and target. Each Func method returns a fixed text through LanguageRuntime.GetValue, and its
 * matching GetTags and GetScreenTags methods return empty tag arrays. Startup hands off to
 * RunServiceClientHelper, and Dispose releases every bound object and clears the shared window.
 */
using Graphics;
using Graphics.Objects.ScriptObjects;
using Kernel;
using Kernel.Logic;
using Kernel.Tag;
using System;
using System.Linq;
using System.Windows.Forms;
using Kernel.AppClient;

namespace ValroVo.CustomLogic
{
	/// <summary>
	/// Instance state is the bound screen objects and the two event delegates. The window lives in
	/// a static field, so setting Document or calling Dispose on any instance changes the window
	/// that every instance of this class sees.
	/// </summary>
	public class ScrTemplatesObjects : IDocumentLogic, IDisposable
	{
		/// <summary>
		/// Filled by the Document setter and cleared by Dispose. The static helpers below
		/// dereference it without a null check, so they throw NullReferenceException before
		/// Document is set or after Dispose.
		/// </summary>
		private static IGWindow m_oWindow = null;
		private static bool IsRunningWeb;
		/// <summary>
		/// Each field holds the screen object looked up under the same name in the Document setter.
		/// Dispose checks each one for null, so a field left null is skipped rather than failing.
		/// </summary>
		private IGroupbox m_GroupBox9;
		private IGroupbox m_GroupBox8;
		private IGroupbox m_GroupBox7;
		private IGroupbox m_GroupBox6;
		private IGroupbox m_GroupBox2;
		private IUserObject m_Template42;
		private IGroupbox m_GroupBox5;
		private IGroupbox m_GroupBox3;
		private IUserObject m_Template41;
		private IUserObject m_Template5;
		private IUserObject m_Template6;
		private IUserObject m_Template8;
		private IUserObject m_Template9;
		private IUserObject m_Template7;
		private IUserObject m_Template13;
		private IUserObject m_Template14;
		private IUserObject m_Template17;
		private IUserObject m_Template19;
		private IUserObject m_Template20;
		private IUserObject m_Template25;
		private IUserObject m_Template26;
		private IUserObject m_Template28;
		private IUserObject m_Template29;
		private IUserObject m_Template30;
		private IUserObject m_Template31;
		private IUserObject m_Template32;
		private IUserObject m_Template18;
		private IUserObject m_Template33;
		private IGroupbox m_GroupBox1;
		private IUserObject m_Template2;
		private IUserObject m_Template10;
		private IUserObject m_Template1;
		private IUserObject m_Template3;
		private IUserObject m_Template34;
		private IUserObject m_Template16;
		private IUserObject m_Template35;
		private IGroupbox m_GroupBox4;
		private IUserObject m_Template15;
		private IUserObject m_Template23;
		private IUserObject m_Template27;
		private IUserObject m_Template36;
		private IUserObject m_Template37;
		private IUserObject m_Template38;
		private IUserObject m_Template22;
		private IUserObject m_Template39;
		private IUserObject m_Template40;
		private IUserObject m_Template11;
		private IUserObject m_Template12;
		private IUserObject m_Template21;
		private IUserObject m_Template24;

		/// <summary>
		/// Write-only entry point the host uses to attach the screen; it must be set before any
		/// window helper is used. Each lookup uses an explicit cast, so an object of another type
		/// throws InvalidCastException and stops the remaining lookups, while a null result is
		/// stored as null.
		/// </summary>
		public IGDocumentWrapper Document
		{
			set
			{
				// The window is stored first, into the static field, so it replaces whatever
				// window an earlier instance had set.
				m_oWindow = value.getWindow();
				m_GroupBox9 = (IGroupbox)value.getScriptGraphicObjectByName("GroupBox9");
				m_GroupBox8 = (IGroupbox)value.getScriptGraphicObjectByName("GroupBox8");
				m_GroupBox7 = (IGroupbox)value.getScriptGraphicObjectByName("GroupBox7");
				m_GroupBox6 = (IGroupbox)value.getScriptGraphicObjectByName("GroupBox6");
				m_GroupBox2 = (IGroupbox)value.getScriptGraphicObjectByName("GroupBox2");
				m_Template42 = (IUserObject)value.getScriptGraphicObjectByName("Template42");
				m_GroupBox5 = (IGroupbox)value.getScriptGraphicObjectByName("GroupBox5");
				m_GroupBox3 = (IGroupbox)value.getScriptGraphicObjectByName("GroupBox3");
				m_Template41 = (IUserObject)value.getScriptGraphicObjectByName("Template41");
				m_Template5 = (IUserObject)value.getScriptGraphicObjectByName("Template5");
				m_Template6 = (IUserObject)value.getScriptGraphicObjectByName("Template6");
				m_Template8 = (IUserObject)value.getScriptGraphicObjectByName("Template8");
				m_Template9 = (IUserObject)value.getScriptGraphicObjectByName("Template9");
				m_Template7 = (IUserObject)value.getScriptGraphicObjectByName("Template7");
				m_Template13 = (IUserObject)value.getScriptGraphicObjectByName("Template13");
				m_Template14 = (IUserObject)value.getScriptGraphicObjectByName("Template14");
				m_Template17 = (IUserObject)value.getScriptGraphicObjectByName("Template17");
				m_Template19 = (IUserObject)value.getScriptGraphicObjectByName("Template19");
				m_Template20 = (IUserObject)value.getScriptGraphicObjectByName("Template20");
				m_Template25 = (IUserObject)value.getScriptGraphicObjectByName("Template25");
				m_Template26 = (IUserObject)value.getScriptGraphicObjectByName("Template26");
				m_Template28 = (IUserObject)value.getScriptGraphicObjectByName("Template28");
				m_Template29 = (IUserObject)value.getScriptGraphicObjectByName("Template29");
				m_Template30 = (IUserObject)value.getScriptGraphicObjectByName("Template30");
				m_Template31 = (IUserObject)value.getScriptGraphicObjectByName("Template31");
				m_Template32 = (IUserObject)value.getScriptGraphicObjectByName("Template32");
				m_Template18 = (IUserObject)value.getScriptGraphicObjectByName("Template18");
				m_Template33 = (IUserObject)value.getScriptGraphicObjectByName("Template33");
				m_GroupBox1 = (IGroupbox)value.getScriptGraphicObjectByName("GroupBox1");
				m_Template2 = (IUserObject)value.getScriptGraphicObjectByName("Template2");
				m_Template10 = (IUserObject)value.getScriptGraphicObjectByName("Template10");
				m_Template1 = (IUserObject)value.getScriptGraphicObjectByName("Template1");
				m_Template3 = (IUserObject)value.getScriptGraphicObjectByName("Template3");
				m_Template34 = (IUserObject)value.getScriptGraphicObjectByName("Template34");
				m_Template16 = (IUserObject)value.getScriptGraphicObjectByName("Template16");
				m_Template35 = (IUserObject)value.getScriptGraphicObjectByName("Template35");
				m_GroupBox4 = (IGroupbox)value.getScriptGraphicObjectByName("GroupBox4");
				m_Template15 = (IUserObject)value.getScriptGraphicObjectByName("Template15");
				m_Template23 = (IUserObject)value.getScriptGraphicObjectByName("Template23");
				m_Template27 = (IUserObject)value.getScriptGraphicObjectByName("Template27");
				m_Template36 = (IUserObject)value.getScriptGraphicObjectByName("Template36");
				m_Template37 = (IUserObject)value.getScriptGraphicObjectByName("Template37");
				m_Template38 = (IUserObject)value.getScriptGraphicObjectByName("Template38");
				m_Template22 = (IUserObject)value.getScriptGraphicObjectByName("Template22");
				m_Template39 = (IUserObject)value.getScriptGraphicObjectByName("Template39");
				m_Template40 = (IUserObject)value.getScriptGraphicObjectByName("Template40");
				m_Template11 = (IUserObject)value.getScriptGraphicObjectByName("Template11");
				m_Template12 = (IUserObject)value.getScriptGraphicObjectByName("Template12");
				m_Template21 = (IUserObject)value.getScriptGraphicObjectByName("Template21");
				m_Template24 = (IUserObject)value.getScriptGraphicObjectByName("Template24");
			}
		}

		/// <summary>
		/// Thin wrappers over the shared window. Each getter and setter reads or writes the
		/// window's own property, and each method forwards to the window, adding no checks or
		/// state.
		/// </summary>
		private static IGWindow Window
		{
			get { return m_oWindow; }
		}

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

		/// <summary>
		/// Read-only accessors that return the fields as the Document setter left them; after
		/// Dispose they return null.
		/// </summary>
		private IGroupbox GroupBox9
		{
			get { return m_GroupBox9; }
		}

		private IGroupbox GroupBox8
		{
			get { return m_GroupBox8; }
		}

		private IGroupbox GroupBox7
		{
			get { return m_GroupBox7; }
		}

		private IGroupbox GroupBox6
		{
			get { return m_GroupBox6; }
		}

		private IGroupbox GroupBox2
		{
			get { return m_GroupBox2; }
		}

		private IUserObject Template42
		{
			get { return m_Template42; }
		}

		private IGroupbox GroupBox5
		{
			get { return m_GroupBox5; }
		}

		private IGroupbox GroupBox3
		{
			get { return m_GroupBox3; }
		}

		private IUserObject Template41
		{
			get { return m_Template41; }
		}

		private IUserObject Template5
		{
			get { return m_Template5; }
		}

		private IUserObject Template6
		{
			get { return m_Template6; }
		}

		private IUserObject Template8
		{
			get { return m_Template8; }
		}

		private IUserObject Template9
		{
			get { return m_Template9; }
		}

		private IUserObject Template7
		{
			get { return m_Template7; }
		}

		private IUserObject Template13
		{
			get { return m_Template13; }
		}

		private IUserObject Template14
		{
			get { return m_Template14; }
		}

		private IUserObject Template17
		{
			get { return m_Template17; }
		}

		private IUserObject Template19
		{
			get { return m_Template19; }
		}

		private IUserObject Template20
		{
			get { return m_Template20; }
		}

		private IUserObject Template25
		{
			get { return m_Template25; }
		}

		private IUserObject Template26
		{
			get { return m_Template26; }
		}

		private IUserObject Template28
		{
			get { return m_Template28; }
		}

		private IUserObject Template29
		{
			get { return m_Template29; }
		}

		private IUserObject Template30
		{
			get { return m_Template30; }
		}

		private IUserObject Template31
		{
			get { return m_Template31; }
		}

		private IUserObject Template32
		{
			get { return m_Template32; }
		}

		private IUserObject Template18
		{
			get { return m_Template18; }
		}

		private IUserObject Template33
		{
			get { return m_Template33; }
		}

		private IGroupbox GroupBox1
		{
			get { return m_GroupBox1; }
		}

		private IUserObject Template2
		{
			get { return m_Template2; }
		}

		private IUserObject Template10
		{
			get { return m_Template10; }
		}

		private IUserObject Template1
		{
			get { return m_Template1; }
		}

		private IUserObject Template3
		{
			get { return m_Template3; }
		}

		private IUserObject Template34
		{
			get { return m_Template34; }
		}

		private IUserObject Template16
		{
			get { return m_Template16; }
		}

		private IUserObject Template35
		{
			get { return m_Template35; }
		}

		private IGroupbox GroupBox4
		{
			get { return m_GroupBox4; }
		}

		private IUserObject Template15
		{
			get { return m_Template15; }
		}

		private IUserObject Template23
		{
			get { return m_Template23; }
		}

		private IUserObject Template27
		{
			get { return m_Template27; }
		}

		private IUserObject Template36
		{
			get { return m_Template36; }
		}

		private IUserObject Template37
		{
			get { return m_Template37; }
		}

		private IUserObject Template38
		{
			get { return m_Template38; }
		}

		private IUserObject Template22
		{
			get { return m_Template22; }
		}

		private IUserObject Template39
		{
			get { return m_Template39; }
		}

		private IUserObject Template40
		{
			get { return m_Template40; }
		}

		private IUserObject Template11
		{
			get { return m_Template11; }
		}

		private IUserObject Template12
		{
			get { return m_Template12; }
		}

		private IUserObject Template21
		{
			get { return m_Template21; }
		}

		private IUserObject Template24
		{
			get { return m_Template24; }
		}

		/// <summary>
		/// The tag is accepted and discarded; nothing is stored, so a later getScreenTag call does
		/// not see it.
		/// </summary>
		public void setScreenTag(string varName, ScriptTagWrapper tag)
		{
		}

		/// <summary>
		/// Returns null for every name, and getScreenTagValue uses this result for its lookup.
		/// </summary>
		public ScriptTagWrapper getScreenTag(string varName)
		{
			return null;
		}

		/// <summary>
		/// Builds a runtime path from an expression such as "#Motor.Speed" and passes it to
		/// ScreenTagItem.NormalizeRuntimeCall. The first dotted part, with every '#' removed, names
		/// the screen tag. The last '/' segment of that tag's _Name replaces it, and the remaining
		/// parts are joined back with dots. Example: if "Motor" resolved to _Name
		/// "Area/Line/Motor1", the path becomes "Motor1.Speed". Any exception, including one from a
		/// null expression or a null tag returned by getScreenTag, is swallowed and null is
		/// returned.
		/// </summary>
		public object getScreenTagValue(string screenTagExpr)
		{
			try
			{
				string[] screenTagParts = new string[] { screenTagExpr };
				// Without a dot the array keeps the whole expression as its only element, so the
				// loop below adds nothing.
				if (screenTagExpr.Contains('.'))
				{
					screenTagParts = screenTagExpr.Split('.');
				}
				// Only the last '/' segment is kept; a name with no '/' is used whole.
				string path = getScreenTag(screenTagParts[0].Replace('#'.ToString(), ""))._Name.Split('/').Last();
				if (screenTagParts.Length > 1)
				{
					// Starts at 1 because part 0 has already been replaced by the tag's name; for
					// example "a.b.c" with resolved name "X" yields "X.b.c".
					for (int i = 1; i < screenTagParts.Length; i++)
					{
						path = path + '.' + screenTagParts[i];
					}
				}
				return ScreenTagItem.NormalizeRuntimeCall(path);
			}
			catch { }

			return null;
		}

		/// <summary>
		/// The Register methods keep one entry per handler method and target. A direct += on this
		/// public event bypasses that rule and can add duplicates.
		/// </summary>
		public event ScreenTagChangingHandler ScreenTagChanging;

		/// <summary>
		/// When the event already has subscribers, every entry with the same method and target is
		/// removed before the handler is added. Registering the same handler twice therefore leaves
		/// one copy, and a handler already added directly several times is reduced to one.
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

		/// <summary>
		/// Matches by Method and Target rather than by delegate identity, so a new delegate
		/// wrapping the same instance method still matches. GetInvocationList returns an array
		/// snapshot, so removing entries inside the loop does not disturb the iteration, and every
		/// match is removed, not just the first.
		/// </summary>
		public void UnregisterOnScreenTagChanging(ScreenTagChangingHandler handler)
		{
			if (ScreenTagChanging != null)
			{
				foreach (Delegate temp in ScreenTagChanging.GetInvocationList())
				{
					if (temp.Method == handler.Method && temp.Target == handler.Target)
						ScreenTagChanging -= (ScreenTagChangingHandler)temp;
				}
			}
		}

		/// <summary>
		/// Raises the event only when at least one handler is subscribed, passing the tag name to
		/// each handler in invocation-list order.
		/// </summary>
		private void OnScreenTagChanging(string screenTag)
		{
			if (ScreenTagChanging != null)
				ScreenTagChanging(screenTag);
		}
		/// <summary>
		/// Uses the same one-entry-per-handler scheme as ScreenTagChanging, kept in a separate
		/// delegate so that the two events are registered and removed independently.
		/// </summary>
		public event ScreenTagChangedHandler ScreenTagChanged;

		/// <summary>
		/// Mirrors RegisterOnScreenTagChanging: any existing entries with the same method and
		/// target are removed first, and then the handler is added once.
		/// </summary>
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

		/// <summary>
		/// Applies the same Method-and-Target match over a snapshot of the invocation list and
		/// removes every match.
		/// </summary>
		public void UnregisterOnScreenTagChanged(ScreenTagChangedHandler handler)
		{
			if (ScreenTagChanged != null)
			{
				foreach (Delegate temp in ScreenTagChanged.GetInvocationList())
				{
					if (temp.Method == handler.Method && temp.Target == handler.Target)
						ScreenTagChanged -= (ScreenTagChangedHandler)temp;
				}
			}
		}

		/// <summary>
		/// Invoked only when the event has subscribers; each subscriber receives the tag name.
		/// </summary>
		private void OnScreenTagChanged(string screenTag)
		{
			if (ScreenTagChanged != null)
				ScreenTagChanged(screenTag);
		}
		#region IDisposable Members

		/// <summary>
		/// Disposes each bound object and sets its field to null, so a second call to Dispose skips
		/// them all. The window is only dropped, not disposed or closed, and because its field is
		/// static this clears it for every instance until a Document is set again.
		/// </summary>
		public void Dispose()
		{
			if (m_GroupBox9!= null)
			{
				m_GroupBox9.Dispose();
				m_GroupBox9 = null;
			}
			if (m_GroupBox8!= null)
			{
				m_GroupBox8.Dispose();
				m_GroupBox8 = null;
			}
			if (m_GroupBox7!= null)
			{
				m_GroupBox7.Dispose();
				m_GroupBox7 = null;
			}
			if (m_GroupBox6!= null)
			{
				m_GroupBox6.Dispose();
				m_GroupBox6 = null;
			}
			if (m_GroupBox2!= null)
			{
				m_GroupBox2.Dispose();
				m_GroupBox2 = null;
			}
			if (m_Template42!= null)
			{
				m_Template42.Dispose();
				m_Template42 = null;
			}
			if (m_GroupBox5!= null)
			{
				m_GroupBox5.Dispose();
				m_GroupBox5 = null;
			}
			if (m_GroupBox3!= null)
			{
				m_GroupBox3.Dispose();
				m_GroupBox3 = null;
			}
			if (m_Template41!= null)
			{
				m_Template41.Dispose();
				m_Template41 = null;
			}
			if (m_Template5!= null)
			{
				m_Template5.Dispose();
				m_Template5 = null;
			}
			if (m_Template6!= null)
			{
				m_Template6.Dispose();
				m_Template6 = null;
			}
			if (m_Template8!= null)
			{
				m_Template8.Dispose();
				m_Template8 = null;
			}
			if (m_Template9!= null)
			{
				m_Template9.Dispose();
				m_Template9 = null;
			}
			if (m_Template7!= null)
			{
				m_Template7.Dispose();
				m_Template7 = null;
			}
			if (m_Template13!= null)
			{
				m_Template13.Dispose();
				m_Template13 = null;
			}
			if (m_Template14!= null)
			{
				m_Template14.Dispose();
				m_Template14 = null;
			}
			if (m_Template17!= null)
			{
				m_Template17.Dispose();
				m_Template17 = null;
			}
			if (m_Template19!= null)
			{
				m_Template19.Dispose();
				m_Template19 = null;
			}
			if (m_Template20!= null)
			{
				m_Template20.Dispose();
				m_Template20 = null;
			}
			if (m_Template25!= null)
			{
				m_Template25.Dispose();
				m_Template25 = null;
			}
			if (m_Template26!= null)
			{
				m_Template26.Dispose();
				m_Template26 = null;
			}
			if (m_Template28!= null)
			{
				m_Template28.Dispose();
				m_Template28 = null;
			}
			if (m_Template29!= null)
			{
				m_Template29.Dispose();
				m_Template29 = null;
			}
			if (m_Template30!= null)
			{
				m_Template30.Dispose();
				m_Template30 = null;
			}
			if (m_Template31!= null)
			{
				m_Template31.Dispose();
				m_Template31 = null;
			}
			if (m_Template32!= null)
			{
				m_Template32.Dispose();
				m_Template32 = null;
			}
			if (m_Template18!= null)
			{
				m_Template18.Dispose();
				m_Template18 = null;
			}
			if (m_Template33!= null)
			{
				m_Template33.Dispose();
				m_Template33 = null;
			}
			if (m_GroupBox1!= null)
			{
				m_GroupBox1.Dispose();
				m_GroupBox1 = null;
			}
			if (m_Template2!= null)
			{
				m_Template2.Dispose();
				m_Template2 = null;
			}
			if (m_Template10!= null)
			{
				m_Template10.Dispose();
				m_Template10 = null;
			}
			if (m_Template1!= null)
			{
				m_Template1.Dispose();
				m_Template1 = null;
			}
			if (m_Template3!= null)
			{
				m_Template3.Dispose();
				m_Template3 = null;
			}
			if (m_Template34!= null)
			{
				m_Template34.Dispose();
				m_Template34 = null;
			}
			if (m_Template16!= null)
			{
				m_Template16.Dispose();
				m_Template16 = null;
			}
			if (m_Template35!= null)
			{
				m_Template35.Dispose();
				m_Template35 = null;
			}
			if (m_GroupBox4!= null)
			{
				m_GroupBox4.Dispose();
				m_GroupBox4 = null;
			}
			if (m_Template15!= null)
			{
				m_Template15.Dispose();
				m_Template15 = null;
			}
			if (m_Template23!= null)
			{
				m_Template23.Dispose();
				m_Template23 = null;
			}
			if (m_Template27!= null)
			{
				m_Template27.Dispose();
				m_Template27 = null;
			}
			if (m_Template36!= null)
			{
				m_Template36.Dispose();
				m_Template36 = null;
			}
			if (m_Template37!= null)
			{
				m_Template37.Dispose();
				m_Template37 = null;
			}
			if (m_Template38!= null)
			{
				m_Template38.Dispose();
				m_Template38 = null;
			}
			if (m_Template22!= null)
			{
				m_Template22.Dispose();
				m_Template22 = null;
			}
			if (m_Template39!= null)
			{
				m_Template39.Dispose();
				m_Template39 = null;
			}
			if (m_Template40!= null)
			{
				m_Template40.Dispose();
				m_Template40 = null;
			}
			if (m_Template11!= null)
			{
				m_Template11.Dispose();
				m_Template11 = null;
			}
			if (m_Template12!= null)
			{
				m_Template12.Dispose();
				m_Template12 = null;
			}
			if (m_Template21!= null)
			{
				m_Template21.Dispose();
				m_Template21 = null;
			}
			if (m_Template24!= null)
			{
				m_Template24.Dispose();
				m_Template24 = null;
			}
			if (m_oWindow != null)
				m_oWindow = null;
		}
		#endregion
		/// <summary>
		/// Returns whatever LanguageRuntime.GetValue yields for this fixed text, with its leading
		/// space included; the tag array argument is ignored. Each Func method is paired with
		/// GetTags and GetScreenTags methods that carry the same identifier suffix.
		/// </summary>
		public object Func____cc119f21_1d0b_4bb6_a637_b52d4d91dd62(global::Kernel.Tag.ITagProperty[] Dynamic_Tag_Var_For_Script)
		{
			return global::LanguageEditor.LanguageRuntime.GetValue(@" While Pushed");
		}

		/// <summary>
		/// Returns a new empty array on each call, so the expression above declares no tag
		/// dependencies.
		/// </summary>
		public global::Kernel.Tag.ITagProperty[] GetTagscc119f21_1d0b_4bb6_a637_b52d4d91dd62()
		{
			return new global::Kernel.Tag.ITagProperty[]{};
		}

		/// <summary>
		/// Also a new empty array, meaning the expression reads no screen tags.
		/// </summary>
		public global::Kernel.Tag.ITagProperty[] GetScreenTagscc119f21_1d0b_4bb6_a637_b52d4d91dd62()
		{
			return new global::Kernel.Tag.ITagProperty[]{};
		}

		/// <summary>
		/// Follows the same pattern as the first triple with a different fixed text; the argument
		/// is again unused.
		/// </summary>
		public object Func____562a96a7_5214_46e1_bdf9_dd7737ec2342(global::Kernel.Tag.ITagProperty[] Dynamic_Tag_Var_For_Script)
		{
			return global::LanguageEditor.LanguageRuntime.GetValue(@" Push");
		}

		public global::Kernel.Tag.ITagProperty[] GetTags562a96a7_5214_46e1_bdf9_dd7737ec2342()
		{
			return new global::Kernel.Tag.ITagProperty[]{};
		}

		public global::Kernel.Tag.ITagProperty[] GetScreenTags562a96a7_5214_46e1_bdf9_dd7737ec2342()
		{
			return new global::Kernel.Tag.ITagProperty[]{};
		}

		/// <summary>
		/// Passes its fixed text, leading space included, and ignores the tag array.
		/// </summary>
		public object Func____610f9b9f_e2a2_4577_99e7_451c5f9e5948(global::Kernel.Tag.ITagProperty[] Dynamic_Tag_Var_For_Script)
		{
			return global::LanguageEditor.LanguageRuntime.GetValue(@" Sliders");
		}

		/// <summary>
		/// Empty on each call, like every GetTags method in this class.
		/// </summary>
		public global::Kernel.Tag.ITagProperty[] GetTags610f9b9f_e2a2_4577_99e7_451c5f9e5948()
		{
			return new global::Kernel.Tag.ITagProperty[]{};
		}

		public global::Kernel.Tag.ITagProperty[] GetScreenTags610f9b9f_e2a2_4577_99e7_451c5f9e5948()
		{
			return new global::Kernel.Tag.ITagProperty[]{};
		}

		/// <summary>
		/// Passes a different fixed text through the same call; the tag array is not read.
		/// </summary>
		public object Func____c77532b9_68e3_4d6a_8d1c_297e106499a3(global::Kernel.Tag.ITagProperty[] Dynamic_Tag_Var_For_Script)
		{
			return global::LanguageEditor.LanguageRuntime.GetValue(@" Meters");
		}

		/// <summary>
		/// Declares no tags; callers receive a fresh zero-length array, never null.
		/// </summary>
		public global::Kernel.Tag.ITagProperty[] GetTagsc77532b9_68e3_4d6a_8d1c_297e106499a3()
		{
			return new global::Kernel.Tag.ITagProperty[]{};
		}

		public global::Kernel.Tag.ITagProperty[] GetScreenTagsc77532b9_68e3_4d6a_8d1c_297e106499a3()
		{
			return new global::Kernel.Tag.ITagProperty[]{};
		}

		/// <summary>
		/// The slash and the spaces around it are part of the single string passed to GetValue;
		/// nothing splits it.
		/// </summary>
		public object Func____d07dadfa_e0a0_44a5_b963_c629a2a03bdb(global::Kernel.Tag.ITagProperty[] Dynamic_Tag_Var_For_Script)
		{
			return global::LanguageEditor.LanguageRuntime.GetValue(@" Ok / nOk");
		}

		public global::Kernel.Tag.ITagProperty[] GetTagsd07dadfa_e0a0_44a5_b963_c629a2a03bdb()
		{
			return new global::Kernel.Tag.ITagProperty[]{};
		}

		public global::Kernel.Tag.ITagProperty[] GetScreenTagsd07dadfa_e0a0_44a5_b963_c629a2a03bdb()
		{
			return new global::Kernel.Tag.ITagProperty[]{};
		}

		/// <summary>
		/// Passes another fixed text and ignores the argument.
		/// </summary>
		public object Func____ee654309_d8f6_45dd_a958_a8d6421b827d(global::Kernel.Tag.ITagProperty[] Dynamic_Tag_Var_For_Script)
		{
			return global::LanguageEditor.LanguageRuntime.GetValue(@" Resize");
		}

		public global::Kernel.Tag.ITagProperty[] GetTagsee654309_d8f6_45dd_a958_a8d6421b827d()
		{
			return new global::Kernel.Tag.ITagProperty[]{};
		}

		public global::Kernel.Tag.ITagProperty[] GetScreenTagsee654309_d8f6_45dd_a958_a8d6421b827d()
		{
			return new global::Kernel.Tag.ITagProperty[]{};
		}

		/// <summary>
		/// Passes another fixed text, again ignoring the tag array.
		/// </summary>
		public object Func____9b64d353_af4c_4856_8bda_ba6863651358(global::Kernel.Tag.ITagProperty[] Dynamic_Tag_Var_For_Script)
		{
			return global::LanguageEditor.LanguageRuntime.GetValue(@" Buttons");
		}

		public global::Kernel.Tag.ITagProperty[] GetTags9b64d353_af4c_4856_8bda_ba6863651358()
		{
			return new global::Kernel.Tag.ITagProperty[]{};
		}

		public global::Kernel.Tag.ITagProperty[] GetScreenTags9b64d353_af4c_4856_8bda_ba6863651358()
		{
			return new global::Kernel.Tag.ITagProperty[]{};
		}

		/// <summary>
		/// Like the text at 848, this is one string with an embedded " / ", passed unchanged.
		/// </summary>
		public object Func____256e84a2_9266_4019_98ab_2862844d7961(global::Kernel.Tag.ITagProperty[] Dynamic_Tag_Var_For_Script)
		{
			return global::LanguageEditor.LanguageRuntime.GetValue(@" On / Off");
		}

		public global::Kernel.Tag.ITagProperty[] GetTags256e84a2_9266_4019_98ab_2862844d7961()
		{
			return new global::Kernel.Tag.ITagProperty[]{};
		}

		public global::Kernel.Tag.ITagProperty[] GetScreenTags256e84a2_9266_4019_98ab_2862844d7961()
		{
			return new global::Kernel.Tag.ITagProperty[]{};
		}

		/// <summary>
		/// This text carries three leading spaces rather than one, and they are passed unchanged.
		/// </summary>
		public object Func____c45a96b0_d4db_4198_bb1c_1a7d99470ddc(global::Kernel.Tag.ITagProperty[] Dynamic_Tag_Var_For_Script)
		{
			return global::LanguageEditor.LanguageRuntime.GetValue(@"   Close");
		}

		public global::Kernel.Tag.ITagProperty[] GetTagsc45a96b0_d4db_4198_bb1c_1a7d99470ddc()
		{
			return new global::Kernel.Tag.ITagProperty[]{};
		}

		/// <summary>
		/// Declares no screen tags, matching every other GetScreenTags method in this class.
		/// </summary>
		public global::Kernel.Tag.ITagProperty[] GetScreenTagsc45a96b0_d4db_4198_bb1c_1a7d99470ddc()
		{
			return new global::Kernel.Tag.ITagProperty[]{};
		}

		/// <summary>
		/// Called by the host with its logical unit, which is not used. The only action is
		/// forwarding the fixed name "Startup" to RunServiceClientHelper.RunServiceClient, and any
		/// exception it throws reaches the caller.
		/// </summary>
		public void Startup(ILogicalUnit sender)
		{
			RunServiceClientHelper.RunServiceClient("Startup");
		}
	}
}
