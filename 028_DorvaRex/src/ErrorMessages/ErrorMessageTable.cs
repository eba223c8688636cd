/*
 * Maps integer error codes to English messages describing connect, read and write failures. The
 * codes are sparse, leaving gaps such as 4 and 6 to 10.
 */
using System.Collections.Generic;

namespace ErrorMessages
{
    internal class ErrorMessageTable
    {
        /// <summary>
        /// This dictionary is public, static and mutable, so every caller shares one instance and
        /// any of them can change it. Indexing it with a missing code throws KeyNotFoundException.
        /// </summary>
        public static Dictionary<int, string> ErrorTexts = new Dictionary<int, string>
        {
            { 1, "Unexpected exception on connect." },
            { 2, "Unexpected exception on disconnect." },
            { 3, "Unexpected exception on read." },
            { 5, "It wasn't possible to read the item from the document because it wasn't initialized correctly." },
            { 11, "Invalid parameters." },
            { 12, "The Address/HOST cannot be null or empty." },
            { 31, "You just can read a bit on SINT, INT, USINT and UINT types." },
            { 34, "Status from read was not 'OK'." },
            { 35, "Tag was not possible to add as tag." },
            { 36, "Invalid name to read." },
            { 37, "Value return null on read." },
            { 40, "Unexpected exception on write." },
            { 41, "You just can write a bit on SINT, INT, USINT and UINT types." },
            { 44, "Status from write was not 'OK'." },
            { 45, "Error when try parse value to write." },
            { 46, "Invalid bit position on write." },
            { 50, "String type isn't implemented, waiting for updated api." }
        };

        /// <summary>
        /// The constructor does nothing, and no instance is needed to reach the static table.
        /// </summary>
        public ErrorMessageTable()
        {
        }
    }
}
