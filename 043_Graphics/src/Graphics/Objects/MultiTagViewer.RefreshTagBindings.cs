/*
 * Rebinds the viewer to the tag named by its configured data source. The name gets a leading "@"
 * and is resolved through a GeneralTagEnumerator over the parent document's screen tags. If that
 * fails, ResolveTagReference is tried and the binding is marked for dynamic reload. The result
 * goes to CollectTags according to its kind. If nothing resolves but the grid has columns, a
 * screen dummy tag named after the trimmed source is collected instead.
 */
using System;
using System.Windows;

using Kernel;
using Graphics.Objects.Properties;
using Kernel.Tag;

namespace Graphics.Objects
{
	public partial class MultiTagViewer : AbstractObjectWithItems, ICloneable, Kernel.Tag.IEventHandler, INumberOfDecimals
	{
		private void RefreshTagBindings()
		{
			string tag = this.config.DataSource;
			object aTag = null;
			ITypeString tGType = null;
			if (!string.IsNullOrEmpty (tag)) {
				string pOSTAG;
				try {
					if (tag.StartsWith("@")) {
						pOSTAG = tag;
					} else {
						pOSTAG = "@" + tag;
					}
					GeneralTagEnumerator generalTagEnumerator = new GeneralTagEnumerator(pOSTAG,
						                                            ParentDocument.ScreenTags.Dic);

					if (generalTagEnumerator.MoveNext()
						&& generalTagEnumerator.Current.ErrorCode.Key == EnumTagStringErrors.NoError) {
						aTag = TagManager.TagsMap [generalTagEnumerator.Current.MainTag.ToUpper ()];
						tGType = generalTagEnumerator.FindTag(generalTagEnumerator.Current);
					}
					generalTagEnumerator.Dispose();
				}
				catch
				{
					// A resolution error returns before currentIndex is reset, leaving existing
					// bindings untouched.
					return;
				}

				if (aTag == null || tGType == null) {
					try {
						ResolveTagReference(tag.Trim(), ref aTag);
						if (aTag != null) {
							tGType = aTag as ITypeString;
							isDynamicReload = true;
						}
					}
					catch (Exception)
					{
						return;
					}
				}
			}

			currentIndex = 0;
			bool changed = false;

			if (aTag != null && tGType != null) {
				if (tGType is ITag) {
					CollectTags(tGType, ref changed);
				} else if (tGType is AbstractVector) {
					this.isDynamicVectorSource = tGType is DynamicVector;
					if (tGType is DynamicVector) {
						// For a dynamic vector only its sample element is collected, and
						// isDynamicVectorSource records that case.
						CollectTags(((AbstractVector)tGType).getSample (), ref changed);
					} else {
						CollectTags((AbstractVector)tGType, ref changed);
					}
				} else if (tGType is TagManager) {
					CollectTags(tGType, ref changed);
				}
				return;
			}

			if (dataGrid == null || dataGrid.Columns.Count == 0) {
				return;
			}

			var a = Kernel.Tag.TagManager.ScreenTagDummy;
			a.SetName (null, (tag ?? string.Empty).Trim ());
			CollectTags(a, ref changed);
		}
	}
}
