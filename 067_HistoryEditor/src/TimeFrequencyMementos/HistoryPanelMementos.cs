/*
 * Five undo steps that each put back one setting of a HistoryItem: the time frequency text, the
 * tag-change dead band, and three flags. Each records a control index and a row. Row -1 means the
 * list entry at that index is the HistoryItem itself. A row of 0 or more reads that row from the
 * IList<HistoryItem> behind the DataGrid at the index. Restore first copies the current value into
 * a new memento of the same type, then writes the stored value, and returns the new memento so the
 * change can be reversed again.
 */
using Memento;
using System.Collections.Generic;
using System.Collections;
using System.Windows;
using HistoryEditor;
using HistoryEditor.Mementos;
using System.Windows.Controls;
using Editors.Controls;

namespace TimeFrequencyMementos
{
 internal class TimeFrequencyMemento:HistoryMemento
 {
   /// <summary>
   /// Both constructors overwrite this "0" start value.
   /// </summary>
   private object timeFrequency = "0";
   private int _ctrlIndex;
   private int _row;

   public TimeFrequencyMemento(int c, string d)
   {
    _ctrlIndex = c;
    timeFrequency = d;
    // The two-argument form targets a HistoryItem held directly in the control list, marked by row
    // -1.
    _row = -1;
   }
   public TimeFrequencyMemento(int c, int d, string e)
   {
    _ctrlIndex = c;
    _row = d;
    timeFrequency = e;
   }

   public override IMemento < ArrayList > Restore(ArrayList c)
   {
    // With _row 2 this reads item 2 of the grid's ItemsSource. With _row -1 it casts the list
    // entry itself, so a mismatched entry gives null and the property read below throws
    // NullReferenceException.
    var historyItem =
     _row >= 0 ?
      ((c[_ctrlIndex] as DataGrid).ItemsSource as IList < HistoryItem > )[_row]
      : c[_ctrlIndex] as HistoryItem;
    // The current value is captured before the overwrite. If these two steps were swapped, the
    // returned memento would hold the new value and restoring it would change nothing.
    var theMementoMemento =
     new TimeFrequencyMemento(_ctrlIndex, _row, historyItem.TimeFrequency);
    historyItem.TimeFrequency = (string)timeFrequency;
    return theMementoMemento;
   }
  }
}
namespace TagChangeDeadBandMementos
{
 internal class TagChangeDeadBandMemento:HistoryMemento
 {
   private double timeDeadBand;
   private int _ctrlIndex;
   private int _row;

   public TagChangeDeadBandMemento(int c, double d)
   {
    _ctrlIndex = c;
    timeDeadBand = d;
    _row = -1;
   }
   public TagChangeDeadBandMemento(int c, int d, double e)
   {
    _ctrlIndex = c;
    _row = d;
    timeDeadBand = e;
   }

   public override IMemento < ArrayList > Restore(ArrayList c)
   {
    var historyItem =
     _row >= 0 ?
      ((c[_ctrlIndex] as DataGrid).ItemsSource as IList < HistoryItem > )[_row]
      : c[_ctrlIndex] as HistoryItem;
    // Passing _row on, even when it is -1, keeps the returned memento on the same lookup path.
    var theMementoMemento =
     new TagChangeDeadBandMemento(_ctrlIndex, _row, historyItem.TagChangeDeadBand);
    historyItem.TagChangeDeadBand = timeDeadBand;
    return theMementoMemento;
   }
  }
}
namespace IsOnTagChangedMementos
{
 internal class IsOnTagChangedMemento:HistoryMemento
 {
   private bool isonTagChanged;
   private int _ctrlIndex;
   private int _row;

   public IsOnTagChangedMemento(int c, bool d)
   {
    _ctrlIndex = c;
    isonTagChanged = d;
    _row = -1;
   }
   public IsOnTagChangedMemento(int c, int d, bool e)
   {
    _ctrlIndex = c;
    _row = d;
    isonTagChanged = e;
   }

   public override IMemento < ArrayList > Restore(ArrayList c)
   {
    var historyItem =
     _row >= 0 ?
      ((c[_ctrlIndex] as DataGrid).ItemsSource as IList < HistoryItem > )[_row]
      : c[_ctrlIndex] as HistoryItem;
    var theMementoMemento =
     new IsOnTagChangedMemento(_ctrlIndex, _row, historyItem.IsOnTagChanged);
    historyItem.IsOnTagChanged = isonTagChanged;
    return theMementoMemento;
   }
  }
}
namespace IsTimeFrequencyMementos
{
 internal class IsTimeFrequencyMemento:HistoryMemento
 {
   private bool isTimeFrequency;
   private int _ctrlIndex;
   private int _row;

   public IsTimeFrequencyMemento(int c, bool d)
   {
    _ctrlIndex = c;
    isTimeFrequency = d;
    _row = -1;
   }
   public IsTimeFrequencyMemento(int c, int d, bool e)
   {
    _ctrlIndex = c;
    _row = d;
    isTimeFrequency = e;
   }

   public override IMemento < ArrayList > Restore(ArrayList c)
   {
    var historyItem =
     _row >= 0 ?
      ((c[_ctrlIndex] as DataGrid).ItemsSource as IList < HistoryItem > )[_row]
      : c[_ctrlIndex] as HistoryItem;
    var theMementoMemento =
     new IsTimeFrequencyMemento(_ctrlIndex, _row, historyItem.IsTimeFrequency);
    historyItem.IsTimeFrequency = isTimeFrequency;
    return theMementoMemento;
   }
  }
}
namespace IsTriggerMementos
{
 internal class IsTriggerMemento:HistoryMemento
 {
   private bool isTrigger;
   private int _ctrlIndex;
   private int _row;

   public IsTriggerMemento(int c, bool d)
   {
    _ctrlIndex = c;
    isTrigger = d;
    _row = -1;
   }
   public IsTriggerMemento(int c, int d, bool e)
   {
    _ctrlIndex = c;
    _row = d;
    isTrigger = e;
   }

   public override IMemento < ArrayList > Restore(ArrayList c)
   {
    var historyItem =
     _row >= 0 ?
      ((c[_ctrlIndex] as DataGrid).ItemsSource as IList < HistoryItem > )[_row]
      : c[_ctrlIndex] as HistoryItem;
    var theMementoMemento =
     new IsTriggerMemento(_ctrlIndex, _row, historyItem.IsTrigger);
    // Restoring with each returned memento in turn flips the flag back and forth between the two
    // values.
    historyItem.IsTrigger = isTrigger;
    return theMementoMemento;
   }
  }
}
