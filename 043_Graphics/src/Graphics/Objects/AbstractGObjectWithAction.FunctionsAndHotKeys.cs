/*
 * Handles the action side of a graphic object: renaming and re-initialising the code of its mouse
 * handlers, adding and removing its hot key in a shared registry, and running a handler when that
 * hot key fires. Each handler is touched only when its backing logic field is set. Name resets
 * recurse into the children of groupings and user objects. Running a hot key needs an edit
 * permission and the object being enabled; outside unit tests the handler's logical unit is
 * subscribed to the engine before its first run.
 */
using ConfigSuite.Security;
using Graphics.Objects.Properties;
using System.Collections.Generic;

namespace Graphics.Objects
{
    /// <summary>
    /// Abstract class <see cref="AbstractGObjectWithAction"/>.
    /// </summary>
    public abstract partial class AbstractGObjectWithAction : AbstractGObject
    {
        #region Functions
        /// <inheritdoc/>
        public override void ResetFunctionNames()
        {
            // The base reset runs first, then each handler present here is renamed as the object
            // name, an underscore and the handler name, e.g. Name.Text "Button1" gives
            // "Button1_MouseDown".
            base.ResetFunctionNames();
            if (mouseDoubleClickLogic is not null)
            {
                MouseDoubleClick.ResetFunctionName($"{Name.Text}_{nameof(MouseDoubleClick)}");
            }
            if (mouseDownLogic is not null)
            {
                MouseDown.ResetFunctionName($"{Name.Text}_{nameof(MouseDown)}");
            }
            if (mouseUpLogic is not null)
            {
                MouseUp.ResetFunctionName($"{Name.Text}_{nameof(MouseUp)}");
            }
            if (mouseRightDownLogic is not null)
            {
                MouseRightDown.ResetFunctionName($"{Name.Text}_{nameof(MouseRightDown)}");
            }
            if (mouseRightUpLogic is not null)
            {
                MouseRightUp.ResetFunctionName($"{Name.Text}_{nameof(MouseRightUp)}");
            }
            if (mouseWhileLogic is not null)
            {
                MouseWhile.ResetFunctionName($"{Name.Text}_{nameof(MouseWhile)}");
            }
            // Groupings and user objects hold children whose handler names are based on their own
            // names, so each child is reset in turn.
            if (this is GGrouping)
            {
                foreach (var child in (this as GGrouping).Children)
                {
                    child.ResetFunctionNames();
                }
            }
            if (this is GUserObject)
            {
                foreach (var child in (this as GUserObject).Children)
                {
                    child.ResetFunctionNames();
                }
            }
        }

        /// <inheritdoc/>
        public override void InitializeFunctionCode()
        {
            // The base initialisation runs first, then each handler that has logic is
            // re-initialised.
            base.InitializeFunctionCode();
            if (mouseDoubleClickLogic is not null)
            {
                // Assigning Code to itself runs the Code setter again with its current value.
                MouseDoubleClick.Code = MouseDoubleClick.Code;
            }
            if (mouseDownLogic is not null)
            {
                MouseDown.Code = MouseDown.Code;
            }
            if (mouseUpLogic is not null)
            {
                MouseUp.Code = MouseUp.Code;
            }
            if (mouseRightDownLogic is not null)
            {
                MouseRightDown.Code = MouseRightDown.Code;
            }
            if (mouseRightUpLogic is not null)
            {
                MouseRightUp.Code = MouseRightUp.Code;
            }
            if (mouseWhileLogic is not null)
            {
                MouseWhile.Code = MouseWhile.Code;
            }
        }

        /// <summary>
        /// Adds this object to the list stored under its hot key, creating the list for the first
        /// object. Objects without a hot key or with an empty key string are left out, so two
        /// objects sharing a hot key end up in one list of two.
        /// </summary>
        public override void GetRegisteredHotKeys(Dictionary<GHotKeys, List<IGraphicObject>> registeredHotKeys)
        {
            if (HotKey is not null && !string.IsNullOrEmpty(HotKey.HKKey))
            {
                if (!registeredHotKeys.ContainsKey(HotKey))
                {
                    registeredHotKeys.Add(HotKey, new List<IGraphicObject>() { this });
                }
                else
                {
                    registeredHotKeys[HotKey].Add(this);
                }
            }
        }

        /// <summary>
        /// Undoes the registration for a hot key that is set and has a key string; nothing happens
        /// if the registry has no entry for it.
        /// </summary>
        public override void RemoveRegisteredHotKeys(Dictionary<GHotKeys, List<IGraphicObject>> registeredHotKeys)
        {
            if (HotKey is not null && !string.IsNullOrEmpty(HotKey.HKKey))
            {
                if (registeredHotKeys.ContainsKey(HotKey))
                {
                    // An entry with a single object is dropped as a whole rather than left as an
                    // empty list.
                    if (registeredHotKeys[HotKey].Count == 1)
                    {
                        registeredHotKeys.Remove(HotKey);
                    }
                    else if (registeredHotKeys[HotKey].Count > 1)
                    {
                        registeredHotKeys[HotKey].Remove(this);
                    }
                }
            }
        }

        /// <summary>
        /// Nothing runs unless the permission handler allows this object's action and the IsEnabled
        /// expression is true.
        /// </summary>
        public override void ExecuteHotKey(GHotKeys hotKey, HotKeyExecuteAction action)
        {
            if (Kernel.Security.PermissionHandler.CanEditDoAction(this) && IsEnabled.ExpressionBool)
            {
                switch (action)
                {
                    // Key down runs the MouseDown handler, if it exists and has a logical unit,
                    // passing the unit itself as the only argument.
                    case HotKeyExecuteAction.KeyDown:
                    {
                        if (MouseDown is not null && MouseDown.LogicalUnit is not null)
                        {
                            // In unit tests the unit runs directly without being subscribed to the
                            // engine.
                            if (ConfigSuite.ProjectSettings.ProjectSettingsHandler.IsUnitTest)
                            {
                                MouseDown.LogicalUnit.Execute(new object[] { MouseDown.LogicalUnit });
                            }
                            else
                            {
                                // A unit is subscribed once, with this object and its logic ID,
                                // and is only run after that.
                                if (!MouseDown.LogicalUnit.IsSubscribed)
                                {
                                    MouseDown.LogicalUnit.Subscribe(_engine, this, GetLogicID(MouseDown.LogicalUnit), true);
                                }
                                MouseDown.LogicalUnit.Execute(new object[] { MouseDown.LogicalUnit });
                            }
                        }
                        break;
                    }
                    // Any action other than KeyDown and KeyWhile lands here, whatever its place
                    // among the cases, and runs the MouseUp handler the same way.
                    default:
                    {
                        if (MouseUp is not null && MouseUp.LogicalUnit is not null)
                        {
                            if (ConfigSuite.ProjectSettings.ProjectSettingsHandler.IsUnitTest)
                            {
                                MouseUp.LogicalUnit.Execute(new object[] { MouseUp.LogicalUnit });
                            }
                            else
                            {
                                if (!MouseUp.LogicalUnit.IsSubscribed)
                                {
                                    MouseUp.LogicalUnit.Subscribe(_engine, this, GetLogicID(MouseUp.LogicalUnit), true);
                                }
                                MouseUp.LogicalUnit.Execute(new object[] { MouseUp.LogicalUnit });
                            }
                        }
                        break;
                    }
                    // The while-held action runs the MouseWhile handler, again subscribing it
                    // first when it is not yet subscribed.
                    case HotKeyExecuteAction.KeyWhile:
                    {
                        if (MouseWhile is not null && MouseWhile.LogicalUnit is not null)
                        {
                            if (ConfigSuite.ProjectSettings.ProjectSettingsHandler.IsUnitTest)
                            {
                                MouseWhile.LogicalUnit.Execute(new object[] { MouseWhile.LogicalUnit });
                            }
                            else
                            {
                                if (!MouseWhile.LogicalUnit.IsSubscribed)
                                {
                                    MouseWhile.LogicalUnit.Subscribe(_engine, this, GetLogicID(MouseWhile.LogicalUnit), true);
                                }
                                MouseWhile.LogicalUnit.Execute(new object[] { MouseWhile.LogicalUnit });
                            }
                        }
                        break;
                    }
                }
            }
        }
        #endregion
    }
}
