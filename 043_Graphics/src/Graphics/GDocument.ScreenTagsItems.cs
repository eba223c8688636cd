/*
 * Handles the screen tags of a graphic document: it applies initial tag values passed in by name,
 * checks names typed into screen tag items, and runs a tag's on-change script when a matching
 * event arrives. SetScreenTagsItemsEvents and RemoveScreenTagsItemsEvents attach and detach
 * ValidateTagName on the items present at call time, so they should be called as a pair.
 * ProcessEvent passes a series of early-return checks before it subscribes a script's logical unit
 * if needed and executes it.
 */
using ConfigSuite.Internationalization;
using ConfigSuite.Security;
using Editors;
using Graphics.Helpers;
using Graphics.Objects;
using Graphics.Objects.Properties;
using Graphics.Objects.ScriptObjects;
using Kernel.Helpers;
using Kernel.Messages;
using Kernel.Security;
using Kernel.Tag;
using ScreenTagItem = Graphics.Objects.Properties.ScreenTagItem;
using System;
using System.Collections.Generic;
using System.Linq;
using MessageSeverity = ConfigSuite.ProjectSettings.LogLevel.MessageSeverity;

namespace Graphics
{
  // This is the document associated with a window of the graphical editor.
  public partial class GDocument : AbstractDocument, IGDocumentWrapper, IGraphicSecurity, IEventHandler
  {
    void PerformSafely(string message)
    {
      if (LanguageHelper.IsLanguageEnabled == false)
        return;

      // Dispatcher.Invoke runs UpdateOutdatedDocument synchronously on the host container's UI
      // thread, and only when language support is enabled.
      if (hostWindow != null && hostWindow.Container != null)
      {
        hostWindow.Container.Dispatcher?.Invoke(new Action(UpdateOutdatedDocument));
      }
    }

    public void SetInitialScreenTags(Dictionary<string, string> tags)
    {
      if(tags != null)
      {
        foreach(KeyValuePair<string, string> kvp in tags)
        {
          // Entries with a null or empty value are skipped without a warning.
          if(string.IsNullOrEmpty(kvp.Value) == false )
          {
            // The "_default_" key targets whichever entry ScreenTags.Dic enumerates first, rather
            // than a tag named "_default_".
            if(kvp.Key == "_default_")
            {
              // assign tag to first item of the dictionary
              if(ScreenTags.Dic.Count > 0)
              {
                string key = ScreenTags.Dic.ElementAt(0).Key;
                DocLogic?.setScreenTag(key, kvp.Value);
              }
              else
              {
                RuntimeLogger.Log(MessageSeverity.Warning, RuntimeSource.History, string.Format(StringTable.GraphicDoesNotHaveScreenTag, Name, kvp.Key));
              }
            }
            else
            {
              // Keys the graphic does not define are logged as warnings instead of being applied.
              if (ScreenTags.Dic.ContainsKey(kvp.Key))
              {
                DocLogic?.setScreenTag(kvp.Key, kvp.Value);
              }
              else
              {
                RuntimeLogger.Log(MessageSeverity.Warning, RuntimeSource.History, string.Format(StringTable.GraphicDoesNotHaveScreenTag, Name, kvp.Key));
              }
            }
          }
        }
      }
    }
    public void SetScreenTagsItemsEvents()
    {
      // Only items present now get the validator, so items added later are not checked until this
      // is called again.
      foreach (ScreenTagItem item in ScreenTags.Items)
        item.RegisterAcceptNameValue(ValidateTagName);
    }

    public void RemoveScreenTagsItemsEvents()
    {
      foreach (ScreenTagItem item in ScreenTags.Items)
        item.UnregisterAcceptNameValue(ValidateTagName);
    }

    bool ValidateTagName(ScreenTagItem item, string name, ref string error)
    {
      // An empty name is accepted at once, skipping the duplicate, document-name and reserved-word
      // checks.
      if (string.IsNullOrEmpty(name))
      {
        error = "";
        return true;
      }

      foreach (ScreenTagItem scritem in ScreenTags.Items)
      {
        // The item being edited is skipped so that keeping its current name does not count as a
        // duplicate.
        if (item == scritem)
        {
          continue;
        }
        if (name == scritem.Name)
        {
          error = StringTable.ScreenTagsGrid_AlreadyExists;
          return false;
        }
      }

      if (NamingHelper.CanUseTagName(Name, name) == false)
      {
        error = StringTable.ScreenTagsGrid_SameDocumentName;
        return false;
      }

      ReservedWords res = new ReservedWords();
      if (res.IsValid(name, false) == false)
      {
        error = string.Format(StringTable.Log_InvalidTokenMessage, name);
        return false;
      }

      error = "";
      return true;

    }

    void IEventHandler.ProcessEvent(IEvent ev)
    {
      if (!IsSubscribed)
        return;

      // Only events whose Id is 3 are handled.
      if (ev.Id != 3)
        return;

      GUserObject templateObject = TemplateSecurity as GUserObject;
      if (templateObject != null)
      {
        GDocument templateDocument = templateObject.TemplateDocument;
        if (templateDocument != null)
        {
          IGWindow cac = templateDocument.Window;
          // A cached template window means the template document is not active here, so its
          // scripts are not run.
          if (cac != null && cac.IsCached)
            return;
        }
      }

      if (!PermissionHandler.CanEditDoAction(TemplateSecurity))
        return;

      if (ev.Info == null)
        return;

      string tagName = ev.Info.ToString();
      // The event's Info is read as the tag name; unknown tags or tags without an on-change script
      // end here.
      ScreenTagItem item = FindScreenTag(tagName);
      if (item == null)
        return;

      if (item.OnChangeScript == null)
        return;

      // The logical unit is subscribed lazily on first use so that it is bound to the engine
      // before it executes.
      if (!item.OnChangeScript.LogicalUnit.IsSubscribed)
        item.OnChangeScript.LogicalUnit.Subscribe(engine, this, item.GetLogicID(item.OnChangeScript.LogicalUnit), true);

      item.OnChangeScript.LogicalUnit.Execute(new object[] { item.OnChangeScript.LogicalUnit });

      // The debug log entry is written only when the security template is a user object; it names
      // the object, its parent document if any, and the tag.
      GUserObject userObject = TemplateSecurity as GUserObject;
      if (userObject == null)
        return;

      string parentName = userObject.ParentSecurity is GDocument parentDocument ? parentDocument.Name : "";
      string message = string.Format(StringTable.Template_OnTagChangedDebugLog, userObject.Name.Text, parentName, item.Name);
      RuntimeLogger.Log(MessageSeverity.Debug, RuntimeSource.History, message);
    }
  }
}
