/*
 * Swaps the stored detail values into a tag and returns a memento holding the values it replaced,
 * so calling Restore on the result reverts the change. The constructor leaves the comm URI and
 * description null, so only mementos returned by Restore carry them and write them back. The row
 * is deselected in its view after each swap.
 */
using ConfigSuite.Internationalization;
using Memento;
using System;
using System.Linq;
using System.Windows;
using TagsEditor.Controls.TagsList;
using TagsEditor.Mementos;
using WPFHelpers.DataVirtualization;
using WPFHelpers.Dialogs;

namespace TagDetailMementos {
    /// <summary>
    /// Restores one tag's name, dimension and three sizes, and, when captured, the communication URI and
    /// description of the tag at affectedTag.
    /// </summary>
    internal class TagDetailMemento : TagMemento {
        int index;
        string name;
        int dimension;
        int size1;
        int size2;
        int size3;

        string commURI;
        string description;
        string affectedTag;

        public TagDetailMemento(int index, string name, int dimension, int size1, int size2, int size3, string affectedTag) {
            this.index = index;
            this.name = name;
            this.dimension = dimension;
            this.size1 = size1;
            this.size2 = size2;
            this.size3 = size3;

            this.description = "";
            this.affectedTag = affectedTag;
            this.commURI = null;
            this.description = null;
        }

        public override IMemento<VirtualizingCollection<TagWrapper>> Restore(VirtualizingCollection<TagWrapper> target) {
            TagWrapper t = target[index].Data;
            // The dotted path is split into segments, so "A.B" becomes ["A", "B"], to find the
            // nested tag, and a result that is not an ITag becomes null.
            var tag = t.GetTagFromTagObject(t.TagObject, affectedTag.Split('.').ToList()) as Kernel.Tag.ITag;

            // The current values are captured before the lines below overwrite them; otherwise the
            // inverse memento would hold the new values.
            var formerTag = new TagDetailMemento(index, t.Name, t.Dimension, t.Size1, t.Size2, t.Size3, affectedTag);

            t.Index = index;
            t.Name = name;
            t.Dimension = dimension;
            t.Size1 = size1;
            t.Size2 = size2;
            t.Size3 = size3;

            // Comm and description are captured and written only when the path resolves to an ITag.
            if(tag != null) {
                formerTag.commURI = Convert.ToString(tag.Comm.Value);
                formerTag.description = tag.Description.ValueString;

                // Null means this memento holds no comm value, so the tag keeps its current one.
                if(this.commURI != null) {
                    Kernel.Helpers.ICommURI commURI = new Kernel.Helpers.CommURI(this.commURI);
                    tag.Comm.Value = commURI.Uri;
                }

                if(description != null) {
                    tag.Description.ValueString = description;
                }
            }
            t.View.SetSelectedProperty(t, false);
            t.View.SetSelectedItem(t, false);

            return formerTag;
        }
    }
}
