/*
 * Wraps a GSymbol in the rotatable script base and also keeps its own untyped reference to the
 * same symbol.
 */
namespace SymbolScripts
{
    class SymbolScript : RotatableScripts.ScriptRotatableObject, Graphics.Objects.ScriptObjects.ISymbol, Graphics.Objects.ScriptObjects.IAbstractGObjectRotatable, Graphics.Objects.ScriptObjects.IAbstractGObject
    {
        public SymbolScript(Graphics.Objects.GSymbol wrappedSymbol) : base(wrappedSymbol)
        {
            _symbol = wrappedSymbol;
        }

        object _symbol;
    }
}
