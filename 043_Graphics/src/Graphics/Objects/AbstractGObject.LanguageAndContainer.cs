/*
 * Keeps an object's tooltip expression in step with the language setting and links its tag-bearing
 * members to this object as their container. UpdateLanguageExpression builds or drops the
 * tooltip's language expression, and UpdateLanguageChanged pushes the translated tooltip text to
 * Component. LoadContainer and CleanContainer set and clear the Container back-reference on the
 * same seven members. CheckViability reports false while HTML is being saved, a project is
 * migrating, or the application is being validated.
 */
using ConfigSuite.Internationalization;
using ConfigSuite.Security;
using Editors;
using Kernel.Helpers;
using Kernel.Logic;
using Kernel.Messages;
using Kernel.Tag;
using System;
using System.ComponentModel;
using System.Threading;

namespace Graphics.Objects
{
    public abstract partial class AbstractGObject : AbstractPropertyContainer, IGraphicObject, ISelectable, ICloneable, IPropertyContainer, INotifyPropertyChanged, INotifyPropertyChanging, IHelpIndex, IDisposable, IReferencedObject, IObjectSecurity, IPropertyGridHelper, IRuntimeLoggerHelp, IPropertyGridActions, ICommomProperties, IPGUserObject
    {
        /// <summary>
        /// With language enabled, a language expression is built only when none exists and text is
        /// present, then its dictionary is refreshed. With language disabled, the expression is
        /// dropped only if its text holds neither "@" nor "#".
        /// </summary>
        public virtual void UpdateLanguageExpression()
        {
            if (LanguageHelper.IsLanguageEnabled)
            {
                if (tooltipExpression.LogicalExpr == null && !string.IsNullOrEmpty(tooltipExpression.Expression))
                {
                    tooltipExpression.UpdateLanguageExpression(tooltipExpression.Expression);
                }
                tooltipExpression.UpdateLanguageDictionary();
            }
            else if (tooltipExpression.LogicalExpr != null && !tooltipExpression.Expr.Contains("@") && !tooltipExpression.Expr.Contains("#"))
            {
                // The expression is removed from the base container before the tooltip forgets it.
                base.RemoveExpr(tooltipExpression.LogicalExpr);
                tooltipExpression.UpdateLanguageExpression(null);
            }
        }

        public virtual void UpdateLanguageChanged()
        {
            if (LanguageHelper.IsLanguageEnabled)
            {
                if (Component != null && tooltipExpression != null)
                {
                    // An empty expression leaves the current ToolTip unchanged.
                    if (!string.IsNullOrEmpty(tooltipExpression.Expression))
                    {
                        Component.ToolTip = LanguageHelper.GetLanguageValue(tooltipExpression.Expression);
                    }
                    return;
                }
            }
        }

        public virtual void LoadContainer()
        {
            // On the thread named "SaveHTMLThread" no links are set.
            if (Thread.CurrentThread.Name != "SaveHTMLThread")
            {
                size._HeightTag.Container = this;
                size._WidthTag.Container = this;
                location._LeftTag.Container = this;
                location._TopTag.Container = this;
                tooltipExpression.Container = this;
                isEnabled.Container = this;
                isVisible.Container = this;
            }
        }

        public virtual void CleanContainer()
        {
            // Unlike LoadContainer, clearing runs on any thread.
            size._HeightTag.Container = null;
            size._WidthTag.Container = null;
            location._LeftTag.Container = null;
            location._TopTag.Container = null;
            tooltipExpression.Container = null;
            isEnabled.Container = null;
            isVisible.Container = null;
        }

        protected virtual bool CheckViability()
        {
            try
            {
                if (Thread.CurrentThread.Name == "SaveHTMLThread" || ConfigSuite.Configuration.Version.MigratingProject)
                {
                    return false;
                }
                if (LogicalCompiler.ValidatingApplication && Thread.CurrentThread.Name == StringTable.ValidateApp_Caption)
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                // Any failure in these checks is logged with the document path and counted as not
                // viable.
                Logger.AddExceptionToDumpFile(new MessageData(ex.Message, ParentDocument.Path, ex));
                return false;
            }
            return true;
        }
    }
}
