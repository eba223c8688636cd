/*
 * Exposes the high-high limit alarm settings of a numeric tag as four editable properties backed
 * by base-class fields. Each setter stores the editor value, pushes it into the attached alarm if
 * there is one, and raises SetChanged with its own property name. SetValue copies a single named
 * property from another TPropertyLimitAlarmHiHi, and its case labels must match those SetChanged
 * names.
 */
namespace TagsEditor.PropertyObjects
{
	public class TPropertyLimitAlarmHiHi : TPropertyLimitAlarm
	{
		[ConfigSuite.AttributeHelper.AttributeDisplayName("DisplayName_IsEnabled")]
		[ConfigSuite.AttributeHelper.AttributeDescription("Description_IsEnabled")]
		public Editors.PropertyObjects.PropBool IsLimitHiHiEnabled
		{
			get => m_bIsEnabled;
			set
			{
				m_bIsEnabled = value;
				if (Alarm != null)
					(Alarm as Kernel.Alarm.IAlarmEnabled).IsEnabled.ValueBool = value.Value;
				SetChanged("IsLimitHiHiEnabled");
			}
		}

		[ConfigSuite.AttributeHelper.AttributeDisplayName("DisplayName_Limit")]
		[ConfigSuite.AttributeHelper.AttributeDescription("Description_Limit")]
		public Editors.PropertyObjects.PropEditEnabled LimitHiHi
		{
			get => m_dLimit;
			set
			{
				m_dLimit = value;
				// The limit goes to the alarm as the editor's text, assigned to the limit's Value
				// member.
				if (Alarm != null)
					Alarm.Limit.Value = value.Text;
				SetChanged("LimitHiHi");
			}
		}

		[ConfigSuite.AttributeHelper.AttributeDisplayName("DisplayName_Message")]
		[ConfigSuite.AttributeHelper.AttributeDescription("Description_Message")]
		public Editors.PropertyObjects.PropEditEnabled LimitHiHiMessage
		{
			get => m_sMessage;
			set
			{
				m_sMessage = value;
				if (Alarm != null)
					(Alarm as Kernel.Alarm.IAlarm).Message.ValueString = value.Text;
				SetChanged("LimitHiHiMessage");
			}
		}

		[ConfigSuite.AttributeHelper.AttributeDisplayName("DisplayName_Priority")]
		[ConfigSuite.AttributeHelper.AttributeDescription("Description_Priority")]
		public Editors.PropertyObjects.PropEditIntEnabled LimitHiHiPriority
		{
			get => m_nPriority;
			set
			{
				m_nPriority = value;
				// Priority is sent as the editor's integer Value through ValueInt, just as the
				// enabled flag is sent through ValueBool.
				if (Alarm != null)
					(Alarm as Kernel.Alarm.IAlarm).Priority.ValueInt = value.Value;
				SetChanged("LimitHiHiPriority");
			}
		}

		public TPropertyLimitAlarmHiHi()
		{
		}

		public TPropertyLimitAlarmHiHi(Kernel.Tag.ITagNumeric tag, Kernel.Alarm.AlarmFields eAlarm) : base(tag, eAlarm)
		{
		}

		public override void SetValue(object newValue, string propertyName)
		{
			// Null, objects of other types and unrecognised property names all leave this object
			// unchanged.
			var x = newValue as TPropertyLimitAlarmHiHi;
			if (x == null) return;

			switch (propertyName)
			{
				case "LimitHiHi":
					// Delegates to the editor object's SetValue with its inner member name: Text
					// for the limit and message, Value for the flag and priority.
					LimitHiHi.SetValue(x.LimitHiHi, "Text");
					return;

				case "IsLimitHiHiEnabled":
					IsLimitHiHiEnabled.SetValue(x.IsLimitHiHiEnabled, "Value");
					return;

				case "LimitHiHiMessage":
					LimitHiHiMessage.SetValue(x.LimitHiHiMessage, "Text");
					return;

				case "LimitHiHiPriority":
					LimitHiHiPriority.SetValue(x.LimitHiHiPriority, "Value");
					return;
			}
		}
	}
}
