using TagsEditor.Controls.TagsList;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Reflection;
using System.Linq;

using ConfigSuite.AttributeHelper;
using Kernel.Tag;
using Kernel.Helpers;
using Memento;
using Editors.PropertyObjects;

namespace TagsEditor.PropertyObjects
  {
  [AttributeDisplayName("DisplayName_GViewSelectedItems")]
  public partial class TPropertySampleTag : TProperty, ICommonObject
      {

      #region --- Fields ---

      #region --- Fields for TPropertyCompound
      public delegate void BeginPropertiesChangedHandler();
      public delegate void EndPropertiesChangedHandler();
      private BeginPropertiesChangedHandler beginPropertiesChanged;

      public event BeginPropertiesChangedHandler BeginPropertiesChangedEvent
          {
          add
              {
              BeginPropertiesChangedHandler oldHandler;
              BeginPropertiesChangedHandler handler = this.beginPropertiesChanged;
              do
                  {
                  oldHandler = handler;
                  // Lock-free add: the combined delegate is published only if the field still
                  // holds the value it was built from. If another thread changed it in the
                  // meantime, the loop retries with the newer list, so no subscription is lost.
                  handler = System.Threading.Interlocked.CompareExchange(ref this.beginPropertiesChanged, (BeginPropertiesChangedHandler)System.Delegate.Combine(oldHandler, value), oldHandler);
                  }
              while (handler != oldHandler);
              }

          remove
              {
              BeginPropertiesChangedHandler oldHandler;
              BeginPropertiesChangedHandler handler = this.beginPropertiesChanged;
              do
                  {
                  oldHandler = handler;
                  // Same compare-and-swap retry as the add accessor. Removing a handler that is
                  // not subscribed leaves the list unchanged and ends the loop on the first pass.
                  handler = System.Threading.Interlocked.CompareExchange(ref this.beginPropertiesChanged, (BeginPropertiesChangedHandler)System.Delegate.Remove(oldHandler, value), oldHandler);
                  }
              while (handler != oldHandler);
              }
          }

      #region - Methods -

      /// <summary>
      /// Subscribes the handler after removing every existing subscriber with the same target
      /// method. Repeated registration therefore leaves one entry per method. Handlers on other
      /// instances that use that method are removed as well, because only Method is compared and
      /// not Target.
      /// </summary>
      public void RegisterBeginPropertiesChanged(BeginPropertiesChangedHandler handler)
          {
          if (beginPropertiesChanged != null)
              {
              // Works on a snapshot of the invocation list, so removing handlers during the loop
              // does not disturb the iteration.
              var invocationList = beginPropertiesChanged.GetInvocationList();
              for (int i = 0; i < invocationList.Length; ++i)
                  {
                  var h = invocationList[i];
                  if (h.Method == handler.Method)
                      {
                      this.BeginPropertiesChangedEvent -= (BeginPropertiesChangedHandler)h;
                      }
                  }
              }

          this.BeginPropertiesChangedEvent += handler;
          }

      #endregion - Methods -

      #endregion - Fields for TPropertyCompound

      private EndPropertiesChangedHandler endPropertiesChanged;

      public event EndPropertiesChangedHandler EndPropertiesChangedEvent
          {
          add
              {
              EndPropertiesChangedHandler oldHandler;
              EndPropertiesChangedHandler handler = this.endPropertiesChanged;
              do
                  {
                  oldHandler = handler;
                  handler = System.Threading.Interlocked.CompareExchange(ref this.endPropertiesChanged, (EndPropertiesChangedHandler)System.Delegate.Combine(oldHandler, value), oldHandler);
                  }
              while (handler != oldHandler);
              }

          remove
              {
              EndPropertiesChangedHandler oldHandler;
              EndPropertiesChangedHandler handler = this.endPropertiesChanged;
              do
                  {
                  oldHandler = handler;
                  handler = System.Threading.Interlocked.CompareExchange(ref this.endPropertiesChanged, (EndPropertiesChangedHandler)System.Delegate.Remove(oldHandler, value), oldHandler);
                  }
              while (handler != oldHandler);
              }
          }

      #region - Methods -

      /// <summary>
      /// Same rule as RegisterBeginPropertiesChanged: any subscriber whose method equals
      /// handler.Method is dropped first, then the handler is added once.
      /// </summary>
      public void RegisterEndPropertiesChanged(EndPropertiesChangedHandler handler)
          {
          if (endPropertiesChanged != null)
              {
              foreach (var h in endPropertiesChanged.GetInvocationList())
                  {
                  if (h.Method == handler.Method)
                      {
                      this.EndPropertiesChangedEvent -= (EndPropertiesChangedHandler)h;
                      }
                  }
              }

          this.EndPropertiesChangedEvent += handler;
          }

      #endregion - Methods -

      /// <summary>
      /// Drops all begin/end subscribers at once by nulling the backing fields. This bypasses the
      /// interlocked accessors.
      /// </summary>
      private void ResetHandlers()
          {
          beginPropertiesChanged = null;
          endPropertiesChanged = null;
          }

      /// <summary>
      ///     Collection to keep track of the selected items
      /// </summary>
      private ObservableCollection<TProperty> TagProperties;

      /// <summary>
      ///     Stores all common properties between the selected items
      ///     Key   = Property name
      ///     Value = Data Dictionary, stores the object and its PropertyDescriptor object(per property)
      /// </summary>
      private Dictionary<string, Dictionary<object, PropertyDescriptor>> PropertyDescriptorsByName;

      /// <summary>
      ///     Stores if all objects contain the same value per property or if difference exist between the objects
      ///     use bool? to display NULL value in GUI if any property value differs between the selected objects
      ///     Key   = Property name
      ///     Value = true/false/NULL
      /// </summary>
      private Dictionary<string, bool?> ValidityFlags;

      /// <summary>
      ///     Stores all common properties between the selected items
      ///     Key   = Property name
      ///     Value = Data Dictionary, stores the object and its PropertyInfo object(per property)
      /// </summary>
      private Dictionary<string, Dictionary<object, PropertyInfo>> propertyInfoCache;

      /// <summary>
      ///     Stores if all objects contain the same value per property or if difference exist between the objects
      ///     use bool? to display NULL value in GUI if any property value differs between the selected objects
      ///     Key   = Property name
      ///     Value = true/false/NULL
      /// </summary>
      private Dictionary<string, bool?> OptionalFlags;

      /// <summary>
      ///     Stores the event handler per item per property
      ///     Key   = Property name
      ///     Value = handler
      /// </summary>
      private Dictionary<string, INotifyPropertyChanged> itemsObjectsEventHandler;

      /// <summary>
      ///     Stores the event handler per item per property
      ///     Key   = Property name
      ///     Value = handler
      /// </summary>
      private Dictionary<string, INotifyPropertyChanged> Observers;

      /// <summary>
      ///     Stores the event handler per item per property
      ///     Key   = Property name
      ///     Value = handler
      /// </summary>
      private Dictionary<string, INotifyPropertyChanged> Subscriptions;


      /// <summary>
      ///     Stores the event handler per item per property
      ///     Key   = Property name
      ///     Value = handler
      /// </summary>
      private Dictionary<string, ICommonTagProperty> CommonTagProperties;

      /// <summary>
      ///     Keeps track of the setters called
      /// </summary>
      private UndoRedoHistory<Dictionary<string, ICommonTagProperty>> undoHistory;
      private bool isLoading;

      #endregion --Fields--

      protected AbstractVector m_oTagArray;
      private bool allPropertiesEqual;

      private Dictionary<string, object> commonProperties;
      private Dictionary<string, object> nestedProperties;
      private object cachedValue;
      private Dictionary<string, object> ExtraValues;

      /// <summary>
      /// Opens a compound step in the undo history, so setter calls recorded until EndCompoundDo
      /// are grouped together. Calls are expected to come in matched begin/end pairs.
      /// </summary>
      public void BeginCompoundDo()
          {
          this.undoHistory.BeginCompoundDo();
          }
      public void EndCompoundDo()
          {
          this.undoHistory.EndCompoundDo();
          }


      public ObservableCollection<TProperty> SelectedItems
          {
          get
              {
              return TagProperties;
              }
          }
      public Dictionary<string, Dictionary<object, PropertyDescriptor>> ObjectProperties
          {
          get
              {
              return PropertyDescriptorsByName;
              }
          }

      public Dictionary<string, bool?> EqualsProp
          {
          get
              {
              return ValidityFlags;
              }
          }



      public Dictionary<string, Dictionary<object, PropertyInfo>> SubProperties
          {
          get
              {
              return propertyInfoCache;
              }
          }

      public Dictionary<string, bool?> EqualsSubProp
          {
          get
              {
              return OptionalFlags;
              }
          }

      /// <summary>
      /// Empties the selection and both equality maps. It then does everything ClearHelpers does,
      /// including detaching handlers and clearing undo history.
      /// </summary>
      public void Clear()
          {
          TagProperties.Clear();
          ClearHelpers();
          ValidityFlags.Clear();
          OptionalFlags.Clear();
          }
      /// <summary>
      /// Resets all caches, subscriptions and undo history but keeps the selected items and the
      /// equality flags. Calling it twice is harmless, because every step tolerates empty
      /// collections.
      /// </summary>
      public void ClearHelpers()
          {
          PropertyDescriptorsByName.Clear();
          itemsObjectsEventHandler.Clear();
          propertyInfoCache.Clear();
          Observers.Clear();
          ResetHandlers();
          CommonTagProperties.Clear();
          // Undo history is cleared along with the caches, so after a reset there are no entries
          // left to undo.
          undoHistory.Clear();

          // Entries are taken one at a time from the front and removed by key, so each value is
          // unhooked from both handlers and disposed before it leaves the dictionary. The Clear
          // call after the loop then finds it already empty.
          while (commonProperties.Count > 0)
              {
              var item = commonProperties.ElementAt(0);
              // Values that are common tag properties must be unhooked before disposal. Otherwise
              // the undo recorder and change handler would still be called on a released object.
              if (item.Value is ICommonTagProperty)
                  {
                  (item.Value as ICommonTagProperty).UnregisterOnPropertyChanging(RecordUndoOnPropertyChanging);
                  (item.Value as ICommonTagProperty).UnregisterOnPropertyChanged(HandleItemPropertyChanged);
                  }
              if (item.Value is IDisposable)
                  {
                  (item.Value as IDisposable).Dispose();
                  }
              commonProperties.Remove(item.Key);
              }
          
          while (nestedProperties.Count > 0)
              {
              var item = nestedProperties.ElementAt(0);
              if (item.Value is ICommonTagProperty)
                  {
                  (item.Value as ICommonTagProperty).UnregisterOnPropertyChanging(RecordUndoOnPropertyChanging);
                  (item.Value as ICommonTagProperty).UnregisterOnPropertyChanged(HandleItemPropertyChanged);
                  }
              if (item.Value is IDisposable)
                  {
                  (item.Value as IDisposable).Dispose();
                  }
              nestedProperties.Remove(item.Key);
              }

          commonProperties.Clear();
          nestedProperties.Clear();
          // cachedValue is cleared last, after the dictionaries are empty.
          cachedValue = null;
          }
      [Browsable(false)]
      public override object TagObject
          {
          get { return m_oTagArray; }
          }
      
      /// <summary>
      /// helper function to get an Tag object to guarantee valid, complete object
      /// </summary>
      [Browsable(false)]
      private ITag AllocatedTag
          {
          // A new allocator and a fresh tag are created on every read, based on the sample's
          // StringType. The result is null when the allocated object is not an ITag. Reading this
          // throws if m_oTagArray is null.
          get
              {
              TagItemAllocator tag_allocator = new TagItemAllocator();
              return tag_allocator.alloc(m_oTagArray.getSample().StringType) as ITag;
              }
          }
      
      /// <summary>
      /// Registers the update handler for all underlying properties
      /// </summary>
      /// <param name="handler">OnItemPropertyChanged handler</param>
      public void RegisterItemsChanged(PropertyChangedEventHandler handler)
          {
          // Only items currently in the selection get the handler. Items added afterwards are not
          // registered by this call.
          foreach (TProperty item in this.TagProperties)
              {
              item.RegisterOnPropertyChanged(handler);
              }
          return;
          }
      }
  }
