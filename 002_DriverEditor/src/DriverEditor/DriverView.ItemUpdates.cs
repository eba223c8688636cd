/*
 * Keeps driver items and tags in step. ValidateUpdateItem resolves an item's tag reference through
 * a tag enumerator and its TagManager, and appends zero indices when the reference names a
 * fixed-size vector without brackets. ApplyDriverItemComm copies a driver item's address onto a
 * tag and queues the tag and its manager in managersToSave and tagsToUpdateView.
 */
using System;
using Kernel.Helpers;
using Kernel.Helpers.Drivers;
using Kernel.Tag;

namespace DriverEditor
{
    public partial class DriverView
    {
        /// <summary>
        /// Appends default indices to the item's tag reference when it points to a vector tag without an index.
        /// </summary>
        public void ValidateUpdateItem(IDriverItem oItem)
        {
            // The "@" prefix makes the enumerator parse the item's tag as a tag reference.
            GeneralTagEnumerator enumerator = new GeneralTagEnumerator("@" + oItem.Tag, null);
            try
            {
                if (!enumerator.MoveNext())
                {
                    return;
                }

                TagManager manager = TagManager.GetManagerFromTagName(enumerator.Current.MainTag);
                string prefix = "@";
                // Retries the lookup with the leading "@" removed from the main tag name.
                if (manager == null && enumerator.Current.MainTag.StartsWith(prefix))
                {
                    manager = TagManager.GetManagerFromTagName(enumerator.Current.MainTag.Substring(1));
                }

                if (manager == null)
                {
                    return;
                }

                // TagFull carries the "@" prefix, so Substring(1) drops it before the lookup.
                AbstractVector vector = manager.GetTagByFullName(enumerator.Current.TagFull.Substring(1)) as AbstractVector;
                // Only fixed-dimension vectors get default indices, so dynamic vectors are
                // skipped. A reference that already contains '[' is left alone.
                if (!oItem.Tag.Contains('[') && vector != null
                    && !(manager.GetTagByFullName(enumerator.Current.TagFull.Substring(1)) is DynamicVector))
                {
                    oItem.InUndoRedo = true;
                    if (vector is Vector1Dim)
                    {
                        // For example, "Speeds" becomes "Speeds[0]".
                        oItem.Tag = oItem.Tag + "[0]";
                    }
                    else if (vector is Vector2Dim)
                    {
                        oItem.Tag = oItem.Tag + "[0, 0]";
                    }
                    else if (vector is Vector3Dim)
                    {
                        oItem.Tag = oItem.Tag + "[0, 0, 0]";
                    }
                    oItem.InUndoRedo = false;
                }

                // If indices were added above, Tag now contains '[', so this second check cannot
                // append them a second time.
                ITypeString found = enumerator.FindTag(enumerator.Current);
                if (found != null && !oItem.Tag.Contains('[') && found is Vector1Dim && !(found is DynamicVector))
                {
                    oItem.Tag = oItem.Tag + "[0]";
                }
            }
            finally
            {
                // Runs on the early returns as well, so the enumerator is always disposed.
                enumerator.Dispose();
            }
        }

        /// <summary>
        /// Copies the communication address of the driver item onto the tag and queues the tag and its manager.
        /// </summary>
        private void ApplyDriverItemComm(IDriverItem driverItem, ITag tag, TagManager manager)
        {
            // Clears any previous address before the server, group and item parts are set.
            ICommURI emptyUri = new CommURI("");
            tag.CommUri.Uri = emptyUri.Uri;
            emptyUri.Dispose();

            ICommURI commUri = BuildCommUri(driverItem);
            tag.CommUri.Server = commUri.Server;
            tag.CommUri.Group = commUri.Group;
            tag.CommUri.Item = commUri.Item;
            tag.Comm.Value = commUri.Uri;

            // Keyed by manager name, so each manager is queued only once.
            if (!managersToSave.ContainsKey(manager.Name))
            {
                managersToSave.Add(manager.Name, manager);
            }

            ITypeString typeString = tag;
            if (!tagsToUpdateView.Contains(typeString))
            {
                tagsToUpdateView.Add(typeString);
            }
        }
    }
}
