using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using WPFHelpers.Controls;
using Editors;



namespace TagsGroupEditor
{
    public partial class TagsGroupView : ContentControl, INotifyPropertyChanged, System.Windows.Markup.IComponentConnector
    {
        internal WPFHelpers.Controls.DataGridFix dgTags;

        private bool isBusy;

        private bool isDisposed;

        #region Dispose.
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (this.isDisposed)
            {
                return;
            }
            if (disposing)
            {
                this.dgTags.BeginningEdit -= OnBeginningEdit;
                this.dgTags.CellEditEnding -= OnCellEditEnding;
                this.dgTags.SelectedCellsChanged -= OnSelectedCellsChanged;
                this.dgTags.PreviewKeyDown -= OnPreviewKeyDown;
                foreach (TagsGroupItem item in this.GroupTags)
                {
                    item.UnregisterValidateTagName(this.IsTagNameUnique);
                    item.UnregisterOnPropertyChanged(this.OnTagItemPropertyChanged);
                    item.UnregisterOnPropertyChanging(this.OnTagNameChanging);
                    item.UnregisterRemoveItem(this.RemoveTagItem);
                }
                #region Undo Manager.
                if (this.undoHistory != null)
                {
                    this.undoHistory.Clear();
                    this.undoHistory = null;
                }
                #endregion
                #region History items.
                if (this.historyItems != null)
                {
                    this.historyItems.Clear();
                    this.historyItems = null;
                }
                #endregion
                #region Tag editor.
                if (this.propertyContainer != null)
                {
                    this.propertyContainer.Dispose();
                    this.propertyContainer = null;
                }
                #endregion   
                if (this.document != null)
                {
                    this.document.Dispose();
                    this.document = null;
                }
            }
            this.isDisposed = true;
        }
        #endregion

        #region InitializeComponent
        /// <summary>
        /// InitializeComponent
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "9.0.1.0")]
        public void InitializeComponent() {
            if (isBusy) {
                return;
            }
            isBusy = true;
            System.Uri resourceLocater = new System.Uri("/TagsGroupEditor;component/tagsgroupview.xaml", System.UriKind.Relative);
            
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "9.0.1.0")]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            case 1:
            this.dgTags = ((WPFHelpers.Controls.DataGridFix)(target));
            return;
            }
            this.isBusy = true;
        }
        #endregion
    }
}
