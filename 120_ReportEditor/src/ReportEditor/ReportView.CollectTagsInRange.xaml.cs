/*
 * Builds the autocomplete candidate list for the tag expression typed between two text pointers,
 * resolving it against the global tag map and collecting matching names into objectItems, sorted
 * at the end. Dotted expressions are walked segment by segment to offer UDT members or reflected
 * properties marked for the tag viewer. Bare names are matched against every top-level tag.
 * lastPointer and objectItems are replaced on every call, even when the range is empty, so callers
 * should read them only after it returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Threading;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Reflection;

using Editors;
using ConfigSuite.AttributeHelper;
using ConfigSuite;
using Kernel;
using Kernel.Tag;
using WPFHelpers.Controls;

namespace ReportEditor
{
	/// <summary>
	/// Interaction logic for ReportView.xaml
	/// </summary>
	public partial class ReportView : ScrollViewer, INotifyPropertyChanged, IView, ISelectable, IDisposable
	{
		private void CollectTagsInRange (System.Windows.Documents.TextPointer start, System.Windows.Documents.TextPointer end)
		{
			lastPointer = end;
			objectItems = new ObjectsList ();

			string word = new System.Windows.Documents.TextRange (start, end).Text;

			// An empty range leaves objectItems as a fresh, empty list.
			if (word == "")
				return;

			int hasAdd = word.LastIndexOf ("@");

			// The test is > 0, so an "@" at position 0 leaves the word unchanged, while "x+@Motor"
			// is cut to "@Motor".
			if (hasAdd > 0)
				word = word.Substring (hasAdd);

			string tag_text = NormalizeIndexers (word);
			bool has_root = false;
			isCollecting = false;

			// One leading character is dropped, and has_root records that matches in the bare-name
			// branch must get originalPath prefixed back.
			if (tag_text.StartsWith (originalPath))
			{
				tag_text = tag_text.Substring (1);
				has_root = true;
			}

			TagManager root_manager = null;

			if (tag_text.Contains ('.'))
			{
				// tag_root comes from the raw word rather than the normalized text, so "@Motor.Sp"
				// yields the prefix "@Motor" exactly as typed.
				string tag_root = word.Substring (0, word.LastIndexOf ('.'));
				string[] parts = tag_text.Split ('.');
				var new_parts = new string[parts.Length];
				int i;

				// new_parts holds indexer-free names for type resolution, while parts keeps the
				// brackets for the indexing checks below.
				for (i = 0; i < parts.Length; ++i)
				{
					if (parts[i].Contains ('['))
						new_parts[i] = parts[i].Split ('[')[0];
					else
						new_parts[i] = parts[i];
				}

				string root_name = parts[0];
				if (root_name.Contains ('['))
					root_name = root_name.Split ('[')[0];

				ITypeString tag_type = null;
				if (TagManager.TagsMap.ContainsKey (root_name.ToUpper ()))
					tag_type = TagManager.TagsMap[root_name.ToUpper ()] as ITypeString;

				int n_parts;
				ITypeString last_tag_type = ResolveMemberPath (tag_type, new_parts, out n_parts);

				if (last_tag_type == null)
					return;

				string last_part = parts[parts.Length - 1];

				if (last_tag_type is AbstractVector)
					isCollecting = true;
				else if (last_tag_type is TagManager && ((TagManager)last_tag_type).AtomicName.Contains ('['))
					isCollecting = true;

				// If resolution got through the final segment, the text already names a complete
				// member and there is nothing to suggest.
				if (parts[n_parts].ToUpper () == last_part.ToUpper ())
					return;

				if (isCollecting && parts[n_parts].Contains ('[') && parts[n_parts].Contains (']'))
					isCollecting = false;

				// A vector segment without an index cannot offer members, so no suggestions are
				// produced.
				if (isCollecting)
				{
					isCollecting = false;
					return;
				}

				string[] tag_members = null;

				if (last_tag_type is TagManager)
				{
					tag_members = TagManager.GetUDTMembers (((TagManager)last_tag_type).StringType);
				}
				else if (last_tag_type is AbstractVector && ((AbstractVector)last_tag_type).Current is TagManager)
				{
					tag_members = TagManager.GetUDTMembers (((AbstractVector)last_tag_type).Current.StringType);
				}
				else if (parts.Length - n_parts > 2)
				{
					isCollecting = false;
					return;
				}
				else
				{
					// una variabile non udt
					Type myType = last_tag_type.GetType ();
					if (last_tag_type is AbstractVector)
						myType = ((AbstractVector)last_tag_type).Current.GetType ();

					PropertyInfo[] props = myType.GetProperties (System.Reflection.BindingFlags.Instance | BindingFlags.Public);
					for (int propIndex = 0; propIndex < props.Length; propIndex++)
					{
						PropertyInfo prop = props[propIndex];
						ShowOnTagViewerAttribute tag_att = AttibuteHelpers.GetCustomAttribute<ShowOnTagViewerAttribute> (myType, prop, true);
						if (tag_att == null || !tag_att.Show)
							continue;

						// An empty last_part (text ending in a dot) lists every visible property;
						// otherwise "Sp" keeps names starting with "SP", ignoring case.
						if (last_part.Length == 0 || prop.Name.ToUpper ().StartsWith (last_part.ToUpper ()))
							objectItems.Add (tag_root + memberSeparator + prop.Name);
					}
				}

				if (tag_members != null)
				{
					foreach (string str in tag_members)
					{
						if (last_part.Length == 0 || str.ToUpper ().StartsWith (last_part.ToUpper ()))
							objectItems.Add (tag_root + memberSeparator + str);
					}
				}
			}
			else
			{
				string nameRoot = tag_text;
				if (nameRoot.Contains ('['))
				{
					nameRoot = nameRoot.Split ('[')[0];
				}
				GeneralTagEnumerator tag_enumerator = new GeneralTagEnumerator (originalPath + nameRoot, null);
				if (tag_enumerator.MoveNext ())
				{
					root_manager = TagManager.GetManagerFromTagName (tag_enumerator.Current.MainTag);
					object root_tag_manager = null;
					if (root_manager != null)
						root_tag_manager = root_manager.Get (tag_enumerator.Current.MainTag);

					// An indexer on a tag that is not a vector aborts with no suggestions, and the
					// enumerator is disposed before returning.
					if (tag_text.Contains ('[') && !(root_tag_manager is AbstractVector))
					{
						isCollecting = false;
						tag_enumerator.Dispose ();
						return;
					}

					if (root_tag_manager is AbstractVector)
						isCollecting = true;
				}

				List<object> all_tags = TagManager.TagsMap.Values.ToList ();
				for (int j = 0; j < all_tags.Count; j++)
				{
					ITypeString tag = all_tags[j] as ITypeString;
					// The emptiness test uses nameRoot, but the prefix match uses tag_text, which
					// still includes any indexer text.
					if (nameRoot.Length == 0 || tag.AtomicName.ToUpper ().StartsWith (tag_text.ToUpper ()))
					{
						if (has_root)
							objectItems.Add (originalPath + tag.AtomicName);
						else
							objectItems.Add (tag.AtomicName);
					}
				}

				tag_enumerator.Dispose ();
			}

			objectItems.Sort ();
		}

	}
}
