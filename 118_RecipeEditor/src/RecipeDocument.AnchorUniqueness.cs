/*
 * Decides whether a smart item's anchors match more than one paragraph of a rich text editor, and
 * whether another item's anchors fall on the same line. IsAnchorsUnique caches the editor's blocks
 * in _Blocks and looks for the first anchor's token text in each non-empty paragraph. It then
 * checks the second and third anchors at line offsets from that paragraph. A second match marks
 * the item as not unique and may log an error. CheckAnchors compares the absolute lines of other
 * items' non-empty anchors with a given anchor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Editors;
using Kernel;
using Kernel.Helpers;
using Kernel.Messages;
using Kernel.Tag;
using RecipeEditor.Objects.Properties;
using WPFHelpers;
using WPFHelpers.Collections;

namespace RecipeEditor;

public partial class RecipeDocument : AbstractDocument, IReferencedObject {
  /// <summary>Checks if all indexed variables are unique in the document</summary>
  public bool IsAnchorsUnique(SmartItem item, object editorElement, bool toLog = true) {
    // Typed object in the signature, so that the document loads and serializes without WPF.
    RichTextBox oEditor = editorElement as RichTextBox;
    // An item with no anchored value, or an editor that is not a RichTextBox, counts as unique
    // without any scan.
    if (string.IsNullOrEmpty(item.ValueAnchored)) {
      return true;
    }

    if (oEditor == null) {
      return true;
    }

    var anchors = item.Anchors;
    int paragraphCount;
    int matchCount = 0;

    // The block list is read from the editor only when nothing is cached or in unit tests, so
    // later calls reuse the blocks of an earlier call.
    if (_Blocks == null || ConfigSuite.ProjectSettings.ProjectSettingsHandler.IsUnitTest) {
      _Blocks = oEditor.Document.Blocks.ToList();
    }

    paragraphCount = _Blocks.Count;

    for (int nParagraph = 0; nParagraph < paragraphCount; ++nParagraph) {
      Block paragraphStart;
      int nLine;
      Block paragraphEnd;

      string currAnchor;
      Block paragraph = _Blocks[nParagraph];

      // Only paragraphs holding at least one inline can match.
      if (paragraph is not Paragraph textParagraph || textParagraph.Inlines.Count == 0) continue;

      var x = anchors[0];
      var startAnchor = anchors[1];
      var e = anchors[2];

      currAnchor = GetElementAt(paragraph, x.Token, false).ToString();

      if (currAnchor != x.Anchor) continue;

      // It's the good anchor
      nLine = _Blocks.IndexOf(paragraph) - x.Line;

      if (!startAnchor.IsEmpty()) {
        int nStart = nLine + startAnchor.Line;

        // An offset outside the block list leaves the paragraph null, which skips the token
        // comparison, so the candidate still counts.
        if (nStart < 0) {
          paragraphStart = null;
        } else if (nStart >= paragraphCount) {
          paragraphStart = null;
        } else {
          paragraphStart = _Blocks[nStart];
        }

        if (paragraphStart != null && GetElementAt(paragraphStart, startAnchor.Token, false).ToString() != startAnchor.Anchor) {
          continue;
        }
      }

      if (!e.IsEmpty()) {
        int nEnd = nLine + e.Line;

        if (nEnd < 0) {
          paragraphEnd = null;
        } else if (nEnd >= paragraphCount) {
          paragraphEnd = null;
        } else {
          paragraphEnd = _Blocks[nEnd];
        }

        if (paragraphEnd != null && GetElementAt(paragraphEnd, e.Token, false).ToString() != e.Anchor) {
          continue;
        }
      }

      // A match whose anchor text is empty does not raise the count.
      if (currAnchor != "") {
        ++matchCount;
      }

      // The first match is allowed; only the second one returns false.
      if (matchCount <= 1) {
        continue;
      }

      // IsUnique is still set to false when logging is suppressed.
      if (toLog && !ConfigSuite.ProjectSettings.ProjectSettingsHandler.IsUnitTest) {
        Logger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error,
                   new MessageData(ConfigSuite.Internationalization.StringTable.AnchorNotUnique, FullNameDocument, GetEditorReference()));
      }

      item.IsUnique = false;
      return false;
    }

    item.IsUnique = true;
    return true;
  }

  /// <summary>
  /// Returns false when a non-empty anchor of any other item sits on the same absolute line (item
  /// line plus anchor line) as the given anchor, so 5+1 and 4+2 clash; inputItem itself is skipped
  /// by reference.
  /// </summary>
  private bool CheckAnchors(SmartItem inputItem, AnchorItem anchor) {
    List<AnchorItem> anchors;

    foreach (SmartItem item in SmartConfig.SmartItems) {
      if (item == inputItem) {
        continue;
      }

      anchors = item.Anchors.Where(x => !x.IsEmpty()).ToList();

      if (anchors.Count <= 0) {
        continue;
      }

      foreach (AnchorItem otherAnchor in anchors) {
        if (inputItem.Line + anchor.Line != item.Line + otherAnchor.Line) {
          continue;
        }

        return false;
      }
    }

    return true;
  }
}
