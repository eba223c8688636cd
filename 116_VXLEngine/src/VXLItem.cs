/*
 * Binds one kernel tag to a named item path, keeps the tag in step with values read for that item,
 * and detects local changes that need writing back. A caller subscribes the item with its group,
 * so tag updates raise an event that carries both. Read values and timestamps go in through
 * setValueRead and setTimestamp. setValueToWrite then compares the tag with the last read value
 * and timestamp and, on a difference, captures the tag value and the current time for the
 * ValueToWrite accessors. The modified flag stays set until resetModified clears it, and a capture
 * forces the next read to be applied even if it is unchanged.
 */
using System;
using Kernel.Helpers;
using Kernel.Messages;
using Kernel.Tag;
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;

namespace VXLEngine
{
    public class VXLItem
    {
        private IEvent m_evDbrUpdate;
        private ITag m_Tag;
        private string m_ItemName;
        private CBodyTCPIP m_Item;
        /// <summary>
        /// Sticky: checkModified only ever sets it, and only resetModified clears it.
        /// </summary>
        private bool m_bModified = false;

        private Actions m_eAction;

        private object m_objValueToWrite;
        private DateTime m_dtTimestampToWrite;

        /// <summary>
        /// Last value applied by setValueRead. It is the baseline for change detection and the
        /// value printed by logReadValue.
        /// </summary>
        private object m_oOldValue;
        private DateTime m_dtOldTimestamp;
        /// <summary>
        /// Set after a write capture, so the next setValueRead is applied even when its text
        /// matches the cached value.
        /// </summary>
        private bool m_bResetModifiedFlag = false;


        public ITag Tag
        {
            get { return m_Tag; }
            set { m_Tag = value; }
        }
        
        public string ItemName
        {
            get { return m_ItemName; }
            set { m_ItemName = value; }
        }

        public CBodyTCPIP Item
        {
            get { return m_Item; }
            set { m_Item = value; }
        }
        
        public bool Modified
        {
            get { return m_bModified; }
        }

        public Actions Action
        {
            get { return m_eAction; }
            set { m_eAction = value; }
        }

        /// <summary>
        /// Each accessor converts the captured object at call time, so they are only meaningful
        /// after setValueToWrite has found a change.
        /// </summary>
        public int ValueToWriteInt
        {
            get { return System.Convert.ToInt32(m_objValueToWrite); }
        }

        public double ValueToWriteReal
        {
            get { return System.Convert.ToDouble(m_objValueToWrite); }
        }

        public bool ValueToWriteBool
        {
            get { return System.Convert.ToBoolean(m_objValueToWrite); }
        }

        public string ValueToWriteString
        {
            get { return m_objValueToWrite.ToString(); }
        }

        public DateTime TimestampToWrite
        {
            get { return m_dtTimestampToWrite; }
        }

        public VXLItem(ITag tag, string itemPath)
        {
            Tag = tag;
            ItemName = itemPath;
            m_Item.m_bHistorico = false;
            m_Item.m_bValidItem = true;
            m_Item.m_pszItem = itemPath;
            m_Item.m_nTamVetorValorDado = 0;
            m_Item.m_pValorDado = new System.IntPtr();
            m_bModified = false;
        }

        public void Subscribe(Kernel.Engine.IEngine eng, ItemGroup group, bool activate)
        {
            object[] args;
            args = new object[2];

            args[0] = group;
            args[1] = this;

            // The event is created once and reused on later calls; only its Info payload is
            // replaced, handing the handler the group and this item.
            if (m_evDbrUpdate == null)
            {
                m_evDbrUpdate = eng.CreateEvent(Kernel.Engine.EngEventType.Simple, Kernel.Tag.TagEventType.Asynchronous);
                m_evDbrUpdate.Id = 0;
            }
            m_evDbrUpdate.Info = args;
            Tag.Value.Subscribe(m_evDbrUpdate, activate, false);

            return;

        }        

        public void setValueRead(object oValue)
        {
            object oValueTratado;
            bool bValue;
            float floatValue;
            int intValue;
            DateTime dtValue;

            // Skips reads whose text equals the cached value, e.g. a cached 5 and a new "5",
            // unless a write was just captured.
            if (m_oOldValue != null && m_oOldValue.ToString().Equals(oValue.ToString()) && !m_bResetModifiedFlag)
                return;

            oValueTratado = oValue;

            switch (Tag.Value.Type) {
                case Kernel.Tag.EnumTagType.Float:
                    if (!float.TryParse(oValue.ToString(), out floatValue))
                        oValueTratado = floatValue;

                    break;
                case Kernel.Tag.EnumTagType.Boolean:
                    if (!bool.TryParse(oValue.ToString(), out bValue))
                        oValueTratado = bValue;

                    break;
                case Kernel.Tag.EnumTagType.Integer:
                    if (!int.TryParse(oValue.ToString(), out intValue))
                        oValueTratado = intValue;

                    break;
                case Kernel.Tag.EnumTagType.DateTime:
                    if (!System.DateTime.TryParse(oValue.ToString(), out dtValue))
                        oValueTratado = dtValue;

                    break;
            }

            // Caching before the tag is written keeps the next checkModified from seeing this read
            // as a local change.
            m_oOldValue = oValueTratado;
            Tag.Value.Value = oValueTratado;

            // Cleared so that the skip above applies again from the next read.
            m_bResetModifiedFlag = false;
        }

        public void setTimestamp(DateTime timestamp)
        {
            m_dtOldTimestamp = timestamp;
            Tag.Timestamp.ValueDateTime = timestamp;
        }
        
        public void setValueToWrite()
        {
            // Capture happens only on a change; otherwise the previously captured value and time
            // remain.
            if(checkModified()) {
                m_objValueToWrite = Tag.Value.Value;
                m_dtTimestampToWrite = System.DateTime.Now;
                
                m_bResetModifiedFlag = true;
            }
        }

        private bool checkModified()
        {
            // Compares the tag's current value with the last read value according to tag type;
            // e.g. last read 5 with the tag now 7 on an Integer tag sets the flag.
            switch (Tag.Value.Type) {
                case Kernel.Tag.EnumTagType.Float:
                    if (Tag.Value.ValueReal != System.Convert.ToDouble(m_oOldValue))
                        m_bModified = true;

                    break;
                case Kernel.Tag.EnumTagType.Boolean:
                    if (Tag.Value.ValueBool != System.Convert.ToBoolean(m_oOldValue))
                        m_bModified = true;

                    break;
                case Kernel.Tag.EnumTagType.Integer:
                    if (Tag.Value.ValueInt != System.Convert.ToInt32(m_oOldValue))
                        m_bModified = true;

                    break;
                case Kernel.Tag.EnumTagType.DateTime:
                    if (Tag.Value.ValueDateTime != System.Convert.ToDateTime(m_oOldValue))
                        m_bModified = true;

                    break;
                case Kernel.Tag.EnumTagType.String:
                    // String tags are only compared once a value has been read.
                    if (m_oOldValue != null && Tag.Value.ValueString != m_oOldValue.ToString())
                        m_bModified = true;

                    break;
            }

            // An equal value still counts as modified when the tag's timestamp differs from the
            // last one set through setTimestamp.
            if (!m_bModified && m_dtOldTimestamp != Tag.Timestamp.ValueDateTime)
                m_bModified = true;

            return Modified;
        }

        public void resetModified()
        {
            m_bModified = false;
        }

        public void logReadValue()
        {
            // Expects a prior setValueRead, since it calls ToString on the cached value.
            RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Debug, RuntimeSource.System, string.Format(StringTable.VXLItem_Read, Item.m_pszItem, m_oOldValue.ToString(), m_dtOldTimestamp.ToString(), Tag.Quality.ValueString));
        }

        public void logWrittenValue()
        { 
            // Logs the captured write value with the tag's current timestamp, not
            // TimestampToWrite.
            RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Debug, RuntimeSource.System, string.Format(StringTable.VXLItem_Write, Item.m_pszItem, ValueToWriteString, Tag.Timestamp.ValueString, Tag.Quality.ValueString));
        }
    }
}
