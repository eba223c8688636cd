/*
 * Exposes the driver document's editable settings as properties, most of which follow one pattern:
 * the setter returns early when the value is unchanged, otherwise it calls SetChanging, stores the
 * value and calls SetChanged. Setters for modelIndex, SiemensType and ABType also raise SetChanged
 * for the computed flags that read those fields, because the flags have no setters of their own.
 * The computed flags combine Type with the model and sub-type indexes to decide which options
 * apply. Per-index values and enable conditions are looked up in propsDocument and
 * propsDocumentLogics.
 */
#region using

using System;
using System.Collections.Generic;


using Editors;

using DriverEditor.Objects.Properties;

using Kernel.Helpers;
using Kernel.Logic;

#endregion

namespace DriverEditor
{
    public partial class DriverDocument: AbstractDocument, IDriverDocument, IDriverAsDeviceDocument
    {
        #region public properties

        /// <summary>
        /// Порт приема сообщений
        /// </summary>
        public int SnmpTrapPortReceiver
        {
            get => snmpTrapPortReceiver;
            set
            {
                // The equality check skips both notifications when the stored value is already
                // equal, so re-assigning the same port raises no change events.
                if (snmpTrapPortReceiver == value)
                {
                    return;
                }

                // SetChanging runs before the assignment so listeners still see the old value, and
                // SetChanged runs after it so they see the new one; swapping these steps would
                // report the wrong value.
                SetChanging(nameof(SnmpTrapPortReceiver));
                snmpTrapPortReceiver = value;
                SetChanged(nameof(SnmpTrapPortReceiver));
            }
        }

        /// <summary>
        /// Порт отправителя сообщений (в контроллер)
        /// </summary>
        public int SnmpTrapPortSender
        {
            get => snmpTrapPortSender;
            set
            {
                if (snmpTrapPortSender == value)
                {
                    return;
                }

                SetChanging(nameof(SnmpTrapPortSender));
                snmpTrapPortSender = value;
                SetChanged(nameof(SnmpTrapPortSender));
            }
        }

        /// <summary>
        /// Комьюнити в контроллере для нашего приложения
        /// </summary>
        public string SnmpReadComunity
        {
            get => snmpReadCommunity;
            set
            {
                // The != operator on strings compares contents, but null and an empty string count
                // as different, so changing from null to "" still notifies.
                if (snmpReadCommunity != value)
                {
                    SetChanging(nameof(SnmpReadComunity));
                    snmpReadCommunity = value;
                    SetChanged(nameof(SnmpReadComunity));
                }
            }
        }

        /// <summary>
        /// Комьюнити в контроллере для нашего приложения для <br/>
        /// Set запросов
        /// </summary>
        public string SnmpWriteComunity
        {
            get => snmpWriteCommunity;
            set
            {
                if (snmpWriteCommunity != value)
                {
                    SetChanging(nameof(SnmpWriteComunity));
                    snmpWriteCommunity = value;
                    SetChanged(nameof(SnmpWriteComunity));
                }
            }
        }

        public string BacnetDeviceId
        {
            get => bacnetDeviceId;
            set
            {
                if (bacnetDeviceId == value)
                {
                    return;
                }

                SetChanging(nameof(BacnetDeviceId));
                bacnetDeviceId = value;
                SetChanged(nameof(BacnetDeviceId));
            }
        }
        public int ModelIndex
        {
            get => modelIndex;
            set
            {
                if (modelIndex == value)
                {
                    return;
                }

                SetChanging(nameof(ModelIndex));
                modelIndex = value;
                SetChanged(nameof(ModelIndex));

                // IsABLegacy and ShowABModel are computed from modelIndex, so they are notified
                // here; moving modelIndex from 1 to 2 flips IsABLegacy from false to true.
                SetChanged(nameof(IsABLegacy));
                SetChanged(nameof(ShowABModel));
            }
        }
        //Режим соединения для Siemens драйвера
        public string SiemensTypeConnection
        {
            get => siemensTypeConnection;
            set
            {
                if (siemensTypeConnection != value)
                {
                    SetChanging(nameof(SiemensTypeConnection));
                    siemensTypeConnection = value;
                    SetChanged(nameof(SiemensTypeConnection));
                }
            }
        }

        /// <summary>
        /// Параметры подписки
        /// </summary>
        public string SubscribeItems
        {
            get => subscribeItems;
            set
            {
                if (subscribeItems != value)
                {
                    SetChanging(nameof(SubscribeItems));
                    subscribeItems = value;
                    SetChanged(nameof(SubscribeItems));
                }
            }
        }

        public bool ReadOnlyOnScreen
        {
            get => readOnlyOnScreen;
            set
            {
                if (readOnlyOnScreen != value)
                {
                    SetChanging(nameof(ReadOnlyOnScreen));
                    readOnlyOnScreen = value;
                    SetChanged(nameof(ReadOnlyOnScreen));
                }
            }
        }


        /// <summary>
        /// True for every index except 0 and 1, including negatives: 2 gives true, -1 gives true, 1
        /// gives false.
        /// </summary>
        public bool IsABLegacy => modelIndex != 0 && modelIndex != 1;

        /// <summary>
        /// Adds the ABType == 0 condition to the IsABLegacy test: ABType 0 with modelIndex 3 gives
        /// true, while ABType 1 with the same model gives false.
        /// </summary>
        public bool ShowABModel => ABType == 0 && modelIndex != 0 && modelIndex != 1;

        public int ABLegacyDriverIndex
        {
            get => abLegacyDriverIndex;
            set
            {
                if (abLegacyDriverIndex == value)
                {
                    return;
                }

                SetChanging(nameof(ABLegacyDriverIndex));
                abLegacyDriverIndex = value;
                SetChanged(nameof(ABLegacyDriverIndex));
            }
        }

        public bool IsDriverDevice
        {
            get => isDriverDevice;
            set
            {
                // This setter does no equality check and raises no notifications, so listeners are
                // not told when it changes.
                isDriverDevice = value;
            }
        }

        public int SiemensType
        {
            get => siemensType;
            set
            {
                if (siemensType != value)
                {
                    SetChanging(nameof(SiemensType));
                    siemensType = value;
                    SetChanged(nameof(SiemensType));
                    // IsNotABSiemensGE reads SiemensType for Siemens drivers, so its notification
                    // must follow this change.
                    SetChanged(nameof(IsNotABSiemensGE));
                }
            }
        }

        public int ABType
        {
            get => abType;
            set
            {
                if (abType == value)
                {
                    return;
                }

                SetChanging(nameof(ABType));
                abType = value;
                SetChanged(nameof(ABType));
                // Both ShowABModel and IsNotABSiemensGE read ABType, so both are re-announced
                // after the new value is stored.
                SetChanged(nameof(ShowABModel));

                SetChanged(nameof(IsNotABSiemensGE));
            }
        }

        /// <summary>
        /// Выбранные свойства драйвера и выбранный драйвер создаем, заполняем модель для создания канала
        /// </summary>
        public List<DriverDocumentProperty> PropsDocument
        {
            get => propsDocument;
            // Replaces the list reference directly, without SetChanging or SetChanged.
            set => propsDocument = value;
        }

        /// <summary>
        /// смотрим текущее значение документа по индексу
        /// </summary>
        public string GetPropsDocumentValue(int index)
        {
            // Only the upper bound is checked: with Count 3, index 2 returns that entry's Value
            // and index 3 returns null. A stored Value can itself be null, so null does not by
            // itself mean the index was out of range.
            if (propsDocument.Count > index)
            {
                return propsDocument[index].Value;
            }

            return null;
        }

        /// <summary>
        /// создаем свойства драйвера и настраиваем выбранные свойства в соответствии с выбанными свойствами конфигурации
        /// </summary>
        public void CreatePropDocumentLogic()
        {
            // Passes the highest valid index, Count - 1; with an empty list this is -1.
            EnsurePropsLogic(propsDocument.Count - 1);
        }

        /// <summary>
        /// Полное имя драйвера
        /// </summary>
        public string GetDriverKey()
        {
            // The key is computed once with GetChannelName(false) and then reused. Nothing here
            // clears the cache, and an empty or null result is recomputed on every call.
            if (string.IsNullOrEmpty(cachedData))
            {
                cachedData = GetChannelName(false);
            }

            return cachedData;
        }

        /// <summary>
        /// Индикация в положение
        /// </summary>
        public bool IsPropDocumentLocigEnabled(int index)
        {
            // An index with no entry, or with a null expression, counts as enabled. Otherwise the
            // expression is executed with a null argument and its boolean result is returned.
            if (!propsDocumentLogics.ContainsKey(index))
            {
                return true;
            }

            ILogicalExpr expr = propsDocumentLogics[index];

            if (expr != null)
            {
                return expr.Execute<bool>(null);
            }

            return true;
        }

        public int Timeout
        {
            get
            {
                // A stored value of zero or below reads as 1000, so a fresh document reports a
                // 1000 timeout. The setter compares and stores the raw value, so setting 0 raises
                // notifications even though the getter still returns 1000.
                if (timeout > 0)
                {
                    return timeout;
                }

                return 1000;
            }
            set
            {
                if (timeout != value)
                {
                    SetChanging(nameof(Timeout));
                    timeout = value;
                    SetChanged(nameof(Timeout));
                }
            }
        }

        public bool IsNotABSiemensGE
        {
            get
            {
                // Returns false for Siemens unless SiemensType is 1, for every GESRTP driver, and
                // for AB unless ABType is 1. For example, AB with ABType 1 gives true, and Siemens
                // with SiemensType 0 gives false.
                if (Type == DriverTypes.Siemens && SiemensType != 1)
                {
                    return false;
                }

                if (Type == DriverTypes.GESRTP)
                {
                    return false;
                }

                if (Type == DriverTypes.AB && ABType != 1)
                {
                    return false;
                }

                return true;
            }
        }

        public bool ShowPort
        {
            get
            {
                // Unlike IsNotABSiemensGE, this ignores the sub-type: every Siemens, AB and GESRTP
                // driver hides the port, and all other types show it.
                if (Type == DriverTypes.Siemens || Type == DriverTypes.AB || Type == DriverTypes.GESRTP)
                {
                    return false;
                }

                return true;
            }
        }

        #endregion
    }
}
