/*
 * Reads and writes XML and JSON files for scripts, and turns their contents into flat string
 * dictionaries keyed by path expressions so they can be edited as key/value pairs and written
 * back. Every public file method first checks Kernel.Tag.ViewerTagManager.IsRunning; when it is
 * set, the call and its unresolved path go to a FileServiceClients instance, and otherwise the
 * work is done locally on the file system. Locally, relative paths get
 * Kernel.Helpers.Paths.ProjectPath prepended, the extension must match exactly in lower or upper
 * case, and failures are logged through RuntimeLogger and returned as an empty result or false
 * rather than thrown. XML keys are built by XmlDeserialize with XmlPointer and _XmlNodeXPointer,
 * and taken apart again by XmlSplitKey and XmlAppendAttribute; JSON keys are built by
 * JsonDeserialize and rebuilt into objects by JsonSerialize. JsonParseToDictionary and
 * GetJsonValue parse a JSON string in memory with System.Text.Json and read only its top-level
 * properties.
 */
using System.Linq;

namespace ZentaDex.Libs
{
    /// <summary>
    /// The class holds no state: every method is static and builds its documents, dictionaries and
    /// lookup tables afresh on each call.
    /// </summary>
    [PhiSystemLibrary]
    public class SVIntegration
    {
        /// <summary>
        /// Returns the raw text of an XML file, or an empty string when the file is missing, has
        /// another extension or cannot be read. The text is not parsed, so malformed XML is
        /// returned as it is.
        /// </summary>
        [PhiFunctionComments("string XmlReadString(string path)", "SVFunctionLibrary_SVIntegration_XmlReadString")]
        public static string XmlReadString(string path)
        {
            // Stays empty on every local failure path, so callers can tell a missing file from an
            // empty one only through the log.
            string result = "";
            // When this flag is set, the path goes to the file service exactly as given, so none
            // of the local checks below apply to it; the client is created for this one request
            // and closed after it.
            if (Kernel.Tag.ViewerTagManager.IsRunning)
            {
                Kernel.Clients.FileServiceClients _FileServiceClients = new Kernel.Clients.FileServiceClients();
                result = _FileServiceClients.XmlReadString(path);
                _FileServiceClients.Close();
            }
            else
            {
                try
                {
                    // The project path and a relative path are joined by plain string
                    // concatenation with no separator added, so "data.xml" becomes ProjectPath
                    // followed directly by "data.xml".
                    if (!System.IO.Path.IsPathRooted(path))
                        path = Kernel.Helpers.Paths.ProjectPath + path;

                    // Existence is checked before the extension here, so a missing file with a
                    // wrong extension is reported as missing.
                    if (System.IO.File.Exists(path))
                    {
                        string fileext = System.IO.Path.GetExtension(path);
                        // The comparison is case-sensitive with two accepted spellings: "a.xml"
                        // and "a.XML" pass, while "a.Xml" is rejected with the invalid-extension
                        // message.
                        if (fileext == ".xml" || fileext == ".XML")
                            result = System.IO.File.ReadAllText(path);
                        else
                        {
                            string _Error = string.Format(ConfigSuite.Internationalization.StringTable.SVIntegration_Error_InvalidExtension, "SVIntegration.XmlReadString", ".xml", ".XML");
                            Kernel.Helpers.RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, Kernel.Messages.RuntimeSource.System, _Error);
                        }
                    }
                    else
                    {
                        string _Error = string.Format(ConfigSuite.Internationalization.StringTable.SVIntegration_Error_FileNotExist, "SVIntegration.XmlReadString", path);
                        Kernel.Helpers.RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, Kernel.Messages.RuntimeSource.System, _Error);
                    }
                }
                catch (System.Exception ex)
                {
                    result = "";
                    string _Error = string.Format(ConfigSuite.Internationalization.StringTable.SVIntegration_Error_Exception, "SVIntegration.XmlReadString", ex.Message);
                    Kernel.Helpers.RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, Kernel.Messages.RuntimeSource.System, _Error);
                }
            }

            return result;
        }
        [PhiFunctionComments("Dictionary<string, string> XmlReadDictionary(string path)", "SVFunctionLibrary_SVIntegration_XmlReadDictionary")]
        public static System.Collections.Generic.Dictionary<string, string> XmlReadDictionary(string path)
        {
            string _Error = "";
            System.Collections.Generic.Dictionary<string, string> xmls = new System.Collections.Generic.Dictionary<string, string>();
            if (Kernel.Tag.ViewerTagManager.IsRunning)
            {
                Kernel.Clients.FileServiceClients _FileServiceClients = new Kernel.Clients.FileServiceClients();
                xmls = _FileServiceClients.XmlReadDictionary(path);
                _FileServiceClients.Close();
            }
            else
            {
                try
                {
                    if (!System.IO.Path.IsPathRooted(path))
                        path = Kernel.Helpers.Paths.ProjectPath + path;

                    if (System.IO.File.Exists(path))
                    {
                        string fileext = System.IO.Path.GetExtension(path);
                        if (fileext == ".xml" || fileext == ".XML")
                        {
                            System.Xml.XmlDocument _XmlDocument = new System.Xml.XmlDocument();
                            _XmlDocument.Load(path);
                            System.Xml.XmlNode _XmlNode = _XmlDocument.DocumentElement;
                            // The root key is the element name plus its attributes in document
                            // order. It begins every key in the result, and XmlWriteDictionary
                            // needs all keys to share it because a document accepts only one root
                            // element.
                            string _XmlNodeName = _XmlNode.Name + XmlPointer(_XmlNode, false);
                            xmls = XmlDeserialize(_XmlNode, _XmlNodeName);
                        }
                        else
                        {
                            _Error = string.Format(ConfigSuite.Internationalization.StringTable.SVIntegration_Error_InvalidExtension, "SVIntegration.XmlReadDictionary", ".xml", ".XML");
                            Kernel.Helpers.RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, Kernel.Messages.RuntimeSource.System, _Error);
                        }
                    }
                    else
                    {
                        _Error = string.Format(ConfigSuite.Internationalization.StringTable.SVIntegration_Error_FileNotExist, "SVIntegration.XmlReadDictionary", path);
                        Kernel.Helpers.RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, Kernel.Messages.RuntimeSource.System, _Error);
                    }
                }
                catch (System.Exception ex)
                {
                    // Clearing here makes every failed local read return an empty dictionary.
                    if (xmls.Count > 0)
                        xmls.Clear();
                    _Error = string.Format(ConfigSuite.Internationalization.StringTable.SVIntegration_Error_Exception, "SVIntegration.XmlReadDictionary", ex.Message);
                    Kernel.Helpers.RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, Kernel.Messages.RuntimeSource.System, _Error);
                }
            }

            return xmls;
        }
        /// <summary>
        /// Returns one string per node that the XPath expression `node` selects, in document order.
        /// A node whose children are all text yields its InnerText; a node with an element, comment
        /// or any other non-text child yields that child markup. An expression that matches nothing
        /// logs NodeNotExist and returns an empty list, and an invalid expression throws inside
        /// SelectNodes and is logged by the catch.
        /// </summary>
        [PhiFunctionComments("List<string> XmlReadNodes(string path, string node)", "SVFunctionLibrary_SVIntegration_XmlReadNodes")]
        public static System.Collections.Generic.List<string> XmlReadNodes(string path, string node)
        {
            string _Error = "";
            System.Collections.Generic.List<string> nodes = new System.Collections.Generic.List<string>();
            if (Kernel.Tag.ViewerTagManager.IsRunning)
            {
                Kernel.Clients.FileServiceClients _FileServiceClients = new Kernel.Clients.FileServiceClients();
                nodes = _FileServiceClients.XmlReadNodes(path, node);
                _FileServiceClients.Close();
            }
            else
            {
                try
                {
                    if (!System.IO.Path.IsPathRooted(path))
                        path = Kernel.Helpers.Paths.ProjectPath + path;

                    if (System.IO.File.Exists(path))
                    {
                        string fileext = System.IO.Path.GetExtension(path);
                        if (fileext == ".xml" || fileext == ".XML")
                        {
                            System.Xml.XmlDocument _XmlDocument = new System.Xml.XmlDocument();
                            _XmlDocument.Load(path);
                            // The expression is evaluated against the document node, so both
                            // "root/item" and "//item" select from the top of the file.
                            System.Xml.XmlNodeList _XmlNodeList = _XmlDocument.SelectNodes(node);
                            if (_XmlNodeList.Count > 0)
                            {
                                foreach (System.Xml.XmlNode _XmlNode in _XmlNodeList)
                                {
                                    string _XmlNodeInnerXml = _XmlNode.InnerXml;
                                    string _XmlNodeInnerText = _XmlNode.InnerText;
                                    // The InnerXml test sends empty elements to the InnerText
                                    // branch, which adds "" for each of them.
                                    if (_XmlNodeInnerXml != "" && _XmlNode.ChildNodes.Cast<System.Xml.XmlNode>().Any(n => n.NodeType != System.Xml.XmlNodeType.Text))
                                    {
                                        // Re-parsing OuterXml with XElement and joining its
                                        // Nodes() gives the children without the parent's own
                                        // tags, each formatted by XNode.ToString and separated by
                                        // CRLF; for <a><b>1</b><c>2</c></a> the entry is
                                        // "<b>1</b>\r\n<c>2</c>".
                                        var _XElementNodes = System.Xml.Linq.XElement.Parse(_XmlNode.OuterXml).Nodes();
                                        string _XmlNodeOuterXml = string.Join("\r\n", _XElementNodes);
                                        nodes.Add(_XmlNodeOuterXml);
                                    }
                                    else
                                        nodes.Add(_XmlNodeInnerText);
                                }
                            }
                            else
                            {
                                _Error = string.Format(ConfigSuite.Internationalization.StringTable.SVIntegration_Error_NodeNotExist, "SVIntegration.XmlReadNodes", node);
                                Kernel.Helpers.RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, Kernel.Messages.RuntimeSource.System, _Error);
                            }
                        }
                        else
                        {
                            _Error = string.Format(ConfigSuite.Internationalization.StringTable.SVIntegration_Error_InvalidExtension, "SVIntegration.XmlReadNodes", ".xml", ".XML");
                            Kernel.Helpers.RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, Kernel.Messages.RuntimeSource.System, _Error);
                        }
                    }
                    else
                    {
                        _Error = string.Format(ConfigSuite.Internationalization.StringTable.SVIntegration_Error_FileNotExist, "SVIntegration.XmlReadNodes", path);
                        Kernel.Helpers.RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, Kernel.Messages.RuntimeSource.System, _Error);
                    }
                }
                catch (System.Exception ex)
                {
                    if (nodes.Count > 0)
                        nodes.Clear();
                    _Error = string.Format(ConfigSuite.Internationalization.StringTable.SVIntegration_Error_Exception, "SVIntegration.XmlReadNodes", ex.Message);
                    Kernel.Helpers.RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, Kernel.Messages.RuntimeSource.System, _Error);
                }
            }

            return nodes;
        }
        /// <summary>
        /// Writes `xml` verbatim to an XML file, replacing any existing content, and returns true
        /// on success. The text is not checked to be well-formed XML.
        /// </summary>
        [PhiFunctionComments("bool XmlWriteString(string path, string xml)", "SVFunctionLibrary_SVIntegration_XmlWriteString")]
        public static bool XmlWriteString(string path, string xml)
        {
            // The service result is returned directly, so forwarded calls skip the local extension
            // and file name checks.
            if (Kernel.Tag.ViewerTagManager.IsRunning)
            {
                Kernel.Clients.FileServiceClients _FileServiceClients = new Kernel.Clients.FileServiceClients();
                var result = _FileServiceClients.XmlWriteString(path, xml);
                _FileServiceClients.Close();
                return result;
            }

            bool flag = true;
            try
            {
                // Unlike the read methods, this checks the extension first, on the path as passed,
                // before the path is made absolute.
                string fileext = System.IO.Path.GetExtension(path);
                if (fileext == ".xml" || fileext == ".XML")
                {
                    if (!System.IO.Path.IsPathRooted(path))
                        path = Kernel.Helpers.Paths.ProjectPath + path;

                    bool fileexist = System.IO.File.Exists(path);
                    // A new file whose name without extension begins or ends with a space is
                    // refused with false, while an existing file with such a name can still be
                    // overwritten; " log.xml" is rejected only if it does not exist yet.
                    if (!fileexist)
                    {
                        string filename = System.IO.Path.GetFileNameWithoutExtension(path);
                        if (filename.StartsWith(" ") || filename.EndsWith(" "))
                        {
                            string _Error1 = string.Format(ConfigSuite.Internationalization.StringTable.SVIntegration_Error_StartsOrEndsWithWhitespace, "SVIntegration.XmlWriteString", "XML");
                            Kernel.Helpers.RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, Kernel.Messages.RuntimeSource.System, _Error1);

                            return false;
                        }
                    }

                    // WriteAllText creates or truncates the file but does not create missing
                    // folders, so a path into a folder that does not exist throws and the catch
                    // returns false.
                    System.IO.File.WriteAllText(path, xml);
                    // The creation notice uses the existence flag taken before the write, so it is
                    // logged only when this write made a new file.
                    if (!fileexist)
                    {
                        string _Error1 = string.Format(ConfigSuite.Internationalization.StringTable.SVIntegration_Info_NewFileCreated, "SVIntegration.XmlWriteString", "XML", path);
                        Kernel.Helpers.RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Info, Kernel.Messages.RuntimeSource.System, _Error1);
                    }
                }
                else
                {
                    flag = false;
                    string _Error = string.Format(ConfigSuite.Internationalization.StringTable.SVIntegration_Error_InvalidExtension, "SVIntegration.XmlWriteString", ".xml", ".XML");
                    Kernel.Helpers.RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, Kernel.Messages.RuntimeSource.System, _Error);
                }
            }
            catch (System.Exception ex)
            {
                flag = false;
                string _Error = string.Format(ConfigSuite.Internationalization.StringTable.SVIntegration_Error_Exception, "SVIntegration.XmlWriteString", ex.Message);
                Kernel.Helpers.RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, Kernel.Messages.RuntimeSource.System, _Error);
            }

            return flag;
        }
        /// <summary>
        /// Rebuilds an XML document from a flat dictionary in the key format of XmlReadDictionary
        /// and saves it with a UTF-8 declaration, replacing the file. Elements are created in the
        /// dictionary's enumeration order, and each value becomes the text of the element for its
        /// key's last segment. All keys must begin with the same first segment: a second top-level
        /// element makes AppendChild on the document throw, and the method then returns false.
        /// </summary>
        [PhiFunctionComments("bool XmlWriteDictionary(string path, Dictionary<string, string> xml)", "SVFunctionLibrary_SVIntegration_XmlWriteDictionary")]
        public static bool XmlWriteDictionary(string path, System.Collections.Generic.Dictionary<string, string> xml)
        {
            string _Error;
            bool flag = true;
            // The service's boolean becomes the result unchanged.
            if (Kernel.Tag.ViewerTagManager.IsRunning)
            {
                Kernel.Clients.FileServiceClients _FileServiceClients = new Kernel.Clients.FileServiceClients();
                flag = _FileServiceClients.XmlWriteDictionary(path, xml);
                _FileServiceClients.Close();
            }
            else
            {
                try
                {
                    string fileext = System.IO.Path.GetExtension(path);
                    if (fileext == ".xml" || fileext == ".XML")
                    {
                        if (!System.IO.Path.IsPathRooted(path))
                            path = Kernel.Helpers.Paths.ProjectPath + path;

                        bool fileexist = System.IO.File.Exists(path);
                        if (!fileexist)
                        {
                            string filename = System.IO.Path.GetFileNameWithoutExtension(path);
                            if (filename.StartsWith(" ") || filename.EndsWith(" "))
                            {
                                _Error = string.Format(ConfigSuite.Internationalization.StringTable.SVIntegration_Error_StartsOrEndsWithWhitespace, "SVIntegration.XmlWriteDictionary", "XML");
                                Kernel.Helpers.RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, Kernel.Messages.RuntimeSource.System, _Error);

                                return false;
                            }
                        }

                        System.Xml.XmlDocument _XmlDocument = new System.Xml.XmlDocument();
                        // The declaration is appended first so it comes before the root element in
                        // the saved file.
                        System.Xml.XmlDeclaration xmldecl = _XmlDocument.CreateXmlDeclaration("1.0", "UTF-8", null);
                        _XmlDocument.AppendChild(xmldecl);

                        // Maps each cumulative path, such as "root/a[2]", to the element created
                        // for it, so later keys that share a prefix reuse the same parent instead
                        // of creating duplicate siblings.
                        System.Collections.Generic.Dictionary<string, System.Xml.XmlElement> _Nodes = new System.Collections.Generic.Dictionary<string, System.Xml.XmlElement>();
                        foreach (System.Collections.Generic.KeyValuePair<string, string> item in xml)
                        {
                            // Segments are split only at slashes outside brackets and quoted
                            // values, so an attribute value such as 'a/b' stays inside its
                            // segment.
                            string[] nodes = XmlSplitKey(item.Key);
                            int num = nodes.Length;
                            string node = "";
                            string parentnode = "";
                            for (int i = 0; i < num; i++)
                            {
                                string element = nodes[i];
                                // node is the cumulative path up to and including this segment.
                                // parentnode, advanced at the end of every pass even when the
                                // segment already existed, is the same path without it.
                                if (string.IsNullOrEmpty(node))
                                    node = element;
                                else
                                    node = node + "/" + element;

                                // A value is written only when the element for its last segment is
                                // created here. If "r/a/b" is enumerated before "r/a", the element
                                // for "r/a" already exists by then, and the value of "r/a" is not
                                // written.
                                if (!_Nodes.ContainsKey(node))
                                {
                                    // At the first segment parentnode is empty and no element is
                                    // stored under that key, so the new element goes straight onto
                                    // the document.
                                    bool parentexist = _Nodes.TryGetValue(parentnode, out System.Xml.XmlElement _XmlNode);
                                    bool hasbracket = element.Contains("[");
                                    // The tag name is the text before the first bracket:
                                    // "item[@id='5'][2]" gives "item", and "text()[2]" gives
                                    // "text()".
                                    string tagname = hasbracket ? element.Substring(0, element.IndexOf("[")) : element;
                                    if (tagname != "text()")
                                    {
                                        // A prefixed name keeps only the part after the first
                                        // colon, so "x:item" becomes an unprefixed "item" element
                                        // with no namespace.
                                        string name = tagname.Contains(":") ? tagname.Split(':')[1] : tagname;
                                        System.Xml.XmlElement _XmlElement = _XmlDocument.CreateElement(string.Empty, name, string.Empty);
                                        // Only the first bracket in the segment is read for
                                        // attributes. A bare index such as "[2]" adds none; it
                                        // only keeps the path apart from its siblings in _Nodes.
                                        if (hasbracket)
                                            XmlAppendAttribute(_XmlElement, element, ref _XmlDocument);
                                        // Only the key's last segment receives the value, and the
                                        // elements for earlier segments start empty.
                                        if (i == num - 1)
                                            _XmlElement.InnerText = item.Value;
                                        if (parentexist)
                                            _XmlNode.AppendChild(_XmlElement);
                                        else
                                            _XmlDocument.AppendChild(_XmlElement);
                                        _Nodes.Add(node, _XmlElement);
                                    }
                                    else
                                    {
                                        // A text() segment appends a text node to its parent and
                                        // ends the key, and with no parent the value is dropped.
                                        // Text paths are not recorded in _Nodes, so each such key
                                        // adds its own text node in order; "r/text()" followed by
                                        // "r/b" gives text and then the b element inside r.
                                        if (!parentexist)
                                            break;

                                        System.Xml.XmlText _XmlText = _XmlDocument.CreateTextNode(item.Value);
                                        _XmlNode.AppendChild(_XmlText);
                                        break;
                                    }
                                }

                                if (string.IsNullOrEmpty(parentnode))
                                    parentnode = element;
                                else
                                    parentnode = parentnode + "/" + element;
                            }
                        }
                        // Save writes the declared UTF-8 encoding and overwrites any existing
                        // file.
                        _XmlDocument.Save(path);
                        if (!fileexist)
                        {
                            _Error = string.Format(ConfigSuite.Internationalization.StringTable.SVIntegration_Info_NewFileCreated, "SVIntegration.XmlWriteDictionary", "XML", path);
                            Kernel.Helpers.RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Info, Kernel.Messages.RuntimeSource.System, _Error);
                        }
                    }
                    else
                    {
                        flag = false;
                        _Error = string.Format(ConfigSuite.Internationalization.StringTable.SVIntegration_Error_InvalidExtension, "SVIntegration.XmlWriteDictionary", ".xml", ".XML");
                        Kernel.Helpers.RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, Kernel.Messages.RuntimeSource.System, _Error);
                    }
                }
                catch (System.Exception ex)
                {
                    flag = false;
                    _Error = string.Format(ConfigSuite.Internationalization.StringTable.SVIntegration_Error_Exception, "SVIntegration.XmlWriteDictionary", ex.Message);
                    Kernel.Helpers.RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, Kernel.Messages.RuntimeSource.System, _Error);
                }
            }

            return flag;
        }

        /// <summary>
        /// Gives a sibling its 1-based position among the siblings that share its name and
        /// attribute set, and returns the key unchanged when that set has only one member. `count`
        /// is the size of the set, `value` is the key so far, `key` is the signature with sorted
        /// attributes, and `indexes` holds how many members of each signature are still to be
        /// numbered. For count 3 the first call stores 3 and yields "[1]"; the next calls lower it
        /// to 2 and 1 and yield "[2]" and "[3]".
        /// </summary>
        private static string _XmlNodeXPointer(int count, object value, object key, ref System.Collections.Generic.Dictionary<string, int> indexes)
        {
            string result = (string)value;
            if (count > 1)
            {
                if (indexes.ContainsKey((string)key))
                    indexes[(string)key]--;
                else
                    indexes.Add((string)key, count);

                result = result + "[" + (count - indexes[(string)key] + 1) + "]";
            }

            return result;
        }
        private static string[] XmlSplitKey(string key)
        {
            System.Collections.Generic.List<string> parts = new System.Collections.Generic.List<string>();
            int depth = 0;
            bool quoted = false;
            int start = 0;
            for (int i = 0; i < key.Length; i++)
            {
                char c = key[i];
                // Quotes count only inside a bracket, and while a value is quoted every other
                // character, brackets included, is skipped until the closing quote.
                if (c == '\'' && depth > 0)
                    quoted = !quoted;
                else if (quoted)
                    continue;
                else if (c == '[')
                    depth++;
                else if (c == ']' && depth > 0)
                    depth--;
                else if (c == '/' && depth == 0)
                {
                    parts.Add(key.Substring(start, i - start));
                    start = i + 1;
                }
            }
            // The text after the last separator is always added, so the result has at least one
            // element even for an empty key.
            parts.Add(key.Substring(start));
            return parts.ToArray();
        }
        private static string XmlPointer(System.Xml.XmlNode _XmlNode, bool attributes)
        {
            string _XmlNodePoint = "";
            System.Xml.XmlAttributeCollection _XmlAttributeCollection = _XmlNode.Attributes;
            // Only elements carry attributes; for other nodes the collection is null, so the null
            // check keeps it from being read for them.
            if (_XmlAttributeCollection != null)
            {
                if (_XmlAttributeCollection.Count > 0)
                {
                    System.Collections.Generic.List<string> xa = new System.Collections.Generic.List<string>();
                    foreach (System.Xml.XmlAttribute xml in _XmlAttributeCollection)
                        xa.Add("@" + xml.Name + "='" + xml.Value + "'");

                    // Sorting only the signature lets two siblings whose attributes differ only in
                    // order be counted and numbered as the same kind of node.
                    if (attributes)
                        xa.Sort();
                    _XmlNodePoint = "[" + string.Join(" and ", xa) + "]";
                }
                else
                    _XmlNodePoint = "";
            }

            return _XmlNodePoint;
        }
        /// <summary>
        /// Recursively flattens a node's children under `_Key`. Each child adds "/" plus its name
        /// and its attributes in document order, with "[n]" when several siblings share name and
        /// attribute set, and text nodes appear as "text()". For
        /// &lt;r&gt;&lt;a&gt;x&lt;/a&gt;&lt;a&gt;y&lt;/a&gt;&lt;b/&gt;&lt;/r&gt; with key "r", the
        /// result is "r/a[1]" = "x", "r/a[2]" = "y" and "r/b" = "".
        /// </summary>
        private static System.Collections.Generic.Dictionary<string, string> XmlDeserialize(System.Xml.XmlNode _XmlNode, object _Key)
        {
            // xc collects this subtree's entries. xi is the counter table that _XmlNodeXPointer
            // uses to number repeated siblings; it is made fresh for each parent, so numbering
            // starts again under every parent.
            System.Collections.Generic.Dictionary<string, string> xc = new System.Collections.Generic.Dictionary<string, string>();
            System.Collections.Generic.Dictionary<string, int> xi = new System.Collections.Generic.Dictionary<string, int>();
            System.Xml.XmlNodeList _XmlNodeList = _XmlNode.ChildNodes;
            int _Count = _XmlNodeList.Count;
            foreach (System.Xml.XmlNode _XmlNodeChild in _XmlNodeList)
            {
                string _XmlNodeChildName = _XmlNodeChild.Name;
                string _XmlNodeChildValue = _XmlNodeChild.Value;
                // A lone text child is stored under the parent's own key, which is why <a>x</a>
                // gives "a" = "x" and not "a/text()" = "x". When other siblings are present, the
                // text gets its own text() entry.
                if (_XmlNodeChildName == "#text" && _Count == 1)
                    xc.Add((string)_Key, _XmlNodeChildValue);
                else
                {
                    // Other non-element children keep their DOM names, so a comment appears in the
                    // key as "#comment" and a CDATA section as "#cdata-section".
                    string xname = _XmlNodeChildName == "#text" ? "text()" : _XmlNodeChildName;
                    string _Text = xname + XmlPointer(_XmlNodeChild, false);
                    string _Text2 = xname + XmlPointer(_XmlNodeChild, true);
                    string _Key2 = (string)_Key + "/" + _Text;
                    // The count compares the name and sorted attributes of every sibling under the
                    // same parent with this child's signature, so it includes the child itself and
                    // is at least 1.
                    string _Key3 = _XmlNodeXPointer(_XmlNodeList.Cast<System.Xml.XmlNode>().Where(n => { string tempName = n.Name; string name = tempName == "#text" ? "text()" : tempName; return (name + XmlPointer(n, true)) == _Text2; }).Count(), _Key2, _Text2, ref xi);
                    // A child with children of its own is flattened under its numbered key. A leaf
                    // takes its Value, which is null for an empty element and is stored as "".
                    if (_XmlNodeChild.HasChildNodes)
                    {
                        System.Collections.Generic.Dictionary<string, string> xd = XmlDeserialize(_XmlNodeChild, _Key3);
                        foreach (System.Collections.Generic.KeyValuePair<string, string> kvp in xd)
                            xc.Add(kvp.Key, kvp.Value);
                    }
                    else
                    {
                        if (_XmlNodeChildValue != null)
                            xc.Add(_Key3, _XmlNodeChildValue);
                        else
                            xc.Add(_Key3, "");
                    }
                }
            }
            // An element with no children at all still gets an entry with an empty value, so
            // XmlWriteDictionary recreates it as an empty element.
            if (_Count == 0)
                xc.Add((string)_Key, "");

            return xc;
        }

        private static void XmlAppendAttribute(System.Xml.XmlElement _XmlElement, object _XmlNodePoint, ref System.Xml.XmlDocument _XmlDocument)
        {
            int ff = ((string)_XmlNodePoint).IndexOf("[");
            if (ff != -1)
            {
                int lc = ((string)_XmlNodePoint).IndexOf("]");
                if (lc != -1)
                {
                    string attstr = ((string)_XmlNodePoint).Substring(ff + 1, lc - ff - 1);
                    if (!int.TryParse(attstr, out _))
                    {
                        // Removing every '@' and single quote turns "@id='5' and @type='x'" into
                        // "id=5 and type=x", which splits into "id=5" and "type=x"; the same
                        // characters are removed from the values as well.
                        string[] attstrs = attstr.Replace("@", "").Replace("'", "").Split(" and ");
                        for (int i = 0; i < attstrs.Length; i++)
                        {
                            string att = attstrs[i];
                            // Reading stops at the first part without '=', and any parts after it
                            // are not read.
                            if (!att.Contains("="))
                                break;

                            // atts[0] is the attribute name and atts[1] is its value.
                            string[] atts = att.Split('=');
                            // Elements are created with no namespace, so a default namespace
                            // declaration is not added.
                            if (atts[0] == "xmlns")
                                continue;
                            System.Xml.XmlAttribute _XmlAttribute = _XmlDocument.CreateAttribute(atts[0]);
                            _XmlAttribute.Value = atts[1];
                            _XmlElement.Attributes.Append(_XmlAttribute);
                        }
                    }
                }
            }
        }

        #region
        /// <summary>
        /// Has the same contract as XmlReadString but for ".json" and ".JSON" files: raw text on
        /// success, an empty string after a logged failure, and no parsing.
        /// </summary>
        [PhiFunctionComments("string JsonReadString(string path)", "SVFunctionLibrary_SVIntegration_JsonReadString")]
        public static string JsonReadString(string path)
        {
            string result = "";
            if (Kernel.Tag.ViewerTagManager.IsRunning)
            {
                Kernel.Clients.FileServiceClients _FileServiceClients = new Kernel.Clients.FileServiceClients();
                result = _FileServiceClients.JsonReadString(path);
                _FileServiceClients.Close();
            }
            else
            {
                try
                {
                    if (!System.IO.Path.IsPathRooted(path))
                        path = Kernel.Helpers.Paths.ProjectPath + path;

                    if (System.IO.File.Exists(path))
                    {
                        string fileext = System.IO.Path.GetExtension(path);
                        if (fileext == ".json" || fileext == ".JSON")
                            result = System.IO.File.ReadAllText(path);
                        else
                        {
                            string _Error = string.Format(ConfigSuite.Internationalization.StringTable.SVIntegration_Error_InvalidExtension, "SVIntegration.JsonReadString", ".json", ".JSON");
                            Kernel.Helpers.RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, Kernel.Messages.RuntimeSource.System, _Error);
                        }
                    }
                    else
                    {
                        string _Error = string.Format(ConfigSuite.Internationalization.StringTable.SVIntegration_Error_FileNotExist, "SVIntegration.JsonReadString", path);
                        Kernel.Helpers.RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, Kernel.Messages.RuntimeSource.System, _Error);
                    }
                }
                catch (System.Exception ex)
                {
                    result = "";
                    string _Error = string.Format(ConfigSuite.Internationalization.StringTable.SVIntegration_Error_Exception, "SVIntegration.JsonReadString", ex.Message);
                    Kernel.Helpers.RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, Kernel.Messages.RuntimeSource.System, _Error);
                }
            }

            return result;
        }
        /// <summary>
        /// Flattens a JSON file into dotted keys with [i] array indexes by calling JsonDeserialize
        /// on the root with no prefix. {"a":{"b":[1,true]}} gives "a.b[0]" = "1" and "a.b[1]" =
        /// "True", because scalar values are turned into text by their .NET ToString.
        /// </summary>
        [PhiFunctionComments("Dictionary<string, string> JsonReadDictionary(string path)", "SVFunctionLibrary_SVIntegration_JsonReadDictionary")]
        public static System.Collections.Generic.Dictionary<string, string> JsonReadDictionary(string path)
        {
            string _Error = "";
            System.Collections.Generic.Dictionary<string, string> xmls = new System.Collections.Generic.Dictionary<string, string>();
            if (Kernel.Tag.ViewerTagManager.IsRunning)
            {
                Kernel.Clients.FileServiceClients _FileServiceClients = new Kernel.Clients.FileServiceClients();
                xmls = _FileServiceClients.JsonReadDictionary(path);
                _FileServiceClients.Close();
            }
            else
            {
                try
                {
                    if (!System.IO.Path.IsPathRooted(path))
                        path = Kernel.Helpers.Paths.ProjectPath + path;

                    if (System.IO.File.Exists(path))
                    {
                        string fileext = System.IO.Path.GetExtension(path);
                        if (fileext == ".json" || fileext == ".JSON")
                        {
                            // DateParseHandling.None keeps date-like strings as written in the
                            // file; otherwise Json.NET would turn them into DateTime values, and
                            // ToString would reformat them.
                            xmls = JsonDeserialize(Newtonsoft.Json.Linq.JToken.Load(new Newtonsoft.Json.JsonTextReader(new System.IO.StringReader(System.IO.File.ReadAllText(path))) { DateParseHandling = Newtonsoft.Json.DateParseHandling.None }), null);
                        }
                        else
                        {
                            _Error = string.Format(ConfigSuite.Internationalization.StringTable.SVIntegration_Error_InvalidExtension, "SVIntegration.JsonReadDictionary", ".json", ".JSON");
                            Kernel.Helpers.RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, Kernel.Messages.RuntimeSource.System, _Error);
                        }
                    }
                    else
                    {
                        _Error = string.Format(ConfigSuite.Internationalization.StringTable.SVIntegration_Error_FileNotExist, "SVIntegration.JsonReadDictionary", path);
                        Kernel.Helpers.RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, Kernel.Messages.RuntimeSource.System, _Error);
                    }
                }
                catch (System.Exception ex)
                {
                    if (xmls.Count > 0)
                        xmls.Clear();
                    _Error = string.Format(ConfigSuite.Internationalization.StringTable.SVIntegration_Error_Exception, "SVIntegration.JsonReadDictionary", ex.Message);
                    Kernel.Helpers.RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, Kernel.Messages.RuntimeSource.System, _Error);
                }
            }

            return xmls;
        }
        /// <summary>
        /// Returns the token that the JSONPath `node` selects, as strings. A scalar gives its
        /// value, with JSON null as "undefined". A container with more than one child gives one
        /// entry per child, a container with one child gives that child's text, and an empty
        /// container gives "". A path that matches nothing logs NodeNotExist and returns an empty
        /// list.
        /// </summary>
        [PhiFunctionComments("List<string> JsonReadNodes(string path, string node)", "SVFunctionLibrary_SVIntegration_JsonReadNodes")]
        public static System.Collections.Generic.List<string> JsonReadNodes(string path, string node)
        {
            string _Error = "";
            System.Collections.Generic.List<string> nodes = new System.Collections.Generic.List<string>();
            if (Kernel.Tag.ViewerTagManager.IsRunning)
            {
                Kernel.Clients.FileServiceClients _FileServiceClients = new Kernel.Clients.FileServiceClients();
                nodes = _FileServiceClients.JsonReadNodes(path, node);
                _FileServiceClients.Close();
            }
            else
            {
                try
                {
                    if (!System.IO.Path.IsPathRooted(path))
                        path = Kernel.Helpers.Paths.ProjectPath + path;

                    if (System.IO.File.Exists(path))
                    {
                        string fileext = System.IO.Path.GetExtension(path);
                        if (fileext == ".json" || fileext == ".JSON")
                        {
                            // SelectToken returns one token, and a path that matches several, such
                            // as one with a wildcard, makes it throw; that ends in the catch with
                            // an empty list.
                            Newtonsoft.Json.Linq.JToken _JToken = Newtonsoft.Json.Linq.JToken.Load(new Newtonsoft.Json.JsonTextReader(new System.IO.StringReader(System.IO.File.ReadAllText(path))) { DateParseHandling = Newtonsoft.Json.DateParseHandling.None }).SelectToken(node);
                            if (_JToken != null)
                            {
                                // Count() enumerates the token's children: array elements, an
                                // object's properties, and nothing for a scalar. For [1,2,3] the
                                // loop adds "1", "2" and "3". For {"a":1,"b":2} the children are
                                // properties, so the entries are name-value text such as "\"a\":
                                // 1".
                                if (_JToken.Count() > 1)
                                {
                                    var _JValues = _JToken.ToList();
                                    foreach (Newtonsoft.Json.Linq.JToken _JValue in _JValues)
                                    {
                                        if (_JValue is Newtonsoft.Json.Linq.JValue _JJValue)
                                        {
                                            object value = _JJValue.Value;
                                            if (value == null)
                                                nodes.Add("undefined");
                                            else
                                                nodes.Add(value.ToString());
                                        }
                                        else
                                            nodes.Add(_JValue.ToString());
                                    }
                                }
                                else
                                {
                                    // A scalar has no children, so its Count() is 0 and it is
                                    // always handled here.
                                    if (_JToken is Newtonsoft.Json.Linq.JValue _JJValue)
                                    {
                                        object value = _JJValue.Value;
                                        if (value == null)
                                            nodes.Add("undefined");
                                        else
                                            nodes.Add(value.ToString());
                                    }
                                    else
                                    {
                                        // A one-element container gives its child's ToString:
                                        // ["x"] gives "x", and {"a":1} gives the property text
                                        // "\"a\": 1".
                                        var _JValues = _JToken.ToList();
                                        nodes.Add(_JValues.Count == 0 ? "" : _JValues[0].ToString());
                                    }
                                }
                            }
                            else
                            {
                                _Error = string.Format(ConfigSuite.Internationalization.StringTable.SVIntegration_Error_NodeNotExist, "SVIntegration.JsonReadNodes", node);
                                Kernel.Helpers.RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, Kernel.Messages.RuntimeSource.System, _Error);
                            }
                        }
                        else
                        {
                            _Error = string.Format(ConfigSuite.Internationalization.StringTable.SVIntegration_Error_InvalidExtension, "SVIntegration.JsonReadNodes", ".json", ".JSON");
                            Kernel.Helpers.RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, Kernel.Messages.RuntimeSource.System, _Error);
                        }
                    }
                    else
                    {
                        _Error = string.Format(ConfigSuite.Internationalization.StringTable.SVIntegration_Error_FileNotExist, "SVIntegration.JsonReadNodes", path);
                        Kernel.Helpers.RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, Kernel.Messages.RuntimeSource.System, _Error);
                    }
                }
                catch (System.Exception ex)
                {
                    if (nodes.Count > 0)
                        nodes.Clear();
                    _Error = string.Format(ConfigSuite.Internationalization.StringTable.SVIntegration_Error_Exception, "SVIntegration.JsonReadNodes", ex.Message);
                    Kernel.Helpers.RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, Kernel.Messages.RuntimeSource.System, _Error);
                }
            }

            return nodes;
        }
        /// <summary>
        /// Works like XmlWriteString but for ".json" and ".JSON": it writes `json` verbatim,
        /// replacing the file, and refuses new file names that begin or end with a space in the
        /// same way.
        /// </summary>
        [PhiFunctionComments("bool JsonWriteString(string path, string json)", "SVFunctionLibrary_SVIntegration_JsonWriteString")]
        public static bool JsonWriteString(string path, string json)
        {
            if (Kernel.Tag.ViewerTagManager.IsRunning)
            {
                Kernel.Clients.FileServiceClients _FileServiceClients = new Kernel.Clients.FileServiceClients();
                var result = _FileServiceClients.JsonWriteString(path, json);
                _FileServiceClients.Close();
                return result;
            }

            bool flag = true;
            try
            {
                string fileext = System.IO.Path.GetExtension(path);
                if (fileext == ".json" || fileext == ".JSON")
                {
                    if (!System.IO.Path.IsPathRooted(path))
                        path = Kernel.Helpers.Paths.ProjectPath + path;

                    bool fileexist = System.IO.File.Exists(path);
                    if (!fileexist)
                    {
                        string filename = System.IO.Path.GetFileNameWithoutExtension(path);
                        if (filename.StartsWith(" ") || filename.EndsWith(" "))
                        {
                            string _Error1 = string.Format(ConfigSuite.Internationalization.StringTable.SVIntegration_Error_StartsOrEndsWithWhitespace, "SVIntegration.JsonWriteString", "JSON");
                            Kernel.Helpers.RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, Kernel.Messages.RuntimeSource.System, _Error1);

                            return false;
                        }
                    }

                    System.IO.File.WriteAllText(path, json);
                    if (!fileexist)
                    {
                        string _Error1 = string.Format(ConfigSuite.Internationalization.StringTable.SVIntegration_Info_NewFileCreated, "SVIntegration.JsonWriteString", "JSON", path);
                        Kernel.Helpers.RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Info, Kernel.Messages.RuntimeSource.System, _Error1);
                    }
                }
                else
                {
                    flag = false;
                    string _Error = string.Format(ConfigSuite.Internationalization.StringTable.SVIntegration_Error_InvalidExtension, "SVIntegration.JsonWriteString", ".json", ".JSON");
                    Kernel.Helpers.RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, Kernel.Messages.RuntimeSource.System, _Error);
                }
            }
            catch (System.Exception ex)
            {
                flag = false;
                string _Error = string.Format(ConfigSuite.Internationalization.StringTable.SVIntegration_Error_Exception, "SVIntegration.JsonWriteString", ex.Message);
                Kernel.Helpers.RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, Kernel.Messages.RuntimeSource.System, _Error);
            }

            return flag;
        }
        /// <summary>
        /// Rebuilds nested JSON from a dictionary in the key format of JsonReadDictionary through
        /// JsonSerialize and writes it indented, replacing the file. Every leaf is written as a
        /// JSON string, so the values "1" and "True" that came from a number and a boolean are
        /// written back as quoted strings.
        /// </summary>
        [PhiFunctionComments("bool JsonWriteDictionary(string path, Dictionary<string, string> json)", "SVFunctionLibrary_SVIntegration_XmlWriteDictionary")]
        public static bool JsonWriteDictionary(string path, System.Collections.Generic.Dictionary<string, string> json)
        {
            string _Error;
            bool flag = true;
            if (Kernel.Tag.ViewerTagManager.IsRunning)
            {
                Kernel.Clients.FileServiceClients _FileServiceClients = new Kernel.Clients.FileServiceClients();
                flag = _FileServiceClients.JsonWriteDictionary(path, json);
                _FileServiceClients.Close();
            }
            else
            {
                try
                {
                    string fileext = System.IO.Path.GetExtension(path);
                    if (fileext == ".json" || fileext == ".JSON")
                    {
                        if (!System.IO.Path.IsPathRooted(path))
                            path = Kernel.Helpers.Paths.ProjectPath + path;

                        bool fileexist = System.IO.File.Exists(path);
                        if (!fileexist)
                        {
                            string filename = System.IO.Path.GetFileNameWithoutExtension(path);
                            if (filename.StartsWith(" ") || filename.EndsWith(" "))
                            {
                                _Error = string.Format(ConfigSuite.Internationalization.StringTable.SVIntegration_Error_StartsOrEndsWithWhitespace, "SVIntegration.JsonWriteDictionary", "JSON");
                                Kernel.Helpers.RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, Kernel.Messages.RuntimeSource.System, _Error);

                                return false;
                            }
                        }

                        // _Toks maps each path already built to its token and is shared by all
                        // keys, so later keys attach to the same objects and arrays.
                        System.Collections.Generic.Dictionary<string, Newtonsoft.Json.Linq.JToken> _Toks = new System.Collections.Generic.Dictionary<string, Newtonsoft.Json.Linq.JToken>();
                        Newtonsoft.Json.Linq.JObject _JObject = new Newtonsoft.Json.Linq.JObject();
                        // JsonSerialize fills _JObject in place; the root stays an object even
                        // when the keys start with an index.
                        JsonSerialize(json, ref _Toks, ref _JObject);

                        System.IO.File.WriteAllText(path, _JObject.ToString());
                        if (!fileexist)
                        {
                            _Error = string.Format(ConfigSuite.Internationalization.StringTable.SVIntegration_Info_NewFileCreated, "SVIntegration.JsonWriteDictionary", "JSON", path);
                            Kernel.Helpers.RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Info, Kernel.Messages.RuntimeSource.System, _Error);
                        }
                    }
                    else
                    {
                        flag = false;
                        _Error = string.Format(ConfigSuite.Internationalization.StringTable.SVIntegration_Error_InvalidExtension, "SVIntegration.JsonWriteDictionary", ".json", ".JSON");
                        Kernel.Helpers.RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, Kernel.Messages.RuntimeSource.System, _Error);
                    }
                }
                catch (System.Exception ex)
                {
                    flag = false;
                    _Error = string.Format(ConfigSuite.Internationalization.StringTable.SVIntegration_Error_Exception, "SVIntegration.JsonWriteDictionary", ex.Message);
                    Kernel.Helpers.RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, Kernel.Messages.RuntimeSource.System, _Error);
                }
            }

            return flag;
        }

        /// <summary>
        /// Reads the top-level properties of a JSON object string into a dictionary with
        /// System.Text.Json and does not descend further. Nested objects and arrays are stored as
        /// their JSON text, strings as their content without quotes, and a JSON null as
        /// "undefined". Input that is not an object, such as "[1]", makes AsObject throw, and the
        /// error is logged.
        /// </summary>
        [PhiFunctionComments("Dictionary<string, string> JsonParseToDictionary(string json)", "SVFunctionLibrary_SVIntegration_JsonParseToDictionary")]
        public static System.Collections.Generic.Dictionary<string, string> JsonParseToDictionary(string json)
        {
            System.Collections.Generic.Dictionary<string, string> result = new System.Collections.Generic.Dictionary<string, string>();

            //如果字符串为空，直接返回空
            if (string.IsNullOrEmpty(json))
                return result;

            try
            {
                //解析json字符串
                var jsonNode = System.Text.Json.Nodes.JsonNode.Parse(json);

                //解析json字符串，并获取所有Key和Values！
                var jsonObject = jsonNode.AsObject();
                foreach (var p in jsonObject)
                    result.Add(p.Key, p.Value?.ToString() ?? "undefined");
            }
            catch (System.Exception ex)
            {
                //如果解析报错，则记录一条报警！
                string _Error = string.Format(ConfigSuite.Internationalization.StringTable.SVIntegration_Error_Exception, "SVIntegration.JsonParseToDictionary", ex.Message);
                Kernel.Helpers.RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, Kernel.Messages.RuntimeSource.System, _Error);
            }

            return result;
        }

        /// <summary>
        /// Returns the text of the first top-level property whose name matches `key` ignoring case,
        /// using JsonNode.ToString, so strings come back without quotes and objects and arrays as
        /// JSON text. A missing key logs NoKey and returns "", and a parse error is logged and also
        /// returns "". For {"Id":5} and key "id" the result is "5".
        /// </summary>
        [PhiFunctionComments("string GetJsonValue(string key, string json)", "SVFunctionLibrary_SVIntegration_GetJsonValue")]
        public static string GetJsonValue(string key, string json)
        {
            string uValues = string.Empty;

            //如果字符串为空，直接返回空
            if (string.IsNullOrEmpty(json))
                return uValues;

            try
            {
                var jsonObject = System.Text.Json.Nodes.JsonNode.Parse(json).AsObject();

                //处理是否Key存在！
                bool UbOrKey = false;

                //遍历所有
                foreach (var p in jsonObject)
                {
                    // Ordinal case-insensitive comparison makes "ID", "Id" and "id" all match, and
                    // when several such properties exist the earliest one wins.
                    if (string.Equals(p.Key, key, System.StringComparison.OrdinalIgnoreCase))
                    {
                        uValues = p.Value.ToString();
                        UbOrKey = true;
                        break;
                    }
                    else
                    {
                        continue;
                    }
                }

                //如果没有Key，则报警处理！
                if (!UbOrKey)
                {
                    string _Error = string.Format(ConfigSuite.Internationalization.StringTable.SVIntegration_GetJsonValue_NoKey, key);
                    Kernel.Helpers.RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, Kernel.Messages.RuntimeSource.System, _Error);
                }
            }
            catch (System.Exception ex)
            {
                //如果解析报错，则记录一条报警！
                string _Error = string.Format(ConfigSuite.Internationalization.StringTable.SVIntegration_Error_Exception, "SVIntegration.GetJsonValue", ex.Message);
                Kernel.Helpers.RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, Kernel.Messages.RuntimeSource.System, _Error);
            }

            return uValues;
        }

        /// <summary>
        /// Recursively flattens a Json.NET token into path keys: object members are joined with
        /// '.', array elements get "[i]", and scalars become their ToString text, or "undefined"
        /// for JSON null. `value` is either a token or a property pair taken from a JObject, and
        /// `keypath` is the prefix so far, null at the root so top-level names have no leading dot.
        /// </summary>
        private static System.Collections.Generic.Dictionary<string, string> JsonDeserialize(object value, object keypath)
        {
            System.Collections.Generic.Dictionary<string, string> xc = new System.Collections.Generic.Dictionary<string, string>();
            // A property pair builds its key from the parent prefix and its own name: under "a",
            // the pair ("b", [1,{"c":null}]) has key "a.b", and its elements become "a.b[0]" = "1"
            // and "a.b[1].c" = "undefined".
            if (value is System.Collections.Generic.KeyValuePair<string, Newtonsoft.Json.Linq.JToken> jp)
            {
                string name = jp.Key;
                Newtonsoft.Json.Linq.JToken jtoken = jp.Value;
                if (jtoken is Newtonsoft.Json.Linq.JArray ja)
                {
                    string _Key = (keypath == null ? "" : keypath + ".") + name;
                    if (ja.Count == 0)
                        xc.Add(_Key, "");
                    else
                    {
                        for (int i = 0; i < ja.Count; i++)
                        {
                            var jes = JsonDeserialize(ja[i], _Key + "[" + i + "]");
                            foreach (System.Collections.Generic.KeyValuePair<string, string> kvp in jes)
                                xc.Add(kvp.Key, kvp.Value);
                        }
                    }
                }
                else if (jtoken is Newtonsoft.Json.Linq.JObject jo)
                {
                    string _Key = (keypath == null ? "" : keypath + ".") + name;
                    // An empty object or array under a name still gets an entry with value "", so
                    // the name appears in the result.
                    if (jo.Count == 0)
                        xc.Add(_Key, "");
                    else
                    {
                        foreach (System.Collections.Generic.KeyValuePair<string, Newtonsoft.Json.Linq.JToken> kvp in jo)
                        {
                            var jes = JsonDeserialize(kvp, _Key);
                            foreach (System.Collections.Generic.KeyValuePair<string, string> kvp1 in jes)
                                xc.Add(kvp1.Key, kvp1.Value);
                        }
                    }
                }
                else if (jtoken is Newtonsoft.Json.Linq.JValue jv)
                {
                    string _Key = (keypath == null ? "" : keypath + ".") + name;
                    object value1 = jv.Value;
                    if (value1 == null)
                        xc.Add(_Key, "undefined");
                    else
                        xc.Add(_Key, value1.ToString());
                }
            }
            else if (value is Newtonsoft.Json.Linq.JArray ja)
            {
                // A bare array is either an array element or the root. At the root keypath is null
                // and null + "[0]" is "[0]", so [10,20] gives "[0]" = "10" and "[1]" = "20", and
                // an empty root array adds nothing.
                if (ja.Count == 0)
                {
                    if (keypath != null)
                        xc.Add((string)keypath, "");
                }
                else
                {
                    for (int i = 0; i < ja.Count; i++)
                    {
                        var jes = JsonDeserialize(ja[i], keypath + "[" + i + "]");
                        foreach (System.Collections.Generic.KeyValuePair<string, string> kvp in jes)
                            xc.Add(kvp.Key, kvp.Value);
                    }
                }
            }
            else if (value is Newtonsoft.Json.Linq.JObject jo)
            {
                // An empty object at the root has no key to put its entry under, so the dictionary
                // stays empty.
                if (jo.Count == 0)
                {
                    if (keypath != null)
                        xc.Add((string)keypath, "");
                }
                else
                {
                    foreach (System.Collections.Generic.KeyValuePair<string, Newtonsoft.Json.Linq.JToken> kvp in jo)
                    {
                        var jes = JsonDeserialize(kvp, keypath);
                        foreach (System.Collections.Generic.KeyValuePair<string, string> kvp1 in jes)
                            xc.Add(kvp1.Key, kvp1.Value);
                    }
                }
            }
            else if (value is Newtonsoft.Json.Linq.JValue jv)
            {
                // A scalar at the root has no key to go under and adds nothing.
                if (keypath != null)
                {
                    object value1 = jv.Value;
                    if (value1 == null)
                        xc.Add((string)keypath, "undefined");
                    else
                        xc.Add((string)keypath, value1.ToString());
                }
            }

            return xc;
        }
        /// <summary>
        /// Rebuilds nested Json.NET tokens into `_JObject` from dotted keys such as "a.b[0].c".
        /// Each key is split on '.', and each part on '[' into a name and its indexes, so "m[1][2]"
        /// gives "m", "1]" and "2]". `path` grows to the full path of the current step and
        /// `parentpath` to that of the previous step, and _Toks finds or records the token for each
        /// path. Array items are appended in the order keys first reach them, because the index
        /// only tells entries apart: "a[1]" met before "a[0]" still ends up at position 0.
        /// </summary>
        private static void JsonSerialize(System.Collections.Generic.Dictionary<string, string> _Dictionary, ref System.Collections.Generic.Dictionary<string, Newtonsoft.Json.Linq.JToken> _Toks, ref Newtonsoft.Json.Linq.JObject _JObject)
        {
            foreach (System.Collections.Generic.KeyValuePair<string, string> kvp in _Dictionary)
            {
                //分离出每个元素的属性
                string[] keys = kvp.Key.Split('.');
                int num = keys.Length;
                string path = null;
                string parentpath = null;
                for (int i = 0; i < num; i++)
                {
                    //分离出每个元素“word[num]”的word和num属性
                    string[] elements = keys[i].Split('[');
                    string element = elements[0];
                    string name = element;
                    int items = elements.Length;
                    int e = 1;
                    // The loop runs once for a plain part and once per index for a bracketed part;
                    // name grows from "b" to "b[0]", and for "m[1][2]" from "m[1]" to "m[1][2]".
                    do
                    {
                        string prevname = name;
                        if (items > 1)
                            name = name + "[" + elements[e];
                        // path gains "." and the name on the first step of a part, and only the
                        // next bracket on later steps, so "a" followed by "m[1][2]" builds
                        // "a.m[1]" and then "a.m[1][2]".
                        if (path == null)
                            path = name;
                        else if (e > 1)
                            path = path + "[" + elements[e];
                        else
                            path = path + "." + name;

                        // A path already built is only walked through, and tokens are created only
                        // for steps that are missing. For "a.b[0]" = "x" and then "a.b[1]" = "y",
                        // the first key creates property "a" holding an object, the array property
                        // "b" inside it, and the value "x"; the second key reuses "a", finds "b"
                        // and appends "y", giving {"a":{"b":["x","y"]}}.
                        if (!_Toks.ContainsKey(path))
                        {
                            Newtonsoft.Json.Linq.JToken _JToken = null;
                            Newtonsoft.Json.Linq.JToken ptok = null;
                            if (parentpath != null)
                                _Toks.TryGetValue(parentpath, out ptok);

                            // A bracketed name whose parent is not an array needs the array
                            // property itself. It is looked up by its bare name in the parent
                            // object, or in the root object when the parent is neither an object
                            // nor a property that holds an object.
                            if (name.Contains("[") && !(ptok is Newtonsoft.Json.Linq.JArray))
                            {
                                Newtonsoft.Json.Linq.JObject jobj;
                                if (ptok is Newtonsoft.Json.Linq.JObject jo)
                                    jobj = jo;
                                else if (ptok is Newtonsoft.Json.Linq.JProperty jp)
                                {
                                    if (jp.Value is Newtonsoft.Json.Linq.JObject jop)
                                        jobj = jop;
                                    else
                                        jobj = _JObject;
                                }
                                else
                                    jobj = _JObject;

                                // TryGetValue returns the property's value, so an existing array
                                // becomes the parent directly and is handled by the array branch
                                // below.
                                if (!jobj.TryGetValue(prevname, out Newtonsoft.Json.Linq.JToken jtok))
                                {
                                    // The new array property is recorded under the path without
                                    // its last index, so stepping to "a.b[0]" records "a.b".
                                    string parentpath1 = path.Substring(0, path.LastIndexOf("["));
                                    Newtonsoft.Json.Linq.JProperty jpa = new Newtonsoft.Json.Linq.JProperty(element, new Newtonsoft.Json.Linq.JArray());
                                    jobj.Add(jpa);
                                    ptok = jpa;
                                    _Toks.Add(parentpath1, jpa);
                                }
                                else
                                    ptok = jtok;
                            }

                            // For named members _Toks holds the JProperty, so the member's value
                            // decides whether a property is added to an object or an item to an
                            // array.
                            if (ptok is Newtonsoft.Json.Linq.JProperty jp1)
                            {
                                if (jp1.Value is Newtonsoft.Json.Linq.JObject jop)
                                {
                                    if (i == num - 1)
                                        _JToken = new Newtonsoft.Json.Linq.JProperty(name, new Newtonsoft.Json.Linq.JValue(kvp.Value));
                                    else
                                        _JToken = new Newtonsoft.Json.Linq.JProperty(name, new Newtonsoft.Json.Linq.JObject());

                                    jop.Add(_JToken);
                                }
                                else if (jp1.Value is Newtonsoft.Json.Linq.JArray jap)
                                {
                                    // Inside an array, an index that is not the part's last gets a
                                    // nested array, so "m[1][2]" puts an array at the first index
                                    // and the value or object at the second.
                                    if (e != (items - 1))
                                        _JToken = new Newtonsoft.Json.Linq.JArray();
                                    else
                                    {
                                        // The last part of the key gets its value, always as a
                                        // JSON string; earlier parts get an empty object for the
                                        // following parts to fill.
                                        if (i == num - 1)
                                            _JToken = new Newtonsoft.Json.Linq.JValue(kvp.Value);
                                        else
                                            _JToken = new Newtonsoft.Json.Linq.JObject();
                                    }

                                    jap.Add(_JToken);
                                }
                            }
                            else if (ptok is Newtonsoft.Json.Linq.JObject jp2)
                            {
                                if (i == num - 1)
                                    _JToken = new Newtonsoft.Json.Linq.JProperty(name, new Newtonsoft.Json.Linq.JValue(kvp.Value));
                                else
                                    _JToken = new Newtonsoft.Json.Linq.JProperty(name, new Newtonsoft.Json.Linq.JObject());

                                jp2.Add(_JToken);
                            }
                            else if (ptok is Newtonsoft.Json.Linq.JArray jp3)
                            {
                                if (e != (items - 1))
                                    _JToken = new Newtonsoft.Json.Linq.JArray();
                                else
                                {
                                    if (i == num - 1)
                                        _JToken = new Newtonsoft.Json.Linq.JValue(kvp.Value);
                                    else
                                        _JToken = new Newtonsoft.Json.Linq.JObject();
                                }

                                jp3.Add(_JToken);
                            }
                            else
                            {
                                // With no parent token the step is a top-level name, and its
                                // property goes onto the root object.
                                if (i == num - 1)
                                    _JToken = new Newtonsoft.Json.Linq.JProperty(name, new Newtonsoft.Json.Linq.JValue(kvp.Value));
                                else
                                    _JToken = new Newtonsoft.Json.Linq.JProperty(name, new Newtonsoft.Json.Linq.JObject());

                                _JObject.Add(_JToken);
                            }

                            // Every step's token is recorded, leaf values included, so a later key
                            // with the same prefix finds it instead of adding a duplicate.
                            _Toks.Add(path, _JToken);
                        }

                        // parentpath follows the same rule as path, so at the next step it names
                        // this step for the parent lookup.
                        if (parentpath == null)
                            parentpath = name;
                        else if (e > 1)
                            parentpath = parentpath + "[" + elements[e];
                        else
                            parentpath = parentpath + "." + name;

                        e++;
                    } while (e < items);
                }
            }
        }
        #endregion
    }
}
