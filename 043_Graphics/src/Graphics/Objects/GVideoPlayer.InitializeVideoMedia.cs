/*
 * Runs SetMrlAsync on a thread-pool thread, shows any exception it throws in a message box, and
 * declares the player's text alignment choices.
 */
using System.Windows.Forms;
using DynamicExpresso;
using Kernel.Tag;
using Editors;
using System.Reflection;




using FlowDirection = System.Windows.FlowDirection;
using System;
using System.Windows;
using System.Threading.Tasks;
using static Graphics.Objects.GVideoPlayer;
using ICSharpCode.AvalonEdit;
using System.Xml.Serialization;
using System.Windows.Controls;
using System.Net.Http;
using System.Windows.Media.TextFormatting;
using System.ComponentModel.Design;
using System.Windows.Forms.Design;
using System.CodeDom;
using System.ComponentModel.Design.Serialization;


namespace Graphics.Objects
{
    public partial class GVideoPlayer : AbstractGObjectWithoutAction, IEventHandler
    {
        private async void InitializeVideoMedia()
        {
            try
            {
                // Because the Task.Run call is awaited, an exception from SetMrlAsync comes back
                // here and reaches the catch below.
                await Task.Run(async () =>
                {
                    await SetMrlAsync();
                });
            }
            catch (Exception ex)
            {
                // The message joins the window title, the reflected method name and the exception
                // text, separated by semicolons.
                System.Windows.MessageBox.Show($"{GetWindowTitle()}; {MethodInfo.GetCurrentMethod().Name}; exception: {ex.Message}");
            }
        }
        public enum VideoPlayerTextAlignment
        {
            /// <summary>
            /// The members take the implicit values 0 to 3 in the order declared, starting at Left.
            /// </summary>
            Left,
            Center,
            Right,
            Justify
        }
    }
}
