/*
 * Provides the symbol's flip, color-mode and stretch options. It fills three combo fields with
 * localized option lists, turns a selected flip index into a LayoutTransform XML attribute, and
 * turns a stretch index into a WPF Stretch value. The order in which each Populate method adds
 * options must match the case numbers in BuildFlipAttribute and ConvertToStretch. The Initialize
 * methods must run before any code reads the combos. MergeAttribute then writes the flip attribute
 * into an XML element, replacing any LayoutTransform value the element already has.
 */
using ConfigSuite.Internationalization;
using Graphics.Objects.Properties;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Xml.Linq;
using SWTB.SymbolFactory.API;

namespace Graphics.Objects
{
    public partial class GSymbol : AbstractGObjectWithActionRotatable
    {
        /// <summary>
        /// Does nothing if either argument is null. Otherwise the casts require target to be an
        /// XElement and attribute to be an XAttribute; any other type throws InvalidCastException.
        /// </summary>
        private static void MergeAttribute(object attribute, object target)
        {
            if (attribute == null)
                return;
            if (target == null)
                return;

            // The attributes are copied to a list so that the index found in the loop can be used
            // afterwards to read the matching attribute.
            System.Collections.Generic.List<System.Xml.Linq.XAttribute> attributes = ((System.Xml.Linq.XElement)target).Attributes().ToList();
            int index = 0;
            bool found = false;
            foreach (System.Xml.Linq.XAttribute current in attributes)
            {
                // Names are compared in upper case, so "layoutTransform" or "LayoutTransform" both
                // match. Only the first match is used.
                if (current.Name != null && current.Name.ToString().ToUpper() == "LAYOUTTRANSFORM")
                {
                    found = true;
                    break;
                }
                index++;
            }

            // On a match, only the value changes and the element keeps its own spelling of the
            // name. With no match, the attribute is added as it is.
            if (found)
                ((System.Xml.Linq.XElement)target).SetAttributeValue(attributes[index].Name, ((System.Xml.Linq.XAttribute)attribute).Value);
            else
                ((System.Xml.Linq.XContainer)target).Add(attribute);
        }

        private System.Xml.Linq.XAttribute GetFlipAttribute()
        {
            // flipCombo must have been created by InitializeFlip first, or this line dereferences
            // null.
            return BuildFlipAttribute(flipCombo.SelectedIndex);
        }

        private static System.Xml.Linq.XAttribute BuildFlipAttribute(int flipIndex)
        {
            switch (flipIndex)
            {
                // Index 0 (no flip) returns null, which makes MergeAttribute return without
                // touching the element.
                case 0:
                    return null;
                case 1:
                    // The strings are matrix values. For example, selecting index 3 yields
                    // "-1,0,0,-1,200,200".
                    return new XAttribute("LayoutTransform", "-1,0,0,1,200,0") ;
                case 2:
                    return new XAttribute("LayoutTransform", "1,0,0,-1,0,200");
                case 3:
                    return new XAttribute("LayoutTransform", "-1,0,0,-1,200,200");
                // Any index outside 0–3, such as -1 when nothing is selected, is treated like no
                // flip.
                default:
                    return null;
            }
        }

        private void InitializeColorMode()
        {
            colorModeCombo = new GPropCombo();
            PopulateColorModeOptions();
        }
        
        private void PopulateColorModeOptions()
        {
            System.Collections.Generic.List<string> options = default(System.Collections.Generic.List<string>);
            options = new System.Collections.Generic.List<string>();
            options.Add(ConfigSuite.Internationalization.StringTable.ColorMode_Original);
            options.Add(ConfigSuite.Internationalization.StringTable.ColorMode_Shaded);
            options.Add(ConfigSuite.Internationalization.StringTable.ColorMode_Solid);
            colorModeCombo.Options = options;
        }

        private void InitializeFlip()
        {
            flipCombo = new GPropCombo();
            PopulateFlipOptions();
        }

        private void PopulateFlipOptions()
        {
            System.Collections.Generic.List<string> options = default(System.Collections.Generic.List<string>);
            options = new System.Collections.Generic.List<string>();
            options.Add(ConfigSuite.Internationalization.StringTable.Flip_None);
            options.Add(ConfigSuite.Internationalization.StringTable.Flip_Horizontal);
            options.Add(ConfigSuite.Internationalization.StringTable.Flip_Vertical);
            options.Add(ConfigSuite.Internationalization.StringTable.Flip_Both);
            flipCombo.Options = options;
        }

        private void InitializeStretchSymbol()
        {
            stretchSymbolCombo = new GPropCombo();
            PopulateStretchOptions();
            // The default selection is index 1, which ConvertToStretch maps to Stretch.Uniform.
            stretchSymbolCombo.SelectedIndex = 1;
        }

        private void PopulateStretchOptions()
        {
            System.Collections.Generic.List<string> options = default(System.Collections.Generic.List<string>);
            options = new System.Collections.Generic.List<string>();
            options.Add(ConfigSuite.Internationalization.StringTable.Bitmap_StretchType_Fill);
            options.Add(ConfigSuite.Internationalization.StringTable.Bitmap_StretchType_Uniform);
            options.Add(ConfigSuite.Internationalization.StringTable.Bitmap_StretchType_None);
            options.Add(ConfigSuite.Internationalization.StringTable.Bitmap_StretchType_UniformToFill);
            stretchSymbolCombo.Options = options;
        }

        private static System.Windows.Media.Stretch ConvertToStretch(int stretchIndex)
        {
            switch (stretchIndex)
            {
                case 0:
                    return System.Windows.Media.Stretch.Fill;
                case 1:
                    return System.Windows.Media.Stretch.Uniform;
                case 2:
                    return System.Windows.Media.Stretch.None;
                // Every index other than 0, 1 or 2 falls here, so both 3 and -1 give
                // UniformToFill.
                default :
                    return System.Windows.Media.Stretch.UniformToFill;
            }
        }
    }
}
