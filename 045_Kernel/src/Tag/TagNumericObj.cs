/*
 * Extends a numeric tag with alarm handling and lifecycle. It works out whether any child alarm is
 * active and writes that to the _alarmActive property. It marks which properties count as
 * parameters for retentive storage, and it releases child properties and alarms on dispose. Clone
 * deep-copies them, passing the copy as the new owner. UpdateAlarmActive relies on
 * GetChildAlarmActive, which tests each alarm field through IsAlarmActive.
 */
using Kernel.Alarm;
using ProtoBuf;
using System.Collections.Generic;
using System.Numerics;
using System.Runtime.Serialization;

namespace Kernel.Tag {
	public abstract partial class TagNumeric : AbstractTag, ITagNumeric {

		/// <summary>
		/// Stops at the first alarm found active, so the order of checks only changes how many
		/// alarms are examined, not the result. Alarms that are null count as inactive.
		/// </summary>
		private bool GetChildAlarmActive() {
			bool alarmActive = false;
			if (IsAlarmActive(_limitAlarmLoLo)) {
				alarmActive = true;
			} else if (IsAlarmActive(_limitAlarmLo)) {
				alarmActive = true;
			} else if (IsAlarmActive(_limitAlarmHi)) {
				alarmActive = true;
			} else if (IsAlarmActive(_limitAlarmHiHi)) {
				alarmActive = true;
			} else if (IsAlarmActive(_deviationAlarm)) {
				alarmActive = true;
			} else if (IsAlarmActive(_freezeAlarm)) {
				alarmActive = true;
			} else if (IsAlarmActive(_watchDogAlarm)) {
				alarmActive = true;
			} else if (IsAlarmActive(_enumerationAlarm)) {
				alarmActive = true;
			}

			return alarmActive;
		}

		/// <summary>
		/// Does nothing while _alarmActive is null, which is the case after Dispose has cleared it.
		/// </summary>
		public void UpdateAlarmActive() {

			if (_alarmActive != null) {
				bool alarmActive = GetChildAlarmActive();
				_alarmActive.Value = alarmActive;
			}
		}

		/// <summary>
		/// Only ActiveUnack and ActiveAck count as active. A null alarm and every other
		/// EnumAlarmState value give false.
		/// </summary>
		bool IsAlarmActive(AbstractAlarm alarm) {
			if (alarm == null) {
				return false;
			} else if (alarm.AlarmStateEnum == EnumAlarmState.ActiveUnack) {
				return true;
			} else if (alarm.AlarmStateEnum == EnumAlarmState.ActiveAck) {
				return true;
			} else {
				return false;
			}
		}

		/// <summary>
		/// IgnoreDataMember keeps these alarm getters out of data-contract serialization.
		/// </summary>
		[IgnoreDataMember]
		public IDeviationAlarm DeviationAlarm { get { return _deviationAlarm; } }

		[IgnoreDataMember]
		public IWatchDogAlarm WatchDogAlarm { get { return _watchDogAlarm; } }

		[IgnoreDataMember]
		public IFreezeAlarm FreezeAlarm { get { return _freezeAlarm; } }

		[IgnoreDataMember]
		public IEnumerationAlarm EnumerationAlarm { get { return _enumerationAlarm; } }

		/// <summary>
		/// Only forwards to the base class. This override adds no properties to either list.
		/// </summary>
		public override void feedRetentiveLists(List<ITagProperty> listValue, List<ITagProperty> listParam) {
			base.feedRetentiveLists(listValue, listParam);
		}

		/// <summary>
		/// Compares by reference, so only these exact MinValue, MaxValue and EngUnits instances are
		/// parameters. Any other property, including Value, gives false.
		/// </summary>
		protected override bool IsPropParam(ITagProperty prop) {
			if (prop == MinValue)
				return true;
			else if (prop == MaxValue)
				return true;
			else if (prop == EngUnits)
				return true;
			else
				return false;
		}

		/// <summary>
		/// The _disposed guard turns repeated calls into no-ops. Each changing handler is
		/// unregistered before its property is disposed, so no callback reaches a half torn-down
		/// tag. Value is unregistered here but not disposed.
		/// </summary>
		public override void Dispose(bool disposing) {
			if (_disposed) {
				return;
			}

			if (disposing) {
				if (Value != null) {
					Value.UnregisterOnChanging(ValueChanging);
				}
				if (_maxValue != null) {
					_maxValue.UnregisterOnChanging(MinMaxValueChanging);
					_maxValue.Dispose();
					_maxValue = null;
				}
				if (_minValue != null) {
					_minValue.UnregisterOnChanging(MinMaxValueChanging);
					_minValue.Dispose();
					_minValue = null;
				}
				if (_setPoint != null) {
					_setPoint.Dispose();
					_setPoint = null;
				}
				if (_engUnits != null) {
					_engUnits.Dispose();
					_engUnits = null;
				}
				if (_limitAlarmLoLo != null) {
					_limitAlarmLoLo.Dispose();
					// Nulling each field after disposal lets IsAlarmActive and UpdateAlarmActive
					// treat the alarm as absent later on.
					_limitAlarmLoLo = null;
				}
				if (_limitAlarmLo != null) {
					_limitAlarmLo.Dispose();
					_limitAlarmLo = null;
				}
				if (_limitAlarmHi != null) {
					_limitAlarmHi.Dispose();
					_limitAlarmHi = null;
				}
				if (_limitAlarmHiHi != null) {
					_limitAlarmHiHi.Dispose();
					_limitAlarmHiHi = null;
				}
				if (_deviationAlarm != null) {
					_deviationAlarm.Dispose();
					_deviationAlarm = null;
				}
				if (_watchDogAlarm != null) {
					_watchDogAlarm.Dispose();
					_watchDogAlarm = null;
				}
				if (_freezeAlarm != null) {
					_freezeAlarm.Dispose();
					_freezeAlarm = null;
				}
				if (_enumerationAlarm != null) {
					_enumerationAlarm.Dispose();
					_enumerationAlarm = null;
				}
				if (_alarmActive != null) {
					_alarmActive.UnregisterOnChanging(AlarmActiveChanging);
					_alarmActive.Dispose();
					_alarmActive = null;
				}
			}
			// The base class is disposed even when disposing is false, and _disposed is set only
			// after it returns.
			base.Dispose(disposing);
			_disposed = true;
		}


		/// <summary>
		/// The four properties are cloned without a null check, so they must be non-null here. The
		/// alarms are optional. Each clone receives retTag, so it belongs to the copy rather than
		/// to this tag.
		/// </summary>
		public override object Clone() {
			TagNumeric retTag = base.Clone() as TagNumeric;
			retTag._minValue = _minValue.Clone(retTag) as TagProperty;
			retTag._maxValue = _maxValue.Clone(retTag) as TagProperty;
			retTag._setPoint = _setPoint.Clone(retTag) as TagProperty;
			retTag._engUnits = _engUnits.Clone(retTag) as TagProperty;
			if (_limitAlarmLoLo != null) retTag._limitAlarmLoLo = _limitAlarmLoLo.Clone(retTag) as LimitAlarm;
			if (_limitAlarmLo != null) retTag._limitAlarmLo = _limitAlarmLo.Clone(retTag) as LimitAlarm;
			if (_limitAlarmHi != null) retTag._limitAlarmHi = _limitAlarmHi.Clone(retTag) as LimitAlarm;
			if (_limitAlarmHiHi != null) retTag._limitAlarmHiHi = _limitAlarmHiHi.Clone(retTag) as LimitAlarm;
			if (_deviationAlarm != null) retTag._deviationAlarm = _deviationAlarm.Clone(retTag) as DeviationAlarm;
			if (_freezeAlarm != null) retTag._freezeAlarm = _freezeAlarm.Clone(retTag) as FreezeAlarm;
			if (_watchDogAlarm != null) retTag._watchDogAlarm = _watchDogAlarm.Clone(retTag) as WatchDogAlarm;
			if (_enumerationAlarm != null) retTag._enumerationAlarm = _enumerationAlarm.Clone(retTag) as EnumerationAlarm;
			return retTag;
		}


		/// <summary>
		/// Copies only the alarm fields into ret; the four properties are not touched. An alarm
		/// that is null in this tag leaves ret's field as it was. The method returns ret itself,
		/// typed as object.
		/// </summary>
		public object initClone(TagNumeric ret) {
			if (_limitAlarmLoLo != null) ret._limitAlarmLoLo = _limitAlarmLoLo.Clone(ret) as LimitAlarm;
			if (_limitAlarmLo != null) ret._limitAlarmLo = _limitAlarmLo.Clone(ret) as LimitAlarm;
			if (_limitAlarmHi != null) ret._limitAlarmHi = _limitAlarmHi.Clone(ret) as LimitAlarm;
			if (_limitAlarmHiHi != null) ret._limitAlarmHiHi = _limitAlarmHiHi.Clone(ret) as LimitAlarm;
			if (_deviationAlarm != null) ret._deviationAlarm = _deviationAlarm.Clone(ret) as DeviationAlarm;
			if (_freezeAlarm != null) ret._freezeAlarm = _freezeAlarm.Clone(ret) as FreezeAlarm;
			if (_watchDogAlarm != null) ret._watchDogAlarm = _watchDogAlarm.Clone(ret) as WatchDogAlarm;
			if (_enumerationAlarm != null) ret._enumerationAlarm = _enumerationAlarm.Clone(ret) as EnumerationAlarm;
			return ret;
		}
	}
}
