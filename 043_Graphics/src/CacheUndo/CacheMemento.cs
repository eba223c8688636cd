/*
 * Undoes or redoes a change to a screen group's cache property by swapping values. Restore finds
 * the target by list index, and by child name when one is given. It captures the current cache in
 * a fresh memento, writes the stored cache back, and returns that fresh memento, so restoring it
 * reverses the swap.
 */
using System.Collections.Generic;
using Graphics.Mementos;
using Graphics.Objects;
using Graphics.Objects.Properties;
using Memento;

namespace CacheUndo
{
  internal class CacheMemento : GraphicsMemento
  {
    private GPropCache valueInCache;
    private int ecoId;
    private object name;
    public CacheMemento(int Id, GPropCache valueInCache)
    {
      this.ecoId = Id;
      this.valueInCache = valueInCache;
    }
    public CacheMemento(int Id, string name, GPropCache valueInCache) : this(Id, valueInCache)
    {
      this.name = name;
    }
    public override IMemento<List<object>> Restore(List<object> boardObjectsList)
    {
      var graphicObject = (IGraphicObject)boardObjectsList[ecoId];
      if (graphicObject is GGrouping && !string.IsNullOrEmpty(name as string))
        graphicObject = ((GGrouping)graphicObject).FindChildByName(name as string);
      // SetValue below overwrites oldCache in place, so the inverse memento keeps a Clone taken
      // before that call rather than oldCache itself.
      var oldCache = ((GGroupScreen)graphicObject).Cache;

      CacheMemento memento;
      if (string.IsNullOrEmpty(name as string))
        memento = new CacheMemento(ecoId, oldCache.Clone() as GPropCache);
      else
        memento = new CacheMemento(ecoId, (string)name, oldCache.Clone() as GPropCache);

      oldCache.InUndoRedo = true;
      oldCache.SetValue(this.valueInCache, "");
      oldCache.InUndoRedo = false;

      return memento;
    }
  }
}
