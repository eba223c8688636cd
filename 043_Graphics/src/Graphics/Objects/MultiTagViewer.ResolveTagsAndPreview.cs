/*
 * Resolves tag names into tag properties and tag references for a grid of tag rows, turns mouse
 * clicks on grid cells into row selection, and clears the grid's columns and row subscriptions.
 * ResolveTags maps names to properties by position, while LookupTagValue first tries an enumerator
 * over the screen tags, falls back to ResolveTagReference, then walks the result with FindTag and
 * keeps it as dynamicVector when it is one. The click handler and ClearPreview both lock rows
 * before touching it. ClearPreview wraps its grid changes in BeginInit and EndInit, with a flag so
 * that EndInit runs exactly once even when an exception is thrown.
 */
using ConfigSuite.AttributeHelper;
using Graphics.Objects.Properties;
using Kernel;
using Kernel.Helpers;
using Kernel.Logic;
using Kernel.Messages;
using Kernel.Tag;
using App.RowModels;
using ServiceCommonTypes.Helpers;
using ServiceCommonTypes.Tags;
using System.Linq.Expressions;
using System;
using System.Collections.Generic;
using System.Diagnostics.Tracing;
using System.Printing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using WPFHelpers;
using WPFHelpers.Controls;

namespace Graphics.Objects;

public partial class MultiTagViewer : AbstractObjectWithItems, ICloneable, IEventHandler, INumberOfDecimals
{
    /// <summary>
    /// The result has the same length and order as filteredTags, and names with no entry in dic
    /// stay null. For example, ["A","B"] with only B in dic gives [null, propB].
    /// </summary>
    private ITagProperty[] ResolveTags(Dictionary<TagKey, ITagProperty> dic, string[] filteredTags)
    {
        ITagProperty[] itagProperties = new ITagProperty[filteredTags.Length];
        int i = 0;

        foreach (var filteredTag in filteredTags)
        {
            var key = new TagKey(filteredTag);
            if (dic.ContainsKey(key))
            {
                itagProperties[i] = dic[key];
            }

            // The index advances whether or not the name matched, so later entries keep their
            // positions.
            i++;
        }

        return itagProperties;
    }

    /// <summary>
    /// The ref arguments are replaced only when a lookup succeeds, so callers' values survive
    /// failures. An empty selectedIndex skips both lookups, but FindTag still runs on the incoming
    /// ts.
    /// </summary>
    private void LookupTagValue(string selectedIndex, ref object selectedIndexValue, ref ITypeString ts)
    {
        if (!string.IsNullOrEmpty(selectedIndex))
        {
            KeyValuePair<EnumTagStringErrors, string> errorCode;
            string tag;

            try
            {
                // The enumerator is given tag syntax, so "Speed" becomes "@Speed" and "@Speed" is
                // used unchanged.
                if (selectedIndex.StartsWith("@"))
                {
                    tag = selectedIndex;
                }
                else
                {
                    tag = "@" + selectedIndex;
                }

                var en = new GeneralTagEnumerator(tag, ParentDocument.ScreenTags.Dic);
                if (en.MoveNext())
                {
                    errorCode = en.Current.ErrorCode;

                    // Only a zero error key is accepted, and the value is then read from TagsMap
                    // under the upper-cased main tag.
                    if (errorCode.Key == 0)
                    {
                        selectedIndexValue = TagManager.TagsMap[en.Current.MainTag.ToUpper()];
                        ts = en.FindTag(en.Current);
                    }
                }

                en.Dispose();
            }
            catch { }

            // The fallback runs if either result is still missing, using the trimmed text without
            // the added prefix.
            if (selectedIndexValue == null || ts == null)
            {
                try
                {
                    ts = ResolveTagReference(selectedIndex.Trim(), ref selectedIndexValue);
                }
                catch (Exception) { }
            }
        }

        bool isHooked = false;

        // A new walk starts at depth zero even if an earlier one threw.
        findTagDepth = 0;
        FindTag(ts, ts, ref isHooked);

        // This is null whenever ts is not a DynamicVector.
        dynamicVector = ts as DynamicVector;
    }

    /// <summary>
    /// Clicks are ignored unless subscribed. The handler climbs from the clicked visual to its
    /// DataGridCell and selects only cells that hold a MultiTagViewerRow.
    /// </summary>
    private void OnDataGridMouseDown(object sender, MouseButtonEventArgs e)
    {
        if (!base.IsSubscribed)
        {
            return;
        }

        ContentPresenter presentor;

        DataGridCell cell = WPFHelper.GetVisualParent<DataGridCell>(e.OriginalSource as Visual);
        if (cell != null)
        {
            presentor = cell.Content as ContentPresenter;
        }
        else
        {
            return;
        }

        if (presentor == null)
        {
            return;
        }

        if (presentor.Content is MultiTagViewerRow == false)
        {
            return;
        }

        lock (rows)
        {
            // IndexOf gives -1 for a row not in the list, and in WPF a SelectedIndex of -1 means
            // no selection.
            dataGrid.SelectedIndex = rows.IndexOf((MultiTagViewerRow)presentor.Content);
        }
    }

    public void ClearPreview()
    {
        bool initPending = false;
        try
        {
            // The grid is left untouched while the application is being validated or compiled.
            if (LogicalCompiler.ValidatingApplication)
            {
                return;
            }

            if (LogicalCompiler.CompilingApplication)
            {
                return;
            }

            dataGrid.BeginInit();
            // The flag records that BeginInit ran. It is reset before the normal EndInit, so the
            // finally block does not call EndInit a second time.
            initPending = true;
            dataGrid.Columns.Clear();
            dataGrid.Resources.Clear();

            if (rows != null)
            {
                lock (rows)
                {
                    int count = rows.Count;

                    for (int index = 0; index < count; index++)
                    {
                        MultiTagViewerRow row = rows[index];
                        row.Reset();

                        // Every cell's handlers are unregistered before the list is cleared, so
                        // the cells stop calling back into this viewer.
                        while (row.MoveNext())
                        {
                            var cell = row.Current;
                            cell.Value.UnregisterOnPropertyChanged(HandlePropertyChanged);
                            cell.Value.UnregisterOnGetGridCellEvent(FindCellForItem);
                            cell.Value.UnregisterOnUpdateTextBoxEvent(UpdateCurrentCellForRow);
                            cell.Value.unhookOnPropertyChanged();
                        }
                    }

                    rows.UnhookAndClear();
                }
            }

            initPending = false;
            dataGrid.EndInit();
        }
        catch (Exception ex)
        {
            // Errors are logged only outside runtime. At runtime they are swallowed.
            if (!ConfigSuite.RuntimeConfiguration.Program.IsRuntime)
            {
                Kernel.Helpers.RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, RuntimeSource.System, ex);
            }
        }
        finally
        {
            if (initPending)
            {
                dataGrid.EndInit();
            }
        }
    }
}
