/*
 * Handles property-change notifications for the recipe view and turns them into anchor
 * highlighting in the smart editor. A "TypeIndex" change calls TypeChange. A
 * RENRIVANPropertyChangedEventArgs carries a child object and a sub-property name, and these
 * decide whether anchors are recoloured through recipeDocument. Afterwards, any change except to
 * the dirty flag or to name and location properties marks the document dirty.
 */
using System.ComponentModel;
using System.Windows.Controls;
using System.Windows.Media;
using RecipeEditor.Objects.Properties;
using WPFHelpers.Controls;

namespace RecipeEditor;

public partial class RecipeView: ScrollViewer {
    protected virtual void ProcessPropertyChanged(object obj, PropertyChangedEventArgs e) {
        if (e.PropertyName == "TypeIndex") {
            TypeChange();
        } else if ((object)e is RENRIVANPropertyChangedEventArgs args) {
            SmartItem smartItem = null;
            AnchorItem anchorItem = null;

            // ChildObject may be a single item or an array. Only the first two array elements are
            // inspected, and a later element overrides an earlier one of the same type: for
            // example, [SmartItem a, SmartItem b] leaves smartItem as b.
            if (args.ChildObject is SmartItem) {
                smartItem = args.ChildObject as SmartItem;
            } else if (args.ChildObject is AnchorItem) {
                anchorItem = args.ChildObject as AnchorItem;
            } else if (args.ChildObject is object[]) {
                object[] array = args.ChildObject as object[];
                if (array.Length > 0) {
                    if (array[0] is SmartItem) {
                        smartItem = array[0] as SmartItem;
                    } else if (array[0] is AnchorItem) {
                        anchorItem = array[0] as AnchorItem;
                    }
                }
                if (array.Length > 1) {
                    if (array[1] is SmartItem) {
                        smartItem = array[1] as SmartItem;
                    } else if (array[1] is AnchorItem) {
                        anchorItem = array[1] as AnchorItem;
                    }
                }
            }

            // These sub-properties recolour the smart item's anchors as a whole, and nothing
            // happens when no SmartItem was found.
            if (args.SubPropertyName == "ValueAnchored"
                    || args.SubPropertyName == "TypeIndex"
                    || args.SubPropertyName == "Quant1"
                    || args.SubPropertyName == "UntilEnd1"
                    || args.SubPropertyName == "Quant2"
                    || args.SubPropertyName == "UntilEnd2"
                    || args.SubPropertyName == "Anchors"
                    || args.SubPropertyName == "SmartItems") {
                if (smartItem != null) {
                    recipeDocument.ColorAnchors(true, rtbSmartEditor, smartItem, args.ChangedType);
                }
            } else if (args.SubPropertyName == "Anchor" && smartItem != null && anchorItem != null) {
                // The absolute editor line is the anchor's line offset plus the smart item's line,
                // for example 2 + 10 = 12. A null brush clears that anchor's background.
                if (args.ChangedType == "Remove") {
                    recipeDocument.SetAnchorBackgroundColor(anchorItem.Line + smartItem.Line, null, anchorItem.Token, rtbSmartEditor, false);
                } else {
                    // Each non-empty anchor is repainted lime when the anchors are unique and
                    // yellow otherwise.
                    bool unique = recipeDocument.IsAnchorsUnique(smartItem, rtbSmartEditor, true);
                    foreach (AnchorItem item in smartItem.Anchors) {
                        if (item.IsEmpty())
                            continue;
                        int line = item.Line + smartItem.Line;
                        recipeDocument.SetAnchorBackgroundColor(line, unique ? Brushes.Lime : Brushes.Yellow, item.Token, rtbSmartEditor, false);
                    }
                }
            }
        }

        // A "TypeIndex" change still reaches this check, so it also marks the document dirty.
        if (e.PropertyName == "IsDirty"
                || e.PropertyName == "Name"
                || e.PropertyName == "Path"
                || e.PropertyName == "FullName"
                || e.PropertyName == "RelativeFolder"
                || e.PropertyName == "Folder")
            return;

        Document.IsDirty = true;
    }
}
