/*
 * Binds a screen document's named graphic objects to fields and supplies the logic behind them.
 * The Document setter resolves every object by name and stores the window in a static field.
 * OnOpen seeds two float viewer tags and six label texts, and OnWhile then steps those tags and
 * resizes six level bitmaps into repeating ramps. MouseUp handlers flip three bool tags or open
 * other screens by name. Each Func____ method has GetTags and GetScreenTags partners with the same
 * suffix; when a Func reads a tag, it reads element 0 of the array its GetTags builds.
 */
using System;
using System.Linq;
using Graphics;
using Graphics.Objects.ScriptObjects;
using Kernel.Logic;
using Kernel.Tag;
using LanguageEditor;
using ZentaDex.Libs;
namespace ValroVo.CustomLogic
{
	/// <summary>
	/// Most state lives in viewer tags reached through ViewerTagManager, not in the instance.
	/// Fields only hold the graphic objects found by name, plus the static window shared with every
	/// other instance.
	/// </summary>
	public class ScrBoiler : IDocumentLogic, IDisposable
	{
		/// <summary>
		/// Static, so all instances share one window: the Document set most recently wins, and
		/// Dispose on any instance clears it for all of them.
		/// </summary>
		private static IGWindow m_oWindow=null;
		/// <summary>
		/// Each object field starts null and is filled only by the Document setter. OnOpen and
		/// OnWhile dereference several of these fields, so the setter has to run before either is
		/// called.
		/// </summary>
		private IBitmap m_Bitmap36=null;
		private IBitmap m_Bitmap1=null;
		private IBitmap m_Bitmap12=null;
		private IBitmap m_Bitmap14=null;
		private IBitmap m_Bitmap13=null;
		private IGroupbox m_GroupBox3=null;
		private IBitmap m_Bitmap10=null;
		private IBitmap m_Bitmap11=null;
		private IBitmap m_Bitmap9=null;
		private IBitmap m_Bitmap2=null;
		private IBitmap m_Bitmap3=null;
		private IBitmap m_Bitmap4=null;
		private ILabel m_Label2=null;
		private IBitmap m_Bitmap6=null;
		private ILabel m_Label1=null;
		private IBitmap m_Bitmap27=null;
		private IGroupbox m_GroupBox1=null;
		private IBitmap m_Bitmap24=null;
		private IBitmap m_Bitmap25=null;
		private IGroupbox m_GroupBox2=null;
		private IBitmap m_Bitmap7=null;
		private IBitmap m_Bitmap8=null;
		private IBitmap m_Bitmap15=null;
		private IBitmap m_Bitmap21=null;
		private IBitmap m_Bitmap16=null;
		private IBitmap m_Bitmap17=null;
		private IBitmap m_Bitmap20=null;
		private IBitmap m_Bitmap28=null;
		private IBitmap m_Bitmap18=null;
		private IBitmap m_Bitmap19=null;
		private IBitmap m_Bitmap22=null;
		private IBitmap m_Bitmap26=null;
		private IBitmap m_Bitmap29=null;
		private ILabel m_Label4=null;
		private ILabel m_Label5=null;
		private ILabel m_Label6=null;
		private IBitmap m_Bitmap30=null;
		private IBitmap m_Bitmap31=null;
		private IBitmap m_Bitmap32=null;
		private IRectangle m_Rectangle4=null;
		private IRectangle m_Rectangle1=null;
		private IRectangle m_Rectangle2=null;
		private IRectangle m_Rectangle3=null;
		/// <summary>
		/// These three bitmaps are grown and shrunk vertically by OnWhile, with Top moved against
		/// Height so the bottom edge stays put.
		/// </summary>
		private IBitmap m_BurnerLvl=null;
		private IBitmap m_ChamberLvl=null;
		private IBitmap m_WaterLvl=null;
		private ILabel m_Label7=null;
		private ILabel m_Label8=null;
		private ILabel m_Label9=null;
		private IRectangle m_Rectangle5=null;
		private IRectangle m_Rectangle6=null;
		private ILabel m_Label10=null;
		private ILabel m_Label11=null;
		private ILabel m_Label12=null;
		private IRectangle m_Rectangle7=null;
		private ILabel m_Label13=null;
		private IRectangle m_Rectangle8=null;
		private IRectangle m_Rectangle9=null;
		private IRectangle m_Rectangle10=null;
		/// <summary>
		/// These three bitmaps are only ever widened by OnWhile, in steps of 6, until each passes
		/// its own threshold.
		/// </summary>
		private IBitmap m_WaterPLvl=null;
		private IBitmap m_FuelPLvl=null;
		private IBitmap m_AirBLvl=null;
		private IBitmap m_Bitmap5=null;
		private ILabel m_Label14=null;
		private ILabel m_Label15=null;
		private ILabel m_Label16=null;
		private ILabel m_Label17=null;
		private ILabel m_Label18=null;
		private ILabel m_Label19=null;
		private IBitmap m_Bitmap33=null;
		private IBitmap m_Bitmap34=null;
		private IBitmap m_Bitmap35=null;
		private IGAlarmViewer m_Alarm1=null;
		private ILabel m_Label20=null;
		private ILabel m_Label21=null;
		private IBitmap m_Bitmap23=null;
		private static bool IsRunningWeb;

		/// <summary>
		/// Set-only entry point that wires the instance to its document. No getter exists, so the
		/// document itself is not kept, only the window and the objects resolved from it.
		/// </summary>
		public IGDocumentWrapper Document
		{
			set
			{
				// Assigns the static window, so setting Document on one instance replaces the
				// window seen through the static helpers by all instances.
				m_oWindow = value.getWindow();
				// Direct casts: a name that resolves to an object of another type throws
				// InvalidCastException here, which stops the rest of the setter. A null result
				// passes through the cast, and that field stays null.
				m_Bitmap36 = (IBitmap)value.getScriptGraphicObjectByName("Bitmap36");
				m_Bitmap1 = (IBitmap)value.getScriptGraphicObjectByName("Bitmap1");
				m_Bitmap12 = (IBitmap)value.getScriptGraphicObjectByName("Bitmap12");
				m_Bitmap14 = (IBitmap)value.getScriptGraphicObjectByName("Bitmap14");
				m_Bitmap13 = (IBitmap)value.getScriptGraphicObjectByName("Bitmap13");
				m_GroupBox3 = (IGroupbox)value.getScriptGraphicObjectByName("GroupBox3");
				m_Bitmap10 = (IBitmap)value.getScriptGraphicObjectByName("Bitmap10");
				m_Bitmap11 = (IBitmap)value.getScriptGraphicObjectByName("Bitmap11");
				m_Bitmap9 = (IBitmap)value.getScriptGraphicObjectByName("Bitmap9");
				m_Bitmap2 = (IBitmap)value.getScriptGraphicObjectByName("Bitmap2");
				m_Bitmap3 = (IBitmap)value.getScriptGraphicObjectByName("Bitmap3");
				m_Bitmap4 = (IBitmap)value.getScriptGraphicObjectByName("Bitmap4");
				m_Label2 = (ILabel)value.getScriptGraphicObjectByName("Label2");
				m_Bitmap6 = (IBitmap)value.getScriptGraphicObjectByName("Bitmap6");
				m_Label1 = (ILabel)value.getScriptGraphicObjectByName("Label1");
				m_Bitmap27 = (IBitmap)value.getScriptGraphicObjectByName("Bitmap27");
				m_GroupBox1 = (IGroupbox)value.getScriptGraphicObjectByName("GroupBox1");
				m_Bitmap24 = (IBitmap)value.getScriptGraphicObjectByName("Bitmap24");
				m_Bitmap25 = (IBitmap)value.getScriptGraphicObjectByName("Bitmap25");
				m_GroupBox2 = (IGroupbox)value.getScriptGraphicObjectByName("GroupBox2");
				m_Bitmap7 = (IBitmap)value.getScriptGraphicObjectByName("Bitmap7");
				m_Bitmap8 = (IBitmap)value.getScriptGraphicObjectByName("Bitmap8");
				m_Bitmap15 = (IBitmap)value.getScriptGraphicObjectByName("Bitmap15");
				m_Bitmap21 = (IBitmap)value.getScriptGraphicObjectByName("Bitmap21");
				m_Bitmap16 = (IBitmap)value.getScriptGraphicObjectByName("Bitmap16");
				m_Bitmap17 = (IBitmap)value.getScriptGraphicObjectByName("Bitmap17");
				m_Bitmap20 = (IBitmap)value.getScriptGraphicObjectByName("Bitmap20");
				m_Bitmap28 = (IBitmap)value.getScriptGraphicObjectByName("Bitmap28");
				m_Bitmap18 = (IBitmap)value.getScriptGraphicObjectByName("Bitmap18");
				m_Bitmap19 = (IBitmap)value.getScriptGraphicObjectByName("Bitmap19");
				m_Bitmap22 = (IBitmap)value.getScriptGraphicObjectByName("Bitmap22");
				m_Bitmap26 = (IBitmap)value.getScriptGraphicObjectByName("Bitmap26");
				m_Bitmap29 = (IBitmap)value.getScriptGraphicObjectByName("Bitmap29");
				m_Label4 = (ILabel)value.getScriptGraphicObjectByName("Label4");
				m_Label5 = (ILabel)value.getScriptGraphicObjectByName("Label5");
				m_Label6 = (ILabel)value.getScriptGraphicObjectByName("Label6");
				m_Bitmap30 = (IBitmap)value.getScriptGraphicObjectByName("Bitmap30");
				m_Bitmap31 = (IBitmap)value.getScriptGraphicObjectByName("Bitmap31");
				m_Bitmap32 = (IBitmap)value.getScriptGraphicObjectByName("Bitmap32");
				m_Rectangle4 = (IRectangle)value.getScriptGraphicObjectByName("Rectangle4");
				m_Rectangle1 = (IRectangle)value.getScriptGraphicObjectByName("Rectangle1");
				m_Rectangle2 = (IRectangle)value.getScriptGraphicObjectByName("Rectangle2");
				m_Rectangle3 = (IRectangle)value.getScriptGraphicObjectByName("Rectangle3");
				m_BurnerLvl = (IBitmap)value.getScriptGraphicObjectByName("BurnerLvl");
				m_ChamberLvl = (IBitmap)value.getScriptGraphicObjectByName("ChamberLvl");
				m_WaterLvl = (IBitmap)value.getScriptGraphicObjectByName("WaterLvl");
				m_Label7 = (ILabel)value.getScriptGraphicObjectByName("Label7");
				m_Label8 = (ILabel)value.getScriptGraphicObjectByName("Label8");
				m_Label9 = (ILabel)value.getScriptGraphicObjectByName("Label9");
				m_Rectangle5 = (IRectangle)value.getScriptGraphicObjectByName("Rectangle5");
				m_Rectangle6 = (IRectangle)value.getScriptGraphicObjectByName("Rectangle6");
				m_Label10 = (ILabel)value.getScriptGraphicObjectByName("Label10");
				m_Label11 = (ILabel)value.getScriptGraphicObjectByName("Label11");
				m_Label12 = (ILabel)value.getScriptGraphicObjectByName("Label12");
				m_Rectangle7 = (IRectangle)value.getScriptGraphicObjectByName("Rectangle7");
				m_Label13 = (ILabel)value.getScriptGraphicObjectByName("Label13");
				m_Rectangle8 = (IRectangle)value.getScriptGraphicObjectByName("Rectangle8");
				m_Rectangle9 = (IRectangle)value.getScriptGraphicObjectByName("Rectangle9");
				m_Rectangle10 = (IRectangle)value.getScriptGraphicObjectByName("Rectangle10");
				m_WaterPLvl = (IBitmap)value.getScriptGraphicObjectByName("WaterPLvl");
				m_FuelPLvl = (IBitmap)value.getScriptGraphicObjectByName("FuelPLvl");
				m_AirBLvl = (IBitmap)value.getScriptGraphicObjectByName("AirBLvl");
				m_Bitmap5 = (IBitmap)value.getScriptGraphicObjectByName("Bitmap5");
				m_Label14 = (ILabel)value.getScriptGraphicObjectByName("Label14");
				m_Label15 = (ILabel)value.getScriptGraphicObjectByName("Label15");
				m_Label16 = (ILabel)value.getScriptGraphicObjectByName("Label16");
				m_Label17 = (ILabel)value.getScriptGraphicObjectByName("Label17");
				m_Label18 = (ILabel)value.getScriptGraphicObjectByName("Label18");
				m_Label19 = (ILabel)value.getScriptGraphicObjectByName("Label19");
				m_Bitmap33 = (IBitmap)value.getScriptGraphicObjectByName("Bitmap33");
				m_Bitmap34 = (IBitmap)value.getScriptGraphicObjectByName("Bitmap34");
				m_Bitmap35 = (IBitmap)value.getScriptGraphicObjectByName("Bitmap35");
				m_Alarm1 = (IGAlarmViewer)value.getScriptGraphicObjectByName("Alarm1");
				m_Label20 = (ILabel)value.getScriptGraphicObjectByName("Label20");
				m_Label21 = (ILabel)value.getScriptGraphicObjectByName("Label21");
				m_Bitmap23 = (IBitmap)value.getScriptGraphicObjectByName("Bitmap23");
			}
		}

		/// <summary>
		/// The static window helpers below forward straight to m_oWindow, so they throw
		/// NullReferenceException before Document is set or after Dispose has cleared it.
		/// </summary>
		private static IGWindow Window
		{
			get
			{
				return m_oWindow;
			}
		}

		/// <summary>
		/// Size and position are read and written on the shared window. A write here moves or
		/// resizes the same window seen by every instance.
		/// </summary>
		private static double Width
		{
			get
			{
				return m_oWindow.Width;
			}
			set
			{
				m_oWindow.Width = value;
			}
		}

		private static double Height
		{
			get
			{
				return m_oWindow.Height;
			}
			set
			{
				m_oWindow.Height = value;
			}
		}

		private static double Left
		{
			get
			{
				return m_oWindow.Left;
			}
			set
			{
				m_oWindow.Left = value;
			}
		}

		private static double Top
		{
			get
			{
				return m_oWindow.Top;
			}
			set
			{
				m_oWindow.Top = value;
			}
		}

		private static string Title
		{
			get
			{
				return m_oWindow.Title;
			}
			set
			{
				m_oWindow.Title = value;
			}
		}

		/// <summary>
		/// These window commands forward directly to m_oWindow. There is no null check, so each
		/// depends on Document having been set first.
		/// </summary>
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
		/// Read-only accessors over the fields filled by the Document setter. They return null when
		/// a lookup produced null or after Dispose.
		/// </summary>
		private IBitmap Bitmap36
 		{
			get
			{
				return m_Bitmap36;
			}
		}

		private IBitmap Bitmap1
 		{
			get
			{
				return m_Bitmap1;
			}
		}

		private IBitmap Bitmap12
 		{
			get
			{
				return m_Bitmap12;
			}
		}

		private IBitmap Bitmap14
 		{
			get
			{
				return m_Bitmap14;
			}
		}

		private IBitmap Bitmap13
 		{
			get
			{
				return m_Bitmap13;
			}
		}

		private IGroupbox GroupBox3
 		{
			get
			{
				return m_GroupBox3;
			}
		}

		private IBitmap Bitmap10
 		{
			get
			{
				return m_Bitmap10;
			}
		}

		private IBitmap Bitmap11
 		{
			get
			{
				return m_Bitmap11;
			}
		}

		private IBitmap Bitmap9
 		{
			get
			{
				return m_Bitmap9;
			}
		}

		private IBitmap Bitmap2
 		{
			get
			{
				return m_Bitmap2;
			}
		}

		private IBitmap Bitmap3
 		{
			get
			{
				return m_Bitmap3;
			}
		}

		private IBitmap Bitmap4
 		{
			get
			{
				return m_Bitmap4;
			}
		}

		private ILabel Label2
 		{
			get
			{
				return m_Label2;
			}
		}

		private IBitmap Bitmap6
 		{
			get
			{
				return m_Bitmap6;
			}
		}

		private ILabel Label1
 		{
			get
			{
				return m_Label1;
			}
		}

		private IBitmap Bitmap27
 		{
			get
			{
				return m_Bitmap27;
			}
		}

		private IGroupbox GroupBox1
 		{
			get
			{
				return m_GroupBox1;
			}
		}

		private IBitmap Bitmap24
 		{
			get
			{
				return m_Bitmap24;
			}
		}

		private IBitmap Bitmap25
 		{
			get
			{
				return m_Bitmap25;
			}
		}

		private IGroupbox GroupBox2
 		{
			get
			{
				return m_GroupBox2;
			}
		}

		private IBitmap Bitmap7
 		{
			get
			{
				return m_Bitmap7;
			}
		}

		private IBitmap Bitmap8
 		{
			get
			{
				return m_Bitmap8;
			}
		}

		private IBitmap Bitmap15
 		{
			get
			{
				return m_Bitmap15;
			}
		}

		private IBitmap Bitmap21
 		{
			get
			{
				return m_Bitmap21;
			}
		}

		private IBitmap Bitmap16
 		{
			get
			{
				return m_Bitmap16;
			}
		}

		private IBitmap Bitmap17
 		{
			get
			{
				return m_Bitmap17;
			}
		}

		private IBitmap Bitmap20
 		{
			get
			{
				return m_Bitmap20;
			}
		}

		private IBitmap Bitmap28
 		{
			get
			{
				return m_Bitmap28;
			}
		}

		private IBitmap Bitmap18
 		{
			get
			{
				return m_Bitmap18;
			}
		}

		private IBitmap Bitmap19
 		{
			get
			{
				return m_Bitmap19;
			}
		}

		private IBitmap Bitmap22
 		{
			get
			{
				return m_Bitmap22;
			}
		}

		private IBitmap Bitmap26
 		{
			get
			{
				return m_Bitmap26;
			}
		}

		private IBitmap Bitmap29
 		{
			get
			{
				return m_Bitmap29;
			}
		}

		private ILabel Label4
 		{
			get
			{
				return m_Label4;
			}
		}

		private ILabel Label5
 		{
			get
			{
				return m_Label5;
			}
		}

		private ILabel Label6
 		{
			get
			{
				return m_Label6;
			}
		}

		private IBitmap Bitmap30
 		{
			get
			{
				return m_Bitmap30;
			}
		}

		private IBitmap Bitmap31
 		{
			get
			{
				return m_Bitmap31;
			}
		}

		private IBitmap Bitmap32
 		{
			get
			{
				return m_Bitmap32;
			}
		}

		private IRectangle Rectangle4
 		{
			get
			{
				return m_Rectangle4;
			}
		}

		private IRectangle Rectangle1
 		{
			get
			{
				return m_Rectangle1;
			}
		}

		private IRectangle Rectangle2
 		{
			get
			{
				return m_Rectangle2;
			}
		}

		private IRectangle Rectangle3
 		{
			get
			{
				return m_Rectangle3;
			}
		}

		/// <summary>
		/// Used by OnWhile: its Height is compared with 90 and then either raised by 2 or lowered
		/// by 10 on each cycle.
		/// </summary>
		private IBitmap BurnerLvl
 		{
			get
			{
				return m_BurnerLvl;
			}
		}

		private IBitmap ChamberLvl
 		{
			get
			{
				return m_ChamberLvl;
			}
		}

		private IBitmap WaterLvl
 		{
			get
			{
				return m_WaterLvl;
			}
		}

		private ILabel Label7
 		{
			get
			{
				return m_Label7;
			}
		}

		private ILabel Label8
 		{
			get
			{
				return m_Label8;
			}
		}

		private ILabel Label9
 		{
			get
			{
				return m_Label9;
			}
		}

		private IRectangle Rectangle5
 		{
			get
			{
				return m_Rectangle5;
			}
		}

		private IRectangle Rectangle6
 		{
			get
			{
				return m_Rectangle6;
			}
		}

		private ILabel Label10
 		{
			get
			{
				return m_Label10;
			}
		}

		private ILabel Label11
 		{
			get
			{
				return m_Label11;
			}
		}

		private ILabel Label12
 		{
			get
			{
				return m_Label12;
			}
		}

		private IRectangle Rectangle7
 		{
			get
			{
				return m_Rectangle7;
			}
		}

		private ILabel Label13
 		{
			get
			{
				return m_Label13;
			}
		}

		private IRectangle Rectangle8
 		{
			get
			{
				return m_Rectangle8;
			}
		}

		private IRectangle Rectangle9
 		{
			get
			{
				return m_Rectangle9;
			}
		}

		private IRectangle Rectangle10
 		{
			get
			{
				return m_Rectangle10;
			}
		}

		/// <summary>
		/// Used by OnWhile: its Width grows by 6 while it is below 33.
		/// </summary>
		private IBitmap WaterPLvl
 		{
			get
			{
				return m_WaterPLvl;
			}
		}

		private IBitmap FuelPLvl
 		{
			get
			{
				return m_FuelPLvl;
			}
		}

		private IBitmap AirBLvl
 		{
			get
			{
				return m_AirBLvl;
			}
		}

		private IBitmap Bitmap5
 		{
			get
			{
				return m_Bitmap5;
			}
		}

		private ILabel Label14
 		{
			get
			{
				return m_Label14;
			}
		}

		private ILabel Label15
 		{
			get
			{
				return m_Label15;
			}
		}

		private ILabel Label16
 		{
			get
			{
				return m_Label16;
			}
		}

		private ILabel Label17
 		{
			get
			{
				return m_Label17;
			}
		}

		private ILabel Label18
 		{
			get
			{
				return m_Label18;
			}
		}

		private ILabel Label19
 		{
			get
			{
				return m_Label19;
			}
		}

		private IBitmap Bitmap33
 		{
			get
			{
				return m_Bitmap33;
			}
		}

		private IBitmap Bitmap34
 		{
			get
			{
				return m_Bitmap34;
			}
		}

		private IBitmap Bitmap35
 		{
			get
			{
				return m_Bitmap35;
			}
		}

		private IGAlarmViewer Alarm1
 		{
			get
			{
				return m_Alarm1;
			}
		}

		private ILabel Label20
 		{
			get
			{
				return m_Label20;
			}
		}

		private ILabel Label21
 		{
			get
			{
				return m_Label21;
			}
		}

		private IBitmap Bitmap23
 		{
			get
			{
				return m_Bitmap23;
			}
		}

		/// <summary>
		/// Screen tags are not stored: the arguments are discarded, so a later getScreenTag call
		/// cannot return what was passed here.
		/// </summary>
		public void setScreenTag(string varName, ScriptTagWrapper tag)
		{
		}

		/// <summary>
		/// Returns null for any name. getScreenTagValue depends on this result, so its outcome
		/// changes once this lookup returns a real tag.
		/// </summary>
		public ScriptTagWrapper getScreenTag(string varName)
		{
			return null;
		}

		/// <summary>
		/// Turns an expression such as "#Tank.Level" into a runtime tag path. The first dotted
		/// part, with every '#' removed, names a screen tag. The last '/' segment of that tag's
		/// _Name then replaces it, and the remaining parts are appended. For example, a tag named
		/// "a/b/Pump" gives "Pump.Level". Any exception, including one raised when the lookup
		/// yields null, is swallowed, and null is returned.
		/// </summary>
		public object getScreenTagValue(string screenTagExpr)
		{
			try
			{
				// Starts as a one-element array so that an expression without a dot still has its
				// whole text at index 0.
				var splittedTagExpr = new [] {screenTagExpr};
				if (screenTagExpr.Contains('.'))
					splittedTagExpr = screenTagExpr.Split('.');

				// Replace('#'.ToString(), "") removes every '#', not only a leading one. Last()
				// takes the segment after the final '/', or the whole name when there is no '/'.
				var aliasTag = getScreenTag(splittedTagExpr[0].Replace('#'.ToString(), ""))._Name.Split('/').Last();

				// Rebuilds the members after the first part with '.' separators, in their original
				// order. "#T.a.b" yields the alias plus ".a.b".
				if (splittedTagExpr.Length > 1)
				{
					for (int i = 1; i < splittedTagExpr.Length; i++)
					{
						aliasTag += "." + splittedTagExpr[i];
					}
				}
					
				// The assembled path is handed to ScreenTagItem.NormalizeRuntimeCall, and its
				// result is returned unchanged.
				return ScreenTagItem.NormalizeRuntimeCall(aliasTag);
			}
			catch { }

			return null;
		}

		/// <summary>
		/// Raised through OnScreenTagChanging with the screen tag name. The Register and Unregister
		/// methods below keep at most one copy of each handler.
		/// </summary>
		public event ScreenTagChangingHandler ScreenTagChanging;

		/// <summary>
		/// Registering is idempotent: when handlers already exist, any delegate with the same
		/// Method and Target is removed first. Registering the same handler twice therefore leaves
		/// a single entry, not two.
		/// </summary>
		public void RegisterOnScreenTagChanging(ScreenTagChangingHandler handler)
		{
			if (ScreenTagChanging == null)
				ScreenTagChanging += handler;
			else
			{
				// Removing before adding also moves an existing handler to the end of the
				// invocation list, which changes the order in which handlers are called.
				UnregisterOnScreenTagChanging(handler);
				ScreenTagChanging += handler;
			}
		}

		/// <summary>
		/// Matches by Method and Target, not by delegate identity. This way a handler built anew
		/// from the same instance method still finds and removes the earlier copy.
		/// </summary>
		public void UnregisterOnScreenTagChanging(ScreenTagChangingHandler handler)
		{
			if (ScreenTagChanging != null)
			{
				// GetInvocationList returns a separate array, so removing from the event inside
				// this loop does not disturb the iteration.
				foreach (Delegate del in ScreenTagChanging.GetInvocationList())
				{
					if(del.Method == handler.Method && del.Target == handler.Target)
						ScreenTagChanging -= (ScreenTagChangingHandler)del;
				}
			}
		}

		/// <summary>
		/// Does nothing when no handler is registered. Otherwise each handler receives the tag name
		/// in invocation order.
		/// </summary>
		private void OnScreenTagChanging(string screenTag)
		{
			if (ScreenTagChanging != null)
				ScreenTagChanging(screenTag);
		}

		/// <summary>
		/// Same registration scheme as ScreenTagChanging. Handlers are matched by Method and
		/// Target, so each one appears at most once.
		/// </summary>
		public event ScreenTagChangedHandler ScreenTagChanged;

		/// <summary>
		/// As with RegisterOnScreenTagChanging, an existing copy of the handler is removed before
		/// it is added again.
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
		/// Walks a snapshot of the invocation list and removes every delegate whose Method and
		/// Target equal the handler's.
		/// </summary>
		public void UnregisterOnScreenTagChanged(ScreenTagChangedHandler handler)
		{
			if (ScreenTagChanged != null)
			{
				foreach (Delegate del in ScreenTagChanged.GetInvocationList())
				{
					if(del.Method == handler.Method && del.Target == handler.Target)
						ScreenTagChanged -= (ScreenTagChangedHandler)del;
				}
			}
		}

		/// <summary>
		/// Invokes ScreenTagChanged only when at least one handler is attached.
		/// </summary>
		private void OnScreenTagChanged(string screenTag)
		{
			if (ScreenTagChanged != null)
				ScreenTagChanged(screenTag);
		}

		/// <summary>
		/// Each object is disposed and its field set to null, so a second call skips everything
		/// already released. The window is only cleared, not disposed. Because m_oWindow is static,
		/// clearing it affects every instance.
		/// </summary>
		public  void Dispose()
		{
			// The same null-check, Dispose, then null pattern is repeated for every object field,
			// in the order in which the fields are declared.
			if (m_Bitmap36 != null)
			{
				m_Bitmap36.Dispose();
				m_Bitmap36 = null;
			}
	
			if (m_Bitmap1 != null)
			{
				m_Bitmap1.Dispose();
				m_Bitmap1 = null;
			}
	
			if (m_Bitmap12 != null)
			{
				m_Bitmap12.Dispose();
				m_Bitmap12 = null;
			}
	
			if (m_Bitmap14 != null)
			{
				m_Bitmap14.Dispose();
				m_Bitmap14 = null;
			}
	
			if (m_Bitmap13 != null)
			{
				m_Bitmap13.Dispose();
				m_Bitmap13 = null;
			}
	
			if (m_GroupBox3 != null)
			{
				m_GroupBox3.Dispose();
				m_GroupBox3 = null;
			}
	
			if (m_Bitmap10 != null)
			{
				m_Bitmap10.Dispose();
				m_Bitmap10 = null;
			}
	
			if (m_Bitmap11 != null)
			{
				m_Bitmap11.Dispose();
				m_Bitmap11 = null;
			}
	
			if (m_Bitmap9 != null)
			{
				m_Bitmap9.Dispose();
				m_Bitmap9 = null;
			}
	
			if (m_Bitmap2 != null)
			{
				m_Bitmap2.Dispose();
				m_Bitmap2 = null;
			}
	
			if (m_Bitmap3 != null)
			{
				m_Bitmap3.Dispose();
				m_Bitmap3 = null;
			}
	
			if (m_Bitmap4 != null)
			{
				m_Bitmap4.Dispose();
				m_Bitmap4 = null;
			}
	
			if (m_Label2 != null)
			{
				m_Label2.Dispose();
				m_Label2 = null;
			}
	
			if (m_Bitmap6 != null)
			{
				m_Bitmap6.Dispose();
				m_Bitmap6 = null;
			}
	
			if (m_Label1 != null)
			{
				m_Label1.Dispose();
				m_Label1 = null;
			}
	
			if (m_Bitmap27 != null)
			{
				m_Bitmap27.Dispose();
				m_Bitmap27 = null;
			}
	
			if (m_GroupBox1 != null)
			{
				m_GroupBox1.Dispose();
				m_GroupBox1 = null;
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
	
			if (m_GroupBox2 != null)
			{
				m_GroupBox2.Dispose();
				m_GroupBox2 = null;
			}
	
			if (m_Bitmap7 != null)
			{
				m_Bitmap7.Dispose();
				m_Bitmap7 = null;
			}
	
			if (m_Bitmap8 != null)
			{
				m_Bitmap8.Dispose();
				m_Bitmap8 = null;
			}
	
			if (m_Bitmap15 != null)
			{
				m_Bitmap15.Dispose();
				m_Bitmap15 = null;
			}
	
			if (m_Bitmap21 != null)
			{
				m_Bitmap21.Dispose();
				m_Bitmap21 = null;
			}
	
			if (m_Bitmap16 != null)
			{
				m_Bitmap16.Dispose();
				m_Bitmap16 = null;
			}
	
			if (m_Bitmap17 != null)
			{
				m_Bitmap17.Dispose();
				m_Bitmap17 = null;
			}
	
			if (m_Bitmap20 != null)
			{
				m_Bitmap20.Dispose();
				m_Bitmap20 = null;
			}
	
			if (m_Bitmap28 != null)
			{
				m_Bitmap28.Dispose();
				m_Bitmap28 = null;
			}
	
			if (m_Bitmap18 != null)
			{
				m_Bitmap18.Dispose();
				m_Bitmap18 = null;
			}
	
			if (m_Bitmap19 != null)
			{
				m_Bitmap19.Dispose();
				m_Bitmap19 = null;
			}
	
			if (m_Bitmap22 != null)
			{
				m_Bitmap22.Dispose();
				m_Bitmap22 = null;
			}
	
			if (m_Bitmap26 != null)
			{
				m_Bitmap26.Dispose();
				m_Bitmap26 = null;
			}
	
			if (m_Bitmap29 != null)
			{
				m_Bitmap29.Dispose();
				m_Bitmap29 = null;
			}
	
			if (m_Label4 != null)
			{
				m_Label4.Dispose();
				m_Label4 = null;
			}
	
			if (m_Label5 != null)
			{
				m_Label5.Dispose();
				m_Label5 = null;
			}
	
			if (m_Label6 != null)
			{
				m_Label6.Dispose();
				m_Label6 = null;
			}
	
			if (m_Bitmap30 != null)
			{
				m_Bitmap30.Dispose();
				m_Bitmap30 = null;
			}
	
			if (m_Bitmap31 != null)
			{
				m_Bitmap31.Dispose();
				m_Bitmap31 = null;
			}
	
			if (m_Bitmap32 != null)
			{
				m_Bitmap32.Dispose();
				m_Bitmap32 = null;
			}
	
			if (m_Rectangle4 != null)
			{
				m_Rectangle4.Dispose();
				m_Rectangle4 = null;
			}
	
			if (m_Rectangle1 != null)
			{
				m_Rectangle1.Dispose();
				m_Rectangle1 = null;
			}
	
			if (m_Rectangle2 != null)
			{
				m_Rectangle2.Dispose();
				m_Rectangle2 = null;
			}
	
			if (m_Rectangle3 != null)
			{
				m_Rectangle3.Dispose();
				m_Rectangle3 = null;
			}
	
			if (m_BurnerLvl != null)
			{
				m_BurnerLvl.Dispose();
				m_BurnerLvl = null;
			}
	
			if (m_ChamberLvl != null)
			{
				m_ChamberLvl.Dispose();
				m_ChamberLvl = null;
			}
	
			if (m_WaterLvl != null)
			{
				m_WaterLvl.Dispose();
				m_WaterLvl = null;
			}
	
			if (m_Label7 != null)
			{
				m_Label7.Dispose();
				m_Label7 = null;
			}
	
			if (m_Label8 != null)
			{
				m_Label8.Dispose();
				m_Label8 = null;
			}
	
			if (m_Label9 != null)
			{
				m_Label9.Dispose();
				m_Label9 = null;
			}
	
			if (m_Rectangle5 != null)
			{
				m_Rectangle5.Dispose();
				m_Rectangle5 = null;
			}
	
			if (m_Rectangle6 != null)
			{
				m_Rectangle6.Dispose();
				m_Rectangle6 = null;
			}
	
			if (m_Label10 != null)
			{
				m_Label10.Dispose();
				m_Label10 = null;
			}
	
			if (m_Label11 != null)
			{
				m_Label11.Dispose();
				m_Label11 = null;
			}
	
			if (m_Label12 != null)
			{
				m_Label12.Dispose();
				m_Label12 = null;
			}
	
			if (m_Rectangle7 != null)
			{
				m_Rectangle7.Dispose();
				m_Rectangle7 = null;
			}
	
			if (m_Label13 != null)
			{
				m_Label13.Dispose();
				m_Label13 = null;
			}
	
			if (m_Rectangle8 != null)
			{
				m_Rectangle8.Dispose();
				m_Rectangle8 = null;
			}
	
			if (m_Rectangle9 != null)
			{
				m_Rectangle9.Dispose();
				m_Rectangle9 = null;
			}
	
			if (m_Rectangle10 != null)
			{
				m_Rectangle10.Dispose();
				m_Rectangle10 = null;
			}
	
			if (m_WaterPLvl != null)
			{
				m_WaterPLvl.Dispose();
				m_WaterPLvl = null;
			}
	
			if (m_FuelPLvl != null)
			{
				m_FuelPLvl.Dispose();
				m_FuelPLvl = null;
			}
	
			if (m_AirBLvl != null)
			{
				m_AirBLvl.Dispose();
				m_AirBLvl = null;
			}
	
			if (m_Bitmap5 != null)
			{
				m_Bitmap5.Dispose();
				m_Bitmap5 = null;
			}
	
			if (m_Label14 != null)
			{
				m_Label14.Dispose();
				m_Label14 = null;
			}
	
			if (m_Label15 != null)
			{
				m_Label15.Dispose();
				m_Label15 = null;
			}
	
			if (m_Label16 != null)
			{
				m_Label16.Dispose();
				m_Label16 = null;
			}
	
			if (m_Label17 != null)
			{
				m_Label17.Dispose();
				m_Label17 = null;
			}
	
			if (m_Label18 != null)
			{
				m_Label18.Dispose();
				m_Label18 = null;
			}
	
			if (m_Label19 != null)
			{
				m_Label19.Dispose();
				m_Label19 = null;
			}
	
			if (m_Bitmap33 != null)
			{
				m_Bitmap33.Dispose();
				m_Bitmap33 = null;
			}
	
			if (m_Bitmap34 != null)
			{
				m_Bitmap34.Dispose();
				m_Bitmap34 = null;
			}
	
			if (m_Bitmap35 != null)
			{
				m_Bitmap35.Dispose();
				m_Bitmap35 = null;
			}
	
			// The alarm viewer is released like the other objects. In the shown code this field is
			// used only here and in the Document setter.
			if (m_Alarm1 != null)
			{
				m_Alarm1.Dispose();
				m_Alarm1 = null;
			}
	
			if (m_Label20 != null)
			{
				m_Label20.Dispose();
				m_Label20 = null;
			}
	
			if (m_Label21 != null)
			{
				m_Label21.Dispose();
				m_Label21 = null;
			}
	
			if (m_Bitmap23 != null)
			{
				m_Bitmap23.Dispose();
				m_Bitmap23 = null;
			}
	
			// Setting the shared static window to null makes the static Width, Height, Title and
			// window command helpers throw until Document is set again.
			if (m_oWindow != null)
				m_oWindow = null;
		}

		/// <summary>
		/// Seeds the state that OnWhile animates from. Both float tags start at -90, and six labels
		/// get fixed texts.
		/// </summary>
		public  void OnOpen(ILogicalUnit sender)
		{
			// The address string is built by concatenation, giving "VT_FLOAT[8];0". The same form
			// is used for every tag index in this class.
			ViewerTagManager.GetTagProperty("VT_FLOAT[" + 8 + "];0", true).ValueScript = (ScriptVar)(-90);
			ViewerTagManager.GetTagProperty("VT_FLOAT[" + 9 + "];0", true).ValueScript = (ScriptVar)(-90);
			// The numbers in these texts match the thresholds in OnWhile: 90, 70 and 55 for
			// BurnerLvl, ChamberLvl and WaterLvl, and 77, 33 and 63 for FuelPLvl, WaterPLvl and
			// AirBLvl. Changing a threshold there leaves the text here showing the old value.
			Label10.Text = "90 ºC";
			Label11.Text = "70 °C";
			Label12.Text = "55 %";
			Label17.Text = "77 %";
			Label18.Text = "33 %";
			Label19.Text = "63 %";
		}

		/// <summary>
		/// Returns the two float tags written by OnOpen and OnWhile, in the order [8], [9]. A
		/// lookup that throws leaves its slot null instead of failing the whole array.
		/// </summary>
		public ITagProperty[] GetTags2a663f77_77e3_47e7_818a_f400eb4f2c34()
		{
			var ret = new ITagProperty[2];
			// The try block wraps both lookups together. If index 8 throws, index 9 is never
			// looked up, and both slots stay null.
			try
			{
				ret[0] = ViewerTagManager.GetTagProperty("VT_FLOAT[" + 8 + "];0", true) ;
				ret[1] = ViewerTagManager.GetTagProperty("VT_FLOAT[" + 9 + "];0", true) ;
			}
			catch (System.Exception){}
			return ret;
		}
		/// <summary>
		/// This suffix has no screen tags; the empty array is new on each call.
		/// </summary>
		public ITagProperty[] GetScreenTags2a663f77_77e3_47e7_818a_f400eb4f2c34()
		{
			return new ITagProperty[]{};
		}
		/// <summary>
		/// Runs one animation step per call. Float tags 8 and 9 follow saw-tooth cycles, three
		/// bitmaps rise and drop in height, and three bars widen until they pass their thresholds.
		/// </summary>
		public  void OnWhile(ILogicalUnit sender)
		{
			// From -90, tag 8 climbs by 2 until it reaches 10 after 50 steps. At 10 the test fails
			// and 10 is subtracted, giving 0. It then repeats 0, 2, 4, 6, 8, 10 with a period of
			// 6.
			if(ViewerTagManager.GetTagProperty("VT_FLOAT[" + 8 + "];0", true).ValueScript < (ScriptVar)10)
				ViewerTagManager.GetTagProperty("VT_FLOAT[" + 8 + "];0", true).ValueScript = ViewerTagManager.GetTagProperty("VT_FLOAT[" + 8 + "];0", true).ValueScript + (ScriptVar)2;
			else
				ViewerTagManager.GetTagProperty("VT_FLOAT[" + 8 + "];0", true).ValueScript = ViewerTagManager.GetTagProperty("VT_FLOAT[" + 8 + "];0", true).ValueScript - (ScriptVar)10;
			// From -90, tag 9 climbs by 2 to -26, then -24. Because -24 is not below -25, 7 is
			// subtracted, giving -31. It then cycles -31, -29, -27, -25, -32, -30, -28, -26, -24,
			// staying between -32 and -24.
			if(ViewerTagManager.GetTagProperty("VT_FLOAT[" + 9 + "];0", true).ValueScript < (ScriptVar)(-25))
				ViewerTagManager.GetTagProperty("VT_FLOAT[" + 9 + "];0", true).ValueScript = ViewerTagManager.GetTagProperty("VT_FLOAT[" + 9 + "];0", true).ValueScript + (ScriptVar)2;
			else
				ViewerTagManager.GetTagProperty("VT_FLOAT[" + 9 + "];0", true).ValueScript = ViewerTagManager.GetTagProperty("VT_FLOAT[" + 9 + "];0", true).ValueScript - (ScriptVar)7;
			// Top moves opposite to Height, so the bottom edge (Top + Height) never changes and
			// the bar grows and shrinks upward. For example, a height of 88 becomes 90, then drops
			// to 80, and then needs 5 steps to reach 90 again.
			if(BurnerLvl.Height <90)
			{
				BurnerLvl.Top = BurnerLvl.Top - 2;
				BurnerLvl.Height = BurnerLvl.Height + 2;
			}
			else
			{
				// The drop of 10 is five times the climb of 2, so each cycle climbs for five steps
				// after every drop once the height is at a multiple of 2 from the threshold.
				BurnerLvl.Top = BurnerLvl.Top + 10;
				BurnerLvl.Height = BurnerLvl.Height - 10;
			}
			// Same ramp as BurnerLvl with a threshold of 70: for example 68, 70, 60, 62, and so
			// on.
			if(ChamberLvl.Height <70)
			{
				ChamberLvl.Top = ChamberLvl.Top - 2;
				ChamberLvl.Height = ChamberLvl.Height + 2;
			}
			else
			{
				ChamberLvl.Top = ChamberLvl.Top + 10;
				ChamberLvl.Height = ChamberLvl.Height - 10;
			}
			// Same ramp with a threshold of 55. An odd starting height can reach 55 exactly, but
			// an even one passes it: 54 becomes 56, then drops to 46.
			if(WaterLvl.Height <55)
			{
				WaterLvl.Top = WaterLvl.Top - 2;
				WaterLvl.Height = WaterLvl.Height + 2;
			}
			else
			{
				WaterLvl.Top = WaterLvl.Top + 10;
				WaterLvl.Height = WaterLvl.Height - 10;
			}
			// These bars only grow and never shrink. A width of 30 becomes 36 and then stays
			// there, so a bar can end up to just under 6 past its threshold.
			if(WaterPLvl.Width <33)
				WaterPLvl.Width = WaterPLvl.Width + 6;
			if(FuelPLvl.Width <77)
				FuelPLvl.Width = FuelPLvl.Width + 6;
			if(AirBLvl.Width <63)
				AirBLvl.Width = AirBLvl.Width + 6;
		}
		/// <summary>
		/// Returns the same two tags, in the same order and with the same error handling, as
		/// GetTags2a663f77_77e3_47e7_818a_f400eb4f2c34.
		/// </summary>
		public ITagProperty[] GetTagsa7abbd13_0a24_4206_8015_73976d6d5d2e()
		{
			var ret = new ITagProperty[2];
			try
			{
				ret[0] = ViewerTagManager.GetTagProperty("VT_FLOAT[" + 8 + "];0", true) ;
				ret[1] = ViewerTagManager.GetTagProperty("VT_FLOAT[" + 9 + "];0", true) ;
			}
			catch (System.Exception){}
			return ret;
		}
		public ITagProperty[] GetScreenTagsa7abbd13_0a24_4206_8015_73976d6d5d2e()
		{
			return new ITagProperty[]{};
		}
		/// <summary>
		/// Returns the LanguageRuntime value for the given text and ignores its tag array. The
		/// matching GetTags returns an empty array. The text passed here begins with four spaces
		/// and is sent exactly as written.
		/// </summary>
		public object Func____8769af8b_b4a8_493f_9259_dd07e4c1dee2(ITagProperty[] Dynamic_Tag_Var_For_Script)
		{
			return LanguageRuntime.GetValue( "    Date/Time"  );
		}
		public ITagProperty[] GetTags8769af8b_b4a8_493f_9259_dd07e4c1dee2()
		{
			return new ITagProperty[]{};
		}
		public ITagProperty[] GetScreenTags8769af8b_b4a8_493f_9259_dd07e4c1dee2()
		{
			return new ITagProperty[]{};
		}
		/// <summary>
		/// Reads element 0 of the array, which the matching GetTags fills with the SECOND tag. An
		/// empty array throws IndexOutOfRangeException.
		/// </summary>
		public object Func____e0daf4e3_a3b5_4aeb_811a_4fd8dc7f3df6(ITagProperty[] Dynamic_Tag_Var_For_Script)
		{
			// Returns the parity of the integer value: a value of 37 gives 1 and 38 gives 0, so
			// the result alternates as the tag counts up.
			return (int)Dynamic_Tag_Var_For_Script[0].ValueScript % (int)2;
		}
		/// <summary>
		/// Supplies the single tag that Func____e0daf4e3 reads at index 0. Unlike the try-wrapped
		/// GetTags methods, an exception in this lookup propagates to the caller.
		/// </summary>
		public ITagProperty[] GetTagse0daf4e3_a3b5_4aeb_811a_4fd8dc7f3df6()
		{
			return new ITagProperty[]{ViewerTagManager.GetTagProperty("SECOND;0", true) };
		}
		public ITagProperty[] GetScreenTagse0daf4e3_a3b5_4aeb_811a_4fd8dc7f3df6()
		{
			return new ITagProperty[]{};
		}
		public object Func____5f22349e_62e3_457b_868e_de65c55db5af(ITagProperty[] Dynamic_Tag_Var_For_Script)
		{
			return LanguageRuntime.GetValue( "Boiler Control"  );
		}
		public ITagProperty[] GetTags5f22349e_62e3_457b_868e_de65c55db5af()
		{
			return new ITagProperty[]{};
		}
		public ITagProperty[] GetScreenTags5f22349e_62e3_457b_868e_de65c55db5af()
		{
			return new ITagProperty[]{};
		}
		/// <summary>
		/// Passes through the raw value of element 0, which the matching GetTags fills with the
		/// DATETIME tag.
		/// </summary>
		public object Func____387b08c1_37e4_470e_bfc5_d0c89671cdea(ITagProperty[] Dynamic_Tag_Var_For_Script)
		{
			return Dynamic_Tag_Var_For_Script[0].ValueScript;
		}
		public ITagProperty[] GetTags387b08c1_37e4_470e_bfc5_d0c89671cdea()
		{
			return new ITagProperty[]{ViewerTagManager.GetTagProperty("DATETIME;0", true) };
		}
		public ITagProperty[] GetScreenTags387b08c1_37e4_470e_bfc5_d0c89671cdea()
		{
			return new ITagProperty[]{};
		}
		public object Func____e4837b99_7a3f_4a1a_9a7e_4cbc338d90c5(ITagProperty[] Dynamic_Tag_Var_For_Script)
		{
			return LanguageRuntime.GetValue( "Steam Flow Rate"  );
		}
		public ITagProperty[] GetTagse4837b99_7a3f_4a1a_9a7e_4cbc338d90c5()
		{
			return new ITagProperty[]{};
		}
		public ITagProperty[] GetScreenTagse4837b99_7a3f_4a1a_9a7e_4cbc338d90c5()
		{
			return new ITagProperty[]{};
		}
		public object Func____d90265b3_a96f_43ec_9fe4_d0bada1d52ca(ITagProperty[] Dynamic_Tag_Var_For_Script)
		{
			// This text differs from the one at 1575 only by its four leading spaces. Both strings
			// are passed to LanguageRuntime.GetValue unchanged.
			return LanguageRuntime.GetValue( "    Steam Flow Rate"  );
		}
		public ITagProperty[] GetTagsd90265b3_a96f_43ec_9fe4_d0bada1d52ca()
		{
			return new ITagProperty[]{};
		}
		public ITagProperty[] GetScreenTagsd90265b3_a96f_43ec_9fe4_d0bada1d52ca()
		{
			return new ITagProperty[]{};
		}
		/// <summary>
		/// Returns the value of float tag 9, the one OnWhile cycles between -32 and -24.
		/// </summary>
		public object Func____991ecd68_41dc_4a36_821e_d19d20ae0f53(ITagProperty[] Dynamic_Tag_Var_For_Script)
		{
			return Dynamic_Tag_Var_For_Script[0].ValueScript;
		}
		public ITagProperty[] GetTags991ecd68_41dc_4a36_821e_d19d20ae0f53()
		{
			// The tag placed here at index 0 is the one Func____991ecd68 reads. The two must stay
			// in step if either is changed.
			return new ITagProperty[]{ViewerTagManager.GetTagProperty("VT_FLOAT[" + 9 + "];0", true) };
		}
		public ITagProperty[] GetScreenTags991ecd68_41dc_4a36_821e_d19d20ae0f53()
		{
			return new ITagProperty[]{};
		}
		public object Func____6d4a1629_0624_4354_a9f4_a1825cee9214(ITagProperty[] Dynamic_Tag_Var_For_Script)
		{
			return LanguageRuntime.GetValue( "Steam Temperature"  );
		}
		public ITagProperty[] GetTags6d4a1629_0624_4354_a9f4_a1825cee9214()
		{
			return new ITagProperty[]{};
		}
		public ITagProperty[] GetScreenTags6d4a1629_0624_4354_a9f4_a1825cee9214()
		{
			return new ITagProperty[]{};
		}
		public object Func____c2d74512_4d63_456e_96e4_82e44028c2b9(ITagProperty[] Dynamic_Tag_Var_For_Script)
		{
			return LanguageRuntime.GetValue( "    Steam Temperature"  );
		}
		public ITagProperty[] GetTagsc2d74512_4d63_456e_96e4_82e44028c2b9()
		{
			return new ITagProperty[]{};
		}
		public ITagProperty[] GetScreenTagsc2d74512_4d63_456e_96e4_82e44028c2b9()
		{
			return new ITagProperty[]{};
		}
		/// <summary>
		/// Returns the value of float tag 8, the one OnWhile cycles between 0 and 10.
		/// </summary>
		public object Func____c6903c27_2844_4532_86d4_22a4065ab87f(ITagProperty[] Dynamic_Tag_Var_For_Script)
		{
			return Dynamic_Tag_Var_For_Script[0].ValueScript;
		}
		public ITagProperty[] GetTagsc6903c27_2844_4532_86d4_22a4065ab87f()
		{
			// Index 0 must remain float tag 8 for Func____c6903c27 to read the intended value.
			return new ITagProperty[]{ViewerTagManager.GetTagProperty("VT_FLOAT[" + 8 + "];0", true) };
		}
		public ITagProperty[] GetScreenTagsc6903c27_2844_4532_86d4_22a4065ab87f()
		{
			return new ITagProperty[]{};
		}
		/// <summary>
		/// Passes a screen name to JalsaTia.OpenGraphic and ignores sender.
		/// </summary>
		public  void Bitmap29_MouseUp(ILogicalUnit sender)
		{
			JalsaTia.OpenGraphic("ScrBoilerTrendHist");
		}
		public object Func____e9909e4e_f36b_4964_b5d9_1fcb3de548b1(ITagProperty[] Dynamic_Tag_Var_For_Script)
		{
			return LanguageRuntime.GetValue( "Trend"  );
		}
		public ITagProperty[] GetTagse9909e4e_f36b_4964_b5d9_1fcb3de548b1()
		{
			return new ITagProperty[]{};
		}
		public ITagProperty[] GetScreenTagse9909e4e_f36b_4964_b5d9_1fcb3de548b1()
		{
			return new ITagProperty[]{};
		}
		public object Func____4ac61cba_ae38_48de_b2ed_16ca8a90e268(ITagProperty[] Dynamic_Tag_Var_For_Script)
		{
			return LanguageRuntime.GetValue( "Water Pump"  );
		}
		public ITagProperty[] GetTags4ac61cba_ae38_48de_b2ed_16ca8a90e268()
		{
			return new ITagProperty[]{};
		}
		public ITagProperty[] GetScreenTags4ac61cba_ae38_48de_b2ed_16ca8a90e268()
		{
			return new ITagProperty[]{};
		}
		public object Func____7d8dccc2_616a_4f66_83a5_e1505d09fdff(ITagProperty[] Dynamic_Tag_Var_For_Script)
		{
			return LanguageRuntime.GetValue( "Fuel Pump"  );
		}
		public ITagProperty[] GetTags7d8dccc2_616a_4f66_83a5_e1505d09fdff()
		{
			return new ITagProperty[]{};
		}
		public ITagProperty[] GetScreenTags7d8dccc2_616a_4f66_83a5_e1505d09fdff()
		{
			return new ITagProperty[]{};
		}
		public object Func____348cc400_0356_4f18_9bb0_968d39c5b486(ITagProperty[] Dynamic_Tag_Var_For_Script)
		{
			return LanguageRuntime.GetValue( "Air Blower"  );
		}
		public ITagProperty[] GetTags348cc400_0356_4f18_9bb0_968d39c5b486()
		{
			return new ITagProperty[]{};
		}
		public ITagProperty[] GetScreenTags348cc400_0356_4f18_9bb0_968d39c5b486()
		{
			return new ITagProperty[]{};
		}
		/// <summary>
		/// Toggles bool tag 7. The same pattern appears at Bitmap31_MouseUp for tag 8 and
		/// Bitmap32_MouseUp for tag 9.
		/// </summary>
		public  void Bitmap30_MouseUp(ILogicalUnit sender)
		{
			// Reads the current value, casts it to bool, negates it and writes it back through a
			// second lookup of the same address. true becomes false and false becomes true. A
			// value that cannot be cast to bool throws here.
			ViewerTagManager.GetTagProperty("VT_BOOL[" + 7 + "];0", true).ValueScript = (ScriptVar)!(bool) ViewerTagManager.GetTagProperty("VT_BOOL[" + 7 + "];0", true).ValueScript ;
		}
		/// <summary>
		/// Lists bool tag 7 in a one-slot array. If the lookup throws, the slot is left null and
		/// the array is still returned.
		/// </summary>
		public ITagProperty[] GetTagsc861926e_03a4_4b2a_a85f_eaf6facca314()
		{
			var ret = new ITagProperty[1];
			try
			{
				ret[0] = ViewerTagManager.GetTagProperty("VT_BOOL[" + 7 + "];0", true) ;
			}
			catch (System.Exception){}
			return ret;
		}
		public ITagProperty[] GetScreenTagsc861926e_03a4_4b2a_a85f_eaf6facca314()
		{
			return new ITagProperty[]{};
		}
		public object Func____b152830e_7f18_49dd_b76b_eb85710573d5(ITagProperty[] Dynamic_Tag_Var_For_Script)
		{
			return LanguageRuntime.GetValue( "On/Off"  );
		}
		public ITagProperty[] GetTagsb152830e_7f18_49dd_b76b_eb85710573d5()
		{
			return new ITagProperty[]{};
		}
		public ITagProperty[] GetScreenTagsb152830e_7f18_49dd_b76b_eb85710573d5()
		{
			return new ITagProperty[]{};
		}
		/// <summary>
		/// Returns the raw value of bool tag 7, supplied at index 0 by GetTagsf4436b18, which is
		/// the value Bitmap30_MouseUp flips.
		/// </summary>
		public object Func____f4436b18_75ee_4aba_9461_02b3f6b9afd5(ITagProperty[] Dynamic_Tag_Var_For_Script)
		{
			return Dynamic_Tag_Var_For_Script[0].ValueScript;
		}
		public ITagProperty[] GetTagsf4436b18_75ee_4aba_9461_02b3f6b9afd5()
		{
			return new ITagProperty[]{ViewerTagManager.GetTagProperty("VT_BOOL[" + 7 + "];0", true) };
		}
		public ITagProperty[] GetScreenTagsf4436b18_75ee_4aba_9461_02b3f6b9afd5()
		{
			return new ITagProperty[]{};
		}
		/// <summary>
		/// Flips bool tag 8, using the same read, negate and write sequence as Bitmap30_MouseUp.
		/// </summary>
		public  void Bitmap31_MouseUp(ILogicalUnit sender)
		{
			ViewerTagManager.GetTagProperty("VT_BOOL[" + 8 + "];0", true).ValueScript = (ScriptVar)!(bool) ViewerTagManager.GetTagProperty("VT_BOOL[" + 8 + "];0", true).ValueScript ;
		}
		public ITagProperty[] GetTags2ff94f0f_31c7_4a52_a64d_70bab97e89c8()
		{
			var ret = new ITagProperty[1];
			try
			{
				ret[0] = ViewerTagManager.GetTagProperty("VT_BOOL[" + 8 + "];0", true) ;
			}
			catch (System.Exception){}
			return ret;
		}
		public ITagProperty[] GetScreenTags2ff94f0f_31c7_4a52_a64d_70bab97e89c8()
		{
			return new ITagProperty[]{};
		}
		public object Func____a911bccb_ea97_4907_ba35_bcfe1c544d5f(ITagProperty[] Dynamic_Tag_Var_For_Script)
		{
			return LanguageRuntime.GetValue( "On/Off"  );
		}
		public ITagProperty[] GetTagsa911bccb_ea97_4907_ba35_bcfe1c544d5f()
		{
			return new ITagProperty[]{};
		}
		public ITagProperty[] GetScreenTagsa911bccb_ea97_4907_ba35_bcfe1c544d5f()
		{
			return new ITagProperty[]{};
		}
		/// <summary>
		/// Returns bool tag 8, which GetTags06742b71 places at index 0.
		/// </summary>
		public object Func____06742b71_c275_453d_bae7_efdf5a775d1d(ITagProperty[] Dynamic_Tag_Var_For_Script)
		{
			return Dynamic_Tag_Var_For_Script[0].ValueScript;
		}
		public ITagProperty[] GetTags06742b71_c275_453d_bae7_efdf5a775d1d()
		{
			return new ITagProperty[]{ViewerTagManager.GetTagProperty("VT_BOOL[" + 8 + "];0", true) };
		}
		public ITagProperty[] GetScreenTags06742b71_c275_453d_bae7_efdf5a775d1d()
		{
			return new ITagProperty[]{};
		}
		/// <summary>
		/// Flips bool tag 9, using the same read, negate and write sequence as Bitmap30_MouseUp.
		/// </summary>
		public  void Bitmap32_MouseUp(ILogicalUnit sender)
		{
			ViewerTagManager.GetTagProperty("VT_BOOL[" + 9 + "];0", true).ValueScript = (ScriptVar)!(bool) ViewerTagManager.GetTagProperty("VT_BOOL[" + 9 + "];0", true).ValueScript ;
		}
		public ITagProperty[] GetTags3583374c_f3f5_4462_81af_8db1b834dd08()
		{
			var ret = new ITagProperty[1];
			try
			{
				ret[0] = ViewerTagManager.GetTagProperty("VT_BOOL[" + 9 + "];0", true) ;
			}
			catch (System.Exception){}
			return ret;
		}
		public ITagProperty[] GetScreenTags3583374c_f3f5_4462_81af_8db1b834dd08()
		{
			return new ITagProperty[]{};
		}
		public object Func____97eb8227_b6a0_4602_9a7b_cf300c44ac4c(ITagProperty[] Dynamic_Tag_Var_For_Script)
		{
			return LanguageRuntime.GetValue( "On/Off"  );
		}
		public ITagProperty[] GetTags97eb8227_b6a0_4602_9a7b_cf300c44ac4c()
		{
			return new ITagProperty[]{};
		}
		public ITagProperty[] GetScreenTags97eb8227_b6a0_4602_9a7b_cf300c44ac4c()
		{
			return new ITagProperty[]{};
		}
		/// <summary>
		/// Returns bool tag 9, which GetTags5e5a26e3 places at index 0.
		/// </summary>
		public object Func____5e5a26e3_d5f5_4806_af42_45549ec4d37f(ITagProperty[] Dynamic_Tag_Var_For_Script)
		{
			return Dynamic_Tag_Var_For_Script[0].ValueScript;
		}
		public ITagProperty[] GetTags5e5a26e3_d5f5_4806_af42_45549ec4d37f()
		{
			return new ITagProperty[]{ViewerTagManager.GetTagProperty("VT_BOOL[" + 9 + "];0", true) };
		}
		public ITagProperty[] GetScreenTags5e5a26e3_d5f5_4806_af42_45549ec4d37f()
		{
			return new ITagProperty[]{};
		}
		public object Func____8b42718f_ce97_4700_83e5_e3963e83451c(ITagProperty[] Dynamic_Tag_Var_For_Script)
		{
			return LanguageRuntime.GetValue( "Water"  );
		}
		public ITagProperty[] GetTags8b42718f_ce97_4700_83e5_e3963e83451c()
		{
			return new ITagProperty[]{};
		}
		public ITagProperty[] GetScreenTags8b42718f_ce97_4700_83e5_e3963e83451c()
		{
			return new ITagProperty[]{};
		}
		public object Func____335047e9_77c9_4cd9_821a_37faba815e3a(ITagProperty[] Dynamic_Tag_Var_For_Script)
		{
			return LanguageRuntime.GetValue( "Chamber"  );
		}
		public ITagProperty[] GetTags335047e9_77c9_4cd9_821a_37faba815e3a()
		{
			return new ITagProperty[]{};
		}
		public ITagProperty[] GetScreenTags335047e9_77c9_4cd9_821a_37faba815e3a()
		{
			return new ITagProperty[]{};
		}
		public object Func____63bc747f_7643_4b2a_ad70_f8cb4d0fd716(ITagProperty[] Dynamic_Tag_Var_For_Script)
		{
			return LanguageRuntime.GetValue( "Burner"  );
		}
		public ITagProperty[] GetTags63bc747f_7643_4b2a_ad70_f8cb4d0fd716()
		{
			return new ITagProperty[]{};
		}
		public ITagProperty[] GetScreenTags63bc747f_7643_4b2a_ad70_f8cb4d0fd716()
		{
			return new ITagProperty[]{};
		}
		/// <summary>
		/// Several Func____ methods pass the same text, as the other "ºC" and "%" entries below do.
		/// Each keeps its own suffix and its own empty GetTags and GetScreenTags partners.
		/// </summary>
		public object Func____174365f2_2a99_49bc_b181_0b7841481bd0(ITagProperty[] Dynamic_Tag_Var_For_Script)
		{
			return LanguageRuntime.GetValue( "ºC"  );
		}
		public ITagProperty[] GetTags174365f2_2a99_49bc_b181_0b7841481bd0()
		{
			return new ITagProperty[]{};
		}
		public ITagProperty[] GetScreenTags174365f2_2a99_49bc_b181_0b7841481bd0()
		{
			return new ITagProperty[]{};
		}
		public object Func____b7387392_e23a_4b05_8ea1_11b0dc7b7a39(ITagProperty[] Dynamic_Tag_Var_For_Script)
		{
			return LanguageRuntime.GetValue( "ºC"  );
		}
		public ITagProperty[] GetTagsb7387392_e23a_4b05_8ea1_11b0dc7b7a39()
		{
			return new ITagProperty[]{};
		}
		public ITagProperty[] GetScreenTagsb7387392_e23a_4b05_8ea1_11b0dc7b7a39()
		{
			return new ITagProperty[]{};
		}
		public object Func____a108f55e_7e8d_4245_93ce_c6ff3b7cc04a(ITagProperty[] Dynamic_Tag_Var_For_Script)
		{
			return LanguageRuntime.GetValue( "%"  );
		}
		public ITagProperty[] GetTagsa108f55e_7e8d_4245_93ce_c6ff3b7cc04a()
		{
			return new ITagProperty[]{};
		}
		public ITagProperty[] GetScreenTagsa108f55e_7e8d_4245_93ce_c6ff3b7cc04a()
		{
			return new ITagProperty[]{};
		}
		public object Func____d3a50534_4d95_473e_91af_1ca6257662b2(ITagProperty[] Dynamic_Tag_Var_For_Script)
		{
			return LanguageRuntime.GetValue( "Workload"  );
		}
		public ITagProperty[] GetTagsd3a50534_4d95_473e_91af_1ca6257662b2()
		{
			return new ITagProperty[]{};
		}
		public ITagProperty[] GetScreenTagsd3a50534_4d95_473e_91af_1ca6257662b2()
		{
			return new ITagProperty[]{};
		}
		public object Func____783b8fb4_e95f_4b4e_ade7_0436aae42abb(ITagProperty[] Dynamic_Tag_Var_For_Script)
		{
			return LanguageRuntime.GetValue( "Water Pump"  );
		}
		public ITagProperty[] GetTags783b8fb4_e95f_4b4e_ade7_0436aae42abb()
		{
			return new ITagProperty[]{};
		}
		public ITagProperty[] GetScreenTags783b8fb4_e95f_4b4e_ade7_0436aae42abb()
		{
			return new ITagProperty[]{};
		}
		public object Func____aa1fe26d_dfea_4023_91db_3fc5dae2d791(ITagProperty[] Dynamic_Tag_Var_For_Script)
		{
			return LanguageRuntime.GetValue( "Fuel Pump"  );
		}
		public ITagProperty[] GetTagsaa1fe26d_dfea_4023_91db_3fc5dae2d791()
		{
			return new ITagProperty[]{};
		}
		public ITagProperty[] GetScreenTagsaa1fe26d_dfea_4023_91db_3fc5dae2d791()
		{
			return new ITagProperty[]{};
		}
		public object Func____87369a56_c65f_41bc_aa33_b368dacd1a17(ITagProperty[] Dynamic_Tag_Var_For_Script)
		{
			return LanguageRuntime.GetValue( "Air Blower"  );
		}
		public ITagProperty[] GetTags87369a56_c65f_41bc_aa33_b368dacd1a17()
		{
			return new ITagProperty[]{};
		}
		public ITagProperty[] GetScreenTags87369a56_c65f_41bc_aa33_b368dacd1a17()
		{
			return new ITagProperty[]{};
		}
		public object Func____fd415ba8_79de_44e5_b3fe_58c0008ef238(ITagProperty[] Dynamic_Tag_Var_For_Script)
		{
			return LanguageRuntime.GetValue( "%"  );
		}
		public ITagProperty[] GetTagsfd415ba8_79de_44e5_b3fe_58c0008ef238()
		{
			return new ITagProperty[]{};
		}
		public ITagProperty[] GetScreenTagsfd415ba8_79de_44e5_b3fe_58c0008ef238()
		{
			return new ITagProperty[]{};
		}
		public object Func____0d2ac0d0_d721_4a6b_88dc_6c9242356e59(ITagProperty[] Dynamic_Tag_Var_For_Script)
		{
			return LanguageRuntime.GetValue( "%"  );
		}
		public ITagProperty[] GetTags0d2ac0d0_d721_4a6b_88dc_6c9242356e59()
		{
			return new ITagProperty[]{};
		}
		public ITagProperty[] GetScreenTags0d2ac0d0_d721_4a6b_88dc_6c9242356e59()
		{
			return new ITagProperty[]{};
		}
		public object Func____abccd2e3_ed94_41ef_b0f6_65e5d128aa44(ITagProperty[] Dynamic_Tag_Var_For_Script)
		{
			return LanguageRuntime.GetValue( "%"  );
		}
		public ITagProperty[] GetTagsabccd2e3_ed94_41ef_b0f6_65e5d128aa44()
		{
			return new ITagProperty[]{};
		}
		public ITagProperty[] GetScreenTagsabccd2e3_ed94_41ef_b0f6_65e5d128aa44()
		{
			return new ITagProperty[]{};
		}
		/// <summary>
		/// Returns the value of the historical float tag 4, which the matching GetTags places at
		/// index 0.
		/// </summary>
		public object Func____03ffe4d1_8702_41ea_9b40_def68b781b4d(ITagProperty[] Dynamic_Tag_Var_For_Script)
		{
			return Dynamic_Tag_Var_For_Script[0].ValueScript;
		}
		public ITagProperty[] GetTags03ffe4d1_8702_41ea_9b40_def68b781b4d()
		{
			// The address follows the same concatenated form, giving "VT_HIST_FLOAT[4];0".
			return new ITagProperty[]{ViewerTagManager.GetTagProperty("VT_HIST_FLOAT[" + 4 + "];0", true) };
		}
		public ITagProperty[] GetScreenTags03ffe4d1_8702_41ea_9b40_def68b781b4d()
		{
			return new ITagProperty[]{};
		}
		public object Func____b1b3dd46_765f_4867_a087_397d69d0f7ef(ITagProperty[] Dynamic_Tag_Var_For_Script)
		{
			return LanguageRuntime.GetValue( "Water flow:"  );
		}
		public ITagProperty[] GetTagsb1b3dd46_765f_4867_a087_397d69d0f7ef()
		{
			return new ITagProperty[]{};
		}
		public ITagProperty[] GetScreenTagsb1b3dd46_765f_4867_a087_397d69d0f7ef()
		{
			return new ITagProperty[]{};
		}
		/// <summary>
		/// Opens another screen by name through JalsaTia.OpenGraphic, as Bitmap29_MouseUp does.
		/// </summary>
		public  void Bitmap23_MouseUp(ILogicalUnit sender)
		{
			JalsaTia.OpenGraphic("ScrBoilerAlarmsHist");
		}
		public object Func____86347368_2b13_4e62_93ec_63d6fe6a4dc8(ITagProperty[] Dynamic_Tag_Var_For_Script)
		{
			return LanguageRuntime.GetValue( "Alarms"  );
		}
		public ITagProperty[] GetTags86347368_2b13_4e62_93ec_63d6fe6a4dc8()
		{
			return new ITagProperty[]{};
		}
		public ITagProperty[] GetScreenTags86347368_2b13_4e62_93ec_63d6fe6a4dc8()
		{
			return new ITagProperty[]{};
		}
		/// <summary>
		/// Passes the fixed string "Startup" to RunServiceClientHelper.RunServiceClient and ignores
		/// sender.
		/// </summary>
		public  void Startup(ILogicalUnit sender)
		{
			Kernel.AppClient.RunServiceClientHelper.RunServiceClient("Startup");
		}
	}
}
