/*
 * Registers the images editor with the editor framework by pairing the images document and view
 * factories, naming its folder and file extension, and stating which document operations it
 * allows. CreateDocument resolves a path against the editor's own Path. It then opens an existing
 * file or, when none exists, treats the path as a folder and assigns a default file name inside
 * it. The same packed icon serves as both the document icon and the editor icon.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Imaging;
using Editors;
using System.Resources;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using Kernel;
using WPFHelpers;
using Kernel.Helpers;
using ConfigSuite.Internationalization;
namespace ImagesEditor
{
    //--------------------------------------------------------------------------------------------------
    public class ImagesEditor: AbstractEditor
    {
        public ImagesEditor() : base(new ImagesDocumentFactory(), new ImagesViewFactory())
        {
        }
        public override string Name {get{ return StringTable.ImagesEditor_Name; }}
        public override IDocument CreateDocument(string path)
        {
            IDocument doc = null;
            // The check ignores letter case, so a path that already contains Path is used as
            // given; any other path is first combined with Path.
            if(!path.ToUpper().Contains(Path.ToUpper()))
            {
                path=Paths.FormPath(Path,path);
            }
            doc = m_docFactory.Create();
            
		    doc.Editor = this;
            // Open returns the document that replaces the blank one. The bare path is tried first,
            // then the path with "." and the extension added.
            if(File.Exists(path))
                doc = doc.Open(path);
            else if(File.Exists(path+"."+Extention))
            {
                doc = doc.Open(path+"."+Extention);
            }
            else
            {
                // With no matching file, the path is taken as a folder: for a folder "Gallery",
                // the document path becomes "Gallery\" plus the cleaned editor name and ".img".
                // Only the path is assigned here; no file is opened or written.
                if(!path.EndsWith("\\"))
                    path+="\\";
                doc.Path = path + Paths.RemoveDiacritics(Paths.getValidEditorName(Name)) + "." + Extention;
            }
            return doc;
        }
        public override string DocDirectory
        {
            get { return "Images"; }
        }
        public override string Extention
        {
            get { return "img"; }
        }
        public override bool CanSaveAsDocument { get { return false; } }
        public override bool CanCreateDocument { get { return true; } }
        public override bool CanDeleteDocument { get { return false; } }
        public override bool CanCreateFolderDoc { get { return true; } }
        public override bool IsImages
        {
            get { return true; }
        }
        public override object DocumentIcon {get{ return Res.LoadBmpPackedImage(@"\Icons\Images.ico","ImagesEditor"); }}
        public override Uri DocumentIconUri { get { return Res.GetBmpPackedImageUri(@"\Icons\Images.ico","ImagesEditor"); } }
        public override object EditorIcon {get{ return Res.LoadBmpPackedImage(@"\Icons\Images.ico","ImagesEditor"); }}
        public override Uri EditorIconUri { get { return Res.GetBmpPackedImageUri(@"\Icons\Images.ico","ImagesEditor"); } }
        //----------------------------------------------------------------------------------------------
        public override bool CheckVersion()
        {
            // Returns true when CompareVersion gives a negative result for the file version of
            // this assembly.
            return ConfigSuite.Configuration.Version.CompareVersion(FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileVersion) < 0;
        }
	}
}
