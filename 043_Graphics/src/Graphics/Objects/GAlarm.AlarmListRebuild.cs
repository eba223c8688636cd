/*
 * Turns alarm history records into view-model rows, sorts them and keeps the grid bound to one
 * shared collection. RebuildAlarmList converts each record into a VMAlarm, formats float tag
 * values, drops duplicates and filtered states and appends the rest under a lock on alarmEvents.
 * RefreshAlarmCollection sorts that same collection in place under the same lock, rebinds the grid
 * and reapplies the filter. MergeAlarmHistory folds the later state records of one alarm
 * occurrence into its first record, using FindNextAlarm to pick the record whose previous state
 * matches.
 */
using System;
using System.Linq;
using System.Windows;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Controls;

using Graphics.Objects.Properties;
using WPFHelpers.Controls;
using Kernel.Alarm;
using Kernel.Tag;
using Kernel.Helpers;
using WPFHelpers.Converters;
using ConfigSuite.AttributeHelper;
using Graphics.Objects.ViewModel;

namespace Graphics.Objects
{
	public partial class GAlarm : AbstractGObjectWithoutAction, ICloneable, IEventHandler
	{
		/// <summary>
		/// Preenche a coleção alarmEvents.
		/// </summary>
		/// <param name="alarms">Alarmes a serem carregados.</param>
		void RebuildAlarmList(AlarmHistItem[] alarms)
		{
			// If the collection has not been created there is nowhere to add rows, so the whole
			// batch is ignored.
			if (alarmEvents == null)
				return;

			// A cache for this call only, so each distinct tag name is looked up from the tag
			// manager once, even when many alarms share a tag.
			Dictionary<string, string> dicTagsType = new Dictionary<string, string>();

			ExponentialToDoubleConverter converter = new ExponentialToDoubleConverter();
			for (int i = 0; i < alarms.Length; i++)
			{
				AlarmHistItem item = alarms[i];
				VMAlarm alarm;

				alarm = new VMAlarm(item, DispatchAlarm, this.alarmConfiguration.AlarmDates);

				// Pega os tipo das tags. Isso porque no controle exibimos um texto formatado.
				string tagType = "";
				if (!dicTagsType.TryGetValue(item.TagName, out tagType)) {
                    tagType = ViewerTagManager.GetTagType(item.TagName);
                    dicTagsType.Add(item.TagName, tagType);
                }

				// Only float tags have their value passed through the exponential converter with
				// the current thread culture; values of other types keep their text.
				if (tagType == "Float")
					alarm.TagValue = converter.Convert(alarm.TagValue, typeof(double), null,
													   System.Threading.Thread.CurrentThread.CurrentCulture).ToString();

				// An alarm is added only if no equal item is already listed and its state passes
				// the type filter; rejected view models are disposed.
				if (!ExtensionObservableCollection.ContainsItem(alarmEvents, alarm)
					&& AlarmConfiguration.TypeFilter.ShowAlarmType((int)alarm.AlarmStateEnum))
				{
					alarm.OriginalName = item.OriginalName;

					// Locks the same instance that RefreshAlarmCollection locks, so an add never
					// overlaps a re-sort.
					lock (alarmEvents)
					{
						alarmEvents.Add(alarm);
					}
				}
				else
					alarm.Dispose();
			}
		}

		/// <summary>
		/// Adiciona os eventos na coleção.
		/// </summary>
		/// <param name="items">Eventos recebidos.</param>
		async Task ProcessEventsAsync(EventItem[] items, CancellationToken cancellationToken)
        {
			// The token is passed on so that cancellation reaches the rebuild.
			await RebuildAlarmsAsync(cancellationToken, items);
		}

        /// <summary>
        /// Ordena a lista de alarmes e atualiza o valor da lista do datagrid.
        /// </summary>
        private void RefreshAlarmCollection()
        {
			if (alarmEvents == null)
				return;

			lock (alarmEvents)
			{
				var temp = alarmEvents;

				IEnumerable<IOrderedAlarmEvent> tempOrdered;

				// Index 0 shows the newest alarms first; any other index sorts by priority
				// ascending, newest first within the same priority.
				if (this.Order.SelectedIndex == 0)
				{
					tempOrdered = temp.Cast<IOrderedAlarmEvent>().OrderByDescending(DelegateCache.Instance.GetOrderTime);
				}
				else
				{
					tempOrdered = temp.Cast<IOrderedAlarmEvent>().OrderBy(DelegateCache.Instance.GetPriority).ThenByDescending(DelegateCache.Instance.GetOrderTimeAlt);
				}

				// Reorders the collection in place, so every thread keeps locking the same
				// instance, and points the grid at it.
				List<IOrderedAlarmEvent> sorted = tempOrdered.ToList();
				// Writing back by index keeps the same collection object, and sorted has exactly
				// as many items as temp because it was built from it.
				for (int i = 0; i < sorted.Count; i++)
					temp[i] = sorted[i];

				alarmGrid.ItemsSource = alarmEvents;

				// The filter is reapplied after the rebind.
				ApplyFilter();

				// Users can sort columns themselves except while the alarm type selection is at
				// index 3.
				SetCanUserSortColumns(!(alarmConfiguration.AlarmType.SelectedIndex == 3));
			}
        }

        /// <summary>
        /// The result keeps records in list order, and merged records are changed in place, so the
        /// items in listA change too. Null or empty input gives an empty list.
        /// </summary>
        private List<AlarmHistItem> MergeAlarmHistory(List<AlarmHistItem> listA)
        {
			List<AlarmHistItem> result = new List<AlarmHistItem>();
			if (listA == null || listA.Count == 0)
				return result;

            List<AlarmHistItem> controlValidate = new List<AlarmHistItem>();

			foreach (AlarmHistItem itemA in listA)
			{
				// Records already folded into an earlier one are skipped so they do not show up as
				// separate rows.
				if (controlValidate.Contains(itemA))
					continue;

				result.Add(itemA);

				// Example: itemA is ActiveUnack and the next record has LastAlarmStateEnum
				// ActiveUnack and state ActiveAck; itemA then takes that record's ack time and
				// becomes ActiveAck.
				AlarmHistItem itemB = FindNextAlarm(listA, itemA);

				if (itemB == null)
					continue;

				if (itemB.AlarmStateEnum == EnumAlarmState.ReturnedAck || itemB.AlarmStateEnum == EnumAlarmState.ReturnedUnack)
					itemA.ReturnTimeDate = itemB.ReturnTimeDate;

				if (itemB.AlarmStateEnum == EnumAlarmState.ActiveAck || itemB.AlarmStateEnum == EnumAlarmState.ReturnedAck)
					itemA.AckTimeDate = itemB.AckTimeDate;

				if (!string.IsNullOrEmpty(itemB.Commentary))
					itemA.Commentary = itemB.Commentary;

                itemA.LastAlarmStateEnum = itemB.LastAlarmStateEnum;
                itemA.AlarmStateEnum = itemB.AlarmStateEnum;

				controlValidate.Add(itemB);

				// A second step looks one record further on from itemB, so at most three records
				// merge into one.
				AlarmHistItem itemC = FindNextAlarm(listA, itemB);

                if (itemC == null)
                    continue;

                // An ActiveUnack record is neither merged nor marked, so the loop handles it as an
                // entry of its own.
                if (itemC.AlarmStateEnum == EnumAlarmState.ActiveUnack)
                    continue;

                if (itemC.AlarmStateEnum == EnumAlarmState.ReturnedAck || itemC.AlarmStateEnum == EnumAlarmState.ReturnedUnack)
                    itemA.ReturnTimeDate = itemC.ReturnTimeDate;

                if (itemC.AlarmStateEnum == EnumAlarmState.ActiveAck || itemC.AlarmStateEnum == EnumAlarmState.ReturnedAck)
                    itemA.AckTimeDate = itemC.AckTimeDate;

                if (!string.IsNullOrEmpty(itemC.Commentary))
                    itemA.Commentary = itemC.Commentary;

                itemA.LastAlarmStateEnum = itemC.LastAlarmStateEnum;
                itemA.AlarmStateEnum = itemC.AlarmStateEnum;

                controlValidate.Add(itemC);
            }
				
            return result;
        }


		AlarmHistItem FindNextAlarm(List<AlarmHistItem> list, AlarmHistItem alarm)
		{
			// The match is the first record in the list with the same start time and tag name,
			// which can be the alarm itself.
			var itemB = list.FirstOrDefault(x => x.StartTimeDate == alarm.StartTimeDate && x.TagName == alarm.TagName);

			// A candidate counts as the next record only when its previous state equals the
			// alarm's current state; otherwise null ends the chain.
			if (itemB == null || alarm.AlarmStateEnum != itemB.LastAlarmStateEnum)
				return null;

            return itemB;
        }

		/// <summary>
		/// Looks up the record with the same start time and tag whose current state equals this
		/// alarm's previous state; a null or ActiveUnack alarm gives null.
		/// </summary>
		AlarmHistItem SearchAlarmAnotherApproach(List<AlarmHistItem> list, AlarmHistItem alarm)
		{
			AlarmHistItem result = null;
			if (alarm != null && alarm.AlarmStateEnum != EnumAlarmState.ActiveUnack) 
			{
				var data = list.FirstOrDefault(x => x.StartTimeDate == alarm.StartTimeDate && x.TagName == alarm.TagName);
				if(null != data && alarm.LastAlarmStateEnum == data.AlarmStateEnum)
				{
					result = data;
				}
			}
			return result;
		}

		/// <summary>
		/// Retorna o identificador único da classe GAlarm.
		/// </summary>
		/// <returns>Identificador único da classe GAlarm.</returns>
		public override string getIndex()
		{
			return "alarm-object";
        }

		/// <summary>
		/// Atualiza a linguagem do objeto.
		/// </summary>
		public override void UpdateLanguageExpression()
        {
			if(LanguageHelper.IsLanguageEnabled)
			{
				// Each non-null column header is registered with the language dictionary before
				// the base update runs.
				foreach (GAlarmPropItem property in alarmConfiguration.GridConfig.ColumnsFields)
				{
					if (property != null)
					{
						LanguageHelper.UpdateLanguageDictionary(property.Header);
					}
				}
			}
			base.UpdateLanguageExpression();
		}
    }
}
