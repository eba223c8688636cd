/*
 * Saves and restores an alarm object's font: family, size, style, weight and decorations. Restore
 * resolves the alarm by list index and, for a grouping, by child name. It copies the current font
 * values into a new memento for the same target and writes the stored values back between setting
 * InUndoRedo true and false. It then returns the new memento, which can reverse this step.
 */
using Graphics.Mementos;
using Graphics.Objects;
using Graphics.Objects.Properties;
using Memento;
using System.Collections.Generic;

namespace App.Memento.Font
{
    class FontMemento : GraphicsMemento
    {
        private int documentPosition;
        private string oldFamiliy;
        private double oldSize;
        private string oldStyle;
        private int oldWeight;
        private string oldDecorations;
        /// <summary>
        /// Null when the first constructor is used, which makes Restore act on the object at
        /// documentPosition itself.
        /// </summary>
        private string childName;

        public FontMemento(int docPos, string oldFamiliy, double oldSize, string oldStyle, int oldWeight, string oldDecorations)
        {
            this.documentPosition = docPos;

            this.oldFamiliy = oldFamiliy;
            this.oldSize = oldSize;
            this.oldStyle = oldStyle;
            this.oldWeight = oldWeight;
            this.oldDecorations = oldDecorations;
        }

        public FontMemento(int docPos, string gChildName, string oldFamiliy, double oldSize, string oldStyle, int oldWeight, string oldDecorations)
        {
            this.documentPosition = docPos;

            this.childName = gChildName;
            this.oldFamiliy = oldFamiliy;
            this.oldSize = oldSize;
            this.oldStyle = oldStyle;
            this.oldWeight = oldWeight;
            this.oldDecorations = oldDecorations;
        }

        public override IMemento<List<object>> Restore(List<object> toRestore)
        {
            //define posição do alarm
            IGraphicObject gObj = (IGraphicObject)toRestore[this.documentPosition];
            
            //se nas configurações tiver um nome de child, armazena o child em questão
            if (gObj is GGrouping && !string.IsNullOrEmpty(childName))
            {
                //procura o child para ser restaurado
                gObj = (gObj as GGrouping).FindChildByName(childName) as IGraphicObject;
            }

            // Throws InvalidCastException if the resolved object is not a GAlarm; if the child
            // lookup gave no IGraphicObject, alarm is null and the next access to it throws.
            GAlarm alarm = (GAlarm)gObj;

            // The current values are gathered in a separate GFont before any stored value is
            // written; that GFont only carries them into the constructor call below.
            GFont newFont = new GFont();
            newFont.Family = alarm.Font.Family;
            newFont.Size = alarm.Font.Size;
            newFont.Style = alarm.Font.Style;//itálico;
            newFont.Weight = alarm.Font.Weight;
            newFont.TextDecorations = alarm.Font.TextDecorations;

            IMemento<List<object>> obj;

            // With a null or empty childName, the returned memento uses the constructor without a
            // child, so it resolves the same top-level object.
            if (string.IsNullOrEmpty(childName))
                obj = new FontMemento(this.documentPosition, newFont.Family, newFont.Size, newFont.Style, newFont.Weight, newFont.TextDecorations);
            else
                obj = new FontMemento(this.documentPosition, childName, newFont.Family, newFont.Size, newFont.Style, newFont.Weight, newFont.TextDecorations);

            // All five properties are written while InUndoRedo is true, and it is set false only
            // after the last one.
            alarm.Font.InUndoRedo = true;
            alarm.Font.Family = oldFamiliy;
            alarm.Font.Size = oldSize;
            alarm.Font.Style = oldStyle;
            alarm.Font.Weight = oldWeight;
            alarm.Font.TextDecorations = oldDecorations;
            alarm.Font.InUndoRedo = false;

            return obj;
        }
    }
}
