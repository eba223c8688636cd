using System.Collections.Generic;
using System.Runtime.Serialization;
using Graphics.Objects.Properties;
using WPFHelpers.Collections;

namespace Graphics.Objects
{
    /// <summary>
    /// One entry of a menu: its text (Value, which may be a language key), the logic it runs
    /// when clicked, its hot key and its sub-entries. Parent is set by
    /// GMenuConfig.AssociateParents (it is not saved).
    /// </summary>
    [DataContract(Name = "GTreeItem", Namespace = "Graphics.Objects")]
    public class GTreeItem
    {
        [DataMember(Name = "Value")]
        private object value;

        [DataMember(Name = "Items")]
        private PHIObservableCollectionWpf<GTreeItem> items = new PHIObservableCollectionWpf<GTreeItem>();

        /// <summary>The picture shown beside the entry (a file of the image library).</summary>
        [DataMember(Name = "SrcFile")]
        private GBrowser srcFile = new GBrowser();

        [DataMember(Name = "Logic")]
        private GLogic logic = new GLogic();

        [DataMember(Name = "HotKey")]
        private GHotKeys hotKey = new GHotKeys();

        public GTreeItem()
        {
        }

        public GTreeItem(object value) : this()
        {
            this.value = value;
        }

        [OnDeserialized]
        private void OnTreeItemDeserialized(StreamingContext context)
        {
            items ??= new PHIObservableCollectionWpf<GTreeItem>();
            srcFile ??= new GBrowser();
            logic ??= new GLogic();
            hotKey ??= new GHotKeys();
        }

        public object Value
        {
            get => value;
            set => this.value = value;
        }

        public PHIObservableCollectionWpf<GTreeItem> Items => items;

        public GBrowser SrcFile
        {
            get => srcFile;
            set => srcFile = value;
        }

        public GLogic Logic
        {
            get => logic;
            set => logic = value;
        }

        public GHotKeys HotKey
        {
            get => hotKey;
            set => hotKey = value;
        }

        /// <summary>The entry this one is under (null for the root).</summary>
        public GTreeItem Parent { get; set; }

        /// <summary>A copy of the entry and of all its sub-entries.</summary>
        public GTreeItem Clone()
        {
            GTreeItem clone = new GTreeItem(value)
            {
                logic = logic.Clone() as GLogic,
                hotKey = hotKey.Clone() as GHotKeys,
                srcFile = srcFile.Clone() as GBrowser
            };
            foreach (GTreeItem child in items)
            {
                GTreeItem childClone = child.Clone();
                childClone.Parent = clone;
                clone.items.Add(childClone);
            }
            return clone;
        }
    }
}
