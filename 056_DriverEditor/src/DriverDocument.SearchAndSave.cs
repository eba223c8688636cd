/*
 * Searches tag text held in driver properties and saves driver documents, keeping property values
 * in step between a document and the document its channel path points to. SearchTags splits the
 * property text into lines and enumerates the tags in each line. It normalises case and a leading
 * '@', then matches by exact text, an '@' prefix, '*' wildcards or a substring, and adds a message
 * from CreateTagReference for each hit. Save creates the target folder, syncs device values,
 * builds the DLL, then calls the base save. GetChannelName resolves the .chnl path, and
 * CopyDeviceValue and ApplyDocumentProperties copy properties by name in opposite directions,
 * skipping names listed in WorksheetProps.
 */
using Editors;
using Kernel.Helpers;
using Kernel.Messages;
using Kernel.Tag;
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DriverEditor.Objects.Properties;

namespace DriverEditor
{
    public partial class DriverDocument : AbstractDocument, IDriverDocument, IDriverAsDeviceDocument
    {
        /// <summary>
        /// Adds one message to list for every tag in property that matches searchEntry under the
        /// chosen case and whole-word options. The kind of reference attached depends on which
        /// keyword the text of ed.GetReferenceInfo() contains.
        /// </summary>
        public override void SearchTags(string searchEntry, string property, List<MessageData> list, EditorReference ed, bool isCaseSensitive, bool isMatchWholeWord, int line = -1, int column = -1, int rowGroup = -1, int tableLine = -1, int tableColumn = -1, int Inline = -1, int TableCellInline = -1)
        {
            string AsanetString, AsanString;
            // Only text containing '@' can hold tags, so null, empty or '@'-free property text
            // returns at once and leaves list unchanged.
            if (string.IsNullOrEmpty(property) || !property.Contains('@'))
            {
                return;
            }
            // Each line gets its own TagEnumerator, so Current.Position comes from an enumerator
            // built over that line alone.
            List<string> Properties = property.Split('\n').ToList();
            foreach (var item in Properties)
            {
                TagEnumerator enumerator = new TagEnumerator(item, null);
                for (; enumerator.MoveNext();)
                {
                    // Case-insensitive search uppercases both sides, so "motor" and "MOTOR"
                    // compare equal; a null searchEntry would throw here.
                    if (isCaseSensitive)
                    {
                        AsanetString = enumerator.Current.TagFull;
                        AsanString = searchEntry;
                    }
                    else
                    {
                        AsanetString = enumerator.Current.TagFull.ToUpper();
                        AsanString = searchEntry.ToUpper();
                    }
                    // A leading '@' is dropped from both sides so "@Motor" and "Motor" compare
                    // alike.
                    if (AsanetString.StartsWith('@'.ToString()))
                    {
                        AsanetString = AsanetString.Substring(1);
                    }
                    if (AsanString.StartsWith('@'.ToString()))
                    {
                        AsanString = AsanString.Substring(1);
                    }
                    // Whole-word mode needs exact equality after normalising; a searchEntry of "*"
                    // matches every tag.
                    if (isMatchWholeWord)
                    {
                        if (AsanetString.Equals(AsanString) || searchEntry == "*")
                        {
                            // When the reference info contains "Enable", a new reference carries
                            // the tag's position and full length. Info containing "Tag" reuses ed
                            // itself, and any other info gets a reference built from the info text
                            // alone. The casts need ed to be a DriverEditorReference, or they
                            // throw InvalidCastException.
                            if (ed.GetReferenceInfo().Contains("Enable"))
                            {
                                list.Add(CreateTagReference(enumerator.Current.TagFull, new DriverEditorReference(((DriverEditorReference)ed).GetReferenceInfo(), enumerator.Current.Position, enumerator.Current.TagFull.Length)));
                            }
                            else if (ed.GetReferenceInfo().Contains("EnableRead"))
                            {
                                list.Add(CreateTagReference(enumerator.Current.TagFull, new DriverEditorReference(((DriverEditorReference)ed).GetReferenceInfo(), enumerator.Current.Position, enumerator.Current.TagFull.Length)));
                            }
                            else if (ed.GetReferenceInfo().Contains("Tag"))
                            {
                                list.Add(CreateTagReference(enumerator.Current.TagFull, ed));
                            }
                            else
                            {
                                list.Add(CreateTagReference(enumerator.Current.TagFull, new DriverEditorReference(((DriverEditorReference)ed).GetReferenceInfo())));
                            }
                        }
                    }
                    else if (AsanString.StartsWith('@'.ToString()))
                    {
                        AsanString = AsanString.Substring(1);
                        if (AsanetString.StartsWith(AsanString) || searchEntry == "@*")
                        {
                            if (ed.GetReferenceInfo().Contains("Enable"))
                            {
                                // Outside whole-word mode the highlighted length is
                                // searchEntry.Length + 1 rather than the tag's length; "@@Mo"
                                // gives 5.
                                list.Add(CreateTagReference(enumerator.Current.TagFull, new DriverEditorReference(((DriverEditorReference)ed).GetReferenceInfo(), enumerator.Current.Position, searchEntry.Length + 1)));
                            }
                            else if (ed.GetReferenceInfo().Contains("EnableRead"))
                            {
                                list.Add(CreateTagReference(enumerator.Current.TagFull, new DriverEditorReference(((DriverEditorReference)ed).GetReferenceInfo(), enumerator.Current.Position, searchEntry.Length + 1)));
                            }
                            else if (ed.GetReferenceInfo().Contains("Tag"))
                            {
                                list.Add(CreateTagReference(enumerator.Current.TagFull, ed));
                            }
                            else
                            {
                                list.Add(CreateTagReference(enumerator.Current.TagFull, new DriverEditorReference(((DriverEditorReference)ed).GetReferenceInfo())));
                            }
                        }
                    }
                    else if (AsanString.StartsWith("*") && AsanString.EndsWith("*"))
                    {
                        AsanString = AsanString.Replace("*", "");
                        if (AsanetString.Contains(AsanString))
                        {
                            if (ed.GetReferenceInfo().Contains("Enable"))
                            {
                                list.Add(CreateTagReference(enumerator.Current.TagFull, new DriverEditorReference(((DriverEditorReference)ed).GetReferenceInfo(), enumerator.Current.Position, searchEntry.Length + 1)));
                            }
                            else if (ed.GetReferenceInfo().Contains("EnableRead"))
                            {
                                list.Add(CreateTagReference(enumerator.Current.TagFull, new DriverEditorReference(((DriverEditorReference)ed).GetReferenceInfo(), enumerator.Current.Position, searchEntry.Length + 1)));
                            }
                            else if (ed.GetReferenceInfo().Contains("Tag"))
                            {
                                list.Add(CreateTagReference(enumerator.Current.TagFull, ed));
                            }
                            else
                            {
                                list.Add(CreateTagReference(enumerator.Current.TagFull, new DriverEditorReference(((DriverEditorReference)ed).GetReferenceInfo())));
                            }
                        }
                    }
                    else if (AsanString.StartsWith("*"))
                    {
                        AsanString = AsanString.Substring(1);
                        if (AsanetString.EndsWith(AsanString))
                        {
                            if (ed.GetReferenceInfo().Contains("Enable"))
                            {
                                list.Add(CreateTagReference(enumerator.Current.TagFull, new DriverEditorReference(((DriverEditorReference)ed).GetReferenceInfo(), enumerator.Current.Position, searchEntry.Length + 1)));
                            }
                            else if (ed.GetReferenceInfo().Contains("EnableRead"))
                            {
                                list.Add(CreateTagReference(enumerator.Current.TagFull, new DriverEditorReference(((DriverEditorReference)ed).GetReferenceInfo(), enumerator.Current.Position, searchEntry.Length + 1)));
                            }
                            else if (ed.GetReferenceInfo().Contains("Tag"))
                            {
                                list.Add(CreateTagReference(enumerator.Current.TagFull, ed));
                            }
                            else
                            {
                                list.Add(CreateTagReference(enumerator.Current.TagFull, new DriverEditorReference(((DriverEditorReference)ed).GetReferenceInfo())));
                            }
                        }
                    }
                    else if (AsanString.EndsWith("*"))
                    {
                        AsanString = AsanString.Replace("*", "");
                        if (AsanetString.StartsWith(AsanString))
                        {
                            if (ed.GetReferenceInfo().Contains("Enable"))
                            {
                                list.Add(CreateTagReference(enumerator.Current.TagFull, new DriverEditorReference(((DriverEditorReference)ed).GetReferenceInfo(), enumerator.Current.Position, searchEntry.Length + 1)));
                            }
                            else if (ed.GetReferenceInfo().Contains("EnableRead"))
                            {
                                list.Add(CreateTagReference(enumerator.Current.TagFull, new DriverEditorReference(((DriverEditorReference)ed).GetReferenceInfo(), enumerator.Current.Position, searchEntry.Length + 1)));
                            }
                            else if (ed.GetReferenceInfo().Contains("Tag"))
                            {
                                list.Add(CreateTagReference(enumerator.Current.TagFull, ed));
                            }
                            else
                            {
                                list.Add(CreateTagReference(enumerator.Current.TagFull, new DriverEditorReference(((DriverEditorReference)ed).GetReferenceInfo())));
                            }
                        }
                    }
                    else
                    {
                        // Plain text matches anywhere inside the tag. In this branch "Enable" uses
                        // the tag's length, and the ed-reusing case checks for "Tags List" instead
                        // of "Tag".
                        if (AsanetString.Contains(AsanString) || searchEntry == "*")
                        {
                            if (ed.GetReferenceInfo().Contains("Enable"))
                            {
                                list.Add(CreateTagReference(enumerator.Current.TagFull, new DriverEditorReference(((DriverEditorReference)ed).GetReferenceInfo(), enumerator.Current.Position, enumerator.Current.TagFull.Length)));
                            }
                            else if (ed.GetReferenceInfo().Contains("EnableRead"))
                            {
                                list.Add(CreateTagReference(enumerator.Current.TagFull, new DriverEditorReference(((DriverEditorReference)ed).GetReferenceInfo(), enumerator.Current.Position, searchEntry.Length + 1)));
                            }
                            else if (ed.GetReferenceInfo().Contains("Tags List"))
                            {
                                list.Add(CreateTagReference(enumerator.Current.TagFull, ed));
                            }
                            else
                            {
                                list.Add(CreateTagReference(enumerator.Current.TagFull, new DriverEditorReference(((DriverEditorReference)ed).GetReferenceInfo())));
                            }
                        }
                    }
                }
                // The enumerator is disposed after each line before the next line gets a new one.
                enumerator.Dispose();
                enumerator = null;
            }
        }

        /// <summary>
        /// Saves the document after syncing device values and building the DLL.
        /// </summary>
        public override void Save()
        {
            // The folder of Path is created first so the write does not fail on a new location.
            if (!Directory.Exists(System.IO.Path.GetDirectoryName(Path)))
            {
                Directory.CreateDirectory(System.IO.Path.GetDirectoryName(Path));
            }
            if (this.IsDriverDevice)
            {
                if (this.IsDirty)
                {
                    SendDeviceValue();
                }
            }
            else
            {
                // ApplyDocumentProperties sets IsUpdatingDeviceInfo around its call to Save.
                // Skipping CopyDeviceValue then keeps the values it just pushed from being
                // overwritten by the channel document's values.
                if (!this.IsUpdatingDeviceInfo)
                {
                    CopyDeviceValue();
                }
            }
            // BuildDll runs before base.Save, so the build happens even if the base save later
            // fails.
            BuildDll(false);
            base.Save();
        }
		/// <summary>
		/// Builds the DLL, then hands off to the base save-as or to SaveAsDevice depending on
		/// IsDriverDevice; no device values are synced here.
		/// </summary>
		public override void SaveAs()
        {
            BuildDll(false);
            if (!IsDriverDevice)
            {
                base.SaveAs();
                return;
            }
            else
            {
                this.SaveAsDevice();
                return;
            }
        }
        /// <summary>
        /// Marks the document as having a file and calls base.Save directly. This skips the
        /// directory creation, value syncing and DLL build that Save performs.
        /// </summary>
        public void SaveForced()
        {
            if (!this.HasFile)
            {
                this.HasFile = true;
            }
            base.Save();
            return;
        }
        public override void SaveFileDialog_FileOk(object sender, CancelEventArgs e)
        {
        }

        /// <summary>
        /// Names in this list are excluded from property copying in both directions. The getter
        /// creates an empty list on first use, or after null is assigned, so callers never receive
        /// null.
        /// </summary>
        public List<string> WorksheetProps {

            get 
			{
                if (itemNames == null)
				{
                    itemNames = new List<string>();
                }

                return itemNames;
							
			}

            set { itemNames = value; }
}
        /// <summary>
        /// Builds the channel file path from the first two segments of FullNameDocument. "A\B\C"
        /// gives "A\B\B.chnl", prefixed with Paths.DriverPath when isFullPath is true. With no
        /// separator the name is returned unchanged, and segments beyond the second are ignored.
        /// </summary>
        public string GetChannelName(bool isFullPath)
        {
            string file = this.FullNameDocument;
            string[] parts = file.Split(System.IO.Path.DirectorySeparatorChar);
            if (parts.Length > 1)
            {
                if (isFullPath)
                {
                    file = System.IO.Path.Combine(Paths.DriverPath, parts[0]);
                }
                else
                {
                    file = parts[0];
                }

                string fileName = System.IO.Path.Combine(parts[1], parts[1] + ".chnl");

                return System.IO.Path.Combine(file, fileName);
            }

            return file;
        }
        /// <summary>
        /// Loads the document at the full channel path through the editor. Each of this document's
        /// properties not in WorksheetProps is then given the same-named property through Copy.
        /// Names missing from the loaded document are left untouched, and a missing editor or a
        /// document that is not a DriverDocument ends the method silently.
        /// </summary>
        public void CopyDeviceValue()
        {
            string projectName = GetChannelName(true);
            if (this.Editor == null) return;

            DriverDocument driverDoc = this.Editor.CreateDocument(projectName) as DriverDocument;

            if (driverDoc == null) return;

            for (int i = 0; i < PropsDocument.Count; i++)
            {
                var driverProp = PropsDocument[i];
                if (!WorksheetProps.Contains(driverProp.Name))
                {
                    var property = driverDoc.PropsDocument.FirstOrDefault(prop => prop.Name == driverProp.Name);

                    if (property != null) PropsDocument[i].Copy(property);
                }
            }
        }
        public void SendDeviceValue()
        {
        }
        /// <summary>
        /// Pushes this document's property values into d, the reverse direction of CopyDeviceValue.
        /// Names in WorksheetProps and names this document lacks are skipped.
        /// </summary>
        private void ApplyDocumentProperties(DriverDocument d, bool isSave)
        {
            if (d == null) return;

            // A null list is replaced with an empty one, so the comparison and loop below run
            // safely.
            if (d.PropsDocument == null)
                d.PropsDocument = new List<DriverDocumentProperty>();

            // When both sequences already compare equal, nothing is copied and d is neither saved
            // nor touched.
            if (PropsDocument.SequenceEqual(d.PropsDocument))
                return;

            // The dirty state is captured before copying so it can be restored if no save is
            // requested.
            bool isDirty = d.IsDirty;
            for (int i = 0; i < d.PropsDocument.Count; i++)
            {
                if (WorksheetProps.Contains(d.PropsDocument[i].Name)) continue;

                DriverDocumentProperty property = PropsDocument.FirstOrDefault(prop => prop.Name == d.PropsDocument[i].Name);

                if (property == null) continue;

                d.PropsDocument[i].Copy(property);
            }

            // IsUpdatingDeviceInfo is raised during d.Save so d does not pull values back from its
            // own channel document over the ones just applied.
            if (isSave)
            {
                d.IsUpdatingDeviceInfo = true;
                d.Save();
                d.IsUpdatingDeviceInfo = false;
            }
            else if (!isDirty)
            {
                d.IsDirty = false;
            }
        }
    }
}
