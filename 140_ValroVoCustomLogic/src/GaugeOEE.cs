/*
 * Binds a graphics screen to live tags. The Document setter resolves sixteen named bitmaps and
 * labels plus the window, and the host binds up to twelve tag wrappers by slot name through
 * setScreenTag. The slots come in four groups (OEE, AV, PER, QUA), each with an fValue, sName and
 * iAngle slot. Replacing a slot's wrapper raises ScreenTagChanging and then ScreenTagChanged with
 * the slot name. The Func____ methods read each slot's current value, and their GetScreenTags
 * partners report its subscribed property. The window lives in a static field shared by all
 * instances, so its helpers need a Document assigned first, and Dispose releases the graphic
 * objects.
 */
using System;
using System.Linq;
using Kernel.Tag;
using Kernel.Logic;
using Kernel.AppClient;

namespace ValroVo.CustomLogic
{
	public class GaugeOEE : Graphics.IDocumentLogic ,  IDisposable
	{
		/// <summary>
		/// Looks up each graphic object by name in the supplied document and stores it, along with
		/// the document's window. A lookup that yields null leaves the field null, because casting
		/// null succeeds. An object of another type under that name makes the cast throw partway,
		/// leaving later fields unassigned. There is only a setter, so the document itself is not
		/// kept.
		/// </summary>
		public Graphics.Objects.ScriptObjects.IGDocumentWrapper Document
		{
			set
			{
				m_oWindow                          = value.getWindow();
				m_Bitmap7                          =(Graphics.Objects.ScriptObjects.IBitmap)value.getScriptGraphicObjectByName("Bitmap7");
				m_Bitmap8                          =(Graphics.Objects.ScriptObjects.IBitmap)value.getScriptGraphicObjectByName("Bitmap8");
				m_Label4                           =(Graphics.Objects.ScriptObjects.ILabel)value.getScriptGraphicObjectByName("Label4");
				m_Image1                           =(Graphics.Objects.ScriptObjects.IBitmap)value.getScriptGraphicObjectByName("Image1");
				m_Image2                           =(Graphics.Objects.ScriptObjects.IBitmap)value.getScriptGraphicObjectByName("Image2");
				m_Label1                           =(Graphics.Objects.ScriptObjects.ILabel)value.getScriptGraphicObjectByName("Label1");
				m_Label2                           =(Graphics.Objects.ScriptObjects.ILabel)value.getScriptGraphicObjectByName("Label2");
				m_Image3                           =(Graphics.Objects.ScriptObjects.IBitmap)value.getScriptGraphicObjectByName("Image3");
				m_Image4                           =(Graphics.Objects.ScriptObjects.IBitmap)value.getScriptGraphicObjectByName("Image4");
				m_Label3                           =(Graphics.Objects.ScriptObjects.ILabel)value.getScriptGraphicObjectByName("Label3");
				m_Label6                           =(Graphics.Objects.ScriptObjects.ILabel)value.getScriptGraphicObjectByName("Label6");
				m_Label5                           =(Graphics.Objects.ScriptObjects.ILabel)value.getScriptGraphicObjectByName("Label5");
				m_Image5                           =(Graphics.Objects.ScriptObjects.IBitmap)value.getScriptGraphicObjectByName("Image5");
				m_Image6                           =(Graphics.Objects.ScriptObjects.IBitmap)value.getScriptGraphicObjectByName("Image6");
				m_Label7                           =(Graphics.Objects.ScriptObjects.ILabel)value.getScriptGraphicObjectByName("Label7");
				m_Label8                           =(Graphics.Objects.ScriptObjects.ILabel)value.getScriptGraphicObjectByName("Label8");
			}
		}

		/// <summary>
		/// Static, so one window reference is shared by every instance of this class. The latest
		/// Document assignment wins, and any instance's Dispose clears it for all of them.
		/// </summary>
		static private Graphics.Objects.ScriptObjects.IGWindow m_oWindow=null;
		static private Graphics.Objects.ScriptObjects.IGWindow Window
		{
			get
			{ return m_oWindow; }
		}


		/// <summary>
		/// Width, Height, Left, Top, Title and the window helpers below forward straight to the
		/// shared window. Before any Document is set, or after Dispose, m_oWindow is null and each
		/// of them throws NullReferenceException.
		/// </summary>
		static private double Width
		{
			get
			{ return m_oWindow.Width;}
			set
			{ m_oWindow.Width=value;}
		}


		static private double Height
		{
			get
			{ return m_oWindow.Height;}
			set
			{ m_oWindow.Height=value;}
		}


		static private double Left
		{
			get
			{ return m_oWindow.Left;}
			set
			{ m_oWindow.Left=value;}
		}


		static private double Top
		{
			get
			{ return m_oWindow.Top;}
			set
			{ m_oWindow.Top=value;}
		}


		static private string Title
		{
			get
			{ return m_oWindow.Title;}
			set
			{ m_oWindow.Title=value;}
		}


		static private void Maximize()
		{
			m_oWindow.Maximize();
		}


		static private void Minimize()
		{
			m_oWindow.Minimize();
		}


		static private void Restore()
		{
			m_oWindow.Restore();
		}


		static private void Close()
		{
			m_oWindow.Close();
		}


		static private void Print(string title)
		{
			m_oWindow.Print(title);
		}

		static private bool IsRunningWeb = false;
		
		/// <summary>
		/// The graphic-object fields start null and are filled only by the Document setter; Dispose
		/// sets them back to null.
		/// </summary>
		private Graphics.Objects.ScriptObjects.IBitmap m_Bitmap7=null;
		private Graphics.Objects.ScriptObjects.IBitmap Bitmap7
		{
			get { return m_Bitmap7; }
		}


		private Graphics.Objects.ScriptObjects.IBitmap m_Bitmap8=null;
		private Graphics.Objects.ScriptObjects.IBitmap Bitmap8
		{
			get { return m_Bitmap8; }
		}


		private Graphics.Objects.ScriptObjects.ILabel m_Label4=null;
		private Graphics.Objects.ScriptObjects.ILabel Label4
		{
			get { return m_Label4; }
		}


		private Graphics.Objects.ScriptObjects.IBitmap m_Image1=null;
		private Graphics.Objects.ScriptObjects.IBitmap Image1
		{
			get { return m_Image1; }
		}


		private Graphics.Objects.ScriptObjects.IBitmap m_Image2=null;
		private Graphics.Objects.ScriptObjects.IBitmap Image2
		{
			get { return m_Image2; }
		}


		private Graphics.Objects.ScriptObjects.ILabel m_Label1=null;
		private Graphics.Objects.ScriptObjects.ILabel Label1
		{
			get { return m_Label1; }
		}


		private Graphics.Objects.ScriptObjects.ILabel m_Label2=null;
		private Graphics.Objects.ScriptObjects.ILabel Label2
		{
			get { return m_Label2; }
		}


		private Graphics.Objects.ScriptObjects.IBitmap m_Image3=null;
		private Graphics.Objects.ScriptObjects.IBitmap Image3
		{
			get { return m_Image3; }
		}


		private Graphics.Objects.ScriptObjects.IBitmap m_Image4=null;
		private Graphics.Objects.ScriptObjects.IBitmap Image4
		{
			get { return m_Image4; }
		}


		private Graphics.Objects.ScriptObjects.ILabel m_Label3=null;
		private Graphics.Objects.ScriptObjects.ILabel Label3
		{
			get { return m_Label3; }
		}


		private Graphics.Objects.ScriptObjects.ILabel m_Label6=null;
		private Graphics.Objects.ScriptObjects.ILabel Label6
		{
			get { return m_Label6; }
		}


		private Graphics.Objects.ScriptObjects.ILabel m_Label5=null;
		private Graphics.Objects.ScriptObjects.ILabel Label5
		{
			get { return m_Label5; }
		}


		private Graphics.Objects.ScriptObjects.IBitmap m_Image5=null;
		private Graphics.Objects.ScriptObjects.IBitmap Image5
		{
			get { return m_Image5; }
		}


		private Graphics.Objects.ScriptObjects.IBitmap m_Image6=null;
		private Graphics.Objects.ScriptObjects.IBitmap Image6
		{
			get { return m_Image6; }
		}


		private Graphics.Objects.ScriptObjects.ILabel m_Label7=null;
		private Graphics.Objects.ScriptObjects.ILabel Label7
		{
			get { return m_Label7; }
		}


		private Graphics.Objects.ScriptObjects.ILabel m_Label8=null;
		private Graphics.Objects.ScriptObjects.ILabel Label8
		{
			get { return m_Label8; }
		}


		/// <summary>
		/// Each tag slot starts at ScriptTagWrapper.Default, so until setScreenTag binds a real
		/// tag, reads of the slot go to that default wrapper.
		/// </summary>
		private ScriptTagWrapper m_fValueOEE = ScriptTagWrapper.Default;
		private ScriptTagWrapper fValueOEE
		{
			get
			{
				return m_fValueOEE;
			}

			// Replacement is keyed on _Name alone. Assigning a wrapper whose name equals the
			// current one is ignored: the old object stays and no events are raised. Otherwise
			// handlers get the Changing notification while the old wrapper is still in place and
			// the Changed notification after the swap, both carrying the property name. A null
			// value throws on value._Name.
			set
			{
				if (m_fValueOEE._Name != value._Name)
				{
					OnScreenTagChanging("fValueOEE");
					m_fValueOEE = value;
					OnScreenTagChanged("fValueOEE");
				}
			}
		}


		/// <summary>
		/// The remaining slots repeat fValueOEE's name-keyed replacement, each passing its own
		/// property name to the events, the same text setScreenTag matches after upper-casing.
		/// </summary>
		private ScriptTagWrapper m_sNameOEE = ScriptTagWrapper.Default;
		private ScriptTagWrapper sNameOEE
		{
			get
			{
				return m_sNameOEE;
			}

			set
			{
				if (m_sNameOEE._Name != value._Name)
				{
					OnScreenTagChanging("sNameOEE");
					m_sNameOEE = value;
					OnScreenTagChanged("sNameOEE");
				}
			}
		}


		private ScriptTagWrapper m_iAngleOEE = ScriptTagWrapper.Default;
		private ScriptTagWrapper iAngleOEE
		{
			get
			{
				return m_iAngleOEE;
			}

			set
			{
				if (m_iAngleOEE._Name != value._Name)
				{
					OnScreenTagChanging("iAngleOEE");
					m_iAngleOEE = value;
					OnScreenTagChanged("iAngleOEE");
				}
			}
		}


		private ScriptTagWrapper m_fValueAV = ScriptTagWrapper.Default;
		private ScriptTagWrapper fValueAV
		{
			get
			{
				return m_fValueAV;
			}

			set
			{
				if (m_fValueAV._Name != value._Name)
				{
					OnScreenTagChanging("fValueAV");
					m_fValueAV = value;
					OnScreenTagChanged("fValueAV");
				}
			}
		}


		private ScriptTagWrapper m_sNameAV = ScriptTagWrapper.Default;
		private ScriptTagWrapper sNameAV
		{
			get
			{
				return m_sNameAV;
			}

			set
			{
				if (m_sNameAV._Name != value._Name)
				{
					OnScreenTagChanging("sNameAV");
					m_sNameAV = value;
					OnScreenTagChanged("sNameAV");
				}
			}
		}


		private ScriptTagWrapper m_iAngleAV = ScriptTagWrapper.Default;
		private ScriptTagWrapper iAngleAV
		{
			get
			{
				return m_iAngleAV;
			}

			set
			{
				if (m_iAngleAV._Name != value._Name)
				{
					OnScreenTagChanging("iAngleAV");
					m_iAngleAV = value;
					OnScreenTagChanged("iAngleAV");
				}
			}
		}


		private ScriptTagWrapper m_fValuePER = ScriptTagWrapper.Default;
		private ScriptTagWrapper fValuePER
		{
			get
			{
				return m_fValuePER;
			}

			set
			{
				if (m_fValuePER._Name != value._Name)
				{
					OnScreenTagChanging("fValuePER");
					m_fValuePER = value;
					OnScreenTagChanged("fValuePER");
				}
			}
		}


		private ScriptTagWrapper m_sNamePER = ScriptTagWrapper.Default;
		private ScriptTagWrapper sNamePER
		{
			get
			{
				return m_sNamePER;
			}

			set
			{
				if (m_sNamePER._Name != value._Name)
				{
					OnScreenTagChanging("sNamePER");
					m_sNamePER = value;
					OnScreenTagChanged("sNamePER");
				}
			}
		}


		private ScriptTagWrapper m_iAnglePER = ScriptTagWrapper.Default;
		private ScriptTagWrapper iAnglePER
		{
			get
			{
				return m_iAnglePER;
			}

			set
			{
				if (m_iAnglePER._Name != value._Name)
				{
					OnScreenTagChanging("iAnglePER");
					m_iAnglePER = value;
					OnScreenTagChanged("iAnglePER");
				}
			}
		}


		private ScriptTagWrapper m_fValueQUA = ScriptTagWrapper.Default;
		private ScriptTagWrapper fValueQUA
		{
			get
			{
				return m_fValueQUA;
			}

			set
			{
				if (m_fValueQUA._Name != value._Name)
				{
					OnScreenTagChanging("fValueQUA");
					m_fValueQUA = value;
					OnScreenTagChanged("fValueQUA");
				}
			}
		}


		private ScriptTagWrapper m_sNameQUA = ScriptTagWrapper.Default;
		private ScriptTagWrapper sNameQUA
		{
			get
			{
				return m_sNameQUA;
			}

			set
			{
				if (m_sNameQUA._Name != value._Name)
				{
					OnScreenTagChanging("sNameQUA");
					m_sNameQUA = value;
					OnScreenTagChanged("sNameQUA");
				}
			}
		}


		private ScriptTagWrapper m_iAngleQUA = ScriptTagWrapper.Default;
		private ScriptTagWrapper iAngleQUA
		{
			get
			{
				return m_iAngleQUA;
			}

			set
			{
				if (m_iAngleQUA._Name != value._Name)
				{
					OnScreenTagChanging("iAngleQUA");
					m_iAngleQUA = value;
					OnScreenTagChanged("iAngleQUA");
				}
			}
		}


		/// <summary>
		/// Upper-cases the name so that matching ignores case; for example, "fvalueoee" and
		/// "FValueOEE" both reach fValueOEE. A name outside the twelve cases is silently ignored,
		/// and a null name throws on ToUpper.
		/// </summary>
		public void setScreenTag(string varName, ScriptTagWrapper tag)
		{
			string varNameU = varName.ToUpper();
			switch (varNameU)
			{
				case "FVALUEOEE": fValueOEE = tag; break;
				case "SNAMEOEE": sNameOEE = tag; break;
				case "IANGLEOEE": iAngleOEE = tag; break;
				case "FVALUEAV": fValueAV = tag; break;
				case "SNAMEAV": sNameAV = tag; break;
				case "IANGLEAV": iAngleAV = tag; break;
				case "FVALUEPER": fValuePER = tag; break;
				case "SNAMEPER": sNamePER = tag; break;
				case "IANGLEPER": iAnglePER = tag; break;
				case "FVALUEQUA": fValueQUA = tag; break;
				case "SNAMEQUA": sNameQUA = tag; break;
				case "IANGLEQUA": iAngleQUA = tag; break;
			}
		}


		/// <summary>
		/// Uses the same case-insensitive lookup as setScreenTag. An unknown name returns null
		/// rather than the Default wrapper.
		/// </summary>
		public ScriptTagWrapper getScreenTag(string varName)
		{
			string varNameU = varName.ToUpper();
			switch (varNameU)
			{
				case "FVALUEOEE": return fValueOEE;
				case "SNAMEOEE": return sNameOEE;
				case "IANGLEOEE": return iAngleOEE;
				case "FVALUEAV": return fValueAV;
				case "SNAMEAV": return sNameAV;
				case "IANGLEAV": return iAngleAV;
				case "FVALUEPER": return fValuePER;
				case "SNAMEPER": return sNamePER;
				case "IANGLEPER": return iAnglePER;
				case "FVALUEQUA": return fValueQUA;
				case "SNAMEQUA": return sNameQUA;
				case "IANGLEQUA": return iAngleQUA;
			}
			return null;
		}


		/// <summary>
		/// Turns a screen-tag expression into a runtime reference. The part before the first dot,
		/// with every '#' removed, names the slot, and the last '/' segment of that slot's tag name
		/// replaces it; later dot segments are appended unchanged. Example: "#fValueOEE.Quality"
		/// bound to a tag named "Area/Line1/OEE" gives "OEE.Quality", which goes to
		/// ScreenTagItem.NormalizeRuntimeCall. An unknown slot makes getScreenTag return null and
		/// the _Name access throw; the catch turns that and any other failure into a null result.
		/// </summary>
		public object getScreenTagValue(string screenTagExpr)
		{
			try
			{
				//for supporting subtag
				string[] tagExprArr=new string[]{ screenTagExpr };
				// Without a dot the whole expression stays one segment, so nothing is appended
				// below.
				if(screenTagExpr.Contains('.'))
				{
					tagExprArr=screenTagExpr.Split('.');
				}
				string val=this.getScreenTag(tagExprArr[0].Replace('#'.ToString(),""))._Name.Split('/').Last();
				if(tagExprArr.Length>1)
				{
					for(int i=1;i<tagExprArr.Length;i++)
					{
						val+="."+tagExprArr[i];
					}
				}
				return ScreenTagItem.NormalizeRuntimeCall(val);
		}
			catch
			{
			}
			return null;
		}


		public event Graphics.ScreenTagChangingHandler ScreenTagChanging;
		/// <summary>
		/// Keeps a handler from being subscribed twice. When the event already has subscribers,
		/// entries with the same method and target are removed before the handler is added, so
		/// registering the same handler twice leaves one copy.
		/// </summary>
		public void RegisterOnScreenTagChanging(Graphics.ScreenTagChangingHandler handler)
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


		/// <summary>
		/// Matches by method and target rather than delegate identity, so a freshly created
		/// delegate for the same instance method removes the earlier one. GetInvocationList returns
		/// a separate array, so removing entries inside the loop does not disturb the iteration.
		/// Every matching entry is removed, not only the first.
		/// </summary>
		public void UnregisterOnScreenTagChanging(Graphics.ScreenTagChangingHandler handler)
		{
			if (this.ScreenTagChanging != null)
			{
				foreach (Delegate d in ScreenTagChanging.GetInvocationList())
				{
					if ((d.Method == handler.Method) && (d.Target == handler.Target))
					{
						this.ScreenTagChanging -= (Graphics.ScreenTagChangingHandler)d;
					}
				}
			}
		}


		/// <summary>
		/// Raised synchronously from the slot setters before the wrapper is replaced; with no
		/// subscribers nothing happens.
		/// </summary>
		private void OnScreenTagChanging(string screenTag)
		{
			if (this.ScreenTagChanging != null)
			{
				this.ScreenTagChanging(screenTag);
			}
		}


		public event Graphics.ScreenTagChangedHandler ScreenTagChanged;
		/// <summary>
		/// Uses the same duplicate-avoiding registration as RegisterOnScreenTagChanging, for the
		/// changed event.
		/// </summary>
		public void RegisterOnScreenTagChanged(Graphics.ScreenTagChangedHandler handler)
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


		public void UnregisterOnScreenTagChanged(Graphics.ScreenTagChangedHandler handler)
		{
			if (this.ScreenTagChanged != null)
			{
				foreach (Delegate d in ScreenTagChanged.GetInvocationList())
				{
					if ((d.Method == handler.Method) && (d.Target == handler.Target))
					{
						this.ScreenTagChanged -= (Graphics.ScreenTagChangedHandler)d;
					}
				}
			}
		}


		/// <summary>
		/// Raised after the new wrapper is stored, so handlers reading the slot already see the new
		/// tag.
		/// </summary>
		private void OnScreenTagChanged(string screenTag)
		{
			if (this.ScreenTagChanged != null)
			{
				this.ScreenTagChanged(screenTag);
			}
		}


		/// <summary>
		/// Disposes each graphic object and nulls its field, so a second call finds nothing left
		/// and does nothing. The window is only dropped from the static field, not closed or
		/// disposed, which also detaches it from every other instance. Tag wrappers and event
		/// subscriptions are left as they are.
		/// </summary>
		public void Dispose()
		{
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


			if (m_Label4 != null)
			{
				m_Label4.Dispose();
				m_Label4 = null;
			}


			if (m_Image1 != null)
			{
				m_Image1.Dispose();
				m_Image1 = null;
			}


			if (m_Image2 != null)
			{
				m_Image2.Dispose();
				m_Image2 = null;
			}


			if (m_Label1 != null)
			{
				m_Label1.Dispose();
				m_Label1 = null;
			}


			if (m_Label2 != null)
			{
				m_Label2.Dispose();
				m_Label2 = null;
			}


			if (m_Image3 != null)
			{
				m_Image3.Dispose();
				m_Image3 = null;
			}


			if (m_Image4 != null)
			{
				m_Image4.Dispose();
				m_Image4 = null;
			}


			if (m_Label3 != null)
			{
				m_Label3.Dispose();
				m_Label3 = null;
			}


			if (m_Label6 != null)
			{
				m_Label6.Dispose();
				m_Label6 = null;
			}


			if (m_Label5 != null)
			{
				m_Label5.Dispose();
				m_Label5 = null;
			}


			if (m_Image5 != null)
			{
				m_Image5.Dispose();
				m_Image5 = null;
			}


			if (m_Image6 != null)
			{
				m_Image6.Dispose();
				m_Image6 = null;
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


			if (m_oWindow != null)
			{
				m_oWindow = null;
			}

		}
		/// <summary>
		/// Each Func____, GetTags and GetScreenTags group sharing one suffix serves one slot, and
		/// the twelve groups cover the twelve slots once each. Func____ ignores its argument and
		/// returns the slot's current Value, GetTags lists no extra tags, and GetScreenTags lists
		/// the slot's subscribed property. This group serves iAngleOEE.
		/// </summary>
		public object Func____6893dfa7_2d87_4692_b67c_7a130e7c54da(ITagProperty[] Dynamic_Tag_Var_For_Script)
		{
			return iAngleOEE.Value;
		}
		public ITagProperty[] GetTags6893dfa7_2d87_4692_b67c_7a130e7c54da()
		{
			return new ITagProperty[0];
		}
		/// <summary>
		/// The property comes from whatever wrapper the slot holds at call time, so an array
		/// fetched before a later setScreenTag swap was built from the previous wrapper.
		/// </summary>
		public ITagProperty[] GetScreenTags6893dfa7_2d87_4692_b67c_7a130e7c54da()
		{
			return new ITagProperty[] { iAngleOEE.GetSubscribedProperty(), };
		}
		/// <summary>
		/// Returns fValueOEE's current Value; the argument is not read.
		/// </summary>
		public object Func____0ad33e3a_9361_4edd_bf5f_85d5bd1e68b3(ITagProperty[] Dynamic_Tag_Var_For_Script)
		{
			return fValueOEE.Value;
		}
		public ITagProperty[] GetTags0ad33e3a_9361_4edd_bf5f_85d5bd1e68b3()
		{
			return new ITagProperty[0];
		}
		public ITagProperty[] GetScreenTags0ad33e3a_9361_4edd_bf5f_85d5bd1e68b3()
		{
			return new ITagProperty[] { fValueOEE.GetSubscribedProperty(), };
		}
		/// <summary>
		/// Returns iAngleAV's current Value; the argument is not read.
		/// </summary>
		public object Func____75b5961c_45a3_4084_a224_30bb657bbeb3(ITagProperty[] Dynamic_Tag_Var_For_Script)
		{
			return iAngleAV.Value;
		}
		public ITagProperty[] GetTags75b5961c_45a3_4084_a224_30bb657bbeb3()
		{
			return new ITagProperty[0];
		}
		public ITagProperty[] GetScreenTags75b5961c_45a3_4084_a224_30bb657bbeb3()
		{
			return new ITagProperty[] { iAngleAV.GetSubscribedProperty(), };
		}
		public object Func____c21d008f_45f7_45e5_8ab6_55fe28f8974c(ITagProperty[] Dynamic_Tag_Var_For_Script)
		{
			return fValueAV.Value;
		}
		public ITagProperty[] GetTagsc21d008f_45f7_45e5_8ab6_55fe28f8974c()
		{
			return new ITagProperty[0];
		}
		public ITagProperty[] GetScreenTagsc21d008f_45f7_45e5_8ab6_55fe28f8974c()
		{
			return new ITagProperty[] { fValueAV.GetSubscribedProperty(), };
		}
		/// <summary>
		/// Returns sNameAV's current Value, which reads the Default wrapper until that slot is
		/// bound.
		/// </summary>
		public object Func____718ce43d_d746_477f_8c70_ddc60e74b664(ITagProperty[] Dynamic_Tag_Var_For_Script)
		{
			return sNameAV.Value;
		}
		public ITagProperty[] GetTags718ce43d_d746_477f_8c70_ddc60e74b664()
		{
			return new ITagProperty[0];
		}
		public ITagProperty[] GetScreenTags718ce43d_d746_477f_8c70_ddc60e74b664()
		{
			return new ITagProperty[] { sNameAV.GetSubscribedProperty(), };
		}
		public object Func____6e4a2588_8e49_4034_9bc0_941b36743f3f(ITagProperty[] Dynamic_Tag_Var_For_Script)
		{
			return iAnglePER.Value;
		}
		public ITagProperty[] GetTags6e4a2588_8e49_4034_9bc0_941b36743f3f()
		{
			return new ITagProperty[0];
		}
		public ITagProperty[] GetScreenTags6e4a2588_8e49_4034_9bc0_941b36743f3f()
		{
			return new ITagProperty[] { iAnglePER.GetSubscribedProperty(), };
		}
		public object Func____254e9201_9198_4446_9b9e_98e29c26ae82(ITagProperty[] Dynamic_Tag_Var_For_Script)
		{
			return fValuePER.Value;
		}
		public ITagProperty[] GetTags254e9201_9198_4446_9b9e_98e29c26ae82()
		{
			return new ITagProperty[0];
		}
		public ITagProperty[] GetScreenTags254e9201_9198_4446_9b9e_98e29c26ae82()
		{
			return new ITagProperty[] { fValuePER.GetSubscribedProperty(), };
		}
		public object Func____07b1bc51_0fb5_4ad3_adec_d20c657f56ea(ITagProperty[] Dynamic_Tag_Var_For_Script)
		{
			return sNamePER.Value;
		}
		public ITagProperty[] GetTags07b1bc51_0fb5_4ad3_adec_d20c657f56ea()
		{
			return new ITagProperty[0];
		}
		public ITagProperty[] GetScreenTags07b1bc51_0fb5_4ad3_adec_d20c657f56ea()
		{
			return new ITagProperty[] { sNamePER.GetSubscribedProperty(), };
		}
		/// <summary>
		/// Returns sNameOEE's current Value; the argument is not read.
		/// </summary>
		public object Func____236b3e11_cb2d_4cc3_a831_4cc0f455a741(ITagProperty[] Dynamic_Tag_Var_For_Script)
		{
			return sNameOEE.Value;
		}
		public ITagProperty[] GetTags236b3e11_cb2d_4cc3_a831_4cc0f455a741()
		{
			return new ITagProperty[0];
		}
		public ITagProperty[] GetScreenTags236b3e11_cb2d_4cc3_a831_4cc0f455a741()
		{
			return new ITagProperty[] { sNameOEE.GetSubscribedProperty(), };
		}
		public object Func____43f7e3c7_5159_4a62_8da7_71d577887fb3(ITagProperty[] Dynamic_Tag_Var_For_Script)
		{
			return iAngleQUA.Value;
		}
		public ITagProperty[] GetTags43f7e3c7_5159_4a62_8da7_71d577887fb3()
		{
			return new ITagProperty[0];
		}
		public ITagProperty[] GetScreenTags43f7e3c7_5159_4a62_8da7_71d577887fb3()
		{
			return new ITagProperty[] { iAngleQUA.GetSubscribedProperty(), };
		}
		public object Func____624d66cd_c020_4d57_8d3c_42037b1c24a2(ITagProperty[] Dynamic_Tag_Var_For_Script)
		{
			return fValueQUA.Value;
		}
		public ITagProperty[] GetTags624d66cd_c020_4d57_8d3c_42037b1c24a2()
		{
			return new ITagProperty[0];
		}
		public ITagProperty[] GetScreenTags624d66cd_c020_4d57_8d3c_42037b1c24a2()
		{
			return new ITagProperty[] { fValueQUA.GetSubscribedProperty(), };
		}
		/// <summary>
		/// Returns sNameQUA's current Value; the argument is not read.
		/// </summary>
		public object Func____38a69ae1_be5d_4f82_b79e_d51f2a1dff7f(ITagProperty[] Dynamic_Tag_Var_For_Script)
		{
			return sNameQUA.Value;
		}
		public ITagProperty[] GetTags38a69ae1_be5d_4f82_b79e_d51f2a1dff7f()
		{
			return new ITagProperty[0];
		}
		public ITagProperty[] GetScreenTags38a69ae1_be5d_4f82_b79e_d51f2a1dff7f()
		{
			return new ITagProperty[] { sNameQUA.GetSubscribedProperty(), };
		}
		/// <summary>
		/// Ignores sender and passes the text "Startup" to RunServiceClientHelper.RunServiceClient.
		/// </summary>
		public void Startup(Kernel.Logic.ILogicalUnit sender)
		{
			RunServiceClientHelper.RunServiceClient("Startup");
		}
	}
}
