/*
 * Relays server-pushed tag notifications to local subscribers. A service calls UpdateChangedTags
 * or ReloadChangedTags on this object, each checks its argument and forwards it through a private
 * fire method to whichever delegate chain is registered. Two independent delegate fields hold the
 * subscribers, and the Register and Unregister methods edit them under a lock on the instance.
 * Registering first strips a handler with the same method, so repeated registration does not stack
 * duplicate calls.
 */
using System.ServiceModel;
using System.IO.Compression;
using System.Xml.Serialization;
using ProtoBuf;
using System.ComponentModel.DataAnnotations;

namespace ServiceCommonTypes.Tags
{
  #region "Callback class for TagConnections"

  /// <summary>
  /// ConcurrencyMode.Multiple lets WCF deliver callbacks on several threads at once, and the fire
  /// methods take no lock, so they may run while Register or Unregister holds it.
  /// </summary>
  [CallbackBehavior(ConcurrencyMode = ConcurrencyMode.Multiple)]
  public class TagChangedCallback : ITagChangedCallback
  {
    TagChangedCallbackHandler TagsChangedHandler;
    ReloadChangedTagsCallbackHandler ReloadChangedTagsHandler;

    void fireTagChanged(StateInfoWithTypeServer tagInfo)
    {
      if (TagsChangedHandler != null)
        TagsChangedHandler(tagInfo);
    }

    public void RegisterOnTagChangedCallback(TagChangedCallbackHandler handler)
    {
      lock (this)
      {
        if (TagsChangedHandler != null)
          UnregisterOnTagChangedCallback(handler);
        TagsChangedHandler += handler;
      }
    }

    public void UnregisterOnTagChangedCallback(TagChangedCallbackHandler handler)
    {
      lock (this)
      {
        if (TagsChangedHandler != null)
        {
          var ar = TagsChangedHandler.GetInvocationList();

          for (int i = 0; i < ar.Length; i++)
          {
            // Only the method of each registered delegate is compared, not its target object.
            if (ar[i].Method == handler.Method)
            {
              TagsChangedHandler -= handler;
            }
          }
        }
      }
    }

    public void UpdateChangedTags(StateInfoWithTypeServer stateInfo)
    {
      if (stateInfo == null) return;
      fireTagChanged(stateInfo);
    }

    void fireReloadChangedTags(string managerPath, string tagName)
    {
      if (ReloadChangedTagsHandler != null)
        ReloadChangedTagsHandler(managerPath, tagName);
    }

    public void RegisterOnReloadChangedTagsCallback(ReloadChangedTagsCallbackHandler handler)
    {
      lock (this)
      {
        if (ReloadChangedTagsHandler != null)
          UnregisterOnReloadChangedTagsCallback(handler);
        ReloadChangedTagsHandler += handler;
      }
    }

    public void UnregisterOnReloadChangedTagsCallback(ReloadChangedTagsCallbackHandler handler)
    {
      lock (this)
      {
        if (ReloadChangedTagsHandler != null)
        {
          var ar = ReloadChangedTagsHandler.GetInvocationList();

          for (int i = 0; i < ar.Length; i++)
          {
            if (ar[i].Method == handler.Method)
            {
              ReloadChangedTagsHandler -= handler;
            }
          }
        }
      }
    }

    public void ReloadChangedTags(string managerPath, string tagName)
    {
      // A null or empty manager path drops the notification; tagName is passed on unchecked and
      // may be null.
      if (managerPath == null || managerPath == "")
        return;
      fireReloadChangedTags(managerPath, tagName);
    }
  }
  #endregion
}
