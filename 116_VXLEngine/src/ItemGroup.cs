using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using Kernel.Logic;
using Kernel.Engine;
using Kernel.Tag;
using Editors;
using VXLEditor;
using Kernel.Helpers;

namespace VXLEngine
{
    /// <summary>
    /// class to group point of a VXL Document
    /// used binary algorithm of compaction
    /// </summary>
    public class ItemGroup
    {
        private IList<VXLItem> _items;
        private string _name;
        private VXLDocument _doc;

        /// <summary>
        /// construtor
        /// </summary>
        public ItemGroup(string name)
        {
            _items = new List<VXLItem>();
            Name = name;
        }

        /// <summary>
        /// construtor that load the dll of Custom Logical
        /// </summary>
        public ItemGroup(VXLDocument doc)
        {
            ILogicalCompiler compiler = _factory.CreateCompiler(true);
            _items = new List<VXLItem>();

            string nameFound = Paths.ReturnCompiledGroupName(doc.FullName, doc.Editor.DocDirectory);
            Name = nameFound;
            compiler.Units.Add(doc.EnableLogic);
            compiler.Name = nameFound;
            compiler.Path = doc.Folder;

            // A dll already present in the document folder is loaded as is; compiling happens only
            // when it is missing, and if compiling fails nothing is loaded.
            if (System.IO.File.Exists(Path.Combine(doc.Folder, "ValroVo.CustomLogic." + doc.Name) + ".dll"))
            {
                compiler.Load();
            }
            else if (compiler.Compile(false))
            {
                compiler.Load();
            }

            // _doc is set only by this constructor; a group built by name has no document, so
            // Enabled, TagChanged and the handlers need the document constructor.
            _doc = doc;
        }

        #region "Properties"

        /// <summary>
        /// Property for evaluate if group is enable
        /// </summary>
        public bool Enabled
        {
            get 
            {
                return _doc.EnableLogic.Execute<bool>(null);
            }
        }

        /// <summary>
        /// Property to get the name of the group
        /// </summary>
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// id of the group used in compaction binary algorithm
        /// </summary>
        public int Id
        {
            get { return _id; }
            set { _id = value; }
        }

        #endregion

        /// <summary>
        /// method to Add a item in group
        /// </summary>
        public void Add(VXLItem item)
        {
            _items.Add(item);

            #region "Calc Compaction"
            CBodyTCPIP body = item.Item;
            int k1 = this.Id;
            // IndexOf finds the first equal entry, so adding the same item twice gives both the
            // index of the first copy; after Remove, later items keep their old index.
            int k2 = _items.IndexOf(item);

            // The compact index pairs the group Id with the item's position, so each (Id,
            // position) gives a distinct value: Id 2, position 3 gives (5*6/2)+3 = 18. Id must be
            // set before items are added, or they get the index of group 0.
            body.m_nIndexBody = CantorPairingIn(k1, k2);

            item.Item = body;
            #endregion
        }

        /// <summary>
        /// Method to remove a VXL Item
        /// </summary>
        public void Remove(VXLItem item)
        {
            _items.Remove(item);
        }

        /// <summary>
        /// event handle of tag valued changed
        /// </summary>
        public void TagChanged(VXLItem item)
        {
            if (!Enabled)
            {
                return;
            }

            // With no pending document action nothing is written, even if the logic is enabled.
            if (_doc.Action == Actions.NONE)
            {
                return;
            }

            item.setValueToWrite();
        }

        /// <summary>
        /// Method to register the events of custom logic
        /// </summary>
        public void Subscribe(IEngine eng, bool activate)
        {
            int j = 0;
            while (j < _items.Count)
            {
                _items[j].Subscribe(eng, this, activate);
                if (activate)
                {
                    _items[j].Tag.Value.RegisterOnCanChanging(new CanChangingHandler(Item_CanChanging));
                }
                else
                {
                    // Unregistering passes a new delegate to the same method on this instance,
                    // which compares equal to the one registered.
                    _items[j].Tag.Value.UnregisterOnCanChanging(new CanChangingHandler(Item_CanChanging));
                }
                j = j + 1;
            }

            if (_doc.EnableLogic != null)
            {
                _doc.EnableLogic.Subscribe(eng, this, LogicalMethod.Automatic, activate);
            }
            return;
        }
        
        /// <summary>
        /// event handler to Item tag can be changed
        /// </summary>
        public bool Item_CanChanging()
        {
            // While canceling, edits are always allowed so values can be restored even when the
            // logic is active.
            if (_doc.Action == Actions.Canceling)
            {
                return true;
            }

            // Returning true allows the change, so edits are blocked only while the custom logic
            // reports the group as enabled.
            return !Enabled;
        }

        /// <summary>
        /// event handle of doc action changed
        /// </summary>
        public void DocActionChanged(Actions action)
        {
            foreach (VXLItem item in _items)
            {
                item.Action = action;
            }
            return;
        }
        
        /// <summary>
        /// method to return a item by a name in group
        /// </summary>
        public VXLItem getItem(string itemName)
        {
            return _items.FirstOrDefault(i => i.ItemName == itemName);
        }

        /// <summary>
        /// method to return a item by a sequential id in group
        /// </summary>
        public VXLItem getItem(int nId)
        {
            // Returns null for an id out of range instead of throwing.
            if (nId >= 0 && nId < _items.Count)
            {
                return _items[nId];
            }
            return null;
        }

        #region "Cantor Pairing Algoritm"
        /// <summary>
        /// Cantor pairing function
        /// (k1 + k2) * (k1 + k2 + 1) / 2 + k2
        /// </summary>
        public static int CantorPairingIn(int k1, int k2)
        {
            if (k1 < 0 || k2 < 0)
            {
                throw new ArgumentException();
            }

            // The product overflows int for large sums; k1 + k2 above about 46340 wraps silently
            // and gives a wrong index.
            return ((k1 + k2) * (k1 + k2 + 1) / 2) + k2;
        }

        /// <summary>
        /// Cantor pairing inverse function
        /// floor((sqrt(8*z + 1) - 1) / 2)
        /// </summary>
        public static void CantorPairingOut(int z, ref int k1, ref int k2)
        {
            // Inverse of the pairing: w is the diagonal k1 + k2, t the first value on it, y the
            // position. For z = 18: w = 5, t = 15, k2 = 3, k1 = 2. 8 * z + 1 is int arithmetic and
            // overflows for z above about 268 million.
            double w = Math.Floor((Math.Sqrt(8 * z + 1) - 1) / 2);
            double t = ((Math.Pow(w, 2) + w) / 2);
            double y = (z - t);
            double x = (w - y);

            k1 = Convert.ToInt32(x);
            k2 = Convert.ToInt32(y);

            return;
        }
        #endregion

        private static LogicalFactory _factory = new LogicalFactory();
        private int _id;
    }
}
