namespace TagsEditor.Controls {
    /// <summary>
    /// TagsObject
    /// </summary>
    public partial class TagsObject : System.Windows.Controls.UserControl, System.IDisposable {

        internal WPFHelpers.Controls.DataGridFix dgTags;

        private bool contentLoaded;

        /// <summary>
        /// Builds the control: the tags grid (its rows and columns come from the data context).
        /// </summary>
        public void InitializeComponent() {
            if (contentLoaded)
                return;
            contentLoaded = true;
            dgTags = new WPFHelpers.Controls.DataGridFix();
            dgTags.Name = "dgTags";
            dgTags.SelectionMode = System.Windows.Controls.DataGridSelectionMode.Extended;
            dgTags.SelectionUnit = System.Windows.Controls.DataGridSelectionUnit.CellOrRowHeader;
            dgTags.CanUserAddRows = false;
            dgTags.CanUserDeleteRows = false;
            Content = dgTags;
        }

        public System.ComponentModel.ICollectionView View {
            get {
                return itemsView;
            }
        }

        public WPFHelpers.DataVirtualization.VirtualizingCollection<TagsEditor.Controls.TagsList.TagWrapper> GetVirtualizingCollection() {
            if (itemsView != null)
                return itemsView.SourceCollection as WPFHelpers.DataVirtualization.VirtualizingCollection<TagsEditor.Controls.TagsList.TagWrapper>;
            else
                return null;
        }

        public WPFHelpers.DataVirtualization.DataWrapper<TagsEditor.Controls.TagsList.TagWrapper> SelectedItem {
            get {
                if (dgTags.SelectedItem == null && dgTags.SelectedCells.Count > 0) {
                    var cellInfo = dgTags.SelectedCells[0];
                    if (cellInfo.Item != null) {
                        var rowIndex = dgTags.Items.IndexOf(cellInfo.Item);
                        if (rowIndex >= 0)
                            return dgTags.Items[rowIndex] as WPFHelpers.DataVirtualization.DataWrapper<TagsEditor.Controls.TagsList.TagWrapper>;
                    }
                    return null;
                }
                return dgTags.SelectedItem as WPFHelpers.DataVirtualization.DataWrapper<TagsEditor.Controls.TagsList.TagWrapper>;
            }
            set {
                dgTags.SelectedItem = value;
            }
        }

        public bool HasItemSelected() {
            return dgTags.SelectedCells.Count > 0;
        }

        public System.Collections.Generic.List<int> GetIndexesSelected() {
            var query = new System.Collections.Generic.List<int>();
            foreach (System.Windows.Controls.DataGridCellInfo item in dgTags.SelectedCells) {
                var d = item.Item as WPFHelpers.DataVirtualization.DataWrapper<TagsEditor.Controls.TagsList.TagWrapper>;
                if (d != null && !query.Contains(d.Index))
                    query.Add(d.Index);
            }
            return query;
        }

        public System.Collections.IList SelectedItems {
            get {
                var ret = new System.Collections.Generic.List<WPFHelpers.DataVirtualization.DataWrapper<TagsList.TagWrapper>>();
                if (dgTags.SelectedCells.Count > 0) {
                    foreach (System.Windows.Controls.DataGridCellInfo item in dgTags.SelectedCells) {
                        var d = item.Item as WPFHelpers.DataVirtualization.DataWrapper<TagsEditor.Controls.TagsList.TagWrapper>;
                        if (d != null && !ret.Contains(d))
                            ret.Add(d);
                    }
                    return ret;
                }
                return ret;
            }
        }

        public void Select(WPFHelpers.DataVirtualization.DataWrapper<TagsEditor.Controls.TagsList.TagWrapper> tagWrapper) {
            dgTags.SelectedItems.Add(tagWrapper);
            dgTags.ScrollIntoView(tagWrapper);
            dgTags.Focus();
        }

        public System.Collections.IEnumerable ItemsSource {
            get {
                return dgTags.ItemsSource;
            }
            set {
                dgTags.ItemsSource = value;
            }
        }

        public System.Windows.Controls.ItemCollection Items {
            get {
                return dgTags.Items;
            }
        }

        public int SelectedIndex {
            get {
                if (dgTags.SelectedIndex < 0 && dgTags.SelectedCells.Count > 0) {
                    var cellInfo = dgTags.SelectedCells[0];
                    if (cellInfo.Item != null) {
                        var rowIndex = dgTags.Items.IndexOf(cellInfo.Item);
                        if (rowIndex >= 0)
                            return rowIndex;
                        else
                            return -1;
                    }
                    return -1;
                }
                return dgTags.SelectedIndex;
            }
            set {
                dgTags.SelectedIndex = value;
            }
        }

        public System.Windows.Controls.ItemContainerGenerator ItemContainerGenerator {
            get {
                return dgTags.ItemContainerGenerator;
            }
        }

        public void ScrollIntoView(object item) {
            dgTags.ScrollIntoView(item);
        }

        public void SelectAll() {
            dgTags.SelectAll();
        }

        public void UnselectAll() {
            dgTags.UnselectAll();
            dgTags.UnselectAllCells();
            dgTags.SelectedCells.Clear();
        }

        public void SetFocusTagName(int index, bool editCell = true) {
            if (index >= 0 && dgTags.Items.Count > index) {
                dgTags.UnselectAll();
                dgTags.UnselectAllCells();

                dgTags.SelectedItem = dgTags.Items[index];
                dgTags.CurrentItem = dgTags.Items[index];
                dgTags.Focus();
                if (editCell && dgTags.CurrentItem != null) {
                    var cell = WPFHelpers.DataGridHelper.GetCell(dgTags, dgTags.Items.IndexOf(dgTags.CurrentItem), 0);
                    if (cell != null) {
                        BeginCellEdit(cell);
                        if (dgTags.Columns.Count > 0) {
                            var cellInfo = new System.Windows.Controls.DataGridCellInfo(dgTags.Items[index], dgTags.Columns[0]);
                            dgTags.SelectedCells.Clear();
                            dgTags.SelectedCells.Add(cellInfo);
                        }
                    }
                }
            }
        }

        private void OnBeginningEdit(object sender, System.Windows.Controls.DataGridBeginningEditEventArgs e) {
            WPFHelpers.DataVirtualization.DataWrapper<TagsEditor.Controls.TagsList.TagWrapper> dataWrapper;

            if (e.Column.Header == null)
                return;

            dataWrapper = e.Row.Item as WPFHelpers.DataVirtualization.DataWrapper<TagsEditor.Controls.TagsList.TagWrapper>;
            if (dataWrapper == null)
                return;

            var localKey = dataWrapper.Data;
            if (localKey.IsSystemTags) {
                e.Cancel = true;
                return;
            }

            if (e.Column.Header.ToString() == "Dynamic") {
                if (!allowDynamicEdit && localKey.Dimension == 1)
                    localKey.Dynamic = !localKey.Dynamic;
                return;
            }

            if (dgTags.SelectedCells == null)
                return;

            if (dgTags.SelectedCells.Count == 1) {
                var rowIndex = dgTags.Items.IndexOf(dataWrapper);
                var dataCell = dgTags.SelectedCells[0];
                var colIndex = dataCell.Column.DisplayIndex;

                if (colIndex >= 0 && rowIndex >= 0) {
                    var cell = WPFHelpers.DataGridHelper.GetCell(dgTags, rowIndex, colIndex);
                    if (cell != null) {
                        BeginCellEdit(cell);
                    }
                }
            }
        }

        private void OnTagKeyDown(object sender, System.Windows.Input.KeyEventArgs e) {
            if (e.Key == System.Windows.Input.Key.Enter) {
                WPFHelpers.Controls.PhiTextBox phiTextBox;
                phiTextBox = sender as WPFHelpers.Controls.PhiTextBox;

                if (phiTextBox != null && phiTextBox.TextBox != null) {
                    var str = ResolveCellKey(phiTextBox);
                    StoreEditedValue(str, phiTextBox.TextBox.Text);
                }
                e.Handled = true;
                return;
            } else if (e.Key != System.Windows.Input.Key.Escape) {
                return;
            }

            dgTags.Focus();
            e.Handled = true;
        }
    }
}
