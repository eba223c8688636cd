/*
 * Creates or deletes a tunneling document file in Paths.TunnelingPath by name. Both methods build
 * the path the same way, adding the TunEditor extension when the name lacks it. Both log any
 * exception and return false instead of throwing. Removal also deletes the DLL file whose name
 * LogicalCompiler derives from the document name.
 */
using System;
using System.IO;
using Kernel.Helpers;
using Kernel.Logic;
using ConfigSuite.Internationalization;

namespace TunnelingEditor.Utils
{
    /// <summary>
    /// Tunneling utils.
    /// </summary>
    public class TunUtil
    {
        /// <summary>
        /// Creates the tunneling document.
        /// </summary>
        /// <param name="docName">document name</param>
        /// <param name="enable">document enable-ness</param>
        /// <param name="items">items collection</param>
        /// <returns>was operation succesfull?</returns>
        public static bool CreateTunneling(string docName, string enable, TunItem[] items)
        {
            // The argument checks throw inside this try, so bad input is logged and yields false
            // rather than reaching the caller.
            try
            {
                if (string.IsNullOrEmpty(docName))
                    throw new ArgumentException(StringTable.TunUtil_NameArgException, "docName");

                if (items == null)
                    throw new ArgumentException(StringTable.TunUtil_TagsArgException, "items");

                if (items.Length == 0)
                    throw new ArgumentException(StringTable.TunUtil_TagsArgException, "items");

                TunEditor editor = new();
                TunDocument doc = new() { Editor = editor };

                doc.Path = Path.Combine(Paths.TunnelingPath, docName);

                // Appends '.' plus the extension only when the name doesn't already end with it,
                // so a name given with its extension is not suffixed twice.
                if (!docName.EndsWith(editor.Extention))
                    doc.Path = string.Concat(doc.Path, '.', editor.Extention);

                // A null or empty enable leaves the document's own Enable value in place.
                if (!string.IsNullOrEmpty(enable))
                    doc.Enable = enable;

                int itemRow = 0;

                for (int i = 0; i < items.Length; i++)
                {
                    TunItem item = items[i];

                    // Rows are numbered 0, 1, 2 and so on in array order, and error flags are
                    // cleared; this changes the caller's TunItem objects, which are added to the
                    // document themselves rather than as copies.
                    item.ItemRow = itemRow;
                    item.HasError = false;

                    doc.InternalItems.Add(item);
                    itemRow++;
                }

                doc.SaveAs(docName);
                editor = null;
                doc = null;
                return true;
            }
            catch (Exception ex)
            {
                RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, Kernel.Messages.RuntimeSource.System, ex);
                return false;
            }
        }

        /// <summary>
        /// Removes the tunneling document.
        /// </summary>
        /// <param name="docName">document name</param>
        /// <returns>was operation succesfull?</returns>
        public static bool RemoveTunneling(string docName)
        {
            try
            {
                if (string.IsNullOrEmpty(docName))
                    throw new ArgumentException("Tunneling document name must be set", "docName");

                TunEditor editor = new();

                string path = Path.Combine(Paths.TunnelingPath, docName);

                if (!docName.EndsWith(editor.Extention))
                    path = string.Concat(path, '.', editor.Extention);

                // The document file and the DLL are each deleted only if present, and the method
                // still returns true when neither exists.
                if (File.Exists(path))
                    File.Delete(path);

                editor = null;

                LogicalCompiler logic = new();

                logic.Name = docName;

                // The DLL name comes from LogicalCompiler with Name set to docName, and the file
                // is looked for in the same tunneling folder.
                path = Path.Combine(Paths.TunnelingPath, logic.DllFilename);

                if (File.Exists(path))
                    File.Delete(path);

                return true;
            }
            catch (Exception ex)
            {
                RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, Kernel.Messages.RuntimeSource.System, ex);
                return false;
            }
        }
    }
}
