/*
 * Prepares the combo box for serialization and keeps its item headers in step with the language
 * dictionary. Before serializing, an initialized box rebuilds its items, clears its initialized
 * flag, then hands selectionChanged to CheckSave by reference. On a language update, item headers
 * are added to the dictionary when languages are enabled and input is disabled, or lose their
 * logical expressions when languages are disabled. Headers containing '@' or '#' are skipped in
 * both cases, and then the base update runs.
 */
using System;
using System.Drawing;
using System.Drawing.Design;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows.Controls;
using System.Windows.Media;
using ConfigSuite;
using ConfigSuite.AttributeHelper;
using Graphics.Objects.Properties;
using Kernel;
using Kernel.Helpers;
using Kernel.Logic;
using Kernel.Tag;
using Color = System.Windows.Media.Color;
using Control = System.Windows.Controls.Control;

namespace Graphics.Objects
{
    public partial class GComboBox : AbstractGObjectWithActionRotatable, IEventHandler, ICloneable, INumberOfDecimals
    {
        #region METHODS

        [OnSerializing]
        private void HandleSerializing(StreamingContext context)
        {
            // Because the flag is cleared after rebuilding, a second serialization skips the
            // rebuild until the flag is set again.
            if (isInitialized)
            {
                RebuildComboItems();
                isInitialized = false;
            }

            CheckSave(ref selectionChanged);
        }

        public override void UpdateLanguageExpression()
        {
            if (LanguageHelper.IsLanguageEnabled)
            {
                if (!inputEnabled.ExpressionBool)
                {
                    foreach (GItem item in itemsList.Items)
                    {
                        if (!LanguageHelper.IsLanguageEnabled || string.IsNullOrEmpty(item.Header.Expression))
                        {
                            continue;
                        }

                        // Only plain header text reaches the language dictionary.
                        if (item.Header.Expression.Contains('@') || item.Header.Expression.Contains('#'))
                        {
                            continue;
                        }

                        LanguageHelper.UpdateLanguageDictionary(item.Header.Expression);
                    }
                }
            }
            else
            {
                foreach (GItem item in itemsList.Items)
                {
                    if (item.Header.LogicalExpr == null)
                    {
                        continue;
                    }

                    if (item.Header.Expr.Contains('@') || item.Header.Expr.Contains('#'))
                    {
                        continue;
                    }

                    // The logical expression is removed before the header's language expression is
                    // reset with null.
                    RemoveExpr(item.Header.LogicalExpr);
                    item.Header.UpdateLanguageExpression(null);
                }
            }

            base.UpdateLanguageExpression();
        }

        #endregion
    }
}
