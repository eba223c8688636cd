using System;
using System.Collections.Generic;

namespace Editors
{
    namespace Controls
    {
        /// <summary>
        /// What happened to a tag group: added, replaced or removed.
        /// </summary>
        public enum TGAction
        {
            New,
            Replaced,
            Deleted,
            None,
            // A conflicting row whose binding is only renamed, and one whose binding stays as is.
            OnlyModify,
            Write
        }
    }

    /// <summary>
    /// Direction of a group transfer; the two combined values differ in which step comes first.
    /// </summary>
    public enum GroupAction
    {
        Read,
        Write,
        ReadWrite,
        WriteRead
    }

    /// <summary>
    /// A tag group with a name, a transfer direction and its bound items.
    /// </summary>
    public interface ITunneling
    {
        string Group { get; }

        GroupAction Action { get; }

        IList<IGroupItem> Items { get; set; }
    }
}
