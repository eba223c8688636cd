using System;

namespace OldParserLegacy
{
    /// <summary>
    /// Eccezione lanciata dal parser dei progetti in caso di tag chiuso prima che sia disponibile sia il gruppo che il nome
    /// </summary>
    internal class IncompleteTagException : Exception
    {
        private string tagName;
        private int address;

        /// <summary>
        /// Crea una nuova eccezione <see cref="IncompleteTagException"/>
        /// </summary>
        /// <param name="address">Indirizzo del tag</param>
        /// <param name="tagName">Nome del tag</param>
        public IncompleteTagException(int address, string tagName, string msg) : base(msg)
        {
            // This copy in the legacy namespace is a separate type, so handlers must catch each
            // type on its own.
            this.address = address;
            this.tagName = tagName;
        }

        /// <summary>
        /// Nome del tag che ha causato il problema
        /// </summary>
        public string TagName { get { return tagName; } }
        /// <summary>
        /// The tag address passed to the constructor.
        /// </summary>
        public int Address { get { return address; } }
    }
}
