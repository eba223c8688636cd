/*
 * Validates driver paths and names, and turns document full names into relative folder paths whose
 * casing on Windows is taken from the DBDocs, DriverDocs or OPCUADocs lists. It also formats
 * configuration values for display, collects engine tag names and lists driver files of a given
 * type. GetPathAfterFirstSegment builds on GetEditorDocumentFolder, which builds on
 * GetRelativeDocPath. RetrieveTagNames uses IsTagGroupMatch and IsSameVectorGroup, which compare
 * groups case-insensitively only on Windows.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using DatabaseEditor;
using Editors;
using Kernel.Helpers;
using Kernel.Helpers.Drivers;
using Kernel.Tag;
using Newtonsoft.Json.Linq;
using OPCUAClientEditor;

namespace DriverEditor.Util
{
    public abstract partial class DriverUtil
    {
        private static bool IsDriverPathValid(string path, string driverName)
        {
            var reservedWords = new ReservedWords();
            char separator = Path.DirectorySeparatorChar;

            // A path without any separator is treated as a bare name: it must match
            // ValidPathSintax, pass the reserved-word check and not start with a digit.
            if (!path.Contains(separator))
            {
                if (!Kernel.Helpers.RegularExpressions.ValidPathSintax.IsMatch(path))
                    return false;
                if (!reservedWords.IsValid(path, false))
                    return false;
                return !int.TryParse(path.AsSpan(0, 1), out _);
            }

            if (path.EndsWith(separator))
                return false;

            // The full path must include the project's Driver folder followed by this driver's
            // name, so paths outside that driver's folder are rejected.
            if (!path.Contains(Paths.ProjectPath + "Driver" + separator.ToString() + driverName))
                return false;

            // Accepts a segment only if it is non-empty and has none of < > : " / \ | ? * or
            // control characters 0x00–0x1F.
            Regex regex = new Regex("^[^<>:\"/\\\\|?*\\x00-\\x1F]+$");

            // A leading separator, as in a Unix absolute path, would yield an empty first
            // segment; empty segments are dropped so only real names are checked.
            string[] drivePath = path.Split(separator, StringSplitOptions.RemoveEmptyEntries);

            int length = drivePath.Length;
            int driverIndex = Array.FindIndex(drivePath, element => element.Equals(driverName, StringComparison.OrdinalIgnoreCase));
            // The first segment matching the driver name (ignoring case) may not be last or second
            // to last. The file must sit in at least one subfolder below the driver folder. With
            // segments [.., "Driver", "MyDrv", "file.drv"], driverIndex is length - 2, so the path
            // fails; adding a "Sub" folder between them passes.
            if (driverIndex != -1 && (driverIndex == length - 2 || driverIndex == length - 1))
                return false;

            int index = 0;
            foreach (string element in drivePath)
            {
                // index is 1-based, so index == length marks the last segment, which is checked as
                // a file name.
                index++;
                if (element.Equals(driverName, StringComparison.OrdinalIgnoreCase))
                    continue;

                if (index != length)
                {
                    if (regex.IsMatch(element) && reservedWords.IsValid(element, false) && !int.TryParse(element.AsSpan(0, 1), out _))
                        continue;

                    // A segment that fails the rules is still allowed only when it is the first
                    // one and looks like a drive letter such as "C:".
                    if (index != 1 || !element.EndsWith(":") || element.Length != 2)
                        return false;
                }
                else
                {
                    // The extension is stripped so that a name like "file.drv" is judged as "file"
                    // by the same rules as a bare name.
                    string elementName = Path.GetFileNameWithoutExtension(element);
                    if (Kernel.Helpers.RegularExpressions.ValidPathSintax.IsMatch(elementName) && reservedWords.IsValid(elementName, false) && !int.TryParse(elementName.AsSpan(0, 1), out _))
                        continue;

                    if (index != 1 || !elementName.EndsWith(":") || elementName.Length != 2)
                        return false;
                }
            }

            return true;
        }

        private static string GetPathSegmentAfter(string path, string projectName)
        {
            // Splits on both separator characters and matches the project name exactly and
            // case-sensitively. For "a/Proj/Sub/x" with "Proj", the result is "Sub". The result is
            // null when the name is missing or is the final segment.
            string[] paths = path.Split(new Char[] { Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar });
            int i = Array.FindIndex(paths, element => element == projectName);
            if (i < 0 || i + 1 >= paths.Length)
                return null;
            else
            {
                return paths[i + 1];
            }
        }

        private static string GetRelativeDocPath(AbstractDocument document)
        {
            if (document == null)
                return null;

            var path = document.FullName;
            // Everything up to and including the first '/' is dropped. "Root/Folder/Doc" becomes
            // "Folder\Doc" on Windows. A name without '/' is kept whole.
            var initialPosition = path.IndexOf('/');
            string name;
            if (initialPosition < 0)
            {
                name = path;
            }
            else
            {
                var initialNodeName = initialPosition + 1;
                name = path.Substring(initialNodeName, path.Length - initialNodeName);
            }

            return name.Replace('/', Path.DirectorySeparatorChar);
        }

        private static string GetDriverVendor(string driverType, out JObject driverDoc)
        {
            // driverDoc is always assigned, even when an empty vendor is returned, so callers can
            // check it for null.
            driverDoc = JsonHelper.GetJsonDocByType(driverType);
            if (driverDoc == null)
                return string.Empty;

            string storedType = (string)driverDoc.Property("name", StringComparison.OrdinalIgnoreCase);

            if (string.IsNullOrEmpty(storedType))
                return string.Empty;

            // Only "AllenBradley" is rewritten. Any other stored name is returned unchanged.
            return (storedType == "AllenBradley" ? "Allen-Bradley" : storedType);
        }

        private static string GetSyviTixemValue(Dictionary<string, string> currentComponentValues, ConfigurationItem cItem)
        {
            // Keys in currentComponentValues are looked up by the upper-cased, trimmed item name.
            // When there is no entry, the item's DefaultValue is used.
            var cItemName = cItem.Name.ToUpper().Trim();
            var cItemComponent = cItem.Component;

            var itemValue = (currentComponentValues.ContainsKey(cItemName) ? currentComponentValues[cItemName] : cItem.DefaultValue);

            if (cItemComponent == "combobox")
            {
                var items = cItem.Items;
                // An empty combobox value falls back to the first item. A value not among the
                // items that parses as an integer is read as an index: with items ["A","B","C"],
                // "1" becomes "B". An index beyond the list keeps the raw value.
                if (string.IsNullOrEmpty(itemValue))
                    itemValue = (items != null && items.Count > 0) ? items[0] : itemValue;
                else
                if (items != null && !items.Contains(itemValue) && int.TryParse(itemValue, out int itemIndex))
                    itemValue = (items != null && (items.Count > itemIndex)) ? items[itemIndex] : itemValue;
            }
            else if (cItemComponent == "passwordbox")
            {
                // Only the length of the password is kept, so a 6-character value is shown as
                // "******".
                var currentPassLength = itemValue.Length;
                itemValue = "";
                for (int i = 0; i < currentPassLength; i++)
                    itemValue += "*";
            }

            var itemUpper = itemValue.ToUpper().Trim();
            bool isBooleanType = (itemUpper == "TRUE") || (itemUpper == "FALSE");
            // Values reading TRUE or FALSE in any case are normalised: " TRUE" becomes "true".
            // Other values keep their case and spacing.
            itemValue = isBooleanType ? itemValue.ToLower().Trim() : itemValue;

            return itemValue;
        }

        private static string GetEditorDocumentFolder(AbstractDocument document)
        {
            string documentPath = GetRelativeDocPath(document);

            // Outside Windows, the relative path is returned as computed, with no casing
            // adjustment.
            if (!RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
                return documentPath;

            string modelName = string.Empty;
            IList<string> docs = new List<string>();

            var editor = document.Editor;
            var dbEditor = editor as DBEditor;
            var driverEditor = editor as DriverEditor;
            var opcUAEditor = editor as OPCUAEditor;

            // Database and OPC UA documents are matched with a model-folder prefix. Driver
            // documents have no prefix. For any other editor the list stays empty, so the path is
            // unchanged.
            if (dbEditor != null)
            {
                docs = DBDocs;
                modelName = "Database" + Path.DirectorySeparatorChar;
            }
            else if (driverEditor != null)
            {
                docs = DriverDocs;
            }
            else if (opcUAEditor != null)
            {
                docs = OPCUADocs;
                modelName = "OPC UA Client" + Path.DirectorySeparatorChar;
            }

            // Matching ignores case and surrounding spaces. When a list entry matches, it replaces
            // the path, so the result takes the casing stored in the list.
            var upperCaseTailorName = docs.FirstOrDefault(e =>
            {
                var upperTrimedEName = (modelName + e).ToUpper().Trim();
                return upperTrimedEName == documentPath.ToUpper().Trim();
            });

            if (upperCaseTailorName != null)
                documentPath = modelName + upperCaseTailorName;

            return documentPath;
        }

        private static string GetPathAfterFirstSegment(AbstractDocument document)
        {
            var folder = GetEditorDocumentFolder(document);
            // Removes the first folder: "Database\Tables\T1" becomes "Tables\T1". A path without a
            // separator is returned whole.
            var position = folder.IndexOf(Path.DirectorySeparatorChar);
            if (position < 0)
                return folder;

            var start = position + 1;
            return folder.Substring(start, folder.Length - start);
        }

        private static List<string> RetrieveTagNames(string mayBeTrim, string engineName, string fileExt, bool isDataHandling = false)
        {
            var nameTags = new List<string>();
            var tags = TagManager.RetrieveEngineTags(fileExt);
            foreach (var item in tags)
            {
                var iTag = item as ITag;
                if (iTag != null)
                {
                    bool isEqual = IsTagGroupMatch(iTag, mayBeTrim);
                    // A tag is kept only if its server equals engineName ignoring case and its
                    // group matches mayBeTrim.
                    if ((engineName.ToUpper() == iTag.CommUri.Server.ToUpper()) && isEqual)
                    {
                        // The part after the first '/' of the tag name is prefixed with "@" and
                        // probed. The full name is added only when the enumerator yields at least
                        // one element.
                        var tagName = iTag.Name.ValueString.Split('/')[1];
                        var tagEnumerator = new GeneralTagEnumerator("@" + tagName, null);
                        if (tagEnumerator.MoveNext())
                        {
                            // Backslashes are turned into '/' so every collected name uses the
                            // same separator.
                            nameTags.Add(iTag.Name.ValueString.Trim().Replace('\\', '/'));
                            tagEnumerator.Dispose();
                        }
                    }
                }
                else
                {
                    // Non-ITag items are considered only for data handling, and only when they are
                    // DynamicVector instances.
                    if (isDataHandling)
                    {
                        var iTagVector = item as DynamicVector;
                        if (iTagVector != null)
                        {
                            bool isEqual = IsSameVectorGroup(iTagVector, mayBeTrim);
                            if ((engineName.ToUpper() == iTagVector.CommUri.Server.ToUpper()) && isEqual)
                            {
                                var elementTeste = iTagVector.Current as ITag;
                                // Takes the current element's name up to its first '[' so the
                                // vector is listed once without an index. Falls back to the
                                // vector's AtomicName when there is no current named tag.
                                nameTags.Add((elementTeste != null && elementTeste.Name != null) ? elementTeste.Name.ValueString.Split('[')[0].Trim().Replace('\\', '/') : iTagVector.AtomicName.Trim());
                            }
                        }
                    }
                }
            }

            // The default string comparer sorts the result. Duplicate names are kept.
            nameTags.Sort();

            return nameTags;
        }

        private static bool IsSameVectorGroup(DynamicVector target, string value)
        {
            string currentValue = target.CommUri.Group;
            // On Windows, groups match regardless of case; elsewhere, an exact match is needed.
            if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
            {
                return currentValue.ToUpper() == value.ToUpper();
            }
            return currentValue == value;
        }

        private static bool IsTagGroupMatch(ITag target, string value)
        {
            string currentValue = target.CommUri.Group;
            // Same rule as IsSameVectorGroup, applied to single tags.
            if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
            {
                return currentValue.ToUpper() == value.ToUpper();
            }
            return currentValue == value;
        }

        private static List<string> ListDriverFiles(string path, string type)
        {
            string searchPattern;
            // Each known type selects its own extension. Any other type searches for "*.drv".
            if (type == "OPC DA Client") { searchPattern = "*.opcdacl"; }
            else if (type == "Database") { searchPattern = "*.db"; }
            else if (type == "OPC UA Client") { searchPattern = "*.opcuacl"; }
            else { searchPattern = "*.drv"; }
            // The search includes all subfolders and returns names without extensions. The same
            // file name found in different folders therefore appears more than once.
            var fileEntries = Directory.EnumerateFiles(path, searchPattern, SearchOption.AllDirectories).Select(filePath => Path.GetFileNameWithoutExtension(filePath)).Where(fileName => fileName != null);
            return fileEntries.ToList();
        }
    }
}
