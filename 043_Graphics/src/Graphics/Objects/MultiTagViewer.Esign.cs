/*
 * Releases a multi-tag viewer and answers its electronic-signature queries, both through the
 * optional esignConfig object. HasEsign and GetAuditMessage hand off to esignConfig when it exists
 * and fall back to false or an empty string when it does not. Dispose walks the viewer's owned
 * property objects in a fixed order: the decimals setting, seven brushes, then the signature
 * config. For each one it detaches this viewer's change handlers, disposes it and clears the
 * field, then finishes with the Dispose(true) overload and finalizer suppression inside a single
 * try block.
 */
using System;
using ConfigSuite.RuntimeConfiguration;
using Graphics.Objects.Properties;
using Kernel.Helpers;
using Kernel.Messages;

namespace Graphics.Objects;

public partial class MultiTagViewer : AbstractObjectWithItems, ICloneable, Kernel.Tag.IEventHandler, INumberOfDecimals
{
    /// <summary>
    /// A viewer with no signature configuration counts as not requiring a signature, so callers
    /// need no null check of their own.
    /// </summary>
    public bool HasEsign()
    {
        if (esignConfig != null)
            return esignConfig.HasEsign;
        return false;
    }

    /// <summary>
    /// An empty string, not null, is returned when no signature configuration exists, so callers
    /// can use the result directly as text.
    /// </summary>
    public override string GetAuditMessage()
    {
        if (esignConfig != null)
            return esignConfig.GetMessage();
        return "";
    }

    /// <summary>
    /// Each member is checked for null and set to null once released, so a second call skips
    /// everything already cleared and reaches the Dispose(true) overload again.
    /// </summary>
    public override void Dispose()
    {
        try
        {
            // The decimals setting has no Expression, so it needs only handler removal, disposal
            // and clearing.
            if (numberOfDecimals != null)
            {
                // Both the changed and changing handlers are removed before disposal, so this
                // viewer gets no more property callbacks from that object.
                numberOfDecimals.UnregisterOnPropertyChanged(ProcessPropertyChanged);
                numberOfDecimals.UnregisterOnPropertyChanging(ProcessPropertyChanging);
                numberOfDecimals.Dispose();
                numberOfDecimals = null;
            }
            // Every brush below follows the same four-step pattern: detach handlers, release its
            // Expression, dispose the brush, clear the field.
            if (backgroundBrush != null)
            {
                backgroundBrush.UnregisterOnPropertyChanged(ProcessPropertyChanged);
                backgroundBrush.UnregisterOnPropertyChanging(ProcessPropertyChanging);
                // The brush's Expression carries its own handler registrations to this viewer, so
                // it is detached and disposed separately, before the brush that holds it.
                if (backgroundBrush.Expression != null)
                {
                    backgroundBrush.Expression.UnregisterOnPropertyChanged(ProcessPropertyChanged);
                    backgroundBrush.Expression.UnregisterOnPropertyChanging(ProcessPropertyChanging);
                    backgroundBrush.Expression.Dispose();
                    // Clearing the Expression on the brush means nothing reached through the brush
                    // still points at a disposed expression.
                    backgroundBrush.Expression = null;
                }
                backgroundBrush.Dispose();
                backgroundBrush = null;
            }
            if (borderColorBrush != null)
            {
                borderColorBrush.UnregisterOnPropertyChanged(ProcessPropertyChanged);
                borderColorBrush.UnregisterOnPropertyChanging(ProcessPropertyChanging);
                if (borderColorBrush.Expression != null)
                {
                    borderColorBrush.Expression.UnregisterOnPropertyChanged(ProcessPropertyChanged);
                    borderColorBrush.Expression.UnregisterOnPropertyChanging(ProcessPropertyChanging);
                    borderColorBrush.Expression.Dispose();
                    borderColorBrush.Expression = null;
                }
                borderColorBrush.Dispose();
                borderColorBrush = null;
            }
            if (headerBackgroundBrush != null)
            {
                headerBackgroundBrush.UnregisterOnPropertyChanged(ProcessPropertyChanged);
                headerBackgroundBrush.UnregisterOnPropertyChanging(ProcessPropertyChanging);
                if (headerBackgroundBrush.Expression != null)
                {
                    headerBackgroundBrush.Expression.UnregisterOnPropertyChanged(ProcessPropertyChanged);
                    headerBackgroundBrush.Expression.UnregisterOnPropertyChanging(ProcessPropertyChanging);
                    headerBackgroundBrush.Expression.Dispose();
                    headerBackgroundBrush.Expression = null;
                }
                headerBackgroundBrush.Dispose();
                headerBackgroundBrush = null;
            }
            if (headerForegroundBrush != null)
            {
                headerForegroundBrush.UnregisterOnPropertyChanged(ProcessPropertyChanged);
                headerForegroundBrush.UnregisterOnPropertyChanging(ProcessPropertyChanging);
                if (headerForegroundBrush.Expression != null)
                {
                    headerForegroundBrush.Expression.UnregisterOnPropertyChanged(ProcessPropertyChanged);
                    headerForegroundBrush.Expression.UnregisterOnPropertyChanging(ProcessPropertyChanging);
                    headerForegroundBrush.Expression.Dispose();
                    headerForegroundBrush.Expression = null;
                }
                headerForegroundBrush.Dispose();
                headerForegroundBrush = null;
            }
            if (lineStyleBrush != null)
            {
                lineStyleBrush.UnregisterOnPropertyChanged(ProcessPropertyChanged);
                lineStyleBrush.UnregisterOnPropertyChanging(ProcessPropertyChanging);
                if (lineStyleBrush.Expression != null)
                {
                    lineStyleBrush.Expression.UnregisterOnPropertyChanged(ProcessPropertyChanged);
                    lineStyleBrush.Expression.UnregisterOnPropertyChanging(ProcessPropertyChanging);
                    lineStyleBrush.Expression.Dispose();
                    lineStyleBrush.Expression = null;
                }
                lineStyleBrush.Dispose();
                lineStyleBrush = null;
            }
            if (selectedLineStyleBrush != null)
            {
                selectedLineStyleBrush.UnregisterOnPropertyChanged(ProcessPropertyChanged);
                selectedLineStyleBrush.UnregisterOnPropertyChanging(ProcessPropertyChanging);
                if (selectedLineStyleBrush.Expression != null)
                {
                    selectedLineStyleBrush.Expression.UnregisterOnPropertyChanged(ProcessPropertyChanged);
                    selectedLineStyleBrush.Expression.UnregisterOnPropertyChanging(ProcessPropertyChanging);
                    selectedLineStyleBrush.Expression.Dispose();
                    selectedLineStyleBrush.Expression = null;
                }
                selectedLineStyleBrush.Dispose();
                selectedLineStyleBrush = null;
            }
            if (alternatedLineStyleBrush != null)
            {
                alternatedLineStyleBrush.UnregisterOnPropertyChanged(ProcessPropertyChanged);
                alternatedLineStyleBrush.UnregisterOnPropertyChanging(ProcessPropertyChanging);
                if (alternatedLineStyleBrush.Expression != null)
                {
                    alternatedLineStyleBrush.Expression.UnregisterOnPropertyChanged(ProcessPropertyChanged);
                    alternatedLineStyleBrush.Expression.UnregisterOnPropertyChanging(ProcessPropertyChanging);
                    alternatedLineStyleBrush.Expression.Dispose();
                    alternatedLineStyleBrush.Expression = null;
                }
                alternatedLineStyleBrush.Dispose();
                alternatedLineStyleBrush = null;
            }
            // Once this field is null, HasEsign returns false and GetAuditMessage returns an empty
            // string.
            if (esignConfig != null)
            {
                esignConfig.UnregisterOnPropertyChanged(ProcessPropertyChanged);
                esignConfig.UnregisterOnPropertyChanging(ProcessPropertyChanging);
                esignConfig.Dispose();
                esignConfig = null;
            }
            // This runs only after all members above are released, so the Dispose(true) overload
            // sees fields that are already null.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        catch (Exception ex)
        {
            // If any step throws, the remaining members and the Dispose(true) call are not
            // reached. The exception is written to the runtime log only when Program.IsRuntime is
            // true; otherwise nothing is reported.
            if (Program.IsRuntime)
                RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, RuntimeSource.System, ex);
        }
    }
}
