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
			// The match is by reference identity, so only the exact alarm instance held by this
			// tag clears anything; any other alarm, or null, matches no branch and nothing is
			// removed.
			if ((object)alarm == _limitAlarmLoLo)
			{
				// Each alarm owns a fixed run of byte codes: the first block uses 12 to 22, eleven
				// codes for eleven properties. The code paired with each property must stay as it
				// is, or a different property would be removed.
				RemoveProperty((byte)12, _limitAlarmLoLo.Limit);
				RemoveProperty((byte)13, _limitAlarmLoLo.IsEnabled);
				RemoveProperty((byte)14, _limitAlarmLoLo.Message);
				RemoveProperty((byte)15, _limitAlarmLoLo.Priority);
				RemoveProperty((byte)16, _limitAlarmLoLo.AlarmState);
				RemoveProperty((byte)17, _limitAlarmLoLo.LastAlarmState);
				RemoveProperty((byte)18, _limitAlarmLoLo.Ack);
				RemoveProperty((byte)19, _limitAlarmLoLo.StartTime);
				RemoveProperty((byte)20, _limitAlarmLoLo.ReturnTime);
				RemoveProperty((byte)21, _limitAlarmLoLo.AckTime);
				RemoveProperty((byte)22, _limitAlarmLoLo.Group);
			}
			else if ((object)alarm == _limitAlarmLo)
			{
				// Codes 23 to 33 continue straight after the previous block, in the same property
				// order.
				RemoveProperty((byte)23, _limitAlarmLo.Limit);
				RemoveProperty((byte)24, _limitAlarmLo.IsEnabled);
				RemoveProperty((byte)25, _limitAlarmLo.Message);
				RemoveProperty((byte)26, _limitAlarmLo.Priority);
				RemoveProperty((byte)27, _limitAlarmLo.AlarmState);
				RemoveProperty((byte)28, _limitAlarmLo.LastAlarmState);
				RemoveProperty((byte)29, _limitAlarmLo.Ack);
				RemoveProperty((byte)30, _limitAlarmLo.StartTime);
				RemoveProperty((byte)31, _limitAlarmLo.ReturnTime);
				RemoveProperty((byte)32, _limitAlarmLo.AckTime);
				RemoveProperty((byte)33, _limitAlarmLo.Group);
			}
			else if ((object)alarm == _limitAlarmHi)
			{
				RemoveProperty((byte)34, _limitAlarmHi.Limit);
				RemoveProperty((byte)35, _limitAlarmHi.IsEnabled);
				RemoveProperty((byte)36, _limitAlarmHi.Message);
				RemoveProperty((byte)37, _limitAlarmHi.Priority);
				RemoveProperty((byte)38, _limitAlarmHi.AlarmState);
				RemoveProperty((byte)39, _limitAlarmHi.LastAlarmState);
				RemoveProperty((byte)40, _limitAlarmHi.Ack);
				RemoveProperty((byte)41, _limitAlarmHi.StartTime);
				RemoveProperty((byte)42, _limitAlarmHi.ReturnTime);
				RemoveProperty((byte)43, _limitAlarmHi.AckTime);
				RemoveProperty((byte)44, _limitAlarmHi.Group);
			}
			else if ((object)alarm == _limitAlarmHiHi)
			{
				RemoveProperty((byte)45, _limitAlarmHiHi.Limit);
				RemoveProperty((byte)46, _limitAlarmHiHi.IsEnabled);
				RemoveProperty((byte)47, _limitAlarmHiHi.Message);
				RemoveProperty((byte)48, _limitAlarmHiHi.Priority);
				RemoveProperty((byte)49, _limitAlarmHiHi.AlarmState);
				RemoveProperty((byte)50, _limitAlarmHiHi.LastAlarmState);
				RemoveProperty((byte)51, _limitAlarmHiHi.Ack);
				RemoveProperty((byte)52, _limitAlarmHiHi.StartTime);
				RemoveProperty((byte)53, _limitAlarmHiHi.ReturnTime);
				RemoveProperty((byte)54, _limitAlarmHiHi.AckTime);
				RemoveProperty((byte)55, _limitAlarmHiHi.Group);
			}
			else if ((object)alarm == _deviationAlarm)
			{
				// This alarm has no Limit; it carries Variance and TimeToLevelUp instead, plus
				// PropLastValidValue, giving thirteen codes (56 to 68) instead of eleven.
				RemoveProperty((byte)56, _deviationAlarm.Variance);
				RemoveProperty((byte)57, _deviationAlarm.TimeToLevelUp);
				RemoveProperty((byte)58, _deviationAlarm.IsEnabled);
				RemoveProperty((byte)59, _deviationAlarm.Message);
				RemoveProperty((byte)60, _deviationAlarm.Priority);
				RemoveProperty((byte)61, _deviationAlarm.AlarmState);
				RemoveProperty((byte)62, _deviationAlarm.LastAlarmState);
				RemoveProperty((byte)63, _deviationAlarm.Ack);
				RemoveProperty((byte)64, _deviationAlarm.PropLastValidValue);
				RemoveProperty((byte)65, _deviationAlarm.StartTime);
				RemoveProperty((byte)66, _deviationAlarm.ReturnTime);
				RemoveProperty((byte)67, _deviationAlarm.AckTime);
				RemoveProperty((byte)68, _deviationAlarm.Group);
			}
			else if ((object)alarm == _freezeAlarm)
			{
				// Codes 70 and 69 are removed out of numeric order here; each call names its own
				// code, so the order of calls does not change which properties are dropped.
				RemoveProperty((byte)70, _freezeAlarm.Time);
				RemoveProperty((byte)69, _freezeAlarm.DeadBand);
				RemoveProperty((byte)71, _freezeAlarm.IsEnabled);
				RemoveProperty((byte)72, _freezeAlarm.Message);
				RemoveProperty((byte)73, _freezeAlarm.Priority);
				RemoveProperty((byte)74, _freezeAlarm.AlarmState);
				RemoveProperty((byte)75, _freezeAlarm.LastAlarmState);
				RemoveProperty((byte)76, _freezeAlarm.Ack);
				RemoveProperty((byte)77, _freezeAlarm.PropLastValidValue);
				RemoveProperty((byte)78, _freezeAlarm.StartTime);
				RemoveProperty((byte)79, _freezeAlarm.ReturnTime);
				RemoveProperty((byte)80, _freezeAlarm.AckTime);
				RemoveProperty((byte)81, _freezeAlarm.Group);
			}
			else if ((object)alarm == _watchDogAlarm)
			{
				// This block has Time but no DeadBand, so it spans twelve codes (82 to 93) where
				// the block above spans thirteen.
				RemoveProperty((byte)82, _watchDogAlarm.Time);
				RemoveProperty((byte)83, _watchDogAlarm.IsEnabled);
				RemoveProperty((byte)84, _watchDogAlarm.Message);
				RemoveProperty((byte)85, _watchDogAlarm.Priority);
				RemoveProperty((byte)86, _watchDogAlarm.AlarmState);
				RemoveProperty((byte)87, _watchDogAlarm.LastAlarmState);
				RemoveProperty((byte)88, _watchDogAlarm.Ack);
				RemoveProperty((byte)89, _watchDogAlarm.PropLastValidValue);
				RemoveProperty((byte)90, _watchDogAlarm.StartTime);
				RemoveProperty((byte)91, _watchDogAlarm.ReturnTime);
				RemoveProperty((byte)92, _watchDogAlarm.AckTime);
				RemoveProperty((byte)93, _watchDogAlarm.Group);
			}
			else if ((object)alarm == _enumerationAlarm)
			{
				// This alarm uses codes 117 to 127, leaving a gap after 93; a new alarm block must
				// not reuse codes already taken in this method.
				RemoveProperty((byte)117, _enumerationAlarm.Name);
				RemoveProperty((byte)118, _enumerationAlarm.IsEnabled);
				RemoveProperty((byte)119, _enumerationAlarm.Message);
				RemoveProperty((byte)120, _enumerationAlarm.Priority);
				RemoveProperty((byte)121, _enumerationAlarm.AlarmState);
				RemoveProperty((byte)122, _enumerationAlarm.LastAlarmState);
				RemoveProperty((byte)123, _enumerationAlarm.Ack);
				RemoveProperty((byte)124, _enumerationAlarm.StartTime);
				RemoveProperty((byte)125, _enumerationAlarm.ReturnTime);
				RemoveProperty((byte)126, _enumerationAlarm.AckTime);
				RemoveProperty((byte)127, _enumerationAlarm.Group);
			}
		}
	}
}
