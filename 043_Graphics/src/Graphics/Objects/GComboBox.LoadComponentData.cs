/*
 * Pushes the configured brushes, style, alignment and selection into the WPF ComboBox that this
 * component hosts as the first child of a Grid. LoadComponentData returns early when
 * CheckViability fails. Otherwise it runs the base load and applies foreground and background
 * brushes to the ComboBox inside ContentControlComponent, or inside Component if that is null.
 * When subscribed, it also moves one-time open values into the live expressions and hooks the
 * drop-down guard. InitializeCacheFunctions rebuilds the items and chooses the selected index,
 * from the index expression first and the text expression second.
 */
using System;
using System.Windows;
using System.Collections.Generic;
using Kernel;
using Kernel.Logic;
using Kernel.Security;
using Graphics.Objects.Properties;
using System.Windows.Media.Animation;
using System.Windows.Controls;
using System.ComponentModel;
using ConfigSuite.AttributeHelper;
using Kernel.Tag;
using System.Runtime.CompilerServices;

namespace Graphics.Objects
{
	/// <summary>
	/// Component with a ComboBox.
	/// </summary>
	public partial class GComboBox : AbstractGObjectWithActionRotatable, ICloneable, IEventHandler, INumberOfDecimals
	{
		#region Methods

		/// <summary>
		/// Loads the customized data of the visio
		/// </summary>
		protected override void LoadComponentData()
		{
			// The dictionary is created before the viability check, so it exists even when loading
			// stops early.
			if (this.itemTexts == null)
			{
				this.itemTexts = new Dictionary<ComboBoxItem, string>();
			}

			if (!this.CheckViability())
			{
				return;
			}

			this.selectedText.AcceptReservedWords = true;

			base.LoadComponentData();

			// When subscribed, the ComboBox is always taken as child 0 of a Grid. The wrapping
			// ContentControlComponent is preferred over Component.
			if (this.IsSubscribed)
			{
				// Static brushes are applied only when no dynamic change owns the property, so a
				// dynamic value is not overwritten.
				if (!this.foreground.DynamicChanged)
				{
					if (ContentControlComponent != null)
					{
						((ComboBox)((Grid)ContentControlComponent).Children[0]).Foreground = this.foreground.SelectedBrush;
					}
					else
					{
						((ComboBox)((Grid)Component).Children[0]).Foreground = this.foreground.SelectedBrush;
					}
				}

				if (!this.background.DynamicChanged)
				{
					if (ContentControlComponent != null)
					{
						((ComboBox)((Grid)ContentControlComponent).Children[0]).Background = this.background.SelectedBrush;
						this.background.CreateGifBackground((ComboBox)((Grid)ContentControlComponent).Children[0]);
					}
					else
					{
						((ComboBox)((Grid)Component).Children[0]).Background = this.background.SelectedBrush;
						this.background.CreateGifBackground((ComboBox)((Grid)Component).Children[0]);
					}
				}

				this.OnOpenUpdated = false;

				// Take over the initial index given on open
				if (this.SelectedIndex.OnOpenValue != null)
				{
					this.SelectedIndex.Expression = this.SelectedIndex.OnOpenValue;
					this.SelectedIndex.OnOpenValue = null;
				}

				if (this.SelectedText.OnOpenValue != null)
				{
					// The combo text and the SelectedText expression receive the same open value.
					this.comboBox.Text = this.SelectedText.Expression = this.SelectedText.OnOpenValue;
					this.SelectedText.OnOpenValue = null;
				}

				this.comboBox.DropDownOpened += new EventHandler(this.OnDropDownOpened);
			}
			else if (ContentControlComponent != null)
			{
				if (!this.foreground.DynamicChanged)
				{
					((ComboBox)((Grid)ContentControlComponent).Children[0]).Foreground = this.foreground.SelectedBrush;
				}

				if (!this.background.DynamicChanged)
				{
					((ComboBox)((Grid)ContentControlComponent).Children[0]).Background = this.background.SelectedBrush;
					this.background.CreateGifBackground((ComboBox)((Grid)ContentControlComponent).Children[0]);
				}
			}

			this.UpdateComboBoxStyle();

			this.Background.UpdateImageSource();
			this.Foreground.UpdateImageSource();

			this.UpdateAlignment();
		}

		public void UpdateAlignment()
		{
			// Vertical index 0 gives Center, 1 Bottom and 2 Top. Any other value leaves the
			// current alignment unchanged.
			switch (this.ItemsList.SelectedIndexVertical)
			{
				case 0:
					this.comboBox.VerticalContentAlignment = VerticalAlignment.Center;
					break;
				case 1:
					this.comboBox.VerticalContentAlignment = VerticalAlignment.Bottom;
					break;
				case 2:
					this.comboBox.VerticalContentAlignment = VerticalAlignment.Top;
					break;
				default:
					break;
			}

			// Horizontal index 0 gives Left, 1 Center and 2 Right.
			switch (this.ItemsList.SelectedIndexHorizontal)
			{
				case 0:
					this.comboBox.HorizontalContentAlignment = HorizontalAlignment.Left;
					break;
				case 1:
					this.comboBox.HorizontalContentAlignment = HorizontalAlignment.Center;
					break;
				case 2:
					this.comboBox.HorizontalContentAlignment = HorizontalAlignment.Right;
					break;
				default:
					break;
			}
		}

		private void OnDropDownOpened(object sender, EventArgs e)
		{
			// In read-only mode the drop-down is closed as soon as it opens.
			if (PermissionHandler.IsReadOnly())
			{
				comboBox.IsDropDownOpen = false;
				return;
			}
		}

		public override System.Windows.Size getDefaultSize()
		{
			return new Size(80, 25);
		}


		/// <summary>
		/// Base logics are collected first, then those of each item text in order.
		/// </summary>
		public override void GetLogics(IList<ILogicalUnit> units)
		{
			base.GetLogics(units);
			foreach (GText line in this.comboItems)
			{
				line.GetLogics(units);
			}
		}

		/// <summary>
		/// Restores the selected item of the ComboBox from the selected index or the selected text.
		/// </summary>
		public override void InitializeCacheFunctions()
		{
			base.InitializeCacheFunctions();

			// The current index is the fallback when neither expression contains a tag.
			int cache = this.comboBox.SelectedIndex;
			this.isInitializing = true;
			this.UpdateGComboBox();

			// First, the SelectedIndex
			if (this.selectedIndex.LogicalExpr != null && this.selectedIndex.LogicalExpr.HasTagExpression)
			{
				// A non-numeric index expression gives -1, which clears the selection. For
				// example, "2" selects item 2 and "abc" selects nothing.
				if (!int.TryParse(this.selectedIndex.Expression, out cache))
				{
					cache = -1;
				}
			}
			// Then, the item matching the SelectedText
			else if (this.selectedText.LogicalExpr != null && this.selectedText.LogicalExpr.HasTagExpression)
			{
				// The first item whose content string equals the text wins. With no match, the
				// current index is kept.
				for (int i = 0; i < comboBox.Items.Count; i++)
				{
					if (comboBox.Items[i] is ComboBoxItem comboBoxItem)
					{
						if (comboBoxItem.Content != null)
						{
							if (comboBoxItem.Content.ToString() == this.selectedText.Expression)
							{
								cache = i;
								break;
							}
						}
					}
				}
			}

			// isInitializing stays true during this assignment and is reset afterwards.
			this.comboBox.SelectedIndex = cache;
			this.isInitializing = false;

			// Selection logic is subscribed only when an item is actually selected. At -1 it is
			// skipped.
			if (this.comboBox.SelectedIndex >= 0)
			{
				this.SubscribeSelectionLogic();
			}
		}
		#endregion
	}

}
