/*
 * Turns change notifications from an object's sub-parts into the property names reported through
 * base.SetChanging, and checks text typed for size and location expressions before it is accepted.
 * ProcessPropertyChanging groups related field names into one reported name.
 * DisplayTags_AcceptExpressionValueEvent decides whether the text is a tag, a script or a number,
 * logs any error, and passes numbers to the matching Accept method for height, width, left or top.
 */
using Editors;
using Editors.Controls.Validation;
using Graphics.DockableWindows;
using Kernel.Exceptions;
using Kernel.Logic;
using Kernel.Messages;
using Kernel.Tag;
using System;
using System.ComponentModel;
using System.Globalization;

namespace Graphics.Objects
{
    public abstract partial class AbstractGObject : AbstractPropertyContainer, IGraphicObject
    {
        /// <summary>
        /// The sender is compared by reference with the permission and draggable holders first;
        /// only other senders are sorted by property name.
        /// </summary>
        protected virtual void ProcessPropertyChanging(object obj, System.ComponentModel.PropertyChangingEventArgs e)
        {
            // Nothing is reported while no component is attached.
            if (_component == null)
                return;

            if (obj == m_oCanEditDoActionPermissions)
            {
                // This branch does not return, so control also reaches the final call and the raw
                // property name is reported after OCanEditDoAction.
                base.SetChanging("OCanEditDoAction");
            }
            else if (obj == m_oCanEsignPermissions)
            {
                base.SetChanging("OCanEsign");
                return;
            }
            else if (obj == draggable)
            {
                base.SetChanging("Draggable");
                return;
            }
            else
            {
                // Top, Left, Width and Height all report "LocationSize", and the four hotkey
                // fields report "HotKey"; any other name falls through unchanged.
                switch (e.PropertyName)
                {
                    case "Top":
                    case "Left":
                    case "Width":
                    case "Height":
                        base.SetChanging("LocationSize");
                        return;
                    case "HKKey":
                    case "HasAltMod":
                    case "HasCtrlMod":
                    case "HasShiftMod":
                        base.SetChanging("HotKey");
                        return;
                }
            }

            base.SetChanging(e.PropertyName.ToString());
        }

        /// <summary>
        /// Returns true when the text is accepted; m_sError receives the message, or an empty
        /// string on success.
        /// </summary>
        public bool DisplayTags_AcceptExpressionValueEvent(GExpr property, string propertyName, string newValue, ref string m_sError, bool showMessageBox = true)
        {
            string sMacroTouse;
            string oId;
            bool bMultipleSelected;
            double _value;
            double dValue = 0.0;
            GraphicEditorReference oEditorRef;

            sMacroTouse = "";
            // During application validation the stored expression is checked instead of the newly
            // typed text.
            if (!LogicalCompiler.ValidatingApplication)
                sMacroTouse = newValue;
            else
                sMacroTouse = property.Expression;

            // If the new text is empty, or plain text replaces a valid '@' tag expression, the old
            // expression is kept in the matching _last field of Size or Location.
            if (sMacroTouse == "" || (!sMacroTouse.Contains('@') && property.Expression.Contains('@') && TagManager.IsValidTagName(property.Expression, true)))
            {
                if (property == Size._HeightTag || propertyName == "Height")
                    Size._lastHeight = property.Expression;
                else if (property == Size._WidthTag || propertyName == "Width")
                    Size._lastWidth = property.Expression;
                else if (property == Location._LeftTag || propertyName == "Left")
                    Location._lastLeft = property.Expression;
                else if (property == Location._TopTag || propertyName == "Top")
                    Location._lastTop = property.Expression;
            }

            oId = "";
            // The owner's name is used only to build the editor reference attached to logged
            // messages; it stays empty if there is no owner.
            if (property.Container != null && property.Container is AbstractGObject)
                oId = ((AbstractGObject)property.Container).Name.Text;
            else if (property.Container != null && property.Container is IGraphicObject)
                oId = ((IGraphicObject)property.Container).Name.Text;

            oEditorRef = new GraphicEditorReference(oId, 1, null);

            try
            {
                // Text that is a valid '@' tag skips this block and is accepted at the end.
                if (!sMacroTouse.Contains('@') || !TagsValidationRules.ValidateTag(sMacroTouse, true))
                {
                    // Commas become dots and the invariant culture is used, so "12,5" parses as
                    // 12.5.
                    if (!double.TryParse(sMacroTouse.Replace(",", "."), NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dValue))
                    {
                        m_sError = "";
                        if (sMacroTouse.Contains("#") || sMacroTouse.Contains("@"))
                        {
                            // Text starting with '#' is checked as a screen tag, and other text
                            // with '#' or '@' is checked as a script.
                            if (sMacroTouse.StartsWith("#"))
                                m_sError = ValidateScreenTags(sMacroTouse);
                            else if (!TagsValidationRules.ValScript(sMacroTouse, true, showMessageBox, true))
                                m_sError = string.Format(ConfigSuite.Internationalization.StringTable.TagException_Exception, newValue);
                        }
                        else
                        {
                            m_sError = string.Format(ConfigSuite.Internationalization.StringTable.Expression_or_double_error, propertyName);
                        }

                        // Errors are logged only outside application validation, and the result is
                        // true only when no message was set.
                        if (!string.IsNullOrEmpty(m_sError) && !LogicalCompiler.ValidatingApplication)
                            Kernel.Helpers.Logger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, new MessageData(m_sError, ParentDocument != null ? ParentDocument.Name : "", null, ParentDocument?.Path, oEditorRef));
                        return string.IsNullOrEmpty(m_sError);
                    }

                    // A parsed number goes to the Accept method of the matching property with its
                    // current value; other properties fall through to success.
                    _value = 0.0;
                    if (property == Size._HeightTag || propertyName == "Height")
                        return AcceptObjectHeight(Size.Height, ref _value, dValue, ref m_sError);
                    if (property == Size._WidthTag || propertyName == "Width")
                        return AcceptObjectWidth(Size.Width, ref _value, dValue, ref m_sError);
                    if (property == Location._LeftTag || propertyName == "Left")
                        return AcceptObjectLeft(Location.Left, ref _value, dValue, ref m_sError);
                    if (property == Location._TopTag || propertyName == "Top")
                        return AcceptObjectTop(Location.Top, ref _value, dValue, ref m_sError);
                }
            }
            catch (InvalidTagSyntaxException ex)
            {
                // On a syntax error the error is dropped only when several objects are selected
                // and their values for this property differ.
                bMultipleSelected = ((GView)((GraphicsDock)ParentDocument.Editor.Container.ActiveView).Content).HasMultipleObjectsSelected;
                if (!bMultipleSelected || property.IsCommonPropertyEqual)
                {
                    m_sError = ex.Message;
                    Kernel.Helpers.Logger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, new MessageData(m_sError, ParentDocument.FullNameDocument, ex, GetEditorReference()));
                    return false;
                }
            }

            // Reached for valid tags, properties not handled above, or dropped errors.
            m_sError = "";
            return true;
        }
    }
}
