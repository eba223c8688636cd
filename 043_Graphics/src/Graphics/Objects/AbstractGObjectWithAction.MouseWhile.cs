/*
 * Tears down an object that has mouse actions, and repeats an action while the left mouse button
 * is held. Dispose detaches the object from the change notifications of its six mouse logic
 * objects and its hot keys. It also disposes the timers and removes the routed mouse handlers,
 * either from the component or, for grid panels, from each child. PollMouseWhile runs the hold
 * action each time it is called while the button is down and the pointer is over the component,
 * and it reschedules whileTimer each time. MonitorMouseState drops whileTimer and, if the button
 * is still pressed over the component, starts a new 300 ms timer through StartTimer.
 */
using Graphics.Objects.Properties;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace Graphics.Objects
{
   /// <summary>
   /// Объект с действиями
   /// </summary>
   public abstract partial class AbstractGObjectWithAction : AbstractGObject
   {

      #region Поля

      /// <summary>
      /// A parameterless void callback type that derived classes can use.
      /// </summary>
      protected delegate void OnMouseWhile();

      #endregion

      #region События

      /// <summary>
      /// Событие очистки графического объекта
      /// </summary>
      /// <param name="disposing">true - IDisposable реализован</param>
      protected override void Dispose(bool disposing)
      {
         // The disposed flag makes repeated calls do nothing, so handlers are never unregistered
         // twice.
         if (disposed)
            return;

         // When disposing is false, only base.Dispose runs and the flag is set, so managed fields
         // are left as they are.
         if (disposing)
         {
            // PropertyChanged handlers are removed from all six logic objects first. A second pass
            // then removes the PropertyChanging handlers and nulls each field.
            if (mouseDownLogic != null)
            {
               mouseDownLogic.UnregisterOnPropertyChanged(this.ProcessPropertyChanged);
            }

            if (mouseUpLogic != null)
            {
               mouseUpLogic.UnregisterOnPropertyChanged(this.ProcessPropertyChanged); ;
            }

            if (mouseWhileLogic != null)
            {
               mouseWhileLogic.UnregisterOnPropertyChanged(this.ProcessPropertyChanged);
            }

            if (mouseRightDownLogic != null)
            {
               mouseRightDownLogic.UnregisterOnPropertyChanged(this.ProcessPropertyChanged);
            }

            if (mouseRightUpLogic != null)
            {
               mouseRightUpLogic.UnregisterOnPropertyChanged(this.ProcessPropertyChanged);
            }

            if (mouseDoubleClickLogic != null)
            {
               mouseDoubleClickLogic.UnregisterOnPropertyChanged(this.ProcessPropertyChanged);
            }

            if (mouseDownLogic != null)
            {
               mouseDownLogic.UnregisterOnPropertyChanging(this.ProcessPropertyChanging);
               mouseDownLogic = null;
            }

            if (mouseUpLogic != null)
            {
               mouseUpLogic.UnregisterOnPropertyChanging(this.ProcessPropertyChanging); ;
               mouseUpLogic = null;
            }

            if (mouseWhileLogic != null)
            {
               mouseWhileLogic.UnregisterOnPropertyChanging(this.ProcessPropertyChanging);
               mouseWhileLogic = null;
            }

            if (mouseRightDownLogic != null)
            {
               mouseRightDownLogic.UnregisterOnPropertyChanging(this.ProcessPropertyChanging);
               mouseRightDownLogic = null;
            }

            if (mouseRightUpLogic != null)
            {
               mouseRightUpLogic.UnregisterOnPropertyChanging(this.ProcessPropertyChanging);
               mouseRightUpLogic = null;
            }

            if (mouseDoubleClickLogic != null)
            {
               mouseDoubleClickLogic.UnregisterOnPropertyChanging(this.ProcessPropertyChanging);
               mouseDoubleClickLogic = null;
            }

            // Both pending timers are disposed and nulled, so a later null check sees them as
            // stopped.
            if (clickTimer != null)
            {
               clickTimer.Dispose();
               clickTimer = null;
            }

            if (releaseTimer != null)
            {
               releaseTimer.Dispose();
               releaseTimer = null;
            }

            // hotKeys is unsubscribed from both notifications before it is disposed, so disposing
            // it cannot call back into this object.
            if (hotKeys != null)
            {
               hotKeys.UnregisterOnPropertyChanged(this.ProcessPropertyChanged);
               hotKeys.UnregisterOnPropertyChanging(this.ProcessPropertyChanging);
               hotKeys.Dispose();
               hotKeys = null;
            }

            refreshDelegate = default;

            #region Удалим обработчики событий

            // For Grid and UniformGrid, the handlers are taken off each child element rather than
            // the panel itself. Both types derive from Panel, so the pattern match below always
            // succeeds in this branch.
            if (_component is Grid || _component is UniformGrid)
            {
               if (_component is Panel panel)
               {
                  foreach (UIElement view in panel.Children)
                  {
                     if (_downHandler != null)
                        view.RemoveHandler(UIElement.MouseLeftButtonDownEvent, _downHandler);

                     if (_rightUpHandler != null)
                        view.RemoveHandler(UIElement.MouseRightButtonUpEvent, _rightUpHandler);

                     if (_upHandler != null)
                        view.RemoveHandler(UIElement.MouseLeftButtonUpEvent, _upHandler);

                     if (_rightDownHandler != null)
                        view.RemoveHandler(UIElement.MouseRightButtonDownEvent, _rightDownHandler);

                     // The double-click handler is removed from the general MouseDownEvent, not
                     // from a dedicated double-click event.
                     if (_doubleClickHandler != null)
                        view.RemoveHandler(UIElement.MouseDownEvent, _doubleClickHandler);
                  }
               }
            }
            else
            {
               if (_downHandler != null)
                  _component.RemoveHandler(UIElement.MouseLeftButtonDownEvent, _downHandler);

               if (_rightUpHandler != null)
                  _component.RemoveHandler(UIElement.MouseRightButtonUpEvent, _rightUpHandler);

               if (_upHandler != null)
                  _component.RemoveHandler(UIElement.MouseLeftButtonUpEvent, _upHandler);

               if (_rightDownHandler != null)
                  _component.RemoveHandler(UIElement.MouseRightButtonDownEvent, _rightDownHandler);

               if (_doubleClickHandler != null)
                  _component.RemoveHandler(UIElement.MouseDownEvent, _doubleClickHandler);
            }

            // Nulling the handler fields means a later call finds nothing left to remove.
            _downHandler = null;
            _rightUpHandler = null;
            _upHandler = null;
            _rightDownHandler = null;
            _doubleClickHandler = null;

            #endregion
         }

         // The base class is cleaned up before disposed is set, so the flag is raised only after
         // every step has run.
         base.Dispose(disposing);
         disposed = true;
      }

      #endregion

      #region Методы

      #region MouseWhile - Private

      /// <summary>
      /// Повтор действия при удержании левой кнопки мыши
      /// </summary>
      private void PollMouseWhile()
      {
         // Releasing the button ends the repetition: the click and release timers are disposed,
         // and whileTimer is not rescheduled on this path.
         if (Mouse.LeftButton == MouseButtonState.Released)
         {
            if (clickTimer != null)
            {
               clickTimer.Dispose();
               clickTimer = null;
            }

            if (releaseTimer != null)
            {
               releaseTimer.Dispose();
               releaseTimer = null;
            }

            return;
         }

         // The action only fires while the pointer is over the component. Dragging outside skips
         // the action but keeps polling.
         if (IsMouseOverComponent())
            MouseWhileHandler(Component, null);

         // Таймер обновления действия MouseWhile
         whileTimer.Change(0, 300);
      }

      /// <summary>
      /// Перезапуск таймера удержания кнопки
      /// </summary>
      private void MonitorMouseState()
      {
         // Three cases are handled. Released: whileTimer is disposed and nothing restarts. Pressed
         // over the component: whileTimer is disposed and StartTimer(300, false) is called.
         // Pressed outside the component: the method returns and whileTimer is left unchanged.
         if (Mouse.LeftButton != MouseButtonState.Released)
         {
            if (Mouse.LeftButton != MouseButtonState.Pressed || !IsMouseOverComponent())
               return;
         }

         if (whileTimer != null)
         {
            whileTimer.Dispose();
            whileTimer = null;
         }

         // A restart happens only in the pressed-over-component case, because the released case
         // has already passed the check above.
         if (Mouse.LeftButton != MouseButtonState.Released)
            StartTimer(300, false);
      }

      #endregion
      #endregion

   }
}
