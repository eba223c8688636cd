/*
 * Builds a map from screen tag name to type out of the document of the nearest enclosing GView and
 * stores it in ConfigHelper.AutoCompleteScreenTags. It then asks that view to update its objects'
 * function autocomplete. Its signature fits a keyboard focus change handler.
 */
using ConfigSuite.Configuration;
using Graphics.Objects.Properties;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using WPFHelpers;

namespace Graphics
{
    public partial class ScriptObject : System.Windows.Controls.UserControl, WPFHelpers.ITextEditor, System.ComponentModel.INotifyPropertyChanged, IDisposable
    {
        private void RebuildAutoCompleteScreenTags(object sender, System.Windows.Input.KeyboardFocusChangedEventArgs e)
        {
            // With no GView ancestor or no document, nothing is published and the earlier map is
            // left as it was.
            GView dv = WPFHelpers.WPFHelper.GetVisualParent<GView>(this);
            if (dv != null && dv.Document != null)
            {
                List<ScreenTagItem> screenTagsItems = new List<ScreenTagItem>();
                // A null ScreenTags or Items leaves the list empty, so an empty map is published.
                if (((GDocument)dv.Document).ScreenTags != null)
                {
                    if (((GDocument)dv.Document).ScreenTags.Items != null)
                    {
                        screenTagsItems = ((GDocument)dv.Document).ScreenTags.Items.ToList();
                    }
                }

                // Example: tags "#Speed" of type "Int" and "Level" of type "Bool" give the keys
                // "Speed" and "Level".
                Dictionary<string, string> screenTagWithType = new Dictionary<string, string>();

                foreach (ScreenTagItem tagName in screenTagsItems)
                {
                    // Blank names are skipped. When "#A" and "A" are both present, the later
                    // one replaces the earlier entry.
                    if (!string.IsNullOrWhiteSpace(tagName.Name))
                    {
                        //key is the screen tag name without the '#'
                        screenTagWithType[tagName.Name.StartsWith("#") == true ? tagName.Name.Substring(1) : tagName.Name] = tagName.Type;
                    }
                }

                ConfigHelper.AutoCompleteScreenTags = screenTagWithType;

                // This runs only after the new map has been assigned above.
                dv.UpdateObjectsFunctionsAutoComplete();

            }
        }

    }
}
