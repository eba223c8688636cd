/*
 * Exposes an object's name, visibility and tooltip to the property grid, checks proposed names,
 * resolves tooltip text and pushes configured initial values onto the WPF component. Name checks
 * run through a word-character pattern, then a reserved-word list, then an optional accept
 * handler. The tooltip is resolved from the first tag in its expression. SetObjectInitValues
 * copies initial location, size, enabled and visibility values into both the property objects and
 * the component. Location and size values are skipped when a tag expression drives them, and the
 * grouping's size/location editing is switched off while they are written.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using ConfigSuite;
using ConfigSuite.AttributeHelper;
using ConfigSuite.Security;
using Editors;
using Graphics.Objects.Properties;
using Kernel;
using Kernel.Helpers;
using Kernel.Logic;
using Kernel.Security;
using Kernel.Tag;
using Memento;
using Point = System.Windows.Point;

namespace Graphics.Objects
{
    public abstract partial class AbstractGObject : AbstractPropertyContainer, IGraphicObject, 
        ISelectable, IHelpIndex, IDisposable, 
        IReferencedObject, IObjectSecurity, IPropertyGridHelper, IRuntimeLoggerHelp, IPropertyGridActions, ICommomProperties, IPGUserObject
    {
        [AttributeDisplayName("DisplayName_IsVisible")]
        [OrderCategory(83)]
        [AttributeTooltip("PropertyGrid_Config_IsVisible")]
        [AttributeCategory("Category_Configuration")]
        [AttributeDescription("Description_IsVisible")]
        public GBool IsVisible { get { return isVisible; } set { isVisible = value; } }

        [Order(0)]
        [AttributeDescription("Description_Name")]
        [OrderCategory(CategoryIndex.Info)]
        [AttributeCategory("Category_Info")] 
        [AttributeDisplayName("DisplayName_Name")]
        [AttributeTooltip("PropertyGrid_Object_Name")]
        public GValidatedPropEdit Name { get { return name; } set { name = value; } }

        [AttributeCategory("Category_Configuration")]
        [AttributeDescription("Description_Tooltip")]
        [OrderCategory(81)]
        [AttributeDisplayName("DisplayName_Tooltip")]
        [AttributeTooltip("PropertyGrid_Config_Tooltip")]
        public GExpr Tooltip { get { return tooltipExpression; } set { tooltipExpression = value; } }
        
        /// <summary>
        /// Reads the field directly, while ItemName goes through the Name property; both yield the
        /// name's text.
        /// </summary>
        [Browsable(false)]
        public string PGName { get { return name.Text; } }
        [Browsable(false)]
        public string ItemName { get { return Name.Text; } }
        /// <summary>
        /// Yields an empty string rather than null when the object has no parent document.
        /// </summary>
        [Browsable(false)]
        public string ParentName { get { return ParentDocument != null ? ParentDocument.Name : ""; } }

        [Browsable(false)]
        public bool Validated { get { return isValidated; } set { isValidated = value; } }

        /// <summary>
        /// Returns false for a null property, an empty value, a value with non-word characters or a
        /// reserved word. Example: "Tank 1" fails the pattern because of the space, while "Tank_1"
        /// passes. When no accept handler is set, a value that passes these checks is accepted.
        /// </summary>
        public bool validateGraphicObjectName(GValidatedPropEdit property)
        {
            if(property != null)
            if (string.IsNullOrEmpty(property.NewValue) == false)
            {
                Regex regex = new Regex(@"^\w+$");
                if (regex.IsMatch(property.NewValue))
                {
                    var helper = new ReservedWords();
                    if (helper.IsValid(property.NewValue, false))
                    {
                        if (acceptNameHandler == null)
                            return true;
                        if (acceptNameHandler(property, this))
                            return true;
                        // A rejection by the accept handler surfaces as an exception instead of
                        // false, so callers can tell it apart from a format failure.
                        throw new InvalidGraphicObjectNameException();
                    }
                }
            }

            return false;
        }

        [Browsable(false)]
        [HideProperty]
        public Visibility VisibilityValue { get { return isVisible.ExpressionBool ? Visibility.Visible : Visibility.Hidden; } }
        
        [Browsable(false)]
        public bool IsUserObjectChild { get { return isUserObjectChild;} set { isUserObjectChild = value; } }

        /// <summary>
        /// Counts as a user object only through its parent document; false without a parent.
        /// </summary>
        [Browsable(false)]
        public bool IsUserObject => ParentDocument != null ? ParentDocument.IsUserObject : false;

        public override void GetLogics(IList<ILogicalUnit> units)
        {
            base.GetLogics(units);
        }

        /// <summary>
        /// Without a logical expression, the raw expression text is the tooltip. Otherwise only the
        /// first tag found is read, and its value is turned into text with ToString. If the
        /// enumerator finds no tag, the raw text is returned.
        /// </summary>
        public string GetTooltipValue()
        {
            if (tooltipExpression.LogicalExpr == null)
                return tooltipExpression.Expression;

            TagEnumerator tagEnumerator = new GeneralTagEnumerator(tooltipExpression.Expression);
            if (tagEnumerator.MoveNext())
            {
                var eachTag = tagEnumerator.Current;
                // The main tag part selects the tag manager, which then looks the tag up by name;
                // the result is cast to AbstractTag.
                var res = TagManager.GetManagerFromTagName(eachTag.MainTag)
                    .GetTag(eachTag.TagName, false);
                return ((AbstractTag)res).Value.Value.ToString();
            }

            return tooltipExpression.Expression;
        }
        /// <summary>
        /// Does nothing here; subclasses may override it.
        /// </summary>
        public virtual void CloneValidationEvents(object target)
        {
        }
        /// <summary>
        /// Refreshes language-dependent text only when language support is on. It disables the
        /// component when the permission check refuses editing.
        /// </summary>
        public virtual void InitializeCacheFunctions()
        {
            if(LanguageHelper.IsLanguageEnabled)
                UpdateLanguageChanged();

            if(!PermissionHandler.CanEditDoAction(this))
                Component.IsEnabled=false;
        }
        public virtual void SetObjectInitValues()
        {
            if(grouping != null)
                grouping.CanChangeSizeLocation = false;

            #region localização
            // Only a left value that no tag expression drives is reset, so tag-bound positions
            // stay under tag control.
            if (location._LeftTag.LogicalExpr == null || location._LeftTag.LogicalExpr.HasTagExpression == false)
            {
                var v1 = location.Left.InitialValue;
                // se tiver udtc não atualiza a posição uma vez que os pontos cuidam disto
                if (v1.HasValue && !(this is AbstractGObjectWithPoints))
                {
                    // Changes under one unit are ignored: current 100 against initial 100.4 leaves
                    // the position alone, while 101 moves it.
                    if (HasSizeLocationDifference(location._Left, (double)v1))
                    {
                        location._Left = (double)v1;
                        // Setting the Canvas attached property is what actually moves the
                        // component; changing _Left alone would not.
                        Canvas.SetLeft(Component, location._Left);
                    }
                }
            }

            if (location._TopTag.LogicalExpr == null || location._TopTag.LogicalExpr.HasTagExpression == false)
            {
                var v2 = location.Top.InitialValue;
                if (v2.HasValue && !(this is AbstractGObjectWithPoints))
                {
                    if (HasSizeLocationDifference(location._Top, (double)v2))
                    {
                        location._Top = (double)v2;
                        Canvas.SetTop(Component, location._Top);
                    }
                }
            }
            #endregion

            #region dimensão
            // Unlike location, size applies to point-based objects too.
            if (size._HeightTag.LogicalExpr == null || size._HeightTag.LogicalExpr.HasTagExpression == false)
            {
                var v4 = size.Height.InitialValue;
                if(v4.HasValue)
                {
                    if (HasSizeLocationDifference(size._Height, (double)v4))
                    {
                        size._Height = (double)v4;
                        _component.Height = size._Height;
                    }
                }
            }

            if (size._WidthTag.LogicalExpr == null || size._WidthTag.LogicalExpr.HasTagExpression == false)
            {
                var v3 = size.Width.InitialValue;
                if (v3.HasValue)
                {
                    if (HasSizeLocationDifference(size._Width, (double)v3))
                    {
                        size._Width = (double)v3;
                        _component.Width = size._Width;
                    }
                }
            }
            #endregion

            // Restores size/location editing on the grouping once the initial values are written.
            if(grouping != null)
                grouping.CanChangeSizeLocation = true;

            if (isEnabled != null)
            {
                bool? v6 = isEnabled.InitialValue;
                if (v6.HasValue)
                {
                    // The expression is rewritten to a literal so later evaluation agrees with the
                    // initial value.
                    isEnabled.Expression = v6.Value ? "TRUE" : "FALSE";
                    _component.IsEnabled = v6.Value;
                }
            }

            if(isVisible != null)
            {
                bool? visible = isVisible.InitialValue;
                if (visible.HasValue)
                {
                    isVisible.Expression = visible.Value ? "TRUE" : "FALSE";
                    // Here false collapses the component, so it gives up its layout space.
                    _component.Visibility = visible.Value ? Visibility.Visible : Visibility.Collapsed;
                }
            }
        }
        /// <summary>
        /// True when the values differ by at least one unit; e.g. 10 and 10.5 give false, 10 and 11
        /// give true.
        /// </summary>
        protected bool HasSizeLocationDifference(double v1, double v2)
        {
            return Math.Abs(v1 - v2) >= 1;
        }
    }
}
