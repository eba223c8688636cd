using System;


using ZentaDex.Libs;
using Graphics;
using Graphics.Objects;

using Kernel.Logic;
using Kernel.Tag;


namespace ValroVo.CustomLogic
{
    #pragma warning disable 1591


    public partial class Gaugetest : IDocumentLogic, IDisposable
    {
        /// <summary>
        /// Shows the value with its units and rotates the needle image between the low and high limits
        /// </summary>
        public void Func____b0bf653f_bf84_482b_8f79_f987dfc0e3ff(Kernel.Logic.ILogicalUnit sender)
        {
            // The bound tag's value is read as a double; a tag with no numeric value fails here
            // before any label or needle update.
            double v = (double)(double)Value.Value;
            string units = (string)Value.GetMember(".EngUnits").Value;

            string formatString = "F2";
            // On the desktop runtime the units are appended only when present; on the web runtime
            // they are always appended with a separating space.
            if (!IsRunningWeb)
            {
                if (string.IsNullOrWhiteSpace(units))
                {
                    Label2.Text = v.ToString(formatString);
                }
                else
                {
                    Label2.Text = v.ToString(formatString) + " " + units;
                }
            }
            else
            {
                Label2.Text = v.ToString(formatString) + " " + units;
            }

            ZentaDex.Libs.SVApplications.Output("OnTagChange ");

            //a = VALUE - MIN 
            v = (double)(double)Value.GetMember(".MinValue").Value;
            // The offset from the low limit is computed through ScriptVar arithmetic on the live
            // tag value, so v now holds value minus minimum, not the minimum.
            v = (double)(Value.Value - (ScriptVar)v);
            ZentaDex.Libs.SVApplications.Output("Value - Min: " + v.ToString());

            //100/(max-min)
            double b = (double)((ScriptVar)100.0 / (Value.GetMember(".MaxValue").Value - Value.GetMember(".MinValue").Value));
            ZentaDex.Libs.SVApplications.Output("100/Max - Min: " + b.ToString());
            // Percent times 1.8 turns 0 to 100 percent into 0 to 180 degrees. Continuing the
            // example, 25 gives 25 * 2 * 1.8 = 90 degrees.
            double t = (v) * b * 1.8;

            ZentaDex.Libs.SVApplications.Output("a*b*1.8: " + t.ToString());

            // The 180 degree offset puts the low limit at -180 and the high limit at 0, so the
            // needle sweeps half a turn. Values outside the limits rotate past either end.
            Image1.Angle = t - 180d;
        }
        /// <summary>
        /// Method that returns array of tags dependencies for expression dependent method.
        /// Use this method to define array of tags using cs code.
        /// </summary>
        public Kernel.Tag.ITagProperty[] GetTagsb0bf653f_bf84_482b_8f79_f987dfc0e3ff()
        {
            return new Kernel.Tag.ITagProperty[] { };
        }
        /// <summary>
        /// Method that returns array of screen tags dependencies for expression dependent method.
        /// Use this method to define array of screen tags using cs code.
        /// </summary>
        /// <returns></returns>
        public Kernel.Tag.ITagProperty[] GetScreenTagsb0bf653f_bf84_482b_8f79_f987dfc0e3ff()
        {
            // Slots follow the members read by the gauge method: value, units, low limit, high
            // limit.
            Kernel.Tag.ITagProperty[] ret = new Kernel.Tag.ITagProperty[4];
            try
            {
                ret[0] = Value.GetSubscribedProperty();
                ret[1] = Value.GetMember(".EngUnits").GetSubscribedProperty();
                ret[2] = Value.GetMember(".MinValue").GetSubscribedProperty();
                ret[3] = Value.GetMember(".MaxValue").GetSubscribedProperty();
            }
            catch (Exception ex)
            {
                // If a member lookup throws, the array is still returned with the slots not yet
                // filled left null.
                ;//tag probably isn't populated with runtime so just ignore error
            }
            return ret;
        }


        /// <summary>
        /// return a value that represents Value low limit 
        /// </summary>
        public object Func____23181882_f5c5_4a57_a5cb_30bbeab06865(Kernel.Tag.ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            // Exposes the tag's low limit as an expression result; it is resubscribed through the
            // matching screen-tag method below.
            return Value.GetMember(".MinValue").Value;
        }
        /// <summary>
        /// Method that returns array of tags dependencies for expression dependent method.
        /// Use this method to define array of tags using cs code.
        /// </summary>
        public Kernel.Tag.ITagProperty[] GetTags23181882_f5c5_4a57_a5cb_30bbeab06865()
        {
            return new Kernel.Tag.ITagProperty[] { };
        }
        /// <summary>
        /// Method that returns array of screen tags dependencies for expression dependent method.
        /// Use this method to define array of screen tags using cs code.
        /// </summary>
        /// <returns></returns>
        public Kernel.Tag.ITagProperty[] GetScreenTags23181882_f5c5_4a57_a5cb_30bbeab06865()
        {
            return new Kernel.Tag.ITagProperty[] { Value.GetMember(".MinValue").GetSubscribedProperty() };
        }


        /// <summary>
        /// return a value that represents Value high limit 
        /// </summary>
        public object Func____4ea3ad27_3dd5_46cb_b168_c45938ad7016(Kernel.Tag.ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            // Exposes the tag's high limit, mirroring the low-limit expression.
            return Value.GetMember(".MaxValue").Value;
        }
        /// <summary>
        /// Method that returns array of tags dependencies for expression dependent method.
        /// Use this method to define array of tags using cs code.
        /// </summary>
        public Kernel.Tag.ITagProperty[] GetTags4ea3ad27_3dd5_46cb_b168_c45938ad7016()
        {
            return new Kernel.Tag.ITagProperty[] { };
        }
        /// <summary>
        /// Method that returns array of screen tags dependencies for expression dependent method.
        /// Use this method to define array of screen tags using cs code.
        /// </summary>
        /// <returns></returns>
        public Kernel.Tag.ITagProperty[] GetScreenTags4ea3ad27_3dd5_46cb_b168_c45938ad7016()
        {
            return new Kernel.Tag.ITagProperty[] { Value.GetMember(".MaxValue").GetSubscribedProperty() };
        }
        /// <summary>
        /// One-time code that runs when the page loads
        /// </summary>
        public void Startup(Kernel.Logic.ILogicalUnit sender)
        {
            // Start service client
            Kernel.AppClient.RunServiceClientHelper.RunServiceClient("Startup");
        }
    }

	#pragma warning restore 1591
}
