/*
 * Generates unique default names for images and data grids, and repairs document state after
 * deserialization. The hook replaces null settings and collections with empty ones, then names
 * every unnamed chart, data grid and image through the generators, each of which picks the first
 * free numbered name.
 */
using ReportEditor.Objects;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using WPFHelpers.Collections;

namespace ReportEditor
{
    public partial class ReportDocument : Editors.AbstractDocument, Kernel.Tag.IReferencedObject
    {
        /// <summary>
        /// Picks the lowest free number: with Image1 and Image3 taken, the loop returns Image2.
        /// </summary>
        public string GetNewImageName()
        {
            List<string> names = this.images.Select(i => i.Name).ToList();
            string name = "";
            int index = 0;
            do
            {
                index++;
                name = $"Image{index}";
            } while (names.Contains(name));
            return name;
        }

        public string GetNewDataGridName()
        {
            List<string> names = this.dataGrids.Select(i => i.Name).ToList();
            string name = "";
            int index = 0;
            do
            {
                index++;
                name = $"DataGrid{index}";
            } while (names.Contains(name));
            return name;
        }
        [OnDeserialized]
        public void OnDeserialized(StreamingContext context)
        {
            // Nulls are replaced before the loops below, which would otherwise throw on a null
            // collection.
            if (this.printerSettings == null)
                this.printerSettings = new ReportPrinterSettings();

            if (this.charts == null)
                this.charts = new PHIObservableCollectionWpf<RChart>();

            foreach (RChart chart in this.charts)
            {
                if (string.IsNullOrEmpty(chart.Name))
                    chart.Name = GetNewChartName();
            }

            if (this.dataGrids == null)
                this.dataGrids = new PHIObservableCollectionWpf<RDataGrid>();

            foreach (RDataGrid grid in this.dataGrids)
            {
                if (string.IsNullOrEmpty(grid.Name))
                    grid.Name = GetNewDataGridName();
                // Every grid, renamed or not, gets a table built from an empty row list.
                grid.CreateTable(new List<List<object>>());
            }

            if (this.images == null)
                this.images = new PHIObservableCollectionWpf<RImage>();

            foreach (RImage image in this.images)
            {
                // The generator rereads the collection on each call, so two unnamed images get
                // Image1 and Image2, not both Image1.
                if (string.IsNullOrEmpty(image.Name))
                    image.Name = GetNewImageName();
            }
        }
    }
}
