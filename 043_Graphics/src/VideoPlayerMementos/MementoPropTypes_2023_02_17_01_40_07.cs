/*
 * Each class saves one property value of a graphic object in a list, found by its list index and,
 * for a child inside a GGrouping, by the child's name, and writes that value back when Restore is
 * called. Restore first reads the live value into a new memento of the same class. It then writes
 * the stored value, with the property's InUndoRedo flag held true only around the write, and
 * returns the new memento. Calling Restore on the returned memento swaps the values back, so undo
 * and redo alternate between the same two states.
 */
using System.Collections.Generic;
using Graphics;
using Graphics.Mementos;
using Graphics.Objects;
using Graphics.Objects.Properties;
using Memento;


#region Undoredo VideoAudioChange

namespace VideoPlayerMementos
{
	/// <summary>
	/// Holds the EnableAudio value of a GVideoPlayer, either for the object at the list index or
	/// for a named child of a grouping there.
	/// </summary>
	class VideoAudioMemento : GraphicsMemento
	{
		#region Variables

		private int _objIndex;
		private bool _audio;
		/// <summary>
		/// _groupName stays null when the two-argument constructor is used; Restore treats null and
		/// an empty string alike, as meaning no child lookup.
		/// </summary>
		private object _groupName;

		#endregion

		#region ConstructorMethods

		public VideoAudioMemento(int objIndex, bool audio)
		{
			_objIndex = objIndex;
			_audio = audio;
		}
		public VideoAudioMemento(int objIndex, string groupName, bool audio)
		{
			_objIndex = objIndex;
			_groupName = groupName;
			_audio = audio;
		}

		#endregion

		#region OverridedMethods

		public override IMemento<List<object>> Restore(List<object> obj)
		{
			IGraphicObject graphicobj = (IGraphicObject)obj[_objIndex];
			// The group name is only used when the indexed object is a GGrouping; otherwise the
			// indexed object itself is cast and changed, even if a name was stored.
			if (graphicobj is GGrouping && (!string.IsNullOrEmpty((string)_groupName)))
			{
				graphicobj = ((GGrouping)graphicobj).FindChildByName((string)_groupName);
			}
			GPropBool p = ((GVideoPlayer)graphicobj).EnableAudio;
			IMemento<List<object>> undo;
			// The inverse memento keeps the same index and group name, so redo targets the same
			// child and only the value differs. Example: stored false over a live true gives an
			// inverse holding true, and the player ends with false.
			if (string.IsNullOrEmpty((string)_groupName))
			{
				undo = new VideoAudioMemento(_objIndex, p.Value);				
			}
			else
			{
				undo = new VideoAudioMemento(_objIndex, (string)_groupName, p.Value);
			}
			((GVideoPlayer)graphicobj).EnableAudio.InUndoRedo = true;
			((GVideoPlayer)graphicobj).EnableAudio.Value = _audio;
			((GVideoPlayer)graphicobj).EnableAudio.InUndoRedo = false;
			return undo;
		}

		#endregion
	}
}

#endregion

#region Undoredo FontStyleChange

namespace FontMementos
{
	/// <summary>
	/// Saves five font attributes of a GCheckBox's Format (family, size, style, weight,
	/// decorations) and restores them together as one step.
	/// </summary>
	class FontMemento : GraphicsMemento
	{
		#region Variables

		private int _objIndex;
		private object _groupName;
		private double _size;
		private object _font, _style, _fontdeco;
		private int _fontweight;

		#endregion

		#region ConstructorMethods

		public FontMemento(int objIndex, string font, double size, string style, int fontWeight, string fontDecorations)
		{
			_objIndex = objIndex;
			_font = font;
			_size = size;
			_style = style;
			_fontweight = fontWeight;
			_fontdeco = fontDecorations;
		}
		public FontMemento(int objIndex, string groupName, string font, double size, string style, int fontWeight, string fontDecorations)
		{
			_objIndex = objIndex;
			_groupName = groupName;
			_font = font;
			_size = size;
			_style = style;
			_fontweight = fontWeight;
			_fontdeco = fontDecorations;
		}

		#endregion

		#region OverridedMethods

		public override IMemento<List<object>> Restore(List<object> obj)
		{
			IGraphicObject graphicobj = (IGraphicObject)obj[_objIndex];
			if (graphicobj is GGrouping && (!string.IsNullOrEmpty((string)_groupName)))
			{
				graphicobj = ((GGrouping)graphicobj).FindChildByName((string)_groupName);
			}
			// The current attributes are copied one by one into a fresh GFont, so the inverse
			// memento gets values that were read before any of them is overwritten.
			GFont p = new GFont();
			p.Family = ((GCheckBox)graphicobj).Format.Family;
			p.Size = ((GCheckBox)graphicobj).Format.Size;
			p.Style = ((GCheckBox)graphicobj).Format.Style;
			p.Weight = ((GCheckBox)graphicobj).Format.Weight;
			p.TextDecorations = ((GCheckBox)graphicobj).Format.TextDecorations;

			((GCheckBox)graphicobj).Format.InUndoRedo = true;

			IMemento<List<object>> undo;
			if (string.IsNullOrEmpty((string)_groupName))
			{
				undo = new FontMemento(_objIndex, p.Family, p.Size, p.Style, p.Weight, p.TextDecorations);
			}
			else
			{
				undo = new FontMemento(_objIndex, (string)_groupName, p.Family, p.Size, p.Style, p.Weight, p.TextDecorations);
			}



			((GCheckBox)graphicobj).Format.InUndoRedo = true;
			((GCheckBox)graphicobj).Format.Family = (string)_font;
			((GCheckBox)graphicobj).Format.Size = _size;
			((GCheckBox)graphicobj).Format.Style = (string)_style;
			((GCheckBox)graphicobj).Format.Weight = _fontweight;
			((GCheckBox)graphicobj).Format.TextDecorations = (string)_fontdeco;
			((GCheckBox)graphicobj).Format.InUndoRedo = false;
			return undo;
		}

		#endregion
	}
}

#endregion

#region Undoredo ExpressionChange

namespace ExpressionMementos2
{
	/// <summary>
	/// Saves the expression text of a GCheckBox's Expression property, for the object at the index
	/// or a named child of a grouping.
	/// </summary>
	class ExpressionMemento : GraphicsMemento
	{
		#region Variables

		private object _expression, _groupName;
		private int _objIndex;

		#endregion

		#region ConstructorMethods

		public ExpressionMemento(int objIndex, string expression)
		{
			_objIndex = objIndex;
			_expression = expression;
		}
		public ExpressionMemento(int objIndex, string groupName, string expression)
		{
			_objIndex = objIndex;
			_groupName = groupName;
			_expression = expression;
		}

		#endregion

		#region OverridedMethods

		public override IMemento<List<object>> Restore(List<object> obj)
		{
			IGraphicObject graphicObj = (IGraphicObject)obj[_objIndex];
			if (graphicObj is GGrouping && (string.IsNullOrEmpty((string)_groupName) == false))
			{
				graphicObj = ((GGrouping)graphicObj).FindChildByName((string)_groupName);
			}
			// p is the live property object, so its Expression text must go into the inverse
			// before the stored text is assigned below.
			GExpr p = ((GCheckBox)graphicObj).Expression;
			IMemento<List<object>> undo;
			if (string.IsNullOrEmpty((string)_groupName))
			{
				undo = new ExpressionMemento(_objIndex, p.Expression);
			}
			else
			{
				undo = new ExpressionMemento(_objIndex, (string)_groupName, p.Expression);
			}
			((GCheckBox)graphicObj).Expression.InUndoRedo = true;
			((GCheckBox)graphicObj).Expression.Expression = (string)_expression;
			((GCheckBox)graphicObj).Expression.InUndoRedo = false;
			return undo;
		}

		#endregion
	}
}

#endregion

#region Undoredo TagChange


namespace TagMementos
{
	/// <summary>
	/// Saves a string for a GCheckBox's Tag property, for the object at the index or a named child
	/// of a grouping.
	/// </summary>
	class TagMemento : GraphicsMemento
	{
		#region Variables

		private object _tag;
		private int _objIndex;
		private object _groupName;

		#endregion

		#region ConstructorMethods

		public TagMemento(int objIndex, string tag)
		{
			_objIndex = objIndex;
			_tag = tag;
		}
		/// <summary>
		/// The argument order differs from the field order here, but the group name is still the
		/// second argument, as in the other classes.
		/// </summary>
		public TagMemento(int objIndex, string groupName, string tag)
		{
			_objIndex = objIndex;
			_tag = tag;
			_groupName = groupName;
		}

		#endregion

		#region OverridedMethods

		public override IMemento<List<object>> Restore(List<object> obj)
		{
			IGraphicObject graphicobj = (IGraphicObject)obj[_objIndex];
			if (graphicobj is GGrouping && (!string.IsNullOrEmpty((string)_groupName)))
			{
				graphicobj = ((GGrouping)graphicobj).FindChildByName((string)_groupName);
			}
			GPropEditTag t = ((GCheckBox)graphicobj).Tag;
			IMemento<List<object>> undo;
			if (string.IsNullOrEmpty((string)_groupName))
			{
				undo = new TagMemento(_objIndex, t.Expression);
			}
			else
			{
				undo = new TagMemento(_objIndex, (string)_groupName, t.Expression);
			}
			((GCheckBox)graphicobj).Tag.InUndoRedo = true;
			((GCheckBox)graphicobj).Tag.Tag = (string)_tag;
			((GCheckBox)graphicobj).Tag.InUndoRedo = false;
			return undo;
		}

		#endregion
	}
}
#endregion

#region Undoredo ThreeStateChange

namespace ThreeStateMementos
{
	/// <summary>
	/// Saves whether a GCheckBox's IsThreeState property is on, for the object at the index or a
	/// named child of a grouping.
	/// </summary>
	class ThreeStateMemento : GraphicsMemento
	{
		#region Variables

		private bool _threestate;
		private int _objIndex;
		private object _groupName;

		#endregion

		#region ConstructorMethods

		public ThreeStateMemento(int objIndex, bool threeState)
		{
			_objIndex = objIndex;
			_threestate = threeState;
		}
		public ThreeStateMemento(int objIndex, string groupName, bool threeState)
		{
			_objIndex = objIndex;
			_groupName = groupName;
			_threestate = threeState;
		}

		#endregion

		#region OverridedMethods

		public override IMemento<List<object>> Restore(List<object> obj)
		{
			IGraphicObject graphicobj = (IGraphicObject)obj[_objIndex];
			if (graphicobj is GGrouping && (!string.IsNullOrEmpty((string)_groupName)))
			{
				graphicobj = ((GGrouping)graphicobj).FindChildByName((string)_groupName);
			}
			// The current flag is read before InUndoRedo is raised and before the new value is
			// written, so the inverse holds the old setting. Example: stored true over a live
			// false yields an inverse of false.
			bool thr = ((GCheckBox)graphicobj).IsThreeState.Value;
			((GCheckBox)graphicobj).IsThreeState.InUndoRedo = true;
			// Typed as the concrete class rather than the interface, but it is returned the same
			// way as in the other mementos.
			ThreeStateMemento undo;
			if (string.IsNullOrEmpty((string)_groupName))
			{
				undo = new ThreeStateMemento(_objIndex, thr);
			}
			else
			{
				undo = new ThreeStateMemento(_objIndex, (string)_groupName, thr);
			}
			((GCheckBox)graphicobj).IsThreeState.Value = _threestate;
			((GCheckBox)graphicobj).IsThreeState.InUndoRedo = false;
			return undo;
		}

		#endregion
	}
}
#endregion

#region Undoredo EsignChange


namespace EsignMementos
{
	/// <summary>
	/// Saves a GCheckBox's Esign configuration as a GEsignConfig object held in an object-typed
	/// field.
	/// </summary>
	class EsignMemento : GraphicsMemento
	{
		#region Variables

		private object _esign;
		private int _objIndex;
		private object _groupname;

		#endregion

		#region ConstructorMethods

		public EsignMemento(int objIndex, GEsignConfig esign)
		{
			_objIndex = objIndex;
			_esign = esign;
		}
		public EsignMemento(int objIndex, string groupName, GEsignConfig esign)
		{
			_objIndex = objIndex;
			_groupname = groupName;
			_esign = esign;
		}
		#endregion

		#region OverridedMethods

		public override IMemento<List<object>> Restore(List<object> obj)
		{
			IGraphicObject g = (IGraphicObject)obj[_objIndex];
			if (g is GGrouping && (!string.IsNullOrEmpty((string)_groupname)))
			{
				g = ((GGrouping)g).FindChildByName((string)_groupname);
			}
			// p refers to the live config, which keeps its identity through the restore; only
			// HasEsign and Message are copied onto it from the stored config further down.
			GEsignConfig p = ((GCheckBox)g).Esign;
			IMemento<List<object>> undo;
			if (string.IsNullOrEmpty((string)_groupname))
			{
				// The inverse stores a Clone of the live config, not the live instance that the
				// assignments below change. The as cast gives null if Clone returns some other
				// type.
				undo = new EsignMemento(_objIndex, p.Clone() as GEsignConfig);
			}
			else
			{
				undo = new EsignMemento(_objIndex, (string)_groupname, p.Clone() as GEsignConfig);
			}
			((GCheckBox)g).Esign.InUndoRedo = true;
			((GCheckBox)g).Esign.HasEsign = ((GEsignConfig)_esign).HasEsign;
			((GCheckBox)g).Esign.Message = ((GEsignConfig)_esign).Message;
			((GCheckBox)g).Esign.InUndoRedo = false;
			// The returned memento, when restored, copies the earlier HasEsign and Message back
			// onto the same live config.
			return undo;
		}
		#endregion
	}
}
#endregion
