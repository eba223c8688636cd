/*
 * Keeps a recipe's selected smart item tied to the text in the smart editor. It can move the item
 * to the caret line and fill one of its anchor slots from the caret position. Each edit runs
 * inside an undo compound operation. ColorAnchors is called with true before the change and with
 * false after it. The item's datagrid row is then refreshed by its index in the smart list.
 */
using ConfigSuite;
using System;
using System.Linq;
using System.Xml.Serialization;
using Kernel.Helpers;
using Kernel.Messages;
using Editors;
using RecipeEditor.Mementos;
using RecipeEditor.Objects;
using RecipeEditor.Objects.Properties;
using System.Windows;
using System.Windows.Controls;
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using WPFHelpers.Collections;

namespace RecipeEditor
{
    /// <summary>
    /// Represents the RecipeView, where recipes are actually edited
    /// </summary>
    public partial class RecipeView : ScrollViewer, IView
    {
        public void EndUndo(bool canStopCompoundDo)
        {
            // Closes the compound undo step only when an undo history exists; the flag is not used
            // here.
            if (undoHistory != null)
                this.undoHistory.EndCompoundDo();
        }

        private void UpdateSelectedSmartLine(object sender, RoutedEventArgs e)
        {
            // Only the first smart item with IsSel true is handled; with none selected, nothing
            // happens.
            object smartToSet = Settings.SmartConfig.SmartItems.FirstOrDefault(smart => smart.IsSel == true);
            if (smartToSet == null) return;
            recipeDocument.ColorAnchors(true, rtbSmartEditor, null, "");
            UpdateSmartLineAndAnchors(ref smartToSet);
            recipeDocument.ColorAnchors(false, rtbSmartEditor, null, "");
            //first refresh datagrid and then back to textbox
            OnUpdateRecipeDatagrid(Settings.SmartConfig.SmartItems.IndexOf(smartToSet as SmartItem));
            // Collapses the selection to its start, leaving a caret with no highlighted range.
            rtbSmartEditor.Selection.Select(rtbSmartEditor.Selection.Start, rtbSmartEditor.Selection.Start);
        }

        /// <summary>
        /// Adds an anchorless Anchor to a smart. This is done via the right click menu
        /// in Smart Editor behind or via a keyboard combo.
        /// </summary>
        /// <param name="sender">Right mouse menu item command</param>
        /// <param name="e"></param>
        private void RightClickSmartEditorAnchorlessAnchorInsertion(object sender, RoutedEventArgs e)
        {
            int idx = -1;
            object smartToSet = Settings.SmartConfig.SmartItems.FirstOrDefault(smart => smart.IsSel == true);
            if (smartToSet == null) return;
            // Stops when every anchor slot already has text, since there is no empty slot to fill.
            if (((SmartItem)smartToSet).Anchors.FirstOrDefault(anchor => string.IsNullOrEmpty(anchor.Anchor)) == null) return;

            if (sender is MenuItem)// was triggered in menu
            {
                var mnu = sender as MenuItem;
                // Menu headers are compared with localized strings, so the chosen slot depends on
                // the header text matching the current string table.
                if (mnu.Header.ToString() == StringTable.SmartRecipe_AddFirstAnchor)
                {
                    idx = 0;
                }
                else if (mnu.Header.ToString() == StringTable.SmartRecipe_AddSecondAnchor)
                {
                    idx = 1;
                }
                else if (mnu.Header.ToString() == StringTable.SmartRecipe_AddThirdAnchor)
                {
                    idx = 2;
                }
                else
                {
                    idx = -1;
                }
            }
            else if (sender is string)//was triggered by keyboard combo
            {
                if (string.IsNullOrEmpty(((SmartItem)smartToSet).ValueAnchored))
                    return;
                string startEnd = sender as string;
                // Key letters map to slots: "F" is 0, "S" is 1, "T" is 2, and anything else is -1.
                if (startEnd == "F")
                    idx = 0;
                else if (startEnd == "S")
                    idx = 1;
                else if (startEnd == "T")
                    idx = 2;
                else
                    idx = -1;

                // A second or third slot is filled only if the slot before it already has anchor
                // text, so slots fill in order.
                if ((idx == 1 || idx == 2) && string.IsNullOrEmpty(((SmartItem)smartToSet).Anchors[idx - 1].Anchor)) return;
            }

            recipeDocument.ColorAnchors(true, rtbSmartEditor, (SmartItem)smartToSet, "");
            AddAnchorlessAnchor(idx, ref smartToSet);
            recipeDocument.ColorAnchors(false, rtbSmartEditor, (SmartItem)smartToSet, "");
            OnUpdateRecipeDatagrid(Settings.SmartConfig.SmartItems.IndexOf(smartToSet as SmartItem));
        }

        private void AddAnchorlessAnchor(int anchorIndex, ref object smart)
        {
            AnchorItem anchorItemToAdd;
            SmartItem smartItem = smart as SmartItem;

            if (smartItem == null)
                return;

            // An unknown slot index (-1) falls back to the first slot.
            if (anchorIndex < 0)
                anchorIndex = 0;

            string anchorText = GetCurrentRecipeVariableName();
            int anchorLine = GetCurrentLine();
            int[] equalSubStr = getParagraphLocation(anchorLine, anchorText);
            anchorLine = anchorLine - smartItem.Line;
            int anchorToken = -1;
            int anchorOffset = 0;
            // Without a two-element location result, the token stays -1 and the offset stays 0.
            if (equalSubStr.Length == 2)
            {
                anchorToken = equalSubStr[0];
                anchorOffset = equalSubStr[1];
            }

            // Rejects an anchor that matches an existing one in text, relative line and token, and
            // logs an error instead of adding a duplicate.
            anchorItemToAdd = smartItem.Anchors.FirstOrDefault(anchor => anchor.Anchor == anchorText && anchor.Line == anchorLine && anchor.Token == anchorToken);
            if (anchorItemToAdd != null)
            {
                Logger.Log(LogLevel.MessageSeverity.Error, new MessageData(StringTable.SmartRecipe_AnchorAlreadyExists, this.Document.Name));
                return;
            }

            anchorItemToAdd = smartItem.Anchors[anchorIndex];
            undoHistory.BeginCompoundDo();
            if (!string.IsNullOrEmpty(anchorText))
            {
                anchorItemToAdd.Line = anchorLine;
                anchorItemToAdd.Token = anchorToken;
                anchorItemToAdd.Offset = anchorOffset;
            }
            else
            {
                anchorItemToAdd.Line = 0;
                anchorItemToAdd.Token = 0;
                anchorItemToAdd.Offset = -1;
            }
            anchorItemToAdd.Anchor = anchorText;
            undoHistory.EndCompoundDo();
        }

        /// <summary>
        /// The line of a smartItem is set to the current line and its anchors are shifted accordingly.
        /// </summary>
        /// <param name="smart">smartItem to update</param>
        private void UpdateSmartLineAndAnchors(ref object smart)
        {
            var smartToSet = smart as SmartItem;
            if (smartToSet == null) return;

            undoHistory.BeginCompoundDo();
            // ValueAnchored is cleared before the location lookup and is set from the caret
            // variable name only at the end.
            smartToSet.ValueAnchored = "";
            // Keeps the old line so the relative anchor lines can be shifted by how far the smart
            // moved.
            int refLn = smartToSet.Line;
            smartToSet.Line = GetCurrentLine();

            if (smartToSet.Line >= 0)
            {
                var equalSubStr = getParagraphLocation(smartToSet.Line, smartToSet.ValueAnchored);
                if (equalSubStr.Length == 2)
                {
                    smartToSet.Token = equalSubStr[0];
                }
            }

            foreach (var anchorletItem in smartToSet.Anchors)
            {
                if (!string.IsNullOrEmpty(anchorletItem.Anchor))
                {
                    // Keeps each anchor at the same absolute line. For example, smart moving from
                    // 10 to 12 with anchor +3 gives 3 + (10 - 12) = 1, and 12 + 1 is still 13.
                    anchorletItem.Line = anchorletItem.Line + (refLn - smartToSet.Line);
                }
            }
            smartToSet.ValueAnchored = GetCurrentRecipeVariableName();
            undoHistory.EndCompoundDo();
        }
    }
}
