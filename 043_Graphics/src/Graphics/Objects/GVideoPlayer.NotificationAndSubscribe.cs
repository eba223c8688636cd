/*
 * Hooks a video player object's source, port and audio settings into change notification, engine
 * subscription, cloning and deserialization, and classifies its source string into a video type.
 * Changing events from those three settings are mapped to a named change, and compound-undo
 * markers are passed on to the enclosing GView. SetNotificationChange registers the handlers
 * unless the application is being validated, and it hooks AcceptExpression on the source
 * expression whatever the state. SetObjectInitValues and Subscribe clear the shared disposed flag,
 * which InitializeCacheFunctions checks before it calls SetMrl. Most members here dereference
 * mrlConfig.SrcFile.SourceFile without a null check, so deserialization recreates those objects
 * when they are absent.
 */
using Editors;
using Editors.PropertyObjects;
using Graphics.Objects;
using Graphics.Objects.Properties;
using Graphics.Objects.VideoPlayerObjects;
using Kernel;
using Kernel.Engine;
using Kernel.Helpers;
using Kernel.Logic;
using Kernel.Tag;
using LibVLCSharp.Shared;
using LibVLCSharp.WPF;
using Microsoft.Win32;
using ServiceCommonTypes.Tags;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using System.Windows;
using System.Windows.Media;
using WPFHelpers;

namespace Graphics.Objects
{
    public partial class GVideoPlayer : AbstractGObjectWithoutAction, IEventHandler
    {
        protected override void ProcessPropertyChanging(object obj, PropertyChangingEventArgs e)
        {
            // The source can report through either the config object or its inner source
            // expression, so both senders count as an "MRL" change. The null checks keep the
            // second test from throwing when the config is only partly built.
            if ((obj == mrlConfig) || ((mrlConfig != null) && (mrlConfig.SrcFile != null) && (obj == mrlConfig.SrcFile.SourceFile)))
            {
                SetChanging("MRL");
            }
            else if (obj == portEditor)
            {
                SetChanging("Port");
            }
            else if (obj == enableAudioProperty)
            {
                SetChanging("Audio");
            }
            // This check runs whatever the sender was, so a compound-undo marker from any
            // registered property still reaches the view.
            if (e.PropertyName == "BeginCompoundDo")
            {
                // The GView is found by walking up the visual tree from Component. If the player
                // is not hosted in a view, the `?.` call turns the marker into a no-op.
                GView view = WPFHelper.GetVisualParent<GView>(Component);
                view?.BeginCompoundDo();
            }
            else if (e.PropertyName == "EndCompoundDo")
            {
                GView view = WPFHelper.GetVisualParent<GView>(Component);
                view?.EndCompoundDo();
            }
        }

        public override bool SetNotificationChange()
        {
            base.SetNotificationChange();
            // Changed and changing handlers are attached only when the application is not being
            // validated. A validation pass therefore wires up AcceptExpression alone.
            if (!Kernel.Logic.LogicalCompiler.ValidatingApplication)
            {
                portEditor.RegisterOnPropertyChanged(ProcessPropertyChanged);
                mrlConfig.SrcFile.SourceFile.RegisterOnPropertyChanged(ProcessPropertyChanged);
                enableAudioProperty.RegisterOnPropertyChanged(ProcessPropertyChanged);
            }
            // When already subscribed, or in runtime mode, the earlier AcceptExpression handler is
            // removed before the unconditional registration below.
            if (IsSubscribed || ConfigSuite.RuntimeConfiguration.Program.IsRuntime)
            {
                mrlConfig.SrcFile.SourceFile.UnregisterOnAcceptExpressionValueEvent(AcceptExpression);
            }
            if (!Kernel.Logic.LogicalCompiler.ValidatingApplication)
            {
                portEditor.RegisterOnPropertyChanging(ProcessPropertyChanging);
                mrlConfig.SrcFile.SourceFile.RegisterOnPropertyChanging(ProcessPropertyChanging);
                enableAudioProperty.RegisterOnPropertyChanging(ProcessPropertyChanging);
            }
            mrlConfig.SrcFile.SourceFile.RegisterOnAcceptExpressionValueEvent(AcceptExpression);
            return true;
        }

        public override void GetLogics(IList<ILogicalUnit> units)
        {
            base.GetLogics(units);
        }

        public override void InitializeCacheFunctions()
        {
            base.InitializeCacheFunctions();
            // SetMrl is skipped while the disposed flag is set. SetObjectInitValues and
            // deactivating Subscribe clear that flag.
            if ((!disposed))
            {
                SetMrl();
            }
        }

        public override void SetObjectInitValues()
        {
            base.SetObjectInitValues();
            if ((mrlConfig != null))
            {
                if ((mrlConfig.SrcFile != null))
                {
                    if ((mrlConfig.SrcFile.SourceFile != null))
                    {
                        // The source is reset to its initial value only when it has no logical
                        // expression, or one without a tag expression. A tag-bound source keeps
                        // its expression for the tag to drive.
                        if ((mrlConfig.SrcFile.SourceFile.LogicalExpr == null) || (mrlConfig.SrcFile.SourceFile.LogicalExpr.HasTagExpression == false))
                        {
                            mrlConfig.SrcFile.SourceFile.Expression = mrlConfig.SrcFile.SourceFile.InitialValue;
                        }
                    }
                }
            }
            VideoView view = videoView as VideoView;
            if ((view != null))
            {
                // The media player is stopped before it is disposed. The view's reference and the
                // mediaPlayer field are then both cleared, so neither points at the disposed
                // instance.
                if ((view.MediaPlayer != null))
                {
                    view.MediaPlayer.Stop();
                    view.MediaPlayer.Dispose();
                    view.MediaPlayer = null;
                    mediaPlayer = null;
                }
            }
            disposed = false;
        }

        public override void Subscribe(IEngine e, bool activate)
        {
            base.Subscribe(e, activate);
            // Quality and dynamic-size subscriptions go through the source expression, and the
            // port editor subscribes itself. The same activate flag is used for each.
            mrlConfig.SrcFile.SourceFile.SubscribeQualities(e, activate);
            mrlConfig.SrcFile.SourceFile.SubscribeDynamicSize(e, this, activate);
            portEditor.Subscribe(e, activate);
            // Deactivation clears disposed, so a later InitializeCacheFunctions call runs SetMrl
            // again.
            if ((activate == false))
            {
                disposed = false;
            }
        }
        public void SubscribeTag(IEngine eng, bool activate, IEventHandler evHandler, string tagName)
        {
            // The tag name is formatted into a key and looked up with false as the second
            // argument. An unknown tag makes the method return without doing anything.
            ITagProperty tagProperty = ViewerTagManager.GetTagProperty(TagKey.FormatTagName(tagName), false);
            if ((tagProperty == null))
            {
                return;
            }
            // Only activation builds and subscribes an asynchronous simple event. That event has
            // Id 1 and passes notifications to evHandler.
            if ((activate == true))
            {
                IEvent tagEvent = eng.CreateEvent(Kernel.Engine.EngEventType.Simple, TagEventType.Asynchronous);
                tagEvent.Handler = evHandler;
                tagEvent.Id = 1;
                tagProperty.Subscribe(tagEvent, activate, false);
            }
        }

        private Dictionary<string, string> GetScreenTagDictionary()
        {
            // When the document, its ScreenTags or their Dic is null, a fresh empty dictionary
            // comes back. Callers can read it without null checks, but anything written to it is
            // not stored.
            if (((ParentDocument != null) && (ParentDocument.ScreenTags != null)) && (ParentDocument.ScreenTags.Dic != null))
            {
                return ParentDocument.ScreenTags.Dic;
            }
            else
            {
                return new Dictionary<string, string>();
            }
        }

        public override string getIndex()
        {
            return "VideoPlayerObject.html";
        }

        public VideoPlayerPreview GetPreviewObject()
        {
            // Component is read only for the effect of its getter, and the value is thrown away.
            // The `as` cast below yields null when videoView is not a VideoPlayerPreview.
            _ = Component;
            return videoView as VideoPlayerPreview;
        }

        public override object Clone()
        {
            // The MRL, Port and EnableAudio values taken from base.Clone are replaced with their
            // own clones. Each `as` cast gives null if Clone returns an unexpected type.
            GVideoPlayer result = (GVideoPlayer)base.Clone();
            result.MRL = MRL.Clone() as GVideoFileConfig;
            result.Port = Port.Clone() as PropEditInt;
            result.EnableAudio = EnableAudio.Clone() as GPropBool;
            return result;
        }

        private void ConfigureSourceExpression(GExpr expr, string propertyName)
        {
            // A null expression is skipped, yet the two permission objects are still rebuilt.
            if ((expr != null))
            {
                expr.IsEnabled = true;
                expr.PropertyName = propertyName;
                // The expression is enabled, named after the given property, and allowed to accept
                // double tag identifiers.
                expr.AcceptDoubleTagIdentifier = true;
            }
            m_oCanEditDoActionPermissions = new GLocalSecurityConfig(ConfigSuite.Security.EPermissionType.CanEditDoAction);
            m_oCanEsignPermissions = new GLocalSecurityConfig(ConfigSuite.Security.EPermissionType.CanEsign);
        }
        /// <summary>
        /// This runs after deserialization. A config or browser missing from the stream is created
        /// fresh, so later code can dereference mrlConfig.SrcFile.
        /// </summary>
        [OnDeserialized]
        private void RestoreAfterDeserialize(StreamingContext context)
        {
            if ((mrlConfig == null))
            {
                mrlConfig = new GVideoFileConfig();
            }
            if ((mrlConfig != null))
            {
                if ((mrlConfig.SrcFile == null))
                {
                    mrlConfig.SrcFile = new GVideoBrowser();
                }
            }
            // SourceFile itself may still be null here, and ConfigureSourceExpression tolerates
            // that.
            ConfigureSourceExpression(mrlConfig.SrcFile.SourceFile, "SourceFile");
            m_oCanEditDoActionPermissions = new GLocalSecurityConfig(ConfigSuite.Security.EPermissionType.CanEditDoAction);
            m_oCanEsignPermissions = new GLocalSecurityConfig(ConfigSuite.Security.EPermissionType.CanEsign);
        }

        [System.ComponentModel.Browsable(false)]
        public global::Kernel.Helpers.VideoTypeEnum VideoType
        {
            get
            {
                String videoSource;
                videoSource = mrlConfig.SrcFile.SourceFile.Expression?.ToLower();
                // A null or empty source maps to None before any substring test is made.
                if ((String.IsNullOrEmpty(videoSource)))
                {
                    return Kernel.Helpers.VideoTypeEnum.None;
                }
                if (videoSource.Contains("rtsp:"))
                {
                    return Kernel.Helpers.VideoTypeEnum.Camera;
                }
                else
                {
                    if (videoSource.Contains("http:"))
                    {
                        return Kernel.Helpers.VideoTypeEnum.Camera;
                    }
                    else
                    {
                        if (videoSource.Contains("https:"))
                        {
                            return Kernel.Helpers.VideoTypeEnum.Camera;
                        }
                        else
                        {
                            if (videoSource.Contains("https://youtu.be/"))
                            {
                                return Kernel.Helpers.VideoTypeEnum.Youtube;
                            }
                            else
                            {
                                if (videoSource.Contains("http://y2u.be/"))
                                {
                                    return Kernel.Helpers.VideoTypeEnum.Youtube;
                                }
                                else
                                {
                                    if (videoSource.Contains("youtube"))
                                    {
                                        return Kernel.Helpers.VideoTypeEnum.Youtube;
                                    }
                                    else
                                    {
                                        // Any non-empty source that matches none of the substring
                                        // tests is treated as a local video, for example
                                        // "c:\clips\a.mp4".
                                        return Kernel.Helpers.VideoTypeEnum.LocalVideo;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
