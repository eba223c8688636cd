/*
 * Decides whether the tag named by an HDA grid item is already bound to a source other than this
 * OPC HDA document. The tag is resolved through a general tag enumerator. Its manager is then
 * locked, and the configured tag is examined either as a dummy entry backed by a dynamic vector or
 * as a regular tag. A tag counts as configured elsewhere when its server is set but is neither
 * Simulation nor OpcHDA. It also counts when the last path segment of its group is non-empty and
 * differs from the document's full name.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

using Editors;

using OPCHDAClientEditor.OPCHDAKernel;

namespace OPCHDAClientEditor
{
	/// <summary>
	/// Interaction logic for OPCHDAView.xaml.
	/// </summary>
	public partial class OPCHDAView : Grid, IView, ISelectable, IDisposable, ICommunicationView, INotifyPropertyChanged
	{
		#region Public methods...

		/// <summary>
		/// Check if the tag in the HDAView grid is configured on another source
		/// </summary>
		public bool IsTagConfigured(OPCHDAItemProperties oItem)
		{
			Kernel.Tag.GeneralTagEnumerator GTEnum = null;
			string DataText;

			// A null or empty tag cannot be bound anywhere, so it is reported as not configured.
			if (string.IsNullOrEmpty(oItem.Tag))
			{
				return false;
			}

			GTEnum = new Kernel.Tag.GeneralTagEnumerator("@" + oItem.Tag, null);

			// If the name does not resolve to any tag, the method skips every check and returns
			// false.
			if (GTEnum.MoveNext())
			{
				Kernel.Tag.TagManager kManager = Kernel.Tag.TagManager.GetManagerFromTagName(GTEnum.Current.MainTag);

				if (null != kManager)
				{
					try
					{
						// Lookups run under the manager's lock. Any exception raised inside is
						// swallowed, and the method falls through to false.
						lock (kManager)
						{
							object oValue = GTEnum.FindTag(GTEnum.Current);

							// A one-dimensional vector that is not dynamic and is named without an
							// index is narrowed to its first element. For example, "Level" becomes
							// "Level[0]". This rewrites the caller's item.
							if (oValue is Kernel.Tag.Vector1Dim && !(oValue is Kernel.Tag.DynamicVector) && !oItem.Tag.EndsWith("]"))
							{
								oItem.Tag = oItem.Tag + "[0]";
							}

							/// Find the configured tag
							Kernel.Tag.ITag FindTag = kManager.GetTag(oItem.Tag, false);

							// For a dummy tag, only a dynamic vector value is inspected; any other
							// value leads to false.
							if (Kernel.Tag.TagManager.IsDummyTag(FindTag))
							{
								Kernel.Tag.DynamicVector dummyFindDynVect = oValue as Kernel.Tag.DynamicVector;

								if (null != dummyFindDynVect)
								{
									if (dummyFindDynVect.Size1.ValueInt > 0)
									{
										dummyFindDynVect.Reset();
										// Any element bound to a non-null server other than OpcHDA
										// means the vector is already used by another source.
										while (dummyFindDynVect.MoveNext())
										{
											Kernel.Tag.ITag dummyFindITag = dummyFindDynVect.Current as Kernel.Tag.ITag;

											if (null != dummyFindITag && null != dummyFindITag.CommUri.Server && Kernel.Helpers.ServerType.OpcHDA.ToString() != dummyFindITag.CommUri.Server)
											{
												return true;
											}
										}
									}

									/// Extract the file name
									DataText = dummyFindDynVect.CommUri.Group;
									// Keeps only the last path segment, so "dir/plant.hda" gives
									// "plant.hda", which is then compared with the document name.
									if (DataText.Contains("\\") || DataText.Contains("/"))
									{
										string[] SplittedTag = DataText.Split('\\', '/');

										DataText = SplittedTag[SplittedTag.Length - 1];
									}

									// A null server, Simulation and OpcHDA are not treated as
									// another source here.
									if (Kernel.Helpers.ServerType.Simulation.ToString() != dummyFindDynVect.CommUri.Server && null != dummyFindDynVect.CommUri.Server && Kernel.Helpers.ServerType.OpcHDA.ToString() != dummyFindDynVect.CommUri.Server)
									{
										return true;
									}

									// A non-empty group that names a different file means the tag
									// belongs to another document.
									if (DataText != m_OPCHDADocument.FullNameDocument && !string.IsNullOrEmpty(DataText))
									{
										return true;
									}
								}
							}
							else
							{
								// For an indexed tag such as "Vec[3]", the parent "Vec" is checked
								// as a dynamic vector bound to a non-OpcHDA server.
								if (oItem.Tag.EndsWith("]"))
								{
									DataText = oItem.Tag.Substring(0, oItem.Tag.LastIndexOf("["));
									Kernel.Tag.GeneralTagEnumerator GTEName = new Kernel.Tag.GeneralTagEnumerator("@" + DataText, null);

									if (GTEName.MoveNext())
									{
										Kernel.Tag.DynamicVector dummyFindDynVect = GTEName.FindTag(GTEName.Current) as Kernel.Tag.DynamicVector;

										if (null != dummyFindDynVect && null != dummyFindDynVect.CommUri.Server && Kernel.Helpers.ServerType.OpcHDA.ToString() != dummyFindDynVect.CommUri.Server)
										{
											return true;
										}
									}

									/// release the memory
									GTEName.Dispose();
								}

								/// Extract the file name
								DataText = FindTag.CommUri.Group;
								// Applies the same file name extraction and server checks as the
								// dummy case, this time to the configured tag itself.
								if (DataText.Contains("\\") || DataText.Contains("/"))
								{
									string[] SplittedTag = DataText.Split('\\', '/');

									DataText = SplittedTag[SplittedTag.Length - 1];
								}

								if (Kernel.Helpers.ServerType.Simulation.ToString() != FindTag.CommUri.Server && null != FindTag.CommUri.Server && Kernel.Helpers.ServerType.OpcHDA.ToString() != FindTag.CommUri.Server)
								{
									return true;
								}

								if (DataText != m_OPCHDADocument.FullNameDocument && !string.IsNullOrEmpty(DataText))
								{
									return true;
								}
							}
						}
					}
					catch (Exception)
					{
					}
				}
			}

			/// release the memory
			GTEnum.Dispose();
			GTEnum = null;

			return false;
		}

		#endregion // Public methods...
	}
}
