/*
 * Holds the parts of the slider that track changes to its sub-values and render it as inline HTML
 * style. SetNotificationChange subscribes ProcessPropertyChanged, ProcessPropertyChanging and
 * AcceptExpression to the brushes, range, value, step, thickness and alignment objects.
 * ProcessPropertyChanging then maps whichever of them raised the event to an "S"-prefixed property
 * name. GetStyle builds an absolutely positioned CSS style string from the location, size, z-order
 * and background.
 */
using ConfigSuite;
using Graphics.Objects.Properties;
using Kernel.Tag;
using System;
using System.Linq.Expressions;

namespace Graphics.Objects
{
	public partial class GSlider : AbstractGObjectWithActionRotatable, IEventHandler
	{
		/// <summary>
		/// Maps the sender to the slider property it belongs to and reports that name through
		/// SetChanging; senders the slider doesn't own go to the base class. The loop body runs at
		/// most once: every branch returns except a vertical alignment match, which breaks out to
		/// the call after the loop.
		/// </summary>
		protected override void ProcessPropertyChanging(object obj, System.ComponentModel.PropertyChangingEventArgs e)
		{
			while (true)
			{
				if (obj == foregroundBrush)
				{
					SetChanging("SForeground");
					return;
				}
				// The brush and its expression are checked separately because
				// SetNotificationChange subscribes both, so either one may raise the event.
				if (obj == foregroundBrush.Expression)
				{
					SetChanging("SForeground");
					return;
				}
				if (obj == backgroundBrush)
				{
					SetChanging("SBackground");
					return;
				}
				if (obj == backgroundBrush.Expression)
				{
					SetChanging("SBackground");
					return;
				}
				if (obj == minimum)
				{
					SetChanging("SMinimum");
					return;
				}
				if (obj == maximum)
				{
					SetChanging("SMaximum");
					return;
				}
				if (obj == valueExpression)
				{
					SetChanging("SValue");
					return;
				}
				if (obj == stepFrequency)
				{
					SetChanging("SStepFrequency");
					return;
				}
				if (obj == thickness)
				{
					SetChanging("SThickness");
					return;
				}
				if (obj != verticalAlignment)
				{
					base.ProcessPropertyChanging(obj, e);
					return;
				}
				break;
			}
			SetChanging("SVerticalAlignment");
		}

		private DictionaryOfScreenTags GetScreenTags()
		{
			// A slider with no parent document gets a new empty dictionary instead of null.
			if (ParentDocument != null)
			{
				return ParentDocument.ScreenTags;
			}
			return new DictionaryOfScreenTags();
		}

		public override bool SetNotificationChange()
		{
			// The base class is set up first, then the slider's own sub-objects are wired.
			base.SetNotificationChange();
			if (!Kernel.Logic.LogicalCompiler.ValidatingApplication)
			{
				stepFrequency.RegisterOnPropertyChanged(ProcessPropertyChanged);
				minimum.RegisterOnPropertyChanged(ProcessPropertyChanged);
				maximum.RegisterOnPropertyChanged(ProcessPropertyChanged);
				valueExpression.RegisterOnPropertyChanged(ProcessPropertyChanged);
				thickness.RegisterOnPropertyChanged(ProcessPropertyChanged);
				foregroundBrush.RegisterOnPropertyChanged(ProcessPropertyChanged);
				foregroundBrush.Expression.RegisterOnPropertyChanged(ProcessPropertyChanged);
				backgroundBrush.RegisterOnPropertyChanged(ProcessPropertyChanged);
				backgroundBrush.Expression.RegisterOnPropertyChanged(ProcessPropertyChanged);
				// Vertical alignment gets a changed handler only when it exists.
				if (verticalAlignment != null)
				{
					verticalAlignment.RegisterOnPropertyChanged(ProcessPropertyChanged);
				}
			}
			// Each brush receives the subscription flag for its own inner objects.
			foregroundBrush.SetNotificationChanges(IsSubscribed);
			backgroundBrush.SetNotificationChanges(IsSubscribed);
			// When the slider is already subscribed, or the program is running, the expression
			// handlers are detached and no changing handlers are added. Only the design-time path
			// continues past this block.
			if (IsSubscribed || ConfigSuite.RuntimeConfiguration.Program.IsRuntime)
			{
				stepFrequency.UnregisterOnAcceptExpressionValueEvent(AcceptExpression);
				minimum.UnregisterOnAcceptExpressionValueEvent(AcceptExpression);
				maximum.UnregisterOnAcceptExpressionValueEvent(AcceptExpression);
				valueExpression.UnregisterOnAcceptExpressionValueEvent(AcceptExpression);
				foregroundBrush.Expression.UnregisterOnAcceptExpressionValueEvent(AcceptExpression);
				backgroundBrush.Expression.UnregisterOnAcceptExpressionValueEvent(AcceptExpression);
				return true;
			}
			if (!Kernel.Logic.LogicalCompiler.ValidatingApplication)
			{
				stepFrequency.RegisterOnPropertyChanging(ProcessPropertyChanging);
				minimum.RegisterOnPropertyChanging(ProcessPropertyChanging);
				maximum.RegisterOnPropertyChanging(ProcessPropertyChanging);
				valueExpression.RegisterOnPropertyChanging(ProcessPropertyChanging);
				thickness.RegisterOnPropertyChanging(ProcessPropertyChanging);
				foregroundBrush.RegisterOnPropertyChanging(ProcessPropertyChanging);
				foregroundBrush.Expression.RegisterOnPropertyChanging(ProcessPropertyChanging);
				backgroundBrush.RegisterOnPropertyChanging(ProcessPropertyChanging);
				backgroundBrush.Expression.RegisterOnPropertyChanging(ProcessPropertyChanging);
				verticalAlignment.RegisterOnPropertyChanging(ProcessPropertyChanging);
			}
			// Only these six expression-bearing values get the acceptance handler; thickness and
			// vertical alignment don't.
			stepFrequency.RegisterOnAcceptExpressionValueEvent(AcceptExpression);
			minimum.RegisterOnAcceptExpressionValueEvent(AcceptExpression);
			maximum.RegisterOnAcceptExpressionValueEvent(AcceptExpression);
			valueExpression.RegisterOnAcceptExpressionValueEvent(AcceptExpression);
			foregroundBrush.Expression.RegisterOnAcceptExpressionValueEvent(AcceptExpression);
			backgroundBrush.Expression.RegisterOnAcceptExpressionValueEvent(AcceptExpression);
			return true;
		}

		public override string GetStyle
		{
			get
			{
				// Math.Round on a decimal rounds halves to even, so a width of 10.5 gives 10 and
				// 11.5 gives 12. Left and top are truncated by the int cast instead, so 12.7 gives
				// 12.
				double pixelWidth = (int)Math.Round((decimal)Size.Width.Value.Value, 0);
				double pixelHeight = (int)Math.Round((decimal)Size.Height.Value.Value, 0);
				string arg = "style=\"position:absolute; left:{0}px; top:{1}px; width:{2}px; height:{3}px; z-index:{4}; outline:none; {5};\"";
				// The comma replacement keeps a dot separator in the CSS under cultures that use a
				// comma. The background fragment is sized to the rounded pixels, and its web path
				// is null when there is no parent document.
				return string.Format(arg, ((int)Location.Left.Value.Value).ToString(), ((int)Location.Top.Value.Value).ToString(), pixelWidth.ToString().Replace(',', '.'), pixelHeight.ToString().Replace(',', '.'), ZIndex, Background.GetHTML("background", pixelWidth, pixelHeight, ParentDocument?.WebRelativePath));
			}
		}
	}
}
