/*
 * Rebuilds the viewer's data grid from the configured column fields and data source, then fills
 * the shared row list. It first resolves the data source through a tag enumerator over the
 * screen's tags. If that yields no tag or vector, it resolves the raw string as a tag reference.
 * The resolved vector, or a dummy tag named after the source, is walked by FindTag, which fills
 * pendingTagIndices; those entries then become rows. Once BeginInit has been called, both
 * resolution failures call EndInit before returning, as does the normal end.
 */
using App.RowModels;
using Graphics.Objects.Properties;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace Graphics.Objects {
    public partial class MultiTagViewer : AbstractObjectWithItems, ICloneable, Kernel.Tag.IEventHandler, INumberOfDecimals
    {
        /// <summary>
        /// Aggiorna la visualizzazione del controllo.
        /// </summary>
        public void RefreshPreview() 
        {
            // Returning here comes before BeginInit, so the grid is left untouched while the
            // application is validated or compiled.
            if (Kernel.Logic.LogicalCompiler.ValidatingApplication || Kernel.Logic.LogicalCompiler.CompilingApplication)
                return;

            if (Config.ColumnsFields.Count == 0)
                return;

            // Entries from an earlier refresh are discarded, so rows are rebuilt only from what
            // this pass resolves; the walk starts at depth zero even if an earlier one threw.
            pendingTagIndices.Clear();
            findTagDepth = 0;
            // BeginInit batches the setting and column changes below, so each exit after this
            // point must reach an EndInit.
            dataGrid.BeginInit();
            dataGrid.AutoGenerateColumns = false;
            dataGrid.SelectionMode = DataGridSelectionMode.Single;
            dataGrid.SelectionUnit = DataGridSelectionUnit.FullRow;
            // An AlternationCount of 2 gives rows alternation indices 0 and 1, so styles can
            // stripe them.
            dataGrid.AlternationCount = 2;
            if (showHeader.Value)
                dataGrid.HeadersVisibility = DataGridHeadersVisibility.All;
            else
                dataGrid.HeadersVisibility = DataGridHeadersVisibility.None;

            // The row list is built once from the configured column fields, and later refreshes
            // reuse the same instance.
            if (rows == null)
                rows = new MultiTagViewerBindingList(config.ColumnsFields);

            string DataSource = config.DataSource;
            object tag = null;
            Kernel.Tag.ITypeString vector = null;
            // Columns are rebuilt before the data source is resolved; the column count is checked
            // later to decide whether the dummy tag is walked.
            RebuildColumns();
            dataGrid.RowHeight = RowHeight.Value;
            BuildColumns();

            if (!string.IsNullOrEmpty(DataSource))
            {
                try
                {
                    Kernel.Tag.GeneralTagEnumerator enumerator = null;
                    string vectorname;
                    // Names already starting with @ or # are kept, and any other name gets an @
                    // prefix: "Motors" becomes "@Motors", while "#T1" stays as it is.
                    if (DataSource.StartsWith("@") || DataSource.StartsWith("#"))
                        vectorname = DataSource;
                    else
                        vectorname = "@" + DataSource;

                    enumerator = new Kernel.Tag.GeneralTagEnumerator(vectorname, ParentDocument.ScreenTags.Dic);
                    // Only the first enumerated entry is examined, and only when it reports
                    // NoError; its main tag is looked up under its upper-cased name.
                    if (enumerator.MoveNext())
                    {
                        KeyValuePair<Kernel.Tag.EnumTagStringErrors, string> ErrorParams = enumerator.Current.ErrorCode;
                        if (ErrorParams.Key == Kernel.Tag.EnumTagStringErrors.NoError)
                        {
                            tag = Kernel.Tag.TagManager.TagsMap[enumerator.Current.MainTag.ToUpper()];
                            vector = enumerator.FindTag(enumerator.Current);
                        }
                    }

                    enumerator.Dispose();
                }
                catch
                {
                    // An exception from the enumerator path abandons the whole refresh, with the
                    // grid's initialization closed first.
                    dataGrid.EndInit();
                    return;
                }

                // When the enumerator finds nothing usable, the raw data source is resolved
                // directly as a tag reference. isDynamicReload records which of the two paths supplied
                // the tag.
                if (tag == null || vector == null)
                {
                    try 
                    {
                        ResolveTagReference(DataSource.Trim(), ref tag);
                        if (tag != null)
                        {
                            vector = tag as Kernel.Tag.ITypeString;
                            isDynamicReload = true;
                            // The trimmed source is split on dots, so "Plant.Line1.Speed" gives
                            // three segments, which ResolveTypeString uses to descend from a
                            // TagManager.
                            string[] path = config.DataSource.Trim().Split('.');
                            if (vector is Kernel.Tag.AbstractVector)
                            {
                                // For a vector, its sample element stands in for the element type,
                                // and it is narrowed by path only when that sample is a
                                // TagManager.
                                vector = ((Kernel.Tag.AbstractVector)vector).getSample();
                                if (vector is Kernel.Tag.TagManager)
                                    vector = ResolveTypeString(vector, path);
                            }
                            else if (vector is Kernel.Tag.TagManager)
                            {
                                vector = ResolveTypeString(vector, path);
                            }
                        }
                    }
                    catch (Exception)
                    {
                        dataGrid.EndInit();
                        return;
                    }
                }
                else
                    isDynamicReload = false;
            }

            bool newVector = false;
            bool updateItems = false;

            // This branch walks a resolved vector that has an atomic name; the next two branches
            // fall back to the dummy tag.
            if (tag != null && vector != null && vector.AtomicName != null)
            {
                if (vector is Kernel.Tag.ITag)
                {
                    // The loop climbs GetParent until no parent remains, so FindTag receives the
                    // topmost ancestor as its root, or null when there is no parent.
                    Kernel.Tag.ITypeString root = vector.GetParent();
                    if (root != null)
                    {
                        while (root.GetParent() != null)
                            root = root.GetParent();
                    }
                    FindTag(vector, root, ref newVector);
                }
                else if (vector is Kernel.Tag.AbstractVector)
                {
                    // An empty dynamic vector has no elements to walk, so its sample is walked
                    // instead.
                    if (vector is Kernel.Tag.DynamicVector && ((Kernel.Tag.DynamicVector)vector).Count == 0)
                        FindTag(((Kernel.Tag.AbstractVector)vector).getSample(), vector, ref newVector);
                    else
                        FindTag((Kernel.Tag.AbstractVector)vector, vector, ref newVector);
                }
                else if (vector is Kernel.Tag.TagManager)
                {
                    FindTag(vector, vector, ref newVector);
                }

                // If the walk produced no entries, the resolved tag itself becomes the single
                // entry, keyed by its hash code with null indices.
                if (pendingTagIndices.Count == 0 && tag is Kernel.Tag.ITag)
                    pendingTagIndices.Add(tag.GetHashCode(), new KeyValuePair<Kernel.Tag.ITypeString, int[]>((Kernel.Tag.ITypeString)tag, null));
                if (pendingTagIndices.Count == 0 && tag is Kernel.Tag.TagManager)
                    pendingTagIndices.Add(tag.GetHashCode(), new KeyValuePair<Kernel.Tag.ITypeString, int[]>((Kernel.Tag.ITypeString)tag, null));

                updateItems = true;
            }
            else if (vector != null && vector.AtomicName == null)
            {
                // Controlla se c'è una tabella definita
                bool bFinded = false;
                // A leading # is stripped before matching screen tag keys, so "#T1" is compared as
                // "T1".
                string vectorname = config.DataSource.StartsWith("#") ? config.DataSource.Substring(1) : config.DataSource;
                foreach (KeyValuePair<string, string> pair in ParentDocument.ScreenTags.Dic)
                {
                    if (pair.Key == vectorname)
                    {
                        bFinded = true;
                        break;
                    }
                }

                // The dummy tag is walked only when columns exist and the source name is among the
                // screen tags.
                if (dataGrid.Columns.Count > 0 & bFinded)
                {
                    Kernel.Tag.ITag dummy = Kernel.Tag.TagManager.ScreenTagDummy;
                    dummy.SetName(null, DataSource.Trim());
                    FindTag(dummy, dummy, ref newVector);
                }
            }
            else if (dataGrid.Columns.Count > 0)
            {
                Kernel.Tag.ITag dummy = Kernel.Tag.TagManager.ScreenTagDummy;
                dummy.SetName(null, DataSource.Trim());
                FindTag(dummy, dummy, ref newVector);
            }

            // Entries that carry index arrays use the indexed Add overload, and entries with null
            // indices use the plain one; both start at the configured StartIndex.
            lock (rows)
            {
                foreach (var item in pendingTagIndices.Values)
                {
                    if (item.Value != null)
                        rows.Add(item.Key, item.Value, Config.StartIndex);
                    else
                        rows.Add(item.Key, Config.StartIndex);
                }
            }

            // Only the branch with a resolved, named vector refreshes the items source; the dummy
            // paths only add rows.
            if (updateItems)
                RefreshItemsSource();

            dataGrid.EndInit();
        }
    }
}
