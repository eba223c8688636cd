/*
 * Tears down a graphic document when it is disposed. Managed cleanup, which runs only when
 * disposing is true, cancels pending idle actions, releases script objects unless a compile is in
 * progress, and disposes the named and listed graphic objects. It can also delete a copied system
 * images folder. It then detaches this document's handlers from its property cache, permission
 * sets, screen tags and title expression before disposing them. The base Dispose runs on every
 * call that gets past the two guards, after which the document is marked disposed.
 */
#pragma warning disable CS8602
#nullable disable
#region Using directives

using ConfigSuite.Security;
using Editors;
using Graphics.Objects;
using Graphics.Objects.ScriptObjects;
using System;
using System.IO;
using System.Linq;

#endregion

namespace Graphics
{
  public partial class GDocument : AbstractDocument, IGDocumentWrapper, IGraphicSecurity, Kernel.Tag.IEventHandler
  {
    protected override void Dispose(bool disposing)
    {
      if (isDisposed) return;
      // Returns on a nested call made while teardown is already under way.
      if (isDisposing) return;

      if (disposing)
      {
        // Set before any teardown so that calls reaching Dispose again during cleanup stop at the
        // guard above.
        isDisposing = true;
        Closed -= new EventHandler(OnDocumentClosed);

        if (m_lIdleActions != null)
          m_lIdleActions.Cancel();

        if (!isCompiling)
          ReleaseScriptObjects();

        if (objectsByName != null)
        {
          // Element 0 is taken fresh on each pass and removed from the map before its object is
          // disposed. This avoids changing the dictionary while enumerating it, and the object can
          // no longer be found by name while it is being disposed.
          while (objectsByName.Count > 0)
          {
            var oCur = objectsByName.ElementAt(0);
            IGraphicObject oObj = oCur.Value;
            objectsByName.Remove(oCur.Key);
            oObj.Dispose();
          }
          objectsByName.Clear();
          objectsByName = null;
        }

        if (graphicObjects != null)
        {
          // Each non-null entry has both of this document's handlers detached before it is
          // disposed. Null slots are skipped.
          for (int i = 0; i < graphicObjects.Count; i++)
          {
            if (graphicObjects[i] != null)
            {
              graphicObjects[i].UnregisterOnPropertyChanged(new(OnSubordinatePropertyChanged));
              graphicObjects[i].UnregisterAcceptGraphicObjectNameHandler(new(AcceptGraphicObjectName));
              graphicObjects[i].Dispose();
              graphicObjects[i] = null;
            }
          }
          graphicObjects.Clear();
          graphicObjects = null;
        }

        if (NeedDeleteSystemImages)
        {
          var sPath = GetSystemImagesTemplateInstallPath();
          if (sPath != null)
          {
            // The images folder path is formed by replacing the install-path segment of the
            // template install path with the runtime images path.
            var sImagesFolder = sPath.Replace(Kernel.Helpers.Paths.SystemImagesInstallPath, Kernel.Helpers.Paths.SystemImagesPath);
            if (Directory.Exists(sImagesFolder))
              try
              {
                // The folder is deleted recursively. Any exception is swallowed, and the flag
                // stays set unless the delete succeeds.
                Directory.Delete(sImagesFolder, true);
                NeedDeleteSystemImages = false;
              }
              catch { }
          }
        }

        if (propCache != null)
        {
          // Change notifications are switched off first, so the cache's own teardown raises no
          // property changes toward this document.
          propCache.SetNotificationChanges(false);
          propCache.UnregisterOnPropertyChanged(new(OnSubordinatePropertyChanged));
          propCache.Dispose();
          propCache = null;
        }

        // Each of the three permission sets follows the same pattern: detach both handlers,
        // dispose it, then drop the reference.
        if (m_oCanCloseThisGraphicPermissions != null)
        {
          m_oCanCloseThisGraphicPermissions.UnregisterOnConfigurePermissions(new(OnConfigurePermissions));
          m_oCanCloseThisGraphicPermissions.UnregisterOnPropertyChanged(new(OnSubordinatePropertyChanged));
          m_oCanCloseThisGraphicPermissions.Dispose();
          m_oCanCloseThisGraphicPermissions = null;
        }

        if (m_oCanOpenThisGraphicPermissions != null)
        {
          m_oCanOpenThisGraphicPermissions.UnregisterOnConfigurePermissions(new(OnConfigurePermissions));
          m_oCanOpenThisGraphicPermissions.UnregisterOnPropertyChanged(new(OnSubordinatePropertyChanged));
          m_oCanOpenThisGraphicPermissions.Dispose();
          m_oCanOpenThisGraphicPermissions = null;
        }

        if (m_oCanEditDoActionPermissions != null)
        {
          m_oCanEditDoActionPermissions.UnregisterOnConfigurePermissions(new(OnConfigurePermissions));
          m_oCanEditDoActionPermissions.UnregisterOnPropertyChanged(new(OnSubordinatePropertyChanged));
          m_oCanEditDoActionPermissions.Dispose();
          m_oCanEditDoActionPermissions = null;
        }

        if (screenTags != null)
        {
          screenTags.UnregisterOnPropertyChanged(new(OnScreenTagChanged));
          screenTags.UnregisterOnPropertyChanging(new(OnScreenTagChanging2));
          screenTags.UnregisterOnPropertyChanged(new(OnSubordinatePropertyChanged));
          screenTags.Dispose();
          screenTags = null;
        }

        RemoveScreenTagsItemsEvents();

        if (serviceNames != null)
        {
          for (int i = 0; i < serviceNames.Count; i++)
            serviceNames[i] = null;
          serviceNames.Clear();
          serviceNames = null;
        }

        if (windowSize != null)
        {
          windowSize.Dispose();
          windowSize = null;
        }

        if (windowLocation != null)
        {
          windowLocation.Dispose();
          windowLocation = null;
        }

        if (titleExpr != null)
        {
          titleExpr.UnregisterOnAcceptExpressionValueEvent(new(Title_AcceptExpressionValueEvent));
          titleExpr.UnregisterOnPropertyChanged(new(OnSubordinatePropertyChanged));
          titleExpr.Dispose();
          titleExpr = null;
        }

        // The title dependencies are only emptied, not nulled, unlike most collections here; the
        // same applies to scriptNames below.
        if (titleDependencies != null)
        {
          titleDependencies.Clear();
        }

        if (viewElement != null)
        {
          viewElement.Dispose();
          viewElement = null;
        }

        if (scriptNames != null)
        {
          scriptNames.Clear();
        }

        // Every template security item is disposed before the list is cleared and dropped.
        if (templateSecurityItems != null)
        {
          foreach (var i in templateSecurityItems)
            i.Dispose();
          templateSecurityItems.Clear();
          templateSecurityItems = null;
        }

        // References to the host, owner and context are dropped so the disposed document no longer
        // holds them.
        hostWindow = null;
        documentHost = null;
        documentOwner = null;
        documentContext = null;
      }

      base.Dispose(disposing);
      // The flags are set only after base cleanup. From here on, isDisposed alone makes later
      // calls return at once.
      isDisposed = true;
      isDisposing = false;
    }
  }
}
