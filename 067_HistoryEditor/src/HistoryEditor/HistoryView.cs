/*
 * Checks the tag names of the history items and reacts to property changes by marking the document
 * dirty and revalidating. OnDocumentPropertyChanged sorts each changed property: file-identity
 * properties leave the dirty flag alone, storage-related ones also request a table check on start,
 * and the rest only mark the document dirty. When a HistoryItem's TagName changes, filtered items
 * are removed and ValidateTags reruns; ValidateTags writes an error text into each faulty item and
 * sets the shared hasTagErrors flag. Every change then ends with ValidateItems and a commit of the
 * current cell edit.
 */
using Editors;
using Kernel;
using Kernel.Helpers;
using Kernel.Logic;
using Kernel.Tag;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;

namespace HistoryEditor
{
    /// <summary>
    /// UserControl para exibição e edição dos itens no HistoryDocument
    /// </summary>
    public partial class HistoryView : ScrollViewer, System.Windows.Markup.IComponentConnector, System.Windows.Markup.IStyleConnector
    {
        //Valida as tags dos itens
        private void ValidateTags()
        {
            try
            {
                if (!isDisposed)
                {
                    // The flag is reset before the pass, and any item that fails a check sets it
                    // again.
                    hasTagErrors = false;

                    //Tags já usadas por todos os itens
                    var tagsUsadas = new HashSet<ITag>();

                    foreach (var item in historyItems)
                    {
                        // Items without a TagName are skipped, so an error they already carry is
                        // left as it is.
                        if (string.IsNullOrEmpty(item.TagName))
                            continue;

                        //Pega os ITags de cada item
                        var tags = document.GetItemITags(item.TagName);

                        //Tag inexistente
                        if (tags.Count == 0)
                        {
                            item.Error = "Tag doesn't exists";
                            hasTagErrors = true;
                            continue;
                        }
                        //Invalid tag
                        else if (tags.Count == 1 && tags[0].AtomicName == "Invalid Tag")
                        {
                            item.Error = "Invalid Tag";
                            hasTagErrors = true;
                            continue;
                        }

                        // The set is shared by all items, so the first item that claims a tag
                        // passes and later ones are flagged. Items that return early never add
                        // their tags.
                        bool tagRepetido = false;

                        //Verifica se existem tags repetidas
                        foreach (var tag in tags)
                        {
                            if (tagsUsadas.Contains(tag))
                                tagRepetido = true;
                            // The tag is added even when it is already present, which keeps the
                            // set complete for the items that follow.
                            tagsUsadas.Add(tag);
                        }

                        //Se encotrou tagRepetido informa no item
                        if (tagRepetido)
                        {
                            item.Error = "Duplicated Tag";
                            hasTagErrors = true;
                            continue;
                        }

                        //Verifica se o nome da tag é valido
                        string itemTagName = System.Text.RegularExpressions.Regex.Replace(item.Tag, @"[,\.\[\]\s]", string.Empty);
                        if (itemTagName.Any(x => char.IsLetter(x)))
                        {
                            item.Error = "Duplicated Tag";
                            hasTagErrors = true;
                            continue;
                        }

                        //Item válido, limpa o erro
                        if (!string.IsNullOrEmpty(item.Error))
                            item.Error = string.Empty;
                    }
                }
            }
            catch { }
        }

        //Evento disparado quando alguma propriedade é alterada
        private void OnDocumentPropertyChanged(object c, PropertyChangedEventArgs d)
        {
            switch (d.PropertyName)
            {
                // These file-identity properties neither mark the document dirty nor trigger a
                // table check.
                case "IsValid":
                case "IsDirty":
                case "Name":
                case "Path":
                case "FullName":
                case "RelativeFolder":
                case "Folder":
                    break;

                // Changes to storage-related properties also set CheckTablesOnStart on the default
                // item.
                case "TagName":
                case "Tag":
                case "StoreQuality":
                case "HistoryType":
                case "TableType":
                case "TsFormatTypeIndex":
                case "DatabaseConnection":
                case "TableName":
                    Document.DefaultItem.CheckTablesOnStart = true;
                    Document.IsDirty = true;
                    break;

                default:
                    Document.IsDirty = true;
                    break;
            }

            // The sender must be a HistoryItem, so a TagName change raised by any other object
            // skips the filter removal and the revalidation.
            if (d.PropertyName == "TagName" && c is HistoryItem)
            {
                RemoveFilteredItems();
                ValidateTags();
            }

            // This runs for every property, including the ignored ones above.
            ValidateItems(null);
            CommitCurrentCellEdit();
        }
    }
}
