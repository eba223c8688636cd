/*
 * Sends each collection change to every subscribed handler one at a time, in subscription order. A
 * handler whose target is a WPF object owned by another thread runs on that object's dispatcher,
 * and other handlers run on the calling thread.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Windows.Threading;

namespace Graphics.Objects
{
   public class ObservableCollectionEx<T> : ObservableCollection<T>
   {
      /// <summary>
      /// Overriding the event keeps its own handler list, which OnCollectionChanged walks itself
      /// instead of calling the base method.
      /// </summary>
      public override event NotifyCollectionChangedEventHandler? CollectionChanged;

      protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
      {
         if (CollectionChanged == null)
            return;

         // A handler exception is logged and does not stop the listeners after it.
         try
         {
            // The block lasts until every handler has returned.
            using var _ = BlockReentrancy();

            var invocationList = CollectionChanged.GetInvocationList();
            for (int i = 0; i < invocationList.Length; i++)
            {
               var handler = (NotifyCollectionChangedEventHandler)invocationList[i];
               try
               {
                  if (handler.Target is DispatcherObject dispatcherObject)
                  {
                     if (!dispatcherObject.CheckAccess())
                     {
                        // Invoke waits for the handler, so later handlers still run after it. The
                        // continue stops the handler from also running directly.
                        dispatcherObject.Dispatcher.Invoke(DispatcherPriority.DataBind, handler, this, e);
                        continue;
                     }
                  }
                  handler(this, e);
               }
               catch (Exception ex)
               {
                  Kernel.Helpers.Logger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, ex);
               }
            }
         }
         catch (Exception)
         {
         }
      }
   }
}
