/*
 * Saves and restores the close-permission map of one GDocument, stored as two parallel lists of
 * long keys and bool values. Restore first copies the document's current permissions into new
 * lists and wraps them in a fresh CanCloseMemento, so undoing this step can later be reversed. It
 * then writes the stored pairs back, removes any key they lack, and calls
 * UpdateMementoItemsSource.
 */
using Graphics;
using Graphics.Mementos;
using Graphics.Objects;
using Graphics.Objects.Properties;
using Memento;
using Newtonsoft.Json;

using System.Collections.Generic;
using System.Linq;

namespace App.Undo.CanClose
{
    internal class CanCloseMemento : GraphicsMemento
    {
        /// <summary>
        /// Entry i of this list pairs with entry i of _permLevelValues; a negative first key stands
        /// for an empty map.
        /// </summary>
        private List<long> _permLevelKeys;
        private List<bool> _permLevelValues;
        private int _graphicsElemIndex;

        public CanCloseMemento(int graphicsElemIndex,
            List<long> permLevelKeys, List<bool> permLevelValues)
        {
            _graphicsElemIndex = graphicsElemIndex;
            _permLevelKeys = permLevelKeys;
            _permLevelValues = permLevelValues;
        }

        public override IMemento<List<object>> Restore(List<object> saveDataList)
        {
            GDocument graphic = (GDocument)saveDataList[_graphicsElemIndex];

            List<bool> values = new List<bool>();
            List<long> keys = new List<long>();

            if (graphic.CanCloseThisGraphic.Permissions.Keys.Count > 0)
            {
                for (int i = 0; i < graphic.CanCloseThisGraphic.Permissions.Keys.Count; i++)
                {
                    values.Add(graphic.CanCloseThisGraphic.Permissions.Values.ElementAt(i));
                    keys.Add(graphic.CanCloseThisGraphic.Permissions.Keys.ElementAt(i));
                }
            }
            else
            {
                // An empty map is recorded as a single -1/true pair, so restoring this snapshot
                // later clears the map.
                keys.Add(-1);
                values.Add(true);
            }

            // Built before any change, so the returned memento holds the state this call is about
            // to overwrite.
            IMemento<List<object>> saveDataM = new CanCloseMemento(_graphicsElemIndex,
                keys, values);

            // The list must hold at least one entry, or indexing element 0 throws.
            if (_permLevelKeys[0] < 0)
            {
                graphic.CanCloseThisGraphic.Permissions.Clear();
            }
            else
            {
                for (int i = 0; i < _permLevelKeys.Count; i++)
                {
                    long key = _permLevelKeys[i];
                    bool value = _permLevelValues[i];

                    // Removing an existing key first lets Add insert without colliding with it.
                    if (graphic.CanCloseThisGraphic.Permissions.ContainsKey(_permLevelKeys[i]))
                        graphic.CanCloseThisGraphic.Permissions.Remove(key);

                    graphic.CanCloseThisGraphic.Permissions.Add(key, value);
                }

                // Example: map {5:true, 7:false} with stored keys [5] and values [false] ends as
                // {5:false}. ToList copies the keys before any removal.
                foreach (long staleKey in graphic.CanCloseThisGraphic.Permissions.Keys.Where(k => !_permLevelKeys.Contains(k)).ToList())
                {
                    graphic.CanCloseThisGraphic.Permissions.Remove(staleKey);
                }
            }

            graphic.CanCloseThisGraphic.UpdateMementoItemsSource();
            return saveDataM;
        }
    }
}
