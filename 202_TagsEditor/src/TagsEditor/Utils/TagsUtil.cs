/*
 * Finds and deletes tag documents by file name through one shared static TEditor. TagDocs reloads
 * the document list when it is missing or its timestamp is older than the live time.
 * GetTagDocument opens only listed files, and RemoveTagDocument uses it under a shared lock.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using ConfigSuite.RuntimeConfiguration;
using Kernel.Tag;
using System.Windows.Controls;
using ConfigSuite.AttributeHelper;
using ConfigSuite.ProjectSettings;
using System.Collections;
using ConfigSuite.Internationalization;
using Kernel;

namespace TagsEditor.Utils
{
    public class TagsUtil
    {
		private static DateTime _tListNew = default(DateTime);
		private static TimeSpan _liveTime = new TimeSpan(0, 5, 0);
		private static IList<string> _tDocList;
		private static TEditor _tEditor = new TEditor(false);

		public static IList<string> TagDocs
		{
			get
			{
				bool bRefresh = false;

				if (_tDocList == null)
					bRefresh = true;
				else if (DateTime.Now - _tListNew > _liveTime)
					bRefresh = true;

				if (bRefresh)
					_tDocList = _tEditor.GetAllDocuments();

				return _tDocList;
			}
		}
		
		public static TDocument GetTagDocument(string TagFile)
        {
            // The file name is upper-cased before lookup, so a null name throws, and files missing
            // from the list yield null.
            if (TagDocs.Contains(TagFile.ToUpper()))
				return _tEditor.CreateDocument(TagFile) as TDocument;
			else
				return null;
        }

		public static void RemoveTagDocument(string tagFile)
		{
				// The lookup, the removal from the save list and the file deletion all run under
				// Program._tagDocLocker.
				lock(Program._tagDocLocker)
				{
					TDocument tDoc = GetTagDocument(tagFile);

					if (tDoc != null)
					{
						Kernel.Tag.TagManager.RemoveManagersToSave(tDoc.Path);

						System.IO.File.Delete(tDoc.Path);
					}
				}
		}
	}
}
