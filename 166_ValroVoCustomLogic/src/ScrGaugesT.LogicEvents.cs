using Graphics;
using Graphics.Objects.ScriptObjects;
using Kernel;
using Kernel.AppClient;
using Kernel.Logic;
using Kernel.Tag;
using System;

namespace ValroVo.CustomLogic
{
    // * NOTE * This file will be overwritten with each saving of your document via ValroVo Editor.

    /// <summary>
    /// Main class for logic scripting
    /// </summary>
    public partial class ScrGaugesT : IDocumentLogic
    {
        /// <summary>
        /// Executes once, when application first loaded (for each session)
        /// </summary>
        /// <param name="sender">The logical unit which has triggered this event</param>
        [LogicClassMethod("OnOpen")]
        public void OnOpen(ILogicalUnit sender)
        {
            // The float tag is reset to zero on open, so the rising value and both buttons always
            // start counting from zero in each session.
            ViewerTagManager.GetTagProperty("VT_FLOAT[" + 9.ToString() + "];0", true, false, true, true).ValueScript = 0;
            // The flag tag is also cleared on open, so OnWhile does not add anything until
            // something sets the flag again.
            ViewerTagManager.GetTagProperty("VT_BOOL[" + 9.ToString() + "];0", true, false, true, true).ValueScript = 0;
        }

        /// <summary>
        /// This function is used to hard wired one or more tags to the OnOpen event
        /// </summary>
        [LogicClassMethod("GetTags" + "0d921b33_a136_4536_8f49_1e755e37c6aa")]
        public ITagProperty[] GetTags0d921b33_a136_4536_8f49_1e755e37c6aa()
        {
            // The array has fixed slots in float, flag order; if a lookup throws, the catch leaves
            // that slot and any later ones null and the partly filled array is still returned.
            ITagProperty[] GetTagsArray = new ITagProperty[2];
            try
            {
                GetTagsArray[0] = ViewerTagManager.GetTagProperty("VT_FLOAT[" + 9.ToString() + "];0", true, false, true, true);
                GetTagsArray[1] = ViewerTagManager.GetTagProperty("VT_BOOL[" + 9.ToString() + "];0", true, false, true, true);
            }
            catch (Exception)
            {
                }
            return GetTagsArray;
        }

        /// <summary>
        /// This function is used to hard wired one or more screen Tags to the OnOpen event
        /// </summary>
        [LogicClassMethod("GetScreenTags" + "0d921b33_a136_4536_8f49_1e755e37c6aa")]
        public ITagProperty[] GetScreenTags0d921b33_a136_4536_8f49_1e755e37c6aa()
        {
            return new ITagProperty[] {};
        }

        /// <summary>
        /// Executes repeatedly, when application first loaded (for each session)
        /// </summary>
        /// <param name="sender">The logical unit which has triggered this event</param>
        [LogicClassMethod("OnWhile")]
        public void OnWhile(ILogicalUnit sender)
        {
            // The flag value is cast straight to bool, so it must hold something convertible to
            // bool or this cast throws on every pass.
            if ((bool)ViewerTagManager.GetTagProperty("VT_BOOL[" + 9.ToString() + "];0", true, false, true, true).ValueScript)
            {
                // Each pass while the flag is set reads the float tag, adds 1 and writes it back;
                // with no upper limit, starting from 0 the value is 5 after five passes.
                ViewerTagManager.GetTagProperty("VT_FLOAT[" + 9.ToString() + "];0", true, false, true, true).ValueScript = (ScriptVar)(ViewerTagManager.GetTagProperty("VT_FLOAT[" + 9.ToString() + "];0", true, false, true, true).ValueScript + (ScriptVar)1);
            }
        }

        /// <summary>
        /// This function is used to hard wired one or more tags to the OnWhile event
        /// </summary>
        [LogicClassMethod("GetTags" + "a1690e05_ed96_4a30_a27e_edb410ed8863")]
        public ITagProperty[] GetTagsa1690e05_ed96_4a30_a27e_edb410ed8863()
        {
            // Same fixed-order array as for OnOpen, but here the flag comes first and the float
            // second; a failed lookup leaves null slots behind.
            ITagProperty[] GetTagsArray = new ITagProperty[2];
            try
            {
                GetTagsArray[0] = ViewerTagManager.GetTagProperty("VT_BOOL[" + 9.ToString() + "];0", true, false, true, true);
                GetTagsArray[1] = ViewerTagManager.GetTagProperty("VT_FLOAT[" + 9.ToString() + "];0", true, false, true, true);
            }
            catch (Exception)
            {
                }
            return GetTagsArray;
        }

        /// <summary>
        /// This function is used to hard wired one or more screen Tags to the OnWhile event
        /// </summary>
        [LogicClassMethod("GetScreenTags" + "a1690e05_ed96_4a30_a27e_edb410ed8863")]
        public ITagProperty[] GetScreenTagsa1690e05_ed96_4a30_a27e_edb410ed8863()
        {
            return new ITagProperty[] {};
        }

        /// <summary>
        /// Executes when the value of the assigned Variable is changed
        /// </summary>
        /// <param name="Dynamic_Tag_Var_For_Script">The assigned Variables</param>
        [LogicClassMethod("Func____" + "0c770369_eadd_457f_8774_a5e89bb9bafa")]
        public object Func____0c770369_eadd_457f_8774_a5e89bb9bafa(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            // Passes the first bound tag's current value straight through unchanged; the array
            // must hold at least one element or indexing throws.
            return Dynamic_Tag_Var_For_Script[0].ValueScript;
        }

        /// <summary>
        /// This function is used to hard wired one or more tags to the OnValueChanged event
        /// </summary>
        [LogicClassMethod("GetTags" + "0c770369_eadd_457f_8774_a5e89bb9bafa")]
        public ITagProperty[] GetTags0c770369_eadd_457f_8774_a5e89bb9bafa()
        {
            // Binds this passthrough to the float tag, so the displayed value follows every change
            // to it.
            return new ITagProperty[] { ViewerTagManager.GetTagProperty("VT_FLOAT[" + 9.ToString() + "];0", true, false, true, true) };
        }

        /// <summary>
        /// This function is used to hard wired one or more screen Tags to the OnValueChanged event
        /// </summary>
        [LogicClassMethod("GetScreenTags" + "0c770369_eadd_457f_8774_a5e89bb9bafa")]
        public ITagProperty[] GetScreenTags0c770369_eadd_457f_8774_a5e89bb9bafa()
        {
            return new ITagProperty[] {};
        }

        /// <summary>
        /// Executes every time the user enters the while holding the mouse button
        /// </summary>
        /// <param name="sender">The logical unit which has triggered this event</param>
        [LogicClassMethod("Button1_MouseWhile")]
        public void Button1_MouseWhile(ILogicalUnit sender)
        {
            // Each repeat while the button is held adds 2 to the float tag, for example 10 becomes
            // 12, then 14; no upper bound is applied.
            ViewerTagManager.GetTagProperty("VT_FLOAT[" + 9.ToString() + "];0", true, false, true, true).ValueScript = (ScriptVar)(ViewerTagManager.GetTagProperty("VT_FLOAT[" + 9.ToString() + "];0", true, false, true, true).ValueScript + (ScriptVar)2);
        }

        /// <summary>
        /// This function is used to hard wired one or more tags to the Button1_MouseWhile event
        /// </summary>
        [LogicClassMethod("GetTags" + "b2acad7d_49af_450d_b407_90a77e3117fe")]
        public ITagProperty[] GetTagsb2acad7d_49af_450d_b407_90a77e3117fe()
        {
            // One slot only; if the lookup throws, the array is returned with a null entry.
            ITagProperty[] GetTagsArray = new ITagProperty[1];
            try
            {
                GetTagsArray[0] = ViewerTagManager.GetTagProperty("VT_FLOAT[" + 9.ToString() + "];0", true, false, true, true);
            }
            catch (Exception)
            {
                }
            return GetTagsArray;
        }

        /// <summary>
        /// This function is used to hard wired one or more screen Tags to the Button1_MouseWhile event
        /// </summary>
        [LogicClassMethod("GetScreenTags" + "b2acad7d_49af_450d_b407_90a77e3117fe")]
        public ITagProperty[] GetScreenTagsb2acad7d_49af_450d_b407_90a77e3117fe()
        {
            return new ITagProperty[] {};
        }

        /// <summary>
        /// Executes every time the user enters the while holding the mouse button
        /// </summary>
        /// <param name="sender">The logical unit which has triggered this event</param>
        [LogicClassMethod("Button2_MouseWhile")]
        public void Button2_MouseWhile(ILogicalUnit sender)
        {
            // Mirrors Button1 by subtracting 2 per repeat with no lower bound, so holding it long
            // enough takes the value below zero.
            ViewerTagManager.GetTagProperty("VT_FLOAT[" + 9.ToString() + "];0", true, false, true, true).ValueScript = (ScriptVar)(ViewerTagManager.GetTagProperty("VT_FLOAT[" + 9.ToString() + "];0", true, false, true, true).ValueScript - (ScriptVar)2);
        }

        /// <summary>
        /// This function is used to hard wired one or more tags to the Button2_MouseWhile event
        /// </summary>
        [LogicClassMethod("GetTags" + "bbac3b2e_73e1_4e78_9f3c_c240845d3ea9")]
        public ITagProperty[] GetTagsbbac3b2e_73e1_4e78_9f3c_c240845d3ea9()
        {
            // One slot only, null if the lookup throws.
            ITagProperty[] GetTagsArray = new ITagProperty[1];
            try
            {
                GetTagsArray[0] = ViewerTagManager.GetTagProperty("VT_FLOAT[" + 9.ToString() + "];0", true, false, true, true);
            }
            catch (Exception)
            {
                }
            return GetTagsArray;
        }

        /// <summary>
        /// This function is used to hard wired one or more screen Tags to the Button2_MouseWhile event
        /// </summary>
        [LogicClassMethod("GetScreenTags" + "bbac3b2e_73e1_4e78_9f3c_c240845d3ea9")]
        public ITagProperty[] GetScreenTagsbbac3b2e_73e1_4e78_9f3c_c240845d3ea9()
        {
            return new ITagProperty[] {};
        }

        /// <summary>
        /// Executes when the value of the assigned Variable is changed
        /// </summary>
        /// <param name="Dynamic_Tag_Var_For_Script">The assigned Variables</param>
        [LogicClassMethod("Func____" + "db1bdbee_9036_4023_acaa_100ad5ebda93")]
        public object Func____db1bdbee_9036_4023_acaa_100ad5ebda93(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            return Dynamic_Tag_Var_For_Script[0].ValueScript;
        }

        /// <summary>
        /// This function is used to hard wired one or more tags to the OnValueChanged event
        /// </summary>
        [LogicClassMethod("GetTags" + "db1bdbee_9036_4023_acaa_100ad5ebda93")]
        public ITagProperty[] GetTagsdb1bdbee_9036_4023_acaa_100ad5ebda93()
        {
            return new ITagProperty[] { ViewerTagManager.GetTagProperty("VT_FLOAT[" + 9.ToString() + "];0", true, false, true, true) };
        }

        /// <summary>
        /// This function is used to hard wired one or more screen Tags to the OnValueChanged event
        /// </summary>
        [LogicClassMethod("GetScreenTags" + "db1bdbee_9036_4023_acaa_100ad5ebda93")]
        public ITagProperty[] GetScreenTagsdb1bdbee_9036_4023_acaa_100ad5ebda93()
        {
            return new ITagProperty[] {};
        }

        /// <summary>
        /// Executes when the value of the assigned Variable is changed
        /// </summary>
        /// <param name="Dynamic_Tag_Var_For_Script">The assigned Variables</param>
        [LogicClassMethod("Func____" + "2e362653_1bf1_407b_8304_8566441af667")]
        public object Func____2e362653_1bf1_407b_8304_8566441af667(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            return Dynamic_Tag_Var_For_Script[0].ValueScript;
        }

        /// <summary>
        /// This function is used to hard wired one or more tags to the OnValueChanged event
        /// </summary>
        [LogicClassMethod("GetTags" + "2e362653_1bf1_407b_8304_8566441af667")]
        public ITagProperty[] GetTags2e362653_1bf1_407b_8304_8566441af667()
        {
            return new ITagProperty[] { ViewerTagManager.GetTagProperty("VT_FLOAT[" + 9.ToString() + "];0", true, false, true, true) };
        }

        /// <summary>
        /// This function is used to hard wired one or more screen Tags to the OnValueChanged event
        /// </summary>
        [LogicClassMethod("GetScreenTags" + "2e362653_1bf1_407b_8304_8566441af667")]
        public ITagProperty[] GetScreenTags2e362653_1bf1_407b_8304_8566441af667()
        {
            return new ITagProperty[] {};
        }

        /// <summary>
        /// Executes when the value of the assigned Variable is changed
        /// </summary>
        /// <param name="Dynamic_Tag_Var_For_Script">The assigned Variables</param>
        [LogicClassMethod("Func____" + "8c670cb0_4fb9_4045_ade7_f1d51ae1d24b")]
        public object Func____8c670cb0_4fb9_4045_ade7_f1d51ae1d24b(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            return Dynamic_Tag_Var_For_Script[0].ValueScript;
        }

        /// <summary>
        /// This function is used to hard wired one or more tags to the OnValueChanged event
        /// </summary>
        [LogicClassMethod("GetTags" + "8c670cb0_4fb9_4045_ade7_f1d51ae1d24b")]
        public ITagProperty[] GetTags8c670cb0_4fb9_4045_ade7_f1d51ae1d24b()
        {
            // Unlike the surrounding passthroughs, this one is bound to the flag tag, so it
            // follows the running state rather than the value.
            return new ITagProperty[] { ViewerTagManager.GetTagProperty("VT_BOOL[" + 9.ToString() + "];0", true, false, true, true) };
        }

        /// <summary>
        /// This function is used to hard wired one or more screen Tags to the OnValueChanged event
        /// </summary>
        [LogicClassMethod("GetScreenTags" + "8c670cb0_4fb9_4045_ade7_f1d51ae1d24b")]
        public ITagProperty[] GetScreenTags8c670cb0_4fb9_4045_ade7_f1d51ae1d24b()
        {
            return new ITagProperty[] {};
        }

        /// <summary>
        /// Executes when the value of the assigned Variable is changed
        /// </summary>
        /// <param name="Dynamic_Tag_Var_For_Script">The assigned Variables</param>
        [LogicClassMethod("Func____" + "69d3a3a8_8c71_4833_8c38_f7b5fa465ddf")]
        public object Func____69d3a3a8_8c71_4833_8c38_f7b5fa465ddf(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            return Dynamic_Tag_Var_For_Script[0].ValueScript;
        }

        /// <summary>
        /// This function is used to hard wired one or more tags to the OnValueChanged event
        /// </summary>
        [LogicClassMethod("GetTags" + "69d3a3a8_8c71_4833_8c38_f7b5fa465ddf")]
        public ITagProperty[] GetTags69d3a3a8_8c71_4833_8c38_f7b5fa465ddf()
        {
            return new ITagProperty[] { ViewerTagManager.GetTagProperty("VT_FLOAT[" + 9.ToString() + "];0", true, false, true, true) };
        }

        /// <summary>
        /// This function is used to hard wired one or more screen Tags to the OnValueChanged event
        /// </summary>
        [LogicClassMethod("GetScreenTags" + "69d3a3a8_8c71_4833_8c38_f7b5fa465ddf")]
        public ITagProperty[] GetScreenTags69d3a3a8_8c71_4833_8c38_f7b5fa465ddf()
        {
            return new ITagProperty[] {};
        }

        /// <summary>
        /// Executes when the value of the assigned Variable is changed
        /// </summary>
        /// <param name="Dynamic_Tag_Var_For_Script">The assigned Variables</param>
        [LogicClassMethod("Func____" + "28f6e7ca_403c_4120_8cf0_bbb29d41adad")]
        public object Func____28f6e7ca_403c_4120_8cf0_bbb29d41adad(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            return Dynamic_Tag_Var_For_Script[0].ValueScript;
        }

        /// <summary>
        /// This function is used to hard wired one or more tags to the OnValueChanged event
        /// </summary>
        [LogicClassMethod("GetTags" + "28f6e7ca_403c_4120_8cf0_bbb29d41adad")]
        public ITagProperty[] GetTags28f6e7ca_403c_4120_8cf0_bbb29d41adad()
        {
            return new ITagProperty[] { ViewerTagManager.GetTagProperty("VT_FLOAT[" + 9.ToString() + "];0", true, false, true, true) };
        }

        /// <summary>
        /// This function is used to hard wired one or more screen Tags to the OnValueChanged event
        /// </summary>
        [LogicClassMethod("GetScreenTags" + "28f6e7ca_403c_4120_8cf0_bbb29d41adad")]
        public ITagProperty[] GetScreenTags28f6e7ca_403c_4120_8cf0_bbb29d41adad()
        {
            return new ITagProperty[] {};
        }

        /// <summary>
        /// Executes when the value of the assigned Variable is changed
        /// </summary>
        /// <param name="Dynamic_Tag_Var_For_Script">The assigned Variables</param>
        [LogicClassMethod("Func____" + "057933ff_b3a0_492e_b337_f851f77ad750")]
        public object Func____057933ff_b3a0_492e_b337_f851f77ad750(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            return Dynamic_Tag_Var_For_Script[0].ValueScript;
        }

        /// <summary>
        /// This function is used to hard wired one or more tags to the OnValueChanged event
        /// </summary>
        [LogicClassMethod("GetTags" + "057933ff_b3a0_492e_b337_f851f77ad750")]
        public ITagProperty[] GetTags057933ff_b3a0_492e_b337_f851f77ad750()
        {
            return new ITagProperty[] { ViewerTagManager.GetTagProperty("VT_FLOAT[" + 9.ToString() + "];0", true, false, true, true) };
        }

        /// <summary>
        /// This function is used to hard wired one or more screen Tags to the OnValueChanged event
        /// </summary>
        [LogicClassMethod("GetScreenTags" + "057933ff_b3a0_492e_b337_f851f77ad750")]
        public ITagProperty[] GetScreenTags057933ff_b3a0_492e_b337_f851f77ad750()
        {
            return new ITagProperty[] {};
        }

        /// <summary>
        /// Executes when the value of the assigned Variable is changed
        /// </summary>
        /// <param name="Dynamic_Tag_Var_For_Script">The assigned Variables</param>
        [LogicClassMethod("Func____" + "07d76149_dacd_4d45_abde_e16a75d4e12f")]
        public object Func____07d76149_dacd_4d45_abde_e16a75d4e12f(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            return Dynamic_Tag_Var_For_Script[0].ValueScript;
        }

        /// <summary>
        /// This function is used to hard wired one or more tags to the OnValueChanged event
        /// </summary>
        [LogicClassMethod("GetTags" + "07d76149_dacd_4d45_abde_e16a75d4e12f")]
        public ITagProperty[] GetTags07d76149_dacd_4d45_abde_e16a75d4e12f()
        {
            return new ITagProperty[] { ViewerTagManager.GetTagProperty("VT_FLOAT[" + 9.ToString() + "];0", true, false, true, true) };
        }

        /// <summary>
        /// This function is used to hard wired one or more screen Tags to the OnValueChanged event
        /// </summary>
        [LogicClassMethod("GetScreenTags" + "07d76149_dacd_4d45_abde_e16a75d4e12f")]
        public ITagProperty[] GetScreenTags07d76149_dacd_4d45_abde_e16a75d4e12f()
        {
            return new ITagProperty[] {};
        }

        /// <summary>
        /// Executes when the value of the assigned Variable is changed
        /// </summary>
        /// <param name="Dynamic_Tag_Var_For_Script">The assigned Variables</param>
        [LogicClassMethod("Func____" + "0d8aaf47_f226_46a3_a1eb_e593f405732c")]
        public object Func____0d8aaf47_f226_46a3_a1eb_e593f405732c(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            return Dynamic_Tag_Var_For_Script[0].ValueScript;
        }

        /// <summary>
        /// This function is used to hard wired one or more tags to the OnValueChanged event
        /// </summary>
        [LogicClassMethod("GetTags" + "0d8aaf47_f226_46a3_a1eb_e593f405732c")]
        public ITagProperty[] GetTags0d8aaf47_f226_46a3_a1eb_e593f405732c()
        {
            return new ITagProperty[] { ViewerTagManager.GetTagProperty("VT_FLOAT[" + 9.ToString() + "];0", true, false, true, true) };
        }

        /// <summary>
        /// This function is used to hard wired one or more screen Tags to the OnValueChanged event
        /// </summary>
        [LogicClassMethod("GetScreenTags" + "0d8aaf47_f226_46a3_a1eb_e593f405732c")]
        public ITagProperty[] GetScreenTags0d8aaf47_f226_46a3_a1eb_e593f405732c()
        {
            return new ITagProperty[] {};
        }

        /// <summary>
        /// Executes when the value of the assigned Variable is changed
        /// </summary>
        /// <param name="Dynamic_Tag_Var_For_Script">The assigned Variables</param>
        [LogicClassMethod("Func____" + "4e8821de_940e_4e18_ae13_88e54c1bcdf6")]
        public object Func____4e8821de_940e_4e18_ae13_88e54c1bcdf6(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            return Dynamic_Tag_Var_For_Script[0].ValueScript;
        }

        /// <summary>
        /// This function is used to hard wired one or more tags to the OnValueChanged event
        /// </summary>
        [LogicClassMethod("GetTags" + "4e8821de_940e_4e18_ae13_88e54c1bcdf6")]
        public ITagProperty[] GetTags4e8821de_940e_4e18_ae13_88e54c1bcdf6()
        {
            return new ITagProperty[] { ViewerTagManager.GetTagProperty("VT_FLOAT[" + 9.ToString() + "];0", true, false, true, true) };
        }

        /// <summary>
        /// This function is used to hard wired one or more screen Tags to the OnValueChanged event
        /// </summary>
        [LogicClassMethod("GetScreenTags" + "4e8821de_940e_4e18_ae13_88e54c1bcdf6")]
        public ITagProperty[] GetScreenTags4e8821de_940e_4e18_ae13_88e54c1bcdf6()
        {
            return new ITagProperty[] {};
        }

        /// <summary>
        /// Executes when the value of the assigned Variable is changed
        /// </summary>
        /// <param name="Dynamic_Tag_Var_For_Script">The assigned Variables</param>
        [LogicClassMethod("Func____" + "98ba46e9_9968_4533_a775_fd8d2a2dd365")]
        public object Func____98ba46e9_9968_4533_a775_fd8d2a2dd365(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            return Dynamic_Tag_Var_For_Script[0].ValueScript;
        }

        /// <summary>
        /// This function is used to hard wired one or more tags to the OnValueChanged event
        /// </summary>
        [LogicClassMethod("GetTags" + "98ba46e9_9968_4533_a775_fd8d2a2dd365")]
        public ITagProperty[] GetTags98ba46e9_9968_4533_a775_fd8d2a2dd365()
        {
            return new ITagProperty[] { ViewerTagManager.GetTagProperty("VT_FLOAT[" + 9.ToString() + "];0", true, false, true, true) };
        }

        /// <summary>
        /// This function is used to hard wired one or more screen Tags to the OnValueChanged event
        /// </summary>
        [LogicClassMethod("GetScreenTags" + "98ba46e9_9968_4533_a775_fd8d2a2dd365")]
        public ITagProperty[] GetScreenTags98ba46e9_9968_4533_a775_fd8d2a2dd365()
        {
            return new ITagProperty[] {};
        }

        /// <summary>
        /// Executes when the value of the assigned Variable is changed
        /// </summary>
        /// <param name="Dynamic_Tag_Var_For_Script">The assigned Variables</param>
        [LogicClassMethod("Func____" + "6e9f67df_db9e_4ded_8483_264dcb2539a9")]
        public object Func____6e9f67df_db9e_4ded_8483_264dcb2539a9(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            return Dynamic_Tag_Var_For_Script[0].ValueScript;
        }

        /// <summary>
        /// This function is used to hard wired one or more tags to the OnValueChanged event
        /// </summary>
        [LogicClassMethod("GetTags" + "6e9f67df_db9e_4ded_8483_264dcb2539a9")]
        public ITagProperty[] GetTags6e9f67df_db9e_4ded_8483_264dcb2539a9()
        {
            return new ITagProperty[] { ViewerTagManager.GetTagProperty("VT_FLOAT[" + 9.ToString() + "];0", true, false, true, true) };
        }

        /// <summary>
        /// This function is used to hard wired one or more screen Tags to the OnValueChanged event
        /// </summary>
        [LogicClassMethod("GetScreenTags" + "6e9f67df_db9e_4ded_8483_264dcb2539a9")]
        public ITagProperty[] GetScreenTags6e9f67df_db9e_4ded_8483_264dcb2539a9()
        {
            return new ITagProperty[] {};
        }

        /// <summary>
        /// Executes when the value of the assigned Variable is changed
        /// </summary>
        /// <param name="Dynamic_Tag_Var_For_Script">The assigned Variables</param>
        [LogicClassMethod("Func____" + "4a730256_699c_4f74_81b2_b0c589ba15fb")]
        public object Func____4a730256_699c_4f74_81b2_b0c589ba15fb(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            return Dynamic_Tag_Var_For_Script[0].ValueScript;
        }

        /// <summary>
        /// This function is used to hard wired one or more tags to the OnValueChanged event
        /// </summary>
        [LogicClassMethod("GetTags" + "4a730256_699c_4f74_81b2_b0c589ba15fb")]
        public ITagProperty[] GetTags4a730256_699c_4f74_81b2_b0c589ba15fb()
        {
            return new ITagProperty[] { ViewerTagManager.GetTagProperty("VT_FLOAT[" + 9.ToString() + "];0", true, false, true, true) };
        }

        /// <summary>
        /// This function is used to hard wired one or more screen Tags to the OnValueChanged event
        /// </summary>
        [LogicClassMethod("GetScreenTags" + "4a730256_699c_4f74_81b2_b0c589ba15fb")]
        public ITagProperty[] GetScreenTags4a730256_699c_4f74_81b2_b0c589ba15fb()
        {
            return new ITagProperty[] {};
        }

        /// <summary>
        /// Executes when the value of the assigned Variable is changed
        /// </summary>
        /// <param name="Dynamic_Tag_Var_For_Script">The assigned Variables</param>
        [LogicClassMethod("Func____" + "24352387_9b8a_4e90_b860_133d21a88ecb")]
        public object Func____24352387_9b8a_4e90_b860_133d21a88ecb(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            return Dynamic_Tag_Var_For_Script[0].ValueScript;
        }

        /// <summary>
        /// This function is used to hard wired one or more tags to the OnValueChanged event
        /// </summary>
        [LogicClassMethod("GetTags" + "24352387_9b8a_4e90_b860_133d21a88ecb")]
        public ITagProperty[] GetTags24352387_9b8a_4e90_b860_133d21a88ecb()
        {
            return new ITagProperty[] { ViewerTagManager.GetTagProperty("VT_FLOAT[" + 9.ToString() + "];0", true, false, true, true) };
        }

        /// <summary>
        /// This function is used to hard wired one or more screen Tags to the OnValueChanged event
        /// </summary>
        [LogicClassMethod("GetScreenTags" + "24352387_9b8a_4e90_b860_133d21a88ecb")]
        public ITagProperty[] GetScreenTags24352387_9b8a_4e90_b860_133d21a88ecb()
        {
            return new ITagProperty[] {};
        }

        /// <summary>
        /// Executes when the value of the assigned Variable is changed
        /// </summary>
        /// <param name="Dynamic_Tag_Var_For_Script">The assigned Variables</param>
        [LogicClassMethod("Func____" + "97bf1572_6ae8_4dee_a04e_5615a54f4934")]
        public object Func____97bf1572_6ae8_4dee_a04e_5615a54f4934(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            return Dynamic_Tag_Var_For_Script[0].ValueScript;
        }

        /// <summary>
        /// This function is used to hard wired one or more tags to the OnValueChanged event
        /// </summary>
        [LogicClassMethod("GetTags" + "97bf1572_6ae8_4dee_a04e_5615a54f4934")]
        public ITagProperty[] GetTags97bf1572_6ae8_4dee_a04e_5615a54f4934()
        {
            return new ITagProperty[] { ViewerTagManager.GetTagProperty("VT_FLOAT[" + 9.ToString() + "];0", true, false, true, true) };
        }

        /// <summary>
        /// This function is used to hard wired one or more screen Tags to the OnValueChanged event
        /// </summary>
        [LogicClassMethod("GetScreenTags" + "97bf1572_6ae8_4dee_a04e_5615a54f4934")]
        public ITagProperty[] GetScreenTags97bf1572_6ae8_4dee_a04e_5615a54f4934()
        {
            return new ITagProperty[] {};
        }

        /// <summary>
        /// Executes when the value of the assigned Variable is changed
        /// </summary>
        /// <param name="Dynamic_Tag_Var_For_Script">The assigned Variables</param>
        [LogicClassMethod("Func____" + "831de7b8_3395_4e3a_ae16_a616f479fdc6")]
        public object Func____831de7b8_3395_4e3a_ae16_a616f479fdc6(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            return Dynamic_Tag_Var_For_Script[0].ValueScript;
        }

        /// <summary>
        /// This function is used to hard wired one or more tags to the OnValueChanged event
        /// </summary>
        [LogicClassMethod("GetTags" + "831de7b8_3395_4e3a_ae16_a616f479fdc6")]
        public ITagProperty[] GetTags831de7b8_3395_4e3a_ae16_a616f479fdc6()
        {
            return new ITagProperty[] { ViewerTagManager.GetTagProperty("VT_FLOAT[" + 9.ToString() + "];0", true, false, true, true) };
        }

        /// <summary>
        /// This function is used to hard wired one or more screen Tags to the OnValueChanged event
        /// </summary>
        [LogicClassMethod("GetScreenTags" + "831de7b8_3395_4e3a_ae16_a616f479fdc6")]
        public ITagProperty[] GetScreenTags831de7b8_3395_4e3a_ae16_a616f479fdc6()
        {
            return new ITagProperty[] {};
        }

        /// <summary>
        /// Executes when the value of the assigned Variable is changed
        /// </summary>
        /// <param name="Dynamic_Tag_Var_For_Script">The assigned Variables</param>
        [LogicClassMethod("Func____" + "30ac9dc2_8930_41ea_90bf_7d17d1cd2cc0")]
        public object Func____30ac9dc2_8930_41ea_90bf_7d17d1cd2cc0(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            return Dynamic_Tag_Var_For_Script[0].ValueScript;
        }

        /// <summary>
        /// This function is used to hard wired one or more tags to the OnValueChanged event
        /// </summary>
        [LogicClassMethod("GetTags" + "30ac9dc2_8930_41ea_90bf_7d17d1cd2cc0")]
        public ITagProperty[] GetTags30ac9dc2_8930_41ea_90bf_7d17d1cd2cc0()
        {
            return new ITagProperty[] { ViewerTagManager.GetTagProperty("VT_FLOAT[" + 9.ToString() + "];0", true, false, true, true) };
        }

        /// <summary>
        /// This function is used to hard wired one or more screen Tags to the OnValueChanged event
        /// </summary>
        [LogicClassMethod("GetScreenTags" + "30ac9dc2_8930_41ea_90bf_7d17d1cd2cc0")]
        public ITagProperty[] GetScreenTags30ac9dc2_8930_41ea_90bf_7d17d1cd2cc0()
        {
            return new ITagProperty[] {};
        }

        /// <summary>
        /// Executes when the value of the assigned Variable is changed
        /// </summary>
        /// <param name="Dynamic_Tag_Var_For_Script">The assigned Variables</param>
        [LogicClassMethod("Func____" + "4f229a98_34ea_46dd_87f0_6ffba62ee6fe")]
        public object Func____4f229a98_34ea_46dd_87f0_6ffba62ee6fe(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            return Dynamic_Tag_Var_For_Script[0].ValueScript;
        }

        /// <summary>
        /// This function is used to hard wired one or more tags to the OnValueChanged event
        /// </summary>
        [LogicClassMethod("GetTags" + "4f229a98_34ea_46dd_87f0_6ffba62ee6fe")]
        public ITagProperty[] GetTags4f229a98_34ea_46dd_87f0_6ffba62ee6fe()
        {
            return new ITagProperty[] { ViewerTagManager.GetTagProperty("VT_FLOAT[" + 9.ToString() + "];0", true, false, true, true) };
        }

        /// <summary>
        /// This function is used to hard wired one or more screen Tags to the OnValueChanged event
        /// </summary>
        [LogicClassMethod("GetScreenTags" + "4f229a98_34ea_46dd_87f0_6ffba62ee6fe")]
        public ITagProperty[] GetScreenTags4f229a98_34ea_46dd_87f0_6ffba62ee6fe()
        {
            return new ITagProperty[] {};
        }

        /// <summary>
        /// Executes when the value of the assigned Variable is changed
        /// </summary>
        /// <param name="Dynamic_Tag_Var_For_Script">The assigned Variables</param>
        [LogicClassMethod("Func____" + "d1f41a24_2b27_43c5_a10d_055f4e53755f")]
        public object Func____d1f41a24_2b27_43c5_a10d_055f4e53755f(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            return Dynamic_Tag_Var_For_Script[0].ValueScript;
        }

        /// <summary>
        /// This function is used to hard wired one or more tags to the OnValueChanged event
        /// </summary>
        [LogicClassMethod("GetTags" + "d1f41a24_2b27_43c5_a10d_055f4e53755f")]
        public ITagProperty[] GetTagsd1f41a24_2b27_43c5_a10d_055f4e53755f()
        {
            return new ITagProperty[] { ViewerTagManager.GetTagProperty("VT_FLOAT[" + 9.ToString() + "];0", true, false, true, true) };
        }

        /// <summary>
        /// This function is used to hard wired one or more screen Tags to the OnValueChanged event
        /// </summary>
        [LogicClassMethod("GetScreenTags" + "d1f41a24_2b27_43c5_a10d_055f4e53755f")]
        public ITagProperty[] GetScreenTagsd1f41a24_2b27_43c5_a10d_055f4e53755f()
        {
            return new ITagProperty[] {};
        }

        /// <summary>
        /// Executes when the value of the assigned Variable is changed
        /// </summary>
        /// <param name="Dynamic_Tag_Var_For_Script">The assigned Variables</param>
        [LogicClassMethod("Func____" + "1d50cd54_9764_45fb_bfa7_f42ed6635337")]
        public object Func____1d50cd54_9764_45fb_bfa7_f42ed6635337(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            return Dynamic_Tag_Var_For_Script[0].ValueScript;
        }

        /// <summary>
        /// This function is used to hard wired one or more tags to the OnValueChanged event
        /// </summary>
        [LogicClassMethod("GetTags" + "1d50cd54_9764_45fb_bfa7_f42ed6635337")]
        public ITagProperty[] GetTags1d50cd54_9764_45fb_bfa7_f42ed6635337()
        {
            return new ITagProperty[] { ViewerTagManager.GetTagProperty("VT_FLOAT[" + 9.ToString() + "];0", true, false, true, true) };
        }

        /// <summary>
        /// This function is used to hard wired one or more screen Tags to the OnValueChanged event
        /// </summary>
        [LogicClassMethod("GetScreenTags" + "1d50cd54_9764_45fb_bfa7_f42ed6635337")]
        public ITagProperty[] GetScreenTags1d50cd54_9764_45fb_bfa7_f42ed6635337()
        {
            return new ITagProperty[] {};
        }

        /// <summary>
        /// Executes when the value of the assigned Variable is changed
        /// </summary>
        /// <param name="Dynamic_Tag_Var_For_Script">The assigned Variables</param>
        [LogicClassMethod("Func____" + "ebe49d12_7f1d_4f8a_9497_b9e3bcc7e5a4")]
        public object Func____ebe49d12_7f1d_4f8a_9497_b9e3bcc7e5a4(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            return Dynamic_Tag_Var_For_Script[0].ValueScript;
        }

        /// <summary>
        /// This function is used to hard wired one or more tags to the OnValueChanged event
        /// </summary>
        [LogicClassMethod("GetTags" + "ebe49d12_7f1d_4f8a_9497_b9e3bcc7e5a4")]
        public ITagProperty[] GetTagsebe49d12_7f1d_4f8a_9497_b9e3bcc7e5a4()
        {
            return new ITagProperty[] { ViewerTagManager.GetTagProperty("VT_FLOAT[" + 9.ToString() + "];0", true, false, true, true) };
        }

        /// <summary>
        /// This function is used to hard wired one or more screen Tags to the OnValueChanged event
        /// </summary>
        [LogicClassMethod("GetScreenTags" + "ebe49d12_7f1d_4f8a_9497_b9e3bcc7e5a4")]
        public ITagProperty[] GetScreenTagsebe49d12_7f1d_4f8a_9497_b9e3bcc7e5a4()
        {
            return new ITagProperty[] {};
        }

        /// <summary>
        /// Executes when the value of the assigned Variable is changed
        /// </summary>
        /// <param name="Dynamic_Tag_Var_For_Script">The assigned Variables</param>
        [LogicClassMethod("Func____" + "ef7c7bbd_aec5_4dbc_ad1d_9d4464415ec9")]
        public object Func____ef7c7bbd_aec5_4dbc_ad1d_9d4464415ec9(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            return Dynamic_Tag_Var_For_Script[0].ValueScript;
        }

        /// <summary>
        /// This function is used to hard wired one or more tags to the OnValueChanged event
        /// </summary>
        [LogicClassMethod("GetTags" + "ef7c7bbd_aec5_4dbc_ad1d_9d4464415ec9")]
        public ITagProperty[] GetTagsef7c7bbd_aec5_4dbc_ad1d_9d4464415ec9()
        {
            return new ITagProperty[] { ViewerTagManager.GetTagProperty("VT_FLOAT[" + 9.ToString() + "];0", true, false, true, true) };
        }

        /// <summary>
        /// This function is used to hard wired one or more screen Tags to the OnValueChanged event
        /// </summary>
        [LogicClassMethod("GetScreenTags" + "ef7c7bbd_aec5_4dbc_ad1d_9d4464415ec9")]
        public ITagProperty[] GetScreenTagsef7c7bbd_aec5_4dbc_ad1d_9d4464415ec9()
        {
            return new ITagProperty[] {};
        }

        /// <summary>
        /// Executes once, when document opened (every time the document is opened)
        /// </summary>
        /// <param name="sender">The logical unit which has triggered this event</param>
        [LogicClassMethod("Startup")]
        public void Startup(ILogicalUnit sender)
        {
            // Runs on every document open, whereas OnOpen runs once per session, so the service
            // client is started again each time the screen opens.
            RunServiceClientHelper.RunServiceClient("Startup");
        }
    }
}
