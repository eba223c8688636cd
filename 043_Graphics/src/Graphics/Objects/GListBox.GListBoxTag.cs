#region

using System;
using System.Linq;
using System.Windows;
using Editors;
using Graphics.Objects.Properties;
using Kernel;
using System.CodeDom.Compiler;
using DynamicExpresso;
using Kernel.Tag;
using Newtonsoft.Json;
using System.Windows.Controls;

#endregion

namespace Graphics.Objects;

internal partial class GListBox : AbstractGObjectWithActionRotatable, ICloneable, IEventHandler, INumberOfDecimals
{
    public class GListBoxTag : IComparable<GListBoxTagItem>, IDisposable
    {
        private bool disposed;

        public object? TagName;
        public object? MemberName;
        public object? Properties;
        public int Index;

        /// <summary>The tag name as the runtime items of a dynamic-size tag carry it.</summary>
        public string TagDynamicSizeName => TagName as string;

        /// <summary>The tag name with its member ("TAG;MEMBER"), the other form of a runtime item name.</summary>
        public string TagDynamicSizeFullName => string.Format("{0};{1}", TagName, MemberName);

        /// <summary>The tag (property) name the entry was subscribed for.</summary>
        public string TagProperty => TagName as string;

        #region IComparable<GListBoxTagItem> Members

        public int CompareTo(GListBoxTagItem other)
        {
            // Entries match only when tag name and member name agree ignoring case under the
            // current culture and the index is equal. Any difference gives 1, never -1, so this
            // method serves as an equality test, not as an ordering for sorting.
            if (((string)TagName!).Equals((string)other.TagName!, StringComparison.CurrentCultureIgnoreCase) &&
                ((string)MemberName!).Equals((string)other.MemberName!, StringComparison.CurrentCultureIgnoreCase) &&
                other.Index == Index)
            {
                return 0;
            }

            return 1;
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        ///     Public implementation of Dispose pattern callable by consumers.
        /// </summary>
        public virtual void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        ///     Protected implementation of Dispose pattern.
        /// </summary>
        protected void Dispose(bool disposing)
        {
            // Repeated calls do nothing after the first, so disposing twice is harmless.
            if (disposed)
            {
                return;
            }

            if (disposing)
            {
                TagName = null;
                MemberName = null;
                Properties = null;
            }

            disposed = true;
        }

        #endregion
    }

    public partial class GListBoxRuntimeItem : IEquatable<GListBoxRuntimeItem>, IDisposable
    {
        /// <summary>The list item that shows this runtime entry.</summary>
        public ListBoxItem ListBoxItem;

        #region IDisposable Members

        /// <summary>
        ///     Public implementation of Dispose pattern callable by consumers.
        /// </summary>
        public virtual void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        ///     Protected implementation of Dispose pattern.
        /// </summary>
        protected void Dispose(bool disposing)
        {
            if (disposed)
            {
                return;
            }

            if (disposing)
            {
                // Clearing TagName makes a later Equals call on this entry throw.
                TagName = null;
            }

            disposed = true;
        }

        #endregion

        #region IEquatable<GListBoxRuntimeItem> Members

        public bool Equals(GListBoxRuntimeItem? other)
        {
            // Only the tag name and index are compared, ignoring case under the current culture. A
            // null other or a null TagName on this side throws.
            if (((string)TagName!).Equals((string)other!.TagName!, StringComparison.CurrentCultureIgnoreCase) &&
                Index.Equals(other.Index))
            {
                return true;
            }

            return false;
        }

        #endregion
    }
}
