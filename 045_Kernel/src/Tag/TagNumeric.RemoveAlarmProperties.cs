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
			if ((object)alarm == BFUvO3LWWU)
			{
				// Each alarm owns a fixed run of byte codes: the first block uses 12 to 22, eleven
				// codes for eleven properties. The code paired with each property must stay as it
				// is, or a different property would be removed.
				RemoveProperty((byte)12, BFUvO3LWWU.Limit);
				RemoveProperty((byte)13, BFUvO3LWWU.IsEnabled);
				RemoveProperty((byte)14, BFUvO3LWWU.Message);
				RemoveProperty((byte)15, BFUvO3LWWU.Priority);
				RemoveProperty((byte)16, BFUvO3LWWU.AlarmState);
				RemoveProperty((byte)17, BFUvO3LWWU.LastAlarmState);
				RemoveProperty((byte)18, BFUvO3LWWU.Ack);
				RemoveProperty((byte)19, BFUvO3LWWU.StartTime);
				RemoveProperty((byte)20, BFUvO3LWWU.ReturnTime);
				RemoveProperty((byte)21, BFUvO3LWWU.AckTime);
				RemoveProperty((byte)22, BFUvO3LWWU.Group);
			}
			else if ((object)alarm == l3ZvvRCEne)
			{
				// Codes 23 to 33 continue straight after the previous block, in the same property
				// order.
				RemoveProperty((byte)23, l3ZvvRCEne.Limit);
				RemoveProperty((byte)24, l3ZvvRCEne.IsEnabled);
				RemoveProperty((byte)25, l3ZvvRCEne.Message);
				RemoveProperty((byte)26, l3ZvvRCEne.Priority);
				RemoveProperty((byte)27, l3ZvvRCEne.AlarmState);
				RemoveProperty((byte)28, l3ZvvRCEne.LastAlarmState);
				RemoveProperty((byte)29, l3ZvvRCEne.Ack);
				RemoveProperty((byte)30, l3ZvvRCEne.StartTime);
				RemoveProperty((byte)31, l3ZvvRCEne.ReturnTime);
				RemoveProperty((byte)32, l3ZvvRCEne.AckTime);
				RemoveProperty((byte)33, l3ZvvRCEne.Group);
			}
			else if ((object)alarm == X8PvLWcjkf)
			{
				RemoveProperty((byte)34, X8PvLWcjkf.Limit);
				RemoveProperty((byte)35, X8PvLWcjkf.IsEnabled);
				RemoveProperty((byte)36, X8PvLWcjkf.Message);
				RemoveProperty((byte)37, X8PvLWcjkf.Priority);
				RemoveProperty((byte)38, X8PvLWcjkf.AlarmState);
				RemoveProperty((byte)39, X8PvLWcjkf.LastAlarmState);
				RemoveProperty((byte)40, X8PvLWcjkf.Ack);
				RemoveProperty((byte)41, X8PvLWcjkf.StartTime);
				RemoveProperty((byte)42, X8PvLWcjkf.ReturnTime);
				RemoveProperty((byte)43, X8PvLWcjkf.AckTime);
				RemoveProperty((byte)44, X8PvLWcjkf.Group);
			}
			else if ((object)alarm == RKmv8BelSk)
			{
				RemoveProperty((byte)45, RKmv8BelSk.Limit);
				RemoveProperty((byte)46, RKmv8BelSk.IsEnabled);
				RemoveProperty((byte)47, RKmv8BelSk.Message);
				RemoveProperty((byte)48, RKmv8BelSk.Priority);
				RemoveProperty((byte)49, RKmv8BelSk.AlarmState);
				RemoveProperty((byte)50, RKmv8BelSk.LastAlarmState);
				RemoveProperty((byte)51, RKmv8BelSk.Ack);
				RemoveProperty((byte)52, RKmv8BelSk.StartTime);
				RemoveProperty((byte)53, RKmv8BelSk.ReturnTime);
				RemoveProperty((byte)54, RKmv8BelSk.AckTime);
				RemoveProperty((byte)55, RKmv8BelSk.Group);
			}
			else if ((object)alarm == YM0vSNiVbn)
			{
				// This alarm has no Limit; it carries Variance and TimeToLevelUp instead, plus
				// PropLastValidValue, giving thirteen codes (56 to 68) instead of eleven.
				RemoveProperty((byte)56, YM0vSNiVbn.Variance);
				RemoveProperty((byte)57, YM0vSNiVbn.TimeToLevelUp);
				RemoveProperty((byte)58, YM0vSNiVbn.IsEnabled);
				RemoveProperty((byte)59, YM0vSNiVbn.Message);
				RemoveProperty((byte)60, YM0vSNiVbn.Priority);
				RemoveProperty((byte)61, YM0vSNiVbn.AlarmState);
				RemoveProperty((byte)62, YM0vSNiVbn.LastAlarmState);
				RemoveProperty((byte)63, YM0vSNiVbn.Ack);
				RemoveProperty((byte)64, YM0vSNiVbn.PropLastValidValue);
				RemoveProperty((byte)65, YM0vSNiVbn.StartTime);
				RemoveProperty((byte)66, YM0vSNiVbn.ReturnTime);
				RemoveProperty((byte)67, YM0vSNiVbn.AckTime);
				RemoveProperty((byte)68, YM0vSNiVbn.Group);
			}
			else if ((object)alarm == mEsvyf9tnT)
			{
				// Codes 70 and 69 are removed out of numeric order here; each call names its own
				// code, so the order of calls does not change which properties are dropped.
				RemoveProperty((byte)70, mEsvyf9tnT.Time);
				RemoveProperty((byte)69, mEsvyf9tnT.DeadBand);
				RemoveProperty((byte)71, mEsvyf9tnT.IsEnabled);
				RemoveProperty((byte)72, mEsvyf9tnT.Message);
				RemoveProperty((byte)73, mEsvyf9tnT.Priority);
				RemoveProperty((byte)74, mEsvyf9tnT.AlarmState);
				RemoveProperty((byte)75, mEsvyf9tnT.LastAlarmState);
				RemoveProperty((byte)76, mEsvyf9tnT.Ack);
				RemoveProperty((byte)77, mEsvyf9tnT.PropLastValidValue);
				RemoveProperty((byte)78, mEsvyf9tnT.StartTime);
				RemoveProperty((byte)79, mEsvyf9tnT.ReturnTime);
				RemoveProperty((byte)80, mEsvyf9tnT.AckTime);
				RemoveProperty((byte)81, mEsvyf9tnT.Group);
			}
			else if ((object)alarm == FQ3vfHvoZi)
			{
				// This block has Time but no DeadBand, so it spans twelve codes (82 to 93) where
				// the block above spans thirteen.
				RemoveProperty((byte)82, FQ3vfHvoZi.Time);
				RemoveProperty((byte)83, FQ3vfHvoZi.IsEnabled);
				RemoveProperty((byte)84, FQ3vfHvoZi.Message);
				RemoveProperty((byte)85, FQ3vfHvoZi.Priority);
				RemoveProperty((byte)86, FQ3vfHvoZi.AlarmState);
				RemoveProperty((byte)87, FQ3vfHvoZi.LastAlarmState);
				RemoveProperty((byte)88, FQ3vfHvoZi.Ack);
				RemoveProperty((byte)89, FQ3vfHvoZi.PropLastValidValue);
				RemoveProperty((byte)90, FQ3vfHvoZi.StartTime);
				RemoveProperty((byte)91, FQ3vfHvoZi.ReturnTime);
				RemoveProperty((byte)92, FQ3vfHvoZi.AckTime);
				RemoveProperty((byte)93, FQ3vfHvoZi.Group);
			}
			else if ((object)alarm == g0ivcf2yV4)
			{
				// This alarm uses codes 117 to 127, leaving a gap after 93; a new alarm block must
				// not reuse codes already taken in this method.
				RemoveProperty((byte)117, g0ivcf2yV4.Name);
				RemoveProperty((byte)118, g0ivcf2yV4.IsEnabled);
				RemoveProperty((byte)119, g0ivcf2yV4.Message);
				RemoveProperty((byte)120, g0ivcf2yV4.Priority);
				RemoveProperty((byte)121, g0ivcf2yV4.AlarmState);
				RemoveProperty((byte)122, g0ivcf2yV4.LastAlarmState);
				RemoveProperty((byte)123, g0ivcf2yV4.Ack);
				RemoveProperty((byte)124, g0ivcf2yV4.StartTime);
				RemoveProperty((byte)125, g0ivcf2yV4.ReturnTime);
				RemoveProperty((byte)126, g0ivcf2yV4.AckTime);
				RemoveProperty((byte)127, g0ivcf2yV4.Group);
			}
		}
	}
}
