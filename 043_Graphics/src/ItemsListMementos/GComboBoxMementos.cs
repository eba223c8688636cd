/*
 * Undo/redo snapshots for combo box and list box properties: the item list's text, font, items,
 * selection and tooltip; the electronic signature; and the corner radius. Each memento records
 * values and where to find its object: an index into the list passed to Restore, plus an optional
 * child name when that entry is a grouping. Restore first builds a new memento from the object's
 * current values. It then writes its own stored values onto the object and returns the new
 * memento, so applying the returned memento reverses the restore. Writes to the text, font,
 * signature and radius property objects are bracketed by setting InUndoRedo to true and then back
 * to false.
 */
using System.Collections.Generic;
using System.Windows.Media;

using Graphics;
using Graphics.Mementos;
using Graphics.Objects.Properties;
using Graphics.Objects;
using WPFHelpers.Collections;

namespace ItemsListMementos
{
    /// <summary>
    /// Memento para armazenar os campos de uma "combobox" ou "listbox":
    /// Items da lista.
    /// </summary>
    internal class ItemsListMemento : GraphicsMemento
    {
        /// <summary>
        /// Index of the target object, or of its enclosing grouping, in the list handed to Restore.
        /// </summary>
        private int IDForRestore = 0;
        private string Text = null;
        private string FontFamily = null;
        private double FontSize = 0;
        private string FontStyle = null;
        private int FontWeight = 0;
        private string FontDecoration = null;
        private Brush FontColor = null;
        private string Tooltip = null;
        /// <summary>
        /// Items to put back with SetItems, kept as the reference given to the constructor; Restore
        /// passes a Clone() of the live items here rather than the control's own collection.
        /// </summary>
        private PHIObservableCollectionWpf<GItem> Items = null;
        /// <summary>
        /// Vertical and horizontal selected indices to restore; a snapshot taken from an object
        /// that is neither a combo box nor a list box records -1 for both.
        /// </summary>
        private int SelVertical = 0;
        private int SelHorizontal = 0;
        /// <summary>
        /// Child name inside a grouping; the constructor without a name leaves it null, and then
        /// the list entry itself is the target.
        /// </summary>
        private string Name;

        /// <summary>
        /// Form used when the list entry is the control itself, so Name stays null.
        /// </summary>
        public ItemsListMemento(int IDForRestore, string Text, string FontFamily, double FontSize, string FontStyle,
            int FontWeight, string FontDecoration, Brush FontColor, PHIObservableCollectionWpf<GItem> Items, int SelV, int SelH,
            string tooltip)
        {
            this.IDForRestore = IDForRestore;
            this.Text = Text;
            this.FontFamily = FontFamily;
            this.FontSize = FontSize;
            this.FontStyle = FontStyle;
            this.FontWeight = FontWeight;
            this.FontDecoration = FontDecoration;
            this.FontColor = FontColor;
            this.Items = Items;
            this.SelVertical = SelV;
            this.SelHorizontal = SelH;
            this.Tooltip = tooltip;
        }

        /// <summary>
        /// Form used when the control sits inside a grouping and is looked up by Name.
        /// </summary>
        public ItemsListMemento(int IDForRestore, string Name, string Text, string FontFamily, double FontSize, string FontStyle,
            int FontWeight, string FontDecoration, Brush FontColor, PHIObservableCollectionWpf<GItem> Items, int SelV, int SelH, string tooltip)
        {
            this.IDForRestore = IDForRestore;
            this.Name = Name;
            this.Text = Text;
            this.FontFamily = FontFamily;
            this.FontSize = FontSize;
            this.FontStyle = FontStyle;
            this.FontWeight = FontWeight;
            this.FontDecoration = FontDecoration;
            this.FontColor = FontColor;
            this.Items = Items;
            this.SelVertical = SelV;
            this.SelHorizontal = SelH;
            this.Tooltip = tooltip;
        }

        /// <summary>
        /// Swaps state: captures the current values into a new memento, writes this memento's
        /// values onto the object, and returns the captured one for the opposite undo/redo step.
        /// </summary>
        public override Memento.IMemento<List<object>> Restore(List<object> ListObjectsToRestore)
        {
            // Example: IDForRestore 3 picks ListObjectsToRestore[3]; if that is a grouping and
            // Name is "Combo1", the next step replaces it with the child named "Combo1".
            IGraphicObject restoreObject = (IGraphicObject)ListObjectsToRestore[IDForRestore];
            
            // With Name empty, a grouping entry stays the target itself; only a non-empty Name
            // leads into its children.
            if (restoreObject is GGrouping)
                if (!string.IsNullOrEmpty(Name))
                    restoreObject = (restoreObject as GGrouping).FindChildByName(Name);

            // Defaults used when the target is neither a combo box nor a list box: an empty
            // GItemList, selection -1 on both axes and an empty tooltip.
            GItemList LastItemsAux = new GItemList();
            int SelVAux = -1, SelHAux = -1;
            string LasttooltipAux = "";
            if (restoreObject is GComboBox)
            {
                LastItemsAux = (restoreObject as GComboBox).ItemsList;
                SelVAux = (restoreObject as GComboBox).ItemsList.SelectedIndexVertical;
                SelHAux = (restoreObject as GComboBox).ItemsList.SelectedIndexHorizontal;
                LasttooltipAux = (restoreObject as GComboBox).Tooltip.Expression;
            }
            if (restoreObject is GListBox)
            {
                LastItemsAux = (restoreObject as GListBox).ItemsList;
                SelVAux = (restoreObject as GListBox).ItemsList.SelectedIndexVertical;
                SelHAux = (restoreObject as GListBox).ItemsList.SelectedIndexHorizontal;
                LasttooltipAux = (restoreObject as GListBox).Tooltip.Expression;
            }

            // LastTextAux refers to the live text object, and its Expression is read into the new
            // memento below before the stored text overwrites it, so this snapshot must be built
            // before the writes further down.
            GExpr LastTextAux = LastItemsAux.Text;
            // Copies each font value into a separate GFont, so the snapshot keeps the current
            // values instead of a reference to the font object that the writes below change.
            GFont LastFont = new GFont();
            LastFont.Family = LastItemsAux.Font.Family;
            LastFont.Size = LastItemsAux.Font.Size;
            LastFont.Style = LastItemsAux.Font.Style;
            LastFont.Weight = LastItemsAux.Font.Weight;
            LastFont.TextDecorations = LastItemsAux.Font.TextDecorations;
            LastFont.FontColor = LastItemsAux.Font.FontColor;

            // Keeps this memento's addressing, with a Name when one was given and without one
            // otherwise, so the returned memento finds the same object.
            ItemsListMemento Memento;
            if (string.IsNullOrEmpty(Name))
                Memento = new ItemsListMemento(IDForRestore, LastTextAux.Expression, LastFont.Family, LastFont.Size, LastFont.Style,
                    LastFont.Weight, LastFont.TextDecorations, LastFont.FontColor, (PHIObservableCollectionWpf<GItem>) LastItemsAux.Items.Clone(), SelVAux, SelHAux,
                    LasttooltipAux);
            else
                Memento = new ItemsListMemento(IDForRestore, Name, LastTextAux.Expression, LastFont.Family, LastFont.Size, LastFont.Style,
                    LastFont.Weight, LastFont.TextDecorations, LastFont.FontColor, (PHIObservableCollectionWpf<GItem>) LastItemsAux.Items.Clone(), SelVAux, SelHAux,
                    LasttooltipAux);

            // Text and font writes happen while InUndoRedo is true on ItemsList.Text and
            // ItemsList.Font, and both flags are cleared after the last write; items, selection
            // and tooltip are written within that window without flags of their own.
            if (restoreObject is GComboBox)
            {
                (restoreObject as GComboBox).ItemsList.Text.InUndoRedo = true;
                (restoreObject as GComboBox).ItemsList.Font.InUndoRedo = true;
                (restoreObject as GComboBox).ItemsList.Text.Expression = Text;
                (restoreObject as GComboBox).ItemsList.Font.Family = FontFamily;
                (restoreObject as GComboBox).ItemsList.Font.Size = FontSize;
                (restoreObject as GComboBox).ItemsList.Font.Style = FontStyle;
                (restoreObject as GComboBox).ItemsList.Font.Weight = FontWeight;
                (restoreObject as GComboBox).ItemsList.Font.TextDecorations = FontDecoration;
                (restoreObject as GComboBox).ItemsList.Font.FontColor = FontColor;
                (restoreObject as GComboBox).ItemsList.SetItems(Items);
                (restoreObject as GComboBox).ItemsList.SelectedIndexVertical = SelVertical;
                (restoreObject as GComboBox).ItemsList.SelectedIndexHorizontal = SelHorizontal;
                (restoreObject as GComboBox).Tooltip.Expression = Tooltip;
                (restoreObject as GComboBox).ItemsList.Text.InUndoRedo = false;
                (restoreObject as GComboBox).ItemsList.Font.InUndoRedo = false;
            }
            // Same sequence as the combo box branch, applied to a list box's ItemsList and
            // Tooltip.
            if (restoreObject is GListBox)
            {
                (restoreObject as GListBox).ItemsList.Text.InUndoRedo = true;
                (restoreObject as GListBox).ItemsList.Font.InUndoRedo = true;
                (restoreObject as GListBox).ItemsList.Text.Expression = Text;
                (restoreObject as GListBox).ItemsList.Font.Family = FontFamily;
                (restoreObject as GListBox).ItemsList.Font.Size = FontSize;
                (restoreObject as GListBox).ItemsList.Font.Style = FontStyle;
                (restoreObject as GListBox).ItemsList.Font.Weight = FontWeight;
                (restoreObject as GListBox).ItemsList.Font.TextDecorations = FontDecoration;
                (restoreObject as GListBox).ItemsList.Font.FontColor = FontColor;
                (restoreObject as GListBox).ItemsList.SetItems(Items);
                (restoreObject as GListBox).ItemsList.SelectedIndexVertical = SelVertical;
                (restoreObject as GListBox).ItemsList.SelectedIndexHorizontal = SelHorizontal;
                (restoreObject as GListBox).Tooltip.Expression = Tooltip;
                (restoreObject as GListBox).ItemsList.Text.InUndoRedo = false;
                (restoreObject as GListBox).ItemsList.Font.InUndoRedo = false;
            }

            // The returned memento holds the values that were on the object before this call.
            return Memento;
        }
    }
}

namespace ComboBoxEsignMementos
{
    /// <summary>
    /// Memento para armazenar os campos de uma "combobox":
    /// Assinatura eletronica do combo.
    /// </summary>
    internal class ComboBoxEsignMemento : GraphicsMemento
    {
        /// <summary>
        /// Same addressing as ItemsListMemento: a list index plus an optional child name inside a
        /// grouping.
        /// </summary>
        private int IDForRestore = 0;
        /// <summary>
        /// Signature settings to apply; Restore copies only HasEsign and Message from it.
        /// </summary>
        private GEsignConfig Esign;
        private string Name;

        public ComboBoxEsignMemento(int IDForRestore, GEsignConfig Esign)
        {
            this.IDForRestore = IDForRestore;
            this.Esign = Esign;
        }

        public ComboBoxEsignMemento(int IDForRestore, string Name, GEsignConfig Esign)
        {
            this.IDForRestore = IDForRestore;
            this.Name = Name;
            this.Esign = Esign;
        }

        /// <summary>
        /// Same swap as ItemsListMemento.Restore, limited to the signature's HasEsign and Message.
        /// </summary>
        public override Memento.IMemento<List<object>> Restore(List<object> ListObjectsToRestore)
        {
            IGraphicObject restoreObject = (IGraphicObject)ListObjectsToRestore[IDForRestore];

            if (restoreObject is GGrouping)
                if (!string.IsNullOrEmpty(Name))
                    restoreObject = (restoreObject as GGrouping).FindChildByName(Name);

            // The target is used as a GComboBox from here on.
            GEsignConfig LastEsignAux = (restoreObject as GComboBox).Esign;

            GraphicsMemento Memento = null;

            // The snapshot stores a Clone() of the current signature config, not the live object
            // whose fields are overwritten next.
            if (string.IsNullOrEmpty(Name))
                Memento = new ComboBoxEsignMemento(IDForRestore, LastEsignAux.Clone() as GEsignConfig);
            else
                Memento = new ComboBoxEsignMemento(IDForRestore, Name, LastEsignAux.Clone() as GEsignConfig);
            (restoreObject as GComboBox).Esign.InUndoRedo = true;
            (restoreObject as GComboBox).Esign.HasEsign = Esign.HasEsign;
            (restoreObject as GComboBox).Esign.Message = Esign.Message;
            (restoreObject as GComboBox).Esign.InUndoRedo = false;

            // Applying the returned memento puts back the HasEsign and Message values that were
            // present before this call.
            return Memento;
        }
    }
}

namespace ComboBoxCornerRadiusMementos
{
    /// <summary>
    /// Memento para armazenar os campos de uma "combobox":
    /// Raio dos cantos do combo.
    /// </summary>
    internal class ComboBoxCornerRadiusMemento : GraphicsMemento
    {
        private int IDForRestore = 0;
        /// <summary>
        /// Held as a plain double, so the snapshot needs no clone.
        /// </summary>
        private double CornerRadius;
        private string Name;

        public ComboBoxCornerRadiusMemento(int IDForRestore, double CornerRadius)
        {
            this.IDForRestore = IDForRestore;
            this.CornerRadius = CornerRadius;
        }

        public ComboBoxCornerRadiusMemento(int IDForRestore, string Name, double CornerRadius)
        {
            this.IDForRestore = IDForRestore;
            this.Name = Name;
            this.CornerRadius = CornerRadius;
        }

        public override Memento.IMemento<List<object>> Restore(List<object> ListObjectsToRestore)
        {
            IGraphicObject restoreObject = (IGraphicObject)ListObjectsToRestore[IDForRestore];

            if (restoreObject is GGrouping)
                if (!string.IsNullOrEmpty(Name))
                    restoreObject = (restoreObject as GGrouping).FindChildByName(Name);

            // Read before the write below so that the returned memento holds the old radius; for
            // example, a current radius of 4 and a stored one of 10 leave the control at 10 and
            // return a memento holding 4.
            double LastCornerRadiusAux = (restoreObject as GComboBox).CornerRadius.CornerRadius;

            GraphicsMemento Memento = null;

            if (string.IsNullOrEmpty(Name))
                Memento = new ComboBoxCornerRadiusMemento(IDForRestore, LastCornerRadiusAux);
            else
                Memento = new ComboBoxCornerRadiusMemento(IDForRestore, Name, LastCornerRadiusAux);
            (restoreObject as GComboBox).CornerRadius.InUndoRedo = true;
            (restoreObject as GComboBox).CornerRadius.CornerRadius = CornerRadius;
            (restoreObject as GComboBox).CornerRadius.InUndoRedo = false;

            return Memento;
        }
    }
}
