/*
 * Keeps a column header's dropdown menu in step with the current sort and the stored filters. The
 * shared itemsView, tagLookup and menuItems carry the state. Clicking a tag item records it in
 * menuItems, with its label in Tag, so UpdateSortIcons can later pick a header icon for it. The
 * apply and clear buttons move a value between the filter box and storage, then close the submenu.
 * The sort handlers only show or hide a highlight rectangle to match the view's current sort.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using WPFHelpers;

namespace TagsEditor.Controls {
	public partial class TagsObject {

		/// <summary>
		/// Only items recorded by OnTagMenuItemClick are visited. With no view or no sort, only the
		/// filter state picks the icon.
		/// </summary>
		private void UpdateSortIcons() {
			bool hasSortedApplied =
				itemsView != null
				&& itemsView.SortDescriptions.Count > 0;

			foreach (var item in menuItems) {
				bool ordenAscendente = false, ordenDescendente = false, contieneFiltro = false;

				if (item.Tag != null) {
					string colName = item.Tag.ToString();

					if (hasSortedApplied) {
						string nombreDeColumna = GetColumnKey(colName);
						// Only the first sort description counts, and it matches a column when its
						// property name is "Data." plus that column's key.
						var sd = itemsView.SortDescriptions[0];

						if (sd.PropertyName == "Data." + nombreDeColumna) {
							ordenAscendente = sd.Direction == ListSortDirection.Ascending;
							ordenDescendente = sd.Direction == ListSortDirection.Descending;
						}
					}

					if (tagLookup?.ContainsKey(colName) == true) {
						contieneFiltro = true;
					}
				}

				// Items whose Header is not an Image keep their look, though their state was still
				// worked out.
				var filtrosImagen = (item.Header as Image);
				if (filtrosImagen == null) {
					continue;
				}

				// Example: the column has an entry in tagLookup and the first sort is descending
				// on it, so the icon is filter_sort_desc. With no entry and no sort it falls
				// through to drop_down.
				if (contieneFiltro) {
					if (ordenAscendente) {
						// The Contains check keeps a new bitmap from being built when the icon
						// already shown is the right one.
						if (!filtrosImagen.Source.ToString().Contains("/filter_sort_asc.png")) {
							filtrosImagen.Source = new BitmapImage(new Uri(@"../Icons/filter_sort_asc.png", UriKind.RelativeOrAbsolute));
						}
					} else if (ordenDescendente) {
						if (!filtrosImagen.Source.ToString().Contains("/filter_sort_desc.png")) {
							filtrosImagen.Source = new BitmapImage(new Uri(@"../Icons/filter_sort_desc.png", UriKind.RelativeOrAbsolute));
						}
					} else {
						if (!filtrosImagen.Source.ToString().Contains("/filter.png")) {
							filtrosImagen.Source = new BitmapImage(new Uri(@"../Icons/filter.png", UriKind.RelativeOrAbsolute));
						}
					}
				} else if (ordenAscendente) {
					if (!filtrosImagen.Source.ToString().Contains("/sort_asc.png")) {
						filtrosImagen.Source = new BitmapImage(new Uri(@"../Icons/sort_asc.png", UriKind.RelativeOrAbsolute));
					}
				} else if (ordenDescendente) {
					if (!filtrosImagen.Source.ToString().Contains("/sort_desc.png")) {
						filtrosImagen.Source = new BitmapImage(new Uri(@"../Icons/sort_desc.png", UriKind.RelativeOrAbsolute));
					}
				} else {
					if (!filtrosImagen.Source.ToString().Contains("/drop_down.png")) {
						filtrosImagen.Source = new BitmapImage(new Uri(@"../Icons/drop_down.png", UriKind.RelativeOrAbsolute));
					}
				}
			}
		}

		private void OnApplyClick(
			object sender
			, RoutedEventArgs e
		) {
			Button actualizarValor = sender as Button;
			if (actualizarValor == null) {
				return;
			}
			// The column key comes from the button itself, so one handler serves every column's
			// menu.
			string nombreColumna = ResolveCellKey(actualizarValor);
			var textBox = FindFilterBox(actualizarValor);
			if (textBox != null) {
				// The submenu closes only after the value is stored; if no filter box is found,
				// nothing is stored and the menu stays open.
				StoreEditedValue(nombreColumna, textBox.Valor);
				CloseSubmenu(actualizarValor);
			}
		}

		private void OnClearFilterClick(
			object sender
			, RoutedEventArgs e
		) {
			Button actualizarValor = sender as Button;
			if (actualizarValor == null) {
				return;
			}
			string nombreColumna = ResolveCellKey(actualizarValor);
			var textBox = FindFilterBox(actualizarValor);
			if (textBox != null) {
				// Clearing puts back the value held for the column, or an empty string if there is
				// none; it does not remove the tagLookup entry.
				if (tagLookup != null && tagLookup.TryGetValue(nombreColumna, out string valoraActualizar)) {
					textBox.Valor = valoraActualizar;
				} else {
					textBox.Valor = "";
				}
				CloseSubmenu(actualizarValor);
			}
		}

		// evento para cerrar el menu del header de columna
		private void CloseSubmenu(FrameworkElement sender) {
			// Goes from the button to the MenuItem that templates it, then to that item's parent
			// MenuItem, and closes its submenu.
			var tememplatedParent = sender?.TemplatedParent as ContentPresenter;
			var parent = tememplatedParent?.TemplatedParent as MenuItem;
			if (parent != null) {
				var otherParent = parent.Parent as MenuItem;
				if (otherParent != null) {
					otherParent.IsSubmenuOpen = false;
				}
			}
		}

		private void OnSortAscendingClick(
			object sender
			, RoutedEventArgs e
		) {
			if (sender is not MenuItem menuItem) {
				return;
			}
			ApplySort(menuItem, ListSortDirection.Ascending);
		}

		private void OnSortDescendingClick(
			object sender
			, RoutedEventArgs e
		) {
			if (sender is not MenuItem menuItem) {
				return;
			}
			ApplySort(menuItem, ListSortDirection.Descending);
		}

		private void ApplySort(MenuItem menuItem, ListSortDirection direction) {
			if (menuItem == null) {
				return;
			}
			var colName = ResolveMenuLabel(menuItem);

			if (string.IsNullOrEmpty(colName)) {
				return;
			}

			// With no sort on the view, the highlight is left unchanged instead of being hidden.
			if (itemsView == null || itemsView.SortDescriptions.Count <= 0) {
				return;
			}

			var drIcon = menuItem.Icon as Grid;
			if (drIcon == null) {
				return;
			}
			var resaltado = WPFHelper.FindVisualChild<Rectangle>(drIcon);
			if (resaltado == null) {
				return;
			}

			colName = GetColumnKey(colName);
			var sd = itemsView.SortDescriptions[0];
			// The highlight is shown only when the first sort matches both this column and the
			// direction of the clicked item.
			if (sd.Direction == direction && sd.PropertyName == "Data." + colName) {
				resaltado.Visibility = Visibility.Visible;
			} else {
				resaltado.Visibility = Visibility.Collapsed;
			}
		}

		private void OnTagMenuItemClick(
			object sender
			, RoutedEventArgs e
		) {
			if (sender is not MenuItem menuItem) {
				return;
			}

			var tag = ResolveMenuLabel(menuItem);
			if (string.IsNullOrEmpty(tag)) {
				return;
			}
			// Tag holds the label so UpdateSortIcons can read the column name back from each
			// recorded item.
			menuItem.Tag = tag;
			menuItems.Add(menuItem);
		}
	}
}
