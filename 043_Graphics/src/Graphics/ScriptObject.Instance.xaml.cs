/*
 * Adds to the ScriptObject editor control a key-press handler signature, cleanup for when the
 * code-completion popup closes, and static access to one shared instance field.
 */
using ICSharpCode.AvalonEdit.CodeCompletion;
using ICSharpCode.AvalonEdit.Highlighting;
using ICSharpCode.AvalonEdit.Highlighting.Xshd;
using ScottPlot;
using System;
using System.CodeDom;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Text.Json;
using System.Printing;
using ICSharpCode.AvalonEdit.Folding;
using System.Windows.Threading;
using WPFHelpers;

namespace Graphics
{    
    /// <summary>
    /// Interaction logic for ScriptObject.xaml
    /// </summary>
    public partial class ScriptObject : UserControl, ITextEditor, INotifyPropertyChanged, IDisposable
    {
        public delegate void KeyPressedHandler(string textEditorName, KeyEventArgs e);
        /// <summary>
        /// Handles the completion window closing: it drops the reference to that window and sets
        /// completionState back to 0.
        /// </summary>
        private void OnCompletionWindowClosed(object sender, EventArgs e)
        {
            completionWindow = null;
            completionState = 0;
        }

        internal static bool IsInstanceNull()
        {
            return instance == null;
        }

        /// <summary>
        /// Returns the shared static instance as it is, which may be null; IsInstanceNull lets
        /// callers check for that first.
        /// </summary>
        internal static ScriptObject GetInstance()
        {
            return instance;
        }
    }
}
