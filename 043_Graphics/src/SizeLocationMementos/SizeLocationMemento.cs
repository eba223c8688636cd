/*
 * Undo/redo step for the size and location of the object at _Index, or of a named child inside a
 * group there. Restore saves the current values in a new memento and writes the stored clones
 * back. When a rotatable object's marker is positioned at its centre, Restore recentres it, and it
 * can reselect the object in its GView. The object and every ancestor group have
 * CanChangeSizeLocation turned off for the write and turned back on afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Graphics;
using Graphics.Mementos;
using Graphics.Objects;
using Graphics.Objects.Properties;
using Memento;
using System.Windows;

namespace SizeLocationMementos
{
	class SizeLocationMemento : GraphicsMemento
	{
		private int _Index = 0;
		private GSize _Size = new GSize();
		private GLocation _Location = new GLocation();
		private string _childName = null;

		public SizeLocationMemento(int index, GSize size, GLocation location)
		{
			_Index = index;
			// Cloning keeps later edits to the live size and location from changing this snapshot.
			_Location = location.Clone() as GLocation;
			_Size = size.Clone() as GSize;
		}

		public SizeLocationMemento(int index, string childName, GSize size, GLocation location) : this(index,size, location)
		{
			_childName = childName;
		}

		public override Memento.IMemento<List<object>> Restore(List<object> target)
		{

			IGraphicObject g = (IGraphicObject)target[_Index];

			if (g is GGrouping && !string.IsNullOrEmpty(_childName)) g = ((GGrouping)(g)).FindChildByName(_childName);

			g.Location.InUndoRedo = true;
			g.Size.InUndoRedo = true;

			// Every InUndoRedo flag set here, on the live properties and on the stored tags, is
			// cleared again at the end of Restore.
			_Size.DisplayHeightTag.InUndoRedo = true;
			_Size.DisplayWidthTag.InUndoRedo = true;
			_Location.DisplayLeftTag.InUndoRedo = true;
			_Location.DisplayTopTag.InUndoRedo = true;

			if (g is GGrouping)
				((GGrouping)g).CanChangeSizeLocation = false;
			GGrouping theParent = g.ParentGroup;
			// The loop walks ParentGroup up to the top, so a deeply nested object disables every
			// group that encloses it.
			while (theParent != null)
			{
				theParent.CanChangeSizeLocation = false;

				theParent = theParent.ParentGroup;
			}


			IMemento<List<object>> m = null;
				
			if (string.IsNullOrEmpty(_childName))
				m = new SizeLocationMemento(_Index, g.Size, g.Location);
			else
				m = new SizeLocationMemento(_Index, _childName, g.Size, g.Location);

			g.Location.SetValue(_Location, "");
			g.Size.SetValue(_Size, "");
			// The marker sits at half the stored size less 4. For example, a 100 by 60 size puts
			// it at left 46, top 26.
			if (g is AbstractGObjectWithActionRotatable && ((AbstractGObjectWithActionRotatable)g).CenterMarker.PositionCenter)
			{
				((AbstractGObjectWithActionRotatable)g).CenterMarker.InUndoRedo = true;
				((AbstractGObjectWithActionRotatable)g).CenterMarker._Left = _Size._Width / 2 - 4;
				((AbstractGObjectWithActionRotatable)g).CenterMarker._Top = _Size._Height / 2 - 4;
				((AbstractGObjectWithActionRotatable)g).CenterMarker.InUndoRedo = false;
			}

			if (g is GGrouping)
				((GGrouping)g).CanChangeSizeLocation = true;
			theParent = g.ParentGroup;
			while (theParent != null)
			{
				theParent.CanChangeSizeLocation = true;

				theParent = theParent.ParentGroup;
			}

			GView gview = WPFHelpers.WPFHelper.GetVisualParent<GView>(g.Component);
			// The selection changes only for the first memento of a compound step, and only when
			// the object is not already selected.
			if (gview != null && IsFirstObjectInCompound)
			{
				if (!gview.SelectedObjects.Contains(g))
				{
					gview.ClearSelection();
					gview.AddObjectToSelection(g, m_bMoreObjectsToSelect);
				}
			}
			
			g.Location.InUndoRedo = false;
			g.Size.InUndoRedo = false;

			_Size.DisplayHeightTag.InUndoRedo = false;
			_Size.DisplayWidthTag.InUndoRedo = false;
			_Location.DisplayLeftTag.InUndoRedo = false;
			_Location.DisplayTopTag.InUndoRedo = false;

			return m;
		}
	}
}
