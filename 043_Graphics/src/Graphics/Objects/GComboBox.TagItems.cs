/*
 * Routes the combo box's selection-index and selection-text change notifications to their
 * processing methods. It also defines three small data classes describing how combo box entries
 * bind to tags: a runtime item (tag name and index), a tag item (tag, member, property and two
 * indices) and a tag holding several property names. Equality and comparison match names
 * case-insensitively under the current culture and indices exactly. Disposal only drops the string
 * and array references.
 */
using System;
using System.Linq;
using System.Windows.Controls;
using System.Windows;
using Kernel.Tag;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit;
using System.Xml.Serialization;
using ConfigSuite.AttributeHelper;
using Graphics.Objects.Properties;

namespace Graphics.Objects
{
    public partial class GComboBox : AbstractGObjectWithActionRotatable, ICloneable, IEventHandler, INumberOfDecimals
    {
        /// <summary>
        /// Thin entry point that forwards an index change to ProcessSelectedIndexChanged.
        /// </summary>
        private void HandleSelectedIndexChanged()
        {
            ProcessSelectedIndexChanged();
        }

        /// <summary>
        /// Forwards a text change to ProcessSelectedTextChanged.
        /// </summary>
        private void HandleSelectedTextChanged()
        {
            ProcessSelectedTextChanged();
        }
    }

    /// <summary>
    /// GetHashCode and Equals agree, so instances can serve as keys in dictionaries or hash sets.
    /// </summary>
    public class GComboBoxRuntimeItem : IEquatable<GComboBoxRuntimeItem>, IDisposable
    {
        private bool disposed = false;
        public string TagName;
        public int   Index;

        public override int GetHashCode ()
		{
            // Hash is the tag name's case-insensitive hash plus the index, matching the
            // comparison used by Equals.
            return StringComparer.CurrentCultureIgnoreCase.GetHashCode (TagName) + Index;
        }

        public bool Equals (GComboBoxRuntimeItem other)
		{
            // Example: "Tank1" and "TANK1" with Index 2 on both are equal; the same names with
            // indices 2 and 3 are not.
            if (!TagName.Equals (other.TagName, StringComparison.CurrentCultureIgnoreCase)) {
                return false;
            }
            return Index.Equals (other.Index);
        }

        public virtual void Dispose ()
		{
            Dispose (true);
            GC.SuppressFinalize (this);
        }

        /// <summary>
        /// Only the managed string reference is released, and only when called with disposing true.
        /// </summary>
        protected void Dispose (bool disposing)
		{
            if (disposed == true)
                return;

            if (disposing) {
                TagName = null;
            }
        }
    }

    public class GComboBoxTagItem : IEquatable<GComboBoxTagItem>, IDisposable
    {
        private bool disposed = false;
        public string TagName;
        public string MemberName;
        public string Property;
        public int   Index;
        public int   TagIndex;

        public override int GetHashCode ()
        {
            // Each string is hashed with the same case-insensitive comparer that Equals uses, so
            // "Level" and "LEVEL" give equal hashes.
            return StringComparer.CurrentCultureIgnoreCase.GetHashCode (TagName) + StringComparer.CurrentCultureIgnoreCase.GetHashCode (MemberName) + StringComparer.CurrentCultureIgnoreCase.GetHashCode (Property) + Index + TagIndex;
        }

        /// <summary>
        /// Fields are checked in order: tag, member, property, index, then tag index. The first
        /// mismatch returns false.
        /// </summary>
        public bool Equals (GComboBoxTagItem other)
        {
            if (!TagName.Equals (other.TagName, StringComparison.CurrentCultureIgnoreCase)) {
                return false;
            }
            if (!MemberName.Equals (other.MemberName, StringComparison.CurrentCultureIgnoreCase)) {
                return false;
            }
            if (!Property.Equals (other.Property, StringComparison.CurrentCultureIgnoreCase)) {
                return false;
            }
            if (!Index.Equals (other.Index)) {
                return false;
            }
            return TagIndex.Equals (other.TagIndex);
        }

        public virtual void Dispose ()
        {
            Dispose (true);
            GC.SuppressFinalize (this);
        }

        protected void Dispose (bool disposing)
        {
            if (disposed == true)
                return;

            if (disposing) {
                TagName     = null;
                MemberName  = null;
                Property    = null;
            }
        }
    }

    /// <summary>
    /// Groups one tag and member with several property names, and compares itself against a
    /// GComboBoxTagItem rather than against its own type.
    /// </summary>
    public class GComboBoxTag : IComparable<GComboBoxTagItem>, IDisposable
	{
        private bool disposed = false;
        public string TagName;
        public string MemberName;
        public string[] Properties;
        public int   Index;

        /// <summary>The tag's name without its member part (the text before ';').</summary>
        public string Path => TagName?.Split(';')[0];

        /// <summary>
        /// Returns 0 only when tag name, member name (both ignoring case) and index all match. The
        /// other item's Property and TagIndex are not consulted, and any difference returns 1.
        /// </summary>
        public int CompareTo (GComboBoxTagItem other)
        {
            if (!TagName.Equals (other.TagName, StringComparison.CurrentCultureIgnoreCase)) {
                return 1;
            }
            if (!MemberName.Equals (other.MemberName, StringComparison.CurrentCultureIgnoreCase)) {
                return 1;
            }
            if (other.Index != Index)
			{
                return 1;
			}

            return 0;
        }

        public virtual void Dispose ()
        {
            Dispose (true);
            GC.SuppressFinalize (this);
        }

        protected void Dispose (bool disposing)
        {
            if (disposed == true)
                return;

            // Clears the Properties array reference along with the two strings.
            if (disposing) {
                TagName     = null;
                MemberName  = null;
                Properties  = null;
            }
        }
    }
}
