/*
 * Script logic for one screen document: it supplies tag lists for bound expressions, evaluates
 * those expressions, runs a counter on two tags, and keeps references to the screen's named
 * graphic objects. Most expressions come as three methods sharing a suffix: GetTags… looks up
 * ITagProperty objects through ViewerTagManager, GetScreenTags… returns an empty array, and
 * Func____… reads ValueScript from element 0 of the array it receives. OnOpen zeroes the INT4 and
 * FLOAT tags, and OnWhile adds 5 to the FLOAT tag on each call while the BOOL tag is true. The
 * Document setter stores the window in a static field and resolves the controls, so it must run
 * before any window member or control property is used. Dispose releases the controls and clears
 * that shared window reference.
 */
using System;
using System.Linq;
using Graphics;
using Graphics.Objects.ScriptObjects;
using Kernel.AppClient;
using Kernel.Logic;
using Kernel.Tag;

namespace ValroVo.CustomLogic
{
    /// <summary>
    /// Control references are per instance, but the window reference and the window members are
    /// static, so every instance of this class shares one window.
    /// </summary>
    public class ScrSymbols : IDocumentLogic, IDisposable
    {
        #region TAGs
        public ITagProperty[] GetTagsddc031c8_f851_42c1_89f0_e3172fdcbaa9()
        {
            // Both slots start null and are filled in order, so if the second lookup throws, the
            // first tag is kept and slot 1 stays null; if the first throws, both stay null.
            var tags = new ITagProperty[2];
            try
            {
              tags[0] = ViewerTagManager.GetTagProperty("VT_INT4[" + 22 + "];0", true);
              tags[1] = ViewerTagManager.GetTagProperty("VT_FLOAT[" + 9 + "];0", true);
            }
            catch (Exception) { return tags; }

            return tags;
        }
        /// <summary>
        /// A new empty array is returned on every call, never null, because the expression uses no
        /// screen tags.
        /// </summary>
        public ITagProperty[] GetScreenTagsddc031c8_f851_42c1_89f0_e3172fdcbaa9()
        {
            return new ITagProperty[0];
        }
        public ITagProperty[] GetTagsb98003c8_a4e5_4024_8f83_f9ddd2ba3289()
        {
            // Same pattern with the BOOL and FLOAT tags, the two tags OnWhile tests and
            // increments; a failed lookup leaves its slot and any later slot null.
            var tags = new ITagProperty[2];
            try
            {
              tags[0] = ViewerTagManager.GetTagProperty("VT_BOOL[" + 0 + "];0", true);
              tags[1] = ViewerTagManager.GetTagProperty("VT_FLOAT[" + 9 + "];0", true);
            }
            catch (Exception) { return tags; }

            return tags;
        }
        public ITagProperty[] GetScreenTagsb98003c8_a4e5_4024_8f83_f9ddd2ba3289()
        {
            return new ITagProperty[0];
        }
        /// <summary>
        /// Reads ValueScript at call time. The argument must hold at least one element, or indexing
        /// throws IndexOutOfRangeException, and element 0 must not be null.
        /// </summary>
        public object Func____33d57ec1_ec6a_4ad2_a558_8f51d4bb499d(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            return Dynamic_Tag_Var_For_Script[0].ValueScript;
        }
        public Kernel.Tag.ITagProperty[] GetTags33d57ec1_ec6a_4ad2_a558_8f51d4bb499d()
        {
            // One-element array holding the FLOAT tag, so index 0 is the only valid index. The
            // second argument true is passed on every lookup in this class.
            return new ITagProperty[] { ViewerTagManager.GetTagProperty("VT_FLOAT[" + 9 + "];0", true) };
        }
        public ITagProperty[] GetScreenTags33d57ec1_ec6a_4ad2_a558_8f51d4bb499d()
        {
            return new ITagProperty[0];
        }
        public object Func____8eb3aef5_4f26_4202_84bc_1fb190c4d4c0(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            // Returns the tag's current ValueScript unchanged, with no conversion or formatting.
            return Dynamic_Tag_Var_For_Script[0].ValueScript;
        }
        public Kernel.Tag.ITagProperty[] GetTags8eb3aef5_4f26_4202_84bc_1fb190c4d4c0()
        {
            // One-element array holding the INT4 tag, which OnOpen sets to 0.
            return new ITagProperty[] { ViewerTagManager.GetTagProperty("VT_INT4[" + 22 + "];0", true) };
        }
        public ITagProperty[] GetScreenTags8eb3aef5_4f26_4202_84bc_1fb190c4d4c0()
        {
            return new ITagProperty[0];
        }
        public object Func____9eab4e32_e538_453e_a99d_8132fddb719c(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            // Same read as the other Func____ methods: only element 0 is used, and any further
            // elements are ignored.
            return Dynamic_Tag_Var_For_Script[0].ValueScript;
        }
        public Kernel.Tag.ITagProperty[] GetTags9eab4e32_e538_453e_a99d_8132fddb719c()
        {
            return new ITagProperty[] { ViewerTagManager.GetTagProperty("VT_INT4[" + 22 + "];0", true) };
        }
        public ITagProperty[] GetScreenTags9eab4e32_e538_453e_a99d_8132fddb719c()
        {
            return new ITagProperty[0];
        }
        public object Func____3f9eccb9_9bae_4643_9443_9722eaa5c758(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            return Dynamic_Tag_Var_For_Script[0].ValueScript;
        }
        public Kernel.Tag.ITagProperty[] GetTags3f9eccb9_9bae_4643_9443_9722eaa5c758()
        {
            // One-element array holding the BOOL tag, whose value decides in OnWhile whether the
            // FLOAT tag grows.
            return new ITagProperty[] { ViewerTagManager.GetTagProperty("VT_BOOL[" + 0 + "];0", true) };
        }
        public ITagProperty[] GetScreenTags3f9eccb9_9bae_4643_9443_9722eaa5c758()
        {
            return new ITagProperty[0];
        }
        public object Func____0cc8f46f_3806_457c_9a22_a1bb0d0fa9f3(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            // The value is read again on each call, so it reflects the latest write to the tag.
            return Dynamic_Tag_Var_For_Script[0].ValueScript;
        }
        public Kernel.Tag.ITagProperty[] GetTags0cc8f46f_3806_457c_9a22_a1bb0d0fa9f3()
        {
            // The tag name is rebuilt by string concatenation on every call and is identical to
            // the INT4 name used in OnOpen.
            return new ITagProperty[] { ViewerTagManager.GetTagProperty("VT_INT4[" + 22 + "];0", true) };
        }
        public ITagProperty[] GetScreenTags0cc8f46f_3806_457c_9a22_a1bb0d0fa9f3()
        {
            return new ITagProperty[0];
        }
        public object Func____e0e269f5_6e1e_4224_a195_8603afd3ad3e(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            return Dynamic_Tag_Var_For_Script[0].ValueScript;
        }
        public Kernel.Tag.ITagProperty[] GetTagse0e269f5_6e1e_4224_a195_8603afd3ad3e()
        {
            return new ITagProperty[] { ViewerTagManager.GetTagProperty("VT_INT4[" + 22 + "];0", true) };
        }
        public ITagProperty[] GetScreenTagse0e269f5_6e1e_4224_a195_8603afd3ad3e()
        {
            return new ITagProperty[0];
        }
        public object Func____ae77ee38_e38e_4d8e_9d90_1d35a04e43a7(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            return Dynamic_Tag_Var_For_Script[0].ValueScript;
        }
        public Kernel.Tag.ITagProperty[] GetTagsae77ee38_e38e_4d8e_9d90_1d35a04e43a7()
        {
            return new ITagProperty[] { ViewerTagManager.GetTagProperty("VT_INT4[" + 22 + "];0", true) };
        }
        public ITagProperty[] GetScreenTagsae77ee38_e38e_4d8e_9d90_1d35a04e43a7()
        {
            return new ITagProperty[0];
        }
        public object Func____07f71176_8df5_475a_9666_36a151c0422a(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            return Dynamic_Tag_Var_For_Script[0].ValueScript;
        }
        public Kernel.Tag.ITagProperty[] GetTags07f71176_8df5_475a_9666_36a151c0422a()
        {
            // INT4 lookup again, identical to the earlier ones, so these expressions all see the
            // same tag value.
            return new ITagProperty[] { ViewerTagManager.GetTagProperty("VT_INT4[" + 22 + "];0", true) };
        }
        public ITagProperty[] GetScreenTags07f71176_8df5_475a_9666_36a151c0422a()
        {
            return new ITagProperty[0];
        }
        public object Func____d97d05c4_cd1f_48b9_b837_27f0e58a83e9(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            return Dynamic_Tag_Var_For_Script[0].ValueScript;
        }
        public Kernel.Tag.ITagProperty[] GetTagsd97d05c4_cd1f_48b9_b837_27f0e58a83e9()
        {
            return new ITagProperty[] { ViewerTagManager.GetTagProperty("VT_INT4[" + 22 + "];0", true) };
        }
        public ITagProperty[] GetScreenTagsd97d05c4_cd1f_48b9_b837_27f0e58a83e9()
        {
            return new ITagProperty[0];
        }
        public object Func____a06469ed_9188_4652_b08c_dd22c71e3044(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            return Dynamic_Tag_Var_For_Script[0].ValueScript;
        }
        public Kernel.Tag.ITagProperty[] GetTagsa06469ed_9188_4652_b08c_dd22c71e3044()
        {
            return new ITagProperty[] { ViewerTagManager.GetTagProperty("VT_INT4[" + 22 + "];0", true) };
        }
        public ITagProperty[] GetScreenTagsa06469ed_9188_4652_b08c_dd22c71e3044()
        {
            return new ITagProperty[0];
        }
        public object Func____3358cc8b_01f4_41eb_8308_e23d0ce34139(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            return Dynamic_Tag_Var_For_Script[0].ValueScript;
        }
        public Kernel.Tag.ITagProperty[] GetTags3358cc8b_01f4_41eb_8308_e23d0ce34139()
        {
            return new ITagProperty[] { ViewerTagManager.GetTagProperty("VT_INT4[" + 22 + "];0", true) };
        }
        public ITagProperty[] GetScreenTags3358cc8b_01f4_41eb_8308_e23d0ce34139()
        {
            return new ITagProperty[0];
        }
        /// <summary>
        /// A null ValueScript or an empty array fails here just as it does in the plain read
        /// methods.
        /// </summary>
        public object Func____c5142bb6_1a35_402d_9e6b_f349c8889a63(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            // The tag value is wrapped between two fixed ScriptVar strings. A version value V
            // produces "ValroVo V Symbol Library". The parts are joined in this order, so the
            // prefix stays first.
            return ((ScriptVar)"ValroVo " + Dynamic_Tag_Var_For_Script[0].ValueScript + (ScriptVar)" Symbol Library");
        }
        /// <summary>
        /// One-element array holding the version tag, looked up by a fixed full name rather than a
        /// typed index string.
        /// </summary>
        public Kernel.Tag.ITagProperty[] GetTagsc5142bb6_1a35_402d_9e6b_f349c8889a63()
        {
            return new ITagProperty[] { ViewerTagManager.GetTagProperty("ADISRAVALROVOVERSION;0", true) };
        }
        public ITagProperty[] GetScreenTagsc5142bb6_1a35_402d_9e6b_f349c8889a63()
        {
            return new ITagProperty[0];
        }
        public object Func____3554cea0_d1b1_410c_863a_96fbb19b56f2(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            return Dynamic_Tag_Var_For_Script[0].ValueScript;
        }
        public Kernel.Tag.ITagProperty[] GetTags3554cea0_d1b1_410c_863a_96fbb19b56f2()
        {
            // FLOAT tag, the one OnWhile adds 5 to, so an expression reading it shows the running
            // sum.
            return new ITagProperty[] { ViewerTagManager.GetTagProperty("VT_FLOAT[" + 9 + "];0", true) };
        }
        public ITagProperty[] GetScreenTags3554cea0_d1b1_410c_863a_96fbb19b56f2()
        {
            return new ITagProperty[0];
        }
        public object Func____39b73041_78a0_4fc8_990e_ec1734948a38(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            return Dynamic_Tag_Var_For_Script[0].ValueScript;
        }
        public Kernel.Tag.ITagProperty[] GetTags39b73041_78a0_4fc8_990e_ec1734948a38()
        {
            // Same FLOAT lookup as above; each call returns a fresh array.
            return new ITagProperty[] { ViewerTagManager.GetTagProperty("VT_FLOAT[" + 9 + "];0", true) };
        }
        public ITagProperty[] GetScreenTags39b73041_78a0_4fc8_990e_ec1734948a38()
        {
            return new ITagProperty[0];
        }
        public object Func____ead5f30f_4bc6_4b48_8797_39089b1f26ad(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            return Dynamic_Tag_Var_For_Script[0].ValueScript;
        }
        public Kernel.Tag.ITagProperty[] GetTagsead5f30f_4bc6_4b48_8797_39089b1f26ad()
        {
            return new ITagProperty[] { ViewerTagManager.GetTagProperty("VT_FLOAT[" + 9 + "];0", true) };
        }
        public ITagProperty[] GetScreenTagsead5f30f_4bc6_4b48_8797_39089b1f26ad()
        {
            return new ITagProperty[0];
        }
        public object Func____fc2cc01b_0af8_4006_ae0a_d439ab6578a5(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            return Dynamic_Tag_Var_For_Script[0].ValueScript;
        }
        public Kernel.Tag.ITagProperty[] GetTagsfc2cc01b_0af8_4006_ae0a_d439ab6578a5()
        {
            return new ITagProperty[] { ViewerTagManager.GetTagProperty("VT_FLOAT[" + 9 + "];0", true) };
        }
        public ITagProperty[] GetScreenTagsfc2cc01b_0af8_4006_ae0a_d439ab6578a5()
        {
            return new ITagProperty[0];
        }
        public object Func____19134db1_d6a9_46a5_8d30_e4f7aa8b6e55(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            return Dynamic_Tag_Var_For_Script[0].ValueScript;
        }
        public Kernel.Tag.ITagProperty[] GetTags19134db1_d6a9_46a5_8d30_e4f7aa8b6e55()
        {
            // INT4 lookup for this expression; like the others, it passes true as the second
            // argument.
            return new ITagProperty[] { ViewerTagManager.GetTagProperty("VT_INT4[" + 22 + "];0", true) };
        }
        public ITagProperty[] GetScreenTags19134db1_d6a9_46a5_8d30_e4f7aa8b6e55()
        {
            return new ITagProperty[0];
        }
        
        #endregion /* TAGs */
        #region TAG script setter functions
        /// <summary>
        /// Has an empty body, so a value passed here is not stored and has no effect.
        /// </summary>
        public void setScreenTag(string varName, ScriptTagWrapper tag)
        {           
        }
        
        #endregion
        #region TAG script getter functions
        /// <summary>
        /// Returns null for every varName, so this document resolves no screen tag by name.
        /// </summary>
        public Kernel.Tag.ScriptTagWrapper getScreenTag(string varName)
        {
            return null;
        }

        /// <summary>
        /// Gets tag value
        /// </summary>
        /// <param name="screenTagExpr">Screen Tag e.g. "#A5.ValueRaw" or "#A5"</param>
        public object getScreenTagValue(string screenTagExpr)
        {
            // Any exception in the body is caught and ends in the null return below. As
            // getScreenTag here returns null for every name, reading _Name throws and the method
            // returns null.
            try
            {
                // Without a dot, the whole expression is the tag reference and there are no
                // property parts to append.
                string[] tagExpr = new string[] { screenTagExpr };
                if (screenTagExpr.Contains('.'))
                {
                    // Example: "#A5.ValueRaw" splits into ["#A5", "ValueRaw"]. Part 0 loses every
                    // '#' before the lookup, so it becomes "A5".
                    tagExpr = screenTagExpr.Split('.');
                }

                //Screen Tag Name
                string screenTag = getScreenTag(tagExpr[0].Replace('#'.ToString(), ""))._Name;
                // A null or empty name stops here with null before any splitting.
                if (string.IsNullOrEmpty(screenTag)) return null;

                //Get last after '/'
                screenTag = screenTag.Split('/').Last();

                //Append other parts.
                if (tagExpr.Length > 1)
                {
                    // Parts after the first are rejoined in order with their dots: a resolved name
                    // "Area/Tank" is cut to "Tank", and with ["#A5", "ValueRaw"] the result is
                    // "Tank.ValueRaw".
                    for (int i = 1; i < tagExpr.Length; i++)
                    {
                        screenTag += "." + tagExpr[i];
                    }
                }

                // The rebuilt string goes to ScreenTagItem.NormalizeRuntimeCall, and its result is
                // returned as is.
                return ScreenTagItem.NormalizeRuntimeCall(screenTag);
            }
            catch
            {
            }
            return null;
        }
        #endregion

        #region Screen Tag Changing Event
        public event ScreenTagChangingHandler ScreenTagChanging;
        /// <summary>
        /// Keeps at most one copy of each handler. When the event already has subscribers, any
        /// entry with the same method and target is removed before adding, so registering the same
        /// handler twice leaves one entry.
        /// </summary>
        public void RegisterOnScreenTagChanging(ScreenTagChangingHandler handler)
        {
            if (ScreenTagChanging == null)
            {
                ScreenTagChanging += handler;
            }
            else
            {
                // Removal runs before adding, so the handler ends up last in the invocation order.
                UnregisterOnScreenTagChanging(handler);
                ScreenTagChanging += handler;
            }
        }
        /// <summary>
        /// Matches by Method and Target instead of delegate identity, so a newly created delegate
        /// for the same method on the same object still removes the stored one. Every matching
        /// entry is removed; if none match, nothing changes.
        /// </summary>
        public void UnregisterOnScreenTagChanging(ScreenTagChangingHandler handler)
        {
            if (ScreenTagChanging != null)
            {
                // GetInvocationList returns a separate array, so removing from the event inside
                // the loop does not disturb the iteration.
                foreach (Delegate d in ScreenTagChanging.GetInvocationList())
                {
                    if ((d.Method == handler.Method) && (d.Target == handler.Target))
                    {
                        // The stored delegate d is removed, not handler, because d is the exact
                        // instance held in the list.
                        ScreenTagChanging -= (ScreenTagChangingHandler)d;
                    }
                }
            }
        }
        #endregion   
     
       
        /// <summary>
        /// Sets the INT4 and FLOAT tags to 0. The FLOAT tag is the one OnWhile accumulates into, so
        /// the sum restarts from 0 after each OnOpen call.
        /// </summary>
        public void OnOpen(ILogicalUnit sender)
        {
            ViewerTagManager.GetTagProperty("VT_INT4[" +22+ "];0"  ,true).ValueScript = 0 ;
            ViewerTagManager.GetTagProperty("VT_FLOAT[" +9+ "];0"  ,true).ValueScript = 0 ;
        }
        
        
        /// <summary>
        /// Each call adds 5 to the FLOAT tag while the BOOL tag is true. Starting from 0 after
        /// OnOpen, three calls with the flag set give 15; calls with the flag false leave the value
        /// unchanged.
        /// </summary>
        public void OnWhile(ILogicalUnit sender)
        {
            // The direct cast requires the BOOL tag's value to convert to bool; otherwise the cast
            // throws.
            if((bool)ViewerTagManager.GetTagProperty("VT_BOOL[" +0+ "];0" ,true).ValueScript)
            {
              // The tag is looked up twice. The right side is read first, so the stored result is
              // the old value plus 5.
              ViewerTagManager.GetTagProperty("VT_FLOAT[" +9+ "];0" ,true).ValueScript = ViewerTagManager.GetTagProperty("VT_FLOAT[" +9+ "];0" ,true).ValueScript +5;
            }
        }
         
             
        /// <summary>
        /// GDocumentWrapper
        /// </summary>
        public IGDocumentWrapper Document
        {
            // Resolves each named object once and keeps the reference. A direct cast throws
            // InvalidCastException if the object has a different type; a null lookup result stays
            // null and leaves its property null.
            set
            {
                // m_oWindow is static, so setting Document on any instance replaces the window
                // used by every instance.
                m_oWindow = value.getWindow();
                this.m_Symbol18 = (ISymbol)((IGDocumentWrapper)value).getScriptGraphicObjectByName("Symbol18");
                this.m_Symbol17 = (ISymbol)((IGDocumentWrapper)value).getScriptGraphicObjectByName("Symbol17");
                this.m_Symbol16 = (ISymbol)((IGDocumentWrapper)value).getScriptGraphicObjectByName("Symbol16");
                this.m_Symbol15 = (ISymbol)((IGDocumentWrapper)value).getScriptGraphicObjectByName("Symbol15");
                this.m_Symbol31 = (ISymbol)((IGDocumentWrapper)value).getScriptGraphicObjectByName("Symbol31");
                this.m_Symbol1 = (ISymbol)((IGDocumentWrapper)value).getScriptGraphicObjectByName("Symbol1");
                this.m_Symbol2 = (ISymbol)((IGDocumentWrapper)value).getScriptGraphicObjectByName("Symbol2");
                this.m_Symbol3 = (ISymbol)((IGDocumentWrapper)value).getScriptGraphicObjectByName("Symbol3");
                this.m_Symbol4 = (ISymbol)((IGDocumentWrapper)value).getScriptGraphicObjectByName("Symbol4");
                // ComboBox1, Label1, Label2, Label7 and CheckBox1 are cast to their own
                // interfaces; all other names are cast to ISymbol.
                this.m_ComboBox1 = (IComboBox)((IGDocumentWrapper)value).getScriptGraphicObjectByName("ComboBox1");
                this.m_Label1 = (ILabel)((IGDocumentWrapper)value).getScriptGraphicObjectByName("Label1");
                this.m_CheckBox1 = (ICheckBox)((IGDocumentWrapper)value).getScriptGraphicObjectByName("CheckBox1");
                this.m_Symbol5 = (ISymbol)((IGDocumentWrapper)value).getScriptGraphicObjectByName("Symbol5");
                this.m_Symbol6 = (ISymbol)((IGDocumentWrapper)value).getScriptGraphicObjectByName("Symbol6");
                this.m_Symbol7 = (ISymbol)((IGDocumentWrapper)value).getScriptGraphicObjectByName("Symbol7");
                this.m_Symbol8 = (ISymbol)((IGDocumentWrapper)value).getScriptGraphicObjectByName("Symbol8");
                this.m_Symbol9 = (ISymbol)((IGDocumentWrapper)value).getScriptGraphicObjectByName("Symbol9");
                this.m_Symbol10 = (ISymbol)((IGDocumentWrapper)value).getScriptGraphicObjectByName("Symbol10");
                this.m_Symbol19 = (ISymbol)((IGDocumentWrapper)value).getScriptGraphicObjectByName("Symbol19");
                this.m_Label7 = (ILabel)((IGDocumentWrapper)value).getScriptGraphicObjectByName("Label7");
                this.m_Label2 = (ILabel)((IGDocumentWrapper)value).getScriptGraphicObjectByName("Label2");
                this.m_Symbol20 = (ISymbol)((IGDocumentWrapper)value).getScriptGraphicObjectByName("Symbol20");
                this.m_Symbol21 = (ISymbol)((IGDocumentWrapper)value).getScriptGraphicObjectByName("Symbol21");
                this.m_Symbol22 = (ISymbol)((IGDocumentWrapper)value).getScriptGraphicObjectByName("Symbol22");
                this.m_Symbol23 = (ISymbol)((IGDocumentWrapper)value).getScriptGraphicObjectByName("Symbol23");
                this.m_Symbol24 = (ISymbol)((IGDocumentWrapper)value).getScriptGraphicObjectByName("Symbol24");
                this.m_Symbol26 = (ISymbol)((IGDocumentWrapper)value).getScriptGraphicObjectByName("Symbol26");
                this.m_Symbol27 = (ISymbol)((IGDocumentWrapper)value).getScriptGraphicObjectByName("Symbol27");
                this.m_Symbol28 = (ISymbol)((IGDocumentWrapper)value).getScriptGraphicObjectByName("Symbol28");
                this.m_Symbol29 = (ISymbol)((IGDocumentWrapper)value).getScriptGraphicObjectByName("Symbol29");
                this.m_Symbol30 = (ISymbol)((IGDocumentWrapper)value).getScriptGraphicObjectByName("Symbol30");
                this.m_Symbol25 = (ISymbol)((IGDocumentWrapper)value).getScriptGraphicObjectByName("Symbol25");
                this.m_Symbol11 = (ISymbol)((IGDocumentWrapper)value).getScriptGraphicObjectByName("Symbol11");
                this.m_Symbol12 = (ISymbol)((IGDocumentWrapper)value).getScriptGraphicObjectByName("Symbol12");
                this.m_Symbol13 = (ISymbol)((IGDocumentWrapper)value).getScriptGraphicObjectByName("Symbol13");
                this.m_Symbol14 = (ISymbol)((IGDocumentWrapper)value).getScriptGraphicObjectByName("Symbol14");
            }
        }
        #region Document functions
        /// <summary>
        /// Set only by the Document setter and cleared by Dispose. The static members below
        /// dereference it without a null check, so they throw NullReferenceException before
        /// Document is set and after Dispose.
        /// </summary>
        private static IGWindow m_oWindow;
        /// <summary>
        /// Unlike the members below, this getter returns null instead of throwing when no window is
        /// stored.
        /// </summary>
        static IGWindow Window
        {
            get { return m_oWindow; }
        }

        static bool IsRunningWeb = false;

        /// <summary>
        /// Each read or write goes straight to the stored window; nothing is cached here, and the
        /// same holds for Height, Left, Top and Title.
        /// </summary>
        static double Width
        {
            set { m_oWindow.Width = value; }
            get { return m_oWindow.Width; }
        }

        static double Height
        {
            set { m_oWindow.Height = value; }
            get { return m_oWindow.Height; }
        }

        static double Left
        {
            set { m_oWindow.Left = value; }
            get { return m_oWindow.Left; }
        }

        static double Top
        {
            set { m_oWindow.Top = value; }
            get { return m_oWindow.Top; }
        }

        static string Title
        {
            set { m_oWindow.Title = value; }
            get { return m_oWindow.Title; }
        }

        /// <summary>
        /// Maximize, Minimize, Restore, Close, Print and PrintTo each forward a single call to the
        /// stored window, with arguments passed through unchanged.
        /// </summary>
        static void Maximize()
        {
            m_oWindow.Maximize();
        }

        static void Minimize()
        {
            m_oWindow.Minimize();
        }

        static void Restore()
        {
            m_oWindow.Restore();
        }

        static void Close()
        {
            m_oWindow.Close();
        }
        static void Print(string title)
        {
            m_oWindow.Print(title);
        }

        static void PrintTo(string printerName)
        {
            m_oWindow.PrintTo(printerName);       
        }

        #endregion
        #region Get/Set Object properties 
        /// <summary>
        /// Each control field is filled by the Document setter and nulled by Dispose. Its property
        /// returns the field as is, so it is null before Document is set, after Dispose, or when
        /// the name was not found.
        /// </summary>
        private ISymbol m_Symbol18;
        ISymbol Symbol18
        {
            get { return this.m_Symbol18; }
        }
        private ISymbol m_Symbol17;
        ISymbol Symbol17
        {
            get { return this.m_Symbol17; }
        }
        private ISymbol m_Symbol16;
        ISymbol Symbol16
        {
            get { return this.m_Symbol16; }
        }
        private ISymbol m_Symbol15;
        ISymbol Symbol15
        {
            get { return this.m_Symbol15; }
        }
        private ISymbol m_Symbol31;
        ISymbol Symbol31
        {
            get { return this.m_Symbol31; }
        }
        private ISymbol m_Symbol1;
        ISymbol Symbol1
        {
            get { return this.m_Symbol1; }
        }
        private ISymbol m_Symbol2;
        ISymbol Symbol2
        {
            get { return this.m_Symbol2; }
        }
        private ISymbol m_Symbol3;
        ISymbol Symbol3
        {
            get { return this.m_Symbol3; }
        }
        private ISymbol m_Symbol4;
        ISymbol Symbol4
        {
            get { return this.m_Symbol4; }
        }
        /// <summary>
        /// The ComboBox, Label and CheckBox fields follow the same set-in-Document,
        /// clear-in-Dispose pattern as the symbol fields.
        /// </summary>
        private IComboBox m_ComboBox1;
        IComboBox ComboBox1
        {
            get { return this.m_ComboBox1; }
        }
        private ILabel m_Label1;
        ILabel Label1
        {
            get { return this.m_Label1; }
        }
        private ICheckBox m_CheckBox1;
        ICheckBox CheckBox1
        {
            get { return this.m_CheckBox1; }
        }
        private ISymbol m_Symbol5;
        ISymbol Symbol5
        {
            get { return this.m_Symbol5; }
        }
        private ISymbol m_Symbol6;
        ISymbol Symbol6
        {
            get { return this.m_Symbol6; }
        }
        private ISymbol m_Symbol7;
        ISymbol Symbol7
        {
            get { return this.m_Symbol7; }
        }
        private ISymbol m_Symbol8;
        ISymbol Symbol8
        {
            get { return this.m_Symbol8; }
        }
        private ISymbol m_Symbol9;
        ISymbol Symbol9
        {
            get { return this.m_Symbol9; }
        }
        private ISymbol m_Symbol10;
        ISymbol Symbol10
        {
            get { return this.m_Symbol10; }
        }
        private ISymbol m_Symbol19;
        ISymbol Symbol19
        {
            get { return this.m_Symbol19; }
        }
        private ILabel m_Label7;
        ILabel Label7
        {
            get { return this.m_Label7; }
        }
        private ILabel m_Label2;
        ILabel Label2
        {
            get { return this.m_Label2; }
        }
        private ISymbol m_Symbol20;
        ISymbol Symbol20
        {
            get { return this.m_Symbol20; }
        }
        private ISymbol m_Symbol21;
        ISymbol Symbol21
        {
            get { return this.m_Symbol21; }
        }
        private ISymbol m_Symbol22;
        ISymbol Symbol22
        {
            get { return this.m_Symbol22; }
        }
        private ISymbol m_Symbol23;
        ISymbol Symbol23
        {
            get { return this.m_Symbol23; }
        }
        private ISymbol m_Symbol24;
        ISymbol Symbol24
        {
            get { return this.m_Symbol24; }
        }
        private ISymbol m_Symbol26;
        ISymbol Symbol26
        {
            get { return this.m_Symbol26; }
        }
        private ISymbol m_Symbol27;
        ISymbol Symbol27
        {
            get { return this.m_Symbol27; }
        }
        private ISymbol m_Symbol28;
        ISymbol Symbol28
        {
            get { return this.m_Symbol28; }
        }
        private ISymbol m_Symbol29;
        ISymbol Symbol29
        {
            get { return this.m_Symbol29; }
        }
        private ISymbol m_Symbol30;
        ISymbol Symbol30
        {
            get { return this.m_Symbol30; }
        }
        private ISymbol m_Symbol25;
        ISymbol Symbol25
        {
            get { return this.m_Symbol25; }
        }
        private ISymbol m_Symbol11;
        ISymbol Symbol11
        {
            get { return this.m_Symbol11; }
        }
        private ISymbol m_Symbol12;
        ISymbol Symbol12
        {
            get { return this.m_Symbol12; }
        }
        private ISymbol m_Symbol13;
        ISymbol Symbol13
        {
            get { return this.m_Symbol13; }
        }
        private ISymbol m_Symbol14;
        ISymbol Symbol14
        {
            get { return this.m_Symbol14; }
        }
        #endregion
        
                
        
        /// <summary>
        /// Raises ScreenTagChanging only when at least one handler is registered, so a call with no
        /// subscribers does nothing instead of throwing.
        /// </summary>
        private void OnScreenTagChanging(string screenTag)
        {
            if (ScreenTagChanging != null)
            {
                ScreenTagChanging(screenTag);
            }
        }
        public event ScreenTagChangedHandler ScreenTagChanged;
        /// <summary>
        /// Same one-copy rule as RegisterOnScreenTagChanging, applied to ScreenTagChanged.
        /// </summary>
        public void RegisterOnScreenTagChanged(ScreenTagChangedHandler handler)
        {
            if (ScreenTagChanged == null)
            {
                ScreenTagChanged += handler;
            }
            else
            {
                UnregisterOnScreenTagChanged(handler);
                ScreenTagChanged += handler;
            }
        }
        /// <summary>
        /// Removes every entry whose Method and Target equal the handler's, so a duplicate added
        /// another way is also removed.
        /// </summary>
        public void UnregisterOnScreenTagChanged(ScreenTagChangedHandler handler)
        {
            if (ScreenTagChanged != null)
            {
                foreach (Delegate d in ScreenTagChanged.GetInvocationList())
                {
                    if ((d.Method == handler.Method) && (d.Target == handler.Target))
                    {
                        ScreenTagChanged -= (ScreenTagChangedHandler)d;
                    }
                }
            }
        }      
        /// <summary>
        /// Same null guard as OnScreenTagChanging: with no subscribers, the call is a no-op.
        /// </summary>
        private void OnScreenTagChanged(string screenTag)
        {
            if (ScreenTagChanged != null)
            {
                ScreenTagChanged(screenTag);
            }
        }
        #region IDisposable Members

        /// <summary>
        /// Disposes each non-null control field and sets it to null, so a second Dispose call skips
        /// all of them. The order matches the order in which the Document setter assigned the
        /// fields.
        /// </summary>
        public void Dispose()
        {
			if (m_Symbol18!= null)
			{
				m_Symbol18.Dispose();
				m_Symbol18= null;
			}

			if (m_Symbol17!= null)
			{
				m_Symbol17.Dispose();
				m_Symbol17= null;
			}

			if (m_Symbol16!= null)
			{
				m_Symbol16.Dispose();
				m_Symbol16= null;
			}

			if (m_Symbol15!= null)
			{
				m_Symbol15.Dispose();
				m_Symbol15= null;
			}

			if (m_Symbol31!= null)
			{
				m_Symbol31.Dispose();
				m_Symbol31= null;
			}

			if (m_Symbol1!= null)
			{
				m_Symbol1.Dispose();
				m_Symbol1= null;
			}

			if (m_Symbol2!= null)
			{
				m_Symbol2.Dispose();
				m_Symbol2= null;
			}

			if (m_Symbol3!= null)
			{
				m_Symbol3.Dispose();
				m_Symbol3= null;
			}

			if (m_Symbol4!= null)
			{
				m_Symbol4.Dispose();
				m_Symbol4= null;
			}

			// The non-symbol controls are released the same way, between the symbols, in their
			// setter order.
			if (m_ComboBox1!= null)
			{
				m_ComboBox1.Dispose();
				m_ComboBox1= null;
			}

			if (m_Label1!= null)
			{
				m_Label1.Dispose();
				m_Label1= null;
			}

			if (m_CheckBox1!= null)
			{
				m_CheckBox1.Dispose();
				m_CheckBox1= null;
			}

			if (m_Symbol5!= null)
			{
				m_Symbol5.Dispose();
				m_Symbol5= null;
			}

			if (m_Symbol6!= null)
			{
				m_Symbol6.Dispose();
				m_Symbol6= null;
			}

			if (m_Symbol7!= null)
			{
				m_Symbol7.Dispose();
				m_Symbol7= null;
			}

			if (m_Symbol8!= null)
			{
				m_Symbol8.Dispose();
				m_Symbol8= null;
			}

			if (m_Symbol9!= null)
			{
				m_Symbol9.Dispose();
				m_Symbol9= null;
			}

			if (m_Symbol10!= null)
			{
				m_Symbol10.Dispose();
				m_Symbol10= null;
			}

			if (m_Symbol19!= null)
			{
				m_Symbol19.Dispose();
				m_Symbol19= null;
			}

			if (m_Label7!= null)
			{
				m_Label7.Dispose();
				m_Label7= null;
			}

			if (m_Label2!= null)
			{
				m_Label2.Dispose();
				m_Label2= null;
			}

			if (m_Symbol20!= null)
			{
				m_Symbol20.Dispose();
				m_Symbol20= null;
			}

			if (m_Symbol21!= null)
			{
				m_Symbol21.Dispose();
				m_Symbol21= null;
			}

			if (m_Symbol22!= null)
			{
				m_Symbol22.Dispose();
				m_Symbol22= null;
			}

			if (m_Symbol23!= null)
			{
				m_Symbol23.Dispose();
				m_Symbol23= null;
			}

			if (m_Symbol24!= null)
			{
				m_Symbol24.Dispose();
				m_Symbol24= null;
			}

			if (m_Symbol26!= null)
			{
				m_Symbol26.Dispose();
				m_Symbol26= null;
			}

			if (m_Symbol27!= null)
			{
				m_Symbol27.Dispose();
				m_Symbol27= null;
			}

			if (m_Symbol28!= null)
			{
				m_Symbol28.Dispose();
				m_Symbol28= null;
			}

			if (m_Symbol29!= null)
			{
				m_Symbol29.Dispose();
				m_Symbol29= null;
			}

			if (m_Symbol30!= null)
			{
				m_Symbol30.Dispose();
				m_Symbol30= null;
			}

			if (m_Symbol25!= null)
			{
				m_Symbol25.Dispose();
				m_Symbol25= null;
			}

			if (m_Symbol11!= null)
			{
				m_Symbol11.Dispose();
				m_Symbol11= null;
			}

			if (m_Symbol12!= null)
			{
				m_Symbol12.Dispose();
				m_Symbol12= null;
			}

			if (m_Symbol13!= null)
			{
				m_Symbol13.Dispose();
				m_Symbol13= null;
			}

			if (m_Symbol14!= null)
			{
				m_Symbol14.Dispose();
				m_Symbol14= null;
			}
			
        // The window is only dereferenced, not disposed. Because the field is static, this
        // detaches the window for every instance until Document is set again.
        if (m_oWindow != null)
        {
            m_oWindow = null;
        }
        }
        #endregion
        
        /// <summary>
        /// Script: Startup
        /// </summary>
        public void Startup(Kernel.Logic.ILogicalUnit sender)
        {
            // Passes the fixed name "Startup" to RunServiceClientHelper.RunServiceClient; this
            // method does no other work.
            RunServiceClientHelper.RunServiceClient("Startup");
        }
    }
}
