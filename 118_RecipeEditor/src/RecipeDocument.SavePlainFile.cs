using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Kernel.Tag;

namespace RecipeEditor
{
	public partial class RecipeDocument : Editors.AbstractDocument, IReferencedObject
	{
		/// <summary>
		/// Save method for the Recipe object
		/// </summary>
		/// <param name="sPath">Path to save location</param>
		public void SaveRecipe(string sPath)
		{
			if (string.IsNullOrEmpty(sPath))
			{
				_SaveOk = false;
				return;
			}

			if (sPath.StartsWith("@"))
			{
				var tMemory = TagManager.GetITag(sPath);
				if (tMemory != null)
				{
					// The tag's value is used as the path. An empty value ends the save below.
					sPath = tMemory.Value.ValueString;
				}
				else
				{
					_SaveOk = false;
					return;
				}

				if (string.IsNullOrEmpty(sPath))
				{
					_SaveOk = false;
					return;
				}
			}

			_SaveOk = true;
			if (IsRelativePath)
			{
				// The sPath is relative, therefore it must be made absolute
				var sMemory = Folder;
				var fBase = new Uri(sMemory);
				// If sPath is already absolute, the base is ignored. A relative sPath replaces the
				// last segment of the base unless that base ends with a separator.
				var fEff = new Uri(fBase, sPath);
				sPath = fEff.LocalPath;
			}
			else
			{
				var sMemory = Kernel.Helpers.Paths.ProjectPath;
				var fBase = new Uri(sMemory);
				var fEff = new Uri(fBase, sPath);
				sPath = fEff.LocalPath;
			}

			var sbTags = new StringBuilder();
			foreach (var x in RecipeItems)
			{
				if (!string.IsNullOrEmpty(x.TagName))
				{
					// This builds a list like "@A+@B+" with a trailing '+'. Items with no tag name
					// are left out.
					sbTags.Append(string.Format("{0}{1}+", '@', x.TagName));
				}
			}

			var tEnumerator = new GeneralTagEnumerator(sbTags.ToString(), null);
			var rRecipe = new Recipe();
			while (tEnumerator.MoveNext())
			{
				try
				{
					var tItem = tEnumerator.FindTag(tEnumerator.Current);
					rRecipe.AddItems(tItem);
				}
				catch (Exception ex)
				{
					Kernel.Helpers.RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, Kernel.Messages.RuntimeSource.Recipe, ConfigSuite.Internationalization.StringTable.RecipeDocument_ErrorFileNotFound, ex);
					// A tag that fails is logged and skipped, and the loop goes on. The file is
					// still written with the items that were found.
					_SaveOk = false;
				}
			}
			tEnumerator.Dispose();

			// Any other save mode writes no file.
			switch (SaveMode)
			{
				case RecipeSaveMode.File:
					SavePlainFile(sPath, rRecipe);
					break;
				case RecipeSaveMode.XML:
					SaveRecipe(sPath, rRecipe);
					break;
			}
		}
		/// <summary>
		/// Saves a recipe to a .rpf (Recipe Plain File)
		/// </summary>
		/// <param name="sFile">The path of the file</param>
		/// <param name="rRecipe">The actual recipe</param>
		private void SavePlainFile(string sFile, Recipe rRecipe)
		{
			// Make sure that the file name is fine
			if (string.IsNullOrEmpty(sFile))
			{
				_SaveOk = false;
				return;
			}

			FileStream fStream = null;
			StreamWriter sWriter = null;
			try
			{
				if (sFile.StartsWith("@"))
				{
					// The path may still be a tag reference here, so it is resolved to the tag's
					// value.
					var tTag = TagManager.GetFromFullPath(sFile.Substring(1), false);
					sFile = tTag.Value.Value.ToString();
				}

				var sName = sFile.Replace("/", "\\");
				if (sName.Contains("\\"))
				{
					// The substring keeps the leading backslash, so only the last path segment is
					// checked for an extension and dots in folder names are ignored. Example:
					// "C:\v1.2\batch" gives "\batch", which has no dot, so ".rpf" is appended.
					sName = sName.Substring(sName.LastIndexOf("\\"));
				}

				// Check if it contains an '.'
				if (sName.EndsWith(".rpf", StringComparison.CurrentCultureIgnoreCase))
				{
					// the extension is already present
				}
				else if (sName.Contains('.'))
				{
					// the assumption is as follows:
					// when '.' is present in the filename, a potential file extension is the later portion
					// after the last '.' appearing in the file path
					sFile = sFile[..sFile.LastIndexOf('.')];
					sFile = sFile + ".rpf";
				}
				else
				{
					sFile = sFile + ".rpf";
				}

				var sDir = System.IO.Path.GetDirectoryName(sFile);
				if (!Directory.Exists(sDir))
				{
					try
					{
						Directory.CreateDirectory(sDir);
					}
					catch (IOException)
					{
						var sError = string.Format(ConfigSuite.Internationalization.StringTable.Recipe_Save_Error_Directory, sDir, Name);
						Kernel.Helpers.RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, Kernel.Messages.RuntimeSource.System, sError);
						_SaveOk = false;
						return;
					}
				}

				// FileMode.Create truncates an existing file with the same name.
				fStream = new FileStream(sFile, FileMode.Create);
				sWriter = new StreamWriter(fStream);
				foreach (var x in rRecipe.Items)
				{
					sWriter.WriteLine(x.WriteToFile());
				}

				var sMessage = string.Format(ConfigSuite.Internationalization.StringTable.SVRecipe_SuccessfulSave, sFile);
				Kernel.Helpers.RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Info, Kernel.Messages.RuntimeSource.System, sMessage);
			}
			catch (Exception ex)
			{
				Kernel.Helpers.RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, Kernel.Messages.RuntimeSource.System, string.Format(ConfigSuite.Internationalization.StringTable.RecipeDocument_ErrorProcessingDocument, Name), ex);
				_SaveOk = false;
			}
			finally
			{
				// The writer is closed before the stream so its buffered lines are flushed to the
				// file first.
				if (sWriter != null)
				{
					sWriter.Close();
					sWriter.Dispose();
					sWriter = null;
				}

				if (fStream != null)
				{
					fStream.Close();
					fStream.Dispose();
					fStream = null;
				}
			}
		}
	}
}
