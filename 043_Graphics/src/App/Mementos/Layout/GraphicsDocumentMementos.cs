/*
 * These are undo/redo records for document-wide state. The layout memento swaps a GDocument's
 * window location and size together with item locations, and the permissions memento swaps the
 * per-account edit flags. Each Restore snapshots the current state into a new memento of the same
 * type, applies its own saved state, and returns the snapshot. Repeated restores therefore
 * alternate between the two states.
 */
using System.Collections.Generic;
using System.Linq;
using Graphics;
using Graphics.Mementos;
using Graphics.Objects.Properties;
using Memento;

namespace App.Mementos.Layout
{
  class LayoutMemento : GraphicsMemento
  {
    int parentIndex;
    object oldLocation;
    object oldSize;
    Dictionary<int, GLocation> correctionForViewElement;

    public LayoutMemento(int parentIndex, GLocation loc, GSize size, Dictionary<int, GLocation> correctionForViewElement)
    {
      this.parentIndex = parentIndex;
      // Cloned so that the snapshot does not follow later changes to the passed objects. Restore
      // depends on this: it builds its memento from p.WindowLocation and p.WindowSize and then
      // calls SetValue on those same objects.
      this.oldLocation = loc.Clone() as GLocation;
      this.oldSize = size.Clone() as GSize;
      this.correctionForViewElement = correctionForViewElement;
    }

    public override IMemento<List<object>> Restore(List<object> states)
    {
      GDocument p = (GDocument)states[parentIndex];
      GLocation currentLocation = p.WindowLocation;
      GSize currentSize = p.WindowSize;

      p.WindowLocation.InUndoRedo = true;
      p.WindowSize.InUndoRedo = true;

      Dictionary<int, GLocation> newCorrectionForViewElement = new();
      // Records a cloned location for each item that is not a GViewElement, keyed by its index in
      // Items. If one object appears twice in Items, IndexOf gives the first index both times and
      // Add throws ArgumentException.
      foreach (var obj in p.Items)
      {
        if (!(obj is GViewElement))
          newCorrectionForViewElement.Add(p.Items.IndexOf(obj), obj.Location.Clone() as GLocation);
      }

      IMemento<List<object>> memento = new LayoutMemento(parentIndex, currentLocation, currentSize, newCorrectionForViewElement);
      p.WindowLocation.SetValue(oldLocation, "");
      p.WindowSize.SetValue(oldSize, "");

      // The keys are Items indices saved when this memento was built, so Items must still have the
      // same order and length here.
      foreach (var item in correctionForViewElement)
      {
        var obj = p.Items[item.Key];
        var loc = (obj.Location as GLocation);
        loc.InUndoRedo = true;
        loc.SetValue(item.Value, "");
        loc.InUndoRedo = false;
      }

      p.WindowLocation.InUndoRedo = false;
      p.WindowSize.InUndoRedo = false;
      return memento;
    }
  }
}

namespace App.Mementos.Permissions
{
  class PermissionsMemento : GraphicsMemento
  {
    /// <summary>
    /// Parallel to lastCanEdit: entry i pairs an account key with its edit flag. A first entry
    /// below zero marks a snapshot that had no permissions.
    /// </summary>
    private List<long> lastAccount;
    private List<bool> lastCanEdit;
    int parentIndex;

    public PermissionsMemento(int parentIndex, List<long> lastAccount, List<bool> lastCanEdit)
    {
      this.parentIndex = parentIndex;
      this.lastAccount = lastAccount;
      this.lastCanEdit = lastCanEdit;
    }

    public override IMemento<List<object>> Restore(List<object> state)
    {
      GDocument doc = (GDocument)state[parentIndex];
      List<bool> currlastCanEdit = new();
      List<long> currLastAccount = new();
      // Pairs the i-th key with the i-th value, which relies on Keys and Values enumerating in the
      // same order. An empty collection is saved as the single pair (-1, true).
      if (doc.CanEditDoAction.Permissions.Keys.Count > 0)
      {
        for (int i = 0; i < doc.CanEditDoAction.Permissions.Keys.Count;i++)
        {
          currlastCanEdit.Add(doc.CanEditDoAction.Permissions.Values.ElementAt(i));
          currLastAccount.Add(doc.CanEditDoAction.Permissions.Keys.ElementAt(i));
        }
      }
      else
      {
        currLastAccount.Add(-1);
        currlastCanEdit.Add(true);
      }
      IMemento<List<object>> memento = new PermissionsMemento(parentIndex, currLastAccount, currlastCanEdit);
      // Any negative first key is read as the empty marker and clears everything. lastAccount must
      // hold at least one entry.
      if(lastAccount[0] < 0)
      {
        doc.CanEditDoAction.Permissions.Clear();
      }
      else
      {
        int i;
        for(i = 0; i < lastAccount.Count; i++)
        {
          long curKey = lastAccount[i];
          bool curValue = lastCanEdit[i];
          // Remove followed by Add overwrites an existing value. If a key appears twice in
          // lastAccount, the later pair wins.
          if (doc.CanEditDoAction.Permissions.ContainsKey(lastAccount[i]))
          {
            doc.CanEditDoAction.Permissions.Remove(curKey);
          }
          doc.CanEditDoAction.Permissions.Add(curKey, curValue);
        }
        // ToList copies the keys first, so the removals do not change the collection being
        // enumerated. Example: current {5: true, 7: false} with saved [7]/[true] leaves {7: true}.
        foreach (var staleKey in doc.CanEditDoAction.Permissions.Keys.Where(k => !lastAccount.Contains(k)).ToList())
        {
          doc.CanEditDoAction.Permissions.Remove(staleKey);
        }
      }
      doc.CanEditDoAction.UpdateMementoItemsSource();
      return memento;
    }
  }
}
