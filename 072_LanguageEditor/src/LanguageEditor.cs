/*
 * Registers the language file type as an editor: files with the extension lang in the Language
 * folder, shown in the logical tree after other entries and never deletable. It also keeps one
 * process-wide LanguageDocument in a static field. GetLanguageDocument loads it lazily under a
 * named mutex, ReloadLanguageDocument reads Languages.lang again and copies its enabled flag into
 * LanguageHelper, and ResetLanguageDocument drops it together with the runtime's selected
 * language, so the next lookup reads the file anew. Errors while loading are swallowed, leaving
 * the previous document or null.
 */
using System;
using System.IO;
using System.Threading;
using ConfigSuite.Internationalization;
using Editors;
using Kernel.Helpers;

namespace LanguageEditor
{
    /// <summary>
    /// Language editor.
    /// </summary>
    public class LanguageEditor : AbstractEditor
    {// Methods -------------------------------------------------------------------------

        /// <summary> Currently loaded language document. </summary>
        private static LanguageDocument languageDocument;

        /// <summary> Documents only; the editor has no views (LanguageViewFactory). </summary>
        public LanguageEditor() : base(new LanguageDocumentFactory(), null)
        {
        }//CON

        public override string Name
        {
            get { return StringTable.LanguageEditor_Name; }
        }//EDP


        public override Uri DocumentIconUri
        {
            get { return null; }
        }//EDP


        public override string Extention
        {
            get { return "lang"; }
        }//EDP


        public override string DocDirectory
        {
            get { return "Language"; }
        }//EDP


        public override bool IncludeInLogicalTree
        {
            get { return true; }
        }//EDP


        public override bool IncludeDocsInLogicalTree
        {
            get { return true; }
        }//EDP


        public override bool IsLanguage
        {
            get { return true; }
        }//EPD


        /// <summary>
        /// Creates a default Languages.lang, but only in the language folder itself and only when
        /// no matching file is there yet.
        /// </summary>
        public override void InitializeFolder(string path)
        {
            base.InitializeFolder(path);

            // check directory
            if (!path.EndsWith("\\"))
            {
                // The trailing backslash makes the file name appended below land inside the
                // folder.
                path += "\\";
            }

            // Nothing may remain once Paths.LanguagePath is removed, as when the path is that
            // folder; any other folder is left alone.
            if (!path.Replace(Paths.LanguagePath, "").Equals(""))
            {
                return;
            }

            if (System.IO.Directory.GetFiles(path, Extention).GetLength(0) > 0)
            {
                return;
            }

            string sAppend = "Languages";
            // For example "...\Language\" becomes "...\Language\Languages.lang".
            path += sAppend + "." + Extention;
            if (Paths.Exists(path))
            {
                return;
            }

            // create new document
            LanguageDocument doc = new LanguageDocument();
            doc.Editor = this;
            doc.Path = path;
            // Editor and path are set before saving so the new document is written to that file.
            doc.Save();
        }//CON


        public override bool IsDeletable(string docName)
        {
            // Language documents cannot be deleted, whatever their name.
            return false;
        }

        public static LanguageDocument GetLanguageDocument()
        {
            bool isLocked = false;
            Mutex aMutex = null;
            try
            {
                //after one instantiation no other process is allowed to access
                //run mutual exclusive, only one access at a time
                string path = Paths.FormPath(Paths.LanaguagePath, "Languages.lang");

                // The mutex name is the file path with separators replaced by underscores. The out
                // value is true only when this call created the mutex and so owns it; otherwise
                // WaitOne blocks until another holder releases it.
                aMutex = new Mutex(true, path.Replace(System.IO.Path.DirectorySeparatorChar, '_'), out isLocked);
                if (!isLocked)
                {
                    isLocked = aMutex.WaitOne();
                }

                // The file is read only once; later calls return the cached document until it is
                // reset.
                if (languageDocument == null)
                {
                    ReloadLanguageDocument();
                }
            }
            catch (Exception)
            {
                // nothing to do
            }
            finally
            {
                // The mutex is released only when owned, since ReleaseMutex on a mutex not owned
                // throws.
                if (isLocked)
                {
                    if (aMutex != null)
                    {
                        aMutex.ReleaseMutex();
                    }
                }
            }

            // This may be null when the file is missing or loading failed.
            return languageDocument;
        }//EDP

        public static void ReloadLanguageDocument()
        {
            try
            {
                string path = Paths.FormPath(Paths.LanaguagePath, "Languages.lang");
                if (Paths.Exists(path))
                {
                    bool lockTaken = false;
                    object padlock = path;
                    try
                    {
                        //run mutual exclusive, only one access at a time
                        Monitor.Enter(padlock, ref lockTaken);
                        // A fresh editor creates the document; the as cast yields null if the
                        // result is not a LanguageDocument.
                        languageDocument = new LanguageEditor().CreateDocument(path) as LanguageDocument;
                    }
                    finally
                    {
                        if (lockTaken)
                        {
                            Monitor.Exit(padlock);
                        }
                    }

                    // Language support stays off when no document could be loaded.
                    bool rememberEnabledState = false;
                    if (languageDocument != null)
                    {
                        rememberEnabledState = languageDocument.IsLanguageEnabled;
                    }

                    LanguageHelper.IsLanguageEnabled = rememberEnabledState;
                }
                else
                {
                    // Without the file, language support is switched off.
                    LanguageHelper.IsLanguageEnabled = false;
                }

                // This runs in both branches, after the enabled flag has been set.
                LanguageHelper.UpdateGraphicsOpened();
            }
            catch
            {
                // nothing to do
            }
        }//CON


        public static void ResetLanguageDocument()
        {
            // The next call to the getter reads the file again, and the runtime takes its language
            // from it again.
            languageDocument = null;
            // Clearing the runtime's selection as well makes its next lookup take the application
            // language from the reloaded document.
            LanguageRuntime.ResetLanguage();
        }//CON

        public override ELogicalTreeOrder getLogicalTreeOrder
        {
            get { return ELogicalTreeOrder.After; }
        }

    }//EOC
}//EON
