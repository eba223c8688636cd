/*
 * Exposes the high-limit alarm settings of a numeric tag as four editable properties backed by
 * fields held in the base class. Each setter stores the new editor value, mirrors it into the
 * attached alarm when one exists, then reports the change by property name. SetValue copies one
 * named property from another instance of this type, so its case labels must stay equal to the
 * names passed to SetChanged.
 */
namespace TagsEditor.PropertyObjects
{
	public class TPropertyLimitAlarmHi : TPropertyLimitAlarm
	{
		[ConfigSuite.AttributeHelper.AttributeDisplayName("DisplayName_IsEnabled")]
		[ConfigSuite.AttributeHelper.AttributeDescription("Description_IsEnabled")]
		public Editors.PropertyObjects.PropBool IsLimitHiEnabled
		{
			get => m_bIsEnabled;
			set
			{
				m_bIsEnabled = value;
				// Without an attached alarm, as after the parameterless constructor, only the
				// stored editor value changes; SetChanged still runs.
				if (Alarm != null)
					(Alarm as Kernel.Alarm.IAlarmEnabled).IsEnabled.ValueBool = value.Value;
				SetChanged("IsLimitHiEnabled");
			}
		}

		[ConfigSuite.AttributeHelper.AttributeDisplayName("DisplayName_Limit")]
		[ConfigSuite.AttributeHelper.AttributeDescription("Description_Limit")]
		public Editors.PropertyObjects.PropEditEnabled LimitHi
		{
			get => m_dLimit;
			set
			{
				m_dLimit = value;
				if (Alarm != null)
					Alarm.Limit.ValueString = value.Text;
				SetChanged("LimitHi");
			}
		}


		[ConfigSuite.AttributeHelper.AttributeDisplayName("DisplayName_Message")]
		[ConfigSuite.AttributeHelper.AttributeDescription("Description_Message")]
		public Editors.PropertyObjects.PropEditEnabled LimitHiMessage
		{
			get => m_sMessage;
			set
			{
				m_sMessage = value;
				if (Alarm != null)
					(Alarm as Kernel.Alarm.IAlarm).Message.ValueString = value.Text;
				SetChanged("LimitHiMessage");
			}
		}

		[ConfigSuite.AttributeHelper.AttributeDisplayName("DisplayName_Priority")]
		[ConfigSuite.AttributeHelper.AttributeDescription("Description_Priority")]
		public Editors.PropertyObjects.PropEditIntEnabled LimitHiPriority
		{
			get => m_nPriority;
			set
			{
				m_nPriority = value;
				if (Alarm != null) 
					(Alarm as Kernel.Alarm.IAlarm).Priority.ValueInt = value.Value;
				SetChanged("LimitHiPriority");
			}
		}

		public TPropertyLimitAlarmHi()
		{
		}

		public TPropertyLimitAlarmHi(Kernel.Tag.ITagNumeric tag, Kernel.Alarm.AlarmFields eAlarm) : base(tag, eAlarm)
		{
		}

		public override void SetValue(object newValue, string propertyName)
		{
			// Null or any object that is not a TPropertyLimitAlarmHi is ignored; an unknown
			// property name also falls through and changes nothing.
			var x = newValue as TPropertyLimitAlarmHi;
			if (x == null) return;

			switch (propertyName)
			{
				case "LimitHi":
					// Copies through the editor object's own SetValue, naming its inner member:
					// Text for the limit and message, Value for the flag and priority.
					LimitHi.SetValue(x.LimitHi, "Text");
					return;

				case "IsLimitHiEnabled":
					IsLimitHiEnabled.SetValue(x.IsLimitHiEnabled, "Value");
					return;

				case "LimitHiMessage":
					LimitHiMessage.SetValue(x.LimitHiMessage, "Text");
					return;

				case "LimitHiPriority":
					LimitHiPriority.SetValue(x.LimitHiPriority, "Value");
					return;
			}
		}
	}
}
