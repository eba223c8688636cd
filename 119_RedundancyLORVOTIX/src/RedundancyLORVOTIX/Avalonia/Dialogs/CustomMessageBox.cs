using Avalonia.Controls;
using Avalonia.Threading;
using App.MessageBoxes;
using RedundancyLORVOTIX;
using System;
using System.Threading.Tasks;

namespace RedundancyLORVOTIX.Avalonia.Dialogs
{
    /// <summary>
    /// Every overload builds and shows the window inside the interface-thread dispatch, so callers
    /// may call these from any thread.
    /// </summary>
    public static class CustomMessageBox
    {
        /// <summary>
        /// Shows the window modal to owner, or on its own when there is no owner, and completes
        /// when it has closed.
        /// </summary>
        private static async Task ShowDialog(Window messageBox, Window? owner)
        {
            if (owner != null)
            {
                await messageBox.ShowDialog(owner);
            }
            else
            {
                var closed = new TaskCompletionSource<bool>();
                messageBox.Closed += (_, _) => closed.TrySetResult(true);
                messageBox.Show();
                await closed.Task;
            }
        }

        /// <summary>
        /// Affiche une boîte de dialogue.
        /// </summary>
        /// <param name="owner">Fenêtre parente</param>
        /// <param name="messageBoxText">Texte du message</param>
        /// <returns>Résultat du dialogue.</returns>
        public static async Task<CustomMessageBoxResult> Show(Window? owner, string messageBoxText)
        {
            // InvokeAsync runs the lambda on the interface thread and hands back its inner task,
            // so the await finishes only once the dialog has closed and its result has been read.
            return await Dispatcher.UIThread.InvokeAsync(async () =>
            {
                var messageBox = new MessageBoxWindow(messageBoxText);

                // The result is read only after the window has closed and the user's choice is set.
                await ShowDialog(messageBox, owner);
                return messageBox.GetResult();
            });
        }

        /// <summary>
        /// Affiche une boîte de dialogue avec un titre.
        /// </summary>
        /// <param name="owner">Fenêtre parente</param>
        /// <param name="messageBoxText">Texte du message</param>
        /// <param name="caption">Titre</param>
        /// <returns>Résultat du dialogue.</returns>
        public static async Task<CustomMessageBoxResult> Show(Window? owner, string messageBoxText, string caption)
        {
            // Same flow as the text-only overload, with a caption added.
            return await Dispatcher.UIThread.InvokeAsync(async () =>
            {
                var messageBox = new MessageBoxWindow(messageBoxText, caption);

                await ShowDialog(messageBox, owner);
                return messageBox.GetResult();
            });
        }

        /// <summary>
        /// Affiche une boîte de dialogue avec un bouton spécifique.
        /// </summary>
        /// <param name="owner">Fenêtre parente</param>
        /// <param name="messageBoxText">Texte du message</param>
        /// <param name="caption">Titre</param>
        /// <param name="button">Bouton sélectionné</param>
        /// <returns>Résultat du dialogue.</returns>
        public static async Task<CustomMessageBoxResult> Show(Window? owner, string messageBoxText, string caption, CustomMessageBoxButton button)
        {
            // Same flow, with the button set passed to the window.
            return await Dispatcher.UIThread.InvokeAsync(async () =>
            {
                var messageBox = new MessageBoxWindow(messageBoxText, caption, button);

                await ShowDialog(messageBox, owner);
                return messageBox.GetResult();
            });
        }

        /// <summary>
        /// Affiche une boîte de dialogue avec un bouton et une icône.
        /// </summary>
        /// <param name="owner">Fenêtre parente</param>
        /// <param name="messageBoxText">Texte du message</param>
        /// <param name="caption">Titre</param>
        /// <param name="button">Bouton sélectionné</param>
        /// <param name="icon">Icône</param>
        /// <returns>Résultat du dialogue.</returns>
        public static async Task<CustomMessageBoxResult> Show(Window? owner, string messageBoxText, string caption, CustomMessageBoxButton button, CustomMessageBoxImage icon)
        {
            // Same flow, with the icon passed to the window; there is no default answer here.
            return await Dispatcher.UIThread.InvokeAsync(async () =>
            {
                var messageBox = new MessageBoxWindow(messageBoxText, caption, button, icon);

                await ShowDialog(messageBox, owner);
                return messageBox.GetResult();
            });
        }

        /// <summary>
        /// Affiche une boîte de dialogue avec un bouton, une icône et un résultat par défaut.
        /// </summary>
        /// <param name="owner">Fenêtre parente</param>
        /// <param name="messageBoxText">Texte du message</param>
        /// <param name="caption">Titre</param>
        /// <param name="button">Bouton sélectionné</param>
        /// <param name="icon">Icône</param>
        /// <param name="defaultResult">Résultat par défaut</param>
        /// <returns>Résultat du dialogue.</returns>
        public static async Task<CustomMessageBoxResult> Show(Window? owner, string messageBoxText, string caption, CustomMessageBoxButton button, CustomMessageBoxImage icon, CustomMessageBoxResult defaultResult)
        {
            return await Dispatcher.UIThread.InvokeAsync(async () =>
            {
                // Only this overload sets CenterOwner; the other overloads keep the window's own
                // startup location.
                var messageBox = new MessageBoxWindow(messageBoxText, caption, button, icon)
                {
                    WindowStartupLocation = WindowStartupLocation.CenterOwner
                };

                await ShowDialog(messageBox, owner);
                // A result of None is replaced by defaultResult, so callers of this overload never
                // get None unless they pass it as the default. This is the only overload that
                // applies a default; the others return None as it stands.
                return messageBox.GetResult() != CustomMessageBoxResult.None ? messageBox.GetResult() : defaultResult;
            });
        }
    }
}
