  /*
   * Wires a list box's parts to its own change and expression handlers when the program is not in
   * runtime mode, then hands off to the base class. Outside runtime, properties, colour styles and
   * their expressions, the plain items and the tab-item collection send changing and changed
   * notices to ProcessPropertyChanging and ProcessPropertyChanged, and send accepted expression
   * values to AcceptExpression. Whether an application is being validated decides which of these
   * hooks each tab header and the selection-changed logic get. The base SetNotificationChange runs
   * in both modes, and its result is returned.
   */
  using System;
  using System.Collections.Generic;
  using Kernel;
  using Kernel.Tag;
  using Graphics.Objects.Properties;
  using System.Windows.Documents;
  using System.Runtime.Serialization;
  using System.Xml.Serialization;
  using System.Windows;
  using ConfigSuite;
  using Kernel.Logic;
  using System.Windows.Forms;
  using System.Drawing;
  using System.Drawing.Imaging;
  using System.ComponentModel.Design;

  namespace Graphics.Objects
  {
      internal partial class GListBox : AbstractGObjectWithActionRotatable, ICloneable, IEventHandler, Properties.INumberOfDecimals
      {
          #region field
          #endregion

          public override bool SetNotificationChange()
          {
              // This block closes only after the three SetNotificationChanges calls, so every
              // registration below happens only outside runtime, whatever its indentation. At
              // runtime, only the base call runs.
              if (!ConfigSuite.RuntimeConfiguration.Program.IsRuntime)
              {
              m_exprSelectedIndex.RegisterOnAcceptExpressionValueEvent(this.AcceptExpression);
              m_exprSelectedText.RegisterOnAcceptExpressionValueEvent(this.AcceptExpression);
                _cornerRadius.RegisterOnPropertyChanging(this.ProcessPropertyChanging);
                _cornerRadius.RegisterOnPropertyChanged(this.ProcessPropertyChanged);
                _numberOfDecimals.RegisterOnPropertyChanging(this.ProcessPropertyChanging);
                _numberOfDecimals.RegisterOnPropertyChanged(this.ProcessPropertyChanged);

                // _esign is checked for null before subscribing, while _items is enumerated
                // without a check.
                if (_esign != null)
                  _esign.RegisterOnPropertyChanged(this.ProcessPropertyChanged);

                foreach (var item in _items)
                    item.RegisterOnPropertyChanged(this.ProcessPropertyChanged);

              _foreground.RegisterOnPropertyChanging(this.ProcessPropertyChanging);
              _foreground.RegisterOnPropertyChanged(this.ProcessPropertyChanged);
              _background.RegisterOnPropertyChanging(this.ProcessPropertyChanging);
              _background.RegisterOnPropertyChanged(this.ProcessPropertyChanged);
              _highlightItem.RegisterOnPropertyChanging(this.ProcessPropertyChanging);
              _highlightItem.RegisterOnPropertyChanged(this.ProcessPropertyChanged);
              // The colour styles and their Expression objects are subscribed separately, so edits
              // to either one reach the same handlers. Only the expressions also forward accepted
              // values.
              _foreground.Expression.RegisterOnPropertyChanging(this.ProcessPropertyChanging);
              _foreground.Expression.RegisterOnPropertyChanged(this.ProcessPropertyChanged);
              _foreground.Expression.RegisterOnAcceptExpressionValueEvent(this.AcceptExpression);
              _background.Expression.RegisterOnPropertyChanging(this.ProcessPropertyChanging);
              _background.Expression.RegisterOnPropertyChanged(this.ProcessPropertyChanged);
              _background.Expression.RegisterOnAcceptExpressionValueEvent(this.AcceptExpression);
              _highlightItem.Expression.RegisterOnPropertyChanging(this.ProcessPropertyChanging);
              _highlightItem.Expression.RegisterOnPropertyChanged(this.ProcessPropertyChanged);
              _highlightItem.Expression.RegisterOnAcceptExpressionValueEvent(this.AcceptExpression);

              _gtItems.RegisterOnPropertyChanging(this.ProcessPropertyChanging);
              _gtItems.RegisterOnPropertyChanged(this.ProcessPropertyChanged);
              // Besides change notices, the tab collection gets one callback for refreshing its
              // items and one for resolving the screen tag.
              _gtItems.RegisterUpdateItems(this._gtItems_UpdateItemsEvent);
              _gtItems.RegisterGetScreenTag(this._gtItems_getScreenTag);

              foreach (var item in _gtItems.Items)
              {
                // When validating, each header also reports changing notices and accepted
                // expression values. Otherwise its accept hook is removed and the item gets the
                // screen-tag callback instead. Changed notices are attached in both cases.
                if (LogicalCompiler.ValidatingApplication)
                {
                  item.Header.RegisterOnPropertyChanging(this.ProcessPropertyChanging);
                  item.Header.RegisterOnAcceptExpressionValueEvent(this.AcceptExpression);
                }
                else
                {
                  item.Header.UnregisterOnAcceptExpressionValueEvent(this.AcceptExpression);
                  item.RegisterGetScreenTag(this._gtItems_getScreenTag);
                }
                item.Header.RegisterOnPropertyChanged(this.ProcessPropertyChanged);
              }
              // The loop above wires only the items present now. Later changes to the collection
              // are reported through _gtItems_CollectionChanged.
              _gtItems.Items.RegisterOnCollectionChanged(_gtItems_CollectionChanged);

              // The selection-changed logic gets the changing hook when validating and the changed
              // hook otherwise, never both. A null value is skipped either way, though InitLogic
              // below still receives it.
              if (LogicalCompiler.ValidatingApplication)
              {
              if (_selectionChanged != null)
                  _selectionChanged.RegisterOnPropertyChanging(this.ProcessPropertyChanging);
              }
              else
                  if (_selectionChanged != null)
                  _selectionChanged.RegisterOnPropertyChanged(this.ProcessPropertyChanged);

              InitLogic(_selectionChanged);

              // Each style receives the object's current IsSubscribed value after its own handlers
              // are in place.
              _foreground.SetNotificationChanges(this.IsSubscribed);
              _background.SetNotificationChanges(this.IsSubscribed);
              _highlightItem.SetNotificationChanges(this.IsSubscribed);

            }
              // Reached in both modes, so callers always get the base result.
              return base.SetNotificationChange();
          }

      }
  }
