/*
 * Maps the IGWindow position and title members onto the WPF window's own properties, and supplies
 * the view's setup and canvas-teardown steps.
 */
using Graphics.Objects;
using Graphics.Objects.ScriptObjects;
using Kernel;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Ribbon;
using XamlAnimatedGif;

namespace Graphics
{
    public partial class GRuntimeView : Window, IGWindow, IRuntimeView, INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// These explicit implementations are reached only through an IGWindow reference, and each
        /// one forwards straight to the matching Window base property.
        /// </summary>
        double IGWindow.Left {
            get
            {
                return base.Left;
            }
            set
            {
                base.Left = value;
            }
        }
        double IGWindow.Top
        {
            get
            {
                return base.Top;
            }
            set
            {
                base.Top = value;
            }
        }
        string IGWindow.Title
        {
            get
            {
                return base.Title;
            }
            set
            {
                base.Title = value;
            }
        }
        private void InitializeView()
        {
            RefreshTemplates();
        }
        private void ClearPresentationCanvas()
        {

            // Children are cleared before the field is set to null, so presentationCanvas must be
            // reassigned before it is used again.
            presentationCanvas.Children.Clear();
            presentationCanvas = null;
        }
    }
}
