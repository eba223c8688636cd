/*
 * Detaches one alarm's properties from a numeric tag by matching the given alarm against the tag's
 * alarm fields and passing each of that alarm's property objects to RemoveProperty with its own
 * integer id. The id blocks follow one another in field order, so the ids passed here must stay in
 * step with wherever these properties were first registered.
 */
#region Using directives


#endregion

namespace Kernel.Tag
{
	/// <summary>
	/// Contains the definition of all tags that take a numeric value.
	/// </summary>
	public abstract partial class TagNumeric : AbstractTag, ITagNumeric
	{
		/// <summary>
		/// Removes the properties that belong to the given alarm of this tag.
		/// </summary>
		/// <param name="alarm">The alarm whose properties are to be removed</param>
		private void RemoveAlarmProperties(Kernel.Alarm.IAlarm alarm)
		{
			// Alarms are compared by reference in a fixed order and only the first matching branch
			// runs; an alarm matching none of the fields leaves every property in place.
			if (alarm == _limitAlarmLoLo)
			{
				// The LoLo block uses ids 12 to 22, one id for each of its eleven properties, in
				// the order they are listed.
				RemoveProperty(12, _limitAlarmLoLo.Limit);
				RemoveProperty(13, _limitAlarmLoLo.IsEnabled);
				RemoveProperty(14, _limitAlarmLoLo.Message);
				RemoveProperty(15, _limitAlarmLoLo.Priority);
				RemoveProperty(16, _limitAlarmLoLo.AlarmState);
				RemoveProperty(17, _limitAlarmLoLo.LastAlarmState);
				RemoveProperty(18, _limitAlarmLoLo.Ack);
				RemoveProperty(19, _limitAlarmLoLo.StartTime);
				RemoveProperty(20, _limitAlarmLoLo.ReturnTime);
				RemoveProperty(21, _limitAlarmLoLo.AckTime);
				RemoveProperty(22, _limitAlarmLoLo.Group);
			}
			else if (alarm == _limitAlarmLo)
			{
				// The Lo block starts one past LoLo's last id, so its Limit is 23 and its Group is
				// 33.
				RemoveProperty(23, _limitAlarmLo.Limit);
				RemoveProperty(24, _limitAlarmLo.IsEnabled);
				RemoveProperty(25, _limitAlarmLo.Message);
				RemoveProperty(26, _limitAlarmLo.Priority);
				RemoveProperty(27, _limitAlarmLo.AlarmState);
				RemoveProperty(28, _limitAlarmLo.LastAlarmState);
				RemoveProperty(29, _limitAlarmLo.Ack);
				RemoveProperty(30, _limitAlarmLo.StartTime);
				RemoveProperty(31, _limitAlarmLo.ReturnTime);
				RemoveProperty(32, _limitAlarmLo.AckTime);
				RemoveProperty(33, _limitAlarmLo.Group);
			}
			else if (alarm == _limitAlarmHi)
			{
				// The Hi block keeps the same eleven-property layout, covering ids 34 to 44.
				RemoveProperty(34, _limitAlarmHi.Limit);
				RemoveProperty(35, _limitAlarmHi.IsEnabled);
				RemoveProperty(36, _limitAlarmHi.Message);
				RemoveProperty(37, _limitAlarmHi.Priority);
				RemoveProperty(38, _limitAlarmHi.AlarmState);
				RemoveProperty(39, _limitAlarmHi.LastAlarmState);
				RemoveProperty(40, _limitAlarmHi.Ack);
				RemoveProperty(41, _limitAlarmHi.StartTime);
				RemoveProperty(42, _limitAlarmHi.ReturnTime);
				RemoveProperty(43, _limitAlarmHi.AckTime);
				RemoveProperty(44, _limitAlarmHi.Group);
			}
			else if (alarm == _limitAlarmHiHi)
			{
				// The HiHi block covers ids 45 to 55; the limit alarms use ids 12 to 55 with no
				// gaps.
				RemoveProperty(45, _limitAlarmHiHi.Limit);
				RemoveProperty(46, _limitAlarmHiHi.IsEnabled);
				RemoveProperty(47, _limitAlarmHiHi.Message);
				RemoveProperty(48, _limitAlarmHiHi.Priority);
				RemoveProperty(49, _limitAlarmHiHi.AlarmState);
				RemoveProperty(50, _limitAlarmHiHi.LastAlarmState);
				RemoveProperty(51, _limitAlarmHiHi.Ack);
				RemoveProperty(52, _limitAlarmHiHi.StartTime);
				RemoveProperty(53, _limitAlarmHiHi.ReturnTime);
				RemoveProperty(54, _limitAlarmHiHi.AckTime);
				RemoveProperty(55, _limitAlarmHiHi.Group);
			}
			else if (alarm == _deviationAlarm)
			{
				// The deviation block has thirteen properties, Variance and TimeToLevelUp plus
				// PropLastValidValue beyond the limit layout, so it covers ids 56 to 68.
				RemoveProperty(56, _deviationAlarm.Variance);
				RemoveProperty(57, _deviationAlarm.TimeToLevelUp);
				RemoveProperty(58, _deviationAlarm.IsEnabled);
				RemoveProperty(59, _deviationAlarm.Message);
				RemoveProperty(60, _deviationAlarm.Priority);
				RemoveProperty(61, _deviationAlarm.AlarmState);
				RemoveProperty(62, _deviationAlarm.LastAlarmState);
				RemoveProperty(63, _deviationAlarm.Ack);
				RemoveProperty(64, _deviationAlarm.PropLastValidValue);
				RemoveProperty(65, _deviationAlarm.StartTime);
				RemoveProperty(66, _deviationAlarm.ReturnTime);
				RemoveProperty(67, _deviationAlarm.AckTime);
				RemoveProperty(68, _deviationAlarm.Group);
			}
			else if (alarm == _freezeAlarm)
			{
				// Each id is written out rather than counted, so Time is removed with 70 before
				// DeadBand with 69; the freeze block still covers ids 69 to 81.
				RemoveProperty(70, _freezeAlarm.Time);
				RemoveProperty(69, _freezeAlarm.DeadBand);
				RemoveProperty(71, _freezeAlarm.IsEnabled);
				RemoveProperty(72, _freezeAlarm.Message);
				RemoveProperty(73, _freezeAlarm.Priority);
				RemoveProperty(74, _freezeAlarm.AlarmState);
				RemoveProperty(75, _freezeAlarm.LastAlarmState);
				RemoveProperty(76, _freezeAlarm.Ack);
				RemoveProperty(77, _freezeAlarm.PropLastValidValue);
				RemoveProperty(78, _freezeAlarm.StartTime);
				RemoveProperty(79, _freezeAlarm.ReturnTime);
				RemoveProperty(80, _freezeAlarm.AckTime);
				RemoveProperty(81, _freezeAlarm.Group);
			}
			else if (alarm == _watchDogAlarm)
			{
				// The watchdog block has twelve properties with ids 82 to 93, since it has Time
				// but no DeadBand.
				RemoveProperty(82, _watchDogAlarm.Time);
				RemoveProperty(83, _watchDogAlarm.IsEnabled);
				RemoveProperty(84, _watchDogAlarm.Message);
				RemoveProperty(85, _watchDogAlarm.Priority);
				RemoveProperty(86, _watchDogAlarm.AlarmState);
				RemoveProperty(87, _watchDogAlarm.LastAlarmState);
				RemoveProperty(88, _watchDogAlarm.Ack);
				RemoveProperty(89, _watchDogAlarm.PropLastValidValue);
				RemoveProperty(90, _watchDogAlarm.StartTime);
				RemoveProperty(91, _watchDogAlarm.ReturnTime);
				RemoveProperty(92, _watchDogAlarm.AckTime);
				RemoveProperty(93, _watchDogAlarm.Group);
			}
			else if (alarm == _enumerationAlarm)
			{
				// The enumeration block starts at 117, not 94, and covers 117 to 127; ids 94 to
				// 116 are not used anywhere in this method.
				RemoveProperty(117, _enumerationAlarm.Name);
				RemoveProperty(118, _enumerationAlarm.IsEnabled);
				RemoveProperty(119, _enumerationAlarm.Message);
				RemoveProperty(120, _enumerationAlarm.Priority);
				RemoveProperty(121, _enumerationAlarm.AlarmState);
				RemoveProperty(122, _enumerationAlarm.LastAlarmState);
				RemoveProperty(123, _enumerationAlarm.Ack);
				RemoveProperty(124, _enumerationAlarm.StartTime);
				RemoveProperty(125, _enumerationAlarm.ReturnTime);
				RemoveProperty(126, _enumerationAlarm.AckTime);
				RemoveProperty(127, _enumerationAlarm.Group);
			}
		}
	}
}
