/*
 * Attaches a graphic object to an engine and applies its edit/do-action permission for the current
 * profile. Subscribe registers or unregisters the compiled object's screen-tag callbacks, marks
 * size and location as loading, runs the base subscription and component data load, and then
 * clears the loading flags. UpdateEditDoActionComponents resolves a yes/no permission and queues
 * ApplyEditDoActionRestriction on the object's dispatcher so the flag changes on that thread.
 */
namespace Graphics.Objects;

using ConfigSuite;
using ConfigSuite.Security;
using Editors;
using Graphics.Helpers;
using Kernel;
using Kernel.Engine;
using Kernel.Helpers;
using Kernel.Logic;
using Kernel.Security;
using Kernel.Tag;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Windows;

/// <summary>
/// AbstractGObject is class of base type of all Gui Object. BaseViewModel of all types of gui object
/// </summary>
abstract public partial class AbstractGObject : AbstractPropertyContainer, IGraphicObject, ISelectable, ICloneable, IHelpIndex, IReferencedObject, IObjectSecurity, IPropertyGridHelper, IRuntimeLoggerHelp
{
    /// <summary>
    /// Subscribe object to engine
    /// </summary>
    public override void Subscribe(IEngine e, bool activate)
    {
        _engine = e;
        if (activate)
        {
            if (ConfigSuite.RuntimeConfiguration.Program.IsRuntime)
            {
                // At runtime, size is marked loading if either the height or the width tag has a
                // tag expression. Height is checked first.
                if ((size._HeightTag.LogicalExpr != null && size._HeightTag.LogicalExpr.HasTagExpression))
                {
                    size.IsLoading = true;
                }
                else if ((size._WidthTag.LogicalExpr != null && size._WidthTag.LogicalExpr.HasTagExpression))
                {
                    size.IsLoading = true;
                }
            }
            location.IsLoading = true;

            if (CompiledObject != null)
            {
                CompiledObject.RegisterOnScreenTagChanged(CompiledObject_ScreenTagChangedDelegate);
                CompiledObject.RegisterOnScreenTagChanging(CompiledObject_ScreenTagChangingDelegate);
            }
        }
        else
        {
            if (CompiledObject != null)
            {
                CompiledObject.UnregisterOnScreenTagChanged(CompiledObject_ScreenTagChangedDelegate);
                CompiledObject.UnregisterOnScreenTagChanging(CompiledObject_ScreenTagChangingDelegate);
            }
        }

        // The base subscription runs after the callbacks are registered. Component data loads only
        // on activation.
        base.Subscribe(e, activate);
        if (activate)
            LoadComponentData();

        if ((tooltipExpression is not null))
            tooltipExpression.SubscribeQualities(e, activate);
        // The loading flags are cleared on both activation and deactivation, after the base
        // subscription and data load have finished.
        if ((size is not null))
            size.IsLoading = false;
        if ((location is not null))
            location.IsLoading = false;
    }

    /// <summary>
    /// Empty hook that subclasses can override. When a compiled object exists, Subscribe registers
    /// it with that object.
    /// </summary>
    virtual public void CompiledObject_ScreenTagChangedDelegate(string screenTagName)
    {

    }

    virtual public void CompiledObject_ScreenTagChangingDelegate(string screenTagName)
    {

    }

    virtual public void UpdateEditDoActionComponents()
    {
        bool isAuthorized = true;
        // When IsEnabled is the literal "false" in any letter case, the method returns and the
        // current restriction stays as it is.
        if ( IsEnabled.Expression.ToUpper() == "FALSE" )
            return;

        List<PermissionConfig> permissions = PermissionHandler.getCanEditDoActionPermissions(this);
        // The object's own permission list replaces the handler's list only when both have the
        // same number of entries.
        if (CanEditDoAction != null && CanEditDoAction.PermissionSource != null && CanEditDoAction.PermissionSource.Count == permissions.Count)
        {
            permissions = CanEditDoAction.PermissionSource;
        }

        // The first entry whose profile name matches the current profile, ignoring case and
        // surrounding spaces, decides the result. If no entry matches, access stays authorized.
        foreach (PermissionConfig p in permissions)
        {
            if (p.ProfileName.ToUpper().Trim().Equals(SecurityHandler.CurrentProfile.Name.ToUpper().Trim()))
            {
                isAuthorized = p.IsPermissionTrue;
                break;
            }
        }

        ((System.Windows.Threading.Dispatcher)DispatcherObject).BeginInvoke(() => ApplyEditDoActionRestriction(isAuthorized));
    }

    /// <summary>
    /// Both branches leave IsEditActionRestricted equal to !isAuthorized; for example, false gives
    /// true. The property is then invalidated so dependents re-read it.
    /// </summary>
    [DebuggerHidden]
    [DebuggerStepThrough]
    private void ApplyEditDoActionRestriction(bool isAuthorized)
    {
        if(isAuthorized)
        {
            CanEditDoAction.IsEditActionRestricted = !isAuthorized;
        }
        else
        {
            CanEditDoAction.IsEditActionRestricted = true;
        }
        CanEditDoAction.InvalidateProperty(nameof(CanEditDoAction.IsEditActionRestricted));
    }
}
