/*
 * Holds the view state of an images document: two flags choose between a thumbnail layout and a
 * windows layout. Each flag's setter writes both Visibility properties so that exactly one of them
 * is Visible. Every setter reports its property name through SetChanged, so changing a flag also
 * reports both visibility changes. The document has nothing to persist: it never reports itself
 * dirty, and its save operations do nothing.
 */
using Editors;
using System.Windows;
using System.Xml.Serialization;
using Kernel;
using Kernel.Helpers;
namespace ImagesEditor
{
    //--------------------------------------------------------------------------------------------------
    public class ImagesDocument : AbstractDocument
    {
        #region Private Data Members
        /// <summary>
        /// Starts false to match the initial layout, in which the windows view is shown and the
        /// thumbnail view is collapsed.
        /// </summary>
        private bool f_IsThumbnail = false;
        private bool f_IsWindows = true;
        private Visibility f_VisibilityThumbnail;
        private Visibility f_VisibilityWindows;
        private bool disposed = false;
        #endregion
        #region Properties
        public bool IsThumbnail
        {
            get
            {
                return f_IsThumbnail;
            }
            set
            {
                // Setting IsThumbnail does not update f_IsWindows, so both flags can read true, or
                // both false, at once; only the two visibilities are kept opposite.
                f_IsThumbnail=value;
                if(IsThumbnail)
                {
                    VisibilityThumbnail = Visibility.Visible;
                    VisibilityWindows = Visibility.Collapsed;
                }
                else
                {
                    VisibilityThumbnail = Visibility.Collapsed;
                    VisibilityWindows = Visibility.Visible;
                }
                SetChanged("IsThumbnail");
            }
        }
        public bool IsWindows
        {
            get
            {
                return f_IsWindows;
            }
            set
            {
                f_IsWindows=value;
                // Mirrors IsThumbnail: true shows the windows view and collapses the thumbnail
                // view, while false does the reverse.
                if(IsWindows)
                {
                    VisibilityThumbnail = Visibility.Collapsed;
                    VisibilityWindows = Visibility.Visible;
                }
                else
                {
                    VisibilityThumbnail = Visibility.Visible;
                    VisibilityWindows = Visibility.Collapsed;
                }
                SetChanged("IsWindows");
            }
        }
        public Visibility VisibilityThumbnail
        {
            get
            {
                return f_VisibilityThumbnail;
            }
            set
            {
                f_VisibilityThumbnail=value;
                SetChanged("VisibilityThumbnail");
            }
        }
        public Visibility VisibilityWindows
        {
            get
            {
                return f_VisibilityWindows;
            }
            set
            {
                f_VisibilityWindows=value;
                SetChanged("VisibilityWindows");
            }
        }
        //----------------------------------------------------------------------------------------------
        public override bool IsDirty
        {
            get
            {
                // Always false, so nothing here ever marks the document as having unsaved changes.
                return false;
            }
        }
        #endregion
        //----------------------------------------------------------------------------------------------
        public override void Save()
        {
        }
        //----------------------------------------------------------------------------------------------
        public override void SaveAs()
        {
        }
        //----------------------------------------------------------------------------------------------
        protected override void Dispose(bool disposing)
        {
            // Check to see if Dispose has already been called.
            if(!this.disposed)
            {
                // The flag set after this call makes any later Dispose call skip the base cleanup,
                // so it runs only once.
                base.Dispose(disposing);
                this.disposed=true;
            }
        }
        //----------------------------------------------------------------------------------------------
        public ImagesDocument()
        {
            // f_VisibilityWindows keeps its default, Visibility.Visible, so a new document shows
            // the windows view. The field is written directly, so no change is reported during
            // construction.
            f_VisibilityThumbnail=Visibility.Collapsed;
        }
    }
    //--------------------------------------------------------------------------------------------------
}
