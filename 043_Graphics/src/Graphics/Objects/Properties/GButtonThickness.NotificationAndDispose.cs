/*
 * Hooks a button-thickness property's four sides (left, right, top, bottom), each a validator plus
 * a tag, into change notification, and releases them again on dispose. SetNotificationChange picks
 * its subscriptions from two mode flags: the application-validation flag and the runtime flag. It
 * also consults the object's own subscription state. Each tag's accept-expression-value event is
 * either attached to or detached from the matching handler on the tag's container. Dispose goes
 * side by side, removing the same handlers before disposing and nulling each validator and tag,
 * then hands off to the base class.
 */
using Kernel;
using Kernel.Helpers;
using Kernel.Logic;
using System;
using System.ComponentModel;
using Graphics.Objects.Properties;
using Editors;

namespace Graphics.Objects.Properties
{
    public partial class GButtonThickness : AbstractPropertyContainer, INotifyPropertyChanged, INotifyPropertyChanging, ICloneable, IComparable, IGraphicProperty, ICommonProperty
    {
        #region Initialize

        /// <summary>
        /// Returns true on every path, so callers get no signal about which subscriptions were
        /// made. Worked cases: outside validation and runtime with IsSubscribed false, all eight
        /// objects get both changed and changing handlers and the four accept events are attached.
        /// At runtime, only the tags get the changed handler, and the accept events are detached.
        /// During validation with IsSubscribed false and runtime off, no changed or changing
        /// handlers are added, but the accept events are still attached.
        /// </summary>
        public bool SetNotificationChange()
        {
            // While the application is being validated, none of the changed handlers are
            // registered.
            if (!LogicalCompiler.ValidatingApplication)
            {
                // Validators get the changed handler only outside runtime; the tags below get it
                // in both modes.
                if (!ConfigSuite.RuntimeConfiguration.Program.IsRuntime)
                {
                    LeftValidator.RegisterOnPropertyChanged(OnTagPropertyChanged);
                    // RightValidator takes the right-hand slot among the validators, between
                    // LeftValidator and TopValidator, and receives the same handler as the other
                    // three.
                    RightValidator.RegisterOnPropertyChanged(OnTagPropertyChanged);
                    TopValidator.RegisterOnPropertyChanged(OnTagPropertyChanged);
                    BottomValidator.RegisterOnPropertyChanged(OnTagPropertyChanged);
                }

                // NotifyPropertyChanged
                _LeftTag.RegisterOnPropertyChanged(OnTagPropertyChanged);
                _RightTag.RegisterOnPropertyChanged(OnTagPropertyChanged);
                _TopTag.RegisterOnPropertyChanged(OnTagPropertyChanged);
                _BottomTag.RegisterOnPropertyChanged(OnTagPropertyChanged);
            }

            // Being at runtime is enough to take the detach branch even when IsSubscribed is
            // false, so changing handlers are never registered at runtime.
            if (this.IsSubscribed || ConfigSuite.RuntimeConfiguration.Program.IsRuntime)
            {
                // A tag with no container is skipped, since there is no container handler to
                // detach.
                if (_LeftTag.Container != null)
                {
                    // Any container that is not an AbstractGObject is cast directly to
                    // GViewElement, so a container of a third type makes this cast throw
                    // InvalidCastException; the same holds for every side below.
                    if (_LeftTag.Container is AbstractGObject)
                        _LeftTag.UnregisterOnAcceptExpressionValueEvent(((AbstractGObject)_LeftTag.Container).DisplayTags_AcceptExpressionValueEvent);
                    else
                        _LeftTag.UnregisterOnAcceptExpressionValueEvent(((GViewElement)_LeftTag.Container).DisplayTags_AcceptExpressionValueEvent);
                }

                if (_RightTag.Container != null)
                {
                    if (_RightTag.Container is AbstractGObject)
                        _RightTag.UnregisterOnAcceptExpressionValueEvent(((AbstractGObject)_RightTag.Container).DisplayTags_AcceptExpressionValueEvent);
                    else
                        _RightTag.UnregisterOnAcceptExpressionValueEvent(((GViewElement)_RightTag.Container).DisplayTags_AcceptExpressionValueEvent);
                }

                if (_TopTag.Container != null)
                {
                    if (_TopTag.Container is AbstractGObject)
                        _TopTag.UnregisterOnAcceptExpressionValueEvent(((AbstractGObject)_TopTag.Container).DisplayTags_AcceptExpressionValueEvent);
                    else
                        _TopTag.UnregisterOnAcceptExpressionValueEvent(((GViewElement)_TopTag.Container).DisplayTags_AcceptExpressionValueEvent);
                }

                if (_BottomTag.Container != null)
                {
                    if (_BottomTag.Container is AbstractGObject)
                        _BottomTag.UnregisterOnAcceptExpressionValueEvent(((AbstractGObject)_BottomTag.Container).DisplayTags_AcceptExpressionValueEvent);
                    else
                        _BottomTag.UnregisterOnAcceptExpressionValueEvent(((GViewElement)_BottomTag.Container).DisplayTags_AcceptExpressionValueEvent);
                }
            }
            else
            {
                // Changing notifications go to both the validators and the tags through
                // HandleSelfPropertyChanging, and only when the application is not being
                // validated.
                if (!LogicalCompiler.ValidatingApplication)
                {
                    // NotifyPropertyChanging
                    LeftValidator.RegisterOnPropertyChanging(HandleSelfPropertyChanging);
                    RightValidator.RegisterOnPropertyChanging(HandleSelfPropertyChanging);
                    TopValidator.RegisterOnPropertyChanging(HandleSelfPropertyChanging);
                    BottomValidator.RegisterOnPropertyChanging(HandleSelfPropertyChanging);

                    _LeftTag.RegisterOnPropertyChanging(HandleSelfPropertyChanging);
                    _RightTag.RegisterOnPropertyChanging(HandleSelfPropertyChanging);
                    _TopTag.RegisterOnPropertyChanging(HandleSelfPropertyChanging);
                    _BottomTag.RegisterOnPropertyChanging(HandleSelfPropertyChanging);
                }

                // Unlike the changing handlers, attaching the accept events here does not depend
                // on the validation flag, only on each tag having a container.
                if (_LeftTag.Container != null)
                {
                    if (_LeftTag.Container is AbstractGObject)
                        _LeftTag.RegisterOnAcceptExpressionValueEvent(((AbstractGObject)_LeftTag.Container).DisplayTags_AcceptExpressionValueEvent);
                    else
                        _LeftTag.RegisterOnAcceptExpressionValueEvent(((GViewElement)_LeftTag.Container).DisplayTags_AcceptExpressionValueEvent);
                }

                if (_RightTag.Container != null)
                {
                    if (_RightTag.Container is AbstractGObject)
                        _RightTag.RegisterOnAcceptExpressionValueEvent(((AbstractGObject)_RightTag.Container).DisplayTags_AcceptExpressionValueEvent);
                    else
                        _RightTag.RegisterOnAcceptExpressionValueEvent(((GViewElement)_RightTag.Container).DisplayTags_AcceptExpressionValueEvent);
                }

                if (_TopTag.Container != null)
                {
                    if (_TopTag.Container is AbstractGObject)
                        _TopTag.RegisterOnAcceptExpressionValueEvent(((AbstractGObject)_TopTag.Container).DisplayTags_AcceptExpressionValueEvent);
                    else
                        _TopTag.RegisterOnAcceptExpressionValueEvent(((GViewElement)_TopTag.Container).DisplayTags_AcceptExpressionValueEvent);
                }

                if (_BottomTag.Container != null)
                {
                    if (_BottomTag.Container is AbstractGObject)
                        _BottomTag.RegisterOnAcceptExpressionValueEvent(((AbstractGObject)_BottomTag.Container).DisplayTags_AcceptExpressionValueEvent);
                    else
                        _BottomTag.RegisterOnAcceptExpressionValueEvent(((GViewElement)_BottomTag.Container).DisplayTags_AcceptExpressionValueEvent);
                }
            }

            // The result is constant; any failure inside the registrations surfaces as an
            // exception instead.
            return true;
        }

        #endregion

        /// <summary>
        /// The disposed flag makes a second call return at once, so handlers are not removed twice
        /// and the base Dispose runs only once. Every step inside is null-guarded, so sides that
        /// are already null are skipped without error. Each side is released as a validator
        /// followed by its tag, from left through bottom.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposed)
                return;

            // Managed members are released only when disposing is true; the base Dispose is called
            // either way.
            if (disposing)
            {
                // Free other state (managed objects).

                if (LeftValidator != null)
                {
                    // Both handlers are removed whether or not SetNotificationChange registered
                    // them, so this cleanup does not depend on which mode was active.
                    LeftValidator.UnregisterOnPropertyChanged(OnTagPropertyChanged);
                    LeftValidator.UnregisterOnPropertyChanging(HandleSelfPropertyChanging);
                    LeftValidator.Dispose();
                    // Nulling the field is what lets the null check above skip this side if the
                    // object is reached again.
                    LeftValidator = null;
                }

                if (_LeftTag != null)
                {
                    // The accept event is detached against the same container handler used in
                    // SetNotificationChange, and with the same two-way type test.
                    if (_LeftTag.Container != null)
                    {
                        if (_LeftTag.Container is AbstractGObject)
                            _LeftTag.UnregisterOnAcceptExpressionValueEvent(((AbstractGObject)_LeftTag.Container).DisplayTags_AcceptExpressionValueEvent);
                        else
                            _LeftTag.UnregisterOnAcceptExpressionValueEvent(((GViewElement)_LeftTag.Container).DisplayTags_AcceptExpressionValueEvent);
                    }

                    _LeftTag.UnregisterOnPropertyChanged(OnTagPropertyChanged);
                    _LeftTag.UnregisterOnPropertyChanging(HandleSelfPropertyChanging);
                    // Handlers are removed before Dispose so that the tag no longer holds
                    // delegates pointing back at this instance.
                    _LeftTag.Dispose();
                    _LeftTag = null;
                }

                // RightValidator is released here as the right-side validator, just before _RightTag.
                if (RightValidator != null)
                {
                    RightValidator.UnregisterOnPropertyChanged(OnTagPropertyChanged);
                    RightValidator.UnregisterOnPropertyChanging(HandleSelfPropertyChanging);
                    RightValidator.Dispose();
                    RightValidator = null;
                }

                // Same sequence as the left tag: detach from the container, remove both handlers,
                // dispose, clear.
                if (_RightTag != null)
                {
                    if (_RightTag.Container != null)
                    {
                        if (_RightTag.Container is AbstractGObject)
                            _RightTag.UnregisterOnAcceptExpressionValueEvent(((AbstractGObject)_RightTag.Container).DisplayTags_AcceptExpressionValueEvent);
                        else
                            _RightTag.UnregisterOnAcceptExpressionValueEvent(((GViewElement)_RightTag.Container).DisplayTags_AcceptExpressionValueEvent);
                    }

                    _RightTag.UnregisterOnPropertyChanged(OnTagPropertyChanged);
                    _RightTag.UnregisterOnPropertyChanging(HandleSelfPropertyChanging);
                    _RightTag.Dispose();
                    _RightTag = null;
                }

                if (TopValidator != null)
                {
                    TopValidator.UnregisterOnPropertyChanged(OnTagPropertyChanged);
                    TopValidator.UnregisterOnPropertyChanging(HandleSelfPropertyChanging);
                    TopValidator.Dispose();
                    TopValidator = null;
                }

                // Top tag cleanup mirrors the other sides; a null container only skips the
                // accept-event step.
                if (_TopTag != null)
                {
                    if (_TopTag.Container != null)
                    {
                        if (_TopTag.Container is AbstractGObject)
                            _TopTag.UnregisterOnAcceptExpressionValueEvent(((AbstractGObject)_TopTag.Container).DisplayTags_AcceptExpressionValueEvent);
                        else
                            _TopTag.UnregisterOnAcceptExpressionValueEvent(((GViewElement)_TopTag.Container).DisplayTags_AcceptExpressionValueEvent);
                    }

                    _TopTag.UnregisterOnPropertyChanged(OnTagPropertyChanged);
                    _TopTag.UnregisterOnPropertyChanging(HandleSelfPropertyChanging);
                    _TopTag.Dispose();
                    _TopTag = null;
                }

                if (BottomValidator != null)
                {
                    BottomValidator.UnregisterOnPropertyChanged(OnTagPropertyChanged);
                    BottomValidator.UnregisterOnPropertyChanging(HandleSelfPropertyChanging);
                    BottomValidator.Dispose();
                    BottomValidator = null;
                }

                // The bottom tag is the last managed member released before the base class runs.
                if (_BottomTag != null)
                {
                    if (_BottomTag.Container != null)
                    {
                        if (_BottomTag.Container is AbstractGObject)
                            _BottomTag.UnregisterOnAcceptExpressionValueEvent(((AbstractGObject)_BottomTag.Container).DisplayTags_AcceptExpressionValueEvent);
                        else
                            _BottomTag.UnregisterOnAcceptExpressionValueEvent(((GViewElement)_BottomTag.Container).DisplayTags_AcceptExpressionValueEvent);
                    }

                    _BottomTag.UnregisterOnPropertyChanged(OnTagPropertyChanged);
                    _BottomTag.UnregisterOnPropertyChanging(HandleSelfPropertyChanging);
                    _BottomTag.Dispose();
                    _BottomTag = null;
                }
            }

            // The base class is disposed after all four sides, so its cleanup runs with these
            // fields already null.
            base.Dispose(disposing);

            // The flag is set only after the base call returns; if that call throws, the instance
            // stays marked as not disposed.
            disposed = true;
        }
    }
}
