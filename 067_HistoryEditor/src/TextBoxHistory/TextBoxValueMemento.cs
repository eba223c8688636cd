/*
 * Puts saved text back into the PhiTextBox at a fixed index of a control list and returns a
 * memento holding the text it replaced, so restores can alternate.
 */
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using HistoryEditor.Mementos;
using Memento;

namespace TextBoxHistory;

internal class TextBoxValueMemento : HistoryMemento
{
    private readonly int controlIndex;
    
    private readonly object value;

    public TextBoxValueMemento(int index, string text)
    {
        controlIndex = index;
        value = text;
    }

    public override IMemento<ArrayList> Restore(ArrayList controls)
    {
        WPFHelpers.Controls.PhiTextBox textBox = (WPFHelpers.Controls.PhiTextBox)controls[controlIndex];
        // Valor is read before being overwritten so the returned memento can bring this text back.
        TextBoxValueMemento memento = new(controlIndex, textBox.Valor);
        textBox.Valor = (string)value;
        return memento;
    }
}
