/*
 * Checks screen-tag expressions and links a graphic object's size, position and name to their
 * acceptance validators. It also exposes a property-change event and a name-acceptance event, both
 * with lock-free add and remove. RegisterEvents and UnregisterEvents attach and detach the same
 * set of handlers. Both do nothing once the object is disposed or while the application is being
 * validated. Property-change handlers are registered with the base container and with the local
 * propertyChanged delegate, which SetChanged invokes.
 */
using System;
using System.Runtime.Serialization.Json;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Drawing;
using System.Drawing.Imaging;
using System.Collections.Generic;
using ConfigSuite;
using ConfigSuite.Internationalization;

using System.Windows.Controls;


namespace Graphics.Objects
{
    public abstract partial class AbstractGObject : Editors.AbstractPropertyContainer, IGraphicObject
    {
        #region Propriedades

        /// <summary>
        /// Hidden from the property editor and the browser. Reading or writing ReScaling reads or
        /// writes the isInitialized field.
        /// </summary>
        [Editors.HidePropertyAttribute]
        [BrowsableAttribute(false)]
        public bool ReScaling
        {
            get
            {
                return isInitialized;
            }
            set
            {
                isInitialized = value;
            }
        }

        #endregion

        #region Tags

        /// <summary>
        /// Returns one of three results. It returns null when the text, after leading whitespace,
        /// does not start with '#'. It returns an empty string when the tag parses and is valid.
        /// Otherwise it returns an error message.
        /// </summary>
        protected virtual string ValidateScreenTags(string screenTag)
        {
            string valor;

            string tag = screenTag;

            if (!tag.TrimStart().StartsWith("#"))
            {
                return null;
            }

            valor = "";

            // The next three steps reduce the text to its base tag name. For example, "#Pump[3].X"
            // loses '#', is cut at the first '.' to "Pump[3]", then cut at the first '[' to
            // "Pump".
            if (tag.StartsWith("#"))
            {
                tag = tag.Remove(0, 1);
            }

            if (tag.Contains("."))
            {
                tag = tag.Substring(0, tag.IndexOf('.'));
            }

            if (tag.Contains("["))
            {
                tag = tag.Substring(0, tag.IndexOf('['));

            }

            // valor stays empty when there is no parent document or the base name is not in its
            // dictionary, and the enumerator is still built with it.
            if (ParentDocument != null)
            {
                if (ParentDocument.ScreenTags.Dic.ContainsKey(tag))
                {
                    valor = ParentDocument.ScreenTags.Dic[tag];
                }
            }

            string expression = screenTag;

            // Trailing semicolons are stripped only for parsing, so "#A;;" is parsed as "#A".
            // Error messages still quote the unchanged screenTag.
            while (expression.EndsWith(";"))
            {
                expression = expression.Remove(expression.Length - 1, 1);
            }

            string result;

            // Only the first element the enumerator yields is checked.
            Kernel.Tag.ScreenTagEnumerator varEnum = new Kernel.Tag.ScreenTagEnumerator(expression, valor, false);
            try
            {
                // An expression that yields no element at all is reported with the generic tag
                // error.
                if (!varEnum.MoveNext())
                    return screenTag + StringTable.tpErrorTagScrenTag;

                result = "";
                // Without a ParentDocument the tag cannot be checked and is reported as invalid.
                if (ParentDocument == null || !varEnum.Current.IsValid(ParentDocument.ScreenTags.Dic))
                    result = screenTag + StringTable.tpErrorTagScrenTag;
                else if (varEnum.Current.ErrorCode.Key != Kernel.Tag.EnumTagStringErrors.NoError)
                    result = varEnum.Current.ErrorCode.Value + " - " + varEnum.Current.ErrorCode.Key;
            }
            finally
            {
                // Runs on the early return above as well, so the enumerator is disposed on every
                // path.
                varEnum.Dispose();
            }

            return result;
        }

        #endregion

        #region Events

        /// <summary>
        /// Must be paired with UnregisterEvents on the same object, since each call adds the
        /// handlers again.
        /// </summary>
        public virtual void RegisterEvents()
        {
            if (!disposed)
            {
                if (!Kernel.Logic.LogicalCompiler.ValidatingApplication)
                {
                    // Width, height, top and left each pass proposed values through their own
                    // Accept method before taking them.
                    size.Width.RegisterOnAcceptValueDouble(AcceptObjectWidth);
                    size.Height.RegisterOnAcceptValueDouble(AcceptObjectHeight);

                    location.Top.RegisterOnAcceptValueDouble(AcceptObjectTop);
                    location.Left.RegisterOnAcceptValueDouble(AcceptObjectLeft);

                    Name.RegisterOnAcceptValue(validateGraphicObjectName);
                }
            }
        }

        /// <summary>
        /// Detaches exactly the method groups RegisterEvents attached; removal matches them by
        /// method and target.
        /// </summary>
        public virtual void UnregisterEvents()
        {
            if (!disposed)
            {
                if (!Kernel.Logic.LogicalCompiler.ValidatingApplication)
                {
                    size.Width.UnregisterOnAcceptValueDouble(AcceptObjectWidth);
                    size.Height.UnregisterOnAcceptValueDouble(AcceptObjectHeight);

                    location.Top.UnregisterOnAcceptValueDouble(AcceptObjectTop);
                    location.Left.UnregisterOnAcceptValueDouble(AcceptObjectLeft);

                    Name.UnregisterOnAcceptValue(validateGraphicObjectName);
                }
            }
        }

        #region IPropertyContainer Members

        public event PropertyChangedEventHandler PropertyChanged
        {
            // Lock-free add: combine with the value read, then swap it in only if the field still
            // holds that value. If another thread changed it in between, retry with the newer
            // delegate.
            add
            {
                PropertyChangedEventHandler handler = propertyChanged;
                PropertyChangedEventHandler oldhandler;
                do
                {
                    oldhandler = handler;
                    var newhandler = (PropertyChangedEventHandler)Delegate.Combine(oldhandler, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref propertyChanged, newhandler, oldhandler);
                }
                while (handler != oldhandler);
            }
            remove
            {
                // Same retry loop as add, using Delegate.Remove; removing a handler that is not
                // present leaves the delegate unchanged.
                PropertyChangedEventHandler handler = propertyChanged;
                PropertyChangedEventHandler oldhandler;
                do
                {
                    oldhandler = handler;
                    var newhandler = (PropertyChangedEventHandler)Delegate.Remove(oldhandler, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref propertyChanged, newhandler, oldhandler);
                }
                while (handler != oldhandler);
            }
        }

        /// <summary>
        /// Sends this object as sender and the given property name to every local handler; with no
        /// handlers nothing happens.
        /// </summary>
        protected void SetChanged(string name)
        {
            if (propertyChanged != null)
            {
                propertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }

        /// <summary>
        /// Any handler with the same method and target as this one is removed first, so registering twice does
        /// not fire it twice.
        /// </summary>
        public void RegisterOnPropertyChanged(PropertyChangedEventHandler handler)
        {
            if (!Kernel.Logic.LogicalCompiler.ValidatingApplication)
            {
                // The old registration is dropped before adding, so repeated registration leaves a
                // single copy.
                if (propertyChanged != null)
                {
                    UnregisterOnPropertyChanged(handler);
                }
                // The handler is registered twice: once in the base container and once in the
                // local event raised by SetChanged.
                base.RegisterOnPropertyChanged(handler);
                PropertyChanged += handler;
            }
        }

        public void UnregisterOnPropertyChanged(PropertyChangedEventHandler handler)
        {
            // The base registration is removed even while the application is being validated,
            // unlike registration, which is skipped then.
            base.UnregisterOnPropertyChanged(handler);
            if (propertyChanged != null)
            {
                // The invocation list is a snapshot, so removing entries inside the loop does not
                // disturb the iteration.
                Delegate[] delegates = propertyChanged.GetInvocationList();
                for (int i = 0; i < delegates.Length; i++)
                {
                    Delegate delegado = delegates[i];
                    // Matching is by method and target, so handlers of the same method on other
                    // instances are kept.
                    if (delegado.Method == handler.Method && delegado.Target == handler.Target)
                        PropertyChanged -= (PropertyChangedEventHandler)delegado;
                }
            }
        }

        #endregion

        #region Validadores
        public event AcceptGraphicObjectNameHandler AcceptGraphicObjectNameEvent
        {
            // Same compare-and-swap retry pattern as PropertyChanged, applied to
            // acceptNameHandler.
            add
            {
                AcceptGraphicObjectNameHandler handler = acceptNameHandler;
                AcceptGraphicObjectNameHandler oldhandler;
                do
                {
                    oldhandler = handler;
                    var newhandler = (AcceptGraphicObjectNameHandler)Delegate.Combine(oldhandler, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref acceptNameHandler, newhandler, oldhandler);
                }
                while (handler != oldhandler);
            }
            remove
            {
                AcceptGraphicObjectNameHandler handler = acceptNameHandler;
                AcceptGraphicObjectNameHandler oldhandler;
                do
                {
                    oldhandler = handler;
                    var newhandler = (AcceptGraphicObjectNameHandler)Delegate.Remove(oldhandler, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref acceptNameHandler, newhandler, oldhandler);
                }
                while (handler != oldhandler);
            }
        }

        #endregion

        #endregion
    }
}
