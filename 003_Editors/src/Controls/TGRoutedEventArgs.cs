/*
 * Defines routed-event argument types for the TagsGrid control. TGRoutedEventArgs carries a
 * current and a new item string and follows the dispose pattern, clearing both strings once.
 * TGChangedRoutedEventArgs carries a TGAction value.
 */
using System;
using System.Windows;

namespace Editors.Controls
{
    public partial class TagsGrid : WPFHelpers.Controls.DataGridFix, IDisposable
    {
    }

    public class TGRoutedEventArgs : RoutedEventArgs, IDisposable
    {
        /// <summary>
        /// Both strings start non-null but become null after Dispose, so readers must not assume a
        /// value.
        /// </summary>
        private string _CurrentItem = "";
        private string _NewItem = "";

        #region Constructor

        public TGRoutedEventArgs(RoutedEvent routedEvent) : base(routedEvent) 
        {

        }

        #endregion

        public string CurrentItem { get => _CurrentItem; set => _CurrentItem = value; }
        public string NewItem { get => _NewItem; set => _NewItem = value; }

        private bool disposed = false;
      
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // The flag turns every repeated Dispose call into a no-op.
            if (disposed)
                return;

            if (disposing)
            {
                _NewItem = null;
                _CurrentItem = null;
            }
            disposed = true;
        }
    }

    public class TGChangedRoutedEventArgs : RoutedEventArgs
    {
        /// <summary>
        /// Action reads as Deleted unless the code raising the event sets it.
        /// </summary>
        private TGAction _ActionType = TGAction.Deleted;

        #region Constructor

        public TGChangedRoutedEventArgs(RoutedEvent routedEvent) : base(routedEvent)
        {

        }

        #endregion

        public TGAction Action { get => _ActionType; set => _ActionType = value; }
    }
}
