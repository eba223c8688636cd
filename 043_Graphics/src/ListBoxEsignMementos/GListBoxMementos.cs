/*
 * Undo/redo snapshots for a list box's electronic signature and corner radius, following the same
 * pattern as the combo box versions. Each Restore finds its target by list index and, inside a
 * grouping, by child name. It records the current value in a new memento, writes the stored value
 * while InUndoRedo is true, and returns the new memento so that the step can be reversed.
 */
using System.Collections.Generic;

using Graphics.Mementos;
using Graphics.Objects.Properties;
using Graphics.Objects;

namespace ListBoxEsignMementos
{
    /// <summary>
    /// Memento para armazenar os campos de uma "listbox":
    /// Assinatura eletronica da listbox.
    /// </summary>
    internal class ListBoxEsignMemento : GraphicsMemento
    {
        /// <summary>
        /// Index into the list passed to Restore; Name, when set, selects a child of the grouping
        /// found at that index.
        /// </summary>
        private int IDForRestore = 0;
        private GEsignConfig Esign;
        private string Name;

        public ListBoxEsignMemento(int IDForRestore, GEsignConfig Esign)
        {
            this.IDForRestore = IDForRestore;
            this.Esign = Esign;
        }

        public ListBoxEsignMemento(int IDForRestore, string Name, GEsignConfig Esign)
        {
            this.IDForRestore = IDForRestore;
            this.Name = Name;
            this.Esign = Esign;
        }

        /// <summary>
        /// Order matters: the current signature is cloned before HasEsign and Message are
        /// overwritten, so the returned memento keeps the old values.
        /// </summary>
        public override Memento.IMemento<List<object>> Restore(List<object> ListObjectsToRestore)
        {
            IGraphicObject restoreObject = (IGraphicObject)ListObjectsToRestore[IDForRestore];

            if (restoreObject is GGrouping)
                if (!string.IsNullOrEmpty(Name))
                    restoreObject = (restoreObject as GGrouping).FindChildByName(Name);

            // The target is used as a GListBox from here on.
            GEsignConfig LastEsignAux = (restoreObject as GListBox).Esign;

            GraphicsMemento Memento = null;

            // Only HasEsign and Message are written from the stored config, with InUndoRedo true
            // on the live config during those writes.
            if (string.IsNullOrEmpty(Name))
                Memento = new ListBoxEsignMemento(IDForRestore, LastEsignAux.Clone() as GEsignConfig);
            else
                Memento = new ListBoxEsignMemento(IDForRestore, Name, LastEsignAux.Clone() as GEsignConfig);
            (restoreObject as GListBox).Esign.InUndoRedo = true;
            (restoreObject as GListBox).Esign.HasEsign = Esign.HasEsign;
            (restoreObject as GListBox).Esign.Message = Esign.Message;
            (restoreObject as GListBox).Esign.InUndoRedo = false;

            return Memento;
        }
    }
}

namespace ListBoxCornerRadiusMementos
{
    /// <summary>
    /// Memento para armazenar os campos de uma "listbox":
    /// Raio dos cantos da listbox.
    /// </summary>
    internal class ListBoxCornerRadiusMemento : GraphicsMemento
    {
        private int IDForRestore = 0;
        /// <summary>
        /// Radius to restore, stored as a plain double.
        /// </summary>
        private double CornerRadius;
        private string Name;

        public ListBoxCornerRadiusMemento(int IDForRestore, double CornerRadius)
        {
            this.IDForRestore = IDForRestore;
            this.CornerRadius = CornerRadius;
        }

        public ListBoxCornerRadiusMemento(int IDForRestore, string Name, double CornerRadius)
        {
            this.IDForRestore = IDForRestore;
            this.Name = Name;
            this.CornerRadius = CornerRadius;
        }

        public override Memento.IMemento<List<object>> Restore(List<object> ListObjectsToRestore)
        {
            IGraphicObject restoreObject = (IGraphicObject)ListObjectsToRestore[IDForRestore];

            // With Name empty, the list entry itself is used even if it is a grouping.
            if (restoreObject is GGrouping)
                if (!string.IsNullOrEmpty(Name))
                    restoreObject = (restoreObject as GGrouping).FindChildByName(Name);

            // Example: with a current radius of 2 and a stored one of 8, the control ends at 8 and
            // the returned memento holds 2.
            double LastCornerRadiusAux = (restoreObject as GListBox).CornerRadius.CornerRadius;

            GraphicsMemento Memento = null;

            if (string.IsNullOrEmpty(Name))
                Memento = new ListBoxCornerRadiusMemento(IDForRestore, LastCornerRadiusAux);
            else
                Memento = new ListBoxCornerRadiusMemento(IDForRestore, Name, LastCornerRadiusAux);
            (restoreObject as GListBox).CornerRadius.InUndoRedo = true;
            (restoreObject as GListBox).CornerRadius.CornerRadius = CornerRadius;
            (restoreObject as GListBox).CornerRadius.InUndoRedo = false;

            // The returned memento restores the radius found before this call.
            return Memento;
        }
    }
}
