using Kernel.Helpers;

namespace Kernel
{
	namespace Tag
	{
		public abstract partial class TagNumeric : AbstractTag, ITagNumeric
		{
			/// <summary>
			/// Reads the numeric part of a configuration line, which starts right after the base
			/// tag's NumParams fields. An incompatible type name leaves these settings unchanged.
			/// </summary>
			protected override void SetParams(StringLine sl)
			{
				base.SetParams(sl);

				string typeName = sl.GetElement(0);
				if (!this.IsTypeCompatible(typeName))
				{
					return;
				}

				string minText = sl.GetElement((int)base.NumParams);
				if (this is TagInteger)
				{
					int parsedMin;
					if (!int.TryParse(minText, out parsedMin))
					{
						// For integer tags only, a missing or non-integer minimum falls back to
						// int.MinValue, so "abc" is stored as "-2147483648".
						minText = int.MinValue.ToString();
					}
				}
				this._minValue.ValueString = minText;

				string maxText = sl.GetElement(base.NumParams + 1);
				if (this is TagInteger)
				{
					int parsedMax;
					if (!int.TryParse(maxText, out parsedMax))
					{
						maxText = int.MaxValue.ToString();
					}
				}
				this._maxValue.ValueString = maxText;

				this.fbnv4Sg5lk.ValueString = sl.GetElement(base.NumParams + 2);
				this.KvPvTyhAyQ.ValueString = sl.GetElement(base.NumParams + 3);

				// Alarm fields follow the four numeric fields in a fixed order: LoLo, Lo, Hi,
				// HiHi, deviation, freeze, watchdog. Disabled alarms take no fields, so each
				// enabled alarm starts where the previous one ended.
				int offset = base.NumParams + 4;

				if (this.IsLimitAlarmLoLoEnabled)
				{
					this.BFUvO3LWWU.SetParams(sl, offset);
					offset += this.BFUvO3LWWU.NumParams;
				}

				if (this.IsLimitAlarmLoEnabled)
				{
					this.l3ZvvRCEne.SetParams(sl, offset);
					offset += this.l3ZvvRCEne.NumParams;
				}

				if (this.IsLimitAlarmHiEnabled)
				{
					this.X8PvLWcjkf.SetParams(sl, offset);
					offset += this.X8PvLWcjkf.NumParams;
				}

				if (this.IsLimitAlarmHiHiEnabled)
				{
					this.RKmv8BelSk.SetParams(sl, offset);
					offset += this.RKmv8BelSk.NumParams;
				}

				if (this.IsDeviationAlarmEnabled)
				{
					this.YM0vSNiVbn.SetParams(sl, offset);
					offset += this.YM0vSNiVbn.NumParams;
				}

				if (this.IsFreezeAlarmEnabled)
				{
					this.mEsvyf9tnT.SetParams(sl, offset);
					offset += this.mEsvyf9tnT.NumParams;
				}

				if (this.IsWatchDogAlarmEnabled)
				{
					this.FQ3vfHvoZi.SetParams(sl, offset);
				}
			}

			/// <summary>
			/// Copies event subscriptions only when the source is also a TagNumeric.
			/// </summary>
			internal override void CopyPropertyEvents(AbstractTag tag)
			{
				base.CopyPropertyEvents(tag);

				TagNumeric tagNumeric = tag as TagNumeric;
				if (tagNumeric == null)
				{
					return;
				}

				this._minValue.CopyEvents(tagNumeric._minValue);
				this._maxValue.CopyEvents(tagNumeric._maxValue);
				this.fbnv4Sg5lk.CopyEvents(tagNumeric.fbnv4Sg5lk);
				this.KvPvTyhAyQ.CopyEvents(tagNumeric.KvPvTyhAyQ);
			}
		}
	}

}
