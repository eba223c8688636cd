using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Graphics.Objects;
using Graphics.Objects.ScriptObjects;
using RotatableScripts;

namespace App.LabelEditing;

/// <summary>Label compatible for script engine</summary>
internal class LabelWrapper : ScriptRotatableObject, ILabel, IAbstractGObjectRotatable, IAbstractGObject {
  private readonly GLabel glabel;

  public LabelWrapper(GLabel glabel) : base(glabel) {
    this.glabel = glabel;
  }

  /// <summary> Gets or sets text displayed by label </summary>
  public string Text {
    get {
      string text = "";
      glabel.Component.Dispatcher.Invoke(() => {
        try {
          // Without an expression the text box text is returned, or null when there is none; any exception leaves the empty string.
          text = glabel.Expression != null ? glabel.Expression.Expression
            : glabel.Component is Grid grid && grid.Children.Count > 0 && grid.Children[0] is TextBox textBox ? textBox.Text : null;
        }
        catch (Exception) { }
      });
      return text;
    }
    set {
      glabel.Component.Dispatcher.Invoke(() => {
        try {
          // Language expressions are left untouched and fall through to the text box branch.
          if (glabel.Expression != null && !glabel.Expression.IsLanguage) {
            if (glabel.IsSubscribed) {
              glabel.Expression.Expression = value;
            }
            else {
              // An unsubscribed label keeps the text as its open value rather than its live
              // expression.
              glabel.Expression.OnOpenValue = value;
            }
          }
          else if (glabel.Component is Grid grid && grid.Children.Count > 0 && grid.Children[0] is TextBox textBox) {
            textBox.Text = value;
          }
        }
        catch (Exception) { }
      });
    }
  }

  /// <summary>Gets string representation of the Object frontcolor in hexadecimal format</summary>
  public string FontColor {
    get {
      string result = "";
      glabel.Component.Dispatcher.Invoke(() => {
        try {
          if (glabel.Format.Control is System.Windows.Controls.Control control) {
            string text = new BrushConverter().ConvertToString(control.Foreground);
            // BrushConverter gives "#AARRGGBB" for a solid colour; dropping the first three
            // characters removes the alpha byte, so "#FF102030" becomes "#102030".
            if (text.Length > 3) text = '#' + text[3..];
            result = text;
          }
        }
        catch (Exception) { }
      });

      return result;
    }
    set {
      glabel.Component.Dispatcher.Invoke(() => {
        try {
          // Strings the converter rejects throw and are ignored, leaving the brush unchanged.
          glabel.Foreground.SelectedBrush = new BrushConverter().ConvertFromString(value) as SolidColorBrush;
        }
        catch (Exception) { }
      });
    }
  }
}
