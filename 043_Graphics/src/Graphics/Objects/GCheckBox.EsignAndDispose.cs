/*
 * Reports whether an eSign configuration is present and what audit message it gives, records the
 * inner WPF checkbox's current checked state, and releases the control's resources. The eSign
 * members read the esignConfig field, which Dispose later sets to null, so after disposal they
 * return their empty results. Dispose works through each property object that holds this control's
 * change handlers: it removes the handlers, disposes the object and clears the field. Only after
 * that does it call the base Dispose and set the disposed flag.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using ConfigSuite.AttributeHelper;
using ConfigSuite.Configuration;

using Graphics.Helpers;
using Graphics.Objects.Properties;

using Kernel.Tag;

namespace Graphics.Objects
{
    /// <summary>
    /// Control CheckBox
    /// </summary>
    public partial class GCheckBox : AbstractGObjectWithActionRotatable, ICloneable, INumberOfDecimals, IEventHandler, IScriptSetText
    {
        #region eSign section
        /// <summary>
        /// Verifica daca obiectul are eSign configurat.
        /// </summary>
        public bool HasEsign()
        {
            // A missing configuration counts as no eSign. This also holds after Dispose, which
            // sets esignConfig to null.
            return esignConfig is null ? false : esignConfig.HasEsign;
        }

        /// <summary>
        /// Mesajul de audit asociat configurarii eSign.
        /// </summary>
        public override string GetAuditMessage()
        {
            // With no configuration this returns an empty string rather than null, so callers
            // always get a string.
            return esignConfig is null ? "" : esignConfig.GetMessage();
        }
        #endregion

        /// <summary>
        /// Retine starea curenta a controlului checkbox.
        /// </summary>
        void CaptureCheckedState()
        {
            // IsChecked is a nullable bool in WPF. In three-state mode, null stands for the
            // indeterminate state, so checkedState can hold true, false or null.
            checkedState = checkBox.IsChecked;
        }

        /// <summary>
        /// Metoda de aruncare pentru dispose.
        /// </summary>
        /// <param name="disposing">Variabila true daca e in lucru.</param>
        protected override void Dispose( bool disposing )
        {
            // This guard makes a second Dispose call do nothing. The flag is set only at the end
            // of the method, after base.Dispose has run.
            if ( disposed )
                return;

            // The managed fields are released only when disposing is true. When it is false, only
            // base.Dispose runs and the flag is set.
            if ( disposing )
            {
                if ( foregroundBrush != null )
                {
                    // Each handler is removed by passing a new delegate that wraps the same method
                    // used when it was registered.
                    foregroundBrush.UnregisterOnPropertyChanged(new System.ComponentModel.PropertyChangedEventHandler(ProcessPropertyChanged));
                    foregroundBrush.UnregisterOnPropertyChanging(new System.ComponentModel.PropertyChangingEventHandler(ProcessPropertyChanging));

                    // The brush's Expression has its own handler registrations, so they are
                    // removed separately. The expression is disposed and detached before the brush
                    // itself is disposed.
                    if ( foregroundBrush.Expression != null )
                    {
                        foregroundBrush.Expression.UnregisterOnPropertyChanged(new System.ComponentModel.PropertyChangedEventHandler(ProcessPropertyChanged));
                        foregroundBrush.Expression.UnregisterOnPropertyChanging(new System.ComponentModel.PropertyChangingEventHandler(ProcessPropertyChanging));

                        foregroundBrush.Expression.Dispose();

                        // Setting this to null leaves the brush with no link to an expression that
                        // is already disposed.
                        foregroundBrush.Expression = null;
                    }

                    foregroundBrush.Dispose();

                    foregroundBrush = null;
                }
                // The background brush is cleaned up the same way as the foreground brush: its
                // handlers, then its expression, then the brush.
                if ( backgroundBrush != null )
                {
                    backgroundBrush.UnregisterOnPropertyChanged(new System.ComponentModel.PropertyChangedEventHandler(ProcessPropertyChanged));
                    backgroundBrush.UnregisterOnPropertyChanging(new System.ComponentModel.PropertyChangingEventHandler(ProcessPropertyChanging));

                    if ( backgroundBrush.Expression != null )
                    {
                        backgroundBrush.Expression.UnregisterOnPropertyChanged(new System.ComponentModel.PropertyChangedEventHandler(ProcessPropertyChanged));
                        backgroundBrush.Expression.UnregisterOnPropertyChanging(new System.ComponentModel.PropertyChangingEventHandler(ProcessPropertyChanging));

                        backgroundBrush.Expression.Dispose();

                        backgroundBrush.Expression = null;
                    }

                    backgroundBrush.Dispose();

                    backgroundBrush = null;
                }
                // The selection border brush follows the same order as the other two brushes.
                if (selectionBorderBrush != null)
                {
                    selectionBorderBrush.UnregisterOnPropertyChanged(new System.ComponentModel.PropertyChangedEventHandler(ProcessPropertyChanged));
                    selectionBorderBrush.UnregisterOnPropertyChanging(new System.ComponentModel.PropertyChangingEventHandler(ProcessPropertyChanging));

                    if (selectionBorderBrush.Expression != null)
                    {
                        selectionBorderBrush.Expression.UnregisterOnPropertyChanged(new System.ComponentModel.PropertyChangedEventHandler(ProcessPropertyChanged));
                        selectionBorderBrush.Expression.UnregisterOnPropertyChanging(new System.ComponentModel.PropertyChangingEventHandler(ProcessPropertyChanging));

                        selectionBorderBrush.Expression.Dispose();

                        selectionBorderBrush.Expression = null;
                    }

                    selectionBorderBrush.Dispose();

                    selectionBorderBrush = null;
                }
                // The font format has no Expression, so only its own two handlers are removed
                // before it is disposed.
                if ( fontFormat != null )
                {
                    fontFormat.UnregisterOnPropertyChanged(new System.ComponentModel.PropertyChangedEventHandler(ProcessPropertyChanged));
                    fontFormat.UnregisterOnPropertyChanging(new System.ComponentModel.PropertyChangingEventHandler(ProcessPropertyChanging));

                    fontFormat.Dispose();

                    fontFormat = null;
                }
                if ( expressionTag != null )
                {
                    expressionTag.UnregisterOnPropertyChanged(new System.ComponentModel.PropertyChangedEventHandler(ProcessPropertyChanged));
                    expressionTag.UnregisterOnPropertyChanging(new System.ComponentModel.PropertyChangingEventHandler(ProcessPropertyChanging));
                    // The expression tag also holds a GetScreenTags callback, and this call
                    // removes it before disposal.
                    expressionTag.UnregisterScreenTag(new GPropEditTag.ScreenTags(GetScreenTags));

                    expressionTag.Dispose();

                    expressionTag = null;
                }
                if ( isThreeState != null )
                {
                    isThreeState.UnregisterOnPropertyChanged(new System.ComponentModel.PropertyChangedEventHandler(ProcessPropertyChanged));
                    isThreeState.UnregisterOnPropertyChanging(new System.ComponentModel.PropertyChangingEventHandler(ProcessPropertyChanging));

                    isThreeState.Dispose();

                    isThreeState = null;
                }

                // Once this field is null, HasEsign returns false and GetAuditMessage returns an
                // empty string.
                if ( esignConfig != null )
                {
                    esignConfig.UnregisterOnPropertyChanged(new System.ComponentModel.PropertyChangedEventHandler(ProcessPropertyChanged));
                    esignConfig.UnregisterOnPropertyChanging(new System.ComponentModel.PropertyChangingEventHandler(ProcessPropertyChanging));

                    esignConfig.Dispose();

                    esignConfig = null;
                }

                if ( textExpression != null )
                {
                    textExpression.UnregisterOnPropertyChanged( new System.ComponentModel.PropertyChangedEventHandler( ProcessPropertyChanged ) );
                    textExpression.UnregisterOnPropertyChanging( new System.ComponentModel.PropertyChangingEventHandler( ProcessPropertyChanging ) );

                    // The text expression also carries an AcceptExpression callback, which must be
                    // removed along with the change handlers.
                    textExpression.UnregisterOnAcceptExpressionValueEvent( new AcceptExpressionValueHandler( AcceptExpression ) );

                    textExpression.Dispose();

                    textExpression = null;
                }

                if ( numberOfDecimals != null )
                {
                    numberOfDecimals.UnregisterOnPropertyChanged(new System.ComponentModel.PropertyChangedEventHandler(ProcessPropertyChanged));
                    numberOfDecimals.UnregisterOnPropertyChanging(new System.ComponentModel.PropertyChangingEventHandler(ProcessPropertyChanging));

                    numberOfDecimals.Dispose();

                    numberOfDecimals = null;
                }

                // The grid is only dropped here, not disposed.
                if( grid != null )
                {
                    grid = null;
                }

                if ( checkBox != null )
                {
                    // Using -= with a new RoutedEventHandler removes the earlier subscription,
                    // because C# delegates are equal when their target and method match. The
                    // Checked, Unchecked and Indeterminate events all lead to OnCheckStateChanged.
                    checkBox.Checked -= new RoutedEventHandler( OnCheckStateChanged );
                    checkBox.Unchecked -= new RoutedEventHandler( OnCheckStateChanged );
                    checkBox.Indeterminate -= new RoutedEventHandler( OnCheckStateChanged );
                    checkBox.PreviewMouseLeftButtonDown -= new MouseButtonEventHandler( OnPreviewMouseLeftButtonDown );
                    checkBox = null;
                }

                // The caption label is only dropped; it has no handlers to remove here.
                if ( captionLabel != null )
                    captionLabel = null;
            }

            // The base class is disposed whatever the value of disposing, and only after this
            // class has released its own fields.
            base.Dispose( disposing );

            // The flag is set last, so a Dispose call that throws before this point does not mark
            // the object as disposed.
            disposed = true;
        }
    }
}
