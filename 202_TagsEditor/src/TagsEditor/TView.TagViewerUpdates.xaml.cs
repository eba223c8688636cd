/*
 * Keeps the tag editor grid in step with tag changes and records property edits for undo. When a
 * tag's value changes in the kernel, TagViewerUpdateView finds the matching row and the changed
 * member, writes each changed property onto it, and refreshes the property panel if that row is
 * selected. Other methods refresh the TagTypes display with undo recording off, insert new tags
 * that belong to this document, choose the undo memento for a property name, and unwrap property
 * wrappers to get their tag.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using Kernel.Tag;
using WPFHelpers.DataVirtualization;
using System.Collections;
using System.Collections.Generic;
using TagsEditor.Controls.TagsList;
using Editors.Controls;
using TagsEditor.PropertyObjects;

namespace TagsEditor {
    public partial class TView : Grid, Editors.IView {

        #region updates reais in-place das mudanças de valor
        /// <summary>
        /// Método para ser executado quando uma tag seleciona no momento em que ocorre atualização
        /// de seu valor a partir de execução no núcleo Kernel
        /// </summary>
        public void TagViewerUpdateView(Kernel.Tag.ITag oTag, IEnumerable oChangedItems) {
            // This stays null unless a row's name matches the main tag, and a null value ends the
            // method before any property is changed.
            TagWrapper selectedTag = null;

            // Sobe até o gerenciador raiz da tag que disparou o evento
            TagManager manager = oTag.GetParent();
            while (manager.GetParent() != null) manager = manager.GetParent();

            // Só trata tags do documento carregado nesta view
            if (manager.Name != ((TDocument)Document).Manager.Name) return;

            // The enumerator is built from "@" plus the tag's atomic name, with a DynamicVector
            // cast to read its own AtomicName. Its Current gives MainTag, used to find the row,
            // and TagName, used to find the member inside that row's tag object.
            TagEnumerator tgi = new TagEnumerator((oTag is DynamicVector) ? "@" + ((DynamicVector)oTag).AtomicName : "@" + oTag.AtomicName, null);

            if (tgi.MoveNext()) {
                // Procura a linha da view que contém a tag principal
                for (int i = 0; i < ViewItems.Count; i++) {
                    // ViewItems and TagList.Items are read at the same index i, so both lists must
                    // stay in the same order.
                    if ((ViewItems[i] as ITypeString).AtomicName.CompareTo(tgi.Current.MainTag) == 0) {
                        selectedTag = ((DataWrapper<TagWrapper>)TagList.Items[i]).Data;

                        // A matched row whose tag is not cloned gets no changes; the method
                        // disposes the enumerator and returns.
                        if (!selectedTag.IsCloned) {
                            tgi.Dispose();
                            return;
                        }
                        break;
                    }
                }

                // No row matched the main tag name, so this view has nothing to update.
                if (selectedTag == null) {
                    tgi.Dispose();
                    return;
                }

                IEnumerator nodes = oChangedItems.GetEnumerator();
                try {
                    while (nodes.MoveNext()) {
                        // Each changed item is cast to TagViewerItem, so an item of any other type
                        // throws InvalidCastException.
                        TagViewerItem item = (TagViewerItem)nodes.Current;

                        // A row matched above, so selectedTag is set here.
                        ITag cTag = getPropertyForTagObject(oTag, oTag is TagManager).GetSelectedItem(tgi.Current.TagName, selectedTag.TagObject) as ITag;

                        // A "Comm" change copies the communication value string from the source
                        // tag onto the found member. Any other property goes through
                        // TagViewer.ChangePropertyValue. If the lookup returned null, the item is
                        // skipped.
                        if (item.Property.CompareTo("Comm") == 0) {
                            if (cTag != null) cTag.Comm.ValueString = oTag.Comm.ValueString;
                        } else if (cTag != null)
                            TagViewer.ChangePropertyValue(item, cTag);
                    }
                } finally {
                    // The non-generic IEnumerator has no Dispose, so it is disposed only if it
                    // also implements IDisposable, as foreach does.
                    if (nodes is IDisposable disposable) disposable.Dispose();
                }

                // Atualiza a propriedade exibida se a tag está selecionada na view ativa
                if (Document.Editor.Container.ActiveView.Document == Document && selectedTag == SelectedTag()) {
                    // This call takes a clone of oTag and the document's IsDTE flag, not the
                    // TagManager test used above, and its return value is discarded.
                    getPropertyForTagObject(oTag.Clone(), ((TDocument)Document).IsDTE);
                    SetSelectedProperty(selectedTag, false);
                }
            }

            // This is also reached when MoveNext found nothing, and in that case no row is
            // searched.
            tgi.Dispose();
        }
        #endregion


        public void UpdateTagTypes() {
            // Undo recording is off while the views refresh, so the refresh itself adds no undo
            // steps. If a refresh throws, allowUndoRedo stays false.
            allowUndoRedo = false;

            // Each in-use member is marked changed for "TagTypes", so views bound to it read that
            // property again.
            Items.ApplyToInUseMembers(t => t.SetChanged("TagTypes"));

            allowUndoRedo = true;
        }

        public void UpdateTagCommGroups() {
            // allowUndoRedo is switched off and straight back on, so after the call it is always
            // true.
            allowUndoRedo = false;

            allowUndoRedo = true;
        }

        public void TagsGrid_InsertNewTag(object oTag) {
            // A tag is inserted only if its parent's name equals this document's name. An argument
            // that is not an ITypeString throws on the cast.
            if (Document.Name == ((ITypeString)oTag).GetParent().Name) {
                Insert(oTag);
            }
        }

        /// <summary>
        /// Picks the memento push that records the named property of the tag under usercode. Names
        /// not listed here push nothing. Description takes its arguments in the other order.
        /// </summary>
        private void PushPropertyMementos(int usercode, ITag tag, string s) {
            switch (s) {
                case "RetentiveValue":
                    PushTagRetentiveValueMemento(usercode, tag); break;
                case "OpcAccess":
                    PushOpcAccessMemento(usercode, tag); break;
                case "IsViewerTag":
                    PushIsViewerTagMemento(usercode, tag); break;
                case "InitialValue":
                    PushTagInitialValueMemento(usercode, tag); break;
                case "Communication":
                    PushCommMemento(usercode, tag); break;
                case "ValueOnBadQuality":
                    PushValueOnBadQualityMemento(usercode, tag); break;
                case "Description":
                    PushTagDescriptionMemento(tag, usercode); break;
                default:
                    // Numeric-only and bool-only names are checked after the type test, so
                    // "MinValue" on a bool tag records nothing.
                    if (tag is ITagNumeric) {
                        switch (s) {
                            case "MinValue":
                                PushTagMinValueMemento(usercode, tag as ITagNumeric); break;
                            case "MaxValue":
                                PushTagMaxValueMemento(usercode, tag as ITagNumeric); break;
                            case "EngUnits":
                                PushTagEngUnitsMemento(usercode, tag as ITagNumeric); break;
                            case "SetPoint":
                                PushTagSetPointMemento(usercode, tag as ITagNumeric); break;
                        }
                    } else if (tag is ITagBool) {
                        switch (s) {
                            case "OnMsg":
                                PushTagOnMsgMemento(usercode, tag as ITagBool); break;
                            case "OffMsg":
                                PushTagOffMsgMemento(usercode, tag as ITagBool); break;
                        }
                    }
                    break;// Não muda nos outros casos
            }
        }
        #region Gets and Sets

        /// <summary>
        /// Método para extrair do wrapper da propriedade selecionada a tag fonte
        /// </summary>
        private ITag UnwrapPropertyTag(object prop) {
            if (prop is TPropertyTag) return ((TPropertyTag)prop).Tag;

            // Manager and array wrappers pass their SelectedMember back into this method until a
            // TPropertyTag or a plain ITag is reached. Anything else gives null from the final as
            // cast.
            if (prop is TPropertyTagManager) return UnwrapPropertyTag(((TPropertyTagManager)prop).SelectedMember);

            // Array wrappers are matched by their exact runtime type name, so a subclass with
            // another name falls through to the ITag cast.
            var type = prop.GetType().Name;

            return
                // Obtém o tipo da propriedade
                type == "TPropertyTagArray1Dim" ? UnwrapPropertyTag(((TPropertyTagArray1Dim)prop).SelectedMember) :
                type == "TPropertyTagArray2Dim" ? UnwrapPropertyTag(((TPropertyTagArray2Dim)prop).SelectedMember) :
                type == "TPropertyTagArray3Dim" ? UnwrapPropertyTag(((TPropertyTagArray3Dim)prop).SelectedMember) :
                prop as ITag;// Tipo Básico
        }
        #endregion
    }
}
