/*
 * Undo step that puts a stored BCExpression string back on the BoolControl at a saved index of the
 * control list, and returns a memento of the replaced text for the reverse step.
 */
using Memento;
using System.Collections;
using System.Windows;
using HistoryEditor;
using HistoryEditor.Mementos;
using System.Windows.Controls;
using Editors.Controls;

namespace BoolExpressionMementos
{
 internal class BoolExpressionMemento:HistoryMemento
 {
   private object bcExpression;
   private int _ctrlIndex;

   public BoolExpressionMemento(int c, string d)
   {
    _ctrlIndex = c;
    bcExpression = d;
   }

   public override IMemento < ArrayList > Restore(ArrayList c)
   {
    // If the entry is not a BoolControl this yields null, and the read below throws.
    var theBoolControl = c[_ctrlIndex] as BoolControl;
    var theMementoMemento = new BoolExpressionMemento(_ctrlIndex,
                                                      theBoolControl.
                                                       BCExpression);
    theBoolControl.BCExpression = (string)bcExpression;
    return theMementoMemento;
   }
  }
}
