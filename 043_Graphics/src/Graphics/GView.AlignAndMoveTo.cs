/*
 * Aligns graphic objects to a reference object and changes their stacking order. Each multi-object
 * change is wrapped in one compound undo step. The align methods take an edge or center from the
 * reference object and move every other object returned by GetObjectsToAlignResizeOrSpacing.
 * Objects derived from AbstractGObjectWithPoints only get their Location updated, while the others
 * also have their canvas position set. The list-based MoveTo methods sort by ZIndex before moving
 * each object, either one layer at a time or to an end of the stack.
 */
using Editors;
using Graphics.Dialogs;
using Graphics.Mementos;
using Graphics.Objects;
using Kernel;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace Graphics
{
	public partial class GView : Grid , ISelectable, INotifyPropertyChanged, IView, IDisposable
	{
		#region aligner

		private void AlignMiddles(Graphics.Objects.IGraphicObject oGraphicObject)
		{
			// Aligner les milieux
			m_oUndoRedoHistory.BeginCompoundDo();
			{
				// Vertical middle of the reference object, for example top 10 and height 40 give
				// 30, so an object of height 20 gets top 20.
				double middle = oGraphicObject.Size._Height / 2d + oGraphicObject.Location._Top;

				foreach (IGraphicObject gobj in GetObjectsToAlignResizeOrSpacing())
				{
					// The reference object is skipped and keeps its position.
					if (gobj != oGraphicObject)
					{
						double top = middle - gobj.Size._Height / 2d;

						// Point-based objects only get Location._Top set, while other objects also
						// have their Component moved with Canvas.SetTop so the display follows.
						if (gobj is AbstractGObjectWithPoints)
						{
							gobj.Location._Top = top;
						}
						else
						{
							Canvas.SetTop(gobj.Component, top);
							gobj.Location._Top = top;
						}
					}
				}

			   
			}
			m_oUndoRedoHistory.EndCompoundDo();
		}
		private void AlignRights(IGraphicObject oGraphicObject)
		{
			// Aligner les droites
			m_oUndoRedoHistory.BeginCompoundDo();
			{
				// Right edge of the reference object, for example left 10 and width 50 give 60, so
				// an object of width 20 gets left 40.
				double right = oGraphicObject.Location._Left + oGraphicObject.Size._Width;

				foreach (IGraphicObject gobj in GetObjectsToAlignResizeOrSpacing())
				{
					if (gobj != oGraphicObject)
					{
						if (gobj is AbstractGObjectWithPoints)
						{

							gobj.Location._Left = right - gobj.Size._Width;
						}
						else
						{
							Canvas.SetLeft(gobj.Component, right - gobj.Size._Width);
							gobj.Location._Left = right - gobj.Size._Width;
						}
					}
				}
				
			}
			m_oUndoRedoHistory.EndCompoundDo();

		}
		private void AlignCenters(IGraphicObject oGraphicObject)
		{
			// Aligner les centres
			m_oUndoRedoHistory.BeginCompoundDo();

			{
				// Horizontal center of the reference object, for example left 0 and width 100 give
				// 50, so an object of width 30 gets left 35.
				double middle = oGraphicObject.Size._Width / 2d + oGraphicObject.Location._Left;

				foreach (IGraphicObject gobj in GetObjectsToAlignResizeOrSpacing())
				{
					if (gobj != oGraphicObject)
					{
						double left = middle - gobj.Size._Width / 2d;

						if (gobj is AbstractGObjectWithPoints)
						{

							gobj.Location._Left = left;
						}
						else
						{
							Canvas.SetLeft(gobj.Component, left);
							gobj.Location._Left = left;
						}
					}
				}
				
			}
			m_oUndoRedoHistory.EndCompoundDo();

		}
		private void AlignLefts(IGraphicObject oGraphicObject)
		{
			// Aligner les gauches
			m_oUndoRedoHistory.BeginCompoundDo();
			{
				foreach (IGraphicObject gobj in GetObjectsToAlignResizeOrSpacing())
				{
					if (gobj != oGraphicObject)
					{
						if (gobj is AbstractGObjectWithPoints)
						{

							gobj.Location._Left = oGraphicObject.Location._Left;
						}
						else
						{
							Canvas.SetLeft(gobj.Component, oGraphicObject.Location._Left);
							gobj.Location._Left = oGraphicObject.Location._Left;
						}
					}
				}
			}
			m_oUndoRedoHistory.EndCompoundDo();
			
		}
		private void AlignTops(IGraphicObject oGraphicObject)
		{
			// Aligner les sommets
			m_oUndoRedoHistory.BeginCompoundDo();
			{
				foreach (IGraphicObject gobj in GetObjectsToAlignResizeOrSpacing() )
				{
					if (gobj != oGraphicObject)
					{

						if (gobj is AbstractGObjectWithPoints)
						{
							gobj.Location._Top = oGraphicObject.Location._Top;
						}
						else
						{
							Canvas.SetTop(gobj.Component, oGraphicObject.Location._Top);
							gobj.Location._Top = oGraphicObject.Location._Top;
						}
					}
				}
				
			}
			m_oUndoRedoHistory.EndCompoundDo();

		}
		#endregion

		#region MoveTo 
		private void MoveToBack( List<IGraphicObject> listObj )
		{
			// Ascending ZIndex, so the lowest selected object steps back first, before the ones
			// above it.
			listObj.Sort((a, b) => a.ZIndex.CompareTo(b.ZIndex));

			// Checked before any move: this flag is set when the two lowest selected objects sit
			// at layers 0 and 1.
			bool bPremierPremier = false;
			if( listObj.Count > 1 )
			{
				if (listObj[0].ZIndex == 0 && listObj[1].ZIndex == 1)
					bPremierPremier = true;
			}

			m_oUndoRedoHistory.BeginCompoundDo();

			foreach( IGraphicObject oGraphicObject in listObj )
				MoveToBack( oGraphicObject );

			// When the flag was set, the lowest object is also sent to layer 0 within the same
			// undo step.
			if (bPremierPremier)
				MoveBackmost(listObj[0]);

			m_oUndoRedoHistory.EndCompoundDo();

		}

		private void MoveToBack( IGraphicObject oGraphicObject )
		{
			MoveTo( oGraphicObject, oGraphicObject.ZIndex - 1 );
		}

		private void MoveToFront( List<IGraphicObject> listObj )
		{
			// Descending ZIndex, so the highest selected object steps forward first.
			listObj.Sort((a,b) => b.ZIndex.CompareTo(a.ZIndex));

			bool bDernierDernier = false;
			if( listObj.Count > 1 )
			{
				// Set when the two highest selected objects occupy the top two layers reachable by
				// MoveTopmost, for example 8 and 7 with 10 items.
				if( listObj[0].ZIndex == _document.Items.Count - 2 && listObj[1].ZIndex == _document.Items.Count - 3 )
					bDernierDernier = true;
			}

			m_oUndoRedoHistory.BeginCompoundDo();

			foreach( IGraphicObject oGraphicObject in listObj )
				MoveToFront( oGraphicObject );

			if( bDernierDernier )
				MoveTopmost( listObj[0] );

			m_oUndoRedoHistory.EndCompoundDo();

		}

		private void MoveToFront( IGraphicObject oGraphicObject )
		{
			MoveTo( oGraphicObject, oGraphicObject.ZIndex + 1 );
		}

		private void MoveTopmost( List<IGraphicObject> listObj )
		{
			// Lowest layer first, so the shapes keep their order among themselves at the front.
			listObj.Sort( ( a, b ) => a.ZIndex.CompareTo(b.ZIndex) );

			m_oUndoRedoHistory.BeginCompoundDo();

			foreach( IGraphicObject oGraphicObject in listObj )
				MoveTopmost( oGraphicObject );

			m_oUndoRedoHistory.EndCompoundDo();

		}

		private void MoveTopmost( IGraphicObject oGraphicObject )
		{
			// The top layer used is Items.Count - 2, so with 10 items the object goes to 8.
			MoveTo( oGraphicObject, _document.Items.Count - 2 );
		}

		private void MoveBackmost( List<IGraphicObject> listObj )
		{
			// Highest layer first, so the shapes keep their order among themselves at the back.
			listObj.Sort((a, b) => b.ZIndex.CompareTo(a.ZIndex));

			m_oUndoRedoHistory.BeginCompoundDo();

			foreach( IGraphicObject oGraphicObject in listObj )
				MoveBackmost( oGraphicObject );

			m_oUndoRedoHistory.EndCompoundDo();

		}

		private void MoveBackmost( IGraphicObject oGraphicObject )
		{
			// Layer 0 is the back of the stack.
			MoveTo( oGraphicObject, 0 );
		}

		#endregion
	}
}
