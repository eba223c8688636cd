/*
 * Deletes a driver, OPC UA client or database document, or a whole channel folder, and then
 * removes the project's references to it. The method checks the name and maps the type to a server
 * type and file extension. It then decides whether the name denotes a channel, a driver file or
 * some other rooted path, and deletes the matching file or folder from disk. Next it clears the
 * communication settings of tags and dynamic vectors that point at the deleted files, and saves
 * each affected root tag manager once. Finally it raises FinishDriverEvent, and any exception is
 * logged and makes the result false.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Editors;
using ConfigSuite.Internationalization;
using Kernel.Helpers;
using Kernel.Messages;
using Kernel.Tag;
using Newtonsoft.Json.Linq;
using MessageSeverity = ConfigSuite.ProjectSettings.LogLevel.MessageSeverity;

namespace DriverEditor.Util
{
    /// <summary>
    /// Contains methods to manipulate the DorvaRex project
    /// </summary>
    public abstract partial class DriverUtil
    {
        /// <summary>
        /// Deletes a Driver/Channel. It removes all references and
        /// deletes the document of the driver or the folder of the channel.
        /// </summary>
        /// <param name="docName">name of the driver document</param>
        /// <param name="type">type of the driver</param>
        /// <returns>true if successful, otherwise false</returns>
        public static bool Delete(string docName, string type)
        {
            // Every early return passes this false value; it becomes true only after deletion, tag
            // cleanup, saving and the event have all run.
            var success = false;

            // Holds the full document names whose tag references must be cleared; if nothing
            // existed on disk it stays empty, so no tags are touched.
            var listFileNames = new List<string>();

            try
            {
                if (string.IsNullOrEmpty(docName))
                {
                    RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.System, string.Format(StringTable.TordaLin_InvalidParameter, "DorvaRex.Delete"));
                    return success;
                }

                // Normalize the directory separators of the docName string
                NormalizePathSeparators(ref docName);

                // find out type of driver 
                string tipoDriver = string.Empty;
                string fileExtension;
                // OPC HDA is rejected here, and any server type outside the three handled cases
                // falls to the default branch and fails.
                var serverType = GetDriverServerType(type);

                switch (serverType)
                {
                    case ServerType.OpcHDA:
                        RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.System, string.Format(StringTable.TordaLin_Delete_InvalidFunctionality, "OPC HDA Client"));
                        return success;
                    case ServerType.OpcUA:
                        tipoDriver = "OPC UA Client";
                        fileExtension = ".opcuacl";
                        break;
                    case ServerType.Database:
                        tipoDriver = "Database";
                        fileExtension = ".db";
                        break;
                    case ServerType.Driver:
                        string driverVendor = GetDriverVendor(type, out JObject jobject);
                        if (string.IsNullOrEmpty(driverVendor))
                        {
                            RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.System, string.Format(StringTable.TordaLin_No_Type, "DorvaRex.Delete", type));
                            return success;
                        }

                        // From here on, type holds the vendor, so the path lookups,
                        // ListDriverFiles and FinishDriverEvent all receive the vendor rather than
                        // the caller's type string.
                        type = driverVendor;
                        tipoDriver = "Driver";
                        fileExtension = ".drv";
                        break;
                    default:
                        RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.System, string.Format(StringTable.TordaLin_InvalidParameter, "DorvaRex.Delete"));
                        return success;
                }

                var isChannel = false;
                var isRooted = Path.IsPathRooted(docName);
                string deletePath;
                AbstractDocument document;

                // The documents are within the main project structure
                if (isRooted ? docName.EndsWith(".chnl") : !docName.Contains(Path.DirectorySeparatorChar))
                {
                    // A channel is a rooted path ending in ".chnl" or a relative name without
                    // separators, such as "Chan1"; a relative name such as "Folder\Dev" takes the
                    // driver branch instead.
                    deletePath = GetChannelFolderPath(docName, type);
                    document = GetAbstractChannelDriverDocument(docName, type);
                    isChannel = true;
                }
                else if (!isRooted || docName.EndsWith(fileExtension))
                {
                    // This branch handles relative names that contain a separator, and rooted
                    // paths ending in this type's extension, such as "C:\p\Dev.drv" for a driver.
                    deletePath = GetDriverFilePath(docName, type);
                    document = GetAbstractDriverDocument(docName, type);
                }
                else
                {
                    // A rooted path with any other extension gets no document, so the null check
                    // below logs it and returns false.
                    deletePath = docName;
                    document = null;
                }

                if (document == null)
                {
                    RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.System, string.Format(StringTable.TordaLin_DocumentNotFound, "DorvaRex.Delete", deletePath));
                    return success;
                }

                // This path is taken while the document is still known and is later passed to
                // FinishDriverEvent.
                var documentPath = GetPathAfterFirstSegment(document);

                // If the driver file is missing, nothing is deleted and no tags are cleared, yet
                // the method still returns true.
                if (!isChannel && File.Exists(deletePath))
                {
                    listFileNames.Add(document.FullNameDocument);

                    // Remove the compiled custom logic of the driver
                    var documentName = document.Name;
                    var customLogicFile = "ValroVo.CustomLogic." + documentName + ".dll";
                    // The DLL path comes from replacing "Name.Extention" inside deletePath; for
                    // ".../Dev.drv" with extension "drv" it gives
                    // ".../ValroVo.CustomLogic.Dev.dll".
                    var customLogicPath = deletePath.Replace(documentName + "." + document.Editor.Extention, customLogicFile);
                    if (File.Exists(customLogicPath))
                    {
                        File.Delete(customLogicPath);
                    }

                    File.Delete(deletePath);
                }
                else if (isChannel && Directory.Exists(document.Folder))
                {
                    // The file list is gathered before the recursive delete, because the folder no
                    // longer exists afterwards.
                    listFileNames = ListDriverFiles(document.Folder, type);
                    Directory.Delete(document.Folder, true);
                }

                // if it uses tags (SetValue and GetValue) we have to remove all references found
                var isOpenProtocol = serverType == ServerType.Driver;
                var listTagManager = new List<TagManager>();
                // Matched items are removed from this list, so later file names scan fewer items.
                var allTags = TagManager.RetrieveEngineTags(tipoDriver);

                foreach (var fileName in listFileNames)
                {
                    // The loop runs backwards so that RemoveAt leaves the indices of the items not
                    // yet visited unchanged.
                    for (var index = allTags.Count - 1; index >= 0; index--)
                    {
                        var item = allTags[index];
                        TagManager tagManager = null;
                        var removeTag = false;

                        if (item is ITag tag)
                        {
                            var isMatch = IsTagGroupMatch(tag, fileName);
                            // The server type name is compared with the tag's server without
                            // regard to case; the non-short-circuit & evaluates both operands.
                            if (serverType.ToString().ToUpper() == tag.CommUri.Server.ToUpper() & isMatch)
                            {
                                // The tag's communication is cleared by assigning the Uri of an
                                // empty CommURI.
                                tag.Comm.Value = new CommURI("").Uri;
                                tagManager = item.GetParent();
                                removeTag = true;
                            }
                        }
                        else if (isOpenProtocol && item is DynamicVector vector)
                        {
                            // Dynamic vectors are checked only when the server type is Driver.
                            var isMatch = IsSameVectorGroup(vector, fileName);
                            if (serverType.ToString().ToUpper() == vector.CommUri.Server.ToUpper() & isMatch)
                            {
                                vector.Comm = string.Empty;
                                tagManager = item.GetParent();
                                removeTag = true;
                            }
                        }

                        // The root tag manager has to be saved
                        while (tagManager != null && tagManager.GetParent() != null)
                        {
                            // The loop climbs to the root so that each tag tree is saved once,
                            // from its root.
                            tagManager = tagManager.GetParent();
                        }

                        // tagManager is non-null only when an item matched, and the Contains check
                        // keeps each root from being saved twice.
                        if (tagManager != null && !listTagManager.Contains(tagManager))
                        {
                            listTagManager.Add(tagManager);
                        }

                        if (removeTag)
                        {
                            // Removing the item stops it from being matched again for another file
                            // name.
                            allTags.RemoveAt(index);
                        }
                    }
                }

                foreach (var item in listTagManager)
                {
                    // Saving happens once per root, after all file names have been processed.
                    item.Save();
                }

                // OnFinishDriver
                FinishDriverEvent?.Invoke(documentPath, type);

                RuntimeLogger.Log(MessageSeverity.Debug, RuntimeSource.System, string.Format(StringTable.TordaLin_Delete_Debug, deletePath));

                success = true;
            }
            catch (Exception exception)
            {
                // Work done before an exception, such as deleted files or cleared tags, is not
                // rolled back.
                RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.System, string.Format(StringTable.TordaLin_Exception, "DorvaRex.Delete", exception.Message));
                success = false;
            }

            return success;
        }
    }
}
