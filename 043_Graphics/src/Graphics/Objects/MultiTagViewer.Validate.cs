/*
 * Validation support for the multi-tag viewer. HasError and Validate combine the checks of the
 * base object, the data-source config, the expressions and the brushes. ValidateScreenTags checks
 * a '#' tag against the parent document's screen-tag dictionary. MarkDirty and ReloadDataSource
 * share the IsDirty flag, so rows are rebuilt from config.DataSource only after a mark.
 */
using ConfigSuite.Internationalization;
using Editors;
using Graphics.Objects.Properties;
using Kernel.Messages;
using Kernel.Tag;
using Memento;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Graphics.Objects
{
    public partial class MultiTagViewer : AbstractObjectWithItems, ICloneable, IEventHandler, INumberOfDecimals
    {
        /// <summary>
        /// Return true if one of the Properties or expression have error
        /// </summary>
        public override bool HasError
        {
            get
            {
                // The || chain stops at the first part that reports an error.
                return base.HasError
                    || config.HasError
                    || backgroundBrush.HasError
                    || borderColorBrush.HasError
                    || headerBackgroundBrush.HasError
                    || headerForegroundBrush.HasError
                    || lineStyleBrush.HasError
                    || selectedLineStyleBrush.HasError
                    || alternatedLineStyleBrush.HasError;
            }
        }

        /// <summary>
        /// This method return true if data is valid
        /// </summary>
        /// <param name="errors">List of errors</param>
        /// <returns></returns>
        public override bool Validate(ref List<MessageData> errors, string fileName = "", string filePath = "")
        {
            // The non-short-circuit & makes every validator run and append its messages to errors
            // even after an earlier one fails. Each property name string labels the messages from
            // its check.
            return base.Validate(ref errors, fileName)
                & config.Validate("", ref errors, "DataSource", Name.Text, fileName)
                & selectedArrayIndexExpr.Validate("", ref errors, "SelectedArrayIndex", Name.Text, fileName)
                & selectedGridIndexExpr.Validate("", ref errors, "SelectedGridIndex", Name.Text, fileName)
                & rowHeight.Validate("", ref errors, "RowHeight", Name.Text, fileName)
                & spaceBetweenCells.Validate("", ref errors, "SpaceBetweenCells", Name.Text, fileName)
                & backgroundBrush.Validate("", ref errors, "Background", Name.Text, fileName)
                & borderColorBrush.Validate("", ref errors, "BorderColor", Name.Text, fileName)
                & headerBackgroundBrush.Validate("", ref errors, "HeaderBackground", Name.Text, fileName)
                & headerForegroundBrush.Validate("", ref errors, "HeaderForeground", Name.Text, fileName)
                & lineStyleBrush.Validate("", ref errors, "LineStyle", Name.Text, fileName)
                & selectedLineStyleBrush.Validate("", ref errors, "SelectedLineStyle", Name.Text, fileName)
                & alternatedLineStyleBrush.Validate("", ref errors, "AlternatedLineStyle", Name.Text, fileName);
        }

        /// <summary>
        /// Check if screentag exist in the document
        /// </summary>
        /// <param name="screenTag">Screen tag</param>
        /// <returns></returns>
        protected override string ValidateScreenTags(string screenTag)
        {
            // Null means the text is not a screen tag at all. This differs from "", which means a
            // valid tag, and from a message string, which means an invalid one.
            if (!screenTag.TrimStart().StartsWith('#'.ToString()))
            {
                return null;
            }

            // The value stays empty when the base name is not a key in the document's screen tags.
            string value = "";
            string text = screenTag;
            if (text.StartsWith('#'.ToString()))
            {
                text = text.Remove(0, 1);
            }

            // These steps reduce the tag to its base name, for example "#Pump[2].Speed" becomes
            // "Pump[2]" and then "Pump".
            if (text.Contains('.'))
            {
                text = text.Substring(0, text.IndexOf('.'));
            }

            if (text.Contains('['.ToString()))
            {
                text = text.Substring(0, text.IndexOf('['));
            }

            if (ParentDocument != null && ParentDocument.ScreenTags.Dic.ContainsKey(text))
            {
                value = ParentDocument.ScreenTags.Dic[text];
            }

            string tagText = screenTag;
            // Trailing semicolons are removed before enumeration, so "#Pump;;" becomes "#Pump".
            while (tagText.EndsWith(";"))
            {
                tagText = tagText.Remove(tagText.Length - 1, 1);
            }

            using (ScreenTagEnumerator screenTagEnumerator = new ScreenTagEnumerator(tagText, value, false))
            {
                // Only the first tag the enumerator yields is checked, and only when a parent
                // document exists and that tag passes IsValid.
                if (ParentDocument != null && screenTagEnumerator.MoveNext() && screenTagEnumerator.Current.IsValid(ParentDocument.ScreenTags.Dic))
                {
                    KeyValuePair<EnumTagStringErrors, string> keyValuePair = screenTagEnumerator.Current.ErrorCode;
                    // The default error code counts as no error.
                    if (keyValuePair.Key == default(EnumTagStringErrors))
                    {
                        return "";
                    }

                    // An InvalidTag error gives "name - InvalidTag" only when the reported name is
                    // missing from the dictionary. Any other error code returns "".
                    if (keyValuePair.Key == EnumTagStringErrors.InvalidTag
                        && !ParentDocument.ScreenTags.Dic.ContainsKey(keyValuePair.Value))
                    {
                        return string.Format("{0} - {1}", keyValuePair.Value, keyValuePair.Key);
                    }

                    return "";
                }
            }

            // This is reached when there is no parent document, the enumerator yields nothing, or
            // IsValid is false. The tag text is joined with the localized error string.
            return screenTag + StringTable.tpErrorTagScrenTag;
        }

        /// <summary>
        /// This only sets the flag; ReloadDataSource does the reload later.
        /// </summary>
        private void MarkDirty()
        {
            IsDirty = true;
        }

        private void ReloadDataSource()
        {
            if (!IsDirty)
            {
                return;
            }

            // The flag is cleared before reloading. Because the empty catch swallows any exception
            // from ReloadRows, a failed reload is not retried until MarkDirty is called again.
            IsDirty = false;
            try
            {
                ReloadRows(config.DataSource);
            }
            catch
            {
            }
        }
    }
}
