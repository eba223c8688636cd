using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using App.Parsing;
using GrammarAnalysis;
using Grammatica.Runtime;
using MibSharp.Type;
using MibSharp.Value;
using static App.Parsing.ExpressionConstants;

namespace MibSharp
{
    /// <summary>
    /// Loads MIB files: parses each module, reads its symbols and places their object identifiers
    /// in one tree. A module imported from is loaded from a file beside the importing one, named as
    /// the module (bare or with .mib, .my, .txt, .mi2). The SMI modules are not read: the object
    /// identifiers they define are known (<see cref="DefaultContext"/>) and their macros are
    /// keywords of the grammar.
    /// </summary>
    public class MibLoader
    {
        private static readonly string[] smiModules = { "SNMPv2-SMI", "SNMPv2-TC", "SNMPv2-CONF", "RFC1155-SMI", "RFC1065-SMI", "RFC-1212", "RFC-1215" };
        private static readonly string[] extensions = { "", ".mib", ".my", ".txt", ".mi2" };

        private readonly List<MibModule> modules = new List<MibModule>();
        private readonly DefaultContext defaultContext = new DefaultContext();

        public MibLoaderLog Log { get; } = new MibLoaderLog();

        /// <summary>The modules loaded, imported ones included.</summary>
        public IList<MibModule> Modules => modules;

        /// <summary>The top nodes of the object identifier tree of the loaded modules.</summary>
        public IList<ObjectIdentifierValue> Roots => defaultContext.Roots;

        /// <summary>
        /// Loads the file and the modules it imports from; returns its first module, or null when
        /// the file cannot be parsed (the error is in the log).
        /// </summary>
        public MibModule Load(string fileName)
        {
            Node root;
            try
            {
                using (TextReader reader = File.OpenText(fileName))
                    root = new ExpressionParser(reader, new TreeAnalyzer()).Parse();
            }
            catch (ParseException e)
            {
                Log.AddError(new FileLocation(fileName, e.Line, e.Column), e.Message);
                return null;
            }
            MibModule first = null;
            foreach (Node definition in Children(root, MODULE_DEFINITION))
            {
                MibModule module = ReadModule(definition, fileName);
                first ??= module;
            }
            return first;
        }

        private MibModule ReadModule(Node definition, string fileName)
        {
            var module = new MibModule(Image(definition[0][0]), fileName);
            modules.Add(module);
            Node body = Child(definition, MODULE_BODY);
            foreach (Node from in Children(Child(body, IMPORT_LIST), SYMBOLS_FROM_MODULE))
                Import(module, (Token)from[from.Count - 1], fileName);

            var pending = new List<(MibSymbol Symbol, Node Value)>();
            foreach (Node assignment in Children(body, ASSIGNMENT))
            {
                Node node = assignment[0];
                if (node.Id == (int)MACRO_DEFINITION)
                    continue;
                var name = (Token)node[0];
                var symbol = new MibSymbol(Location(fileName, name), name.Image, ReadType(Child(node, TYPE)), null);
                module.Add(symbol);
                if (node.Id == (int)VALUE_ASSIGNMENT)
                    pending.Add((symbol, Child(node, VALUE)));
            }

            // A value may name a symbol assigned further on: resolve until no more can be.
            var context = new CompoundContext(module, defaultContext);
            int count;
            do
            {
                count = pending.Count;
                pending.RemoveAll(p => ReadValue(p.Symbol, p.Value, context));
            }
            while (pending.Count > 0 && pending.Count < count);
            foreach (var p in pending)
                Log.AddError(p.Symbol.Location, "cannot resolve the value of " + p.Symbol.Name);

            foreach (MibSymbol symbol in module.Symbols)
                symbol.Type = symbol.Type.Initialize(symbol, Log);
            return module;
        }

        private void Import(MibModule module, Token name, string fileName)
        {
            if (Array.IndexOf(smiModules, name.Image) >= 0)
                return;
            string dir = Path.GetDirectoryName(Path.GetFullPath(fileName));
            string file = extensions.Select(e => Path.Combine(dir, name.Image + e)).FirstOrDefault(File.Exists);
            if (file != null && !modules.Exists(m => m.Name == name.Image || m.File == file))
                Load(file);
            MibModule imported = modules.Find(m => m.Name == name.Image);
            if (imported != null)
                module.Imports.Add(imported);
            else
                Log.AddWarning(Location(fileName, name), "module " + name.Image + " not found");
        }

        private MibType ReadType(Node type)
        {
            Node node = type[0];
            var id = (ExpressionConstants)node.Id;
            switch (id)
            {
                case NULL_TYPE:
                    return new NullType();
                case OBJECT_IDENTIFIER_TYPE:
                    return new ObjectIdentifierType();
                case DEFINED_TYPE:
                    return new TypeReference(Image(node[0]));
                case TAGGED_TYPE:
                    return ReadType(Child(node, TYPE));
                case SNMP_OBJECT_TYPE_MACRO_TYPE:
                    return ReadSnmpType(new SnmpObjectType(), node);
            }
            if (id >= SNMP_MODULE_IDENTITY_MACRO_TYPE && id <= SNMP_AGENT_CAPABILITIES_MACRO_TYPE)
                return ReadSnmpType(new SnmpType(Image(node[0])), node);
            // A built-in type is named by its keywords: "INTEGER", "OCTET STRING", "SEQUENCE OF" ...
            var keywords = new List<string>();
            for (int i = 0; i < node.Count; i++)
                if (node[i].Id >= (int)DEFINITIONS && node[i].Id <= (int)CREATION_REQUIRES)
                    keywords.Add(Image(node[i]));
            return new TypeReference(string.Join(" ", keywords));
        }

        private MibType ReadSnmpType(SnmpType type, Node macro)
        {
            for (int i = 1; i < macro.Count; i++)
            {
                Node part = macro[i];
                if (part.Id == (int)SNMP_DESCR_PART && type.Description == null)
                    type.Description = Unquote(Image(part[1]));
                else if (part.Id == (int)SNMP_SYNTAX_PART && type is SnmpObjectType objectType)
                    objectType.Syntax = ReadType(part[1]);
            }
            return type;
        }

        /// <summary>
        /// Sets the symbol's value from an object identifier value ("{ parent 3 }", "{ iso(1) 3 }");
        /// other values are not kept. False while it names a symbol whose value is not read yet.
        /// </summary>
        private bool ReadValue(MibSymbol symbol, Node value, IMibContext context)
        {
            Node node = value[0];
            if (node.Id == (int)NULL_VALUE)
                symbol.Value = new NullValue();
            if (node.Id != (int)BIT_OR_OBJECT_IDENTIFIER_VALUE)
                return true;
            ObjectIdentifierValue oid = null;
            foreach (Node component in Children(node, NAME_VALUE_COMPONENT))
            {
                Node part = component[component.Count - 1][0];
                string name = part.Id == (int)NUMBER_STRING ? null : Image(part.Id == (int)NAME_AND_NUMBER ? part[0] : part);
                long? number = part.Id == (int)NUMBER_STRING ? long.Parse(Image(part))
                    : part.Id == (int)NAME_AND_NUMBER ? long.Parse(Image(part[2])) : null;
                if (oid != null)
                    oid = number != null ? oid.GetChild(number.Value, name) : oid.FindChild(name);
                else if (number != null)
                    oid = defaultContext.GetRoot(number.Value, name);
                else
                    oid = context.FindSymbol(name, true)?.Value as ObjectIdentifierValue;
                if (oid == null)
                    return false;
            }
            if (oid != null)
            {
                if (oid.Symbol == null)
                {
                    oid.Symbol = symbol;
                    oid.Name = symbol.Name;
                }
                symbol.Value = oid;
            }
            return true;
        }

        private static IEnumerable<Node> Children(Node node, ExpressionConstants id)
        {
            for (int i = 0; node != null && i < node.Count; i++)
                if (node[i].Id == (int)id)
                    yield return node[i];
        }

        private static Node Child(Node node, ExpressionConstants id)
        {
            return Children(node, id).FirstOrDefault();
        }

        private static string Image(Node token)
        {
            return ((Token)token).Image;
        }

        private static string Unquote(string text)
        {
            return text.Substring(1, text.Length - 2).Replace("\"\"", "\"");
        }

        private static FileLocation Location(string fileName, Token token)
        {
            return new FileLocation(fileName, token.StartLine, token.StartColumn);
        }

        /// <summary>The default callbacks, which build the parse tree the loader reads.</summary>
        private sealed class TreeAnalyzer : AnalyzerBase
        {
        }
    }
}
