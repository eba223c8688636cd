/*
 * Loads the document's background picture into its image brush and shows it on the window's panel,
 * and wires the window's object-style callback into a tree of graphic objects. Registration and
 * unregistration walk the same tree, descending into the children of groupings and user objects,
 * so they should be called as a pair on the same root. A picture path ending in ".gif" takes an
 * asynchronous path that opens the file's stream, possibly after a delay. Any other picture first
 * stops the current animator and is decoded at once, from a file stream or from a packed resource
 * when a default image is named.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Media;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Interop;
using XamlAnimatedGif;
using System.Windows.Threading;
using WPFHelpers;

using Editors;
using Graphics.Objects;
using System.Windows.Controls.Primitives;
using System.Threading.Tasks;
using Kernel.Helpers;
using System.Windows.Media.Effects;
using SWTB.SymbolFactory.API;
using System.Security;
using System.IO;

namespace Graphics
{
    /// <summary>
    /// Logique d'interaction pour GRuntimeView.xaml
    /// </summary>
    public partial class GRuntimeView : Window, Objects.ScriptObjects.IGWindow, IRuntimeView, INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// Graphic object registration when window has been re-initialized
        /// </summary>
        /// <param name="go">Graphic object to register</param>
        private void RegisterStyleHandlers(IGraphicObject go)
        {
            // Null roots and null child lists are skipped, so an empty tree registers nothing.
            if (go == null)
                return;

            //Register to graphic style event
            go.RegisterGetObjectStyle(Gobj_GetObjectStyleEvent);

            //Recursive fct
            if (go is GGrouping gpg)
            {
                // Only GGrouping and GUserObject are descended into; other object kinds get the
                // handler on themselves alone.
                if (gpg.Children != null)
                {
                    using (var Child = gpg.Children.GetEnumerator())
                    {
                        while (Child.MoveNext())
                        {
                            RegisterStyleHandlers(Child.Current);
                        }
                    }
                }
            }
            else
            {
                if (go is GUserObject gliv && gliv.Children != null)
                {
                    using (var Child = gliv.Children.GetEnumerator())
                    {
                        while (Child.MoveNext())
                        {
                            RegisterStyleHandlers(Child.Current);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Graphic objectunregistration when window has been closed
        /// </summary>
        /// <param name="go">Graphic object to unregister</param>
        private void UnRegisterGraphicObject(IGraphicObject go)
        {
            // Mirrors RegisterStyleHandlers and visits the same objects, so each registered
            // handler is removed again.
            if (go == null)
                return;

            //Unregister from graphic style event
            go.UnregisterGetObjectStyle(Gobj_GetObjectStyleEvent);

            //Recursive fct
            if (go is GGrouping)
            {
                GGrouping gb = go as GGrouping;
                if (gb.Children != null)
                {
                    using (var Child = gb.Children.GetEnumerator())
                    {
                        while (Child.MoveNext())
                        {
                            UnRegisterGraphicObject(Child.Current);
                        }
                    }
                }
            }
            else
            {
                GUserObject gliv = go as GUserObject;
                if (gliv != null && gliv.Children != null)
                {
                    using (var Child = gliv.Children.GetEnumerator())
                    {
                        while (Child.MoveNext())
                        {
                            UnRegisterGraphicObject(Child.Current);
                        }
                    }
                }
            }
        }

        private void ApplyBackground()
        {
            var document = (GDocument)Document;
            // Leaves the panel unchanged unless the background is an image brush with a picture
            // URI set.
            if (!(document.Background is ImageBrush) || string.IsNullOrEmpty(document.BackgroundPictureUri))
                return;

            // EndsWith here is case-sensitive, so a ".GIF" extension goes down the static-image
            // path below.
            if (document.PathBackgroundPicture.EndsWith(".gif"))
            {
                StartBackgroundLoad();
                return;
            }

            // Disposing and then nulling the animator makes a repeated call harmless.
            StopAnimation();
            var b = new BitmapImage();
            // BitmapImage sources are only honoured between BeginInit and EndInit, so the source
            // is chosen inside that pair.
            b.BeginInit();
            // The two default-image URIs are loaded through a packed resource URI; every other
            // value is read as a stream from the document's picture path.
            if (document.BackgroundPictureUri != ConfigSuite.Internationalization.StringTable.ImagePicker_DefaultImage &&
                document.BackgroundPictureUri != "/Objects/Properties/BrushControl/DefaultImages/NoImageSelected-en_US.png")
                b.StreamSource = Kernel.Helpers.Paths.GetStream(document.PathBackgroundPicture, FileMode.Open, FileAccess.Read, true, true);
            else
                b.UriSource = WPFHelpers.Res.GetBmpPackedImageUri(document.BackgroundPictureUri, "Graphics");
            b.EndInit();
            ((ImageBrush)document.Background).ImageSource = b;
            // The panel receives the document's brush object itself, so it shows the image just
            // assigned to it.
            PanelContainer.Background = document.Background;
        }
        /// <summary>
        /// ApplyBackground starts this without awaiting it. Code after the delay resumes on the
        /// calling context, which for a WPF window is its dispatcher thread, before it touches the
        /// brush and the panel.
        /// </summary>
        private async void StartBackgroundLoad()
        {
            var stream = default(Stream);
            if (!ConfigSuite.Backup.AutomaticBackup.IsRestoring)
            {
                stream = Kernel.Helpers.Paths.GetStream(((GDocument)Document).PathBackgroundPicture, FileMode.Open, FileAccess.Read, true, true);
            }
            else
            {
                // While an automatic backup restore is in progress, the file is opened only after
                // a fixed half-second pause.
                await Task.Delay(500);   // Wait till backup is finish to restore file 
                stream = Kernel.Helpers.Paths.GetStream(((GDocument)Document).PathBackgroundPicture, FileMode.Open, FileAccess.Read, true, true);
            }
            // Same decode and assignment as the static branch, but always from the file stream.
            var b = new BitmapImage();
            b.BeginInit();
            b.StreamSource = stream;
            b.EndInit();
            ((ImageBrush)((GDocument)Document).Background).ImageSource = b;
            PanelContainer.Background = ((GDocument)Document).Background;
        }
        private void StopAnimation()
        {
            // Releases the current animator, if any, and does nothing when there is none.
            if (animator != null)
            {
                animator.Dispose();
                animator = null;
            }
        }
    }
}
