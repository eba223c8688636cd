/*
 * Maps alarm type text to AlarmFields flags and property indexes on a GAlarmItem, merges
 * configured fields into an item, and reports e-signature state. DetermineAlarm takes indexes from
 * ViewerTagManager and adds nothing when none come back. MergeAlarmFields ORs each configured
 * entry's flags into the item and registers its indexes. HasEsign and GetAuditMessage read the
 * shared esignConfig field, falling back to false or an empty string when it is null.
 */
namespace Graphics.Objects;

using System;
using Graphics.Objects.Properties;
using Kernel.Alarm;
using Kernel.Tag;

/// <summary>
/// Alarm object.
/// </summary>
public partial class GAlarm : AbstractGObjectWithoutAction, ICloneable, IEventHandler
{
	#region Private methods

	/// <summary>
	///  Determine alarm type for the alarm item using alarm field.
	/// </summary>
	private void DetermineAlarm(GAlarmItem alarmItem, string field, string alarmType)
	{
		var indexes = ViewerTagManager.GetAlarmPropsIndex(field, alarmType);
		if (indexes.Length == 0) return;

		// LoLo is the fallback: null, empty or unmatched text such as "Low" still registers the
		// indexes under LoLo.
		var alarmField = AlarmFields.LoLo;
		if (!string.IsNullOrEmpty(alarmType))
		{
			var numIndexes = alarmType.Length;
			switch (alarmType[0])
			{
				case 'L':
					if (alarmType == "Lo")
						alarmField = AlarmFields.Lo;
					else if (alarmType == "LoLo")
						alarmField = AlarmFields.LoLo;
					break;
				case 'H':
					if (alarmType == "Hi")
						alarmField = AlarmFields.Hi;
					else if (alarmType == "HiHi")
						alarmField = AlarmFields.HiHi;
					break;
				case 'T':
					if (alarmType == "True")
						alarmField = AlarmFields.True;
					break;
				case 'F':
					// Length separates "False" (5 characters) from "Freeze" (6), since both start
					// with 'F'.
					switch (numIndexes)
					{
						case 5:
							if (alarmType == "False")
								alarmField = AlarmFields.False;
							break;
						case 6:
							if (alarmType == "Freeze")
								alarmField = AlarmFields.Freeze;
							break;
					}
					break;
				case 'E':
					if (alarmType == "Enumeration")
						alarmField = AlarmFields.Enumeration;
					break;
				case 'D':
					if (alarmType == "Deviation")
						alarmField = AlarmFields.Deviation;
					break;
				case 'W':
					if (alarmType == "WatchDog")
						alarmField = AlarmFields.WatchDog;
					break;
			}
		}
		alarmItem.AddAlarmProperties((int)alarmField, indexes);
	}

	/// <summary>
	/// Merges all fields from a <see cref="AlarmSyviTixem"/> into a <see cref="GAlarmItem"/>.
	/// </summary>
	/// <param name="alarmItem">Alarm item to copy field information to.</param>
	/// <param name="alarmConfig">Contains all fields information.</param>
	private void MergeAlarmFields(GAlarmItem alarmItem, AlarmSyviTixem alarmConfig)
	{
		if (alarmItem == null) return;
		if (alarmConfig == null) return;

		//copy fields from config to alarm item
		if (alarmConfig.Fields != null)
		{
			foreach (var alarmFieldsSyviTixem in alarmConfig.Fields)
			{
				// Flags accumulate by bitwise OR, so a repeated entry leaves Fields unchanged, yet
				// AddAlarmProperties still runs for every entry.
				alarmItem.Fields |= (AlarmFields)alarmFieldsSyviTixem.Fields;
				alarmItem.AddAlarmProperties(alarmFieldsSyviTixem.Fields, alarmFieldsSyviTixem.Indexes);
			}
		}
	}

	#endregion

	#region Public methods

	public bool HasEsign()
	{
		if (esignConfig != null) return esignConfig.HasEsign;
		return false;
	}

	public override string GetAuditMessage()
	{
		if (esignConfig != null) return esignConfig.GetMessage();
		return "";
	}

	#endregion
}
