/*
 * Reads an XML project export in one of two recognised layouts and turns each declared data type
 * into a document under Paths.UDTPath, filled with tag items for its members. ImportDataTypes
 * loads the file and asks DetectFormat which layout it has. The matching branch then walks the
 * type declarations, using IsInsideFolder to confine each target path, MapDataType to turn PLC
 * type names into tag type names, and the shared allocator to build the items added to each
 * document's manager. A file that cannot be loaded or recognised is logged and yields null;
 * otherwise the set of opened document paths is returned.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using Kernel.Helpers;
using Kernel.Tag;
using TagsEditor.Controls.TagsList;

#endregion Using Directives

namespace TagsEditor
{
    /// <summary>
    /// Declared abstract with only static members, so it cannot be instantiated and is used through
    /// ImportDataTypes alone.
    /// </summary>
    public abstract class XmlPlcOpenImporter
    {

        #region Private members

        /// <summary>
        /// Unknown is the zero value and makes ImportDataTypes stop with a logged error; the other
        /// two values select which element names the import walks.
        /// </summary>
        private enum DocumentFormat
        {
            Unknown = 0,
            PlcOpen = 1,
            Iec61131 = 2
        }

        /// <summary>
        /// Shared by every import; builds tag item objects from a tag type name, with an optional
        /// element count for arrays.
        /// </summary>
        private static readonly TagItemAllocator allocator = new();
        /// <summary>
        /// One editor instance is kept for all calls; it creates the type documents and supplies
        /// the list of existing documents that MapDataType checks.
        /// </summary>
        private static readonly TEditor editor = new(true);
        /// <summary>
        /// Keys are upper-case and matched with the default case-sensitive comparer, so "INT" maps
        /// to "Integer" but "int" does not. A name that is not listed, such as "LREAL", falls
        /// through to the document check in MapDataType.
        /// </summary>
        private static readonly Dictionary<string, string> typeMap = new()
        {
            { "BOOL", "Boolean" },
            { "BYTE", "Integer" },
            { "WORD", "Integer" },
            { "DWORD", "Integer" },
            { "INT", "Integer" },
            { "DINT", "Integer" },
            { "USINT", "Integer" },
            { "UINT", "Integer" },
            { "UDINT", "Integer" },
            { "REAL", "Float" },
            { "DATE", "DateTime" },
            { "LDATE", "DateTime" }
        };

        /// <summary>
        /// Decides the layout from the root element: first by the suffix of its xmlns attribute,
        /// then by the exact root name. A missing root or an empty xmlns gives Unknown at once.
        /// </summary>
        private static DocumentFormat DetectFormat(XmlDocument document)
        {
            if (document.DocumentElement == null)
            {
                return DocumentFormat.Unknown;
            }

            // GetAttribute returns an empty string when the attribute is absent, so a root without
            // xmlns returns Unknown here and never reaches the root-name fallbacks further down.
            string xmlns = document.DocumentElement.GetAttribute("xmlns");
            if (string.IsNullOrEmpty(xmlns))
            {
                return DocumentFormat.Unknown;
            }

            xmlns = xmlns.Trim();
            // The suffix is compared without regard to case after trimming, and it is tested
            // before the PLCopen suffixes.
            if (xmlns.EndsWith("TC65SC65BWG7TF10", StringComparison.InvariantCultureIgnoreCase))
            {
                return DocumentFormat.Iec61131;
            }

            if (xmlns.EndsWith("tc6_0100", StringComparison.InvariantCultureIgnoreCase) ||
                xmlns.EndsWith("tc6_0200", StringComparison.InvariantCultureIgnoreCase) ||
                xmlns.EndsWith("tc6_0201", StringComparison.InvariantCultureIgnoreCase))
            {
                return DocumentFormat.PlcOpen;
            }
            // Reached only when xmlns is present but matches none of the suffixes. The root name
            // comparison is case-sensitive, so "Project" and "project" choose different layouts.
            if (document.DocumentElement.Name == "Project")
            {
                return DocumentFormat.Iec61131;
            }
            if (document.DocumentElement.Name == "project")
            {
                return DocumentFormat.PlcOpen;
            }
            return DocumentFormat.Unknown;
        }

        /// <summary>
        /// Resolves a PLC type name in three steps: the elementary type table, then the name of an
        /// existing editor document, kept as it is, and otherwise "String". For example, "REAL"
        /// gives "Float", and "Motor" stays "Motor" only if such a document exists.
        /// </summary>
        private static string MapDataType(string plcType)
        {
            if (typeMap.TryGetValue(plcType, out string tagType))
            {
                return tagType;
            }
            else if (editor.GetAllDocuments().Contains(plcType))
            {
                return plcType;
            }
            // Anything not recognised, including an empty name, becomes a String item rather than
            // being rejected.
            return "String";
        }

        /// <summary>
        /// Tells whether path, once made absolute, lies under baseFolder. An empty baseFolder means
        /// the current directory. A separator is appended so that "/udt" does not also accept
        /// "/udtx/a.dt". Both paths go through GetFullPath, so a name such as "../x" becomes
        /// "/x.dt", which does not start with "/udt/" and is rejected.
        /// </summary>
        private static bool IsInsideFolder(string baseFolder, string path)
        {
            string basePath = System.IO.Path.GetFullPath(string.IsNullOrEmpty(baseFolder) ? "." : baseFolder);
            if (!basePath.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString(), StringComparison.Ordinal) &&
                !basePath.EndsWith(System.IO.Path.AltDirectorySeparatorChar.ToString(), StringComparison.Ordinal))
            {
                basePath += System.IO.Path.DirectorySeparatorChar;
            }
            string fullPath = System.IO.Path.GetFullPath(path);
            // The prefix test ignores case on every platform.
            return fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
        }

        #endregion Private members

        #region Public methods

        /// <summary>
        /// Returns null when the file cannot be loaded or its layout is not recognised. Otherwise
        /// it returns the paths of all documents opened, which is an empty set when there are no
        /// type sections.
        /// </summary>
        public static HashSet<string> ImportDataTypes(string filename)
        {
            XmlDocument xmlDocument = new();
            try
            {
                // The bare catch turns any load failure, such as a missing file or malformed XML,
                // into a logged error and a null result.
                xmlDocument.Load(filename);
            }
            catch
            {
                string openError = string.Format(StringTable.TagImporter_ErrorOpeningFile, filename);
                Logger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, openError);
                return null;
            }
            var format = DetectFormat(xmlDocument);
            if (format == DocumentFormat.Unknown)
            {
                string formatError = string.Format(StringTable.TagImporter_ErrorInvalidFormat, filename);
                Logger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, formatError);
                return null;
            }

            // A HashSet, so two declarations with the same name report one path.
            HashSet<string> createdPaths = new();
            if (format == DocumentFormat.Iec61131)
            {
                // GetElementsByTagName matches descendants at any depth by qualified name, so
                // every "Types" element in the file is scanned, not only the top-level one.
                XmlNodeList typesNodes = xmlDocument.GetElementsByTagName("Types");
                if (typesNodes.Count == 0)
                {
                    return createdPaths;
                }
                foreach (var typesNode in typesNodes)
                {
                    XmlElement typesElement = (XmlElement)typesNode;
                    foreach (var declNode in typesElement.GetElementsByTagName("DataTypeDecl"))
                    {
                        XmlElement declElement = (XmlElement)declNode;
                        string typeName = declElement.GetAttribute("name");
                        // The file name comes from the name attribute. A declaration without one
                        // still yields a document named ".dt" inside the folder.
                        string documentPath = System.IO.Path.Combine(Paths.UDTPath, typeName + ".dt");
                        if (!IsInsideFolder(Paths.UDTPath, documentPath))
                        {
                            continue;
                        }
                        // The path is recorded as soon as the document is opened, before its
                        // content is read. Declarations whose spec is later skipped are still
                        // reported, but they are not saved.
                        TDocument document = editor.CreateDocument(typeName) as TDocument;
                        document.Open(documentPath);
                        createdPaths.Add(document.Path);
                        var manager = document.Manager;
                        // Set on the manager before any member is added and before Save is called.
                        manager.IsCreatingUdt = true;

                        XmlNodeList specs = declElement.GetElementsByTagName("UserDefinedTypeSpec");
                        if (specs.Count == 0)
                        {
                            // Skips Save for this document, although its path is already in the
                            // result.
                            continue;
                        }
                        XmlElement spec = specs[0] as XmlElement;
                        if (spec != null)
                        {
                            // Matched by the literal qualified name, so the attribute is found
                            // only when the prefix is exactly "xsi".
                            string specType = spec.GetAttribute("xsi:type");
                            if (specType == "StructTypeSpec")
                            {
                                foreach (var memberNode in spec.GetElementsByTagName("Member"))
                                {
                                    XmlElement member = (XmlElement)memberNode;
                                    string memberName = member.GetAttribute("name");
                                    // Members with no name, or with a name that TagManager
                                    // rejects, are dropped silently while the rest of the struct
                                    // is still imported.
                                    if (string.IsNullOrEmpty(memberName) || !TagManager.IsValidTagName(memberName, true))
                                    {
                                        continue;
                                    }
                                    var memberTypes = member.GetElementsByTagName("Type");
                                    if (memberTypes.Count == 0)
                                    {
                                        continue;
                                    }
                                    // The first child of Type must itself be a TypeName element.
                                    // Any other shape, such as a nested array type, skips the
                                    // member.
                                    var typeNameNode = memberTypes[0].FirstChild;
                                    if (typeNameNode == null || typeNameNode.Name != "TypeName")
                                    {
                                        continue;
                                    }
                                    // The TypeName content is taken as the PLC type name, so the
                                    // text "DINT" becomes an Integer item.
                                    string memberTypeName = typeNameNode.InnerXml;
                                    if (string.IsNullOrEmpty(memberTypeName))
                                    {
                                        continue;
                                    }
                                    string dataType = MapDataType(memberTypeName);
                                    // A null result from the allocator means that no item is added
                                    // for that member.
                                    object item = allocator.alloc(dataType);
                                    if (item != null)
                                    {
                                        manager.Add(memberName, item);
                                    }
                                }
                            }
                            else if (specType == "ArrayTypeSpec")
                            {
                                // An array declaration produces a single array item, named after
                                // the type itself, inside its own document.
                                var baseTypes = spec.GetElementsByTagName("BaseType");
                                if (baseTypes.Count == 0)
                                {
                                    continue;
                                }
                                var baseTypeNode = baseTypes[0].FirstChild;
                                if (baseTypeNode == null || baseTypeNode.Name != "TypeName")
                                {
                                    continue;
                                }
                                string baseType = MapDataType(baseTypeNode.InnerXml);
                                var dimensions = spec.GetElementsByTagName("DimensionSpec");
                                if (dimensions.Count == 0)
                                {
                                    continue;
                                }
                                // Only the first DimensionSpec and its first IndexRange are read,
                                // so extra dimensions are ignored.
                                var rangeNode = dimensions[0].FirstChild;
                                if (rangeNode == null || rangeNode.Name != "IndexRange")
                                {
                                    continue;
                                }
                                var range = rangeNode as XmlElement;
                                if (range == null)
                                {
                                    continue;
                                }
                                string lower = range.GetAttribute("lower");
                                string upper = range.GetAttribute("upper");
                                // Both bounds must parse as integers; the lower bound is only
                                // validated and does not affect the size.
                                if (!int.TryParse(lower, out int lowerBound) ||
                                    !int.TryParse(upper, out int upperBound))
                                {
                                    continue;
                                }
                                // The size counts from zero up to the upper bound: lower 0 and
                                // upper 9 give 10, and lower 1 and upper 10 give 11.
                                int size = upperBound + 1;
                                var arrayItem = allocator.alloc(baseType, size);
                                if (arrayItem == null)
                                {
                                    continue;
                                }
                                manager.Add(typeName, arrayItem);
                            }
                            // Reached after a struct, after a completed array, or for any other
                            // spec type, which saves a document with no members. A continue in the
                            // array branch skips this Save.
                            manager.Save(true);
                        }
                    }
                }
            }
            else
            {
                // The PLCopen layout uses lower-case element names, again matched at any depth.
                XmlNodeList typesNodes = xmlDocument.GetElementsByTagName("types");
                if (typesNodes.Count == 0)
                {
                    return createdPaths;
                }
                foreach (var typesNode in typesNodes)
                {
                    XmlElement typesElement = (XmlElement)typesNode;
                    foreach (var dataTypeNode in typesElement.GetElementsByTagName("dataType"))
                    {
                        XmlElement dataTypeElement = (XmlElement)dataTypeNode;
                        string typeName = dataTypeElement.GetAttribute("name");
                        string documentPath = System.IO.Path.Combine(Paths.UDTPath, typeName + ".dt");
                        if (!IsInsideFolder(Paths.UDTPath, documentPath))
                        {
                            continue;
                        }
                        TDocument document = editor.CreateDocument(typeName) as TDocument;
                        document.Open(documentPath);
                        createdPaths.Add(document.Path);
                        var manager = document.Manager;
                        manager.IsCreatingUdt = true;
                        // The first child of dataType is taken as the baseType wrapper, and its
                        // own first child decides whether there is anything to import.
                        XmlElement baseTypeElement = dataTypeElement.FirstChild as XmlElement;
                        if (baseTypeElement == null)
                        {
                            continue;
                        }
                        XmlElement structElement = baseTypeElement.FirstChild as XmlElement;
                        // Only struct types are imported here. For any other kind the path stays
                        // in the result, but nothing is added or saved.
                        if (structElement != null && structElement.Name == "struct")
                        {
                            // Every variable element at any depth under the struct is visited.
                            foreach (var variableNode in structElement.GetElementsByTagName("variable"))
                            {
                                XmlElement variable = (XmlElement)variableNode;
                                string variableName = variable.GetAttribute("name");
                                if (string.IsNullOrEmpty(variableName) || !TagManager.IsValidTagName(variableName, true))
                                {
                                    continue;
                                }
                                // The first child of a variable is its type wrapper, and the
                                // element inside it names the type.
                                XmlElement variableType = variable.FirstChild as XmlElement;
                                if (variableType == null)
                                {
                                    continue;
                                }
                                var typeElement = variableType.FirstChild as XmlElement;
                                string typeElementName = typeElement.Name;
                                if (string.IsNullOrEmpty(typeElementName))
                                {
                                    continue;
                                }
                                // Array members become one array item named after the variable.
                                if (typeElementName == "array")
                                {
                                    XmlNodeList dimensions = variableType.GetElementsByTagName("dimension");
                                    if (dimensions.Count == 0)
                                    {
                                        continue;
                                    }
                                    var dimension = dimensions[0] as XmlElement;
                                    if (dimension == null)
                                    {
                                        continue;
                                    }
                                    string lower = dimension.GetAttribute("lower");
                                    string upper = dimension.GetAttribute("upper");
                                    // An empty upper bound is rejected explicitly, and both bounds
                                    // must parse.
                                    if (string.IsNullOrEmpty(upper) ||
                                        !int.TryParse(lower, out int lowerBound) ||
                                        !int.TryParse(upper, out int upperBound))
                                    {
                                        continue;
                                    }
                                    // Same sizing as above: upper 4 gives 5 elements, whatever the
                                    // lower bound is.
                                    int size = upperBound + 1;
                                    XmlNodeList baseTypes = variableType.GetElementsByTagName("baseType");
                                    if (baseTypes.Count == 0)
                                    {
                                        continue;
                                    }
                                    var baseType = baseTypes[0];
                                    var baseTypeChild = baseType.FirstChild as XmlElement;
                                    // The element type is the name attribute of a derived element;
                                    // otherwise it is the name of the first element under
                                    // baseType, so <INT/> gives "INT" and then "Integer". With no
                                    // child it is an empty string, which MapDataType turns into
                                    // "String" unless a document has that name.
                                    string elementType = MapDataType(baseTypeChild?.Name == "derived" ? baseTypeChild.GetAttribute("name") : baseType.FirstChild?.Name ?? string.Empty);
                                    var arrayItem = allocator.alloc(elementType, size);
                                    if (arrayItem != null)
                                    {
                                        manager.Add(variableName, arrayItem);
                                    }
                                }
                                else
                                {
                                    // An elementary type element such as <BOOL/> is named by its
                                    // tag, while <derived name="Motor"/> uses its name attribute
                                    // before mapping.
                                    string dataType = MapDataType(typeElementName == "derived" ? typeElement.GetAttribute("name") : typeElementName);
                                    var item = allocator.alloc(dataType);
                                    if (item != null)
                                    {
                                        manager.Add(variableName, item);
                                    }
                                }
                            }
                            // Saves the struct document once, after all of its variables have been
                            // added.
                            manager.Save(true);
                        }
                    }
                }
            }

            // Contains every document path opened during the import, including those skipped
            // before Save.
            return createdPaths;
        }

        #endregion
    }
}
