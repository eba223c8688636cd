/*
 * Saves a document's anonymous flag, username and password so undo/redo can put them back. Restore
 * reads the live values into a new memento before writing the saved ones, so the memento it
 * returns reverses this one.
 */
using System.Collections;
using MementoBase;
using OPCUAClientEditor;

namespace CredentialsMementos
{
    internal class CredentialsMemento: DocumentMementoBase
    {
        bool savedIsAnonymous;
        object savedUsername;
        object savedPassword;
        int documentIndex;

        public CredentialsMemento(int index, bool isAnonymous, string username, string password)
        {
            documentIndex = index;
            savedIsAnonymous = isAnonymous;
            savedUsername = username;
            savedPassword = password;
        }

        public override Memento.IMemento<ArrayList> Restore(ArrayList items)
        {
            OPCUADocument document = (OPCUADocument)items[documentIndex];
            // Captured before the writes below. Taking it afterwards would record the values just
            // restored, and redo would change nothing.
            CredentialsMemento redo = new CredentialsMemento(documentIndex, document.IsAnonymous, document.Username, document.Password);

            document.InUndoRedo = true;

            document.IsAnonymous = savedIsAnonymous;
            document.Username = (string)savedUsername;
            document.Password = (string)savedPassword;

            document.InUndoRedo = false;
            return redo;
        }
    }
}
