/*
 * Writes a document's generated HTML to a file and, when the document is the project's startup
 * screen, also writes an index.html under webPath. Any project id in the markup is first swapped
 * for a token built from the settings Guid and the current time, passed through Crypt.Encrypt.
 * With a local tag server the index page only redirects to the startup document; otherwise it is a
 * fixed page with scripts and a tag server input. Every exception is logged, not thrown, and
 * finally releases the current writer.
 */
using System;
using System.IO;
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using ConfigSuite.ProjectSettings.LogLevel;
using ConfigSuite.Security;
using Editors;
using Graphics.Objects.ScriptObjects;
using Kernel.Helpers;
using Kernel.Messages;
using Kernel.Tag;

namespace Graphics
{
	public partial class GDocument : AbstractDocument, IGDocumentWrapper, IGraphicSecurity, IEventHandler
	{
		public void WriteHTMLFile(string htmlString, string path, string projectId, string webPath)
		{
			StreamWriter Html_Writer = null;

			string jQueryPathResource = "", startupDoc = "", folderId = "";
			bool? isLocalTagServer;
			try
			{
				// The folder is path up to its last "/", so path is expected to use forward
				// slashes; with no "/" the create call gets length -1, throws, and ends in the
				// catch block.
				if (!Directory.Exists(path.Substring(0, path.LastIndexOf("/") + 1)))
				{
					Directory.CreateDirectory(path.Substring(0, path.LastIndexOf("/")));
				}

				if (!string.IsNullOrEmpty(projectId))
				{
					// Every occurrence of the id is replaced with the same token.
					if (htmlString.Contains(projectId))
					{
						var folder = ProjectSettingsHandler.Guid;
						var separator = "&";
						var timespan = DateTime.Now;
						// The token text is Guid, "&", and a 12-hour timestamp with AM/PM, so two
						// writes in one second build the same text.
						folderId = folder + separator + timespan.ToString("MM/dd/yyyy hh:mm:ss tt");
						folderId = new Crypt().Encrypt(folderId);

						htmlString = htmlString.Replace(projectId, folderId);
					}
				}

				if (File.Exists(path))
				{
					File.Delete(path);
				}
				Html_Writer = new StreamWriter(path);
				Html_Writer.WriteLine(htmlString);

				// A backslash in FullNameDocument switches the script prefix to "./".
				jQueryPathResource = WebRelativePath;

				// Only the startup screen gets an index.html; other documents stop after their own
				// file.
				if (ProjectSettingsHandler.CurrentProjectSetting.StartupScreen == FullNameDocument)
				{
					if (FullNameDocument.Contains("\\"))
					{
						jQueryPathResource = "./";
					}

					isLocalTagServer = ProjectSettingsHandler.CurrentProjectSetting.IsLocalTagServer;
					if (isLocalTagServer.Value)
					{
						if (File.Exists($"{webPath}\\index.html"))
						{
							File.Delete($"{webPath}\\index.html");
						}

						// Example: startup screen "Screens\Main" becomes the redirect target
						// "Screens/Main.html".
						startupDoc = ProjectSettingsHandler.CurrentProjectSetting.StartupScreen.Replace("\\", "/") + ".html";
						htmlString = "<html><head><script type=\"text/javascript\">function load(){window.location.href = \" " + startupDoc + "\";}</script></head><body onload=\"load()\"></body></html> ";

						if (File.Exists($"{webPath}\\index.html"))
						{
							File.Delete($"{webPath}\\index.html");
						}
						// The document's writer is released first so the variable can hold the
						// index.html writer.
						Html_Writer.Dispose();
						Html_Writer.Close();
						Html_Writer = new StreamWriter($"{webPath}\\index.html");
						Html_Writer.WriteLine(htmlString);
					}
					else
					{
						if (File.Exists($"{webPath}\\index.html"))
						{
							File.Delete($"{webPath}\\index.html");
						}
						Html_Writer.Dispose();
						Html_Writer.Close();
						Html_Writer = new StreamWriter($"{webPath}\\index.html");

						htmlString = "<!DOCTYPE html><html><body>";
						// Script URLs join the prefix, a Paths folder and a backslash file name.
						htmlString += "<script src=\"" + jQueryPathResource + Paths.WebApiJqPlotPath + "\\jquery.min.js\"></script>";
						htmlString += "<script src=\"" + jQueryPathResource + Paths.WebApiJqueryUIPath + "\\jquery-ui.js\"></script>";
						htmlString += "<script src=\"OperationInvoke.min.js\"></script>";

						htmlString += "<div id=\"TagServer_Label1\" style=\"position: absolute; left: 121px; top: 79px; width: 337px; height: 31px; Color: #000000; background: #FFFFFF; font-size: 16px; font-family: 'Segoe UI', sans; text-align:Left;  \" >" +
					 "Welcome to QUAMELIN ValroVo Web Server.</div>" +
					 "<div id=\"TagServer_Label2\" style=\"position: absolute; left: 121px; top: 162px; width: 126px; height: 20px; Color: #000000; background: #FFFFFF; font-size: 12px; font-family: 'Segoe UI', sans; text-align:Left;  \" >" +
					 "Tag Server Name/IP:</div>" +
					 "<input id=\"TagServer_TextBoxID\" type=\"text\" style=\"position: absolute; left: 245px; top: 156px; width: 204px; height: 26px; Color: #000000; background: #FFFFFF; font-size: 12px; font-family: 'Segoe UI', sans;\" value=''>" +
					 "<button id=\"TagServer_ButtonSubmit\" type=\"button\" value=\"SUBMIT\" style=\"position: absolute; left: 483px; top: 156px; width: 72px; height: 28px; Color: #000000; background: #FFFFFF; font-size: 12px; font-family: 'Segoe UI', sans;\">" +
					 "SUBMIT</button>";

						htmlString += "</body></html>";
						Html_Writer.WriteLine(htmlString);
					}
				}
			}
			catch (Exception ex)
			{
				string errorString = String.Format(StringTable.HTMLFileError, FullNameDocument, ex.Message);
				Logger.Log(MessageSeverity.Error, new MessageData(errorString, FullNameDocument, null, Path, ex, GetEditorReference()));
			}
			finally
			{
				// Runs after success or a logged error.
				if (Html_Writer != null)
				{
					Html_Writer.Dispose();
					Html_Writer.Close();
					Html_Writer = null;
				}
			}
		}
	}
}
