/*
 * Holds a MultiTagViewer's font as five values and lets Restore swap them with the live font of
 * the object at an index in the objects list, or of a named child of a GGrouping there, returning
 * a memento of the font it replaced.
 */
using Graphics.Mementos;
using Graphics.Objects;
using Graphics.Objects.Properties;
using SWTB.SymbolFactory.API;
using System.Collections.Generic;
namespace MultiTagViewerFontMementos {
	class FontMemento :GraphicsMemento {		
		int objectIndex;
		object family;
		double size;
		object style;
		int weight;
		object textDecorations;
		/// <summary>
		/// Stays null under the first constructor, so Restore then acts on the list entry itself.
		/// </summary>
		object childName;
		public FontMemento(int index, string fontFamily, double fontSize, string fontStyle, int fontWeight, string fontTextDecorations) {
			objectIndex = index;
			family = fontFamily;
			size = fontSize;
			style = fontStyle;
			weight = fontWeight;
			textDecorations = fontTextDecorations;
		} 
		public FontMemento(int index, string child, string fontFamily, double fontSize, string fontStyle, int fontWeight, string fontTextDecorations) {
			objectIndex = index;
			family = fontFamily;
			size = fontSize;
			style = fontStyle;
			weight = fontWeight;
			textDecorations = fontTextDecorations;
			childName = child;
		}
		public override Memento.IMemento<List<object>> Restore(List<object> objects) {
			IGraphicObject graphicObject = (IGraphicObject)objects[objectIndex];
			if (graphicObject is GGrouping && !string.IsNullOrEmpty((string)childName))
				graphicObject = ((GGrouping)graphicObject).FindChildByName((string)childName);
			// Current values are copied out first because the writes below replace them on the
			// same Font object; read afterwards, the returned memento would hold the saved values.
			GFont fonteAtual = new GFont();
			fonteAtual.Family = ((MultiTagViewer)graphicObject).Font.Family;
			fonteAtual.Size = ((MultiTagViewer)graphicObject).Font.Size;
			fonteAtual.Style = ((MultiTagViewer)graphicObject).Font.Style;
			fonteAtual.Weight = ((MultiTagViewer)graphicObject).Font.Weight;
			fonteAtual.TextDecorations = ((MultiTagViewer)graphicObject).Font.TextDecorations;
			Memento.IMemento<List<object>> memento;
			// All five writes below run with Font.InUndoRedo raised, and it is lowered after the
			// last one. Example: size 12 now and 10 stored leaves size 10 and returns a memento
			// holding 12.
			if (string.IsNullOrEmpty((string)childName))
				memento = new FontMemento(objectIndex, fonteAtual.Family, fonteAtual.Size, fonteAtual.Style, fonteAtual.Weight, fonteAtual.TextDecorations);
			else
				memento = new FontMemento(objectIndex, (string)childName, fonteAtual.Family, fonteAtual.Size, fonteAtual.Style, fonteAtual.Weight, fonteAtual.TextDecorations);
			((MultiTagViewer)graphicObject).Font.InUndoRedo = true;
			((MultiTagViewer)graphicObject).Font.Family = (string)family;
			((MultiTagViewer)graphicObject).Font.Size = size;
			((MultiTagViewer)graphicObject).Font.Style = (string)style;
			((MultiTagViewer)graphicObject).Font.Weight = weight;
			((MultiTagViewer)graphicObject).Font.TextDecorations = (string)textDecorations;
			((MultiTagViewer)graphicObject).Font.InUndoRedo = false;
			return memento;

		}
	}
}
