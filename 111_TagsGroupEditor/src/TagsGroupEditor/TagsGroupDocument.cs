/*
 * Keeps a serialized list of tag group items, an alarm notification and a generated Id, and wraps
 * the list in a lazily built observable collection for WPF binding. Save copies that collection
 * back into the list, assigns a GUID Id once and registers it with the document's full name in
 * TagManager. GetTagReferences searches item tag names, can rename the matches, and saves
 * afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using Editors;
using Kernel.Messages;
using Kernel.Tag;
using WPFHelpers;
using WPFHelpers.Collections;

namespace TagsGroupEditor;

[DataContract(Name = "TagsGroupDocument", Namespace = "TagsGroupEditor")]
public class TagsGroupDocument : AbstractDocument, IReferencedObject
{
	[DataMember(Name = "RecipeItems")]
	private List<TagsGroupItem> _RecipeItems;

	[DataMember(Name = "AlarmNotification")]
	private AlarmNotification _AlarmNotification;

	[DataMember(Name = "Id")]
	private string _TagsGroupDocumentId;

	private PHIObservableCollectionWpf<TagsGroupItem> _ViewTags;

	public List<TagsGroupItem> Tags
	{
		get
		{
			// Replaces a null field with an empty list, since deserialization skips the
			// constructor and can leave the field null.
			if (_RecipeItems == null)
			{
				_RecipeItems = new List<TagsGroupItem>();
			}
			return _RecipeItems;
		}
		set
		{
			_RecipeItems = value;
		}
	}

	public AlarmNotification AlarmNotification
	{
		get
		{
			return _AlarmNotification;
		}
		set
		{
			_AlarmNotification = value;
		}
	}

	public string Id => _TagsGroupDocumentId;

	public PHIObservableCollectionWpf<TagsGroupItem> ViewTags
	{
		get
		{
			if (_ViewTags == null)
			{
				// Created once from Tags on first access, and later reads return the same
				// instance.
				_ViewTags = new PHIObservableCollectionWpf<TagsGroupItem>(Tags);
			}
			return _ViewTags;
		}
	}

	public TagsGroupDocument()
	{
		_RecipeItems = new List<TagsGroupItem>();
		_AlarmNotification = new AlarmNotification();
	}

	public override void Save()
	{
		// The view can only hold edits if it was created, so in that case the list is rebuilt from
		// its contents before serialization.
		if (_ViewTags != null)
		{
			Tags = new List<TagsGroupItem>(ViewTags);
		}
		if (string.IsNullOrEmpty(_TagsGroupDocumentId))
		{
			_TagsGroupDocumentId = Guid.NewGuid().ToString();
		}
		base.Save();
		TagManager.UpdateTagsGroupDic(_TagsGroupDocumentId, FullNameDocument);
	}

	[OnDeserialized]
	private void OnDeserialized(StreamingContext e)
	{
		// Data without this member leaves the field null because the constructor is skipped, so an
		// empty notification is supplied.
		if (_AlarmNotification == null)
		{
			_AlarmNotification = new AlarmNotification();
		}
	}

	public override List<MessageData> GetTagReferences(string searchEntry, bool isCaseSensitive, bool isMatchWholeWord, bool replace, string newName)
	{
		List<MessageData> list = new List<MessageData>();
		bool flag = false;
		int count2 = list.Count;
		foreach (TagsGroupItem recipeItem in Tags)
		{
			count2 = list.Count;
			SearchTags(searchEntry, recipeItem.TagName, list, new TagsGroupEditorReference(base.Name, recipeItem.TagName), isCaseSensitive, isMatchWholeWord, -1, -1, -1, -1, -1, -1, -1);
			// If the search added nothing for this item, the count did not grow and the item is
			// skipped.
			if (list.Count <= count2)
			{
				continue;
			}
			// For a matching item, the tag is optionally renamed, and then the newest reference's
			// Line is set to the item's index.
			if (replace)
			{
				flag = true;
				recipeItem.TagName = newName;
				count2 = list.Count;
			}
			((TagsGroupEditorReference)list[list.Count - 1].m_Reference).Line = Tags.IndexOf(recipeItem);
		}
		if (flag)
		{
			// Any rename triggers a single Save on the current thread's dispatcher after the loop.
			Dispatcher.CurrentDispatcher.Invoke(delegate
			{
				Save();
			});
		}
		return list;
	}

	public override IList<object> getLogicalObjects()
	{
		List<object> list = new List<object>();
		foreach (TagsGroupItem tag in Tags)
		{
			if (!string.IsNullOrEmpty(tag.TagName))
			{
				list.Add(tag);
			}
		}
		return list;
	}

	public override string getLogicalObjectDescription(object logicalObject)
	{
		if (logicalObject is TagsGroupItem tagsGroupItem)
		{
			return tagsGroupItem.TagName;
		}
		return "";
	}

	public override object getLogicalObjectIcon(object logicalObject)
	{
		return Res.LoadBmpPackedImage("/Icons/Editor.ico", "TagsEditor");
	}

	public override Uri getLogicalObjectIconUri(object logicalObject)
	{
		return Res.GetBmpPackedImageUri("/Icons/Editor.ico", "TagsEditor");
	}

	public override EditorReference GetEditorReference()
	{
		return new TagsGroupEditorReference(base.Name);
	}
}
