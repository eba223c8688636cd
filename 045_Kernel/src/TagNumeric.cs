/*
 * Loads a numeric tag's settings from positional fields of a StringLine. The base class reads its
 * leading fields first; then min, max, engineering units and set point are read, and each enabled
 * alarm parses its own fields from a running offset. CopyPropertyEvents copies the event wiring of
 * those four properties from another numeric tag.
 */
using Kernel.Helpers;

namespace Kernel
{
	namespace Tag
	{
		public abstract partial class TagNumeric : AbstractTag, ITagNumeric
		{
			protected override void SetParams(StringLine sl)
			{
				base.SetParams(sl);

				string typeName = sl.GetElement(0);
				// If element 0 names an incompatible type, the numeric fields keep their previous
				// values.
				if (!this.IsTypeCompatible(typeName))
				{
					return;
				}

				string minText = sl.GetElement(base.NumParams);
				if (this is TagInteger)
				{
					int parsedMin;
					// Only integer tags check the text: an unparsable min such as "abc" becomes
					// int.MinValue, while other numeric tags store the raw text.
					if (!int.TryParse(minText, out parsedMin))
					{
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

				this._engUnits.ValueString = sl.GetElement(base.NumParams + 2);
				this._setPoint.ValueString = sl.GetElement(base.NumParams + 3);

				// Alarms read in fixed order, each advancing the offset by its NumParams, e.g.
				// base NumParams 3 starts at 7; disabled alarms consume no fields.
				int offset = base.NumParams + 4;

				if (this.IsLimitAlarmLoLoEnabled)
				{
					this._limitAlarmLoLo.SetParams(sl, offset);
					offset += this._limitAlarmLoLo.NumParams;
				}

				if (this.IsLimitAlarmLoEnabled)
				{
					this._limitAlarmLo.SetParams(sl, offset);
					offset += this._limitAlarmLo.NumParams;
				}

				if (this.IsLimitAlarmHiEnabled)
				{
					this._limitAlarmHi.SetParams(sl, offset);
					offset += this._limitAlarmHi.NumParams;
				}

				if (this.IsLimitAlarmHiHiEnabled)
				{
					this._limitAlarmHiHi.SetParams(sl, offset);
					offset += this._limitAlarmHiHi.NumParams;
				}

				if (this.IsDeviationAlarmEnabled)
				{
					this._deviationAlarm.SetParams(sl, offset);
					offset += this._deviationAlarm.NumParams;
				}

				if (this.IsFreezeAlarmEnabled)
				{
					this._freezeAlarm.SetParams(sl, offset);
					offset += this._freezeAlarm.NumParams;
				}

				if (this.IsWatchDogAlarmEnabled)
				{
					// The offset isn't advanced because no field is read after the watchdog alarm.
					this._watchDogAlarm.SetParams(sl, offset);
				}
			}

			internal override void CopyPropertyEvents(AbstractTag tag)
			{
				base.CopyPropertyEvents(tag);

				TagNumeric tagNumeric = tag as TagNumeric;
				// A non-numeric source gets only the base events copied.
				if (tagNumeric == null)
				{
					return;
				}

				this._minValue.CopyEvents(tagNumeric._minValue);
				this._maxValue.CopyEvents(tagNumeric._maxValue);
				this._engUnits.CopyEvents(tagNumeric._engUnits);
				this._setPoint.CopyEvents(tagNumeric._setPoint);
			}
		}
	}

}
