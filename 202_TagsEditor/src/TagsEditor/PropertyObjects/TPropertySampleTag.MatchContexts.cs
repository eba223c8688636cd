/*
 * Holds predicates over key-value pairs that match an entry whose value is the very object stored
 * in the context.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace TagsEditor.PropertyObjects
{
	public partial class TPropertySampleTag
	{
		private sealed partial class ChangeContext
		{
			public object ExpectedValue;

			/// <summary>
			/// Both sides are typed object, so == compares references: two values that are equal in
			/// content but boxed separately do not match.
			/// </summary>
			internal bool MatchesValue2(KeyValuePair<string, object> oItem) => oItem.Value == ExpectedValue;
		}

		private sealed class MatchContext
		{
			public object Target;

			internal bool MatchesPropertyTarget(KeyValuePair<string, INotifyPropertyChanged> oCommonProperty) => oCommonProperty.Value == Target;

			internal bool MatchesPropertyValue(KeyValuePair<string, INotifyPropertyChanged> oCommonProperty) => oCommonProperty.Value == Target;
		}
	}
}
