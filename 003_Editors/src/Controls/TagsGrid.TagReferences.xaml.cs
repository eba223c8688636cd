#nullable enable

using Kernel.Helpers;
using Kernel.Tag;
using System;
using System.Windows;
using System.Windows.Controls;
using UserControl = System.Windows.Controls.UserControl;
#if NETCOREAPP
using System.Windows.Forms.Integration;
#endif
using WPFHelpers;
using ConfigSuite.Internationalization;

namespace Editors.Controls
{
    public partial class TagsGrid : WPFHelpers.Controls.DataGridFix
    {
        private void AddTagReference (TagsListItem t, ITag tag, TagManager tagManager)
        {
            ICommURI uri, commUri;
            TagsListErrorItem err;

            if (!typeStrings.Contains(tag))
            {
                typeStrings.Add(tag);

                AddImplicitTags(t, tag);

                if ((t.Tag != tag.AtomicName || t.Comment != tag.Description.ValueString || !Equals(tag.CommUri.Item, t.Item)) && TGAction.None == t.Action)
                {
                    err = new TagsListErrorItem();

                    err.Tag = new TagsListItem()
                    {
                        Tag = tag.AtomicName,
                        Action = TGAction.New
                    };

                    err.Message = string.Format(StringTable.TagsGrid_CommConfiguredAnotherServer, t.Tag);

                    errorItems.Add(err);
                }

                uri = new CommURI(string.Empty);
                tag.CommUri.Uri = uri.Uri;
                uri.Dispose();

                commUri = GetCommUriFromTagList(t);
                tag.CommUri.Server = commUri.Server;
                tag.CommUri.Group = commUri.Group;
                tag.CommUri.Item = commUri.Item;
                tag.Comm.Value = commUri.Uri;
            }

            if (!tagManagers.ContainsKey(tagManager.Name))
            {
                tagManagers.Add(tagManager.Name, tagManager);
            }
        }

        ICommURI GetCommUriFromTagList (TagsListItem t)
        {
            ICommURI commUri;

            commUri = new CommURI(string.Empty);
            commUri.Server = this.currentServer;
            commUri.Group = this.currentGroup;
            commUri.Item = t.Item;

            return commUri;
        }
    }
}
