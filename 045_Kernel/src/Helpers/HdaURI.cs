/*
 * Treats the base URI's Item string as a list of dash-separated fields and exposes each field as a
 * typed HDA property, covering the item, start and end times and indices, value count, bounds,
 * sync mode, item type, initial tag, enabled flag and date tag names. Each setter rewrites its one
 * field in Item and raises SetChanged with the property name only when the value read back
 * beforehand differs. ChangedTypeName parses two URI strings and reports the broadest kind of
 * difference between them.
 */
using System;
using Kernel.Helpers;
using System.Runtime.CompilerServices;

namespace Kernel.Helpers
{
    public class HdaURI : CommURI, IHdaURI
    {
        static HdaURI _templateURI;
        public HdaURI(string uri) : base(uri)
        { }

        #region Properties
        /// <summary>
        /// Field 0 of Item holds the HDA item; the other properties read fields 1 to 9 and 11 to 13
        /// with the same '-' separator, and no property here reads field 10.
        /// </summary>
        public string ItemHda
        {
            get { return StringLine.GetElement(Item, 0, '-'); }
            set
            {
                // The old value has to be read before Item is rewritten, because the getter reads
                // from Item; comparing after the write would always report no change.
                bool changed = ItemHda != value;
                Item = StringLine.SetElement(Item, 0, value, '-');
                if (changed)
                    SetChanged("ItemHda");
            }
        }
        public int IndexStartDate
        {
            get { return StringLine.GetElementInt(Item, 1, '-'); }
            set
            {
                bool changed = IndexStartDate != value;
                Item = StringLine.SetElementInt(Item, 1, value, '-');
                if (changed)
                    SetChanged("IndexStartDate");
            }
        }
        public DateTime StartTime
        {
            get { return StringLine.GetElementDateTime(Item, 2, '-'); }
            set
            {
                bool changed = StartTime != value;
                Item = StringLine.SetElementDateTime(Item, 2, value, '-');
                if (changed)
                    SetChanged("StartTime");
            }
        }
        public int IndexEndDate
        {
            get { return StringLine.GetElementInt(Item, 3, '-'); }
            set
            {
                bool changed = IndexEndDate != value;
                Item = StringLine.SetElementInt(Item, 3, value, '-');
                if (changed)
                    SetChanged("IndexEndDate");
            }
        }
        public DateTime EndTime
        {
            get { return StringLine.GetElementDateTime(Item, 4, '-'); }
            set 
            {
                bool changed = EndTime != value;
                Item = StringLine.SetElementDateTime(Item, 4, value, '-'); 
                if (changed)
                    SetChanged("EndTime");
            }
        }
        public int NumberOfValues
        {
            get
            {
                // A missing or non-positive count is reported as 1, so a field of 0 or -3 reads as
                // 1.
                int i = StringLine.GetElementInt(Item, 5, '-');
                if (i < 1)
                    return 1;
                return i;
            }
            set
            {
                // The comparison uses the clamped getter value, so if the stored field is 0 and 1
                // is assigned, the setter returns without writing 1 into Item or raising
                // SetChanged.
                if (NumberOfValues == value)
                    return;

                Item = StringLine.SetElementInt(Item, 5, value, '-');
                SetChanged("NumberOfValues");
            }
        }
        public bool Bounds
        {
            get { return StringLine.GetElementBool(Item, 6, '-'); }
            set
            {
                bool changed = Bounds != value;
                Item = StringLine.SetElementBool(Item, 6, value, '-');
                if (changed)
                    SetChanged("Bounds");
            }
        }
        public string Sync
        {
            get { return StringLine.GetElement(Item, 7, '-'); }
            set
            {
                bool changed = Sync != value;
                Item = StringLine.SetElement(Item, 7, value, '-');
                if (changed)
                    SetChanged("Sync");
            }
        }
        public int SyncIndex
        {
            get 
            { 
                // Returns 0 only when Sync exactly matches the name of eSync.Synchronous; any
                // other text, including an empty field, gives 1.
                if (Sync == Kernel.Helpers.eSync.Synchronous.ToString())
                    return 0;
                return 1;
            }
        }
        public string ItemType
        {
            get 
            {
                string ret = StringLine.GetElement(Item, 8, '-');
                if (!string.IsNullOrEmpty(ret))
                    return ret;

                // An empty or missing field 8 reads as "Raw", so assigning "Raw" to an empty field
                // raises no change even though the field is written.
                return "Raw";
            }
            set
            {
                bool changed = ItemType != value;
                Item = StringLine.SetElement(Item, 8, value, '-');

                if (changed)
                    SetChanged("ItemType");
            }
        }
        public string InitialTag
        {
            get { return StringLine.GetElement(Item, 9, '-'); }
            set
            {
                bool changed = InitialTag != value;
                Item = StringLine.SetElement(Item, 9, value, '-');
                if (changed)
                    SetChanged("InitialTag");
            }
        }
        public bool IsEnabled
        {
            get
            {
                string enabled = StringLine.GetElement(Item, 11, '-');
                // An absent field counts as enabled, so older Item strings without field 11 read
                // as true.
                if (string.IsNullOrEmpty(enabled))
                    return true;
                // Only a case-insensitive "True" enables the item; any other non-empty text, such
                // as "1" or "yes", reads as false.
                if (enabled.Equals("True", StringComparison.CurrentCultureIgnoreCase))
                    return true;
                return false;
            }
            set
            {
                bool changed = IsEnabled != value;
                Item = StringLine.SetElementBool(Item, 11, value, '-');

                if (changed)
                    SetChanged("IsEnabled");
            }
        }

        public string StartDateTagName
        {
            get { return StringLine.GetElement(Item, 12, '-'); }
            set
            {
                bool changed = StartDateTagName != value;
                Item = StringLine.SetElement(Item, 12, value, '-');
                if (changed)
                    SetChanged("StartDateTagName");
            }
        }
        public string EndDateTagName
        {
            get { return StringLine.GetElement(Item, 13, '-'); }
            set
            {
                bool changed = EndDateTagName != value;
                Item = StringLine.SetElement(Item, 13, value, '-');
                if (changed)
                    SetChanged("EndDateTagName");
            }
        }
        #endregion
        /// <summary>
        /// Checks for differences from the broadest to the narrowest: Server first, then Group,
        /// then the HDA item fields, then IsEnabled. The result names the first kind found, or ""
        /// when none is found.
        /// </summary>
        public new static string ChangedTypeName(string oldValue, string newValue)
        {
            HdaURI oldURI = new HdaURI(oldValue);
            HdaURI newURI = new HdaURI(newValue);

            if (oldURI.Server != newURI.Server)
                return "Server";

            // When both URIs use the None server type, a Group or item difference is reported as
            // "" instead of "Group" or "Item".
            bool noServer = oldURI.Server == ServerType.None.ToString()
                && newURI.Server == ServerType.None.ToString();

            if (oldURI.Group != newURI.Group)
                return noServer ? "" : "Group";

            string itemChange = noServer ? "" : "Item";

            if (oldURI.Bounds != newURI.Bounds)
                return itemChange;

            if (oldURI.EndDateTagName != newURI.EndDateTagName)
                return itemChange;

            if (oldURI.EndTime != newURI.EndTime)
                return itemChange;

            if (oldURI.IndexEndDate != newURI.IndexEndDate)
                return itemChange;

            if (oldURI.IndexStartDate != newURI.IndexStartDate)
                return itemChange;

            if (oldURI.ItemHda != newURI.ItemHda)
                return itemChange;

            if (oldURI.ItemType != newURI.ItemType)
                return itemChange;

            if (oldURI.NumberOfValues != newURI.NumberOfValues)
                return itemChange;

            if (oldURI.StartDateTagName != newURI.StartDateTagName)
                return itemChange;

            if (oldURI.StartTime != newURI.StartTime)
                return itemChange;

            if (oldURI.Sync != newURI.Sync)
                return itemChange;

            // IsEnabled is checked last and is reported as "IsEnabled" even with no server, so a
            // URI that differs only in its enabled flag, for example "True" against "False", gives
            // "IsEnabled".
            if (oldURI.IsEnabled != newURI.IsEnabled)
                return "IsEnabled";

            return "";
        }
    }
}
