/*
 * Manages a button's runtime behaviour. SetObjectInitValues restores the text, foreground brush,
 * toggle state and border thicknesses from their initial values. Subscribe attaches engine links
 * for the text, font, toggle tag and tags to set, plus key and checked handlers, when activate is
 * true, and detaches them when it is false. ProcessEvent re-runs only the base subscription and
 * then refreshes the text.
 */
using ConfigSuite.AttributeHelper;
using Graphics.Objects.Properties;
using Kernel;
using Kernel.Helpers;
using Kernel.Logic;
using Kernel.Tag;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Effects;

namespace Graphics.Objects {
  public partial class GButton : AbstractGObjectWithActionRotatable, INumberOfDecimals, IEventHandler, IExpandProperty, IScriptSetText {
    public override void SetObjectInitValues() {
      base.SetObjectInitValues();

      // The text is reset only when no tag expression drives it, so tag-bound text keeps its live
      // value.
      if (expression != null && (expression.LogicalExpr == null || !expression.LogicalExpr.HasTagExpression))
        expression.Expression = expression.InitialValue;

      foregroundBrush.SelectedBrush = foregroundBrush.InitialValue;

      ToggleButton control = buttonElement as ToggleButton;

      if (control != null)
        if (ButtonToggleButton.Tag != null)
          if (ButtonToggleButton.Tag.LogicalExpr == null || !ButtonToggleButton.Tag.LogicalExpr.HasTagExpression) {
            bool val;

            // An initial value that does not parse as a bool, such as "abc", leaves the toggle
            // unchecked. A value of "True" checks it.
            if (!bool.TryParse(ButtonToggleButton.Tag.InitialValue, out val))
              val = false;

            control.IsChecked = val;
          }

      if (BorderThickness != null) {
        // The int casts truncate fractional thicknesses, so 1.7 becomes 1.
        ChangeBorderThickness((int) BorderThickness.Left.Value, (int) BorderThickness.Top.Value, (int) BorderThickness.Right.Value, (int) BorderThickness.Bottom.Value);
      }

      if (PressedBorderThickness != null) {
        ChangeBorderThicknessPressed((int) PressedBorderThickness.Left.Value, (int) PressedBorderThickness.Top.Value, (int) PressedBorderThickness.Right.Value, (int) PressedBorderThickness.Bottom.Value);
      }
    }

    public override void Subscribe(Kernel.Engine.IEngine eng, bool activate) {
      // The flag is raised only for the duration of the base subscription.
      ButtonMomentaryButton.UpdatingTag = true;
      base.Subscribe(eng, activate);
      ButtonMomentaryButton.UpdatingTag = false;

      if (activate) {
        buttonElement.PreviewKeyDown += HandleKeyDown;
        buttonElement.PreviewKeyUp += HandleKeyUp;
      } else {
        buttonElement.PreviewKeyDown -= HandleKeyDown;
        buttonElement.PreviewKeyUp -= HandleKeyUp;
      }

      // Checked handlers are wired only in toggle mode, which expects buttonElement to be a
      // ToggleButton. On activation the appearance is synced to the current checked state.
      if (ButtonToggleButton.ToggleButton.Value) {
        if (activate) {
          ((ToggleButton) buttonElement).Checked += OnCheckedChanged;
          ((ToggleButton) buttonElement).Unchecked += OnCheckedChanged;
          RefreshAppearance(((ToggleButton) buttonElement).IsChecked.Value);
        } else {
          ((ToggleButton) buttonElement).Checked -= OnCheckedChanged;
          ((ToggleButton) buttonElement).Unchecked -= OnCheckedChanged;
        }
      }

      if (ButtonAction != null) {
        if (ButtonAction.ScreenTagsPicker != null) {
          // This passes IsSubscribed as it stands after base.Subscribe, not the activate argument.
          ButtonAction.ScreenTagsPicker.SetNotificationChanges(IsSubscribed);
        }
      }

      if (SetTags != null) {
        foreach (TagToSet tg in SetTags.TagsAndValues) {
          // Entries with an empty tag name or no logic are skipped.
          if (!string.IsNullOrEmpty(tg.Tag))
            if (tg.Logic != null) {
              tg.Logic.LogicalUnit.Subscribe(eng, this, 0, activate);
            }
        }
      }

      GFont textFont = fontFormat;

      if (textFont != null) {
        textFont.Subscribe(eng, activate);
      }

      GExpr textExpr = expression;

      if (textExpr != null) {
        textExpr.SubscribeQualities(eng, activate);
      }

      textExpr = expression;

      if (textExpr != null) {
        textExpr.SubscribeDynamicSize(eng, this, activate);
      }

      GButtonAction action = buttonAction;

      if (action != null) {
        GPropEditTag toggleTag = action.ToogleTag;

        if (toggleTag != null) {
          toggleTag.SubscribeQualities(eng, activate);
        }
      }
    }

    private void OnCheckedChanged(object sender, RoutedEventArgs e) {
      // A null IsChecked is written as "0", the same as unchecked.
      buttonToggleButton.Tag.Expression = ((ToggleButton) buttonElement).IsChecked.GetValueOrDefault() ? "1" : "0";
      RefreshAppearance(((ToggleButton) buttonElement).IsChecked.Value);
    }

    public void ProcessEvent(IEvent ev) {
      if (!string.IsNullOrEmpty(expression.Expr)) {
        //refresh real control props
        base.Subscribe(_engine, false);
        base.Subscribe(_engine, true);

        //update
        UpdateText();
      }
    }
  }
}
