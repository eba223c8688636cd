/*
 * Undo/redo step for the hot key of an action object in a shared object list. Restore finds the
 * target by index, or a named child when that object is a GGrouping. It reads the key and its Alt,
 * Ctrl and Shift flags into a new memento, then writes the stored values back through the Display
 * properties.
 */
using Graphics;
using Graphics.Mementos;
using Graphics.Objects;
using Graphics.Objects.Properties;
using Memento;
using System.Collections.Generic;

namespace HotKeyMementos
{
    internal class HotKeyMemento : GraphicsMemento
	{
		private bool hasShiftMod;

		private object name;

		private bool hasCtrlMod;

		private object key;

		private bool hasAltMod;

		private int objIndex;

		public HotKeyMemento(int objIndex, string key, bool hasAltMod, bool hasCtrlMod, bool hasShiftMod)
		{
			this.key = key;
			this.hasAltMod = hasAltMod;
			this.hasCtrlMod = hasCtrlMod;
			this.hasShiftMod = hasShiftMod;
			this.objIndex = objIndex;
		}

		public HotKeyMemento(int objIndex, string name, string key, bool hasAltMod, bool hasCtrlMod, bool hasShiftMod)
		{
			this.hasCtrlMod = hasCtrlMod;
			this.hasShiftMod = hasShiftMod;
			this.name = name;
			this.hasAltMod = hasAltMod;
			this.key = key;
			this.objIndex = objIndex;
		}

		public override IMemento<List<object>> Restore(List<object> state)
		{
			IGraphicObject graphicObject = (IGraphicObject)state[objIndex];
			if (graphicObject is GGrouping && !string.IsNullOrEmpty((string)name))
			{
				graphicObject = ((GGrouping)graphicObject).FindChildByName((string)name);
			}
			// These defaults are always overwritten from hotKey before they are used.
			string key = "";
			bool hasAltMod = false;
			bool hasCtrlMod = false;
			bool hasShiftMod = false;
			// Unlike the brush mementos, the target only has to derive from
			// AbstractGObjectWithAction, not GButton.
			GHotKeys hotKey = ((AbstractGObjectWithAction)graphicObject).HotKey;
			key = hotKey.HKKey;
			hasAltMod = hotKey.HasAltMod;
			hasCtrlMod = hotKey.HasCtrlMod;
			hasShiftMod = hotKey.HasShiftMod;
			IMemento<List<object>> result;
			if (string.IsNullOrEmpty((string)name))
			{
				result = new HotKeyMemento(objIndex, key, hasAltMod, hasCtrlMod, hasShiftMod);
			}
			else
			{
				result = new HotKeyMemento(objIndex, (string)name, key, hasAltMod, hasCtrlMod, hasShiftMod);
			}
			// Values are read from HKKey and the Has*Mod properties but written to the Display*
			// properties, all while InUndoRedo is raised.
			hotKey.InUndoRedo = true;
			hotKey.DisplayHKKey = (string)this.key;
			hotKey.DisplayHasAltMod = this.hasAltMod;
			hotKey.DisplayHasCtrlMod = this.hasCtrlMod;
			hotKey.DisplayHasShiftMod = this.hasShiftMod;
			hotKey.InUndoRedo = false;
			return result;
		}
	}
}
