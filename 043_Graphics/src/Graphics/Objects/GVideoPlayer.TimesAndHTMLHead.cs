/*
 * Reports playback time from the LibVLC player hosted in a WPF VideoView. It also builds the HTML
 * head styles, startup script call and tooltip script that the object adds to an exported page,
 * and releases the player's native and editor resources. Time queries lock on the view object and
 * return zero when the view, its player or playback is absent, logging any exception instead of
 * throwing. Each HTML property starts from the base class output and appends to it, and the
 * tooltip script uses the "div" prefix so it targets the same element id the styles select.
 * ProcessEvent re-subscribes the object to the engine only when the configured source file carries
 * an expression.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Design;
using System.Windows;
using ConfigSuite;
using ConfigSuite.AttributeHelper;
using Editors.PropertyObjects;
using Graphics.Objects.Properties;
using Kernel;
using Kernel.Helpers;
using Kernel.Logic;
using Kernel.Messages;
using Kernel.Tag;
using LibVLCSharp.Shared;
using LibVLCSharp.WPF;

namespace Graphics.Objects
{
    public partial class GVideoPlayer : AbstractGObjectWithoutAction, IEventHandler
    {
        /// <summary>
        /// Converts the player's Time, in milliseconds, to seconds and optionally rounds it to two
        /// decimals. For example, 12346 ms gives 12.346, or 12.35 when round is true. Zero is
        /// returned when there is no view or player, when nothing is playing, or when reading the
        /// player throws.
        /// </summary>
        public double CurrentTime(bool round)
        {
            if (this.videoView != null && ((VideoView)this.videoView).MediaPlayer != null)
            {
                // The view instance is the lock object, so this read is serialized with any other
                // code that locks the same view.
                lock (this.videoView)
                {
                    try
                    {
                        if (((VideoView)this.videoView).MediaPlayer.IsPlaying)
                        {
                            long time = ((VideoView)this.videoView).MediaPlayer.Time;
                            if (round)
                            {
                                return Math.Round(time / 1000.0, 2);
                            }
                            return time / 1000.0;
                        }
                    }
                    catch (Exception error)
                    {
                        RuntimeLogger.Log(LogLevel.MessageSeverity.CriticalError, RuntimeSource.Graphics, error);
                    }
                }
            }
            return 0.0;
        }

        /// <summary>
        /// Divides the unrounded current time in seconds by the value Position(false) returns and
        /// rounds up to a whole number, so 10.2 divided by 2.0 gives 6. The result is zero when
        /// nothing is playing, when that divisor is zero or negative, or when an exception is
        /// caught.
        /// </summary>
        public int TotalTime()
        {
            if (this.videoView != null && ((VideoView)this.videoView).MediaPlayer != null)
            {
                lock (this.videoView)
                {
                    try
                    {
                        if (((VideoView)this.videoView).MediaPlayer.IsPlaying)
                        {
                            // CurrentTime takes the same lock again on this thread; C# monitors
                            // are re-entrant, so this call does not block.
                            double time = CurrentTime(false);
                            float videoFPS = Position(false);
                            // Guards the division, because a zero divisor would give infinity
                            // before the cast to int.
                            if (videoFPS > 0.0f)
                            {
                                return (int)Math.Ceiling((double)(time / videoFPS));
                            }
                        }
                    }
                    catch (Exception error)
                    {
                        RuntimeLogger.Log(LogLevel.MessageSeverity.CriticalError, RuntimeSource.Graphics, error);
                    }
                }
            }
            return 0;
        }

        public override string HTMLHeadCode
        {
            get
            {
                // Appends a style block whose selectors are scoped to the element id "div" plus
                // the object name, so Name "Video1" yields "#divVideo1 table thead tr th". The
                // doubled braces in the format strings emit literal CSS braces.
                return base.HTMLHeadCode + "\t\t<style type='text/css'>\n" +
                string.Format("\t\t#div{0} table thead tr th {{\n", Name.Text) +
                "\t\t\tvertical-align: top;\n" +
                "\t\t\tborder-right: 1px solid black;\n" +
                "\t\t\tborder-bottom: 1px solid black;\n" +
                "\t\t\tborder-collapse: collapse;\n" +
                "\t\t}\n\n" +
                string.Format("\t\t#div{0} table tbody tr td {{\n", Name.Text) +
                "\t\t\tvertical-align: top;\n" +
                "\t\t\tborder-right: 1px solid black;\n" +
                "\t\t\tborder-bottom: 1px solid black;\n" +
                "\t\t\tborder-collapse: collapse;\n" +
                "\t\t}\n\n" +
                "\t\t</style>\n";
            }
        }

        public override string HTMLHeadScript
        {
            get
            {
                string res = base.HTMLHeadScript;
                // The call to the per-object function func_ plus the name is added only when a
                // video type is set, so nothing is emitted for VideoTypeEnum.None.
                if (this.VideoType != VideoTypeEnum.None)
                {
                    res += "\t\t\t\tfunc_" + Name.Text + "();\n";
                }
                return res;
            }
        }

        public override string HTMLToolTipPrefix
        {
            get
            {
                // Joined with the object name to form the element id that the tooltip script sets,
                // which is the same id the head styles select.
                return "div";
            }
        }

        public override string HTMLExpressions
        {
            get
            {
                // Adds tooltip script only when language support is on and a tooltip expression
                // exists. The logical expression is built lazily on first need, and if it still
                // cannot be built nothing is added. Expressions that reference tags use the
                // inherited tooltip code; all others are wrapped in a jQuery document-ready
                // handler that sets the title once.
                string ret = base.HTMLExpressions;
                if (!LanguageHelper.IsLanguageEnabled)
                {
                    return ret;
                }
                if (string.IsNullOrEmpty(this.Tooltip.Expression))
                {
                    return ret;
                }
                if (Tooltip.LogicalExpr == null)
                {
                    this.Tooltip.UpdateLanguageExpression(this.Tooltip.Expression);
                }
                if (Tooltip.LogicalExpr == null)
                {
                    return ret;
                }
                if (Tooltip.LogicalExpr.HasTagExpression)
                {
                    ret += this.HTMLToolTipCode;
                }
                else
                {
                    string jquery_event_code = HTMLLanguageCode;
                    if (!string.IsNullOrEmpty(jquery_event_code))
                    {
                        ret += "\n\t\t\t$(document).ready(function() {\n" + jquery_event_code + "\t\t\t});\n";
                    }
                }
                return ret;
            }
        }

        public override string HTMLLanguageCode
        {
            get
            {
                // Builds a statement that assigns the element's title from the language value of
                // the tooltip expression, for example for the element id divVideo1.
                return "\t\t\t\tdocument.getElementById('" + HTMLToolTipPrefix + Name.Text + "').title = " +
                    LanguageHelper.GetHtmlLanguegeValue(Tooltip.Expression, true);
            }
        }

        public override bool Validate(ref List<MessageData> errors, string fileName="", string filePath="")
        {
            return base.Validate(ref errors,fileName);
        }

        protected override void Dispose(bool disposing)
        {
            // Returns at once if the base already reports disposal; the base flag is set to true
            // only after base.Dispose has run.
            if (base.disposed)
            {
                return;
            }
            // The player is stopped before it is disposed. Each field is set to null after
            // release, so a later call skips it.
            if (this.mediaPlayer != null)
            {
                this.mediaPlayer.Stop();
                this.mediaPlayer.Dispose();
                mediaPlayer = null;
            }
            if (videoView != null)
            {
                // Detaches the load handlers before the view reference is dropped, so the view no
                // longer calls back into this object.
                videoView.Loaded -= this.OnViewLoaded;
                videoView.Unloaded -= this.OnViewUnloaded;
                videoView = null;
            }
            if (this.libVlc != null)
            {
                this.libVlc.Dispose();
                this.libVlc = null;
            }
            if (this.mrlConfig != null)
            {
                this.mrlConfig.Dispose();
                this.mrlConfig = null;
            }
            if (this.portEditor != null)
            {
                this.portEditor.Dispose();
                this.portEditor = null;
            }
            if (this.enableAudioProperty != null)
            {
                this.enableAudioProperty.Dispose();
                this.enableAudioProperty = null;
            }
            disposed = false;
            base.Dispose(disposing);
            base.disposed = true;
        }

        public void ProcessEvent(IEvent ev)
        {
            string evalExpr;
            // Without an MRL config the expression counts as empty and nothing happens.
            if (this.mrlConfig == null)
            {
                evalExpr = string.Empty;
            }
            else
            {
                evalExpr = this.mrlConfig.SrcFile.SourceFile.Expression;
            }
            // The event itself is not inspected. Whenever the source expression is non-empty, the
            // object subscribes to the engine twice, once with false and once with true.
            if (!string.IsNullOrEmpty(evalExpr))
            {
                base.Subscribe(this._engine, false);
                base.Subscribe(this._engine, true);
            }
        }

        [ConfigSuite.AttributeHelper.AttributeTooltip("PropertyGrid_Config_URLVideoToOpen")]
        [ConfigSuite.AttributeHelper.AttributeDisplayName("DisplayName_Url")]
        [ConfigSuite.AttributeHelper.AttributeDescription("Description_Url")]
        [ConfigSuite.AttributeHelper.OrderCategory(1)]
        [ConfigSuite.AttributeHelper.AttributeCategory("Category_Configuration")]
        public GVideoFileConfig MRL
        {
            // Passes the field through unchanged, so Dispose and ProcessEvent act on whatever
            // instance was assigned here.
            get
            {
                return mrlConfig;
            }

            set
            {
                mrlConfig = value;
            }
        }

        [ConfigSuite.AttributeHelper.AttributeTooltip("PropertyGrid_Config_Port")]
        [ConfigSuite.AttributeHelper.AttributeDescription("Description_Port")]
        [ConfigSuite.AttributeHelper.AttributeDisplayName("DisplayName_Port")]
        [ConfigSuite.AttributeHelper.OrderCategory(1)]
        [ConfigSuite.AttributeHelper.AttributeCategory("Category_Configuration")]
        public PropEditInt Port
        {
            get
            {
                // Returns the same editor instance that Dispose later releases.
                return portEditor;
            }

            set
            {
                portEditor = value;
            }
        }

        [Browsable(false)]
        [ConfigSuite.AttributeHelper.AttributeCategory("Category_Configuration")]
        [ConfigSuite.AttributeHelper.OrderCategory(2)]
        [ConfigSuite.AttributeHelper.AttributeDisplayName("DisplayName_EnableAudio")]
        [ConfigSuite.AttributeHelper.AttributeDescription("Description_EnableAudio")]
        public GPropBool EnableAudio
        {
            get
            {
                // Hidden from the property grid by Browsable(false), but code can still read and
                // set it here; Dispose releases the held instance.
                return enableAudioProperty;
            }
            set
            {
                enableAudioProperty = value;
            }
        }
    }
}
