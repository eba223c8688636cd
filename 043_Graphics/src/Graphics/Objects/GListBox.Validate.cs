/*
 * Reports and checks the error state of a list box graphic object. HasError reads the cached error
 * flags of the base object and of each expression, colour, highlight, handler and item part.
 * Validate re-runs each part's check and adds any messages to the caller's shared error list. The
 * audit message is taken from the attached e-signature, if one is set.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Kernel;
using Kernel.Tag;
using Graphics.Objects.Properties;
using Graphics.Objects;
using System.Media;
using Kernel.Messages;
using System.Xml.Serialization;
using Graphics.Resources;
using System.Drawing;
using WPFHelpers;

namespace Graphics.Objects
{
    partial class GListBox : AbstractGObjectWithActionRotatable, ICloneable, IEventHandler, INumberOfDecimals
    {
        #region Validate

        /// <summary>
        /// This returns true at the first part that reports an error, so later parts are not read.
        /// The selection-changed handler is optional, and a null handler counts as no error.
        /// </summary>
        public override bool HasError
        {
            get
            {
                if (base.HasError)
                    return true;

                if (_selectionChanged != null && _selectionChanged.HasError)
                    return true;

                if (m_exprSelectedIndex.HasError ||
                    m_exprSelectedText.HasError )
                    return true;

                if (_foreground.HasError || _background.HasError)
                    return true;

                if (_highlightItem.HasError)
                    return true;

                foreach (GText item in _items)
                {
                    if (item.HasError)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Each part's result is combined with &amp;= and not with &amp;&amp;, so every check still
        /// runs and adds its messages after an earlier one fails. For example, if the base check
        /// fails and all items pass, the result is false, but the messages from the colour,
        /// expression and item checks are still in the list.
        /// </summary>
        public override bool Validate(ref List<MessageData> errors, string fileName = "", string filePath = "")
        {
            bool valid = base.Validate(ref errors, fileName, filePath);

            valid &= _foreground.Validate("", ref errors, "Foreground", Name.Text, fileName);
            valid &= _background.Validate("", ref errors, "Background", Name.Text, fileName);

            valid &= _highlightItem.Validate("", ref errors, "HighlightItem", Name.Text, fileName);

            // An unset handler counts as valid.
            valid &= _selectionChanged == null ? true : _selectionChanged.Validate(_selectionChanged.Code, ref errors, "Selection Changed", Name.Text, fileName);

            valid &= m_exprSelectedIndex.Validate(m_exprSelectedIndex.Expression, ref errors, "Selected Index", Name.Text, fileName);
            valid &= m_exprSelectedText.Validate(m_exprSelectedText.Expression, ref errors, "Selected Text", Name.Text, fileName);


            foreach (GText item in _items)
            {
                valid &= item.Validate("", ref errors, "Items", Name.Text, fileName);
            }
            return valid;
        }
        #endregion // Validate

        public override string GetAuditMessage()
        {
            // With no e-signature this gives an empty string.
            return _esign == null ? "" : _esign.GetMessage();
        }
    }
}
