/*
 * Registers the tags group editor with the editor framework: the base class gets a document
 * factory and a view factory, and the overrides give the icons, the display name, the "tgr"
 * extension, the document folder and the logical tree placement.
 */
using System;
using System.Windows.Media.Imaging;

namespace TagsGroupEditor
{
    public class TGroupEditor : Editors.AbstractEditor
    {
        /// <summary>
        /// A new document factory and view factory are created for each editor instance and handed
        /// to the base class.
        /// </summary>
        public TGroupEditor() : base(new DocumentFactories.TagsGroupDocumentFactory(), new ViewFactories.TagsGroupViewFactory())
        {
        }

        /// <summary>
        /// Each read of an icon property calls the resource loader again for the TagsGroupEditor
        /// assembly.
        /// </summary>
        public override object DocumentIcon { get { return WPFHelpers.Res.LoadBmpPackedImage(@"\Icons\Document.png", "TagsGroupEditor"); } }
        public override object EditorIcon { get { return WPFHelpers.Res.LoadBmpPackedImage(@"\Icons\Editor.png", "TagsGroupEditor"); } }
        public override string Name { get { return "Tags Group"; } }
        public override string Extention { get { return "tgr"; } }
        public override string DocDirectory { get { return "Tags\\Tags Group"; } }
        public override Uri DocumentIconUri { get { return WPFHelpers.Res.GetBmpPackedImageUri(@"\Icons\Document.png", "TagsGroupEditor"); } }
        public override Uri EditorIconUri { get { return WPFHelpers.Res.GetBmpPackedImageUri(@"\Icons\Editor.png", "TagsGroupEditor"); } }
        public override bool IncludeInLogicalTree { get { return true; } }
        public override Editors.ELogicalTreeOrder getLogicalTreeOrder {get { return Editors.ELogicalTreeOrder.After; } }
        public override bool IncludeDocsInLogicalTree { get { return true; } }
    }
}
