/*
 * Turns change notifications from a button's owned property objects into named property-changing
 * events, and drives momentary-button behaviour from tag values. ProcessPropertyChanging matches
 * the sender by reference against each owned object and raises a fixed name, starting a compound
 * operation on the enclosing view when the button type changes. RefreshScriptButtonState
 * normalizes the pressed and not-pressed values through FormatValueForTag, compares them with the
 * tag's expression, and simulates a press or release. For script buttons, SyncMouseSubscriptions
 * runs the mouse-down and mouse-up logic and a repeating mouse-while timer whose callback is
 * marshalled onto the component's dispatcher.
 */
using System;
using System.Globalization;
using System.Threading;
using System.Windows.Media;
using System.Windows.Threading;
using WPFHelpers;
using ConfigSuite.ProjectSettings;
using Graphics.Objects.Properties;
using Kernel.Tag;
using Kernel.Helpers;

namespace Graphics.Objects ;

	public partial class GButton : AbstractGObjectWithActionRotatable, INumberOfDecimals, IEventHandler, IExpandProperty, IScriptSetText
	{
        #region Overrides of AbstractGObject

        protected override void ProcessPropertyChanging(object obj, System.ComponentModel.PropertyChangingEventArgs e)
        {
	        if (obj == expression || obj == fontFormat)
	        {
		        if (obj == expression)
			        SetChanging("BExpression");
		        else
			        SetChanging("BFormat");
	        }
			else if (obj == textVerticalAlign)
				SetChanging("TextVerticalAlign");
			else if (obj == buttonContentStyle)
				SetChanging(e.PropertyName);
			else if (obj == buttonToggleButton)
				SetChanging("ToggleButton");
			else if (obj == buttonMomentaryButton)
				SetChanging("MomentaryButton");
			else if (obj == cornerRadius)
				SetChanging("CornerRadius");
			else if (obj == borderThickness)
				SetChanging("BorderThickness");
			else if (obj == pressedBorderThickness)
				SetChanging("PressedBorderThickness");
			else if (obj == foregroundBrush || obj == foregroundBrush.Expression)
				SetChanging("BForeground");
			else if (obj == background || obj == background.Expression)
				SetChanging("BBackground");
			else if (obj == borderBrush || obj == borderBrush.Expression)
				SetChanging("BBorderBrush");
			else if (obj == mouseOverBrush || obj == mouseOverBrush.Expression)
				SetChanging("BMouseOverBrush");
			else if (obj == pressedBrush || obj == pressedBrush.Expression)
				SetChanging("BPressedBrush");
			else if (obj == textWrapping)
				SetChanging("TextWrapping");
			else if (obj == esignConfig)
				SetChanging("BEsign");
			else if (obj == numberOfDecimals)
				SetChanging(nameof(INumberOfDecimals));
			else if (obj == setTags)
				SetChanging("BSetTags");
			else if (obj == buttonType)
			{
				// Begins a compound operation on the enclosing GView before the change is
				// announced.
				CompoundDo(true);
				SetChanging("ButtonType");
			}
			else
				base.ProcessPropertyChanging(obj, e);
		}
		
		/// <summary>
		/// Looks up the nearest GView visual ancestor of Component and does nothing when there is
		/// none; begin selects BeginCompoundDo, otherwise EndCompoundDo.
		/// </summary>
		private void CompoundDo(bool begin)
		{
	        GView visuParent = default;
	        
			visuParent = WPFHelper.GetVisualParent<GView>(Component);
	        if (visuParent is null)
		        return;
			if (begin)
				visuParent.BeginCompoundDo() ;
			else
				visuParent.EndCompoundDo() ;
        }

		#endregion
		
		/// <summary>
		/// Acts only when subscribed and in momentary mode; the pressed match is checked first and
		/// returns, and the release path also requires pressedOnly to be false.
		/// </summary>
		private void RefreshScriptButtonState(bool pressedOnly)
		{
			string pressedValue = default, notPressedValue = default;
			
			if (!IsSubscribed)
				return;
			
			if (!buttonMomentaryButton.MomentaryButton.Value)
				return;
			
			pressedValue = FormatValueForTag(buttonMomentaryButton.Pressed.Expression);
			
			if (buttonMomentaryButton.Tag.Expression == pressedValue)
			{
				// For Script buttons, false runs the mouse-down logic and starts the mouse-while
				// timer.
				if (ButtonAction.ButtonType.SelectedValue.Equals("Script"))
					SyncMouseSubscriptions(false);
				
				OnMousePressed(buttonElement, null);
				return;
			}
			
			notPressedValue = FormatValueForTag(buttonMomentaryButton.NotPressed.Expression);
			
			if (buttonMomentaryButton.Tag.Expression == notPressedValue && !pressedOnly)
			{
				if (ButtonAction.ButtonType.SelectedValue.Equals("Script"))
					SyncMouseSubscriptions(true);
				
				RefreshVisualState(buttonElement, null);
			}
		}
		
		/// <summary>
		/// With a decimal tag, the current separator "." and Decimals = 2, "1.5" becomes "1.50" and
		/// "3" becomes "3.00"; longer fractions are not trimmed.
		/// </summary>
		private string FormatValueForTag(string ss)
		{
			int decimals, countAfterDecimal = 0;
			char decimalCharacter;
			if (buttonMomentaryButton.Tag.IsDecimal)
			{
				var decimalSeparator = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
				
				// Any separator other than "." is split on ','.
				decimalCharacter = decimalSeparator == "."
					? '.'
					: ',';
				
				if (ss.Contains(decimalSeparator))
				{
					countAfterDecimal =	ss.Split(decimalCharacter)[^1].Length;
					
					for (; countAfterDecimal < ProjectSettingsHandler.Decimals; countAfterDecimal++)
						ss += "0" ;
				}
				else
				{
					ss += decimalSeparator;
					
					for (decimals = 0; decimals < ProjectSettingsHandler.Decimals; decimals++)
						ss += "0" ;
				}
				
				return ss;
			}
			
			if (buttonMomentaryButton.Tag.IsBoolean)
			{
				// "false" in any case, "0" and blank or whitespace become "False"; anything else
				// becomes "True".
				if (ss.ToUpper() == "FALSE" || ss == "0"
				    || ss.Trim() == "")
					ss = "False";
				else
					ss = "True";

				// Uses the button expression's own spelling when it equals the result ignoring
				// case.
				if (expression.Expression.ToUpper() == ss.ToUpper())
					ss = expression.Expression;
			}
			
			return ss;
		}
		
		/// <summary>
		/// true disposes the timer, subscribes the mouse-up logic if needed and executes it; false
		/// restarts the timer when mouse-while logic exists, then runs mouse-down unless
		/// downHandled is set.
		/// </summary>
		private void SyncMouseSubscriptions(bool mouseUp)
		{
			if (mouseUp)
			{
				if (refreshTimer != null)
				{
					refreshTimer.Dispose();
					refreshTimer = null;
				}
				
				if (MouseUp?.LogicalUnit == null)
					return;
				
				if (!MouseUp.LogicalUnit.IsSubscribed)
					MouseUp.LogicalUnit.Subscribe(_engine, this, GetLogicID(MouseUp.LogicalUnit), true);
				
				MouseUp.LogicalUnit.Execute(new object[] { MouseUp.LogicalUnit });
				return;
			}
			
			if (MouseWhile?.LogicalUnit != null)
			{
				if (refreshTimer != null)
					refreshTimer.Dispose();

				// The timer does not fire until Change; it then fires after 300 ms and every 300
				// ms after that.
				refreshTimer = new Timer(OnTimerElapsed);
				refreshTimer.Change(300, 300);
			}
			
			if (MouseDown?.LogicalUnit == null || downHandled)
				return;
			
			if (!MouseDown.LogicalUnit.IsSubscribed)
				MouseDown.LogicalUnit.Subscribe(_engine, this, GetLogicID(MouseDown.LogicalUnit), true);
			
			MouseDown.LogicalUnit.Execute(new object[] { MouseDown.LogicalUnit });
		}

		/// <summary>
		/// Runs on a timer thread, so the work is invoked synchronously on the component's
		/// dispatcher; it is skipped once disposed or when no component or dispatcher exists.
		/// </summary>
		private void OnTimerElapsed(object parameter)
		{
			if (disposed)
				return;
			
			if (Component is null)
				return;
			
			if (Component.Dispatcher is not {})
				return;
			
			Component.Dispatcher.Invoke(new Action(EnsureMouseWhileSubscribed));
		}

		/// <summary>
		/// Falls back to a new empty dictionary when there is no parent document.
		/// </summary>
		private DictionaryOfScreenTags GetScreenTags()
		{
			if (ParentDocument is {})
				return ParentDocument.ScreenTags;

			return new DictionaryOfScreenTags();
		}
    }
