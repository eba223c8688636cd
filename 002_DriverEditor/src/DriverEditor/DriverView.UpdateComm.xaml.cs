/*
 * Links a driver item's communication address to the tag the item names. UpdateComm resolves the
 * tag name with a GeneralTagEnumerator and finds the TagManager that owns it. While holding a lock
 * on that manager, it updates a single tag, a dynamic vector or every member of a tag group.
 * Dynamic vectors are recorded in managersToSave and tagsToUpdateView, fields shared across this
 * partial class. Exceptions raised inside the lock are logged as warnings and not rethrown.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using System.Windows.Controls;
using Kernel.Helpers;
using Editors;
using Kernel.Tag;
using ConfigSuite.ProjectSettings;
using Kernel.Helpers.Drivers;
using Kernel.Messages;

namespace DriverEditor
{
	/// <summary>
	/// Interaction logic for DriverView.xaml
	/// </summary>
	public partial class DriverView : ScrollViewer, IView, ISelectable, IDisposable, ICommunicationView, INotifyPropertyChanged
	{
		public void UpdateComm(IDriverItem oItem)
		{
			TagManager oTagMngr = null;
			string tagName;
			bool lockTaken = false;

			// Items with no tag name are ignored, so nothing is created or locked for them.
			if (oItem == null || string.IsNullOrEmpty(oItem.Tag))
				return;

			// managersToSave is created on first use.
			if (managersToSave == null)
				managersToSave = new Dictionary<string, TagManager>();

			GeneralTagEnumerator foundtags = new GeneralTagEnumerator("@" + oItem.Tag, null);
			if (foundtags.MoveNext())
			{
				oTagMngr = TagManager.GetManagerFromTagName(foundtags.Current.MainTag);

				char toFind = '@';
				string beforeTag = toFind.ToString();
				// If no manager matches the main tag as given, the lookup is tried again with its
				// leading "@" removed.
				if (oTagMngr == null && foundtags.Current.MainTag.StartsWith(beforeTag))
					oTagMngr = TagManager.GetManagerFromTagName(foundtags.Current.MainTag.Substring(1));

				try
				{
					if (oTagMngr == null)
						return;

					try
					{
						// lockTaken tells the finally block whether Exit is needed, so a failed
						// Enter never releases a lock it does not hold.
						Monitor.Enter(oTagMngr, ref lockTaken);

						object foundTag = foundtags.FindTag(foundtags.Current);
						// For example, a fixed Vector2Dim named "Speed" becomes "Speed[0, 0]" so
						// that GetTag resolves its first element. Dynamic vectors and names that
						// already end in an index are left as they are.
						if (foundTag is AbstractVector && !(foundTag is DynamicVector) && !oItem.Tag.EndsWith("]"))
						{
							if (foundTag is Vector1Dim)
								oItem.Tag = oItem.Tag + "[0]";
							else if (foundTag is Vector2Dim)
								oItem.Tag = oItem.Tag + "[0, 0]";
							else if (foundTag is Vector3Dim)
								oItem.Tag = oItem.Tag + "[0, 0, 0]";
						}

						ITag dummyTag = oTagMngr.GetTag(oItem.Tag, false);
						// A dummy result is retried without the leading "@", the same fallback
						// used for the manager lookup.
						if (TagManager.IsDummyTag(dummyTag) && oItem.Tag.StartsWith(beforeTag))
							dummyTag = oTagMngr.GetTag(oItem.Tag.Substring(1), false);

						if (!TagManager.IsDummyTag(dummyTag))
						{
							// For an element such as "Speed[3]", the text before the last "[" is
							// "Speed". If that name is a DynamicVector, its vector-level Comm is
							// cleared before the element is updated.
							if (oItem.Tag.EndsWith("]"))
							{
								tagName = oItem.Tag.Substring(0, oItem.Tag.LastIndexOf("["));
								GeneralTagEnumerator vectorTags = new GeneralTagEnumerator("@" + tagName, null);
								if (vectorTags.MoveNext())
								{
									ITypeString vectorTag = vectorTags.FindTag(vectorTags.Current);
									if (vectorTag is DynamicVector)
										((DynamicVector)vectorTag).Comm = "";
								}
								vectorTags.Dispose();
							}
							ApplyDriverItemComm(oItem, dummyTag, oTagMngr);
						}
						else if (foundTag is DynamicVector)
						{
							// Reached when no single tag matched. Every ITag element first has its
							// Comm and Uri emptied, and then the vector itself receives the
							// address.
							DynamicVector dynamicVector = foundTag as DynamicVector;
							if (dynamicVector.getSample() is ITag)
							{
								ICommURI emptyUri = new CommURI("");
								for (int index = 0; index < dynamicVector.Count; index++)
								{
									ITag element = ((Vector1Dim)dynamicVector)[index] as ITag;
									element.Comm.Value = "";
									element.CommUri.Uri = emptyUri.Uri;
								}
								emptyUri.Dispose();
							}

							// Server, Group and Item are copied one by one from BuildCommUri's
							// result, and Comm receives its full Uri.
							ICommURI commUri = BuildCommUri(oItem);
							dynamicVector.CommUri.Server = commUri.Server;
							dynamicVector.CommUri.Group = commUri.Group;
							dynamicVector.CommUri.Item = commUri.Item;
							dynamicVector.Comm = commUri.Uri;

							// These checks keep both collections free of duplicates when the same
							// vector is updated repeatedly.
							if (!managersToSave.ContainsKey(oTagMngr.Name))
								managersToSave.Add(oTagMngr.Name, oTagMngr);

							if (!tagsToUpdateView.Contains(dynamicVector))
							{
								tagsToUpdateView.Add(dynamicVector);
							}
						}
						else if (foundTag is TagManager)
						{
							TagManager groupManager = foundTag as TagManager;
							// Each group member is handled by its kind: plain tags directly, fixed
							// vectors element by element, and other managers through one level of
							// their Tags list.
							for (int index = 0; index < groupManager.Tags.Count; index++)
							{
								object tagFounds = groupManager.Tags[index];
								TagManager subManager = null;

								if (tagFounds is ITag)
								{
									ApplyDriverItemComm(oItem, tagFounds as ITag, oTagMngr);
									continue;
								}

								if (tagFounds is DynamicVector)
								{
									subManager = tagFounds as TagManager;
								}
								else
								{
									AbstractVector vector = tagFounds as AbstractVector;
									if (vector != null)
									{
										// Reset makes the enumeration start at the first element.
										vector.Reset();
										while (vector.MoveNext())
										{
											ApplyDriverItemComm(oItem, vector.Current as ITag, oTagMngr);
										}
									}
									else
									{
										subManager = tagFounds as TagManager;
									}
								}

								if (subManager != null)
								{
									foreach (ITypeString childTag in subManager.Tags)
									{
										ITag child = childTag as ITag;
										if (child != null)
											ApplyDriverItemComm(oItem, child, oTagMngr);
									}
								}
							}
						}
					}
					finally
					{
						if (lockTaken)
						{
							Monitor.Exit(oTagMngr);
						}
					}
				}
				catch (Exception oE)
				{
					RuntimeLogger.Log(LogLevel.MessageSeverity.Warning, RuntimeSource.Driver, "Driver Update communication -- ", oE);
				}
			}
			// The enumerator is disposed once resolution is finished.
			foundtags.Dispose();
		}
	}
}
