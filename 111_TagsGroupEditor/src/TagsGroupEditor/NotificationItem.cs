/*
 * Pairs an alias with an integer notification type, both read-only through properties and
 * serialized as data contract members; Clone returns a new item carrying the same two values.
 */
using System;
using System.Runtime.Serialization;

namespace TagsGroupEditor;

[DataContract(Name = "NotificationItem", Namespace = "AlarmNotificationEditor")]
public class NotificationItem : ICloneable
{
	[DataMember(Name = "Alias")]
	private string _Alias;

	[DataMember(Name = "NotificationType")]
	private int _NotificationType;

	public string Alias => _Alias;

	public int NotificationType => _NotificationType;

	public NotificationItem(string alias, int notificationType)
	{
		_Alias = alias;
		_NotificationType = notificationType;
	}

	public object Clone()
	{
		return new NotificationItem(_Alias, _NotificationType);
	}
}
