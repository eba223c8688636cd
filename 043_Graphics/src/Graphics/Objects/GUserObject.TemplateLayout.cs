/*
 * Rebuilds a user object's canvas from its template document and passes the object's tag values
 * into the template's logic. Layout syncing copies each object's current size and location into
 * its initial values, descending into groupings. RebuildFromTemplate clears the canvas, computes
 * size and location offsets, and may add a transparent background rectangle. It then hands every
 * template item except view elements to CollectUserObject. OnTemplateLoaded runs on the canvas
 * Loaded event and then detaches itself.
 */
using ConfigSuite;
using ConfigSuite.AttributeHelper;
using Graphics.Objects.Properties;
using ICSharpCode.AvalonEdit;
using Kernel;
using Kernel.Tag;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using WPFHelpers.Collections;

namespace Graphics.Objects
{
	public partial class GUserObject : AbstractGObjectWithActionRotatable, IEventHandler
	{
		/// <summary>
		/// Copies this object's four current size and location values into their initial values,
		/// then applies SyncObjectLayout to each direct child.
		/// </summary>
		private void SyncChildLayout()
		{
			if (Size.Width.InitialValue != Size.Width.Value)
			{
				Size.Width.InitialValue = Size.Width.Value;
			}
			if (Size.Height.InitialValue != Size.Height.Value)
			{
				Size.Height.InitialValue = Size.Height.Value;
			}
			if (Location.Top.InitialValue != Location.Top.Value)
			{
				Location.Top.InitialValue = Location.Top.Value;
			}
			if (Location.Left.InitialValue != Location.Left.Value)
			{
				Location.Left.InitialValue = Location.Left.Value;
			}
			using (IEnumerator<IGraphicObject> enumerator = Children.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					IGraphicObject current = enumerator.Current;
					SyncObjectLayout(current);
				}
			}
		}

		/// <summary>
		/// Groupings recurse into their children before syncing their own values, so nested objects
		/// at any depth are handled; other objects only copy their own width, height, left and top.
		/// </summary>
		private void SyncObjectLayout(IGraphicObject graphicObject)
		{
			GGrouping gGrouping = graphicObject as GGrouping;
			if (gGrouping != null)
			{
				using (IEnumerator<IGraphicObject> enumerator = gGrouping.Children.GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						IGraphicObject current = enumerator.Current;
						SyncObjectLayout(current);
					}
				}
			}
			if (graphicObject.Size.Width.InitialValue != graphicObject.Size.Width.Value)
			{
				graphicObject.Size.Width.InitialValue = graphicObject.Size.Width.Value;
			}
			if (graphicObject.Size.Height.InitialValue != graphicObject.Size.Height.Value)
			{
				graphicObject.Size.Height.InitialValue = graphicObject.Size.Height.Value;
			}
			if (graphicObject.Location.Left.InitialValue != graphicObject.Location.Left.Value)
			{
				graphicObject.Location.Left.InitialValue = graphicObject.Location.Left.Value;
			}
			if (graphicObject.Location.Top.InitialValue != graphicObject.Location.Top.Value)
			{
				graphicObject.Location.Top.InitialValue = graphicObject.Location.Top.Value;
			}
		}

		private void OnTemplateLoaded(object sender, RoutedEventArgs e)
		{
			if (TemplateDocument.DocLogic != null)
			{
				using (List<ObjectTagItem>.Enumerator enumerator = CreateObjectTagItems().GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						ObjectTagItem current = enumerator.Current;
						string text = current.Value.Trim();
						// Expression values are evaluated against the tags referenced in the text;
						// a null result skips this tag entirely.
						if (IsExpr(text))
						{
							text = EvaluateTagExpression(text, TagManager.GetTagsFromString(text));
						}
						if (text == null)
						{
							continue;
						}
						// Values not starting with '@', '#' or a double quote are wrapped in
						// quotes; true or false in any case is first capitalised, so "TRUE"
						// becomes "\"True\"".
						if (!text.StartsWith('@') && !text.StartsWith('#') && !text.StartsWith("\""))
						{
							if (text.ToLower() == "true" || text.ToLower() == "false")
							{
								char c = text[0];
								text = string.Concat(c.ToString().ToUpper(), text.Substring(1).ToLower());
							}
							text = string.Concat("\"", text, "\"");
						}
						TemplateDocument.DocLogic.setScreenTag(current.Name, (ScriptTagWrapper)text);
					}
				}
			}
			// Unsubscribing here means the tag values are pushed only on the first Loaded event.
			canvas.Loaded -= new RoutedEventHandler(OnTemplateLoaded);
		}

		// <summary>
		// Update UI for content after loading document.
		// </summary>
		private void RebuildFromTemplate()
		{
			// Both collections are emptied first so a repeated rebuild does not add the same
			// children twice.
			canvas.Children.Clear();
			childObjects.Clear();

			double? widthOffset = null;
			double? heightOffset = null;
			double leftOffset = 0.0;
			double topOffset = 0.0;
			// Width and height offsets start as null and left and top as zero; the call may
			// overwrite any of them through ref.
			GetSizeLocationOffsets(ref widthOffset, ref heightOffset, ref leftOffset, ref topOffset);

			if (IncludeBackground && TemplateDocument != null)
			{
				GRectangle border = new GRectangle();
				border.Stroke.SelectedBrush = Brushes.Transparent;
				border.Fill.SelectedBrush = Brushes.Transparent;
				border.Size._Width = TemplateDocument.WindowSize._Width;
				border.Size._Height = TemplateDocument.WindowSize._Height;
				CollectUserObject(border, widthOffset, heightOffset, leftOffset, topOffset);
			}

			if (TemplateDocument != null)
			{
				foreach (IGraphicObject item in TemplateDocument.Items)
				{
					if (item is GViewElement)
					{
						continue;
					}
					// A grouping's nested layout is synced before the grouping is cloned or added.
					if (item is GGrouping)
					{
						SyncObjectLayout(item);
					}
					IGraphicObject result;
					// Outside runtime a clone is collected instead of the template's own instance;
					// at runtime the template item itself is added.
					if (!RuntimeConfiguration.Program.IsRuntime)
					{
						result = (item as ICloneable).Clone() as IGraphicObject;
					}
					else
					{
						result = item;
					}
					IGraphicObject uIElement = result;
					CollectUserObject(uIElement, widthOffset, heightOffset, leftOffset, topOffset);
				}
			}
		}
	}
}
