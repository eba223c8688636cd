using System.Collections.Generic;

namespace MibSharp
{
    /// <summary>
    /// A MIB module (one "DEFINITIONS ::= BEGIN ... END") and the symbols it assigns.
    /// </summary>
    public class MibModule : IMibContext
    {
        private readonly List<MibSymbol> symbols = new List<MibSymbol>();
        private readonly Dictionary<string, MibSymbol> byName = new Dictionary<string, MibSymbol>();
        private readonly List<MibModule> imports = new List<MibModule>();

        public MibModule(string name, string file)
        {
            Name = name;
            File = file;
        }

        public string Name { get; }

        public string File { get; }

        /// <summary>The symbols in the order the module assigns them.</summary>
        public IList<MibSymbol> Symbols => symbols;

        /// <summary>The loaded modules this one imports from.</summary>
        public IList<MibModule> Imports => imports;

        internal void Add(MibSymbol symbol)
        {
            symbols.Add(symbol);
            byName[symbol.Name] = symbol;
        }

        public MibSymbol FindSymbol(string name, bool expanded)
        {
            if (byName.TryGetValue(name, out MibSymbol symbol))
                return symbol;
            if (expanded)
            {
                foreach (MibModule module in imports)
                {
                    symbol = module.FindSymbol(name, false);
                    if (symbol != null)
                        return symbol;
                }
            }
            return null;
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
