/*
 * Builds the data grid's columns and row items for one tag's matrix, picking a layout from the
 * tag's three dimension sizes, where -1 marks an absent dimension. Each cell item is an object
 * array of the formatted element address, a "val" text and null, grouped into CellHelper rows in
 * cellItems. Every column binds to entry [1] of the matching item in List. For one dimension, the
 * event subscription moves to the tag returned as the vector's dynamic size, and eventMap is kept
 * in step. For three dimensions, only the depth slice chosen by DepthValue is shown.
 */
using Kernel;
using Kernel.Tag;
using ServiceCommonTypes.Tags;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using System.Windows.Data;

namespace Graphics.Objects
{
	/// <summary>
	/// Matrix grid, used to show a matrix in a datagrid
	/// </summary>
	public partial class GMatrixGrid
	{
		#region Methods

		// gets all items' value and uri
		private void BuildGrid2(string source)
		{
			string FullHandler;
			int x, y, z;

			x = Kernel.Tag.ViewerTagManager.GetTagSize(source, 0);
			y = Kernel.Tag.ViewerTagManager.GetTagSize(source, 1);
			z = Kernel.Tag.ViewerTagManager.GetTagSize(source, 2);

			FullHandler = Kernel.Tag.ViewerTagManager.GetFullTagName(source);

			if (FullHandler != null)
			{
				// Backslashes become forward slashes, so every element address built below uses
				// that form. A null name skips this step.
				if (FullHandler.Contains("\\"))
				{
					FullHandler = FullHandler.Replace("\\", "/");
				}
			}

			List<object> row = new List<object>();

			this.cellItems.Clear();

			// All three sizes at -1 means a single value: one column headed "0" and one row whose
			// only item carries the bare name.
			if (x == -1 && y == -1 && z == -1)
			{
				// 0 dim

				ObservableCollection<DataGridColumn> columns0 = this.dataGrid.Columns;
				columns0.Add(new DataGridTextColumn
				{
					CanUserSort = false,
					Header = "0",
					Binding = new Binding("List[0][1]")
					{
						Mode = BindingMode.TwoWay,
						UpdateSourceTrigger = UpdateSourceTrigger.LostFocus,
						NotifyOnSourceUpdated = true,
						NotifyOnTargetUpdated = true,
					},
				});

				object[] item0 = new object[] { TagKey.FormatTagName(FullHandler), "val0", null };
				row.Add(item0);
				this.cellItems.Add(new CellHelper(row, "0"));
				return;
			}

			if (y == -1 && z == -1)
			{
				// 1 dim

				if (this.IsSubscribed)
				{
					IEvent @event = null;

					// The event stored for the previous bound tag goes back through Subscribe with
					// a false first flag and is removed from eventMap, so the map keeps at most
					// the current tag's event.
					if (this.boundTag != null)
					{
						if (this.eventMap.ContainsKey(this.boundTag))
						{
							@event = this.eventMap[this.boundTag];
							this.boundTag.Subscribe(@event, false, false);
							this.eventMap.Remove(this.boundTag);
						}
					}

					this.boundTag = Kernel.Tag.ViewerTagManager.GetDynamicVectorSize(FullHandler);

					if (this.boundTag != null)
					{
						// The new event is asynchronous, with this grid as handler and the size
						// tag as its info, and is subscribed with a true first flag.
						@event = this.Engine.CreateEvent(Kernel.Engine.EngEventType.Simple, Kernel.Tag.TagEventType.Asynchronous);
						@event.Handler = this;
						@event.Info = this.boundTag;
						this.boundTag.Subscribe(@event, true, false);

						if (!this.eventMap.ContainsKey(this.boundTag))
						{
							this.eventMap.Add(this.boundTag, @event);
						}
					}
				}

				// Builds one column and one item per element. For example, x = 3 gives headers 0
				// to 2 and addresses name[0], name[1] and name[2].
				for (int i = 0; i < x; i++)
				{
					ObservableCollection<DataGridColumn> columns1 = this.dataGrid.Columns;
					columns1.Add(new DataGridTextColumn
					{
						CanUserSort = false,
						Header = i.ToString(),
						Binding = new Binding("List[" + i.ToString() + "][1]")
						{
							Mode = BindingMode.TwoWay,
							UpdateSourceTrigger = UpdateSourceTrigger.LostFocus,
							NotifyOnSourceUpdated = true,
							NotifyOnTargetUpdated = true,
						},
					});

					string fullAddress = string.Concat(FullHandler, "[", i.ToString(), "]");
					object[] item0 = new object[] { TagKey.FormatTagName(fullAddress), "val" + i.ToString(), null };
					row.Add(item0);
				}

				// With a size tag present and no elements, no row is added, so the grid stays
				// empty.
				if (this.boundTag != null && x == 0)
					return;

				this.cellItems.Add(new CellHelper(row, "0"));
				return;
			}

			if (z == -1)
			{
				// 2 dim

				for (int j = 0; j < y; j++)
				{
					row = new List<object>();

					for (int i = 0; i < x; i++)
					{
						// Columns are created only while filling row 0, so there are exactly x of
						// them. For example, x = 2 and y = 3 give three rows, and row 1 holds
						// name[0, 1] and name[1, 1].
						if (j == 0)
						{
							ObservableCollection<DataGridColumn> columns2 = this.dataGrid.Columns;
							columns2.Add(new DataGridTextColumn
							{
								CanUserSort = false,
								Header = i.ToString(),
								Binding = new Binding("List[" + i.ToString() + "][1]")
								{
									Mode = BindingMode.TwoWay,
									UpdateSourceTrigger = UpdateSourceTrigger.LostFocus,
									NotifyOnSourceUpdated = true,
									NotifyOnTargetUpdated = true,
								},
							});
						}

						string fullAddress = string.Concat(FullHandler, "[", i.ToString(), ", ", j.ToString(), "]");
						object[] item0 = new object[] { TagKey.FormatTagName(fullAddress), "val" + j.ToString(), null };
						row.Add(item0);
					}

					this.cellItems.Add(new CellHelper(row, j.ToString()));
				}

				return;
			}

			// 3 dim

			if (this.DepthValue >= 0 && this.DepthValue < z)
				z = this.DepthValue;
			else
				z = 0;

			// A DepthValue outside 0 to z-1 falls back to slice 0 (for example, z = 4 with
			// DepthValue 5 gives 0). The value is written back so DepthValue matches the slice
			// shown.
			this.DepthValue = z;

			for (int j = 0; j < y; j++)
			{
				row = new List<object>();

				for (int i = 0; i < x; i++)
				{
					if (j == 0)
					{
						ObservableCollection<DataGridColumn> columns3 = this.dataGrid.Columns;
						columns3.Add(new DataGridTextColumn
						{
							CanUserSort = false,
							Header = i.ToString(),
							Binding = new Binding("List[" + i.ToString() + "][1]")
							{
								Mode = BindingMode.TwoWay,
								UpdateSourceTrigger = UpdateSourceTrigger.LostFocus,
								NotifyOnSourceUpdated = true,
								NotifyOnTargetUpdated = true,
							},
						});
					}

					// The depth index is the same for every cell, so the grid shows one x-by-y
					// slice.
					string fullAddress = string.Concat(FullHandler, "[", i.ToString(), ", ", j.ToString(), ", ", z.ToString(), "]");
					object[] item0 = new object[] { TagKey.FormatTagName(fullAddress), "val" + j.ToString(), null };
					row.Add(item0);
				}

				this.cellItems.Add(new CellHelper(row, j.ToString()));
			}
		}

		#endregion Methods
	}
}
