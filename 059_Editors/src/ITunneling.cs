/*
 * Exposes a named group with a GroupAction and a list of IGroupItem entries.
 */
#nullable disable
using System;
using System.Collections.Generic;
using Services.Tags;
using Kernel.Tag;
using Kernel.Helpers;

namespace Editors
{
    public interface ITunneling
    {
        string Group
        {
            get;
        }

        GroupAction Action
        {
            get;
        }

        IList<IGroupItem> Items
        {
            get;
            // Settable, so the whole item list can be replaced, not only edited.
            set;
        }
    }

    public enum GroupAction
    {
        Read, Write, ReadWrite, WriteRead
    }
}
