/*
 * Gives a property container its change notification. The PropertyChanged and PropertyChanging
 * events swap their backing delegate fields with a compare-and-exchange loop. Helper methods raise
 * those events, either with a property name or with event args passed in. Register and unregister
 * methods first drop any subscriber bound to the same method, so the handler ends up subscribed
 * once. It also resolves the tag hidden inside an implicit-conversion call, and exposes undo/redo,
 * changed and disposed flags plus Dispose. Register calls do nothing while the logical compiler is
 * validating an application.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.ComponentModel;
using System.Threading;
using System.Xml.Linq;
using System.Xml.Serialization;
using ConfigSuite;
using Kernel;
using Kernel.Alarm;
using Kernel.Helpers;
using Kernel.Logic;
using Kernel.Tag;
using WPFHelpers;
using WPFHelpers.Collections;
using WPFHelpers.Controls;
using WPFHelpers.Guide;

namespace Editors
{
	/// <summary>
	/// Implements a base property container, it's dirty flags, property changed events etc, derive from this
	/// to gain these abilities.
	/// </summary>
	public partial class AbstractPropertyContainer : IPropertyContainer, INotifyPropertyChanged, INotifyPropertyChanging, IHelpIndex, IDisposable, IGuide
	{
		#region	PropertyChange Utilities

		/// <summary>
		/// Removes the '.op_Implicit()' from places where there is anonymous casting implemented.  These
		/// are turned into a type specific object which will throw a cast exception at runtime because
		/// the source type NumericSmoothSplitterVariable is not either the same as or derived from the target object
		/// System.Double.  Therefore, at load time we must fix these up to be their concrete representation, which
		/// in the case above would be NumericSmoothSplitterVariable.Value.
		/// </summary>
		/// <param name="a">string The name of the tag to be cleaned up.</param>
		/// <returns>string The name of the tag properly cleaned up.</returns>
		string FixUpAnonymousCast(string a)
		{
			// Only strings with this prefix are rewritten. Any other string is returned unchanged.
			if (a.StartsWith("Kernel.Tag.ScriptVar.op_Implicit"))
			{
				// The text between the first '(' and its closing ')' is handed to
				// GetUnderlyingTags, and the first tag found there replaces the whole string.
				int idx1 = a.IndexOf("(", 0);
				int idx2 = a.GetClosingCharIndex(idx1, '(', ')');
				// The length idx2 - idx1 - 1 leaves out both parentheses. For example, with '(' at
				// 32 and ')' at 40, the substring starts at 33 and is 7 characters long, covering
				// 33 through 39.
				a = this.GetUnderlyingTags(a.Substring(idx1 + 1, idx2 - idx1 - 1))[0];
			}
			return a;
		}

		/// <summary>
		/// The tags an expression refers to, in the order they appear.
		/// </summary>
		protected List<string> GetUnderlyingTags(string expression)
		{
			List<string> tags = new List<string>();
			// The using block disposes the enumerator even if enumeration throws. Tags are
			// collected in the order MoveNext yields them.
			using (var enumerator = new Kernel.Tag.GeneralTagEnumerator(expression, null))
			{
				while (enumerator.MoveNext())
					tags.Add(enumerator.Current.TagName);
			}
			return tags;
		}
		#endregion

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged
        {
            // Reads the current delegate, builds the combined delegate, and stores it only if the
            // field still holds what was read. If another thread changed the field in between, the
            // loop retries, so concurrent adds are not lost.
            add
            {
                PropertyChangedEventHandler vDelegate;
                PropertyChangedEventHandler vOrigValue;
                do
                {
                    vOrigValue = this.propertyChanged;
                    vDelegate = (PropertyChangedEventHandler)Delegate.Combine(vOrigValue, value);
                }
                while (
                    vOrigValue != Interlocked.CompareExchange<PropertyChangedEventHandler>(ref this.propertyChanged, vDelegate, vOrigValue));
            }
            // Same compare-and-exchange retry as add, using Delegate.Remove. Removing a handler
            // that is not subscribed leaves the list as it was.
            remove
            {
                PropertyChangedEventHandler vDelegate;
                PropertyChangedEventHandler vOrigValue;
                do
                {
                    vOrigValue = this.propertyChanged;
                    vDelegate = (PropertyChangedEventHandler)Delegate.Remove(vOrigValue, value);
                }
                while (
                    vOrigValue != Interlocked.CompareExchange<PropertyChangedEventHandler>(ref this.propertyChanged, vDelegate, vOrigValue));
            }
        }

        /// <summary>
        /// Raises PropertyChanged with fresh args for the given name. Nothing happens when there
        /// are no subscribers.
        /// </summary>
        public void SetChanged(string name)
        {
            if (this.propertyChanged != null)
            {
                this.propertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }

        /// <summary>
        /// Passes the caller's args object through unchanged instead of building new args, so
        /// subscribers receive that exact instance.
        /// </summary>
        protected void SetChildChanged(RENRIVANPropertyChangedEventArgs e)
        {
            if (this.propertyChanged != null)
            {
                this.propertyChanged(this, e);
            }
        }

        /// <summary>
        /// Virtual, so derived containers can change how registration works.
        /// </summary>
        public virtual void RegisterOnPropertyChanged(PropertyChangedEventHandler handler)
        {
            // while collection is being loaded or validated, we don't want to add a registration
            if (LogicalCompiler.ValidatingApplication)
                return;

            // Before subscribing, any existing subscriber with the same method is removed, so
            // calling this repeatedly leaves one subscription. Because matching is by method, a
            // handler bound to a different object with the same method is removed too.
            if (this.propertyChanged != null)
                this.UnregisterOnPropertyChanged(handler);
            this.PropertyChanged += handler;
        }

        public virtual void UnregisterOnPropertyChanged(PropertyChangedEventHandler handler)
        {
            if (this.propertyChanged != null)
            {

                // Works over a snapshot of the invocation list, so removing entries inside the
                // loop is fine. Every entry whose method equals the handler's is removed,
                // including duplicates.
                Delegate[] vInvokationList = this.propertyChanged.GetInvocationList();
                for (int i = 0; i < vInvokationList.Length; i++)
                {
                    Delegate d = vInvokationList[i];
                    if (d.Method == handler.Method)
                    {
                        this.PropertyChanged -= (PropertyChangedEventHandler)d;
                    }
                }
            }
        }

        #endregion

        #region INotifyPropertyChanging Members

        public event PropertyChangingEventHandler PropertyChanging
        {
            add
            {
                PropertyChangingEventHandler vDelegate;
                PropertyChangingEventHandler vOrigValue;
                do
                {
                    vOrigValue = this.propertyChanging;
                    vDelegate = (PropertyChangingEventHandler)Delegate.Combine(vOrigValue, value);
                }
                while (
                    vOrigValue != Interlocked.CompareExchange<PropertyChangingEventHandler>(ref this.propertyChanging, vDelegate, vOrigValue));
            }
            remove
            {
                PropertyChangingEventHandler vDelegate;
                PropertyChangingEventHandler vOrigValue;
                do
                {
                    vOrigValue = this.propertyChanging;
                    vDelegate = (PropertyChangingEventHandler)Delegate.Remove(vOrigValue, value);
                }
                while (
                    vOrigValue != Interlocked.CompareExchange<PropertyChangingEventHandler>(ref this.propertyChanging, vDelegate, vOrigValue));
            }
        }

        /// <summary>
        /// Raises PropertyChanging with fresh args for the name. It does nothing without
        /// subscribers.
        /// </summary>
        public void SetChanging(string name)
        {
            if (this.propertyChanging != null)
                this.propertyChanging(this, new PropertyChangingEventArgs(name));
        }

        /// <summary>
        /// Forwards the caller's args instance unchanged to PropertyChanging subscribers.
        /// </summary>
        protected void SetChildChanging(PHIPropertyChangingEventArgs e)
        {
            if (this.propertyChanging != null)
                this.propertyChanging(this, e);
        }

        /// <summary>
        /// Same rules as RegisterOnPropertyChanged, written inline. With no subscribers the handler
        /// is added directly. Otherwise every entry with the same method is removed first.
        /// </summary>
        public void RegisterOnPropertyChanging(PropertyChangingEventHandler handler)
        {
            // while collection is being loaded or validated, we don't want to add a registration
            if (LogicalCompiler.ValidatingApplication)
                return;

            Delegate[] vInvocationList;
            if (this.propertyChanging == null)
                this.PropertyChanging += handler;
            else
            {
                vInvocationList = this.propertyChanging.GetInvocationList();
                for (int i = 0; i < vInvocationList.Length; i++)
                {
                    Delegate d = vInvocationList[i];
                    if (d.Method == handler.Method)
                    {
                        this.PropertyChanging -= (PropertyChangingEventHandler)d;
                    }
                }

                this.PropertyChanging += handler;
            }
        }

        /// <summary>
        /// Removes every subscriber whose method equals the handler's, whatever object it is bound
        /// to. With no subscribers it does nothing.
        /// </summary>
        public void UnregisterOnPropertyChanging(PropertyChangingEventHandler handler)
        {
            Delegate[] vInvocationList;
            if (this.propertyChanging != null)
            {
                vInvocationList = this.propertyChanging.GetInvocationList();
                for (int i = 0; i < vInvocationList.Length; i++)
                {
                    Delegate d = vInvocationList[i];
                    if (d.Method == handler.Method)
                    {
                        this.PropertyChanging -= (PropertyChangingEventHandler)d;
                    }
                }
            }
        }

        /// <summary>
        /// Compares only method names, not the methods themselves. So a handler from a different
        /// type with the same method name counts as registered, unlike the method equality used by
        /// register and unregister.
        /// </summary>
        public bool IsPropertyChangingEventHandlerRegistered(PropertyChangingEventHandler prospectiveHandler)
        {
            if (this.propertyChanging != null)
            {
                Delegate[] vInvocationList = this.propertyChanging.GetInvocationList();
                for (int i = 0; i < vInvocationList.Length; i++)
                {
                    if (((PropertyChangingEventHandler)vInvocationList[i]).Method.Name == prospectiveHandler.Method.Name)
                        return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Same name-only check as IsPropertyChangingEventHandlerRegistered, applied to
        /// PropertyChanged subscribers.
        /// </summary>
        public bool IsPropertyChangedEventHandlerRegistered(PropertyChangedEventHandler prospectiveHandler)
        {
            Delegate[] vInvocationList;
            if (this.propertyChanged != null)
            {
                vInvocationList = this.propertyChanged.GetInvocationList();
                for (int i = 0; i < vInvocationList.Length; i++)
                {
                    if (((PropertyChangedEventHandler)vInvocationList[i]).Method.Name == prospectiveHandler.Method.Name)
                        return true;
                }
            }

            return false;
        }


        #endregion

		#region IPropertyContainer Members

		/// <summary>
		/// A plain flag stored in m_bInUndoRedo. Browsable(false) keeps it out of property grids,
		/// and virtual lets derived containers add behaviour.
		/// </summary>
		[Browsable(false)]
		public virtual bool InUndoRedo
		{
			get { return m_bInUndoRedo; }
			set { m_bInUndoRedo = value; }
		}

		/// <summary>
		/// Dirty flag stored in m_bChanged. Setting it raises no change event; callers that want
		/// notification must call SetChanged themselves.
		/// </summary>
		[Browsable(false)]
		[HideProperty]
		public virtual bool Changed
		{
			get { return m_bChanged; }
			set { m_bChanged = value; }
		}

		#endregion

		#region IDisposable Members

		/// <summary>
		/// Runs the disposing overload with true, then calls GC.SuppressFinalize so the runtime
		/// does not also run this object's finalizer.
		/// </summary>
		public virtual void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Read-only view of _disposed, hidden from property grids.
		/// </summary>
		[Browsable(false)]
		[HideProperty]
		public bool Disposed
		{
			get { return this._disposed; }
		}
		#endregion
	}
}
